/*
 * Shows the top contributor of the sacrifice. ShowInfo looks the role up in the current dance
 * group. It sets the name and shifts it for a visible VIP icon, loads the VIP icon and avatar
 * asynchronously, fills the contribution from the "GodFetaFirt" localized template and activates
 * the panel. If the role isn't a member, nothing changes, visibility included. Hide only releases
 * loaders and textures, and SetActive controls visibility through NGUITools.
 */
using UnityEngine;
using JallaRa;
using Common;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 祭祀伤害排名第一的玩家的信息
    /// </summary>
    public class FirstPlayerInfoCtrl : MonoBehaviour {
        [SerializeField]
        private UITexture iconTex;
        [SerializeField]
        private UITexture vipTex;
        [SerializeField]
        private UILabel nameLbl;
        [SerializeField]
        private UILabel contriLbl;

        private MainImageAssetItem iconAssetItem;
        private MainImageAssetItem vipAssetItem;

        private GameObject obj;
        private GameObject cachedGameObject {
            get {
                if (null == obj) {
                    obj = this.gameObject;
                }
                return obj;
            }
        }

        public void ShowInfo(uint roleId, uint totalContribution){
            var member = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.GetMember(roleId);
            if (member != null)
            {
                this.nameLbl.text = member.m_strName;
                // The name sits at x -298 with a visible VIP icon and -338 without, keeping its y.
                int offsetX = (member.m_nVipLev > 0 && !member.m_bHideVIP) ? -298 : -338;
                this.nameLbl.cachedTransform.localPosition = new Vector3(offsetX, this.nameLbl.cachedTransform.localPosition.y, 0);
                if (member.m_nVipLev > 0 && !member.m_bHideVIP){
                    // Any earlier VIP loader is destroyed before its replacement is created.
                    if (null != vipAssetItem){
                        vipAssetItem.Destroy();
                    }
                    vipAssetItem = new MainImageAssetItem("VIPIcon/TopVip/", member.m_nVipLev.ToString(), true, false);
                    this.vipAssetItem.Load(delegate
                    {
                        this.vipTex.mainTexture = this.vipAssetItem.TexObject;
                    });
                }
                PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, member.m_nRoleID, (Sex_Type)member.m_nSex, delegate(PhotoItem _data)
                {
                    this.iconTex.mainTexture = _data.texture;
                });
                this.contriLbl.text = string.Format(Localization.Get("GodFetaFirt"), totalContribution);
                this.SetActive(true);
            }
        }

        public void SetActive(bool active)
        {
            NGUITools.SetActive(this.cachedGameObject, active);
        }

        public void Hide()
        {
            // Each loader present is destroyed and its reference and texture cleared. The panel
            // stays active until SetActive(false).
            if (null != iconAssetItem){
                iconAssetItem.Destroy();
                iconAssetItem = null;
                this.iconTex.mainTexture = null;
            }
            if (null != vipAssetItem)
            {
                vipAssetItem.Destroy();
                vipAssetItem = null;
                vipTex.mainTexture = null;
            }
        }
    }

}
