/*
 * Server message listing dance-party feature switches, gathered into m_mapInviteState. The body is
 * a ushort count followed by entries of a uint key and a bool open flag. A null buffer returns
 * false.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:功能状态
    /// </summary>
    public class GameMsg_S2C_DanceParty_DancePowerState : GameMsgBase
    {
        public Dictionary<uint, bool> m_mapInviteState;

        public GameMsg_S2C_DanceParty_DancePowerState() : base(GameMsgType.MSG_S2C_DanceParty_DancePowerState)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // A fresh map is built on every decode, so a reused instance keeps no entries from
                // an earlier message. A key repeated within one message makes Dictionary.Add
                // throw.
                m_mapInviteState = new Dictionary<uint, bool>();
                ushort nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; i++)
                {
                    uint nNumber = DataIn.GetUInt();
                    bool bOpen = DataIn.GetBool();
                    m_mapInviteState.Add(nNumber, bOpen);
                }

                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceParty_DancePowerState();
        }
    }
}
