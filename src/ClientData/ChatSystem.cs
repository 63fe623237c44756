/*
 * Holds client-side chat and check-in records. ChatParam carries a target player's details into
 * chat or report UI, and ChatInfo is one received message. PrivChatInfo keeps one private
 * conversation, capped at ChatCommonDef.ChatChannel_MaxLine messages and ordered by when it was
 * last stamped. CheckInItemnfo wraps a check-in config row with its first male and female reward.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    //聊天UI输入时传入的参数
    public class ChatParam
    {
        public uint roleID;
        public string roleName = "";
        public ushort vipLevel;
        public bool hideVIP;
        public Sex_Type sex;
        public bool showTeam;
        public ReportType reportType;
        public uint photoIndex;
        public string chatContent;
        public string extraTitle;

        /// <summary>
        /// Chat constructor: fills the profile fields and sets reportType to none; photoIndex and
        /// chatContent stay at their defaults.
        /// </summary>
        public ChatParam(uint _roleID, string _name, ushort _vipLevel, bool _hideVIP, Sex_Type _sex, bool _showTeam = false)
        {
            roleID = _roleID;
            roleName = _name;
            vipLevel = _vipLevel;
            hideVIP = _hideVIP;
            sex = _sex;
            showTeam = _showTeam;
            reportType = ReportType.none;
        }
        /// <summary>
        /// Report constructor: only id, name, type and content are set; VIP, sex and photo fields
        /// keep their defaults.
        /// </summary>
        public ChatParam(uint _roleID, string _name, ReportType _reportType, string _chatContent = null)
        {
            roleID = _roleID;
            roleName = _name;
            reportType = _reportType;
            chatContent = _chatContent;
        }

        public ChatParam(uint _roleID, string _name, uint _photoIndex, ReportType _reportType)
        {
            roleID = _roleID;
            roleName = _name;
            photoIndex = _photoIndex;
            reportType = _reportType;
        }
    }

    public class ChatInfo 
    {
        public uint SenderRoleID;
        public string SenderRoleName;
        public string OriginContent;
        public Sex_Type SenderRoleSex;
        public byte ExtreType;            //整形参数：当聊天显示方式是击中怪物的时候为：怪物的整形配置ID
                                          //当聊天方式为组队时：为队伍的enTeamTarget
        public ushort VIPLevel;
        public bool bHideVIP;
        public bool IsVoice;
        /// <summary>
        /// True only when the sender has a VIP level and has not hidden it.
        /// </summary>
        public bool IsVIP { get { return VIPLevel > 0 && !bHideVIP; } }
        public byte HornType;
        public uint ClothEffectTransformID;
        public bool IsSenderSelf;
        public uint danceGroupId;
        public ushort chatBubbleID;
        public uint offlineTime;
        public bool isOffline;
        private bool isRead;
        public List<ClientItemData> shareClothes = new List<ClientItemData>();
        public eChatChannel Channel = eChatChannel.Current;

        public bool isShowBubble = true;

        public uint FrameID;
        public byte modelID;
        public uint NameColor;
        public ushort TitleId;

        public uint masterId;
    }



    /// <summary>
    /// One private conversation with a single role. m_CreateTime holds the server time of creation
    /// or of the last UpdateTime call, and CompareTo sorts on it.
    /// </summary>
    public class PrivChatInfo : System.IComparable<PrivChatInfo>
    {
        public uint m_RoleID;
        public string m_Name = "";
        public ushort m_VipLevel;
        public bool m_bHideVIP;
        public Sex_Type m_Sex;
        int m_CreateTime;
        public int order;
        public int readCount;

        public List<ChatInfo> m_ListChat = new List<ChatInfo>();
        public PrivChatInfo(uint roleID, string name, Sex_Type sex, ushort vipLevel, bool bHideVIP)
        {
            m_RoleID = roleID;
            m_Name = name;
            m_VipLevel = vipLevel;
            m_bHideVIP = bHideVIP;
            m_Sex = sex;
            UpdateTime();
        }
        public PrivChatInfo(ChatParam param)
        {
            m_RoleID = param.roleID;
            m_Name = param.roleName;
            m_VipLevel = param.vipLevel;
            m_bHideVIP = param.hideVIP;
            m_Sex = param.sex;
            UpdateTime();
        }

        public void UpdateTime()
        {
            // Stamps with ClientPlayer.SavedServerTime, the value CompareTo orders by.
            m_CreateTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
        }

        /// <summary>
        /// Keeps at most ChatChannel_MaxLine messages: adding the 201st removes the oldest, at
        /// index 0.
        /// </summary>
        public void AddChat(ChatInfo info)
        {
            m_ListChat.Add(info);
            if (m_ListChat.Count > ChatCommonDef.ChatChannel_MaxLine)
            {
                m_ListChat.RemoveAt(0);
            }
        }
        /// <summary>
        /// Clears the messages only; role details and time stay.
        /// </summary>
        public void Clear()
        {
            m_ListChat.Clear();
        }

        /// <summary>
        /// Ascending by time, so List.Sort puts the earliest-stamped conversation first.
        /// </summary>
        public int CompareTo(PrivChatInfo a)
        {
            return m_CreateTime.CompareTo(a.m_CreateTime);
        }
    }




    public class MinuteChatCount //自动喇叭的记录条数
    {
        public int m_SwipeTime;
        public uint m_SwipeCount;
        public int m_AbuseTime;
        public uint m_AbuseCount;
    }


    public class CheckInCommonDef
    {
        public static string Str_OnCheckInRes = "OnCheckInRes";
        public static string Str_OnFillCheckInRes = "OnFillCheckInRes";

        public static string Str_OnGetCumulativeReward = "OnGetCumulativeReward";
    }

    /// <summary>
    /// Check-in day entry built by CreateAward; any other construction leaves m_Config null, and
    /// the reward getters then return 0.
    /// </summary>
    public class CheckInItemnfo : System.IComparable<CheckInItemnfo>
    {
        private Item_t_check m_Config = null;
        private GameHelper.RewardItem m_RewardItemM;
        private GameHelper.RewardItem m_RewardItemF;

        public Item_t_check Config
        {
            get { return m_Config; }
        }

        /// <summary>
        /// ST_MALE reads the male reward; every other sex value reads the female one.
        /// </summary>
        public uint GetRewardItemID(Sex_Type sex)
        {
            if(null != m_Config)
            {
                if (sex == Sex_Type.ST_MALE)
                {
                    return m_RewardItemM.ItemID;
                }
                else
                {
                    return m_RewardItemF.ItemID;
                }
            }
            return 0;
        }

        public uint GetRewardItemCount(Sex_Type sex)
        {
            if(null != m_Config)
            {
                if (sex == Sex_Type.ST_MALE)
                {
                    return (uint)m_RewardItemM.ItemCount;
                }
                else
                {
                    return (uint)m_RewardItemF.ItemCount;
                }
            }
            return 0;
        }

        /// <summary>
        /// Takes only the first reward parsed from each of f_RewardFemale and f_RewardMale; each
        /// string must yield at least one entry or the [0] index throws.
        /// </summary>
        public static CheckInItemnfo CreateAward(Item_t_check config)
        {
            var block = new CheckInItemnfo
            {
                m_Config = config,
                m_RewardItemF = GameHelper.ParseRewards(config.f_RewardFemale)[0],
                m_RewardItemM = GameHelper.ParseRewards(config.f_RewardMale)[0]
            };
            return block;
        }

        /// <summary>
        /// Starts as CheckIn; SetState(false) switches to FillCheckIn.
        /// </summary>
        private CheckInItemState m_CheckState = CheckInItemState.CheckIn;
        //设置累计达标（已签到）/未达标（已签到）- 补签
        public void SetState(bool checkIn)
        {
               m_CheckState = checkIn? CheckInItemState.CheckIn:CheckInItemState.FillCheckIn;
        }

        public CheckInItemState GetCheckState()
        {
            return m_CheckState;
        }

        /// <summary>
        /// Orders entries by f_Days ascending; Config must be set on both sides.
        /// </summary>
        public int CompareTo(CheckInItemnfo a)
        {
            return Config.f_Days.CompareTo(a.Config.f_Days);
        }
    }
}
