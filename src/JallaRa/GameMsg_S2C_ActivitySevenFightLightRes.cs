/*
 * Decodes a single uint result code into m_nMsgCode. CreateMsg returns a new instance whose code
 * stays 0 until doDecode runs.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_ActivitySevenFightLightRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public GameMsg_S2C_ActivitySevenFightLightRes()
        : base(GameMsgType.MSG_S2C_ActivitySevenFightLightRes)
        {

        }

        public static GameMsg_S2C_ActivitySevenFightLightRes CreateMsg()
        {
            return new GameMsg_S2C_ActivitySevenFightLightRes();
        }

        public override bool doDecode(NetReadBuffer DataOut)
        {
            m_nMsgCode = DataOut.GetUInt();
            return true;
        }
    }
}
