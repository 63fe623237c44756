/*
 * Decodes the music state: a result code, a keyed set of per-music entries, a list of unsigned int
 * exchange IDs, a list of per-music scores and a trailing one-byte count. Entries are first
 * gathered in a dictionary so scores can be attached by key, and are then laid out in an array
 * ordered by each entry's 1-based index.
 */
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class MusicSacrificePerMusic
    {
        public uint m_nMusicID;
        public byte m_nIndex;
        public byte m_nMusicMode;
        public byte m_nMusicLevel;
        public byte m_nFinishCount;
        public byte m_nBuyCount;
        public uint m_nScore;

        /// <summary>
        /// Reads five fields in wire order; m_nScore is not part of this record and is filled later
        /// from the score section.
        /// </summary>
        public MusicSacrificePerMusic(NetReadBuffer DataIn)
        {
            m_nMusicID = DataIn.GetUInt();
            m_nIndex = DataIn.GetByte();
            m_nMusicMode = DataIn.GetByte();
            m_nMusicLevel = DataIn.GetByte();
            m_nFinishCount = DataIn.GetByte();
            m_nBuyCount = DataIn.GetByte();
        }
    }

    public class GameMsg_S2C_GetActivityMusicInfoRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public MusicSacrificePerMusic[] m_arrayMusic;
        public List<uint> m_setExchange;
        public byte m_nDefalutCount;

        public static GameMsg_S2C_GetActivityMusicInfoRes CreateMsg()
        {
            GameMsg_S2C_GetActivityMusicInfoRes Msg = new GameMsg_S2C_GetActivityMusicInfoRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityMusicInfoRes() : base(GameMsgType.MSG_S2C_GetActivityMusicInfoRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            ushort size = DataIn.GetUShort();
            Dictionary<uint, MusicSacrificePerMusic> mapMusic = new Dictionary<uint, MusicSacrificePerMusic>();
            for (int i = 0; i < size; ++i)
            {
                uint key = DataIn.GetUInt();
                MusicSacrificePerMusic value = new MusicSacrificePerMusic(DataIn);
                // Indexer assignment, so a repeated key overwrites the earlier entry.
                mapMusic[key] = value;
            }

            size = DataIn.GetUShort();
            m_setExchange = new List<uint>();
            for (int i = 0; i < size; ++i)
            {
                m_setExchange.Add(DataIn.GetUInt());
            }

            size = DataIn.GetUShort();
            for (int i = 0; i < size; ++i)
            {
                uint musicID = DataIn.GetUInt();
                uint score = DataIn.GetUInt();
                // Each scored music ID must already be a key from the first section, or the
                // indexer throws KeyNotFoundException.
                mapMusic[musicID].m_nScore = score;
            }

            m_arrayMusic = new MusicSacrificePerMusic[mapMusic.Count];
            foreach (var pair in mapMusic)
            {
                // Index 1 goes to slot 0 and index 3 to slot 2; an index of 0, or one above the
                // entry count, throws IndexOutOfRangeException.
                m_arrayMusic[pair.Value.m_nIndex - 1] = pair.Value;
            }

            m_nDefalutCount = DataIn.GetByte();

            return true;
        }
    }
}
