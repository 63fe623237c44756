/*
 * Registers factories for friend and blacklist server messages in the game client's message map,
 * claims every message id whose high byte is 0x09, and hands each decoded message to the public
 * delegate field matching its type. RegMsgConstruct has to run before such messages arrive, so the
 * map can build the typed objects that DispatchMsg later casts and forwards. Outside code assigns
 * the delegate fields to subscribe. A null field drops its message without a log entry, while a
 * type with no branch is logged as a warning.
 */
using System;
using JallaRa;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
	/// <summary>
	/// Holds no state besides the delegate fields. Each of the 25 fields has exactly one
	/// registration in RegMsgConstruct and exactly one branch in DispatchMsg.
	/// </summary>
	public class FriendMsgProcesser : IMsgProcesser
	{
		/// <summary>
		/// These are plain public delegate fields, not events, so any code can overwrite them with
		/// = (discarding earlier listeners) or read and invoke them. Use += to add a listener
		/// alongside existing ones.
		/// </summary>
		public CClientCore.PushMsgFriendListHandle onPushMsgFriendList;
		public CClientCore.PushMsgFriendApplyListHandle onPushMsgFriendApplyList;
		public CClientCore.PushMsgFriendApplyHandle onPushMsgFriendApply;
		/// <summary>
		/// Receives MSG_S2C_FriendApplication messages, which are built and cast as
		/// GameMsg_S2C_FriendApplicationRes.
		/// </summary>
		public CClientCore.MsgCallbackFriendApplyResHandle onFriendApplyResCallback;
		public CClientCore.MsgCallbackBatchFriendApplication onMsgCallbackBatchFriendApplicationCallback;
		public CClientCore.MsgCallbackFriendAcceptApplySucHandle onFriendAcceptApplySucCallback;
		public CClientCore.MsgCallbackFriendAcceptApplyFailHandle onFriendAcceptApplyFailCallback;
		public CClientCore.PushMsgFriendHasBeenAcceptedHandle onPushMsgFriendHasBeenAccepted;
		public CClientCore.MsgCallbackFriendRefuseApplyResHandle onFriendRefuseApplyResCallback;
		public CClientCore.MsgCallbackFriendRemoveResHandle onFriendRemoveResCallback;
		public CClientCore.PushMsgFriendHasBeenRemoveHandle onPushMsgFriendHasBeenRemove;
		/// <summary>
		/// Receives MSG_S2C_BeRefuseApplication messages, cast to GameMSG_S2C_BeRefuseApplication,
		/// even though its delegate type uses a Notify name.
		/// </summary>
		public CClientCore.NotifyBeFriendRefuseApplicationHandle onPushMsgBeFriendRefuseApply;
		/// <summary>
		/// Despite the Suc in its name, DispatchMsg passes every MSG_S2C_FindPlayerRes message to
		/// this field without checking any result inside it.
		/// </summary>
		public CClientCore.MsgCallbackFriendFindPlayerSucHandle onFriendFindPlayerSucCallback;
		public CClientCore.MsgCallbackFriendGetRecentlyDanceSucHandel onFriendGetRecentlyDanceSucCallback;
		public CClientCore.MsgCallbackFriendGetRecentlyDanceFailHandel onFriendGetRecentlyDanceFailCallback;
		public CClientCore.PushMsgFriendUpdateInfoHandel onPushMsgFriendUpdateInfo;
		public CClientCore.MsgCallBackFriendGetRecommendResHandel onFriendGetRecommendResCallback;
		public CClientCore.MsgCallBackFriendMakeLikeOrDislikeResHandel onFriendMakeLikeOrDislikeResCallback;
		/// <summary>
		/// Fed by MSG_S2C_BatchReplyApplicationRes. This is separate from
		/// onMsgCallbackBatchFriendApplicationCallback, which gets MSG_S2C_BatchFriendApplication.
		/// </summary>
		public CClientCore.MsgBatchReplyApplicationResHandel onBatchReplyApplicationRes;
		public CClientCore.PushMsgFriendNotityHasMakePairHandel onPushMsgFriendNotityHasMakePair;
		public CClientCore.SyncBlacklistHandle onSyncBlackList;
		public CClientCore.NotifyAddBlacklistHandle onNofityAddBlackList;
		public CClientCore.MsgCallbackAddBlackListResHandle onAddBackListCallback;
		public CClientCore.MsgCallbackRemoveBlackListResHandle onRemoveBackListCallback;
		/// <summary>
		/// Receives MSG_S2C_ChangeCommentRes, whose class name lacks the GameMsg_ prefix that the
		/// other message classes use.
		/// </summary>
		public CClientCore.MsgCallbackChangeCommentResHandle onChangeCommentCallback;

		/// <summary>
		/// Pairs each friend or blacklist message type with the static CreateMsg factory of the
		/// class that DispatchMsg later casts it to. It makes 25 registrations, one per delegate
		/// field. When adding a message, extend the registrations, the fields and the dispatch
		/// chain together.
		/// </summary>
		public void RegMsgConstruct()
		{
			// If a type here were paired with a class other than the one DispatchMsg casts to, the
			// `as` cast in that branch would yield null and the handler would receive null.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_FriendList, GameMsg_S2C_FriendList.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_FriendApplicationList, GameMsg_S2C_FriendApplicationList.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_FriendApplicationForward, GameMsg_S2C_FriendApplicationForward.CreateMsg);
			// The request type name has no Res suffix, but its reply class does. DispatchMsg uses
			// the same class in its cast.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_FriendApplication, GameMsg_S2C_FriendApplicationRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_AcceptApplicationSuc, GameMsg_S2C_AcceptApplicationSuc.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_AcceptApplicationFail, GameMsg_S2C_AcceptApplicationFail.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotityHasBeenAccepted, GameMsg_S2C_NotifyHasBeenAccepted.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RefuseApplication, GameMsg_S2C_RefuseApplicaion.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BeRefuseApplication, GameMSG_S2C_BeRefuseApplication.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RemoveFriend, GameMsg_S2C_RemoveFriend.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HasBeenRemovedFriend, GameMsg_S2C_HasBeenRemovedFriend.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_FindPlayerRes, GameMsg_S2C_FindPlayerRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetRecentlyDanceMateSuc, GameMsg_S2C_GetRecentlyDanceMateSuc.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetRecentlyDanceMateFail, GameMsg_S2C_GetRecentlyDanceMateFail.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateFriendInfo, GameMsg_S2C_UpdateFriendInfo.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetRecommendFriendsResult, GameMsg_S2C_GetRecommendFriendsResult.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_MakeLikeOrDislike, GameMsg_S2C_MakeLikeOrDislike.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotityHasMakePair, GameMsg_S2C_NotityHasMakePair.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BatchReplyApplicationRes, GameMSG_S2C_BatchReplyApplicationRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BatchFriendApplication, GameMsg_S2C_BatchFriendApplication.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncBlacklist, GameMsg_S2C_SyncBlacklist.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyAddBlacklist, GameMsg_S2C_NotifyAddBlacklist.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_AddBlacklistRes, GameMsg_S2C_AddBlacklistRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RemoveBlacklistRes, GameMsg_S2C_RemoveBlacklistRes.CreateMsg);
			// The factory comes from MSG_S2C_ChangeCommentRes, which is also the type DispatchMsg
			// casts to in its final branch.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeCommentRes, MSG_S2C_ChangeCommentRes.CreateMsg);
		}

		/// <summary>
		/// Claims ids by range, not by the registered list. 65280 is 0xFF00 and 2304 is 0x0900. For
		/// example, id 0x0905 gives 0x0905 &amp; 0xFF00 = 0x0900, a match. Id 0x0A01 gives 0x0A00,
		/// not a match. So all 256 ids from 0x0900 to 0x09FF are claimed, including ones with no
		/// branch in DispatchMsg.
		/// </summary>
		public bool ContainsMsgProcesser(ushort msgId)
		{
			return (msgId & 65280) == 2304;
		}

		/// <summary>
		/// Walks an if/else chain on msg.Type. Each type appears once, so at most one delegate runs
		/// per call, and branch order affects only how many comparisons are made. Exceptions thrown
		/// by a handler propagate to whoever called DispatchMsg.
		/// </summary>
		public void DispatchMsg(GameMsgBase msg)
		{
			if (msg.Type == GameMsgType.MSG_S2C_FriendList)
			{
				// `as` returns null instead of throwing when the runtime class differs from the
				// expected one. A mismatch between registration and dispatch therefore reaches the
				// handler as a null argument rather than failing here.
				GameMsg_S2C_FriendList gameMsg_S2C_FriendList = msg as GameMsg_S2C_FriendList;
				// With no listener assigned, the message is discarded silently. Only types with no
				// matching branch reach the warning at the end.
				if (onPushMsgFriendList != null)
				{
					// If several listeners were combined with +=, they run in the order added, and
					// each one gets the same message object.
					onPushMsgFriendList(gameMsg_S2C_FriendList);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_FriendApplicationList)
			{
				GameMsg_S2C_FriendApplicationList gameMsg_S2C_FriendApplicationList = msg as GameMsg_S2C_FriendApplicationList;
				if (onPushMsgFriendApplyList != null)
				{
					onPushMsgFriendApplyList(gameMsg_S2C_FriendApplicationList);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_FriendApplicationForward)
			{
				GameMsg_S2C_FriendApplicationForward gameMsg_S2C_FriendApplicationForward = msg as GameMsg_S2C_FriendApplicationForward;
				if (onPushMsgFriendApply != null)
				{
					onPushMsgFriendApply(gameMsg_S2C_FriendApplicationForward);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_FriendApplication)
			{
				GameMsg_S2C_FriendApplicationRes gameMsg_S2C_FriendApplicationRes = msg as GameMsg_S2C_FriendApplicationRes;
				if (onFriendApplyResCallback != null)
				{
					onFriendApplyResCallback(gameMsg_S2C_FriendApplicationRes);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_AcceptApplicationSuc)
			{
				GameMsg_S2C_AcceptApplicationSuc gameMsg_S2C_AcceptApplicationSuc = msg as GameMsg_S2C_AcceptApplicationSuc;
				if (onFriendAcceptApplySucCallback != null)
				{
					onFriendAcceptApplySucCallback(gameMsg_S2C_AcceptApplicationSuc);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_AcceptApplicationFail)
			{
				GameMsg_S2C_AcceptApplicationFail gameMsg_S2C_AcceptApplicationFail = msg as GameMsg_S2C_AcceptApplicationFail;
				if (onFriendAcceptApplyFailCallback != null)
				{
					onFriendAcceptApplyFailCallback(gameMsg_S2C_AcceptApplicationFail);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_NotityHasBeenAccepted)
			{
				GameMsg_S2C_NotifyHasBeenAccepted gameMsg_S2C_NotifyHasBeenAccepted = msg as GameMsg_S2C_NotifyHasBeenAccepted;
				if (onPushMsgFriendHasBeenAccepted != null)
				{
					onPushMsgFriendHasBeenAccepted(gameMsg_S2C_NotifyHasBeenAccepted);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_RefuseApplication)
			{
				GameMsg_S2C_RefuseApplicaion gameMsg_S2C_RefuseApplicaion = msg as GameMsg_S2C_RefuseApplicaion;
				if (onFriendRefuseApplyResCallback != null)
				{
					onFriendRefuseApplyResCallback(gameMsg_S2C_RefuseApplicaion);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_BeRefuseApplication)
			{
				GameMSG_S2C_BeRefuseApplication gameMSG_S2C_BeRefuseApplication = msg as GameMSG_S2C_BeRefuseApplication;
				if (onPushMsgBeFriendRefuseApply != null)
				{
					onPushMsgBeFriendRefuseApply(gameMSG_S2C_BeRefuseApplication);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_RemoveFriend)
			{
				// MSG_S2C_RemoveFriend feeds the callback field, while
				// MSG_S2C_HasBeenRemovedFriend in the next branch feeds the separate push field. A
				// subscriber interested in both must assign both fields.
				GameMsg_S2C_RemoveFriend gameMsg_S2C_RemoveFriend = msg as GameMsg_S2C_RemoveFriend;
				if (onFriendRemoveResCallback != null)
				{
					onFriendRemoveResCallback(gameMsg_S2C_RemoveFriend);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_HasBeenRemovedFriend)
			{
				GameMsg_S2C_HasBeenRemovedFriend gameMsg_S2C_HasBeenRemovedFriend = msg as GameMsg_S2C_HasBeenRemovedFriend;
				if (onPushMsgFriendHasBeenRemove != null)
				{
					onPushMsgFriendHasBeenRemove(gameMsg_S2C_HasBeenRemovedFriend);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_FindPlayerRes)
			{
				GameMsg_S2C_FindPlayerRes gameMsg_S2C_FindPlayerRes = msg as GameMsg_S2C_FindPlayerRes;
				if (onFriendFindPlayerSucCallback != null)
				{
					onFriendFindPlayerSucCallback(gameMsg_S2C_FindPlayerRes);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_GetRecentlyDanceMateSuc)
			{
				// The success and failure replies for the recent dance partner request arrive as
				// two distinct types, routed to two separate fields. A caller must listen to both
				// to learn the outcome.
				GameMsg_S2C_GetRecentlyDanceMateSuc gameMsg_S2C_GetRecentlyDanceMateSuc = msg as GameMsg_S2C_GetRecentlyDanceMateSuc;
				if (onFriendGetRecentlyDanceSucCallback != null)
				{
					onFriendGetRecentlyDanceSucCallback(gameMsg_S2C_GetRecentlyDanceMateSuc);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_GetRecentlyDanceMateFail)
			{
				GameMsg_S2C_GetRecentlyDanceMateFail gameMsg_S2C_GetRecentlyDanceMateFail = msg as GameMsg_S2C_GetRecentlyDanceMateFail;
				if (onFriendGetRecentlyDanceFailCallback != null)
				{
					onFriendGetRecentlyDanceFailCallback(gameMsg_S2C_GetRecentlyDanceMateFail);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_UpdateFriendInfo)
			{
				GameMsg_S2C_UpdateFriendInfo gameMsg_S2C_UpdateFriendInfo = msg as GameMsg_S2C_UpdateFriendInfo;
				if (onPushMsgFriendUpdateInfo != null)
				{
					onPushMsgFriendUpdateInfo(gameMsg_S2C_UpdateFriendInfo);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_GetRecommendFriendsResult)
			{
				GameMsg_S2C_GetRecommendFriendsResult gameMsg_S2C_GetRecommendFriendsResult = msg as GameMsg_S2C_GetRecommendFriendsResult;
				if (onFriendGetRecommendResCallback != null)
				{
					onFriendGetRecommendResCallback(gameMsg_S2C_GetRecommendFriendsResult);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_MakeLikeOrDislike)
			{
				GameMsg_S2C_MakeLikeOrDislike gameMsg_S2C_MakeLikeOrDislike = msg as GameMsg_S2C_MakeLikeOrDislike;
				if (onFriendMakeLikeOrDislikeResCallback != null)
				{
					onFriendMakeLikeOrDislikeResCallback(gameMsg_S2C_MakeLikeOrDislike);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_BatchReplyApplicationRes)
			{
				// Note the GameMSG_ prefix on this class. The cast must name it exactly as
				// registered, or it yields null.
				GameMSG_S2C_BatchReplyApplicationRes gameMSG_S2C_BatchReplyApplicationRes = msg as GameMSG_S2C_BatchReplyApplicationRes;
				if (onBatchReplyApplicationRes != null)
				{
					onBatchReplyApplicationRes(gameMSG_S2C_BatchReplyApplicationRes);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_NotityHasMakePair)
			{
				GameMsg_S2C_NotityHasMakePair gameMsg_S2C_NotityHasMakePair = msg as GameMsg_S2C_NotityHasMakePair;
				if (onPushMsgFriendNotityHasMakePair != null)
				{
					onPushMsgFriendNotityHasMakePair(gameMsg_S2C_NotityHasMakePair);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_BatchFriendApplication)
			{
				// This branch follows the pair notification here, although its registration comes
				// later in RegMsgConstruct. Order differences between the two methods have no
				// effect, because each lookup is by type.
				GameMsg_S2C_BatchFriendApplication gameMsg_S2C_BatchFriendApplication = msg as GameMsg_S2C_BatchFriendApplication;
				if (onMsgCallbackBatchFriendApplicationCallback != null)
				{
					onMsgCallbackBatchFriendApplicationCallback(gameMsg_S2C_BatchFriendApplication);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_SyncBlacklist)
			{
				// The four blacklist-related branches and the comment branch follow the same
				// pattern as the friend branches: cast, null check, invoke.
				GameMsg_S2C_SyncBlacklist gameMsg_S2C_SyncBlacklist = msg as GameMsg_S2C_SyncBlacklist;
				if (onSyncBlackList != null)
				{
					onSyncBlackList(gameMsg_S2C_SyncBlacklist);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_NotifyAddBlacklist)
			{
				GameMsg_S2C_NotifyAddBlacklist gameMsg_S2C_NotifyAddBlacklist = msg as GameMsg_S2C_NotifyAddBlacklist;
				if (onNofityAddBlackList != null)
				{
					onNofityAddBlackList(gameMsg_S2C_NotifyAddBlacklist);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_AddBlacklistRes)
			{
				GameMsg_S2C_AddBlacklistRes gameMsg_S2C_AddBlacklistRes = msg as GameMsg_S2C_AddBlacklistRes;
				if (onAddBackListCallback != null)
				{
					onAddBackListCallback(gameMsg_S2C_AddBlacklistRes);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_RemoveBlacklistRes)
			{
				GameMsg_S2C_RemoveBlacklistRes gameMsg_S2C_RemoveBlacklistRes = msg as GameMsg_S2C_RemoveBlacklistRes;
				if (onRemoveBackListCallback != null)
				{
					onRemoveBackListCallback(gameMsg_S2C_RemoveBlacklistRes);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_ChangeCommentRes)
			{
				MSG_S2C_ChangeCommentRes mSG_S2C_ChangeCommentRes = msg as MSG_S2C_ChangeCommentRes;
				if (onChangeCommentCallback != null)
				{
					onChangeCommentCallback(mSG_S2C_ChangeCommentRes);
				}
			}
			else
			{
				// Reached by any message routed here whose type has no branch, for example an id
				// in the 0x09xx range that ContainsMsgProcesser accepted but RegMsgConstruct never
				// registered. Both msg.Type and msg.MsgId are logged so the unhandled message can
				// be identified.
				CSingleton<CTrace>.Singleton.warn("FriendMsgProcesser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
			}
		}
	}
}
