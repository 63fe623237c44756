/*
 * Routes incoming server-to-client messages of one id family to subscriber callbacks.
 * RegMsgConstruct pairs each message type with its CreateMsg factory in the msgMap of the
 * CGameClient singleton. ContainsMsgProcesser claims a message id by its high byte. DispatchMsg
 * switches on the message's Type, casts the message to its concrete class and invokes the matching
 * public Action field when that field is set. These Action fields are the only state; subscribers
 * and DispatchMsg share them, and RemoveAllHandle clears them together.
 */
using UnityEngine;
using System;
using JallaRa.Network.Utility;
using JallaRa.Network;
using JallaRa;

namespace JallaRa.Network {
	/// <summary>
	/// Each message type appears in four places that must stay in step: a callback field, a
	/// registration line in RegMsgConstruct, a case in DispatchMsg and a null reset in
	/// RemoveAllHandle. Without its case, a type falls to the default warning branch. Without its
	/// reset, its subscribers survive RemoveAllHandle. If its registration names another class, the
	/// cast in its case yields null.
	/// </summary>
	public class MasterProgresser : IMsgProcesser {
		/// <summary>
		/// Each field is a public multicast delegate and stays null until something subscribes. Add
		/// handlers with += and remove them with -=. A plain = replaces every earlier subscriber on
		/// that field. When a field holds several handlers, invoking it runs them in subscription
		/// order. An exception from one handler skips the rest and propagates out of DispatchMsg.
		/// </summary>
		public Action<GameMsg_S2C_Master_InfoRes> OnMasterInfoRes;
		public Action<GameMsg_S2C_Master_CreateRes> OnMasterCreateRes;
		public Action<GameMsg_S2C_Master_SyncInfo> OnMasterSyncInfo;
		public Action<GameMsg_S2C_Master_SearchRes> OnMasterSearchRes;
		public Action<GameMsg_S2C_Master_ApplyRes> OnMasterApplyRes;
		public Action<GameMsg_S2C_Master_ReplyApplyRes> OnMasterReplyApplyRes;
		public Action<GameMsg_S2C_Master_NotifyApply> OnMasterNotifyApply;
		public Action<GameMsg_S2C_Master_NotifyApplyInvalid> OnMasterNotifyApplyInvalid;
		public Action<GameMsg_S2C_Master_NotifyMemberIn> OnMasterNotifyMemberIn;
		public Action<GameMsg_S2C_Master_SyncMasterBaseInfo> OnMasterSyncMasterBaseInfo;
		public Action<GameMsg_S2C_Master_ListRes> OnMasterListRes;
		public Action<GameMsg_S2C_Master_NotifyDismiss> OnMasterNotifyDismiss;
		public Action<GameMsg_S2C_Master_DismissRes> OnMasterDismissRes;
		public Action<GameMsg_S2C_Master_ApprenticeRes> OnMasterApprenticeRes;
		public Action<GameMsg_S2C_Master_ReplyApprenticeRes> OnMasterReplyApprenticeRes;
		public Action<GameMsg_S2C_Master_BeLikeRes> OnMasterBeLikeRes;
		public Action<GameMsg_S2C_Master_CheckInRes> OnMasterCheckInRes;
		public Action<GameMsg_S2C_Master_SetTagRes> OnMasterSetTagRes;
		public Action<GameMsg_S2C_Master_GetPromoteRewardRes> OnMasterGetPromoteRewardRes;
		public Action<GameMsg_S2C_Master_GetAccumuActiveRewardRes> OnMasterGetAccumuActiveRewardRes;
		public Action<GameMsg_S2C_Master_GetReputationRewardRes> OnMasterGetReputationRewardRes;
		public Action<GameMsg_S2C_Master_GetBondRewardRes> OnMasterGetBondRewardRes;
		public Action<GameMsg_S2C_Master_ExitRes> OnMasterExitRes;
		public Action<GameMsg_S2C_Master_FireRes> OnMasterFireRes;
		public Action<GameMsg_S2C_Master_GetPromotePlayerInfoRes> OnMasterGetPromotePlayerInfoRes;
		public Action<GameMsg_S2C_Master_AddMemeberLimitRes> OnMasterAddMemeberLimitRes;
		public Action<GameMsg_S2C_Master_InviteListRes> OnMasterInviteListRes;
		public Action<GameMsg_S2C_Master_NotifyChangeName> OnMasterNotifyChangeName;
		public Action<GameMsg_S2C_Master_NotifyApprentInvalid> OnMasterNotifyApprentInvalid;
		public Action<GameMsg_S2C_Master_SendMemberExpRes> OnMasterSendMemberExpRes;
		/// <summary>
		/// This field is typed for the ChangeInfoRes message even though it is named ChangeName.
		/// The MSG_S2C_Master_ChangeInfoRes case in DispatchMsg invokes it, so subscribe here to
		/// receive that message.
		/// </summary>
		public Action<GameMsg_S2C_Master_ChangeInfoRes> OnMasterChangeNameRes;
		public Action<GameMsg_S2C_Master_NotifyBeInvited> OnMasterNotifyBeInvited;
		public Action<GameMsg_S2C_Master_SendGiftRes> OnMasterSendGiftRes;
		public Action<GameMsg_S2C_Master_NotifyMasterConsume> OnMasterNotifyMasterConsume;
		public Action<GameMsg_S2C_Master_UpdateMasterConsume> OnMasterUpdateMasterConsume;
		public Action<GameMsg_S2C_Master_PromoteRes> OnMasterPromoteRes;
		public Action<GameMsg_S2C_Master_GetMasterPromoteRewardRes> OnMasterGetMasterPromoteRewardRes;
		public Action<GameMsg_S2C_Master_GetMasterMailInfoRes> OnMasterGetMasterMailInfoRes;
		public Action<GameMsg_S2C_Master_GetMasterMailRewardRes> OnMasterGetMasterMailRewardRes;
		public Action<GameMsg_S2C_Master_SyncMemberInfo> OnMasterSyncMemberInfo;
		public Action<GameMsg_S2C_Master_SetCityInfoRes> OnMasterSetCityInfoRes;
		public Action<GameMsg_S2C_Master_NotifyGiftInvalid> OnMasterNotifyGiftInvalid;
		public Action<GameMsg_S2C_Master_NotifyMemberPromote> OnMasterNotifyMemberPromote;
		public Action<GameMsg_S2C_Master_NotifyMemberOut> OnMasterNotifyMemberOut;
		public Action<GameMsg_S2C_Master_NotifyReceiveGift> OnMasterNotifyReceiveGift;
		public Action<GameMsg_S2C_Master_NotifyCancelApply> OnMasterNotifyCancelApply;
		/// <summary>
		/// Each line pairs a GameMsgType value with the static CreateMsg of a message class in the
		/// msgMap shared through the CGameClient singleton. For every type, the class paired here
		/// must be the one that DispatchMsg casts to for the same type. Calling this method again
		/// repeats every AddMsgConstructer call, and the outcome for an existing key depends on
		/// msgMap.
		/// </summary>
		public void RegMsgConstruct() {
			// The singleton and its msgMap are read again on every line. Both must be non-null
			// when this method runs, or the first line throws NullReferenceException and no type
			// gets registered.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_InfoRes, GameMsg_S2C_Master_InfoRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_CreateRes, GameMsg_S2C_Master_CreateRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_SyncInfo, GameMsg_S2C_Master_SyncInfo.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_SearchRes, GameMsg_S2C_Master_SearchRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_ApplyRes, GameMsg_S2C_Master_ApplyRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_ReplyApplyRes, GameMsg_S2C_Master_ReplyApplyRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_NotifyApply, GameMsg_S2C_Master_NotifyApply.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_NotifyApplyInvalid, GameMsg_S2C_Master_NotifyApplyInvalid.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_NotifyMemberIn, GameMsg_S2C_Master_NotifyMemberIn.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_SyncMasterBaseInfo, GameMsg_S2C_Master_SyncMasterBaseInfo.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_ListRes, GameMsg_S2C_Master_ListRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_NotifyDismiss, GameMsg_S2C_Master_NotifyDismiss.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_DismissRes, GameMsg_S2C_Master_DismissRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_ApprenticeRes, GameMsg_S2C_Master_ApprenticeRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_ReplyApprenticeRes, GameMsg_S2C_Master_ReplyApprenticeRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_BeLikeRes, GameMsg_S2C_Master_BeLikeRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_CheckInRes, GameMsg_S2C_Master_CheckInRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_SetTagRes, GameMsg_S2C_Master_SetTagRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_GetPromoteRewardRes, GameMsg_S2C_Master_GetPromoteRewardRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_GetAccumuActiveRewardRes, GameMsg_S2C_Master_GetAccumuActiveRewardRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_GetReputationRewardRes, GameMsg_S2C_Master_GetReputationRewardRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_GetBondRewardRes, GameMsg_S2C_Master_GetBondRewardRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_ExitRes, GameMsg_S2C_Master_ExitRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_FireRes, GameMsg_S2C_Master_FireRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_GetPromotePlayerInfoRes, GameMsg_S2C_Master_GetPromotePlayerInfoRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_AddMemeberLimitRes, GameMsg_S2C_Master_AddMemeberLimitRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_InviteListRes, GameMsg_S2C_Master_InviteListRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_NotifyChangeName, GameMsg_S2C_Master_NotifyChangeName.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_NotifyApprentInvalid, GameMsg_S2C_Master_NotifyApprentInvalid.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_SendMemberExpRes, GameMsg_S2C_Master_SendMemberExpRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_ChangeInfoRes, GameMsg_S2C_Master_ChangeInfoRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_NotifyBeInvited, GameMsg_S2C_Master_NotifyBeInvited.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_SendGiftRes, GameMsg_S2C_Master_SendGiftRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_NotifyMasterConsume, GameMsg_S2C_Master_NotifyMasterConsume.CreateMsg);
			// This key is MSG_S2G_Master_UpdateMasterConsume, even though the class is
			// S2C-prefixed. The dispatch case for this class uses the same S2G value, so change
			// both together.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2G_Master_UpdateMasterConsume, GameMsg_S2C_Master_UpdateMasterConsume.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_PromoteRes, GameMsg_S2C_Master_PromoteRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_GetMasterPromoteRewardRes, GameMsg_S2C_Master_GetMasterPromoteRewardRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_GetMasterMailInfoRes, GameMsg_S2C_Master_GetMasterMailInfoRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_GetMasterMailRewardRes, GameMsg_S2C_Master_GetMasterMailRewardRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_SyncMemberInfo, GameMsg_S2C_Master_SyncMemberInfo.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_SetCityInfoRes, GameMsg_S2C_Master_SetCityInfoRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_NotifyGiftInvalid, GameMsg_S2C_Master_NotifyGiftInvalid.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_NotifyMemberPromote, GameMsg_S2C_Master_NotifyMemberPromote.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_NotifyMemberOut, GameMsg_S2C_Master_NotifyMemberOut.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_NotifyReceiveGift, GameMsg_S2C_Master_NotifyReceiveGift.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Master_NotifyCancelApply, GameMsg_S2C_Master_NotifyCancelApply.CreateMsg);
		}
		/// <summary>
		/// Claims an id by its high byte alone, so every id from 0x3B00 through 0x3BFF returns
		/// true, including ids with no case in DispatchMsg. Example: 0x3B12 &amp; 0xFF00 gives
		/// 0x3B00, shifting right by 8 gives 0x3B, and the method returns true. For 0x3C01 the same
		/// steps give 0x3C, so it returns false. The low byte never affects the result.
		/// </summary>
		public bool ContainsMsgProcesser(UInt16 msgId) {
			// Because msgId is 16 bits, the mask keeps bits 8 to 15 and the shift moves them down.
			// The comparison therefore sees exactly the high byte, with a range of 0 to 255.
			if (((msgId & 0xFF00) >> 8) == 0x3B) return true;
			return false;
		}
		/// <summary>
		/// Chooses a case by msg.Type, converts msg with `as` to the class paired with that type in
		/// RegMsgConstruct, and invokes the matching callback when it is not null. msg itself must
		/// be non-null, because reading msg.Type first would throw NullReferenceException. Every
		/// case ends in break, so one call runs at most one callback field. A listed type with no
		/// subscriber is dropped silently; only an unlisted type is logged.
		/// </summary>
		public void DispatchMsg(GameMsgBase msg) {
			switch (msg.Type) {
			// Every case follows this shape. `as` returns null instead of throwing when msg is not
			// this class. A message whose Type and runtime class disagree therefore reaches the
			// handler as null. The braces give each case its own realMsg, which lets the same
			// variable name repeat in every case.
			case GameMsgType.MSG_S2C_Master_InfoRes:{
					var realMsg = msg as GameMsg_S2C_Master_InfoRes;
					// The null check skips invocation when nothing has subscribed; invoking a null
					// delegate would throw NullReferenceException out of DispatchMsg.
					if (OnMasterInfoRes != null) {
						OnMasterInfoRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_CreateRes:{
					var realMsg = msg as GameMsg_S2C_Master_CreateRes;
					if (OnMasterCreateRes != null) {
						OnMasterCreateRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_SyncInfo:{
					var realMsg = msg as GameMsg_S2C_Master_SyncInfo;
					if (OnMasterSyncInfo != null) {
						OnMasterSyncInfo (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_SearchRes:{
					var realMsg = msg as GameMsg_S2C_Master_SearchRes;
					if (OnMasterSearchRes != null) {
						OnMasterSearchRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_ApplyRes:{
					var realMsg = msg as GameMsg_S2C_Master_ApplyRes;
					if (OnMasterApplyRes != null) {
						OnMasterApplyRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_ReplyApplyRes:{
					var realMsg = msg as GameMsg_S2C_Master_ReplyApplyRes;
					if (OnMasterReplyApplyRes != null) {
						OnMasterReplyApplyRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_NotifyApply:{
					var realMsg = msg as GameMsg_S2C_Master_NotifyApply;
					if (OnMasterNotifyApply != null) {
						OnMasterNotifyApply (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_NotifyApplyInvalid:{
					var realMsg = msg as GameMsg_S2C_Master_NotifyApplyInvalid;
					if (OnMasterNotifyApplyInvalid != null) {
						OnMasterNotifyApplyInvalid (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_NotifyMemberIn:{
					var realMsg = msg as GameMsg_S2C_Master_NotifyMemberIn;
					if (OnMasterNotifyMemberIn != null) {
						OnMasterNotifyMemberIn (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_SyncMasterBaseInfo:{
					var realMsg = msg as GameMsg_S2C_Master_SyncMasterBaseInfo;
					if (OnMasterSyncMasterBaseInfo != null) {
						OnMasterSyncMasterBaseInfo (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_ListRes:{
					var realMsg = msg as GameMsg_S2C_Master_ListRes;
					if (OnMasterListRes != null) {
						OnMasterListRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_NotifyDismiss:{
					var realMsg = msg as GameMsg_S2C_Master_NotifyDismiss;
					if (OnMasterNotifyDismiss != null) {
						OnMasterNotifyDismiss (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_DismissRes:{
					var realMsg = msg as GameMsg_S2C_Master_DismissRes;
					if (OnMasterDismissRes != null) {
						OnMasterDismissRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_ApprenticeRes:{
					var realMsg = msg as GameMsg_S2C_Master_ApprenticeRes;
					if (OnMasterApprenticeRes != null) {
						OnMasterApprenticeRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_ReplyApprenticeRes:{
					var realMsg = msg as GameMsg_S2C_Master_ReplyApprenticeRes;
					if (OnMasterReplyApprenticeRes != null) {
						OnMasterReplyApprenticeRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_BeLikeRes:{
					var realMsg = msg as GameMsg_S2C_Master_BeLikeRes;
					if (OnMasterBeLikeRes != null) {
						OnMasterBeLikeRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_CheckInRes:{
					var realMsg = msg as GameMsg_S2C_Master_CheckInRes;
					if (OnMasterCheckInRes != null) {
						OnMasterCheckInRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_SetTagRes:{
					var realMsg = msg as GameMsg_S2C_Master_SetTagRes;
					if (OnMasterSetTagRes != null) {
						OnMasterSetTagRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_GetPromoteRewardRes:{
					var realMsg = msg as GameMsg_S2C_Master_GetPromoteRewardRes;
					if (OnMasterGetPromoteRewardRes != null) {
						OnMasterGetPromoteRewardRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_GetAccumuActiveRewardRes:{
					var realMsg = msg as GameMsg_S2C_Master_GetAccumuActiveRewardRes;
					if (OnMasterGetAccumuActiveRewardRes != null) {
						OnMasterGetAccumuActiveRewardRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_GetReputationRewardRes:{
					var realMsg = msg as GameMsg_S2C_Master_GetReputationRewardRes;
					if (OnMasterGetReputationRewardRes != null) {
						OnMasterGetReputationRewardRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_GetBondRewardRes:{
					var realMsg = msg as GameMsg_S2C_Master_GetBondRewardRes;
					if (OnMasterGetBondRewardRes != null) {
						OnMasterGetBondRewardRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_ExitRes:{
					var realMsg = msg as GameMsg_S2C_Master_ExitRes;
					if (OnMasterExitRes != null) {
						OnMasterExitRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_FireRes:{
					var realMsg = msg as GameMsg_S2C_Master_FireRes;
					if (OnMasterFireRes != null) {
						OnMasterFireRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_GetPromotePlayerInfoRes:{
					var realMsg = msg as GameMsg_S2C_Master_GetPromotePlayerInfoRes;
					if (OnMasterGetPromotePlayerInfoRes != null) {
						OnMasterGetPromotePlayerInfoRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_AddMemeberLimitRes:{
					var realMsg = msg as GameMsg_S2C_Master_AddMemeberLimitRes;
					if (OnMasterAddMemeberLimitRes != null) {
						OnMasterAddMemeberLimitRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_InviteListRes:{
					var realMsg = msg as GameMsg_S2C_Master_InviteListRes;
					if (OnMasterInviteListRes != null) {
						OnMasterInviteListRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_NotifyChangeName:{
					var realMsg = msg as GameMsg_S2C_Master_NotifyChangeName;
					if (OnMasterNotifyChangeName != null) {
						OnMasterNotifyChangeName (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_NotifyApprentInvalid:{
					var realMsg = msg as GameMsg_S2C_Master_NotifyApprentInvalid;
					if (OnMasterNotifyApprentInvalid != null) {
						OnMasterNotifyApprentInvalid (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_SendMemberExpRes:{
					var realMsg = msg as GameMsg_S2C_Master_SendMemberExpRes;
					if (OnMasterSendMemberExpRes != null) {
						OnMasterSendMemberExpRes (realMsg);
					}
					break;
				}
			// The ChangeInfoRes message is delivered to OnMasterChangeNameRes. When tracing where
			// this message is handled, search by message type rather than by field name.
			case GameMsgType.MSG_S2C_Master_ChangeInfoRes:{
					var realMsg = msg as GameMsg_S2C_Master_ChangeInfoRes;
					if (OnMasterChangeNameRes != null) {
						OnMasterChangeNameRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_NotifyBeInvited:{
					var realMsg = msg as GameMsg_S2C_Master_NotifyBeInvited;
					if (OnMasterNotifyBeInvited != null) {
						OnMasterNotifyBeInvited (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_SendGiftRes:{
					var realMsg = msg as GameMsg_S2C_Master_SendGiftRes;
					if (OnMasterSendGiftRes != null) {
						OnMasterSendGiftRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_NotifyMasterConsume:{
					var realMsg = msg as GameMsg_S2C_Master_NotifyMasterConsume;
					if (OnMasterNotifyMasterConsume != null) {
						OnMasterNotifyMasterConsume (realMsg);
					}
					break;
				}
			// This case keys on the S2G-prefixed type value and casts to the S2C-prefixed class.
			// The value matches the registration in RegMsgConstruct, so a message constructed
			// under that key reaches OnMasterUpdateMasterConsume with a non-null argument.
			case GameMsgType.MSG_S2G_Master_UpdateMasterConsume:{
					var realMsg = msg as GameMsg_S2C_Master_UpdateMasterConsume;
					if (OnMasterUpdateMasterConsume != null) {
						OnMasterUpdateMasterConsume (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_PromoteRes:{
					var realMsg = msg as GameMsg_S2C_Master_PromoteRes;
					if (OnMasterPromoteRes != null) {
						OnMasterPromoteRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_GetMasterPromoteRewardRes:{
					var realMsg = msg as GameMsg_S2C_Master_GetMasterPromoteRewardRes;
					if (OnMasterGetMasterPromoteRewardRes != null) {
						OnMasterGetMasterPromoteRewardRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_GetMasterMailInfoRes:{
					var realMsg = msg as GameMsg_S2C_Master_GetMasterMailInfoRes;
					if (OnMasterGetMasterMailInfoRes != null) {
						OnMasterGetMasterMailInfoRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_GetMasterMailRewardRes:{
					var realMsg = msg as GameMsg_S2C_Master_GetMasterMailRewardRes;
					if (OnMasterGetMasterMailRewardRes != null) {
						OnMasterGetMasterMailRewardRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_SyncMemberInfo:{
					var realMsg = msg as GameMsg_S2C_Master_SyncMemberInfo;
					if (OnMasterSyncMemberInfo != null) {
						OnMasterSyncMemberInfo (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_SetCityInfoRes:{
					var realMsg = msg as GameMsg_S2C_Master_SetCityInfoRes;
					if (OnMasterSetCityInfoRes != null) {
						OnMasterSetCityInfoRes (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_NotifyGiftInvalid:{
					var realMsg = msg as GameMsg_S2C_Master_NotifyGiftInvalid;
					if (OnMasterNotifyGiftInvalid != null) {
						OnMasterNotifyGiftInvalid (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_NotifyMemberPromote:{
					var realMsg = msg as GameMsg_S2C_Master_NotifyMemberPromote;
					if (OnMasterNotifyMemberPromote != null) {
						OnMasterNotifyMemberPromote (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_NotifyMemberOut:{
					var realMsg = msg as GameMsg_S2C_Master_NotifyMemberOut;
					if (OnMasterNotifyMemberOut != null) {
						OnMasterNotifyMemberOut (realMsg);
					}
					break;
				}
			case GameMsgType.MSG_S2C_Master_NotifyReceiveGift:{
					var realMsg = msg as GameMsg_S2C_Master_NotifyReceiveGift;
					if (OnMasterNotifyReceiveGift != null) {
						OnMasterNotifyReceiveGift (realMsg);
					}
					break;
				}
			// This is the last case. A new message type needs a case before default, or its
			// messages are only logged and never reach a callback.
			case GameMsgType.MSG_S2C_Master_NotifyCancelApply:{
					var realMsg = msg as GameMsg_S2C_Master_NotifyCancelApply;
					if (OnMasterNotifyCancelApply != null) {
						OnMasterNotifyCancelApply (realMsg);
					}
					break;
				}
			// Handles any Type without a case, including ids that ContainsMsgProcesser accepted by
			// high byte alone. It writes a warning through the CTrace singleton and drops the
			// message; no callback runs and nothing is thrown.
			default:{
					// The placeholders are filled in order: {0} takes msg.Type and {1} takes
					// msg.MsgId. The log shows both the enum value and the raw id, so an unlisted
					// id in the 0x3B range can be identified.
					CSingleton<CTrace>.Singleton.warn("MasterMsgProgresser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
					break;
				}
			}
		}
		/// <summary>
		/// Sets every callback field to null, which drops all subscribers at once, including those
		/// added elsewhere with +=. The constructors registered by RegMsgConstruct stay in msgMap.
		/// Later messages of these types still reach their cases, find a null field and are dropped
		/// without the default warning. Anything that still needs a message must subscribe again
		/// after this call.
		/// </summary>
		public void RemoveAllHandle() {
			// Assigning null discards the whole invocation list, not only the last handler added.
			// Objects referenced only by those handlers become unreachable from this processor.
			OnMasterInfoRes = null;
			OnMasterCreateRes = null;
			OnMasterSyncInfo = null;
			OnMasterSearchRes = null;
			OnMasterApplyRes = null;
			OnMasterReplyApplyRes = null;
			OnMasterNotifyApply = null;
			OnMasterNotifyApplyInvalid = null;
			OnMasterNotifyMemberIn = null;
			OnMasterSyncMasterBaseInfo = null;
			OnMasterListRes = null;
			OnMasterNotifyDismiss = null;
			OnMasterDismissRes = null;
			OnMasterApprenticeRes = null;
			OnMasterReplyApprenticeRes = null;
			OnMasterBeLikeRes = null;
			OnMasterCheckInRes = null;
			OnMasterSetTagRes = null;
			OnMasterGetPromoteRewardRes = null;
			OnMasterGetAccumuActiveRewardRes = null;
			OnMasterGetReputationRewardRes = null;
			OnMasterGetBondRewardRes = null;
			OnMasterExitRes = null;
			OnMasterFireRes = null;
			OnMasterGetPromotePlayerInfoRes = null;
			OnMasterAddMemeberLimitRes = null;
			OnMasterInviteListRes = null;
			OnMasterNotifyChangeName = null;
			OnMasterNotifyApprentInvalid = null;
			OnMasterSendMemberExpRes = null;
			OnMasterChangeNameRes = null;
			OnMasterNotifyBeInvited = null;
			OnMasterSendGiftRes = null;
			OnMasterNotifyMasterConsume = null;
			OnMasterUpdateMasterConsume = null;
			OnMasterPromoteRes = null;
			OnMasterGetMasterPromoteRewardRes = null;
			OnMasterGetMasterMailInfoRes = null;
			OnMasterGetMasterMailRewardRes = null;
			OnMasterSyncMemberInfo = null;
			OnMasterSetCityInfoRes = null;
			OnMasterNotifyGiftInvalid = null;
			OnMasterNotifyMemberPromote = null;
			OnMasterNotifyMemberOut = null;
			OnMasterNotifyReceiveGift = null;
			// This list must name the same fields as the declarations above. A field left out
			// keeps its subscribers, and keeps their target objects reachable, after
			// RemoveAllHandle returns.
			OnMasterNotifyCancelApply = null;
		}
	}
}
