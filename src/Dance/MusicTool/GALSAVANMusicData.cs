/*
 * Keeps a song's GALSAVAN note charts as an asset, with one list per difficulty. Clone gives a new
 * asset with per-note clones sorted by GALSAVANNoteComparer and leaves the originals in stored
 * order. GetScoreNotes picks a difficulty and returns clones of only the notes that count toward
 * the score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dance.MusicTool
{


public class GALSAVANMusicData : ScriptableObject
{
    public string Name;
    public List<GALSAVANNote> EasyGALSAVANNotes = new List<GALSAVANNote>();
    public List<GALSAVANNote> NormalGALSAVANNotes = new List<GALSAVANNote>();
    public List<GALSAVANNote> HardGALSAVANNotes = new List<GALSAVANNote>();

    public void Reset()
    {
        Name = string.Empty;
        EasyGALSAVANNotes.Clear();
        NormalGALSAVANNotes.Clear();
        HardGALSAVANNotes.Clear();
    }

    public GALSAVANMusicData Clone()
    {
        GALSAVANMusicData data = CreateInstance<GALSAVANMusicData>();
        data.Name = Name;
        GALSAVANNoteComparer comparer = new GALSAVANNoteComparer();
        for (int i = 0; i < EasyGALSAVANNotes.Count; i++)
        {
            GALSAVANNote tmp = EasyGALSAVANNotes[i].Clone();
            data.EasyGALSAVANNotes.Add(tmp);
        }
        data.EasyGALSAVANNotes.Sort(comparer);
        for (int i = 0; i < NormalGALSAVANNotes.Count; i++)
        {
            GALSAVANNote tmp = NormalGALSAVANNotes[i].Clone();
            data.NormalGALSAVANNotes.Add(tmp);
        }
        data.NormalGALSAVANNotes.Sort(comparer);

        for (int i = 0; i < HardGALSAVANNotes.Count; i++)
        {
            GALSAVANNote tmp = HardGALSAVANNotes[i].Clone();
            data.HardGALSAVANNotes.Add(tmp);
        }
        data.HardGALSAVANNotes.Sort(comparer);

        return data;
    }

    /// <summary>
    /// 获取难度内容可以用于计分得节奏块
    /// </summary>
    /// <param name="f"></param>
    /// <returns></returns>
    public List<GALSAVANNote> GetScoreNotes(int f)
    {
        List<GALSAVANNote> list = new List<GALSAVANNote>();
        // Any value other than 2 or 3, including 0 or a negative number, falls back to the easy
        // list.
        List<GALSAVANNote> data = EasyGALSAVANNotes;
        if (f == 1)
            data = EasyGALSAVANNotes;
        else if (f == 2)
            data = NormalGALSAVANNotes;
        else if (f == 3)
            data = HardGALSAVANNotes;
        for (int i = 0; i < data.Count; i++)
        {
            // Two kinds are skipped: 长键 notes whose longNoteType is None, and notes on the Type
            // channel marked End. Every other note is kept in stored order, unsorted.
            if (data[i].Type == eGALSAVANNoteType.长键 && data[i].longNoteType == eGALSAVANLongType.None)
                continue;
            if (data[i].Channel == eGALSAVANChannel.Type && data[i].typeNoteType == eGALSAVANTypeNote.End)
                continue;
            // Cloning lets the caller change state on the returned notes without touching the
            // asset.
            list.Add(data[i].Clone());
        }
        return list;
    }
}


}
