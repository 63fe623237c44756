/*
 * Displays one friend as a cell in the chat extension panel. OnShow fills the name, city, sex icon
 * and background, sets the name colour from online state and sex, positions the VIP badge, then
 * loads the avatar frame and portrait asynchronously. Clicking the portrait area, wired once in
 * Awake, passes the stored friend and the icon's world position to the UI_ChatExtend given in
 * OnShow, so OnShow must run before any click. The cell owns frameAsset and releases it in
 * ClearIcon before each reload and again in OnDestroy.
 */
using System;
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 聊天扩展面板 玩家单元格
    /// </summary>
    public class UI_Cell_ChatExtendPlayer : MonoBehaviour
    {
        [SerializeField]
        private UITexture m_TxIcon;
        [SerializeField]
        private UITexture m_TxFrame; //头像框
        [SerializeField]
        private UILabel m_LabelName;
        [SerializeField]
        private UILabel m_LabelPos;
        [SerializeField]
        private UISprite m_spritePos;
        [SerializeField]
        private UISprite m_SpriteBG; //背景
        [SerializeField]
        private GameObject m_PortraitRoot;//头像
        [SerializeField]
        private UISprite m_SpriteSexIcon;
        [SerializeField]
        private UISprite m_Bg;

        private Sex_Type _Sex;

        private GameObject m_Obj;

        private UI_VIPIcon vipIcon;

        private ClientData.FriendInfo friendInfo;
        private UI_ChatExtend chatExtend;
        private Common.MainImageAssetItem frameAsset; //头像框
        /// <summary>
        /// Looks up gameObject on first access and reuses the cached reference afterwards.
        /// </summary>
        public GameObject cachedGameObject //GameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }

                return m_Obj;
            }
        }
       
        private void Awake()
        {
            // The click handler is registered once here, while OnShow may run many times as the
            // cell is refilled with other friends.
            UIEventListener.Get(m_PortraitRoot).onClick = OnClickBtnPortrait;
        }
        /// <summary>
        /// 根据性别刷新状态
        /// </summary>
        /// <param name="sex"></param>
        private void ShowSex(Sex_Type sex)
        {
            // The sex icon is optional; every value other than Sex_Boy shows the girl icon.
            if(null != m_SpriteSexIcon)
            {
                if(sex == Sex_Type.Sex_Boy)
                {
                    m_SpriteSexIcon.spriteName = "chat_bubble2/gender_boy";
                }
                else
                {
                    m_SpriteSexIcon.spriteName = "chat_bubble2/gender_girl";
                }
            }
        }

        public void OnShow(ClientData.FriendInfo info, UI_ChatExtend chatExtend)
        {
            this.friendInfo = info;
            this.chatExtend = chatExtend;
            this._Sex = friendInfo.Sex;//性别
            this.ShowSex(this._Sex);

            Color color;
            
            // Online friends get a colour and background chosen by sex. Offline friends always get
            // background friend_bg4 and a grey of 144/255, about 0.565 on each channel, whatever
            // their sex.
            if (info.IsOnline)
            {
                color = FriendCommonDef.GetColorBySex(info.Sex);

                if(info.Sex == Sex_Type.Sex_Boy)
                {
                    m_SpriteBG.spriteName = "friend_bg2";
                }
                else
                {
                    m_SpriteBG.spriteName = "friend_bg1";
                }
            }
            else
            {
                m_SpriteBG.spriteName = "friend_bg4";
                color = new Color(144f / 255, 144f / 255, 144f / 255);
            }

            m_LabelName.text = info.Name;
            m_LabelName.color = color;
            m_LabelPos.text = info.CityName;

            // Only an empty string hides the location marker; any other CityName keeps it visible.
            if(info.CityName != "")
            {
                m_spritePos.gameObject.SetActive(true);
            }
            else
            {
                m_spritePos.gameObject.SetActive(false);
            }

            if (!this.friendInfo.IsHideVIP)
            {
                // The VIP icon is created lazily on first need and then reused. When the friend
                // hides VIP it is only deactivated, not destroyed.
                if (vipIcon == null)
                {
                    this.vipIcon = UI_VIPIcon.AddNewVipIcon();
                }
                this.vipIcon.gameObject.SetActive(true);
                // Levels of 10 and above have two digits, so the badge moves 3.5 units further
                // left, to -98.5 instead of -95.
                if (friendInfo.VipLevel > 9)
                {
                    vipIcon.Init(this.friendInfo.VipLevel, this.transform, new Vector3(-98.5f, -30, 0), 0.7f, true);
                }
                else
                {
                    vipIcon.Init(this.friendInfo.VipLevel, this.transform, new Vector3(-95, -30, 0), 0.7f, true);
                }

            }
            else if (vipIcon != null)
            {
                this.vipIcon.gameObject.SetActive(false);
            }
            // Clearing first stops the previous friend's textures from showing while the new ones
            // load, and releases the old frame asset before frameAsset is replaced.
            this.ClearIcon();
            System.String strFrame = ItemCommonDef.GetPlayerFrameName(info.frameID);
            frameAsset = new Common.MainImageAssetItem("ItemIcon/", strFrame, true, false);
            frameAsset.Load(() =>
            {
                // ClearIcon has just nulled the frame texture, so the loaded frame is applied
                // unless something set a texture before the callback ran.
                if (m_TxFrame.mainTexture == null)
                {
                    m_TxFrame.mainTexture = frameAsset.TexObject;
                }
            });
            // Portrait loads by the local player's server ID plus the friend's role ID. The
            // callback only sets the texture if the cell still shows the friend it was requested for.
            Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, info.RoleID, info.Sex, (Common.PhotoItem _data) =>
           {

               if (friendInfo != null && friendInfo.RoleID == info.RoleID)
               {
                   m_TxIcon.mainTexture = _data.texture;
               }

           });
            cachedGameObject.SetActive(true);
        }

        private void OnClickBtnPortrait(GameObject go)
        {
            // Switches the cell background to the selected look before the extend panel opens for
            // this friend.
            m_Bg.spriteName = "chat_bubble2/chat_player_bg";
            chatExtend.CellClickOpenExtendPanel(friendInfo, m_TxIcon.cachedTransform.position);
        }

        private  void OnDestroy()
        {
            // Drops the references to the friend and panel, and releases the frame asset so its
            // texture is not left loaded after the cell is gone.
            friendInfo = null;
            chatExtend = null;
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }
        }

        private void ClearIcon()
        {
            // Clears both textures and releases any frame asset; it is safe to call when nothing
            // is loaded.
            m_TxIcon.mainTexture = null;
            m_TxFrame.mainTexture = null;
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }
        }
    }
}
