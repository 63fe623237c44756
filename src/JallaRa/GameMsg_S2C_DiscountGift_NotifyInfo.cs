/*
 * Decodes one uint charge id into m_chargeID. CreateMsg supplies a new instance bound to
 * MSG_S2C_DiscountGift_NotifyInfo, with the id at 0 before decoding.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;


namespace JallaRa
{
    public class GameMsg_S2C_DiscountGift_NotifyInfo : GameMsgBase
    {
        public uint m_chargeID;
        public static GameMsg_S2C_DiscountGift_NotifyInfo CreateMsg()
        {
            return new GameMsg_S2C_DiscountGift_NotifyInfo();
        }

        public GameMsg_S2C_DiscountGift_NotifyInfo()
            : base(GameMsgType.MSG_S2C_DiscountGift_NotifyInfo)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_chargeID = DataIn.GetUInt();
            return true;
        }
    };
};
