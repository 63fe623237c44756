/*
 * Carries the client side of a shop feature. The server pushes shop state; the client asks for a
 * refresh or reports a first open; the server answers refreshes, first opens and gift purchases.
 * The push and the refresh response share PinenutsShopGiftDataInfo, whose decode reads a recharge
 * ID, two price strings and a counted reward list. PinenutsShopDataInfo wraps that gift with push
 * and timing fields. Nested objects and lists are created along with the message and filled in
 * place, so a fresh instance per packet keeps each list equal to the count read.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    //推送战松商店数据
    public class GameMsg_S2C_PushPineutsShopInfo : GameMsgBase
    {    
        public PinenutsShopDataInfo _dataInfo = new PinenutsShopDataInfo();

        public GameMsg_S2C_PushPineutsShopInfo() : base(GameMsgType.MSG_S2C_PushPineutsShopInfo) { }
        public static GameMsg_S2C_PushPineutsShopInfo CreateMsg()
        {
            return new GameMsg_S2C_PushPineutsShopInfo();
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // All content goes into the pre-created _dataInfo; the message adds no fields of its
            // own on the wire.
            _dataInfo.doDecode(DataIn);
            return true;
        }
    }
    //要求刷新战松商店数据
    public class GameMsg_C2S_RefreshPineutsShopInfo : GameMsgBase
    {
        public GameMsg_C2S_RefreshPineutsShopInfo() : base(GameMsgType.MSG_C2S_RefreshPineutsShopInfo) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    //要求刷新战松商店数据返回
    public class GameMsg_S2C_RefreshPineutsShopInfoRes : GameMsgBase
    {
        public uint m_nMsgCode = 0; //返回编码
        public byte m_nRefreshNum = 0;
        public PinenutsShopGiftDataInfo m_rGift = new PinenutsShopGiftDataInfo();
        public GameMsg_S2C_RefreshPineutsShopInfoRes() : base(GameMsgType.MSG_S2C_RefreshPineutsShopInfoRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The code and the refresh count come before the gift, so the gift decode starts
            // immediately after the count byte.
            m_nMsgCode = DataIn.GetUInt();
            m_nRefreshNum = DataIn.GetByte();
            m_rGift.doDecode(DataIn);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshPineutsShopInfoRes();
        }
    }

    //首次点击松果商店按钮的请求
    public class GameMsg_C2S_FirstOpenPinenutsShop : GameMsgBase
    {
    
        public GameMsg_C2S_FirstOpenPinenutsShop() : base(GameMsgType.MSG_C2S_FirstOpenPinenutsShop) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    //请求提示开启松果商店
    public class GameMsg_S2C_FirstOpenPinenutsShopRes : GameMsgBase
    {
        public uint m_nStartTime = 0; //开始时间
        public GameMsg_S2C_FirstOpenPinenutsShopRes() : base(GameMsgType.MSG_S2C_FirstOpenPinenutsShopRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nStartTime = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FirstOpenPinenutsShopRes();
        }
    }
    //购买松果商店返回
    public class GameMsg_S2C_BuyPinenutsShopGiftRes : GameMsgBase
    {
        public uint m_nMsgCode = 0;
        public List<RewardItemElem> m_listItems = new List<RewardItemElem>(); //奖励
        public GameMsg_S2C_BuyPinenutsShopGiftRes() : base(GameMsgType.MSG_S2C_BuyPinenutsShopGiftRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // The count is a ushort, so at most 65535 rewards, and a count of zero leaves
            // m_listItems empty. For a count of 2, two RewardItemElem records are read back to
            // back after the count.
            ushort nCount = DataIn.GetUShort();
            for (int nLoop = 0; nLoop < nCount; nLoop++)
            {
                RewardItemElem rItem = new RewardItemElem();
                rItem.doDecode(DataIn);
                m_listItems.Add(rItem);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BuyPinenutsShopGiftRes();
        }
    }


    public class PinenutsShopGiftDataInfo
    {
        public uint m_nRechargeID = 0;
        public string m_strPrice = null;
        public string m_strOriginalPrice = null;
        public List<RewardItemElem> m_listProgress = new List<RewardItemElem>();
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRechargeID = DataIn.GetUInt();
            // Both prices are read as UTF-8 strings and kept as text; they are not parsed into
            // numbers.
            m_strPrice = DataIn.GetUTF8String();
            m_strOriginalPrice = DataIn.GetUTF8String();
            // Uses the same counted-list pattern as the purchase response: a ushort count, then
            // that many RewardItemElem records, appended to m_listProgress.
            ushort nCount = DataIn.GetUShort();
            for (int nLoop = 0; nLoop < nCount; nLoop++)
            {
                RewardItemElem rItem = new RewardItemElem();
                rItem.doDecode(DataIn);
                this.m_listProgress.Add(rItem);
            }
        }
    }
    public class PinenutsShopDataInfo
    {
        public bool m_bPush = false; //是否在推送期间
        public uint m_nBuyTime = 0; //购买时间
        public byte m_nRefreshNum = 0;//刷新的次数
        public uint m_nPushTime = 0; //推送时间
        public uint m_nStartTime = 0;
        public PinenutsShopGiftDataInfo m_rGift = new PinenutsShopGiftDataInfo();  //礼包

        /// <summary>
        /// Reads the flag, buy time, refresh count, push time and start time, then the gift. The
        /// gift comes last because the length of its reward list is known only once its own count
        /// is read.
        /// </summary>
        public void doDecode(NetReadBuffer dataIn)
        {
            m_bPush = dataIn.GetBool();
            m_nBuyTime = dataIn.GetUInt();
            m_nRefreshNum = dataIn.GetByte();
            m_nPushTime = dataIn.GetUInt();
            m_nStartTime = dataIn.GetUInt();
            m_rGift.doDecode(dataIn);
        }
    }
}
