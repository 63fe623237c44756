/*
 * FunctionSwitchEnumComparer supplies equality and hashing for EFunctionSwitch values by their
 * integer value. RoleInfoData extends CommonPlayerInfo with the local player's profile, currencies
 * and statistics. SerializeAttr fills these fields in a fixed order from a NetReadBuffer and also
 * publishes the time zone to CommonFunc.ServerTimeZone. Some getters supply defaults: a Mood of 0
 * reads as 6, and a missing signature or city becomes localized text. VipLevel is read from the
 * ClientVIP singleton instead of being stored here.
 */
using System;
using JallaRa;
using JallaRa.Network.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace ClientData
{
public class FunctionSwitchEnumComparer : IEqualityComparer<EFunctionSwitch>
{
    public bool Equals(EFunctionSwitch x, EFunctionSwitch y)
    {
        return x == y;
    }

    public int GetHashCode(EFunctionSwitch x)
    {
        // The hash is the enum's integer value, so equal enum values always hash alike.
        return (int)x;
    }
}


public class RoleInfoData : CommonPlayerInfo
{
    private int m_nServerTime;
    /// <summary>
    /// Defaults to 8 until SerializeAttr reads the server's value.
    /// </summary>
    private int m_nTimeZone = 8; //时区

    private string m_strRoleName;
    private uint m_nGold;
    private uint m_nExp;
    private UInt16 m_nLev;
    public uint m_nStylish;
    private uint m_nAPoint;
    private uint m_nLeftRecoverTime;
    private string m_strBirthday;
    private byte m_nConstellation;
    private string m_strSignature;
    private string m_strCity;
    private byte m_nModelIndex;

    private uint m_nGem;
    private uint m_nTotalGem;
    private uint m_nPt;
    private uint m_nHomeCoin;
    private uint m_nActivityPoint;
    private uint m_nDanceGroupCoin;
    private int m_nCurLineID;           //当前线路      小于0 未进入线路
    private bool m_IsCanChangeXingzuo;

    private uint m_nDancePartyPoints;
    private uint m_nPopularity;
    private uint m_nWealth;
    private uint m_CreateTime;
    private uint m_nAccount;

    private uint m_HeadFrame;

    private byte m_Mood;
    /// <summary>
    /// A stored 0 is reported as 6; the field itself keeps 0.
    /// </summary>
    public byte Mood
    {
        get
        {
            if (m_Mood == 0)
                return 6;
            return m_Mood;
        }
        set { m_Mood = value; }
    }

    private List<byte> m_listPermission;
    public List<byte> ListPermission
    {
        get { return m_listPermission; }
    }

    public uint HeadFrame
    {
        get { return m_HeadFrame; }
        set { m_HeadFrame = value; }
    }

    public uint Account
    {
        get { return m_nAccount; }
        set { m_nAccount = value; }
    }

    public uint CreateTime
    {
        get { return m_CreateTime; }
        set { m_CreateTime = value; }
    }

    public uint Wealth
    {
        get { return m_nWealth; }
        set { m_nWealth = value; }
    }
    public uint Popularity
    {
        get { return m_nPopularity; }
        set { m_nPopularity = value; }
    }


    public int CurLineID
    {
        get { return m_nCurLineID; }
    }

    public int ServermTime
    {
        get { return m_nServerTime; }
        set { m_nServerTime = value; }
    }
    public int TimeZone
    {
        get { return m_nTimeZone; }
    }

    public string RoleName
    {
        get { return m_strRoleName; }
        set { m_strRoleName = value; }
    }

    public uint DanceGroupCoin
    {
        get { return m_nDanceGroupCoin; }
        set { m_nDanceGroupCoin = value; }
    }

    public uint GoldCount
    {
        get { return m_nGold; }
        set { m_nGold = value; }
    }

    public uint GemCount
    {
        get { return m_nGem; }
        set { m_nGem = value; }
    }

    public uint PtCount
    {
        get { return m_nPt; }
        set { m_nPt = value; }
    }

    public uint HomeCoinCount
    {
        get { return m_nHomeCoin; }
        set { m_nHomeCoin = value; }
    }

    public uint TotalRechargeGem
    {
        get { return m_nTotalGem; }
        set { m_nTotalGem = value; }
    }

    public uint Exp
    {
        get { return m_nExp; }
        set { m_nExp = value; }
    }

    public UInt16 Level
    {
        get { return m_nLev; }
        set { m_nLev = value; }
    }
    public override UInt16 VipLevel
    {
        get
        {
            return VIPInfo.m_nLevel;
        }
        // The setter ignores the value and only logs an error, because the level always comes from
        // VIPInfo.
        set { Debug.LogError("Don't need to set vip level."); }
    }

    public string Birthday
    {
        get { return m_strBirthday; }
        set { m_strBirthday = value; }
    }
    public byte Constellation
    {
        get { return m_nConstellation; }
        set { m_nConstellation = value; }
    }

    public string Signature
    {
        get
        {
            // Only null triggers the localized default, which is then cached in the field; an
            // empty string is returned as is.
            if (m_strSignature == null)
            {
                m_strSignature = Localization.Get("PersonInfoDefSignature");
            }
            return m_strSignature;
        }
        set { m_strSignature = value; }
    }

    public string City
    {
        get
        {
            // Null or empty both trigger the localized default, which is stored, so setting an
            // empty city is replaced on the next read.
            if (null == m_strCity || "" == m_strCity)
            {
                m_strCity = Localization.Get("PersonInfoDefaultCity");
            }
            return m_strCity;
        }
        set { m_strCity = value; }
    }

    public byte ModelID
    {
        get { return m_nModelIndex; }
    }

    public uint Apt
    {
        get { return m_nAPoint; }
        set { m_nAPoint = value; }
    }
    public uint LeftRecoverTime
    {
        get { return m_nLeftRecoverTime; }
        set { m_nLeftRecoverTime = value; }
    }

    public uint DancePartyPoints
    {
        get { return m_nDancePartyPoints; }
        set { m_nDancePartyPoints = value; }
    }

    private uint m_bNameColorItemID;   /*名字颜色id*/
    public uint NameColorItemID
    {
        get { return m_bNameColorItemID; }
        set { m_bNameColorItemID = value; }
    }

    public uint ActivePoint
    {
        get { return m_nActivityPoint; }
        set { m_nActivityPoint = value; }
    }

    private uint m_Sapphire = 0;
    public uint Sapphire
    {
        get { return m_Sapphire; }
        set { m_Sapphire = value; }
    }


    private uint m_totalClothMagnificence;  //情占总值
    public uint TotalClothMagnificence
    {
        get { return m_totalClothMagnificence; }
        set { m_totalClothMagnificence = value; }
    }

    private uint m_maxClothMagnificence;    //最高单一情占
    public uint MaxClothMagnificence
    {
        get { return m_maxClothMagnificence; }
        set { m_maxClothMagnificence = value; }
    }
    private uint m_nCurClothMagnificence;    //当前情占
    public uint CurClothMagnificence
    {
        get { return m_nCurClothMagnificence; }
        set { m_nCurClothMagnificence = value; }
    }

    private Dictionary<byte, uint> m_mapMaxClothType;
    public Dictionary<byte, uint> MapMaxClothType { get { return m_mapMaxClothType; } }
    /// <summary>
    /// Stores the dictionary reference it is given, so later changes by the caller show through
    /// MapMaxClothType.
    /// </summary>
    public void MaxClothType(Dictionary<byte, uint> dic)
    {
        m_mapMaxClothType = dic;
    }


    private bool m_bBindAccountReward = false;
    public bool BindAccountReward
    {
        get { return m_bBindAccountReward; }
        set { m_bBindAccountReward = value; }
    }

    private Dictionary<byte, uint> m_danceCompanySkill;
    public Dictionary<byte, uint> DanceCompanySkill { get { return m_danceCompanySkill; } }

    //设置角色属性
    public void SerializeAttr(NetReadBuffer wholeInfo)
    {
        // Reads must follow exactly the server's write order; a single missing or extra read
        // shifts every later field.
        m_nServerTime = wholeInfo.GetInt();
        m_nTimeZone = wholeInfo.GetInt();
        // Published to CommonFunc so code outside this class uses the server's time zone.
        Common.CommonFunc.ServerTimeZone = m_nTimeZone;

        m_RoleID = wholeInfo.GetUInt();

        m_strRoleName = wholeInfo.GetPerfixString();

        m_Sex = (Sex_Type)wholeInfo.GetByte();
        m_nGold = wholeInfo.GetUInt();
        m_nExp = wholeInfo.GetUInt();
        m_nLev = wholeInfo.GetUShort();
        m_nStylish = wholeInfo.GetUInt();
        m_nAPoint = wholeInfo.GetUInt();
        m_nLeftRecoverTime = wholeInfo.GetUInt();

        m_strBirthday = wholeInfo.GetPerfixString();
        m_nConstellation = wholeInfo.GetByte();
        m_strSignature = wholeInfo.GetPerfixString();
        m_strCity = wholeInfo.GetPerfixString();

        m_nModelIndex = wholeInfo.GetByte();

        m_nGem = wholeInfo.GetUInt();
        m_nTotalGem = wholeInfo.GetUInt();
        m_nPt = wholeInfo.GetUInt();
        m_nHomeCoin = wholeInfo.GetUInt();
        m_nActivityPoint = wholeInfo.GetUInt();
        m_nCurLineID = wholeInfo.GetInt();
        m_IsCanChangeXingzuo =  wholeInfo.GetBool();

        m_nPopularity = wholeInfo.GetUInt();
        m_nWealth = wholeInfo.GetUInt();
        m_CreateTime = wholeInfo.GetUInt();
        m_nAccount = wholeInfo.GetUInt();

        m_HeadFrame = wholeInfo.GetUInt();
        m_Mood = wholeInfo.GetByte();
        // A ushort count followed by that many permission bytes; the list is replaced on every
        // call.
        var len = wholeInfo.GetUShort();
        m_listPermission = new List<byte>();
        for (int i = 0; i < len; i++)
        {
            m_listPermission.Add(wholeInfo.GetByte());
        }
        // Set through the property, which has no side effects.
        NameColorItemID = wholeInfo.GetUInt();

        m_totalClothMagnificence = wholeInfo.GetUInt();
        m_maxClothMagnificence = wholeInfo.GetUInt();
        m_nCurClothMagnificence = wholeInfo.GetUInt();

        // A ushort count of byte-key and uint-value pairs; a repeated key makes Dictionary.Add
        // throw and stops reading the remaining fields.
        len = wholeInfo.GetUShort();
        m_mapMaxClothType = new Dictionary<byte, uint>();
        for (int i = 0; i < len; i++)
        {
            byte clothType = wholeInfo.GetByte();
            uint value = wholeInfo.GetUInt();
            m_mapMaxClothType.Add(clothType, value);
        }

        // Same layout as the previous map: a count, then byte index and uint value pairs.
        len = wholeInfo.GetUShort();
        m_danceCompanySkill = new Dictionary<byte, uint>();
        for (int i = 0; i < len; i++)
        {
            byte index = wholeInfo.GetByte();
            uint value = wholeInfo.GetUInt();
            m_danceCompanySkill.Add(index, value);
        }

        // The final field of the record.
        m_bBindAccountReward = wholeInfo.GetBool();
    }

    public bool GetPermissionIsOpen(PermissionType type)
    {
        // False while SerializeAttr has not run; otherwise it checks whether the type's byte value
        // is in the permission list.
        return ListPermission != null && ListPermission.Contains((byte)type);
    }


    /// <summary>
    /// Read from the singleton on each access, so it always reflects ClientVIP's current info.
    /// </summary>
    public CVIPUpdateInfo VIPInfo { get { return CSingleton<ClientVIP>.Singleton.VIPInfo; } }
}
}
