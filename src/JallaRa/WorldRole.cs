/*
 * Holds the client-side records for another player's profile and decodes them from server buffers.
 * COtherRoleInfo.doDecode first lets BasePlayerInfo read its block. It then reads its own fields,
 * equipment, sprites, presents and several id lists in one fixed sequence, and each nested type
 * consumes its own bytes from the shared buffer in between. BeautifyInfo separately decodes the
 * decorated and unlocked beautify items for each type, and later lets the client add unlocked
 * items without duplicates.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using UnityEngine.SceneManagement;
using JallaRa;

namespace JallaRa {
public class BasePlayerInfo {
    public uint m_nRoleID;
    public byte m_nSex;
    public string m_strName;
    public byte m_nVipLev;

    public bool m_bHideVIP;
    public ushort m_nLev;

    public uint m_nDanceGroupId;
    public string m_strDanceGroupName;
    public string m_strBirthDay;
    public byte m_nConstellation;
    public string m_strCity;

    public uint m_nHeadFrame;
    public byte m_nMood;

    public uint m_nNameColor;

    public uint m_nMaxClothMagnificence;
    public uint m_nTotalClothMagnificence;
    public uint m_nCurClothMagnificence;
    public Dictionary<byte, uint> m_mapMaxClothType;

    /// <summary>
    /// Reads the fields in a fixed wire order. Strings are variable length, so every field after
    /// the name depends on the reads before it being in sequence.
    /// </summary>
    public void doDecode(NetReadBuffer DataIn) {
        m_nRoleID = DataIn.GetUInt();
        m_nSex = DataIn.GetByte();
        m_strName = DataIn.GetPerfixString();
        m_nVipLev = DataIn.GetByte();
        m_bHideVIP = DataIn.GetBool();
        m_nLev = DataIn.GetUShort();
        m_nDanceGroupId = DataIn.GetUInt();
        m_strDanceGroupName = DataIn.GetPerfixString();
        m_strBirthDay = DataIn.GetPerfixString();
        m_nConstellation = DataIn.GetByte();
        m_strCity = DataIn.GetPerfixString();

        m_nHeadFrame = DataIn.GetUInt();
        m_nMood = DataIn.GetByte();
        m_nNameColor = DataIn.GetUInt();

        m_nMaxClothMagnificence = DataIn.GetUInt();
        m_nTotalClothMagnificence = DataIn.GetUInt();
        m_nCurClothMagnificence = DataIn.GetUInt();
        // The cloth-type map is a ushort count followed by that many byte-type and uint-value
        // pairs; a repeated type makes Dictionary.Add throw.
        ushort cnt = DataIn.GetUShort();
        // The map is rebuilt on each decode, so a second decode does not merge with the first.
        m_mapMaxClothType = new Dictionary<byte, uint>();
        for (int i = 0; i < cnt; ++i) {

            byte type = DataIn.GetByte();
            uint val = DataIn.GetUInt();
            m_mapMaxClothType.Add(type, val);
        }
    }

    /// <summary>
    /// Writes the leading fields in the same order doDecode reads them and stops at the name color,
    /// so it covers only the fields before the magnificence values.
    /// </summary>
    public void doEncode(NetWriteBuffer DataOut) {
        DataOut.PutUInt(m_nRoleID);
        DataOut.PutByte(m_nSex);
        DataOut.PutString(m_strName);
        DataOut.PutByte(m_nVipLev);
        DataOut.PutBool(m_bHideVIP);
        DataOut.PutUShort(m_nLev);
        DataOut.PutUInt(m_nDanceGroupId);
        DataOut.PutString(m_strDanceGroupName);
        DataOut.PutString(m_strBirthDay);
        DataOut.PutByte(m_nConstellation);
        DataOut.PutString(m_strCity);

        DataOut.PutUInt(m_nHeadFrame);
        DataOut.PutByte(m_nMood);
        DataOut.PutUInt(m_nNameColor);
    }
};

public class COtherRoleInfo {

    public BasePlayerInfo basePlayerInfo = new BasePlayerInfo();
    /// <summary>
    /// m_ListEquip and m_SpriteList are created with the object and never cleared, so decoding
    /// twice into one instance appends again, and a repeated equipment id makes Dictionary.Add
    /// throw.
    /// </summary>
    public Dictionary<uint, ItemDiscolor> m_ListEquip = new Dictionary<uint, ItemDiscolor>();
    public List<SpriteBase> m_SpriteList = new List<SpriteBase>();

    public byte m_nConstellation;

    // Data
    public byte m_ModelID;
    public int m_nCurLine;
    public uint m_nRoomId; //房间id 等于0就不再房间
    public byte m_nRoomType; //房间类型


    public uint m_nCoupleID; //情侣
    public uint m_nCoupleDate; //情侣日期
    public uint m_nMarriageDate; //结婚日期
    public byte m_nCoupleSex; //x0: 女  x1: 男
    public ushort m_nRingID; //戒指
    public byte m_nUsingStarSkill; //正在使用的星技
    public string m_strSign;
    public string m_strCoupleName;
    public bool m_bIsOnline; // 是否在线

    public uint m_nPopularity;
    public uint m_nWealth;
    public uint m_nTime;
    public List<PresentDB> Presents;

    public List<uint> m_listCoupleActions;
    public List<uint> m_listAchievement;
    public List<ushort> m_listBeautifyCard;
    public List<byte> m_listBadge;
    public uint m_nTheme;
    public uint m_nBackground;

    public List<PlayerPopularity> m_setPopularityRank;

    public uint m_nHorseCardID;
    public void doDecode(NetReadBuffer DataIn) {
        // The base block must come first; its length depends on its strings and cloth map, so the
        // reads below start wherever it stopped.
        basePlayerInfo.doDecode(DataIn);

        // A second constellation byte is read here, separate from the one inside the base block.
        m_nConstellation = DataIn.GetByte();

        m_ModelID = DataIn.GetByte();
        m_nCurLine = DataIn.GetInt();
        m_nRoomId = DataIn.GetUInt();
        m_nRoomType = DataIn.GetByte();
        // Equipment is a ushort count of entries, each a uint key followed by an ItemDiscolor
        // record that decodes itself.
        ushort cnt = DataIn.GetUShort();
        if (cnt > 0) {
            for (ushort i = 0; i < cnt; i++) {
                uint nEquipID = DataIn.GetUInt();
                ItemDiscolor pEquip = new ItemDiscolor();
                pEquip.doDecode(DataIn);
                m_ListEquip.Add(nEquipID, pEquip);
            }
        }

        m_nCoupleID = DataIn.GetUInt();
        m_nCoupleDate = DataIn.GetUInt();
        m_nMarriageDate = DataIn.GetUInt();
        m_nCoupleSex = DataIn.GetByte();
        m_nRingID = DataIn.GetUShort();
        ushort nSpriteCount = DataIn.GetUShort();
        for (int i = 0; i < nSpriteCount; ++i) {
            SpriteBase pPair = new SpriteBase();
            pPair.doDecode(DataIn);
            m_SpriteList.Add(pPair);
        }

        m_nUsingStarSkill = DataIn.GetByte();
        m_strSign = DataIn.GetPerfixString();
        m_strCoupleName = DataIn.GetPerfixString();
        m_bIsOnline = DataIn.GetBool();
        m_nPopularity = DataIn.GetUInt();
        m_nWealth = DataIn.GetUInt();
        m_nTime = DataIn.GetUInt();
        // Presents and the lists below are rebuilt on each decode. Each section has a ushort count
        // prefix, so an empty section is just a zero count.
        Presents = new List<PresentDB>();
        ushort presentCount = DataIn.GetUShort();
        for (int i = 0; i < presentCount; ++i) {
            PresentDB present = new PresentDB(DataIn);
            Presents.Add(present);
        }

        m_listCoupleActions = new List<uint>();
        ushort count = DataIn.GetUShort();
        for (int i = 0; i < count; i++) {
            uint id = DataIn.GetUInt();
            m_listCoupleActions.Add(id);
        }

        m_listAchievement = new List<uint>();
        // The count is read once, in the loop initializer, before the first id.
        for(ushort i = 0,n = DataIn.GetUShort(); i < n;i++)
        {
            uint id = DataIn.GetUInt();
            m_listAchievement.Add(id);
        }

        m_listBeautifyCard = new List<ushort>();
        for (ushort i = 0, n = DataIn.GetUShort(); i < n; i++)
        {
            ushort id = DataIn.GetUShort();
            m_listBeautifyCard.Add(id);
        }

        m_listBadge = new List<byte>();
        // Badges are single bytes, unlike the uint and ushort ids above.
        for (ushort i = 0, n = DataIn.GetUShort(); i < n; i++)
        {
            byte id = DataIn.GetByte();
            m_listBadge.Add(id);
        }

        m_nTheme = DataIn.GetUInt();
        m_nBackground = DataIn.GetUInt();

        m_setPopularityRank = new List<PlayerPopularity>();
        // Reuses cnt for the popularity-rank count; each PlayerPopularity reads its own record
        // from the buffer.
        cnt =DataIn.GetUShort();
        for (ushort i = 0; i < cnt; ++i)
        {
            PlayerPopularity popuInfo = new PlayerPopularity(DataIn);
            m_setPopularityRank.Add(popuInfo);
        }

        m_nHorseCardID = DataIn.GetUInt();
    }
}

public class PresentDB {
    public uint m_nPresentID;
    public uint m_nCount;

    /// <summary>
    /// Reads the id and then the count straight from the buffer, so constructing one advances the
    /// stream past one present record.
    /// </summary>
    public PresentDB(NetReadBuffer dataIn) {
        m_nPresentID = dataIn.GetUInt();
        m_nCount = dataIn.GetUInt();
    }
}

public class BeautifyInfo
{
    /// <summary>
    /// Maps a beautify type to the single id decorated for it.
    /// </summary>
    public Dictionary<byte, ushort> m_decoratedDic = new Dictionary<byte, ushort>();
    /// <summary>
    /// Maps a beautify type to the ids unlocked for it; AddUnlockItem keeps each list free of
    /// repeats.
    /// </summary>
    public Dictionary<byte, List<ushort>> m_unlockedDic = new Dictionary<byte, List<ushort>>();
    public void doDecode(NetReadBuffer DataIn)
    {
        ushort cnt = DataIn.GetUShort();
        for (int i = 0; i < cnt; ++i)
        {
            // C# evaluates arguments left to right, so the byte key is read before the ushort
            // value, matching the wire order; a repeated key makes Add throw.
            m_decoratedDic.Add(DataIn.GetByte(), DataIn.GetUShort());
        }
        // The second section is a count of types, each followed by its own ushort count of ids.
        cnt = DataIn.GetUShort();
        for (int i = 0; i < cnt; ++i)
        {
            byte type = DataIn.GetByte();
            List<ushort> beauList = new List<ushort>();
            ushort cnt1 = DataIn.GetUShort();
            for (int j = 0; j < cnt1; ++j)
            {
                beauList.Add(DataIn.GetUShort());
            }
            m_unlockedDic.Add(type, beauList);
        }
    }

    /// <summary>
    /// Appends id to the type's list only if it is absent, creating the list on first use. Example:
    /// if type 2 holds [5], adding 5 changes nothing and adding 7 gives [5, 7]; adding to type 3
    /// when it has no entry creates a list holding just that id.
    /// </summary>
    public void AddUnlockItem(byte type, ushort id)
    {
        if (m_unlockedDic.ContainsKey(type))
        {
            List<ushort> list = m_unlockedDic[type];
            foreach (var i in list)
            {
                if (i == id)
                {
                    return;
                }
            }
            list.Add(id);
        }
        else
        {
            List<ushort> list = new List<ushort>();
            list.Add(id);
            m_unlockedDic[type] = list;
        }
    }
}
}
