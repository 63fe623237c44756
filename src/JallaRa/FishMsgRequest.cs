/*
 * Defines the fishing and aquarium message pairs. C2S classes write their public fields in order
 * in doEncode, and S2C classes read replies from a NetReadBuffer in doDecode. All replies except
 * GameMsg_S2C_Daily read a uint m_nMsgCode first and then any payload, and each CreateMsg returns
 * a new empty instance for doDecode to fill. Payloads reuse the shared records RoleFish, FishInfo,
 * OtherRolerFish and RewardItemElem, which read or write themselves from the same buffer, so the
 * position stays aligned. Counted sections are a ushort count followed by that many entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JallaRa
{
    public class GameMsg_C2S_GetFish : JallaRa.Network.GameMsgBase
    {
        public GameMsg_C2S_GetFish() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_GetFish)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
 
            // No fields are written, so the request is its message type alone.
            return true;

        }
    }


    public class GameMsg_S2C_GetFishRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        /// <summary>
        /// This is null until doDecode runs. doDecode creates a fresh RoleFish, which reads the
        /// rest of the buffer after the result code.
        /// </summary>
        public RoleFish m_fish;
        public GameMsg_S2C_GetFishRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_GetFishRes)
        {
        }
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_fish = new RoleFish();
            m_fish.doDecode(DataIn);
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFishRes();
        }
    }


    public class GameMsg_C2S_FishHandbook : JallaRa.Network.GameMsgBase
    {
        public uint m_nFishType;
        public GameMsg_C2S_FishHandbook() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_FishHandbook)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            // m_nFishType has no constructor parameter, so set it before sending or it goes out as
            // 0.
            DataOut.PutUInt(m_nFishType);
            return true;

        }
    }


    public class GameMsg_S2C_FishHandbookRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_FishHandbookRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_FishHandbookRes)
        {
        }
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FishHandbookRes();
        }
    }


    public class GameMsg_C2S_StartFishing : JallaRa.Network.GameMsgBase
    {
        public uint m_nBaitType;
        public int m_nSceneID;
        public GameMsg_C2S_StartFishing() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_StartFishing)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            // This order is the wire layout: a uint bait type, then a signed int scene ID.
            DataOut.PutUInt(m_nBaitType);
            DataOut.PutInt(m_nSceneID);
 
            return true;

        }
    }


    public class GameMsg_S2C_StartFishingRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nFishType;
        /// <summary>
        /// This is a single byte, so the value ranges from 0 to 255.
        /// </summary>
        public byte m_nSecond;
        public GameMsg_S2C_StartFishingRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_StartFishingRes)
        {
        }
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nFishType = DataIn.GetUInt();
            m_nSecond = DataIn.GetByte();
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_StartFishingRes();
        }
    }

    public class GameMsg_C2S_EndFishing : JallaRa.Network.GameMsgBase
    {
        public bool m_bGetFish;
        public GameMsg_C2S_EndFishing() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_EndFishing)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bGetFish);
 
            return true;

        }
    }


    public class GameMsg_S2C_EndFishingRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nFishType;
        public GameMsg_S2C_EndFishingRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_EndFishingRes)
        {
        }
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nFishType = DataIn.GetUInt();
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EndFishingRes();
        }
    }

    public class GameMsg_C2S_ExtendAquarium : JallaRa.Network.GameMsgBase
    {
        /// <summary>
        /// The capacity is sent as one byte, limiting it to 0–255. This matches the byte-sized
        /// m_nCurCapacity in the reply and in RoleFish.
        /// </summary>
        public byte m_nCapacity;
        public GameMsg_C2S_ExtendAquarium() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_ExtendAquarium)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nCapacity);
 
            return true;

        }
    }

    public class GameMsg_S2C_ExtendAquariumRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nCurCapacity;
        public GameMsg_S2C_ExtendAquariumRes() :
            base(JallaRa.Network.GameMsgType.MSG_S2C_ExtendAquariumRes)
        {
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nCurCapacity = DataIn.GetByte();
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ExtendAquariumRes();
        }
    }

    public class GameMsg_C2S_IntoAquarium : JallaRa.Network.GameMsgBase
    {
        public RewardItemElem m_fish;
        public GameMsg_C2S_IntoAquarium() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_IntoAquarium)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            // m_fish has no default value, so it must be assigned before encoding. Its own
            // doEncode writes the item's fields into the same buffer.
            m_fish.doEncode(DataOut);
            return true;

        }
    }

    public class GameMsg_S2C_IntoAquariumRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public List<FishInfo> m_listFish = new List<FishInfo>();


         
        public GameMsg_S2C_IntoAquariumRes() :
            base(JallaRa.Network.GameMsgType.MSG_S2C_IntoAquariumRes)
        {
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // A count of 0 leaves m_listFish empty. Otherwise each FishInfo reads its whole
            // record, including its drop and collect sections, before the next one starts.
            ushort num = DataIn.GetUShort();
            for (int i = 0; i < num; i++)
            {
                FishInfo result = new FishInfo();
                result.doDecode(DataIn);
                m_listFish.Add(result);
            }
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_IntoAquariumRes();
        }
    }


    public class GameMsg_C2S_DeleteAquarium : JallaRa.Network.GameMsgBase
    {
        public List<long> m_nFishIDs = new List<long>();
        public GameMsg_C2S_DeleteAquarium() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_DeleteAquarium)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        { 
            // The count is cast to ushort, so lists must stay at or under 65535 IDs. For example,
            // 65536 IDs would write a count of 0 while the loop still writes every ID.
            DataOut.PutUShort((ushort)m_nFishIDs.Count);
            for (int i = 0; i < m_nFishIDs.Count; i++)
            {
                DataOut.PutInt64(m_nFishIDs[i]);
            }
            return true;

        }
    }

    public class GameMsg_S2C_DeleteAquariumRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public List<long> m_nFishID = new List<long>();
        public GameMsg_S2C_DeleteAquariumRes() :
            base(JallaRa.Network.GameMsgType.MSG_S2C_DeleteAquariumRes)
        {
        }
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // The returned IDs are appended in stream order as int64 values, the same width as the
            // IDs sent in the request.
            ushort num = DataIn.GetUShort();
            for (int i = 0; i < num;i++)
            {
                m_nFishID.Add(DataIn.GetInt64());
            }
             
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DeleteAquariumRes();
        }
    }
    public class GameMsg_C2S_SendFamily : JallaRa.Network.GameMsgBase
    {
        public uint m_nFamilyID;
        public uint m_nFishType;
        public GameMsg_C2S_SendFamily() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_SendFamily)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            // Family ID goes first, then fish type, and the two must stay in this order to keep
            // their meaning on the wire.
            DataOut.PutUInt(m_nFamilyID);            
            DataOut.PutUInt(m_nFishType);
            return true;

        }
    }
    public class GameMsg_S2C_SendFamilyRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_SendFamilyRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_SendFamilyRes)
        {
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendFamilyRes();
        }
    }

    public class GameMsg_C2S_Recycle : JallaRa.Network.GameMsgBase
    {
        public RewardItemElem m_fish;
        public GameMsg_C2S_Recycle() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_Recycle)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            // As with the aquarium request, m_fish must be set first, and RewardItemElem writes
            // its own fields here.
            m_fish.doEncode(DataOut);
            return true;

        }
    }

    public class GameMsg_S2C_RecycleRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode; 
        public List<RewardItemElem> m_listRewards = new List<RewardItemElem>();

        public GameMsg_S2C_RecycleRes() :
            base(JallaRa.Network.GameMsgType.MSG_S2C_RecycleRes)
        {
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // Rewards follow the result code as a ushort count and that many RewardItemElem
            // records, each decoding itself in turn. A count of 0 yields an empty list.
            ushort num = DataIn.GetUShort();
            for (int i = 0; i < num; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_listRewards.Add(item);
            }

            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RecycleRes();
        }
    }

    public class GameMsg_C2S_Exchange : JallaRa.Network.GameMsgBase
    {
        public byte m_nExchangeID;
        public GameMsg_C2S_Exchange() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_Exchange)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nExchangeID);
            return true;

        }
    }

    public class GameMsg_S2C_ExchangeRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nExchangeID;
        public GameMsg_S2C_ExchangeRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_ExchangeRes)
        {
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nExchangeID = DataIn.GetByte();
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ExchangeRes();
        }
    }

    public class GameMsg_C2S_Feed : JallaRa.Network.GameMsgBase
    {
        public uint m_nOwnerID;
        public RewardItemElem m_feed;
        public GameMsg_C2S_Feed() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_Feed)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            // The owner ID precedes the feed item. m_feed is dereferenced here, so it must be
            // assigned before encoding.
            DataOut.PutUInt(m_nOwnerID);
            m_feed.doEncode(DataOut);
            return true;

        }
    }

    public class GameMsg_S2C_FeedRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nOwnerID;
        public GameMsg_S2C_FeedRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_FeedRes)
        {
        }
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nOwnerID = DataIn.GetUInt();

            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FeedRes();
        }
    }


    public class GameMsg_C2S_Eat : JallaRa.Network.GameMsgBase
    {
        public uint m_nOwnerID;
        public long m_nFishID;
        public uint m_nCount;
        public GameMsg_C2S_Eat() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_Eat)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            // The wire order is a uint owner, an int64 fish ID, then a uint count.
            DataOut.PutUInt(m_nOwnerID);
            DataOut.PutInt64(m_nFishID);
            DataOut.PutUInt(m_nCount);
            
            return true;

        }
    }

    public class GameMsg_S2C_EatRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nOwnerID;
        public long m_nFishID;
        public byte m_nAddValue;
        public GameMsg_S2C_EatRes() :
            base(JallaRa.Network.GameMsgType.MSG_S2C_EatRes)
        {
        }
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nOwnerID = DataIn.GetUInt();
            m_nFishID = DataIn.GetInt64();
            // The reply echoes the owner and fish ID, then adds one byte holding a value from 0 to
            // 255.
            m_nAddValue = DataIn.GetByte();
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EatRes();
        }
    }

    public class GameMsg_C2S_Reward : JallaRa.Network.GameMsgBase
    {
        public long m_nFishID;
        public GameMsg_C2S_Reward() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_Reward)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutInt64(m_nFishID);
            return true;

        }
    }

    public class GameMsg_S2C_RewardRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public List<RewardItemElem> m_rewards = new List<RewardItemElem>();
        public GameMsg_S2C_RewardRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_RewardRes)
        {
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // Uses the same ushort-counted RewardItemElem layout as the recycle reply.
            ushort num = DataIn.GetUShort();
            for (int i = 0; i < num; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_rewards.Add(item);
            }

            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RewardRes();
        }
    }

    public class GameMsg_C2S_Visit : JallaRa.Network.GameMsgBase
    {
        public uint m_nFamilyID;
        public GameMsg_C2S_Visit() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_Visit)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nFamilyID);
            return true;

        }
    }

    public class GameMsg_S2C_VisitRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        /// <summary>
        /// Unlike GetFishRes, this record is created with the message, so doDecode fills an
        /// existing object in place after the result code.
        /// </summary>
        public OtherRolerFish m_fish = new OtherRolerFish();

        public GameMsg_S2C_VisitRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_VisitRes)
        {
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_fish.doDecode(DataIn);
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_VisitRes();
        }
    }

    public class GameMsg_C2S_Collect : JallaRa.Network.GameMsgBase
    {
        public uint m_nFamilyID;
        public long m_nFishID;
        public GameMsg_C2S_Collect() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_Collect)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nFamilyID);
            DataOut.PutInt64(m_nFishID);
            return true;

        }
    }

    public class GameMsg_S2C_CollectRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public List<RewardItemElem> m_listRewards = new List<RewardItemElem>();
        public GameMsg_S2C_CollectRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_CollectRes)
        {
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // Rewards are appended after the result code, and the list is not cleared before the
            // loop.
            ushort num = DataIn.GetUShort();
            for (int i = 0; i < num; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_listRewards.Add(item);

            }
 
            return true;

        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CollectRes();
        }
    }

    public class GameMsg_S2C_Daily : JallaRa.Network.GameMsgBase
    {
        public int m_nRoleID;
        public int m_nTargetID;
        public uint m_nItemType;
        public int m_nItemNum;
        public byte m_nAction;
        public GameMsg_S2C_Daily() : base(JallaRa.Network.GameMsgType.MSG_S2C_Daily)
        {

        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            // This message has no result code. It reads five fields in order: two signed int IDs,
            // a uint item type, a signed int count and a one-byte action.
            m_nRoleID = DataIn.GetInt();
            m_nTargetID = DataIn.GetInt();
            m_nItemType = DataIn.GetUInt();
            m_nItemNum = DataIn.GetInt();
            m_nAction = DataIn.GetByte();
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Daily();
        }
    }

    public class GameMsg_C2S_RewardAll : JallaRa.Network.GameMsgBase
    {
        public GameMsg_C2S_RewardAll() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_RewardAll)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {

            // Like GetFish, the body is empty and only the message type is sent.
            return true;

        }
    }
}
