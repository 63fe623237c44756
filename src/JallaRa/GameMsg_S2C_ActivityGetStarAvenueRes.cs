/*
 * Decodes a uint result code followed by the full star-avenue state, which it hands to the
 * ActivityStarAvenue object made in the constructor. CreateMsg returns a fresh instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_ActivityGetStarAvenueRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public ActivityStarAvenue m_starAvenue;

        public GameMsg_S2C_ActivityGetStarAvenueRes()
            : base(GameMsgType.MSG_S2C_Activity_GetStarAvenueRes)
        {
            m_starAvenue = new ActivityStarAvenue();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();

            // Reuses the object made in the constructor, whose decode replaces its lists; the
            // nested state must be read right after the code.
            m_starAvenue.doDecode(DataIn);
           
            return true;
        }

        public static GameMsg_S2C_ActivityGetStarAvenueRes CreateMsg()
        {
            return new GameMsg_S2C_ActivityGetStarAvenueRes();
        }
    }
}
