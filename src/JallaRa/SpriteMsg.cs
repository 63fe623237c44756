/*
 * Defines plain data records read from, and partly written to, the network buffer: a sprite
 * record, a skill entry, a team slot, a team holding a counted list of slots, and a role summary
 * with two counted lists. None of them derive from GameMsgBase, so the caller must invoke their
 * doDecode at the right position in the buffer. Each list count is a ushort read just before its
 * elements.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa {
    /// <summary>
    /// 灵骸数据定义
    /// </summary>
    public class SpriteBase {
        public string m_strID = null;
        public uint m_nTypeID = 0;
        public byte m_nState = 0;
        public string m_strName = null;
        public ushort m_nLevel = 0;
        public uint m_nExp = 0;
        public ushort m_nSatiety = 0;
        public bool m_bBreak = false;
        public bool m_bLock = false;
        public bool m_bTeam = false;

        /// <summary>
        /// Writes the fields in the same order doDecode reads them: ID, type, state, name, level,
        /// exp, satiety and three bools. Strings go out through PutString and come back in through
        /// GetPerfixString.
        /// </summary>
        public bool doEncode(NetWriteBuffer DataOut){
            DataOut.PutString(m_strID);
            DataOut.PutUInt(m_nTypeID);
            DataOut.PutByte(m_nState);
            DataOut.PutString(m_strName);
            DataOut.PutUShort(m_nLevel);
            DataOut.PutUInt(m_nExp);
            DataOut.PutUShort(m_nSatiety);
            DataOut.PutBool(m_bBreak);
            DataOut.PutBool(m_bLock);
            DataOut.PutBool(m_bTeam);
            return true;
        }
        public bool doDecode(NetReadBuffer DataIn) {
            // This is the only decoder here that checks for a null buffer: given null, it returns
            // false and leaves every field unchanged.
            if(DataIn != null) {
                m_strID = DataIn.GetPerfixString();
                m_nTypeID = DataIn.GetUInt();
                m_nState = DataIn.GetByte();
                m_strName = DataIn.GetPerfixString();
                m_nLevel = DataIn.GetUShort();
                m_nExp = DataIn.GetUInt();
                m_nSatiety = DataIn.GetUShort();
                m_bBreak = DataIn.GetBool();
                m_bLock = DataIn.GetBool();
                m_bTeam = DataIn.GetBool();
                return true;
            }
            return false;
        }
    }

    public class SpriteSkill {
        public string m_strSpriteID = null;
        public uint m_nGroupID = 0;
        public uint m_nSkillID = 0;
        public byte m_nSkillLevel = 0;
        public bool doDecode(NetReadBuffer DataIn) {
            m_strSpriteID = DataIn.GetPerfixString();
            m_nGroupID = DataIn.GetUInt();
            m_nSkillID = DataIn.GetUInt();
            m_nSkillLevel = DataIn.GetByte();
            return true;
        }
    }

    public class SpriteTeamBase {
        public string m_strSpriteID = null;
        public uint m_nTypeID = 0;
        public byte m_nPos = 0;

        public bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutString(m_strSpriteID);
            DataOut.PutUInt(m_nTypeID);
            DataOut.PutByte(m_nPos);
            return true;
        }

        /// <summary>
        /// Reads sprite ID, type ID and position in the same order doEncode writes them.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn) {
            m_strSpriteID = DataIn.GetPerfixString();
            m_nTypeID = DataIn.GetUInt();
            m_nPos = DataIn.GetByte();
            return true;
        }
    }

    public class SpriteTeam {
        public byte m_nTeamID = 0;
        public bool m_bEquip = false;
        public string m_strAddValues = null;
        public List<SpriteTeamBase> m_listSprite = new List<SpriteTeamBase>();

        public bool doDecode(NetReadBuffer DataIn) {
            m_nTeamID = DataIn.GetByte();
            m_bEquip = DataIn.GetBool();
            m_strAddValues = DataIn.GetPerfixString();
            // The slots follow the team header. A count of 3 reads three SpriteTeamBase records in
            // turn, and zero leaves m_listSprite empty.
            ushort nCount = DataIn.GetUShort();
            for (int nLoop = 0; nLoop < nCount; nLoop++) {
                SpriteTeamBase rInfo = new SpriteTeamBase();
                rInfo.doDecode(DataIn);
                this.m_listSprite.Add(rInfo);
            }
            return true;
        }
    }

    public class SpriteRole {
        public byte m_nLevel = 0;
        public uint m_nExp = 0;
        public byte m_nGatherNum = 0;
        public uint m_nPower = 0;
        public List<byte> m_nBreakLv = new List<byte>();
        public List<uint> m_setChapter = new List<uint>();

        /// <summary>
        /// Computed during doDecode rather than read from the buffer.
        /// </summary>
        public bool IsBreakLv = false;
        public uint m_LastTime = 0;

        public bool doDecode(NetReadBuffer DataIn) {
            m_nLevel = DataIn.GetByte();
            m_nExp = DataIn.GetUInt();
            m_nGatherNum = DataIn.GetByte();
            m_nPower = DataIn.GetUInt();
            ushort nCount = DataIn.GetUShort();
            for(int nLoop = 0; nLoop < nCount; nLoop++) {
                this.m_nBreakLv.Add(DataIn.GetByte());
            }
            // Set only after the break-level list has been read. It is true when the current level
            // is in that list: level 10 with list {10, 20} gives true, and level 11 gives false.
            IsBreakLv = m_nBreakLv.Contains(m_nLevel);
            // nCount is reused here and now governs the uint chapter list that follows.
            nCount = DataIn.GetUShort();
            for(int nLoop = 0; nLoop < nCount; nLoop++) {
                this.m_setChapter.Add(DataIn.GetUInt());
            }

            return true;
        }
    }
}
