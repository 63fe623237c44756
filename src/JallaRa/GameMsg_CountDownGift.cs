/*
 * Client and server messages for the countdown gift. The sync push and the info reply both carry a
 * CountDownGift, decoded after a leading field: a bool switch in the push and a uint message code
 * in the reply. The info request has no payload. The reward claim sends one gift ID byte, and its
 * reply reads the gift ID and next gift ID bytes plus a ushort-counted list of reward items. Each
 * server message has a static CreateMsg factory that returns a fresh instance.
 */
namespace JallaRa
{
    //同步倒计时礼包数据
    public class GameMsg_S2C_SyncCountDownGiftInfo : Network.GameMsgBase
    {
        public bool m_bOpen;		//开关
        public CountDownGift m_gift = new CountDownGift();	//礼包数据
        public GameMsg_S2C_SyncCountDownGiftInfo() : base(Network.GameMsgType.MSG_S2C_SyncCountDownGiftInfo)
        {
        }

        public static GameMsg_S2C_SyncCountDownGiftInfo CreateMsg()
        {
            return new GameMsg_S2C_SyncCountDownGiftInfo();
        }

        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            // The switch is read before the gift data because both come from one buffer, read in
            // the order the sender wrote them.
            m_bOpen = DataIn.GetBool();
            m_gift.doDecode(DataIn);
            return true;
        }
    }
    //获取倒计时礼包数据
    public class GameMsg_C2S_GetCountDownGiftInfo : Network.GameMsgBase
    {
        public GameMsg_C2S_GetCountDownGiftInfo() : base(Network.GameMsgType.MSG_C2S_GetCountDownGiftInfo)
        {
        }

        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    //回复获取倒计时礼包数据
    public class GameMsg_S2C_GetCountDownGiftInfoRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public CountDownGift m_gift = new CountDownGift();	//礼包数据
        public GameMsg_S2C_GetCountDownGiftInfoRes() : base(Network.GameMsgType.MSG_S2C_GetCountDownGiftInfoRes)
        {
        }

        public static GameMsg_S2C_GetCountDownGiftInfoRes CreateMsg()
        {
            return new GameMsg_S2C_GetCountDownGiftInfoRes();
        }

        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            // Unlike the draw-style replies, the gift data here is read after the code whatever
            // its value.
            m_nMsgCode = DataIn.GetUInt();
            m_gift.doDecode(DataIn);
            return true;
        }
    }
    //领取倒计时礼包奖励
    public class GameMsg_C2S_GetCountDownGiftReward : Network.GameMsgBase
    {
        public byte m_nGiftID;
        /// <summary>
        /// There is no parameterless constructor, so callers must supply the gift ID when they
        /// build the request.
        /// </summary>
        public GameMsg_C2S_GetCountDownGiftReward(byte giftID) : base(Network.GameMsgType.MSG_C2S_GetCountDownGiftReward)
        {
            m_nGiftID = giftID;
        }

        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nGiftID);
            return true;
        }
    }
    //回复领取倒计时礼包奖励
    public class GameMsg_S2C_GetCountDownGiftRewardRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nGiftID;
        public byte m_nNextGiftID;
        //获得的道具
        public System.Collections.Generic.List<RewardItemElem> m_listReward = new System.Collections.Generic.List<RewardItemElem>();

        public GameMsg_S2C_GetCountDownGiftRewardRes() : base(Network.GameMsgType.MSG_S2C_GetCountDownGiftRewardRes)
        {
        }

        public static GameMsg_S2C_GetCountDownGiftRewardRes CreateMsg()
        {
            return new GameMsg_S2C_GetCountDownGiftRewardRes();
        }

        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nGiftID = DataIn.GetByte();
            m_nNextGiftID = DataIn.GetByte();
            // Reward rows are appended to the list made with the message, so decoding the same
            // instance twice keeps the earlier rows as well.
            ushort nSize = DataIn.GetUShort();
            for (int i = 0; i < nSize; ++i)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.doDecode(DataIn);
                m_listReward.Add(elem);
            }
            return true;
        }
    }
}
