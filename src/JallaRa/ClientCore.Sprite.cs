/*
 * Wraps the sprite PVP team flow over CGameClient.Singleton.casualBattleProgresser and the network
 * connection. The flow covers create, join, quick join, leave, ready state, preset and team
 * changes, invitations, start, disband, reward and role sprite lookup. Most request methods build
 * the message from their arguments, store the reply handler in a single-slot processor field and
 * then send, so a repeated call replaces the earlier handler. The start request is the exception:
 * it takes no handler, and its reply slot is filled separately by RegPVPSpriteStartRes.
 * RemoveAllPVPSpriteRegisterMsg hands clearing to the processor.
 */
using System;
using System.Collections.Generic;
using ClientData;

namespace JallaRa
{
    public partial class CClientCore
    {
        /// <summary>
        /// teamBase and presentID go straight to the message constructor, and the create result
        /// slot is set before sending.
        /// </summary>
        public void SendMsgPVPSpriteCreateTeam(CreateSpriteTeamBase teamBase, byte presentID, Action<GameMsg_S2C_PVP_Sprite_CreateTeamRes> onReturn)
        {
            GameMsg_C2S_PVP_Sprite_CreateTeam msg = new GameMsg_C2S_PVP_Sprite_CreateTeam(teamBase, presentID);
            CGameClient.Singleton.casualBattleProgresser.OnSpriteCreateTeamRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Joins by teamID with the chosen preset; the handler is stored in OnSpriteEnterTeamRes
        /// before the send.
        /// </summary>
        public void SendMsgPVPSpriteEnterTeam(uint teamID, byte presetID, Action<GameMsg_S2C_PVP_Sprite_EnterTeamRes> onReturn)
        {
            GameMsg_C2S_PVP_Sprite_EnterTeam msg = new GameMsg_C2S_PVP_Sprite_EnterTeam(teamID, presetID);
            CGameClient.Singleton.casualBattleProgresser.OnSpriteEnterTeamRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// The caller builds the quick-team message, so only the handler slot is filled here.
        /// </summary>
        public void SendMsgPVPSpriteQuickTeam(GameMsg_C2S_PVP_Sprite_QuickTeam msg, Action<GameMsg_S2C_PVP_Sprite_QuickTeamRes> onReturn)
        {
            CGameClient.Singleton.casualBattleProgresser.OnSpriteQuickTeamRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsgPVPSpriteQuitTeam(Action<GameMsg_S2C_PVP_Sprite_QuitTeamRes> onReturn)
        {
            GameMsg_C2S_PVP_Sprite_QuitTeam msg = new GameMsg_C2S_PVP_Sprite_QuitTeam();
            CGameClient.Singleton.casualBattleProgresser.OnSpriteQuitTeamRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// ready is the only payload; passing false sends the not-ready state and uses the same
        /// handler slot.
        /// </summary>
        public void SendMsgPVPSpriteChangeState(bool ready, Action<GameMsg_S2C_PVP_Sprite_ChangeStateRes> onReturn)
        {
            GameMsg_C2S_PVP_Sprite_ChangeState msg = new GameMsg_C2S_PVP_Sprite_ChangeState(ready);
            CGameClient.Singleton.casualBattleProgresser.OnSpriteChangeStateRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsgPVPSpriteChangePreset(byte presetID, Action<GameMsg_S2C_PVP_Sprite_ChangePresetRes> onReturn)
        {
            GameMsg_C2S_PVP_Sprite_ChangePreset msg = new GameMsg_C2S_PVP_Sprite_ChangePreset(presetID);
            CGameClient.Singleton.casualBattleProgresser.OnSpriteChangePresetRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsgPVPSpriteChangeTeam(CreateSpriteTeamBase team, Action<GameMsg_S2C_PVP_Sprite_ChangeTeamRes> onReturn)
        {
            GameMsg_C2S_PVP_Sprite_ChangeTeam msg = new GameMsg_C2S_PVP_Sprite_ChangeTeam(team);
            CGameClient.Singleton.casualBattleProgresser.OnSpriteChangeTeamRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsgPVPSpriteGetInviteeList(Action<GameMsg_S2C_PVP_Sprite_GetInviteeListRes> onReturn)
        {
            GameMsg_C2S_PVP_Sprite_GetInviteeList msg = new GameMsg_C2S_PVP_Sprite_GetInviteeList();
            CGameClient.Singleton.casualBattleProgresser.OnSpriteGetInviteeListRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// The ID list is handed to the message constructor as is; nothing here checks its count,
        /// so an empty list is still sent.
        /// </summary>
        public void SendMsgPVPSpriteInvitePlayer(List<uint> setInvitedID, Action<GameMsg_S2C_PVP_Sprite_InvitePlayerRes> onReturn)
        {
            GameMsg_C2S_PVP_Sprite_InvitePlayer msg = new GameMsg_C2S_PVP_Sprite_InvitePlayer(setInvitedID);
            CGameClient.Singleton.casualBattleProgresser.OnSpriteInvitePlayerRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Listener only: stores the invitation notice handler and sends nothing.
        /// </summary>
        public void RegPVPSpriteNotifyInvited(Action<GameMsg_S2C_PVP_Sprite_NotifyInvited> onReturn)
        {
            CGameClient.Singleton.casualBattleProgresser.OnSpriteNotifyInvited = onReturn;
        }

        /// <summary>
        /// Sends without a handler; its reply slot, OnSpriteStartRes, is filled by
        /// RegPVPSpriteStartRes.
        /// </summary>
        public void SendMsgPVPSpriteStart()
        {
            GameMsg_C2S_PVP_Sprite_Start msg = new GameMsg_C2S_PVP_Sprite_Start();
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void RegPVPSpriteStartRes(Action<GameMsg_S2C_PVP_Sprite_StartRes> onReturn)
        {
            CGameClient.Singleton.casualBattleProgresser.OnSpriteStartRes = onReturn;
        }

        public void RegPVPSpriteNotifyTeam(Action<GameMsg_S2C_PVP_Sprite_NotifyTeam> onReturn)
        {
            CGameClient.Singleton.casualBattleProgresser.OnSpriteNotifyTeam = onReturn;
        }

        /// <summary>
        /// The reply goes into OnSpriteDissRoomRes, although the request type is named DissTeam.
        /// </summary>
        public void SendMsgPVPSpriteDissTeam(Action<GameMsg_S2C_PVP_Sprite_DissRoomRes> onReturn)
        {
            GameMsg_C2S_PVP_Sprite_DissTeam msg = new GameMsg_C2S_PVP_Sprite_DissTeam();
            CGameClient.Singleton.casualBattleProgresser.OnSpriteDissRoomRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Stores into OnSpritReward, spelled without the final e, as is the role sprite slot
        /// below.
        /// </summary>
        public void RegPVPSpriteReward(Action<GameMsg_S2C_PVP_Sprite_Reward> onReturn)
        {
            CGameClient.Singleton.casualBattleProgresser.OnSpritReward = onReturn;
        }

        public void SendMsgPVPSpriteGetRoleSprite(uint roleID, Action<GameMsg_S2C_PVP_Sprite_GetRoleSpriteRes> onReturn)
        {
            GameMsg_C2S_PVP_Sprite_GetRoleSprite msg = new GameMsg_C2S_PVP_Sprite_GetRoleSprite(roleID);
            CGameClient.Singleton.casualBattleProgresser.OnSpritGetRoleSpriteRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Which slots are cleared is up to the processor's own RemoveAllPVPSpriteRegisterMsg.
        /// </summary>
        public void RemoveAllPVPSpriteRegisterMsg()
        {
            CGameClient.Singleton.casualBattleProgresser.RemoveAllPVPSpriteRegisterMsg();
        }
    }
}
