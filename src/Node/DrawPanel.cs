/*
 * Plain data for one drawable panel: its start and end transforms, wall flag, room ID and starting
 * ID.
 */
using UnityEngine;

namespace Node
{
    public class DrawPanel
    {
        [Header("起始ID")]
        public int _Id = 0;
        [Header("起始点")]
        public Transform _Point;

        public Transform _End;

        public bool isWall;

        public byte roomId;
    }
}
