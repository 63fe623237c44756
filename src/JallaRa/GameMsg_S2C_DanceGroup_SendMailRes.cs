/*
 * Reply holding a single uint result code read by doDecode; nothing else follows it, so that code
 * alone reports the outcome.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_SendMailRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_DanceGroup_SendMailRes() : base(GameMsgType.MSG_S2C_DanceGroup_SendMailRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_SendMailRes();
        }
    }
}
