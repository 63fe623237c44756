/*
 * Encodes the catwalk rank and result requests that the client sends, and decodes the catwalk
 * result reply, another role's item refresh and a role's VIP change. Each outgoing class writes
 * its public fields inside doEncode. Each incoming class is created by its static CreateMsg and
 * filled by doDecode, which reads the fields in the exact order they sit in the stream. In this
 * file, encode and decode return false only when the buffer is null.
 */
using System;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    //排行请求
    public class GameMsg_C2S_CatWalk_Rank : GameMsgBase
    {
        public byte m_nCount;
        public ushort m_nPage;
        public GameMsg_C2S_CatWalk_Rank() : base(GameMsgType.MSG_C2S_CatWalk_Rank) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (null != DataOut)
            {
                // The layout is one count byte followed by a two-byte page. Changing either type
                // or the order moves every byte the receiver reads.
                DataOut.PutByte(m_nCount);
                DataOut.PutUShort(m_nPage);
                return true;
            }
            return false;
        }
    }

    //结果提交
    public class GameMsg_C2S_CatWalk_Result : GameMsgBase
    {
        public uint m_nStageID;
        public uint m_nScore;
        public bool m_bSuccess;
        //奖励是玩家选择的increaseItem是个数组
        public List<uint> m_vecChoiceItem;
        public List<byte> m_vecRandomScore;//随机加的数量 一维
        public GameMsg_C2S_CatWalk_Result() : base(GameMsgType.MSG_C2S_CatWalk_Result) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (null != DataOut)
            {
                DataOut.PutUInt(m_nStageID);
                DataOut.PutUInt(m_nScore);
                DataOut.PutBool(m_bSuccess);
                // Both lists have no initializer, so the caller must assign them before encoding.
                // Each list is written as a ushort count followed by its entries, which limits it
                // to 65535 entries; with 65536 the prefix would be 0 while every item is still
                // written.
                DataOut.PutUShort((ushort)m_vecChoiceItem.Count);
                for (int i = 0; i < m_vecChoiceItem.Count; i++)
                {
                    DataOut.PutUInt(m_vecChoiceItem[i]);
                }
                DataOut.PutUShort((ushort)m_vecRandomScore.Count);
                for (int i = 0; i < m_vecRandomScore.Count; i++)
                {
                    DataOut.PutByte(m_vecRandomScore[i]);
                }
                 return true;
            }
            return false;
        }
    }
    //结果返回
    public class GameMsg_S2C_CatWalk_ResultRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public List<RewardItemElem> m_listItem = new List<RewardItemElem>();
        public GameMsg_S2C_CatWalk_ResultRes() : base(GameMsgType.MSG_S2C_CatWalk_ResultRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // The uint result code comes first, then a ushort count of reward entries, each
                // decoded by RewardItemElem in turn. Entries are appended to the list, so decoding
                // into an instance that was already used keeps its earlier rewards.
                m_nMsgCode = DataIn.GetUInt();
                ushort nCount = DataIn.GetUShort();
                for (ushort i = 0; i < nCount; i++)
                {
                    RewardItemElem node = new RewardItemElem();
                    node.doDecode(DataIn);
                    m_listItem.Add(node);
                }
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CatWalk_ResultRes();
        }
    }

    //囤的物品（新）
    public class GameMsg_S2C_RefreshItemForOther : GameMsgBase
    {
        public uint m_nRoleID;
        public List<uint> m_listItems = new List<uint>();
        public Dictionary<uint, ItemDiscolor> m_ItemDiscolors = new Dictionary<uint, ItemDiscolor>();

        public GameMsg_S2C_RefreshItemForOther() : base(GameMsgType.MSG_S2C_RefreshItemForOtherNew)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // The color map is emptied first, so keys from an earlier decode into the same
                // instance cannot collide. Within one message, a repeated item ID makes Add throw.
                m_ItemDiscolors.Clear();
                m_nRoleID = DataIn.GetUInt();
                ushort nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; i++)
                {
                    // Each entry is an item ID followed directly by its ItemDiscolor data. The ID
                    // is added to the ordered list and is also used as the key for those colors.
                    uint itemID = DataIn.GetUInt();
                    m_listItems.Add(itemID);
                    ItemDiscolor colors = new ItemDiscolor();
                    colors.doDecode(DataIn);
                    m_ItemDiscolors.Add(itemID, colors);

                }
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshItemForOther();
        }
    }
    public class GameMsg_S2C_NotifyRoleVIPInfoChanged : GameMsgBase
    {
        public uint m_nRoleID;
        public byte m_nVIPLevel;
        public bool m_bHideVIP;

        public GameMsg_S2C_NotifyRoleVIPInfoChanged() : base(GameMsgType.MSG_S2C_NotifyRoleVIPInfoChangedNew) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nRoleID = DataIn.GetUInt();

                // The VIP level is one byte and the hide flag comes right after it; both apply to
                // the role ID read above.
                m_nVIPLevel = DataIn.GetByte();
                m_bHideVIP = DataIn.GetBool();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotifyRoleVIPInfoChanged();
        }
    }
}
