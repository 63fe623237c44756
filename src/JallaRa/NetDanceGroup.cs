/*
 * Holds dance-group data records: base group info, titles, members, join applicants with an online
 * flag, and event records. Each record is filled by doDecode, which reads its fields from a
 * NetReadBuffer in a fixed wire order. Several types also have Create, which builds a new instance
 * and copies fields one by one. DanceGroupTitle and DanceGroupMember additionally copy another
 * instance's values into themselves in place. Member and applicant types extend BasePlayerInfo and
 * call base.doDecode first, so the base layout comes first in the stream.
 */
using System;
using JallaRa.Network.Utility;

// 热力舞团	
namespace JallaRa
{
    #region Structs

    /// <summary>
	/// 基础信息结构。
	/// </summary>
	public class DanceGroupBaseInfo
    {
        /// <summary>
        /// 热力舞团ID
        /// </summary>
        public uint m_nID;

        /// <summary>
        /// 热力舞团名称
        /// </summary>
        public string m_strName = "";


        /// <summary>
        /// 是否使用了自定义的徽标图片
        /// </summary>
        public bool m_nIsCustomPhoto;

        /// <summary>
        /// 热力舞团等级
        /// </summary>
        public UInt16 m_nLevel;

        /// <summary>
        /// 热力舞团氛围
        /// </summary>
        public uint m_nBuild;

        /// <summary>
        /// 巨乳树等级
        /// </summary>
        public UInt16 m_nTreeLv;

        /// <summary>
        /// 巨乳树升级经验
        /// </summary>
        public uint m_nTreeExp;

        /// <summary>
        /// 温泉等级
        /// </summary>
        public UInt16 m_nSpringLv;

        /// <summary>
        /// 温泉升级经验
        /// </summary>
        public uint m_nSpringExp;

        /// <summary>
        /// 守护神
        /// </summary>
        public Byte m_nGodId;

        /// <summary>
        /// 守护神等级
        /// </summary>
        public UInt16 m_nGodLv;

        /// <summary>
        /// 守护神经验
        /// </summary>
        public uint m_nGodExp;

        /// <summary>
        /// 演出舞台等级
        /// </summary>
        public UInt16 m_nStageLv;

        /// <summary>
        /// 演出舞台升级经验
        /// </summary>
        public uint m_nStageExp;

        /// <summary>
        /// 热力舞团简介
        /// </summary>
        public string m_strAnno = "";

        public byte m_nApplyType;
        public ushort m_nApplyLevel;

        /// <summary>
        /// 解析
        /// </summary>
        /// <param name="DataIn"></param>
        public virtual void doDecode(NetReadBuffer DataIn)
        {
            // Virtual so derived list types can read these fields and then append their own. The
            // order is a uint ID, name, custom-photo bool, the group level and atmosphere, then
            // level and experience pairs (ushort then uint), with the guardian's byte ID placed
            // before its pair, and the introduction last.
            m_nID          = DataIn.GetUInt();
            // Strings in this file are read with GetPerfixString, which consumes the string's
            // length as well as its bytes.
            m_strName      = DataIn.GetPerfixString();
            m_nIsCustomPhoto = DataIn.GetBool();
            m_nLevel = DataIn.GetUShort();
            m_nBuild = DataIn.GetUInt();
            m_nTreeLv = DataIn.GetUShort();
            m_nTreeExp = DataIn.GetUInt();
            m_nSpringLv = DataIn.GetUShort();
            m_nSpringExp = DataIn.GetUInt();
            // The byte ID comes before the guardian's ushort level and uint experience, so it has
            // to be read at this point in the sequence.
            m_nGodId = DataIn.GetByte();
            m_nGodLv = DataIn.GetUShort();
            m_nGodExp = DataIn.GetUInt();
            m_nStageLv = DataIn.GetUShort();
            m_nStageExp = DataIn.GetUInt();
            // The introduction string is the last field of the base record; derived types read
            // after this point.
            m_strAnno = DataIn.GetPerfixString();
        }
    }

    /// <summary>
	/// 称号结构定义。
	/// </summary>
	public class DanceGroupTitle
    {
        /// <summary>
        /// 称号ID
        /// </summary>
        public uint m_nID;

        /// <summary>
        /// 称号名称
        /// </summary>
        public string m_strName = "";

        /// <summary>
        /// 称号等级
        /// </summary>
        public byte m_nLevel;

        /// <summary>
        /// 官衔
        /// </summary>
        public byte m_nIcon;

        /// <summary>
        /// 称号人数
        /// </summary>
        public UInt16 m_nCount;

        /// <summary>
        /// 舞团权限
        /// </summary>
        public uint m_nRight;

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut"></param>
        public void doEncode(NetWriteBuffer DataOut)
        {
            // Writes in the same order that doDecode reads: ID, level, icon, count, rights, and
            // the name last. A title can round-trip only while PutString and GetPerfixString agree
            // on the string format.
            DataOut.PutUInt(m_nID);
            DataOut.PutByte(m_nLevel);
            DataOut.PutByte(m_nIcon);
            DataOut.PutUShort(m_nCount);
            DataOut.PutUInt(m_nRight);
            DataOut.PutString(m_strName);
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn"></param>
        public void doDecode(NetReadBuffer DataIn)
        {
            // Mirrors doEncode: the fixed-size fields come first and the variable-length name
            // last.
            m_nID = DataIn.GetUInt();
            m_nLevel = DataIn.GetByte();
            m_nIcon = DataIn.GetByte();
            m_nCount = DataIn.GetUShort();
            m_nRight = DataIn.GetUInt();
            m_strName = DataIn.GetPerfixString();
        }

        public DanceGroupTitle Create()
        {
            // All six fields are copied into a new object; the name string is shared, which has no
            // effect on the copy because .NET strings are immutable.
            DanceGroupTitle title = new DanceGroupTitle();
            title.m_nID = this.m_nID;
            title.m_nLevel = this.m_nLevel;
            title.m_nIcon = this.m_nIcon;
            title.m_nCount = this.m_nCount;
            title.m_nRight = this.m_nRight;
            title.m_strName = this.m_strName ;
            return title;
        }

        public void UpdateTitle(DanceGroupTitle title)
        {
            // A null argument leaves this title unchanged; otherwise all six fields are
            // overwritten in place.
            if (null != title)
            {
                this.m_nID = title.m_nID;
                this.m_nLevel = title.m_nLevel;
                this.m_nIcon = title.m_nIcon;
                this.m_nCount = title.m_nCount;
                this.m_nRight = title.m_nRight;
                this.m_strName = title.m_strName;
            }
        }
    }

    /// <summary>
    /// 热力舞团成员信息
    /// </summary>
    public class DanceGroupMember : BasePlayerInfo
    {
        /// <summary>
        /// 称号ID
        /// </summary>
        public uint m_nTitleId;

        /// <summary>
        /// 称号等级
        /// </summary>
        public byte m_nTitleLv;

        /// <summary>
        /// 氛围
        /// </summary>
        public uint m_nBuild;

        /// <summary>
        /// 氛围日期
        /// </summary>
        public uint m_nBuildTime;

        /// <summary>
        /// 氛围总计
        /// </summary>
        public uint m_nTotalBuild;

        /// <summary>
        /// 是否在线
        /// </summary>
        public bool m_bOnline;

        /// <summary>
        /// 离线时间
        /// </summary>
        public uint m_nOfflineTime = 0;

        /// <summary>
        /// 加入公会时间
        /// </summary>
        public uint m_nInTime = 0;

        /// <summary>
        /// 累计投票积分
        /// </summary>
        public uint nVotes = 0;

        /// <summary>
        /// 上次投票时间
        /// </summary>
        public uint nVotedTime = 0;

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn"></param>
        public void doDecode(NetReadBuffer DataIn)
        {
            // The BasePlayerInfo fields are read first, then the title, atmosphere values, online
            // flag and the two times, so the base layout must match the sender's exactly.
            base.doDecode(DataIn);
            m_nTitleId = DataIn.GetUInt();
            m_nTitleLv = DataIn.GetByte();
            m_nBuild = DataIn.GetUInt();
            m_nBuildTime = DataIn.GetUInt();
            m_nTotalBuild = DataIn.GetUInt();
            m_bOnline = DataIn.GetBool();
            // Read as a raw uint; the value is stored without conversion.
            m_nOfflineTime = DataIn.GetUInt();
            m_nInTime = DataIn.GetUInt();
        }

        /// <summary>
        /// Returns a new member whose fields are copied one by one from this instance; a field
        /// added to the class is carried over only if it is listed here.
        /// </summary>
        public DanceGroupMember Create()
        {
            DanceGroupMember member = new DanceGroupMember();
            member.m_nRoleID = this.m_nRoleID;
            member.m_strName = this.m_strName;
            member.m_nTitleId = this.m_nTitleId;
            member.m_nTitleLv = this.m_nTitleLv;
            member.m_nSex = this.m_nSex;
            member.m_nLev = this.m_nLev;
            member.m_nVipLev = this.m_nVipLev;
            member.m_bHideVIP = this.m_bHideVIP;
            member.m_nBuild = this.m_nBuild;
            member.m_nTotalBuild = this.m_nTotalBuild;
            member.m_bOnline = this.m_bOnline;
            member.m_nOfflineTime = this.m_nOfflineTime;
            member.m_nInTime = this.m_nInTime;
            member.m_strCity = this.m_strCity;
            member.m_nHeadFrame = this.m_nHeadFrame; //会员徽标
            member.m_nMood = this.m_nMood; //成员心情

            return member;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update(DanceGroupMember member)
        {
            // A null argument is ignored. Otherwise values are copied into this existing object,
            // so anything already holding a reference to it sees the new values.
            if (null != member)
            {
                this.m_nRoleID = member.m_nRoleID;
                this.m_strName = member.m_strName;
                this.m_nTitleId = member.m_nTitleId;
                this.m_nTitleLv = member.m_nTitleLv;
                this.m_nSex = member.m_nSex;
                this.m_nLev = member.m_nLev;
                this.m_nVipLev = member.m_nVipLev;
                this.m_bHideVIP = member.m_bHideVIP;
                this.m_nBuild = member.m_nBuild;
                this.m_nBuildTime = member.m_nBuildTime;
                this.m_nTotalBuild = member.m_nTotalBuild;
                this.m_bOnline = member.m_bOnline;
                this.m_nOfflineTime = member.m_nOfflineTime;
                this.m_nInTime = member.m_nInTime;

                this.m_strCity = member.m_strCity;
                this.m_nHeadFrame = member.m_nHeadFrame; //会员徽标
                this.m_nMood = member.m_nMood; //成员心情
            }
        }
    }

    /// <summary>
    /// 申请人成员列表
    /// </summary>
    public class DanceGroupApply : BasePlayerInfo
    {
        /// <summary>
        /// 申请加入热力舞团时间
        /// </summary>
        public uint m_nTime;

        public void doDecode(NetReadBuffer DataIn)
        {
            // Reads the BasePlayerInfo fields, then the uint application time.
            base.doDecode(DataIn);
            m_nTime = DataIn.GetUInt();
        }

        /// <summary>
        /// Copies the applicant field by field, including the constellation, head frame and mood
        /// inherited from BasePlayerInfo.
        /// </summary>
        public DanceGroupApply Create()
        {
            DanceGroupApply apply = new DanceGroupApply();
            apply.m_nRoleID = this.m_nRoleID;
            apply.m_strName = this.m_strName;
            apply.m_nSex = this.m_nSex;
            apply.m_nLev = this.m_nLev;
            apply.m_nVipLev = this.m_nVipLev;
            apply.m_bHideVIP = this.m_bHideVIP;
            apply.m_strCity = this.m_strCity;
            apply.m_nTime = this.m_nTime;
            apply.m_nConstellation = this.m_nConstellation;
            apply.m_nHeadFrame = this.m_nHeadFrame; //会员徽标
            apply.m_nMood = this.m_nMood; //成员心情
            return apply;
        }
    }

    /// <summary>
    /// Pairs an applicant with an online flag; the flag's byte follows the applicant's bytes in the
    /// stream.
    /// </summary>
    public class DanceGroupApplyInfo
    {
        /// <summary>
        /// 申请人信息
        /// </summary>
        public DanceGroupApply danceGroupApply = new DanceGroupApply();

        /// <summary>
        /// 申请者是否在线
        /// </summary>
        public bool m_bOnline;

        public void doDecode(NetReadBuffer DataIn)
        {
            // The applicant object created with this instance is refilled, and the online bool is
            // then read after it.
            danceGroupApply.doDecode(DataIn);
            m_bOnline = DataIn.GetBool();
        }

        public DanceGroupApplyInfo Create()
        {
            DanceGroupApplyInfo danceGroupApplyInfo = new DanceGroupApplyInfo();
            // Uses DanceGroupApply.Create, so the copy owns a separate applicant object instead of
            // sharing this one.
            danceGroupApplyInfo.danceGroupApply = this.danceGroupApply.Create();
            danceGroupApplyInfo.m_bOnline = this.m_bOnline;
            return danceGroupApplyInfo;
        }
    }

    /// <summary>
    /// 热力舞团大事件记录
    /// </summary>
    public class DanceGroupRecord
    {
        /// <summary>
        /// 事件发生时间
        /// </summary>
        public uint m_nTime;

        /// <summary>
        /// 事件内容
        /// </summary>
        public string m_strContent = "";

        public void doDecode(NetReadBuffer DataIn)
        {
            // The time comes as a uint and is followed by the content string.
            m_nTime = DataIn.GetUInt();
            m_strContent = DataIn.GetPerfixString();
        }

        public DanceGroupRecord Create()
        {
            // Both fields are copied into a new record; the content string is shared because .NET
            // strings are immutable.
            DanceGroupRecord record = new DanceGroupRecord();
            record.m_nTime = this.m_nTime;
            record.m_strContent = this.m_strContent;
            return record;
        }
    }

    #endregion
}
