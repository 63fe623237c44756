/*
 * Server notice that a role changed area. A bool, a position byte and a role ID are read first.
 * The bool then decides which payload follows: a DancePartyDanceTeam when true, otherwise a
 * PlayerPostion.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对区域切换通知
    /// </summary>
    public class GameMsg_S2C_DanceParty_NotifyChangeArea : GameMsgBase
    {
        public bool m_bEnterDance;

        public byte m_nPos; //位置
        public uint m_nRoleIDs; //角色ID
        public PlayerPostion m_position; //队伍位置 如果m_bEnterDance=false
        public DancePartyDanceTeam m_team; //队伍信息 如果m_bEnterDance=true

        public GameMsg_S2C_DanceParty_NotifyChangeArea() : base(GameMsgType.MSG_S2C_DanceParty_NotifyChangeArea)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_bEnterDance = DataIn.GetBool();
                m_nPos = DataIn.GetByte();
                m_nRoleIDs = DataIn.GetUInt();
                // Only the chosen branch allocates its object. The other field is left as it was,
                // which is null on a new instance, so callers must check m_bEnterDance before
                // reading m_team or m_position.
                if (m_bEnterDance)
                {
                    m_team = new DancePartyDanceTeam();
                    m_team.doDecode(DataIn);
                }
                else
                {
                    m_position = new PlayerPostion();
                    m_position.doDecode(DataIn);
                }

                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceParty_NotifyChangeArea();
        }
    }
}
