/*
 * Messages and data for the pray pools. Pool info is requested with an empty message; the reply
 * builds a PrayInfo, which reads a ushort count of entries, each a uint key followed by a
 * PrayPoolInfo. The draw, point reward and flower reset requests each write a few fixed fields,
 * and their replies read a uint message code first. The draw reply reads its flower and reward
 * lists only when that code is zero. PrayInfoDBLoadAll reads a byte list of pool IDs ahead of the
 * same keyed pool entries.
 */
using System.Collections.Generic;

namespace JallaRa
{
    //祈福池
    public class GameMsg_C2S_Pray_PrayPoolInfo : Network.GameMsgBase
    {
        public GameMsg_C2S_Pray_PrayPoolInfo() : base(Network.GameMsgType.MSG_C2S_Pray_PrayPoolInfo)
        {
        }

        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            // No payload; the message type alone asks for the pool data.
            return true;
        }
    }
    public class GameMsg_S2C_Pray_PrayPoolInfoRes : Network.GameMsgBase
    {
        public PrayInfo m_pray;
        public GameMsg_S2C_Pray_PrayPoolInfoRes() : base(Network.GameMsgType.MSG_S2C_Pray_PrayPoolInfoRes)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            // A null buffer returns false and leaves m_pray unset, so it stays null until a decode
            // succeeds.
            if (null != DataIn)
            {
                m_pray = new PrayInfo();
                m_pray.doDecode(DataIn);
                return true;
            }
            return false;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Pray_PrayPoolInfoRes();
        }
    }
    //通知免费抽奖
    public class GameMsg_S2C_Pray_SyncFreeDraw : Network.GameMsgBase
    {
        /// <summary>
        /// Stays null until the first decode, which replaces it with a new list holding the
        /// ushort-counted pray IDs.
        /// </summary>
        public List<uint> m_listPrayID = null;
        public GameMsg_S2C_Pray_SyncFreeDraw() : base(Network.GameMsgType.MSG_S2C_Pray_SyncFreeDraw)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_listPrayID = new List<uint>();
                ushort nSize = DataIn.GetUShort();
                for (int i = 0; i < nSize; ++i)
                {
                    uint nPrayID = DataIn.GetUInt();
                    m_listPrayID.Add(nPrayID);
                }
                return true;
            }
            return false;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Pray_SyncFreeDraw();
        }
    }
    //抽奖
    public class GameMsg_C2S_Pray_Draw : Network.GameMsgBase
    {
        public byte m_nType;		        //0:万能水晶	1:优惠劵	2:免费(在线30分钟)
        public uint m_nPoolID;
        public GameMsg_C2S_Pray_Draw() : base(Network.GameMsgType.MSG_C2S_Pray_Draw)
        {
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            // The order is part of the wire format: the type byte first, then the pool ID.
            DataOut.PutByte(m_nType);
            DataOut.PutUInt(m_nPoolID);
            return true;
        }
    }
    public class GameMsg_S2C_Pray_DrawRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nType;		        //0:万能水晶	1:优惠劵	2:免费(在线30分钟)
        public uint m_nPoolID;
        public byte m_nCount;       //抽奖次数
        public byte m_nExCount;     //额外送的次数
        public Dictionary<byte, byte> m_mapFlowerCount;
        public List<RewardItemElem> m_listReward;
        public GameMsg_S2C_Pray_DrawRes() : base(Network.GameMsgType.MSG_S2C_Pray_DrawRes)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // The five header fields are read whatever the message code is, so they are filled
                // even when the code is non-zero.
                m_nMsgCode = DataIn.GetUInt();
                m_nType = DataIn.GetByte();
                m_nPoolID = DataIn.GetUInt();
                m_nCount = DataIn.GetByte();
                m_nExCount = DataIn.GetByte();
                // Only a zero code is followed by the two lists. For any other code,
                // m_mapFlowerCount and m_listReward are not assigned, so on a new instance they
                // stay null and readers must check for null. For example, code 0 with a flower
                // count of 2 reads two colour/count byte pairs, then a reward count and that many
                // RewardItemElem entries.
                if (m_nMsgCode == 0)
                {
                    m_mapFlowerCount = new System.Collections.Generic.Dictionary<byte, byte>();
                    ushort nSize = DataIn.GetUShort();
                    for (int i = 0; i < nSize; ++i)
                    {
                        byte nColor = DataIn.GetByte();
                        byte nCount = DataIn.GetByte();
                        // Colours are the keys; a colour repeated in one payload makes
                        // Dictionary.Add throw.
                        m_mapFlowerCount.Add(nColor, nCount);
                    }
                    m_listReward = new List<RewardItemElem>();
                    // nSize is reused for the reward count, which is read right after the last
                    // flower pair.
                    nSize = DataIn.GetUShort();
                    for (int i = 0; i < nSize; ++i)
                    {
                        RewardItemElem elem = new RewardItemElem();
                        elem.doDecode(DataIn);
                        m_listReward.Add(elem);
                    }
                }
                return true;
            }
            return false;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Pray_DrawRes();
        }
    }
    //领取积分奖励
    public class GameMsg_C2S_Pray_GetPointReward : Network.GameMsgBase
    {
        public byte m_nIndex;
        public GameMsg_C2S_Pray_GetPointReward() : base(Network.GameMsgType.MSG_C2S_Pray_GetPointReward)
        {
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nIndex);
            return true;
        }
    }
    public class GameMsg_S2C_Pray_GetPointRewardRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nIndex;
        public GameMsg_S2C_Pray_GetPointRewardRes() : base(Network.GameMsgType.MSG_S2C_Pray_GetPointRewardRes)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_nIndex = DataIn.GetByte();
                return true;
            }
            return false;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Pray_GetPointRewardRes();
        }
    }
    //重置花瓶奖励
    public class GameMsg_C2S_Pray_ResetFlowerReward : Network.GameMsgBase
    {
        public uint m_nPrayID;
        public GameMsg_C2S_Pray_ResetFlowerReward() : base(Network.GameMsgType.MSG_C2S_Pray_ResetFlowerReward)
        {
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nPrayID);
            return true;
        }
    }
    public class GameMsg_S2C_Pray_ResetFlowerRewardRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nPrayID;
        public GameMsg_S2C_Pray_ResetFlowerRewardRes() : base(Network.GameMsgType.MSG_S2C_Pray_ResetFlowerRewardRes)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_nPrayID = DataIn.GetUInt();
                return true;
            }
            return false;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Pray_ResetFlowerRewardRes();
        }
    }
    /// <summary>
    /// Map of pray pools keyed by the uint read before each PrayPoolInfo. That key is separate from
    /// the pool's own m_nID, and the two are not compared here.
    /// </summary>
    public class PrayInfo
    {
        public Dictionary<uint, PrayPoolInfo> m_mapPray; //祈福池数据

        public void doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            // A new dictionary on each decode replaces any earlier contents.
            m_mapPray = new Dictionary<uint, PrayPoolInfo>();
            // The count comes from a ushort and is widened to uint, so at most 65535 pools are
            // read.
            uint nSize = DataIn.GetUShort();
            for (int i = 0; i < nSize; ++i)
            {
                uint nPrayID = DataIn.GetUInt();
                PrayPoolInfo pool = new PrayPoolInfo();
                pool.doDecode(DataIn);
                m_mapPray.Add(nPrayID, pool);
            }
        }
    }
    /// <summary>
    /// Per-pool state decoded in a fixed order: four scalar fields, then a ushort-counted byte list
    /// of gift boxes, then a ushort-counted map of colour to count.
    /// </summary>
    public class PrayPoolInfo
    {
        public uint m_nID;		            //祈福池
        public uint m_nSumCount;            //总次数
        public bool m_bFree;		        //是否已经抽取了免费的次数
        public uint m_nLuckyValue;          //幸运值
        public List<byte> m_setGiftBox;
        public Dictionary<byte, byte> m_mapFlower;

        public void doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nID = DataIn.GetUInt();
            m_nSumCount = DataIn.GetUInt();
            // GetBool sits between two uint reads; moving it would shift every field read after
            // it.
            m_bFree = DataIn.GetBool();
            m_nLuckyValue = DataIn.GetUInt();
            m_setGiftBox = new List<byte>();
            ushort ucTableRowCount = DataIn.GetUShort();
            for (int i = 0; i < ucTableRowCount; ++i)
            {
                byte nGiftBox = DataIn.GetByte();
                m_setGiftBox.Add(nGiftBox);
            }
            m_mapFlower = new Dictionary<byte, byte>();
            // The row counter is reused for the flower map; both collections are rebuilt on each
            // decode.
            ucTableRowCount = DataIn.GetUShort();
            for (int i = 0; i < ucTableRowCount; ++i)
            {
                byte nColour = DataIn.GetByte();
                byte nColourNum = DataIn.GetByte();
                // A colour byte repeated in one payload makes Dictionary.Add throw.
                m_mapFlower.Add(nColour, nColourNum);
            }
        }
    }

    /// <summary>
    /// Combined load layout: a ushort-counted list of byte pool IDs, followed by the same keyed
    /// pool entries that PrayInfo reads. The pool IDs here are bytes, while the map keys are uints.
    /// </summary>
    public class PrayInfoDBLoadAll
    {
        public List<byte> m_listPrayPoolID;
        public Dictionary<uint, PrayPoolInfo> m_mapPray; //祈福池数据

        public void doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_listPrayPoolID = new List<byte>();
            uint nSize = DataIn.GetUShort();
            // For example, a payload starting with count 2 reads two ID bytes, then a second
            // ushort count for the map entries.
            for (int i = 0; i < nSize; ++i)
            {
                byte nPrayPoolID = DataIn.GetByte();
                m_listPrayPoolID.Add(nPrayPoolID);
            }

            m_mapPray = new Dictionary<uint, PrayPoolInfo>();
            nSize = DataIn.GetUShort();
            for (int i = 0; i < nSize; ++i)
            {
                uint nPrayID = DataIn.GetUInt();
                PrayPoolInfo pool = new PrayPoolInfo();
                pool.doDecode(DataIn);
                // As in PrayInfo, a duplicate key makes Dictionary.Add throw.
                m_mapPray.Add(nPrayID, pool);
            }
        }
    }
}
