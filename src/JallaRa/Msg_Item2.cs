/*
 * Item use, item update and cloth-group messages. Requests expose public fields that callers fill
 * before doEncode writes them; replies start empty from CreateMsg and are filled by doDecode. Item
 * updates arrive as deleted Int64 GUIDs followed by replacement Item records. In both the
 * cloth-group update request and its reply, the cloth group is a map from a byte slot to an Int64
 * item GUID.
 */
using JallaRa.Network;
using System;
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_Item_Use : GameMsgBase
    {
        public Dictionary<Int64, byte> m_mapUseItem;	// 道具guid-使用个数
        public byte m_nOptional;

        public GameMsg_C2S_Item_Use():base(GameMsgType.MSG_C2S_Item_Use)
        {

        }
        /// <summary>
        /// Writes a ushort count, then each GUID with its use count, then the m_nOptional byte. The
        /// dictionary's enumeration order decides the order of the pairs on the wire.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (m_mapUseItem != null)
            {
                UInt16 cnt = (UInt16)m_mapUseItem.Count;
                DataOut.PutUShort(cnt);
                foreach (var item in m_mapUseItem)
                {
                    DataOut.PutInt64(item.Key);
                    DataOut.PutByte(item.Value);
                }
            }

            DataOut.PutByte(m_nOptional);
            return true;
        }
    }
    public class GameMsg_S2C_Item_UseRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;

        public static GameMsg_S2C_Item_UseRes CreateMsg()
        {
            return new GameMsg_S2C_Item_UseRes();
        }

        public GameMsg_S2C_Item_UseRes() : base(GameMsgType.MSG_S2C_Item_UseRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }

    public class GameMsg_S2C_Item_OpenGiftRes : GameMsgBase
    {
        public List<RewardItemElem> m_listItems = new List<RewardItemElem>();
        public static GameMsg_S2C_Item_OpenGiftRes CreateMsg()
        {
            return new GameMsg_S2C_Item_OpenGiftRes();
        }

        public GameMsg_S2C_Item_OpenGiftRes() : base(GameMsgType.MSG_S2C_Item_OpenGiftRes)
        {
        }

        /// <summary>
        /// The payload is only a ushort-counted list of rewards, with no result code before it.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            UInt16 cnt = DataIn.GetUShort();
            for (int i = 0; i < cnt; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_listItems.Add(item);
            }

            return true;
        }

    }

    public class GameMsg_S2C_Item_Update : GameMsgBase
    {
        public List<Int64> m_setDelete = new List<Int64>();	//删除的列表
        public List<Item> m_setUpdate = new List<Item>();	//更新的列表

        public static GameMsg_S2C_Item_Update CreateMsg()
        {
            return new GameMsg_S2C_Item_Update();
        }

        public GameMsg_S2C_Item_Update() : base(GameMsgType.MSG_S2C_Item_Update)
        {
        }
        /// <summary>
        /// Deletions come first as a ushort count of Int64 GUIDs, then updates as a second ushort
        /// count of Item records; cnt is reused for the second count. For example, 2 deletions and
        /// 1 update read two Int64 values and then one Item.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            UInt16 cnt = DataIn.GetUShort();
            for (int i = 0; i < cnt; i++)
            {
                m_setDelete.Add(DataIn.GetInt64());
            }

            cnt = DataIn.GetUShort();
            for (int i = 0; i < cnt; i++)
            {
                Item item = new Item();
                item.DoDecode(DataIn);
                m_setUpdate.Add(item);
            }

            return true;
        }

    }

    public class GameMsg_S2C_Item_SyncClothGroup : GameMsgBase
    {
        public byte m_nCurGroupID;
        public byte m_nMaxGroupID;	//组合有多少组允许设置
        public List<ClothGroupInfo> m_mapClothGroup = new List<ClothGroupInfo>();

        public static GameMsg_S2C_Item_SyncClothGroup CreateMsg()
        {
            return new GameMsg_S2C_Item_SyncClothGroup();
        }

        public GameMsg_S2C_Item_SyncClothGroup() : base(GameMsgType.MSG_S2C_Item_SyncClothGroup)
        {
        }
        /// <summary>
        /// Reads the current and maximum group bytes, then a ushort count of ClothGroupInfo records
        /// that each decode themselves.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCurGroupID = DataIn.GetByte();
            m_nMaxGroupID = DataIn.GetByte();

            UInt16 cnt = DataIn.GetUShort();
            for (int i = 0; i < cnt; i++)
            {
                ClothGroupInfo item = new ClothGroupInfo();
                item.DoDecode(DataIn);
                m_mapClothGroup.Add(item);
            }

            return true;
        }

    }
    public class GameMsg_C2S_Item_SelectClothGroup : GameMsgBase
    {
        public byte m_nGroupID;

        public GameMsg_C2S_Item_SelectClothGroup():base(GameMsgType.MSG_C2S_Item_SelectClothGroup)
        {
        }
        /// <summary>
        /// The whole payload is the one group byte being selected.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {

            DataOut.PutByte(m_nGroupID);
            return true;
        }
    }

    public class GameMsg_S2C_Item_SelectClothGroupRes : GameMsgBase
    {
        public static GameMsg_S2C_Item_SelectClothGroupRes CreateMsg()
        {
            return new GameMsg_S2C_Item_SelectClothGroupRes();
        }

        public UInt32 m_nMsgCode;

        public GameMsg_S2C_Item_SelectClothGroupRes():base(GameMsgType.MSG_S2C_Item_SelectClothGroupRes)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

    }
    public class GameMsg_C2S_Item_UpdateClothGroup : GameMsgBase
    {
        public byte m_nGroupID;
        public Dictionary<byte, Int64> m_mapClothes = new Dictionary<byte, Int64>();

        public GameMsg_C2S_Item_UpdateClothGroup() : base(GameMsgType.MSG_C2S_Item_UpdateClothGroup)
        {
        }

        /// <summary>
        /// Writes the group byte, a ushort slot count, then each slot byte with its Int64 GUID.
        /// Looping over Keys and looking up each value writes the same pairs as enumerating the
        /// dictionary directly.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {

            DataOut.PutByte(m_nGroupID);

            DataOut.PutUShort((UInt16)m_mapClothes.Count);

            foreach (byte i in m_mapClothes.Keys)
            {
                DataOut.PutByte(i);
                DataOut.PutInt64(m_mapClothes[i]);
            }

            return true;
        }

    }


    public class GameMsg_S2C_Item_UpdateClothGroupRes : GameMsgBase
    {
        public static GameMsg_S2C_Item_UpdateClothGroupRes CreateMsg()
        {
            return new GameMsg_S2C_Item_UpdateClothGroupRes();
        }

        public UInt32 m_nMsgCode;
        public byte m_nGroupID;
        public Int64 m_nErrorItem;
        public Dictionary<byte, Int64> m_mapClothes = new Dictionary<byte, Int64>();

        public GameMsg_S2C_Item_UpdateClothGroupRes():base(GameMsgType.MSG_S2C_Item_UpdateClothGroupRes)
        {
        }
        /// <summary>
        /// Reads the result code, the group, the Int64 error item and then slot/GUID pairs.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();


            m_nGroupID = DataIn.GetByte();
            m_nErrorItem = DataIn.GetInt64();

            UInt16 cnt = DataIn.GetUShort();
            for (int i = 0; i < cnt; i++)
            {
                // C# evaluates the Add arguments left to right, so the slot byte is read before
                // its GUID. A repeated slot, or decoding the same instance twice, makes Add throw.
                m_mapClothes.Add(DataIn.GetByte(), DataIn.GetInt64());
            }

            return true;
        }

    }
    public class GameMsg_C2S_Item_UnlockClothGroup : GameMsgBase
    {
        public byte m_nGroupID;
        public GameMsg_C2S_Item_UnlockClothGroup():base(GameMsgType.MSG_C2S_Item_UnlockClothGroup)
        {

        }
        /// <summary>
        /// Writes only the byte ID of the group to unlock.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nGroupID);
            return true;
        }
    }
}
