/*
 * Fills one row of the dance group's online member list and handles its add-friend and chat
 * buttons. InitInfo copies a member's name, VIP badge, post, level and build value into the
 * labels. It also records whether the row is the local player; the click handlers use that record
 * and the stored member. Adding a friend runs blacklist, list-size, friendship and
 * pending-application checks before sending a request to the server. When the other player has
 * already applied, their application can be accepted instead.
 */
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using Common.Messenger;

namespace Modules.UI
{
	public class Ctrl_OnLineMemeber : MonoBehaviour 
	{
        [SerializeField]
        private UILabel nameLbl;
        [SerializeField]
        private UISprite iconSpr;
        [SerializeField]
        private UILabel postNameLbl;
        [SerializeField]
        private UILabel levelLbl;
        [SerializeField]
        private UILabel buildValLbl;
        [SerializeField]
        private GameObject addFriendBtn;
        [SerializeField]
        private GameObject chatBtn;

        private GameObject mObj;
        private UI_VIPIcon vipIcon;
        /// <summary>
        /// Set by InitInfo; both buttons ignore clicks on the local player's own row.
        /// </summary>
        private bool isSelf;
        private DanceGroupMember CurrData;

        public GameObject CachedGameObject
        {
            get
            {
                if (null == mObj)
                {
                    mObj = gameObject;
                }
                return mObj;
            }
        }

        private void Awake()
        {
            UIEventListener.Get(addFriendBtn).onClick = ClickAddFriendBtn;
            UIEventListener.Get(chatBtn).onClick = ClickChatBtn;
        }

        public void InitInfo(DanceGroupMember data)
        {
            // A null member is ignored, so the row keeps showing whatever it held before.
            if (null != data)
            {
                CurrData = data;

                // A VIP level of zero or a hidden VIP status resets an existing badge to level 0.
                // The badge is created only on the first visible VIP level and is reused after
                // that.
                if (0 != data.m_nVipLev && false == data.m_bHideVIP)
                {
                    if (null == vipIcon)
                    {
                        vipIcon = UI_VIPIcon.AddNewVipIcon(data.m_nVipLev, nameLbl.cachedTransform, new Vector3(-95, -4, 0), 0.8f, false);
                    }
                    else
                    {
                        vipIcon.SetVipLevel(data.m_nVipLev);
                    }
                }
                else if (null != vipIcon)
                {
                    vipIcon.SetVipLevel(0);
                }

                nameLbl.text = data.m_strName;
                nameLbl.color = data.m_nSex == (int)Sex_Type.Boy ? ChatCommonDef.NameColor_Boy : ChatCommonDef.NameColor_Girl;   

                DanceGroupTitle titleInfo = CSingleton<ClientDanceRegiment>.Singleton.GetTitleInfoById(data.m_nTitleId);
                // A title from the regiment's title list wins. When none is found, titles 1 to 3
                // fall back to the position name in the jurisdiction config, and for any other id
                // the post label keeps its current text.
                if (titleInfo == null)
                {
                    if (data.m_nTitleId == 1u
                        || data.m_nTitleId == 2u
                        || data.m_nTitleId == 3u)
                    {
                        Item_t_dance_company_jurisdiction dcInfo = Config_t_dance_company_jurisdiction.Singleton.GetConfig(data.m_nTitleId);
                        if (dcInfo != null)
                        {
                            postNameLbl.text = dcInfo.f_PositionName;
                        }
                    }
                }
                else
                {
                    postNameLbl.text = titleInfo.m_strName;
                }

                levelLbl.text = data.m_nLev.ToString();
                buildValLbl.text = data.m_nTotalBuild.ToString();

                isSelf = data.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                // On the player's own row both buttons are tinted black; on every other row they
                // are white.
                Color tipColor = isSelf ? Color.black : Color.white;

                addFriendBtn.GetComponent<UISprite>().color = tipColor;
                chatBtn.GetComponent<UISprite>().color = tipColor;

                CachedGameObject.SetActive(true);
            }
        }

        private void ClickAddFriendBtn(GameObject go)
        {
            if (true == isSelf)
            {
                return;
            }

            if (null != CurrData)
            {
                // Checks run in a fixed order, and each failing check shows its message and stops.
                // The order is: blacklist, full friend list, already a friend, then an application
                // from this player already pending.
                if(CSingleton<ClientFriend>.Singleton.IsInBlackList(CurrData.m_nRoleID))
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
                    return;
                }
                
                if (true == CSingleton<ClientFriend>.Singleton.IsFriendListFull())
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Friend_Count_Limit"), null, null);
                    return;
                }

                if (true == CSingleton<ClientFriend>.Singleton.IsFriend(CurrData.m_nRoleID))
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Friend_AlreadyFriend"), null, null);
                    return;
                }
                else if (true == CSingleton<ClientFriend>.Singleton.IsFriendApplying(CurrData.m_nRoleID))
                {
                    // If this player has already applied, confirming accepts their application
                    // instead of sending a new one.
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Friend_AlreadyFriendApply"), 
                        MsgBoxCallBackOK_AcceptApply, 
                        null, 
                        null);
                    return;
                }

                // The wait indicator stays up until the server answers; the callback hides it on
                // both the success and failure paths.
                UIMessageMgr.ShowMsgWait(true, "");

                GameMsg_C2S_FriendApplication msg = new GameMsg_C2S_FriendApplication();
                msg.m_RoleID = CurrData.m_nRoleID;

                Common.AppInterface.ClientHandle.SendMsgFriendApply(msg, (GameMsg_S2C_FriendApplicationRes res) =>
                {
                    UIMessageMgr.ShowMsgWait(false, "");

                    // A result of 0 means success, and the name is wrapped in a blue or pink color
                    // tag by sex. Any other result shows the server's m_strResult as a
                    // localization key.
                    if (res.m_nResult == 0)
                    {
                        string userStr = string.Format(Localization.Get(CurrData.m_nSex == (int)Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]"), CurrData.m_strName);
                        UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("Custom.37"), userStr), null, null);
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_strResult), null, null);
                    }
                });
            }
        }

        /// <summary>
        /// Sends the acceptance for the stored member. On success, the name and sex shown come from
        /// the local friend list entry rather than from the row's member. On failure, the server's
        /// m_StrRes is shown as a localization key.
        /// </summary>
        private void MsgBoxCallBackOK_AcceptApply()
        {
            UIMessageMgr.ShowMsgWait(true, "");

            GameMsg_C2S_AcceptApplication msg = new GameMsg_C2S_AcceptApplication();
            msg.m_RoleID = CurrData.m_nRoleID;

            Common.AppInterface.ClientHandle.SendMsgFriendAcceptApply(msg, 
                (GameMsg_S2C_AcceptApplicationSuc sucRes) => {
                UIMessageMgr.ShowMsgWait(false, "");
                FriendInfo info = CSingleton<ClientFriend>.Singleton.GetFriend(CurrData.m_nRoleID);
                string userStr = string.Format(Localization.Get(info.Sex == Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]"), info.Name);
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("Friend_AddFriendSuc"), userStr), null, null);
            },
                (GameMsg_S2C_AcceptApplicationFail failedRes) => {
                UIMessageMgr.ShowMsgWait(false, "");
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(failedRes.m_StrRes), null, null);
            });
        }

        private void ClickChatBtn(GameObject go)
        {
            if (true == isSelf)
            {
                return;
            }
            else if(CSingleton<ClientFriend>.Singleton.IsInBlackList(CurrData.m_nRoleID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
                return;
            }
            // The member is stored on the regiment singleton before the chat window opens.
            CSingleton<ClientDanceRegiment>.Singleton.currDGMember = CurrData;
            // The VIP level is narrowed to ushort and the sex integer is cast to Sex_Type for the
            // chat parameters.
            ClientData.ChatParam param = new ClientData.ChatParam(
                CurrData.m_nRoleID,
                CurrData.m_strName,
                (ushort)CurrData.m_nVipLev,
                CurrData.m_bHideVIP, 
                (ClientData.Sex_Type)CurrData.m_nSex,
                false);
            UIManager.ShowUISync(
                UIFlag.ui_world,
                UIFlag.ui_chat,
                UIFlag.ui_dance_base,
                false,
                param, 
                UIFlag.ui_dance_base);
        }
    }
}
