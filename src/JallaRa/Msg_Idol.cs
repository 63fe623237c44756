/*
 * Payload records for the idol feature that are decoded field by field from a NetReadBuffer. Every
 * doDecode returns true without checking what it read, so the reads must match the server's byte
 * order exactly. IdolBaseInfo's stat block is shared through inheritance: applicant and member
 * records place it between a BasePlayerInfo header and trailing status fields, and IdolMemberInfo
 * adds a leader flag after those. Group, history and battle records nest these records behind
 * ushort counts, while the exchange, notice, stage, music and debuff types are flat records.
 */
using JallaRa.Network;
using System;
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace JallaRa
{
    // 偶像基础信息
    public class IdolBaseInfo
    {
        public UInt16 idolLevel;
        public uint fans;
        public uint feel;
        public uint beat;
        public uint technique;
        public uint shape;
        public uint charm;

        /// <summary>
        /// Reads one ushort level and then six uints in the order fans, feel, beat, technique,
        /// shape, charm. Subclasses call this partway through their own decode, so these reads form
        /// one contiguous block inside a larger record.
        /// </summary>
        public virtual bool doDecode(NetReadBuffer DataIn)
        {
            idolLevel = DataIn.GetUShort();
            fans = DataIn.GetUInt(); ;
            feel = DataIn.GetUInt(); ;
            beat = DataIn.GetUInt(); ;
            technique = DataIn.GetUInt(); ;
            shape = DataIn.GetUInt(); ;
            charm = DataIn.GetUInt(); ;

            return true;
        }

        /// <summary>
        /// Makes a shallow copy with MemberwiseClone. The runtime type is kept, so cloning an
        /// IdolMemberInfo gives an IdolMemberInfo, but reference fields such as playerInfo are
        /// shared with the original.
        /// </summary>
        public IdolBaseInfo Clone()
        {
            return this.MemberwiseClone() as IdolBaseInfo;
        }
    }

    // 偶像申请者信息
    public class IdolApplyBaseInfo : IdolBaseInfo
    {
        // 玩家基础信息
        public BasePlayerInfo playerInfo;

        public bool isOnline;       // 是否在线
        public uint offlineTime;
        public uint banTime;        // 禁止操作时间

        /// <summary>
        /// These shortcuts read through playerInfo, which is only assigned in doDecode, so reading
        /// them on an undecoded instance throws NullReferenceException.
        /// </summary>
        public uint roleId => playerInfo.m_nRoleID;
        public string name => playerInfo.m_strName;
        public byte sex => playerInfo.m_nSex;

        /// <summary>
        /// The wire layout is the player header, then the inherited stat block, then the online
        /// flag, offline time and ban time. Moving the base.doDecode call would shift every field
        /// after it.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            playerInfo = new BasePlayerInfo();
            playerInfo.doDecode(DataIn);

            base.doDecode(DataIn);

            isOnline = DataIn.GetBool(); ;
            offlineTime = DataIn.GetUInt(); ;
            banTime = DataIn.GetUInt(); ;

            return true;
        }

    }

    // 偶像申请信息
    public class IdolApplyInfo : IdolApplyBaseInfo
    {
        /// <summary>
        /// Decodes exactly the same bytes as IdolApplyBaseInfo and adds no fields of its own.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);

            return true;
        }
    }

    // 偶像成员信息
    public class IdolMemberInfo : IdolApplyBaseInfo
    {
        public bool isLeader;

        /// <summary>
        /// The full applicant record is read first, and the leader flag comes after it.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);

            isLeader = DataIn.GetBool();

            return true;
        }
    }

    // 偶像团成员历史记录(只包含昵称、性别、人气、结算分数)
    public class IdolMemberHistory
    {
        public uint roleId;
        public string name;
        public byte sex;
        public uint charm;      // 人气
        public uint score;      // 结算分数

        /// <summary>
        /// Reads a flat record in declaration order. The name is read with GetUTF8String, while the
        /// group records use GetPerfixString, so each record's string reader must match what the
        /// server sends for that record.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            roleId = DataIn.GetUInt(); ;
            name = DataIn.GetUTF8String(); ;
            sex = DataIn.GetByte(); ;
            charm = DataIn.GetUInt(); ;
            score = DataIn.GetUInt(); ;

            return true;
        }
    }

    // 偶像角色信息
    public class IdolRoleInfo : IdolBaseInfo
    {
        public uint banTime;        // 禁止操作时间
        public uint groupId;        // 为0表示未加入偶像团

        /// <summary>
        /// Reads the stat block first, then the ban time and the group ID.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);

            banTime = DataIn.GetUInt();
            groupId = DataIn.GetUInt();

            return true;
        }
    }
    public class IdolGroupInfo
    {
        public UInt32 groupId;
        public string groupName;
        public bool isCustomLogo;
        /// <summary>
        /// Keyed by an ID that is read from the wire before each member record. That key is never
        /// compared with the member's own roleId.
        /// </summary>
        public Dictionary<UInt32, IdolMemberInfo> memberDic = new Dictionary<UInt32, IdolMemberInfo>();

        /// <summary>
        /// Each member entry is a uint key followed by a full IdolMemberInfo record. Dictionary.Add
        /// throws ArgumentException if a key repeats. Because memberDic is created with the object,
        /// decoding the same instance twice also throws on its first key.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {

            groupId = DataIn.GetUInt();
            groupName = DataIn.GetPerfixString();
            isCustomLogo = DataIn.GetBool();

            ushort num = DataIn.GetUShort();
            for (ushort i = 0; i < num; ++i)
            {
                UInt32 id = DataIn.GetUInt();
                IdolMemberInfo memberInfo = new IdolMemberInfo();
                memberInfo.doDecode(DataIn);
                memberDic.Add(id, memberInfo);

            }

            return true;
        }
    }
    public class IdolGroupListInfo
    {
        public UInt32 groupId;
        public string groupName;
        public bool isCustomLogo;
        public bool isApply;
        public List<IdolMemberInfo> memberList = new List<IdolMemberInfo>();

        /// <summary>
        /// Uses the same header as IdolGroupInfo plus an isApply flag before the member count.
        /// Members go into a list without keys, so repeated entries are kept and the order follows
        /// the wire.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {

            groupId = DataIn.GetUInt();
            groupName = DataIn.GetPerfixString();
            isCustomLogo = DataIn.GetBool();
            isApply = DataIn.GetBool();
            UInt16 nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                IdolMemberInfo member = new IdolMemberInfo();
                member.doDecode(DataIn);
                memberList.Add(member);
            }
            return true;
        }


    }
    // 偶像团历史成绩
    public class IdolBattleHistory
    {
        public uint groupId;                            // 偶像团id
        public string groupName;                        // 偶像团名
        public bool isCustomLogo;			//是否自定义了logo

        public uint totalCharm;                         // 总人气
        public uint totalScore;                         // 总分数

        public List<IdolMemberHistory> memberList;      // 成员列表

        /// <summary>
        /// memberList is replaced with a new list on every decode, so reusing an instance does not
        /// pile up members. For example, len 3 reads three roleId/name/sex/charm/score records.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            groupId = DataIn.GetUInt();
            groupName = DataIn.GetUTF8String();
            isCustomLogo = DataIn.GetBool();

            totalCharm = DataIn.GetUInt();
            totalScore = DataIn.GetUInt();

            memberList = new List<IdolMemberHistory>();
            ushort len = DataIn.GetUShort();
            for (int i = 0; i < len; ++i)
            {
                IdolMemberHistory memberhis = new IdolMemberHistory();
                memberhis.doDecode(DataIn);
                memberList.Add(memberhis);
            }
            return true;
        }
    }

    // 偶像挑战赛歌曲
    public class IdolRoleMusic
    {
        public byte stage;                              // 轮数
        public uint musicId;                            // 歌曲ID

        /// <summary>
        /// The wire order is musicId and then stage, the reverse of how the fields are declared;
        /// the reads, not the declarations, define the layout.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            musicId = DataIn.GetUInt();
            stage = DataIn.GetByte();
            return true;
        }
    }

    public class IdolBattleGroupStage
    {
        public uint groupId;		    // 偶像团ID
        public byte stage;			    // 轮数


        public bool doDecode(NetReadBuffer DataIn)
        {
            groupId = DataIn.GetUInt();
            stage = DataIn.GetByte();
            return true;
        }
    }
    public class IdolBattleGroupInfo
    {
        public uint groupId;		    //	偶像团ID
        public string groupName;	    //	偶像团名
        public bool isCustomLogo;	    //	是否自定义了logo
        public uint totalCharm;	        //	总人气
        public uint totalScore;		    //  总分数
        public Dictionary<uint, uint> scoreDic = new Dictionary<uint, uint>();           // 谁对谁的人气分数[roleId, charm]

        /// <summary>
        /// After the fixed header comes a ushort count of roleId/charm pairs. A repeated roleId
        /// makes Dictionary.Add throw, and since scoreDic lives with the object, decoding one
        /// instance twice throws as well.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            groupId = DataIn.GetUInt();
            groupName = DataIn.GetPerfixString();
            isCustomLogo = DataIn.GetBool();
            totalCharm = DataIn.GetUInt();
            totalScore = DataIn.GetUInt();

            ushort num = DataIn.GetUShort();
            for (int i = 0; i < num; ++i)
            {
                uint roleId = DataIn.GetUInt();
                uint charm = DataIn.GetUInt();
                scoreDic.Add(roleId, charm);
            }

            return true;
        }
    }

    // 挑战赛对战双方信息
    public class IdolBattleGroupListInfo
    {
        public IdolBattleGroupInfo groupInfo = new IdolBattleGroupInfo();
        public List<IdolMemberInfo> memberList = new List<IdolMemberInfo>();

        /// <summary>
        /// The whole group record, score pairs included, is read before the member count. For
        /// example, a group with two score pairs and len 5 reads the header, 2 pairs and then 5
        /// IdolMemberInfo records. memberList is created with the object, so it grows if the
        /// instance is decoded again.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            groupInfo.doDecode(DataIn);

            ushort len = DataIn.GetUShort();
            for (int i = 0; i < len; ++i)
            {
                IdolMemberInfo idolMember = new IdolMemberInfo();
                idolMember.doDecode(DataIn);
                memberList.Add(idolMember);
            }
            return true;
        }
    }

    // 偶像团get的debuff
    public class IdolBattleDebuff
    {
        public uint m_nGroupID;				// 被扣人气偶像团id
        public byte m_nWinStreak;			// 连胜次数

        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nGroupID = DataIn.GetUInt();
            m_nWinStreak = DataIn.GetByte();
            return true;
        }
    }

    // 偶像团get的玩法
    public class IdolBattleMusic
    {
        public uint musicId;
        public byte musicMode;				// 玩法--推荐编曲、自选编曲
        public byte musicLevel;             // 难度
        public byte stage;					// 轰趴第几轮音乐
        public byte count;					// 轰趴第轮第几首歌

        /// <summary>
        /// The uint ID is followed by four single bytes in the order mode, level, stage, count.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            musicId = DataIn.GetUInt();
            musicMode = DataIn.GetByte();
            musicLevel = DataIn.GetByte();
            stage = DataIn.GetByte();
            count = DataIn.GetByte();

            return true;
        }
    }

    public class IdolNotice
    {
        public ushort noticeId;
        public EIdolNoticeState state;

        /// <summary>
        /// The state byte is cast straight to EIdolNoticeState. C# allows this cast even for byte
        /// values that no enum member names, so the field can hold an unnamed state.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            noticeId = DataIn.GetUShort();
            state = (EIdolNoticeState)DataIn.GetByte();

            return true;

        }
    }

    public class IdolExchangeInfo
    {
        // 刷新时间
        public uint m_nRefreshTime;
        // 刷新次数
        public byte m_nRefreshCount;
        // 每日兑换记录 Map<ID,次数>
        public Dictionary<byte, byte> m_mapDay;
        // 永久兑换记录 Map<ID,次数>
        public Dictionary<byte, byte> m_mapTotal;

        /// <summary>
        /// Both maps are created here, so they are non-null and empty before any decode.
        /// </summary>
        public IdolExchangeInfo()
        {
            m_mapDay = new Dictionary<byte, byte>();
            m_mapTotal = new Dictionary<byte, byte>();
        }

        /// <summary>
        /// Decodes two ushort-counted sections of id/count byte pairs, daily first and then total.
        /// The indexer assignment keeps the last count for a repeated ID: pairs 4→1 then 4→3 leave
        /// m_mapDay[4] equal to 3. Entries from an earlier decode of the same instance stay unless
        /// they are overwritten.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nRefreshTime = DataIn.GetUInt();
            m_nRefreshCount = DataIn.GetByte();

            int count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                byte id = DataIn.GetByte();
                byte num = DataIn.GetByte();

                m_mapDay[id] = num;
            }

            // count is reused here, so the total section reads its own ushort length.
            count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                byte id = DataIn.GetByte();
                byte num = DataIn.GetByte();

                m_mapTotal[id] = num;
            }

            return true;
        }
    }
}
