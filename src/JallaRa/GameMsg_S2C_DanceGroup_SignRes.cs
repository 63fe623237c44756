/*
 * Reply with one uint result code, which doDecode reads into m_nMsgCode; CreateMsg returns a new
 * instance, so no state carries over between messages.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_SignRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_DanceGroup_SignRes() : base(GameMsgType.MSG_S2C_DanceGroup_SignRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_SignRes();
        }
    }
}
