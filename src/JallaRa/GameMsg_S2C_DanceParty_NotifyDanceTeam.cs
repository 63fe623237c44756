/*
 * Server push of the dance-area teams. The body is a ushort count followed by that many
 * DancePartyDanceTeam records, each decoding its own header and counted player map back to back.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:推送舞动区域
    /// </summary>
    public class GameMsg_S2C_DanceParty_NotifyDanceTeam : GameMsgBase
    {
        public List<DancePartyDanceTeam> m_listTeam;

        public GameMsg_S2C_DanceParty_NotifyDanceTeam() : base(GameMsgType.MSG_S2C_DanceParty_NotifyDanceTeam)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                ushort nCount = DataIn.GetUShort();
                m_listTeam = new List<DancePartyDanceTeam>();
                for (int i = 0; i < nCount; i++)
                {
                    // Each team is a new object, so different teams never share one player
                    // Dictionary. A count of zero yields an empty list rather than null.
                    DancePartyDanceTeam team = new DancePartyDanceTeam();
                    team.doDecode(DataIn);
                    m_listTeam.Add(team);
                }

                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceParty_NotifyDanceTeam();
        }
    }
}
