/*
 * Fills one friend-list cell from a ClientData.FriendInfo. Show first picks a text colour and
 * style from the online state, then fills the name, level, constellation, city, VIP badge and
 * DGName labels, and last starts an asynchronous head-photo load. The cell can be shown again for
 * another friend: the VIP icon is created once and then updated, and the photo texture is cleared
 * before each new load.
 */
using UnityEngine;
using System.Collections.Generic;
using Modules.UI;

namespace Modules.UI
{   
    public class UI_CellFriendInfo : MonoBehaviour
    {
        [SerializeField]
        private UITexture       m_TxIcon;                   // 图标
        
        [SerializeField]
        private UILabel         m_LabelName;                // 昵称
        
        [SerializeField]
        private UILabel         m_LabelLevel;               // 等级
        
        [SerializeField]
        private UILabel         m_OfflineTime;              // 下线时间
        
        [SerializeField]
        private UILabel         m_LabelPos;                 // 地点

        [SerializeField]
        private UISprite        m_SpritePos;                // 地点的位置

        [SerializeField]
        private UILabel         m_LblDGName;                // 舞团名称

        [SerializeField]
        private UISprite        m_SpriteStar;               // 星座

        private UI_VIPIcon vipIcon;

        /// <summary>
        /// The colour picked in the online or offline branch is applied to the name and level
        /// labels below. Online uses the friend's sex colour and hides the offline-time label.
        /// Offline uses a fixed grey, shows the left time, and darkens the star sprite and the
        /// portrait.
        /// </summary>
        public void Show(ClientData.FriendInfo friendInfo)
        {
            Color color;
            if (friendInfo.IsOnline)
            {
                color = ClientData.FriendCommonDef.GetColorBySex(friendInfo.Sex);
                m_SpritePos.spriteName = "pos_1";
                m_OfflineTime.cachedGameObject.SetActive(false);
                m_LabelPos.color = Color.black;
                m_SpriteStar.color = Color.white;
                m_TxIcon.color = Color.white;
            }
            else
            {
                m_SpritePos.spriteName = "pos_2";
                m_OfflineTime.cachedGameObject.SetActive(true);

                // LeftTime is cast to int before it is formatted.
                m_OfflineTime.text = ClientData.FriendCommonDef.GetPlayerLeftTime((int)friendInfo.LeftTime);
                color = new Color32(85, 85, 85, 255);
                m_LabelPos.color = color;
                m_SpriteStar.color = Color.black;
                m_TxIcon.color = Color.black;
            }

            // Comment replaces Name whenever Comment is not exactly the empty string.
            bool isMod = friendInfo.Comment != "";
            m_LabelName.color = color;
            m_LabelName.text = isMod ? friendInfo.Comment : friendInfo.Name;

            m_LabelLevel.color = color;
            m_LabelLevel.text = string.Format(Localization.Get("All_PlayerLevel"), friendInfo.Level.ToString());

            m_SpriteStar.spriteName = "constellation/" + friendInfo.Constellation.ToString();
            m_LabelPos.text = string.IsNullOrEmpty(friendInfo.CityName) ? Localization.Get("PersonInfoDefaultCity") : friendInfo.CityName;

            // The badge appears only for a nonzero VIP level that is not hidden. The icon is
            // created on the first such Show and reused afterwards. Hiding it sets its level to 0
            // rather than destroying it, and the name label moves between x -58 (badge) and x -100
            // (no badge).
            if(friendInfo.VipLevel != 0 && !friendInfo.IsHideVIP)
            {
                if(vipIcon == null)
                {
                    vipIcon = UI_VIPIcon.AddNewVipIcon((int)friendInfo.VipLevel, m_LabelName.cachedTransform, new Vector3(-30, -3, 0), 0.7f);
                }else
                {
                    vipIcon.SetVipLevel((int)friendInfo.VipLevel);
                }
                
                m_LabelName.cachedTransform.localPosition = new Vector3(-58, 16, 0);
            }else
            {
                m_LabelName.cachedTransform.localPosition = new Vector3(-100, 16, 0);
                if(vipIcon != null)
                {
                    vipIcon.SetVipLevel(0);
                }
            }
            
            if (string.IsNullOrEmpty(friendInfo.DGName))
            {
                m_LblDGName.text = Localization.Get("All_NoGroup");
            }
            else
            {
                m_LblDGName.text = friendInfo.DGName;
            }

            // The old texture is removed first, so the previous friend's photo does not stay
            // visible while the new one loads. The photo is looked up with the local player's
            // server ID together with the friend's role ID and sex.
            ClearTxIcon();
            Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID, friendInfo.RoleID, friendInfo.Sex, (Common.PhotoItem _data) =>
            {
                m_TxIcon.mainTexture = _data.texture;
            });
        }

        private Dictionary<uint, Texture2D> m_dicTextures = new Dictionary<uint, Texture2D>();

        /// <summary>
        /// Takes the texture off the portrait and releases the dictionary. The null check lets this
        /// be called more than once.
        /// </summary>
        public void ClearTxIcon()
        {
            m_TxIcon.mainTexture = null;
            if(m_dicTextures != null)
            {
                m_dicTextures.Clear();
                m_dicTextures = null;
            }
        }
    }
}
