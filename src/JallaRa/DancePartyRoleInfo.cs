/*
 * Decodes a player's dance-party song records and per-day role data. DancePartyMusicRecord reads
 * one fixed record: song ID, difficulty, two flags, score and grade. DancePartyRoleInfo reads
 * three scalars and then two ushort-counted sections in that order: a gift ID list and a map from
 * song to highest difficulty. Each doDecode returns true without checking the buffer.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对歌曲记录
    /// </summary>
    public class DancePartyMusicRecord
    {
        public uint m_nMusicID; //歌曲ID
        public byte m_nStarLevel; //歌曲难度
        public bool m_bAC; //是否AC
        public bool m_bAP; //是否AP
        public uint m_nScore; //最高得分
        public byte m_nGrade; //最高评级

        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nMusicID = DataIn.GetUInt();
            m_nStarLevel = DataIn.GetByte();
            m_bAC = DataIn.GetBool();
            m_bAP = DataIn.GetBool();
            m_nScore = DataIn.GetUInt();
            m_nGrade = DataIn.GetByte();

            return true;
        }
    }

    public class DancePartyMusicRecordData
    {
        /// <summary>
        /// The key is a byte rather than the uint song ID, and the map starts empty.
        /// </summary>
        public Dictionary<byte, DancePartyMusicRecord> dicInfo = new Dictionary<byte, DancePartyMusicRecord>();
    }

    /// <summary>
    /// 舞动派对角色数据
    /// </summary>
    public class DancePartyRoleInfo
    {
        public uint m_nStartTime; //本日舞动开始时间
        public byte m_nFreeNum; //舞动免费次数
        public uint m_nScore; //累计获得舞力
        public List<uint> m_nGiftIDs;  //已领取的礼包列表
        public Dictionary<uint, byte> m_mapMusicStarLevel; //各曲目游玩过的最高难度

        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nStartTime = DataIn.GetUInt();
            m_nFreeNum = DataIn.GetByte();
            m_nScore = DataIn.GetUInt();
            ushort nCount = DataIn.GetUShort();
            m_nGiftIDs = new List<uint>();
            for (int i = 0; i < nCount; i++)
            {
                uint giftID = DataIn.GetUInt();
                m_nGiftIDs.Add(giftID);
            }
            m_mapMusicStarLevel = new Dictionary<uint, byte>();
            // This second count reuses nCount, so it can be read only after the gift loop has
            // consumed every gift ID. For example, counts of 2 and 1 mean two uint gift IDs, then
            // one entry of a uint song ID and a byte level.
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                uint nMusicID = DataIn.GetUInt();
                byte nStarLevel = DataIn.GetByte();
                m_mapMusicStarLevel.Add(nMusicID, nStarLevel);
            }

            return true;
        }
    }
}
