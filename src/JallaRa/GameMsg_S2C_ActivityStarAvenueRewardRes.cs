/*
 * Decodes only a uint result code. CreateMsg and the constructor both give an instance bound to
 * MSG_S2C_Activity_StarAvenueRewardRes, with the code at 0 until it is decoded.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_ActivityStarAvenueRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;      

        public GameMsg_S2C_ActivityStarAvenueRewardRes()
            : base(GameMsgType.MSG_S2C_Activity_StarAvenueRewardRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
           
            return true;
        }

        public static GameMsg_S2C_ActivityStarAvenueRewardRes CreateMsg()
        {
            return new GameMsg_S2C_ActivityStarAvenueRewardRes();
        }
    }
}
