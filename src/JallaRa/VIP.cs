/*
 * Holds the VIP messages: a pushed status update, level reward claims, the daily reward, hiding
 * the VIP level, and a pushed gift reward list. Requests that take a value get it through the
 * constructor and keep it in a private field, so it cannot be changed after construction. The
 * three replies to requests read a uint result code first, then the fields that report the
 * outcome.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMSG_S2C_UpdateVIPInfo : GameMsgBase
    {
        /// <summary>
        /// Created with the message and filled in place by doDecode.
        /// </summary>
        public CVIPUpdateInfo m_VIPInfo = new CVIPUpdateInfo();

        public GameMSG_S2C_UpdateVIPInfo() : base(GameMsgType.MSG_S2C_UpdateVIPInfo)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_VIPInfo.doDecode(DataIn);
            return true;
        }

        static public GameMsgBase CreateMsg()
        {
            return new GameMSG_S2C_UpdateVIPInfo();
        }
    }

    /// <summary>
    /// VIP status snapshot; both record lists stay null until doDecode runs.
    /// </summary>
    public class CVIPUpdateInfo
    {
        public byte m_nLevel; //当前VIP等级
        public bool m_bHideVIP; //是否隐藏等级
        public uint m_nGrowth; //增加的VIP成长值
        public uint m_nRewardTime; //最后一次领取每日福利时间

        public List<byte> m_listRecord; //领取过的等级奖励 记录
        public List<byte> m_listCharge; //领取过的充值 记录

        /// <summary>
        /// Reads the level byte, hide flag, growth and last daily reward time, then two
        /// ushort-counted byte lists, claimed level rewards first and claimed charge rewards
        /// second. Each list is replaced by a new one here, so decoding again discards earlier
        /// records instead of appending.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nLevel = DataIn.GetByte();
            m_bHideVIP = DataIn.GetBool();
            m_nGrowth = DataIn.GetUInt();
            m_nRewardTime = DataIn.GetUInt();

            ushort nRecordCount = DataIn.GetUShort();
            m_listRecord = new List<byte>();
            for (int i = 0; i < nRecordCount; i++)
            {
                m_listRecord.Add(DataIn.GetByte());
            }

            ushort nChargeCount = DataIn.GetUShort();
            m_listCharge = new List<byte>();
            for (int i = 0; i < nChargeCount; i++)
            {
                m_listCharge.Add(DataIn.GetByte());
            }
        }
    }

    /// <summary>
    /// Vip力量提升界面，容请求
    /// </summary>
    public class GameMSG_C2S_VIPLevelUpReward : GameMsgBase
    {
        private byte m_level; //vip等级

        /// <summary>
        /// The level is fixed at construction and has no setter, so each level needs its own
        /// message.
        /// </summary>
        public GameMSG_C2S_VIPLevelUpReward(byte level)
            : base(GameMsgType.MSG_C2S_VIPLevelUpReward)
        {
            m_level = level;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // With a null buffer nothing is written, but true is still returned.
            if (DataOut != null) //编码
            {
                DataOut.PutByte(m_level);
            }

            return true;
        }
    }

    /// <summary>
    /// Vip力量提升界面,请求后，所返回的结果
    /// </summary>
    public class GameMsg_S2C_VIPLevelUpRewardResult : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nVipLevel; //回传客户端

        public GameMsg_S2C_VIPLevelUpRewardResult() : base(GameMsgType.MSG_S2C_VIPLevelUpRewardResult)
        {
        }

        /// <summary>
        /// Reads the result code, then the VIP level the request carried.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nVipLevel = DataIn.GetByte();

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_VIPLevelUpRewardResult();
        }
    }

    /// <summary>
    /// 请求vip每日福利
    /// </summary>
    public class GameMsg_C2S_GetVIPDailyReward : GameMsgBase
    {
        public GameMsg_C2S_GetVIPDailyReward() : base(GameMsgType.MSG_C2S_GetVIPDailyReward)
        {
        }

        /// <summary>
        /// No payload: this request writes nothing of its own.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            //无
            return true;
        }
    }

    /// <summary>
    /// 获取vip每日福利结果返回
    /// </summary>
    public class GameMsg_S2C_GetVIPDailyRewardResult : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nLastRewardTime;

        public GameMsg_S2C_GetVIPDailyRewardResult() : base(GameMsgType.MSG_S2C_GetVIPDailyRewardResult)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // Result code, then the last daily reward time, two uints in that order.
            m_nLastRewardTime = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetVIPDailyRewardResult();
        }
    }

    /// <summary>
    /// 请求设置是否隐藏VIP等级
    /// </summary>
    public class GameMsg_C2S_SetHideVIP : GameMsgBase
    {
        private bool m_bHideVIP;

        public GameMsg_C2S_SetHideVIP(bool isHide)
            : base(GameMsgType.MSG_C2S_SetHideVIP)
        {
            m_bHideVIP = isHide;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Same null-buffer behaviour as the level-up request: the flag is skipped but success
            // is still reported.
            if (DataOut != null) //编码
            {
                DataOut.PutBool(m_bHideVIP);
            }

            return true;
        }
    }

    /// <summary>
    /// 设置隐藏VIP等级后，所返回的结果
    /// </summary>
    public class GameMsg_S2C_SetHideVIPRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public bool m_bHideVIP;

        public GameMsg_S2C_SetHideVIPRes() : base(GameMsgType.MSG_S2C_SetHideVIPRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_bHideVIP = DataIn.GetBool();

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SetHideVIPRes();
        }
    }


    /// <summary>
    /// VIP礼包奖励道具
    /// </summary>
    public class GameMsg_S2C_SendVIPGiftReward : GameMsgBase
    {
        public List<RewardItemElem> m_Rewards = new List<RewardItemElem>();

        public GameMsg_S2C_SendVIPGiftReward() : base(GameMsgType.MSG_S2C_SendVIPGiftReward)
        {
        }

        /// <summary>
        /// With a non-null buffer the reward list is replaced by a new one sized to the ushort
        /// count and filled with that many RewardItemElem records. A null buffer leaves the list
        /// made at construction untouched and still returns true.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                ushort size = DataIn.GetUShort();
                m_Rewards = new List<RewardItemElem>(size);

                for (int i = 0; i < size; i++)
                {
                    RewardItemElem item = new RewardItemElem();
                    item.doDecode(DataIn);
                    m_Rewards.Add(item);
                }
            }

            return true;
        }

        static public GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendVIPGiftReward();
        }
    }
}
