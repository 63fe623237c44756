/*
 * Supplies shared friend-list helpers and the client-side friend record. FriendCommonDef holds
 * display constants and turns a login timestamp into localized elapsed-time text using the saved
 * server time. FriendInfoRule orders FriendInfo entries, and FriendInfoRules keeps one shared
 * instance of it. FriendInfo is filled by one of four constructors from different server
 * structures, each copying only the fields that source provides, so the other fields keep their
 * default values.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;
using Common;

namespace ClientData
{
    public class FriendCommonDef
    {
        public static Color NameColor_Boy = new Color(0f, 113f / 255f, 228f / 255f);
        public static Color NameColor_Girl = new Color(1f, 40f / 255f, 197f / 255f);
        /// <summary>
        /// Any value other than ST_MALE gets the girl color.
        /// </summary>
        public static Color GetColorBySex(Sex_Type type)
        {
            return type == Sex_Type.ST_MALE ? NameColor_Boy : NameColor_Girl;
        }

        //星座相关
        public const string ConstellationSpriteName = "constellation/";
        public const string ConstellationName = "All_Constell_";

        public const int MaxFriendNum = 200;
        public const int MaxBlackListNum = 100;

        public const int MinFiltrateAge = 15;
        public const int MaxFiltrateAge = 70;

        /// <summary>
        /// LoginTime is compared with SavedServerTime as seconds. More than 30 days gives fixed
        /// localized text. From 1 to 30 days gives the floored day count, e.g. 200000 seconds is
        /// about 2.31 days and shows "2" plus the day suffix. Under a day shows the hour component
        /// raised to at least 1, so 1800 seconds shows "1" plus the hour suffix.
        /// </summary>
        public static string GetPlayerLeftTime(int LoginTime)
        {

            string timeStr = null;
            if(LoginTime > 0)
            {
                int subSecond = CSingleton<ClientPlayer>.Singleton.SavedServerTime - LoginTime;
                TimeSpan timeSpan = new TimeSpan(0, 0, subSecond);
                if (timeSpan.TotalDays > 30)
                {
                    timeStr = Localization.Get("Friend_Left30Days");
                }
                else if(timeSpan.TotalDays >= 1)
                {
                    timeStr = Math.Floor(timeSpan.TotalDays).ToString() + Localization.Get("ItemBag_Day");
                }
                else
                {
                    timeStr = (timeSpan.Hours < 1 ? 1 : timeSpan.Hours).ToString() + Localization.Get("ItemBag_Hour");
                }
            }
            else
            {
                // A non-positive LoginTime skips the calculation; int plus string concatenates,
                // giving "1" followed by the localized day text.
                timeStr = 1 + Localization.Get("ItemBag_Day");
            }
            return timeStr;
        }
    }

    //好友排序
    public class FriendInfoRules
    {
        /// <summary>
        /// One comparer object reused by every caller that sorts friend lists.
        /// </summary>
        public static FriendInfoRule sortRule = new FriendInfoRule();
    }

    public class FriendInfoRule : IComparer<FriendInfo>
    {
        /// <summary>
        /// A negative result puts a before b, and null on either side counts as equal. Online comes
        /// before offline, then higher VIP level, then higher level; e.g. VIP 5 against VIP 2 gives
        /// 2 - 5 = -3, so the VIP 5 friend comes first. The ushort values are promoted to int
        /// before subtracting.
        /// </summary>
        public int Compare(FriendInfo a, FriendInfo b)
        {
            if (null == a || null == b)
            {
                return 0;
            }
            if (a.IsOnline != b.IsOnline)
            {
                return a.IsOnline ? -1 : 1;
            }
            if (a.VipLevel != b.VipLevel)
            {
                return b.VipLevel - a.VipLevel;
            }
            return b.Level - a.Level;
        }
    }
    public class FriendInfo
    {
        private uint m_RoleID;
        private string m_Name;
        private Sex_Type m_Sex;
        private byte m_Constellation;
        private ushort m_Level;
        private string m_CityName;
        //0代表无状态，1表示请求，2表示等待验证，3表示拒绝
        private FriendState m_State;
        private ushort m_VIPLevel;
        private bool m_bHideVIP;
        private bool m_IsOnline;
        private uint m_Time;
        private string m_DGName;
        private bool m_IsNew;
        private string m_Comment;

        /// <summary>
        /// Head frame id, set only by the constructors.
        /// </summary>
        public uint frameID { get; private set; }

        /// <summary>
        /// Builds from the friend-list structure. It is the only constructor that fills Comment and
        /// reads State from the server.
        /// </summary>
        public FriendInfo(CFriendBaseInfo baseInfo)
        {
            m_RoleID = baseInfo.basePlayerInfo.m_nRoleID;
            m_Name = baseInfo.basePlayerInfo.m_strName;
            m_Sex = (Sex_Type)baseInfo.basePlayerInfo.m_nSex;
            m_Constellation = baseInfo.basePlayerInfo.m_nConstellation;
            m_Level = baseInfo.basePlayerInfo.m_nLev;
            m_CityName = baseInfo.basePlayerInfo.m_strCity;
            m_State = (FriendState)baseInfo.m_nState;
            m_VIPLevel = baseInfo.basePlayerInfo.m_nVipLev;
            m_bHideVIP = baseInfo.basePlayerInfo.m_bHideVIP;
            m_IsOnline = baseInfo.m_bIsOnline;
            m_Time = baseInfo.m_nTime;
            m_DGName = baseInfo.basePlayerInfo.m_strDanceGroupName;
            m_Comment = baseInfo.m_strComment;
            frameID = baseInfo.basePlayerInfo.m_nHeadFrame;
        }

        /// <summary>
        /// Does not set State, IsOnline, LeftTime or Comment, so they keep their defaults.
        /// </summary>
        public FriendInfo(BasePlayerInfo baseInfo)
        {
            m_RoleID = baseInfo.m_nRoleID;
            m_Name = baseInfo.m_strName;
            m_Sex = (Sex_Type)baseInfo.m_nSex;
            m_Constellation = baseInfo.m_nConstellation;
            m_Level = baseInfo.m_nLev;
            m_CityName = baseInfo.m_strCity;
            m_VIPLevel = baseInfo.m_nVipLev;
            m_bHideVIP = baseInfo.m_bHideVIP;
            m_DGName = baseInfo.m_strDanceGroupName;
            frameID = baseInfo.m_nHeadFrame;
        }

        /// <summary>
        /// Builds from a dance group member and forces State to Idle. A null info leaves every
        /// field at its default, and Constellation is never set here.
        /// </summary>
        public FriendInfo(RedefineDanceGroupMember info)
        {
            if (null != info)
            {
                DanceGroupMember po = info.memberInfo;
                m_RoleID = po.m_nRoleID;
                m_Name = po.m_strName;
                m_Level = po.m_nLev;
                m_VIPLevel = po.m_nVipLev;
                m_bHideVIP = po.m_bHideVIP;
                m_Time = po.m_nOfflineTime;
                m_IsOnline = po.m_bOnline;
                m_State = FriendState.Idle;
                m_Sex = (Sex_Type)po.m_nSex;
                m_DGName = info.danceGroupName;
                m_CityName = info.memberInfo.m_strCity;
                frameID = po.m_nHeadFrame;
            }
        }

        /// <summary>
        /// Sets none of Constellation, State or Comment.
        /// </summary>
        public FriendInfo(OtherPlayerInfo data)
        {
            m_RoleID = data.RoleID;
            m_Name = data.Name;
            m_Level = data.Level;
            m_VIPLevel = data.VipLevel;
            m_bHideVIP = data.IsHideVIP;
            m_Sex = data.RoleSex;
            m_CityName = data.CityName;
            m_IsOnline = data.IsOnline;
            m_Time = data.OffTime;
            m_DGName = data.DanceGroupName;
            frameID = data.HeadFrame;
        }

        public uint RoleID
        {
            get { return m_RoleID; }
        }
        public string Name
        {
            get { return m_Name; }
        }
        public Sex_Type Sex
        {
            get { return m_Sex; }
        }
        public byte Constellation
        {
            get { return m_Constellation; }
        }
        public ushort Level
        {
            get { return m_Level; }
        }

        public bool IsHideVIP
        {
            get { return m_bHideVIP; }
        }
        /// <summary>
        /// Stores the raw city key and localizes it on each read.
        /// </summary>
        public string CityName
        {
            get { return Localization.Get(m_CityName); }
        }
        public ushort VipLevel
        {
            get { return m_VIPLevel; }
        }
        public bool IsOnline { get { return m_IsOnline; } set { m_IsOnline = value; } }
        /// <summary>
        /// Returns the stored time value as is, without any formatting.
        /// </summary>
        public uint LeftTime
        {
            get { return m_Time; }
        }

        public string DGName
        {
            get { return m_DGName; }
        }

        public FriendState State { get { return m_State; } }
        /// <summary>
        /// No constructor sets this flag; only callers change it.
        /// </summary>
        public bool IsNew {
            get { return m_IsNew; }
            set { m_IsNew = value; }
        }

        public string Comment {
            get {return m_Comment;}
            set { m_Comment = value; }
        }
    }
}
