/*
 * Shows one friend's entry in a courtyard player list (name, gender icon, avatar with frame and
 * frame effect, player level, VIP icon, courtyard level) and sends a home-visit check when its
 * visit button is clicked. InitData picks the entry at index min or hides the cell when min is
 * past the end of the list, then Load fills the cell. Load first clears the textures and frame
 * effect left by the previous fill, so one cell can be refilled many times. playerID holds the
 * role ID of the latest fill; it filters late avatar callbacks and is read by the visit click.
 * isCreated and vipPrefab track this cell's VIP icon across fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using JallaRa.Network.Utility;
using UnityEngine.EventSystems;
using Common;
using Modules.UI;
using UnityEngine.SceneManagement;
using JallaRa;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 内容描述：玩家选项
    /// </summary>
    public class UI_Cell_Player : MonoBehaviour
    {
        /// <summary>
        /// 玩家信息
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("m_playerName")]
        [SerializeField]
        private UILabel m_playerName;
        [UnityEngine.Serialization.FormerlySerializedAs("m_playerAvatar")]
        [SerializeField]
        private UITexture m_playerAvatar;
        [UnityEngine.Serialization.FormerlySerializedAs("m_avatarFrame")]
        [SerializeField]
        private UITexture m_avatarFrame;
        [UnityEngine.Serialization.FormerlySerializedAs("m_gender")]
        [SerializeField]
        private UISprite m_gender;
        [UnityEngine.Serialization.FormerlySerializedAs("m_playerLevel")]
        [SerializeField]
        private UILabel m_playerLevel;
        [UnityEngine.Serialization.FormerlySerializedAs("m_vipLevel")]
        [SerializeField]
        private GameObject m_vipLevel;
        [UnityEngine.Serialization.FormerlySerializedAs("m_courtyardLevel")]
        [SerializeField]
        private UILabel m_courtyardLevel;
        [UnityEngine.Serialization.FormerlySerializedAs("m_isRipe")]
        [SerializeField]
        private GameObject m_isRipe;

        /// <summary>
        /// Frame texture asset of the current fill; ClearTxIcon destroys it and sets it to null
        /// before the next fill and on destroy.
        /// </summary>
        private MainImageAssetItem frameAsset;
        /// <summary>
        /// 拜访
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("btn_visit")]
        [SerializeField]
        private GameObject btn_visit;

        /// <summary>
        /// Gender of the current entry, passed to the head-photo loader.
        /// </summary>
        private Sex_Type gender;
        /// <summary>
        /// True while vipPrefab refers to a VIP icon created by this cell; Load keeps the two in
        /// step.
        /// </summary>
        private bool isCreated;
        private UI_VIPIcon vipPrefab;
        /// <summary>
        /// Role ID of the latest Load; it stays 0 until the first Load, and OnClickVisit ignores
        /// clicks while it is 0.
        /// </summary>
        private uint playerID;

        /// <summary>
        /// 初始化
        /// </summary>
        void Awake()
        {
            // The handler is bound once per instance, so refilling the cell with Load does not add
            // more click handlers.
            UIEventListener.Get(btn_visit).onClick = OnClickVisit;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="cells"></param>
        public void InitData(int min, int max, List<JallaRa.HomeFriendsInfo> cells, UI_Courtyard_Playerlist uI_Courtyard)
        {
            JallaRa.HomeFriendsInfo info;

            // An index at or past the end of the list has no data, so the cell is hidden instead
            // of showing the previous entry's contents.
            if (min >= cells.Count)
            {
                HideItem();
                return;
            }

            info = cells[min];

            ResetData(info, uI_Courtyard);
        }

        /// <summary>
        /// 重新赋值
        /// </summary>
        /// <param name="info"></param>
        /// <param name="wnd"></param>
        void ResetData(JallaRa.HomeFriendsInfo info, UI_Courtyard_Playerlist wnd)
        {
            Load(info);
        }

        /// <summary>
        /// 隐藏显示
        /// </summary>
        public void HideItem()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 加载
        /// </summary>
        public void Load(JallaRa.HomeFriendsInfo info)
        {
            // Releases the previous fill's frame asset, textures and effect before any new loads
            // start.
            ClearTxIcon();

            m_playerName.text = info.m_strFriendName;
            playerID = info.m_nFriendRoleID;
            // Only the value 1 gives the female icon; any other value, including 0, is shown as
            // male.
            if (info.m_nFriendSex == 1)
            {
                gender = Sex_Type.Girl;
                m_gender.spriteName = "icon_female";
            }
            else
            {
                gender = Sex_Type.Boy;
                m_gender.spriteName = "icon_male";
            }

            string _frameName = ItemCommonDef.GetPlayerFrameName(info.m_nFriendHeadFrame);
            frameAsset = new MainImageAssetItem("ItemIcon/", _frameName, true, false);
            frameAsset.Load(() =>
            {
                // The frame texture is assigned only if nothing has set one since ClearTxIcon
                // cleared it.
                if (m_avatarFrame.mainTexture == null)
                {
                    m_avatarFrame.mainTexture = frameAsset.TexObject;
                }
            });

            // The constant 551 passed here must match the one passed to UnLoadEffect_DynamicFrame
            // in ClearTxIcon, or the effect is not unloaded.
            GameHelper.LoadEffect_DynamicFrame(info.m_nFriendHeadFrame, m_avatarFrame, m_playerAvatar, new Vector3(0, 0, 0), 551);
            
            PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID,
                info.m_nFriendRoleID, gender, _data =>
                {
                    // info belongs to this call while playerID belongs to the latest Load. A photo
                    // that arrives after the cell was refilled with another role is therefore
                    // dropped instead of overwriting the new avatar.
                    if (info.m_nFriendRoleID == playerID)
                    {
                        m_playerAvatar.mainTexture = _data.texture;
                    }
                }
            );


            // For example, level 25 gives "Lv. 25".
            m_playerLevel.text = string.Format("Lv. {0}", info.m_nFriendLevel.ToString());

            // The VIP icon is shown only for a non-zero VIP level that the entry does not hide.
            if (info.m_nFriendVIPLevel != 0 && !info.m_bHideVIP)
            {
                if (!isCreated)
                {
                    vipPrefab = UI_VIPIcon.AddNewVipIcon((int)info.m_nFriendVIPLevel,
                        m_vipLevel.transform, Vector3.zero, 0.6f, false);
                    isCreated = true;
                }
                else
                {
                    // The old icon is destroyed before a new one is added, so this cell never
                    // leaves two icons under m_vipLevel.
                    DestroyImmediate(vipPrefab.gameObject);
                    vipPrefab = UI_VIPIcon.AddNewVipIcon((int)info.m_nFriendVIPLevel,
                        m_vipLevel.transform, Vector3.zero, 0.6f, false);
                }
            }
            else
            {
                // When the new entry has no visible VIP, an icon from an earlier fill is removed
                // and the flag is reset.
                if (isCreated)
                {
                    DestroyImmediate(vipPrefab.gameObject);
                    isCreated = false;
                }
            }

            m_courtyardLevel.text = string.Format("Lv. {0}", info.m_nFriendHomeLevel.ToString());
        }

        /// <summary>
        /// 拜访
        /// </summary>
        /// <param name="go"></param>
        void OnClickVisit(GameObject go)
        {
            // playerID 0 means no entry has been loaded yet, so no visit request is sent.
            if (playerID == 0)
            {
                return;
            }

            CSingleton<ClientData.ClientCourtyard>.Singleton.SendCheckHomeVisit(playerID, null, false);
        }

        /// <summary>
        /// Undoes what Load sets up. Load calls it first so each refill starts empty, and OnDestroy
        /// calls it so the frame asset and effect are released with the cell.
        /// </summary>
        void ClearTxIcon()
        {
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }
            m_playerAvatar.mainTexture = null;
            m_avatarFrame.mainTexture = null;
            GameHelper.UnLoadEffect_DynamicFrame(551);
        }
        void OnDestroy()
        {
            ClearTxIcon();
        }

    }
}
