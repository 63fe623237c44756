/*
 * One entry in a scrolling list of gods. Init stores the god config, loads its head icon
 * asynchronously, shows the entry greyed at 0% and sets isShow. From then on, Update bends the
 * list into an arc each frame. RefreshVal compares the god of the current sacrifice with this
 * entry. The matching entry gets full colour and the same stage-share percentage used by the
 * sacrifice bar; the others go grey at 0%. Hide destroys the icon loader.
 */
using System;
using UnityEngine;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;
using JallaRa;
using ClientData;

namespace Modules.UI
{
    public class BossItemCtrl : MonoBehaviour
    {
        [SerializeField]
        private Transform rootTrans;
        [SerializeField]
        private UILabel nameLbl;
        [SerializeField]
        private UITexture iconTex;
        [SerializeField]
        private UILabel valLbl;
        [SerializeField]
        private UISprite frameSpr;
        [SerializeField]
        private UISprite ValBgSpr;
        [SerializeField]
        private UIScrollView scrollView;
        [SerializeField]
        private UIGrid grid;
        /// <summary>
        /// This returns the root transform's object, not this component's own, so activating it
        /// toggles the whole root.
        /// </summary>
        public GameObject cachedGameObject
        {
            get {
                return this.rootTrans.gameObject;
            }
        }
        private MainImageAssetItem assetItem;
        private Item_t_god currCfg;

        /// <summary>
        /// These set a circle of radius 550 whose centre sits 550 to the left. Its rightmost point
        /// lands at x = 0 when y = 0.
        /// </summary>
        private float r = 550f;
        private float PointX = -550f;

        private bool isShow;
        private float x = 0f;
        private float y = 0f;
        public void Init(Item_t_god cfg)
        {
            if (cfg != null) {
                currCfg = cfg;
                this.nameLbl.text = currCfg.f_GodName;
                // An existing loader is reused, so a new one is built only after Hide has cleared
                // it.
                if (null == assetItem)
                {
                    this.assetItem = new MainImageAssetItem("ItemIcon/", currCfg.f_HeadResource, true, false);
                }
                assetItem.Load(delegate {
                    this.iconTex.mainTexture = assetItem.TexObject;
                });
                this.cachedGameObject.SetActive(true);
                RefreshHeadStatus(true);
                this.valLbl.text = "0%";

                this.isShow = true;
            }
        }

        public void RefreshVal() {
            if (currCfg != null) {
                uint godId = CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nGodID;
                uint currStageId = CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID;

                var godItemInfo = Config_t_god.Singleton.GetConfig(godId);
                // The config lookup above is read only in this branch, where the ids match.
                if (godId.Equals(this.currCfg.f_GodID))
                {
                    var stageArray = GameHelper.ParseUIntArray(godItemInfo.f_SacrificeStageID);
                    double valPer = 0;
                    if (stageArray.Length != 0)
                    {
                        valPer = 1.0 / stageArray.Length;
                    }
                    int index = Config_t_god.Singleton.GetStageIndex(godId, currStageId);

                    uint score = CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nScore;
                    uint target = CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nTarget;
                    double per = 1.0 * score / target;
                    double currVal = (index + per) * valPer;
                    valLbl.text = currVal.ToString("0%");
                    RefreshHeadStatus(false);
                }
                else
                {
                    RefreshHeadStatus(true);
                    valLbl.text = "0%";
                }
            }
        }

        public void Hide() {
            if (null != assetItem) {
                this.iconTex.mainTexture = null;
                assetItem.Destroy();
                assetItem = null;
            }
        }

        private void RefreshHeadStatus(bool isGray) {
            // Black tint is the greyed look, and white restores normal colours.
            Color c = isGray ? Color.black : Color.white;
            frameSpr.color = c;
            ValBgSpr.color = c;
            iconTex.color = c;
        }

        private void Update() {
            if (isShow) {
                ResetPos();
            }
        }

        private void ResetPos() {
            // The entry's own, the grid's and the scroll view's local y are summed, so y follows
            // scrolling. For example, y = 330 gives sqrt(302500 - 108900) = 440, so x = 440 - 550
            // = -110.
            y = rootTrans.localPosition.y + grid.transform.localPosition.y + scrollView.transform.localPosition.y;
            // When |y| exceeds the radius, x keeps its previous value.
            if (r * r - y * y < 0) {
                return;
            }

            x = (float)Math.Sqrt(r * r - y * y) + PointX;
            this.transform.localPosition = new Vector3(x, this.transform.localPosition.y, this.transform.localPosition.z);
        }
    }
}
