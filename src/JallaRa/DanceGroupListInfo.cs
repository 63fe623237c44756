/*
 * Describes one dance group as an entry in a list, decoded from a buffer that starts with the
 * leader's player data. The leader properties read through m_leaderPlayer, which stays null until
 * doDecode or Clone sets it, so reading them earlier throws NullReferenceException.
 */
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class DanceGroupListInfo
    {
        public BasePlayerInfo m_leaderPlayer;
        public uint m_nDanceGroupID;
        public string m_strName = "";
        public bool m_nIsCustomPhoto;
        public ushort m_nLevel;
        public ushort m_nTreeLv;
        public ushort m_nSpringLv;
        public ushort m_nMemberCount;
        public bool m_bCanApply;
        public byte m_nApplyType;
        public ushort m_nApplyLevel;
        public string m_strAnnouncement = "";
        public string m_strLeaderName => m_leaderPlayer.m_strName;
        public byte m_nLeaderSex => m_leaderPlayer.m_nSex;
        public byte m_nLeaderVIPLv => m_leaderPlayer.m_nVipLev;
        public bool m_bLeaderHideVIP => m_leaderPlayer.m_bHideVIP;
        /// <summary>
        /// Reads the leader block first and then the group fields in a fixed order; the name and
        /// announcement use the prefixed string read.
        /// </summary>
        public virtual void doDecode(NetReadBuffer DataIn)
        {
            m_leaderPlayer = new BasePlayerInfo();
            m_leaderPlayer.doDecode(DataIn);
            m_nDanceGroupID = DataIn.GetUInt();
            m_strName = DataIn.GetPerfixString();
            m_nIsCustomPhoto = DataIn.GetBool();
            m_nLevel = DataIn.GetUShort();
            m_nTreeLv = DataIn.GetUShort();
            m_nSpringLv = DataIn.GetUShort();
            m_nMemberCount = DataIn.GetUShort();
            m_bCanApply = DataIn.GetBool();
            m_nApplyType = DataIn.GetByte();
            m_nApplyLevel = DataIn.GetUShort();
            m_strAnnouncement = DataIn.GetPerfixString();
        }

        /// <summary>
        /// Copies the listed fields one by one, but m_leaderPlayer is the same BasePlayerInfo
        /// reference, so later changes to the leader show in both objects.
        /// </summary>
        public DanceGroupListInfo Clone()
        {
            return new DanceGroupListInfo
            {
                m_nDanceGroupID = this.m_nDanceGroupID,
                m_strName = this.m_strName,
                m_leaderPlayer = this.m_leaderPlayer,
                m_nLevel = this.m_nLevel,
                m_nTreeLv = this.m_nTreeLv,
                m_nSpringLv = this.m_nSpringLv,
                m_nMemberCount = this.m_nMemberCount,
                m_bCanApply = this.m_bCanApply,
                m_nApplyType = this.m_nApplyType,
                m_nApplyLevel = this.m_nApplyLevel,
                m_strAnnouncement = this.m_strAnnouncement
            };
        }
    }
}
