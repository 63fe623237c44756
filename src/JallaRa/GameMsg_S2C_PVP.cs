/*
 * Defines the client's PVP sprite-team, random-room and chat network messages and the record types
 * nested inside them. C2S classes hold request values and write them with doEncode into a
 * NetWriteBuffer. S2C classes rebuild server replies with doDecode, and their static CreateMsg
 * factories return empty instances for that. The helper classes (PVPTeamInfo, PVPMusic,
 * CasualBattlePlayerInfo, OfflineChatMsg, OfflineChatContent) decode nested blocks from the same
 * buffer. Every read consumes the buffer in sequence, so the field order here must match the
 * server's layout exactly. One read out of order shifts every field that follows it.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System.Collections.Generic;

namespace JallaRa
{
	/// <summary>
	/// 同步机器人一段分数变化
	/// </summary>
	public class GameMsg_S2C_PVP_SyncRobotScoreRes : GameMsgBase
	{
		public ushort m_Round = 0;  // 新加的字段，表示当前是第几轮BabyDanceClient结算
        public bool m_IsEnd = false;    // 是否是一局的最后段分数，如果是的话更新为最终结果
		/// <summary>
		/// Keyed by robot id. When an id repeats within one message, the first score block is kept.
		/// </summary>
		public Dictionary<uint, PVPRobotScoreInfo> m_RobotScore = new Dictionary<uint, PVPRobotScoreInfo>();

		public GameMsg_S2C_PVP_SyncRobotScoreRes() : base(GameMsgType.MSG_S2C_PVP_SyncRobotScoreRes) {}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Wire layout: a ushort count, then that many pairs of (uint robot id, score block),
			// then a ushort round and a bool end flag. The round and the flag come after the list,
			// so the loop must consume every entry before they can be read.
			ushort nCount = DataIn.GetUShort();
			for (int i = 0; i < nCount; ++i)
			{
				uint robotId = DataIn.GetUInt();
				PVPRobotScoreInfo scoreInfo = new PVPRobotScoreInfo();
				// The block is decoded before the duplicate check so the buffer still advances
				// past it. A duplicate id's data is read and then dropped.
				scoreInfo.doDecode(DataIn);
				if (!m_RobotScore.ContainsKey(robotId))
					m_RobotScore.Add(robotId, scoreInfo);
			}
            m_Round = DataIn.GetUShort();
            m_IsEnd = DataIn.GetBool();
            return true;
		}

		/// <summary>
		/// Returns a new, empty message. doDecode only adds to m_RobotScore, so decoding into a
		/// reused instance would keep the entries from the earlier message.
		/// </summary>
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_SyncRobotScoreRes();
		}
	}

	/// <summary>
	/// 查询组队列表
	/// </summary>
	public class GameMsg_C2S_PVP_Sprite_TeamList : GameMsgBase
	{
		private ushort m_nPage;
		private byte m_nCount;
		/// <summary>
		/// Chapter ids the team list is filtered by. The list must not be null, because doEncode
		/// reads its Count.
		/// </summary>
		private List<uint> m_setChapter;
		public GameMsg_C2S_PVP_Sprite_TeamList(ushort page, byte count, List<uint> chapters) : base(GameMsgType.MSG_C2S_PVP_Sprite_TeamList)
		{
			m_nPage = page;
			m_nCount = count;
			m_setChapter = chapters;
		}

		/// <summary>
		/// Layout: ushort page, byte page size, ushort chapter count, then one uint per chapter id.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_nPage);
			DataOut.PutByte(m_nCount);
			// Count is cast to ushort and the loop runs to the cast value, so the prefix and the
			// number of ids written stay equal. For example, 70000 chapters gives a prefix of
			// 4464, and only the first 4464 ids are sent.
			ushort nCount = (ushort)m_setChapter.Count;
			DataOut.PutUShort(nCount);
			for (int i = 0; i < nCount; ++i)
			{
				DataOut.PutUInt(m_setChapter[i]);
			}
			return true;
		}
	}

	/// <summary>
	/// 查询组队列表消息回复
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_TeamListRes : GameMsgBase
	{
		public ushort m_nPage;
		public List<ClientData.SpriteTeamInfo> m_listTeams = new List<ClientData.SpriteTeamInfo>();

		public GameMsg_S2C_PVP_Sprite_TeamListRes() : base(GameMsgType.MSG_S2C_PVP_Sprite_TeamListRes){}

		/// <summary>
		/// Reads the echoed page, then a ushort team count, then one block per team, each parsed by
		/// SpriteTeamInfo.doDecode.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nPage = DataIn.GetUShort();
			ushort nCount = DataIn.GetUShort();
			for (int i = 0; i < nCount; ++i)
			{
				ClientData.SpriteTeamInfo team = new ClientData.SpriteTeamInfo();
				team.doDecode(DataIn);
				m_listTeams.Add(team);
			}
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_TeamListRes();
		}
	}

	/// <summary>
	/// 创建组队
	/// </summary>
	public class GameMsg_C2S_PVP_Sprite_CreateTeam : GameMsgBase
	{
		/// <summary>
		/// Shared settings object. Its own encoder writes it, and CreateTeam and ChangeTeam both
		/// use it.
		/// </summary>
		private ClientData.CreateSpriteTeamBase m_set;
		private byte m_nPresetID;
		public GameMsg_C2S_PVP_Sprite_CreateTeam(ClientData.CreateSpriteTeamBase teamBase, byte presentID) : base(GameMsgType.MSG_C2S_PVP_Sprite_CreateTeam)
		{
			m_set = teamBase;
			m_nPresetID = presentID;
		}

		/// <summary>
		/// The settings block comes first and the preset byte last. ChangeTeam sends the same block
		/// without the trailing byte.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			m_set.doEncode(DataOut);
			DataOut.PutByte(m_nPresetID);
			return true;
		}
	}

	/// <summary>
	/// 创建组队回复
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_CreateTeamRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public GameMsg_S2C_PVP_Sprite_CreateTeamRes() : base(GameMsgType.MSG_S2C_PVP_Sprite_CreateTeamRes){}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// The whole payload is one uint result code. The other replies here that hold only
			// m_nMsgCode decode the same way.
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_CreateTeamRes();
		}
	}

	/// <summary>
	/// 进入房间
	/// </summary>
	public class GameMsg_C2S_PVP_Sprite_EnterTeam : GameMsgBase
	{
		public uint m_nTeamID;
		public byte m_nPresetID;
		public GameMsg_C2S_PVP_Sprite_EnterTeam(uint teamID, byte presetID) : base(GameMsgType.MSG_C2S_PVP_Sprite_EnterTeam)
		{
			m_nTeamID = teamID;
			m_nPresetID = presetID;
		}

		/// <summary>
		/// Layout: uint team id, then byte preset id.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nTeamID);
			DataOut.PutByte(m_nPresetID);
			return true;
		}
	}

	/// <summary>
	/// 进入房间回复
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_EnterTeamRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public GameMsg_S2C_PVP_Sprite_EnterTeamRes() : base(GameMsgType.MSG_S2C_PVP_Sprite_EnterTeamRes){}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_EnterTeamRes();
		}
	}

	/// <summary>
	/// 快速加入房间
	/// </summary>
	public class GameMsg_C2S_PVP_Sprite_QuickTeam : GameMsgBase
	{
		/// <summary>
		/// Not set by the constructor, so callers assign it after construction; otherwise it is
		/// sent as 0.
		/// </summary>
		public byte m_nPresetID;
		public GameMsg_C2S_PVP_Sprite_QuickTeam() : base(GameMsgType.MSG_C2S_PVP_Sprite_QuickTeam) { }

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_nPresetID);
			return true;
		}
	}

	/// <summary>
	/// 快速加入消息回复
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_QuickTeamRes : GameMsgBase
	{ 
		public uint m_nMsgCode;
		public GameMsg_S2C_PVP_Sprite_QuickTeamRes() : base(GameMsgType.MSG_S2C_PVP_Sprite_QuickTeamRes){}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_QuickTeamRes();
		}
	}

	/// <summary>
	/// 退出
	/// </summary>
	public class GameMsg_C2S_PVP_Sprite_QuitTeam : GameMsgBase
	{
		public GameMsg_C2S_PVP_Sprite_QuitTeam() : base(GameMsgType.MSG_C2S_PVP_Sprite_QuitTeam) { }

		/// <summary>
		/// No body fields: the message type alone carries the request.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}

	/// <summary>
	/// 退出回复
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_QuitTeamRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public GameMsg_S2C_PVP_Sprite_QuitTeamRes() : base(GameMsgType.MSG_S2C_PVP_Sprite_QuitTeamRes) { }

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_QuitTeamRes();
		}
	}

	/// <summary>
	/// 修改状态
	/// </summary>
	public class GameMsg_C2S_PVP_Sprite_ChangeState : GameMsgBase
	{
		private bool m_bReady;
		public GameMsg_C2S_PVP_Sprite_ChangeState(bool ready) : base(GameMsgType.MSG_C2S_PVP_Sprite_ChangeState) { m_bReady = ready; }

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// The body is a single bool holding the requested ready state.
			DataOut.PutBool(m_bReady);
			return true;
		}
	}

	/// <summary>
	/// 修改状态回复
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_ChangeStateRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public bool m_bReady;
		public GameMsg_S2C_PVP_Sprite_ChangeStateRes() : base(GameMsgType.MSG_S2C_PVP_Sprite_ChangeStateRes) { }

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Reads the result code, then the ready flag the server echoes back, in that order.
			m_nMsgCode = DataIn.GetUInt();
			m_bReady = DataIn.GetBool();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_ChangeStateRes();
		}
	}

	/// <summary>
	/// 修改预设
	/// </summary>
	public class GameMsg_C2S_PVP_Sprite_ChangePreset : GameMsgBase
	{
		private byte m_nPresetID;
		public GameMsg_C2S_PVP_Sprite_ChangePreset(byte presetID) : base(GameMsgType.MSG_C2S_PVP_Sprite_ChangePreset)
		{
			m_nPresetID = presetID;
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_nPresetID);
			return true;
		}
	}

	/// <summary>
	/// 修改预设回复
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_ChangePresetRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public byte m_nPresetID;
		public GameMsg_S2C_PVP_Sprite_ChangePresetRes() : base(GameMsgType.MSG_S2C_PVP_Sprite_ChangePresetRes) { }

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Result code first, then the preset id the server echoes back.
			m_nMsgCode = DataIn.GetUInt();
			m_nPresetID = DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_ChangePresetRes();
		}
	}

	/// <summary>
	/// 修改房间设置
	/// </summary>
	public class GameMsg_C2S_PVP_Sprite_ChangeTeam : GameMsgBase
	{
		private ClientData.CreateSpriteTeamBase m_set;
		public GameMsg_C2S_PVP_Sprite_ChangeTeam(ClientData.CreateSpriteTeamBase team) : base(GameMsgType.MSG_C2S_PVP_Sprite_ChangeTeam)
		{
			m_set = team;
		}

		/// <summary>
		/// Writes only the settings block, unlike CreateTeam, which adds a preset byte after it.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			m_set.doEncode(DataOut);
			return true;
		}
	}

	/// <summary>
	/// 修改房间设置回复
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_ChangeTeamRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public GameMsg_S2C_PVP_Sprite_ChangeTeamRes() : base(GameMsgType.MSG_S2C_PVP_Sprite_ChangeTeamRes) { }

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_ChangeTeamRes();
		}
	}

	/// <summary>
	/// 获取可邀请列表
	/// </summary>
	public class GameMsg_C2S_PVP_Sprite_GetInviteeList : GameMsgBase
	{
		public GameMsg_C2S_PVP_Sprite_GetInviteeList() : base(GameMsgType.MSG_C2S_PVP_Sprite_GetInviteeList) { }

		/// <summary>
		/// Empty body, like the quit, start and disband requests.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}

	/// <summary>
	/// 返回可邀请列表
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_GetInviteeListRes : GameMsgBase
	{
		public List<BasePlayerInfo> m_listPlayers = new List<BasePlayerInfo>();
		public GameMsg_S2C_PVP_Sprite_GetInviteeListRes() : base(GameMsgType.MSG_S2C_PVP_Sprite_GetInviteeListRes) { }

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// A ushort count, then one BasePlayerInfo block per player, in the order the server
			// sends them.
			ushort nCount = DataIn.GetUShort();
			for (int i = 0; i < nCount; ++i)
			{
				BasePlayerInfo info = new BasePlayerInfo();
				info.doDecode(DataIn);
				m_listPlayers.Add(info);
			}
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_GetInviteeListRes();
		}
	}

	/// <summary>
	/// 邀请玩家
	/// </summary>
	public class GameMsg_C2S_PVP_Sprite_InvitePlayer : GameMsgBase
	{
		public List<uint> m_setInvitedID;
		public GameMsg_C2S_PVP_Sprite_InvitePlayer(List<uint> setInvitedID) : base(GameMsgType.MSG_C2S_PVP_Sprite_InvitePlayer)
		{
			m_setInvitedID = setInvitedID;
		}

		/// <summary>
		/// Layout: ushort count, then one uint per invited role id. As with the team-list chapters,
		/// the count is cast to ushort and the loop runs to the cast value.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			ushort nCount = (ushort)m_setInvitedID.Count;
			DataOut.PutUShort(nCount);
			for (int i = 0; i < nCount; ++i)
			{
				DataOut.PutUInt(m_setInvitedID[i]);
			}
			return true;
		}
	}

	/// <summary>
	/// 邀请玩家回复
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_InvitePlayerRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public GameMsg_S2C_PVP_Sprite_InvitePlayerRes() : base(GameMsgType.MSG_S2C_PVP_Sprite_InvitePlayerRes) { }

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_InvitePlayerRes();
		}
	}

	/// <summary>
	/// 被邀请玩家
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_NotifyInvited : GameMsgBase
	{
		public uint m_nLeaderID;
		public byte m_nSex;
		public uint m_nTeamID;
		public uint m_nChapterID;
		public string m_strName;
		public GameMsg_S2C_PVP_Sprite_NotifyInvited() : base(GameMsgType.MSG_S2C_PVP_Sprite_NotifyInvited) { }

		/// <summary>
		/// Order: leader id, sex byte, team id, chapter id, then the name. The name is read with
		/// GetPerfixString, while other strings in this file use GetUTF8String. The reader must
		/// match how the server writes this field.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nLeaderID = DataIn.GetUInt();
			m_nSex = DataIn.GetByte();
			m_nTeamID = DataIn.GetUInt();
			m_nChapterID = DataIn.GetUInt();
			m_strName = DataIn.GetPerfixString();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_NotifyInvited();
		}
	}

	/// <summary>
	/// 开始
	/// </summary>
	public class GameMsg_C2S_PVP_Sprite_Start : GameMsgBase
	{
		public GameMsg_C2S_PVP_Sprite_Start() : base(GameMsgType.MSG_C2S_PVP_Sprite_Start) { }

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}

	/// <summary>
	/// 开始
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_StartRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public string m_strAddr;
		public ushort m_nPort;
		public uint m_nTeamID;
		public GameMsg_S2C_PVP_Sprite_StartRes() : base(GameMsgType.MSG_S2C_PVP_Sprite_StartRes) { }

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Order: result code, address string, ushort port, team id. The address uses
			// GetUTF8String.
			m_nMsgCode = DataIn.GetUInt();
			m_strAddr = DataIn.GetUTF8String();
			m_nPort = DataIn.GetUShort();
			m_nTeamID = DataIn.GetUInt();
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_StartRes();
		}
	}

	/// <summary>
	/// 通知房间信息
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_NotifyTeam : GameMsgBase
	{
		public ClientData.SpriteTeamInfo m_team = new ClientData.SpriteTeamInfo();
		public GameMsg_S2C_PVP_Sprite_NotifyTeam() : base(GameMsgType.MSG_S2C_PVP_Sprite_NotifyTeam) { }

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Decodes into the team object created with the field, so each new message instance
			// starts from an empty SpriteTeamInfo.
			m_team.doDecode(DataIn);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_NotifyTeam();
		}
	}

	/// <summary>
	/// 解散房间
	/// </summary>
	public class GameMsg_C2S_PVP_Sprite_DissTeam : GameMsgBase
	{
		public GameMsg_C2S_PVP_Sprite_DissTeam() : base(GameMsgType.MSG_C2S_PVP_Sprite_DissTeam) { }

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}

	/// <summary>
	/// 解散房间
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_DissRoomRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public GameMsg_S2C_PVP_Sprite_DissRoomRes() : base(GameMsgType.MSG_S2C_PVP_Sprite_DissRoomRes) { }

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_DissRoomRes();
		}
	}

	/// <summary>
	/// 孢子结算
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_Reward : GameMsgBase
	{
		public bool m_bSuccess;
		public uint m_nChapterID;
		public uint m_nExp;
		public List<RewardItemElem> m_listReward;
		public List<ClientData.SpriteRoleSettleInfo> m_listInfo;
		public GameMsg_S2C_PVP_Sprite_Reward() : base(GameMsgType.MSG_S2C_PVP_Sprite_Reward) { }

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Layout: success flag, chapter id, exp, ushort reward count and reward items, then
			// ushort count and per-role settlement blocks.
			m_bSuccess = DataIn.GetBool();
			m_nChapterID = DataIn.GetUInt();
			m_nExp = DataIn.GetUInt();
			ushort count = DataIn.GetUShort();
			// Both lists are created here rather than at declaration, so decoding again replaces
			// them instead of appending to them.
			m_listReward = new List<RewardItemElem>();
			for(int i = 0; i < count; i++)
			{
				RewardItemElem reward = new RewardItemElem();
				reward.doDecode(DataIn);
				m_listReward.Add(reward);
			}
			// Reuses the counter for the second list. The first count has been fully consumed by
			// the loop above.
			count = DataIn.GetUShort();
			m_listInfo = new List<ClientData.SpriteRoleSettleInfo>();
			for(int i = 0;i < count; i++)
			{
				ClientData.SpriteRoleSettleInfo info = new ClientData.SpriteRoleSettleInfo();
				info.doDecode(DataIn);
				m_listInfo.Add(info);
			}
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_Reward();
		}
	}
	/// <summary>
	/// 获取玩家孢子信息
	/// </summary>
	public class GameMsg_C2S_PVP_Sprite_GetRoleSprite : GameMsgBase
	{
		private uint m_nRoleID;

		public GameMsg_C2S_PVP_Sprite_GetRoleSprite(uint roleID) : base(GameMsgType.MSG_C2S_PVP_Sprite_GetRoleSprite)
		{
			m_nRoleID = roleID;
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// The body is the single uint role id being queried.
			DataOut.PutUInt(m_nRoleID);
			return true;
		}
	}

	/// <summary>
	/// 获取玩家孢子信息
	/// </summary>
	public class GameMsg_S2C_PVP_Sprite_GetRoleSpriteRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nRoleID;
		public SpriteRole m_roleSprite = new SpriteRole();

		public GameMsg_S2C_PVP_Sprite_GetRoleSpriteRes() : base(GameMsgType.MSG_S2C_PVP_Sprite_GetRoleSpriteRes) { }

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Result code, then the queried role id, then the SpriteRole block, which is decoded
			// into the instance created with the field.
			m_nMsgCode = DataIn.GetUInt();
			m_nRoleID = DataIn.GetUInt();
			m_roleSprite.doDecode(DataIn);
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PVP_Sprite_GetRoleSpriteRes();
		}
	}
	/// <summary>
	/// 随机房间
	/// </summary>
	public class PVPTeamInfo
	{
		public uint m_ID;
        public EPVPType pvpTpye;
		public byte mode;
		public EPVPState state;
        public uint endTime;
        public bool selfIsLeader;
        public List<CasualBattlePlayerInfo> listPlayer = new List<CasualBattlePlayerInfo>();
        public List<PVPMusic> pvpMusic = new List<PVPMusic>();

		/// <summary>
		/// Layout: uint id, byte type, byte mode, byte state, uint end time, ushort player count
		/// with player blocks, then ushort music count with music blocks. The byte-to-enum casts do
		/// no range check, so an unlisted byte becomes an unnamed enum value.
		/// </summary>
		public void doDecode(NetReadBuffer DataIn)
		{
			m_ID = DataIn.GetUInt();
            pvpTpye = (EPVPType)DataIn.GetByte();
			mode = DataIn.GetByte();
			state = (EPVPState)DataIn.GetByte();
            endTime = DataIn.GetUInt();
			ushort nCount = DataIn.GetUShort();
			for (int i = 0; i < nCount; i++)
			{
				CasualBattlePlayerInfo data = new CasualBattlePlayerInfo();
				data.doDecode(DataIn);
				listPlayer.Add(data);
			}
            ushort nCount2 = DataIn.GetUShort();
            for (int i = 0; i < nCount2; i++)
            {
                PVPMusic data = new PVPMusic();
                data.doDecode(DataIn);
				pvpMusic.Add(data);
            }
            // Treats the first decoded player as the leader. For example, with three players and
            // the local role at index 1, the result is false. An empty list gives false without
            // indexing, because of the count check.
            selfIsLeader = nCount > 0 && listPlayer[0].Self;
        }
    }
    public class PVPMusic
    {
        public uint musicId;
        public byte diff;
        public bool selected;

        public void doDecode(NetReadBuffer DataIn)
		{
			// Fixed 6-byte entry: uint music id, byte difficulty, bool selected.
			musicId = DataIn.GetUInt();
			diff = DataIn.GetByte();
			selected = DataIn.GetBool();
		}
	}
	// 随机房间
	public class CasualBattlePlayerInfo : ClientData.CommonPlayerInfo
	{
        public BasePlayerInfo basePlayerInfo = new BasePlayerInfo();
		public bool m_IsRobot;
		public byte m_ModelID;
		public Dictionary<uint, ItemDiscolor> m_ListEquip = new Dictionary<uint, ItemDiscolor>();
		public ERoomTeamColor m_TeamColor;
		public byte m_Quality;
        public uint m_nAccountID;
        private DancingResult m_DanceScore;	// 跳舞结果
        public byte m_nPlayerState = 0;		// 玩家状态 0未操作，1准备，2取消准备
        public bool Self = false;
        public override ushort VipLevel { get; set; }
		/// <summary>
		/// Order: base player block, robot flag, model byte, equip count with (uint type id,
		/// discolor block) pairs, team color, quality, state byte, account id.
		/// </summary>
		public void doDecode(NetReadBuffer DataIn)
		{
			basePlayerInfo.doDecode(DataIn);
            m_RoleID = basePlayerInfo.m_nRoleID;
            // Compares against the local player singleton, so ClientPlayer.RoleInfo must already
            // be set when this decodes.
            Self = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID == m_RoleID;
            VipLevel = basePlayerInfo.m_nVipLev;
			m_IsRobot = DataIn.GetBool();
			m_ModelID = DataIn.GetByte();
			// A robot's sex comes from the local robot config, looked up by role id. A real
			// player's sex comes from the decoded base info.
			if (m_IsRobot)
			{
				var sBabyDanceRobot = Config_t_match_robot.Singleton.GetConfig(m_RoleID);
				m_Sex = (ClientData.Sex_Type)(byte)sBabyDanceRobot.f_Sex;
			}
			else
			{
				m_Sex = (ClientData.Sex_Type)basePlayerInfo.m_nSex;
			}
			
			ushort nCount = DataIn.GetUShort();
			if (nCount > 0)
			{
				for (ushort i = 0; i < nCount; i++)
				{
					uint typeID = DataIn.GetUInt();
					ItemDiscolor itemDiscolor = new ItemDiscolor();
					itemDiscolor.doDecode(DataIn);
					// Dictionary.Add throws ArgumentException if a type id repeats within one
					// player's equip list.
					m_ListEquip.Add(typeID, itemDiscolor);
				}
			}
			m_TeamColor = (ERoomTeamColor)DataIn.GetByte();
			m_Quality = DataIn.GetByte();
			m_nPlayerState = DataIn.GetByte();
			m_nAccountID = DataIn.GetUInt();
        }

        /// <summary>
        /// Builds a new list on each call. Each entry is a fresh item created from the equip type
        /// id, with its stored discolor attached. The order follows dictionary enumeration.
        /// </summary>
        public List<ClientData.ClientItemData> GetEquipItems()
		{
			List<ClientData.ClientItemData> list = new List<ClientData.ClientItemData>();
			foreach (var kv in m_ListEquip)
			{
				var item = ClientData.ClientItemData.CreateItem(kv.Key);
				item.itemDiscolor = kv.Value;
				list.Add(item);
			}
			return list;
		}
	}

	/// <summary>
	/// 离线聊天信息
	/// </summary>
	public class OfflineChatMsg
	{
		public uint senderRoleId;
		public byte senderSex;
		public byte senderVipLevel;
		public bool senderHideVip;
		public string senderName;
		public List<OfflineChatContent> contentList = new List<OfflineChatContent>();
		/// <summary>
		/// A null buffer leaves every field at its default and reads nothing. Otherwise the order
		/// is: role id, sex, VIP level, hide-VIP flag, UTF-8 name, then ushort count with content
		/// entries.
		/// </summary>
		public void doDecode(NetReadBuffer DataIn)
		{
			if (null != DataIn)
			{
				senderRoleId = DataIn.GetUInt();
				senderSex = DataIn.GetByte();
				senderVipLevel = DataIn.GetByte();
				senderHideVip = DataIn.GetBool();
				senderName = DataIn.GetUTF8String();
				ushort nCount = DataIn.GetUShort();
				for (int i = 0; i < nCount; ++i)
				{
					OfflineChatContent content = new OfflineChatContent();
					content.doDecode(DataIn);
					contentList.Add(content);
				}
			}
		}
	}

	/// <summary>
	/// 离线聊天内容体
	/// </summary>
	public class OfflineChatContent
	{
		public uint time;
		public string content;
		public void doDecode(NetReadBuffer DataIn)
		{
			if (null != DataIn)
			{
				// Each entry is a uint time followed by a UTF-8 string.
				time = DataIn.GetUInt();
				content = DataIn.GetUTF8String();
			}
		}
	}

	/// <summary>
	/// 聊天
	/// </summary>
	public class GameMsg_C2S_Chat : GameMsgBase
	{
		public uint m_nSenderRoleID;    // 发送者roleID
		public uint m_nReceiverRoleID;  // 接受者roleID (仅在私聊中有用)
		public byte m_nChannel;         // 聊天频道
		public string m_strText = "";   // 聊天文本

		public bool m_bIsVoice;
		public byte m_nHornType;
        public bool m_bIsAutoSpeech;
        /// <summary>
        /// Written as a ushort length followed by the raw bytes. Null is sent as length 0, the same
        /// as an empty array.
        /// </summary>
        public byte[] m_idContainsKeyInSpeakerAct;

		public byte m_modelID;
		public uint m_nCurTitleID;

		public Dictionary<byte, long> m_mapCloth = new Dictionary<byte, long>();

		public GameMsg_C2S_Chat() : base(GameMsgType.MSG_C2S_CHAT)
		{
		}

		/// <summary>
		/// Order: sender, receiver, channel, text, voice flag, horn type, auto-speech flag, speaker
		/// byte block, cloth map, model id, title id.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nSenderRoleID);
			DataOut.PutUInt(m_nReceiverRoleID);
			DataOut.PutByte(m_nChannel);
			DataOut.PutString(m_strText);

			DataOut.PutBool(m_bIsVoice);
			DataOut.PutByte(m_nHornType);
            DataOut.PutBool(m_bIsAutoSpeech);
            if (null != m_idContainsKeyInSpeakerAct)
            {
                DataOut.PutUShort((ushort)m_idContainsKeyInSpeakerAct.Length);
                for (int i = 0; i < m_idContainsKeyInSpeakerAct.Length; i++)
                {
                    DataOut.PutByte(m_idContainsKeyInSpeakerAct[i]);
                }
            }
            else
            {
                DataOut.PutUShort(0);
            }

			DataOut.PutUShort((ushort)m_mapCloth.Count);

			// Each cloth entry is written as a byte key and an int64 value, in dictionary
			// enumeration order.
			foreach (byte key in m_mapCloth.Keys)
			{
				DataOut.PutByte(key);
				DataOut.PutInt64(m_mapCloth[key]);
			}

			DataOut.PutByte(m_modelID);
			// The uint title is written as a ushort, so only the low 16 bits are sent. For
			// example, 70000 arrives as 4464.
			DataOut.PutUShort((ushort)m_nCurTitleID);
			return true;
		}
	}

	/// <summary>
	/// Incoming chat. Its layout differs from the outgoing message: it has a sender info block and
	/// a bubble id, it lacks the receiver, auto-speech and speaker fields, and it ends with a
	/// master id.
	/// </summary>
	public class GameMsg_S2C_Chat : GameMsgBase
	{
		public BasePlayerInfo m_playerSender; // 发送方信息
		public byte m_nChannel;				// 聊天频道
		public ushort m_nChatBubbleID;		// 泡泡样式ID
		public string m_strText = "";		// 聊天文本

		public bool m_bIsVoice;
		public byte m_nHornType;

		public byte m_modelID;
		public ushort m_nCurTitleID;
		public uint m_nMasterID;

		public Dictionary<byte, long> m_mapCloth = new Dictionary<byte, long>();

		public GameMsg_S2C_Chat() : base(GameMsgType.MSG_S2C_CHAT) {}

		/// <summary>
		/// With a null buffer, nothing is read and the method still returns true.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			if (null != DataIn)
			{
				m_playerSender = new BasePlayerInfo();
				m_playerSender.doDecode(DataIn);
				m_nChannel = DataIn.GetByte();
				m_nChatBubbleID = DataIn.GetUShort();
				m_strText = DataIn.GetPerfixString();

				m_bIsVoice = DataIn.GetBool();
				m_nHornType = DataIn.GetByte();

				var count = DataIn.GetUShort();
				for (var i = 0; i < count; i++)
				{
					// C# evaluates arguments left to right, so the byte key is read before the
					// int64 value, which matches the wire order. A repeated key makes Add throw.
					m_mapCloth.Add(DataIn.GetByte(), DataIn.GetInt64());
				}

				m_modelID = DataIn.GetByte();
				m_nCurTitleID = DataIn.GetUShort();
				m_nMasterID = DataIn.GetUInt();
			}
			return true;
		}

		/// <summary>
		/// Returns a new instance whose cloth map starts empty, since decoding only adds to it.
		/// </summary>
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Chat();
		}
	}
}
