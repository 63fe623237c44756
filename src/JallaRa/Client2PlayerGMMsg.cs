/*
 * Decodes server replies and notices for the Master feature, encodes its small client requests,
 * and provides the nested records those replies carry. Decoding is nested: MasterInfo reads its
 * scalar fields and then count-prefixed maps whose values are MasterPlayer, MasterApply and
 * MasterInvite, and each of those first decodes a full MasterBase, which itself starts with a
 * BasePlayerInfo. Every nested read consumes the buffer strictly in sequence, so a field added or
 * moved in one record shifts everything after it in its parent. The record classes that hold
 * collections create them fresh on each doDecode, replacing earlier contents instead of merging
 * them.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    //获取当天累计获得活跃度的缓存信息
    public class GameMsg_S2C_Master_GetAccumuActiveRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public ushort m_nActive;
        public GameMsg_S2C_Master_GetAccumuActiveRewardRes() : base(GameMsgType.MSG_S2C_Master_GetAccumuActiveRewardRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // The reply is only a uint result code followed by a two-byte active value; there
                // is no list to read.
                m_nMsgCode = DataIn.GetUInt();
                m_nActive = DataIn.GetUShort();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_GetAccumuActiveRewardRes();
        }
    }
    //领取声望奖励
    public class GameMsg_C2S_Master_GetReputationReward : GameMsgBase
    {
        public byte m_nReputationID;
        public GameMsg_C2S_Master_GetReputationReward() : base(GameMsgType.MSG_C2S_Master_GetReputationReward) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The request body is just the one-byte reputation ID. DataOut must be non-null
            // because it is used directly.
            DataOut.PutByte(m_nReputationID);
            return true;
        }
    }
    //领取声望奖励的返回
    public class GameMsg_S2C_Master_GetReputationRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nReputationID;
        public GameMsg_S2C_Master_GetReputationRewardRes() : base(GameMsgType.MSG_S2C_Master_GetReputationRewardRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // The reputation ID is a single byte read after the result code, the same width
                // the request uses.
                m_nMsgCode = DataIn.GetUInt();
                m_nReputationID = DataIn.GetByte();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_GetReputationRewardRes();
        }
    }
    //领取羁绊奖励
    public class GameMsg_C2S_Master_GetBondReward : GameMsgBase
    {
        public byte m_nBondID;
        public GameMsg_C2S_Master_GetBondReward() : base(GameMsgType.MSG_C2S_Master_GetBondReward) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Same one-byte layout as the reputation request, carrying the bond ID instead.
            // DataOut must be non-null because it is used directly.
            DataOut.PutByte(m_nBondID);
            return true;
        }
    }
    //领取羁绊奖励的返回
    public class GameMsg_S2C_Master_GetBondRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nBondID;
        public GameMsg_S2C_Master_GetBondRewardRes() : base(GameMsgType.MSG_S2C_Master_GetBondRewardRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nMsgCode = DataIn.GetUInt();
                // The bond ID is read as one byte after the uint result code, the same width the
                // request writes.
                m_nBondID = DataIn.GetByte();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_GetBondRewardRes();
        }
    }
    //道馆消耗改变通知
    public class GameMsg_S2C_Master_NotifyMasterConsume : GameMsgBase
    {
        public uint m_nConsumeType;
        public uint m_nRoleID;
        public uint m_nPara1;
        public uint m_nPara2;
        public uint m_nPara3;
        public GameMsg_S2C_Master_NotifyMasterConsume() : base(GameMsgType.MSG_S2C_Master_NotifyMasterConsume) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // Five uints are read in fixed order: consume type, role ID, then three
                // parameters. Decoding does not interpret the parameters.
                m_nConsumeType = DataIn.GetUInt();
                m_nRoleID = DataIn.GetUInt();
                m_nPara1 = DataIn.GetUInt();
                m_nPara2 = DataIn.GetUInt();
                m_nPara3 = DataIn.GetUInt();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_NotifyMasterConsume();
        }
    }
    //道馆消耗改变通知
    public class GameMsg_S2C_Master_UpdateMasterConsume : GameMsgBase
    {
        public uint m_nConsumeType;
        public uint m_nChangeValue;
        public GameMsg_S2C_Master_UpdateMasterConsume() : base(GameMsgType.MSG_S2G_Master_UpdateMasterConsume) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // Only two uints are read, the consume type and then the change value.
                m_nConsumeType = DataIn.GetUInt();
                m_nChangeValue = DataIn.GetUInt();

                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_UpdateMasterConsume();
        }
    }

    //增加道馆人数限制请求
    public class GameMsg_C2S_Master_AddMemeberLimit : GameMsgBase
    {
        public GameMsg_C2S_Master_AddMemeberLimit() : base(GameMsgType.MSG_C2S_Master_AddMemeberLimit) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Nothing is written and success is reported, so the request body is empty.
            return true;
        }
    }
    //增加道馆人数限制返回
    public class GameMsg_S2C_Master_AddMemeberLimitRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nCount;
        public GameMsg_S2C_Master_AddMemeberLimitRes() : base(GameMsgType.MSG_S2C_Master_AddMemeberLimitRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // The result code is followed by the count as a single byte, which limits it to 0
                // through 255.
                m_nMsgCode = DataIn.GetUInt();
                m_nCount = DataIn.GetByte();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_AddMemeberLimitRes();
        }
    }
    //玩家晋升返回
    public class GameMsg_S2C_Master_NotifyMemberPromote : GameMsgBase
    {
        public uint m_nRoleID;
        public GameMsg_S2C_Master_NotifyMemberPromote() : base(GameMsgType.MSG_S2C_Master_NotifyMemberPromote) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // The body is only the uint ID of the role that was promoted.
                m_nRoleID = DataIn.GetUInt();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_NotifyMemberPromote();
        }
    }
    //玩家离开或者被踢
    public class GameMsg_S2C_Master_NotifyMemberOut : GameMsgBase
    {
        public uint m_nRoleID;
        public GameMsg_S2C_Master_NotifyMemberOut() : base(GameMsgType.MSG_S2C_Master_NotifyMemberOut) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // The body is only the uint ID of the role that left or was removed.
                m_nRoleID = DataIn.GetUInt();
                return true;
            }
            return false;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_NotifyMemberOut();
        }
    }
    //收到礼物返回
    public class GameMsg_S2C_Master_NotifyReceiveGift : GameMsgBase
    {
        public byte m_nType;
        public GameMsg_S2C_Master_NotifyReceiveGift() : base(GameMsgType.MSG_S2C_Master_NotifyReceiveGift) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // The body is one type byte; no gift contents are carried.
                m_nType = DataIn.GetByte();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_NotifyReceiveGift();
        }
    }
    //对方取消了申请
    public class GameMsg_S2C_Master_NotifyCancelApply : GameMsgBase
    {
        public uint m_nRoleID;
        public GameMsg_S2C_Master_NotifyCancelApply() : base(GameMsgType.MSG_S2C_Master_NotifyCancelApply) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // The body is only the uint ID of the role whose application was withdrawn.
                m_nRoleID = DataIn.GetUInt();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_NotifyCancelApply();
        }
    }

    /// <summary>
    /// Per-role record nested inside MasterPlayer, MasterApply, MasterInvite, MasterInviteInfo and
    /// MasterPromote. Its doDecode reads a BasePlayerInfo, six scalars, and then six count-prefixed
    /// collections.
    /// </summary>
    public class MasterBase
    {
        public BasePlayerInfo basePlayer;
        public uint m_nBeLike;
        public bool m_bOnline;
        //是否显示地区
        public bool ShowCity { get { return m_nCity != 0; } }
        public uint m_nOfflineTime;//离线时间
        public uint m_nCity;
        public byte m_nTimeTag;
        public uint m_nPromoteMaster;
        //拥有的礼物
        public List<uint> m_setMailGift;
        //收到的点过赞
        public Dictionary<uint, uint> m_mapLike;
        //事件
        public List<uint> m_setTag;
        //晋升信息
        public List<byte> m_setPromote;
        //声望领取信息
        public List<byte> m_setReputation;
        //羁绊领取信息
        public List<byte> m_setBond;

        public void doDecode(NetReadBuffer DataIn)
        {
            // A new BasePlayerInfo is created on every decode, so a reused MasterBase does not
            // keep the previous role's data.
            basePlayer = new BasePlayerInfo();
            basePlayer.doDecode(DataIn);
            m_nBeLike = DataIn.GetUInt();
            m_bOnline = DataIn.GetBool();
            m_nOfflineTime = DataIn.GetUInt();
            m_nCity = DataIn.GetUInt();
            m_nTimeTag = DataIn.GetByte();
            m_nPromoteMaster = DataIn.GetUInt();
            // Each collection below is a ushort count followed by that many entries. They must be
            // read in this order: gifts, likes, tags, promote, reputation, bond.
            ushort nCount = DataIn.GetUShort();
            m_setMailGift = new List<uint>();
            for (int i = 0; i < nCount; i++)
            {
                uint giftID = DataIn.GetUInt();
                m_setMailGift.Add(giftID);
            }
            nCount = DataIn.GetUShort();
            m_mapLike = new Dictionary<uint, uint>();
            for (int i = 0; i < nCount; i++)
            {
                // Each like entry is two uints; the first becomes the key and the second the
                // value. Two entries with the same first value make Add throw.
                uint giftID = DataIn.GetUInt();
                uint roleID = DataIn.GetUInt();
                m_mapLike.Add(giftID, roleID);
            }
            m_setTag = new List<uint>();
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                uint tagID = DataIn.GetUInt();
                m_setTag.Add(tagID);
            }
            // Promote, reputation and bond entries are one byte each, unlike the four-byte gift
            // and tag IDs above. With a count of 0, the list is left empty but not null.
            m_setPromote = new List<byte>();
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                byte nPromote = DataIn.GetByte();
                m_setPromote.Add(nPromote);
            }
            m_setReputation = new List<byte>();
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                byte nReputation = DataIn.GetByte();
                m_setReputation.Add(nReputation);
            }
            m_setBond = new List<byte>();
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                byte nBond = DataIn.GetByte();
                m_setBond.Add(nBond);
            }
        }
    }
    public class MasterApply
    {
        public MasterBase m_base;
        public List<uint> m_setTag;
        public RewardItemElem m_info;
        public byte m_nTimeTag;
        public string m_strContent;

        /// <summary>
        /// Reads the applicant's full MasterBase, then a tag list that is separate from
        /// m_base.m_setTag, then one RewardItemElem, a time tag byte and a prefixed string, in that
        /// order.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_base = new MasterBase();
            m_base.doDecode(DataIn);
            m_setTag = new List<uint>();

            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                uint tagID = DataIn.GetUInt();
                m_setTag.Add(tagID);
            }
            m_info = new RewardItemElem();
            m_info.doDecode(DataIn);
            m_nTimeTag = DataIn.GetByte();
            m_strContent = DataIn.GetPerfixString();
        }
    }
    public class MasterInvite
    {
        public MasterBase m_base;
        public uint m_nInviteTime;
        /// <summary>
        /// Reads the inviter's full MasterBase, then the invite time as a uint. No collection of
        /// its own follows.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_base = new MasterBase();
            m_base.doDecode(DataIn);
            m_nInviteTime = DataIn.GetUInt();
        }
    }
    public class MasterPlayer
    {
        public MasterBase m_nBase;
        public uint m_nMasterID;
        public byte m_nDuty;
        public uint m_nJoinTime;
        public uint m_nCheckInTime;
        public uint m_nBuild;
        public uint m_nReputation;
        public ushort m_nActivity;
        public uint m_nBond;
        public uint m_nGiftBond;
        public byte m_nState;
        public uint m_nCheckInCount;
        public List<ushort> m_setActive;

        /// <summary>
        /// Starts with the member's MasterBase and then the membership fields in fixed order.
        /// m_nActivity is two bytes while the counters around it are four, and the closing list is
        /// a ushort count of ushort IDs.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nBase = new MasterBase();
            m_nBase.doDecode(DataIn);
            m_nMasterID = DataIn.GetUInt();
            m_nDuty = DataIn.GetByte();
            m_nJoinTime = DataIn.GetUInt();
            m_nCheckInTime = DataIn.GetUInt();
            m_nBuild = DataIn.GetUInt();
            m_nReputation = DataIn.GetUInt();
            m_nActivity = DataIn.GetUShort();
            m_nBond = DataIn.GetUInt();
            m_nGiftBond = DataIn.GetUInt();
            m_nState = DataIn.GetByte();
            m_nCheckInCount = DataIn.GetUInt();
            m_setActive = new List<ushort>();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                ushort nID = DataIn.GetUShort();
                m_setActive.Add(nID);
            }
        }
    }
    public class MasterInfo
    {

        public uint m_nID;
        public string m_strName;
        public ushort m_nLevel;
        public uint m_nBuild;
        public uint m_nCreateTime;
        public byte m_nMemberCount;
        public string m_strContent;
        public Dictionary<uint, MasterPlayer> m_mapPlayer;
        public Dictionary<uint, MasterApply> m_mapApply;
        public Dictionary<uint, MasterInvite> m_mapInvite;
        public Dictionary<uint, List<uint>> m_mapSendExp;
        public List<uint> m_setPromote;
        public uint m_nMasterRoleID;
        /// <summary>
        /// Compares the leader role ID with the local player's RoleID from the ClientPlayer
        /// singleton. Because m_nMasterRoleID is the last field doDecode reads, it is 0 until
        /// decoding completes.
        /// </summary>
        public bool SelfIsLeader { get { return m_nMasterRoleID == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID; } }
        /// <summary>
        /// Looks up the local player's own MasterPlayer entry by RoleID. It returns null before any
        /// decode, while m_mapPlayer is still null, and when the local role is not a member.
        /// </summary>
        public MasterPlayer Player { get
            {
                uint nROleID = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID;
                if (null == m_mapPlayer || !m_mapPlayer.ContainsKey(nROleID))
                {
                    return null;
                }
                return m_mapPlayer[nROleID]; 
            }
        }   
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nID = DataIn.GetUInt();
            m_strName = DataIn.GetPerfixString();
            m_nLevel = DataIn.GetUShort();
            m_nBuild = DataIn.GetUInt();
            m_nCreateTime = DataIn.GetUInt();
            m_nMemberCount = DataIn.GetByte();
            m_strContent = DataIn.GetPerfixString();
            // The member, applicant and invite maps each start with a ushort count. Each entry is
            // a uint role ID key followed by its nested record, and a role ID that repeats within
            // one map makes Add throw.
            m_mapPlayer = new Dictionary<uint, MasterPlayer>();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                uint nRoleID = DataIn.GetUInt();
                MasterPlayer masterPlayer = new MasterPlayer();
                masterPlayer.doDecode(DataIn);
                m_mapPlayer.Add(nRoleID, masterPlayer);
            }
            m_mapApply = new Dictionary<uint, MasterApply>();
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                uint nRoleID = DataIn.GetUInt();
                MasterApply masterApply = new MasterApply();
                masterApply.doDecode(DataIn);
                m_mapApply.Add(nRoleID, masterApply);
            }
            m_mapInvite = new Dictionary<uint, MasterInvite>();
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                uint nRoleID = DataIn.GetUInt();
                MasterInvite masterInvite = new MasterInvite();
                masterInvite.doDecode(DataIn);
                m_mapInvite.Add(nRoleID, masterInvite);
            }
            // This map nests two counts: each outer entry is a role ID, then a ushort size, then
            // that many uint role IDs. For example, count 1, role 7, size 2 and IDs 3 and 4 give
            // {7: [3, 4]}.
            m_mapSendExp = new Dictionary<uint, List<uint>>();
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                uint nRoleID = DataIn.GetUInt();
                ushort nSize = DataIn.GetUShort();
                List<uint> roleSend = new List<uint>();
                for (int j = 0; j < nSize; j++)
                {
                    uint nSendRoleID = DataIn.GetUInt();
                    roleSend.Add(nSendRoleID);
                }
                m_mapSendExp.Add(nRoleID, roleSend);
            }
            // These promote IDs are four-byte uints, unlike the one-byte promote entries in
            // MasterBase.
            m_setPromote = new List<uint>();
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                uint nPromote = DataIn.GetUInt();
                m_setPromote.Add(nPromote);
            }
            // The leader role ID ends the record; SelfIsLeader depends on it.
            m_nMasterRoleID = DataIn.GetUInt();
        }
    }
    public class MasterInviteInfo
    {
        public uint m_nMasterID;
        public string m_strName;
        public string m_strContent;
        public MasterBase m_base;
        /// <summary>
        /// Unlike MasterInvite, the Master ID and two prefixed strings come before the nested
        /// MasterBase.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nMasterID = DataIn.GetUInt();
            m_strName = DataIn.GetPerfixString();
            m_strContent = DataIn.GetPerfixString();
            m_base = new MasterBase();
            m_base.doDecode(DataIn);
        }
    }
    public class MasterListInfo
    {
        public BasePlayerInfo m_LeadPlayerBaseInfo;
        public byte m_nModelID;
        public Dictionary<uint, ItemDiscolor> m_mapClothes;
        public uint m_nMasterID;
        public string m_strName;
        public string m_nContent;
        public ushort m_nLevel;
        public uint m_nBeLike;
        public uint m_nCity;
        public byte m_nTimeTag;
        public List<uint> m_setTag;
        /// <summary>
        /// Reads the lead player's BasePlayerInfo, a one-byte model ID, and a clothes map keyed by
        /// item ID with ItemDiscolor values, all before the Master's own fields. A repeated item ID
        /// makes Add throw.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_LeadPlayerBaseInfo = new BasePlayerInfo();
            m_LeadPlayerBaseInfo.doDecode(DataIn);

            m_nModelID = DataIn.GetByte();
            m_mapClothes = new Dictionary<uint, ItemDiscolor>();
            ushort nCount = DataIn.GetUShort();

            for (int i = 0; i < nCount; i++)
            {
                uint nitemID = DataIn.GetUInt();
                ItemDiscolor itemDiscolor = new ItemDiscolor();
                itemDiscolor.doDecode(DataIn);
                m_mapClothes.Add(nitemID, itemDiscolor);
            }
            m_nMasterID = DataIn.GetUInt();
            m_strName = DataIn.GetPerfixString();
            m_nContent = DataIn.GetPerfixString();
            m_nLevel = DataIn.GetUShort();
            m_nBeLike = DataIn.GetUInt();
            m_nCity = DataIn.GetUInt();
            m_nTimeTag = DataIn.GetByte();
            // The trailing tag list is a ushort count of uint tags; with a count of 0 it stays
            // empty.
            m_setTag = new List<uint>();
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                uint nTag = DataIn.GetUInt();
                m_setTag.Add(nTag);
            }
        }
    }
    public class MasterPromote
    {
        public uint m_nMasterID;

        public Dictionary<uint, MasterBase> m_mapPromote;
        public List<uint> m_setReward;

        /// <summary>
        /// Reads the Master ID, then a count-prefixed map of uint IDs to MasterBase records, then a
        /// count-prefixed uint reward list.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nMasterID = DataIn.GetUInt();
            m_mapPromote = new Dictionary<uint, MasterBase>();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                uint nID = DataIn.GetUInt();
                MasterBase masterBase = new MasterBase();
                masterBase.doDecode(DataIn);
                m_mapPromote.Add(nID, masterBase);
            }
            m_setReward = new List<uint>();
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                uint nReward = DataIn.GetUInt();
                m_setReward.Add(nReward);
            }
        }

    }
    public class MasterMailGift
    {
        public uint m_nID;
        public uint m_nSenderID;
        public uint m_nPresentID;
        public uint m_nCount;
        public string m_strSenderName;
        public string m_strContent;
        /// <summary>
        /// Not part of the wire data: doDecode never sets it, so a new instance reads false.
        /// </summary>
        public bool isOpen;
        /// <summary>
        /// Reads four uints, then the sender name and content as prefixed strings.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nID = DataIn.GetUInt();
            m_nSenderID = DataIn.GetUInt();
            m_nPresentID = DataIn.GetUInt();
            m_nCount = DataIn.GetUInt();
            m_strSenderName = DataIn.GetPerfixString();
            m_strContent = DataIn.GetPerfixString();
        }
    }
}
