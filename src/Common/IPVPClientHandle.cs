/*
 * Describes the client's link to the battle server through three kinds of calls. Connect opens the
 * link with connect and disconnect callbacks, and DisConnect closes it. Calls that take team and
 * role ids send a request, some with an onReturn for the answer. Calls that take only an onReturn,
 * and the Reg calls, set a handler typed by the message it will receive. RemovePVPReg and
 * RemoveSpriteHandle take no arguments, so what they remove is chosen inside the implementation,
 * not by the caller.
 */
using System;
using System.Collections.Generic;
using JallaRa;

namespace Common
{
    /// <summary>
    /// The battle (PVP) connection as game code reaches it through AppInterface.PVPClientHandle:
    /// connect, the PVP requests, and the handlers for the PVP server's notices.
    /// </summary>
    public interface IPVPClientHandle : IModule
    {
        /// <summary>
        /// Both delegate types come from CClientCore, so connect and disconnect results arrive
        /// through them rather than as a return value.
        /// </summary>
        void Connect(string server, int port, CClientCore.MsgCallbackConnect connectAction, CClientCore.MsgCallbackDisconnect disconnectAction);
        void DisConnect();
        /// <summary>
        /// Each call from here on takes only a handler, typed by the message that handler will
        /// receive.
        /// </summary>
        void PVPSpritGameEnd(Action<GameMsg_P2C_PVP_Sprite_SyncGameEnd> onReturn);
        void PVPSpriteAutoGame(Action<GameMsg_P2C_PVP_Sprite_SyncAutoGame> onReturn);
        /// <summary>
        /// Two overloads share this name. One takes only a handler for the SyncAutoGame message.
        /// This one takes team and role ids with a bool and answers with AutoGameRes.
        /// </summary>
        void PVPSpriteAutoGame(uint m_nTeamID, uint m_nRoleID, bool m_bAuto, Action<GameMsg_P2C_PVP_Sprite_AutoGameRes> onReturn);
        /// <summary>
        /// These send team and role ids with an action value and take no answer callback.
        /// </summary>
        void PVPSpriteBossShowTimeQTE(uint m_nTeamID, uint m_nRoleID, byte m_nQteType);
        void PVPSpriteRoleShowTimeAttack(uint m_nTeamID, uint m_nRoleID);
        void PVPSpriteRoleShowTimeEnd(Action<GameMsg_P2C_PVP_Sprite_SyncRoleShowTimeEnd> onReturn);
        void PVPSpriteRoleShowTimeLongAtk(uint m_nTeamID, uint m_nRoleID, bool m_blAtk);
        void PVPSpriteRoleShowTimeStart(uint m_nTeamID, uint m_nRoleID);
        void PVPSpriteSetGameSpeed(uint m_nTeamID, uint m_nRoleID, byte m_nSpeed, Action<GameMsg_P2C_PVP_Sprite_SetGameSpeedRes> onReturn);
        void PVPSpriteShowTimeStart(Action<GameMsg_P2C_PVP_Sprite_RoleShowTimeStartRes> onReturn);
        void PVPSpriteSkillAct(uint m_nTeamID, uint m_nRoleID, uint m_nSkillID, byte pos);
        void PVPSpriteSyncAddBuff(Action<GameMsg_P2C_PVP_Sprite_SyncAddBuff> onReturn);
        void PVPSpriteSyncDelBuff(Action<GameMsg_P2C_PVP_Sprite_SyncDelBuff> onReturn);
        void PVPSpriteSyncGameSpeed(Action<GameMsg_P2C_PVP_Sprite_SyncSetGameSpeed> onReturn);
        void PVPSpriteSyncShowTimeStart(Action<GameMsg_P2C_PVP_Sprite_SyncBossShowTimeStart> onReturn);
        void PVPSpriteSyncSyncTeamRole(Action<GameMsg_P2C_PVP_Sprite_SyncTeamRole> onReturn);
        void PVPSpriteSyncWarRank(Action<GameMsg_P2C_PVP_Sprite_SyncWarRank> onReturn);
        void PVPSpriteSyncWarRankNpc(Action<GameMsg_P2C_PVP_Sprite_SyncWarRankNpc> onReturn);
        void RegPVPRoundMarkRes(Action<GameMsg_P2C_SyncRoundMark> onReturn);
        void RegPVPSpriteGameFinish(Action<GameMsg_P2C_PVP_Sprite_GameFinish> onReturn);
        void RegPVPSpriteStartGame(Action<GameMsg_P2C_PVP_Sprite_StartGame> onReturn);
        void RegPVPSpriteStartToBattle(Action<GameMsg_P2C_PVP_Sprite_StartToBattle> onReturn);
        void RegPVPSpriteSyncAssistSkill(Action<GameMsg_P2C_PVP_Sprite_SyncAssistSkill> onReturn);
        void RegPVPSpriteSyncAutoGameShowtimeStart(Action<GameMsg_P2C_PVP_Sprite_SyncAutoGameShowtimeStart> onReturn);
        void RegPVPSpriteSyncBossMpChange(Action<GameMsg_P2C_PVP_Sprite_SyncBossMpChange> onReturn);
        void RegPVPSpriteSyncBossReplayBlood(Action<GameMsg_P2C_PVP_Sprite_SyncBossReplayBlood> onReturn);
        void RegPVPSpriteSyncBossShowTimeEnd(Action<GameMsg_P2C_PVP_Sprite_SyncBossShowTimeEnd> onReturn);
        void RegPVPSpriteSyncExitGame(Action<GameMsg_P2C_PVP_Sprite_SyncExitGame> onReturn);
        void RegPVPSpriteSyncRoleReplyBlood(Action<GameMsg_P2C_PVP_Sprite_SyncRoleReplyBlood> onReturn);
        void RegPVPStartGame(Action<GameMsg_P2C_PVP_StartGame> onReturn);
        void RegPVPStartToDance(Action<GameMsg_P2C_PVP_StartToDancing> onReturn);
        void RegPVPSyncRobotScore(Action<GameMsg_P2C_PVP_SyncRobot> onReturn);
        void RegSpriteSyncRoleDoSkillAtk(Action<GameMsg_P2C_PVP_Sprite_SyncRoleDoSkillAtk> onReturn);
        void RegSpriteSyncStartAtk(Action<GameMsg_P2C_PVP_Sprite_SyncStartAtk> onReturn);
        /// <summary>
        /// Neither call takes a handler, so neither can remove a single registration chosen by the
        /// caller.
        /// </summary>
        void RemovePVPReg();
        void RemoveSpriteHandle();
        /// <summary>
        /// Takes a Ping message to answer with, unlike the other sends, which build their message
        /// from ids.
        /// </summary>
        void SendMsgLoginHeartBeatResponse(GameMsg_MSG_C2P_PVP_Ping msg);
        /// <summary>
        /// Both logins take team and role ids and report through their own result type, one for the
        /// sprite game and one for the plain game.
        /// </summary>
        void SendMsgPVPSpriteGameLogin(uint teamID, uint roleID, Action<GameMsg_P2C_PVP_Sprite_GameLoginRes> onReturn);
        void SendPVPLogin(uint teamID, uint roleID, Action<GameMsg_P2C_PVP_GameLoginRes> onReturn);
        void SendPVPRoundMark(GameMsg_C2P_SyncRoundMark msg);
        void SendPVPSpriteExitGame();
        void SendPVPSpriteWaitToEnd();
        void SendPVPSpriteWaitToStart();
        /// <summary>
        /// Sends the scores as a dictionary keyed by uint, together with the round number and the
        /// isEnd flag.
        /// </summary>
        void SendPVPSyncRobotScore(uint teamID, uint roleID, Dictionary<uint, PVPRobotScoreInfo> robotScore, ushort round, bool isEnd);
        /// <summary>
        /// The WaitTo calls come in two sets: plain ones that take team and role ids, and sprite
        /// ones that take no arguments.
        /// </summary>
        void SendPVPWaitToEnd(uint teamID, uint roleID);
        void SendPVPWaitToStart(uint teamID, uint roleID);
    }
}
