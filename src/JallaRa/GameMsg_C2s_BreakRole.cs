/*
 * Client-to-server breakthrough request: doEncode writes the type byte, the sprite type byte and
 * the sprite ID string, then a ushort count followed by each ID in m_listOtherSprites, in list
 * order.
 */
using System;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

// 精灵突破
//[消息名称]MSG_C2S_BreakRole
//[说明]精灵突破
//[参数]
//==========================变量声明==========================
//$:byte:类型
//$:byte:精灵玩家类型
//$:string:精灵玩家ID
//$:List:其他精灵ID
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_BreakRole : GameMsgBase
    {
        public byte m_nType;
        public byte m_nSpriteType;
        public string m_strSpriteID;
        public List<string> m_listOtherSprites;
        public GameMsg_C2S_BreakRole()
            : base(GameMsgType.MSG_C2S_BreakRole)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nType);
            DataOut.PutByte(m_nSpriteType);
            DataOut.PutString(m_strSpriteID);
            // m_listOtherSprites must not be null, and it must hold at most 65535 IDs for the
            // ushort prefix to equal the number of strings written after it.
            DataOut.PutUShort((ushort)m_listOtherSprites.Count);
            for (int i = 0; i < m_listOtherSprites.Count; ++i)
            {
                DataOut.PutString(m_listOtherSprites[i]);
            }
            return true;
        }
    }
}
