/*
 * One row of the sacrifice ranking list. Rank and value always come from the rank entry. Name,
 * avatar and VIP icon come from looking the role up in the current dance group, and are left as
 * they were if the role isn't a member. The avatar loads through PhotoLoadHelp. The VIP icon uses
 * a MainImageAssetItem that Hide destroys.
 */
using UnityEngine;
using JallaRa;
using Common;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class FetaRankItemCtrl : MonoBehaviour
    {
        [SerializeField]
        private UITexture iconTex;
        [SerializeField]
        private UILabel rankLbl;
        [SerializeField]
        private UILabel nameLbl;
        [SerializeField]
        private UILabel scoreLbl;
        [SerializeField]
        private UITexture vipTex;

        private MainImageAssetItem assetItem;

        public void ShowInfo(SacrificeRankInfo info) {
            if (info != null) {
                var member = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.GetMember(info.m_nRoleId);
                if (member != null)
                {
                    PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, member.m_nRoleID, (Sex_Type)member.m_nSex, delegate(PhotoItem _data)
                    {
                        this.iconTex.mainTexture = _data.texture;
                    });
                    // The name sits at x -25 when a VIP icon will show and at -80 otherwise,
                    // keeping its y.
                    int offsetX = (member.m_nVipLev > 0 && !member.m_bHideVIP) ? -25 : -80;
                    this.nameLbl.cachedTransform.localPosition = new Vector3(offsetX, this.nameLbl.cachedTransform.localPosition.y, 0);
                    nameLbl.text = string.Format("{0}", member.m_strName);

                    if (member.m_nVipLev > 0 && !member.m_bHideVIP) {
                        // The VIP loader is made anew for each member shown through this row.
                        if (null != assetItem) {
                            assetItem.Destroy();
                        }
                        assetItem = new MainImageAssetItem("VIPIcon/TopVip/", member.m_nVipLev.ToString(), true, false);
                        this.assetItem.Load(delegate {
                            this.vipTex.mainTexture = this.assetItem.TexObject;
                        });
                    }
                }

                // Rank and score are set even when the member lookup fails.
                rankLbl.text = info.m_nRank.ToString();
                scoreLbl.text = info.m_nValue.ToString();
            }
        }

        /// <summary>
        /// Only the VIP loader and texture are released here. The avatar texture and the row's
        /// visibility are left alone.
        /// </summary>
        public void Hide(){
            if (null != assetItem){
                assetItem.Destroy();
                assetItem = null;
                this.vipTex.mainTexture = null;
            }
        }
    }
}
