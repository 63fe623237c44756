/*
 * Routes server-to-client room messages from the network layer to whichever game code has
 * subscribed to them. RegMsgConstruct pairs each room message type with its class's CreateMsg
 * factory in the shared CGameClient.Singleton.msgMap. ContainsMsgProcesser claims any message id
 * whose high byte is 0x14. DispatchMsg takes an already built message, finds its branch by Type
 * and invokes the matching public delegate field. Those fields are the only state; they stay null
 * until outside code assigns them, and a null field means the message is dropped without a log
 * entry. Adding a room message means adding a registration, a dispatch branch and a field that all
 * name the same message class.
 */
using System;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
	/// <summary>
	/// Implements IMsgProcesser for room messages. Apart from the callback fields declared after
	/// DispatchMsg it keeps no state, so its behaviour changes only when those fields are assigned.
	/// </summary>
	public class RoomMsgProcesser : IMsgProcesser
	{
		/// <summary>
		/// Does nothing and registers no factories; RegMsgConstruct has to be called separately for
		/// msgMap to learn the room message classes.
		/// </summary>
		public RoomMsgProcesser()
		{
		}

		/// <summary>
		/// Writes into the msgMap held by the CGameClient singleton rather than into this object,
		/// so its effect is shared with every other user of that map. Each call passes a method
		/// group, GameMsg_X.CreateMsg, which converts to the delegate AddMsgConstructer takes. What
		/// a second registration of the same GameMsgType does is up to AddMsgConstructer. The class
		/// named in each call decides the runtime type of the message that DispatchMsg later
		/// receives for that id.
		/// </summary>
		public void RegMsgConstruct()
		{
			// The type id and the class must stay paired: DispatchMsg casts with as to the class
			// named here, and a mismatched pair would hand the subscriber null instead of the
			// message.
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetRoomListRes, GameMsg_S2C_GetRoomListRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CreateRoomSuc, GameMsg_S2C_CreateRoomSuc.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CreateRoomFail, GameMsg_S2C_CreateRoomFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_EnterRoomFail, GameMsg_S2C_EnterRoomFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyEnterPlayer, GameMsg_S2C_NotifyEnterPlayer.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_QuickEnterRoomFail, GameMsg_S2C_QuickEnterRoomFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SwitchRoomFail, GameMsg_S2C_SwitchRoomFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_QuitRoomSuc, GameMsg_S2C_QuitRoomSuc.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_QuitRoomFail, GameMsg_S2C_QuitRoomFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyQuitePlayer, GameMsg_S2C_NotifyQuitePlayer.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_KickPlayerFail, GameMsg_S2C_KickPlayerFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomInfoSuc, GameMsg_S2C_ChangeRoomInfoSuc.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomInfoFail, GameMsg_S2C_ChangeRoomInfoFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomHostSuc, GameMsg_S2C_ChangeRoomHostSuc.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomHostFail, GameMsg_S2C_ChangeRoomHostFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomPosStateSuc, GameMsg_S2C_ChangeRoomPosStateSuc.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomPosStateFail, GameMsg_S2C_ChangeRoomPosStateFail.CreateMsg);
			// Registration order carries no meaning. ChangeTeamTypeSuc sits between the dance info
			// success and failure entries without affecting either of them.
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeDanceInfoSuc, GameMsg_S2C_ChangeDanceInfoSuc.CreateMsg);			
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeTeamTypeSuc, GameMsg_S2C_ChangeTeamTypeSuc.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeDanceInfoFail, GameMsg_S2C_ChangeDanceInfoFail.CreateMsg);			
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomRoleTypeSuc, GameMsg_S2C_ChangeRoomRoleTypeSuc.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomRoleTypeFail, GameMsg_S2C_ChangeRoomRoleTypeFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomTeamColorSuc, GameMsg_S2C_ChangeRoomTeamColorSuc.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomTeamColorFail, GameMsg_S2C_ChangeRoomTeamColorFail.CreateMsg);			
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomRoleStateSuc, GameMsg_S2C_ChangeRoomRoleStateSuc.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomRoleStateFail, GameMsg_S2C_ChangeRoomRoleStateFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetInviteeListSuc, GameMsg_S2C_GetInviteeListSuc.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetInviteeListFail, GameMsg_S2C_GetInviteeListFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_InvitePlayerRes, GameMsg_S2C_InvitePlayerRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyInvitee, GameMsg_S2C_NotifyInvitee.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PlayerMoveTo, GameMsg_S2C_PlayerMoveTo.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomMoveType, GameMsg_S2C_ChangeRoomMoveType.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeDropSettingsRes, GameMsg_S2C_ChangeDropSettingsRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyDropStars, GameMsg_S2C_NotifyDropStars.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RequestToStartFail, GameMsg_S2C_RequestToStartFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Preparing, GameMsg_S2C_Preparing.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PreparingProgress, GameMsg_S2C_PreparingProgress.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_EnterDancingScene, GameMsg_S2C_EnterDancingScene.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_StartDancing, GameMsg_S2C_StartDancing.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyDancingVote, GameMsg_S2C_NotifyDancingVote.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncRoundMark, GameMsg_S2C_SyncRoundMark.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateEffect, GameMsg_S2C_UpdateEffect.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DancingReward, GameMsg_S2C_DancingReward.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_EndDancing, GameMsg_S2C_EndDancing.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_QuitHalfway, GameMsg_S2C_QuitHalfway.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyDancingKick, GameMsg_S2C_NotifyDancingKick.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ExecuteActionRes, GameMsg_S2C_ExecuteActionRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyExecuteAction, GameMsg_S2C_NotifyExecuteAction.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyActionInvitee, GameMsg_S2C_NotifyActionInvitee.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ActionInviteeResponseRes, GameMsg_S2C_ActionInviteeResponseRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyEndAction, GameMsg_S2C_NotifyEndAction.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DancingTargetResult, GameMsg_S2C_DancingTargetResult.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncStarSignBossInfo, GameMsg_S2C_SyncStarSignBossInfo.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_StartWeddingSuc, GameMsg_S2C_StartWeddingSuc.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_StartWeddingFail, GameMsg_S2C_StartWeddingFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomRolePosLevelSuc, GameMsg_S2C_ChangeRoomRolePosLevelSuc.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoomRolePosLevelFail, GameMsg_S2C_ChangeRoomRolePosLevelFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeStarSignBossSuc, GameMsg_S2C_ChangeStarSignBossSuc.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeStarSignBossFail, GameMsg_S2C_ChangeStarSignBossFail.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DancePartyPrepareMatch, GameMsg_S2C_DancePartyPrepareMatch.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyObjectInterection, GameMsg_S2C_NotifyObjectInterection.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CollectMusic_Sync, GameMsg_S2C_CollectMusic_Sync.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CollectMusic_ModifyRes, GameMsg_S2C_CollectMusic_ModifyRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GodBless_JoinSuc, GameMsg_S2C_GodBless_JoinSuc.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GodBless_JoinFail, GameMsg_S2C_GodBless_JoinFail.CreateMsg);
			// Registered near the end here but tested first in DispatchMsg; the order of
			// registrations and the order of dispatch branches are independent.
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_TraceRoomRoleRes, GameMsg_S2C_TraceRoomRoleRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyExecuteActionRes, GameMsg_S2C_BabyExecuteActionRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_EnterHotSpringRes, GameMsg_S2C_EnterHotSpringRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyEnterHotSpring, GameMsg_S2C_NotifyEnterHotSpring.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeBabyViewRes, GameMsg_S2C_ChangeBabyViewRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_EnterTaikoRes, GameMsg_S2C_EnterTaikoRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyEnterTaiko, GameMsg_S2C_NotifyEnterTaiko.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PartyStartRes, GameMsg_S2C_PartyStartRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyPartyStart, GameMsg_S2C_NotifyPartyStart.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PartyGameStartRes, GameMsg_S2C_PartyGameStartRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyPartyGameStart, GameMsg_S2C_NotifyPartyGameStart.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PartyGameWishRes, GameMsg_S2C_PartyGameWishRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyPartyGameWish, GameMsg_S2C_NotifyPartyGameWish.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyPartyGameEnd, GameMsg_S2C_NotifyPartyGameEnd.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PartyBulletScreenRes, GameMsg_S2C_PartyBulletScreenRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyPartyBulletScreen, GameMsg_S2C_NotifyPartyBulletScreen.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyPartyPlayer, GameMsg_S2C_NotifyPartyPlayer.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PartyFlyRes, GameMsg_S2C_PartyFlyRes.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyPartyFly, GameMsg_S2C_NotifyPartyFly.CreateMsg);
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyAwakenStart, GameMsg_S2C_NotifyAwakenStart.CreateMsg);
			// Last registration. Its dispatch branch sits between the star sign boss branches and
			// the dance party branch, not at the end of DispatchMsg.
			CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Fight_ChangeConsumeAllRes, GameMsg_S2C_Fight_ChangeConsumeAllRes.CreateMsg);
		}

		/// <summary>
		/// Decides by id range alone: every id from 0x1400 to 0x14FF (5120 to 5375) answers true.
		/// It never consults the registrations in RegMsgConstruct, so an in-range id with no
		/// factory still gets true, and a registered type whose id lies outside that range gets
		/// false.
		/// </summary>
		public bool ContainsMsgProcesser(UInt16 msgId)
		{
			// msgId is widened to int before the mask keeps only its high byte. For 0x14A7, 0x14A7
			// & 0xFF00 = 0x1400 and the test passes. 0x1314 gives 0x1300 and 0x0014 gives 0x0000,
			// so both fail.
			if ((msgId & 0XFF00) == 0X1400)
				return true;
			return false;
		}

		/// <summary>
		/// msg must not be null, because the first test reads msg.Type. Each branch compares
		/// msg.Type with one GameMsgType member and returns right after its callback, so at most
		/// one callback runs per call. A message matching no branch falls through to the warning at
		/// the end. Each type registered in RegMsgConstruct has a branch here, and each branch
		/// calls exactly one field.
		/// </summary>
		public void DispatchMsg(GameMsgBase msg)
		{
			// Casting with as never throws. If msg is not a GameMsg_S2C_TraceRoomRoleRes, the
			// subscriber receives null, which is why the class registered for this type must be
			// this one.
			if (msg.Type == GameMsgType.MSG_S2C_TraceRoomRoleRes)
			{
				// A null field is the unsubscribed state. The message is then dropped, and because
				// of the return below it is not logged either.
				if (null != traceRoomRoleRes)
					traceRoomRoleRes(msg as GameMsg_S2C_TraceRoomRoleRes);
				// Returning even when no callback is set keeps known but unsubscribed types out of
				// the warning at the end. That warning only reports types that have no branch.
				return;
			}	
			
			if (msg.Type == GameMsgType.MSG_S2C_GetRoomListRes)
			{
				// realMsg is whatever the as-cast produced, and the callback is invoked with it
				// unchanged, so subscribers see exactly that value.
				GameMsg_S2C_GetRoomListRes realMsg = msg as GameMsg_S2C_GetRoomListRes;
				// Invoking a delegate field runs every method combined into it, in the order they
				// were added. Code that assigns the field with = rather than += replaces all
				// earlier subscribers.
				if (null != getRoomListResCallback)
					getRoomListResCallback(realMsg);
				return;
			}
			
			// Creation success and creation failure arrive as separate types and go to separate
			// fields, so code waiting on the outcome of a create request needs both
			// createRoomSucCallback and createRoomFailedCallback set.
			if (msg.Type == GameMsgType.MSG_S2C_CreateRoomSuc)
			{
				GameMsg_S2C_CreateRoomSuc realMsg = msg as GameMsg_S2C_CreateRoomSuc;
				if (null != createRoomSucCallback)
					createRoomSucCallback(realMsg);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_CreateRoomFail)
			{
				GameMsg_S2C_CreateRoomFail realMsg = msg as GameMsg_S2C_CreateRoomFail;
				if (null != createRoomFailedCallback)
					createRoomFailedCallback(realMsg);
				return;
			}			
			
			// Only the failure of entering a room has a branch here. No type named for entry
			// success is registered or dispatched by this processer.
			if (msg.Type == GameMsgType.MSG_S2C_EnterRoomFail)
			{
				GameMsg_S2C_EnterRoomFail realMsg = msg as GameMsg_S2C_EnterRoomFail;
				if (null != enterRoomFailedCallback)
					enterRoomFailedCallback(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_NotifyEnterPlayer)
			{
				GameMsg_S2C_NotifyEnterPlayer realMsg = msg as GameMsg_S2C_NotifyEnterPlayer;
				if (null != enterPlayerHandle)
					enterPlayerHandle(realMsg);
				return;
			}

			// Quick-enter and switch failures each have their own field, separate from
			// enterRoomFailedCallback, so a subscriber to plain enter failures does not see these.
			if (msg.Type == GameMsgType.MSG_S2C_QuickEnterRoomFail)
			{
				GameMsg_S2C_QuickEnterRoomFail realMsg = msg as GameMsg_S2C_QuickEnterRoomFail;
				if (null != quickEnterRoomFailCallback)
					quickEnterRoomFailCallback(realMsg);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_SwitchRoomFail)
			{
				GameMsg_S2C_SwitchRoomFail realMsg = msg as GameMsg_S2C_SwitchRoomFail;
				if (null != switchRoomFailCallback)
					switchRoomFailCallback(realMsg);
				return;
			}
			
			// The field type is CClientCore.NotifyQuitRoomSuc while the field name is
			// quitRoomSucHandle; to trace who receives this message, follow the field, not the
			// delegate type name.
			if (msg.Type == GameMsgType.MSG_S2C_QuitRoomSuc)
			{
				GameMsg_S2C_QuitRoomSuc realMsg = msg as GameMsg_S2C_QuitRoomSuc;
				if (null != quitRoomSucHandle)
					quitRoomSucHandle(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_QuitRoomFail)
			{
				GameMsg_S2C_QuitRoomFail realMsg = msg as GameMsg_S2C_QuitRoomFail;
				if (null != quitRoomFailedCallback)
					quitRoomFailedCallback(realMsg);
				return;
			}

			// Tested before NotifyQuitePlayer although it is registered after it. The two go to
			// different fields, so their relative order has no effect.
			if (msg.Type == GameMsgType.MSG_S2C_KickPlayerFail)
			{
				GameMsg_S2C_KickPlayerFail realMsg = msg as GameMsg_S2C_KickPlayerFail;
				if (null != kickPlayerFail)
					kickPlayerFail(realMsg);
				return;
			}	
			
			if (msg.Type == GameMsgType.MSG_S2C_NotifyQuitePlayer)
			{
				GameMsg_S2C_NotifyQuitePlayer realMsg = msg as GameMsg_S2C_NotifyQuitePlayer;
				if (null != quitPlayerHandle)
					quitPlayerHandle(realMsg);
				return;
			}

			// Each room property change from here on has a success field and a failure field. A
			// request therefore resolves through one of two subscribers, depending on which type
			// the server sends.
			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomInfoSuc)
			{
				GameMsg_S2C_ChangeRoomInfoSuc realMsg = msg as GameMsg_S2C_ChangeRoomInfoSuc;
				if (null != changeRoomInfoSucHandle)
					changeRoomInfoSucHandle(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomInfoFail)
			{
				GameMsg_S2C_ChangeRoomInfoFail realMsg = msg as GameMsg_S2C_ChangeRoomInfoFail;
				if (null != changeRoomInfoFail)
					changeRoomInfoFail(realMsg);
				return;
			}	
			
			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomHostSuc)
			{
				GameMsg_S2C_ChangeRoomHostSuc realMsg = msg as GameMsg_S2C_ChangeRoomHostSuc;
				if (null != changeRoomHostSucHandle)
					changeRoomHostSucHandle(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomHostFail)
			{
				GameMsg_S2C_ChangeRoomHostFail realMsg = msg as GameMsg_S2C_ChangeRoomHostFail;
				if (null != changeRoomHostFail)
					changeRoomHostFail(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomPosStateSuc)
			{
				GameMsg_S2C_ChangeRoomPosStateSuc realMsg = msg as GameMsg_S2C_ChangeRoomPosStateSuc;
				if (null != changeRoomPosStateSucHandle)
					changeRoomPosStateSucHandle(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomPosStateFail)
			{
				GameMsg_S2C_ChangeRoomPosStateFail realMsg = msg as GameMsg_S2C_ChangeRoomPosStateFail;
				if (null != changeRoomPosStateFail)
					changeRoomPosStateFail(realMsg);
				return;
			}	
			
			// ChangeTeamTypeSuc is tested between the dance info success and failure branches. Its
			// field, changeTeamTypeSucHandle, is separate from changeDanceInfoSucHandle, so
			// subscribing to one does not deliver the other.
			if (msg.Type == GameMsgType.MSG_S2C_ChangeDanceInfoSuc)
			{
				GameMsg_S2C_ChangeDanceInfoSuc realMsg = msg as GameMsg_S2C_ChangeDanceInfoSuc;
				if (null != changeDanceInfoSucHandle)
					changeDanceInfoSucHandle(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_ChangeTeamTypeSuc)
			{
				GameMsg_S2C_ChangeTeamTypeSuc realMsg = msg as GameMsg_S2C_ChangeTeamTypeSuc;
				if (null != changeTeamTypeSucHandle)
					changeTeamTypeSucHandle(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_ChangeDanceInfoFail)
			{
				GameMsg_S2C_ChangeDanceInfoFail realMsg = msg as GameMsg_S2C_ChangeDanceInfoFail;
				if (null != changeDanceInfoFail)
					changeDanceInfoFail(realMsg);
				return;
			}					
			
			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomRoleTypeSuc)
			{
				GameMsg_S2C_ChangeRoomRoleTypeSuc realMsg = msg as GameMsg_S2C_ChangeRoomRoleTypeSuc;
				if (null != changeRoomRoleTypeSucHandle)
					changeRoomRoleTypeSucHandle(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomRoleTypeFail)
			{
				GameMsg_S2C_ChangeRoomRoleTypeFail realMsg = msg as GameMsg_S2C_ChangeRoomRoleTypeFail;
				if (null != changeRoomRoleTypeFail)
					changeRoomRoleTypeFail(realMsg);
				return;
			}	
			// The team colour branches sit directly after the role type failure branch; they
			// compare different types, so the lack of a gap is only layout.
			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomTeamColorSuc)
			{
				GameMsg_S2C_ChangeRoomTeamColorSuc realMsg = msg as GameMsg_S2C_ChangeRoomTeamColorSuc;
				if (null != changeRoomTeamColorSucHandle)
					changeRoomTeamColorSucHandle(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomTeamColorFail)
			{
				GameMsg_S2C_ChangeRoomTeamColorFail realMsg = msg as GameMsg_S2C_ChangeRoomTeamColorFail;
				if (null != changeRoomTeamColorFail)
					changeRoomTeamColorFail(realMsg);
				return;
			}				
			
			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomRoleStateSuc)
			{
				GameMsg_S2C_ChangeRoomRoleStateSuc realMsg = msg as GameMsg_S2C_ChangeRoomRoleStateSuc;
				if (null != changeRoomRoleStateSucHandle)
					changeRoomRoleStateSucHandle(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomRoleStateFail)
			{
				GameMsg_S2C_ChangeRoomRoleStateFail realMsg = msg as GameMsg_S2C_ChangeRoomRoleStateFail;
				if (null != changeRoomRoleStateFail)
					changeRoomRoleStateFail(realMsg);
				return;
			}
			
			// The invitee list result is split into success and failure types. The InvitePlayerRes
			// reply goes to inviteePlayerRes, and the NotifyInvitee push goes to inviteeHandle.
			if (msg.Type == GameMsgType.MSG_S2C_GetInviteeListSuc)
			{
				GameMsg_S2C_GetInviteeListSuc realMsg = msg as GameMsg_S2C_GetInviteeListSuc;
				if (null != getInviteeListSuc)
					getInviteeListSuc(realMsg);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_GetInviteeListFail)
			{
				GameMsg_S2C_GetInviteeListFail realMsg = msg as GameMsg_S2C_GetInviteeListFail;
				if (null != getInviteeListFail)
					getInviteeListFail(realMsg);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_InvitePlayerRes)
			{
				GameMsg_S2C_InvitePlayerRes realMsg = msg as GameMsg_S2C_InvitePlayerRes;
				if (null != inviteePlayerRes)
					inviteePlayerRes(realMsg);
				return;
			}
			if (msg.Type == GameMsgType.MSG_S2C_NotifyInvitee)
			{
				GameMsg_S2C_NotifyInvitee realMsg = msg as GameMsg_S2C_NotifyInvitee;
				if (null != inviteeHandle)
					inviteeHandle(realMsg);
				return;
			}	
			
			// PlayerMoveTo goes to playerMoveToHandle and ChangeRoomMoveType to
			// changeRoomMoveTypeHandle; these two fields are independent of each other.
			if (msg.Type == GameMsgType.MSG_S2C_PlayerMoveTo)
			{
				GameMsg_S2C_PlayerMoveTo realMsg = msg as GameMsg_S2C_PlayerMoveTo;
				if (null != playerMoveToHandle)
					playerMoveToHandle(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomMoveType)
			{
				GameMsg_S2C_ChangeRoomMoveType realMsg = msg as GameMsg_S2C_ChangeRoomMoveType;
				if (null != changeRoomMoveTypeHandle)
					changeRoomMoveTypeHandle(realMsg);
				return;
			}	
			
			// The drop settings reply and the NotifyDropStars push go to different fields,
			// changeDropSettingsRes and dropStarsHandle.
			if (msg.Type == GameMsgType.MSG_S2C_ChangeDropSettingsRes)
			{
				GameMsg_S2C_ChangeDropSettingsRes realMsg = msg as GameMsg_S2C_ChangeDropSettingsRes;
				if (null != changeDropSettingsRes)
					changeDropSettingsRes(realMsg);
				return;
			}	
			
			if (msg.Type == GameMsgType.MSG_S2C_NotifyDropStars)
			{
				GameMsg_S2C_NotifyDropStars realMsg = msg as GameMsg_S2C_NotifyDropStars;
				if (null != dropStarsHandle)
					dropStarsHandle(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_RequestToStartFail)
			{
				GameMsg_S2C_RequestToStartFail realMsg = msg as GameMsg_S2C_RequestToStartFail;
				if (null != requestToStartFail)
					requestToStartFail(realMsg);
				return;
			}	
			
			// The preparing, progress, enter-scene and start branches each feed their own field.
			// Nothing here checks the order in which these messages arrive, or that one has been
			// seen before the next.
			if (msg.Type == GameMsgType.MSG_S2C_Preparing)
			{
				GameMsg_S2C_Preparing realMsg = msg as GameMsg_S2C_Preparing;
				if (null != dancePreparingHandle)
					dancePreparingHandle(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_PreparingProgress)
			{
				GameMsg_S2C_PreparingProgress realMsg = msg as GameMsg_S2C_PreparingProgress;
				if (null != dancePreparingProgressHandle)
					dancePreparingProgressHandle(realMsg);
				return;
			}		
			
			if (msg.Type == GameMsgType.MSG_S2C_EnterDancingScene)
			{
				GameMsg_S2C_EnterDancingScene realMsg = msg as GameMsg_S2C_EnterDancingScene;
				if (null != enterDancingSceneHandle)
					enterDancingSceneHandle(realMsg);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_StartDancing)
			{
				GameMsg_S2C_StartDancing realMsg = msg as GameMsg_S2C_StartDancing;
				if (null != startDancingHandle)
					startDancingHandle(realMsg);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_NotifyDancingVote)
			{
				GameMsg_S2C_NotifyDancingVote realMsg = msg as GameMsg_S2C_NotifyDancingVote;
				if (null != dancingVoteHandle)
					dancingVoteHandle(realMsg);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_SyncRoundMark)
			{
				GameMsg_S2C_SyncRoundMark realMsg = msg as GameMsg_S2C_SyncRoundMark;
				if (null != syncRoundMarkHandle)
					syncRoundMarkHandle(realMsg);
				return;
			}
			
			// UpdateEffect, DancingReward and EndDancing are dispatched independently. A
			// subscriber that needs the reward before the end must rely on the order in which
			// messages reach DispatchMsg, since this method keeps no state between calls.
			if (msg.Type == GameMsgType.MSG_S2C_UpdateEffect)
			{
				GameMsg_S2C_UpdateEffect realMsg = msg as GameMsg_S2C_UpdateEffect;
				if (null != updateEffectHandle)
					updateEffectHandle(realMsg);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_DancingReward)
			{
				GameMsg_S2C_DancingReward realMsg = msg as GameMsg_S2C_DancingReward;
				if (null != dancingRewardHandle)
					dancingRewardHandle(realMsg);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_EndDancing)
			{
				GameMsg_S2C_EndDancing realMsg = msg as GameMsg_S2C_EndDancing;
				if (null != endDancingHandle)
					endDancingHandle(realMsg);
				return;
			}
			
			// QuitHalfway and NotifyDancingKick go to separate fields, quitHalfwayHandle and
			// dancingKickHandle.
			if (msg.Type == GameMsgType.MSG_S2C_QuitHalfway)
			{
				GameMsg_S2C_QuitHalfway realMsg = msg as GameMsg_S2C_QuitHalfway;
				if (null != quitHalfwayHandle)
					quitHalfwayHandle(realMsg);
				return;
			}		
			
			if (msg.Type == GameMsgType.MSG_S2C_NotifyDancingKick)
			{
				GameMsg_S2C_NotifyDancingKick realMsg = msg as GameMsg_S2C_NotifyDancingKick;
				if (null != dancingKickHandle)
					dancingKickHandle(realMsg);
				return;
			}	
			
			// The Action message types map to fields named after AniCard. ExecuteActionRes goes to
			// execAniCardHandle, NotifyExecuteAction to notifyExecAniCardHandle,
			// NotifyActionInvitee to recvAniCardInviteHandle, ActionInviteeResponseRes to
			// recvAniCardInviteResHandle and NotifyEndAction to roomRemoveAniCardHandle. When
			// tracing a subscriber, search by the field name, not the message name.
			if (msg.Type == GameMsgType.MSG_S2C_ExecuteActionRes)
			{
				GameMsg_S2C_ExecuteActionRes realMsg = msg as GameMsg_S2C_ExecuteActionRes;
				if (null != execAniCardHandle)
					execAniCardHandle(realMsg);
				return;
			}		
			
			if (msg.Type == GameMsgType.MSG_S2C_NotifyExecuteAction)
			{
				GameMsg_S2C_NotifyExecuteAction realMsg = msg as GameMsg_S2C_NotifyExecuteAction;
				if (null != notifyExecAniCardHandle)
					notifyExecAniCardHandle(realMsg);
				return;
			}	
			
			if (msg.Type == GameMsgType.MSG_S2C_NotifyActionInvitee)
			{
				GameMsg_S2C_NotifyActionInvitee realMsg = msg as GameMsg_S2C_NotifyActionInvitee;
				if (null != recvAniCardInviteHandle)
					recvAniCardInviteHandle(realMsg);
				return;
			}	
			
			if (msg.Type == GameMsgType.MSG_S2C_ActionInviteeResponseRes)
			{
				GameMsg_S2C_ActionInviteeResponseRes realMsg = msg as GameMsg_S2C_ActionInviteeResponseRes;
				if (null != recvAniCardInviteResHandle)
					recvAniCardInviteResHandle(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_NotifyEndAction)
			{
				GameMsg_S2C_NotifyEndAction realMsg = msg as GameMsg_S2C_NotifyEndAction;
				if (null != roomRemoveAniCardHandle)
					roomRemoveAniCardHandle(realMsg);
				return;
			}	
			
			if (msg.Type == GameMsgType.MSG_S2C_DancingTargetResult)
			{
				GameMsg_S2C_DancingTargetResult realMsg = msg as GameMsg_S2C_DancingTargetResult;
				if (null != dancingTargetResultHandle)
					dancingTargetResultHandle(realMsg);
				return;
			}	
			
			// SyncStarSignBossInfo is delivered to roomBossRoundMarkInfoHandle, a field whose name
			// does not follow the message name.
			if (msg.Type == GameMsgType.MSG_S2C_SyncStarSignBossInfo)
			{
				GameMsg_S2C_SyncStarSignBossInfo realMsg = msg as GameMsg_S2C_SyncStarSignBossInfo;
				if (null != roomBossRoundMarkInfoHandle)
					roomBossRoundMarkInfoHandle(realMsg);
				return;
			}	
			
			if (msg.Type == GameMsgType.MSG_S2C_StartWeddingSuc)
			{
				GameMsg_S2C_StartWeddingSuc realMsg = msg as GameMsg_S2C_StartWeddingSuc;
				if (null != startWeddingSucHandle)
					startWeddingSucHandle(realMsg);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_StartWeddingFail)
			{
				GameMsg_S2C_StartWeddingFail realMsg = msg as GameMsg_S2C_StartWeddingFail;
				if (null != startWeddingFailHandle)
					startWeddingFailHandle(realMsg);
				return;
			}	
			
			// The role position level and star sign boss changes follow the same success and
			// failure split as the earlier room changes, each with its own field.
			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomRolePosLevelSuc)
			{
				GameMsg_S2C_ChangeRoomRolePosLevelSuc realMsg = msg as GameMsg_S2C_ChangeRoomRolePosLevelSuc;
				if (null != changeRoomRolePosLevelSucHandle)
					changeRoomRolePosLevelSucHandle(realMsg);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_ChangeRoomRolePosLevelFail)
			{
				GameMsg_S2C_ChangeRoomRolePosLevelFail realMsg = msg as GameMsg_S2C_ChangeRoomRolePosLevelFail;
				if (null != changeRoomRolePosLevelFailHandle)
					changeRoomRolePosLevelFailHandle(realMsg);
				return;
			}	
			
			if (msg.Type == GameMsgType.MSG_S2C_ChangeStarSignBossSuc)
			{
				GameMsg_S2C_ChangeStarSignBossSuc realMsg = msg as GameMsg_S2C_ChangeStarSignBossSuc;
				if (null != changeStarSignBossSucHandle)
					changeStarSignBossSucHandle(realMsg);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_ChangeStarSignBossFail)
			{
				GameMsg_S2C_ChangeStarSignBossFail realMsg = msg as GameMsg_S2C_ChangeStarSignBossFail;
				if (null != changeStarSignBossFailHandle)
					changeStarSignBossFailHandle(realMsg);
				return;
			}
			
			// Delivered to onPushMsgChangeDCWConsumeAllRes, a plain Action field declared among
			// the CClientCore delegate fields.
			if (msg.Type == GameMsgType.MSG_S2C_Fight_ChangeConsumeAllRes)
			{
				GameMsg_S2C_Fight_ChangeConsumeAllRes realMsg = msg as GameMsg_S2C_Fight_ChangeConsumeAllRes;
				if (null != onPushMsgChangeDCWConsumeAllRes)
					onPushMsgChangeDCWConsumeAllRes(realMsg);
				return;
			}
			
			// DancePartyPrepareMatch is delivered to onPushMsgMatchDanPartyPlayerSuc.
			if (msg.Type == GameMsgType.MSG_S2C_DancePartyPrepareMatch)
			{
				GameMsg_S2C_DancePartyPrepareMatch realMsg = msg as GameMsg_S2C_DancePartyPrepareMatch;
				if (null != onPushMsgMatchDanPartyPlayerSuc)
					onPushMsgMatchDanPartyPlayerSuc(realMsg);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_NotifyObjectInterection)
			{
				GameMsg_S2C_NotifyObjectInterection realMsg = msg as GameMsg_S2C_NotifyObjectInterection;
				if (null != onPushMsgObjectInterection)
					onPushMsgObjectInterection(realMsg);
				return;
			}	
			
			// From here on, branches pass the as-cast directly into the call without a local
			// variable. Behaviour is the same as the realMsg form above: a failed cast still
			// reaches the subscriber as null.
			if (msg.Type == GameMsgType.MSG_S2C_CollectMusic_Sync)
			{
				if (null != OnSyncCollectMusic)
					OnSyncCollectMusic(msg as GameMsg_S2C_CollectMusic_Sync);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_CollectMusic_ModifyRes)
			{
				if (null != OnModifyCollectMusicRes)
					OnModifyCollectMusicRes(msg as GameMsg_S2C_CollectMusic_ModifyRes);
				return;
			}	
			
			if (msg.Type == GameMsgType.MSG_S2C_GodBless_JoinSuc)
			{
				if (null != godBlessJoinSuc)
					godBlessJoinSuc(msg as GameMsg_S2C_GodBless_JoinSuc);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_GodBless_JoinFail)
			{
				if (null != godBlessJoinFail)
					godBlessJoinFail(msg as GameMsg_S2C_GodBless_JoinFail);
				return;
			}	
			
			// BabyExecuteActionRes here is the field, which starts with a capital letter unlike
			// its neighbours, not the message class.
			if (msg.Type == GameMsgType.MSG_S2C_BabyExecuteActionRes)
			{
				if (null != BabyExecuteActionRes)
					BabyExecuteActionRes(msg as GameMsg_S2C_BabyExecuteActionRes);
				return;
			}	
			
			if (msg.Type == GameMsgType.MSG_S2C_EnterHotSpringRes)
			{
				if (null != enterHotSpringRes)
					enterHotSpringRes(msg as GameMsg_S2C_EnterHotSpringRes);
				return;
			}	
			
			if (msg.Type == GameMsgType.MSG_S2C_NotifyEnterHotSpring)
			{
				if (null != notifyEnterHotSpring)
					notifyEnterHotSpring(msg as GameMsg_S2C_NotifyEnterHotSpring);
				return;
			}		
			
			// ChangeBabyViewRes is delivered to notifyChangeBabyView.
			if (msg.Type == GameMsgType.MSG_S2C_ChangeBabyViewRes)
			{
				if (null != notifyChangeBabyView)
					notifyChangeBabyView(msg as GameMsg_S2C_ChangeBabyViewRes);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_EnterTaikoRes)
			{
				if (null != onEnterTaikoRes)
					onEnterTaikoRes(msg as GameMsg_S2C_EnterTaikoRes);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_NotifyEnterTaiko)
			{
				if (null != notifyEnterTaiko)
					notifyEnterTaiko(msg as GameMsg_S2C_NotifyEnterTaiko);
				return;
			}
			
			// Most party messages come in pairs, with an on… field for the Res type and a notify…
			// field for the Notify type. For example, PartyStartRes goes to onPartyStartRes and
			// NotifyPartyStart to notifyPartyStart. A subscriber that needs both must set both
			// fields.
			if (msg.Type == GameMsgType.MSG_S2C_PartyStartRes)
			{
				if (null != onPartyStartRes)
					onPartyStartRes(msg as GameMsg_S2C_PartyStartRes);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_NotifyPartyStart)
			{
				if (null != notifyPartyStart)
					notifyPartyStart(msg as GameMsg_S2C_NotifyPartyStart);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_PartyGameStartRes)
			{
				if (null != onPartyGameStartRes)
					onPartyGameStartRes(msg as GameMsg_S2C_PartyGameStartRes);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_NotifyPartyGameStart)
			{
				if (null != notifyPartyGameStart)
					notifyPartyGameStart(msg as GameMsg_S2C_NotifyPartyGameStart);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_PartyGameWishRes)
			{
				if (null != onPartyGameWishRes)
					onPartyGameWishRes(msg as GameMsg_S2C_PartyGameWishRes);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_NotifyPartyGameWish)
			{
				if (null != notifyPartyGameWish)
					notifyPartyGameWish(msg as GameMsg_S2C_NotifyPartyGameWish);
				return;
			}

			// NotifyPartyGameEnd has no Res counterpart and is the only party game message
			// delivered through a single field.
			if (msg.Type == GameMsgType.MSG_S2C_NotifyPartyGameEnd)
			{
				if (null != notifyPartyGameEnd)
					notifyPartyGameEnd(msg as GameMsg_S2C_NotifyPartyGameEnd);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_PartyBulletScreenRes)
			{
				if (null != onPartyBulletScreenRes)
					onPartyBulletScreenRes(msg as GameMsg_S2C_PartyBulletScreenRes);
				return;
			}

			if (msg.Type == GameMsgType.MSG_S2C_NotifyPartyBulletScreen)
			{
				if (null != notifyPartyBulletScreen)
					notifyPartyBulletScreen(msg as GameMsg_S2C_NotifyPartyBulletScreen);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_NotifyPartyPlayer)
			{
				if (null != notifyPartyPlayer)
					notifyPartyPlayer(msg as GameMsg_S2C_NotifyPartyPlayer);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_PartyFlyRes)
			{
				if (null != onPartyFlyRes)
					onPartyFlyRes(msg as GameMsg_S2C_PartyFlyRes);
				return;
			}
			
			if (msg.Type == GameMsgType.MSG_S2C_NotifyPartyFly)
			{
				if (null != notifyPartyFly)
					notifyPartyFly(msg as GameMsg_S2C_NotifyPartyFly);
				return;
			}

			// NotifyAwakenStart is the last branch. A type with no branch reaches the warning
			// below only after every comparison above has failed.
			if (msg.Type == GameMsgType.MSG_S2C_NotifyAwakenStart)
			{
				if (null != awakenNotify)
					awakenNotify(msg as GameMsg_S2C_NotifyAwakenStart);
				return;
			}
			
			// Reached only when msg.Type matched no branch; a matched type whose callback is null
			// has already returned without logging. Both the Type and the raw MsgId are printed,
			// so an id that ContainsMsgProcesser accepted but that has no branch here can be
			// identified from the log.
			CTrace.Singleton.warn("RoomMsgProcesser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
		}
		
		/// <summary>
		/// The callback fields are public and start as null. DispatchMsg reads each one at the
		/// moment of dispatch, so assigning or clearing a field takes effect from the next message
		/// on. These first fields use delegate types declared on CClientCore, and DispatchMsg
		/// passes each one a message of the class its branch casts to.
		/// </summary>
		public CClientCore.MsgCallbackGetRoomListRes getRoomListResCallback;
		public CClientCore.MsgCallbackCreateRoomSuc createRoomSucCallback;
		public CClientCore.MsgCallbackCreateRoomFailed createRoomFailedCallback;
		public CClientCore.MsgCallbackEnterRoomFailed enterRoomFailedCallback;
		public CClientCore.NotifyEnterPlayer enterPlayerHandle;
		public CClientCore.MsgCallbackQuickEnterRoomFail quickEnterRoomFailCallback;
		public CClientCore.MsgCallbackSwitchRoomFail switchRoomFailCallback;
		public CClientCore.NotifyQuitRoomSuc quitRoomSucHandle;
		public CClientCore.MsgCallbackQuitRoomFailed quitRoomFailedCallback;
		public CClientCore.MsgCallbackKickPlayerFail kickPlayerFail;
		public CClientCore.NotifyQuitPlayer quitPlayerHandle;
		public CClientCore.NotifyChangeRoomInfoSuc changeRoomInfoSucHandle;
		public CClientCore.MsgCallbackChangeRoomInfoFail changeRoomInfoFail;
		public CClientCore.NotifyChangeRoomHostSuc changeRoomHostSucHandle;
		public CClientCore.MsgCallbackChangeRoomHostFail changeRoomHostFail;
		public CClientCore.NotifyChangeRoomPosStateSuc changeRoomPosStateSucHandle;
		public CClientCore.MsgCallbackChangeRoomPosStateFail changeRoomPosStateFail;
		public CClientCore.NotifyChangeDanceInfoSuc changeDanceInfoSucHandle;
		public CClientCore.NotifyChangeTeamTypeSuc changeTeamTypeSucHandle;		
		public CClientCore.MsgCallbackChangeDanceInfoFail changeDanceInfoFail;
		public CClientCore.NotifyChangeRoomRoleTypeSuc changeRoomRoleTypeSucHandle;
		public CClientCore.MsgCallbackChnageRoomRoleTypeFail changeRoomRoleTypeFail;
		public CClientCore.NotifyChangeRoomTeamColorSuc changeRoomTeamColorSucHandle;
		public CClientCore.MsgCallbackChnageRoomTeamColorFail changeRoomTeamColorFail;
		public CClientCore.NotifyChangeRoomRoleStateSuc changeRoomRoleStateSucHandle;
		public CClientCore.MsgCallbackChangeRoomRoleStateFail changeRoomRoleStateFail;
		public CClientCore.MsgCallbackGetInviteeListSuc getInviteeListSuc;
		public CClientCore.MsgCallbackGetInviteeListFail getInviteeListFail;
		public CClientCore.MsgCallbackInviteePlayerRes inviteePlayerRes;
		public CClientCore.NotifyInvitee inviteeHandle;
		public CClientCore.NotifyPlayerMoveToHandle playerMoveToHandle;
		public CClientCore.NotifyChangeRoomMoveType changeRoomMoveTypeHandle;
		public CClientCore.MsgCallbackChangeDropSettingsRes changeDropSettingsRes;
		public CClientCore.NotifyDropStarsHandle dropStarsHandle;
		public CClientCore.MsgCallbackRequestToStartFail requestToStartFail;
		public CClientCore.NotifyDancePreparing dancePreparingHandle;
		public CClientCore.NotifyPreparingProgress dancePreparingProgressHandle;
		public CClientCore.NotifyEnterDancingScene enterDancingSceneHandle;
		public CClientCore.NotifyStartDancing startDancingHandle;
		public CClientCore.NotifyDancingVote dancingVoteHandle;
		public CClientCore.NotifySyncRoundMark syncRoundMarkHandle;
		public CClientCore.NotifyUpdateEffect updateEffectHandle;
		public CClientCore.NotifyDancingReward dancingRewardHandle;
		public CClientCore.NotifyEndDancing endDancingHandle;
		public CClientCore.NotifyQuitHalfway quitHalfwayHandle;
		public CClientCore.NotifyDancingKick dancingKickHandle;
		public CClientCore.MsgCallbackRoomExecAniCard execAniCardHandle;
		public CClientCore.PushMsgRoomNotifyExecAniCardHandle notifyExecAniCardHandle;
		public CClientCore.PushMsgRecvAniCardInviteHandle recvAniCardInviteHandle;
		public CClientCore.MsgCallbackRecvAniCardInviteResHandle recvAniCardInviteResHandle;
		public CClientCore.PushMsgRemoveAniCardHandle roomRemoveAniCardHandle;
		public CClientCore.NotifyDancingTargetResultHandle dancingTargetResultHandle;
		public CClientCore.PushMsgRoomBossRoundMarkInfoHandle roomBossRoundMarkInfoHandle;
		public CClientCore.NotifyChangeRoomRolePosLevelSucHandle changeRoomRolePosLevelSucHandle;
		public CClientCore.MsgCallbackChangeRoomRolePosLevelFailHandle changeRoomRolePosLevelFailHandle;
		public CClientCore.NotifyStartWeddingSucHandle startWeddingSucHandle;
		public CClientCore.MsgCallbackStartWeddingFailHandle startWeddingFailHandle;
		public CClientCore.NotifyChangeStarSignBossSuc changeStarSignBossSucHandle;
		public CClientCore.MsgCallbackChangeStarSignBossFail changeStarSignBossFailHandle;
		/// <summary>
		/// Unlike its neighbours, this field is a plain Action over the message class rather than a
		/// CClientCore delegate type, so any method that takes a
		/// GameMsg_S2C_Fight_ChangeConsumeAllRes can be assigned to it.
		/// </summary>
		public Action<GameMsg_S2C_Fight_ChangeConsumeAllRes> onPushMsgChangeDCWConsumeAllRes;
		public CClientCore.PushMsgMatchDanPartyPlayerSuc onPushMsgMatchDanPartyPlayerSuc;
		public CClientCore.PushMsgObjectInterection onPushMsgObjectInterection;
		
		/// <summary>
		/// The remaining fields are Action&lt;T&gt; over the message class, so subscribers need no
		/// CClientCore delegate type. Because they are public fields rather than events, any code
		/// holding this object can overwrite or invoke them as well as add to them.
		/// </summary>
		public Action<GameMsg_S2C_CollectMusic_Sync> OnSyncCollectMusic;
		public Action<GameMsg_S2C_CollectMusic_ModifyRes> OnModifyCollectMusicRes;
		public Action<GameMsg_S2C_GodBless_JoinSuc> godBlessJoinSuc;
		public Action<GameMsg_S2C_GodBless_JoinFail> godBlessJoinFail;
		/// <summary>
		/// Declared among the later fields, but read by the first branch of DispatchMsg.
		/// </summary>
		public Action<GameMsg_S2C_TraceRoomRoleRes> traceRoomRoleRes;
		public Action<GameMsg_S2C_BabyExecuteActionRes> BabyExecuteActionRes;
		public Action<GameMsg_S2C_EnterHotSpringRes> enterHotSpringRes;
		public Action<GameMsg_S2C_NotifyEnterHotSpring> notifyEnterHotSpring;
		public Action<GameMsg_S2C_ChangeBabyViewRes> notifyChangeBabyView;
		public Action<GameMsg_S2C_EnterTaikoRes> onEnterTaikoRes;
		public Action<GameMsg_S2C_NotifyEnterTaiko> notifyEnterTaiko;
		public Action<GameMsg_S2C_PartyStartRes> onPartyStartRes;
		public Action<GameMsg_S2C_NotifyPartyStart> notifyPartyStart;
		public Action<GameMsg_S2C_PartyGameStartRes> onPartyGameStartRes;
		public Action<GameMsg_S2C_NotifyPartyGameStart> notifyPartyGameStart;
		public Action<GameMsg_S2C_PartyGameWishRes> onPartyGameWishRes;
		public Action<GameMsg_S2C_NotifyPartyGameWish> notifyPartyGameWish;
		public Action<GameMsg_S2C_NotifyPartyGameEnd> notifyPartyGameEnd;
		public Action<GameMsg_S2C_PartyBulletScreenRes> onPartyBulletScreenRes;
		public Action<GameMsg_S2C_NotifyPartyBulletScreen> notifyPartyBulletScreen;
		public Action<GameMsg_S2C_NotifyPartyPlayer> notifyPartyPlayer;
		public Action<GameMsg_S2C_PartyFlyRes> onPartyFlyRes;
		public Action<GameMsg_S2C_NotifyPartyFly> notifyPartyFly;
		/// <summary>
		/// Last field. A new room message needs a field added here, a branch in DispatchMsg and a
		/// registration in RegMsgConstruct, all naming the same message class.
		/// </summary>
		public Action<GameMsg_S2C_NotifyAwakenStart> awakenNotify;
	}
}
