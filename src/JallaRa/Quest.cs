/*
 * Holds client and server message pairs for quest-suit rewards, monthly quests, one-click claims,
 * bought activeness, random rewards, online quests and batch submission. Each request writes its
 * fields to a NetWriteBuffer in a fixed order, and each reply reads a NetReadBuffer in the order
 * the sender wrote it, so a change to field order or width has to be made on both sides. Lists and
 * maps travel as a ushort count followed by that many entries. QuestMonthInfo is shared by the
 * month info reply and the month update push, and both decode it the same way.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// Request to claim a quest suit reward; it encodes only the quest ID as one uint.
    /// </summary>
    public class GameMsg_C2S_SubmitQuestSuit : GameMsgBase
    {
        public uint m_nID; // 任务ID
        public GameMsg_C2S_SubmitQuestSuit() : base(GameMsgType.MSG_C2S_SubmitQuestSuit)
        {

        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nID);
            return true;
        }
    }

    // 返回领取任务套装结果
    public class GameMsg_S2C_SubmitQuestSuitRes : GameMsgBase
    {
        public uint m_nMsgCode; // 消息码
        public uint m_ID; // 任务
        public byte m_nState; // 第几阶段
        /// <summary>
        /// Created empty with the object, so a reply whose gift count is zero leaves an empty list
        /// rather than null.
        /// </summary>
        public List<RewardItemElem> m_listGift = new List<RewardItemElem>();

        public GameMsg_S2C_SubmitQuestSuitRes() : base(GameMsgType.MSG_S2C_SubmitQuestSuitRes)
        {

        }

        /// <summary>
        /// Reads the result code, quest ID and stage byte, then a ushort gift count and that many
        /// RewardItemElem records. Each record decodes its own fields from the same buffer, so the
        /// read position moves past one gift before the next is read. Gifts are appended to the
        /// list made at construction, so a second decode on the same instance would add to the
        /// gifts already there.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {

            m_nMsgCode = DataIn.GetUInt();
            m_ID = DataIn.GetUInt();
            m_nState = DataIn.GetByte();
            ushort nGiftNum = DataIn.GetUShort();
            for (int i = 0; i < nGiftNum; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_listGift.Add(item);
            }

            return true;
        }

        /// <summary>
        /// Returns a fresh, empty reply whose fields get values only when doDecode runs.
        /// </summary>
        static public GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SubmitQuestSuitRes();
        }

    }

    // 客户端发送请求任务套装完成信息
    public class GameMsg_C2S_GetQuestSuitInfo : GameMsgBase
    {
        public GameMsg_C2S_GetQuestSuitInfo() : base(GameMsgType.MSG_C2S_GetQuestSuitInfo)
        {

        }
        /// <summary>
        /// Writes nothing, so this request carries no fields of its own.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    // 接收任务套装完成信息
    public class GameMsg_S2C_GetQuestSuitInfoRes : GameMsgBase
    {
        public uint m_nMsgCode; // 消息码
        /// <summary>
        /// Maps each quest suit ID to its stage byte.
        /// </summary>
        public Dictionary<uint, byte> listRewardID = new Dictionary<uint, byte>(); //第几阶段
        public GameMsg_S2C_GetQuestSuitInfoRes() : base(GameMsgType.MSG_S2C_GetQuestSuitInfoRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {

            m_nMsgCode = DataIn.GetUInt();

            //任务套装ID
            ushort nCountQuestID = DataIn.GetUShort();
            for (int i = 0; i < nCountQuestID; i++)
            {
                uint nQuestID = DataIn.GetUInt();
                byte nState = DataIn.GetByte();

                // Dictionary.Add throws ArgumentException if the same quest ID appears twice in
                // one reply, so each ID has to arrive only once.
                listRewardID.Add(nQuestID, nState);
            }


            return true;
        }

        static public GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetQuestSuitInfoRes();
        }

    }

    /// <summary>
    /// Snapshot of the monthly quest state, decoded in place by the two replies that hold it.
    /// </summary>
    public class QuestMonthInfo
    {
        public uint m_nActiveness; // 积分
        public bool m_bGoldCard; // 黄金月卡
        public bool m_bDoubleCard; // 2倍月卡
        public uint m_nUpdateTime; // 上次任务更新时间
        public bool m_BuyActiveness; // 购买过积分

        public List<uint> m_listCommon = new List<uint>(); // 普通任务
        public List<uint> m_listGold = new List<uint>(); // 黄金任务
        public List<uint> m_listDoubleCard = new List<uint>(); // 双倍任务

        /// <summary>
        /// Reads activeness, the gold-card and double-card flags and the update time, then three
        /// ushort-counted uint lists in the order common, gold, double-card, and last the
        /// bought-activeness flag. That flag comes last on the wire even though it is declared
        /// before the lists. The lists are appended to, not cleared.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nActiveness = DataIn.GetUInt();
            m_bGoldCard = DataIn.GetBool();
            m_bDoubleCard = DataIn.GetBool();
            m_nUpdateTime = DataIn.GetUInt();

            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                m_listCommon.Add(DataIn.GetUInt());
            }
            // nCount is reused, but each list has its own count on the wire; counts 2, 0 and 1
            // mean three uints in all, two common and one double-card, with no gold entries.
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                m_listGold.Add(DataIn.GetUInt());
            }
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                m_listDoubleCard.Add(DataIn.GetUInt());
            }
            m_BuyActiveness = DataIn.GetBool();
        }
    }

    public class GameMsg_C2S_GetMonthQuestInfo : GameMsgBase
    {
        public GameMsg_C2S_GetMonthQuestInfo() : base(GameMsgType.MSG_C2S_GetMonthQuestInfo)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetMonthQuestInfoRes : GameMsgBase
    {
        public uint m_nMsgCode; //結果码
        /// <summary>
        /// Created with the reply so doDecode can fill it in place without a null check.
        /// </summary>
        public QuestMonthInfo m_rMonthInfo = new QuestMonthInfo();
        public GameMsg_S2C_GetMonthQuestInfoRes() : base(GameMsgType.MSG_S2C_GetMonthQuestInfoRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {

            m_nMsgCode = DataIn.GetUInt();
            // The month info follows the result code directly and is read whatever the code says.
            m_rMonthInfo.doDecode(DataIn);

            return true;
        }

        static public GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetMonthQuestInfoRes();
        }
    }

    public class GameMsg_C2S_GetMonthQuestReward : GameMsgBase
    {
        public byte m_nType; // 1：普通 2：黄金 3：双倍卡 4：积分奖励 5：暗恋赏析
        public uint m_nStageID; //领取阶段
        public GameMsg_C2S_GetMonthQuestReward() : base(GameMsgType.MSG_C2S_GetMonthQuestReward)
        {

        }

        /// <summary>
        /// Writes the type byte, then the stage uint; the reply carries both back.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nType);
            DataOut.PutUInt(m_nStageID);
            return true;
        }
    }

    public class GameMsg_S2C_GetMonthQuestRewardRes : GameMsgBase
    {
        public uint m_nMsgCode; //结果码
        public byte m_nType; // 回传客户端
        public uint m_nStageID; // 回传客户端
        public List<RewardItemElem> m_listReward = new List<RewardItemElem>();

        public GameMsg_S2C_GetMonthQuestRewardRes() : base(GameMsgType.MSG_S2C_GetMonthQuestRewardRes)
        {

        }

        /// <summary>
        /// Reads the result code, the returned type and stage, then a ushort-counted list of
        /// RewardItemElem records.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nType = DataIn.GetByte();
            m_nStageID = DataIn.GetUInt();

            ushort nRewardCount = DataIn.GetUShort();
            for (int i = 0; i < nRewardCount; i++)
            {
                RewardItemElem reward = new RewardItemElem();
                reward.doDecode(DataIn);
                m_listReward.Add(reward);
            }

            return true;
        }

        static public GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetMonthQuestRewardRes();
        }
    }

    // 一键领取/清空
    public class GameMsg_C2S_OneClickReward : GameMsgBase
    {
        public GameMsg_C2S_OneClickReward() : base(GameMsgType.MSG_C2S_OneClickReward)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // 无
            return true;
        }
    }

    public class GameMsg_S2C_OneClickRewardRes : GameMsgBase
    {
        public uint m_nMsgCode; //结果码
        public List<RewardItemElem> m_listReward = new List<RewardItemElem>();
        /// <summary>
        /// Keyed by a type byte; each value is a list of uint stage IDs.
        /// </summary>
        public Dictionary<byte, List<uint>> m_mapStage = new Dictionary<byte, List<uint>>();
        public GameMsg_S2C_OneClickRewardRes() : base(GameMsgType.MSG_S2C_OneClickRewardRes)
        {
        }

        /// <summary>
        /// Layout: result code, a ushort reward count with its records, then a ushort group count,
        /// each group being a type byte followed by a ushort-counted uint list. For two groups,
        /// type 1 holding 3 and 4 and type 2 holding none, the map ends with two keys, the second
        /// mapped to an empty list.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            ushort nRewardCount = DataIn.GetUShort();
            for (int i = 0; i < nRewardCount; i++)
            {
                RewardItemElem reward = new RewardItemElem();
                reward.doDecode(DataIn);
                m_listReward.Add(reward);
            }
            ushort nCountStage = DataIn.GetUShort();
            for (int i = 0; i < nCountStage; i++)
            {
                byte nType = DataIn.GetByte();
                List<uint> listState = new List<uint>();

                ushort nCountState = DataIn.GetUShort();
                for (int j = 0; j < nCountState; j++)
                {
                    listState.Add(DataIn.GetUInt());
                }
                // Indexer assignment rather than Add, so a repeated type byte replaces the earlier
                // list instead of throwing.
                m_mapStage[nType] = listState;
            }
            return true;
        }

        static public GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_OneClickRewardRes();
        }
    }

    public class GameMsg_C2S_BuyActiveness : GameMsgBase
    {
        public uint m_nActiveness; //购买积分
        public GameMsg_C2S_BuyActiveness() : base(GameMsgType.MSG_C2S_BuyActiveness)
        {

        }

        /// <summary>
        /// Sends the amount of activeness to buy; the reply returns the new total, not the amount
        /// added.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nActiveness);
            return true;
        }
    }

    public class GameMsg_S2C_BuyActivenessRes : GameMsgBase
    {
        public uint m_nMsgCode; //结果码
        public uint m_nTotalActiveness; // 当前总积分
        public GameMsg_S2C_BuyActivenessRes() : base(GameMsgType.MSG_S2C_BuyActivenessRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nTotalActiveness = DataIn.GetUInt();

            return true;
        }

        static public GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BuyActivenessRes();
        }
    }

    public class GameMsg_C2S_GetRandReward : GameMsgBase
    {
        public GameMsg_C2S_GetRandReward() : base(GameMsgType.MSG_C2S_GetRandReward)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetRandRewardRes : GameMsgBase
    {
        public uint m_nMsgCode; //结果码
        public uint m_nTotalActiveness; //总主题值
        public List<RewardItemElem> m_listReward = new List<RewardItemElem>();

        public GameMsg_S2C_GetRandRewardRes() : base(GameMsgType.MSG_S2C_GetRandRewardRes)
        {

        }

        /// <summary>
        /// Reads the result code and the total as two uints, then a ushort-counted reward list.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nTotalActiveness = DataIn.GetUInt();

            ushort nRewardCount = DataIn.GetUShort();
            for (int i = 0; i < nRewardCount; i++)
            {
                RewardItemElem reward = new RewardItemElem();
                reward.doDecode(DataIn);
                m_listReward.Add(reward);
            }

            return true;
        }

        static public GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetRandRewardRes();
        }
    }

    /// <summary>
    /// Server push carrying only a QuestMonthInfo, with no result code in front of it, unlike the
    /// month info reply.
    /// </summary>
    public class GameMsg_S2C_UpdateQuestMonthRes : GameMsgBase
    {
        public QuestMonthInfo m_rMonthInfo = new QuestMonthInfo();

        public GameMsg_S2C_UpdateQuestMonthRes() : base(GameMsgType.MSG_S2C_UpdateQuestMonthRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_rMonthInfo.doDecode(DataIn);

            return true;
        }

        static public GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateQuestMonthRes();
        }
    }

    public class GameMsg_C2S_GetOnlineQuestInfo : GameMsgBase
    {
        public GameMsg_C2S_GetOnlineQuestInfo() : base(GameMsgType.MSG_C2S_GetOnlineQuestInfo)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetOnlineQuestInfoRes : GameMsgBase
    {
        //消息数据
        public uint m_nUpdateTime;
        /// <summary>
        /// Maps quest ID to the uint time read right after it.
        /// </summary>
        public Dictionary<uint, uint> m_mapOnlineQuest = new Dictionary<uint, uint>();    //领取任务ID

        public GameMsg_S2C_GetOnlineQuestInfoRes() : base(GameMsgType.MSG_S2C_GetOnlineQuestInfoRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            //解析消息数据
            m_nUpdateTime = DataIn.GetUInt();

            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                uint nQuestID = DataIn.GetUInt();
                uint nTime = DataIn.GetUInt();

                // Indexer assignment, so a repeated quest ID keeps the last time read.
                m_mapOnlineQuest[nQuestID] = nTime;
            }

            return true;
        }

        static public GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetOnlineQuestInfoRes();
        }
    }

    // 请求一键完成
    public class GameMsg_C2S_BatchSubmitQuest : GameMsgBase
    {
        /// <summary>
        /// Null until the caller assigns it; doEncode reads Count from it without a check, so it
        /// must be set before encoding.
        /// </summary>
        public List<uint> m_setQuestID; // 领取的任务ID数组

        public GameMsg_C2S_BatchSubmitQuest() : base(GameMsgType.MSG_C2S_BatchSubmitQuest)
        {

        }

        // 任务ID列表序列化
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The count is narrowed to ushort and that same value bounds the loop, so the written
            // count always matches the IDs that follow. With more than 65535 IDs only the low 16
            // bits count, so 65537 IDs send a count of 1 and one ID.
            ushort nQuestIDNum = (ushort)m_setQuestID.Count;
            DataOut.PutUShort(nQuestIDNum);
            for (int i = 0; i < nQuestIDNum; i++)
            {
                DataOut.PutUInt(m_setQuestID[i]);
            }

            
            return true;
        }
    }

    public class GameMsg_S2C_BatchSubmitQuestRes : GameMsgBase
    {
        public uint m_nMsgCode; // 错误码
        public List<uint> m_setQuestID; // 领取奖励的任务ID数组

        public GameMsg_S2C_BatchSubmitQuestRes() : base(GameMsgType.MSG_S2C_BatchSubmitQuestRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();

            ushort nQuestIDNum = DataIn.GetUShort();
            // A new list is made on each decode, so unlike the other replies in this file a second
            // decode replaces earlier IDs instead of appending to them.
            m_setQuestID = new List<uint>();
            for (int i = 0; i < nQuestIDNum; i++)
            {
                m_setQuestID.Add(DataIn.GetUInt());
            }

            return true;
        }

        static public GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BatchSubmitQuestRes();
        }
    }
}
