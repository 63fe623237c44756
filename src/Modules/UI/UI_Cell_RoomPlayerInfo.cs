/*
 * Shows one player in a room: portrait, frame, a name coloured by sex, and a VIP icon when the
 * player has VIP and does not hide it. The portrait and the static frame load asynchronously, and
 * a dynamic frame effect is loaded under a fixed ID that ClearTxIcon unloads. roleID ties the cell
 * to its player: it guards late portrait callbacks, decides which cell RefreshPlayerInfo updates
 * and lets a portrait click look the player up in the current room.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using ClientData;
using JallaRa.Network.Utility;
using Common;

namespace Modules.UI
{
    public class UI_Cell_RoomPlayerInfo : MonoBehaviour
    {
        [SerializeField] private UITexture txIcon;
        [SerializeField] private UITexture txFrame;
        [SerializeField] private UILabel lblName;

        /// <summary>
        /// Created the first time a VIP player is shown and reused after that; for a player without
        /// VIP it is set to level 0 rather than removed.
        /// </summary>
        private UI_VIPIcon m_vipIcon;
        private Common.MainImageAssetItem frameAsset;
        private GameObject m_Obj;
        private uint roleID = 0;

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

        public void Show(RoomPlayerData player)
        {
            roleID = player.roleId;
            lblName.text = player.roleName;
            lblName.color = FriendCommonDef.GetColorBySex(player.sextype);
            // Clearing first removes the previous player's frame, portrait and effect before the
            // new loads begin.
            ClearTxIcon();
            if (player.vipLevel > 0 && !player.isHideVip)
            {
                // With a VIP icon, the name moves right to x 20 and the icon sits at x -32
                // relative to the name; without one, the name goes back to x -27.
                lblName.cachedTransform.localPosition = new Vector3(20, 0, 0);
                if (m_vipIcon == null)
                {
                    m_vipIcon = UI_VIPIcon.AddNewVipIcon((int)player.vipLevel,
                        lblName.cachedTransform, new Vector3(-32, 0, 0), 0.8f);
                }
                else
                {
                    m_vipIcon.SetVipLevel((int)player.vipLevel);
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

            string frame = ItemCommonDef.GetPlayerFrameName(player.FrameID);
            frameAsset = new MainImageAssetItem("ItemIcon/", frame, true);
            frameAsset.Load(() =>
            {
                // The static frame is applied only if txFrame is still empty when the load ends.
                if (txFrame.mainTexture == null)
                {
                    txFrame.mainTexture = frameAsset.TexObject;
                }
            });

            // The id 553 passed here is the same one that UnLoadEffect_DynamicFrame releases in
            // ClearTxIcon.
            GameHelper.LoadEffect_DynamicFrame(player.FrameID, txFrame, txIcon, new Vector3(0.0f, -1.0f, 0.0f), 553);

            // The photo callback may arrive after this cell has been reassigned or hidden; it
            // writes to the texture only if the cell still shows the same player.
            uint photoRoleId = player.roleId;
            PhotoLoadHelp.instance.LoadPhotoHeadItem(
                CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID,
                player.roleId,
                player.sextype,
                (PhotoItem _data) =>
                {
                    if (roleID != photoRoleId)
                        return;
                    txIcon.mainTexture = _data.texture;
                });

        }

        public void Hide()
        {
            ClearTxIcon();
            // A zero roleID makes pending portrait callbacks skip this cell and makes
            // RefreshPlayerInfo ignore it.
            roleID = 0;
        }
        private void ClearTxIcon()
        {
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }

            txFrame.mainTexture = null;
            txIcon.mainTexture = null;
            GameHelper.UnLoadEffect_DynamicFrame(553);
        }

        public void RefreshPlayerInfo(uint _roleId)
        {
            // Only an active cell that shows this role refreshes. The name and VIP state are read
            // again from the current room, while the portrait and the frame stay as they are.
            if (cachedGameObject.activeSelf == true && roleID == _roleId)
            {
                RoomPlayerData roomData = CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(roleID);
                lblName.text = roomData.roleName;
                if (roomData.vipLevel > 0 && !roomData.isHideVip)
                {
                    lblName.cachedTransform.localPosition = new Vector3(20, 0, 0);
                    if (m_vipIcon == null)
                    {
                        m_vipIcon = UI_VIPIcon.AddNewVipIcon((int)roomData.vipLevel,
                            lblName.cachedTransform, new Vector3(-32, 0, 0), 0.8f);
                    }
                    else
                    {
                        m_vipIcon.SetVipLevel((int)roomData.vipLevel);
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
            }
        }

        private void OnClickIcon(GameObject go)
        {
            // Nothing opens when the room lookup returns null.
            RoomPlayerData _data = CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(roleID);
            if (_data != null)
                UIManager.ShowUISync(UIFlag.ui_quick_action, _data);
        }
    }
}
