/*
 * Defines paired network messages for home orders and help, synthesis, announcements, help points,
 * load completion, home pets and idol groups, with each class fixing the field order of one
 * message body. Request classes hold fields that callers set, or pass to a constructor, and
 * serialize them through NetWriteBuffer in doEncode. Response classes are created empty by their
 * static CreateMsg and filled from NetReadBuffer in doDecode. Variable-length parts use one
 * convention: a ushort count, then that many entries. The classes share no state, but each decoder
 * must read in exactly the order the peer wrote, because a single misplaced read shifts every
 * later field.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 提交交付订单
    /// </summary>
    public class GameMsg_S2C_SubmitOrderRes : GameMsgBase
    {
        /// <summary>
        /// Result code of the submission, read first; doDecode does not branch on it, so the
        /// remaining fields are decoded whatever its value.
        /// </summary>
        public uint m_nMsgCode;
        public long m_nID;
        public byte m_nOrderState;
        /// <summary>
        /// Created with the instance and only appended to by doDecode, so decoding the same
        /// instance twice would leave the second batch after the first.
        /// </summary>
        public List<RewardItemElem> m_listReward = new List<RewardItemElem>();
        /// <summary>
        /// Passes the fixed message type to the base class; all body fields start at their defaults
        /// until doDecode fills them.
        /// </summary>
        public GameMsg_S2C_SubmitOrderRes() : base(GameMsgType.MSG_S2C_SubmitOrderRes)
        {

        }
        /// <summary>
        /// Reads code, order ID and state, then a ushort reward count and that many RewardItemElem
        /// entries, each consuming its own bytes from DataIn. For example, a count of 2 runs the
        /// loop for indices 0 and 1 and leaves two rewards; a count of 0 leaves the list empty. It
        /// always returns true and has no failure path of its own.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();//结果
            m_nID = DataIn.GetInt64();
            m_nOrderState = DataIn.GetByte();
            // Number of reward entries that follow; being a ushort, it can announce at most 65535.
            ushort nSize = DataIn.GetUShort();
            for (ushort nIndex = 0; nIndex < nSize; ++nIndex)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.doDecode(DataIn);
                m_listReward.Add(elem);
            }
            return true;
        }

        /// <summary>
        /// Static factory returning a fresh, empty instance typed as the base class, ready for
        /// doDecode.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SubmitOrderRes();
        }
    }

    /// <summary>
    /// 提交帮助信息
    /// </summary>
    public class GameMsg_C2S_HelpOrder:GameMsgBase
    {
        /// <summary>
        /// The whole request body; if it is never set, the default 0 is sent.
        /// </summary>
        public uint m_nOrderRoleID;
        public GameMsg_C2S_HelpOrder():base(GameMsgType.MSG_C2S_HelpOrder)
        {
            
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nOrderRoleID);
            return true;
        }
    }

    /// <summary>
    /// Response to the help request: a result code followed by a map from 64-bit keys to uint
    /// values.
    /// </summary>
    public class GameMsg_S2C_HelpOrderRes:GameMsgBase
    {
        public uint m_nMsgCode;
        /// <summary>
        /// Filled with Dictionary.Add, so a key repeated in the stream throws ArgumentException and
        /// leaves the map partly filled.
        /// </summary>
        public Dictionary<long, uint> m_mapInfo = new Dictionary<long, uint>();

        public GameMsg_S2C_HelpOrderRes():base(GameMsgType.MSG_S2C_HelpOrderRes)
        {
            
        }

        /// <summary>
        /// Reads the code and a ushort entry count, then for each entry an Int64 key followed by a
        /// uint value; key before value is the fixed per-entry layout.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            ushort size = DataIn.GetUShort();
            for (ushort i = 0; i < size; i++)
            {
                long key = DataIn.GetInt64();
                uint value = DataIn.GetUInt();
                m_mapInfo.Add(key,value);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_HelpOrderRes();
        }
    }

    // 小家园未提交订单
    public class GameMsg_S2C_BroadcastHelpOrder : GameMsgBase
    {
        public uint m_nOrderRoleID;
        public string m_strName;
        public List<DBHomeOrder> m_listOrder = new List<DBHomeOrder>();
        public GameMsg_S2C_BroadcastHelpOrder() : base(GameMsgType.MSG_S2C_BroadcastHelpOrderRes)
        {
        }
        /// <summary>
        /// The order list comes before the name, unlike the field declarations. The wire order is
        /// role ID, ushort count, that many DBHomeOrder entries, then a UTF-8 name. Reading the
        /// name any earlier would misread the order bytes as text.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nOrderRoleID = DataIn.GetUInt();
            ushort size = DataIn.GetUShort();
            for (ushort i = 0; i < size; i++)
            {
                DBHomeOrder info = new DBHomeOrder();
                info.doDecode(DataIn);
                m_listOrder.Add(info);
            }
            m_strName = DataIn.GetUTF8String();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return	new GameMsg_S2C_BroadcastHelpOrder();
        }
    }

    // 小家园请求订单信息
    public class GameMsg_C2S_HelpOneOrder : GameMsgBase
    {
        /// <summary>
        /// Order ID, written first as an Int64.
        /// </summary>
        public long m_nID;
        public uint m_nOrderRoleID;
        /// <summary>
        /// A List despite its set-like name, so duplicates are encoded as given. Its length is
        /// written as a ushort, so it must hold at most 65535 IDs for the prefix to match the IDs
        /// that follow.
        /// </summary>
        public List<uint> m_setRoleID = new List<uint>();
        public GameMsg_C2S_HelpOneOrder() : base(GameMsgType.MSG_C2S_HelpOneOrder)
        {
        }
        /// <summary>
        /// Writes the ID (Int64), the order role ID (uint), the role count and each role ID in list
        /// order. For example, ID 5, role 3 and roles [7, 9] produce 5, 3, 2, 7, 9 in those widths.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt64(m_nID);
            DataOut.PutUInt(m_nOrderRoleID);
            DataOut.PutUShort((ushort)m_setRoleID.Count);
            for (int i = 0; i < m_setRoleID.Count; ++i)
            {
                DataOut.PutUInt(m_setRoleID[i]);
            }
            return true;
        }
    }

    /// <summary>
    /// Response to the single-order help request: code, order ID and a uint time, read in that
    /// order with no variable-length part.
    /// </summary>
    public class GameMsg_S2C_HelpOneOrderRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public long m_nID;
        public uint m_nTime;
        public GameMsg_S2C_HelpOneOrderRes() : base(GameMsgType.MSG_S2C_HelpOneOrderRes)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nID = DataIn.GetInt64();
            m_nTime = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_HelpOneOrderRes();
        }
    }

    // 小家园订单推送
    public class GameMsg_S2C_BroadcastHelpOneOrder : GameMsgBase
    {
        public uint m_nOrderRoleID;
        /// <summary>
        /// Allocated with the message so that doDecode decodes straight into it; the same instance
        /// is reused rather than replaced.
        /// </summary>
        public DBHomeOrder m_rOrder = new DBHomeOrder();
        public string m_strName;
        public GameMsg_S2C_BroadcastHelpOneOrder() : base(GameMsgType.MSG_S2C_BroadcastHelpOneOrderRes)
        {
        }
        /// <summary>
        /// Role ID, one embedded DBHomeOrder, then the UTF-8 name; the order must be consumed in
        /// full before the name can be read.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nOrderRoleID = DataIn.GetUInt();
            m_rOrder.doDecode(DataIn);
            m_strName = DataIn.GetUTF8String();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return	new GameMsg_S2C_BroadcastHelpOneOrder();
        }
    }

    // 小家园订单交付
    public class GameMsg_C2S_HelpSubmitOrder : GameMsgBase
    {
        public long m_nID;
        /// <summary>
        /// A single byte on the wire, so only values 0 to 255 can be sent.
        /// </summary>
        public byte m_nOrderID;
        public uint m_nOrderRoleID;
        public List<RewardItemElem> m_listItem = new List<RewardItemElem>();
        public GameMsg_C2S_HelpSubmitOrder() : base(GameMsgType.MSG_C2S_HelpSubmitOrder)
        {
        }
        /// <summary>
        /// Writes the ID, the order byte and the role ID, then a ushort item count, and hands each
        /// item to RewardItemElem.doEncode. The list must hold at most 65535 items for the count to
        /// match the items written.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt64(m_nID);
            DataOut.PutByte(m_nOrderID);
            DataOut.PutUInt(m_nOrderRoleID);
            DataOut.PutUShort((ushort)m_listItem.Count);
            for (int index = 0; index < m_listItem.Count; ++index)
            {
                m_listItem[index].doEncode(DataOut);
            }
            return true;
        }
    }

    /// <summary>
    /// Response to a help submission: it carries one reward rather than a list, plus the current
    /// help count.
    /// </summary>
    public class GameMsg_S2C_HelpSubmitOrderRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public long m_nID;
        public byte m_nOrderState;
        public uint m_nCurHelpTimes;
        /// <summary>
        /// Allocated up front and decoded in place by doDecode.
        /// </summary>
        public RewardItemElem m_rReward = new RewardItemElem();

        public GameMsg_S2C_HelpSubmitOrderRes() : base(GameMsgType.MSG_S2C_HelpSubmitOrderRes)
        {

        }
        /// <summary>
        /// The reward is decoded before m_nCurHelpTimes, even though the fields are declared the
        /// other way round. The wire order is code, ID, state, reward, help times.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nID = DataIn.GetInt64();
            m_nOrderState = DataIn.GetByte();
            m_rReward.doDecode(DataIn);
            m_nCurHelpTimes = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_HelpSubmitOrderRes();
        }
    }
    
    // 小屋家园请求协助玩家列表
    public class GameMsg_C2S_GetHelpPlayerList : GameMsgBase
    {
        public GameMsg_C2S_GetHelpPlayerList() : base(GameMsgType.MSG_C2S_GetHelpPlayerList)
        {
        }
        /// <summary>
        /// Writes nothing and returns true, so this request has an empty body and is distinguished
        /// only by its message type.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    // 小家园请求协助玩家列表
    public class GameMsg_S2C_GetHelpPlayerListRes :GameMsgBase
    {
        public uint m_nMsgCode;
        public List<HomeFriendsInfo> HomeFriendsList = new List<HomeFriendsInfo>();

        public GameMsg_S2C_GetHelpPlayerListRes():base(GameMsgType.MSG_S2C_GetHelpPlayerListRes)
        {
            
        }

        /// <summary>
        /// Code, a ushort count, then that many HomeFriendsInfo entries, each decoding itself and
        /// appended in stream order.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            ushort size = DataIn.GetUShort();
            for (ushort i = 0; i < size; i++)
            {
                HomeFriendsInfo info = new HomeFriendsInfo();
                info.doDecode(DataIn);
                HomeFriendsList.Add(info);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetHelpPlayerListRes();
        }
    }

    // 删除订单
    public class GameMsg_C2S_DeleteOrder : GameMsgBase
    {
        /// <summary>
        /// Unsigned 64-bit here and written with PutUInt64; the matching response reads the ID back
        /// as unsigned as well.
        /// </summary>
        public ulong m_nID;
        public GameMsg_C2S_DeleteOrder() : base(GameMsgType.MSG_C2S_DeleteOrder) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt64(m_nID);
            return true;
        }
    }

    /// <summary>
    /// Response to a deletion: result code, the ID as an unsigned 64-bit value, and the order state
    /// byte.
    /// </summary>
    public class GameMsg_S2C_DeleteOrderRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public ulong m_nID;
        public byte m_nOrderState;

        public GameMsg_S2C_DeleteOrderRes() : base(GameMsgType.MSG_S2C_DeleteOrderRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nID = DataIn.GetUInt64();
            m_nOrderState = DataIn.GetByte();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DeleteOrderRes();
        }
    }

    /// <summary>
    /// Requests a number of orders; m_nNumber is the entire body.
    /// </summary>
    public class GameMsg_C2S_BuyOrderNumber : GameMsgBase
    {
        public uint m_nNumber;

        public GameMsg_C2S_BuyOrderNumber() : base(GameMsgType.MSG_C2S_BuyOrderNumber)
        {

        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nNumber);
            return true;
        }
    }
	/// <summary>
	/// Response with a result code and a number, read in that order.
	/// </summary>
	public class GameMsg_S2C_BuyOrderNumberRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nNumber;
        public GameMsg_S2C_BuyOrderNumberRes() : base(GameMsgType.MSG_S2C_BuyOrderNumberRes)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nNumber = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BuyOrderNumberRes();
        }
    }
    /// <summary>
    /// 请求小屋订单信息（协助时）
    /// </summary>
    public class GameMsg_C2S_GetOtherOrderInfo : GameMsgBase
    {
        public uint m_nHomeRoleID;

        public GameMsg_C2S_GetOtherOrderInfo() : base(GameMsgType.MSG_C2S_GetOtherOrderInfo)
        {
            
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nHomeRoleID);
            return true;
        }
    }
    /// <summary>
    /// 返回小屋订单信息（协助时）
    /// </summary>
    public class GameMsg_S2C_GetOtherOrderInfoRes : GameMsgBase
    {
        /// <summary>
        /// Keyed by the Int64 read before each order; a key repeated within one message makes Add
        /// throw.
        /// </summary>
        public Dictionary<long, DBHomeOrder> m_mapOrder = new Dictionary<long, DBHomeOrder>();

        public GameMsg_S2C_GetOtherOrderInfoRes() : base(GameMsgType.MSG_S2C_GetOtherOrderInfoRes)
        {

        }

        /// <summary>
        /// Unlike most responses here, this one has no result code. It starts with the ushort entry
        /// count, followed by key and order pairs.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort size = DataIn.GetUShort();
            for (ushort i = 0; i < size; i++)
            {
                long key = DataIn.GetInt64();
                DBHomeOrder value = new DBHomeOrder();
                value.doDecode(DataIn);
                // Each order is fully decoded before it is added, so a throwing Add leaves that
                // order out.
                m_mapOrder.Add(key, value);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetOtherOrderInfoRes();
        }
    }
	
	// 请求合成
    public class GameMsg_C2S_HomeSynthesize : GameMsgBase
    {
        /// <summary>
        /// Private and set only by the constructor, so a synthesis request cannot change after it
        /// is created.
        /// </summary>
        private uint m_nFormulaID;
        private ushort m_nCount;

        public GameMsg_C2S_HomeSynthesize(uint formulaID, ushort count) : base(GameMsgType.MSG_C2S_HomeSynthesize)
        {
            m_nFormulaID = formulaID;
            m_nCount = count;
        }

        /// <summary>
        /// Writes the formula ID as a uint, then the count as a ushort. The count is already a
        /// ushort, so no narrowing happens here.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nFormulaID);
            DataOut.PutUShort(m_nCount);
            return true;
        }
    }

    // 请求合成返回
    public class GameMsg_S2C_HomeSynthesizeRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_HomeSynthesizeRes() : base(GameMsgType.MSG_S2C_HomeSynthesizeRes)
        {

        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_HomeSynthesizeRes();
        }
    }
    /// <summary>
    /// Announcement push: code, a chat channel byte, then UTF-8 content.
    /// </summary>
    public class GameMsg_S2C_HomeAnnounce : GameMsgBase
    {
       public uint m_nMsgCode;
       public string m_strContent;
       public byte chatChannel;
        public GameMsg_S2C_HomeAnnounce():base(GameMsgType.MSG_S2C_HomeAnnounce)
        {
        }
    
        /// <summary>
        /// The channel is read before the content even though it is declared after it; swapping the
        /// reads would take the string's first byte as the channel.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            chatChannel = DataIn.GetByte();
            m_strContent = DataIn.GetUTF8String();
            return true;
        }
    
        public static GameMsgBase CreateMsg()
        {
            return	new GameMsg_S2C_HomeAnnounce();
        }
    }
    public class GameMsg_S2C_UpdateHelpPoint:GameMsgBase
    {
        /// <summary>
        /// The only field of this push, read as a single uint.
        /// </summary>
        public uint m_nHelpPoit;
        
        public GameMsg_S2C_UpdateHelpPoint():base(GameMsgType.MSG_S2C_UpdateHelpPoint)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nHelpPoit = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateHelpPoint();
        }
    }
    public class GameMsg_C2S_GetHelpPointRewardInfo : GameMsgBase
    {
        public GameMsg_C2S_GetHelpPointRewardInfo() : base(GameMsgType.MSG_C2S_GetHelpPointRewardInfo)
        {
        }

        /// <summary>
        /// Writes nothing and returns true: the request body is empty.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetHelpPointRewardInfoRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nHelpPoint;
        /// <summary>
        /// One bool flag per uint key; a key repeated in the stream makes Add throw.
        /// </summary>
        public Dictionary<uint, bool> m_Reward = new Dictionary<uint, bool>();

        public GameMsg_S2C_GetHelpPointRewardInfoRes() : base(GameMsgType.MSG_S2C_GetHelpPointRewardInfoRes)
        {
        }

        /// <summary>
        /// Code, the help point value, a ushort count, then for each entry a uint key and a bool.
        /// The int loop index compared with the ushort count covers every count up to 65535.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nHelpPoint = DataIn.GetUInt();
            ushort size = DataIn.GetUShort();
            for (int i = 0; i < size; ++i)
            {
                uint key = DataIn.GetUInt();
                bool value = DataIn.GetBool();
                m_Reward.Add(key, value);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetHelpPointRewardInfoRes();
        }
    }
    /// <summary>
    /// Requests one help point reward, chosen by the ID given to the constructor.
    /// </summary>
    public class GameMsg_C2S_GetHelpPointReward : GameMsgBase
    {
        /// <summary>
        /// Holds the constructor's rewardId; it is private with no setter, so it is fixed for the
        /// instance.
        /// </summary>
        private uint m_RechargeId;

        public GameMsg_C2S_GetHelpPointReward(uint rewardId) : base(GameMsgType.MSG_C2S_GetHelpPointReward)
        {
            m_RechargeId = rewardId;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RechargeId);
            return true;
        }
    }
    /// <summary>
    /// Response to a reward claim: code, the reward ID and the list of items received.
    /// </summary>
    public class GameMsg_S2C_GetHelpPointRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_RechargeId;
        public List<RewardItemElem> m_Rewards = new List<RewardItemElem>();

        public GameMsg_S2C_GetHelpPointRewardRes() : base(GameMsgType.MSG_S2C_GetHelpPointRewardRes)
        {
        }

        /// <summary>
        /// Code, the reward ID, then a ushort count of RewardItemElem entries appended in order.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_RechargeId = DataIn.GetUInt();
            ushort size = DataIn.GetUShort();
            for (int i = 0; i < size; ++i)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.doDecode(DataIn);
                m_Rewards.Add(elem);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetHelpPointRewardRes();
        }
    }
    /// <summary>
    /// Reports that loading has finished; both IDs come from the constructor.
    /// </summary>
    public class GameMsg_C2S_LoadFinish : GameMsgBase
    {
        public uint m_nRoleID;
        public uint m_nHomeRoleID;
        public GameMsg_C2S_LoadFinish(uint RoleID,uint HomeRoleID) : base(GameMsgType.MSG_C2S_LoadFinish)
        {
            m_nRoleID = RoleID;
            m_nHomeRoleID = HomeRoleID;
        }
        /// <summary>
        /// Writes the role ID first and the home role ID second; the two are the same type, so
        /// swapping them would not fail but would be misread.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutUInt(m_nHomeRoleID);
            return true;
        }
    }

    /// <summary>
    /// 通知本地其他玩家加载完毕
    /// </summary>
    public class GameMsg_S2C_BroadcastLoadFinish : GameMsgBase
    {
        /// <summary>
        /// The only role ID this broadcast carries.
        /// </summary>
        public uint m_nRoleID;
        public GameMsg_S2C_BroadcastLoadFinish() : base(GameMsgType.MSG_S2C_BroadcastLoadFinish)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BroadcastLoadFinish();
        }
    }

    /// <summary>
    /// 通知家园宠物信息更改
    /// </summary>
    public class GameMsg_S2C_UpdatePetInfo : GameMsgBase
    {
        /// <summary>
        /// Keyed by the position byte read before each pet entry; a position repeated in one
        /// message throws on Add.
        /// </summary>
        public Dictionary<byte, UpdateShowPetInfo> m_CurHomePetInfo = new Dictionary<byte, UpdateShowPetInfo>();
        public GameMsg_S2C_UpdatePetInfo() : base(GameMsgType.MSG_S2C_UpdatePetShow)
        {
        }
        /// <summary>
        /// Reads a ushort count, then for each entry a position byte followed by an
        /// UpdateShowPetInfo that decodes itself.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nSize = DataIn.GetUShort();
            for (int index = 0; index < nSize; ++index)
            {
                byte pos = DataIn.GetByte();
                UpdateShowPetInfo info = new UpdateShowPetInfo();
                info.doDecode(DataIn);
                m_CurHomePetInfo.Add(pos, info);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return	new GameMsg_S2C_UpdatePetInfo();
        }
    }

    //推送家园宠物神采
    public class GameMsg_S2C_UpdateHomeMagnificence : GameMsgBase
    {
        /// <summary>
        /// The only field of this push, read as one uint.
        /// </summary>
        public uint m_nMagnificence;
        public GameMsg_S2C_UpdateHomeMagnificence() : base(GameMsgType.MSG_S2C_UpdateHomeMagnificence)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMagnificence = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return	new GameMsg_S2C_UpdateHomeMagnificence();
        }
    }
    // 偶像
    public class GameMsg_S2C_Idol_UpdateBaseInfo : GameMsgBase
    {
        /// <summary>
        /// Null until doDecode runs; each decode replaces it with a new IdolBaseInfo instead of
        /// reusing the old one.
        /// </summary>
        public IdolBaseInfo baseInfo;
        public GameMsg_S2C_Idol_UpdateBaseInfo() : base(GameMsgType.MSG_S2C_Idol_UpdateBaseInfo)
        {
            
        }
        /// <summary>
        /// Unlike the order messages, the idol factories return their concrete type rather than
        /// GameMsgBase.
        /// </summary>
        public static GameMsg_S2C_Idol_UpdateBaseInfo CreateMsg()
        {
            return new GameMsg_S2C_Idol_UpdateBaseInfo();
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            baseInfo = new IdolBaseInfo();
            baseInfo.doDecode(DataIn);
            return true;
        }
    }
    
    public class GameMsg_S2C_Idol_SyncRoleInfo : GameMsgBase
    {
        /// <summary>
        /// Null until doDecode; replaced with a fresh IdolRoleInfo on every decode.
        /// </summary>
        public IdolRoleInfo roleInfo;
        public GameMsg_S2C_Idol_SyncRoleInfo() : base(GameMsgType.MSG_S2C_Idol_SyncRoleInfo)
        {
            
        }  
        public static GameMsg_S2C_Idol_SyncRoleInfo CreateMsg()
        {
            return new GameMsg_S2C_Idol_SyncRoleInfo();
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            roleInfo = new IdolRoleInfo();
            roleInfo.doDecode(DataIn);
            return true;
        }
    }
    
    public class GameMsg_S2C_Idol_SyncGroupInfo : GameMsgBase
    {
        /// <summary>
        /// Null until doDecode; replaced with a fresh IdolGroupInfo on every decode.
        /// </summary>
        public IdolGroupInfo groupInfo;
        public GameMsg_S2C_Idol_SyncGroupInfo() : base(GameMsgType.MSG_S2C_Idol_SyncGroupInfo)
        {
            
        }
        public static GameMsg_S2C_Idol_SyncGroupInfo CreateMsg()
        {
            return new GameMsg_S2C_Idol_SyncGroupInfo();
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            groupInfo = new IdolGroupInfo();
            groupInfo.doDecode(DataIn);
            return true;
        }
    }
    
    public class GameMsg_C2S_Idol_GetList : GameMsgBase
    {
        /// <summary>
        /// Page number, sent as a ushort.
        /// </summary>
        public ushort pageNum;
        public EIdolGroupSearchType type;
        public bool isIncludeMine;
        public GameMsg_C2S_Idol_GetList() : base(GameMsgType.MSG_C2S_Idol_GetList)
        {
        }
        /// <summary>
        /// Writes the page, the search type and the include flag, in that order.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(pageNum);
            // The enum is narrowed to a byte, so only values 0 to 255 survive encoding; the
            // response casts the byte back.
            DataOut.PutByte((byte)type);
            DataOut.PutBool(isIncludeMine);
            return true;
        }
    }
    
    /// <summary>
    /// A page of idol groups: the echoed page and search type, a separate total, and the entries
    /// present in this message.
    /// </summary>
    public class GameMsg_S2C_Idol_GetListRes : GameMsgBase
    {
        public ushort pageNum;
        public EIdolGroupSearchType type;
        /// <summary>
        /// Read separately from the entry count, so it need not equal groupList.Count.
        /// </summary>
        public uint allCount;
        public List<IdolGroupListInfo> groupList = new List<IdolGroupListInfo>();

        public GameMsg_S2C_Idol_GetListRes() : base(GameMsgType.MSG_S2C_Idol_GetListRes)
        {
            
        }
        public static GameMsg_S2C_Idol_GetListRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_GetListRes();
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            pageNum = DataIn.GetUShort();
            // The byte is cast to the enum without a range check, so a value with no named member
            // is kept as an unnamed enum value.
            type = (EIdolGroupSearchType)DataIn.GetByte();
            allCount = DataIn.GetUInt();
            // Number of entries actually present in this message; it drives the loop below.
            ushort dataCount = DataIn.GetUShort();
            
            for (ushort i = 0; i < dataCount; i++)
            {
                IdolGroupListInfo groupListInfo = new IdolGroupListInfo();
                groupListInfo.doDecode(DataIn);
                groupList.Add(groupListInfo);
            }
            return true;
        }
    }
    
    public class GameMsg_C2S_Idol_SearchGroup : GameMsgBase
    {
        public uint groupId;

        public GameMsg_C2S_Idol_SearchGroup() : base(GameMsgType.MSG_C2S_Idol_SearchGroup)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(groupId);
            return true;
        }
    }
    
    public class GameMsg_S2C_Idol_SearchGroupRes : GameMsgBase
    {
        /// <summary>
        /// When false, no group body follows in the stream.
        /// </summary>
        public bool isFind;
        public IdolGroupListInfo groupListInfo;
        public GameMsg_S2C_Idol_SearchGroupRes() : base(GameMsgType.MSG_S2C_Idol_SearchGroupRes)
        {
            
        }
        
        public static GameMsg_S2C_Idol_SearchGroupRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_SearchGroupRes();
        }
        /// <summary>
        /// Reads the found flag and decodes a group only when it is true. Otherwise groupListInfo
        /// stays null and nothing more is read.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            isFind = DataIn.GetBool();
            if (isFind)
            {
                groupListInfo = new IdolGroupListInfo();
                groupListInfo.doDecode(DataIn);
            }
            return true;
        }
    }
    
    
    /// <summary>
    /// Asks to join the group identified by groupId, the entire body.
    /// </summary>
    public class GameMsg_C2S_Idol_Apply : GameMsgBase
    {
        public uint groupId;
        public GameMsg_C2S_Idol_Apply() : base(GameMsgType.MSG_C2S_Idol_Apply)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(groupId);
            
            return true;
        }
    }
    /// <summary>
    /// Response to a join request: result code, then the group ID.
    /// </summary>
    public class GameMsg_S2C_Idol_ApplyRes : GameMsgBase
    {
        public uint code;
        public uint groupId;
        public GameMsg_S2C_Idol_ApplyRes() : base(GameMsgType.MSG_S2C_Idol_ApplyRes)
        {
        }

        public static GameMsg_S2C_Idol_ApplyRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_ApplyRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            groupId = DataIn.GetUInt();
            return true;
        }

   
    }


    /// <summary>
    /// Declares only its message type and does not override doEncode, so encoding falls to whatever
    /// GameMsgBase provides.
    /// </summary>
    public class GameMsg_C2S_Idol_AutoApply : GameMsgBase
    {
        public GameMsg_C2S_Idol_AutoApply() : base(GameMsgType.MSG_C2S_Idol_AutoApply)
        {
        }
    }
    /// <summary>
    /// Response to the automatic join: result code and the group IDs involved.
    /// </summary>
    public class GameMsg_S2C_Idol_AutoApplyRes : GameMsgBase
    {
        public uint code;
        public List<uint> groupIdList = new List<uint>();
        public GameMsg_S2C_Idol_AutoApplyRes() : base(GameMsgType.MSG_S2C_Idol_AutoApplyRes)
        {
        }
    
        public static GameMsg_S2C_Idol_AutoApplyRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_AutoApplyRes();
        }

        /// <summary>
        /// Code, a ushort count, then that many uint group IDs appended in stream order.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            ushort size = DataIn.GetUShort();
            for (ushort i = 0; i < size; i++)
            {
                groupIdList.Add(DataIn.GetUInt());
            }
            return true;
        }
    }
 
    
    /// <summary>
    /// Withdraws a join request for groupId, the entire body.
    /// </summary>
    public class GameMsg_C2S_Idol_CancelApply : GameMsgBase
    {
        public uint groupId;
        public GameMsg_C2S_Idol_CancelApply() : base(GameMsgType.MSG_C2S_Idol_CancelApply)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(groupId);
            return true;
        }
    }
    
    /// <summary>
    /// Response to a withdrawal: result code, then the group ID.
    /// </summary>
    public class GameMsg_S2C_Idol_CancelApplyRes : GameMsgBase
    {
        public uint code;
        public uint groupId;
        
        public GameMsg_S2C_Idol_CancelApplyRes() : base(GameMsgType.MSG_S2C_Idol_CancelApplyRes)
        {
        }
        public static GameMsg_S2C_Idol_CancelApplyRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_CancelApplyRes();
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            groupId = DataIn.GetUInt();
            return true;
        }
    }
    
    
    /// <summary>
    /// Creates a group; the name is the entire body.
    /// </summary>
    public class GameMsg_C2S_Idol_Create : GameMsgBase
    {
        public string groupName;
        public GameMsg_C2S_Idol_Create() : base(GameMsgType.MSG_C2S_Idol_Create)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Written with PutString, whereas the strings received in these messages are read with
            // GetUTF8String.
            DataOut.PutString(groupName);
            return true;
        }
    }
    
    /// <summary>
    /// Response to group creation, carrying only a result code.
    /// </summary>
    public class GameMsg_S2C_Idol_CreateRes : GameMsgBase
    {
        public uint code;
        public static GameMsg_S2C_Idol_CreateRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_CreateRes();
        }
        public GameMsg_S2C_Idol_CreateRes() : base(GameMsgType.MSG_S2C_Idol_CreateRes)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            return true;
        }
    }
    
    
    /// <summary>
    /// Changes the group logo; the single bool is the whole body.
    /// </summary>
    public class GameMsg_C2S_Idol_ChangedLogo : GameMsgBase
    {
        public bool isCustom;
        public GameMsg_C2S_Idol_ChangedLogo() : base(GameMsgType.MSG_C2S_Idol_ChangedLogo)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(isCustom);
            return true;
        }
    }
}
