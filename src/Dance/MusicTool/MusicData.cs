/*
 * Describes one song as an asset: metadata, beat timing, per-mode total score arrays, bubble and
 * track note charts for each difficulty, and two dance animation timelines keyed by beat. Clone
 * produces an independent copy in which every list entry and every score array is recreated, so
 * edits to the copy do not reach the asset. SourceAudio is not serialized and Clone leaves it
 * null, so the copy has no audio until one is assigned. DanceAnimComparer orders timeline entries
 * by DanceBeat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Image = UnityEngine.UI.Image;
using Object = UnityEngine.Object;

namespace Dance.MusicTool
{


public class MusicData : ScriptableObject
{
    /// <summary>
    /// Runtime only: this field is not saved with the asset and not copied by Clone.
    /// </summary>
    [NonSerialized] public AudioClip SourceAudio;
    public string Artist;
    public string Name;
    public eMusicStyle Style;
    public eMusicLanguage Language;
    public float BPM;
    public float Duration;
    public int FirstBeatTime;
    public int LastBeatTime;
    public int AuFirstBeatTime;
    public float NoteLeadBeat;
    public string AudioGUID;
    public int[] TotalScoreBubble;
    public int[] TotalScoreAudition;
    public int[] TotalScoreDynamic;
    public int[] TotalScoreTrack;
    public int[] TotalScoreGALSAVAN;
    public List<BubbleNote> EasyBubbleNotes = new List<BubbleNote>();
    public List<BubbleNote> NormalBubbleNotes = new List<BubbleNote>();
    public List<BubbleNote> HardBubbleNotes = new List<BubbleNote>();
    public List<DanceBeatAnim> DanceAnimList = new List<DanceBeatAnim>();
    public List<DanceBeatAnim> DueDanceAnimList = new List<DanceBeatAnim>();//众生值分解
    public List<TrackNote> EasyTrackNotes = new List<TrackNote>();
    public List<TrackNote> NormalTrackNotes = new List<TrackNote>();
    public List<TrackNote> HardTrackNotes = new List<TrackNote>();

    public MusicData Clone()
    {
        MusicData data = CreateInstance<MusicData>();
        data.Artist = Artist;
        data.Name = Name;
        data.Style = Style;
        data.Language = Language;
        data.BPM = BPM;
        data.Duration = Duration;
        data.FirstBeatTime = FirstBeatTime;
        data.AuFirstBeatTime = AuFirstBeatTime;
        data.LastBeatTime = LastBeatTime;
        data.NoteLeadBeat = NoteLeadBeat;
        data.AudioGUID = AudioGUID;
        // Both timelines are sorted by DanceBeat after copying, so the copy is in beat order even
        // if the asset is not; List.Sort is unstable, so entries on the same beat keep no
        // guaranteed order.
        for (int i = 0; i < DanceAnimList.Count; i++)
        {
            DanceBeatAnim tmp = DanceAnimList[i].Clone();
            data.DanceAnimList.Add(tmp);
        }
        for (int i = 0; i < DueDanceAnimList.Count; i++)
        {
            DanceBeatAnim tmp = DueDanceAnimList[i].Clone();
            data.DueDanceAnimList.Add(tmp);
        }
        DanceAnimComparer comparer = new DanceAnimComparer();
        data.DanceAnimList.Sort(comparer);
        data.DueDanceAnimList.Sort(comparer);

        // Bubble and track note lists are copied in stored order and not sorted, unlike the
        // animation lists above.
        for (int i = 0; i < EasyBubbleNotes.Count; i++)
        {
            BubbleNote tmp = EasyBubbleNotes[i].Clone();
            data.EasyBubbleNotes.Add(tmp);
        }
        for (int i = 0; i < NormalBubbleNotes.Count; i++)
        {
            BubbleNote tmp = NormalBubbleNotes[i].Clone();
            data.NormalBubbleNotes.Add(tmp);
        }
        for (int i = 0; i < HardBubbleNotes.Count; i++)
        {
            BubbleNote tmp = HardBubbleNotes[i].Clone();
            data.HardBubbleNotes.Add(tmp);
        }
        for (int i = 0; i < EasyTrackNotes.Count; i++)
        {
            data.EasyTrackNotes.Add(EasyTrackNotes[i].Clone());
        }
        for (int i = 0; i < NormalTrackNotes.Count; i++)
        {
            data.NormalTrackNotes.Add(NormalTrackNotes[i].Clone());
        }
        for (int i = 0; i < HardTrackNotes.Count; i++)
        {
            data.HardTrackNotes.Add(HardTrackNotes[i].Clone());
        }

        // TotalScoreBubble, TotalScoreAudition, TotalScoreDynamic and TotalScoreTrack must be
        // non-null or Clone throws; only TotalScoreGALSAVAN is checked for null.
        data.TotalScoreBubble = new int[TotalScoreBubble.Length];
        // Element-by-element copies into new arrays of the same length give the clone its own
        // score arrays.
        for (int i = 0; i < data.TotalScoreBubble.Length; i++)
        {
            data.TotalScoreBubble[i] = TotalScoreBubble[i];
        }
        data.TotalScoreAudition = new int[TotalScoreAudition.Length];
        for (int i = 0; i < data.TotalScoreAudition.Length; i++)
        {
            data.TotalScoreAudition[i] = TotalScoreAudition[i];
        }
        data.TotalScoreDynamic = new int[TotalScoreDynamic.Length];
        for (int i = 0; i < data.TotalScoreDynamic.Length; i++)
        {
            data.TotalScoreDynamic[i] = TotalScoreDynamic[i];
        }
        data.TotalScoreTrack = new int[TotalScoreTrack.Length];
        for (int i = 0; i < data.TotalScoreTrack.Length; i++)
        {
            data.TotalScoreTrack[i] = TotalScoreTrack[i];
        }

        // A missing GALSAVAN array is logged and left null in the copy.
        if (TotalScoreGALSAVAN == null)
        {
            // Passing data as the context object links the log entry to the new copy.
            Debug.Log("TotalScoreGALSAVAN == null, music name: " + data.Name, data);
        }
        else
        {
            data.TotalScoreGALSAVAN = new int[TotalScoreGALSAVAN.Length];
            for (int i = 0; i < data.TotalScoreGALSAVAN.Length; i++)
            {
                data.TotalScoreGALSAVAN[i] = TotalScoreGALSAVAN[i];
            }
        }

        return data;
    }
}

//舞蹈动作时间轴
[Serializable]
public class DanceBeatAnim
{
    public int DanceBeat;
    public string DanceAnim;
    public string DueDanceAnim;
    [NonSerialized] public float DanceTime;//如果是列表中第一个对象，DanceTime非法

    /// <summary>
    /// DueDanceAnim defaults to null when a timeline entry has only one animation.
    /// </summary>
    public DanceBeatAnim(int _beat, string _anim, string _dueAnim = null)
    {
        DanceBeat = _beat;
        DanceAnim = _anim;
        DueDanceAnim = _dueAnim;
    }

    /// <summary>
    /// DanceTime is not carried over; the copy's value stays 0 until it is set again.
    /// </summary>
    public DanceBeatAnim Clone()
    {
        return new DanceBeatAnim(DanceBeat, DanceAnim, DueDanceAnim);
    }
}

public class DanceAnimComparer : IComparer<DanceBeatAnim>
{
    /// <summary>
    /// Orders by DanceBeat only, so entries on the same beat compare equal.
    /// </summary>
    public int Compare(DanceBeatAnim a, DanceBeatAnim b)
    {
        return a.DanceBeat.CompareTo(b.DanceBeat);
    }
}


}
