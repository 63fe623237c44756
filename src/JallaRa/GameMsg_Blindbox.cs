/*
 * Defines the client and server messages for blind boxes: syncing all box state, refreshing a
 * series, spending luck, buying, opening, gifting and destroying boxes, plus server notices of new
 * badges and new boxes. Each client-to-server class takes its values in the constructor and writes
 * them in doEncode. Each server-to-client class offers CreateMsg for an empty instance and fills
 * its public fields in doDecode. Reads and writes are strictly sequential, so the order and width
 * of every Put and Get call is the wire layout and must match the other side exactly. Most replies
 * begin with a uint result code, and their remaining fields are read whatever that code is.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
// 盲盒同步
    public class GameMsg_S2C_Blindbox_SyncInfo : GameMsgBase
    {
        /// <summary>
        /// Set only by doDecode, so it is null until a message has been decoded.
        /// </summary>
        public BlindboxInfo m_blindbox;
        public GameMsg_S2C_Blindbox_SyncInfo() : base(GameMsgType.MSG_S2C_Blindbox_SyncInfo)
        {
        }

        public override bool doDecode(NetReadBuffer dataIn)
        {
            // The whole payload is handed to the BlindboxInfo constructor, which reads from the
            // same buffer; nothing else is read here.
            m_blindbox = new BlindboxInfo(dataIn);
            return true;
        }

        /// <summary>
        /// Returns a new empty instance for doDecode to fill; no fields are set yet.
        /// </summary>
        public static GameMsg_S2C_Blindbox_SyncInfo CreateMsg()
        {
            return new GameMsg_S2C_Blindbox_SyncInfo();
        }
    }
    
// 盲盒刷新
    public class GameMsg_C2S_Blindbox_Refresh : GameMsgBase
    {
        /// <summary>
        /// Series to refresh, sent as a two-byte unsigned value.
        /// </summary>
        public ushort m_nSeriesID;
        public GameMsg_C2S_Blindbox_Refresh(ushort seriesID) : base(GameMsgType.MSG_C2S_Blindbox_Refresh)
        {
            this.m_nSeriesID = seriesID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nSeriesID);
            return true;
        }
    }

    /// <summary>
    /// Reply to a refresh: a result code, then the refreshed series, then a count-prefixed list of
    /// two-byte ids.
    /// </summary>
    public class GameMsg_S2C_Blindbox_RefreshRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public ushort m_nSeriesID;
        public List<ushort> m_vecID;

        public GameMsg_S2C_Blindbox_RefreshRes() : base(GameMsgType.MSG_S2C_Blindbox_RefreshRes)
        {
        }

        public override bool doDecode(NetReadBuffer dataIn)
        {
            m_nMsgCode = dataIn.GetUInt();
            m_nSeriesID = dataIn.GetUShort();
            // The count prefix is two bytes, so at most 65535 ids follow; a count of zero leaves
            // an empty list.
            ushort size = dataIn.GetUShort();
            // A new list is made on each decode, so ids from an earlier call are never appended
            // to.
            m_vecID = new List<ushort>();
            for (int i = 0; i < size; i++)
            {
                ushort id = dataIn.GetUShort();
                m_vecID.Add(id);
            }

            return true;
        }

        public static GameMsg_S2C_Blindbox_RefreshRes CreateMsg()
        {
            return new GameMsg_S2C_Blindbox_RefreshRes();
        }
    }
    
    // 盲盒使用幸运值
    public class GameMsg_C2S_Blindbox_UseLucky : GameMsgBase
    {
        /// <summary>
        /// Amount of luck to use, sent as four bytes, while the reply carries its count in a single
        /// byte.
        /// </summary>
        public uint m_nCount;
        public GameMsg_C2S_Blindbox_UseLucky(uint count) : base(GameMsgType.MSG_C2S_Blindbox_UseLucky)
        {
            this.m_nCount = count;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nCount);
            return true;
        }
    }
    /// <summary>
    /// Reply to using luck: a four-byte result code followed by a one-byte count.
    /// </summary>
    public class GameMsg_S2C_Blindbox_UseLuckyRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nCount;
        public GameMsg_S2C_Blindbox_UseLuckyRes() : base(GameMsgType.MSG_S2C_Blindbox_UseLuckyRes)
        {
        }

        public override bool doDecode(NetReadBuffer dataIn)
        {
            m_nMsgCode = dataIn.GetUInt();
            // Read as a single byte, so the decoded count lies between 0 and 255.
            m_nCount = dataIn.GetByte();
            return true;
        }

        public static GameMsg_S2C_Blindbox_UseLuckyRes CreateMsg()
        {
            return new GameMsg_S2C_Blindbox_UseLuckyRes();
        }
    }

    // 购买盲盒
    public class GameMsg_C2S_Blindbox_Buy : GameMsgBase
    {
        public uint m_nItemType;
        /// <summary>
        /// Must not be null, because doEncode reads its Count. The list is held by reference, so
        /// changes made to it before encoding are sent.
        /// </summary>
        public List<ushort> m_setID;
        public GameMsg_C2S_Blindbox_Buy(uint itemType, List<ushort> setID) : base(GameMsgType.MSG_C2S_Blindbox_Buy)
        {
            this.m_nItemType = itemType;
            this.m_setID = setID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nItemType);
            // The list goes out as a two-byte count followed by one two-byte id per entry; for ids
            // [3, 7] the payload after the item type is 2, 3, 7 as ushorts.
            ushort count = (ushort)m_setID.Count;
            DataOut.PutUShort(count);
            for (int i = 0; i < m_setID.Count; i++)
            {
                ushort id = m_setID[i];
                DataOut.PutUShort(id);
            }
            return true;
        }
    }
    
    /// <summary>
    /// Reply to a purchase: a result code, then a count-prefixed set of box ids, each followed by
    /// its BlindboxData.
    /// </summary>
    public class GameMsg_S2C_Blindbox_BuyRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public Dictionary<uint, BlindboxData> m_mapBlindbox;
        public GameMsg_S2C_Blindbox_BuyRes() : base(GameMsgType.MSG_S2C_Blindbox_BuyRes)
        {
        }

        public override bool doDecode(NetReadBuffer dataIn)
        {
            m_nMsgCode = dataIn.GetUInt();
            ushort count = dataIn.GetUShort();
            m_mapBlindbox = new Dictionary<uint, BlindboxData>();
            for (int i = 0; i < count; i++)
            {
                uint id = dataIn.GetUInt();
                // BlindboxData reads its fields from the same buffer, so the next id is read only
                // after it has consumed its part.
                BlindboxData blindbox = new BlindboxData(dataIn);
                // The indexer overwrites, so if an id repeats, the later entry wins and the map
                // ends up with fewer entries than the count.
                m_mapBlindbox[id] = blindbox;
            }

            return true;
        }
        
        public static GameMsg_S2C_Blindbox_BuyRes CreateMsg()
        {
            return new GameMsg_S2C_Blindbox_BuyRes();
        }
    }
    
    // 开启盲盒
    public class GameMsg_C2S_Blindbox_Open : GameMsgBase
    {
        /// <summary>
        /// Box to open, sent as four bytes.
        /// </summary>
        public uint m_nID;
        public GameMsg_C2S_Blindbox_Open(uint ID) : base(GameMsgType.MSG_C2S_Blindbox_Open)
        {
            this.m_nID = ID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nID);
            return true;
        }
    }

    public class GameMsg_S2C_Blindbox_OpenRes : GameMsgBase
    {
        public uint m_nMsgCode;
        /// <summary>
        /// Echoes which box the reply refers to.
        /// </summary>
        public uint m_nID;
        public GameMsg_S2C_Blindbox_OpenRes() : base(GameMsgType.MSG_S2C_Blindbox_OpenRes)
        {
        }

        public override bool doDecode(NetReadBuffer dataIn)
        {
            m_nMsgCode = dataIn.GetUInt();
            m_nID = dataIn.GetUInt();
            return true;
        }

        public static GameMsg_S2C_Blindbox_OpenRes CreateMsg()
        {
            return new GameMsg_S2C_Blindbox_OpenRes();
        }
    }
    
    // 盲盒赠送
    public class GameMsg_C2S_Blindbox_Send : GameMsgBase
    {
        public uint m_nID;
        /// <summary>
        /// Recipient of the box, written after the box id.
        /// </summary>
        public uint m_nFriendID;

        public GameMsg_C2S_Blindbox_Send(uint ID, uint friendID) : base(GameMsgType.MSG_C2S_Blindbox_Send)
        {
            this.m_nID = ID;
            this.m_nFriendID = friendID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nID);
            DataOut.PutUInt(m_nFriendID);
            return true;
        }
    }

    public class GameMsg_S2C_Blindbox_SendRes : GameMsgBase
    {
        public uint m_nMsgCode;
        /// <summary>
        /// Box that the gift reply refers to.
        /// </summary>
        public uint m_nID;
        public GameMsg_S2C_Blindbox_SendRes() : base(GameMsgType.MSG_S2C_Blindbox_SendRes)
        {
        }

        public override bool doDecode(NetReadBuffer dataIn)
        {
            m_nMsgCode = dataIn.GetUInt();
            m_nID = dataIn.GetUInt();
            return true;
        }
        public static GameMsg_S2C_Blindbox_SendRes CreateMsg()
        {
            return new GameMsg_S2C_Blindbox_SendRes();
        }
    }
    
    // 销毁盲盒
    public class GameMsg_C2S_Blindbox_Destroy : GameMsgBase
    {
        public uint m_nID;
        /// <summary>
        /// Written as a bool after the id and echoed back in the reply.
        /// </summary>
        public bool m_bRecycle;

        public GameMsg_C2S_Blindbox_Destroy(uint ID, bool recycle) : base(GameMsgType.MSG_C2S_Blindbox_Destroy)
        {
            this.m_nID = ID;
            this.m_bRecycle = recycle;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nID);
            DataOut.PutBool(m_bRecycle);
            return true;
        }
    }

    public class GameMsg_S2C_Blindbox_DestroyRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nID;
        public bool m_bRecycle;
        public GameMsg_S2C_Blindbox_DestroyRes() : base(GameMsgType.MSG_S2C_Blindbox_DestroyRes)
        {
        }

        public override bool doDecode(NetReadBuffer dataIn)
        {
            m_nMsgCode = dataIn.GetUInt();
            m_nID = dataIn.GetUInt();
            // Read last, after the result code and the id.
            m_bRecycle = dataIn.GetBool();
            return true;
        }
        public static GameMsg_S2C_Blindbox_DestroyRes CreateMsg()
        {
            return new GameMsg_S2C_Blindbox_DestroyRes();
        }
    }
    
    // 成就通知
    public class GameMsg_S2C_Blindbox_AddBadge : GameMsgBase
    {
        /// <summary>
        /// Read as one byte, so ids range from 0 to 255.
        /// </summary>
        public byte m_nBadgeID;

        public GameMsg_S2C_Blindbox_AddBadge() : base(GameMsgType.MSG_S2C_Blindbox_AddBadge)
        {
        }

        public override bool doDecode(NetReadBuffer dataIn)
        {
            m_nBadgeID = dataIn.GetByte();
            return true;
        }
        public static GameMsg_S2C_Blindbox_AddBadge CreateMsg()
        {
            return new GameMsg_S2C_Blindbox_AddBadge();
        }
    }
    
    // 新盲盒通知
    public class GameMsg_S2C_Blindbox_AddBlindbox : GameMsgBase
    {
        public uint m_nID;
        public BlindboxData m_blindbox;

        public GameMsg_S2C_Blindbox_AddBlindbox() : base(GameMsgType.MSG_S2C_Blindbox_AddBlindbox)
        {
        }

        public override bool doDecode(NetReadBuffer dataIn)
        {
            // The id comes first, and the box's own data follows it in the same buffer.
            m_nID = dataIn.GetUInt();
            m_blindbox = new BlindboxData(dataIn);
            return true;
        }
        
        public static GameMsg_S2C_Blindbox_AddBlindbox CreateMsg()
        {
            return new GameMsg_S2C_Blindbox_AddBlindbox();
        }
    }
}
