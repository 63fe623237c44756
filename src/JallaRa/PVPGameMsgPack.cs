/*
 * Wraps the PVP client singleton in one facade for game code. Send methods build a
 * client-to-server message and pass it to the client's `net.SendMessage`. Registration methods
 * store a single callback on `PvpProgresser`, and the matching server reply is routed there. Each
 * slot is assigned with `=`, so registering again replaces the earlier handler rather than adding
 * another. The message classes below write client payloads field by field in a fixed order and
 * read server replies in arrival order. Each reply type's static `CreateMsg` returns a new empty
 * instance.
 */
using System;
using System.Collections.Generic;
using Network.Core.Network;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;
using Object = System.Object;

namespace JallaRa
{
    /// <summary>
    /// Keeps no state of its own: every member reaches
    /// `CSingleton&lt;CPVPGameClient&gt;.Singleton`, so all handlers and the connection live on
    /// that shared client object.
    /// </summary>
    public class CPVPClientCore : CSingletonBase<CPVPClientCore>
    {
		/// <summary>
		/// Sends without registering any reply handler, and the four values go straight to the
		/// message constructor.
		/// </summary>
		public void PVPSpriteSkillAct(uint m_nTeamID, uint m_nRoleID, uint m_nSkillID, byte pos)
		{
			GameMsg_C2P_PVP_Sprite_SkillAct msg = new GameMsg_C2P_PVP_Sprite_SkillAct(m_nTeamID, m_nRoleID, m_nSkillID, pos);
			CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
		}

		/// <summary>
		/// Sends nothing; it only stores the handler, replacing whatever handler was stored before
		/// for this message.
		/// </summary>
		public void PVPSpriteReborn(Action<GameMsg_C2P_PVP_SpriteReborn> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteReborn = onReturn;
		}

		public void PVPSpriteRebornRes(Action<MSG_P2C_PVP_Sprite_RebornRes> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteRebornRes = onReturn;
		}
		
		public void PVPSpriteShowTimeStart(Action<GameMsg_P2C_PVP_Sprite_RoleShowTimeStartRes> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteRoleShowTimeStartRes = onReturn;
		}

		//Boss召唤npc
		public void PVPSpriteSyncWarRankNpc(Action<GameMsg_P2C_PVP_Sprite_SyncWarRankNpc> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncWarRankNpc = onReturn;
		}

		//波次更新
		public void PVPSpriteSyncWarRank(Action<GameMsg_P2C_PVP_Sprite_SyncWarRank> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncWarRank = onReturn;
		}
		
		//同步队员信息
		public void PVPSpriteSyncSyncTeamRole(Action<GameMsg_P2C_PVP_Sprite_SyncTeamRole> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncTeamRole = onReturn;
		}
		
		//同步移除BUFF
		public void PVPSpriteSyncDelBuff(Action<GameMsg_P2C_PVP_Sprite_SyncDelBuff> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncDelBuff = onReturn;
		}

		//同步增加BUFF
		public void PVPSpriteSyncAddBuff(Action<GameMsg_P2C_PVP_Sprite_SyncAddBuff> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncAddBuff = onReturn;
		}
		
		//开始秀场阶段
		public void PVPSpriteSyncShowTimeStart(Action<GameMsg_P2C_PVP_Sprite_SyncBossShowTimeStart> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncShowTimeStart = onReturn;
		}
		
		//结束秀场阶段
		public void PVPSpriteRoleShowTimeEnd(Action<GameMsg_P2C_PVP_Sprite_SyncRoleShowTimeEnd> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteRoleShowTimeEnd = onReturn;
		}
		
		//同步游戏速度
		public void PVPSpriteSyncGameSpeed(Action<GameMsg_P2C_PVP_Sprite_SyncSetGameSpeed> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncGameSpeed = onReturn;
		}
		
		//同步自动游戏
		public void PVPSpriteAutoGame(Action<GameMsg_P2C_PVP_Sprite_SyncAutoGame> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncAutoGame = onReturn;
		}
		
		//游戏结算
		public void PVPSpritGameEnd(Action<GameMsg_P2C_PVP_Sprite_SyncGameEnd> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncGameEnd = onReturn;
		}
		
		//Boss秀场QTE
		public void PVPSpriteBossShowTimeQTE(uint m_nTeamID, uint m_nRoleID, byte m_nQteType)
		{
			// Unlike the constructor-based messages, this one is built empty and its public fields
			// are set before sending.
			GameMsg_C2P_PVP_Sprite_BossShowTimeQTE msg = new GameMsg_C2P_PVP_Sprite_BossShowTimeQTE();
			msg.m_nTeamID = m_nTeamID;
			msg.m_nRoleID = m_nRoleID;
			msg.m_nQteType = m_nQteType;
			CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
		}
        
		//玩家发起秀场开始
		public void PVPSpriteRoleShowTimeStart(uint m_nTeamID, uint m_nRoleID)
		{
			GameMsg_C2P_PVP_Sprite_RoleShowTimeStart msg = new GameMsg_C2P_PVP_Sprite_RoleShowTimeStart();
			msg.m_nTeamID = m_nTeamID;
			msg.m_nRoleID = m_nRoleID;
			CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
		}
		
		//玩家发起秀场攻击
		public void PVPSpriteRoleShowTimeAttack(uint m_nTeamID, uint m_nRoleID)
		{
			GameMsg_C2P_PVP_Sprite_RoleShowTimeAttack msg = new GameMsg_C2P_PVP_Sprite_RoleShowTimeAttack();
			msg.m_nTeamID = m_nTeamID;
			msg.m_nRoleID = m_nRoleID;
			CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
		}

		//玩家发起调整速度
		public void PVPSpriteSetGameSpeed(uint m_nTeamID, uint m_nRoleID, byte m_nSpeed, Action<GameMsg_P2C_PVP_Sprite_SetGameSpeedRes> onReturn)
		{
			GameMsg_C2P_PVP_Sprite_SetGameSpeed msg = new GameMsg_C2P_PVP_Sprite_SetGameSpeed();
			msg.m_nTeamID = m_nTeamID;
			msg.m_nRoleID = m_nRoleID;
			msg.m_nSpeed = m_nSpeed;
			CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
			// This slot holds the reply to this client's own request, which is separate from
			// `OnPVPSpriteSyncGameSpeed`, the slot used for speed changes the server broadcasts.
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSetGameSpeedRes = onReturn;
		}
		
		//玩家发起自动游戏
		public void PVPSpriteAutoGame(uint m_nTeamID, uint m_nRoleID, bool m_bAuto, Action<GameMsg_P2C_PVP_Sprite_AutoGameRes> onReturn)
		{
			GameMsg_C2P_PVP_Sprite_AutoGame msg = new GameMsg_C2P_PVP_Sprite_AutoGame();
			msg.m_nTeamID = m_nTeamID;
			msg.m_nRoleID = m_nRoleID;
			msg.m_bAuto = m_bAuto;
			CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteAutoGameRes = onReturn;
		}
		
		//玩家发起长按攻击开启
		public void PVPSpriteRoleShowTimeLongAtk(uint m_nTeamID, uint m_nRoleID, bool m_blAtk)
		{
			// `m_blAtk` carries both the start and the stop of a long press, so the same call with
			// `false` ends it.
			GameMsg_C2P_PVP_Sprite_RoleShowTimeLongAtk msg = new GameMsg_C2P_PVP_Sprite_RoleShowTimeLongAtk();
			msg.m_nTeamID = m_nTeamID;
			msg.m_nRoleID = m_nRoleID;
			msg.m_blAtk = m_blAtk;
			CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
		}

		//自动游戏 同步开始秀场
		public void RegPVPSpriteSyncAutoGameShowtimeStart(Action<GameMsg_P2C_PVP_Sprite_SyncAutoGameShowtimeStart> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncAutoGameShowtimeStart = onReturn;
		}
		
		//自动游戏 同步结束秀场
		public void RegPVPSpriteSyncBossShowTimeEnd(Action<GameMsg_P2C_PVP_Sprite_SyncBossShowTimeEnd> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncBossShowTimeEnd = onReturn;
		}
		
		//奖牌/血球 同步角色接血球
		public void RegPVPSpriteSyncRoleReplyBlood(Action<GameMsg_P2C_PVP_Sprite_SyncRoleReplyBlood> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncRoleReplyBlood = onReturn;
		}

		//同步协助技能
		public void RegPVPSpriteSyncAssistSkill(Action<GameMsg_P2C_PVP_Sprite_SyncAssistSkill> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncAssistSkill = onReturn;
		}
		
		//同步Boss恢复血球
		public void RegPVPSpriteSyncBossReplayBlood(Action<GameMsg_P2C_PVP_Sprite_SyncBossReplayBlood> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncBossReplayBlood = onReturn;
		}

		//同步Boss怒气变化
		public void RegPVPSpriteSyncBossMpChange(Action<GameMsg_P2C_PVP_Sprite_SyncBossMpChange> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncBossMpChange = onReturn;
		}


		//同步角色技能攻击Boss
		public void RegSpriteSyncRoleDoSkillAtk(Action<GameMsg_P2C_PVP_Sprite_SyncRoleDoSkillAtk> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnSpriteSyncRoleDoSkillAtk = onReturn;
		}


		//开始攻击
		public void RegSpriteSyncStartAtk(Action<GameMsg_P2C_PVP_Sprite_SyncStartAtk> onReturn)
		{
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnSpriteSyncStartAtk = onReturn;
		}


		/// <summary>
		/// Forwards to the client's `Init` and adds nothing of its own.
		/// </summary>
		public void Init()
        {
            CSingleton<CPVPGameClient>.Singleton.Init();
        }

        /// <summary>
        /// Forwards to the client's `Update`, so the work of that step lives in the client.
        /// </summary>
        public void Update()
        {
            CSingleton<CPVPGameClient>.Singleton.Update();
        }

        /// <summary>
        /// Both callbacks are stored on `connectProcesser` before the connection is started, so
        /// they are in place for any connect or disconnect event the attempt raises.
        /// </summary>
        public void Connect(string server, int port, CClientCore.MsgCallbackConnect connectAction, CClientCore.MsgCallbackDisconnect disconnectAction)
        {
            CSingleton<CPVPGameClient>.Singleton.connectProcesser.connectCallback = connectAction;
            CSingleton<CPVPGameClient>.Singleton.connectProcesser.disconnectCallback = disconnectAction;

            // Connect always re-runs `InitServerConnect` before connecting, so a caller does not
            // need to call the public `InitServerConnect` first.
            CSingleton<CPVPGameClient>.Singleton.net.InitServerConnect();
            CSingleton<CPVPGameClient>.Singleton.net.Connect(server, port);
        }

        public void DisConnect()
        {
            // Disconnects only while `IsConnected` is true, so a second call, or a call before
            // connecting, does nothing.
            if (CSingleton<CPVPGameClient>.Singleton.net.IsConnected == true)
            {
                CSingleton<CPVPGameClient>.Singleton.net.Disconnect();
            }
        }

        public void SendPVPLogin(uint teamID, uint roleID, Action<GameMsg_P2C_PVP_GameLoginRes> onReturn)
        {
            GameMsg_C2P_PVP_GameLogin msg = new GameMsg_C2P_PVP_GameLogin(teamID, roleID);
			// The login handler is stored before the message is sent, so it is already assigned
			// when the reply is handled.
			CSingleton<CPVPGameClient>.Singleton.PvpProgresser.LoginRes = onReturn;
            CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegPVPStartGame(Action<GameMsg_P2C_PVP_StartGame> onReturn)
        {
            CSingleton<CPVPGameClient>.Singleton.PvpProgresser.StartGame = onReturn;
        }

        /// <summary>
        /// The dictionary is passed by reference into the message, not copied, and its entries are
        /// written when the message is encoded.
        /// </summary>
        public void SendPVPSyncRobotScore(uint teamID, uint roleID, Dictionary<uint, PVPRobotScoreInfo> robotScore, ushort round, bool isEnd)
        {
            GameMsg_C2P_PVP_SyncRobot msg = new GameMsg_C2P_PVP_SyncRobot(teamID, roleID, robotScore, round, isEnd);
            CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegPVPSyncRobotScore(Action<GameMsg_P2C_PVP_SyncRobot> onReturn)
        {
            CSingleton<CPVPGameClient>.Singleton.PvpProgresser.SyncRobot = onReturn;
        }

        /// <summary>
        /// The caller builds and fills the whole `GameMsg_C2P_SyncRoundMark`; this only forwards
        /// it.
        /// </summary>
        public void SendPVPRoundMark(GameMsg_C2P_SyncRoundMark msg)
        {
            CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegPVPRoundMarkRes(Action<GameMsg_P2C_SyncRoundMark> onReturn)
        {
            CSingleton<CPVPGameClient>.Singleton.PvpProgresser.SyncRoundMark = onReturn;
        }

        /// <summary>
        /// Carries the team and role ids; the sprite variant `SendPVPSpriteWaitToStart` sends an
        /// empty message instead.
        /// </summary>
        public void SendPVPWaitToStart(uint teamID, uint roleID)
        {
            GameMsg_C2P_PVP_WaitToStart msg = new GameMsg_C2P_PVP_WaitToStart(teamID, roleID);
            CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegPVPStartToDance(Action<GameMsg_P2C_PVP_StartToDancing> onReturn)
        {
            CSingleton<CPVPGameClient>.Singleton.PvpProgresser.StartToDance = onReturn;
        }

        public void SendPVPWaitToEnd(uint teamID, uint roleID)
        {
            GameMsg_C2P_PVP_WaitToEnd msg = new GameMsg_C2P_PVP_WaitToEnd(teamID, roleID);
            CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Sends the ping message as given; its encoder writes no body, so only the message type
        /// goes out.
        /// </summary>
        public void SendMsgLoginHeartBeatResponse(GameMsg_MSG_C2P_PVP_Ping msg)
        {
            CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Clearing is done by the progresser's `RemovePVPReg`; this class has no handler
        /// references of its own to clear.
        /// </summary>
        public void RemovePVPReg()
        {
            CSingleton<CPVPGameClient>.Singleton.PvpProgresser.RemovePVPReg();
        }

        /// <summary>
        /// Prepares the connection without connecting; `Connect` already does this step itself.
        /// </summary>
        public void InitServerConnect()
        {
            CSingleton<CPVPGameClient>.Singleton.net.InitServerConnect();
        }

        /// <summary>
        /// Same order as `SendPVPLogin`: the reply handler is stored first, then the login is sent.
        /// </summary>
        public void SendMsgPVPSpriteGameLogin(uint teamID, uint roleID, Action<GameMsg_P2C_PVP_Sprite_GameLoginRes> onReturn)
        {
            GameMsg_C2P_PVP_Sprite_GameLogin msg = new GameMsg_C2P_PVP_Sprite_GameLogin(teamID, roleID);
            CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteGameLoginRes = onReturn;
            CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegPVPSpriteStartGame(Action<GameMsg_P2C_PVP_Sprite_StartGame> onReturn)
        {
            CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteStartGame = onReturn;
        }

        /// <summary>
        /// No team or role id is passed here, unlike the non-sprite `SendPVPWaitToStart`.
        /// </summary>
        public void SendPVPSpriteWaitToStart()
        {
            GameMsg_C2P_PVP_Sprite_WaitToStart msg = new GameMsg_C2P_PVP_Sprite_WaitToStart();
            CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegPVPSpriteStartToBattle(Action<GameMsg_P2C_PVP_Sprite_StartToBattle> onReturn)
        {
            CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteStartToBattle = onReturn;
        }

        public void SendPVPSpriteWaitToEnd()
        {
            GameMsg_C2P_PVP_Sprite_WaitToEnd msg = new GameMsg_C2P_PVP_Sprite_WaitToEnd();
            CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegPVPSpriteGameFinish(Action<GameMsg_P2C_PVP_Sprite_GameFinish> onReturn)
        {
            CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteGameFinish = onReturn;
        }

        public void SendPVPSpriteExitGame()
        {
            GameMsg_C2P_PVP_Sprite_ExitGame msg = new GameMsg_C2P_PVP_Sprite_ExitGame();
            CSingleton<CPVPGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegPVPSpriteSyncExitGame(Action<GameMsg_P2C_PVP_Sprite_SyncExitGame> onReturn)
        {
            CSingleton<CPVPGameClient>.Singleton.PvpProgresser.OnPVPSpriteSyncExitGame = onReturn;
        }

        /// <summary>
        /// Delegates to the progresser's `RemovePVPSprite`, a separate call from the `RemovePVPReg`
        /// used by `RemovePVPReg` above.
        /// </summary>
        public void RemoveSpriteHandle()
        {
            CSingleton<CPVPGameClient>.Singleton.PvpProgresser.RemovePVPSprite();
        }
    }

    /// <summary>
    /// Client-to-server robot score sync whose fields are fixed at construction and made read-only.
    /// </summary>
    public class GameMsg_C2P_PVP_SyncRobot : GameMsgBase
    {
        private readonly uint _teamID;
        private readonly uint _roleID;
        private readonly Dictionary<uint, PVPRobotScoreInfo> _robotScore;
        private readonly ushort _round;
        private readonly bool _isEnd;

        public GameMsg_C2P_PVP_SyncRobot(uint teamID, uint roleID, Dictionary<uint, PVPRobotScoreInfo> robotScore, ushort round, bool isEnd) :
            base(GameMsgType.MSG_C2P_PVP_SyncRobot)
        {
            _robotScore = robotScore;
            _roleID = roleID;
            _round = round;
            _isEnd = isEnd;
            _teamID = teamID;
        }

        /// <summary>
        /// Write order is team id, role id, round, end flag, entry count, then one key and score
        /// per entry; `GameMsg_P2C_PVP_SyncRobot` reads the same layout after its own leading code.
        /// </summary>
        public override bool doEncode(NetWriteBuffer dataOut)
        {
            dataOut.PutUInt(_teamID);
            dataOut.PutUInt(_roleID);
            dataOut.PutUShort(_round);
            dataOut.PutBool(_isEnd);
            // The count is cast to `ushort`, so it holds up to 65535 entries; a dictionary of
            // 65536 would be written as 0. A null dictionary throws here on `.Count`.
            dataOut.PutUShort((ushort)_robotScore.Count);
            // Each entry's key is written before its score, so the reader does not depend on the
            // dictionary's enumeration order.
            foreach (var pair in _robotScore)
            {
                dataOut.PutUInt(pair.Key);
                pair.Value.doEncode(dataOut);
            }

            return true;
        }
    }

    /// <summary>
    /// Login request whose payload is just the team id followed by the role id.
    /// </summary>
    public class GameMsg_C2P_PVP_GameLogin : GameMsgBase
    {
        public uint m_nTeamID;
        public uint m_nRoleID;

        public GameMsg_C2P_PVP_GameLogin(uint teamID, uint roleID)
            : base(GameMsgType.MSG_C2P_PVP_GameLogin)
        {
            m_nTeamID = teamID;
            m_nRoleID = roleID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTeamID);
            DataOut.PutUInt(m_nRoleID);

            return true;
        }
    }

    public class GameMsg_P2C_PVP_GameLoginRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nTeamID;

        public GameMsg_P2C_PVP_GameLoginRes()
            : base(GameMsgType.MSG_P2C_PVP_GameLoginRes)
        {
        }
        
        /// <summary>
        /// Reads the result code first, then the team id, so the order must match what the server
        /// sends.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nTeamID = DataIn.GetUInt();
            
            return true;
        }
        
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_GameLoginRes();
        }
    }


    /// <summary>
    /// Server-side robot score sync, decoded into the public round, end flag and score dictionary.
    /// </summary>
    public class GameMsg_P2C_PVP_SyncRobot : GameMsgBase
    {
        private uint m_nMsgCode;

        public ushort m_Round;

        public bool m_IsEnd;

        public Dictionary<uint, PVPRobotScoreInfo> m_RobotScore = new Dictionary<uint, PVPRobotScoreInfo>();

        public GameMsg_P2C_PVP_SyncRobot() : base(GameMsgType.MSG_P2C_PVP_SyncRobot)
        {
        }

        /// <summary>
        /// Unlike the client message, this one starts with a code instead of team and role ids,
        /// then has round, end flag, count and entries.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_Round = DataIn.GetUShort();
            m_IsEnd = DataIn.GetBool();
            var count = DataIn.GetUShort();
            for(var i= 0; i < count; i++)
            {
                var index = DataIn.GetUInt();
                PVPRobotScoreInfo score = new PVPRobotScoreInfo();
                // Every score is decoded even when its key is skipped below, which keeps the read
                // position aligned for the entries that follow.
                score.doDecode(DataIn);
                // On a duplicate key the first score is kept and later ones are dropped. For
                // example, keys 3, 5, 3 leave two entries, and key 3 holds the first value.
                if(!m_RobotScore.ContainsKey(index))
                {
                    m_RobotScore.Add(index,score);
                }
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_SyncRobot();
        }
    }

    /// <summary>
    /// Round score report the caller fills in field by field before passing it to
    /// `SendPVPRoundMark`.
    /// </summary>
    public class GameMsg_C2P_SyncRoundMark : GameMsgBase
    {
        public uint m_TeamID;
        public uint m_RoleID;
        public ushort m_nRound;
        public int m_nMark;

        public bool m_bAllBurst;
        public List<RankMark> m_lstRoundRank=new List<RankMark>();
        public string m_strMD5Code = string.Empty;
        public GameMsg_C2P_SyncRoundMark()
            : base(GameMsgType.MSG_C2P_PVP_SyncRoundScore)
        {

        }

        /// <summary>
        /// Write order is team id, role id, round, mark, all-burst flag, rank count, then each
        /// `RankMark`'s own encoding, then a trailing string.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_TeamID);
            DataOut.PutUInt(m_RoleID);
            DataOut.PutUShort(m_nRound);
            DataOut.PutInt(m_nMark);
            DataOut.PutBool(m_bAllBurst);
            // The list count is written as a `ushort`, so 65536 entries would be sent as a count
            // of 0 while all 65536 entries are still written after it.
            DataOut.PutUShort((ushort)m_lstRoundRank.Count);
            for(int i=0; i < m_lstRoundRank.Count; i++)
            {
                m_lstRoundRank[i].doEncode(DataOut);
            }
            // The trailing string is the constant "robot" no matter what the fields hold.
            string source = "robot";
            DataOut.PutString(source);
            return true;
        }
    }


    /// <summary>
    /// Per-round score broadcast decoded from the server.
    /// </summary>
    public class GameMsg_P2C_SyncRoundMark : GameMsgBase
    {
        public uint m_nRoleID;
        public ushort m_nRound;
        public byte m_nKeyRank;
        public ushort m_nCurCombo;
        public ushort m_nLoveHeart;
        public int m_nMark;        

        public GameMsg_P2C_SyncRoundMark() : base(GameMsgType.MSG_P2C_PVP_SyncRoundScore)
        {
        }

        /// <summary>
        /// Read order is role id, round, key rank byte, current combo, love heart count, then the
        /// signed mark.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nRound = DataIn.GetUShort();
            m_nKeyRank = DataIn.GetByte();
            m_nCurCombo = DataIn.GetUShort();
            m_nLoveHeart = DataIn.GetUShort();
            m_nMark = DataIn.GetInt();            

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_SyncRoundMark();
        }
    }

    /// <summary>
    /// Game finish notice that carries only a team id.
    /// </summary>
    public class GameMsg_P2C_PVP_GameFinish : GameMsgBase
    {
        public uint m_TeamID;

        public GameMsg_P2C_PVP_GameFinish()
            : base(GameMsgType.MSG_P2C_PVP_GameFinish)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_TeamID = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_GameFinish();
        }
    }

/// <summary>
/// Game start message that carries the dance setup and a check code string.
/// </summary>
public class GameMsg_P2C_PVP_StartGame : GameMsgBase
    {
        public string m_strCheckCode;
        public DanceInfo m_info=new DanceInfo();
        public GameMsg_P2C_PVP_StartGame() : base(GameMsgType.MSG_P2C_PVP_StartGame)
        {
        }

        /// <summary>
        /// `DanceInfo` decodes itself first, and only after it do the bytes of the
        /// `GetPerfixString` check code follow, so the two calls cannot be swapped.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_info.doDecode(DataIn);
            m_strCheckCode = DataIn.GetPerfixString();
            return true;
            
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_StartGame();
        }
    }

    /// <summary>
    /// Wait-to-start request whose payload is the team id followed by the role id.
    /// </summary>
    public class GameMsg_C2P_PVP_WaitToStart : GameMsgBase
    {
        public uint m_nTeamID;
        public uint m_nRoleID;

        public GameMsg_C2P_PVP_WaitToStart(uint teamID,uint roleID)
            : base(GameMsgType.MSG_C2P_PVP_WaitToStart)
        {
            m_nTeamID = teamID;
            m_nRoleID = roleID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTeamID);
            DataOut.PutUInt(m_nRoleID);
            return true;
        }
    }

    /// <summary>
    /// Start-to-dance notice with no body; receiving the message type is the whole signal.
    /// </summary>
    public class GameMsg_P2C_PVP_StartToDancing : GameMsgBase
    {
        public GameMsg_P2C_PVP_StartToDancing()
            : base(GameMsgType.MSG_P2C_PVP_StartToDancing)
        {
        }

        /// <summary>
        /// Reads nothing and always reports success.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }


        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_P2C_PVP_StartToDancing();
        }
    }

    /// <summary>
    /// Wait-to-end request that writes the team id, then the role id.
    /// </summary>
    public class GameMsg_C2P_PVP_WaitToEnd : GameMsgBase
    {
        public uint m_nTeamID;
        public uint m_RoleID;

        public GameMsg_C2P_PVP_WaitToEnd(uint teamID, uint roleID)
            : base(GameMsgType.MSG_C2P_PVP_WaitToEnd)
        {
            m_nTeamID = teamID;
            m_RoleID = roleID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTeamID);
            DataOut.PutUInt(m_RoleID);
            return true;
        }
    }

    /// <summary>
    /// Client ping with an empty body.
    /// </summary>
    public class GameMsg_MSG_C2P_PVP_Ping : GameMsgBase
    {
        public GameMsg_MSG_C2P_PVP_Ping()
            : base(GameMsgType.MSG_C2P_PVP_Ping)
        {
        }

        /// <summary>
        /// Writes no fields, so the message carries only its type.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// Server ping with an empty body; decoding reads nothing.
    /// </summary>
    public class GameMsg_MSG_P2C_PVP_Ping : GameMsgBase
    {
        public GameMsg_MSG_P2C_PVP_Ping()
            : base(GameMsgType.MSG_P2C_PVP_Ping)
        {
        }
        
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }

        /// <summary>
        /// Returns a fresh empty instance, like the `CreateMsg` factories on the other reply types.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_MSG_P2C_PVP_Ping();
        }
    }
}
