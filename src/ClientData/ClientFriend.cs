/*
 * Holds the client's friend state as a singleton: friends, pending applications and the block
 * list, each keyed by role ID, plus a queue of applications for the apply prompt and a queue of
 * recommended players. RegisterMessage wires local Messenger events and server push handlers to
 * the handlers in the other partial files, and those handlers fill these dictionaries.
 * RemoveMessage undoes that wiring, and ClearData empties the stored state, which also happens
 * after a line switch. The string constants are event names broadcast to listeners after server
 * replies.
 */
using Common;
using static Common.AppInterface;
using Common.Messenger;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    public partial class ClientFriend : JallaRa.Network.Utility.CSingleton<ClientFriend>, IClentDataProcesser
    {

        /// <summary>
        /// Friends keyed by role ID. A value can be null after SetFriendByClapChoice adds a
        /// placeholder, so the readers skip null values while Count still includes them.
        /// </summary>
        private Dictionary<uint, FriendInfo> m_DicFriend = new Dictionary<uint, FriendInfo>();

        /// <summary>
        /// Incoming friend applications keyed by the applicant's role ID. Entries leave when
        /// accepted, refused, refused in bulk, blocked, or matched by a pair notification.
        /// </summary>
        private Dictionary<uint, FriendInfo> m_DicApply = new Dictionary<uint, FriendInfo>();

        //好友拉黑
        private Dictionary<uint, FriendInfo> m_DicBlackList = new Dictionary<uint, FriendInfo>();

        /// <summary>
        /// Applications queued for the apply prompt. Accept and refuse never dequeue from it, and
        /// ClearData does not empty it; only ClearApplyQueue does.
        /// </summary>
        private Queue<FriendInfo> applyQueue = new Queue<FriendInfo>();

        public const string Str_OnFriendApplyClick = "Str_OnFriendApplyClick";//界面:申请好友按钮点击
        public const string Str_OnFriendApplyRes = "OnFriendApplyRes";//data:申请好友回复
        public const string Str_OnFriendAcceptApplySuc = "OnFriendAcceptApplySuc";//data:接受好友申请成功(单个),参数roleid
        public const string Str_OnFriendAcceptApplyAll = "OnFriendAcceptApplyAll";//data:接受/拒绝全部好友申请成功
        public const string Str_OnFriendAcceptApplyFail = "OnFriendAcceptApplyFail";//data:接受好友申请失败
        public const string Str_OnFriendRefuseApplyRes = "OnFriendRefuseApplyRes";//data:拒绝好友申请回复
        public const string Str_OnFriendRemoveRes = "OnFriendRemoveRes";//data:删除好友回复
        public const string Str_OnFriendFindPlayerRes = "OnFriendFindPlayerSuc";//data:查找玩家回复
        public const string Str_OnRefreshAllPlayers = "OnRefreshAllPlayers";//data:刷新全体玩家界面
        public const string Str_OnFriendGetRecentlyDanceSuc = "OnFriendGetRecentlyDanceSuc";//界面:获取最近舞种板成功
        public const string Str_OnFriendGetRecentlyDanceFail = "OnFriendGetRecentlyDanceFail";//界面:获取最近舞种板失败
        public const string Str_OnGetRecommendFriendsRes = "OnGetRecommendFriendsRes";//界面:获取推荐舞友结果
        public const string Str_OnMakeLikeOrDislike = "OnMakeLikeOrDislike";//喜欢不感兴趣返回
        public const string Str_OnFriendNotifyHasMakePair = "OnFriendNotifyHasMakePair";//data:好友状态变更
        public const string Str_OnFindRecommengPlayer = "OnFindRecommengPlayer";//data:查找推荐玩家回复
        public const string Str_FriendApplyBoxWndRefuseRes = "FriendApplyBoxWndRefuseRes";//界面:好友请求窗口拒绝结果
        public const string Str_FriendApplyBoxWndAccepySuc = "FriendApplyBoxWndAccepySuc";//界面:好友请求窗口接受成功
        public const string Str_FriendApplyBoxWndAccepyFail = "FriendApplyBoxWndAccepyFail";//界面:好友请求窗口接受失败
        public const string Str_CleanPrvChatDataCallback = "CleanPrvChatDataCallback";//界面:清除私聊聊天记录窗口
        /// <summary>
        /// Markup-wrapped name of the last FriendApply target, used in OnFriendApplyResHandle's
        /// success tip. It is set before the limit checks, so it changes even when no request is
        /// sent.
        /// </summary>
        private string tempAppleName = string.Empty;
        /// <summary>
        /// Raised with true when a live application is pushed. Raised with false after initial list
        /// loads, on accept requests, and on accept, accept-all and fail replies.
        /// </summary>
        public System.Action<bool> FriendEvent;

        /// <summary>
        /// Role ID from the last FriendApply call; the accept dialog's OK callback passes it to
        /// FriendAcceptApply.
        /// </summary>
        uint tempApplyId;
        /// <summary>
        /// Set by OnPushMsgFriendApply only while a dance is still running; nothing in this class
        /// clears it.
        /// </summary>
        public bool IsShowApplyWndFinishLoadingStage;
        public bool isShowApplyTipWnd;
        //拉黑
        public const string Str_FriendRemoveBlackListRes = "FriendRemoveBlackListRes";//界面:移除黑名单列表
        /// <summary>
        /// Role ID of the latest block or unblock request. HandleRemoveBlackListCallback removes
        /// this ID rather than one taken from the reply.
        /// </summary>
        uint tempBlackListId;
        public const string Str_ChangeCommentRes = "ChangeCommentRes";//界面:修改备注成功

        /// <summary>
        /// Push handlers registered here write the dictionaries directly, while the three Messenger
        /// listeners react to local events.
        /// </summary>
        public void RegisterMessage()
        {

            Messenger.AddListener("ShowFriendAppltTipWnd", FriendApplyHandle);
            // A successful line switch empties all cached lists through ClearData.
            Messenger.AddListener("SwitchLineSuccess", ClearData);
            // Becoming or breaking a couple refetches the lover's info.
            Messenger.AddListener("BecomeOrBreakCouple", GetLoveFriendInfo);

            ClientHandle.RegPushMsgFriendList(OnPushMsgInitFriendList);
            ClientHandle.RegPushMsgFriendApplyList(OnPushMsgInitFriendApplyList);
            ClientHandle.RegPushMsgFriendApply(OnPushMsgFriendApply);
            ClientHandle.RegPushMsgFriendHasBeenAccepted(OnPushMsgFriendHasBeenAccepted);
            ClientHandle.RegPushMsgFriendHasBeenRemove(OnPushMsgFriendHasBeenRemove);
            ClientHandle.RegPushMsgFriendUpdateInfo(OnPushMsgFriendUpdateInfo);
            ClientHandle.RegPushMsgFriendNotityHasMakePair(OnPushMsgFriendNotityHasMakePair);

            ClientHandle.RegPushMsgSyncBlackList(OnPushMsgSyncBlackList);
            ClientHandle.RegPushMsgNotifyAddBlackList(OnPushMsgNotifyAddBlacklist);
        }

        public void RemoveMessage()
        {
            Messenger.RemoveListener("ShowFriendAppltTipWnd", FriendApplyHandle);
            Messenger.RemoveListener("SwitchLineSuccess", ClearData);
            Messenger.RemoveListener("BecomeOrBreakCouple", GetLoveFriendInfo);

            // Push handlers are removed in bulk through ClientHandle, not one by one like the
            // listeners above.
            ClientHandle.RemoveAllFriendRegisterMsg();
        }

        public void ClearData()
        {
            if (m_DicFriend != null)
            {
                m_DicFriend.Clear();
            }

            if (m_DicApply != null)
            {
                m_DicApply.Clear();
            }

            if (m_DicBlackList != null)
            {
                m_DicBlackList.Clear();
            }

            // The recommendation queue is reset too; applyQueue is left as it is.
            m_QueueRecommendFriend.Clear();
        }

        public bool HasNotApplyFriends()
        {
            // True when at least one application is pending.
            return m_DicApply.Count > 0;
        }

        /// <summary>
        /// Counts every entry, null placeholders included. The same limit of 200 appears in
        /// IsFriendListFull, FriendAcceptApply and FriendAcceptAll.
        /// </summary>
        public bool FriendIsFull => m_DicFriend.Count >= 200;

        /// <summary>
        /// Uses ListFriend, which skips null placeholders. For example, a dictionary holding only
        /// two placeholders gives NoneFriend true while FriendIsFull still counts two.
        /// </summary>
        public bool NoneFriend => ListFriend.Count < 1;

        public void Update()
        {

        }
    }
}
