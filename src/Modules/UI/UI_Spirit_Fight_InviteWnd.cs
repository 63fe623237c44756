/*
 * Invites players to a spirit fight using the shared invite window. The friends tab shows online
 * friends from ClientFriend. The other tab asks ClientSpirit for invitees once and caches the
 * reply in m_listIdol. Both tabs display m_listFriends, which every pooled cell receives whole,
 * and invites go out through ClientSpirit.
 */
using System.Collections.Generic;
using UnityEngine;
using Modules.UI;
using UnityEngine.Internal;
using DG.Tweening;
using Modules;
using JallaRa.Network.Utility;
using ClientData;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_Spirit_Fight_InviteWnd : UI_Invite_Base
    {
        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_fight_invite, UIFlag.none, false);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_fight_invite;
        }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            GetFriendList();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<List<JallaRa.BasePlayerInfo>>.AddListener("Str_OnSpriteFightGetInviteeList", GetInviteeList);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<List<JallaRa.BasePlayerInfo>>.RemoveListener("Str_OnSpriteFightGetInviteeList", GetInviteeList);
        }

        /// <summary>
        /// Handles the invitee reply: it rebuilds the cache from the server's player list, then
        /// shows a copy of it so that later changes to the displayed list leave the cache intact.
        /// </summary>
        void GetInviteeList(List<JallaRa.BasePlayerInfo> list)
        {
            m_listIdol.Clear();
            for (int i = 0, count = list.Count; i < count; ++i)
            {
                FriendInfo idol = new FriendInfo(list[i]);
                m_listIdol.Add(idol);
            }

            m_listFriends = new List<FriendInfo>(m_listIdol);
            ResetData(true);
        }

        /// <summary>
        /// The invite type is not used; every invite goes out as a spirit-fight invite.
        /// </summary>
        protected override void SendMsgInvitePlayers(List<uint> chooseID, ClientData.InviteType inviteType)
        {
            CSingleton<ClientSpirit>.Singleton.SendMsgPVPSpriteInvitePlayer(chooseID);
        }

        protected override void GetFriendList()
        {
            m_listFriends.Clear();
            List<FriendInfo> temp = CSingleton<ClientFriend>.Singleton.ListFriend;
            // Only friends marked online are listed, in a new list separate from ClientFriend's.
            m_listFriends = new List<FriendInfo>(temp.FindAll(s => s.IsOnline));
            ResetData(true);
        }

        protected override void GetIdolList()
        {
            // Only the first call asks the server; the list then appears when the invitee message
            // arrives. Later calls show the cached list without a request.
            if (!isInitIdolFriend)
            {
                isInitIdolFriend = true;
                //发消息请求偶像
                CSingleton<ClientSpirit>.Singleton.SendMsgPVPSpriteGetInviteeList();
            }
            else
            {
                m_listFriends = new List<FriendInfo>(m_listIdol);
                ResetData(true);
            }
        }

        protected override void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Each cell gets its index range and the whole displayed list, and picks its own entry
            // from them.
            m_ListCellInvites[wrapIndex].InitData(minIndex, maxIndex, m_listFriends, this);
        }

        List<UI_Cell_Spirit_Fight_InviteItem> m_ListCellInvites = new List<UI_Cell_Spirit_Fight_InviteItem>();
        /// <summary>
        /// Cell components are collected only when the helper has not yet built its pool, so the
        /// list is filled once.
        /// </summary>
        protected override void InitItemPrefab()
        {
            if (!m_ContentHelper.WasInitPrefab)
            {
                var prefabs = m_ContentHelper.PrepareCell(m_CellPrefab);
                for (int i = 0; i < prefabs.Count; ++i)
                {
                    m_ListCellInvites.Add(prefabs[i].GetComponent<UI_Cell_Spirit_Fight_InviteItem>());
                }
            }
        }
    }
}
