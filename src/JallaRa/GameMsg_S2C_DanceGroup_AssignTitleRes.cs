/*
 * Reply holding one uint result code, which doDecode reads into m_nMsgCode; CreateMsg hands out a
 * fresh empty instance for decoding to fill, so no state carries over.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_AssignTitleRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_DanceGroup_AssignTitleRes() : base(GameMsgType.MSG_S2C_DanceGroup_AssignTitleRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_AssignTitleRes();
        }
    }
}
