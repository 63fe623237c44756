/*
 * Runs the friend flows between this client and the server. Request methods build a C2S message,
 * often show a wait indicator, and pass reply callbacks to ClientHandle. The matching handler
 * hides the indicator, updates the dictionaries and broadcasts a Messenger event for listeners.
 * Push handlers registered in RegisterMessage update the same dictionaries with no request:
 * initial lists, new applications, acceptance, removal, info updates and pair notifications.
 * Blocked role IDs are filtered out of incoming applications, and recommended players are cached
 * in a queue that each successful reply replaces.
 */
using Common;
using static Common.AppInterface;
using Common.Messenger;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;


namespace ClientData
{
    public partial class ClientFriend
    {
        //玩家上线好友列表初始化
        private void OnPushMsgInitFriendList(GameMsg_S2C_FriendList msg)
        {
            int count = msg.m_ListFriend.Count;
            FriendInfo info = null;
            for (int i = 0; i < count; ++i)
            {
                info = new FriendInfo(msg.m_ListFriend[i]);
                // Entries are upserted by role ID, so a repeated push overwrites instead of
                // duplicating. Friends missing from the message stay in the dictionary.
                m_DicFriend[info.RoleID] = info;
            }
        }

        private void OnPushMsgInitFriendApplyList(GameMsg_S2C_FriendApplicationList msg)
        {
            int count = msg.m_ListFriend.Count;
            FriendInfo info = null;
            for (int i = 0; i < count; ++i)
            {
                // Blocked applicants are skipped, so the filter depends on the block list having
                // been synced before this push.
                if (IsInBlackList(msg.m_ListFriend[i].basePlayerInfo.m_nRoleID)) continue;
                info = new FriendInfo(msg.m_ListFriend[i]);
                m_DicApply[info.RoleID] = info;
                // When the friend list is full, the application is still stored but is not queued
                // for the prompt.
                if (!FriendIsFull)
                {
                    applyQueue.Enqueue(info);
                }

                // Fires once per stored application, inside the loop.
                FriendEvent?.Invoke(false);
            }
        }

        private void OnPushMsgFriendApply(GameMsg_S2C_FriendApplicationForward msg)
        {
            // Applications from blocked players are dropped before anything is stored or
            // broadcast.
            if (IsInBlackList(msg.m_friendInfo.basePlayerInfo.m_nRoleID))
                return;
            FriendInfo info = new FriendInfo(msg.m_friendInfo);
            info.IsNew = true;
            m_DicApply[info.RoleID] = info;

            // The flag is only ever set here, never reset.
            if (!AppInterface.DanceModule.IsDanceEnd)
                IsShowApplyWndFinishLoadingStage = true; //舞曲未结束时入队
            isShowApplyTipWnd = true;
            // Unlike the initial list load, a live application is queued whatever the friend
            // count.
            applyQueue.Enqueue(info);
            
            
            // The only listener for this event in this class has an empty body.
            Messenger.Broadcast("ShowFriendAppltTipWnd");
            FriendEvent?.Invoke(true);
        }

        private void OnPushMsgFriendHasBeenAccepted(GameMsg_S2C_NotifyHasBeenAccepted msg)
        {
            FriendInfo info = new FriendInfo(msg.m_FriendInfo);
            info.IsNew = true;
            m_DicFriend[info.RoleID] = info;
        }

        private void OnPushMsgFriendHasBeenRemove(GameMsg_S2C_HasBeenRemovedFriend msg)
        {
            // Removing an absent ID would be a no-op anyway; only the friend list is touched.
            if (m_DicFriend.ContainsKey(msg.m_nRoleID))
            {
                m_DicFriend.Remove(msg.m_nRoleID);
            }
        }

        private void OnPushMsgFriendUpdateInfo(GameMsg_S2C_UpdateFriendInfo msg)
        {
            // An update for a pending applicant is treated as acceptance: the application is
            // dropped and the single-accept event fires with that role ID.
            if (m_DicApply != null && m_DicApply.ContainsKey(msg.friendInfo.basePlayerInfo.m_nRoleID))
            {
                m_DicApply.Remove(msg.friendInfo.basePlayerInfo.m_nRoleID);
                Messenger<uint>.Broadcast(Str_OnFriendAcceptApplySuc, msg.friendInfo.basePlayerInfo.m_nRoleID);
            }

            FriendInfo info = new FriendInfo(msg.friendInfo);
            // Only existing friends are replaced. An update for an unknown role ID is logged and
            // not added, so it cannot create a friend.
            if (m_DicFriend.ContainsKey(info.RoleID))
            {
                m_DicFriend[info.RoleID] = info;
                // The magnificence fields are also copied into any cached other-player info, so
                // both views show the same values.
                OtherPlayerInfo playerInfo = ClientPlayer.Singleton.GetOtherPlayerInfo(info.RoleID);
                if (playerInfo != null)
                {
                    playerInfo.BaseInfo.m_nTotalClothMagnificence = msg.friendInfo.basePlayerInfo.m_nTotalClothMagnificence;
                    playerInfo.BaseInfo.m_nCurClothMagnificence = msg.friendInfo.basePlayerInfo.m_nCurClothMagnificence;
                    playerInfo.BaseInfo.m_nMaxClothMagnificence = msg.friendInfo.basePlayerInfo.m_nMaxClothMagnificence;
                    playerInfo.BaseInfo.m_mapMaxClothType = msg.friendInfo.basePlayerInfo.m_mapMaxClothType;
                }
                
            }
            else
            {
                Debug.LogError("OnPushMsgFriendUpdateInfo! not find RoleID :" + info.RoleID);
            }

            // If the role ID is in the dream island clap list, the add-friend tip is shown once,
            // and the ID is removed so it does not show again.
            if (ClientDreamIsLand.Singleton.ClapIDList != null && ClientDreamIsLand.Singleton.ClapIDList.Contains(msg.friendInfo.basePlayerInfo.m_nRoleID))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("Friend_AddFriendSuc"), info.Name));
                ClientDreamIsLand.Singleton.ClapIDList.Remove(msg.friendInfo.basePlayerInfo.m_nRoleID);
            }

        }

        /// <summary>
        /// With add true and the ID neither a friend nor blocked, a null placeholder is stored;
        /// with add false an existing entry is removed; other cases do nothing. Example: ID 5
        /// absent, add true, not blocked gives m_DicFriend[5] = null, so IsFriend(5) stays false
        /// but FriendIsFull counts it.
        /// </summary>
        public void SetFriendByClapChoice(bool add, uint friendID)
        {
            if (!m_DicFriend.ContainsKey(friendID) & add)
            {
                // 不把黑名单中的人加入到好友列表
                if (m_DicBlackList.ContainsKey(friendID))
                    return;
                else
                        m_DicFriend[friendID] = null;
            }
            else if (m_DicFriend.ContainsKey(friendID) && !add)
            {
                m_DicFriend.Remove(friendID);
            }
        }
        /// <summary>
        /// 添加好友
        /// </summary>
        /// <param name="roleID"></param>
        public void FriendApply(uint roleID,Sex_Type sexType , string roleName)
        {
            // The checks run in a fixed order: blocked, list full, already a friend, already
            // applied to us, and only then is the request sent.
            if (ClientFriend.Singleton.IsInBlackList(roleID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
                return;
            }
            tempApplyId = roleID;
            // The name is wrapped in a markup tag that depends on sex; the result is used only in
            // the success tip.
            tempAppleName = string.Format(sexType == Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]", roleName);
            if (IsFriendListFull()) //好友超出200
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("Friend_Count_Limit"));
                return;
            }

            if (IsFriend(roleID))//好友已经存在
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("Friend_Have_Added"));
                return;
            }

            // If that player already applied to us, the dialog offers to accept their application
            // instead of sending a new one.
            if (IsFriendApplying(roleID))
            {
                //好友已经申请未处理   
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Friend_AlreadyFriendApply"),
                    MsgBoxCallbackOK_AcceptApply, null, null);
                return;
            }

            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_FriendApplication msg = new GameMsg_C2S_FriendApplication();
            msg.m_RoleID = roleID;
            ClientHandle.SendMsgFriendApply(msg, OnFriendApplyResHandle);
        }

        private void MsgBoxCallbackOK_AcceptApply()
        {
            ClientFriend.Singleton.FriendAcceptApply(tempApplyId);
        }

        private void OnFriendApplyResHandle(GameMsg_S2C_FriendApplicationRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            // A result of 0 means success. Otherwise m_strResult is used as a localization key for
            // the dialog.
            if (msg.m_nResult == 0)
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("Custom.37"),
                    tempAppleName));
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_strResult));
            }

            // Listeners get the success flag and the raw result string in both cases.
            Messenger<bool, string>.Broadcast(Str_OnFriendApplyRes, msg.m_nResult == 0, msg.m_strResult);
        }

        /// <summary>
        /// 批量添加好友
        /// </summary>
        /// <param name="idList"></param>
        public void BatchFriendApply(List<uint> idList)
        {
            // The limit is checked once for the whole batch, not per ID.
            if (IsFriendListFull()) //好友超出200
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("Friend_Count_Limit"));
                return;
            }

            if (idList != null && idList.Count > 0)
            {
                List<uint> sendList = new List<uint>();
                sendList.Clear();
                // IDs already in the application list are dropped. The request is still sent if
                // this leaves sendList empty.
                idList.ForEach(i => {
                    if (!CheckIsInApplyListById(i))
                    {
                        sendList.Add(i);
                    }
                });


                GameMsg_C2S_BatchFriendApplication req = new GameMsg_C2S_BatchFriendApplication();
                req.m_listRoleID = sendList;
                ClientHandle.SendMsgBatchApply(req, BatchFriendApplyRes);
            }
        }

        //是否在好友申请列表
        public bool CheckIsInApplyListById(uint id)
        {
            if (m_DicApply != null)
            {
                if (m_DicApply.ContainsKey(id))
                {
                    return true;//在申请列表中
                }
            }
            return false;
        }

        private void BatchFriendApplyRes(GameMsg_S2C_BatchFriendApplication res)
        {
            // A fixed success tip is shown whatever the reply holds, and the player list is asked
            // to refresh.
            UIMessageMgr.ShowMessageTipsById("Friend_ApplySucRes");
            Messenger.Broadcast(Str_OnRefreshAllPlayers);
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// 同意好友申请
        /// </summary>
        /// <param name="roleID"></param>
        public void FriendAcceptApply(uint roleID)
        {
            // Uses the same count as FriendIsFull, so placeholders count toward the limit.
            if (m_DicFriend.Count >= 200) //好友超出200
            {
                UIMessageMgr.ShowMessageTipsById("Friend_Count_Limit");
                return;
            }

            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_AcceptApplication msg = new GameMsg_C2S_AcceptApplication();
            msg.m_RoleID = roleID;
            ClientHandle.SendMsgFriendAcceptApply(msg, OnFriendAcceptApplySucHandle, OnFriendAcceptApplyFailHandle);
            // Fires as soon as the request is sent, before any reply arrives.
            FriendEvent?.Invoke(false);
        }

        private void OnFriendAcceptApplySucHandle(GameMsg_S2C_AcceptApplicationSuc msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            Messenger<GameMsg_S2C_AcceptApplicationSuc>.Broadcast(Str_FriendApplyBoxWndAccepySuc, msg);

            // The accepted friend is stored with IsNew set and removed from applications.
            FriendInfo info = new FriendInfo(msg.m_FriendInfo);
            info.IsNew = true;
            m_DicFriend[info.RoleID] = info;

            if (m_DicApply.ContainsKey(info.RoleID))
            {
                m_DicApply.Remove(info.RoleID);
            }

            // The queue is not dequeued here, so any queued application broadcasts the prompt
            // event again.
            if (applyQueue.Count > 0)
            {
                Messenger.Broadcast("ShowFriendAppltTipWnd");
            }
            // This local has the same name as the field, so the name stored by FriendApply is left
            // unchanged.
            var tempAppleName = string.Format(info.Sex == Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]", info.Name);
            UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("Friend_AddFriendSuc"),
                tempAppleName));
            Messenger<uint>.Broadcast(Str_OnFriendAcceptApplySuc, info.RoleID);
            FriendEvent?.Invoke(false);
        }

        private void OnFriendAcceptApplyFailHandle(GameMsg_S2C_AcceptApplicationFail msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            Messenger<GameMsg_S2C_AcceptApplicationFail>.Broadcast(Str_FriendApplyBoxWndAccepyFail, msg);

            // m_StrRes serves as both the localization key for the dialog and the payload of the
            // fail event.
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_StrRes));
            Messenger<string>.Broadcast(Str_OnFriendAcceptApplyFail, msg.m_StrRes);
            FriendEvent?.Invoke(false);
        }

        /// <summary>
        /// 拒绝好友申请
        /// </summary>
        /// <param name="roleID"></param>
        public void FriendRefuseApply(uint roleID)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_RefuseApplication msg = new GameMsg_C2S_RefuseApplication();
            msg.m_RoleID = roleID;
            ClientHandle.SendMsgFriendRefuseApply(msg, OnFriendRefuseApplyResHandle);
        }

        private void OnFriendRefuseApplyResHandle(GameMsg_S2C_RefuseApplicaion msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            Messenger<GameMsg_S2C_RefuseApplicaion>.Broadcast(Str_FriendApplyBoxWndRefuseRes, msg);
            // On success the applicant is removed, and a nonempty queue re-broadcasts the prompt.
            // A missing ID is logged, and the result event fires in every case.
            if (msg.m_nResult == 0)
            {
                if (m_DicApply.ContainsKey(msg.m_nRoleID))
                {
                    m_DicApply.Remove(msg.m_nRoleID);

                    if (applyQueue.Count > 0)
                    {
                        Messenger.Broadcast("ShowFriendAppltTipWnd");
                    }
                }
                else
                {
                    Debug.LogError("OnFriendRefuseApplyResHandle! m_DicApply not find roleID: " + msg.m_nRoleID);
                }
            }

            Messenger<bool, uint, string>.Broadcast(Str_OnFriendRefuseApplyRes, msg.m_nResult == 0, msg.m_nRoleID, msg.m_strResult);
        }

        public void FriendAcceptAll(bool isAccept)
        {
            // The limit blocks only accept-all; refuse-all always goes through.
            if (isAccept && m_DicFriend.Count >= 200) //好友超出200
            {
                UIMessageMgr.ShowMessageTipsById("Friend_Count_Limit");
                return;
            }

            UIMessageMgr.ShowMsgWait(true);
            var msg = new GameMSG_C2S_BatchReplyApplication();
            msg.isAccept = isAccept;
            ClientHandle.SendMsgFriendAcceptAll(msg, OnFriendAcceptAllHandle);
        }

        private void OnFriendAcceptAllHandle(GameMSG_S2C_BatchReplyApplicationRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);

            // A nonzero code is shown as a localization key, and no local state changes.
            if (msg.code != 0)
            {
                UIMessageMgr.ShowMessageTipsById(msg.code.ToString());
                return;
            }

            if (msg.isAccept)
            {
                for (int i = 0; i < msg.friendInfoList.Count; ++i)
                {
                    FriendInfo info = new FriendInfo(msg.friendInfoList[i]);
                    info.IsNew = true;
                    m_DicFriend[info.RoleID] = info;

                    if (m_DicApply.ContainsKey(info.RoleID))
                    {
                        m_DicApply.Remove(info.RoleID);
                    }
                }

                // If applications remain and the list reached exactly 200, the partial tip is
                // shown. Example: 198 friends and 5 applications; the reply adds 2, giving 200
                // friends with 3 left, so the partial tip appears.
                if (m_DicApply.Count > 0 && m_DicFriend.Count == 200) //剩余部分没有被添加
                {
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("Friend_AddAPartFriendSuc"))); //好友已满，部分申请添加失败
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("Friend_AddAllFriendSuc"))); //添加全部好友成功！
                }
            }
            else
            {
                // Refuse-all clears every pending application locally.
                m_DicApply.Clear();
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("Friend_DeleteAllFriendSuc"))); //删除全部好友成功！
            }

            Messenger.Broadcast(Str_OnFriendAcceptApplyAll);

            FriendEvent?.Invoke(false);
        }


        private void FriendApplyHandle()
        {

        }

        /// <summary>
        /// The only place applyQueue is emptied.
        /// </summary>
        public void ClearApplyQueue()
        {
            applyQueue.Clear();
        }

        /// <summary>
        /// 删除好友
        /// </summary>
        /// <param name="roleID"></param>
        public void FriendRemove(List<uint> roleID)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_RemoveFriend msg = new GameMsg_C2S_RemoveFriend(roleID);
            ClientHandle.SendMsgFriendRemove(msg, OnFriendRemoveResHandle);
        }

        private void OnFriendRemoveResHandle(GameMsg_S2C_RemoveFriend msg)
        {
            UIMessageMgr.ShowMsgWait(false);

            // Removes each ID the server reports, which may differ from the requested list; Remove
            // ignores IDs that are absent.
            for (int i = 0; i < msg.m_listTargetID.Count; ++i)
            {
                uint targetID = msg.m_listTargetID[i];
                m_DicFriend.Remove(targetID);
            }

            Messenger<List<uint>>.Broadcast(Str_OnFriendRemoveRes, msg.m_listTargetID);
        }

        /// <summary>
        /// 根据条件查找玩家
        /// </summary>
        /// <param name="msg"></param>
        public void FriendFindPlayer(GameMsg_C2S_FindPlayer msg)
        {
            // No wait indicator is shown, and the reply is forwarded to listeners unchanged.
            ClientHandle.SendMsgFriendFindPlayer(msg, OnFriendFindPlayerResHandle);
        }

        private void OnFriendFindPlayerResHandle(GameMsg_S2C_FindPlayerRes msg)
        {
            Messenger<GameMsg_S2C_FindPlayerRes>.Broadcast(Str_OnFriendFindPlayerRes, msg);
        }

        /// <summary>
        /// 获取最近舞种板玩家
        /// </summary>
        public void GetRecentlyDance()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetRecentlyDanceMate req = new GameMsg_C2S_GetRecentlyDanceMate();
            ClientHandle.SendMsgFriendGetRecentDance(req, OnFriendGetRecentlyDanceSuc, OnFriendGetRecentlyDanceFail);
        }

        private void OnFriendGetRecentlyDanceSuc(GameMsg_S2C_GetRecentlyDanceMateSuc msg)
        {
            UIMessageMgr.ShowMsgWait(false);

            List<FriendInfo> list = new List<FriendInfo>();
            FriendInfo info = null;
            for (int i = 0, nCntFriend = msg.m_ListFriend.Count; i < nCntFriend; ++i)
            {
                // Results are converted into a new list for the event and are not cached.
                info = new FriendInfo(msg.m_ListFriend[i]);
                list.Add(info);
            }

            Messenger<List<FriendInfo>>.Broadcast(Str_OnFriendGetRecentlyDanceSuc, list);
        }

        private void OnFriendGetRecentlyDanceFail(GameMsg_S2C_GetRecentlyDanceMateFail msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            Messenger<string>.Broadcast(Str_OnFriendGetRecentlyDanceFail, msg.m_strError);
        }


        /// <summary>
        /// 获取推荐舞友
        /// </summary>
        private Queue<BasePlayerInfo> m_QueueRecommendFriend = new Queue<BasePlayerInfo>();
        /// <summary>
        /// Exposes the live queue, not a copy, so a caller that dequeues consumes the cache.
        /// </summary>
        public Queue<BasePlayerInfo> QueueRecommendFriend => m_QueueRecommendFriend;
        public void GetRecommendFriend(bool hasCondition = false, CFindRecommondCondition condition = null)
        {
            GameMsg_C2S_GetRecommendFriends req = new GameMsg_C2S_GetRecommendFriends();
            // A null condition is replaced by a new default condition object.
            req.condition = (condition == null ? new CFindRecommondCondition() : condition);
            ClientHandle.SendMsgFriendGetRecommendFriends(req, OnGetRecommendFriendRes);
        }

        private void OnGetRecommendFriendRes(GameMsg_S2C_GetRecommendFriendsResult msg)
        {
            // The cache is replaced only on result 0, so a failed request keeps the previous
            // recommendations. The reply is broadcast either way.
            if (msg.m_nResult == 0)
            {
                m_QueueRecommendFriend.Clear();
                for (int i = 0, cnt = msg.m_listFindPlayerInfo.Count; i < cnt; ++i)
                {
                    var friendInfo = msg.m_listFindPlayerInfo[i];
                    m_QueueRecommendFriend.Enqueue(friendInfo);
                }
            }

            Messenger<GameMsg_S2C_GetRecommendFriendsResult>.Broadcast(Str_OnGetRecommendFriendsRes, msg);
        }

        /// <summary>
        /// 喜欢不感兴趣
        /// </summary>
        public void FriendMakeLikeOrDislike(eMakePairType type, uint roleId)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_MakeLikeOrDislike req = new GameMsg_C2S_MakeLikeOrDislike();
            // The enum value is narrowed to a byte for the message.
            req.m_nTypeIndex = (byte)type;
            req.m_nRoleId = roleId;
            ClientHandle.SendMsgFriendMakeLikeOrDislike(req, OnFriendMakeLikeOrDislike);
        }

        private void OnFriendMakeLikeOrDislike(GameMsg_S2C_MakeLikeOrDislike msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            // Any reply other than dislike reports the making-friend quest action with value 0.
            if (msg.m_nTypeIndex != (byte)eMakePairType.eMakePairType_Dislike)
            {
                ClientTask.Singleton.SendMsgGetQuestAction(EQuestAction.EQuestAction_MakingFriend, 0);
            }

            Messenger<GameMsg_S2C_MakeLikeOrDislike>.Broadcast(Str_OnMakeLikeOrDislike, msg);
        }

        private void OnPushMsgFriendNotityHasMakePair(GameMsg_S2C_NotityHasMakePair msg)
        {
            // A pair notification makes the player a friend directly, with IsNew set, and drops
            // any pending application from them.
            FriendInfo info = new FriendInfo(msg.m_FriendInfo);
            info.IsNew = true;
            m_DicFriend[info.RoleID] = info;

            if (m_DicApply.ContainsKey(info.RoleID))
            {
                m_DicApply.Remove(info.RoleID);
            }

            Messenger<uint>.Broadcast(Str_OnFriendNotifyHasMakePair, info.RoleID);
        }
    }
}
