/*
 * Shows a small card for a chat participant at a tapped point and forwards the chosen action to
 * UI_ChatExtend. OnShow fills the labels from a FriendInfo and starts the frame and head-photo
 * loads. It then places root beside the point with one arrow and requests the player's full info.
 * The reply arrives through the "GetOtherRoleInfo" messenger listener, which is held only while
 * the component is enabled, and is stored in m_OtherPlayerInfo. Each button hands that value to
 * chatExtend and then hides the card, and ClearIcon releases the loaded frame asset.
 */
using UnityEngine;
using Common;
using Common.Messenger;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 聊天扩展面板点击
    /// </summary>
    public class UI_ChatExtendPanelCtrl : MonoBehaviour
    {
        [SerializeField]
        UITexture texIcon;

        [SerializeField]
        UITexture texFrame;

        [SerializeField]
        UILabel lblVip;

        [SerializeField]
        UILabel lblName;

        [SerializeField]
        UILabel lblLevel;

        [SerializeField]
        UILabel lblID;

        [SerializeField]
        UILabel lblPos;

        [SerializeField]
        UISprite sprMarryFlag;

        [SerializeField]
        GameObject arrowLeft;

        [SerializeField]
        GameObject arrowUp;

        [SerializeField]
        GameObject arrowBottom;

        [SerializeField]
        GameObject root;

        [SerializeField]
        GameObject boxCollider;

        [SerializeField]
        GameObject btn_Chat;

        [SerializeField]
        GameObject btn_AddFriend;

        [SerializeField]
        GameObject btn_Confess;

        [SerializeField]
        GameObject btn_PlayerInfo;

        [SerializeField]
        GameObject btn_SendPresent;

        [SerializeField]
        GameObject btn_FindTa;

        /// <summary>
        /// Reset to null by both OnShow and OnHide, and filled only by OnGetPlayerInfoRes while
        /// root is active.
        /// </summary>
        OtherPlayerInfo m_OtherPlayerInfo = null;

        /// <summary>
        /// Role shown by the current OnShow; the photo callback compares against it so that a slow
        /// load for an earlier player does not overwrite the icon.
        /// </summary>
        uint m_ShowRoleID;

        /// <summary>
        /// Replaced on every OnShow and receives every button action.
        /// </summary>
        UI_ChatExtend chatExtend;

        /// <summary>
        /// 头像框图片资源
        /// </summary>
        MainImageAssetItem frameAsset;

        eChatExtendPanel CurrChatExtendPanel;

        /// <summary>
        /// Awake runs once per component, so each handler is bound once even if the card is shown
        /// many times.
        /// </summary>
        void Awake()
        {
            UIEventListener.Get(boxCollider).onClick = OnClickClose;
            UIEventListener.Get(btn_Chat).onClick = OnClickBtnChat;
            UIEventListener.Get(btn_AddFriend).onClick = OnClickBtnAddFriend;
            UIEventListener.Get(btn_Confess).onClick = OnClickBtnConfess;
            UIEventListener.Get(btn_PlayerInfo).onClick = OnClickBtnPlayerInfo;
            UIEventListener.Get(btn_SendPresent).onClick = OnClickBtnSendPresent;
            UIEventListener.Get(btn_FindTa).onClick = OnClickBtnFindTa;
        }

        void OnEnable()
        {
            // Added on enable and removed on disable so the subscriptions stay paired; a reply
            // sent while the component is disabled is not received.
            Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
        }

        void OnDisable()
        {
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
        }

        /// <summary>
        /// Stores the reply to the request sent at the end of OnShow while the card is shown (hiding
        /// it leaves the component enabled); until it arrives every button passes null to the chat
        /// controller.
        /// </summary>
        void OnGetPlayerInfoRes(OtherPlayerInfo info)
        {
            // An inactive root means the card is hidden, so a late reply is dropped instead of
            // being kept for the next showing.
            if (!root.activeSelf)
            {
                return;
            }
            this.m_OtherPlayerInfo = info;
        }

        public void OnShow(Vector3 pos, FriendInfo info, UI_ChatExtend chatExtend)
        {
            // Clearing first destroys the previous frame asset and empties texFrame, which lets
            // the null check in the new frame callback pass.
            ClearIcon();
            m_ShowRoleID = info.RoleID;
            // Prevents the buttons from forwarding the previous player's info until the new reply
            // arrives.
            this.m_OtherPlayerInfo = null;
            string strFrameName = ItemCommonDef.GetPlayerFrameName(info.frameID);
            frameAsset = new MainImageAssetItem("ItemIcon/", strFrameName, true, false);
            frameAsset.Load(() =>
            {
                // The callback reads the frameAsset field rather than a captured copy, and it
                // fills texFrame only if nothing has been set since ClearIcon.
                if (texFrame.mainTexture == null)
                {
                    texFrame.mainTexture = frameAsset.TexObject;
                }
            });
            PhotoLoadHelp.instance.LoadPhotoHeadItem(ClientPlayer.Singleton.RoleInfo.SereverID, info.RoleID, info.Sex, (PhotoItem _data) =>
            {
                // Only the photo of the player the card still shows.
                if (m_ShowRoleID == info.RoleID)
                {
                    texIcon.mainTexture = _data.texture;
                }
            });
            // For example, VipLevel 5 shows the text "[b]V5[-]"; players with IsHideVIP get no VIP
            // label at all.
            if (info.IsHideVIP)
            {
                lblVip.cachedGameObject.SetActive(false);
            }
            else
            {
                lblVip.cachedGameObject.SetActive(true);
                lblVip.text = string.Format("[b]V{0}[-]", info.VipLevel.ToString());
            }
            lblName.text = info.Name;
            lblLevel.text = string.Format("LV.{0}", info.Level.ToString());
            lblID.text = info.RoleID.ToString();
            lblPos.text = info.CityName;

            // boxCollider is switched on together with root so that a click on it reaches
            // OnClickClose.
            root.SetActive(true);
            boxCollider.SetActive(true);
            // All arrows are turned off first; the branch below turns on exactly one of up or
            // bottom, and arrowLeft stays off.
            arrowLeft.SetActive(false);
            arrowUp.SetActive(false);
            arrowBottom.SetActive(false);
            sprMarryFlag.cachedGameObject.SetActive(false);


            this.chatExtend = chatExtend;
            // Keeps root's own depth so that only x and y follow the tapped point; the offset is
            // then applied in local units.
            pos.z = root.transform.position.z;
            root.transform.position = pos;
            Vector3 offset = Vector3.zero;
            // For example, with pos.y = 0.3 the card gets the up arrow and moves 62 left and 50
            // down; with pos.y = -0.3 it moves 62 left and 373 up with the bottom arrow.
            if (pos.y > 0)
            {
                arrowUp.SetActive(true);
                offset = new Vector3(-62, -50, 0);
            }
            else
            {
                arrowBottom.SetActive(true);
                offset = new Vector3(-62, 373, 0);
            }
            root.transform.localPosition += offset;
            // Sent last, after m_OtherPlayerInfo is reset and root is active, so that the reply
            // passes the activeSelf check and is not cleared afterwards.
            ClientPlayer.Singleton.GetOtherPlayerInfoAsync(info.RoleID);
        }

        public void OnHide()
        {
            root.SetActive(false);
            boxCollider.SetActive(false);
            // Textures and the frame asset are kept until the next OnShow or OnDestroy.
            this.m_OtherPlayerInfo = null;
        }

        void OnClickClose(GameObject go)
        {
            OnHide();
        }

        /// <summary>
        /// Every button handler forwards first and hides second, because OnHide sets
        /// m_OtherPlayerInfo to null.
        /// </summary>
        void OnClickBtnChat(GameObject go)
        {
            chatExtend.PanelClickFriendChat(m_OtherPlayerInfo);
            OnHide();
        }

        void OnClickBtnAddFriend(GameObject go)
        {
            chatExtend.PanelClickAddFriend(m_OtherPlayerInfo);
            OnHide();
        }

        void OnClickBtnConfess(GameObject go)
        {
            chatExtend.PanelClickConfess(m_OtherPlayerInfo);
            OnHide();
        }

        void OnClickBtnPlayerInfo(GameObject go)
        {
            chatExtend.PanelClickShowPlayerInfo(m_OtherPlayerInfo);
            OnHide();
        }

        void OnClickBtnSendPresent(GameObject go)
        {
            chatExtend.PanelClickSendPresent(m_OtherPlayerInfo);
            OnHide();
        }


        void OnClickBtnFindTa(GameObject go)
        {
            chatExtend.PanelClickFindTa(m_OtherPlayerInfo);
            OnHide();
        }


        void OnDestroy()
        {
            // Destroys the frame asset together with the card.
            ClearIcon();
        }

        /// <summary>
        /// Can be called repeatedly: once frameAsset has been set to null, a later call only
        /// empties the two textures.
        /// </summary>
        void ClearIcon()
        {
            texIcon.mainTexture = null;
            texFrame.mainTexture = null;
            if (null != frameAsset)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }
        }
    }
}
