/*
 * Plain data holder that ties a room and a byte index to a collider dictionary keyed by byte,
 * which starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Room
{
    /// <summary>
    /// 钓鱼房间参数类
    /// </summary>
    public class FishingParameter
    {
        public RoomBase room;
        public byte index;
        //每次房间加载之后存储之后面使用的 fish，trigger collider，
        public Dictionary<byte,Collider> m_FishingCollider = new Dictionary<byte, Collider>();

        public FishingParameter()
        {
        }
    }
}
