/*
 * Holds a long note's Vectrosity line with its texture, points and index span; IsInRange tests
 * whether a begin/end range overlaps that span.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

namespace Dance.MusicTool
{
    public class LongNoteLine
    {
        public VectorLine Line;
        public Texture Tex;
        public List<Vector2> PosList;
        public int BeginIndex;
        public int EndIndex;
        public int LineIndex;
        public bool Active;

        public bool IsInRange(int star, int end)
        {
            return end >= BeginIndex && star < EndIndex;
        }
    }
}
