/*
 * Gives read access to the friend state and runs the block-list flow. The list properties build
 * new lists from the dictionaries on each call, and the friend reads skip null placeholders. Block
 * and unblock requests go to the server, and the dictionaries change only in the reply handlers.
 * The lover's info is fetched asynchronously through a listener that is removed once it fires.
 */
using System;
using System.Collections.Generic;
using Common;
using static Common.AppInterface;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    public partial class ClientFriend
    {
        /// <summary>
        /// 获取好友列表信息
        /// </summary>
        /// <returns></returns>
        public List<FriendInfo> ListFriend
        {
            get
            {
                // A new list is built on every read, so callers may change it freely. Null
                // placeholders are left out.
                List<FriendInfo> list = new List<FriendInfo>();
                foreach (var value in m_DicFriend.Values)
                {
                    if (value != null)
                    {
                        list.Add(value);
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// Copies the application values without filtering.
        /// </summary>
        public List<FriendInfo> ListFriendApply => new List<FriendInfo>(m_DicApply.Values);

        public FriendInfo GetFriend(uint roleID)
        {
            // Returns null both for an unknown ID and for a placeholder, so IsFriend treats
            // placeholders as non-friends.
            FriendInfo info = null;
            if (m_DicFriend.ContainsKey(roleID))
            {
                info = m_DicFriend[roleID];
            }

            return info;
        }

        /// <summary>
        /// 根据性别筛选好友
        /// </summary>
        public List<FriendInfo> GetFriendListBySex(Sex_Type type)
        {
            // Both returns ListFriend; any other value filters by Sex and skips placeholders.
            if (type == Sex_Type.Both)
            {
                return ListFriend;
            }
            
            List<FriendInfo> list = new List<FriendInfo>();
            foreach (var kv in m_DicFriend)
            {
                if (kv.Value != null && kv.Value.Sex == type)
                {
                    list.Add(kv.Value);
                }
            }

            return list;
        }
        public bool IsFriend(uint roleID)
        {
            return GetFriend(roleID) != null;
        }

        public FriendInfo GetFriendApply(uint roleID)
        {
            FriendInfo info = null;
            if (m_DicApply.ContainsKey(roleID))
            {
                info = m_DicApply[roleID];
            }

            return info;
        }

        public bool IsFriendApplying(uint roleID)
        {
            return GetFriendApply(roleID) != null;
        }


        public bool IsFriendListFull()
        {
            return m_DicFriend.Count >= 200;
        }

        //获取舞团队友
        public void GetDanceGroupFriendInfo(ref List<FriendInfo> list)
        {
            // The ref parameter lets a null list be replaced by a new one. The list is always
            // cleared and stays empty when not in a dance group.
            if (list == null)
            {
                list = new List<FriendInfo>();
            }

            list.Clear();

            //未加入舞团
            if (!ClientDanceRegiment.Singleton.IsJoinDanceGroup)
            {
                return;
            }

            List<RedefineDanceGroupMember> memberList = ClientDanceRegiment.Singleton.GetMemberList(false);

            for (int i = 0; i < memberList.Count; i++)
            {
                // Every member is converted to FriendInfo, whether or not they are friends.
                FriendInfo info = new FriendInfo(memberList[i]);
                list.Add(info);
            }

            return;
        }

        //获取情侣信息
        public FriendInfo LoverFriend { get; private set; } = null;

        //获取情侣信息
        public void GetLoveFriendInfo()
        {
            // Reset first, so a single player ends with null and the list refresh still runs.
            LoverFriend = null;
            if(ClientCouple.Singleton.Single)
            {
                Messenger.Broadcast("RefreshSocietyLoverList");
                return;
            }
            UIMessageMgr.ShowMsgWait(true);
            // The listener is added before the async request and removed in OnGetPlayerInfoRes.
            // The first GetOtherRoleInfo broadcast after this is taken as the lover's info.
            Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
            ClientPlayer.Singleton.GetOtherPlayerInfoAsync(ClientCouple.Singleton.CoupleId);
        }
        private void OnGetPlayerInfoRes(OtherPlayerInfo info)
        {
            UIMessageMgr.ShowMsgWait(false);
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
            LoverFriend = new FriendInfo(info);
            Messenger.Broadcast("RefreshSocietyLoverList");
        }

        public List<FriendInfo> ListBlackList => new List<FriendInfo>(m_DicBlackList.Values);
        public Dictionary<uint,FriendInfo> DicBlackList => m_DicBlackList;

        /// <summary>
        /// The block list has its own limit of 100, separate from the friend limit.
        /// </summary>
        public bool BlackListIsFull => m_DicBlackList.Count >= 100;

        private void OnPushMsgSyncBlackList(GameMsg_S2C_SyncBlacklist msg)
        {
            int count = msg.m_listBlacklist.Count;
            FriendInfo info = null;
            for (int i = 0; i < count; ++i)
            {
                info = new FriendInfo(msg.m_listBlacklist[i]);
                // Upserts by role ID; the application filters in the push handlers read this
                // dictionary.
                m_DicBlackList[info.RoleID] = info;
            }
        }

        private void OnPushMsgNotifyAddBlacklist(GameMsg_S2C_NotifyAddBlacklist msg)
        {
            // Removes the role ID from friends and applications; the block list itself is not
            // changed here.
            if (m_DicFriend.ContainsKey(msg.m_nRoleID))
            {
                m_DicFriend.Remove(msg.m_nRoleID);
            }

            if (m_DicApply.ContainsKey(msg.m_nRoleID))
            {
                m_DicApply.Remove(msg.m_nRoleID);
            }
        }

        public bool IsInBlackList(uint roleId)
        {
            if (m_DicBlackList.ContainsKey(roleId))
            {
                return true;
            }
            return false;
        }

        public void SendMsgAddInBlackList(uint roleId)
        {
            // A request is sent only for an ID not already blocked; otherwise the call does
            // nothing.
            if (!m_DicBlackList.ContainsKey(roleId))
            {
                tempBlackListId = roleId;
                UIMessageMgr.ShowMsgWait(true);
                GameMsg_C2S_AddBlacklist req = new GameMsg_C2S_AddBlacklist();
                req.m_nRoleID = roleId;
                ClientHandle.SendMsgAddBlackList(req, HandleAddBlackListCallback);
            }
        }

        private void HandleAddBlackListCallback(GameMsg_S2C_AddBlacklistRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            // A nonzero code is shown as a localization key, and no state changes.
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }
            UIMessageMgr.ShowMessageTips(Localization.Get("拉黑成功!"));

            // On success the player leaves applications and friends and is added to the block list
            // from the reply's info.
            if (m_DicApply.ContainsKey(res.blackInfo.m_nRoleID))
            {
                m_DicApply.Remove(res.blackInfo.m_nRoleID);
            }

            if (m_DicFriend.ContainsKey(res.blackInfo.m_nRoleID))
            {
                m_DicFriend.Remove(res.blackInfo.m_nRoleID);
            }

            FriendInfo info = new FriendInfo(res.blackInfo);
            m_DicBlackList[info.RoleID] = info;

            //删除私聊消息
            if (ClientChat.Singleton.GetPrivChatInfoByID(info.RoleID) != null)
            {
                ClientChat.Singleton.ClearDataByTag(eChatTagType.Priv, info.RoleID);
                Messenger<uint>.Broadcast(Str_CleanPrvChatDataCallback, info.RoleID); //清除私聊聊天记录窗口
            }

        }

        public void SendMsgRemoveBlackList(uint roleId)
        {
            // A request is sent only for an ID already in the block list.
            if(m_DicBlackList.ContainsKey(roleId))
            {
                tempBlackListId = roleId;
                UIMessageMgr.ShowMsgWait(true);
                GameMsg_C2S_RemoveBlacklist req = new GameMsg_C2S_RemoveBlacklist();
                req.m_nRoleID = roleId;
                ClientHandle.SendMsgRemoveBlackList(req, HandleRemoveBlackListCallback);
            }

        }

        private void HandleRemoveBlackListCallback(GameMsg_S2C_RemoveBlacklistRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }

            // Removes the stored ID of the latest request, not an ID from the reply.
            if (m_DicBlackList.ContainsKey(tempBlackListId))
            {
                m_DicBlackList.Remove(tempBlackListId);
            }

            Messenger.Broadcast(Str_FriendRemoveBlackListRes);
        }

        public void SendMsgChangeComment(uint roldId, string commentName)
        {
            MSG_C2S_ChangeComment req = new MSG_C2S_ChangeComment();
            req.m_nFiendRoleID = roldId;
            req.m_strComment = commentName;
            ClientHandle.SendMsgChangeComment(req, HandleChangeCommentCallback);
        }

        private void HandleChangeCommentCallback(MSG_S2C_ChangeCommentRes res)
        {
            // Only a zero code broadcasts the change event; other codes produce no tip.
            if (res.m_nMsgCode == 0)
            {
                Messenger<uint>.Broadcast(Str_ChangeCommentRes, res.m_nMsgCode);
            }
        }
    }
}
