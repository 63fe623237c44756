/*
 * Decodes a uint code followed by one byte, which is widened into the uint m_nBuyLevel, so after
 * decoding that field holds only 0 to 255. CreateMsg returns a fresh instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_ActivityStarAvenueBuyLevelRes : GameMsgBase
    {
        public uint m_nMsgCode;      
        public uint m_nBuyLevel;

        public GameMsg_S2C_ActivityStarAvenueBuyLevelRes()
            : base(GameMsgType.MSG_S2C_Activity_StarAvenueBuyLevelRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nBuyLevel = DataIn.GetByte();
            return true;
        }

        public static GameMsg_S2C_ActivityStarAvenueBuyLevelRes CreateMsg()
        {
            return new GameMsg_S2C_ActivityStarAvenueBuyLevelRes();
        }
    }
}
