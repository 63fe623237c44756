/*
 * Fills one row of the family invite list with a candidate's data and turns its button into an
 * invite. Show writes the name, sex, city, level, constellation and VIP badge. It then starts two
 * asynchronous loads: the player photo into txIcon and the head-frame image into txFrame. The row
 * keeps only the role ID for the click, which passes that ID and the displayed name to the
 * UI_FamilyInvite assigned to inviteWnd. The caller must set inviteWnd before the button is used.
 * The frame asset is released when the row is refreshed or destroyed.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using JallaRa.Network.Utility;
using ClientData;
using Modules;

namespace Modules.UI
{
    public class UI_Cell_FamilyInvite : MonoBehaviour
    {
        [SerializeField] private UITexture txIcon;
        [SerializeField] private UITexture txFrame;
        [SerializeField] private UILabel lblName;
        [SerializeField] private UILabel lblLevel;
        [SerializeField] private UILabel lblStar;
        [SerializeField] private UILabel lblPos;
        [SerializeField] private UISprite spStar;
        [SerializeField] private UISprite spSex;
        [SerializeField] private GameObject btnInvite;
        [SerializeField] private UILabel lblInvite;

        private Common.MainImageAssetItem iconElem;
        private UI_VIPIcon m_vipIcon;
        [HideInInspector]
        public UI_FamilyInvite inviteWnd;
        /// <summary>
        /// Stored by Show so the invite click can identify the player without keeping the whole
        /// data object.
        /// </summary>
        private uint roleID;

        void Awake()
        {
            UIEventListener.Get(btnInvite).onClick = OnClickInvite;
        }

        public void Show(FamilyInviteData data, bool isLovers)
        {
            gameObject.SetActive(true);
            lblName.text = data.name;
            roleID = data.roleID;
            spSex.spriteName = data.sex == Sex_Type.Boy ? "Sex_0" : "Sex_1";
            lblPos.text = data.city;
            lblLevel.text = "Lv." + data.lvl.ToString();
            // The constellation number is used twice: cast to the helper's enum to get the
            // localized name, and appended to a sprite-name prefix to pick the icon.
            var sx = (GameHelper.Constellation)data.constellation;
            spStar.spriteName = "constellation_" + data.constellation.ToString();
            lblStar.text = GameHelper.GetConstellationName(sx);
            // Drops the previous frame asset and both textures first, so a reused row does not
            // keep the last player's pictures while the new ones load.
            ClearTxIcon();
            // The VIP badge is created once, anchored under the level label with a fixed offset
            // and scale, and is updated in place on later calls; a hidden VIP is shown as level 0.
            if (m_vipIcon == null)
            {
                m_vipIcon = UI_VIPIcon.AddNewVipIcon(data.isHideVip ? 0 : data.vipLevel, lblLevel.cachedTransform, new Vector3(24f, -30, 0f), 0.8f, false);
            }
            else
            {
                m_vipIcon.SetVipLevel(data.isHideVip ? 0 : data.vipLevel);
            }
            // The photo arrives through a callback, so txIcon may still be empty when Show
            // returns.
            Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, data.roleID, data.sex, (_data) =>
            {
                txIcon.mainTexture = _data.texture;
            });

            string iconName = ItemCommonDef.GetPlayerFrameName(data.frameID);
            iconElem = new Common.MainImageAssetItem("ItemIcon/", iconName);
            iconElem.Load(() =>
            {
                txFrame.mainTexture = iconElem.TexObject;
            });

            // isLovers picks between two localized captions for the same button; the click action
            // is the same either way.
            lblInvite.text = isLovers ? Localization.Get("表白") : Localization.Get("邀请");
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void ClearTxIcon()
        {
            if (iconElem != null)
            {
                iconElem.Destroy();
                iconElem = null;
            }
            txFrame.mainTexture = null;
            txIcon.mainTexture = null;
        }

        void OnDestroy()
        {
            ClearTxIcon();
        }

        private void OnClickInvite(GameObject go)
        {
            // The name is read back from the label, so it is whatever Show last wrote.
            inviteWnd.InvitePlayer(roleID, lblName.text);
        }
    }
}
