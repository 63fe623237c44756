/*
 * Server reply carrying a single uint score. doDecode reads it and returns true, or returns false
 * for a null buffer. CreateMsg returns a fresh instance to decode into.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:请求NPC分数返回
    /// </summary>
    public class GameMsg_S2C_DanceParty_NpcScoreRes : GameMsgBase
    {
        public uint m_nScore;

        public GameMsg_S2C_DanceParty_NpcScoreRes() : base(GameMsgType.MSG_S2C_DanceParty_NpcScoreRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nScore = DataIn.GetUInt();
                return true;
            }

            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceParty_NpcScoreRes();
        }
    }
}
