/*
 * Gift exchange request and reply. The request writes the gift ID as a uint, and the reply reads a
 * uint message code followed by a uint gift ID.
 */
namespace JallaRa
{
    //兑换礼包
    public class GameMsg_C2S_SaphireExchangeGift : Network.GameMsgBase
    {
        public uint m_nID;		//礼包ID
        public GameMsg_C2S_SaphireExchangeGift() : base(Network.GameMsgType.MSG_C2S_SaphireExchangeGift)
        {
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nID);
            return true;
        }
    }
    public class GameMsg_S2C_SaphireExchangeGiftRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nID;      //礼包ID
        public GameMsg_S2C_SaphireExchangeGiftRes() : base(Network.GameMsgType.MSG_S2C_SaphireExchangeGiftRes)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            // A null buffer returns false with both fields left at zero; CreateMsg returns a new
            // reply typed as the base message.
            if (null != DataIn)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_nID = DataIn.GetUInt();
                return true;
            }
            return false;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SaphireExchangeGiftRes();
        }
    }
}
