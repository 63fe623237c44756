/*
 * Shows one dance group member, passed as RedefineDanceGroupMember, with head photo, frame, name,
 * level and VIP icon. It offers chat, details, add friend, change post and kick actions. Change
 * post and kick are visible only when the viewing player holds the AssignTitle or KickMember
 * right. When the member is the viewer, the chat, friend, post and kick buttons are tinted black
 * and do nothing. Kicking goes through a rights check, a confirmation and a request behind a wait
 * indicator. KickOutRes then reports a nonzero code, hides the window and clears the indicator.
 */
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_DanceGroupViewInformation : UIWndBase
    {
        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private UITexture iconTex;
        [SerializeField]
        private UITexture frameTex;
        [SerializeField]
        private UILabel nameLbl;
        [SerializeField]
        private UILabel levelLbl;

        [SerializeField]
        private UISprite chatBtn;
        [SerializeField]
        private GameObject detailInfoBtn; //详细信息
        [SerializeField]
        private UISprite addFriendBtn; //添加好友
        [SerializeField]
        private UISprite changePostBtn;
        [SerializeField]
        private UISprite kickOutBtn;

        private MainImageAssetItem frameAsset;
        private UI_VIPIcon vipIcon;
        /// <summary>
        /// True when the shown member is the local player; set on every show that has member data.
        /// </summary>
        private bool CurrIsSelf;
        /// <summary>
        /// Kept across shows, so a show without ExData reuses the previous member.
        /// </summary>
        RedefineDanceGroupMember memberData;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_view_information;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Messenger<GameMsg_S2C_DanceGroup_KickMemberRes>.RemoveListener("DanceGroupKickMemberRes", KickOutRes);
            ClearTxIcon();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            Messenger<GameMsg_S2C_DanceGroup_KickMemberRes>.AddListener("DanceGroupKickMemberRes", KickOutRes);
            if (wndData != null && wndData.ExData != null)
            {
                memberData = wndData.ExData as RedefineDanceGroupMember;
            }
            if (memberData != null)
            {
                uint roleid = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                CurrIsSelf = roleid == memberData.memberInfo.m_nRoleID;
                // Black marks the buttons that are inert for the player's own entry; white is used
                // for other members.
                Color color = CurrIsSelf ? Color.black : Color.white;
                chatBtn.color = color;
                addFriendBtn.color = color;
                changePostBtn.color = color;
                kickOutBtn.color = color;

                // A hidden VIP level is passed as 0. The icon is created on the first show and
                // updated afterwards.
                int vip = !memberData.memberInfo.m_bHideVIP ? memberData.memberInfo.m_nVipLev : 0;
                // The VIP icon is added on the first show and only updated on later ones.
                if (vipIcon == null)
                    vipIcon = UI_VIPIcon.AddNewVipIcon(vip, levelLbl.cachedTransform, new Vector3(22f, -30f, 0f), 0.8f);
                else
                    vipIcon.SetVipLevel(vip);

                // Rights are checked for the viewer's role ID, not the shown member's.
                bool bl = CSingleton<ClientDanceRegiment>.Singleton.HasRight(roleid, ePosJurisdiction.AssignTitle);
                changePostBtn.cachedGameObject.SetActive(bl);

                bl = CSingleton<ClientDanceRegiment>.Singleton.HasRight(roleid, ePosJurisdiction.KickMember);
                kickOutBtn.cachedGameObject.SetActive(bl);

                // Clearing first destroys the previous frame asset and drops the old photo before
                // loading the new member's images.
                ClearTxIcon();
                PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,memberData.memberInfo.m_nRoleID,
                    (ClientData.Sex_Type)memberData.memberInfo.m_nSex, (_data) =>
                    {
                        iconTex.mainTexture = _data.texture;
                    });
                string playerFrame = ItemCommonDef.GetPlayerFrameName(memberData.memberInfo.m_nHeadFrame);
                // The frame asset is kept in frameAsset so that ClearTxIcon can destroy it later.
                frameAsset = new MainImageAssetItem("ItemIcon/", playerFrame);
                frameAsset.Load(() => { frameTex.mainTexture = frameAsset.TexObject; });
                nameLbl.text = memberData.memberInfo.m_strName;
                string lv = string.Format("LV.{0}", memberData.memberInfo.m_nLev);
                levelLbl.text = lv;

                bl = CSingleton<ClientDanceRegiment>.Singleton.HasRight(roleid, ePosJurisdiction.KickMember);
                kickOutBtn.cachedGameObject.SetActive(bl);
            }
        }

        private void ClearTxIcon()
        {
            iconTex.mainTexture = null;
            // iconTex is always cleared, but frameTex only when a frame asset exists.
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
                frameTex.mainTexture = null;
            }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
            UIEventListener.Get(chatBtn.cachedGameObject).onClick = ClickChatBtn;
            UIEventListener.Get(detailInfoBtn).onClick = ClickInfoBtn;
            UIEventListener.Get(addFriendBtn.cachedGameObject).onClick = ClickAddFriendBtn;
            UIEventListener.Get(changePostBtn.cachedGameObject).onClick = ClickChangePostBtn;
            UIEventListener.Get(kickOutBtn.cachedGameObject).onClick = ClickKickOutBtn;
        }

        private void ClickCloseBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        private void ClickChatBtn(GameObject go)
        {
            if (CurrIsSelf)
            {
                return;
            }
            // A blacklisted member gets a tip instead of a chat window.
            if (CSingleton<ClientFriend>.Singleton.IsInBlackList(memberData.memberInfo.m_nRoleID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
                return;
            }
            ChatParam param = new ChatParam(memberData.memberInfo.m_nRoleID, memberData.memberInfo.m_strName,
                (ushort)memberData.memberInfo.m_nVipLev, memberData.memberInfo.m_bHideVIP, (Sex_Type)memberData.memberInfo.m_nSex, false);
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.ui_world, false, param, UIFlag.none);
        }

        private void ClickInfoBtn(GameObject go)
        {
            uint id = memberData.memberInfo.m_nRoleID;
            // The player's own entry opens the personal info window; a member who is not
            // blacklisted opens the other-player window. Either way this window closes, while a
            // blacklisted member only gets a tip and the window stays open.
            if (id == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                UI_PersonalInfoNewWnd.Create();
                Close();
                return;
            }
            if (CSingleton<ClientFriend>.Singleton.IsInBlackList(id))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
                return;
            }
            UI_OtherPlayerInfoNewWnd.Create(UIFlag.none, id, UIFlag.none);
            Close();
        }

        private void ClickAddFriendBtn(GameObject go)
        {
            if (CurrIsSelf)
            {
                return;
            }
            if (CSingleton<ClientFriend>.Singleton.IsInBlackList(memberData.memberInfo.m_nRoleID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
                return;
            }
            CSingleton<ClientFriend>.Singleton.FriendApply(memberData.memberInfo.m_nRoleID, (Sex_Type)memberData.memberInfo.m_nSex, memberData.memberInfo.m_strName);
        }

        private void ClickChangePostBtn(GameObject go)
        {
            if (CurrIsSelf)
            {
                return;
            }
            else
            {
                // The member data is passed on to the post transfer window.
                UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_transfor_post, UIFlag.none, false, memberData, UIFlag.none);
            }

        }

        private void ClickKickOutBtn(GameObject go)
        {
            if (CurrIsSelf)
            {
                return;
            }
            if (memberData == null)
            {
                return;
            }
            // The right is checked again at click time, after the button's visibility was set on
            // show.
            if (!CSingleton<ClientDanceRegiment>.Singleton.HasRight(
                CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, ePosJurisdiction.KickMember))
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_NotEnoghtRight");
                return;
            }
            UIMessageMgr.ShowMessageBoxOKCancel(
                string.Format(Localization.Get("DanceGroup_IsKickOutMember"), memberData.memberInfo.m_strName),
                () =>
                {
                    // Runs only on OK: it sends the kick for the member's role ID and raises the
                    // wait indicator, which KickOutRes clears.
                    CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupKickMember(memberData.memberInfo.m_nRoleID);
                    UIMessageMgr.ShowMsgWait(true);
                }, null, null);
        }

        private void KickOutRes(GameMsg_S2C_DanceGroup_KickMemberRes msg)
        {
            // A nonzero code is shown as tip text. The window hides whatever the result, including
            // when msg is null.
            if (msg != null && !msg.m_nMsgCode.Equals(0))
            {
                UIMessageMgr.ShowMessageTips(msg.m_nMsgCode.ToString());
            }
            UIManager.HideUIWnd(UIID);
            UIMessageMgr.ShowMsgWait(false);
        }
    }
}
