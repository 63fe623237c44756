/*
 * Defines the client's network messages for the baby features, each a GameMsgBase subclass tagged
 * with its own GameMsgType through the base constructor call. Client-to-server (C2S) classes take
 * values through a constructor or public fields and write them in doEncode, while server-to-client
 * (S2C) classes are created empty by CreateMsg and filled by doDecode from a NetReadBuffer. Each
 * decoder reads its fields in a fixed order that has to match what the sender wrote, and every
 * list or map arrives as a 16-bit count followed by that many entries. DBBabyItem, BlindboxData
 * and BlindboxInfo are payload records with their own read code, and the message decoders call
 * DBBabyItem's.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace JallaRa
{
    /// <summary>
    /// Request that sends a baby ID and a carry flag, both fixed when the object is constructed.
    /// </summary>
    public class GameMsg_C2S_BabyCarry : JallaRa.Network.GameMsgBase
    {
        public bool m_bCarry;
        public uint m_nBabyID;
        public GameMsg_C2S_BabyCarry(uint babyID, bool carry) : base(JallaRa.Network.GameMsgType.MSG_C2S_BabyCarry)
        {
            m_nBabyID = babyID;
            m_bCarry = carry;
        }

        /// <summary>
        /// The flag goes out before the ID. The Put calls set the wire order, not the field
        /// declarations, so swapping these two lines would shift every value the server reads.
        /// </summary>
        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bCarry);
            DataOut.PutUInt(m_nBabyID);
            return true;
        }
    }

    /// <summary>
    /// Reply to the carry request. It is created empty and populated only by doDecode.
    /// </summary>
    public class GameMsg_S2C_BabyCarryRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nBabyID;
        public bool m_bCarry;
        public static GameMsg_S2C_BabyCarryRes CreateMsg()
        {
            return new GameMsg_S2C_BabyCarryRes();
        }
        public GameMsg_S2C_BabyCarryRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_BabyCarryRes)
        {
        }
        /// <summary>
        /// Reads code, ID, then flag, which differs from the request's order where the flag comes
        /// first, so each message's layout has to be kept in step with its own counterpart.
        /// </summary>
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nBabyID = DataIn.GetUInt();
            m_bCarry = DataIn.GetBool();
            return true;
        }
    }

    public class GameMsg_S2C_BabyIntimacyRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public Dictionary<uint, uint> m_mapIntimacy;
        public static GameMsg_S2C_BabyIntimacyRes CreateMsg()
        {
            return new GameMsg_S2C_BabyIntimacyRes();
        }
        public GameMsg_S2C_BabyIntimacyRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_BabyIntimacyRes)
        {
        }
        /// <summary>
        /// A new dictionary is built on each decode, so a reused message holds only the latest map
        /// and never entries from an earlier one.
        /// </summary>
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_mapIntimacy = new Dictionary<uint, uint>();
            // A 16-bit count caps the map at 65535 pairs. A count of zero leaves an empty but
            // non-null map.
            UInt16 Num = DataIn.GetUShort();
            for (UInt16 i = 0; i < Num; i++)
            {
                uint babyId = DataIn.GetUInt();
                uint intimacy = DataIn.GetUInt();
                // The indexer overwrites on a repeated baby ID, so the last pair wins. For
                // example, pairs (5, 10) then (5, 12) leave the entry for 5 at 12.
                m_mapIntimacy[babyId] = intimacy;
            }
            return true;
        }
    }

    public class GameMsg_C2S_BabyFeed : JallaRa.Network.GameMsgBase
    {
        public uint m_nBabyID;
        public uint m_nItemID;
        public byte m_nNum;
        public GameMsg_C2S_BabyFeed(uint babyID, uint itemID, byte num) : base(JallaRa.Network.GameMsgType.MSG_C2S_BabyFeed)
        {
            m_nBabyID = babyID;
            m_nItemID = itemID;
            m_nNum = num;
        }

        /// <summary>
        /// Layout is baby ID, item ID, then a one-byte quantity, so one feed request can carry at
        /// most 255 of the item.
        /// </summary>
        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nBabyID);
            DataOut.PutUInt(m_nItemID);
            DataOut.PutByte(m_nNum);
            return true;
        }
    }

    public class GameMsg_S2C_BabyFeedRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nBabyID;
        public ushort m_nTotalValue;
        public byte m_nStage;
        public static GameMsg_S2C_BabyFeedRes CreateMsg()
        {
            return new GameMsg_S2C_BabyFeedRes();
        }
        public GameMsg_S2C_BabyFeedRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_BabyFeedRes)
        {
        }
        /// <summary>
        /// Reads the total as an unsigned 16-bit value (0 to 65535) and the stage as a single byte.
        /// </summary>
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nBabyID = DataIn.GetUInt();
            m_nTotalValue = DataIn.GetUShort();
            m_nStage = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// Request whose only payload is a one-byte game ID.
    /// </summary>
    public class GameMsg_C2S_BabyGame : JallaRa.Network.GameMsgBase
    {
        public byte m_nGameID;
        public GameMsg_C2S_BabyGame(byte gameID) : base(JallaRa.Network.GameMsgType.MSG_C2S_BabyGame)
        {
            m_nGameID = gameID;
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nGameID);
            return true;
        }
    }

    public class GameMsg_S2C_BabyGameRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nGameTime;
        public byte m_nGameID;
        public List<RewardItemElem> m_listReward;
        public static GameMsg_S2C_BabyGameRes CreateMsg()
        {
            return new GameMsg_S2C_BabyGameRes();
        }
        public GameMsg_S2C_BabyGameRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_BabyGameRes)
        {
        }
        /// <summary>
        /// The reward count is read after the game ID. Each RewardItemElem.doDecode consumes its
        /// own bytes, so the next reward starts exactly where the previous one stopped.
        /// </summary>
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nGameTime = DataIn.GetUInt();
            m_nGameID = DataIn.GetByte();
            ushort Num = DataIn.GetUShort();
            m_listReward = new List<RewardItemElem>();
            for (ushort i = 0; i < Num; i++)
            {
                RewardItemElem reward = new RewardItemElem();
                reward.doDecode(DataIn);
                m_listReward.Add(reward);
            }
            return true;
        }
    }

    public class GameMsg_C2S_GetBabyBag : JallaRa.Network.GameMsgBase
    {
        /// <summary>
        /// Has no payload fields. The message type passed to the base constructor is all that
        /// identifies the request.
        /// </summary>
        public GameMsg_C2S_GetBabyBag() : base(JallaRa.Network.GameMsgType.MSG_C2S_GetBabyBag) { }
    }

    /// <summary>
    /// Item record shared by the bag messages. DoDecode and DoEncode use the same field order, so
    /// encoding a record and decoding the bytes restores every field.
    /// </summary>
    public class DBBabyItem
    {
        public Int64 m_nID;
        public UInt32 m_nType;
        public UInt32 m_nCount;
        public UInt32 m_nExpiredTime;
        public UInt32 m_nEquipBabyID;
        public UInt32 m_nOwnerID;
        /// <summary>
        /// Stays null until ItemData is first read, unless the second constructor supplied an
        /// object.
        /// </summary>
        private ClientData.ClientItemData m_itemData;
        public ClientData.ClientItemData ItemData
        {
            // Builds the client item from this record on first access and returns the cached
            // object afterwards. Because it never rebuilds, field changes made after that first
            // read do not reach the cached object through this getter.
            get
            {
                if (m_itemData == null)
                {
                    m_itemData = ClientData.ClientItemData.CreateItem(this);
                }
                return m_itemData;
            }
        }
        public DBBabyItem()
        {
        }

        /// <summary>
        /// Wraps an existing client item. The numeric fields keep their default of 0 until DoDecode
        /// fills them.
        /// </summary>
        public DBBabyItem(ClientData.ClientItemData item)
        {
            m_itemData = item;
        }

        /// <summary>
        /// Reads a 64-bit ID followed by five unsigned 32-bit values, in the same order DoEncode
        /// writes them.
        /// </summary>
        public void DoDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nID = DataIn.GetInt64();
            m_nType = DataIn.GetUInt();
            m_nCount = DataIn.GetUInt();
            m_nExpiredTime = DataIn.GetUInt();
            m_nEquipBabyID = DataIn.GetUInt();
            m_nOwnerID = DataIn.GetUInt();
        }
        /// <summary>
        /// Mirrors DoDecode field for field. Any change to one method's order must be made in the
        /// other too.
        /// </summary>
        public void DoEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutInt64(m_nID);
            DataOut.PutUInt(m_nType);
            DataOut.PutUInt(m_nCount);
            DataOut.PutUInt(m_nExpiredTime);
            DataOut.PutUInt(m_nEquipBabyID);
            DataOut.PutUInt(m_nOwnerID);
        }
    }

    public class GameMsg_S2C_GetBabyBagRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public bool m_bEnd;
        public List<DBBabyItem> m_listItem;
        public static GameMsg_S2C_GetBabyBagRes CreateMsg()
        {
            return new GameMsg_S2C_GetBabyBagRes();
        }
        public GameMsg_S2C_GetBabyBagRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_GetBabyBagRes)
        {
        }
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // A flag read between the result code and the item count.
            m_bEnd = DataIn.GetBool();
            ushort Num = DataIn.GetUShort();
            // A fresh list on each decode, filled with one DBBabyItem per counted entry.
            m_listItem = new List<DBBabyItem>();
            for (ushort i = 0; i < Num; i++)
            {
                DBBabyItem item = new DBBabyItem();
                item.DoDecode(DataIn);
                m_listItem.Add(item);
            }
            return true;
        }
    }

    public class GameMsg_S2C_UpdateBabyBag : JallaRa.Network.GameMsgBase
    {
        public List<Int64> m_setDelete;
        public List<DBBabyItem> m_setUpdate;
        public static GameMsg_S2C_UpdateBabyBag CreateMsg()
        {
            return new GameMsg_S2C_UpdateBabyBag();
        }
        public GameMsg_S2C_UpdateBabyBag() : base(JallaRa.Network.GameMsgType.MSG_S2C_UpdateBabyBag)
        {
        }
        /// <summary>
        /// Two sections, each with its own 16-bit count: the 64-bit IDs to delete, then full item
        /// records to update. Either section may be empty.
        /// </summary>
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            UInt16 Num = DataIn.GetUShort();
            m_setDelete = new List<Int64>();
            for (UInt16 i = 0; i < Num; i++)
            {
                Int64 itemID = DataIn.GetInt64();
                m_setDelete.Add(itemID);
            }
            // The same variable now holds the update count. The delete loop has already consumed
            // all of its entries by this point.
            Num = DataIn.GetUShort();
            m_setUpdate = new List<DBBabyItem>();
            for (UInt16 i = 0; i < Num; i++)
            {
                DBBabyItem item = new DBBabyItem();
                item.DoDecode(DataIn);
                m_setUpdate.Add(item);
            }
            return true;
        }
    }

    public class GameMsg_C2S_UpdateBabyCloth : JallaRa.Network.GameMsgBase
    {
        public uint m_nBabyID;
        public List<Int64> m_listClothes;
        /// <summary>
        /// Stores the caller's list reference rather than a copy, so changes the caller makes to
        /// that list before encoding are what gets sent.
        /// </summary>
        public GameMsg_C2S_UpdateBabyCloth(uint babyID, List<Int64> listClothes) : base(JallaRa.Network.GameMsgType.MSG_C2S_UpdateBabyCloth)
        {
            m_nBabyID = babyID;
            m_listClothes = listClothes;
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nBabyID);
            // The count is written as 16 bits ahead of the IDs. An empty list writes 0 and no IDs.
            UInt16 count = (UInt16)m_listClothes.Count;
            DataOut.PutUShort(count);
            for (int i = 0; i < m_listClothes.Count; i++)
            {
                Int64 id = m_listClothes[i];
                DataOut.PutInt64(id);
            }
            return true;
        }
    }

    public class GameMsg_S2C_UpdateBabyClothRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nBabyID;
        public List<Int64> m_listClothes;
        public List<uint> m_listClothTypes;
        public static GameMsg_S2C_UpdateBabyClothRes CreateMsg()
        {
            return new GameMsg_S2C_UpdateBabyClothRes();
        }
        public GameMsg_S2C_UpdateBabyClothRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_UpdateBabyClothRes)
        {
        }
        /// <summary>
        /// Decodes two independent lists, cloth IDs and cloth types, each with its own count.
        /// Nothing here requires the two lists to have the same length.
        /// </summary>
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nBabyID = DataIn.GetUInt();
            ushort num = DataIn.GetUShort();
            m_listClothes = new List<long>();
            for (int i = 0; i < num; ++i)
            {
                long clothId = DataIn.GetInt64();
                m_listClothes.Add(clothId);
            }
            num = DataIn.GetUShort();
            m_listClothTypes = new List<uint>();
            for (int i = 0; i < num; ++i)
            {
                uint clothType = DataIn.GetUInt();
                m_listClothTypes.Add(clothType);
            }
            return true;
        }
    }

    //宝宝合成
    public class GameMsg_C2S_BabySynthesize : JallaRa.Network.GameMsgBase
    {
        /// <summary>
        /// Set by the caller after construction, since the constructor takes no arguments.
        /// </summary>
        public UInt32 formulaId;
        /// <summary>
        /// Defaults to 0 when the caller leaves it unset, and 0 is then what gets written.
        /// </summary>
        public UInt16 count = 0;
        public GameMsg_C2S_BabySynthesize() : base(JallaRa.Network.GameMsgType.MSG_C2S_BabySynthesize) { }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(formulaId);
            DataOut.PutUShort(count);
            // After the two fields are written, the result comes from the base class's doEncode.
            return base.doEncode(DataOut);
        }
    }

    public class GameMsg_S2C_BabySynthesizeRes : JallaRa.Network.GameMsgBase
    {
        public UInt32 code;
        public static GameMsg_S2C_BabySynthesizeRes CreateMsg()
        {
            return new GameMsg_S2C_BabySynthesizeRes();
        }
        public GameMsg_S2C_BabySynthesizeRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_BabySynthesizeRes) { }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            return true;
        }
    }

    //宝宝分解
    public class GameMsg_C2S_BabyDecompose : JallaRa.Network.GameMsgBase
    {
        public string m_strCode;
        /// <summary>
        /// Maps a 64-bit item ID to a one-byte amount (0 to 255). It is initialized here, so it is
        /// non-null unless a caller replaces it.
        /// </summary>
        public Dictionary<Int64, Byte> m_mapItems = new Dictionary<Int64, byte>();
        public GameMsg_C2S_BabyDecompose() : base(JallaRa.Network.GameMsgType.MSG_C2S_BabyDecompose) { }

        /// <summary>
        /// When the map is non-null, the count and pairs are written before the string, in the
        /// dictionary's enumeration order. When it is null, only the string is written.
        /// </summary>
        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            if (m_mapItems != null)
            {
                UInt16 nNewCnt = (UInt16)m_mapItems.Count;
                DataOut.PutUShort(nNewCnt);
                foreach (KeyValuePair<Int64, Byte> item in m_mapItems)
                {
                    DataOut.PutInt64(item.Key);
                    DataOut.PutByte(item.Value);
                }
            }
            DataOut.PutString(m_strCode);
            return true;
        }
    }

    public class GameMsg_S2C_BabyDecomposeRes : JallaRa.Network.GameMsgBase
    {
        public UInt32 code;
        public static GameMsg_S2C_BabyDecomposeRes CreateMsg()
        {
            return new GameMsg_S2C_BabyDecomposeRes();
        }
        public GameMsg_S2C_BabyDecomposeRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_BabyDecomposeRes) { }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            return true;
        }
    }

    public class GameMsg_C2S_BabyStudy : JallaRa.Network.GameMsgBase
    {
        public uint m_nBabyID;
        public byte studyType;
        /// <summary>
        /// Only the baby ID and a one-byte study type are sent. The base doEncode result is
        /// returned after both fields.
        /// </summary>
        public GameMsg_C2S_BabyStudy(uint babyID, byte studyType) : base(JallaRa.Network.GameMsgType.MSG_C2S_BabyStudy)
        {
            m_nBabyID = babyID;
            this.studyType = studyType;
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nBabyID);
            DataOut.PutByte(studyType);
            return base.doEncode(DataOut);
        }
    }

    public class GameMsg_S2C_BabyStudyRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nBabyID;
        public uint m_nFinishTime;
        public short m_nValue;
        public byte m_nType;
        public static GameMsg_S2C_BabyStudyRes CreateMsg()
        {
            return new GameMsg_S2C_BabyStudyRes();
        }
        public GameMsg_S2C_BabyStudyRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_BabyStudyRes)
        {
        }
        /// <summary>
        /// m_nValue is read as a signed 16-bit value, so it can be negative (-32768 to 32767),
        /// unlike the unsigned fields around it.
        /// </summary>
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nBabyID = DataIn.GetUInt();
            m_nFinishTime = DataIn.GetUInt();
            m_nValue = DataIn.GetShort();
            m_nType = DataIn.GetByte();
            return true;
        }
    }

    public class GameMsg_C2S_BabyStudySpeed : JallaRa.Network.GameMsgBase
    {
        public uint m_nBabyID;
        public uint m_nItemID;
        public byte studyType;
        /// <summary>
        /// Carries the item ID between the baby ID and the study type, and doEncode writes the
        /// fields in that same order.
        /// </summary>
        public GameMsg_C2S_BabyStudySpeed(uint babyID, uint itemId, byte studyType) : base(JallaRa.Network.GameMsgType.MSG_C2S_BabyStudySpeed)
        {
            m_nBabyID = babyID;
            this.m_nItemID = itemId;
            this.studyType = studyType;
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nBabyID);
            DataOut.PutUInt(m_nItemID);
            DataOut.PutByte(studyType);
            return base.doEncode(DataOut);
        }
    }

    public class GameMsg_S2C_BabyStudySpeedRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nBabyID;
        public byte m_nType;
        public BabyAbility m_ability;
        public static GameMsg_S2C_BabyStudySpeedRes CreateMsg()
        {
            return new GameMsg_S2C_BabyStudySpeedRes();
        }
        public GameMsg_S2C_BabyStudySpeedRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_BabyStudySpeedRes)
        {
        }
        /// <summary>
        /// The BabyAbility constructor reads its own fields directly from the buffer, after the
        /// type byte.
        /// </summary>
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nBabyID = DataIn.GetUInt();
            m_nType = DataIn.GetByte();
            m_ability = new BabyAbility(DataIn);
            return true;
        }
    }

    public class GameMsg_C2S_GetBabyRank : JallaRa.Network.GameMsgBase
    {
        public byte type;
        public byte count;
        public byte page;
        public GameMsg_C2S_GetBabyRank() : base(JallaRa.Network.GameMsgType.MSG_C2S_GetBabyRank) { }

        /// <summary>
        /// Writes type, count and page as one byte each, so each is limited to 0 through 255.
        /// </summary>
        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(type);
            DataOut.PutByte(count);
            DataOut.PutByte(page);
            return base.doEncode(DataOut);
        }
    }

    public class GameMsg_S2C_GetBabyRankRes : JallaRa.Network.GameMsgBase
    {
        public uint code;
        public byte myRank;
        public byte page;
        public byte allCount;
        public static GameMsg_S2C_GetBabyRankRes CreateMsg()
        {
            return new GameMsg_S2C_GetBabyRankRes();
        }
        /// <summary>
        /// Keyed by the rank byte. It is initialized when the message is created and never cleared
        /// in doDecode.
        /// </summary>
        public Dictionary<byte, CBabyRankClientInfo> rankDic = new Dictionary<byte, CBabyRankClientInfo>();
        public GameMsg_S2C_GetBabyRankRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_GetBabyRankRes) { }

        /// <summary>
        /// Reads three header bytes and then a 16-bit entry count. Each entry is a rank byte
        /// followed by a CBabyRankClientInfo that reads its own data.
        /// </summary>
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            myRank = DataIn.GetByte();
            page = DataIn.GetByte();
            allCount = DataIn.GetByte();
            ushort count = DataIn.GetUShort();
            for (ushort i = 0; i < count; ++i)
            {
                byte rank = DataIn.GetByte();
                // The indexer overwrites on a repeated rank, so only the last entry for that rank
                // is kept.
                rankDic[rank] = new CBabyRankClientInfo(DataIn);
            }
            return true;
        }
    }


    public class GameMsg_C2S_BabyTravel : JallaRa.Network.GameMsgBase
    {
        public uint babyId;
        public List<uint> travelItem;
        public GameMsg_C2S_BabyTravel() : base(JallaRa.Network.GameMsgType.MSG_C2S_BabyTravel) { }

        /// <summary>
        /// travelItem must be set before encoding. The loop runs to the same 16-bit count that was
        /// written, so the header and the number of entries written agree.
        /// </summary>
        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(babyId);
            // For example, a list of 3 IDs writes 3 here, followed by three 32-bit values.
            ushort count = (ushort)travelItem.Count;
            DataOut.PutUShort(count);
            for (ushort i = 0; i < count; ++i)
            {
                DataOut.PutUInt(travelItem[i]);
            }
            return base.doEncode(DataOut);
        }
    }


    public class GameMsg_S2C_BabyTravelRes : JallaRa.Network.GameMsgBase
    {
        public uint code;
        public uint babyId;
        public ushort energy;
        public static GameMsg_S2C_BabyTravelRes CreateMsg()
        {
            return new GameMsg_S2C_BabyTravelRes();
        }
        public GameMsg_S2C_BabyTravelRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_BabyTravelRes) { }

        /// <summary>
        /// Reads code, baby ID, then energy as an unsigned 16-bit value.
        /// </summary>
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            babyId = DataIn.GetUInt();
            energy = DataIn.GetUShort();
            return true;
        }
    }


    public class GameMsg_C2S_BabyTravelPhoto : JallaRa.Network.GameMsgBase
    {
        public byte page;
        public byte count;
        public GameMsg_C2S_BabyTravelPhoto() : base(JallaRa.Network.GameMsgType.MSG_C2S_BabyTravelPhoto) { }

        /// <summary>
        /// Writes page, then count, each as one byte.
        /// </summary>
        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(page);
            DataOut.PutByte(count);
            return base.doEncode(DataOut);
        }
    }

    public class GameMsg_S2C_BabyTravelPhotoRes : JallaRa.Network.GameMsgBase
    {
        public byte page;
        public byte count;
        public static GameMsg_S2C_BabyTravelPhotoRes CreateMsg()
        {
            return new GameMsg_S2C_BabyTravelPhotoRes();
        }
        /// <summary>
        /// Filled by doDecode, where each BabyTravelPhoto constructor reads its own bytes from the
        /// buffer.
        /// </summary>
        public List<BabyTravelPhoto> photoList = new List<BabyTravelPhoto>();
        public GameMsg_S2C_BabyTravelPhotoRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_BabyTravelPhotoRes) { }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            page = DataIn.GetByte();
            count = DataIn.GetByte();
            // The page and count bytes come first, but this separate 16-bit length is what drives
            // the loop, so the number of photos read comes from len, not from count.
            ushort len = DataIn.GetUShort();
            for(ushort i = 0; i < len;++i)
            {
                // Appends without clearing, so the list holds every photo this object has decoded.
                photoList.Add(new BabyTravelPhoto(DataIn));
            }
            return true;
        }
    }
    public class GameMsg_S2C_UpdateBabyTravelPhoto : JallaRa.Network.GameMsgBase
    {
        public BabyTravelPhoto photo;
        public static GameMsg_S2C_UpdateBabyTravelPhoto CreateMsg()
        {
            return new GameMsg_S2C_UpdateBabyTravelPhoto();
        }
        public GameMsg_S2C_UpdateBabyTravelPhoto() : base(JallaRa.Network.GameMsgType.MSG_S2C_UpdateBabyTravelPhoto) { }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            // A single photo pushed by the server, replacing any photo a previous decode stored
            // here.
            photo = new BabyTravelPhoto(DataIn);
            return true;
        }
    }
    public class GameMsg_C2S_DeleteBabyTravelPhoto : JallaRa.Network.GameMsgBase
    {
        public uint photoId;
        public GameMsg_C2S_DeleteBabyTravelPhoto() : base(JallaRa.Network.GameMsgType.MSG_C2S_DeleteBabyTravelPhoto) { }

        /// <summary>
        /// Sends only the 32-bit photo ID, then returns the base doEncode result.
        /// </summary>
        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(photoId);
            return base.doEncode(DataOut);
        }
    }
    public class GameMsg_S2C_DeleteBabyTravelPhotoRes : JallaRa.Network.GameMsgBase
    {
        public uint code;
        public static GameMsg_S2C_DeleteBabyTravelPhotoRes CreateMsg()
        {
            return new GameMsg_S2C_DeleteBabyTravelPhotoRes();
        }
        public GameMsg_S2C_DeleteBabyTravelPhotoRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_DeleteBabyTravelPhotoRes) { }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            return true;
        }
    }

    public class GameMsg_C2S_ShareBabyTravelPhoto : JallaRa.Network.GameMsgBase
    {
        public GameMsg_C2S_ShareBabyTravelPhoto() : base(JallaRa.Network.GameMsgType.MSG_C2S_ShareBabyTravelPhoto) { }

        /// <summary>
        /// No fields of its own. Encoding is left entirely to the base class.
        /// </summary>
        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            return base.doEncode(DataOut);
        }
    }

    public class GameMsg_S2C_ShareBabyTravelPhotoRes : JallaRa.Network.GameMsgBase
    {
        public uint code;
        public uint shareTime;
        public List<RewardItemElem> rewardList = new List<RewardItemElem>();
        public static GameMsg_S2C_ShareBabyTravelPhotoRes CreateMsg()
        {
            return new GameMsg_S2C_ShareBabyTravelPhotoRes();
        }
        public GameMsg_S2C_ShareBabyTravelPhotoRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_ShareBabyTravelPhotoRes) { }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            shareTime = DataIn.GetUInt();
            ushort len = DataIn.GetUShort();
            // Logs the reward count, and below it each decoded item ID, through Unity's Debug.Log.
            Debug.Log("len" + len);
            for(ushort i = 0; i < len;++i)
            {
                RewardItemElem item = new RewardItemElem();
                // Each reward consumes its own bytes from the shared buffer, so the rewards are
                // read back to back.
                item.doDecode(DataIn);
                rewardList.Add(item);
                Debug.Log("m_nItemID" + item.m_nItemID);
            }
            return true;
        }
    }

    public class GameMsg_C2S_GetBabyHandbook : JallaRa.Network.GameMsgBase
    {
        public GameMsg_C2S_GetBabyHandbook() : base(JallaRa.Network.GameMsgType.MSG_C2S_GetBabyHandbook) { }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            // No payload. The result comes from the base encoder.
            return base.doEncode(DataOut);
        }
    }

    public class GameMsg_S2C_GetBabyHandbookRes : JallaRa.Network.GameMsgBase
    {
        public static GameMsg_S2C_GetBabyHandbookRes CreateMsg()
        {
            return new GameMsg_S2C_GetBabyHandbookRes();
        }
        /// <summary>
        /// Maps a 32-bit handbook ID to one byte. It is created with the message and not cleared
        /// between decodes.
        /// </summary>
        public Dictionary<uint, byte> handBookDic = new Dictionary<uint, byte>();
        public GameMsg_S2C_GetBabyHandbookRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_GetBabyHandbookRes) { }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            ushort len = DataIn.GetUShort();
            for(ushort i = 0; i < len;++i)
            {
                // C# evaluates arguments left to right, so the ID is read before the byte. Add
                // throws ArgumentException on an ID already in the map, including one left over
                // from an earlier decode, and that ends the decode.
                handBookDic.Add(DataIn.GetUInt(), DataIn.GetByte());
            }
            return true;
        }
    }
    public class GameMsg_S2C_UpdateBabyHandbook : JallaRa.Network.GameMsgBase
    {
        public static GameMsg_S2C_UpdateBabyHandbook CreateMsg()
        {
            return new GameMsg_S2C_UpdateBabyHandbook();
        }
        /// <summary>
        /// Holds only the entries sent in this update message, separate from the full list in the
        /// GetBabyHandbookRes reply.
        /// </summary>
        public Dictionary<uint, byte> newHandBookDic = new Dictionary<uint, byte>();
        public GameMsg_S2C_UpdateBabyHandbook() : base(JallaRa.Network.GameMsgType.MSG_S2C_UpdateBabyHandbook) { }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            ushort len = DataIn.GetUShort();
            for (ushort i = 0; i < len; ++i)
            {
                // Same pairing as the full handbook reply, ID then byte. A repeated ID makes Add
                // throw.
                newHandBookDic.Add(DataIn.GetUInt(), DataIn.GetByte());
            }
            return true;
        }
    }
    public class GameMsg_C2S_BabyHandbookReward : JallaRa.Network.GameMsgBase
    {
        public uint handBookId;
        public GameMsg_C2S_BabyHandbookReward() : base(JallaRa.Network.GameMsgType.MSG_C2S_BabyHandbookReward) { }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            // Sends only the handbook ID whose reward is being requested.
            DataOut.PutUInt(handBookId);
            return base.doEncode(DataOut);
        }
    }
    public class GameMsg_S2C_BabyHandbookRewardRes : JallaRa.Network.GameMsgBase
    {
        public uint code;
        public static GameMsg_S2C_BabyHandbookRewardRes CreateMsg()
        {
            return new GameMsg_S2C_BabyHandbookRewardRes();
        }
        public GameMsg_S2C_BabyHandbookRewardRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_BabyHandbookRewardRes) { }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            return true;
        }
    }

    public class GameMsg_C2S_SendBabyTravelItem : JallaRa.Network.GameMsgBase
    {
        public uint itemId;
        public GameMsg_C2S_SendBabyTravelItem() : base(JallaRa.Network.GameMsgType.MSG_C2S_SendBabyTravelItem) { }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            // Sends only the 32-bit item ID.
            DataOut.PutUInt(itemId);
            return base.doEncode(DataOut);
        }
    }
    public class GameMsg_S2C_SendBabyTravelItemRes : JallaRa.Network.GameMsgBase
    {
        public uint code;
        public List<RewardItemElem> rewardList = new List<RewardItemElem>();
        public static GameMsg_S2C_SendBabyTravelItemRes CreateMsg()
        {
            return new GameMsg_S2C_SendBabyTravelItemRes();
        }
        public GameMsg_S2C_SendBabyTravelItemRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_SendBabyTravelItemRes) { }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            // Reads the code and then a counted reward list in the same format as the other reward
            // replies.
            code = DataIn.GetUInt();
            ushort len = DataIn.GetUShort();
            for(ushort i = 0; i < len; ++i)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                rewardList.Add(item);
            }
            return true;
        }
    }

    /// <summary>
    /// Record read entirely in its constructor: a 16-bit type, a status byte and a 32-bit time. It
    /// has no parameterless constructor.
    /// </summary>
    public class BlindboxData
    {
        public UInt16 m_nType;
        public byte m_nStatus;
        public UInt32 m_nTime;
        public BlindboxData(Network.Utility.NetReadBuffer DataIn)
        {
            m_nType = DataIn.GetUShort();
            m_nStatus = DataIn.GetByte();
            m_nTime = DataIn.GetUInt();
        }
    }
    /// <summary>
    /// Read in its constructor as three consecutive counted sections: boxes keyed by guid, badge
    /// bytes, and series lists keyed by type.
    /// </summary>
    public class BlindboxInfo
    {
        public Dictionary<UInt32, BlindboxData> m_mapBlindbox;
        public List<byte> m_setBadge;
        public Dictionary<UInt16, List<UInt16>> m_mapBlindBoxSeries;

        public BlindboxInfo(Network.Utility.NetReadBuffer DataIn)
        {
            UInt16 Num = DataIn.GetUShort();
            m_mapBlindbox = new Dictionary<UInt32, BlindboxData>();
            for (UInt16 i = 0; i < Num; i++)
            {
                // For example, with a count of 2 and guids 7 and 9, the map ends with two entries,
                // each followed in the stream by its BlindboxData.
                UInt32 guid = DataIn.GetUInt();
                BlindboxData data = new BlindboxData(DataIn);
                // The indexer overwrites on a repeated guid, so the last box read for that guid
                // wins.
                m_mapBlindbox[guid] = data;
            }

            Num = DataIn.GetUShort();
            m_setBadge = new List<byte>();
            for (UInt16 i = 0; i < Num; i++)
            {
                // Badges are kept in a list in the order received, and duplicates are kept.
                byte badge = DataIn.GetByte();
                m_setBadge.Add(badge);
            }

            Num = DataIn.GetUShort();
            m_mapBlindBoxSeries = new Dictionary<ushort, List<ushort>>();
            for (UInt16 i = 0; i < Num; ++i)
            {
                ushort type = DataIn.GetUShort();
                List<ushort> list = new List<ushort>();
                // Each series has its own inner count, read after its type key. A count of 0
                // stores an empty list.
                ushort count = DataIn.GetUShort();
                for(int j = 0; j < count; ++j)
                {
                    ushort tmp = DataIn.GetUShort();
                    list.Add(tmp);
                }
                // Add throws ArgumentException on a repeated type, unlike the guid map above,
                // which overwrites.
                m_mapBlindBoxSeries.Add(type,list);
            }
        }
    }
}
