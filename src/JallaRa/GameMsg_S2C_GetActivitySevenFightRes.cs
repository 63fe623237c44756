/*
 * Decodes a uint result code, then builds a fresh ActivitySevenFight and lets it read the day
 * number and reward bytes that follow. m_sevenFight stays null until doDecode runs.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GetActivitySevenFightRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public ActivitySevenFight m_sevenFight;
        public GameMsg_S2C_GetActivitySevenFightRes()
            : base(GameMsgType.MSG_S2C_GetActivitySevenFightRes)
        {
        }

        public static GameMsg_S2C_GetActivitySevenFightRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivitySevenFightRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();

            m_sevenFight = new ActivitySevenFight();
            m_sevenFight.doDecode(DataIn);

            return true;
        }
    }
}
