/*
 * Carries the daily check-in exchange. The client asks for check-in info, checks in, fills missed
 * days or claims a target reward, and each server reply is decoded into public fields. Every
 * decoder here returns false on a null buffer without reading anything, and true otherwise. Reward
 * data is read by RewardItemElem.doDecode from the same buffer, so each item block must sit
 * exactly where the surrounding read expects it.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 获得签到信息(进入界面)
    /// </summary>
    public class GameMsg_S2C_GetCheckInInfo : GameMsgBase
    {
        public byte m_nCheckInCount = 0;         //已签到天数
        public bool m_bCheckIn = false;          //今天是否签到
        public GameMsg_S2C_GetCheckInInfo()
            : base(GameMsgType.MSG_S2C_GetCheckInInfo)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nCheckInCount = DataIn.GetByte();
                m_bCheckIn = DataIn.GetBool();
                return true;
            }

            return false;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetCheckInInfo();
        }
    }

    /// <summary>
    /// 签到
    /// </summary>
    public class GameMsg_C2S_CheckIn : GameMsgBase
    {
        public GameMsg_C2S_CheckIn()
            : base(GameMsgType.MSG_C2S_CheckIn_Act)
        {

        }

        /// <summary>
        /// No payload; the check-in is identified by the message type alone.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// 签到反馈
    /// </summary>
    public class GameMsg_S2C_CheckIn : GameMsgBase
    {
        public uint m_nMsgCode = 0;                 //异常信息码
        public RewardItemElem m_ItemReward = null;                  //签到奖励
        public GameMsg_S2C_CheckIn()
            : base(GameMsgType.MSG_S2C_CheckIn_ActRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                // A reward block follows only a zero code. For example, code 0 reads one
                // RewardItemElem, while any other code leaves m_ItemReward null, so consumers must
                // null-check it.
                if (m_nMsgCode == 0)
                {
                    m_ItemReward = new RewardItemElem();
                    m_ItemReward.doDecode(DataIn);
                }

                return true;
            }

            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CheckIn();
        }
    }

    /// <summary>
    /// 补签
    /// </summary>
    public class GameMsg_C2S_FillCheckIn : GameMsgBase
    {
        public ushort m_nCount = 0;             //补签天数
        public GameMsg_C2S_FillCheckIn()
            : base(GameMsgType.MSG_C2S_CheckIn_Renew)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Only the day count is written, as a 16-bit value. If the caller never sets it, the
            // initial 0 is sent.
            DataOut.PutUShort(m_nCount);
            return true;
        }
    }

    /// <summary>
    /// 补签反馈
    /// </summary>
    public class GameMsg_S2C_FillCheckIn : GameMsgBase
    {
        public uint m_nMsgCode = 0;                                              //异常信息码
        public List<RewardItemElem> m_ItemReward = null;                        //补签奖励
        public GameMsg_S2C_FillCheckIn()
            : base(GameMsgType.MSG_S2C_CheckIn_RenewRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                // Unlike the single check-in reply, the list and its count are read whatever the
                // code is. An error reply therefore still needs a count, and a count of 0 yields
                // an empty list rather than null.
                m_ItemReward = new List<RewardItemElem>();
                ushort count = DataIn.GetUShort();
                // Each pass allocates a new RewardItemElem that consumes its own bytes. A count of
                // 3 reads three back-to-back item blocks.
                for (int index = 0; index < count; index++)
                {
                    RewardItemElem item = new RewardItemElem();
                    item.doDecode(DataIn);
                    m_ItemReward.Add(item);
                }
                return true;
            }

            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FillCheckIn();
        }
    }

    /// <summary>
    /// 领取签到奖励
    /// </summary>
    public class GameMsg_C2S_CheckIn_Reward : GameMsgBase
    {
        public GameMsg_C2S_CheckIn_Reward()
            : base(GameMsgType.MSG_C2S_CheckIn_GetTargetReward)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// 领取签到奖励反馈
    /// </summary>
    public class GameMsg_S2C_CheckIn_Reward : GameMsgBase
    {
        public uint m_nMsgCode = 0;                                                      //异常信息码
        public List<RewardItemElem> m_ItemReward = null;                                //签到奖励列表
        public GameMsg_S2C_CheckIn_Reward()
            : base(GameMsgType.MSG_S2C_CheckIn_GetTargetRewardRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                // Same layout as the fill reply: code, 16-bit count, then that many reward blocks,
                // all read regardless of the code.
                m_ItemReward = new List<RewardItemElem>();
                ushort count = DataIn.GetUShort();
                for (int index = 0; index < count; index++)
                {
                    RewardItemElem item = new RewardItemElem();
                    item.doDecode(DataIn);
                    m_ItemReward.Add(item);
                }
                return true;
            }

            return false;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CheckIn_Reward();
        }
    }
}
