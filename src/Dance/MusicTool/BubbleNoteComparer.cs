/*
 * Orders bubble notes by ascending Beat and breaks ties by ascending NoteIndex; notes equal in
 * both compare as 0.
 */
using System;
using System.Collections.Generic;

namespace Dance.MusicTool
{
    /// <summary>
    /// Note比较器
    /// 拍子一样的，请按照NoteIndex排序
    /// 拍子不一样的，按照Beat排序
    /// </summary>
    public class BubbleNoteComparer : IComparer<BubbleNote>
    {
        public int Compare(BubbleNote a, BubbleNote b)
        {
            int ret = a.Beat.CompareTo(b.Beat);

            if (ret != 0)
            {
                return ret;
            }

            return a.NoteIndex.CompareTo(b.NoteIndex);
        }
    }
}
