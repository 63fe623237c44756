/*
 * Fills one player card for the star sign start screen from a RoomPlayerData. The portrait loads
 * asynchronously, and the card also shows the player's name, an optional VIP icon and the dance
 * group name in angle brackets.
 */
using Common;
using ClientData;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Cell_StarSignBeginPlayer : MonoBehaviour
    {
        [SerializeField]
        private UITexture txIcon;
        [SerializeField]
        private UILabel lblName;
        [SerializeField]
        private UILabel lblgroupName;


        public void Show(RoomPlayerData data)
        {
            // The server id comes from the local player's role info, not from data, and the
            // texture is assigned when the photo callback runs.
            PhotoLoadHelp.instance.LoadPhotoHeadItem(JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, data.roleId, data.sextype, delegate (PhotoItem _data)
            {
                txIcon.mainTexture = _data.texture;
            });
            lblName.text = data.roleName;
            if (data.vipLevel > 0 && !data.isHideVip)
            {
                // The VIP icon is attached to the name label, offset 110 units to the left and
                // scaled to 0.8, and only when the level is above zero and not hidden.
                UI_VIPIcon.AddNewVipIcon((int)data.vipLevel,
                    lblName.cachedTransform, new Vector3(-110, 0, 0), 0.8f, false);
            }
            if (string.IsNullOrEmpty(data.danceGroupName))
            {
                // A player without a group shows the localized "All_NoGroup" text in the same
                // brackets.
                lblgroupName.text = "<" + Localization.Get("All_NoGroup") + ">";
            }
            else
            {
                lblgroupName.text = "<" + data.danceGroupName + ">";
            }

        }
        public void Hide()
        {
            this.gameObject.SetActive(false);
        }
    }
}
