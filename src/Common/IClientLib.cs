/*
 * Declares the client networking contract that game systems program against: one interface,
 * extending IModule, for opening a server connection and exchanging typed messages across dozens
 * of game features. Its methods follow a few recurring shapes. Sends take a client-to-server
 * message object, or its fields as plain values, plus reply callbacks. Registrations take only a
 * handler for messages the server pushes. Parameterless RemoveAll or Unreg methods are named for a
 * feature's registrations. Connect supplies connect and disconnect callbacks and IsConnected
 * reports link state; every other member returns void, so results reach callers only through the
 * callbacks they pass or register. Callback parameters are Action<T> of a concrete message class,
 * Action<object> that callers must cast, or handler types declared under CClientCore, and as an
 * interface it holds no fields and fixes no call order.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using JallaRa;
using UnityEngine;
using ClientData;

namespace Common
{
    /// <summary>
    /// Inherits IModule, so an implementing class must satisfy IModule's members as well as these.
    /// C# interfaces carry no instance fields, so any connection state or table of registered
    /// handlers lives in the implementing class, and two IClientLib references to the same object
    /// share it. The #region blocks only group members by game feature; they have no effect on
    /// compilation or on which members an implementer must provide.
    /// </summary>
    public interface IClientLib:IModule
    {
        /// <summary>
        /// Host and port travel as separate arguments, along with two CClientCore handlers: one for
        /// the connect outcome and one for a dropped link. Port is a plain int, so the signature
        /// accepts values outside the usable 0–65535 range, such as -1 or 70000, and any rejection
        /// is up to the implementer. The call returns void, so a caller that needs the outcome
        /// waits on connectAction or polls IsConnected afterwards.
        /// </summary>
        void Connect(string server, int port, CClientCore.MsgCallbackConnect connectAction, CClientCore.MsgCallbackDisconnect disconnectAction);
        /// <summary>
        /// Takes nothing and returns nothing, so it can only act on whatever single connection the
        /// implementer keeps. It has no per-call callback; MsgCallbackDisconnect, the disconnect
        /// handler type passed to Connect, appears nowhere else in this interface.
        /// </summary>
        void DisConnect();
        /// <summary>
        /// The one member here that returns a value. It is a synchronous check, useful before a
        /// send because every send method returns void and so reports nothing at the call site.
        /// </summary>
        bool IsConnected();
        /// <summary>
        /// Login takes a prebuilt GameMsg_C2S_Login and exactly one result handler. Unlike room
        /// creation or friend acceptance, it has no separate failure parameter, so the signature
        /// gives a refused login no path of its own apart from that handler.
        /// </summary>
        void SendMsgLoginSystemReqLogin(GameMsg_C2S_Login sendMsg, CClientCore.MsgCallbackAccountS2CLoginResult sucAction);
        /// <summary>
        /// Account creation mirrors login: one request message, one result handler and no failure
        /// parameter.
        /// </summary>
        void SendMsgLoginSystemCreateAccount(GameMsg_C2S_CreateAccount sendMsg, CClientCore.MsgCallbackAccountS2CCreateAccountReslut suc);
        void SendMsgLoginHeartBeatResponse(GameMsg_HeartBeatResponse sendMsg);
        /// <summary>
        /// Heartbeat handling is split across two members. The server's request goes to the handler
        /// registered here, and the client's answer is SendMsgLoginHeartBeatResponse, whose
        /// signature expects nothing back and so takes no callback.
        /// </summary>
        void RegPushMsgLoginHeartBeatRequest(CClientCore.PushMsgLoginHeartBeatRequest handle);
        /// <summary>
        /// Its name ties it to the login-area registrations. With no argument it can act on them
        /// only as a group; it cannot remove one chosen handler.
        /// </summary>
        void RemoveAllLoginRegisterMsg();
        /// <summary>
        /// Role creation splits its outcome across two members. This request carries only a failure
        /// handler, and the success handler type is accepted only by
        /// RegPushMsgPlayerCreateRoleSucceed, so a caller that registers nothing there gets no
        /// typed success signal through this interface.
        /// </summary>
        void SendMsgPlayerReqCreateRole(GameMsg_C2S_CreateRole msg, CClientCore.MsgCallbackPlayerCreateRoleFail fail);
        void RegPushMsgPlayerCreateRoleSucceed(CClientCore.MsgCallbackPlayerCreateRoleSucceed handle);
        /// <summary>
        /// A separate push registration from the success notice above. It takes its own handler
        /// type, so the two cannot share one registration.
        /// </summary>
        void RegPushMsgPlayerCreateRoleRequest(CClientCore.PushMsgPlayerCreateRoleRequest handle);
        /// <summary>
        /// Shop contents come by push through this registration, while buying goes through
        /// SendMsgPurchaseShopItem with its own result handler. This block declares no send that
        /// asks for the shop info.
        /// </summary>
        void RegPushMsgPurchaseShopInfo(CClientCore.PushMsgPurchaseShopInfo handle);
        void SendMsgPurchaseShopItem(GameMsg_C2S_PurchaseShopItem msg, CClientCore.MsgCallbackPurchaseShopItem handle);
        /// <summary>
        /// Attribute and permission updates are push-only; no send in this block asks for them, so
        /// these handlers only observe pushed changes.
        /// </summary>
        void RegPushMsgRefreshAttrChange(CClientCore.PushMsgRefreshAttrChange handle);
        void RegPushMsgUpdatePermission(CClientCore.PushMsgUpdatePermission handle);
        void RegPushMsgWishingWellInfo(CClientCore.PushMsgWishingWellInfoHandel handle);
        /// <summary>
        /// Sends the info request with no callback, so the call itself gives no way to receive the
        /// answer. PushMsgWishingWellInfoHandel, the wishing-well info handler type, is accepted
        /// only by RegPushMsgWishingWellInfo, so a caller that needs the data wires that
        /// registration.
        /// </summary>
        void SendMsgWishingWellGetInfo(GameMsg_C2S_WishingWellInfo msg);
        /// <summary>
        /// Refresh, exchange and call each take a result handler of a different CClientCore type,
        /// so the three results cannot be routed through one shared callback signature.
        /// </summary>
        void SendMsgWishingWellRefreshExchangeItem(GameMsg_C2S_WishingWellRefreshExchangeItem msg, CClientCore.MsgCallbackWishingWellRefreshExchangeResHandel handel);
        void SendMsgWishingWellExchangeItem(GameMsg_C2S_WishingWellExchangeItem msg, CClientCore.MsgCallbackWishingWellExchangeItemResHandel handel);
        void SendMsgWishingWellCall(GameMsg_C2S_WishingWellCall msg, CClientCore.MsgCallbackWishingWellCallResHandel handel);
        /// <summary>
        /// Named for the wishing-well registrations. With no parameter it can only clear them as a
        /// group, not a single handler.
        /// </summary>
        void RemoveAllWishingWellRegisterMsg();
        /// <summary>
        /// Typed as Action&lt;GameMsg_S2C_Item_GetDrawCountRes&gt; instead of a CClientCore
        /// handler, so the callback receives the concrete response class with no cast. This
        /// plain-Action style recurs through the later regions alongside the older named handler
        /// types.
        /// </summary>
        void SendMsg_GetDrawCount(GameMsg_C2S_Item_GetDrawCount sendMsg, Action<GameMsg_S2C_Item_GetDrawCountRes> onReturn);

        #region 玩家信息

        /// <summary>
        /// Named for the player-info registrations, such as the beautify pushes below. Because it
        /// takes no argument, it cannot single out one handler.
        /// </summary>
        void RemoveAllPlayerRegisterMsg();
        /// <summary>
        /// Each profile edit (name, signature, city, birthday) is a request message plus one result
        /// handler of its own type. None splits success and failure, so one handler per edit is all
        /// a caller wires.
        /// </summary>
        void SendMsgChangeRoleName(GameMsg_C2S_ChangeRoleName msg, CClientCore.MsgCallbackChangeRoleNameRes res);
        void SendMsgChangeSignature(GameMsg_C2S_ChangeSignature msg, CClientCore.MsgCallbackChangeSignatureRes res);
        void SendMsgChangeCity(GameMsg_C2S_ChangeRoleCity msg, CClientCore.MsgCallbackChangeCityRes res);
        void SendMsgChangeBirthday(GameMsg_C2S_ChangeBirthday msg, CClientCore.MsgCallbackChangBirthdayRes res);
        /// <summary>
        /// Beautify state arrives by push through the sync and unlock registrations. Buying and
        /// applying settings are requests with per-call result handlers, so keeping both sides
        /// wired covers pushed unlocks as well as the caller's own purchase results.
        /// </summary>
        void RegPushMsgSyncBeautifyInfo(CClientCore.PushMsgSyncBeautifyInfoHandle handle);
        void RegPushMsgUnlockBeautify(CClientCore.PushMsgUnlockBeautifyHandle handle);
        void SendMsgBeautifyBuy(GameMsg_C2S_BeautifyBuy msg, CClientCore.MsgCallbackBeautifyBuyRes res);
        void SendMsgBeautifySetting(GameMsg_C2S_BeautifySetting msg, CClientCore.MsgCallbackBeautifySettingRes res);

        #endregion

        #region 场景消息
        /// <summary>
        /// Entering a zone takes no callback at all, so the signature returns nothing to the caller
        /// about the move.
        /// </summary>
        void SendMsgEnterZone(GameMsg_C2S_EnterZone msg);
        /// <summary>
        /// Lacks the SendMsg prefix but has the same shape as the sends around it: a C2S request
        /// message plus a result handler.
        /// </summary>
        void GetOtherRoleInfo(GameMsg_C2S_GetPlayerInfo msg,CClientCore.MsgCallbackGetRoleInfo handle);
        /// <summary>
        /// Unlike its neighbours, which use CClientCore handler types, this one uses
        /// Action&lt;T&gt;, so the callback receives GameMsg_S2C_ActivateSceneFlyRes directly.
        /// </summary>
        void SendMsgActivateFly(GameMsg_C2S_ActivateSceneFly msg, Action<GameMsg_S2C_ActivateSceneFlyRes> res);

        void SendMsfActivateNote(GameMsg_C2S_ActivateNote msg, CClientCore.MsgCallBackActiveNoteSkinRes handle);

        #endregion

        #region 休闲Lobby

        /// <summary>
        /// Lobby entry and exit send with no callback, so neither call returns an acknowledgement
        /// to its caller.
        /// </summary>
        void SendMsgEnterLobby(GameMsg_C2S_EnterLobby msg);
        void SendMsgExitLobby(GameMsg_C2S_ExitLobby msg);
        /// <summary>
        /// The room list is one request with one CClientCore result handler and no failure variant.
        /// </summary>
        void SendMsgGetRoomList(GameMsg_C2S_GetRoomList msg,CClientCore.MsgCallbackGetRoomListRes handle);
        /// <summary>
        /// Room-entry success is unified. CreateRoom, EnterRoom, SwitchRoom, QuickEnterRoom,
        /// TraceRoomRole, JoinParty, the home dance-room methods and the dream-island room methods
        /// all take the same MsgCallbackCreateRoomSuc type, and only the failure handler type
        /// differs per request. One success handler can therefore serve every way into a room,
        /// while failure handling stays request-specific.
        /// </summary>
        void SendMsgCreateRoom(GameMsg_C2S_CreateRoom msg, CClientCore.MsgCallbackCreateRoomSuc suc, CClientCore.MsgCallbackCreateRoomFailed failed);
        /// <summary>
        /// Entering an existing room reuses the creation success type but fails through
        /// MsgCallbackEnterRoomFailed. The home dance-room and dream-island entry methods take that
        /// same failure type.
        /// </summary>
        void SendMsgEnterRoom(GameMsg_C2S_EnterRoom msg, CClientCore.MsgCallbackCreateRoomSuc suc, CClientCore.MsgCallbackEnterRoomFailed failed);
        void RegisterNotifyEnterPlayerHandle(CClientCore.NotifyEnterPlayer handle);
        /// <summary>
        /// Registers a standing MsgCallbackCreateRoomSuc handler, separate from the per-call
        /// success callbacks that the room requests take. The signature does not tie the two
        /// together; whether both run for one entry is up to the implementer.
        /// </summary>
        void RegisterCreateRoomSuc(CClientCore.MsgCallbackCreateRoomSuc handle);
        /// <summary>
        /// Switching rooms succeeds through the shared room-success type and fails through its own
        /// MsgCallbackSwitchRoomFail.
        /// </summary>
        void SendMsgSwitchRoom(GameMsg_C2S_SwitchRoom msg,CClientCore.MsgCallbackCreateRoomSuc suc, CClientCore.MsgCallbackSwitchRoomFail fail);
        /// <summary>
        /// Takes three handlers in fixed positions: the shared room-success type, a quick-enter
        /// failure type and an Action typed to a home dance-room quick-enter response. None has a
        /// default value, so callers pass all three, though null compiles for any of them because
        /// each is a reference type.
        /// </summary>
        void SendMsgQuickEnterRoom(GameMsg_C2S_QuickEnterRoom msg,CClientCore.MsgCallbackCreateRoomSuc suc,CClientCore.MsgCallbackQuickEnterRoomFail fail, Action<GameMsg_S2C_QuickEnterHomeDanceRoomRes> handle);
        /// <summary>
        /// Quitting carries only a failure handler; the quit-success type is accepted by
        /// RegisterNotifyQuitRoomSucHandle. To see both outcomes, a caller wires both members.
        /// </summary>
        void SendMsgQuitRoom(GameMsg_C2S_QuitRoom msg,CClientCore.MsgCallbackQuitRoomFailed failed);
        void RegisterNotifyQuitRoomSucHandle(CClientCore.NotifyQuitRoomSuc handle);
        /// <summary>
        /// Kicking reports only failure here; this interface has no kick-success type. The
        /// player-quit notice handler is the one set by RegisterNotifyPushQuitPlayer.
        /// </summary>
        void SendMsgKickPlayer(GameMsg_C2S_KickPlayer msg, CClientCore.MsgCallbackKickPlayerFail fail);
        void RegisterNotifyPushQuitPlayer(CClientCore.NotifyQuitPlayer handle);
        /// <summary>
        /// From here through SendMsgChangeRoomRoleState, each room edit follows one split: the send
        /// takes only a failure handler, and success goes to a standing handler set by the matching
        /// RegisterNotify...Suc member. A failure handler alone leaves success unobserved through
        /// this interface. Because the success handler is registered once rather than per call,
        /// nothing in its signature links it to a particular request.
        /// </summary>
        void SendMsgChangeRoomInfo(GameMsg_C2S_ChangeRoomInfo msg, CClientCore.MsgCallbackChangeRoomInfoFail fail);
        void RegisterNotifyChangeRoomInfoSuc(CClientCore.NotifyChangeRoomInfoSuc handle);
        void SendMsgChangeRoomHost(GameMsg_C2S_ChangeRoomHost msg, CClientCore.MsgCallbackChangeRoomHostFail fail);
        void RegisterNotifyChangeRoomHostSuc(CClientCore.NotifyChangeRoomHostSuc handle);
        void SendMsgChangeRoomPosState(GameMsg_C2S_ChangeRoomPosState msg, CClientCore.MsgCallbackChangeRoomPosStateFail fail);
        void RegisterNotifyRoomPosStateSuc(CClientCore.NotifyChangeRoomPosStateSuc handle);
        void SendMsgChangeDanceInfo(GameMsg_C2S_ChangeDanceInfo msg, CClientCore.MsgCallbackChangeDanceInfoFail fail);
        void RegisterNotifyDanceInfoSuc(CClientCore.NotifyChangeDanceInfoSuc handle);
        /// <summary>
        /// A success handler with no matching send anywhere in this interface. It can observe
        /// team-type changes but cannot answer a request made through these members.
        /// </summary>
        void RegisterNotifyChangeTeamTypeSuc(CClientCore.NotifyChangeTeamTypeSuc handle);
        void SendMsgChangeRoomRoleType(GameMsg_C2S_ChangeRoomRoleType msg, CClientCore.MsgCallbackChnageRoomRoleTypeFail fail);
        void RegisterNotifyChangeRoomRoleTypeSuc(CClientCore.NotifyChangeRoomRoleTypeSuc handle);
        void SendMsgChangeRoomTeamColor(GameMsg_C2S_ChangeRoomTeamColor msg, CClientCore.MsgCallbackChnageRoomTeamColorFail fail);
        void RegisterNotifyChangeRoomTeamColorSuc(CClientCore.NotifyChangeRoomTeamColorSuc handle);
        void SendMsgChangeRoomRoleState(GameMsg_C2S_ChangeRoomRoleState msg, CClientCore.MsgCallbackChangeRoomRoleStateFail fail);
        void RegisterNotifyChangeRoomRoleStateSuc(CClientCore.NotifyChangeRoomRoleStateSuc handle);

        /// <summary>
        /// Fetching invitees uses separate success and failure handler types, while sending an
        /// invite takes one result handler. Invitations that arrive for this client go through
        /// RegisterNotifyInviteeHandle instead.
        /// </summary>
        void SendMsgGetInviteeList(GameMsg_C2S_GetInviteeList msg, CClientCore.MsgCallbackGetInviteeListSuc suc, CClientCore.MsgCallbackGetInviteeListFail fail);
        void SendMsgInviteePlayer(GameMsg_C2S_InvitePlayer msg, CClientCore.MsgCallbackInviteePlayerRes res);
        void RegisterNotifyInviteeHandle(CClientCore.NotifyInvitee hanlde);
        /// <summary>
        /// Movement is sent with no callback, and movement notices come back through the
        /// RegisterNotifyPlayerMoveTo handler. The room move type just below uses the same
        /// send-without-reply plus standing-notify pattern.
        /// </summary>
        void SendMsgPlayerMoveTo(GameMsg_C2S_PlayerMoveTo msg);
        void RegisterNotifyPlayerMoveTo(CClientCore.NotifyPlayerMoveToHandle handle);
        void SendMsgChangeRoomMoveType(GameMsg_C2S_ChangeRoomMoveType msg);
        void RegisterNotifyChangeRoomMoveType(CClientCore.NotifyChangeRoomMoveType handle);

        /// <summary>
        /// Drop settings take a CClientCore result handler, while the consume-all change below uses
        /// Action&lt;T&gt;, so the two results arrive in different callback styles.
        /// </summary>
        void SendMsgChangeDropSettings(GameMsg_C2S_ChangeDropSettings msg, CClientCore.MsgCallbackChangeDropSettingsRes handle);
        //隔空喊话消球,舞动数目
        void SendMsgChangeDCWConsumeAll(GameMsg_C2S_Fight_ChangeConsumeAll msg, Action<GameMsg_S2C_Fight_ChangeConsumeAllRes> handle);
        /// <summary>
        /// Star drops are push-only; no request in this interface asks for them.
        /// </summary>
        void RegisterNotifyDropStar(CClientCore.NotifyDropStarsHandle handle);
        /// <summary>
        /// Asking to start carries only a failure handler, and this interface has no success type
        /// for it. The notices that follow each have their own RegisterNotify handler and must be
        /// registered separately: preparing, progress, entering the dancing scene, starting, votes,
        /// round marks, effects, reward, end, quitting and kick.
        /// </summary>
        void SendMsgRequestToStart(GameMsg_C2S_RequestToStart msg, CClientCore.MsgCallbackRequestToStartFail fail);
        void RegisterNotifyDancePreparing(CClientCore.NotifyDancePreparing handle);
        /// <summary>
        /// Local preparation progress goes out with no reply expected. Progress pushed by the
        /// server has its own handler set through RegisterNotifyPreparingProgress; sending does not
        /// by itself produce a callback.
        /// </summary>
        void SendMsgPreparingProgress(GameMsg_C2S_PreparingProgress msg);
        void RegisterNotifyPreparingProgress(CClientCore.NotifyPreparingProgress handle);
        /// <summary>
        /// Waiting to start is announced without a callback. The RegisterNotifyEnterDancingScene
        /// and RegisterNotifyStartDancing handlers that follow are the typed hooks in this stretch.
        /// </summary>
        void SendMsgWaitToStart(GameMsg_C2S_WaitToStart msg);
        void RegisterNotifyEnterDancingScene(CClientCore.NotifyEnterDancingScene handle);
        void RegisterNotifyStartDancing(CClientCore.NotifyStartDancing handle);
        /// <summary>
        /// Votes are sent with no callback, and vote notices are handled through
        /// RegisterNotifyDancingVote.
        /// </summary>
        void SendMsgDancingVote(GameMsg_C2S_DancingVote msg);
        void RegisterNotifyDancingVote(CClientCore.NotifyDancingVote handle);
        /// <summary>
        /// Named ReportRoundMark but sends a GameMsg_C2S_SyncRoundMark; the matching push is
        /// handled through RegisterNotifySyncRoundMark. Like every other send in this stretch, it
        /// takes no callback.
        /// </summary>
        void SendMsgReportRoundMark(GameMsg_C2S_SyncRoundMark msg);
        void RegisterNotifySyncRoundMark(CClientCore.NotifySyncRoundMark handle);
        /// <summary>
        /// Effect updates go out with no callback and come back through the
        /// RegisterNotifyUpdateEffect handler.
        /// </summary>
        void SendMsgUpdateEffect(GameMsg_C2S_UpdateEffect msg);
        void RegisterNotifyUpdateEffect(CClientCore.NotifyUpdateEffect handle);
        /// <summary>
        /// Waiting to end is announced with no callback. The reward and end notices registered
        /// after it each need their own handler.
        /// </summary>
        void SendMsgWaitToEnd(GameMsg_C2S_WaitToEnd msg);
        void RegisterNotifyDancingReward(CClientCore.NotifyDancingReward handle);
        void RegisterNotifyEndDancing(CClientCore.NotifyEndDancing handle);
        /// <summary>
        /// Quitting halfway sends with no reply, and halfway-quit notices go to
        /// RegisterNotifyQuitHalfway. Being removed mid-dance has a separate handler type, set
        /// through RegisterNotifyDancingKick.
        /// </summary>
        void SendMsgQuitHalfway(GameMsg_C2S_QuitHalfway msg);
        void RegisterNotifyQuitHalfway(CClientCore.NotifyQuitHalfway handle);
        void RegisterNotifyDancingKick(CClientCore.NotifyDancingKick handle);

        /// <summary>
        /// Animation cards use three send-and-push pairs. Executing has a result handler plus a
        /// pushed execution notice; invitations have a pushed invite plus a send that answers it
        /// with its own result handler; removal has a send with no callback plus a pushed removal.
        /// </summary>
        void SendMsgRoomExecAniCard(GameMsg_C2S_ExecuteAction msg, CClientCore.MsgCallbackRoomExecAniCard handle);
        void RegPushMsgRoomNotifyExecAniCard(CClientCore.PushMsgRoomNotifyExecAniCardHandle handle);

        void RegPushMsgRecvAniCardInvite(CClientCore.PushMsgRecvAniCardInviteHandle handle);
        void SendMsgRecvAniCardInviteRes(GameMsg_C2S_ActionInviteeResponse msg, CClientCore.MsgCallbackRecvAniCardInviteResHandle handle);

        void SendMsgRoomRemoveAniCard(GameMsg_C2S_EndAction msg);
        void RegPushMsgRemoveAniCard(CClientCore.PushMsgRemoveAniCardHandle handle);

        /// <summary>
        /// Matching and cancelling take no arguments, so nothing about the match is chosen at the
        /// call site. The match-success handler type is accepted only by
        /// PushMsgMatchDanPartyPlayerSucHandle, which takes a handler despite its Push prefix.
        /// </summary>
        void SendMsgMatchDanPartyPlayer();
        void SendMsgCancelMatchDanPartyPlayer();
        void PushMsgMatchDanPartyPlayerSucHandle(CClientCore.PushMsgMatchDanPartyPlayerSuc handle);

        /// <summary>
        /// Dance target results and boss round-mark info are push-only registrations with their own
        /// handler types.
        /// </summary>
        void RegisterNotifyDancingTargetResult(CClientCore.NotifyDancingTargetResultHandle handle);

        void RegPushMsgRoomBossRoundMarkInfoHandle(CClientCore.PushMsgRoomBossRoundMarkInfoHandle handle);

        /// <summary>
        /// Position-level changes repeat the room-edit split: the send takes a failure handler
        /// only, and success arrives at the standing handler set by
        /// RegNotifyChangeRoomRolePosLevelSuc.
        /// </summary>
        void SendMsgChangeRoomRolePosLevel(GameMsg_C2S_ChangeRoomRolePosLevel msg,CClientCore.MsgCallbackChangeRoomRolePosLevelFailHandle fail);
        void RegNotifyChangeRoomRolePosLevelSuc(CClientCore.NotifyChangeRoomRolePosLevelSucHandle suc);


        /// <summary>
        /// Starting a wedding uses the same split, with a failure-only send and success handled
        /// through RegNotifyStartWeddingSuc.
        /// </summary>
        void SendMsgStartWedding(GameMsg_C2S_StartWedding msg,CClientCore.MsgCallbackStartWeddingFailHandle fail);
        void RegNotifyStartWeddingSuc(CClientCore.NotifyStartWeddingSucHandle suc);


        /// <summary>
        /// The star-sign boss change follows the same failure-here, success-registered split, with
        /// RegNotifyStarSignBossSuc as its success registration.
        /// </summary>
        void SendMsgChangeStarSignBoss(GameMsg_C2S_ChangeStarSignBoss msg,
            CClientCore.MsgCallbackChangeStarSignBossFail fail);
        void RegNotifyStarSignBossSuc(CClientCore.NotifyChangeStarSignBossSuc suc);

        #endregion

        #region 交互物品
        /// <summary>
        /// Interaction requests go out with no callback. ResMsgObjectInterection, despite its Res
        /// prefix, takes the handler for the pushed interaction message.
        /// </summary>
        void SendMsgObjectInterection(GameMsg_C2S_ObjectInterection msg);
        void ResMsgObjectInterection(CClientCore.PushMsgObjectInterection handle);

        //收藏曲风
        void OnSyncCollectMusic(Action<GameMsg_S2C_CollectMusic_Sync> onReturn);
        /// <summary>
        /// One method covers both directions: the isCollect bool picks which way the collection
        /// changes for the given uint id, and the result comes back typed as
        /// GameMsg_S2C_CollectMusic_ModifyRes. The full collection list comes through the
        /// OnSyncCollectMusic registration.
        /// </summary>
        void SendMsgModifyCollectMusic(uint id, bool isCollect, Action<GameMsg_S2C_CollectMusic_ModifyRes> onReturn);

        //神明祝福
        void SendMsgGodBlessJoin(GameMsg_C2S_GodBless_Join msg, Action<GameMsg_S2C_GodBless_JoinSuc> suc, Action<GameMsg_S2C_GodBless_JoinFail> fail);
        /// <summary>
        /// Cancelling carries no callback, unlike joining, which takes separate success and failure
        /// Actions. GodBlessSyncCancel further down is the registered handler for cancel syncs.
        /// </summary>
        void SendMsgGodBlessCancle(GameMsg_C2S_GodBless_Cancel msg);
        #endregion
        #region 好友大厅
        /// <summary>
        /// Takes both a trace-result Action and the shared room-success handler type, so one call
        /// can be wired to the trace response and to the same room-entry handling used by the
        /// lobby.
        /// </summary>
        void SendMsgTraceRoomRole(GameMsg_C2S_TraceRoomRole msg, Action<GameMsg_S2C_TraceRoomRoleRes> res, CClientCore.MsgCallbackCreateRoomSuc suc);
        #endregion
        #region 智慧芽
        /// <summary>
        /// Passes the baby and action ids as two uint values rather than a prebuilt message, so
        /// callers do not construct a message object for this request.
        /// </summary>
        void SendMsg_BabyExecuteAction(uint babyID, uint actionID, System.Action<GameMsg_S2C_BabyExecuteActionRes> onReturn);
        #endregion

        #region 温泉
        /// <summary>
        /// Entering the hot spring replies through a typed Action. Entry notices are pushed to the
        /// handler set by RegNotifyEnterHotSpring.
        /// </summary>
        void SendMsg_EnterHotSpring(GameMsg_C2S_EnterHotSpring msg, Action<GameMsg_S2C_EnterHotSpringRes> onReturn);
        /// <summary>
        /// Sends a GameMsg_C2S_AwakenStart with no callback. The matching
        /// GameMsg_S2C_NotifyAwakenStart push is handled through RegNotifyAwaken in the later
        /// region.
        /// </summary>
        void SendAwakeSate(GameMsg_C2S_AwakenStart msg);
        void RegNotifyEnterHotSpring(Action<GameMsg_S2C_NotifyEnterHotSpring> onReturn);
        #endregion

        #region 视角切换
        /// <summary>
        /// The view change is a single bool. Its result is not tied to this call; it arrives
        /// through the handler set by RegNotifyChangeBabyView.
        /// </summary>
        void SendMsg_ChangeBabyView(bool bBabyView);
        void RegNotifyChangeBabyView(Action<GameMsg_S2C_ChangeBabyViewRes> onReturn);
        #endregion
        /// <summary>
        /// 去往敲击乐房间
        /// </summary>
        /// <param name="type">太鼓类型</param>
        /// <param name="pos">房间编号</param>
        /// <param name="onReturn"></param>
        #region 主题太鼓
        void SendMsgEnterTaikoDance(EWorldTourTaikoType type, byte pos, Action<GameMsg_S2C_EnterTaikoRes> onReturn);
        /// <summary>
        /// Taiko entry results come through the Action given to SendMsgEnterTaikoDance. Entry
        /// notices and taiko info syncs are handled by these two standing registrations, each with
        /// its own message class.
        /// </summary>
        void RegNotifyEnterTaikoDance(Action<GameMsg_S2C_NotifyEnterTaiko> handler);
        void RegNotifyTaikoInfo(Action<GameMsg_S2C_SyncTaikoInfo> res);

        #endregion

        #region 炫彩名称
        /// <summary>
        /// Name-colour changes are pushed as GameMsg_S2C_UpdateNameColor. Requesting a change is
        /// ChangeNameColorChangeState further down, whose reply is the distinct class
        /// GameMsg_S2C_UpdateNameColorRes, so the two handlers are not interchangeable.
        /// </summary>
        void RegNotifyNameEffectChange(Action<GameMsg_S2C_UpdateNameColor> res);
        #endregion

        #region 精灵城
        /// <summary>
        /// Spirit-city pushes for sprite removal, gather refreshes and gather-point state each need
        /// their own handler; there is no combined registration.
        /// </summary>
        void RegNotifySpriteDestroy(Action<GameMsg_S2C_SyncSpriteDestroy> res);
        void RegNotifySpiritCityRefreshGather(Action<GameMsg_S2C_SyncRefreshGather> res);
        void RegNotifySpiritCityRefreshGatherPointState(Action<GameMsg_S2C_SyncRefreshGatherPointState> res);
        #endregion

        #region 堆绣系统
        /// <summary>
        /// Cloth magnificence is pushed as three separate values (maximum, current and total), each
        /// through its own handler, so a display of all three must register all three.
        /// </summary>
        void RegUpdateMaxClothMagnificence(Action<GameMsg_S2C_UpdateMaxClothMagnificence> res);
        void RegUpdateCurClothMagnificence(Action<GameMsg_S2C_UpdateCurClothMagnificence> res);
        void RegUpdateTotalClothMagnificence(Action<GameMsg_S2C_UpdateTotalClothMagnificence> res);
        #endregion

        #region 派对

        /// <summary>
        /// Each party step from here down pairs a send, whose Action receives that step's ...Res
        /// reply, with a RegNotify... member for the matching ...Notify... push. The Res callback
        /// is bound to one call, while the Notify handler is registered once and is not linked to
        /// any particular request. SendMsgPartyStart takes no message object at all.
        /// </summary>
        void SendMsgPartyStart(Action<GameMsg_S2C_PartyStartRes> onReturn);

        void RegNotifyPartyStart(Action<GameMsg_S2C_NotifyPartyStart> handler);


        void SendMsgPartyGameStart(GameMsg_C2S_PartyGameStart msg, Action<GameMsg_S2C_PartyGameStartRes> onReturn);

        void RegNotifyPartyGameStart(Action<GameMsg_S2C_NotifyPartyGameStart> handler);


        void SendMsgPartyGameWish(GameMsg_C2S_PartyGameWish msg, Action<GameMsg_S2C_PartyGameWishRes> onReturn);

        void RegNotifyPartyGameWish(Action<GameMsg_S2C_NotifyPartyGameWish> handler);

        /// <summary>
        /// Game end is push-only; no send in this interface asks for it.
        /// </summary>
        void RegNotifyPartyGameEnd(Action<GameMsg_S2C_NotifyPartyGameEnd> handler); 


        void SendMsgPartyBulletScreen(GameMsg_C2S_PartyBulletScreen msg, Action<GameMsg_S2C_PartyBulletScreenRes> onReturn);

        void RegNotifyPartyBulletScreen(Action<GameMsg_S2C_NotifyPartyBulletScreen> handler);


        /// <summary>
        /// Party player updates are push-only as well.
        /// </summary>
        void RegNotifyPartyPlayer(Action<GameMsg_S2C_NotifyPartyPlayer> handler);


        void SendMsgPartyFly(GameMsg_C2S_PartyFly msg, Action<GameMsg_S2C_PartyFlyRes> onReturn);

        void RegNotifyPartyFly(Action<GameMsg_S2C_NotifyPartyFly> handler);

        /// <summary>
        /// Sends a GameMsg_C2S_Party_Storage, so the message class name differs from the method
        /// name. Its reply type is GameMsg_S2C_Party_StorageRes.
        /// </summary>
        void SendPartyAddReward(GameMsg_C2S_Party_Storage msg, Action<GameMsg_S2C_Party_StorageRes> handler);

        #endregion

        #region 聊天
        /// <summary>
        /// Chat messages are sent with no callback. Incoming chat, private chat to self, auto-chat
        /// data, auto speech and offline messages each arrive through the separate registrations
        /// that follow, and RemoveAllChatRegisterMsg is named for clearing them as a group.
        /// </summary>
        void SendMsgChat(GameMsg_C2S_Chat msg);
        void RegPushMsgChatInfo(CClientCore.MsgCallbackChatHandle handle);
        void RegPushMsgChatPrivToSelf(CClientCore.PushMsgChatPrivToSelfHandle handle);
        void RegPushMsgSyncAutoChatInfo(CClientCore.PushMsgSyncAutoChatInfo handle);
        void RegPushMsgChatAutoSpeech(CClientCore.PushMsgChatAutoSpeechRes handle);
        void RemoveAllChatRegisterMsg();
        void RegPushChatOfflineMsg(CClientCore.PushMsgChatOfflineMsgRes handle);
        void RegPushSyncOfflineMsg(CClientCore.PushMsgSyncOfflineMsg handle);
        /// <summary>
        /// Takes only a result handler and no message, so the fast-info request carries nothing
        /// chosen by the caller. Updating fast info is UpdateFastInfo, which does take a message.
        /// </summary>
        void SendFastInfo(CClientCore.MsgCallBackChatFastInfoMsgRes handle);
        void UpdateFastInfo(GameMsg_C2S_Chat_UpdateFast msg, CClientCore.MsgCallBackUpdateChatFastInfo handle);
        /// <summary>
        /// Builds a report from plain values: sender and tag ids as uint, the report types as a
        /// List&lt;byte&gt; and free text as content. A List can hold the same byte twice, for
        /// example {2, 2}, so the type does not prevent duplicate report types, and each type is
        /// limited to 0–255 by byte.
        /// </summary>
        void UpdateReport(uint sendID, uint tagID, List<byte> types, string content, Action<GameMsg_S2C_Chat_UpdateReportRes> handle);
        /// <summary>
        /// Requests report info with no argument and no callback. The reply type
        /// GameMsg_S2C_Chat_ReportInfoRes is accepted by RegReportInfoRes, so a caller wires that
        /// handler to receive it.
        /// </summary>
        void SendReportInfo();
        void RegReportInfoRes(Action<GameMsg_S2C_Chat_ReportInfoRes> handle);

        /// <summary>
        /// Emote listing and buying take prebuilt messages and typed Action replies, unlike the
        /// older chat members that use CClientCore handler types.
        /// </summary>
        void GetChatEmote(GameMsg_C2S_Chat_GetChatEmote sendMsg, Action<GameMsg_S2C_Chat_GetChatEmoteRes> onReturn);
        void BuyChatEmote(GameMsg_C2S_Chat_BuyChatEmote sendMsg, Action<GameMsg_S2C_Chat_BuyChatEmoteRes> onReturn);
        #endregion

        #region 商城
        /// <summary>
        /// Mall callbacks are Action&lt;object&gt;, so a handler receives the reply as object and
        /// must cast it. An explicit cast to the wrong class throws InvalidCastException at run
        /// time, while an as-cast yields null instead. The signature gives no hint of which
        /// concrete class arrives.
        /// </summary>
        void RegPushMsg_Mall_Sync(Action<object> onReturn);

        void SendMsg_Mall_Buy(GameMsg_C2S_Mall_Buy sendMsg, Action<object> onReturn);

        void SendMsg_Mall_Send(GameMsg_C2S_Mall_Send sendMsg, Action<object> onReturn);
        #endregion

        #region 任务
        /// <summary>
        /// These PushMsg...Handle members take a handler for quest list, daily and update pushes;
        /// despite the Push prefix they send nothing.
        /// </summary>
        void PushMsgQuestListHandle(CClientCore.PushMsgQuestList res);
        void PushMsgUpdateQuestDayHandle(CClientCore.PushMsgUpdateQuestDay res);
        void PushMsgUpdateQuestResHandle(CClientCore.PushMsgUpdateQuestRes res);
        /// <summary>
        /// Submitting one quest uses a CClientCore handler, while batch submission uses
        /// Action&lt;T&gt;, so the two replies arrive in different callback styles even though both
        /// submit quests.
        /// </summary>
        void SendMsgSubmitQuest(GameMsg_C2S_SubmitQuest msg, CClientCore.MsgCallbackSubmitQuest res);
        void SendMsgBatchSubmitQuest(GameMsg_C2S_BatchSubmitQuest msg, Action<GameMsg_S2C_BatchSubmitQuestRes> res);
        void SendMsgRandQuest(GameMsg_C2S_RandQuest msg, CClientCore.MsgCallbackRandQuest res);
        void SendMsgDeleteRandQuest(GameMsg_C2S_DeleteRandQuest msg, CClientCore.MsgCallbackDeleteRandQuestRes res);
        void SendMsgGetQuestReward(GameMsg_C2S_GetQuestReward msg, CClientCore.MsgCallbackGetQuestRewardRes res);
        /// <summary>
        /// Quest actions are sent with no callback.
        /// </summary>
        void SendMsgGetQuestAction(GameMsg_C2S_QuestAction msg);
        void SendMsgRandomCoupleQuest(GameMsg_C2S_RandCoupleQuest msg,Action<GameMsg_S2C_RandCoupleQuestRes> res);
        void SendMsgRefreshCoupleQuest(GameMsg_C2S_RefreshCoupleQuest msg,Action<GameMsg_S2C_RefreshCoupleQuestRes> res);
        void SendMsgSuitQuest(GameMsg_C2S_SubmitQuestSuit msg, Action<GameMsg_S2C_SubmitQuestSuitRes> res);
        void SendMsgGetRewardQuestID(GameMsg_C2S_GetQuestSuitInfo msg, Action<GameMsg_S2C_GetQuestSuitInfoRes> res);
        void RemoveAllTaskPushRegisterMsg();
        /// <summary>
        /// Takes the quest id as a uint rather than a message and replies through
        /// Action&lt;object&gt;, so the handler must cast the reply, unlike SendMsgSubmitQuest's
        /// typed handler.
        /// </summary>
        void SendMsgSubmitQuestByID(uint questID, Action<object> res);

        //月常规任务
        void SendMsgGetMonthlyQuestInfo(GameMsg_C2S_GetMonthQuestInfo msg, Action<GameMsg_S2C_GetMonthQuestInfoRes> res);
        /// <summary>
        /// Monthly rewards, one-click claiming, buying activeness and random rewards each take a
        /// prebuilt message and an Action typed to their own reply. Monthly quest updates arrive
        /// through PushMsgUpdateQuestMonthHandle.
        /// </summary>
        void SendMsgGetMonthQuestReward(GameMsg_C2S_GetMonthQuestReward msg, Action<GameMsg_S2C_GetMonthQuestRewardRes> res);
        void SendMsgOneClickReward(GameMsg_C2S_OneClickReward msg, Action<GameMsg_S2C_OneClickRewardRes> res);
        void SendMsgBuyActiveness(GameMsg_C2S_BuyActiveness msg, Action<GameMsg_S2C_BuyActivenessRes> res);
        void SendMsgGetRandomReward(GameMsg_C2S_GetRandReward msg, Action<GameMsg_S2C_GetRandRewardRes> res);

        void PushMsgUpdateQuestMonthHandle(CClientCore.PushMsgUpdateQuestMonth res);

        #endregion

        #region 好友
        /// <summary>
        /// Sits in the friends region but sends an online-quest info request; its reply is typed
        /// GameMsg_S2C_GetOnlineQuestInfoRes.
        /// </summary>
        void SendMsgGetOnlineQuestInfoRes(GameMsg_C2S_GetOnlineQuestInfo msg, Action<GameMsg_S2C_GetOnlineQuestInfoRes> res);

        /// <summary>
        /// Friend list, apply list, single applications, acceptance and removal each have a
        /// separate push registration and handler type.
        /// </summary>
        void RegPushMsgFriendList(CClientCore.PushMsgFriendListHandle handle);
        void RegPushMsgFriendApplyList(CClientCore.PushMsgFriendApplyListHandle handle);
        void RegPushMsgFriendApply(CClientCore.PushMsgFriendApplyHandle handle);
        void RegPushMsgFriendHasBeenAccepted(CClientCore.PushMsgFriendHasBeenAcceptedHandle handle);
        void RegPushMsgFriendHasBeenRemove(CClientCore.PushMsgFriendHasBeenRemoveHandle handle);
        void SendMsgFriendApply(GameMsg_C2S_FriendApplication sendMsg, CClientCore.MsgCallbackFriendApplyResHandle handle);
        /// <summary>
        /// Accepting an application uses two handler types, one for success and one for failure,
        /// while refusing has a single result handler. A caller that passes only one of the two
        /// accept handlers does not see the other outcome.
        /// </summary>
        void SendMsgFriendAcceptApply(GameMsg_C2S_AcceptApplication sendMsg, CClientCore.MsgCallbackFriendAcceptApplySucHandle suc, CClientCore.MsgCallbackFriendAcceptApplyFailHandle fail);
        void SendMsgFriendRefuseApply(GameMsg_C2S_RefuseApplication sendMsg, CClientCore.MsgCallbackFriendRefuseApplyResHandle handle);
        void SendMsgFriendAcceptAll(GameMSG_C2S_BatchReplyApplication sendMsg, CClientCore.MsgBatchReplyApplicationResHandel handle);
        void SendMsgFriendRemove(GameMsg_C2S_RemoveFriend sendMsg, CClientCore.MsgCallbackFriendRemoveResHandle handle);
        void SendMsgFriendFindPlayer(GameMsg_C2S_FindPlayer sendMsg, CClientCore.MsgCallbackFriendFindPlayerSucHandle suc);
        /// <summary>
        /// Recent dance partners use separate success and failure handler types, while
        /// recommendations and like/dislike each take one result handler.
        /// </summary>
        void SendMsgFriendGetRecentDance(GameMsg_C2S_GetRecentlyDanceMate sendMsg, CClientCore.MsgCallbackFriendGetRecentlyDanceSucHandel suc, CClientCore.MsgCallbackFriendGetRecentlyDanceFailHandel fail);
        void SendMsgFriendGetRecommendFriends(GameMsg_C2S_GetRecommendFriends sendMsg, CClientCore.MsgCallBackFriendGetRecommendResHandel res);
        void SendMsgFriendMakeLikeOrDislike(GameMsg_C2S_MakeLikeOrDislike sendMsg, CClientCore.MsgCallBackFriendMakeLikeOrDislikeResHandel res);
        void RegPushMsgFriendUpdateInfo(CClientCore.PushMsgFriendUpdateInfoHandel handle);
        void RegPushMsgFriendNotityHasMakePair(CClientCore.PushMsgFriendNotityHasMakePairHandel handle);
        /// <summary>
        /// A batch of applications takes one handler for the whole batch, not one per target.
        /// </summary>
        void SendMsgBatchApply(GameMsg_C2S_BatchFriendApplication sendMsg, CClientCore.MsgCallbackBatchFriendApplication handle);
        /// <summary>
        /// Named for the friend registrations. With no parameter it cannot remove a single handler.
        /// </summary>
        void RemoveAllFriendRegisterMsg();

        #region 黑名单
        /// <summary>
        /// Blacklist state comes by push (a full sync and single-add notices), while adding and
        /// removing entries are requests with their own result handlers.
        /// </summary>
        void RegPushMsgSyncBlackList(CClientCore.SyncBlacklistHandle handle);
        void RegPushMsgNotifyAddBlackList(CClientCore.NotifyAddBlacklistHandle handle);
        void SendMsgAddBlackList(GameMsg_C2S_AddBlacklist sendMsg, CClientCore.MsgCallbackAddBlackListResHandle res);
        void SendMsgRemoveBlackList(GameMsg_C2S_RemoveBlacklist sendMsg, CClientCore.MsgCallbackRemoveBlackListResHandle res);
        #endregion

        #region 备注
        void SendMsgChangeComment(MSG_C2S_ChangeComment sendMsg, CClientCore.MsgCallbackChangeCommentResHandle res);
        #endregion

        #endregion

        #region 邮件
        /// <summary>
        /// Mail members, like the mall ones, reply through Action&lt;object&gt;. Every handler here
        /// must cast its argument to the concrete reply class before reading it.
        /// </summary>
        void RegPushMsg_Mail_Sync(Action<object> onReturn);

        void RegPushMsg_Mail_Receive(Action<object> onReturn);

        /// <summary>
        /// Reading, collecting one item, collecting all and deleting are separate requests, each
        /// with its own untyped callback. RemoveAllMailRegisterMsg is named for the mail sync and
        /// receive registrations.
        /// </summary>
        void SendMsg_Mail_Read(GameMsg_C2S_Mail_Read sendMsg, Action<object> onReturn);

        void SendMsg_Mail_GetItem(GameMsg_C2S_Mail_GetItem sendMsg, Action<object> onReturn);

        void SendMsg_Mail_GetAllItems(GameMsg_C2S_Mail_GetAllItems sendMsg, Action<object> onReturn);

        void SendMsg_Mail_Delete(GameMsg_C2S_Mail_Delete sendMsg, Action<object> onReturn);

        void RemoveAllMailRegisterMsg();
        #endregion

        #region 签到
        void RegPushMsgCheckInInfo(CClientCore.PushMsgGetCheckInInfoHandle handle);
        /// <summary>
        /// Check-in sends with no callback. The result handler type MsgCallbackCheckInHandle is
        /// accepted by RegPushMsgCheckIn, so the check-in result is wired there, while filling a
        /// missed check-in and claiming cumulative rewards take per-call handlers.
        /// </summary>
        void SendMsgCheckIn(GameMsg_C2S_CheckIn sendMsg);
        void RegPushMsgCheckIn(CClientCore.MsgCallbackCheckInHandle handle);
        void SendMsgFillCheckIn(GameMsg_C2S_FillCheckIn sendMsg, CClientCore.MsgCallbackFillCheckInHandle handle);
        void SendMsgGetCumulativeCheckInReward(GameMsg_C2S_CheckIn_Reward sendMsg, CClientCore.MsgCallbackGetCumulativeCheckInHandle handle);
        void RemoveAllCheckInRegisterMsg();

        #endregion
        #region 房间推送
        /// <summary>
        /// Room push registrations for role names, levels, items, VIP info, sprite info,
        /// dance-group names and star-skill use, each with its own handler type.
        /// RefreshItemForOtherPlayer takes a handler despite its name.
        /// </summary>
        void RegisterUpdateRoomRoleName(CClientCore.NotifyUpdateRoomRoleName handle);
        void RegisterUpdateRoomRoleLevel(CClientCore.NotifyUpdateRoomRoleLevel handle);
        void RefreshItemForOtherPlayer(CClientCore.PushMsgRefreshItemForOther handle);
        void RegisterRoleVipInfoChangedNewHandle(CClientCore.PushMsgRoleVIPInfoChangedNew handle);
        void RegisterNotifySpriteInfo(CClientCore.NotifySpriteInfo handle);
        void RegisterUpdateDanceGroupName(CClientCore.UpdateDanceGroupName handle);
        void RegisterNotifySpriteUsingStarSkill(CClientCore.NotifySpriteUsingStarSkill handle);
        void RemoveAllRoomSyncPushRegisterMsg();

        #endregion

        #region 精灵同步
        /// <summary>
        /// Sprite refresh points and their state are pushed separately.
        /// RemoveAllSpriteSyncRegisterMsg is named for clearing this pair.
        /// </summary>
        void RegisterNotifySpriteRefreshPoint(CClientCore.NotifySpriteRefreshPoint handle);
        void RegisterNotifySpriteRefreshPointState(CClientCore.NotifySpriteRefreshPointState handle);
        void RemoveAllSpriteSyncRegisterMsg();

        #endregion


        #region 装扮系统
        /// <summary>
        /// Takes a handler for the equipped-title push. Equipping a title is SendMsgEquipTitle in
        /// the achievement block.
        /// </summary>
        void SyncEquipedTitle(Action<GameMsg_S2C_NotifyEquipedTitle> onReturn);
        #endregion

        #region 神明
        /// <summary>
        /// The four god-blessing syncs (info, closed state, join and cancel) each need their own
        /// handler. GodBlessSyncState takes a handler for GameMsg_S2C_GodBless_SyncClosed, so its
        /// member name and message name differ.
        /// </summary>
        void GodBlessSyncInfo(Action<GameMsg_S2C_GodBless_SyncInfo> action);

        void GodBlessSyncState(Action<GameMsg_S2C_GodBless_SyncClosed> action);

        void GodBlessSyncJoin(Action<GameMsg_S2C_GodBless_SyncJoin> action);

        void GodBlessSyncCancel(Action<GameMsg_S2C_GodBless_SyncCancel> action);

        /// <summary>
        /// Carried-baby updates are push-only.
        /// </summary>
        void RegNotifyUpdateCarriedBaby(Action<GameMsg_S2C_UpdateCarriedBaby> res);



        #endregion
        /// <summary>
        /// Declared outside any region. It handles GameMsg_S2C_NotifyThrowSoap, a different class
        /// from the GameMsg_S2C_DanceGroup_ThrowSoapRes that SendMsgDanceGroup_ThrowSoap replies
        /// with.
        /// </summary>
        void RegNotifyThrowSoap(Action<GameMsg_S2C_NotifyThrowSoap> res);

        #region 浪漫园

        // 浪漫园懒人点亮烟花池
        void RegSyncFireworkRefreshPoint(Action<GameMsg_S2C_SyncFireworkRefreshPoint> res);
        // 浪漫园邻居通关通知
        void RegNotifyLightFirework(Action<GameMsg_S2C_NotifyLightFirework> res);

        /// <summary>
        /// Receives the push paired with SendAwakeSate from the hot-spring block.
        /// </summary>
        void RegNotifyAwaken(Action<GameMsg_S2C_NotifyAwakenStart> res);


        #endregion

        #region 推送弹窗
        /// <summary>
        /// Asks for push-popup config with no message object; the reply comes typed to the given
        /// Action.
        /// </summary>
        void SendMsgPushPopConfig(Action<GameMsg_S2C_PushPopConfigRes> res);
        #endregion
        #region 星相
        /// <summary>
        /// Star-sign info arrives by push, while switching signs, injecting sand and opening the
        /// chart are requests with their own result handlers.
        /// </summary>
        void RegPushMsgGetStarSignInfo(CClientCore.PushMsgGetStarSignInfoHandle handle);
        void SendMsgChangeStarSign(GameMsg_C2S_StarSign_Switch msg, CClientCore.MsgCallbackChangeStarSignHandle handle);
        void SendMsgInjectStarSand(GameMsg_C2S_StarSign_InjectSand msg, CClientCore.MsgCallbackInjectStarSandHandle handle);
        void SendMsgChartCall(GameMsg_C2S_StarSign_OpenChart msg, CClientCore.MsgCallbackChartCallHandle handle);
        void RemoveAllStarSignRegisterMsg();
        #endregion
        #region 排行榜
        /// <summary>
        /// Rank hall and rank data are separate requests with separate CClientCore handler types.
        /// </summary>
        void SendMsgGetRankHallData(GameMsg_C2S_GetRankHall msg, CClientCore.MsgCallbackGetRankHallHandle handle);
        void SendMsgGetRankDatas(GameMsg_C2S_GetRankDatas msg, CClientCore.MsgCallbackGetRankDatasHandle handle);
        #endregion
        #region VIP
        /// <summary>
        /// VIP updates and VIP gift rewards are pushed. Level-up rewards name the level as a byte,
        /// so only 0–255 can be requested, and hiding VIP is one bool for both directions.
        /// </summary>
        void RegPushMsgUpdateVIPInfo(Action<GameMSG_S2C_UpdateVIPInfo> handle);
        void RemoveAllVIPPushRegisterMsg();
        void SendMsgGetVIPLevelUpReward(byte level, Action<GameMsg_S2C_VIPLevelUpRewardResult> onReturn);
        void SendMsgGetVIPDailyReward(Action<GameMsg_S2C_GetVIPDailyRewardResult> onReturn);
        void SendMsgHideVIP(bool isHide, Action<GameMsg_S2C_SetHideVIPRes> onReturn);
        void RegPushMsgSendVIPGiftReward(Action<GameMsg_S2C_SendVIPGiftReward> handle);
        #endregion
        #region 舞团
        /// <summary>
        /// Dance-group info and facility syncs are registered by these two members, which take
        /// handlers despite the Push prefix.
        /// </summary>
        void PushDanceGroup_SyncInfoHandle(CClientCore.PushDanceGroup_SyncInfo handle);
        void PushMsgDanceGroup_SyncFacilityHandle(CClientCore.PushMsgDanceGroup_SyncFacility handle);

        /// <summary>
        /// Listing, own applications, searching, applying, auto-applying, cancelling and creating
        /// each pair a request message with its own CClientCore result type. None splits success
        /// and failure.
        /// </summary>
        void SendMsgGetDanceGroupList(GameMsg_C2S_DanceGroup_GetList msg, CClientCore.DanceGroup_GetListRes res);

        void SendMsgGetSelfApplyList(GameMsg_C2S_DanceGroup_GetSelfApplyList msg, CClientCore.DanceGroup_GetSelfApplyListRes res);
        void SendMsgSearchGroup(GameMsg_C2S_DanceGroup_SearchGroup msg,CClientCore.DanceGroup_SearchGroupRes res);
        void SendMsgDanceGroupApply(GameMsg_C2S_DanceGroup_Apply msg,CClientCore.DanceGroup_ApplyRes  res);
        void SendMsgDanceGroupAutoApply(GameMsg_C2S_DanceGroup_AutoApply msg, CClientCore.DanceGroup_AutoApplyRes res);
        void SendMsgDanceGroup_CancelApply(GameMsg_C2S_DanceGroup_CancelApply msg, CClientCore.DanceGroup_CancelApplyRes res);
        void SendMsgDanceGroupCreate(GameMsg_C2S_DanceGroup_Create msg,CClientCore.DanceGroup_CreateResRes res);
        void SendMsgDanceGroupRename(GameMsg_C2S_DanceGroup_Rename msg, CClientCore.DanceGroup_RenameRes res);
        /// <summary>
        /// Renaming is a request with its own result handler plus a separate push registration for
        /// renames. The same request-plus-push shape repeats below for announcements, title updates
        /// and removals, facilities, title assignment, leader change and dismissal.
        /// </summary>
        void PushMsgDanceGroupRenameHandle(CClientCore.PushMsgDanceGroupRename handle);
        void SendMsgUpdateAnnouncement(GameMsg_C2S_DanceGroup_UpdateAnnouncement msg, CClientCore.DanceGroup_UpdateAnnouncementRes res);
        void PushMsgDanceGroupUpdateAnnouncementHandle(CClientCore.PushMsgDanceGroupUpdateAnnouncement handle);
        void SendMsgDanceGroupAddTitle(GameMsg_C2S_DanceGroup_AddTitle msg, CClientCore.DanceGroup_AddTitleRes res);
        void SendMsgDanceGroupUpdateTitle(GameMsg_C2S_DanceGroup_UpdateTitle msg, CClientCore.DanceGroup_UpdateTitleRes res);
        void PushMsgDanceGroupUpdateTitleHandle(CClientCore.PushMsgDanceGroupUpdateTitle handle);
        void SendMsgDanceGroupRemoveTitle(GameMsg_C2S_DanceGroup_RemoveTitle msg, CClientCore.DanceGroup_RemoveTitleRes res);
        void PushMsgDanceGroupRemoveTitleHandle(CClientCore.PushMsgDanceGroupRemoveTitle handle);
        void SendMsgUpdateFacility(GameMsg_C2S_DanceGroup_UpdateFacility msg, CClientCore.DanceGroupUpdateFacilityRes res);
        void PushMsgDanceGroupUpdateFacilityHandle(CClientCore.PushMsgDanceGroupUpdateFacility handle);
        /// <summary>
        /// Member updates, joins, departures and contribution resets are push-only.
        /// PushMsgDanceGroupMemberBuildHandle takes a PushMsgDanceGroupResetContribute handler, so
        /// its name and handler type differ.
        /// </summary>
        void PushMsgDanceGroupeUpdateMemberInfoHandle(CClientCore.PushMsgDanceGroupeUpdateMemberInfo handle);
        void PushMsgDanceGroupeMemberInHandle(CClientCore.PushMsgDanceGroupeMemberIn handle);
        void PushMsgDanceGroupemberOutHandle(CClientCore.PushMsgDanceGroupemberOut handle);
        void PushMsgDanceGroupMemberBuildHandle(CClientCore.PushMsgDanceGroupResetContribute handle);
        /// <summary>
        /// Kicking a member has only a per-call result handler; this block has no matching kick
        /// push.
        /// </summary>
        void SendMsgDanceGroupKickMember(GameMsg_C2S_DanceGroup_KickMember msg, CClientCore.DanceGroup_KickMemberRes res);
        void SendMsgDanceGroupAssignTitle(GameMsg_C2S_DanceGroup_AssignTitle msg, CClientCore.DanceGroup_AssignTitleRes res);
        void PushMsgDanceGroupAssignTitleHandle(CClientCore.PushMsgDanceGroupAssignTitle handle);
        void SendMsgDanceGroupChangeLeader(GameMsg_C2S_DanceGroup_ChangeLeader msg, CClientCore.DanceGroup_ChangeLeaderRes res);
        void PushMsgDanceGroupChangeLeaderHandle(CClientCore.PushMsgDanceGroupChangeLeader handle);
        void SendMsgDanceGroupDismiss(GameMsg_C2S_DanceGroup_Dismiss msg, CClientCore.DanceGroup_DismissRes res);
        void PushMsgDanceGroupDismissHandle(CClientCore.PushMsgDanceGroupDismiss handle);
        void SendMsgDanceGroupSendMail(GameMsg_C2S_DanceGroup_SendMail msg, CClientCore.DanceGroup_SendMailRes res);
        void SendMsgDanceGroupGetApplyList(GameMsg_C2S_DanceGroup_GetApplyList msg, CClientCore.DanceGroup_GetApplyListRes res);
        /// <summary>
        /// Applications can be answered one at a time or in a batch, each with its own result type.
        /// Applications that become invalid are pushed to the handler set by
        /// PushMsgDanceGroupeApplyNotAllowHandle, whose handler type is
        /// PushMsgDanceGroupeApplyApplyInvalid.
        /// </summary>
        void SendMsgDanceGroupReplyApply(GameMsg_C2S_DanceGroup_ReplyApply msg, CClientCore.DanceGroup_ReplyApplyRes res);
        void SendMsgDanceGroupBatchReplyApply(GameMsg_C2S_DanceGroup_BatchReplyApply msg, CClientCore.DanceGroup_BatchReplyApplyRes res);
        void PushMsgDanceGroupeApplyNotAllowHandle(CClientCore.PushMsgDanceGroupeApplyApplyInvalid handle);
        
        /// <summary>
        /// Apply settings are read and written by two separate requests with separate result types.
        /// </summary>
        void SendMsgGetApplySetting(GameMsg_C2S_DanceGroup_GetApplySetting msg, CClientCore.DanceGroup_GetApplySettingRes res);
        void SendMsgDanceGroupUpdateApplySetting(GameMsg_C2S_DanceGroup_UpdateApplySetting msg, CClientCore.DanceGroup_UpdateApplySettingRes res);
        
        /// <summary>
        /// Records, signing and drawing lots each take a message and a result handler of their own
        /// type.
        /// </summary>
        void SendMsgDanceGroupGetRecordList(GameMsg_C2S_DanceGroup_GetRecordList msg, CClientCore.DanceGroup_GetRecordListRes res);
        void SengMsgDanceGroupSign(GameMsg_C2S_DanceGroup_Sign msg, CClientCore.DanceGroupSignRes res);
        void SendMsgDanceGroupDrawLots(GameMsg_C2S_DanceGroup_DrawLots msg, CClientCore.DanceGroupDrawLotsRes res);
        /// <summary>
        /// Changing the group photo sends with no callback. Photo-change notices go to the Action
        /// set by PushNotifyChangedPhoto.
        /// </summary>
        void SendMsgDanceGroupChangedPhoto(GameMsg_C2S_DanceGroup_ChangedPhoto msg);
        void SendMsgQuitDanceGroup(GameMsg_C2S_DanceGroup_Quit msg, CClientCore.DanceGroupQuitHandle handle);

        /// <summary>
        /// These take Action handlers despite the PushNotify prefix; new applications and cancelled
        /// applications each have their own.
        /// </summary>
        void PushNotifyApply(Action<GameMsg_S2C_DanceGroup_NotifyApply> handle);
        void PushNotifyCancelApply(Action<GameMsg_S2C_DanceGroup_NotifyCancelApply> handle);
        void PushNotifyChangedPhoto(Action<GameMsg_S2C_DanceGroup_NotifyChangedPhoto> handle);
        /// <summary>
        /// Throwing and picking up soap each reply through a typed Action of their own class.
        /// </summary>
        void SendMsgDanceGroup_ThrowSoap(GameMsg_C2S_DanceGroup_ThrowSoap msg, Action<GameMsg_S2C_DanceGroup_ThrowSoapRes> res);
        void SendMsgDanceGroup_PickUpSoap(GameMsg_C2S_DanceGroup_PickUpSoap msg, Action<GameMsg_S2C_DanceGroup_PickUpSoapRes> res);
        #endregion

        #region 国际服迁移过来部分
        //SendGod
        void SendMsgAddGodExp(GameMsg_C2S_God_AddExp msg, Action<GameMsg_S2C_God_AddExpRes> action);

        /// <summary>
        /// God upgrading takes a typed reply. The PushNotify members that follow take standing
        /// handlers for exp-and-level syncs and new-god syncs.
        /// </summary>
        void SendMsgGodUpgrade(GameMsg_C2S_God_Upgrade msg, Action<GameMsg_S2C_God_UpgradeRes> action);

        void PushNotifySyncGodExpAndLevel(Action<GameMsg_S2C_God_SyncLevel> action);

        void PushNotifySyncNewGod(Action<GameMsg_S2C_God_SyncID> action);

        /// <summary>
        /// Sacrifice info can be requested directly or arrive by push through
        /// PushNotifySyncSacrificeInfo. The two deliver different classes, GetSacrificeInfoRes and
        /// SyncSacrificeInfo, so their handlers differ.
        /// </summary>
        void SendMsgGetSacrificeInfo(GameMsg_C2S_God_GetSacrificeInfo msg, Action<GameMsg_S2C_God_GetSacrificeInfoRes> action);

        void PushNotifySyncSacrificeInfo(Action<GameMsg_S2C_God_SyncSacrificeInfo> action);

        void SendMsg_GetSacrificeRank(GameMsg_C2S_God_GetSacrificeRank msg, Action<GameMsg_S2C_God_GetSacrificeRankRes> action);

        void SendMsgGod_BuySacrificeCount(GameMsg_C2S_God_BuySacrificeCount msg, Action<GameMsg_S2C_God_BuySacrificeCountRes> action);

        void SendMsg_GetStageInfo(GameMsg_C2S_God_GetStageInfo msg, Action<GameMsg_S2C_God_GetStageInfoRes> action);

        /// <summary>
        /// Sacrificing and buying extra sacrifice counts are separate requests. Stage rewards are
        /// pushed to the PushStageReward handler as their own class.
        /// </summary>
        void SendMsgGod_Sacrifice(GameMsg_C2S_God_Sacrifice msg, Action<GameMsg_S2C_God_SacrificeRes> action);

        void PushStageReward(Action<GameMsg_S2C_God_SendStageReward> action);

        void SendMsgGetPrayInfo(GameMsg_C2S_God_GetPrayInfo msg, Action<GameMsg_S2C_God_GetPrayInfoRes> action);

        /// <summary>
        /// Prayer info and praying are separate requests; bless rewards and bless points are synced
        /// through the two registrations after them.
        /// </summary>
        void SendMsgGodPray(GameMsg_C2S_God_Pray msg, Action<GameMsg_S2C_God_PrayRes> action);

        void GodSyncBlessReward(Action<GameMsg_S2C_God_SyncBlessRewardID> action);

        void GodSyncBlessPoint(Action<GameMsg_S2C_God_SyncBlessPoint> action);

        //StageMovie
        void DanceGroupVote(GameMsg_C2S_DanceGroup_Vote msg, Action<GameMsg_S2C_DanceGroup_VoteRes> action);

        /// <summary>
        /// Requesting votes and casting a vote are separate requests typed to their own replies.
        /// </summary>
        void DanceGroupRequestVote(GameMsg_C2S_DanceGroup_RequestVotes msg, Action<GameMsg_S2C_DanceGroup_RequestVotesRes> action);

        //Present
        void SendMsgRequirePresentInfo(CClientCore.PushMsgPresentInfoHandle onReturn);
        /// <summary>
        /// Takes the same PushMsgPresentInfoHandle type as SendMsgRequirePresentInfo, so one
        /// handler method can serve both the requested info and later pushes.
        /// RemoveMsgPushPresentInfo is named for removing this registration.
        /// </summary>
        void RegPushMsgPresentInfo(CClientCore.PushMsgPresentInfoHandle handle);

        void RemoveMsgPushPresentInfo();

        /// <summary>
        /// Sending a present uses a CClientCore result handler, while the present-show push uses an
        /// Action of its own class.
        /// </summary>
        void SendMsgSendPresent(GameMSG_C2S_SendPresent msg, CClientCore.MsgSendPresentResultHandle onReturn);

        void RegPushMsgPlayPresentShow(Action<GameMSG_S2C_MSG_S2C_PlayPresentShow> handle);

        //相亲
        void SendMsg_Couple_RequestSingleList(Action<GameMSG_S2C_RequestSingleListResult> onReturn);

        /// <summary>
        /// Builds a couple request from plain values: target id, a byte type (0–255) and string
        /// content, with separate success and failure Actions. Neither callback has a default
        /// value, so both must be supplied, though null satisfies either type.
        /// </summary>
        void SendMsg_Couple_SendCoupleRequest(uint targetId, byte type, string content, Action<GameMSG_S2C_SendCoupleRequestSuc> onSuccess, Action<GameMsg_S2C_SendCoupleRequestFail> onFail);

        /// <summary>
        /// Accepting or rejecting a love letter is one bool. Its result is a
        /// GameMSG_S2C_LoveLetterReply, the same class RegMsg_Couple_LoveLetterReply takes, so one
        /// handler method can be passed to both.
        /// </summary>
        void SendMsg_Couple_ProcessLoveLetter(uint targetId, bool accept, Action<GameMSG_S2C_LoveLetterReply> onResult);

        /// <summary>
        /// Separation also splits success and failure into two Action types, each its own class.
        /// </summary>
        void SendMsg_Couple_CoupleSeparateRequest(uint targetId, Action<GameMsg_S2C_CoupleSeparateRequestSuc> onSuccess, Action<GameMsg_S2C_CoupleSeparateRequestFail> onFail);

        void SendMsg_Couple_GetCoupleInfo(uint targetId, Action<GameMSG_S2C_GetCoupleInfoResult> onReturn);

        /// <summary>
        /// Changing the love declaration takes a uint index and the new text, with no callback.
        /// Declaration changes are pushed to the handler set through
        /// RegMsg_Couple_NotifyChangeLoveDeclaration.
        /// </summary>
        void SendMsg_Couple_ChangeLoveDeclaration(uint dbIndexID, string strLoveDeclaration);

        /// <summary>
        /// Each couple push needs its own registration: incoming requests, letter replies,
        /// separation, intimacy, couple name, declaration, full couple info, used ring and
        /// wedding-room creation.
        /// </summary>
        void RegMsg_Couple_ReceiveCoupleRequest(Action<GameMsg_S2C_ReceiveCoupleRequest> onReceive);

        void RegMsg_Couple_LoveLetterReply(Action<GameMSG_S2C_LoveLetterReply> onReplay);

        void RegMsg_Couple_NotifySeparated(Action<GameMsg_S2C_NotifydHasBeenSeparated> onNotifySeparated);

        void RegMsg_Couple_UpdateCoupleIntimacy(Action<GameMSG_S2C_UpdateCoupleIntimacy> onUpdateIntimacy);

        void RegMsg_Couple_UpdateCoupleName(Action<GameMSG_S2C_UpdateCoupleName> onUpdateCoupleName);

        void RegMsg_Couple_NotifyChangeLoveDeclaration(Action<GameMSG_S2C_NotifyChangeLoveDeclaration> onChange);

        void RegMsg_Couple_PushCoupleInfo(Action<GameMSG_S2C_PushCoupleInfo> onPush);

        void RegMsg_Couple_PushUsedRing(Action<GameMsg_S2C_SyncUsedRing> onPush);

        void RegMsg_NotifyCreateWeddingRoom(System.Action<GameMsg_S2C_NotifyCreateWeddingRoom> onReturn);

        #region 带过来的新部分

        /// <summary>
        /// Divorce is requested with no message object and replies through a typed Action. Divorce
        /// notices go to the handler set by RegMsg_NotifyDivorced.
        /// </summary>
        void SendMsg_ApplyForDivorce(Action<GameMsg_S2C_ApplyForDivorceRes> onReturn);

        void RegMsg_NotifyDivorced(Action<GameMsg_S2C_NotifyDivorced> onReturn);

        /// <summary>
        /// Named for removing the couple registrations as a group. With no parameter it cannot
        /// remove a single handler.
        /// </summary>
        void UnregMsg_Couple_All();

        void RegMsg_SyncCoupleAction(System.Action<GameMsg_S2C_CoupleAction_Sync> onReturn);

        void RegMsg_RemoveCoupleAction(System.Action<GameMsg_S2C_CoupleAction_Remove> onReturn);

        /// <summary>
        /// Switches a couple action by id, with the use flag picking the direction, and replies
        /// with GameMsg_S2C_CoupleAction_ChangeStateRes. The action list arrives through the sync
        /// and remove pushes registered above.
        /// </summary>
        void SendMsg_ChangeCoupleActionState(uint actionId, bool use, System.Action<GameMsg_S2C_CoupleAction_ChangeStateRes> onReturn);

        /// <summary>
        /// Diary check-in and make-up check-in send with no callback; their result classes are
        /// taken by the RegMsg_NotifyCoupleDiary_ member after each, so those handlers are where
        /// the outcome is seen. MakeUpCheckIn's count is a uint.
        /// </summary>
        void SendMsg_CoupleDiary_CheckIn();

        void RegMsg_NotifyCoupleDiary_CheckIn(System.Action<GameMsg_S2C_CoupleDiary_CheckInRes> onReturn);

        void SendMsg_CoupleDiary_MakeUpCheckIn(uint count);

        void RegMsg_NotifyCoupleDiary_MakeUpCheckIn(System.Action<GameMsg_S2C_CoupleDiary_MakeUpCheckInRes> onReturn);

        void SendMsg_CoupleDiary_Publish(System.Action<GameMsg_S2C_CoupleDiary_PublishRes> onReturn);

        void RegMsgCoupleDiarySynInfo(System.Action<GameMsg_S2C_CoupleDiary_SynInfo> onReturn);

        /// <summary>
        /// Meeting state is synced by push. Changing sex preference, changing auto mode, matching,
        /// cancelling, giving up and liking are requests with typed replies.
        /// </summary>
        void RegMsg_Meet_Sync(System.Action<GameMsg_S2C_Meet_Sync> onReturn);

        void SendMsg_MeetChangeSex(GameMsg_C2S_Meet_ChangeSex msg, System.Action<GameMsg_S2C_Meet_ChangeSexRes> onReturn);

        void SendMsg_MeetChangeAuto(GameMsg_C2S_Meet_ChangeAuto msg, System.Action<GameMsg_S2C_Meet_ChangeAutoRes> onReturn);

        void SendMsg_Meet_Match(System.Action<GameMsg_S2C_Meet_MatchRes> onReturn);

        void SendMsg_Meet_CancelMatch(System.Action<GameMsg_S2C_Meet_CancelRes> onReturn);

        void SendMsg_MeetGiveUp(System.Action<GameMsg_S2C_Meet_GiveUpRes> onReturn);

        /// <summary>
        /// Match end, finished and new quests, being liked and the meet result are each pushed to a
        /// separate handler.
        /// </summary>
        void RegMsg_Meet_NotifyEndMatch(System.Action<GameMsg_S2C_Meet_NotifyEndMatch> onReturn);

        void RegMsg_Meet_NotifyQuestFinished(System.Action<GameMsg_S2C_Meet_NotifyQuestFinished> onReturn);

        void RegMsg_Meet_NotifyNewQuest(System.Action<GameMsg_S2C_Meet_NotifyNewQuest> onReturn);

        void SendMsg_Meet_Like(System.Action<GameMsg_S2C_Meet_LikeRes> onReturn);

        void RegMsg_Meet_NotifyBeLiked(System.Action<GameMsg_S2C_Meet_NotifyBeLiked> onReturn);

        void RegMsg_Meet_NotifyMeetRes(System.Action<GameMsg_S2C_Meet_NotifyMeetRes> onReturn);
        #endregion

        /// <summary>
        /// Watering takes a prebuilt message and a typed reply.
        /// </summary>
        void SendMsgWatering(GameMsg_C2S_WaterMarryTree msg, Action<GameMsg_S2C_WaterMarryTreeRes> onReturn);
        #endregion


        #region 婚戒

        /// <summary>
        /// Equipping, levelling, equipping effects and keeping level are requests with typed
        /// replies. Ring state arrives through the RegistRing... and RegistUpdateEquipedRing...
        /// registrations below.
        /// </summary>
        void SendMsgRingEquip(GameMsg_C2S_Ring_Equip msg, System.Action<GameMsg_S2C_Ring_EquipRes> onReturn);

        void SendMsgRingLevelUp(GameMsg_C2S_Ring_LevelUp msg, System.Action<GameMsg_S2C_Ring_LevelUpRes> onReturn);

        void SendMsgRingEquipEffect(GameMsg_C2S_Ring_EquipEffect msg, System.Action<GameMsg_S2C_Ring_EquipEffectRes> onReturn);

        void SendMsgRingKeepLevel(GameMsg_C2S_Ring_KeepLevel msg, System.Action<GameMsg_S2C_Ring_KeepLevelRes> onReturn);

        void RegistRingSyncInfo(System.Action<GameMsg_S2C_Ring_SyncInfo> onReturn);

        void RegistUpdateEquipedRing(System.Action<GameMsg_S2C_UpdateEquipedRing> onReturn);

        void RegistUpdateEquipedRingEffect(System.Action<GameMsg_S2C_UpdateEquipedRingEffect> onReturn);

        void RegistRingNotifyStarChange(System.Action<GameMsg_S2C_Ring_NotifyStarChange> onReturn);

        void RegistRingNotifyEquipEffect(System.Action<GameMsg_S2C_Ring_NotifyEquipEffect> onReturn);
        #endregion
        #region 隐藏配戴
        /// <summary>
        /// One bool covers both hiding and showing, and the reply class is the same either way.
        /// </summary>
        void SendCoupleHide(bool isHide, Action<GameMsg_S2C_CoupleHideRes> onReturn);
        #endregion

        #region 精灵系统
        void RegPushMsgSpriteSelfSprites(CClientCore.PushMsgSpriteSelfSprites handle);
        /// <summary>
        /// Some sprite replies are registered rather than passed per call. The exchange-list,
        /// magic-array-list and carry-skill-reward handler types are taken by these registrations,
        /// and SendMsgSpriteGetExchangeList, SendMsgSpriteGetMagicArrayList and
        /// SendMsgSpriteGetCarrySkillReward take no callback.
        /// </summary>
        void RegPushMsgSpriteGetExchangeListRes(CClientCore.MsgCallbackSpriteGetExchangeListRes handle);
        void RegPushMsgSpriteGetMagicArrayListRes(CClientCore.MsgCallbackSpriteGetMagicArrayListRes handle);
        void RegPushMsgSpriteCarrySkillTriggers(CClientCore.PushMsgSpriteCarrySkillTrigger handle);
        void RegPushMsgSpriteGetCarrySkillRewardRes(CClientCore.MsgCallbackSpriteGetCarrySkillRewardRes handle);

        /// <summary>
        /// Named for the sprite-system registrations. With no argument it clears them only as a
        /// group.
        /// </summary>
        void RemoveAllSpriteRegisterMsg();

        /// <summary>
        /// Summoning, carrying, renaming, feeding, levelling, evolving and hatching each take a
        /// prebuilt message plus a result handler of their own CClientCore type.
        /// </summary>
        void SendMsgSpriteSummon(GameMsg_C2S_Sprite_Summon msg, CClientCore.MsgCallbackSpriteSummonRes handle);
        void SendMsgSpriteChangeCarried(GameMsg_C2S_Sprite_ChangeCarried msg, CClientCore.MsgCallbackSpriteChangeCarriedRes handle);
        void SendMsgSpriteChangeName(GameMsg_C2S_Sprite_ChangeName msg, CClientCore.MsgCallbackSpriteChangeNameRes handle);
        void SendMsgSpriteFeeding(GameMsg_C2S_Sprite_Feeding msg, CClientCore.MsgCallbackSpriteFeedingRes handle);
        void SendMsgSpriteLevelUp(GameMsg_C2S_Sprite_LevelUp msg, CClientCore.MsgCallbackSpriteLevelUpRes handle);
        void SendMsgSpriteEvolve(GameMsg_C2S_Sprite_Evolve msg, CClientCore.MsgCallbackSpriteEvolveRes handle);
        void SendMsgSpriteHatch(GameMsg_C2S_Sprite_Hatch msg, CClientCore.MsgCallbackSpriteHatchRes handle);
        /// <summary>
        /// Requests the exchange list with no callback. The reply handler type
        /// MsgCallbackSpriteGetExchangeListRes is accepted by RegPushMsgSpriteGetExchangeListRes,
        /// so that registration is where the list arrives.
        /// </summary>
        void SendMsgSpriteGetExchangeList(GameMsg_C2S_Sprite_GetExchangeList msg);
        void SendMsgSpriteExchangeRefresh(GameMsg_C2S_Sprite_ExchangeRefresh msg, CClientCore.MsgCallbackSpriteExchangeRefreshRes handle);
        void SendMsgSpriteExchangeUnlock(GameMsg_C2S_Sprite_ExchangeUnlock msg, CClientCore.MsgCallbackSpriteExchangeUnlockRes handle);
        void SendMsgSpriteExchange(GameMsg_C2S_Sprite_Exchange msg, CClientCore.MsgCallbackSpriteExchangeRes handle);
        /// <summary>
        /// Same shape as the exchange list: no callback here, and
        /// RegPushMsgSpriteGetMagicArrayListRes takes the reply handler.
        /// </summary>
        void SendMsgSpriteGetMagicArrayList(GameMsg_C2S_Sprite_GetMagicArrayList msg);
        void SendMsgSpriteMagicArrayUnlock(GameMsg_C2S_Sprite_MagicArrayUnlock msg, CClientCore.MsgCallbackSpriteMagicArrayUnlockRes handle);
        void SendMsgSpriteMagicArrayReplace(GameMsg_C2S_Sprite_MagicArrayReplace msg, CClientCore.MsgCallbackSpriteMagicArrayReplaceRes handle);
        void SendMsgSpriteMagicArraySpeedUp(GameMsg_C2S_Sprite_MagicArraySpeedUp msg, CClientCore.MsgCallbackSpriteMagicArraySpeedUpRes handle);
        void SendMsgSpriteMagicArrayReceive(GameMsg_C2S_Sprite_MagicArrayReceive msg, CClientCore.MsgCallbackSpriteMagicArrayReceiveRes handle);
        /// <summary>
        /// Sent with no callback; RegPushMsgSpriteGetCarrySkillRewardRes takes its reply handler.
        /// </summary>
        void SendMsgSpriteGetCarrySkillReward(GameMsg_C2S_Sprite_GetCarrySkillReward msg);
        /// <summary>
        /// Catching, the slot machine, the sports meeting and betting, tests, destiny draws and
        /// boxes, and witch challenges each take a result handler. The witch-challenge result and
        /// end-of-catching messages that follow are sent without one.
        /// </summary>
        void SendMsgSpriteCatch(GameMsg_C2S_Sprite_Catch msg, CClientCore.MsgCallbackSpriteCatchRes res);
        void SendMsgSpriteDoSlotMachine(GameMsg_C2S_Sprite_DoSlotMachine msg, CClientCore.MsgCallbackSpriteDoSlotMachineRes res);
        void SendMsgSpriteDoSportsMeeting(GameMsg_C2S_Sprite_DoSportsMeeting msg, CClientCore.MsgCallbackSpriteDoSportsMeeting res);
        void SendMsgSpriteSportsBetting(GameMsg_C2S_Sprite_SportsBetting msg, CClientCore.MsgCallbackSpriteSportsBettingRes res);
        void SendMsgSpriteDoTest(GameMsg_C2S_Sprite_DoTest msg, CClientCore.MsgCallbackSpriteDoTest res);
        void SendMsgSpriteDestinyRandom(GameMsg_C2S_Sprite_DestinyRandom msg, CClientCore.MsgCallbackSpriteDestinyRandom res);
        void SendMsgSpriteDestinyOpenBox(GameMsg_C2S_Sprite_DestinyOpenBox msg, CClientCore.MsgCallbackSpriteDestinyOpenBox res);
        void SendMsgSpriteChallengeWitch(GameMsg_C2S_Sprite_ChallengeWitch msg, CClientCore.MsgCallbackSpriteChallengeWithchRes res);
        void SendMsgSpriteChallengeWitchResult(GameMsg_C2S_Sprite_ChallengeWitchResult msg);
        void SendMsgSpriteEndCatching(GameMsg_C2S_Sprite_EndCatching msg);
        void SendMsgSpriteUseStarSkill(GameMsg_C2S_Sprite_UseStarSkill msg, CClientCore.MsgCallbackSpriteUseStarSkill res);
        /// <summary>
        /// The new test uses a result handler for the test itself but no callback for opening its
        /// box; the box result is handled through RegMsgDoNewTestOpenBox. Changing area follows the
        /// same send-then-register shape with RegMsgSpriteChangeArea.
        /// </summary>
        void SendMsgSpiritDoNewTest(GameMsg_C2S_Sprite_NewDoTest msg, CClientCore.MsgCallbackSpiritDoNewTest res);
        void SendMsgDoNewTestOpenBox(GameMsg_C2S_Sprite_NewDoTestOpenBox msg);
        void RegMsgDoNewTestOpenBox(CClientCore.MsgCallbackDoNewTestOpenBox res);
        void SendMsgSpriteChangeArea(GameMsg_C2S_Sprite_ChangeArea msg);
        void RegMsgSpriteChangeArea(CClientCore.MsgCallbackSpriteChangeArea res);
        #endregion

            #region 精灵训练师系统

        /// <summary>
        /// Sprite-trainer requests take prebuilt messages and typed Action replies. Trainer info,
        /// break skills, summon success and hatch info arrive through the RegPush registrations
        /// below.
        /// </summary>
        void SendGetRoleSpriteTeamInfo(GameMsg_C2S_GetRoleSpriteTeamInfo msg, Action<GameMsg_S2C_GetRoleSpriteTeamInfoRes> res);

        void SendGetOtherRoleSpriteTeamInfo(GameMsg_C2S_GetOtherSpriteRoleInfo msg, Action<GameMsg_S2C_GetOtherSpriteRoleInfoRes> res);
        void SendBreakRole(GameMsg_C2S_BreakRole msg, Action<GameMsg_S2C_BreakRoleRes> res);
        void SendEditSpriteTeam(GameMsg_C2S_EditSpriteTeam msg, Action<GameMsg_S2C_EditSpriteTeamRes> res);
        void SendChoiceSpriteTeam(GameMsg_C2S_ChoiceSpriteTeam msg, Action<GameMsg_S2C_ChoiceSpriteTeamRes> res);
        void SendUseSpriteItem(GameMsg_C2S_UseSpriteItem msg, Action<GameMsg_S2C_UseSpriteItemRes> res);
        void SendLockSprite(GameMsg_C2S_LockSprite msg, Action<GameMsg_S2C_LockSpriteRes> res);

        void SendLearnSpriteSkill(GameMsg_C2S_LearnSpriteSkill msg, Action<GameMsg_S2C_LearnSpriteSkillRes> res);

        void SendSpriteSkillUpLevel(GameMsg_C2S_SpriteSkillUpLevel msg, Action<GameMsg_S2C_SpriteSkillUpLevelRes> res);

        void RegPushSpriteTrainerInfo(Action<GameMsg_S2C_UpdateSpriteRoleInfo> res);
        void RegPushSpriteSyncBreakSkill(Action<GameMsg_S2C_Sprite_SyncBreakSkill> res);
        void RegPushSpriteSummonSuc(Action<GameMsg_S2C_Sprite_SummonSuc> res);

        void RegPushSpriteSyncHatchInfoRes(Action<GameMSG_S2C_Sprite_SyncHatchInfo> res);
        void SendGetSpriteRolePowerInfo(GameMsg_C2S_GetSpriteRolePowerInfo msg, Action<GameMsg_S2C_GetSpriteRolePowerInfoRes> res);

        /// <summary>
        /// Gathering has separate start and end requests, each with its own reply class.
        /// </summary>
        void SendSpiritCityGather(GameMsg_C2S_SpriteGather msg, Action<GameMsg_S2C_SpriteGatherRes> res);

        void SendEndSpiritCityGather(GameMsg_C2S_EndGather msg, Action<GameMsg_S2C_EndGatherRes> res);

        /// <summary>
        /// Shop info and item exchange are two requests, each pairing its message class with its
        /// own reply class.
        /// </summary>
        void Send_GetSpriteShopExchangeInfo(GameMsg_C2S_GetSpriteShopExchangeInfo msg,
            Action<GameMsg_S2C_GetSpriteShopExchangeInfoRes> res);

        void Send_SpriteShopExchangeItem(GameMsg_C2S_SpriteShopExchangeItem msg,
            Action<GameMsg_S2C_SpriteShopExchangeItemRes> res);
        #endregion


        #region 新手引导
        /// <summary>
        /// Guide progress is three byte ids (system, module and step), each limited to 0–255.
        /// Saving sends with no callback, while skipping with the same three ids takes a reply
        /// Action.
        /// </summary>
        void SendMsg_SaveNoviceGuideProgress(byte systemId, byte moduleId, byte stepId);
        void SendMsg_SkipGuide(byte systemId, byte moduleId, byte stepId, Action<GameMsg_S2C_Item_SkipGuideRes> res);
        /// <summary>
        /// Skipping a whole system guide takes no ids at all.
        /// </summary>
        void SendMsg_SkipSystemGuide(Action<GameMsg_S2C_SkipSystemGuideRes> res);
        #endregion

        #region 打碟通告
        /// <summary>
        /// Album ids are Int16, so they span −32768 to 32767; an id of 40000 does not fit, and an
        /// unchecked cast turns it into −25536 (40000 − 65536). The album-info request takes an
        /// array, so several albums go in one call.
        /// </summary>
        void SendMsg_Perform_GetAlbumInfo(Int16[] listID,
            Action<GameMsg_S2C_Perform_GetAlbumInfoRes> getAlbumInfoResHandler);

        void SendMsg_Perform_GetMusicInfo(Int16 albumID,
            Action<GameMsg_S2C_Perform_GetMusicInfoRes> getMusicInfoResHandler);

        void SendMsg_Perform_GetAlbumReward(Int16 albumID, byte rewardIndex,
            Action<GameMsg_S2C_Perform_GetAlbumRewardRes> getAlbumRewardResHandler);

        void SendMsg_Perform_GetAssisted(Action<GameMsg_S2C_Perform_GetAssistedRes> getAssistedResHandler);

        /// <summary>
        /// Starting a performance passes the album id, an order byte and a Dictionary of assisting
        /// players with uint keys and byte values. Dictionary keys are unique, so each player id
        /// appears at most once: Add with an existing key throws ArgumentException, while the
        /// indexer overwrites the earlier byte.
        /// </summary>
        void SendMsg_Perform_StartMusic(Int16 albumID, byte orderID, Dictionary<uint, byte> mapAssistPlayer,
            Action<GameMsg_S2C_Perform_StartMusicRes> startMusicResHandler);
        #endregion

        #region 环游
        /// <summary>
        /// Getting, refreshing and using an exchange all take the exchange type as a byte (0–255),
        /// and each has its own reply class.
        /// </summary>
        void SendMsg_WorldTour_GetExchangeList(byte exchangeType,
            Action<GameMsg_S2C_WorldTour_GetExchangeListRes> getExchangeListResHandler);

        void SendMsg_WorldTour_ExchangeRefresh(byte exchangeType,
            Action<GameMsg_S2C_WorldTour_ExchangeRefreshRes> getExchangeRefreshResHandler);

        void SendMsg_WorldTour_Exchange(byte exchangeType, uint exchangeID,
            Action<GameMsg_S2C_WorldTour_ExchangeRes> getExchangeResHandler);

        /// <summary>
        /// Lighting a firework takes a ushort point (0–65535).
        /// </summary>
        void SendMsg_WorldTour_LightFirework(ushort point, System.Action<GameMsg_S2C_WorldTour_LightFireworkRes> handler);
        /// <summary>
        /// Soul updates go out with a uint amount and no callback. The reply class
        /// GameMsg_S2C_WorldTour_UpdateSoulRes is handled through RegisterNotifyUpdateSoulHandle.
        /// </summary>
        void SendMsg_WorldTour_UpdateSoul(uint addSoul);
        void RegisterNotifyUpdateSoulHandle(Action<GameMsg_S2C_WorldTour_UpdateSoulRes> handler);

        void SendMsg_WorldTour_Jigsaw(Action<GameMsg_S2C_WorldTour_JigsawRes> handler);
        /// <summary>
        /// Opening a piece names the jigsaw and the piece as bytes, each 0–255; locking takes one
        /// byte id.
        /// </summary>
        void SendMsg_WorldTour_JigsawOpen(byte jigsaw, byte piece, Action<GameMsg_S2C_WorldTour_JigsawOpenRes> handler);
        void SendMsg_WorldTour_JigsawLock(byte lockID, Action<GameMsg_S2C_WorldTour_JigsawLockRes> handler);
        void SendMsg_WorldTour_GetJigsawDaily(Action<GameMsg_S2C_WorldTour_GetJigsawDailyRes> handler);
        void SendMsg_WorldTour_JigsawInteraction(Action<GameMsg_S2C_WorldTour_JigsawInteractionRes> handler);

        /// <summary>
        /// The exchange count is a byte, while the item ids are a uint[]. The signature does not
        /// tie the count to the array length, so a count of 3 with a two-element array still
        /// compiles.
        /// </summary>
        void SendMsg_WorldTour_JigsawExchange(byte count, uint[] setItemID,
            Action<GameMsg_S2C_WorldTour_JigsawExchangeRes> handler);

        void SendMsg_WorldTour_JigsawSend(uint itemID, uint friendID,
            Action<GameMsg_S2C_WorldTour_JigsawSendRes> handler);

        void SendMsg_WorldTour_GetScenePay(Action<GameMsg_S2C_WorldTour_GetScenePayRes> handler);

        /// <summary>
        /// Using a ticket takes an id and a type, both uint.
        /// </summary>
        void SendMsg_WorldTour_UseTicket(uint id, uint type, Action<GameMsg_S2C_WorldTour_UseTicketRes> handler);

        /// <summary>
        /// Inviting a user gets a typed reply, and invitation notices are pushed to
        /// RegNotify_worldTour_NotifyInviteUser.
        /// </summary>
        void SendMsg_WorldTour_InviteUser(uint sceneID, uint otherID, Action<GameMsg_S2C_WorldTour_InviteUserRes> handler);

        void SendMsg_worldTour_CheckPayScene(uint sceneID, Action<GameMsg_S2C_WorldTour_CheckPaySceneRes> handler);

        void RegNotify_worldTour_NotifyInviteUser(Action<GameMsg_S2C_WorldTour_NotifyInviteUser> handler);
        /// <summary>
        /// Parachuting takes one bool, and finishing takes a ushort count, so at most 65535 can be
        /// reported in one call.
        /// </summary>
        void SendMsg_worldTour_Parachuting(bool bGet, Action<GameMsg_S2C_WorldTour_ParachutingRes> handler);

        void SendMsg_worldTour_ParachutingFinish(ushort count, Action<GameMsg_S2C_WorldTour_ParachutingFinishRes> handler);
        #endregion


        #region 活动
        //首报活动
        void SendMsg_Activity_GetOpeningIds(System.Action<object> onReturn);
        /// <summary>
        /// Most activity members here reply through System.Action&lt;object&gt;, so each handler
        /// must cast its argument. The open-info reply also has a standing registration,
        /// RegMsg_Activity_GetOpenInfoRes.
        /// </summary>
        void RegMsg_Activity_GetOpenInfoRes(System.Action<object> onReturn);
        //累计签到
        void SendMsg_Activity_GetAcumLoginInfo(System.Action<object> onReturn);
        /// <summary>
        /// Cumulative-login rewards are picked by a byte count (0–255).
        /// </summary>
        void SendMsg_Activity_GetAcumLoginReward(byte acumNum, System.Action<object> onReturn);
        //七天签到乐翻天
        void SendMsg_Activity_GetSevenDayInfo(System.Action<object> onReturn);
        /// <summary>
        /// The day index is a plain int, so negative values such as -1 compile; any range check is
        /// up to the implementer.
        /// </summary>
        void SendMsg_Activity_GetSevenDayReward(int dayIndex, System.Action<object> onReturn);
        //环游等级礼包
        void SendMsg_Activity_GetActivityLevelInfo(System.Action<object> onReturn);
        /// <summary>
        /// Level rewards take a ushort level, so levels above 65535 cannot be named.
        /// </summary>
        void SendMsg_Activity_GetActivityLevelReward(ushort level, System.Action<object> onReturn);
        //体力赠送
        void SendMsg_Activity_GetActivityPowerInfo(System.Action<object> onReturn);
        /// <summary>
        /// The power reward is picked by a byte id (0–255).
        /// </summary>
        void SendMsg_Activity_GetActivityPowerReward(byte id, System.Action<object> onReturn);
        //兑换活动
        void SendMsg_Activity_GetActivityExchangeInfo(uint activityID, System.Action<GameMsg_S2C_Activity_GetActivityExchangeInfoRes> onReturn);
        /// <summary>
        /// Info is requested with a uint activityID, but rewards take a ushort one, so an id above
        /// 65535 has no exact ushort form: 70000 cast to ushort becomes 4464 (70000 − 65536). The
        /// exchange count is a byte (0–255), and both calls reply with typed classes instead of
        /// object.
        /// </summary>
        void SendMsg_Activity_GetActivityExchangeReward(ushort activityID, ushort exchangeID, byte exchargeCount, System.Action<GameMsg_S2C_Activity_GetActivityExchangeRewardRes> onReturn);
        //消费领红包
        void SendMsg_Activity_GetActivityConsumeInfo(System.Action<object> onReturn);
        /// <summary>
        /// Consume rewards are claimed by a uint id through an untyped reply.
        /// </summary>
        void SendMsg_Activity_GetActivityConsumeReward(uint id, System.Action<object> onReturn);
        //兑换码
        void SendMsg_GetGiftCodeReward(string code, System.Action<object> onReturn);
        //充值活动
        void SendMsg_GetActivityChargeInfo(System.Action<object> onReturn);
        /// <summary>
        /// Charge rewards are claimed by a uint id through an untyped reply.
        /// </summary>
        void SendMsg_GetActivityChargeReward(uint id, System.Action<object> onReturn);
        //推送文本
        void SendMsg_GetActivityTextInfo(System.Action<object> onReturn);
        //随机领取
        void SendMsg_GetActOnlineInfo(System.Action<object> onReturn);
        /// <summary>
        /// Online rewards are claimed by a uint id through an untyped reply.
        /// </summary>
        void SendMsg_GetActOnlineReward(uint id, System.Action<object> onReturn);
        //每日累充
        void SendMsg_GetActDailyChargeInfo(System.Action<object> onReturn);
        /// <summary>
        /// Named like message classes but declared as methods. One claims a daily charge reward by
        /// a uint amount, the other a cumulative reward by a byte id.
        /// </summary>
        void GameMsg_C2S_DailyChargeReward(uint chargeNum, System.Action<object> onReturn);
        void GameMsg_C2S_CumulativeDailyChargeReward(byte chargeId, System.Action<object> onReturn);
        //补偿领取
        void SendMsg_GetActCompensationInfo(System.Action<object> onReturn);
        /// <summary>
        /// Compensation is claimed by a byte id (0–255).
        /// </summary>
        void SendMsg_GetActCompensationReward(byte compensationID, System.Action<object> onReturn);
        //限时折扣
        void SendMsg_GetActTimeLimitBuyInfo(System.Action<object> onReturn);
        /// <summary>
        /// A time-limited purchase names the id and the count as bytes, so one call can ask for at
        /// most 255.
        /// </summary>
        void SendMsg_GetActTimeLimitBuyReward(byte id, byte count, System.Action<object> onReturn);
        //幸运星
        void SendMsg_GetActLuckInfo(System.Action<object> onReturn);
        //绝版喇叭
        void SendMsg_GetActHornInfo(System.Action<object> onReturn);
        /// <summary>
        /// Horn rewards are claimed by a byte id.
        /// </summary>
        void SendMsg_GetActHornReward(byte id, System.Action<object> onReturn);
        //每日签到
        void SendMsg_GetDayLoginInfo(System.Action<object> onReturn);
        /// <summary>
        /// The daily login reward takes no id, while the selection takes an int index that the type
        /// allows to be negative.
        /// </summary>
        void SendMsg_GetDayLoginReward(System.Action<object> onReturn);
        void SendMsg_GetDayLoginSelect(int selectIndex, System.Action<object> onReturn);
        //拼图活动
        void SendMsg_GetActPuzzleInfo(System.Action<object> onReturn);
        /// <summary>
        /// Puzzle position and reward id are both ints.
        /// </summary>
        void SendMsg_OpenActPuzzle(int pos, System.Action<object> onReturn);
        void SendMsg_GetActPuzzleReward(int rewardID, System.Action<object> onReturn);
        //福利卡
        void RegisterMsg_UpdateActivityCardInfo(System.Action<GameMsg_S2C_UpdateActivityCardInfo> onReturn);
        /// <summary>
        /// Card rewards are claimed as a ushort[] of ids, so several go in one call. Card info
        /// updates arrive through RegisterMsg_UpdateActivityCardInfo.
        /// </summary>
        void SendMsg_GetActCardReward(ushort[] rewardsID,
            System.Action<GameMsg_S2C_GetActivityCardRewardRes> onReturn);
        //买礼活动
        void RegisterMsg_UpdateActRechargeBuyInfo(System.Action<object> onReturn);
        /// <summary>
        /// Recharge-buy info can be requested here or received through the standing
        /// RegisterMsg_UpdateActRechargeBuyInfo handler; both use Action&lt;object&gt;.
        /// </summary>
        void SendMsg_GetActRechargeBuyInfo(System.Action<object> onReturn);
        //祈愿树重启
        void SendMsg_GetActivityTreasure(System.Action<object> onReturn);
        /// <summary>
        /// The treasure call takes a byte type. Rewards take a uint score, exchanges a byte id, and
        /// ranking a byte count (0–255) with a ushort page (0–65535).
        /// </summary>
        void SendMsg_GetActivityTreasureCall(byte type, System.Action<object> onReturn);
        void SendMsg_GetActivityTreasureReward(uint score, System.Action<object> onReturn);
        void SendMsg_GetActivityTreasureExchange(byte exchangeID, System.Action<object> onReturn);
        void SendMsg_GetActivityTreasureRank(byte count, ushort page, System.Action<object> onReturn);
        //天气预报站
        void SendMsg_GetActivityDivine(System.Action<object> onReturn);
        /// <summary>
        /// Divine info, call and reward take no arguments beyond their untyped callbacks.
        /// </summary>
        void SendMsg_GetActivityDivineCall(System.Action<object> onReturn);
        void SendMsg_GetActivityDivineReward(System.Action<object> onReturn);
        /// <summary>
        /// Sending takes friend, item and count as uint plus a fourth value, matune, as an int that
        /// can be negative.
        /// </summary>
        void SendMsg_ActivityDivineSend(uint friendId, uint itemId, uint count, int matune, System.Action<object> onReturn);
        //封印信
        void SendMsg_GetActivitySealInfo(System.Action<object> onReturn);
        /// <summary>
        /// The seal type is an int, and seal rewards take a uint count.
        /// </summary>
        void SendMsg_GetActivitySeal(int type, System.Action<object> onReturn);
        void SendMsg_GetActivitySealReward(uint sealCount, System.Action<object> onReturn);
        //愿望瓶
        void SendMsg_GetActivityWishInfo(System.Action<object> onReturn);
        /// <summary>
        /// The wish call takes a uint count, while the day and bottle rewards take int ids.
        /// </summary>
        void SendMsg_GetActivityWishCall(uint count, System.Action<object> onReturn);
        void SendMsg_GetActivityWishDayReward(int id, System.Action<object> onReturn);
        void SendMsg_GetActivityWishBottleReward(int id, System.Action<object> onReturn);
        //曲库唱片
        void SendMsg_GetActivityMusicInfo(System.Action<object> onReturn);
        /// <summary>
        /// Reporting a finished song sends with no callback; the reply comes through
        /// RegMsg_GetActivityMusicFinishRes. Buying takes a byte count, and exchanging takes a
        /// ushort id.
        /// </summary>
        void SendMsg_GetActivityMusicFinish(uint musicID);
        void RegMsg_GetActivityMusicFinishRes(System.Action<object> onReturn);
        void SendMsg_GetActivityMusicBuy(uint musicId, byte count, System.Action<object> onReturn);
        void SendMsg_GetActivityMusicExchange(ushort exchangeId, System.Action<object> onReturn);
        //老玩家回归
        void SendMsg_GetActivityOldPlayer(System.Action<object> onReturn);
        /// <summary>
        /// Old-player rewards are picked by a byte number of days.
        /// </summary>
        void SendMsg_GetActivityOldPlayerReward(byte days, System.Action<object> onReturn);
        //星钻许愿池
        void SendMsg_GetActWishPool(System.Action<object> onReturn);
        /// <summary>
        /// Wish-pool rewards take a byte id.
        /// </summary>
        void SendMsg_GetActWishPoolReward(byte id, System.Action<object> onReturn);
        //曲库扭蛋机
        void SendMsg_GetActivityEgg(Action<GameMsg_S2C_GetActivityEggRes> onReturn);
        /// <summary>
        /// Capsule-machine info and rewards use typed Actions rather than object.
        /// </summary>
        void SendMsg_GetActivityEggReward(byte id, Action<GameMsg_S2C_GetActivityEggRewardRes> onReturn);
        //萌宠海边奇趣福利
        void SendMsg_ItemWelfareInfo(Action<GameMsg_S2C_ItemWelfareInfoRes> onReturn);
        /// <summary>
        /// Welfare rewards take a uint id and reply with a typed class.
        /// </summary>
        void SendMsg_GetItemWelfareReward(uint id, Action<GameMsg_S2C_GetItemWelfareRewardRes> onReturn);
        // 兔子薯片猫步
        void SendMsg_GetCatWalk_Info(Action<GameMsg_S2C_CatWalk_InfoRes> onReturn);
        /// <summary>
        /// Catwalk actions take a uint card id and reply with a typed class.
        /// </summary>
        void SendMsg_UseCatWalk_Action(uint cardId, Action<GameMsg_S2C_CatWalk_ActionRes> onReturn);
        // 神探李查德-兔子电台大使 活动
        void SendMsg_GetActivityAmbassador(System.Action<object> onReturn);
        /// <summary>
        /// Ambassador invites are keyed by a uint inviterKey, and rewards by a byte id.
        /// </summary>
        void SendMsg_GetActivityAmbassadorInvite(uint inviterKey, System.Action<object> onReturn);
        void SendMsg_GetActivityAmbassadorReward(byte id, System.Action<object> onReturn);
        // 兔币兑换活动
        void SendMsg_GetActivityMedal(System.Action<object> onReturn);
        /// <summary>
        /// Medal exchange has its own reply Action and also a standing
        /// RegMsg_GetActivityMedalRewardRes registration, so the exchange reply and the reward
        /// message can reach different handlers.
        /// </summary>
        void SendMsg_GetActivityMedalExchange(byte id, System.Action<object> onReturn);
        void RegMsg_GetActivityMedalRewardRes(System.Action<object> onReturn);
        // 开开心心虫虫趣 活动
        void SendMsg_GetActivityMystic(System.Action<object> onReturn);
        /// <summary>
        /// Mystic purchases reply per call, and syncs arrive through RegMsg_SynActivityMystic.
        /// RemoveMysticRegisterMsg is named for removing that registration.
        /// </summary>
        void SendMsg_ActivityMysticBuy(byte id, System.Action<object> onReturn);
        void RegMsg_SynActivityMystic(System.Action<object> onReturn);
        void RemoveMysticRegisterMsg();
        // 松枝商店
        void RegMsg_SynActivitySongZiShop(Action<GameMsg_S2C_PushPineutsShopInfo> onReturn);
        /// <summary>
        /// The pinenut shop is synced by push. Refreshing and first opening reply through
        /// Action&lt;object&gt;, while gift-buy results have a typed standing registration.
        /// </summary>
        void RemoveSongZiShopRegisterMsg();
        void SendMsg_RefreshPineutsShopInfo(System.Action<object> onReturn);
        void SendMsg_FirstOpenPinenutsShop(System.Action<object> onReturn);
        void RegMsg_BuyPinenutsShopGiftRes(System.Action<GameMsg_S2C_BuyPinenutsShopGiftRes> onReturn);
        // 钻石七连抽
        void RegGetActivitySevenFightRes(System.Action<GameMsg_S2C_GetActivitySevenFightRes> onReturn);
        /// <summary>
        /// Takes no message and no callback. The typed reply is registered through
        /// RegGetActivitySevenFightRes, so that handler receives the seven-fight info.
        /// </summary>
        void SendMsg_GetActivitySevenFight();
        void SendMsg_ActivitySevenFightLight(System.Action<object> onReturn);
        /// <summary>
        /// Day rewards take a byte day (0–255).
        /// </summary>
        void SendMsg_ActivitySevenFightReward(byte day, System.Action<object> onReturn);
        // 限时礼包
        void RegMsg_DiscountGift_NotifyInfo(System.Action<GameMsg_S2C_DiscountGift_NotifyInfo> onReturn);
        /// <summary>
        /// Discount gifts use the same split: the request takes nothing, and its reply type is
        /// registered through RegMsg_GetActivityDiscountGiftRes, while gift info pushes use
        /// RegMsg_DiscountGift_NotifyInfo.
        /// </summary>
        void SendMsg_GetActivityDiscountGift();
        void RegMsg_GetActivityDiscountGiftRes(System.Action<GameMsg_S2C_GetActivityDiscountGiftRes> onReturn);
        // 星耀大道
        void SendMsg_GetActivityStarAvenue(Action<GameMsg_S2C_ActivityGetStarAvenueRes> onReturn);
        /// <summary>
        /// Star-avenue state is also synced by push, separately from the typed reply to the info
        /// request.
        /// </summary>
        void RegMsg_ActivitySynStarAvenue(Action<GameMsg_S2C_ActivitySynStarAvenue> onReturn);
        void SendMsg_GetActivityStarAvenueRewardRes(GameMsg_C2S_ActivityStarAvenueReward msg, Action<GameMsg_S2C_ActivityStarAvenueRewardRes> onReturn);
        void SendMsg_GetActivityStarAvenueRankRes(GameMsg_C2S_ActivityStarAvenueRank msg, Action<GameMsg_S2C_ActivityStarAvenueRankRes> onReturn);
        /// <summary>
        /// Buying a level takes a byte index. Batch rewards take a prebuilt message and reply with
        /// a batch result class.
        /// </summary>
        void SendMsg_ActivityStarAvenueBuyLevel(byte index, Action<GameMsg_S2C_ActivityStarAvenueBuyLevelRes> onReturn);
        void SendMsgActivityStarAvenueBatchReward(GameMsg_C2S_Activity_StarAvenueBatchReward msg, Action<GameMsg_S2C_Activity_StarAvenueBatchRewardRes> onReturn);
        // 改状态嘉年华
        void SendMsg_ISOpenCarnivalActivityHandle(GameMsg_C2S_ActivityCarnivalInfo msg);
        /// <summary>
        /// Carnival info is requested with no callback and answered through
        /// RegOpenCarnivalActivityHandle; opening the carnival has its own typed reply.
        /// </summary>
        void RegOpenCarnivalActivityHandle(Action<GameMsg_S2C_ActivityCarnivalInfoRes> onReturn);
        void SendMsg_OpenCarnivalActivity(GameMsg_C2S_OpenCarnival msg, Action<GameMsg_S2C_OpenCarnivalRes> onReturn);
        //马戏团扭蛋机
        void SendMsg_GetActivitySpriteHatchPool(GameMsg_C2S_GetActivitySpriteHatchPool msg,
            Action<GameMsg_S2C_GetActivitySpriteHatchPoolRes> onReturn);
        /// <summary>
        /// Pool info and pool rewards are separate requests with separate reply classes.
        /// </summary>
        void SendMsg_GetActivitySpriteHatchPoolReward(GameMsg_C2S_GetActivitySpriteHatchPoolReward msg,
            Action<GameMsg_S2C_GetActivitySpriteHatchPoolRewardRes> onReturn);
        //兑换商店
        void SendMsg_GetActivityPurchaseShopInfo(GameMsg_C2S_GetActivityPurchaseShopInfo msg,
            Action<GameMsg_S2C_GetActivityPurchaseShopInfoRes> handle);
        /// <summary>
        /// Refreshing and exchanging in the shop each pair a message with its own reply class.
        /// </summary>
        void SendMsg_RefreshActivityPurchaseShopInfo(GameMsg_C2S_RefreshExchange msg,
            Action<GameMsg_S2C_RefreshExchangeRes> handle);
        void SendMsg_ExchangeActivityPurchaseShopInfo(GameMsg_C2S_ActivityPurchaseShopExchange msg,
            Action<GameMsg_S2C_ActivityPurchaseShopExchangeRes> handle);

        //国庆节活动：充值返利
        void SendMsg_NationRebateCharge(GameMsg_C2S_NationRebateCharge msg,
            Action<GameMsg_S2C_NationRebateChargeRes> handle);
        //国庆节活动：购物返利
        void SendMsg_GetActivityADType(GameMsg_C2S_GetActivityADType msg,
            Action<GameMsg_S2C_GetActivityADTypeRes> handle);
        /// <summary>
        /// Reward and extra are separate requests, each with its own reply class.
        /// </summary>
        void SendMsg_GetActivityADReward(GameMsg_C2S_GetActivityADReward msg,
            Action<GameMsg_S2C_GetActivityADRewardRes> handle);
        void SendMsg_GetActivityADExtra(GameMsg_C2S_GetActivityADExtra msg,
            Action<GameMsg_S2C_GetActivityADExtraRes> handle);
        //国庆节活动：舞者大礼包
        void RegMsg_GetActivityDancerGiftInfo(Action<GameMsg_S2C_PushDancerGiftOpenInfo> handle);
        /// <summary>
        /// Claiming the dancer gift sends with no callback; the reply class is handled through
        /// RegMsg_GetDancerGiftRewardRes.
        /// </summary>
        void SendMsg_GetDancerGiftReward(GameMsg_C2S_GetDancerGiftReward msg);
        void RegMsg_GetDancerGiftRewardRes(Action<GameMsg_S2C_GetDancerGiftRewardRes> handle);
        //国庆节活动：松子收集=========始
        void SendMsg_GetPinenutsCollectionInfo(GameMsg_C2S_GetPinenutsCollectionInfo msg,
            Action<GameMsg_S2C_GetPinenutsCollectionInfoRes> handle);
        /// <summary>
        /// Extraction and rebate changes each reply with their own class. Collection rewards arrive
        /// through the RegMsg_SendPinenutsCollectionReward push.
        /// </summary>
        void SendMsg_ExtractMagnification(GameMsg_C2S_ExtractMagnification msg,
            Action<GameMsg_S2C_ExtractMagnificationRes> handle);
        void SendMsg_GetRebateMagChange(GameMsg_C2S_RebateMagChange msg,
            Action<GameMsg_S2C_RebateMagChangeRes> handle);
        void RegMsg_SendPinenutsCollectionReward(Action<GameMsg_S2C_SendPinenutsCollectionReward> handle);
        //国庆节活动：松子转盘=====始
        void SendMsg_GetLuckyRouletteInfo(GameMsg_C2S_GetLuckyRouletteInfo msg,
            Action<GameMsg_S2C_GetLuckyRouletteInfoRes> handle);
        /// <summary>
        /// Claiming a count reward replies with GetRouletteCountRewardRes, but the registration
        /// below takes GetRouletteResultReward, a different class, so the two handlers are not
        /// interchangeable.
        /// </summary>
        void SendMsg_GetRouletteCountReward(GameMsg_C2S_GetRouletteCountReward msg,
            Action<GameMsg_S2C_GetRouletteCountRewardRes> handle);
        void RegMsg_GetRouletteCountReward(Action<GameMsg_S2C_GetRouletteResultReward> handle);
        //国庆节活动：松子转盘=====末
        //国庆节活动：松子商店
        void OnPushMsg_GetADGiftInfo(Action<GameMsg_S2C_SyncADGiftInfo> handle);
        /// <summary>
        /// AD gift info arrives by push through OnPushMsg_GetADGiftInfo, and claiming replies with
        /// a typed class.
        /// </summary>
        void SendMsg_GetADGiftReward(GameMsg_C2S_GetADGiftReward msg,
            Action<GameMsg_S2C_GetADGiftRewardRes> handle);

        #endregion

        #region 账号
        /// <summary>
        /// Server info is requested with no message object.
        /// </summary>
        void SendMsgGetGameServersInfo(Action<GameMsg_Account_S2C_GetGameServersInfoRes> onRet);
        /// <summary>
        /// Switching line takes the line as an int.
        /// </summary>
        void SendMsgSwitchLine(int line,Action<GameMsg_S2C_SwitchLineRes> onRet);
        //facebook
        void FacebookSyncInfoHandler(Action<GameMsg_S2C_Facebook_SynInfo> onRes);
        /// <summary>
        /// The callback parameter defaults to null, so callers may omit it.
        /// GetFacebookShareRewardRes separately takes a handler for
        /// GameMsg_S2C_GetFacebookShareRewardRes.
        /// </summary>
        void SendMsg_Activity_GetFacebookShareReward(Action<GameMsg_C2S_GetFacebookShareReward> onRes = null);
        void GetFacebookShareRewardRes(Action<GameMsg_S2C_GetFacebookShareRewardRes> onRes);

        //充值
        void SendMsgGetChargeInfo(Action<GameMsg_S2C_GetChargeInfoRes> onRet);
        /// <summary>
        /// Charge updates are push-only.
        /// </summary>
        void RegUpdateChargeRes(Action<GameMsg_S2C_UpdateCharge> onRet);
        /// <summary>
        /// Charge verification passes a uint charge id, a device id string and a bool platform
        /// flag.
        /// </summary>
        void SendMsgCheckCharge(uint chargeID, string deviceID, bool isIOS,Action<GameMsg_S2C_CheckChargeRes> onRet);
        /// <summary>
        /// The first-charge reward type is a byte (0–255).
        /// </summary>
        void SendMsgGetFirstChargeReward(byte rewardType, Action<GameMsg_S2C_GetFirstChargeRewardRes> onRet);

        /// <summary>
        /// Account deletion sends a string id and replies through a typed Action.
        /// </summary>
        void SendMsgDeleteAccount(string strPUID, Action<GameMsg_S2C_DeleteAccountRes> onRet);
        #endregion


        #region 道具
        /// <summary>
        /// Item members reply through Action&lt;object&gt;, like mail and mall. Sync, gift opening,
        /// updates, cloth groups and handbook completion are pushed to these registrations, and
        /// every handler must cast its argument.
        /// </summary>
        void RegPushMsg_Item_Sync(Action<object> onReturn);

        void RegPushMsg_Item_OpenGiftRes(Action<object> onReturn);

        void RegPushMsg_Item_Update(Action<object> onReturn);

        void RegPushMsg_Item_SyncClothGroup(Action<object> onReturn);

        void RegPushMsg_Item_ClothGroupUpdate(Action<object> onReturn);

        void RegPushMsg_Item_SyncFinishHandBook(Action<object> onReturn);

        /// <summary>
        /// Exchanging, upgrading cloth rate, handbook rewards, mall exchange, extras, using,
        /// synthesizing and decomposing each take a prebuilt message and an untyped reply.
        /// </summary>
        void SendMsg_Item_ExChange(GameMsg_C2S_Item_Exchange sendMsg, Action<object> onReturn);

        void SendMsg_Item_UpGradeClothRate(GameMsg_C2S_Item_UpGradeClothRate sendMsg, Action<object> onReturn);

        void SendMsg_Item_GetFinishHandbookReward(GameMsg_C2S_Item_GetFinishHandbookReward sendMsg, Action<object> onReturn);

        void SendMsg_Item_GetHandBookActivityReward(GameMsg_C2S_Item_GetHandBookActivityReward msg, Action<object> onReturn);

        void SendMsg_Item_HandBookMallExchange(GameMsg_C2S_Item_HandBookMallExchange sendMsg, Action<object> onReturn);

        void SendMsg_Item_GetHandBookAdditional(GameMsg_C2S_Item_GetHandBookAdditional sendMsg, Action<object> onReturn);

        void SendMsg_Item_Use(GameMsg_C2S_Item_Use sendMsg, Action<object> onReturn);

        void SendMsg_Item_SelectClothGroup(GameMsg_C2S_Item_SelectClothGroup sendMsg, Action<object> onReturn);

        /// <summary>
        /// Updating a cloth group sends with no callback, unlike selecting, renaming or unlocking
        /// one.
        /// </summary>
        void SendMsg_Item_UpdateClothGroup(GameMsg_C2S_Item_UpdateClothGroup sendMsg);

        void SendMsg_Item_RenameClothGroup(GameMsg_C2S_Item_RenameClothGroup sendMsg, Action<object> onReturn);

        void SendMsg_Item_UnlockClothGroup(GameMsg_C2S_Item_UnlockClothGroup sendMsg, Action<object> onReturn);

        void SendMsg_Item_Synthesize(GameMsg_C2S_Item_Synthesize sendMsg, Action<object> onReturn);

        void SendMsg_Item_Decompose(GameMsg_C2S_Item_Decompose sendMsg, Action<object> onReturn);
        
        /// <summary>
        /// Decompose-code syncs are registered separately from the per-call decompose reply. The
        /// code request uses MSG_C2S_Item_DecomposeCode as its message class.
        /// </summary>
        void RegPushMsg_Item_SyncDecomposeCode(Action<object> onReturn);
        
        void SendMsg_Item_DecomposeCode(MSG_C2S_Item_DecomposeCode msg, Action<object> onReturn);


        #endregion

        #region 成就
        /// <summary>
        /// The achievement list, statistics, titles and state arrive through registrations that
        /// take typed Actions, despite their Sync and Update names.
        /// </summary>
        void SyncAchievementList(Action<GameMsg_S2C_GetAchievementListRes> onReturn);
        /// <summary>
        /// Rewards are claimed with a List&lt;uint&gt; passed as score. A List allows duplicates
        /// such as {5, 5}, so the type does not rule out repeated values.
        /// </summary>
        void SendMsgGetAchievementReward(List<uint> score, Action<GameMsg_S2C_GetAchievementRewardRes> onReturn);
        void UpdateAchieveStatistics(Action<GameMsg_S2C_UpdateAchieveStatisticsRes> onReturn);
        void RemoveAllAchievementRegisterMsg();

        /// <summary>
        /// Equipping a title takes a ushort id (0–65535).
        /// </summary>
        void SendMsgEquipTitle(ushort m_nTitleID, Action<GameMsg_S2C_EquipTitleRes> onReturn);
        void UpdateTitle(Action<GameMsg_S2C_UpdateTitleRes> onReturn);
        /// <summary>
        /// A single achievement reward is named by a uint achievement id and a byte event.
        /// </summary>
        void SubmitAchievementIDandEventGetSingleReward(uint m_nAchieveID, byte m_nAchieveEvent, Action<GameMsg_S2C_GetFinishAchievementRewardRes> onReturn);
        void UpdateAchieveState(Action<GameMsg_S2C_UpdateAchieveState> onReturn);
        #endregion

        #region 偶像演出
        /// <summary>
        /// Idol-group pushes cover role info, base info, group info, renames, leader changes,
        /// dismissal, applications, member updates and joins and departures, each with its own
        /// handler type.
        /// </summary>
        void RegPushMsgIdolSyncRoleInfo(CClientCore.PushMsgIdolSyncRoleInfo handle);
        void RegPushMsgIdolUpdateBaseInfo(CClientCore.PushMsgIdolUpdateBaseInfo handle);
        void RegPushMsgIdolSyncGroupInfo(CClientCore.PushMsgIdolSyncGroupInfo handle);
        void RegPushMsgIdolNotifyRename(CClientCore.PushMsgIdolNotifyRename handle);
        void RegPushMsgIdolNotifyChangeLeader(CClientCore.PushMsgIdolNotifyChangeLeader handle);
        void RegPushMsgIdolNotifyDismiss(CClientCore.PushMsgIdolNotifyDismiss handle);
        void RegPushMsgIdolNotifyApplyInvalid(CClientCore.PushMsgIdolNotifyApplyInvalid handle);
        void RegPushMsgIdolNotifyApply(CClientCore.PushMsgIdolNotifyApply handle);
        void RegPushMsgIdolUpdateMemberInfo(CClientCore.PushMsgIdolUpdateMemberInfo handle);
        void RegPushMsgIdolNotifyMemberIn(CClientCore.PushMsgIdolNotifyMemberIn handle);
        void RegPushMsgIdolNotifyMemberOut(CClientCore.PushMsgIdolNotifyMemberOut handle);
        void RegPushMsgIdolRoadReducePoint(Action<GameMsg_S2C_Idol_RoadReducePoint> handle);
        /// <summary>
        /// Named for the idol registrations. With no argument it clears them only as a group.
        /// </summary>
        void RemoveAllIdolRegisterMsg();

        /// <summary>
        /// Most idol requests pair a message with a CClientCore result type; none splits success
        /// and failure.
        /// </summary>
        void SendMsg_Idol_GetGroupList(GameMsg_C2S_Idol_GetList sendMsg, CClientCore.MsgCallbackIdolGetListRes onReturn);
        void RegPushMsgFinishNotice(Action<GameMsg_S2C_Idol_NotifyFinisNotice> handle);
        void SendMsg_Idol_SearchGroup(GameMsg_C2S_Idol_SearchGroup sendMsg, CClientCore.MsgCallbackIdolSearchGroupRes onReturn);
        void SendMsg_Idol_Apply(GameMsg_C2S_Idol_Apply sendMsg, CClientCore.MsgCallbackIdolApplyRes onReturn);
        void SendMsg_Idol_AutoApply(GameMsg_C2S_Idol_AutoApply sendMsg, CClientCore.MsgCallbackIdolAutoApplyRes onReturn);
        void SendMsg_Idol_CancelApply(GameMsg_C2S_Idol_CancelApply sendMsg, CClientCore.MsgCallbackIdolCancelApplyRes onReturn);
        void SendMsg_Idol_CreateGroup(GameMsg_C2S_Idol_Create sendMsg, CClientCore.MsgCallbackIdolCreateGroupRes onReturn);
        void SendMsg_Idol_ChangeGroupLogo(GameMsg_C2S_Idol_ChangedLogo sendMsg);
        void SendMsg_Idol_GroupRename(GameMsg_C2S_Idol_Rename sendMsg, CClientCore.MsgCallbackIdolRenameRes onReturn);
        void SendMsg_Idol_ChangeLeader(GameMsg_C2S_Idol_ChangeLeader sendMsg, CClientCore.MsgCallbackIdolChangeLeaderRes onReturn);
        void SendMsg_Idol_DismissGroup(GameMsg_C2S_Idol_Dismiss sendMsg, CClientCore.MsgCallbackIdolDismissRes onReturn);
        void SendMsg_Idol_KickMember(GameMsg_C2S_Idol_KickMember sendMsg, CClientCore.MsgCallbackIdolKickMemberRes onReturn);
        void SendMsg_Idol_GetApplyList(GameMsg_C2S_Idol_GetApplyList sendMsg, CClientCore.MsgCallbackIdolGetApplyListRes onReturn);
        void SendMsg_Idol_ReplyApply(GameMsg_C2S_Idol_ReplyApply sendMsg, CClientCore.MsgCallbackIdolReplyApplyRes onReturn);
        /// <summary>
        /// Batch replies to applications use Action&lt;T&gt;, while single replies use a
        /// CClientCore handler type.
        /// </summary>
        void SendMsg_Idol_ReplyBatchApply(GameMsg_C2S_Idol_BatchReplyApply sendMsg, Action<GameMsg_S2C_Idol_BatchReplyApplyRes> onReturn);
        void SendMsg_Idol_QuitGroup(GameMsg_C2S_Idol_Quit sendMsg, CClientCore.MsgCallbackIdolReplyQuitRes onReturn);
        void SendMsg_Idol_GetNoticeList(GameMsg_C2S_Idol_GetNoticeList sendMsg, CClientCore.MsgCallbackIdolGetNoticeListRes onReturn);
        void SendMsg_Idol_GetNoticeReward(GameMsg_C2S_Idol_GetNoticeReward sendMsg, CClientCore.MsgCallbackIdolGetNoticeRewardRes onReturn);
        void SendMsg_Idol_GetCompeteMessage(GameMsg_C2S_Idol_BattleInfo sendMsg, CClientCore.MsgCallbackIdolBattleInfoRes onReturn);
        void SendMsg_Idol_SignUpCompete(GameMsg_C2S_Idol_BattleJoin sendMsg, CClientCore.MsgCallbackIdolBattleJoinRes onReturn);
        void SendMsg_Idol_StartCompete(GameMsg_C2S_Idol_BattleWeedOut sendMsg, CClientCore.MsgCallbackIdolBattleWeedOutRes onReturn);
        void SendMsg_Idol_StartPlayoff(GameMsg_C2S_Idol_BattleChampion sendMsg, CClientCore.MsgCallbackIdolBattleChampionRes onReturn);
        void SendMsg_Idol_SearchBattleGroupMessage(GameMsg_C2S_Idol_SearchBattleGroup sendMsg, CClientCore.MsgCallbackIdolSearchBattleGroupRes onReturn);
        void SendMsg_Idol_ReceiveNotice(GameMsg_C2S_Idol_ReceiveNotice sendMsg, Action<GameMsg_S2C_Idol_ReceiveNoticeRes> onReturn);
        void SendMsg_Idol_GetExchangeInfo(GameMsg_C2S_Idol_GetExchangeInfo sendMsg, Action<GameMsg_S2C_Idol_GetExchangeInfoRes> onReturn);
        void SendMsg_Idol_RefreshExchangeInfo(GameMsg_C2S_Idol_ExchangeRefresh sendMsg, Action<GameMsg_S2C_Idol_ExchangeRefreshRes> onReturn);
        /// <summary>
        /// Shares its name with the refresh overload above. The compiler picks between them by the
        /// message argument, so a GameMsg_C2S_Idol_ExchangeItem binds to this one, whose reply
        /// class is GameMsg_S2C_Idol_ExchangeItemRes.
        /// </summary>
        void SendMsg_Idol_RefreshExchangeInfo(GameMsg_C2S_Idol_ExchangeItem sendMsg, Action<GameMsg_S2C_Idol_ExchangeItemRes> onReturn);
        void SendMsg_Idol_ChampionInfo(GameMsg_C2S_Idol_ChampionInfo sendMsg, Action<GameMsg_S2C_Idol_ChampionInfoRes> onReturn);
        void SendMsg_Idol_WorshipChampion(GameMsg_C2S_Idol_Worship sendMsg, Action<GameMsg_S2C_Idol_WorshipRes> onReturn);

        /// <summary>
        /// Road info takes no message, while entering, starting, speeding up and claiming road
        /// rewards each take one.
        /// </summary>
        void SendMsg_Idol_RoadInfo(Action<GameMsg_S2C_Idol_RoadInfoRes> onReturn);
        void SendMsg_Idol_RoadEnter(GameMsg_C2S_Idol_RoadEnter sendMsg, Action<GameMsg_S2C_Idol_RoadEnterRes> onReturn);

        void SendMsg_Idol_RoadStart(GameMsg_C2S_Idol_RoadStart sendMsg, Action<GameMsg_S2C_Idol_RoadStartRes> onReturn);
        void SendMsg_Idol_RoadSpeed(GameMsg_C2S_Idol_RoadSpeed sendMsg, Action<GameMsg_S2C_Idol_RoadSpeedRes> onReturn);
        void SendMsg_Idol_RoadReward(GameMsg_C2S_Idol_RoadReward sendMsg, Action<GameMsg_S2C_Idol_RoadRewardRes> onReturn);
        void SendMsg_Idol_RoadEventReward(GameMsg_C2S_Idol_EventReward sendMsg, Action<GameMsg_S2C_Idol_EventRewardRes> onReturn);
        /// <summary>
        /// An overload without a message, chosen when only the callback is passed. Both overloads
        /// reply with GameMsg_S2C_Idol_EventRewardRes.
        /// </summary>
        void SendMsg_Idol_RoadEventReward(Action<GameMsg_S2C_Idol_EventRewardRes> onReturn);
        /// <summary>
        /// Buying energy takes a message and a typed reply; point reductions are pushed through
        /// RegPushMsgIdolRoadReducePoint.
        /// </summary>
        void SendMsg_Idol_RoadBuyEnergy(GameMsg_C2S_Idol_BuyPoint sendMsg, Action<GameMsg_S2C_Idol_BuyPointRes> onReturn);
        #endregion

        #region 舞团回收活动，只做消息转发
        /// <summary>
        /// Getting recycle info and recycling are separate requests, each typed to its own reply.
        /// </summary>
        void SendMsg_Idol_Activity_GetItemRecyle(GameMsg_C2S_GetItemRecyle sendMsg,
            Action<GameMsg_S2C_GetItemRecyleRes> onReturn);
        void SendMsg_Idol_Activity_ItemRecyle(GameMsg_C2S_ItemRecyle sendMsg, Action<GameMsg_S2C_ItemRecyleRes> onReturn);

        #endregion

        
        #region 舞团巫师商店，只做消息转发
        /// <summary>
        /// Exchanging and getting exchange info each pair a message class with its own reply class.
        /// </summary>
        void SendMsgBusinessExchangeItems(GameMsg_C2S_WitchshopExchange sendMsg, Action<GameMsg_S2C_WitchshopExchangeRes> onReturn);
        void SendMsg_Business_GetExchangeInfo(GameMsg_C2S_GetWitchshopExchange sendMsg, Action<GameMsg_S2C_GetWitchshopExchangeRes> onReturn);

        #endregion

        #region 智慧芽
        /// <summary>
        /// Baby info can be received through this standing handler or requested with
        /// SendMsg_GetBaby. Both use GameMsg_S2C_GetBabyRes, so one handler method can serve both.
        /// </summary>
        void RegMsg_GetBabiesInfo(Action<GameMsg_S2C_GetBabyRes> onReturn);
        void SendMsg_GetBaby(Action<GameMsg_S2C_GetBabyRes> onReturn);
        void SendMsg_BabyBreed(Action<GameMsg_S2C_BabyBreedRes> onReturn);
        /// <summary>
        /// Speeding up breeding names the baby by a uint id.
        /// </summary>
        void SendMsg_BabyBreedSpeed(uint babyId, Action<GameMsg_S2C_BabyBreedSpeedRes> onReturn);
        /// <summary>
        /// Sex selection passes the baby and item ids as uint and the item count as a byte (0–255).
        /// </summary>
        void SendMsg_BabyBreedSex(uint babyId, uint itemId, byte num, Action<GameMsg_S2C_BabyBreedSexRes> onReturn);
        void SendMsg_BabyBorn(uint babyId, Action<GameMsg_S2C_BabyBornRes> onReturn);
        /// <summary>
        /// Baby deletions and updates are push-only.
        /// </summary>
        void RegMsg_BabyDeleteRes(Action<GameMsg_S2C_BabyDeleteRes> onReturn);
        void RegMsg_UpdateBabyRes(Action<GameMsg_S2C_UpdateBabyRes> onReturn);
        void SendMsg_BabyChangeName(uint babyID, string name, Action<GameMsg_S2C_BabyChangeNameRes> onReturn);
        /// <summary>
        /// Forget and forget-confirm each take the same baby id and bool but reply with their own
        /// class. Forget notices are pushed to RegMsg_NotifyBabyForget.
        /// </summary>
        void SendMsg_BabyForget(uint babyID, bool forget, Action<GameMsg_S2C_BabyForgetRes> onReturn);
        void SendMsg_BabyForgetConfirm(uint babyID, bool forget, Action<GameMsg_S2C_BabyForgetConfirmRes> onReturn);
        void RegMsg_NotifyBabyForget(Action<GameMsg_S2C_NotifyBabyForget> onReturn);
        void SendMsg_BabyCarry(uint babyID, bool carry, Action<GameMsg_S2C_BabyCarryRes> onReturn);
        void RegMsg_BabyIntimacyRes(Action<GameMsg_S2C_BabyIntimacyRes> onReturn);
        /// <summary>
        /// Feeding takes the item count as a byte (0–255).
        /// </summary>
        void SendMsg_BabyFeed(uint babyID, uint itemID, byte num, Action<GameMsg_S2C_BabyFeedRes> onReturn);
        /// <summary>
        /// Games are picked by a byte id.
        /// </summary>
        void SendMsg_BabyGame(byte gameID, Action<GameMsg_S2C_BabyGameRes> onReturn);
        /// <summary>
        /// Requests the bag with no callback. Its reply class is registered through
        /// RegMsg_GetBabyBagRes, and bag changes arrive through RegMsg_UpdateBabyBag.
        /// </summary>
        void SendMsg_GetBabyBag();
        void RegMsg_GetBabyBagRes(Action<GameMsg_S2C_GetBabyBagRes> onReturn);
        void RegMsg_UpdateBabyBag(Action<GameMsg_S2C_UpdateBabyBag> onReturn);
        /// <summary>
        /// Clothing is sent as a List&lt;long&gt; with no callback; results come through
        /// RegMsg_UpdateBabyClothRes.
        /// </summary>
        void SendMsg_UpdateBabyCloth(uint babyID, List<long> listClothes);
        void RegMsg_UpdateBabyClothRes(Action<GameMsg_S2C_UpdateBabyClothRes> onReturn);
        /// <summary>
        /// Study requests and study speed-ups both take a byte study type.
        /// </summary>
        void SendMsg_BabyGoStudy(uint babyID, byte studyTpe, Action<GameMsg_S2C_BabyStudyRes> onReturn);
        void SendMsg_BabyStudySpeed(uint babyID, uint itemId, byte studyTpe, Action<GameMsg_S2C_BabyStudySpeedRes> onReturn);
        /// <summary>
        /// Synthesis takes a ushort count (0–65535).
        /// </summary>
        void SendMsg_BabySynthesize(uint formulaId, ushort count, Action<GameMsg_S2C_BabySynthesizeRes> onReturn);
        /// <summary>
        /// Decomposition takes a Dictionary&lt;long, byte&gt;, so each long key appears once with a
        /// byte amount up to 255, plus a code string.
        /// </summary>
        void SendMsg_BabyDecompose(Dictionary<long, byte> dict, string strCode, Action<GameMsg_S2C_BabyDecomposeRes> onReturn);
        /// <summary>
        /// Ranking takes the ability type as an enum, and the page and count as bytes (0–255 each).
        /// </summary>
        void SendMsg_GetBabyRank(EBabyAbilityType type, byte page, byte count, Action<GameMsg_S2C_GetBabyRankRes> onReturn);
        /// <summary>
        /// Travel starts with no callback; travel results come through RegMsg_BabyTravelRes.
        /// </summary>
        void SendMsg_StartTravel(uint babyId, List<uint> itemIdList);
        void RegMsg_BabyTravelRes(Action<GameMsg_S2C_BabyTravelRes> onReturn);
        /// <summary>
        /// Album paging takes byte page and count values, and album updates arrive through
        /// RegMsg_UpdateAlbum.
        /// </summary>
        void SendMsg_GetAlbum(byte page, byte count, Action<GameMsg_S2C_BabyTravelPhotoRes> onReturn);
        void RegMsg_UpdateAlbum(Action<GameMsg_S2C_UpdateBabyTravelPhoto> onReturn);
        void SendMsg_DeletePhoto(uint photoId, Action<GameMsg_S2C_DeleteBabyTravelPhotoRes> onReturn);
        void SendMsg_SharePhoto(Action<GameMsg_S2C_ShareBabyTravelPhotoRes> onReturn);
        /// <summary>
        /// The handbook can be requested directly or updated through the RegMsg_UpdateBabyHandbook
        /// push, and the two use different classes.
        /// </summary>
        void SendMsg_GetBabyHandbook(Action<GameMsg_S2C_GetBabyHandbookRes> onReturn);
        void RegMsg_UpdateBabyHandbook(Action<GameMsg_S2C_UpdateBabyHandbook> onReturn);
        void SendMsg_GetBabyHandbookReward(uint handbookId, Action<GameMsg_S2C_BabyHandbookRewardRes> onReturn);
        void SendMsg_PresentNative(uint itemId, Action<GameMsg_S2C_SendBabyTravelItemRes> onReturn);

        #endregion

        #region 盲盒
        /// <summary>
        /// Blind-box info arrives by push, as do new badges and new boxes.
        /// </summary>
        void RegMsg_GetBlindBoxInfo(Action<GameMsg_S2C_Blindbox_SyncInfo> onReturn);
        void SendMsg_RefreshBlindBox(ushort seriesID, Action<GameMsg_S2C_Blindbox_RefreshRes> onReturn);
        void SendMsg_UseLucky(uint count, Action<GameMsg_S2C_Blindbox_UseLuckyRes> onReturn);
        /// <summary>
        /// Buying passes a uint item type and a List&lt;ushort&gt; named setID. As a List it can
        /// hold the same id twice, and each id is limited to 0–65535.
        /// </summary>
        void SendMsg_BuyBlindbox(uint itemType, List<ushort> setID, Action<GameMsg_S2C_Blindbox_BuyRes> onReturn);
        void SendMsg_OpenBlindBox(uint ID, Action<GameMsg_S2C_Blindbox_OpenRes> onReturn);
        void SendMsg_SendBlindBox(uint ID,uint friendID, Action<GameMsg_S2C_Blindbox_SendRes> onReturn);
        /// <summary>
        /// Destroying takes the box id and a bool recycle flag.
        /// </summary>
        void SendMsg_DestroyBlindBox(uint ID, bool recycle, Action<GameMsg_S2C_Blindbox_DestroyRes> onReturn);
        void RegMsg_AddBlindBoxBadge(Action<GameMsg_S2C_Blindbox_AddBadge> onReturn);
        void RegMsg_AddBlindbox(Action<GameMsg_S2C_Blindbox_AddBlindbox> onReturn);

        #endregion

        #region 游艇
        /// <summary>
        /// Asks for party info with no argument and no callback. The result handler type is
        /// registered through RegNotifyUpdateMyParty.
        /// </summary>
        void SendGetPartyInfo();
        void RegNotifyUpdateMyParty(CClientCore.MsgCallBackGetMyPartyInfoRes handler);
        void SendGetPartyRoomList(GameMsg_C2S_Party_List msg, CClientCore.MsgCallBackGetPartyRoomListRes handler);
        void SendCreateParty(GameMsg_C2S_Party_Create msg, CClientCore.MsgCallBackCeratePartyRes handler);
        /// <summary>
        /// Joining takes a join result handler and the shared room-success type, so a join can be
        /// wired to the same room-entry handler used by lobby rooms.
        /// </summary>
        void SendJoinParty(GameMsg_C2S_Party_Join msg, CClientCore.MsgCallBackJoinPartyRes handler, CClientCore.MsgCallbackCreateRoomSuc suchandle);
        void SendSearchParty(GameMsg_C2S_Party_Search msg, CClientCore.MsgCallBackSearchPartyRes handler);
        void SendQuickEnterParty(GameMsg_C2S_Party_QuickEnter msg, CClientCore.MsgCallBackPartyQuickEnterRes handler);
        /// <summary>
        /// Role invitations are pushed to their own handler type.
        /// </summary>
        void RegNotifyInviteRole(CClientCore.MsgCallBackNotifyInviteRole handler);
        void SendReSetParty(GameMsg_C2S_Party_Set msg, CClientCore.MsgCallBackReSetPartyRes handler);
        void SendBuyYacht(GameMsg_C2S_Party_Buy msg, CClientCore.MsgCallBackBuyYachtRes handler);
        void SendSearchMyInvite(GameMsg_C2S_Party_InviteList msg, CClientCore.MsgCallBackSearchMyInviteRes handler);
        /// <summary>
        /// Inviting a role uses a typed Action, unlike the CClientCore handlers around it.
        /// </summary>
        void SendPartyInviteRole(GameMsg_C2S_Party_InviteRole msg, Action<GameMsg_S2C_Party_InviteRoleRes> handler);
        #endregion


        #region 家族
        /// <summary>
        /// Family requests identify the target by a uint roleID and pass the remaining fields as
        /// plain values, each with its own typed reply Action.
        /// </summary>
        void SendMsgGetFamilyInfo(uint roleID,Action<GameMsg_S2C_GetFamilyInfoRes> handle);
        void SendMsgUpdateFamilyMemberRemark(uint roleID, string strRemark,
            Action<GameMsg_S2C_UpdateFamilyMemberRemarkRes> handle);
        void SendMsgUpdateFamilyMemberPosition(uint roleID, byte pos,
            Action<GameMsg_S2C_UpdateFamilyMemberPositionRes> handle);
        /// <summary>
        /// Kinship gifts carry the item count as a byte, so 255 is the most one call can name.
        /// Exchange gifts use a bool buyType.
        /// </summary>
        void SendMsgSendFamilyMemberKinshipGift(uint roleID,uint itemID, byte itemCount,
            Action<GameMsg_S2C_SendFamilyMemberKinshipGiftRes> handle);
        void SendMsgSendFamilyMemberExchangeGift(uint roleID,uint exchangeID,bool buyType,
            Action<GameMsg_S2C_SendFamilyMemberExchangeGiftRes> handle);
        /// <summary>
        /// Applying, receiving and processing applications are separate members. Processing takes
        /// only the roleID and one reply class.
        /// </summary>
        void SendMsgFamilyApplication(uint roleID, Action<GameMsg_S2C_FamilyApplicationRes> handle);
        void RegNotifyRecvFamilyApplication(Action<GameMsg_S2C_RecvFamilyApplication> handle);
        void SendMsgProcessFamilyApplication(uint roleID, Action<GameMsg_S2C_ProcessFamilyApplicationRes> handle);
        void SendMsgDeleteFamilyMember(uint roleID, Action<GameMsg_S2C_DeleteFamilyMemberRes> handle);
        void SendMsgGetFamilyMemberSuggestionList(Action<GameMsg_S2C_GetFamilyMemberSuggestionListRes> handle);
        void SendMsgGetFamilyHeadFrame(uint itemID, Action<GameMsg_S2C_GetFamilyHeadFrameRes> handle);
        #endregion
        /// <summary>
        /// Two item pushes declared outside any region, both with Action&lt;object&gt; handlers
        /// that must cast their argument.
        /// </summary>
        void RegPushMsg_Item_SyncGiftOpenLimit(Action<object> handler);
        void RegPushMsg_Item_AutoExChangeItemRes(Action<object> handler);
        #region  资料卡
        /// <summary>
        /// 头像框
        /// </summary>
        void SendMsgChangeHeadFrame(uint itemID,Action<GameMsg_S2C_ChangeHeadFrameRes> res);
        /// <summary>
        /// Mood is a byte id, theme a uint, and background a byte type plus a uint id. The
        /// popularity-rank reply class is written with its JallaRa namespace, which the file also
        /// imports.
        /// </summary>
        void SendMsgChangeMood(byte moodID, Action<GameMsg_S2C_ChangeMoodRes> res);
        void SendMsgChangeTheme(uint themeID, Action<GameMsg_S2C_ChangeThemeRes> res);
        void SendMsgChangeBackground(byte type, uint backgroundId, Action<GameMsg_S2C_ChangeBackgroundRes> res);
        void SendMsgGetPopularityRank(Action<JallaRa.GameMSG_S2C_GetPopularityRankRes> res);
        /// <summary>
        /// Beautify exchange takes a ushort id (0–65535).
        /// </summary>
        void SendMsgBeautifyExchange(ushort exchangeID, Action<GameMSG_S2C_BeautifyExchangeRes> res);
        #endregion

        #region 公布栏

        /// <summary>
        /// The horse card is set by a uint id with a typed reply.
        /// </summary>
        void SendMsgSetHorseCardID(uint horseCardID, Action<GameMsg_S2C_SetHorseCardIDRes> res);

        #endregion

        #region 炫彩
        /// <summary>
        /// The reply class here differs from the push class handled by RegNotifyNameEffectChange.
        /// </summary>
        void ChangeNameColorChangeState(uint id, Action<GameMsg_S2C_UpdateNameColorRes> res);
        #endregion

        #region 鱼水
        /// <summary>
        /// Asks for own aquarium info with no argument and no callback; the handler type is
        /// registered through RegNotifyUpdateMyAquariumInfo.
        /// </summary>
        void SendGetSelfAquariumInfo();
        void RegNotifyUpdateMyAquariumInfo(CClientCore.MsgCallBackGetMyAquariumInfoRes handle);
        /// <summary>
        /// Each aquarium action takes a message and its own CClientCore result type: handbook,
        /// extending, start and end fishing, releasing, deleting, sending, recycling, exchanging,
        /// feeding, eating, rewards, visiting and collecting.
        /// </summary>
        void SendGetFishHandBook(GameMsg_C2S_FishHandbook msg, CClientCore.MsgCallBackFishHandBookRes handle);
        void SendExtendAquariumCup(GameMsg_C2S_ExtendAquarium msg, CClientCore.MsgCallBackExtendAquariumCupRes handle);
        void SendStartFish(GameMsg_C2S_StartFishing msg, CClientCore.MsgCallBackStartFishRes handle);
        void SendEndFish(GameMsg_C2S_EndFishing msg, CClientCore.MsgCallBackEndFishRes handle);
        void SendEnWaterFish(GameMsg_C2S_IntoAquarium msg, CClientCore.MsgCallBackEnWaterRes handle);
        void SendDelFish(GameMsg_C2S_DeleteAquarium msg, CClientCore.MsgCallBackDelFishRes handle);
        void SendSendFish(GameMsg_C2S_SendFamily msg, CClientCore.MsgCallBackSendFishRes handle);
        void SendRecycleFish(GameMsg_C2S_Recycle msg, CClientCore.MsgCallBackRecycleFishRes handle);
        void SendExchangeFish(GameMsg_C2S_Exchange msg, CClientCore.MsgCallBackExchangeFishRes handle);
        void SendFeedFish(GameMsg_C2S_Feed msg, CClientCore.MsgCallBackFeedFishRes handle);
        void SendFishEat(GameMsg_C2S_Eat msg, CClientCore.MsgCallBackFishEatRes handle);
        void SendGetFishReward(GameMsg_C2S_Reward msg, CClientCore.MsgCallBackGetFishRewardRes handle);
        void SendVisit(GameMsg_C2S_Visit msg, CClientCore.MsgCallBackVisitRes handle);
        void SendFishCollect(GameMsg_C2S_Collect msg, CClientCore.MsgCallBackFishCollectRes handle);
        /// <summary>
        /// Aquarium data is push-only; the reward-all request after it has its own handler type.
        /// </summary>
        void RegNotifyGetAquariumData(CClientCore.MsgCallBackGetMyAquariumDataRes handle);
        void SendRewardAll(GameMsg_C2S_RewardAll msg, CClientCore.MsgCallBackRewardAllRes handle);
        #endregion

        #region 染色

        /// <summary>
        /// Discolor updates are keyed by long in a Dictionary, so each key maps to one
        /// ItemDiscolor. Add with a duplicate key throws, while the indexer replaces the earlier
        /// value.
        /// </summary>
        void SendUpdateDiscolor(Dictionary<long, ItemDiscolor> dic, Action<GameMsg_S2C_Item_UpdateDiscolorRes> onReturn);

        /// <summary>
        /// Getting discolor info takes only a typed reply.
        /// </summary>
        void GetDiscolor(Action<GameMsg_S2C_Item_GetDiscolorInfoRes> onReturn);
        #endregion

        #region 庭院

        // 获取基本信息
        void GetHomeLevelUp(GameMsg_C2S_HomeLevelUp msg, CClientCore.MsgHomeLevelUpRes handle);

        //修改姓名
        void SendHomeChangeName(GameMsg_C2S_ChangeHomeName msg, CClientCore.MsgHomeChangeName handle);

        //开关
        void SendHomeChangeCanVisit(GameMsg_C2S_ChangeHomeVisit msg, CClientCore.MsgHomeChangeCanVisit handle);

        //建筑装修名
        void GetChangeHomeBuildingName(byte m_nRoomID, string name,
            Action<GameMsg_S2C_ChangeHomeBuildingNameRes> handle);

        //展示精灵信息
        void GetChangeHomeSpriteShow(byte pos, uint id, Action<GameMsg_S2C_ChangeHomeSpriteShowRes> handle);

        // 装修
        void SendChangeHomeBuildingType(GameMsg_C2S_ChangeBuildType msg, Action<GameMsg_S2C_ChangeBuildTypeRes> handle);

        /// <summary>
        /// Changing furniture takes a prebuilt message and a typed reply.
        /// </summary>
        void SendChangeHomeChangeFurniture(GameMsg_C2S_ChangeFurniture msg,
            Action<GameMsg_S2C_ChangeFurnitureRes> handle);

        //种植
        void SendPlant(GameMsg_C2S_Plant msg, Action<GameMsg_S2C_PlantRes> handle);

        /// <summary>
        /// Planting, fertilizing, collecting, deleting, watering and help-watering each come as a
        /// single-target request and a OneClick variant with its own message and reply classes; the
        /// two forms are not interchangeable.
        /// </summary>
        void SendOneClick_Plant(GameMsg_C2S_OneClick_Plant msg, Action<GameMsg_S2C_OneClick_PlantRes> handle);

        //施肥
        void SendFertilize_Plant(GameMsg_C2S_Fertilize msg, Action<GameMsg_S2C_FertilizeRes> handle);

        void SendOneClick_FertilizePlant(GameMsg_C2S_OneClick_Fertilize msg,
            Action<GameMsg_S2C_OneClick_FertilizeRes> handle);

        //收获
        void SendCollectPlants(GameMsg_C2S_CollectPlants msg, Action<GameMsg_S2C_CollectPlantsRes> handle);

        void SendOneClick_CollectPlants(GameMsg_C2S_OneClick_CollectPlants msg,
            Action<GameMsg_S2C_OneClick_CollectPlantsRes> handle);

        void SendHomeVisit(GameMsg_C2S_HomeVisit msg, Action<GameMsg_S2C_HomeVisitRes> handle); //访问别人庭院

        /// <summary>
        /// Visiting rooms and visiting fields are separate requests with separate reply classes.
        /// </summary>
        void SendRomeVisit(GameMsg_C2S_RoomVisit msg, Action<GameMsg_S2C_RoomVisitRes> handle); //访问别人房间

        void SendPlantVisit(GameMsg_C2S_FieldVisiter msg, Action<GameMsg_S2C_FieldVisiterRes> handle); //访问别人田地

        /// <summary>
        /// Fertilizing another player's field has single and one-click forms; the one-click reply
        /// class is GameMsg_S2C_VisitOneClickFertilizer.
        /// </summary>
        void SendClickFertilizerOther(GameMsg_C2S_VisitFertilizer msg, Action<GameMsg_S2C_VisitFertilizerRes> handle);

        void SendOneClickFertilizerOther(GameMsg_C2S_VisitOneClickFertilizer msg,
            Action<GameMsg_S2C_VisitOneClickFertilizer> handle);

        void SendGetHomeVisitInfo(GameMsg_C2S_GetHomeVisitInfo msg,
            Action<GameMsg_S2C_GetHomeVisitInfoRes> handle); //访问别人庭院

        /// <summary>
        /// Daily info and visit info are push-only.
        /// </summary>
        void RegNotifyUpdateDailyInfo(Action<GameMsg_S2C_UpdateDailyInfoRes> handle); //每日庭院数据

        void RegNotifyUpdateVisitInfo(Action<GameMsg_S2C_UpdateVisitInfoRes> handle); //更新访问信息

        //买东西
        void SendHomeBuyItems(GameMsg_C2S_HomeBuyItems msg, Action<GameMsg_S2C_HomeBuyItemsRes> handle);

        //卖东西
        void SendHomeSellItems(GameMsg_C2S_HomeSellItems msg, Action<GameMsg_S2C_HomeSellItemsRes> handle);

        //退出庭院
        void SendExitHome(GameMsg_C2S_ExitHome msg, Action<GameMsg_S2C_ExitHomeRes> handle);


        /// <summary>
        /// Each of these pushes needs its own registration, and none of their classes is the reply
        /// to any request in this interface.
        /// </summary>
        void RegNotifyUpdateHomeName(Action<GameMsg_S2C_UpdateHomeName> handle); //更新庭院名字

        void RegNotifyUpdateRoomVisit(Action<GameMsg_S2C_UpdateRoomVisit> handle); //修改房间可否访问的状态

        void RegNotifyUpdateRoomBuildStyle(Action<GameMsg_S2C_UpdateRoomBuildStyle> handle); //修改房间装修风格

        void RegNotifyUpdateFurnitures(Action<GameMsg_S2C_UpdateFurnitures> handle); //修改家具信息

        void RegNotifyUpdateFarmlands(Action<GameMsg_S2C_UpdateFarmlands> handle); //修改农田信息


        #region 庭院舞蹈房相关
        
        /// <summary>
        /// Unlike the lobby room requests, the shared room-success handler comes first here and the
        /// message second, followed by a typed reply Action. The parameter types differ, so
        /// swapping the arguments fails to compile.
        /// </summary>
        void SendCreateHomeWaitRoom(CClientCore.MsgCallbackCreateRoomSuc suc, GameMsg_C2S_CreateHomeDanceRoom msg, Action<GameMsg_S2C_CreateHomeDanceRoomRes> handle);


        /// <summary>
        /// Entering takes four parameters: the room-success handler, the message, a typed reply and
        /// the shared enter-room failure handler.
        /// </summary>
        void SendEnterHomeWaitRoom(CClientCore.MsgCallbackCreateRoomSuc suc, GameMsg_C2S_EnterHomeDanceRoom msg,
            Action<GameMsg_S2C_EnterHomeDanceRoomRes> handle, CClientCore.MsgCallbackEnterRoomFailed failed);

        /// <summary>
        /// Dissolving the room sends with no callback.
        /// </summary>
        void SendDissHomeWaitRoom(GameMsg_C2S_DissHomeDdanceRoom msg);
        
        #endregion

        //删除农田
        void SendDelPlant(GameMsg_C2S_DelCrops msg, Action<GameMsg_S2C_DelCropsRes> handle);

        #region 偶像演出

        //投票
        void SendHomeVote(GameMsg_C2S_HomeVote msg, Action<GameMsg_S2C_HomeVoteRes> handle);

        //购买宠物
        void SendHomePetBuy(GameMsg_C2S_HomePetBuy msg, Action<GameMsg_S2C_HomePetBuyRes> handle);

        //修改宠物昵称
        void SendChangeHomePetName(GameMsg_C2S_ChangeHomePetName msg, Action<GameMsg_S2C_ChangeHomePetNameRes> handle);

        //修改展示位置
        void SendChangeHomePetShow(byte pos, uint id, Action<GameMsg_S2C_ChangeHomePetShowRes> handle);

        //获取宠物数信息
        void SendGetHomePetList(GameMsg_C2S_GetHomePetList msg, Action<GameMsg_S2C_GetHomePetListRes> handle);

        //获取宠物掉落信息
        void SendGetPetDropInfo(GameMsg_C2S_GetPetDropInfo msg, Action<GameMsg_S2C_GetPetDropInfoRes> handle);

        //获取宠物每日掉落
        void SendGetPetDailyReward(GameMsg_C2S_PetDailyReward msg, Action<GameMsg_S2C_PetDailyRewardRes> handle);

        //家园商店信息
        void SendGetHomePurchaseShopInfo(GameMsg_C2S_GetHomePurchaseShopInfo msg,
            Action<GameMsg_S2C_GetHomePurchaseShopInfoRes> handle);

        //家园兑换
        void SendGetHomePurchaseShopItem(GameMsg_C2S_HomePurchaseShopItem msg,
            Action<GameMsg_S2C_HomePurchaseShopItemRes> handle);

        //订单信息
        void SendGetOrderInfoRes(GameMsg_C2S_GetOrderInfo msg, Action<GameMsg_S2C_GetOrderInfoRes> handle);

        //帮助单个订单
        void SendHelpSingleOrder(GameMsg_C2S_HelpOneOrder msg, Action<GameMsg_S2C_HelpOneOrderRes> handle);

        //获取可以帮助的玩家
        void SendHelpPlayerList(GameMsg_C2S_GetHelpPlayerList msg, Action<GameMsg_S2C_GetHelpPlayerListRes> handle);

        //提交订单
        void SendSubmitOrder(GameMsg_C2S_SubmitOrder msg, Action<GameMsg_S2C_SubmitOrderRes> handle);

        //协助提交订单
        void SendHelpSubmitOrder(GameMsg_C2S_HelpSubmitOrder msg, Action<GameMsg_S2C_HelpSubmitOrderRes> handle);

        //删除订单
        void SendDeleteOrder(GameMsg_C2S_DeleteOrder msg, Action<GameMsg_S2C_DeleteOrderRes> handle);

        //购买订单数量
        void SendBuyOrderNumber(GameMsg_C2S_BuyOrderNumber msg, Action<GameMsg_S2C_BuyOrderNumberRes> handle);

        //获取其他人的订单信息
        void SendGetOtherOrderInfo(GameMsg_C2S_GetOtherOrderInfo msg, Action<GameMsg_S2C_GetOtherOrderInfoRes> handle);

        //合成小松枝
        void SendHomeSynthesize(GameMsg_C2S_HomeSynthesize msg, Action<GameMsg_S2C_HomeSynthesizeRes> handle);

        /// <summary>
        /// Order updates, broadcasts about helping one order and home-level updates are pushed to
        /// these registrations.
        /// </summary>
        void RegNotifyUpdateOrder(Action<GameMsg_S2C_UpdateOrder> handle);

        void RegNotifyHelpOneOrderRes(Action<GameMsg_S2C_BroadcastHelpOneOrder> handle);

        void RegNotifyUpdateHomeLevel(Action<GameMsg_S2C_UpdateHomeLevel> handle);

        #endregion

        #region 舞团集会
        /// <summary>
        /// The player list is one request with a typed reply.
        /// </summary>
        void SendGetCourtyardPlayerList(GameMsg_C2S_GetHomePlayerList msg, Action<GameMsg_S2C_GetHomePlayerListRes> handle);

        /// <summary>
        /// Takes GameMsg_S2C_ChangeHomeShowState, the push counterpart to SendChangeHomeShowState,
        /// which sends with no callback.
        /// </summary>
        void RegNotifyReFreshHomePetState(Action<GameMsg_S2C_ChangeHomeShowState> handle);

        /// <summary>
        /// Load completion is sent with no callback, and load-finish broadcasts arrive through
        /// RegNotifyLoadFinishPetAction.
        /// </summary>
        void SendLoadFinishPet(GameMsg_C2S_LoadFinish msg);

        void RegNotifyLoadFinishPetAction(Action<GameMsg_S2C_BroadcastLoadFinish> handle);

        void SendWaterPlant(GameMsg_C2S_WaterPlant msg, Action<GameMsg_S2C_WaterPlantRes> handle);

        /// <summary>
        /// Checking visit permission has its own typed reply.
        /// </summary>
        void SendCheckVisit(GameMsg_C2S_CheckHomeVisit msg, Action<GameMsg_S2C_CheckHomeVisitRes> handle);

        void SendOneClickDelPlant(GameMsg_C2S_OneClickDelCrops msg, Action<GameMsg_S2C_OneClickDelCropsRes> handle);

        void SendOneClickWaterPlant(GameMsg_C2S_OneClickWaterEvent msg, Action<GameMsg_S2C_OneClickWaterEventRes> handle);

        /// <summary>
        /// Show-state changes go out with no callback.
        /// </summary>
        void SendChangeHomeShowState(GameMsg_C2S_ChangeHomeShowState msg);

        void SendChangeHomeScene(GameMsg_C2S_ChangeHomeType msg, Action<GameMsg_S2C_ChangeHomeTypeRes> handle);

        /// <summary>
        /// Takes only a uint id with no callback. The reply class GameMsg_S2C_GetHomeTypeRes is
        /// handled through RegNotifyCourtyardPlayerScene.
        /// </summary>
        void SendGetCourtyardPlayerScene(uint id);

        void RegNotifyCourtyardPlayerScene(Action<GameMsg_S2C_GetHomeTypeRes> handle);

        /// <summary>
        /// Pet state is checked with a message and a typed reply.
        /// </summary>
        void CheckPetState(GameMsg_C2S_CheckPetState msg, Action<GameMsg_S2C_CheckPetStateRes> handle);

        /// <summary>
        /// Takes a handler, despite its name.
        /// </summary>
        void HomeAnnounce(Action<GameMsg_S2C_HomeAnnounce> handle);

        void RegNotifyUpdateHelpPointRes(Action<GameMsg_S2C_UpdateHelpPoint> handle);

        /// <summary>
        /// Help-point reward info takes no message, while claiming a reward takes a uint
        /// rechargeId.
        /// </summary>
        void GetHelpPointRewardInfo(Action<GameMsg_S2C_GetHelpPointRewardInfoRes> handle);

        void GetHelpPointReward(uint rechargeId, Action<GameMsg_S2C_GetHelpPointRewardRes> handle);

        void SendHelpWaterPlant(GameMsg_C2S_HelpWaterPlant msg, Action<GameMsg_S2C_HelpWaterPlantRes> handle);

        void SendHelpWaterOneClickPlant(GameMsg_C2S_OneClickHelpWaterEvent msg,
            Action<GameMsg_S2C_OneClickHelpWaterEventRes> handle);

        /// <summary>
        /// Pet info and magnificence updates are push-only.
        /// </summary>
        void RegNotifyUpdateCurHomePetRes(Action<GameMsg_S2C_UpdatePetInfo> handle);

        void RegNotifyUpdateHomeMagnificence(Action<GameMsg_S2C_UpdateHomeMagnificence> handle); //修改房间装修风格
        #endregion
        #endregion

        #region 成长线

        /// <summary>
        /// Growth-line info takes no message, while rewards take one.
        /// </summary>
        void SendMsgGetGrowthLineInfo(System.Action<GameMsg_S2C_GetGrowthLineInfoRes> onReturn);

        void SendMsgGetGrowthLineReward(GameMsg_C2S_GetGrowthLineReward sendMsg,
            System.Action<GameMsg_S2C_GetGrowthLineRewardRes> onReturn);

        /// <summary>
        /// Named for the growth-line registrations; it takes no argument.
        /// </summary>
        void RemoveAllLockLevelRegisterMsg();

        #endregion

        #region 休闲PVP

        /// <summary>
        /// Team creation takes the mode as EPVPType, joining takes the leader's uint id, and
        /// leaving takes nothing but a reply handler.
        /// </summary>
        void SendMsgPVPCreateTeam(EPVPType pvpType, Action<GameMsg_S2C_PVP_CreateTeamRes> onReturn);

        void SendMsgPVPEnterTeam(uint leaderId, Action<GameMsg_S2C_PVP_EnterTeamRes> onReturn);

        void SendMsgPVPLeaveTeam(Action<GameMsg_S2C_PVP_LeaveTeamRes> onReturn);

        void SendMsgPVPGetInviteeList(Action<GameMsg_S2C_PVP_GetInviteeListRes> onReturn);

        /// <summary>
        /// Invited ids go as a List&lt;uint&gt;, so the type does not stop an id appearing twice.
        /// </summary>
        void SendPVPInvitePlayer(List<uint> invitedIDs, Action<GameMsg_S2C_PVP_InvitePlayerRes> onReturn);

        void RegPVPNotifyInvited(Action<GameMsg_S2C_PVP_NotifyInvited> onReturn);

        /// <summary>
        /// Match modes go as a List&lt;byte&gt;, each 0–255, and the type does not stop the same
        /// mode being listed twice.
        /// </summary>
        void SendMsgPVPStartMatch(List<byte> mode, Action<GameMsg_S2C_PVP_StartMatchRes> onReturn);

        void SendMsgPVPCancelMatch(Action<GameMsg_S2C_PVP_CancelMatchRes> onReturn);

        void RegPVPNotifyTeam(Action<GameMsg_S2C_PVP_NotifyTeam> onReturn);

        /// <summary>
        /// Music selection takes the music id and a robot bool.
        /// </summary>
        void SendMsgPVPSelectMusic(uint musicId, bool robot, Action<GameMsg_S2C_PVP_SelectMusicRes> onReturn);

        /// <summary>
        /// Entering the room sends nothing and takes no callback; its reply class is registered
        /// through RegMsgPVPEnterRoomRes. Dissolving follows the same pattern with a bool.
        /// </summary>
        void SendMsgPVPEnterRoom();

        void RegMsgPVPEnterRoomRes(Action<GameMsg_S2C_PVP_EnterRoomRes> onReturn);

        void RegMsgPVPReward(Action<GameMsg_S2C_PVP_Reward> onReturn);

        void SendMsgPVPDissRoom(bool diss);

        void RegMsgPVPDissRoomRes(Action<GameMsg_S2C_PVP_DissRoomRes> onReturn);

        /// <summary>
        /// Robot scores go as a Dictionary keyed by uint, so each robot id carries one
        /// PVPRobotScoreInfo. The round is a ushort (0–65535) and isEnd is a bool. There is no
        /// callback; replies are registered through RegMsgPVPSyncRobotScore.
        /// </summary>
        void SendMsgPVPSyncRobotScore(Dictionary<uint, PVPRobotScoreInfo> robotScore, ushort round, bool isEnd);

        void RegMsgPVPSyncRobotScore(Action<GameMsg_S2C_PVP_SyncRobotScoreRes> onReturn);

        /// <summary>
        /// Named for the casual-battle registrations; it takes no argument.
        /// </summary>
        void RemoveAllCasualBattleRegisterMsg();

        #endregion

        #region 休闲精灵PVP

        /// <summary>
        /// Team listing pages with a ushort page and a byte count, and filters by a
        /// List&lt;uint&gt; of chapters.
        /// </summary>
        void SendMsgPVPSpriteTeamList(ushort page, byte count, List<uint> chapters,
            Action<GameMsg_S2C_PVP_Sprite_TeamListRes> onReturn);

        /// <summary>
        /// Creating a team passes a ClientData.CreateSpriteTeamBase and a byte preset.
        /// </summary>
        void SendMsgPVPSpriteCreateTeam(ClientData.CreateSpriteTeamBase teamBase, byte presentID,
            Action<GameMsg_S2C_PVP_Sprite_CreateTeamRes> onReturn);

        void SendMsgPVPSpriteEnterTeam(uint teamID, byte presetID,
            Action<GameMsg_S2C_PVP_Sprite_EnterTeamRes> onReturn);

        void SendMsgPVPSpriteQuickTeam(GameMsg_C2S_PVP_Sprite_QuickTeam msg,
            Action<GameMsg_S2C_PVP_Sprite_QuickTeamRes> onReturn);

        void SendMsgPVPSpriteQuitTeam(Action<GameMsg_S2C_PVP_Sprite_QuitTeamRes> onReturn);

        /// <summary>
        /// Ready state is one bool, and preset changes take a byte id.
        /// </summary>
        void SendMsgPVPSpriteChangeState(bool ready, Action<GameMsg_S2C_PVP_Sprite_ChangeStateRes> onReturn);

        void SendMsgPVPSpriteChangePreset(byte presetID, Action<GameMsg_S2C_PVP_Sprite_ChangePresetRes> onReturn);

        /// <summary>
        /// Changing the team sends a CreateSpriteTeamBase, the same type used for creation.
        /// </summary>
        void SendMsgPVPSpriteChangeTeam(CreateSpriteTeamBase team,
            Action<GameMsg_S2C_PVP_Sprite_ChangeTeamRes> onReturn);

        void SendMsgPVPSpriteGetInviteeList(Action<GameMsg_S2C_PVP_Sprite_GetInviteeListRes> onReturn);

        void SendMsgPVPSpriteInvitePlayer(List<uint> setInvitedID,
            Action<GameMsg_S2C_PVP_Sprite_InvitePlayerRes> onReturn);

        void RegPVPSpriteNotifyInvited(Action<GameMsg_S2C_PVP_Sprite_NotifyInvited> onReturn);

        /// <summary>
        /// Starting takes nothing and no callback; the reply class is registered through
        /// RegPVPSpriteStartRes.
        /// </summary>
        void SendMsgPVPSpriteStart();

        void RegPVPSpriteStartRes(Action<GameMsg_S2C_PVP_Sprite_StartRes> onReturn);

        void RegPVPSpriteNotifyTeam(Action<GameMsg_S2C_PVP_Sprite_NotifyTeam> onReturn);

        /// <summary>
        /// Dissolving replies through a typed Action.
        /// </summary>
        void SendMsgPVPSpriteDissTeam(Action<GameMsg_S2C_PVP_Sprite_DissRoomRes> onReturn);

        void RegPVPSpriteReward(Action<GameMsg_S2C_PVP_Sprite_Reward> onReturn);

        /// <summary>
        /// Another role's sprites are requested by a uint role id.
        /// </summary>
        void SendMsgPVPSpriteGetRoleSprite(uint roleID, Action<GameMsg_S2C_PVP_Sprite_GetRoleSpriteRes> onReturn);

        /// <summary>
        /// Named for the sprite-PVP registrations; it takes no argument.
        /// </summary>
        void RemoveAllPVPSpriteRegisterMsg();

        #endregion

        #region 防沉迷

        /// <summary>
        /// 防沉迷推送
        /// </summary>
        /// <param name="back"></param>
        void AntiAddictionDropNotify(System.Action<ushort> back);

        #endregion

        #region 舞会

        /// <summary>
        /// Status is requested with no callback and answered through RegDancePartyStatus.
        /// </summary>
        void SendMsgDancePartyStatus(GameMsg_C2S_DanceParty_Status msg);

        void RegDancePartyStatus(Action<GameMsg_S2C_DanceParty_StatusRes> onReturn);

        /// <summary>
        /// Info, entering the wait and quitting the wait each take a message and a typed reply.
        /// </summary>
        void SendMsgDancePartyInfo(GameMsg_C2S_DanceParty_Info msg, Action<GameMsg_S2C_DanceParty_InfoRes> onReturn);

        void SendMsgDancePartyEnterWait(GameMsg_C2S_DanceParty_EnterWait msg,
            Action<GameMsg_S2C_DanceParty_EnterWaitRes> onReturn);

        void SendMsgDancePartyQuitWait(GameMsg_C2S_DanceParty_QuitWait msg,
            Action<GameMsg_S2C_DanceParty_QuitWaitRes> onReturn);

        void SendMsgDancePartyTeamInviteList(GameMsg_C2S_DanceParty_TeamInviteList msg,
            Action<GameMsg_S2C_DanceParty_TeamInviteListRes> onReturn);

        /// <summary>
        /// Team invitations involve a reply to the sender, a pushed notice, an accept request and a
        /// pushed team-info update, each with its own class.
        /// </summary>
        void SendMsgDancePartyTeamInvite(GameMsg_C2S_DanceParty_TeamInvite msg,
            Action<GameMsg_S2C_DanceParty_TeamInviteRes> onReturn);

        void RegDancePartyNotifyTeamInvite(Action<GameMsg_S2C_DanceParty_NotifyTeamInvite> onReturn);

        void SendMsgDancePartyAcceptTeamInvite(GameMsg_C2S_DanceParty_AcceptTeamInvite msg,
            Action<GameMsg_S2C_DanceParty_AcceptTeamInviteRes> onReturn);

        void RegDancePartyNotifyTeamInfo(Action<GameMsg_S2C_DanceParty_NotifyTeamInfo> onReturn);

        /// <summary>
        /// Team ready and team lobby are separate requests with separate reply classes.
        /// </summary>
        void SendMsgDancePartyTeamReady(GameMsg_C2S_DanceParty_TeamReady msg,
            Action<GameMsg_S2C_DanceParty_TeamReadyRes> onReturn);

        void SendMsgDancePartyTeamLobby(GameMsg_C2S_DanceParty_TeamLobby msg,
            Action<GameMsg_S2C_DanceParty_TeamLobbyRes> onReturn);

        /// <summary>
        /// Lobby invites have a sender reply and a pushed notice.
        /// </summary>
        void SendMsgDancePartyLobbyInvite(GameMsg_C2S_DanceParty_LobbyInvite msg,
            Action<GameMsg_S2C_DanceParty_LobbyInviteRes> onReturn);

        void RegDancePartyNotifyLobbyInvite(Action<GameMsg_S2C_DanceParty_NotifyLobbyInvite> onReturn);

        /// <summary>
        /// Dance invites have a sender reply and a pushed notice, and replies to them have their
        /// own send and pushed notice.
        /// </summary>
        void SendMsgDancePartyDanceInvite(GameMsg_C2S_DanceParty_DanceInvite msg,
            Action<GameMsg_S2C_DanceParty_DanceInviteRes> onReturn);

        void RegDancePartyNotifyDanceInvite(Action<GameMsg_S2C_DanceParty_NotifyDanceInvite> onReturn);

        void SendMsgDancePartyReplyDanceInvite(GameMsg_C2S_DanceParty_ReplyDanceInvite msg,
            Action<GameMsg_S2C_DanceParty_ReplyDanceInviteRes> onReturn);

        void RegDancePartyNotifyReplyDanceInvite(Action<GameMsg_S2C_DanceParty_NotifyReplyDanceInvite> onReturn);

        /// <summary>
        /// Area changes reply per call and are also pushed through RegDancePartyNotifyChangeArea.
        /// </summary>
        void SendMsgDancePartyChangeArea(GameMsg_C2S_DanceParty_ChangeArea msg,
            Action<GameMsg_S2C_DanceParty_ChangeAreaRes> onReturn);

        void RegDancePartyNotifyChangeArea(Action<GameMsg_S2C_DanceParty_NotifyChangeArea> onReturn);

        /// <summary>
        /// Music selection has a typed reply, and dance-team notices are pushed separately.
        /// </summary>
        void SendMsgDancePartySelectMusic(GameMsg_C2S_DanceParty_SelectMusic msg,
            Action<GameMsg_S2C_DanceParty_SelectMusicRes> onReturn);

        void RegDancePartyNotifyDanceTeam(Action<GameMsg_S2C_DanceParty_NotifyDanceTeam> onReturn);

        /// <summary>
        /// Gift rewards take a message and a typed reply.
        /// </summary>
        void SendMsgDancePartyGiftReward(GameMsg_C2S_DanceParty_GiftReward msg,
            Action<GameMsg_S2C_DanceParty_GiftRewardRes> onReturn);

        void SendMsgDancePartyRank(GameMsg_C2S_DanceParty_Rank msg, Action<GameMsg_S2C_DanceParty_RankRes> onReturn); //排行榜

        void SendMsgDancePartyNpcScore(GameMsg_C2S_DanceParty_NpcScore msg,
            Action<GameMsg_S2C_DanceParty_NpcScoreRes> onReturn); //人机分数 

        void SendMsgDancePartyRecord(GameMsg_C2S_DanceParty_Record msg,
            Action<GameMsg_S2C_DanceParty_RecordRes> onReturn); //签到记录查询

        /// <summary>
        /// Sends with no callback and has no reply class of its own.
        /// </summary>
        void SendMsgDancePartyDancePowerChange(GameMsg_C2S_DanceParty_DancePowerChange msg); //舞魅力开关 

        void RegDancePartyInviteStateNotify(Action<GameMsg_S2C_DanceParty_DancePowerState> onReturn); //其他人舞魅力开启关闭通知 

        /// <summary>
        /// Named for the dance-party registrations; it takes no argument.
        /// </summary>
        void RemoveAllDancePartyMsg();

        #endregion

        #region 导师

        /// <summary>
        /// Named for removing the mentor registrations as a group. With no argument it cannot
        /// target one handler.
        /// </summary>
        void RemoveAllMaterMsg();

        /// <summary>
        /// Mentor requests take prebuilt messages and typed Actions. The RegMsgMaster... members
        /// take standing handlers for syncs and notices such as applications, member changes, gifts
        /// and dismissal.
        /// </summary>
        void SendMsgMasterInfo(GameMsg_C2S_Master_Info msg, Action<GameMsg_S2C_Master_InfoRes> onReturn);

        void SendMsgMasterCreate(GameMsg_C2S_Master_Create msg, Action<GameMsg_S2C_Master_CreateRes> onReturn);

        void RegMsgMasterSyncInfo(Action<GameMsg_S2C_Master_SyncInfo> onReturn);

        void SendMsgMasterSearch(GameMsg_C2S_Master_Search msg, Action<GameMsg_S2C_Master_SearchRes> onReturn);

        void SendMsgMasterApply(GameMsg_C2S_Master_Apply msg, Action<GameMsg_S2C_Master_ApplyRes> onReturn);

        /// <summary>
        /// Replying to an application has its own reply class, and applications that become invalid
        /// are pushed separately.
        /// </summary>
        void SendMsgMasterReplyApply(GameMsg_C2S_Master_ReplyApply msg,
            Action<GameMsg_S2C_Master_ReplyApplyRes> onReturn);

        void RegMsgMasterNotifyApply(Action<GameMsg_S2C_Master_NotifyApply> onReturn);

        void RegMsgMasterNotifyApplyInvalid(Action<GameMsg_S2C_Master_NotifyApplyInvalid> onReturn);

        void RegMsgMasterNotifyMemberIn(Action<GameMsg_S2C_Master_NotifyMemberIn> onReturn);

        void RegMsgMasterSyncMasterBaseInfo(Action<GameMsg_S2C_Master_SyncMasterBaseInfo> onReturn);

        void SendMsgMasterList(GameMsg_C2S_Master_List msg, Action<GameMsg_S2C_Master_ListRes> onReturn);

        void RegMsgMasterNotifyDismiss(Action<GameMsg_S2C_Master_NotifyDismiss> onReturn);

        /// <summary>
        /// Apprenticing and replying to apprenticeship are separate requests with separate reply
        /// classes.
        /// </summary>
        void SendMsgMasterApprentice(GameMsg_C2S_Master_Apprentice msg, Action<GameMsg_S2C_Master_ApprenticeRes> onReturn);

        void SendMsgMasterReplyApprentice(GameMsg_C2S_Master_ReplyApprentice msg,
            Action<GameMsg_S2C_Master_ReplyApprenticeRes> onReturn);

        void SendMsgMasterBeLike(GameMsg_C2S_Master_BeLike msg, Action<GameMsg_S2C_Master_BeLikeRes> onReturn);

        void SendMsgMasterCheckIn(GameMsg_C2S_Master_CheckIn msg, Action<GameMsg_S2C_Master_CheckInRes> onReturn);

        void SendMsgMasterSetTag(GameMsg_C2S_Master_SetTag msg, Action<GameMsg_S2C_Master_SetTagRes> onReturn);

        /// <summary>
        /// Promotion, accumulated-active, reputation and bond rewards are four separate requests,
        /// each with its own message and reply class.
        /// </summary>
        void SendMsgMasterGetPromoteReward(GameMsg_C2S_Master_GetPromoteReward msg,
            Action<GameMsg_S2C_Master_GetPromoteRewardRes> onReturn);

        void SendMsgMasterGetAccumuActiveReward(GameMsg_C2S_Master_GetAccumuActiveReward msg,
            Action<GameMsg_S2C_Master_GetAccumuActiveRewardRes> onReturn);

        void SendMsgMasterGetReputationReward(GameMsg_C2S_Master_GetReputationReward msg,
            Action<GameMsg_S2C_Master_GetReputationRewardRes> onReturn);

        void SendMsgMasterGetBondReward(GameMsg_C2S_Master_GetBondReward msg,
            Action<GameMsg_S2C_Master_GetBondRewardRes> onReturn);

        /// <summary>
        /// Leaving and firing are separate requests with separate reply classes.
        /// </summary>
        void SendMsgMasterExit(GameMsg_C2S_Master_Exit msg, Action<GameMsg_S2C_Master_ExitRes> onReturn);

        void SendMsgMasterFire(GameMsg_C2S_Master_Fire msg, Action<GameMsg_S2C_Master_FireRes> onReturn);

        void SendMsgMasterGetPromotePlayerInfo(GameMsg_C2S_Master_GetPromotePlayerInfo msg,
            Action<GameMsg_S2C_Master_GetPromotePlayerInfoRes> onReturn);

        void SendMsgMasterAddMemeberLimit(GameMsg_C2S_Master_AddMemeberLimit msg,
            Action<GameMsg_S2C_Master_AddMemeberLimitRes> onReturn);

        void SendMsgMasterInviteList(GameMsg_C2S_Master_InviteList msg, Action<GameMsg_S2C_Master_InviteListRes> onReturn);

        void RegMsgMasterNotifyChangeName(Action<GameMsg_S2C_Master_NotifyChangeName> onReturn);

        void RegMsgMasterNotifyApprentInvalid(Action<GameMsg_S2C_Master_NotifyApprentInvalid> onReturn);

        /// <summary>
        /// Sending member exp and changing info each take a message and a typed reply.
        /// </summary>
        void SendMsgMasterSendMemberExp(GameMsg_C2S_Master_SendMemberExp msg, Action<GameMsg_S2C_Master_SendMemberExpRes> onReturn);

        void SendMsgMasterChangeInfo(GameMsg_C2S_Master_ChangeInfo msg, Action<GameMsg_S2C_Master_ChangeInfoRes> onReturn);

        void RegMsgMasterNotifyBeInvited(Action<GameMsg_S2C_Master_NotifyBeInvited> onReturn);

        void SendMsgMasterSendGift(GameMsg_C2S_Master_SendGift msg, Action<GameMsg_S2C_Master_SendGiftRes> onReturn);

        /// <summary>
        /// Mentor consumption has two pushes, a notice and an update, each with its own handler
        /// class.
        /// </summary>
        void RegMsgMasterNotifyMasterConsume(Action<GameMsg_S2C_Master_NotifyMasterConsume> onReturn);

        void RegMsgMasterUpdateMasterConsume(Action<GameMsg_S2C_Master_UpdateMasterConsume> onReturn);

        void SendMsgMasterPromote(GameMsg_C2S_Master_Promote msg, Action<GameMsg_S2C_Master_PromoteRes> onReturn);

        /// <summary>
        /// Promote rewards, mail info and mail rewards are separate typed requests.
        /// </summary>
        void SendMsgMasterGetMasterPromoteReward(GameMsg_C2S_Master_GetMasterPromoteReward msg,
            Action<GameMsg_S2C_Master_GetMasterPromoteRewardRes> onReturn);

        void SendMsgMasterGetMasterMailInfo(GameMsg_C2S_Master_GetMasterMailInfo msg,
            Action<GameMsg_S2C_Master_GetMasterMailInfoRes> onReturn);

        void SendMsgMasterGetMasterMailReward(GameMsg_C2S_Master_GetMasterMailReward msg,
            Action<GameMsg_S2C_Master_GetMasterMailRewardRes> onReturn);

        void RegMsgMasterSyncMemberInfo(Action<GameMsg_S2C_Master_SyncMemberInfo> onReturn);

        /// <summary>
        /// Dismissing and setting city info each take a message and a typed reply.
        /// </summary>
        void SendMsgMasterDismiss(GameMsg_C2S_Master_Dismiss msg, Action<GameMsg_S2C_Master_DismissRes> onReturn);

        void SendMsgMasterSetCityInfo(GameMsg_C2S_Master_SetCityInfo msg, Action<GameMsg_S2C_Master_SetCityInfoRes> onReturn);

        void RegMsgMasterNotifyGiftInvalid(Action<GameMsg_S2C_Master_NotifyGiftInvalid> onReturn);

        void RegMsgMasterNotifyMemberPromote(Action<GameMsg_S2C_Master_NotifyMemberPromote> onReturn);

        void RegMsgMasterNotifyMemberOut(Action<GameMsg_S2C_Master_NotifyMemberOut> onReturn);

        void RegMsgMasterNotifyReceiveGift(Action<GameMsg_S2C_Master_NotifyReceiveGift> onReturn);

        void RegMsgMasterNotifyCancelApply(Action<GameMsg_S2C_Master_NotifyCancelApply> onReturn);

        #endregion


        #region 七夕彩池
        /// <summary>
        /// Pool info is requested by SendMsgPrayPoolGetInfo with no callback, and its answer class
        /// GameMsg_S2C_Pray_PrayPoolInfoRes is taken here.
        /// </summary>
        void RegPushMsgPrayInfo(Action<GameMsg_S2C_Pray_PrayPoolInfoRes> onReturn);

        /// <summary>
        /// Free-draw syncs are push-only.
        /// </summary>
        void RegPushMsgPrayFree(Action<GameMsg_S2C_Pray_SyncFreeDraw> handle);

        void SendMsgPrayPoolGetInfo(GameMsg_C2S_Pray_PrayPoolInfo msg);

        /// <summary>
        /// Drawing, point rewards and flower resets each reply with their own class.
        /// </summary>
        void SendMsgPrayDraw(GameMsg_C2S_Pray_Draw msg, Action<GameMsg_S2C_Pray_DrawRes> onReturn);

        void SendMsgPrayGetPointReward(GameMsg_C2S_Pray_GetPointReward msg,
            Action<GameMsg_S2C_Pray_GetPointRewardRes> onReturn);

        void SendMsgPrayResetFlower(GameMsg_C2S_Pray_ResetFlowerReward msg,
            Action<GameMsg_S2C_Pray_ResetFlowerRewardRes> onReturn);

        /// <summary>
        /// Named for the pool registrations; it takes no argument.
        /// </summary>
        void RemoveAllPrayMsg();
        #endregion

        #region 猫步台
        /// <summary>
        /// Rank and result are separate requests with separate reply classes.
        /// </summary>
        void SendMsgCatWalkRank(GameMsg_C2S_CatWalk_Rank msg, Action<GameMsg_S2C_CatWalk_RankRes> onReturn);
        void SendMsgCatWalkResult(GameMsg_C2S_CatWalk_Result msg, Action<GameMsg_S2C_CatWalk_ResultRes> onReturn);
        #endregion

        #region 回归倒计时礼包
        /// <summary>
        /// Countdown gift info is both pushed and requestable, and the two use different classes.
        /// </summary>
        void RegPushMsgSyncCountDownGiftInfo(Action<GameMsg_S2C_SyncCountDownGiftInfo> onReturn);
        void SendMsgGetCountDownGiftInfo(GameMsg_C2S_GetCountDownGiftInfo msg, Action<GameMsg_S2C_GetCountDownGiftInfoRes> onReturn);
        void SendMsgClaimBindAccountReward(GameMsg_C2S_ClaimBindAccountReward msg, Action<GameMsg_S2C_ClaimBindAccountRewardRes> onReturn);
        /// <summary>
        /// Overloaded: one form takes no argument, the other a GameMSG_C2S_ReportPackType, and the
        /// compiler picks by whether a message is passed. Neither form has a callback.
        /// </summary>
        void SendMsgReportPackType();
        void SendMsgReportPackType(GameMSG_C2S_ReportPackType msg);

        void SendMsgGetCountDownGiftReward(GameMsg_C2S_GetCountDownGiftReward msg, Action<GameMsg_S2C_GetCountDownGiftRewardRes> onReturn);
        #endregion

        #region 巅峰对决(音游排行&&歌曲排行)
        /// <summary>
        /// Duel info takes no message, and starting takes a uint music id.
        /// </summary>
        void SendMsgSummitDuel_Info(Action<GameMsg_S2C_SummitDuel_InfoRes> onReturn);
        void SendMsgSummitDuel_StartMusic(uint musicId, Action<GameMsg_S2C_SummitDuel_StartMusicRes> onReturn);
        /// <summary>
        /// Music ranks take the music id, count and page as uint.
        /// </summary>
        void SendMsgGetMusicRankData(uint musicId, uint count, uint page,
            Action<GameMsg_S2C_SummitDuel_GetMusicRankDataRes> onReturn);

        #endregion


        #region 梦想岛

        /// <summary>
        /// Named for the dream-island registrations; it takes no argument.
        /// </summary>
        void RemoveAllDreamIslandMsg();

        /// <summary>
        /// Idle invite lists, invitations, state changes and performances each take a message and a
        /// typed reply.
        /// </summary>
        void SendMsgDreamIslandGetIdleInviteList(GameMsg_C2S_DreamIsland_GetIdleInviteList msg,
            Action<GameMsg_S2C_DreamIsland_GetIdleInviteListRes> onReturn);

        void SendMsgDreamIslandInvitePlayer(GameMsg_C2S_DreamIsland_InvitePlayer msg,
            Action<GameMsg_S2C_DreamIsland_InvitePlayerRes> onReturn);

        void SendMsgDreamIslandChangeState(GameMsg_C2S_DreamIsland_ChangeState msg,
            Action<GameMsg_S2C_DreamIsland_ChangeStateRes> onReturn);

        /// <summary>
        /// Performing replies per call, and performances are also pushed to
        /// RegMsgDreamIslandNotifyPerformMusic.
        /// </summary>
        void SendMsgDreamIslandPerformMusic(GameMsg_C2S_DreamIsland_PerformMusic msg,
            Action<GameMsg_S2C_DreamIsland_PerformMusicRes> onReturn);

        void SendMsgDreamIslandRoomInvite(GameMsg_C2S_DreamIsland_RoomInvite msg,
            Action<GameMsg_S2C_DreamIsland_RoomInviteRes> onReturn);

        void SendMsgDreamIslandRespondInvite(GameMsg_C2S_DreamIsland_RespondInvite msg,
            Action<GameMsg_S2C_DreamIsland_RespondInviteRes> onReturn);

        void RegMsgDreamIslandNotifyRoomInvite(Action<GameMsg_S2C_DreamIsland_NotifyRoomInvite> onReturn);

        void RegMsgDreamIslandNotifyInvited(Action<GameMsg_S2C_DreamIsland_NotifyInvited> onReturn);

        void RegMsgDreamIslandNotifyRespondInvited(Action<GameMsg_S2C_DreamIsland_NotifyRespondInvited> onReturn);

        void SendMsgDreamIslandSayHello(GameMsg_C2S_DreamIsland_SayHello msg,
            Action<GameMsg_S2C_DreamIsland_SayHelloRes> onReturn);

        /// <summary>
        /// Dream-island rooms reuse the lobby room callbacks: the shared room-success type for
        /// entry and quick entry, and the lobby failure types for entering, quick entry and
        /// quitting.
        /// </summary>
        void SendMsgDreamIslandEnterRoom(GameMsg_C2S_DreamIsland_EnterRoom msg, CClientCore.MsgCallbackCreateRoomSuc suc,
            CClientCore.MsgCallbackEnterRoomFailed failed);

        void SendMsgDreamIslandQuickEnterRoom(GameMsg_C2S_DreamIsland_QuickEnterRoom msg,
            CClientCore.MsgCallbackCreateRoomSuc suc, CClientCore.MsgCallbackQuickEnterRoomFail failed);

        void SendMsgDreamIslandQuitRoom(GameMsg_C2S_DreamIsland_QuitRoom msg,
            CClientCore.MsgCallbackQuitRoomFailed failed);

        void RegMsgDreamIslandNotifyRoomPlayerInfo(Action<GameMsg_S2C_DreamIsland_NotifyRoomPlayerInfo> onReturn);

        void RegMsgDreamIslandNotifySayHello(Action<GameMsg_S2C_DreamIsland_NotifySayHello> onReturn);

        void RegMsgDreamIslandNotifyPullHands(Action<GameMsg_S2C_DreamIsland_NotifyPullHands> onReturn);

        void RegMsgDreamIslandNotifyStateChange(Action<GameMsg_S2C_DreamIsland_NotifyStateChange> onReturn);

        void SendMsgDreamIslandCancelPullHands(GameMsg_C2S_DreamIsland_CancelPullHands msg,
            Action<GameMsg_S2C_DreamIsland_CancelPullHandsRes> onReturn);

        void RegMsgDreamIslandNotifyNotifyBegReward(Action<GameMsg_S2C_DreamIsland_NotifyBegReward> onReturn);

        void RegMsgDreamIslandNotifyNotifyBegToAll(Action<GameMsg_S2C_DreamIsland_NotifyBegToAll> onReturn);

        void SendMsgDreamIslandBegReward(
            GameMSG_C2S_DreamIsland_BegReward msg, Action<GameMsg_S2C_DreamIsland_BegRewardRes> onReturn);

        /// <summary>
        /// Start, rotate, select and ensure have typed replies, while moving to the next step and
        /// exiting send with no callback. Rotate replies per call and also through
        /// RegMsgDreamIslandBiteRotateRes, which takes the same class.
        /// </summary>
        void SendMsgDreamIsLandBiteStart(GameMsg_C2S_DreamIsland_BiteStart msg,
            Action<GameMsg_S2C_DreamIsland_BiteStartRes> onReturn);

        void SendMsgDreamIsLandBiteRotate(GameMsg_C2S_DreamIsland_BiteRotate msg,
            Action<GameMsg_S2C_DreamIsland_BiteRotateRes> onReturn);

        void SendMsgDreamIsLandBiteSelect(GameMsg_C2S_DreamIsland_BiteSelect msg,
            Action<GameMsg_S2C_DreamIsland_BiteSelectRes> onReturn);

        void SendMsgDreamIsLandBiteEnsure(GameMsg_C2S_DreamIsland_BiteEnsure msg,
            Action<GameMsg_S2C_DreamIsland_BiteEnsureRes> onReturn);

        void SendMsgDreamIsLandBiteNext(GameMsg_C2S_DreamIsland_BiteNext msg);

        void RegMsgDreamIslandBiteInfo(Action<GameMsg_S2C_DreamIsland_BiteInfo> onReturn);

        void RegMsgDreamIslandBiteFinish(Action<GameMsg_S2C_DreamIsland_BiteFinish> onReturn);

        void SendMsgDreamIsLandBiteExit(GameMsg_C2S_DreamIsland_BiteExit msg);

        void RegMsgDreamIslandBiteRotateRes(Action<GameMsg_S2C_DreamIsland_BiteRotateRes> onReturn);

        /// <summary>
        /// Link results can reach standing handlers as well as per-call ones:
        /// RegMsgDreamIslandLinkStartRes takes the same class as SendMsgDreamIsLandLinkStart's
        /// reply, and OnDreamIslandLandLinkFinsh the same class as SendMsgDreamIsLandLinkFinish's.
        /// </summary>
        void RegMsgDreamIslandLinkInviteRes(Action<GameMsg_S2C_DreamIsland_LinkInviteRes> onReturn);

        void RegMsgDreamIslandLinkStartRes(Action<GameMsg_S2C_DreamIsland_LinkStartRes> onReturn);

        void SendMsgDreamIsLandLinkStart(GameMsg_C2S_DreamIsland_LinkStart msg,
            Action<GameMsg_S2C_DreamIsland_LinkStartRes> onReturn);

        /// <summary>
        /// Opening a link sends with no callback, and the open reply class is taken by
        /// RegMsgDreamIslandLandLinkOpen.
        /// </summary>
        void SendMsgDreamIsLinkOpen(GameMsg_C2S_DreamIsland_LinkOpen msg);

        void RegMsgDreamIslandLandLinkOpen(Action<GameMsg_S2C_DreamIsland_LinkOpenRes> onReturn);

        void SendMsgDreamIsLandLinkTip(GameMsg_C2S_DreamIsland_LinkTip msg,
            Action<GameMsg_S2C_DreamIsland_LinkTipRes> onReturn);

        void SendMsgDreamIsLandLinkFinish(GameMsg_C2S_DreamIsland_LinkFinish msg,
            Action<GameMsg_S2C_DreamIsland_LinkFinishRes> onReturn);

        /// <summary>
        /// Exiting a link sends with no callback; the exit reply class is taken by
        /// RegMsgDreamIslandLinkExitRes.
        /// </summary>
        void SendMsgDreamIsLandLinkExit(GameMsg_C2S_DreamIsland_LinkExit msg);

        void RegMsgDreamIslandLinkExitRes(Action<GameMsg_S2C_DreamIsland_LinkExitRes> onReturn);

        void OnDreamIslandLandLinkFinsh(Action<GameMsg_S2C_DreamIsland_LinkFinishRes> onReturn);

        /// <summary>
        /// Kowtow state changes reply per call and are also pushed as their own notice class.
        /// </summary>
        void SendMsgDreamIslandSwitchKowtowState(GameMsg_C2S_DreamIsland_SwitchKowtowState msg,
            Action<GameMsg_S2C_DreamIsland_SwitchKowtowStateRes> onReturn);

        void RegMsgDreamIslandNotifySwitchKowtowState(Action<GameMsg_S2C_DreamIsland_NotifySwitchKowtowState> onReturn);

        /// <summary>
        /// Angle changes reply per call, and angle-change notices have their own registration
        /// further down.
        /// </summary>
        void SendMsgDreamIslandChangeInteractionAngle(GameMsg_C2S_DreamIsland_ChangeInteractionAngle msg,
            Action<GameMsg_S2C_DreamIsland_ChangeInteractionAngleRes> onReturn);

        void RegMsgDreamIslandNotifyPerformMusic(Action<GameMsg_S2C_DreamIsland_NotifyPerformMusic> onReturn);

        /// <summary>
        /// The firework team is push-only. Exiting and starting send with no callback, and the
        /// start reply class is taken by RegMsgDreamIslandFireWorkStart.
        /// </summary>
        void RegMsgDreamIslandNotifyFireWorkTeam(Action<GameMsg_S2C_DreamIsland_NotifyFireWorkTeam> onReturn);

        void SendMsgDreamIslandFireWorkExit(GameMsg_C2S_DreamIsland_FireWorkExit msg);

        void SendMsgDreamIslandFireWorkStart(GameMsg_C2S_DreamIsland_FireWorkStart msg);

        void RegMsgDreamIslandFireWorkStart(Action<GameMSG_S2C_DreamIsland_FireWorkStartRes> onReturn);

        void SendMsgDreamIslandRank(GameMsg_C2S_DreamIsland_Rank msg,
            Action<GameMsg_S2C_DreamIsland_RankRes> onReturn);

        void RegMsgDreamIslandNotifyInteractionAngleChange(
            Action<GameMsg_S2C_DreamIsland_NotifyInteractionAngleChange> onReturn);

        /// <summary>
        /// Drinking replies per call, and drink notices are pushed separately.
        /// </summary>
        void SendMsgDreamIslandDrink(GameMsg_C2S_DreamIsland_Drink msg,
            Action<GameMsg_S2C_DreamIsland_DrinkRes> onReturn);

        void RegMsgDreamIslandNotifyDrink(Action<GameMsg_S2C_DreamIsland_NotifyDrink> onReturn);

        void SendMsgDreamIslandUnlockChat(GameMsg_C2S_DreamIsland_UnlockChat msg,
            Action<GameMsg_S2C_DreamIsland_UnlockChatRes> onReturn);

        void SendMsgDreamIsLandPreRank(GameMsg_C2S_DreamIsland_PreRank msg,
            Action<GameMsg_S2C_DreamIsland_PreRankRes> onReturn);

        /// <summary>
        /// Firework matching takes a message and a typed reply.
        /// </summary>
        void SendMsgDreamIsLandFireworkMatch(GameMsg_C2S_DreamIsland_FireWork_Match msg,
            Action<GameMsg_S2C_DreamIsland_FireWork_MatchRes> onReturn);

        /// <summary>
        /// Bet info, placing a bet, records and rank each have typed replies, and results are
        /// synced through RegMsgDreamIslandSyncGuessResults.
        /// </summary>
        void SendMsgDreamIslandGetGuessBetInfo(GameMsg_C2S_DreamIsland_GetGuessBetInfo msg,
            Action<GameMsg_S2C_DreamIsland_GetGuessBetInfoRes> onReturn);

        void SendMsgDreamIslandGuessGamble(GameMsg_C2S_DreamIsland_GuessGamble msg,
            Action<GameMsg_S2C_DreamIsland_GuessGambleRes> onReturn);

        void SendMsgDreamIslandGetGuessRecord(GameMsg_C2S_DreamIsland_GetGuessRecord msg,
            Action<GameMsg_S2C_DreamIsland_GetGuessRecordRes> onReturn);

        void RegMsgDreamIslandSyncGuessResults(Action<GameMsg_S2C_DreamIsland_SyncGuessResult> onReturn);

        void SendMsgDreamIslandGetGuessBetRank(GameMsg_C2S_DreamIsland_GuessBetRank msg,
            Action<GameMsg_S2C_DreamIsland_GuessBetRankRes> onReturn);

        /// <summary>
        /// Clapping and changing the clap choice reply per call, and clap notices are pushed
        /// separately.
        /// </summary>
        void SendMsgDreamIslandClapToFriend(GameMsg_C2S_DreamIsland_ClapToFriend msg,
            Action<GameMsg_S2C_DreamIsland_ClapToFriendRes> onReturn);

        void SendMsgDreamIslandChangeClapChoice(GameMsg_C2S_DreamIsland_ChangeClapChoice msg,
            Action<GameMsg_S2C_DreamIsland_ChangeClapChoiceRes> onReturn);

        void RegMsgDreamIslandNotifyClap(Action<GameMsg_S2C_DreamIsland_NotifyClap> onReturn);

        void RegMsgDreamIslandNotifyAddExp(Action<GameMsg_S2C_DreamIsland_NotifyAddExp> onReturn);

        /// <summary>
        /// Gift info and picking gifts reply per call, and gift info is also pushed through
        /// RegMsgDreamIslandNotifyGiftInfo.
        /// </summary>
        void SendMsgDreamIslandGetGiftInfo(GameMsg_C2S_DreamIsland_GetGiftInfo msg,
            Action<GameMsg_S2C_DreamIsland_GetGiftInfoRes> onReturn);

        void SendMsgDreamIslandPickGift(GameMsg_C2S_DreamIsland_PickGift msg,
            Action<GameMsg_S2C_DreamIsland_PickGiftRes> onReturn);

        void RegMsgDreamIslandNotifyGiftInfo(Action<GameMsg_S2C_DreamIsland_NotifyGiftInfo> onReturn);
        #endregion

        #region 新手指引
        
        /// <summary>
        /// Takes a uint count and a typed reply. Esteem-guide state is also synced through
        /// OnSyncEsteemGuide, which takes a handler despite its On prefix.
        /// </summary>
        void SendMsg_EsteemGuide(uint count, Action<GameMsg_S2C_EsteemGuideRes> onReturn);
        void OnSyncEsteemGuide(Action<GameMsg_S2C_SyncEsteemGuide> onReturn);

        #endregion
        
        #region 在线时长领取

        /// <summary>
        /// Daily reward info arrives by push, while claiming takes a message and a typed reply.
        /// </summary>
        void RegSyncDailyRewardInfo(Action<GameMsg_S2C_SyncDailyRewardInfo> onReturn);

        void SendMsgGetDailyReward(GameMsg_C2S_GetDailyReward msg,
            Action<GameMsg_S2C_GetDailyRewardRes> onReturn);

        #endregion
        
        #region 舞团争霸赛
        /// <summary>
        /// Receives GameMsg_S2C_DanceGroupFight_SyncInfo; the matching request,
        /// SendMsgDanceGroupFightGetInfo, sends with no callback.
        /// </summary>
        void RegMsgDanceGroupFightGetInfo(Action<GameMsg_S2C_DanceGroupFight_SyncInfo> onReturn);

        void SendMsgDanceGroupFightGetInfo(GameMsg_C2S_DanceGroupFight_GetInfo msg);

        /// <summary>
        /// Applying, upgrading skills, personal score rewards and the group and role rank lists
        /// each pair a message class with their own reply class.
        /// </summary>
        void SendMsgDanceGroupFightApply(GameMsg_C2S_DanceGroupFight_Apply msg, Action<GameMsg_S2C_DanceGroupFight_ApplyRes> onReturn);

        void SendMsgDanceGroupFightUpgradeSkill(GameMsg_C2S_DanceGroupFight_UpgradeSkill msg, Action< GameMsg_S2C_DanceGroupFight_UpgradeSkillRes> onReturn);

        void SendMsgDanceGroupFightPersonalScoreReward(GameMsg_C2S_DanceGroupFight_PersonalScoreReward msg, Action<GameMsg_S2C_DanceGroupFight_PersonalScoreRewardRes> onReturn);

        void SendMsgDanceGroupFightGroupRankList(GameMsg_C2S_DanceGroupFight_GroupRankList msg, Action<GameMsg_S2C_DanceGroupFight_GroupRankListRes> onReturn);

        void SendMsgDanceGroupFightRoleRankList(GameMsg_C2S_DanceGroupFight_RoleRankList msg,
            Action<GameMsg_S2C_DanceGroupFight_RoleRankListRes> onReturn);
        #endregion
        
        #region 蓝宝石兑换
        /// <summary>
        /// The gift exchange takes a prebuilt message and a typed reply.
        /// </summary>
        void SendMsg_SaphireExchangeGift(GameMsg_C2S_SaphireExchangeGift msg, Action<GameMsg_S2C_SaphireExchangeGiftRes> onReturn);
        #endregion
    }
}
