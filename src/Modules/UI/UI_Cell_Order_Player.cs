/*
 * Shows one friend in a player pick list for courtyard order help, with name, avatar, frame,
 * gender icon, levels and a checkbox. Selection is stored in the ClientCourtyard singleton's
 * selected_playerID and m_playerList collections, so it survives when a cell is reused for another
 * player. The cell's own isSelected flag and check mark are resynced from selected_playerID on
 * each Load.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_Order_Player : MonoBehaviour
    {
        [SerializeField] UILabel m_playerName;
        [SerializeField] UITexture m_playerAvatar;
        [SerializeField] UITexture m_avatarFrame;
        [SerializeField] UISprite m_gender;
        [SerializeField] UILabel m_playerLevel;
        [SerializeField] GameObject m_vipLevel;
        [SerializeField] UILabel m_courtyardLevel;
        [SerializeField] GameObject m_checkBox;
        MainImageAssetItem frameAsset;
        uint playerID;
        Sex_Type gender;
        UI_VIPIcon vipPrefab;
        bool isSelected;
        HomeFriendsInfo playerinfo;
        private void Awake()
        {
            UIEventListener.Get(m_checkBox.gameObject).onClick = OnClickCheckBox;
        }

        /// <summary>
        /// The check mark and flag are flipped first, and then the shared lists decide the action:
        /// an already selected ID is removed along with its info, otherwise both are added.
        /// </summary>
        private void OnClickCheckBox(GameObject go)
        {
            m_checkBox.transform.GetChild(0).gameObject.SetActive(!isSelected);
            isSelected = !isSelected;
            if (CheckIsSelected())
            {
                CSingleton<ClientCourtyard>.Singleton.selected_playerID.Remove(playerID);
                CSingleton<ClientCourtyard>.Singleton.m_playerList.Remove(playerinfo);
            }
            else
            {
                CSingleton<ClientCourtyard>.Singleton.selected_playerID.Add(playerID);
                CSingleton<ClientCourtyard>.Singleton.m_playerList.Add(playerinfo);
            }        
        }

        /// <summary>
        /// Shows cells[min], or hides this cell when min is past the end of the list.
        /// </summary>
        public void InitData(int min, int max, List<HomeFriendsInfo> cells)
        {
            if (min >= cells.Count)
            {
                this.gameObject.SetActive(false);
                return;
            }
            Load(cells[min]);
        }

        public void Load(HomeFriendsInfo info)
        {
            // The previous textures and frame asset are released before the new player's data is
            // set, so an old image is not shown while new ones load.
            ClearTxIcon();
            playerinfo = info;
            playerID = info.m_nFriendRoleID;
            ResetState();
            this.gameObject.SetActive(true);
            m_playerName.text = info.m_strFriendName;

            // A sex value of 1 maps to Girl and any other value maps to Boy. The gender is also
            // passed to the avatar loader.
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

            string frameName = ItemCommonDef.GetPlayerFrameName(info.m_nFriendHeadFrame);
            frameAsset = new MainImageAssetItem("ItemIcon/", frameName);
            frameAsset.Load(() =>
            {
                // The frame is assigned only if no texture is set yet. ClearTxIcon nulls it at the
                // start of each Load.
                if (m_avatarFrame.mainTexture == null)
                    m_avatarFrame.mainTexture = frameAsset.TexObject;
            });

            // The avatar is requested with the local player's server ID and the friend's role ID,
            // and its texture is set when the callback returns.
            Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(
               CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
               info.m_nFriendRoleID,
               gender,
               (_data) =>
               {
                   m_playerAvatar.mainTexture = _data.texture;
               });

            m_playerLevel.text = string.Format("Lv. {0}", info.m_nFriendLevel.ToString());
            m_courtyardLevel.text = string.Format("Lv. {0}", info.m_nFriendHomeLevel.ToString());
        }
        void ClearTxIcon()
        {
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }
            m_playerAvatar.mainTexture = null;
            m_avatarFrame.mainTexture = null;
        }
        void ResetState()
        {
            isSelected = CheckIsSelected();
            m_checkBox.transform.GetChild(0).gameObject.SetActive(isSelected);
        }
        bool CheckIsSelected()
        {
            return CSingleton<ClientCourtyard>.Singleton.selected_playerID.Contains(playerID);
        }
        void OnDestroy()
        {
            ClearTxIcon();
        }
    }
}
