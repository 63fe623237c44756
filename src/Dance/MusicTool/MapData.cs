/*
 * Serializable track data: a TrackRound is a timed section with path lines and camera lines, a
 * TrackRoundLine is one curve's points, and a TrackRoundLink is a span of note slots. Comparers
 * sort rounds and links by Beat, then NoteIndex. Clone methods copy only serialized data, and
 * runtime fields keep their defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dance.MusicTool
{
    [Serializable]
    public class TrackRound
    {
        /// <summary>
        /// 拍
        /// </summary>
        public int Beat;

        /// <summary>
        /// 音符索引
        /// </summary>
        public int NoteIndex;

        /// <summary>
        /// 持续时长
        /// </summary>
        public int Duration;

        /// <summary>
        /// 提前移动时间
        /// </summary>
        public int AheadMoveTime;

        /// <summary>
        /// 路线列表
        /// </summary>
        public List<TrackRoundLine> LineList = new List<TrackRoundLine>();

        /// <summary>
        /// 相机路线列表
        /// </summary>
        public List<TrackRoundLine> CameraLineList = new List<TrackRoundLine>();

        /// <summary>
        /// 音符(包含双音符)
        /// </summary>
        [NonSerialized]
        public List<TrackNote> NoteList = new List<TrackNote>();

        /// <summary>
        /// The fields from here on are runtime-only state, filled at play time and not saved.
        /// </summary>
        [NonSerialized]
        public float DisplayTime;

        [NonSerialized]
        public float DisplayBtnTime;

        [NonSerialized]
        public float BeginTime;

        [NonSerialized]
        public bool IsDisplay;

        [NonSerialized]
        public LinePointData PointData;

        /// <summary>
        /// Makes a deep copy of both line lists through TrackRoundLine.Clone. NoteList, the times,
        /// IsDisplay and PointData are not copied, so the clone starts with an empty NoteList and
        /// default values.
        /// </summary>
        public TrackRound Clone()
        {
            TrackRound newTra = new TrackRound();

            newTra.Beat = Beat;
            newTra.NoteIndex = NoteIndex;
            newTra.Duration = Duration;
            newTra.AheadMoveTime = AheadMoveTime;
            for (int i = 0; i < LineList.Count; i++)
                newTra.LineList.Add(LineList[i].Clone());

            for (int i = 0; i < CameraLineList.Count; i++)
                newTra.CameraLineList.Add(CameraLineList[i].Clone());

            return newTra;
        }
    }

    public class TrackRoundComparer : IComparer<TrackRound>
    {
        /// <summary>
        /// Rounds on the same beat are ordered by NoteIndex; equal pairs compare as 0.
        /// </summary>
        public int Compare(TrackRound a, TrackRound b)
        {
            int rectA = a.Beat.CompareTo(b.Beat);
            if (rectA != 0)
                return rectA;

            int retX = a.NoteIndex.CompareTo(b.NoteIndex);
            return retX;
        }
    }

    public class CameraLineData
    {
        public LinePointData LineData;
        public float Ratio;
        public float EndRatio;
    }

    [Serializable]
    public class TrackRoundLine
    {
        /// <summary>
        /// 索引 默認 0
        /// </summary>
        public int Index;

        public List<Vector2> Points = new List<Vector2>();
        public List<Vector2> CtrlPoints = new List<Vector2>();

        public eLineType LType;

        public int Segments;

        public float Ratio;

        /// <summary>
        /// New lists keep edits to the copy's points apart from the original; Vector2 is a struct,
        /// so the elements are copied by value.
        /// </summary>
        public TrackRoundLine Clone()
        {
            TrackRoundLine other = new TrackRoundLine();
            other.Index = Index;
            other.Points = new List<Vector2>(Points);
            other.CtrlPoints = new List<Vector2>(CtrlPoints);
            other.LType = LType;
            other.Segments = Segments;
            other.Ratio = Ratio;
            return other;
        }
    }

    [Serializable]
    public class TrackRoundLink
    {
        /// <summary>
        /// 拍
        /// </summary>
        public int Beat;

        /// <summary>
        /// 音符索引
        /// </summary>
        public int NoteIndex;

        /// <summary>
        /// 持续时长
        /// </summary>
        public int Duration;

        public eNoteType RoundType;

        /// <summary>
        /// Set only by CalcaBeginEndIndex and not copied by Clone; until it runs, both indexes are
        /// 0 and IsInLink returns false.
        /// </summary>
        [NonSerialized]
        private int beginIndex;

        [NonSerialized]
        private int endIndex;

        public TrackRoundLink Clone()
        {
            TrackRoundLink other = new TrackRoundLink();
            other.Beat = Beat;
            other.NoteIndex = NoteIndex;
            other.Duration = Duration;
            other.RoundType = RoundType;

            return other;
        }

        public void CalcaBeginEndIndex()
        {
            // Each beat holds 4 note slots and Beat is 1-based: Beat 3, NoteIndex 2, Duration 5
            // gives begin 2*4+2=10 and end 15.
            beginIndex = (Beat - 1) * 4 + NoteIndex;
            endIndex = beginIndex + Duration;
        }

        /// <summary>
        /// Checks a half-open range: with begin 10 and end 15, Beat 4/NoteIndex 0 (slot 12) is
        /// inside, while Beat 4/NoteIndex 3 (slot 15) is not. CalcaBeginEndIndex must be called
        /// again after Beat, NoteIndex or Duration changes.
        /// </summary>
        public bool IsInLink(int _beat, int _noteIndex)
        {
            int index = (_beat - 1) * 4 + _noteIndex;

            if (index >= beginIndex && index < endIndex)
                return true;

            return false;
        }
    }

    public class TrackLinkComparer : IComparer<TrackRoundLink>
    {
        /// <summary>
        /// Uses the same Beat, then NoteIndex order as TrackRoundComparer.
        /// </summary>
        public int Compare(TrackRoundLink a, TrackRoundLink b)
        {
            int rectA = a.Beat.CompareTo(b.Beat);
            if (rectA != 0)
                return rectA;

            int retX = a.NoteIndex.CompareTo(b.NoteIndex);
            return retX;
        }
    }
}
