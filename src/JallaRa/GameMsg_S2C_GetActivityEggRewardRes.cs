/*
 * Decodes a uint result code and then a byte id for MSG_S2C_GetActivityEggRewardRes. CreateMsg
 * returns a fresh instance with both fields at 0 until decoded.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using UnityEngine;

namespace JallaRa
{
    public class GameMsg_S2C_GetActivityEggRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nID;

        public static GameMsg_S2C_GetActivityEggRewardRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityEggRewardRes();
        }

        public GameMsg_S2C_GetActivityEggRewardRes()
            : base( GameMsgType.MSG_S2C_GetActivityEggRewardRes )
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nID = DataIn.GetByte();
            return true;
        }
    }
}
