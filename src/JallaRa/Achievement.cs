/*
 * Defines the client-side achievement data and the network messages that carry it: a full list
 * reply, a claim request and reply for score rewards, a statistics push, a claim request and reply
 * for one finished achievement, and a push of achievement states. Each server message has a
 * private constructor, so it is obtained through its static CreateMsg and then filled by doDecode.
 * doDecode reads fields from a NetReadBuffer in a fixed order that must match the writer. Client
 * messages take their values in the constructor and write them in doEncode. AchievementInfo and
 * AchieveStatistics each decode their own fields and are reused inside the list messages.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
using UnityEngine;
using System.Linq;

namespace JallaRa
{
    /// <summary>
    /// One achievement record, either decoded from the wire or copied from another record through
    /// Update.
    /// </summary>
    public class AchievementInfo
    {
        public uint m_nAchieveId;//成就id
        public uint m_nProcess;//进度
        /// <summary>
        /// _state is public next to the m_nState property, so it can be set directly; the property
        /// only passes values through and adds no checks.
        /// </summary>
        public EAchievementState _state;//0未完成 1可领取 2已领取
        public EAchievementState m_nState
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }
        public uint m_nCompleteTime;//完成时间

        /// <summary>
        /// Reads four fields in order: ID, progress, state and completion time. The state arrives
        /// as one byte and is cast to EAchievementState, so a byte with no named enum member still
        /// gives a value, just an unnamed one.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nAchieveId = DataIn.GetUInt();
            m_nProcess = DataIn.GetUInt();
            m_nState = (EAchievementState)DataIn.GetByte();
            m_nCompleteTime = DataIn.GetUInt();
        }

        /// <summary>
        /// Copies every field from info into this same object, so anyone holding this instance sees
        /// the new values. A null info leaves all fields unchanged.
        /// </summary>
        public void Update(AchievementInfo info)
        {
            if (info != null)
            {
                m_nAchieveId = info.m_nAchieveId;
                m_nProcess = info.m_nProcess;
                m_nState = info.m_nState;
                m_nCompleteTime = info.m_nCompleteTime;
            }
        }
    }

    /// <summary>
    /// A running count for one achievement event type.
    /// </summary>
    public class AchieveStatistics
    {
        public EAchievementType m_nEvent;//事件
        public uint m_nCount;//统计

        /// <summary>
        /// The event type is one byte followed by the count; both list messages decode entries with
        /// this same layout.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nEvent = (EAchievementType)DataIn.GetByte();
            m_nCount = DataIn.GetUInt();
        }

        /// <summary>
        /// A null data argument leaves the existing event and count as they were.
        /// </summary>
        public void Update(AchieveStatistics data)
        {
            if (data != null)
            {
                m_nEvent = data.m_nEvent;
                m_nCount = data.m_nCount;
            }
        }
    }

    public class GameMsg_S2C_GetAchievementListRes : GameMsgBase
    {
        public readonly List<AchievementInfo> _listAchievement = new List<AchievementInfo>();

        public readonly List<AchieveStatistics> _listStatistics = new List<AchieveStatistics>();

        public uint m_nTotalScore;

        /// <summary>
        /// Score values from the last section of the reply. A List keeps duplicates and wire order.
        /// </summary>
        public readonly List<uint> _setScores = new List<uint>();

        GameMsg_S2C_GetAchievementListRes() : base(GameMsgType.MSG_S2C_GetAchievementListRes) { }

        /// <summary>
        /// Reads four parts in a fixed order: achievements, statistics, the total score, then score
        /// values. Each list is prefixed by a ushort count, so it holds at most 65535 entries. A
        /// null buffer returns true without reading anything. Entries are appended rather than
        /// replaced, so the lists start empty only on a fresh instance from CreateMsg.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null == DataIn)
                return true;

            ushort nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; ++i)
            {
                AchievementInfo member = new AchievementInfo();
                member.doDecode(DataIn);
                _listAchievement.Add(member);
            }

            // nNum is reused for each section's count. The previous count is no longer needed once
            // its loop has finished.
            nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; ++i)
            {
                AchieveStatistics member = new AchieveStatistics();
                member.doDecode(DataIn);
                _listStatistics.Add(member);
            }

            m_nTotalScore = DataIn.GetUInt();

            nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; ++i)
            {
                _setScores.Add(DataIn.GetUInt());
            }

            return true;
        }

        /// <summary>
        /// Factory that stands in for the private constructor.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetAchievementListRes();
        }
    }

    public class GameMsg_C2S_GetAchievementReward : GameMsgBase
    {
        /// <summary>
        /// The caller's list is stored by reference, so changes made to it before encoding change
        /// what is sent.
        /// </summary>
        readonly List<uint> _nGetScoreReward;
        public GameMsg_C2S_GetAchievementReward(List<uint> score) : base(GameMsgType.MSG_C2S_GetAchievementReward)
        {
            _nGetScoreReward = score;
        }

        /// <summary>
        /// Writes the count, then each ID in list order, logging each one. The count is cast to
        /// ushort, so the list must hold at most 65535 IDs for the prefix to agree with the number
        /// of items written. The list must not be null.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)_nGetScoreReward.Count);//数量
            foreach (uint item in _nGetScoreReward)
            {
                Debug.Log(" _nGetScoreReward " + item);
                DataOut.PutUInt(item);//领取的积分宝箱ID
            }
            return true;
        }
    }

    public class GameMsg_S2C_GetAchievementRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;//错误码
        public List<uint> m_nLastScore = new List<uint>();//剩余的累计积分宝箱ID

        GameMsg_S2C_GetAchievementRewardRes() : base(GameMsgType.MSG_S2C_GetAchievementRewardRes)
        {
        }

        /// <summary>
        /// Reads a result code, then a ushort count and that many remaining box IDs. The IDs are
        /// appended to the list created at construction.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();

            ushort nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; ++i)
            {
                m_nLastScore.Add(DataIn.GetUInt());
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetAchievementRewardRes();
        }
    }

    public class GameMsg_S2C_UpdateAchieveStatisticsRes : GameMsgBase
    {
        /// <summary>
        /// Holds only the statistics entries carried by this push, in wire order.
        /// </summary>
        public readonly List<AchieveStatistics> ListUpdateStatistics = new List<AchieveStatistics>();

        GameMsg_S2C_UpdateAchieveStatisticsRes() : base(GameMsgType.MSG_S2C_UpdateAchieveStatisticsRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; ++i)
            {
                AchieveStatistics member = new AchieveStatistics();
                member.doDecode(DataIn);
                ListUpdateStatistics.Add(member);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateAchieveStatisticsRes();
        }
    }

    // 设置完成的成就奖励已领取
    // MSG_C2S_GetFinishAchievementReward
    public class GameMsg_C2S_GetFinishAchievementReward : GameMsgBase
    {
        readonly uint _nAchieveID;
        readonly byte _nAchieveEvent;
        public GameMsg_C2S_GetFinishAchievementReward(uint achieveID, byte achieveEvent) : base(GameMsgType.MSG_C2S_GetFinishAchievementReward)
        {
            _nAchieveID = achieveID;
            _nAchieveEvent = achieveEvent;
        }

        /// <summary>
        /// The ID goes first and the event byte second; this order is part of the wire format.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(_nAchieveID);
            DataOut.PutByte(_nAchieveEvent);

            return true;
        }
    }

    // MSG_S2C_GetFinishAchievementRewardRes
    public class GameMsg_S2C_GetFinishAchievementRewardRes : GameMsgBase
    {
        public uint _nMsgCode;//错误码
        public uint _nAchieveID;
        public byte _nAchieveEvent;
        public byte _nState;//0未完成 1可领取 2已领取

        public List<RewardItemElem> m_listItems;

        GameMsg_S2C_GetFinishAchievementRewardRes() : base(GameMsgType.MSG_S2C_GetFinishAchievementRewardRes)
        {
        }

        /// <summary>
        /// Returns the concrete message type rather than GameMsgBase, so callers can read its
        /// fields without a cast.
        /// </summary>
        public static GameMsg_S2C_GetFinishAchievementRewardRes CreateMsg()
        {
            return new GameMsg_S2C_GetFinishAchievementRewardRes();
        }

        /// <summary>
        /// Reads the result code, achievement ID, event byte and state byte, then a ushort count of
        /// reward items, each decoded by RewardItemElem.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            _nMsgCode = DataIn.GetUInt();
            _nAchieveID = DataIn.GetUInt();
            _nAchieveEvent = DataIn.GetByte();
            _nState = DataIn.GetByte();

            ushort nNum = DataIn.GetUShort();
            // A new list is made on every decode, so m_listItems is null before decoding and never
            // keeps items from an earlier decode.
            m_listItems = new List<RewardItemElem>();
            for (int i = 0; i < nNum; ++i)
            {
                RewardItemElem member = new RewardItemElem();
                member.doDecode(DataIn);
                m_listItems.Add(member);
            }

            return true;
        }
    }

    // pushMsg
    // MSG_S2C_UpdateAchieveState
    public class GameMsg_S2C_UpdateAchieveState : GameMsgBase
    {
        /// <summary>
        /// Maps each achievement ID to its new state byte.
        /// </summary>
        public System.Collections.Generic.Dictionary<uint, byte> m_mapAchieveID;

        GameMsg_S2C_UpdateAchieveState() : base(GameMsgType.MSG_S2C_UpdateAchieveState)
        {
        }

        public static GameMsg_S2C_UpdateAchieveState CreateMsg()
        {
            return new GameMsg_S2C_UpdateAchieveState();
        }

        /// <summary>
        /// A fresh dictionary is built on every decode. Dictionary.Add throws ArgumentException if
        /// one push carries the same ID twice, so the pairs must have distinct IDs.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nNum = DataIn.GetUShort();
            m_mapAchieveID = new System.Collections.Generic.Dictionary<uint, byte>();

            for (int i = 0; i < nNum; ++i)
            {
                uint nAchieveID = DataIn.GetUInt();
                byte nAchieveState = DataIn.GetByte();
                m_mapAchieveID.Add(nAchieveID, nAchieveState);
            }
            return true;
        }
    }
}
