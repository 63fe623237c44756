/*
 * Decodes a couple's record from the network and answers per-role questions about it; a small
 * record of a ring in use is also decoded here. CCoupleInfo reads sixteen fields in a fixed order.
 * Its lookup methods compare a role ID against the stored male and female IDs, checking the male
 * ID first, and return that side's name, declaration, hide flag or hide end time.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using UnityEngine;
namespace JallaRa
{
    public class CCoupleInfo
    {
        public uint m_nDBIndexID = 0;   // 情侣ID (DB侧是唯一的
        public uint m_nMaleID = 0;      // 男主ID
        public uint m_nFemaleID = 0;    // 女主ID
        public byte m_nCoupleSex = 0;      // 性别  0为男性 1为女性    
        public int m_nIntimacy = 0;     // 亲密度
        public uint m_nCoupleDate = 0;     // 结成情侣日期
        public uint m_nMarriageDate = 0;   // 结婚日期
        public string m_strMaleName;    // 男主名字
        public string m_strFemaleName;  // 女主名字
        public string m_strMaleDeclaration;     // 男主爱的宣言
        public string m_strFemaleDeclaration;     // 女主爱的宣言

        public bool m_maleHide = false;         // 男主屏蔽状态
        public uint m_maleHideCD = 0;           // 男主屏蔽状态结束时间
        public bool m_femaleHide = false;       // 女主屏蔽状态
        public uint m_femaleHideCD = 0;         // 女主屏蔽状态结束时间
        uint m_nCoupleID = 0;
        public CCoupleInfo()
        {
        }
        /// <summary>
        /// Decodes at once, so the buffer must be positioned at the start of a couple record.
        /// </summary>
        public CCoupleInfo(NetReadBuffer buffer)
        {
            DoDecode(buffer);
        }
        public void DoDecode(NetReadBuffer buffer)
        {
            m_nDBIndexID = buffer.GetUInt();
            m_nMaleID = buffer.GetUInt();
            m_nFemaleID = buffer.GetUInt();
            m_nCoupleSex = buffer.GetByte();
            m_nIntimacy = buffer.GetInt();
            m_nCoupleDate = buffer.GetUInt();
            m_nMarriageDate = buffer.GetUInt();
            m_strMaleName = buffer.GetUTF8String();
            m_strFemaleName = buffer.GetUTF8String();
            m_strMaleDeclaration = buffer.GetUTF8String();
            m_strFemaleDeclaration = buffer.GetUTF8String();
            m_maleHide = buffer.GetBool();
            m_maleHideCD = buffer.GetUInt();
            m_femaleHide = buffer.GetBool();
            m_femaleHideCD = buffer.GetUInt();
            // This is the last field of the record; it is stored privately and read so that the
            // buffer ends past the whole record.
            m_nCoupleID = buffer.GetUInt();
        }
        /// <summary>
        /// Returns the other partner's ID when myId is either partner. With male 100 and female
        /// 200, myId 200 gives coupleId 100 and true, while myId 300 gives 0 and false.
        /// </summary>
        public bool TryGetCoupleId(uint myId, out uint coupleId)
        {
            var bMaleId = myId == m_nMaleID;
            if (m_nMaleID == myId || m_nFemaleID == myId)
            {
                coupleId = bMaleId ? m_nFemaleID : m_nMaleID;
                return true;
            }
            else
            {
                coupleId = 0;
                return false;
            }
        }

        /// <summary>
        /// A role that is neither partner gets an empty string rather than null, together with
        /// false.
        /// </summary>
        public bool TryGetName(uint roleId, out string name)
        {
            if (roleId == m_nMaleID)
            {
                name = m_strMaleName;
                return true;
            }
            else if (roleId == m_nFemaleID)
            {
                name = m_strFemaleName;
                return true;
            }
            else
            {
                name = "";
                return false;
            }
        }

        /// <summary>
        /// A role that is neither partner reads as not hidden, and GetCoupleHideCD below returns 0
        /// for it.
        /// </summary>
        public bool GetCoupleHide(uint roleId)
        {
            if (roleId == m_nMaleID)
            {
                return m_maleHide;
            }
            else if (roleId == m_nFemaleID)
            {
                return m_femaleHide;
            }
            return false;
        }
        public uint GetCoupleHideCD(uint roleId)
        {
            if (roleId == m_nMaleID)
            {
                return m_maleHideCD;
            }
            else if (roleId == m_nFemaleID)
            {
                return m_femaleHideCD;
            }
            return 0;
        }
        /// <summary>
        /// Single means the DB index is 0, whatever the partner IDs hold.
        /// </summary>
        public bool IsSingle { get { return m_nDBIndexID == 0; } }

        public bool TryGetDeclaration(uint roleId, out string declaration)
        {
            if (roleId == m_nMaleID)
            {
                declaration = m_strMaleDeclaration;
                return true;
            }
            else if (roleId == m_nFemaleID)
            {
                declaration = m_strFemaleDeclaration;
                return true;
            }
            else
            {
                declaration = "";
                return false;
            }
        }
        /// <summary>
        /// True only for the stored male ID; any other role, whether partner or not, gives false.
        /// </summary>
        public bool IsMale(uint roleId)
        {
            return m_nMaleID == roleId;
        }
    }
    public class CoupleUsedRing
    {
        public long m_nItemID;  // 戒指InstID
        public uint m_nCoupleID;// 情侣ID
        public string m_strCoupleName; // 情侣名字
        public bool DoDecode(NetReadBuffer buffer)
        {
            // Reads a 64-bit item instance ID, then the partner ID, then a prefixed string;
            // DoDecode always returns true.
            m_nItemID = buffer.GetInt64();
            m_nCoupleID = buffer.GetUInt();
            m_strCoupleName = buffer.GetPerfixString();
            return true;
        }
    }

}
