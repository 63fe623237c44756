/*
 * Shows one player's name, VIP badge, avatar and frame in a dance group list, and reports a tap on
 * the avatar to the owning UI_DanceRegimentWnd with the stored role id. Show must run before any
 * tap, since it sets that window and role id. Hide and each new Show first release the previous
 * frame asset and textures.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_DGPlayerInfo : MonoBehaviour
    {
        [SerializeField]
        private UITexture txIcon;

        [SerializeField]
        private UITexture txFrame;

        [SerializeField]
        private UILabel lblName;
        
        [SerializeField]
        private GameObject selectObj;

        /// <summary>
        /// Created for the first VIP player shown and then reused; for a non-VIP player it is set
        /// to level 0 instead of destroyed.
        /// </summary>
        private UI_VIPIcon m_vipIcon;
        private MainImageAssetItem frameAsset;
        private GameObject m_Obj;

        private UI_DanceRegimentWnd wnd;

        private uint roleID;

        void Awake()
        {
            UIEventListener.Get(txIcon.cachedGameObject).onClick = OnClickIcon;
        }

        public GameObject cachedGameObject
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
            
        public void Show(RoomPlayerData player, UI_DanceRegimentWnd wnd)
        {
            selectObj.SetActive(false);
            this.wnd = wnd;
            roleID = player.roleId;
            lblName.text = player.roleName;
            lblName.color = FriendCommonDef.GetColorBySex(player.sextype);
            // A VIP name shifts right to x 20, with the badge placed 32 to the left of the label;
            // otherwise the name sits at x -27.
            if (player.vipLevel > 0 && !player.isHideVip)
            {
                lblName.cachedTransform.localPosition = new Vector3(20, 0, 0);
                if (m_vipIcon == null)
                {
                    m_vipIcon = UI_VIPIcon.AddNewVipIcon(player.vipLevel, lblName.cachedTransform, new Vector3(-32, 0, 0));
                }
                else
                {
                    m_vipIcon.SetVipLevel(player.vipLevel);
                }
            }
            else
            {
                lblName.cachedTransform.localPosition = new Vector3(-27, 0, 0);
                if (m_vipIcon != null)
                {

                    m_vipIcon.SetVipLevel(0);
                }
            }

            ClearTxIcon();
            string frameName = ItemCommonDef.GetPlayerFrameName(player.FrameID);
            frameAsset = new MainImageAssetItem("ItemIcon/", frameName, true, false);
            // The frame texture loads asynchronously and is only applied if txFrame is still empty
            // when the load completes.
            frameAsset.Load(() =>
            {
                if (txFrame.mainTexture == null)
                {

                    txFrame.mainTexture = frameAsset.TexObject;
                }
            });
            GameHelper.LoadEffect_DynamicFrame(player.FrameID, txFrame, txIcon, new Vector3(0, -1, 0));
            // The head photo is requested with the local player's server id and the shown player's
            // role id and sex; the callback sets the avatar when it arrives.
            PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,player.roleId,player.sextype, (PhotoItem _data) =>
                {
                    txIcon.mainTexture = _data.texture;
                });
        }

        public void Hide()
        {
            ClearTxIcon();
        }

        /// <summary>
        /// Destroys the frame asset and clears both textures, so a reused cell does not keep the
        /// previous player's images; it also unloads the dynamic frame effect.
        /// </summary>
        private void ClearTxIcon()
        {
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }
            txFrame.mainTexture = null;
            txIcon.mainTexture = null;
            GameHelper.UnLoadEffect_DynamicFrame();
        }

        private void OnClickIcon(GameObject go)
        {
            wnd.OnClickPlayerIcon(roleID);
        }
    }
}
