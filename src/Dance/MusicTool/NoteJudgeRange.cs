/*
 * Holds one judgement window for a note, as beats and as seconds, with a rank. The constructor
 * sets only the beat bounds and rank, so StartTime and EndTime stay 0 until assigned.
 */
using System;
using System.Collections.Generic;

namespace Dance.MusicTool
{
    public class NoteJudgeRange
    {
        public float StartBeat;
        public float EndBeat;
        public float StartTime;
        public float EndTime;
        public eNoteJudgeLevel RangeRank;

        public NoteJudgeRange(float _startBeat, float _endBeat, eNoteJudgeLevel _rank)
        {
            StartBeat = _startBeat;
            EndBeat = _endBeat;
            RangeRank = _rank;
        }

        /// <summary>
        /// The window is half-open: from 1.0 to 1.2 s it accepts 1.0 but not 1.2.
        /// </summary>
        public bool IsInRange(float time)
        {
            if (time >= StartTime
                && time < EndTime)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The copy keeps only beats and rank; its times are 0.
        /// </summary>
        public NoteJudgeRange Clone()
        {
            return new NoteJudgeRange(StartBeat, EndBeat, RangeRank);
        }
    }

    public class NoteJudgeRangeComparer : IComparer<NoteJudgeRange>
    {
        public int Compare(NoteJudgeRange a, NoteJudgeRange b)
        {
            return a.StartBeat.CompareTo(b.StartBeat);
        } 
    }
}
