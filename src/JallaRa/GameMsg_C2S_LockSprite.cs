/*
 * Client-to-server message that sets the favourite lock on several sprites at once; m_mapLock maps
 * each sprite ID to its lock flag, and false clears the lock.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

// 精灵收藏
//[消息名称]MSG_C2S_LockSprite
//[说明]精灵收藏
//[参数]
//==========================变量声明==========================
//$:Dictionary:收藏ID如果为false不收藏
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_LockSprite : GameMsgBase
    {
        public Dictionary<string, bool> m_mapLock;
        public GameMsg_C2S_LockSprite()
            : base(GameMsgType.MSG_C2S_LockSprite)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Each pair is written as the string key and then the bool; with three entries the
            // body is a ushort 3 followed by three key and flag pairs, in dictionary enumeration
            // order.
            ushort _mapLockCount = (ushort)m_mapLock.Keys.Count;
            DataOut.PutUShort(_mapLockCount);
            foreach (KeyValuePair<string, bool> item in m_mapLock)
            {
                DataOut.PutString(item.Key);
                DataOut.PutBool(item.Value);
            }
            return true;
        }
    }
}
