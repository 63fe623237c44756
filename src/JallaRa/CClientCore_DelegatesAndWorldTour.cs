/*
 * Declares callback delegate types that each take one server-to-client message, plus request
 * methods on the client core that pair an outgoing client-to-server message with a reply handler.
 * Each request method reaches the shared CGameClient singleton, stores the caller's Action in one
 * named slot on a progresser object (quest, VIP, world tour or player), and passes the message to
 * its net object's SendMessage. Register-style methods only fill a slot and send nothing. Every
 * slot is set by plain assignment, so the latest call for a given reply type decides which handler
 * the progresser holds when that reply is processed.
 */
using System;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public partial class CClientCore : CSingletonBase<CClientCore>
	{
		/// <summary>
		/// Callback signature for a dance group draw-lots reply; like the rest of the DanceGroup
		/// delegates below, it takes the matching GameMsg_S2C_DanceGroup message as its only
		/// argument and returns nothing.
		/// </summary>
		public delegate void DanceGroupDrawLotsRes(GameMsg_S2C_DanceGroup_DrawLotsRes msg);

		public delegate void DanceGroupQuitHandle(GameMsg_S2C_DanceGroup_QuitRes msg);

		public delegate void DanceGroupSignRes(GameMsg_S2C_DanceGroup_SignRes msg);

		public delegate void DanceGroupUpdateFacilityRes(GameMsg_S2C_DanceGroup_UpdateFacilityRes msg);

		public delegate void DanceGroup_AddTitleRes(GameMsg_S2C_DanceGroup_AddTitleRes msg);

		public delegate void DanceGroup_ApplyRes(GameMsg_S2C_DanceGroup_ApplyRes msg);

		public delegate void DanceGroup_AssignTitleRes(GameMsg_S2C_DanceGroup_AssignTitleRes msg);

		public delegate void DanceGroup_AutoApplyRes(GameMsg_S2C_DanceGroup_AutoApplyRes msg);

		public delegate void DanceGroup_BatchReplyApplyRes(GameMsg_S2C_DanceGroup_BatchReplyApplyRes msg);

		public delegate void DanceGroup_CancelApplyRes(GameMsg_S2C_DanceGroup_CancelApplyRes msg);

		public delegate void DanceGroup_ChangeLeaderRes(GameMsg_S2C_DanceGroup_ChangeLeaderRes msg);

		public delegate void DanceGroup_CreateResRes(GameMsg_S2C_DanceGroup_CreateRes msg);

		public delegate void DanceGroup_DismissRes(GameMsg_S2C_DanceGroup_DismissRes msg);

		public delegate void DanceGroup_GetApplyListRes(GameMsg_S2C_DanceGroup_GetApplyListRes msg);

		public delegate void DanceGroup_GetApplySettingRes(GameMsg_S2C_DanceGroup_GetApplySettingRes msg);

		public delegate void DanceGroup_GetListRes(GameMsg_S2C_DanceGroup_GetListRes msg);

		public delegate void DanceGroup_GetRecordListRes(GameMsg_S2C_DanceGroup_GetRecordListRes msg);

		public delegate void DanceGroup_GetSelfApplyListRes(GameMsg_S2C_DanceGroup_GetSelfApplyListRes msg);

		public delegate void DanceGroup_KickMemberRes(GameMsg_S2C_DanceGroup_KickMemberRes msg);

		public delegate void DanceGroup_RemoveTitleRes(GameMsg_S2C_DanceGroup_RemoveTitleRes msg);

		public delegate void DanceGroup_RenameRes(GameMsg_S2C_DanceGroup_RenameRes msg);

		public delegate void DanceGroup_ReplyApplyRes(GameMsg_S2C_DanceGroup_ReplyApplyRes msg);

		public delegate void DanceGroup_SearchGroupRes(GameMsg_S2C_DanceGroup_SearchGroupRes msg);

		public delegate void DanceGroup_SendMailRes(GameMsg_S2C_DanceGroup_SendMailRes msg);

		public delegate void DanceGroup_UpdateAnnouncementRes(GameMsg_S2C_DanceGroup_UpdateAnnouncementRes msg);

		public delegate void DanceGroup_UpdateApplySettingRes(GameMsg_S2C_DanceGroup_UpdateApplySettingRes msg);

		public delegate void DanceGroup_UpdateTitleRes(GameMsg_S2C_DanceGroup_UpdateTitleRes msg);

		/// <summary>
		/// Callback signature for a batch reply to applications; its parameter type spells the
		/// prefix as GameMSG, unlike most message types here.
		/// </summary>
		public delegate void MsgBatchReplyApplicationResHandel(GameMSG_S2C_BatchReplyApplicationRes msg);

		/// <summary>
		/// Message-callback signatures in this group cover note skins, party, chat shortcuts,
		/// aquarium and fishing, friends, account, room, check-in, rank and idol replies; each has
		/// a single message parameter and no return value.
		/// </summary>
		public delegate void MsgCallBackActiveNoteSkinRes(GameMsg_S2C_ActivateNoteRes msg);

		public delegate void MsgCallBackBuyYachtRes(GameMsg_S2C_Party_BuyRes msg);

		public delegate void MsgCallBackCeratePartyRes(GameMsg_S2C_Party_CreateRes msg);

		public delegate void MsgCallBackChatFastInfoMsgRes(GameMsg_S2C_Chat_FastInfoRes msg);

		/// <summary>
		/// From here the aquarium and fishing callbacks name their parameter handle rather than
		/// msg; the parameter name has no effect on which methods can be assigned to the delegate.
		/// </summary>
		public delegate void MsgCallBackDelFishRes(GameMsg_S2C_DeleteAquariumRes handle);

		public delegate void MsgCallBackEnWaterRes(GameMsg_S2C_IntoAquariumRes handle);

		public delegate void MsgCallBackEndFishRes(GameMsg_S2C_EndFishingRes handle);

		public delegate void MsgCallBackExchangeFishRes(GameMsg_S2C_ExchangeRes handle);

		public delegate void MsgCallBackExtendAquariumCupRes(GameMsg_S2C_ExtendAquariumRes handle);

		public delegate void MsgCallBackFeedFishRes(GameMsg_S2C_FeedRes handle);

		public delegate void MsgCallBackFishCollectRes(GameMsg_S2C_CollectRes handle);

		public delegate void MsgCallBackFishEatRes(GameMsg_S2C_EatRes handle);

		public delegate void MsgCallBackFishHandBookRes(GameMsg_S2C_FishHandbookRes handle);

		public delegate void MsgCallBackFriendGetRecommendResHandel(GameMsg_S2C_GetRecommendFriendsResult msg);

		public delegate void MsgCallBackFriendMakeLikeOrDislikeResHandel(GameMsg_S2C_MakeLikeOrDislike msg);

		public delegate void MsgCallBackGetFishRewardRes(GameMsg_S2C_RewardRes handle);

		public delegate void MsgCallBackGetMyAquariumDataRes(GameMsg_S2C_Daily msg);

		public delegate void MsgCallBackGetMyAquariumInfoRes(GameMsg_S2C_GetFishRes msg);

		public delegate void MsgCallBackGetMyPartyInfoRes(GameMsg_S2C_Party_InfoRes msg);

		public delegate void MsgCallBackGetPartyRoomListRes(GameMsg_S2C_Party_ListRes msg);

		public delegate void MsgCallBackJoinPartyRes(GameMsg_S2C_Party_JoinRes msg);

		public delegate void MsgCallBackNotifyInviteRole(GameMsg_S2C_Party_NotifyInviteRole msg);

		public delegate void MsgCallBackPartyQuickEnterRes(GameMsg_S2C_Party_QuickEnterRes msg);

		public delegate void MsgCallBackReSetPartyRes(GameMsg_S2C_Party_SetRes msg);

		public delegate void MsgCallBackRecycleFishRes(GameMsg_S2C_RecycleRes handle);

		public delegate void MsgCallBackRewardAllRes(GameMsg_S2C_RewardAllRes handle);

		public delegate void MsgCallBackSearchMyInviteRes(GameMsg_S2C_Party_InviteListRes msg);

		public delegate void MsgCallBackSearchPartyRes(GameMsg_S2C_Party_SearchRes msg);

		public delegate void MsgCallBackSendFishRes(GameMsg_S2C_SendFamilyRes handle);

		public delegate void MsgCallBackStartFishRes(GameMsg_S2C_StartFishingRes handle);

		public delegate void MsgCallBackUpdateChatFastInfo(GameMsg_S2C_Chat_UpdateFastRes msg);

		public delegate void MsgCallBackVisitRes(GameMsg_S2C_VisitRes handle);

		/// <summary>
		/// Account callbacks receive the create-account and login results as whole message objects.
		/// </summary>
		public delegate void MsgCallbackAccountS2CCreateAccountReslut(GameMsg_S2C_CreateAccountResult msg);

		public delegate void MsgCallbackAccountS2CLoginResult(GameMsg_S2C_LoginResult msg);

		public delegate void MsgCallbackAddBlackListResHandle(GameMsg_S2C_AddBlacklistRes msg);

		public delegate void MsgCallbackBatchFriendApplication(GameMsg_S2C_BatchFriendApplication msg);

		public delegate void MsgCallbackBeautifyBuyRes(GameMsg_S2C_BeautifyBuyRes mgs);

		public delegate void MsgCallbackBeautifySettingRes(GameMsg_S2C_BeautifySettingRes mgs);

		public delegate void MsgCallbackChangBirthdayRes(GameMsg_S2C_ChangeBirthdayRes msg);

		public delegate void MsgCallbackChangeCityRes(GameMsg_S2C_ChangeRoleCityRes msg);

		/// <summary>
		/// The only callback here whose parameter type uses the MSG_S2C prefix without the GameMsg
		/// part.
		/// </summary>
		public delegate void MsgCallbackChangeCommentResHandle(MSG_S2C_ChangeCommentRes msg);

		public delegate void MsgCallbackChangeDanceInfoFail(GameMsg_S2C_ChangeDanceInfoFail msg);

		public delegate void MsgCallbackChangeDropSettingsRes(GameMsg_S2C_ChangeDropSettingsRes msg);

		public delegate void MsgCallbackChangeRoleNameRes(GameMsg_S2C_ChangeRoleNameRes mgs);

		public delegate void MsgCallbackChangeRoomHostFail(GameMsg_S2C_ChangeRoomHostFail msg);

		public delegate void MsgCallbackChangeRoomInfoFail(GameMsg_S2C_ChangeRoomInfoFail msg);

		public delegate void MsgCallbackChangeRoomPosStateFail(GameMsg_S2C_ChangeRoomPosStateFail msg);

		public delegate void MsgCallbackChangeRoomRolePosLevelFailHandle(GameMsg_S2C_ChangeRoomRolePosLevelFail handle);

		public delegate void MsgCallbackChangeRoomRoleStateFail(GameMsg_S2C_ChangeRoomRoleStateFail msg);

		public delegate void MsgCallbackChangeSignatureRes(GameMsg_S2C_ChangeSignature msg);

		public delegate void MsgCallbackChangeStarSignBossFail(GameMsg_S2C_ChangeStarSignBossFail handle);

		public delegate void MsgCallbackChangeStarSignHandle(GameMsg_S2C_StarSign_SwitchRes msg);

		public delegate void MsgCallbackChartCallHandle(GameMsg_S2C_StarSign_OpenChartRes msg);

		public delegate void MsgCallbackChatHandle(GameMsg_S2C_Chat msg);

		public delegate void MsgCallbackCheckInHandle(GameMsg_S2C_CheckIn msg);

		public delegate void MsgCallbackChnageRoomRoleTypeFail(GameMsg_S2C_ChangeRoomRoleTypeFail fail);

		public delegate void MsgCallbackChnageRoomTeamColorFail(GameMsg_S2C_ChangeRoomTeamColorFail fail);

		/// <summary>
		/// Connection callbacks take GameMsg_Connect and GameMsg_Disconnect, which carry no S2C
		/// prefix, unlike the other replies.
		/// </summary>
		public delegate void MsgCallbackConnect(GameMsg_Connect msg);

		public delegate void MsgCallbackCreateRoomFailed(GameMsg_S2C_CreateRoomFail msg);

		public delegate void MsgCallbackCreateRoomSuc(GameMsg_S2C_CreateRoomSuc msg);

		public delegate void MsgCallbackDeleteRandQuestRes(GameMsg_S2C_DeleteRandQuestRes msg);

		public delegate void MsgCallbackDisconnect(GameMsg_Disconnect msg);

		public delegate void MsgCallbackDoNewTestOpenBox(GameMsg_S2C_Sprite_NewDoTestOpenBoxRes msg);

		public delegate void MsgCallbackEnterRoomFailed(GameMsg_S2C_EnterRoomFail msg);

		public delegate void MsgCallbackFillCheckInHandle(GameMsg_S2C_FillCheckIn msg);

		public delegate void MsgCallbackFriendAcceptApplyFailHandle(GameMsg_S2C_AcceptApplicationFail msg);

		public delegate void MsgCallbackFriendAcceptApplySucHandle(GameMsg_S2C_AcceptApplicationSuc msg);

		public delegate void MsgCallbackFriendApplyResHandle(GameMsg_S2C_FriendApplicationRes msg);

		public delegate void MsgCallbackFriendFindPlayerSucHandle(GameMsg_S2C_FindPlayerRes msg);

		public delegate void MsgCallbackFriendGetRecentlyDanceFailHandel(GameMsg_S2C_GetRecentlyDanceMateFail msg);

		public delegate void MsgCallbackFriendGetRecentlyDanceSucHandel(GameMsg_S2C_GetRecentlyDanceMateSuc msg);

		public delegate void MsgCallbackFriendRefuseApplyResHandle(GameMsg_S2C_RefuseApplicaion msg);

		public delegate void MsgCallbackFriendRemoveResHandle(GameMsg_S2C_RemoveFriend msg);

		public delegate void MsgCallbackGetCumulativeCheckInHandle(GameMsg_S2C_CheckIn_Reward msg);

		public delegate void MsgCallbackGetInviteeListFail(GameMsg_S2C_GetInviteeListFail msg);

		public delegate void MsgCallbackGetInviteeListSuc(GameMsg_S2C_GetInviteeListSuc msg);

		public delegate void MsgCallbackGetQuestRewardRes(GameMsg_S2C_GetQuestRewardRes msg);

		public delegate void MsgCallbackGetRankDatasHandle(GameMsg_S2C_GetRankDatasResult msg);

		public delegate void MsgCallbackGetRankHallHandle(GameMsg_S2C_GetRankHallResult msg);

		public delegate void MsgCallbackGetRoleInfo(GameMsg_S2C_GetPlayerInfoRes msg);

		public delegate void MsgCallbackGetRoomListRes(GameMsg_S2C_GetRoomListRes msg);

		/// <summary>
		/// Idol callbacks mirror the DanceGroup set: apply, cancel, change leader, create, dismiss,
		/// kick, rename and reply, plus battle-specific replies.
		/// </summary>
		public delegate void MsgCallbackIdolApplyRes(GameMsg_S2C_Idol_ApplyRes msg);

		public delegate void MsgCallbackIdolAutoApplyRes(GameMsg_S2C_Idol_AutoApplyRes msg);

		public delegate void MsgCallbackIdolBattleChampionRes(GameMsg_S2C_Idol_BattleChampionRes msg);

		public delegate void MsgCallbackIdolBattleInfoRes(GameMsg_S2C_Idol_BattleInfoRes msg);

		public delegate void MsgCallbackIdolBattleJoinRes(GameMsg_S2C_Idol_BattleJoinRes msg);

		public delegate void MsgCallbackIdolBattleWeedOutRes(GameMsg_S2C_Idol_BattleWeedOutRes msg);

		public delegate void MsgCallbackIdolCancelApplyRes(GameMsg_S2C_Idol_CancelApplyRes msg);

		public delegate void MsgCallbackIdolChangeLeaderRes(GameMsg_S2C_Idol_ChangeLeaderRes msg);

		public delegate void MsgCallbackIdolCreateGroupRes(GameMsg_S2C_Idol_CreateRes msg);

		public delegate void MsgCallbackIdolDismissRes(GameMsg_S2C_Idol_DismissRes msg);

		public delegate void MsgCallbackIdolGetApplyListRes(GameMsg_S2C_Idol_GetApplyListRes msg);

		public delegate void MsgCallbackIdolGetListRes(GameMsg_S2C_Idol_GetListRes msg);

		public delegate void MsgCallbackIdolGetNoticeListRes(GameMsg_S2C_Idol_GetNoticeListRes msg);

		public delegate void MsgCallbackIdolGetNoticeRewardRes(GameMsg_S2C_Idol_GetNoticeRewardRes msg);

		public delegate void MsgCallbackIdolKickMemberRes(GameMsg_S2C_Idol_KickMemberRes msg);

		public delegate void MsgCallbackIdolRenameRes(GameMsg_S2C_Idol_RenameRes msg);

		public delegate void MsgCallbackIdolReplyApplyRes(GameMsg_S2C_Idol_ReplyApplyRes msg);

		public delegate void MsgCallbackIdolReplyQuitRes(GameMsg_S2C_Idol_QuitRes msg);

		public delegate void MsgCallbackIdolSearchBattleGroupRes(GameMsg_S2C_Idol_SearchBattleGroupRes msg);

		/// <summary>
		/// Sends a one-click reward request and registers res as the handler for its reply.
		/// </summary>
		public void SendMsgOneClickReward(GameMsg_C2S_OneClickReward msg, Action<GameMsg_S2C_OneClickRewardRes> res)
		{
			// The handler goes into the quest progresser's slot before the message is sent, so it
			// is already in place when the reply is processed, whatever the timing of that reply.
			// A second call before the first reply arrives replaces the first handler.
			CSingleton<CGameClient>.Singleton.questMsgProgresser.oneClickRewardRes = res;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}

		/// <summary>
		/// Same pattern as SendMsgOneClickReward, using the buyActivenessRes slot of the quest
		/// progresser.
		/// </summary>
		public void SendMsgBuyActiveness(GameMsg_C2S_BuyActiveness msg, Action<GameMsg_S2C_BuyActivenessRes> res)
		{
			CSingleton<CGameClient>.Singleton.questMsgProgresser.buyActivenessRes = res;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}

		/// <summary>
		/// Same pattern for a random reward request; the reply handler goes to getRandRewardRes
		/// before sending.
		/// </summary>
		public void SendMsgGetRandomReward(GameMsg_C2S_GetRandReward msg, Action<GameMsg_S2C_GetRandRewardRes> res)
		{
			CSingleton<CGameClient>.Singleton.questMsgProgresser.getRandRewardRes = res;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}

		/// <summary>
		/// Only registers a handler for monthly quest updates and sends nothing, so the reply it
		/// covers must come from the server without a matching request here. Passing null stores
		/// null in the slot.
		/// </summary>
		public void PushMsgUpdateQuestMonthHandle(PushMsgUpdateQuestMonth res)
		{
			CSingleton<CGameClient>.Singleton.questMsgProgresser.pushMsgMonthlyQuest = res;
		}

		/// <summary>
		/// Handler first, then send, for the online quest info request; the reply lands in
		/// getOnlineQuestInfoRes.
		/// </summary>
		public void SendMsgGetOnlineQuestInfoRes(GameMsg_C2S_GetOnlineQuestInfo msg, Action<GameMsg_S2C_GetOnlineQuestInfoRes> res)
		{
			CSingleton<CGameClient>.Singleton.questMsgProgresser.getOnlineQuestInfoRes = res;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}

		/// <summary>
		/// Batch quest submission; the whole batch is one message, and its single reply goes to
		/// batchSubmitQuestRes.
		/// </summary>
		public void SendMsgBatchSubmitQuest(GameMsg_C2S_BatchSubmitQuest msg, Action<GameMsg_S2C_BatchSubmitQuestRes> res)
		{
			CSingleton<CGameClient>.Singleton.questMsgProgresser.batchSubmitQuestRes = res;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}

		/// <summary>
		/// Registers the handler for VIP info updates on the VIP progresser; there is no request,
		/// and a later call replaces the earlier handler.
		/// </summary>
		public void RegPushMsgUpdateVIPInfo(Action<GameMSG_S2C_UpdateVIPInfo> handle)
		{
			CSingleton<CGameClient>.Singleton.vipMsgProgresser.UpdateVIPInfoHandle = handle;
		}

		/// <summary>
		/// Clears exactly the two VIP push slots filled by RegPushMsgUpdateVIPInfo and
		/// RegPushMsgSendVIPGiftReward. The reply slots for level-up, daily and hide-VIP requests
		/// are left as they are.
		/// </summary>
		public void RemoveAllVIPPushRegisterMsg()
		{
			CSingleton<CGameClient>.Singleton.vipMsgProgresser.UpdateVIPInfoHandle = null;
			CSingleton<CGameClient>.Singleton.vipMsgProgresser.SendVIPGiftRewardHandle = null;
		}

		/// <summary>
		/// Builds the request from the byte level, so only levels 0 to 255 can be asked for. The
		/// message is sent before the reply handler is stored.
		/// </summary>
		public void SendMsgGetVIPLevelUpReward(byte level, Action<GameMsg_S2C_VIPLevelUpRewardResult> onReturn)
		{
			GameMSG_C2S_VIPLevelUpReward msg = new GameMSG_C2S_VIPLevelUpReward(level);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			// Stored after SendMessage, so this slot holds onReturn only from the moment the
			// method reaches this line; any reply processed earlier would find whatever handler
			// the slot held before.
			CSingleton<CGameClient>.Singleton.vipMsgProgresser.OnLevelUpRewardReturn = onReturn;
		}

		/// <summary>
		/// Same order as the level-up request: the request is sent with no arguments, then onReturn
		/// is stored in OnDailyRewardReturn.
		/// </summary>
		public void SendMsgGetVIPDailyReward(Action<GameMsg_S2C_GetVIPDailyRewardResult> onReturn)
		{
			GameMsg_C2S_GetVIPDailyReward msg = new GameMsg_C2S_GetVIPDailyReward();
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.vipMsgProgresser.OnDailyRewardReturn = onReturn;
		}

		/// <summary>
		/// Unlike the two VIP reward requests above, this one stores onReturn before building and
		/// sending the message; isHide is passed unchanged to the request constructor.
		/// </summary>
		public void SendMsgHideVIP(bool isHide, Action<GameMsg_S2C_SetHideVIPRes> onReturn)
		{
			CSingleton<CGameClient>.Singleton.vipMsgProgresser.OnSetHideVipReturn = onReturn;
			GameMsg_C2S_SetHideVIP msg = new GameMsg_C2S_SetHideVIP(isHide);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}

		/// <summary>
		/// Registers the handler for VIP gift reward pushes; RemoveAllVIPPushRegisterMsg sets this
		/// slot back to null.
		/// </summary>
		public void RegPushMsgSendVIPGiftReward(Action<GameMsg_S2C_SendVIPGiftReward> handle)
		{
			CSingleton<CGameClient>.Singleton.vipMsgProgresser.SendVIPGiftRewardHandle = handle;
		}

		/// <summary>
		/// World tour requests from here on store their handler on worldProgresser; exchangetype is
		/// a byte and goes straight into the request, and the handler is set after sending.
		/// </summary>
		public void SendMsg_WorldTour_GetExchangeList(byte exchangetype, Action<GameMsg_S2C_WorldTour_GetExchangeListRes> getExchangeListResHandler)
		{
			GameMsg_C2S_WorldTour_GetExchangeList msg = new GameMsg_C2S_WorldTour_GetExchangeList(exchangetype);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.GetExchangeListResHandler = getExchangeListResHandler;
		}

		/// <summary>
		/// Refreshes the exchange list for the same byte exchange type; its reply has its own slot,
		/// separate from the list reply, so a list request and a refresh request can be pending
		/// with different handlers.
		/// </summary>
		public void SendMsg_WorldTour_ExchangeRefresh(byte exchangetype, Action<GameMsg_S2C_WorldTour_ExchangeRefreshRes> getExchangeRefreshResHandler)
		{
			GameMsg_C2S_WorldTour_ExchangeRefresh msg = new GameMsg_C2S_WorldTour_ExchangeRefresh(exchangetype);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.GetExchangeRefreshResHandler = getExchangeRefreshResHandler;
		}

		/// <summary>
		/// Requests one exchange, identified by exchangetype together with the uint exchangeID;
		/// both are copied into the request constructor as given.
		/// </summary>
		public void SendMsg_WorldTour_Exchange(byte exchangetype, uint exchangeID, Action<GameMsg_S2C_WorldTour_ExchangeRes> getExchangeResHandler)
		{
			GameMsg_C2S_WorldTour_Exchange msg = new GameMsg_C2S_WorldTour_Exchange(exchangetype, exchangeID);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.GetExchangeResHandler = getExchangeResHandler;
		}

		/// <summary>
		/// Stores the handler before sending, unlike most world tour requests here; point is a
		/// ushort, so values above 65535 cannot be passed without a cast at the call site.
		/// </summary>
		public void SendMsg_WorldTour_LightFirework(ushort point, Action<GameMsg_S2C_WorldTour_LightFireworkRes> handler)
		{
			CSingleton<CGameClient>.Singleton.worldProgresser.LightFirworkHandler = handler;
			GameMsg_C2S_WorldTour_LightFirework msg = new GameMsg_C2S_WorldTour_LightFirework(point);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}

		/// <summary>
		/// Sends a soul update with no handler argument; the only slot for
		/// GameMsg_S2C_WorldTour_UpdateSoulRes in this code is set by
		/// RegisterNotifyUpdateSoulHandle, which must be called first if the caller wants that
		/// message handled by its own code.
		/// </summary>
		public void SendMsg_WorldTour_UpdateSoul(uint addSoul)
		{
			GameMsg_C2S_WorldTour_UpdateSoul msg = new GameMsg_C2S_WorldTour_UpdateSoul(addSoul);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}

		/// <summary>
		/// Fills the updateSoulResHandler slot without sending anything; this slot name starts with
		/// a lowercase letter, unlike the other world progresser slots set here.
		/// </summary>
		public void RegisterNotifyUpdateSoulHandle(Action<GameMsg_S2C_WorldTour_UpdateSoulRes> handler)
		{
			CSingleton<CGameClient>.Singleton.worldProgresser.updateSoulResHandler = handler;
		}

		/// <summary>
		/// Requests jigsaw state with an empty message; the reply slot WorldTour_JigsawRes is set
		/// after sending.
		/// </summary>
		public void SendMsg_WorldTour_Jigsaw(Action<GameMsg_S2C_WorldTour_JigsawRes> handler)
		{
			GameMsg_C2S_WorldTour_Jigsaw msg = new GameMsg_C2S_WorldTour_Jigsaw();
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.WorldTour_JigsawRes = handler;
		}

		/// <summary>
		/// Opens one piece of one jigsaw; both jigsaw and piece are bytes, so each ranges 0 to 255,
		/// and no range check happens here.
		/// </summary>
		public void SendMsg_WorldTour_JigsawOpen(byte jigsaw, byte piece, Action<GameMsg_S2C_WorldTour_JigsawOpenRes> handler)
		{
			GameMsg_C2S_WorldTour_JigsawOpen msg = new GameMsg_C2S_WorldTour_JigsawOpen(jigsaw, piece);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.WorldTour_JigsawOpenRes = handler;
		}

		/// <summary>
		/// Sends a lock request for the byte lockID and sets WorldTour_JigsawLockRes afterwards.
		/// </summary>
		public void SendMsg_WorldTour_JigsawLock(byte lockID, Action<GameMsg_S2C_WorldTour_JigsawLockRes> handler)
		{
			GameMsg_C2S_WorldTour_JigsawLock msg = new GameMsg_C2S_WorldTour_JigsawLock(lockID);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.WorldTour_JigsawLockRes = handler;
		}

		/// <summary>
		/// Asks for the daily jigsaw data with no arguments; the reply goes to
		/// WorldTour_GetJigsawDailyRes.
		/// </summary>
		public void SendMsg_WorldTour_GetJigsawDaily(Action<GameMsg_S2C_WorldTour_GetJigsawDailyRes> handler)
		{
			GameMsg_C2S_WorldTour_GetJigsawDaily msg = new GameMsg_C2S_WorldTour_GetJigsawDaily();
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.WorldTour_GetJigsawDailyRes = handler;
		}

		/// <summary>
		/// Jigsaw interaction request with an empty message; same send-then-store order as the
		/// other jigsaw calls.
		/// </summary>
		public void SendMsg_WorldTour_JigsawInteraction(Action<GameMsg_S2C_WorldTour_JigsawInteractionRes> handler)
		{
			GameMsg_C2S_WorldTour_JigsawInteraction msg = new GameMsg_C2S_WorldTour_JigsawInteraction();
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.WorldTour_JigsawInteractionRes = handler;
		}

		/// <summary>
		/// count and setItemID are both handed to the request constructor as given; this method
		/// does not compare count with setItemID.Length, so for example count 3 with a two-element
		/// array reaches the constructor unchanged, and a null array is passed on as null.
		/// </summary>
		public void SendMsg_WorldTour_JigsawExchange(byte count, uint[] setItemID, Action<GameMsg_S2C_WorldTour_JigsawExchangeRes> handler)
		{
			GameMsg_C2S_WorldTour_JigsawExchange msg = new GameMsg_C2S_WorldTour_JigsawExchange(count, setItemID);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.WorldTour_JigsawExchangeRes = handler;
		}

		/// <summary>
		/// Sends one jigsaw item, by uint itemID, to the player given by friendID, then stores the
		/// handler for the reply.
		/// </summary>
		public void SendMsg_WorldTour_JigsawSend(uint itemID, uint friendID, Action<GameMsg_S2C_WorldTour_JigsawSendRes> handler)
		{
			GameMsg_C2S_WorldTour_JigsawSend msg = new GameMsg_C2S_WorldTour_JigsawSend(itemID, friendID);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.WorldTour_JigsawSendRes = handler;
		}

		/// <summary>
		/// Requests the paid-scene data with an empty message and stores the handler afterwards.
		/// </summary>
		public void SendMsg_WorldTour_GetScenePay(Action<GameMsg_S2C_WorldTour_GetScenePayRes> handler)
		{
			GameMsg_C2S_WorldTour_GetScenePay msg = new GameMsg_C2S_WorldTour_GetScenePay();
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.WorldTour_GetScenePayRes = handler;
		}

		/// <summary>
		/// Both id and type are uint values copied into the ticket request; the reply goes to
		/// WorldTour_UseTicketRes.
		/// </summary>
		public void SendMsg_WorldTour_UseTicket(uint id, uint type, Action<GameMsg_S2C_WorldTour_UseTicketRes> handler)
		{
			GameMsg_C2S_WorldTour_UseTicket msg = new GameMsg_C2S_WorldTour_UseTicket(id, type);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.WorldTour_UseTicketRes = handler;
		}

		/// <summary>
		/// Invites otherID into sceneID; the invited side's message is handled through the slot set
		/// by RegNotify_worldTour_NotifyInviteUser, not through this reply handler.
		/// </summary>
		public void SendMsg_WorldTour_InviteUser(uint sceneID, uint otherID, Action<GameMsg_S2C_WorldTour_InviteUserRes> handler)
		{
			GameMsg_C2S_WorldTour_InviteUser msg = new GameMsg_C2S_WorldTour_InviteUser(sceneID, otherID);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.WorldTour_InviteUserRes = handler;
		}

		/// <summary>
		/// Checks one paid scene by sceneID; the reply slot is separate from
		/// WorldTour_GetScenePayRes, so both requests can be pending with different handlers.
		/// </summary>
		public void SendMsg_worldTour_CheckPayScene(uint sceneID, Action<GameMsg_S2C_WorldTour_CheckPaySceneRes> handler)
		{
			GameMsg_C2S_WorldTour_CheckPayScene msg = new GameMsg_C2S_WorldTour_CheckPayScene(sceneID);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.WorldTour_CheckPaySceneRes = handler;
		}

		/// <summary>
		/// Registration only: sets the WorldTour_NotifyInviteUser slot and sends nothing, so a
		/// handler must be in place before that message is received for this handler to see it.
		/// </summary>
		public void RegNotify_worldTour_NotifyInviteUser(Action<GameMsg_S2C_WorldTour_NotifyInviteUser> handler)
		{
			CSingleton<CGameClient>.Singleton.worldProgresser.WorldTour_NotifyInviteUser = handler;
		}

		/// <summary>
		/// bGet goes into the parachuting request constructor; the handler is stored after sending.
		/// </summary>
		public void SendMsg_worldTour_Parachuting(bool bGet, Action<GameMsg_S2C_WorldTour_ParachutingRes> handler)
		{
			GameMsg_C2S_WorldTour_Parachuting msg = new GameMsg_C2S_WorldTour_Parachuting(bGet);
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.WorldTour_ParachutingRes = handler;
		}

		/// <summary>
		/// Builds the finish request with its parameterless constructor and sets the count through
		/// the message field instead.
		/// </summary>
		public void SendMsg_worldTour_ParachutingFinish(ushort count, Action<GameMsg_S2C_WorldTour_ParachutingFinishRes> handler)
		{
			GameMsg_C2S_WorldTour_ParachutingFinish msg = new GameMsg_C2S_WorldTour_ParachutingFinish();
			// count is copied into m_nGetRainBow as a ushort, so finishing with more than 65535
			// cannot be expressed by this method.
			msg.m_nGetRainBow = count;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
			CSingleton<CGameClient>.Singleton.worldProgresser.WorldTour_ParachutingFinishRes = handler;
		}

		/// <summary>
		/// Requests the pop-up config and is the one request here that stores its handler on
		/// playerProcesser instead of a quest, VIP or world tour progresser.
		/// </summary>
		public void SendMsgPushPopConfig(Action<GameMsg_S2C_PushPopConfigRes> handler)
		{
			// Handler set before the empty request is built and sent, so the slot already holds it
			// when the message leaves.
			CSingleton<CGameClient>.Singleton.playerProcesser.WorldPopPopConfigRes = handler;
			GameMsg_C2S_PushPopConfig msg = new GameMsg_C2S_PushPopConfig();
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
	}
}
