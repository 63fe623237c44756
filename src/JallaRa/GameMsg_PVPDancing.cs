/*
 * Defines the team PVP dance messages: creating, joining and leaving a team, inviting players,
 * starting and cancelling matchmaking, choosing music, entering the room, receiving rewards,
 * dissolving the room and syncing robot scores. Client-to-server classes store their constructor
 * arguments and write them in doEncode. Server-to-client classes are built empty by CreateMsg and
 * filled by doDecode. Replies start with a four-byte signed result code; in several of them the
 * remaining fields are present only when that code is 0, and otherwise keep their defaults. Team
 * state arrives as a PVPTeamInfo, both in the create and enter replies and in team notices that
 * need no request.
 */
using System;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
//舞会PVP
    public class GameMsg_C2S_PVP_CreateTeam : GameMsgBase
    {
        EPVPType pvpType;

        public GameMsg_C2S_PVP_CreateTeam(EPVPType pvpType) : base(GameMsgType.MSG_C2S_PVP_CreateTeam)
        {
            this.pvpType = pvpType;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The enum is narrowed to one byte on the wire, so only values from 0 to 255 are
            // carried intact.
            DataOut.PutByte((byte) pvpType);
            return true;
        }
    }

    public class GameMsg_S2C_PVP_CreateTeamRes : GameMsgBase
    {
        public int m_nMsgCode;
        /// <summary>
        /// Created in the field initializer, so it is never null, even on a failed reply where
        /// nothing is decoded into it.
        /// </summary>
        public PVPTeamInfo pvpTeamInfo = new PVPTeamInfo();

        public GameMsg_S2C_PVP_CreateTeamRes() : base(GameMsgType.MSG_S2C_PVP_CreateTeamRes)
        {
        }


        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetInt();
            // Team data follows only on success. With a non-zero code the buffer is not read
            // further, and pvpTeamInfo keeps its default state.
            if (m_nMsgCode == 0)
            {
                pvpTeamInfo.doDecode(DataIn);
            }

            return true;
        }


        /// <summary>
        /// Returned as GameMsgBase, so callers must cast to reach the decoded fields.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PVP_CreateTeamRes();
        }
    }


    public class GameMsg_C2S_PVP_EnterTeam : GameMsgBase
    {
        /// <summary>
        /// Leader whose team is to be joined, written as four bytes.
        /// </summary>
        uint m_LeaderId;

        public GameMsg_C2S_PVP_EnterTeam(uint leaderId) : base(GameMsgType.MSG_C2S_PVP_EnterTeam)
        {
            this.m_LeaderId = leaderId;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_LeaderId);
            return true;
        }
    }

    public class GameMsg_S2C_PVP_EnterTeamRes : GameMsgBase
    {
        public int m_nMsgCode;
        public PVPTeamInfo pvpTeamInfo = new PVPTeamInfo();

        public GameMsg_S2C_PVP_EnterTeamRes() : base(GameMsgType.MSG_S2C_PVP_EnterTeamRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetInt();
            // Uses the same success-only layout as the create reply.
            if (m_nMsgCode == 0)
            {
                pvpTeamInfo.doDecode(DataIn);
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PVP_EnterTeamRes();
        }
    }


    public class GameMsg_C2S_PVP_LeaveTeam : GameMsgBase
    {
        public GameMsg_C2S_PVP_LeaveTeam() : base(GameMsgType.MSG_C2S_PVP_LeaveTeam)
        {
        }

        /// <summary>
        /// No payload; the message type alone asks to leave the team.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_PVP_LeaveTeamRes : GameMsgBase
    {
        public int m_nMsgCode;

        public GameMsg_S2C_PVP_LeaveTeamRes() : base(GameMsgType.MSG_S2C_PVP_LeaveTeamRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The result code is the only field this reply carries.
            m_nMsgCode = DataIn.GetInt();

            return true;
        }


        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PVP_LeaveTeamRes();
        }
    }


    public class GameMsg_C2S_PVP_GetInviteeList : GameMsgBase
    {
        public GameMsg_C2S_PVP_GetInviteeList() : base(GameMsgType.MSG_C2S_PVP_GetInviteeList)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_PVP_GetInviteeListRes : GameMsgBase
    {
        /// <summary>
        /// Initialized once here and cleared at the start of every doDecode.
        /// </summary>
        public List<InviteeInfo> playerInfos = new List<InviteeInfo>();

        public GameMsg_S2C_PVP_GetInviteeListRes() : base(GameMsgType.MSG_S2C_PVP_GetInviteeListRes)
        {
        }


        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Clearing first keeps a reused instance from mixing in invitees from an earlier
            // decode.
            playerInfos.Clear();
            // The count is two bytes on the wire and is widened to UInt32 before the loop.
            UInt32 num = DataIn.GetUShort();
            for (int i = 0; i < (int) num; i++)
            {
                InviteeInfo mem = new InviteeInfo();
                mem.doDecode(DataIn);
                playerInfos.Add(mem);
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PVP_GetInviteeListRes();
        }
    }

    public class GameMsg_C2S_PVP_InvitePlayer : GameMsgBase
    {
        List<uint> ids;

        public GameMsg_C2S_PVP_InvitePlayer(List<uint> invitedIDs) : base(GameMsgType.MSG_C2S_PVP_InvitePlayer)
        {
            // Stored by reference, so it must be non-null when the message is encoded.
            ids = invitedIDs;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            var count = ids.Count;
            // Written as a two-byte count followed by a four-byte id per player; ids [10, 20] give
            // 2, 10, 20.
            DataOut.PutUShort((ushort) count);
            for (int i = 0; i < count; i++)
            {
                DataOut.PutUInt(ids[i]);
            }

            return true;
        }
    }

    public class GameMsg_S2C_PVP_InvitePlayerRes : GameMsgBase
    {
        public int m_nMsgCode;

        public GameMsg_S2C_PVP_InvitePlayerRes() : base(GameMsgType.MSG_S2C_PVP_InvitePlayerRes)
        {
        }


        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetInt();
            return true;
        }


        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PVP_InvitePlayerRes();
        }
    }


    public class GameMsg_S2C_PVP_NotifyInvited : GameMsgBase
    {
        public uint m_LeaderId;
        public byte m_Sex;
        public byte m_Type;
        public string m_Nick;
        public GameMsg_S2C_PVP_NotifyInvited() : base(GameMsgType.MSG_S2C_PVP_NotifyInvited)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Read in fixed order: the leader id, two single bytes, then the UTF-8 nickname last.
            m_LeaderId = DataIn.GetUInt();
            m_Sex = DataIn.GetByte();
            m_Type = DataIn.GetByte();
            m_Nick = DataIn.GetUTF8String();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PVP_NotifyInvited();
        }
    }


    public class GameMsg_C2S_PVP_StartMatch : GameMsgBase
    {
        List<byte> m_Mode;

        public GameMsg_C2S_PVP_StartMatch(List<byte> mode) : base(GameMsgType.MSG_C2S_PVP_StartMatch)
        {
            m_Mode = mode;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Modes go out as a two-byte count followed by one byte each; for modes [1, 3] the
            // payload is 2, 1, 3.
            var count = m_Mode.Count;
            DataOut.PutUShort((ushort) count);
            for (int i = 0; i < count; i++)
            {
                DataOut.PutByte(m_Mode[i]);
            }

            return true;
        }
    }

    public class GameMsg_S2C_PVP_StartMatchRes : GameMsgBase
    {
        public int m_nMsgCode;

        public GameMsg_S2C_PVP_StartMatchRes() : base(GameMsgType.MSG_S2C_PVP_StartMatchRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PVP_StartMatchRes();
        }
    }

    public class GameMsg_C2S_PVP_CancelMatch : GameMsgBase
    {
        public GameMsg_C2S_PVP_CancelMatch() : base(GameMsgType.MSG_C2S_PVP_CancelMatch)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }


    public class GameMsg_S2C_PVP_CancelMatchRes : GameMsgBase
    {
        public int m_nMsgCode;

        public GameMsg_S2C_PVP_CancelMatchRes() : base(GameMsgType.MSG_S2C_PVP_CancelMatchRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetInt();
            return true;
        }


        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PVP_CancelMatchRes();
        }
    }

    public class GameMsg_S2C_PVP_NotifyTeam : GameMsgBase
    {
        /// <summary>
        /// Team update pushed by the server. Unlike the replies, it has no result code and decodes
        /// the team straight away.
        /// </summary>
        public PVPTeamInfo pvpTeamInfo = new PVPTeamInfo();

        public GameMsg_S2C_PVP_NotifyTeam() : base(GameMsgType.MSG_S2C_PVP_NotifyTeam)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            pvpTeamInfo.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PVP_NotifyTeam();
        }
    }


    public class GameMsg_C2S_PVP_SelectMusic : GameMsgBase
    {
        uint m_MusicId;
        bool m_Robot;

        public GameMsg_C2S_PVP_SelectMusic(uint musicId, bool isRobot) : base(
            GameMsgType.MSG_C2S_PVP_SelectMusic)
        {
            m_MusicId = musicId;
            m_Robot = isRobot;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_MusicId);
            // The music id is written first, then the robot flag.
            DataOut.PutBool(m_Robot);
            return true;
        }
    }

    public class GameMsg_S2C_PVP_SelectMusicRes : GameMsgBase
    {
        public int m_nMsgCode;
        public uint m_MusicId;
        public bool m_Robot;

        public GameMsg_S2C_PVP_SelectMusicRes() : base(GameMsgType.MSG_S2C_PVP_SelectMusicRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetInt();
            // The music id and robot flag are present only on success; on failure they stay 0 and
            // false.
            if (m_nMsgCode == 0)
            {
                m_MusicId = DataIn.GetUInt();
                m_Robot = DataIn.GetBool();
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PVP_SelectMusicRes();
        }
    }


    public class GameMsg_C2S_PVP_EnterRoom : GameMsgBase
    {

        public GameMsg_C2S_PVP_EnterRoom() : base(
            GameMsgType.MSG_C2S_PVP_EnterRoom)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_PVP_EnterRoomRes : GameMsgBase
    {
        public int m_nMsgCode;
        public string m_IpAdd;
        public ushort m_Port;
        public uint m_nTeamID;
        /// <summary>
        /// Maps each robot id to its list of score bytes. It is initialized once and is not cleared
        /// by doDecode.
        /// </summary>
        public Dictionary<uint, List<byte>> m_RobotScore = new Dictionary<uint, List<byte>>();

        public GameMsg_S2C_PVP_EnterRoomRes() : base(GameMsgType.MSG_S2C_PVP_EnterRoomRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetInt();
            if (m_nMsgCode == 0)
            {
                // The score map comes before the address, port and team id, so the whole map must
                // be consumed before those fields are read.
                var num = DataIn.GetUShort();
                for (int i = 0; i < num; i++)
                {
                    uint id = DataIn.GetUInt();
                    ushort count = DataIn.GetUShort();
                    List<byte> scores = new List<byte>();
                    for (int j = 0; j < count; j++)
                    {
                        byte score = DataIn.GetByte();
                        scores.Add(score);     
                    }
                    // The bytes of a repeated id have already been read above, so the buffer stays
                    // aligned, and the first list is kept. For entries (7,[1,2]) then (7,[3]), the
                    // map holds 7 → [1,2].
                    if (!m_RobotScore.ContainsKey(id))
                    {
                        m_RobotScore.Add(id, scores);
                    }
                }

                // Connection details for the room, read after the score map.
                m_IpAdd = DataIn.GetUTF8String();
                m_Port = DataIn.GetUShort();
                m_nTeamID = DataIn.GetUInt();
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PVP_EnterRoomRes();
        }
    }


    public class GameMsg_S2C_PVP_Reward : GameMsgBase
    {
        public byte m_Index;
        public byte m_DrawNum;
        /// <summary>
        /// Neither list is cleared in doDecode, so decoding should go into a fresh instance from
        /// CreateMsg.
        /// </summary>
        public List<RewardItemElem> m_Rewards = new List<RewardItemElem>();
        public List<DancingResult> m_DanceResult = new List<DancingResult>();

        public GameMsg_S2C_PVP_Reward() : base(GameMsgType.MSG_S2C_PVP_Reward)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Layout: count-prefixed rewards, then the index byte and the draw count byte, then
            // count-prefixed dance results.
            ushort size = DataIn.GetUShort();
            for (int i = 0; i < size; i++)
            {
                RewardItemElem mem_elem = new RewardItemElem();
                mem_elem.doDecode(DataIn);
                m_Rewards.Add(mem_elem);
            }
            m_Index = DataIn.GetByte();
            m_DrawNum = DataIn.GetByte();

            size = DataIn.GetUShort();
            for (int i = 0; i < size; i++)
            {
                DancingResult mem_elem = new DancingResult();
                mem_elem.doDecode(DataIn);
                m_DanceResult.Add(mem_elem);
            }

            // Results are put in ascending m_nPlace order, so places 3, 1, 2 come out as 1, 2, 3.
            // List.Sort is not stable, so entries with equal places may end up in any order.
            m_DanceResult.Sort((DancingResult s1, DancingResult s2) =>
            {
                return s1.m_nPlace.CompareTo(s2.m_nPlace);
            });
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PVP_Reward();
        }
    }

    public class GameMsg_C2S_PVP_DissRoom : GameMsgBase
    {
        /// <summary>
        /// Sent as a single bool, which is the whole payload.
        /// </summary>
        bool m_RewardDiss;
        public GameMsg_C2S_PVP_DissRoom(bool diss) : base(GameMsgType.Msg_C2S_PVP_DissRoom)
        {
            m_RewardDiss = diss;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_RewardDiss);
            return true;
        }
    }
    public class GameMsg_S2C_PVP_DissRoomRes : GameMsgBase
    {
        public int m_nMsgCode;
        public GameMsg_S2C_PVP_DissRoomRes() : base(GameMsgType.Msg_S2C_PVP_DissRoomRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PVP_DissRoomRes();
        }
    }

    public class GameMsg_C2S_PVP_SyncRobotScore : GameMsgBase
    {
        ushort m_Round;
        bool m_IsEnd;
        /// <summary>
        /// The constructor replaces this empty map with its argument, so robotScore must be
        /// non-null when the message is encoded.
        /// </summary>
        Dictionary<uint, PVPRobotScoreInfo> m_RobotScore = new Dictionary<uint, PVPRobotScoreInfo>();

        public GameMsg_C2S_PVP_SyncRobotScore(Dictionary<uint,PVPRobotScoreInfo> robotScore, ushort round, bool isEnd) : base(GameMsgType.MSG_C2S_PVP_SyncRobotScore)
        {
            m_RobotScore = robotScore;
            m_Round = round;
            m_IsEnd = isEnd;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A two-byte count goes first, then for each robot its four-byte id and whatever
            // PVPRobotScoreInfo.doEncode writes. The round and end flag follow the map, so the
            // reader must consume every entry first.
            DataOut.PutUShort((ushort)m_RobotScore.Count);
            // Entries are written in the Dictionary's enumeration order.
            foreach (var pair in m_RobotScore)
            {
                DataOut.PutUInt(pair.Key);
                pair.Value.doEncode(DataOut);
            }
            DataOut.PutUShort(m_Round);
            DataOut.PutBool(m_IsEnd);

            return true;
        }
    }
}
