/*
 * Holds one song's dance-ball note charts as an asset, with one list of DanceBallDanceNote per
 * difficulty. Reset empties the name and all three lists in place. Clone builds a fresh asset
 * whose lists hold per-note clones, each sorted with DacneBallNoteComparer. GetNoteListByDiff
 * hands out the live list, not a copy, so edits through it change the asset.
 */
using System;
using System.Collections.Generic;
using Modules.UI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Dance.MusicTool
{


public class DanceBubbleData : ScriptableObject
{
    public string Name;
    public List<DanceBallDanceNote> EasyNotes = new List<DanceBallDanceNote>();
    public List<DanceBallDanceNote> NormalNotes = new List<DanceBallDanceNote>();
    public List<DanceBallDanceNote> HardNotes = new List<DanceBallDanceNote>();

    public void Reset()
    {
        Name = string.Empty;
        EasyNotes.Clear();
        NormalNotes.Clear();
        HardNotes.Clear();
    }

    /// <summary>
    /// The source lists keep their stored order; only the copy's lists are sorted, so callers can
    /// edit the copy's notes without touching this asset.
    /// </summary>
    public DanceBubbleData Clone()
    {
        DanceBubbleData data = CreateInstance<DanceBubbleData>();
        data.Name = Name;
        DacneBallNoteComparer comparer = new DacneBallNoteComparer();
        for (int i = 0; i < EasyNotes.Count; i++)
        {
            DanceBallDanceNote tmp = EasyNotes[i].Clone();
            data.EasyNotes.Add(tmp);
        }
        data.EasyNotes.Sort(comparer);

        for (int i = 0; i < NormalNotes.Count; i++)
        {
            DanceBallDanceNote tmp = NormalNotes[i].Clone();
            data.NormalNotes.Add(tmp);
        }
        data.NormalNotes.Sort(comparer);


        for (int i = 0; i < HardNotes.Count; i++)
        {
            DanceBallDanceNote tmp = HardNotes[i].Clone();
            data.HardNotes.Add(tmp);
        }
        data.HardNotes.Sort(comparer);

        return data;
    }
    /// <summary>
    /// Maps 1, 2 and 3 to easy, normal and hard; any other value, such as 0 or 4, returns null.
    /// </summary>
    public List<DanceBallDanceNote> GetNoteListByDiff(int dif)
    {
        List<DanceBallDanceNote> noteList = null;
        switch (dif)
        {
            case 1:
                noteList = EasyNotes;
                break;
            case 2:
                noteList = NormalNotes;
                break;
            case 3:
                noteList = HardNotes;
                break;
        }
        return noteList;
    }

}


}
