/*
 * Defines the client's message classes for a tree-watering reward, the ring system, a couple-hall
 * hide toggle and the dance-group fight. Each class is bound to its Network.GameMsgType through
 * the base constructor. Client-to-server classes override doEncode to write their public fields
 * into a NetWriteBuffer. Server-to-client classes override doDecode to read fields in a fixed
 * order and offer a static CreateMsg that returns a fresh, undecoded instance. Payload classes
 * such as RingBaseInfo and DanceGroupFightInfo decode nested parts of the same stream, so every
 * nested read must match the sender's byte layout exactly. Lists arrive with a ushort count in
 * front, so at most 65535 entries come per list.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace JallaRa
{
	#region 回馈树
	public class GameMsg_C2S_WaterMarryTree : Network.GameMsgBase
    {
        /// <summary>
        /// Sent as a single byte, so only values 0 to 255 can be carried.
        /// </summary>
        public byte count;
        public GameMsg_C2S_WaterMarryTree() : base(Network.GameMsgType.MSG_C2S_WaterMarryTree) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // This byte is the whole payload; nothing else is written after it.
            DataOut.PutByte(count);
            return true;
        }
    }
    
    public class GameMsg_S2C_WaterMarryTreeRes : Network.GameMsgBase
    {
        /// <summary>
        /// Result code read first from the payload; its meaning is defined by the server.
        /// </summary>
        public uint code;
        /// <summary>
        /// Created with the message and only appended to by doDecode, so decoding the same instance
        /// twice would leave the earlier entries in place.
        /// </summary>
        public List<RewardItemElem> rewardList = new List<RewardItemElem>();
        public GameMsg_S2C_WaterMarryTreeRes() : base(Network.GameMsgType.MSG_S2C_WaterMarryTreeRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            // The reward count is a ushort read after the code; a count of 0 leaves rewardList
            // empty and ends the read.
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                RewardItemElem elem = new RewardItemElem();
                // Each element consumes its own bytes before the next one starts, so a mismatch in
                // RewardItemElem's layout shifts every later element.
                elem.doDecode(DataIn);
                rewardList.Add(elem);
            }

            return true;
        }

        /// <summary>
        /// Fields keep their defaults until doDecode runs on the returned instance.
        /// </summary>
        public static GameMsg_S2C_WaterMarryTreeRes CreateMsg()
        {
            return new GameMsg_S2C_WaterMarryTreeRes();
        }
    }
    #endregion

    #region 戒指系统发包
    public class RingBaseInfo
    {
        /// <summary>
        /// Wire order differs from declaration order: DoDecode reads the ring ID list last, after
        /// the couple name.
        /// </summary>
        public ushort m_nEquipRingID;
        public byte m_nEquipEffectID;
        public List<ushort> m_setRingID = new List<ushort>();
        public ushort m_nCoupleRingStar;
        public bool m_bRequestDivorce;
        public uint m_nDivorceTime;
        public string m_strCoupleName;
        /// <summary>
        /// Reads ushort equipped ring, byte effect, ushort couple-ring star, bool, uint divorce
        /// time and the couple name, then a ushort count followed by that many ushort ring IDs. For
        /// example, a count of 3 takes 2 + 3 × 2 = 8 bytes for the list.
        /// </summary>
        public void DoDecode(NetReadBuffer buffer)
        {
            m_nEquipRingID = buffer.GetUShort();
            m_nEquipEffectID = buffer.GetByte();
            m_nCoupleRingStar = buffer.GetUShort();
            m_bRequestDivorce = buffer.GetBool();
            m_nDivorceTime = buffer.GetUInt();
            // This field uses GetUTF8String rather than the GetPerfixString used elsewhere in this
            // document; each reader has to match how the sender wrote the string.
            m_strCoupleName = buffer.GetUTF8String();
            ushort sz = buffer.GetUShort();
            for (int i = 0; i < sz; i++)
            {
                // Adds to the list created with the object, so IDs from an earlier decode on the
                // same instance would still be present.
                m_setRingID.Add(buffer.GetUShort());
            }
        }
    }

    public class GameMsg_S2C_Ring_SyncInfo : Network.GameMsgBase
    {
        public RingBaseInfo m_ringInfo = new RingBaseInfo();
        public GameMsg_S2C_Ring_SyncInfo() : base(Network.GameMsgType.MSG_S2C_Ring_SyncInfo) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The whole payload is delegated to RingBaseInfo.DoDecode, which fills the instance
            // created with the message.
            m_ringInfo.DoDecode(DataIn);
            return true;
        }

        public static GameMsg_S2C_Ring_SyncInfo CreateMsg()
        {
            return new GameMsg_S2C_Ring_SyncInfo();
        }
    }
    /// <summary>
    /// Equip request whose payload is only the ring ID as a ushort.
    /// </summary>
    public class GameMsg_C2S_Ring_Equip : Network.GameMsgBase
    {
        public ushort m_nRingID;
        public GameMsg_C2S_Ring_Equip() : base(Network.GameMsgType.MSG_C2S_Ring_Equip) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(this.m_nRingID);
            return true;
        }
    }
    /// <summary>
    /// Reply to the equip request; the payload is a single uint result code.
    /// </summary>
    public class GameMsg_S2C_Ring_EquipRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_Ring_EquipRes() : base(Network.GameMsgType.MSG_S2C_Ring_EquipRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsg_S2C_Ring_EquipRes CreateMsg()
        {
            return new GameMsg_S2C_Ring_EquipRes();
        }
    }
    /// <summary>
    /// Level-up request; like the equip request, its payload is just a ushort ring ID.
    /// </summary>
    public class GameMsg_C2S_Ring_LevelUp : Network.GameMsgBase
    {
        public ushort m_nRingID;
        public GameMsg_C2S_Ring_LevelUp() : base(Network.GameMsgType.MSG_C2S_Ring_LevelUp) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(this.m_nRingID);
            return true;
        }
    }
    /// <summary>
    /// Reply to the level-up request, carrying only a uint result code.
    /// </summary>
    public class GameMsg_S2C_Ring_LevelUpRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_Ring_LevelUpRes() : base(Network.GameMsgType.MSG_S2C_Ring_LevelUpRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsg_S2C_Ring_LevelUpRes CreateMsg()
        {
            return new GameMsg_S2C_Ring_LevelUpRes();
        }
    }
    /// <summary>
    /// Server push of a new couple-ring star value, decoded as a single ushort.
    /// </summary>
    public class GameMsg_S2C_Ring_NotifyStarChange : Network.GameMsgBase
    {
        public ushort m_nCoupleRingStar;
        public GameMsg_S2C_Ring_NotifyStarChange() : base(Network.GameMsgType.MSG_S2C_Ring_NotifyStarChange) { }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nCoupleRingStar = DataIn.GetUShort();
            return true;
        }

        public static GameMsg_S2C_Ring_NotifyStarChange CreateMsg()
        {
            return new GameMsg_S2C_Ring_NotifyStarChange();
        }
    }
    /// <summary>
    /// Effect request whose payload is one byte, so effect IDs range from 0 to 255.
    /// </summary>
    public class GameMsg_C2S_Ring_EquipEffect : Network.GameMsgBase
    {
        public byte m_nEffectID;
        public GameMsg_C2S_Ring_EquipEffect() : base(Network.GameMsgType.MSG_C2S_Ring_EquipEffect) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(this.m_nEffectID);
            return true;
        }
    }
    public class GameMsg_S2C_Ring_EquipEffectRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public byte effectId;
        public GameMsg_S2C_Ring_EquipEffectRes() : base(Network.GameMsgType.MSG_S2C_Ring_EquipEffectRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The uint result code is read before the byte effect ID; swapping these reads would
            // misplace both values.
            m_nMsgCode = DataIn.GetUInt();
            effectId = DataIn.GetByte();
            return true;
        }
        public static GameMsg_S2C_Ring_EquipEffectRes CreateMsg()
        {
            return new GameMsg_S2C_Ring_EquipEffectRes();
        }
    }
    /// <summary>
    /// Server push of an effect ID decoded from one byte.
    /// </summary>
    public class GameMsg_S2C_Ring_NotifyEquipEffect : Network.GameMsgBase
    {
        public byte m_nEffectID;
        public GameMsg_S2C_Ring_NotifyEquipEffect() : base(Network.GameMsgType.MSG_S2C_Ring_NotifyEquipEffect) { }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nEffectID = DataIn.GetByte();
            return true;
        }

        public static GameMsg_S2C_Ring_NotifyEquipEffect CreateMsg()
        {
            return new GameMsg_S2C_Ring_NotifyEquipEffect();
        }
    }
    public class GameMsg_C2S_Ring_KeepLevel : Network.GameMsgBase
    {
        public bool m_bKeepLevel;
        public GameMsg_C2S_Ring_KeepLevel() : base(Network.GameMsgType.MSG_C2S_Ring_KeepLevel) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The payload is this single bool written with PutBool.
            DataOut.PutBool(this.m_bKeepLevel);
            return true;
        }
    }
    /// <summary>
    /// Reply to the keep-level request, carrying only a uint result code.
    /// </summary>
    public class GameMsg_S2C_Ring_KeepLevelRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_Ring_KeepLevelRes() : base(Network.GameMsgType.MSG_S2C_Ring_KeepLevelRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsg_S2C_Ring_KeepLevelRes CreateMsg()
        {
            return new GameMsg_S2C_Ring_KeepLevelRes();
        }
    }
    public class GameMsg_S2C_UpdateEquipedRing : Network.GameMsgBase
    {
        public uint m_nRoleID;
        public ushort m_nRingID;
        public GameMsg_S2C_UpdateEquipedRing() : base(Network.GameMsgType.MSG_S2C_UpdateEquipedRing) { }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            // Reads the uint role ID before the ushort ring ID, so the message can describe a role
            // other than the local one.
            m_nRoleID = DataIn.GetUInt();
            m_nRingID = DataIn.GetUShort();
            return true;
        }

        public static GameMsg_S2C_UpdateEquipedRing CreateMsg()
        {
            return new GameMsg_S2C_UpdateEquipedRing();
        }
    }

    public class GameMsg_S2C_UpdateEquipedRingEffect : Network.GameMsgBase
    {
        public uint m_nRoleID;
        public byte m_nRingEffectID;
        public GameMsg_S2C_UpdateEquipedRingEffect() : base(Network.GameMsgType.MSG_S2C_UpdateEquipedRingEffect) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Same layout as the ring update, except that the second field is a byte effect ID
            // instead of a ushort ring ID.
            m_nRoleID = DataIn.GetUInt();
            m_nRingEffectID = DataIn.GetByte();
            return true;
        }

        public static GameMsg_S2C_UpdateEquipedRingEffect CreateMsg()
        {
            return new GameMsg_S2C_UpdateEquipedRingEffect();
        }
    }
    #endregion //戒指系统发包

    #region 情侣大厅炎火与情缘分开
    public class GameMsg_C2S_CoupleHide : Network.GameMsgBase
    {
        public bool m_Hide;
        public GameMsg_C2S_CoupleHide() : base(Network.GameMsgType.Msg_C2S_CoupleHide) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The hide flag is the only payload and is written as one bool.
            DataOut.PutBool(m_Hide);
            return true;
        }
    }

    public class GameMsg_S2C_CoupleHideRes : Network.GameMsgBase
    {
        public uint m_MsgCode;
        public GameMsg_S2C_CoupleHideRes() : base(Network.GameMsgType.Msg_S2C_CoupleHideRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The payload is only this uint result code.
            m_MsgCode = DataIn.GetUInt();
            return true;
        }
        public static GameMsg_S2C_CoupleHideRes CreateMsg()
        {
            return new GameMsg_S2C_CoupleHideRes();
        }
    }
    #endregion    

    #region 热力舞团

    // 请求战队PK赛竞赛数据
    public class GameMsg_C2S_DanceGroupFight_GetInfo : Network.GameMsgBase
    {
        /// <summary>
        /// Empty-bodied request: doEncode writes nothing and returns true, so the message type
        /// alone identifies it.
        /// </summary>
        public GameMsg_C2S_DanceGroupFight_GetInfo() : base(Network.GameMsgType.MSG_C2S_DanceGroupFight_GetInfo) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    // 推送战队PK赛竞赛数据
    public class GameMsg_S2C_DanceGroupFight_SyncInfo : Network.GameMsgBase
    {
        public DanceGroupFightInfo m_fightInfo;
        public DanceGroupFightGroupInfo m_fightGroupInfo;
        public DanceGroupFightRole m_fightRoleInfo;
        public uint m_nGroupRank;
        public uint m_nGroupDiffScore;
        public GameMsg_S2C_DanceGroupFight_SyncInfo() : base(Network.GameMsgType.MSG_S2C_DanceGroupFight_SyncInfo) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Unlike the ring messages, a null DataIn makes this return false and leaves every
            // field unset.
            if (null != DataIn)
            {
                m_fightInfo = new DanceGroupFightInfo();
                // The nested structs are read in a fixed sequence (fight info, then group info,
                // then role info), and the rank and score difference follow them. Their bool
                // results are not checked here.
                m_fightInfo.doDecode(DataIn);
                m_fightGroupInfo = new DanceGroupFightGroupInfo();
                m_fightGroupInfo.doDecode(DataIn);
                m_fightRoleInfo = new DanceGroupFightRole();
                m_fightRoleInfo.doDecode(DataIn);
                m_nGroupRank = DataIn.GetUInt();
                m_nGroupDiffScore = DataIn.GetUInt();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the base type rather than the concrete class, so callers must cast before they
        /// can read the fields.
        /// </summary>
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupFight_SyncInfo();
        }
    }

    // 热力舞团报名
    public class GameMsg_C2S_DanceGroupFight_Apply : Network.GameMsgBase
    {
        public GameMsg_C2S_DanceGroupFight_Apply() : base(Network.GameMsgType.MSG_C2S_DanceGroupFight_Apply) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The apply request has no body; only the message type is sent.
            return true;
        }
    }

    // 热力舞团报名回复
    public class GameMsg_S2C_DanceGroupFight_ApplyRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_DanceGroupFight_ApplyRes() : base(Network.GameMsgType.MSG_S2C_DanceGroupFight_ApplyRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // The only payload is the uint result code; fields keep their defaults when DataIn
                // is null.
                m_nMsgCode = DataIn.GetUInt();
                return true;
            }
            return false;
        }

        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupFight_ApplyRes();
        }
    }

    // 热力舞团个人积分奖励
    public class GameMsg_C2S_DanceGroupFight_PersonalScoreReward : Network.GameMsgBase
    {
        public GameMsg_C2S_DanceGroupFight_PersonalScoreReward() : base(Network.GameMsgType.MSG_C2S_DanceGroupFight_PersonalScoreReward) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The reward request has no body and writes nothing.
            return true;
        }
    }

    // 热力舞团个人积分奖励回复
    public class GameMsg_S2C_DanceGroupFight_PersonalScoreRewardRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public ushort m_nMaxRewardID;
        public List<RewardItemElem> m_listItem;
        public GameMsg_S2C_DanceGroupFight_PersonalScoreRewardRes() : base(Network.GameMsgType.MSG_S2C_DanceGroupFight_PersonalScoreRewardRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_nMaxRewardID = DataIn.GetUShort();
                // A new list is assigned on every decode, so entries from a previous decode on
                // this instance do not carry over.
                m_listItem = new List<RewardItemElem>();
                // Count of RewardItemElem entries that follow the ushort max reward ID; 0 leaves
                // the list empty.
                ushort nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; i++)
                {
                    RewardItemElem item = new RewardItemElem();
                    item.doDecode(DataIn);
                    m_listItem.Add(item);
                }
                return true;
            }
            return false;
        }

        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupFight_PersonalScoreRewardRes();
        }
    }

    // 热力舞团战队排行
    public class GameMsg_C2S_DanceGroupFight_GroupRankList : Network.GameMsgBase
    {
        // 页
        public ushort m_nPage;
        // 每页数量
        public byte m_nCount;
        public GameMsg_C2S_DanceGroupFight_GroupRankList() : base(Network.GameMsgType.MSG_C2S_DanceGroupFight_GroupRankList) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The page goes first as a ushort and the per-page count follows as one byte, so at
            // most 255 rows can be asked for per page.
            DataOut.PutUShort(m_nPage);
            DataOut.PutByte(m_nCount);
            return true;
        }
    }

    /// <summary>
    /// Group ranking row that adds a uint score after the fields of DanceGroupListInfo.
    /// </summary>
    public class DCWRank_DanceGroupListInfo : DanceGroupListInfo
    {
        public uint Score;

        public override void doDecode(NetReadBuffer DataIn)
        {
            // The base fields must be consumed first because the score follows them on the wire.
            base.doDecode(DataIn);
            Score = DataIn.GetUInt();
        }
    }

    // 热力舞团战队排行回复
    public class GameMsg_S2C_DanceGroupFight_GroupRankListRes : Network.GameMsgBase
    {
        // 页
        public ushort m_nPage;
        // 舞团总数
        public uint m_nTotalCount;
        //热力舞团信息
        public List<DCWRank_DanceGroupListInfo> listInfo;
        public GameMsg_S2C_DanceGroupFight_GroupRankListRes() : base(Network.GameMsgType.MSG_S2C_DanceGroupFight_GroupRankListRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nPage = DataIn.GetUShort();
                // The total is a uint, while the rows in this message are counted by a ushort, so
                // the total can exceed what a single page returns.
                m_nTotalCount = DataIn.GetUInt();
                listInfo = new List<DCWRank_DanceGroupListInfo>();
                ushort nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; i++)
                {
                    DCWRank_DanceGroupListInfo info = new DCWRank_DanceGroupListInfo();
                    // The virtual doDecode reads the base group fields and then the score for each
                    // row.
                    info.doDecode(DataIn);
                    listInfo.Add(info);
                }

                return true;
            }

            return false;
        }

        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupFight_GroupRankListRes();
        }
    }

    // 热力舞团个人排行
    public class GameMsg_C2S_DanceGroupFight_RoleRankList : Network.GameMsgBase
    {
        // 页
        public ushort m_nPage;
        // 每页数量
        public byte m_nCount;
        public GameMsg_C2S_DanceGroupFight_RoleRankList() : base(Network.GameMsgType.MSG_C2S_DanceGroupFight_RoleRankList) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Same request layout as the group ranking: a ushort page, then a byte per-page count.
            DataOut.PutUShort(m_nPage);
            DataOut.PutByte(m_nCount);
            return true;
        }
    }

    // 热力舞团个人排行回复
    public class GameMsg_S2C_DanceGroupFight_RoleRankListRes : Network.GameMsgBase
    {
        // 我的排行
        public ushort m_nMyRank;
        // 我的值
        public uint m_nMyValue;
        // 排行角色
        public List<CRankRowInfo> m_listInfo;
        // 页
        public ushort m_nPage;
        // 舞团总数
        public uint m_nTotalCount;
        // 申请成员要求
        public uint m_nLastDiffscore;
        public GameMsg_S2C_DanceGroupFight_RoleRankListRes() : base(Network.GameMsgType.MSG_S2C_DanceGroupFight_RoleRankListRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // The caller's rank is a ushort, so ranks above 65535 cannot be represented.
                m_nMyRank = DataIn.GetUShort();
                m_nMyValue = DataIn.GetUInt();
                // The page and total come after the caller's own rank and value, not first as in
                // the group ranking reply.
                m_nPage = DataIn.GetUShort();
                m_nTotalCount = DataIn.GetUInt();
                m_listInfo = new List<CRankRowInfo>();
                ushort nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; i++)
                {
                    CRankRowInfo item = new CRankRowInfo();
                    item.doDecode(DataIn);
                    m_listInfo.Add(item);
                }

                // Read only after every CRankRowInfo has consumed its bytes, because this value
                // trails the list on the wire.
                m_nLastDiffscore = DataIn.GetUInt();

                return true;
            }
            return false;
        }

        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupFight_RoleRankListRes();
        }
    }

    // 热力舞团个人竞赛数据
    public class DanceGroupFightRole
    {
        // 成员个人积分
        public uint m_nScore;
        // 参与团战的次数
        public uint m_nGameNum;
        // 获得过的最大积分奖励（额外的积分宝箱
        public uint m_nMaxReward;
        /// <summary>
        /// Reads score, game count and max reward as three uints; false is returned only when
        /// DataIn is null.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nScore = DataIn.GetUInt();
                m_nGameNum = DataIn.GetUInt();
                m_nMaxReward = DataIn.GetUInt();
                return true;
            }
            return false;
        }
    }

    // 热力舞团战队竞赛数据
    public class DanceGroupFightGroupInfo
    {
        // 公会ID
        public uint m_nGroupID;
        // 氛围
        public uint m_nAtmosphere;
        // 战队积分
        public uint m_nScore;
        // PK赛战队成员个人积分 RoleID: RoleScore
        public Dictionary<uint, uint> m_mapRoleScore;
        public bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // Group ID, atmosphere and score come before the ushort count of role-score pairs.
                m_nGroupID = DataIn.GetUInt();
                m_nAtmosphere = DataIn.GetUInt();
                m_nScore = DataIn.GetUInt();
                ushort nCount = DataIn.GetUShort();
                // Replaced on every decode, so scores from an earlier message do not remain.
                m_mapRoleScore = new Dictionary<uint, uint>();
                for (int i = 0; i < nCount; i++)
                {
                    // C# evaluates arguments left to right, so the first uint becomes the role ID
                    // key and the second its score; a pair arriving as 1001 then 50 maps 1001 to
                    // 50. Dictionary.Add throws ArgumentException if a role ID repeats within one
                    // message.
                    m_mapRoleScore.Add(DataIn.GetUInt(), DataIn.GetUInt());
                }
                return true;
            }
            return false;
        }
    }

    // 热力舞团竞赛数据
    public class DanceGroupFightInfo
    {
        // 热力舞团PK赛本场编号
        public ushort m_nFightID;
        //热力舞团PK赛状态(报名阶段还是PK阶段
        public byte m_nFightState;
        // PK赛胜利战队ID
        public uint m_nWinGroupID;
        // PK赛胜利战队名称
        public string m_strWinGroupName;
        public bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                // Reads a ushort fight number, a byte state and a uint winning group ID, then the
                // winner's name string.
                m_nFightID = DataIn.GetUShort();
                m_nFightState = DataIn.GetByte();
                m_nWinGroupID = DataIn.GetUInt();
                m_strWinGroupName = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }
    }
    #endregion // 热力舞团
}
