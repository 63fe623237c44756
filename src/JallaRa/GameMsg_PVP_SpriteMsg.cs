/*
 * Defines the messages exchanged with the server for a sprite PVP match: login, start, skills,
 * show-time sequences, speed and auto toggles, buffs, rank and health syncs, game end and exit.
 * C2P classes hold values set by the caller and write them in a fixed order in doEncode. P2C
 * classes start empty through their static CreateMsg factory and fill their fields in doDecode.
 * The small helper classes decode nested records from the same buffer; lists are prefixed by a
 * ushort count. Each read and write order must match the peer's layout exactly, because a
 * misplaced field shifts every value read after it.
 */
using System.Collections.Generic;
using ClientData;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// Login request for the match. Team and role ids are fixed at construction because both fields
    /// are private and have no setters.
    /// </summary>
    public class GameMsg_C2P_PVP_Sprite_GameLogin : GameMsgBase
    {
        private uint m_nTeamID = 0;
        private uint m_nRoleID = 0;

        public GameMsg_C2P_PVP_Sprite_GameLogin(uint teamID, uint roleID)
            : base(GameMsgType.MSG_C2P_PVP_Sprite_GameLogin)
        {
            m_nTeamID = teamID;
            m_nRoleID = roleID;
        }
        /// <summary>
        /// Writes the team id and then the role id as two uints. This is the same order in which
        /// GameLoginRes reads its pair back.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTeamID);
            DataOut.PutUInt(m_nRoleID);
            return true;
        }
    }

    /// <summary>
    /// Login reply. Its public fields stay 0 until doDecode runs on an instance obtained from
    /// CreateMsg.
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_GameLoginRes : GameMsgBase
    {
        public uint m_nTeamID = 0;//地球仪阵营id
        public uint m_nRoleID = 0;//地球仪角色id

        public GameMsg_P2C_PVP_Sprite_GameLoginRes() : base(GameMsgType.MSG_P2C_PVP_Sprite_GameLoginRes)
        {
        }

        /// <summary>
        /// Reads the team id before the role id; swapping the two reads would silently exchange the
        /// ids, because both have the same type.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nTeamID = DataIn.GetUInt();
            m_nRoleID = DataIn.GetUInt();
            return true;
        }

        /// <summary>
        /// Returns a fresh, empty instance typed as GameMsgBase, so a caller can create it without
        /// naming the concrete class; the fields are filled afterwards by doDecode.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_GameLoginRes();
        }
    }

    /// <summary>
    /// Match start notice whose only payload is one UTF-8 string.
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_StartGame : GameMsgBase
    {
        public string msg;
        public GameMsg_P2C_PVP_Sprite_StartGame() : base(GameMsgType.MSG_P2C_PVP_Sprite_StartGame)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The string consumes its own encoded length from the buffer; nothing else follows it
            // in this message.
            msg = DataIn.GetUTF8String();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_StartGame();
        }
    }

    /// <summary>
    /// Request with no payload: doEncode writes nothing and reports success, so the message type
    /// alone carries the meaning.
    /// </summary>
    public class GameMsg_C2P_PVP_Sprite_WaitToStart : GameMsgBase
    {
        public GameMsg_C2P_PVP_Sprite_WaitToStart() : base(GameMsgType.MSG_C2P_PVP_Sprite_WaitToStart)
        {

        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_P2C_PVP_Sprite_StartToBattle : GameMsgBase
    {
        public float m_nBossAtkSpeed;//boss的攻速，攻击的时间间隔，单位s
        /// <summary>
        /// Members decoded from the battle start message, in the order the server listed them.
        /// </summary>
        public List<SpriteTeamRoleInfo> m_listMember;

        public GameMsg_P2C_PVP_Sprite_StartToBattle() : base(GameMsgType.MSG_P2C_PVP_Sprite_StartToBattle)
        {
        }
        
        /// <summary>
        /// Reads the boss timing value first, then a ushort member count, then that many
        /// SpriteTeamRoleInfo records, each decoding three uints. A count of 0 leaves an empty list
        /// rather than null.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The wire value is divided by 10000 and then inverted, so a larger value gives a
            // shorter interval. For example, 20000 becomes 2.0, giving 0.5. A value of 10000 gives
            // 1.0. A value of 0 divides 1f by 0f and yields float positive infinity, with no
            // exception.
            m_nBossAtkSpeed =1f/(DataIn.GetUInt()/10000f);
            m_listMember = new List<SpriteTeamRoleInfo>();
            // Because the count is a ushort, the list holds at most 65535 members.
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                SpriteTeamRoleInfo role = new SpriteTeamRoleInfo();
                role.doDecode(DataIn);
                m_listMember.Add(role);
            }
            return true;
        }
        
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_StartToBattle();
        }
    }

    /// <summary>
    /// Skill use request. All four values are supplied through the constructor, and the pos
    /// parameter is copied into m_nPos.
    /// </summary>
    public class GameMsg_C2P_PVP_Sprite_SkillAct : GameMsgBase
    {
        public uint m_nTeamID;//地球仪阵营id
        public uint m_nRoleID;//地球仪角色id
        public uint m_nSkillID;
        public byte m_nPos;

        public GameMsg_C2P_PVP_Sprite_SkillAct(uint m_nTeamID, uint m_nRoleID, uint m_nSkillID,byte pos) : base(GameMsgType.MSG_C2P_PVP_Sprite_SkillAtc)
        {
            this.m_nTeamID = m_nTeamID;
            this.m_nRoleID = m_nRoleID;
            this.m_nSkillID = m_nSkillID;
            this.m_nPos = pos;
        }

        /// <summary>
        /// Writes team id, role id and skill id as uints, followed by the position as a single
        /// byte.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTeamID);
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutUInt(m_nSkillID);
            DataOut.PutByte(m_nPos);
            return true;
        }
    }

    /// <summary>
    /// 请求复活
    /// </summary>
    public class GameMsg_C2P_PVP_SpriteReborn : GameMsgBase
    {
        public GameMsg_C2P_PVP_SpriteReborn() : base(GameMsgType.MSG_C2P_PVP_Sprite_Reborn)
        {
        }

        /// <summary>
        /// Consumes no bytes, so the buffer position is unchanged after this message.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2P_PVP_SpriteReborn();
        }
    }

    /// <summary>
    /// Revival reply with no payload; its arrival alone is the signal.
    /// </summary>
    public class MSG_P2C_PVP_Sprite_RebornRes : GameMsgBase
    {
        public MSG_P2C_PVP_Sprite_RebornRes() : base(GameMsgType.MSG_P2C_PVP_Sprite_RebornRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new MSG_P2C_PVP_Sprite_RebornRes();
        }
    }

    /// <summary>
    /// boss秀
    /// </summary>
    public class GameMsg_C2P_PVP_Sprite_BossShowTimeQTE : GameMsgBase
    {
        public uint m_nTeamID;//地球仪阵营id
        public uint m_nRoleID;//地球仪角色id
        public byte m_nQteType;//QTE状态 (0:点击左边，1:点击中间，2:点击右边，3:点击开始，4:超时，5:点击下次)
        
        public GameMsg_C2P_PVP_Sprite_BossShowTimeQTE() : base(GameMsgType.MSG_C2P_PVP_Sprite_BossShowTimeQTE)
        {
        }
        /// <summary>
        /// Writes team id and role id as uints, then the QTE state as one byte.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTeamID);
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutByte(m_nQteType);
            return true;
        }
    }

    //英雄秀开始
    public class GameMsg_C2P_PVP_Sprite_RoleShowTimeStart : GameMsgBase
    {
        public uint m_nTeamID;//地球仪阵营id
        public uint m_nRoleID;//地球仪角色id
        public GameMsg_C2P_PVP_Sprite_RoleShowTimeStart() : base(GameMsgType.MSG_C2P_PVP_Sprite_RoleShowTimeStart)
        {
        }
        
        /// <summary>
        /// Writes the team id before the role id, the same order used by the other C2P requests in
        /// this group.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTeamID);
            DataOut.PutUInt(m_nRoleID);
            return true;
        }
    }

    //英雄开始秀回应
    public class GameMsg_P2C_PVP_Sprite_RoleShowTimeStartRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nRoleID;//地球仪角色id
        /// <summary>
        /// Read with GetByte, so the value ranges 0 to 255 regardless of the f prefix in the name.
        /// </summary>
        public byte m_fMp;
        public uint m_nStartTime;//秀开始时间
        public GameMsg_P2C_PVP_Sprite_RoleShowTimeStartRes() : base(GameMsgType.MSG_P2C_PVP_Sprite_RoleShowTimeStartRes)
        {
        }
        /// <summary>
        /// Reads four fields in order: msg code, role id, the byte-sized mp, and start time. Here
        /// mp sits before the start time, whereas SyncBossShowTimeStart reads it after.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_nMsgCode = DataIn.GetUInt();
            this.m_nRoleID = DataIn.GetUInt();
            this.m_fMp = DataIn.GetByte();
            this.m_nStartTime = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_RoleShowTimeStartRes();
        }
    }

    //英雄秀攻击
    public class GameMsg_C2P_PVP_Sprite_RoleShowTimeAttack : GameMsgBase
    {
        public uint m_nTeamID;//地球仪阵营id
        public uint m_nRoleID;//地球仪角色id
        public GameMsg_C2P_PVP_Sprite_RoleShowTimeAttack() : base(GameMsgType.MSG_C2P_PVP_Sprite_RoleShowTimeAttack)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTeamID);
            DataOut.PutUInt(m_nRoleID);
            return true;
        }
    }

    //设置快进
    public class GameMsg_C2P_PVP_Sprite_SetGameSpeed : GameMsgBase
    {
        public uint m_nTeamID;//地球仪阵营id
        public uint m_nRoleID;//地球仪角色id
        public byte m_nSpeed;
        public GameMsg_C2P_PVP_Sprite_SetGameSpeed() : base(GameMsgType.MSG_C2P_PVP_Sprite_SetGameSpeed)
        {
        }

        /// <summary>
        /// Writes team id and role id as uints, then the speed byte.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTeamID);
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutByte(m_nSpeed);
            return true;
        }
    }

    //设置快进回应
    public class GameMsg_P2C_PVP_Sprite_SetGameSpeedRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nSpeed;
        public GameMsg_P2C_PVP_Sprite_SetGameSpeedRes() : base(GameMsgType.MSG_P2C_PVP_Sprite_SetGameSpeedRes)
        {
        }
        /// <summary>
        /// Reads the msg code first, then the speed byte.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_nMsgCode = DataIn.GetUInt();
            this.m_nSpeed = DataIn.GetByte();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SetGameSpeedRes();
        }
    }

    /// <summary>
    /// Toggles automatic play for one role.
    /// </summary>
    public class GameMsg_C2P_PVP_Sprite_AutoGame : GameMsgBase
    {
        public uint m_nTeamID;//地球仪阵营id
        public uint m_nRoleID;//地球仪角色id
        public bool m_bAuto;
        public GameMsg_C2P_PVP_Sprite_AutoGame() : base(GameMsgType.MSG_C2P_PVP_Sprite_AutoGame)
        {
        }

        /// <summary>
        /// The flag is written with PutBool, and the replies read it back with GetBool.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTeamID);
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutBool(m_bAuto);
            return true;
        }
    }

    public class GameMsg_P2C_PVP_Sprite_AutoGameRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public bool m_bAuto;
        public GameMsg_P2C_PVP_Sprite_AutoGameRes() : base(GameMsgType.MSG_P2C_PVP_Sprite_AutoGameRes)
        {
        }
        /// <summary>
        /// Reads the msg code, then the auto flag, in that order.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_nMsgCode = DataIn.GetUInt();
            this.m_bAuto = DataIn.GetBool();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_AutoGameRes();
        }
    }
    /// <summary>
    /// Sends a flag in m_blAtk alongside the team and role ids during role show time.
    /// </summary>
    public class GameMsg_C2P_PVP_Sprite_RoleShowTimeLongAtk : GameMsgBase
    {
        public uint m_nTeamID;//地球仪阵营id
        public uint m_nRoleID;//地球仪角色id
        public bool m_blAtk;
        public GameMsg_C2P_PVP_Sprite_RoleShowTimeLongAtk() : base(GameMsgType.MSG_C2P_PVP_Sprite_RoleShowTimeLongAtk)
        {
        }

        /// <summary>
        /// Same layout as the auto request: two uints followed by one bool.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTeamID);
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutBool(m_blAtk);
            return true;
        }
    }

    /// <summary>
    /// One damage record. Both values are ushorts, so each ranges 0 to 65535.
    /// </summary>
    public class SpriteRankHurt
    {
        public ushort m_nHurt;//地球仪怪物掉血
        public ushort m_nBlastHurt;//地球仪怪物爆炸掉血
        /// <summary>
        /// Reads normal damage before blast damage; both are ushorts, so reversing them would go
        /// unnoticed at the type level.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nHurt = DataIn.GetUShort();
            m_nBlastHurt = DataIn.GetUShort();
            return true;
        }
    }

    /// <summary>
    /// Shared record for one skill hit. SyncWarRankNpc and SyncWarRank embed it directly, with no
    /// count prefix in front of it.
    /// </summary>
    public class SpriteRankInfo
    {
        public uint m_nOwerID;
        public uint m_nSkillID;
        public byte m_nPos;
        public List<SpriteRankHurt> m_listHurt;
        /// <summary>
        /// Reads the owner id, skill id and position byte, then a ushort count of damage records.
        /// For example, a count of 3 adds three SpriteRankHurt entries, which is six ushorts read
        /// in total.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            this.m_nOwerID = DataIn.GetUInt();
            this.m_nSkillID = DataIn.GetUInt();
            this.m_nPos = DataIn.GetByte();
            this.m_listHurt = new List<SpriteRankHurt>();
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                SpriteRankHurt node = new SpriteRankHurt();
                node.doDecode(DataIn);
                this.m_listHurt.Add(node);
            }
            return true;
        }
    }
    /// <summary>
    /// Monster update: total hp, followed by one rank record.
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_SyncWarRankNpc : GameMsgBase
    {
        public uint m_nHp;//地球仪怪物总共血量
        public SpriteRankInfo spriteRankInfo;

        public GameMsg_P2C_PVP_Sprite_SyncWarRankNpc() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncWarRankNpc)
        {
        }
        /// <summary>
        /// Replaces spriteRankInfo with a new object on every decode, so a reference held from an
        /// earlier decode keeps the old values.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_nHp = DataIn.GetUInt();
            spriteRankInfo= new SpriteRankInfo();
            this.spriteRankInfo.doDecode(DataIn);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncWarRankNpc();
        }
    }

    /// <summary>
    /// Team member status made of three uints: role id, hp and treat value. SyncWarRank and
    /// SyncRoleReplyBlood both use it.
    /// </summary>
    public class SpriteTeamRole
    {
        public uint m_nRoleID;
        public uint m_nHp;
        public uint m_nTreatValue;

        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nHp = DataIn.GetUInt();
            m_nTreatValue = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// Member record for battle start. It differs from SpriteTeamRole in its third field, which is
    /// converted to a float interval instead of being kept as a uint.
    /// </summary>
    public class SpriteTeamRoleInfo
    {
        public uint m_nRoleID;
        public uint m_nHp;
        public float m_nAtkSpeed;

        
        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nHp = DataIn.GetUInt();
            // Uses the same conversion as the boss interval. For example, 5000 becomes 0.5, giving
            // 2.0; a value of 0 gives positive infinity.
            m_nAtkSpeed = 1f / (DataIn.GetUInt() / 10000f);
            return true;
        }
    }
    /// <summary>
    /// Carries team status together with one rank record, in that order.
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_SyncWarRank : GameMsgBase
    {
        public List<SpriteTeamRole> m_listMember;
        public SpriteRankInfo m_nRankInfo;

        public GameMsg_P2C_PVP_Sprite_SyncWarRank() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncWarRank)
        {
        }
        
        /// <summary>
        /// The member list comes before the rank record. Reading them in the other order would
        /// treat a member's fields as a rank header.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort count = DataIn.GetUShort();
            // The list is pre-sized to the decoded count, so adding the members does not
            // reallocate it.
            m_listMember = new List<SpriteTeamRole>(count);
            for (int i = 0; i < count; i++)
            {
                SpriteTeamRole mem = new SpriteTeamRole();
                mem.doDecode(DataIn);
                m_listMember.Add(mem);
            }

            m_nRankInfo = new SpriteRankInfo();
            m_nRankInfo.doDecode(DataIn);
            return true;
        }
        
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncWarRank();
        }
    }

    /// <summary>
    /// Mp update for one role, with mp as a single byte.
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_SyncTeamRole : GameMsgBase
    {
        public uint m_nRoleID;//地球仪角色id
        public byte m_fMp;

        public GameMsg_P2C_PVP_Sprite_SyncTeamRole() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncSyncTeamRole)
        {
        }
        /// <summary>
        /// Reads the role id first, then the mp byte.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_fMp = DataIn.GetByte();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncTeamRole();
        }
    }

        //地球仪删除buff
    public class GameMsg_P2C_PVP_Sprite_SyncDelBuff : GameMsgBase
    {
        public List<SpriteExpireBuffInfo> spriteExpireBuffInfo;

        public GameMsg_P2C_PVP_Sprite_SyncDelBuff() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncDelBuff)
        {
        }
        
        /// <summary>
        /// A ushort count is followed by that many SpriteExpireBuffInfo records. A count of 0
        /// leaves an empty list.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            spriteExpireBuffInfo = new List<SpriteExpireBuffInfo>();
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                SpriteExpireBuffInfo info = new SpriteExpireBuffInfo();
                info.doDecode(DataIn);
                spriteExpireBuffInfo.Add(info);
            }
            return true;
        }
        
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncDelBuff();
        }
    }

    //地球仪增加buff
    public class GameMsg_P2C_PVP_Sprite_SyncAddBuff : GameMsgBase
    {
        public List<SpriteSkillBuffInfo> m_listBuff;

        public GameMsg_P2C_PVP_Sprite_SyncAddBuff() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncAddBuff)
        {
        }
        
        /// <summary>
        /// Creates a new list on each decode, so buffs from an earlier decode never carry over.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_listBuff = new List<SpriteSkillBuffInfo>();
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                SpriteSkillBuffInfo info = new SpriteSkillBuffInfo();
                info.doDecode(DataIn);
                m_listBuff.Add(info);
            }
            return true;
        }
        
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncAddBuff();
        }
    }

    /// <summary>
    /// Boss show-time start: skill id, start time and mp.
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_SyncBossShowTimeStart : GameMsgBase
    {
        public uint m_nSkillID;
        public uint m_nStartTime;
        public byte m_fMp;

        public GameMsg_P2C_PVP_Sprite_SyncBossShowTimeStart() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncBossShowTimeStart)
        {
        }
        /// <summary>
        /// Mp is read last here; in RoleShowTimeStartRes it sits before the start time.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nSkillID = DataIn.GetUInt();
            m_nStartTime = DataIn.GetUInt();
            m_fMp = DataIn.GetByte();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncBossShowTimeStart();
        }
    }

    // 同步英雄走马灯结束
    public class GameMsg_P2C_PVP_Sprite_SyncRoleShowTimeEnd : GameMsgBase
    {
        public uint m_nRoleID;

        public GameMsg_P2C_PVP_Sprite_SyncRoleShowTimeEnd() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncRoleShowTimeEnd)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncRoleShowTimeEnd();
        }
    }

    /// <summary>
    /// Broadcast of the current speed as a single byte, with no msg code, unlike SetGameSpeedRes.
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_SyncSetGameSpeed : GameMsgBase
    {
        public byte m_nSpeed;
        public GameMsg_P2C_PVP_Sprite_SyncSetGameSpeed() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncSetGameSpeed)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nSpeed = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncSetGameSpeed();
        }
    }

    /// <summary>
    /// Broadcast of the auto flag without a msg code.
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_SyncAutoGame : GameMsgBase
    {

        public bool m_bAuto;
        public GameMsg_P2C_PVP_Sprite_SyncAutoGame() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncAutoGame)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_bAuto = DataIn.GetBool();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncAutoGame();
        }
    }

    /// <summary>
    /// End-of-game result as one byte, followed by per-role settlement entries.
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_SyncGameEnd : GameMsgBase
    {
        public byte m_nResult;
        public List<SpriteRoleSettleInfo> m_listInfo;

        public GameMsg_P2C_PVP_Sprite_SyncGameEnd() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncGameEnd)
        {
        }
        
        /// <summary>
        /// Reads the result byte before the ushort count, then that many SpriteRoleSettleInfo
        /// records, each of which decodes itself.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nResult = DataIn.GetByte();
            m_listInfo = new List<SpriteRoleSettleInfo>();
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                SpriteRoleSettleInfo info = new SpriteRoleSettleInfo();
                info.doDecode(DataIn);
                m_listInfo.Add(info);
            }
            return true;
        }
        
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncGameEnd();
        }
    }

    /// <summary>
    /// Request with no payload; encoding writes nothing and always reports success.
    /// </summary>
    public class GameMsg_C2P_PVP_Sprite_WaitToEnd : GameMsgBase
    {
        public GameMsg_C2P_PVP_Sprite_WaitToEnd() : base(GameMsgType.MSG_C2P_PVP_Sprite_WaitToEnd)
        {

        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// Finish notice carrying a single team id.
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_GameFinish : GameMsgBase
    {
        public uint m_nTeamID;//地球仪阵营id
        public GameMsg_P2C_PVP_Sprite_GameFinish() : base(GameMsgType.MSG_P2C_PVP_Sprite_GameFinish)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nTeamID = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_GameFinish();
        }
    }

        /// <summary>
        /// Exit request with no payload.
        /// </summary>
        public class GameMsg_C2P_PVP_Sprite_ExitGame : GameMsgBase
    {
        public GameMsg_C2P_PVP_Sprite_ExitGame() : base(GameMsgType.MSG_C2P_PVP_Sprite_ExitGame)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// Notice identifying the team and role that left the game.
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_SyncExitGame : GameMsgBase
    {
        public uint m_nTeamID;//地球仪阵营id
        public uint m_nRoleID;//地球仪角色id
        public GameMsg_P2C_PVP_Sprite_SyncExitGame() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncExitGame)
        {
        }

        /// <summary>
        /// Unlike the other decoders here, it checks for a null buffer first. In that case it
        /// returns false and leaves both ids at 0.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nTeamID = DataIn.GetUInt();
                m_nRoleID = DataIn.GetUInt();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncExitGame();
        }
    }

    /// <summary>
    /// 同步自由战英雄走马灯
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_SyncAutoGameShowtimeStart : GameMsgBase
    {
        public uint m_nRoleID;
        public uint m_nStartTime;
        public byte m_fMp;
        public GameMsg_P2C_PVP_Sprite_SyncAutoGameShowtimeStart() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncAutoGameShowtimeStart)
        {
        }
        /// <summary>
        /// Reads the role id, start time and mp byte, the same order as SyncBossShowTimeStart but
        /// with a role id in place of the skill id.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nStartTime = DataIn.GetUInt();
            m_fMp = DataIn.GetByte();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncAutoGameShowtimeStart();
        }
    }

    //同步boss秀结束
    public class GameMsg_P2C_PVP_Sprite_SyncBossShowTimeEnd : GameMsgBase
    {

        public GameMsg_P2C_PVP_Sprite_SyncBossShowTimeEnd() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncBossShowTimeEnd)
        {
        }
        /// <summary>
        /// Consumes nothing and always returns true.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncBossShowTimeEnd();
        }
    }

     //同步英雄开始回血
    public class GameMsg_P2C_PVP_Sprite_SyncRoleReplyBlood : GameMsgBase
    {
        public uint m_nSkillID;
        public uint m_nOwerID;
        public byte m_nPos;
        public List<SpriteTeamRole> m_listMember;

        public GameMsg_P2C_PVP_Sprite_SyncRoleReplyBlood() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncRoleReplyBlood)
        {
        }
        /// <summary>
        /// The header matches SpriteRankInfo (skill id, owner id, position), but the fields are
        /// read skill id first. A ushort count of SpriteTeamRole records follows, each with three
        /// uints.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_nSkillID = DataIn.GetUInt();
            this.m_nOwerID = DataIn.GetUInt();
            this.m_nPos = DataIn.GetByte();
            this.m_listMember = new List<SpriteTeamRole>();
            ushort count= DataIn.GetUShort();
            for (int i=0;i< count;i++)
            {
                SpriteTeamRole mem = new SpriteTeamRole();
                mem.doDecode(DataIn);
                this.m_listMember.Add(mem);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncRoleReplyBlood();
        }
    }

    // 同步 辅助技能
    public class GameMsg_P2C_PVP_Sprite_SyncAssistSkill : GameMsgBase
    {
        public uint m_nSkillID;
        public uint m_nOwerID;
        public byte m_nPos;
        public GameMsg_P2C_PVP_Sprite_SyncAssistSkill() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncAssistSkill)
        {
        }
        /// <summary>
        /// Reads the skill id, then the owner id, then the position byte.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_nSkillID = DataIn.GetUInt();
            this.m_nOwerID = DataIn.GetUInt();
            this.m_nPos = DataIn.GetByte();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncAssistSkill();
        }
    }

    /// <summary>
    /// 同步boss加血
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_SyncBossReplayBlood : GameMsgBase
    {
        public uint m_nHp;
        public uint m_nTreatValue;

        public GameMsg_P2C_PVP_Sprite_SyncBossReplayBlood() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncBossReplayBlood)
        {
        }
        /// <summary>
        /// Reads hp and then treat value, as two uints.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nHp = DataIn.GetUInt();
            m_nTreatValue = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncBossReplayBlood();
        }
    }

    /// <summary>
    /// 同步boss怒气
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_SyncBossMpChange : GameMsgBase
    {
        public byte m_fMp;

        public GameMsg_P2C_PVP_Sprite_SyncBossMpChange() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncBossMpChange)
        {
        }
        /// <summary>
        /// Reads a single byte, so the value ranges 0 to 255.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_fMp = DataIn.GetByte();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncBossMpChange();
        }
    }

    /// <summary>
    /// 同步英雄技能攻击
    /// </summary>
    public class GameMsg_P2C_PVP_Sprite_SyncRoleDoSkillAtk : GameMsgBase
    {
        public uint m_nRoleID;
        public uint m_nSkillID;
        public byte m_nPos;

        public GameMsg_P2C_PVP_Sprite_SyncRoleDoSkillAtk() : base(GameMsgType.MSG_P2C_PVP_Sprite_SyncRoleDoSkillAtk)
        {
        }
        /// <summary>
        /// Reads the role id first here, whereas the assist message reads the skill id before the
        /// owner id.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nSkillID = DataIn.GetUInt();
            m_nPos = DataIn.GetByte();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_Sprite_SyncRoleDoSkillAtk();
        }
    }
}
