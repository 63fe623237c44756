/*
 * Popup listing the rank rewards of one god. ShowUI reads the god config and parses its list of
 * reward config ids. It sets the row count, then lets the wrap-content helper lay out a small pool
 * of recycled rows. For each data position, OnInitializeItem passes that position's config id and
 * the previous position's id, so a row can show a rank range. The close button only deactivates
 * the popup.
 */
using UnityEngine;
using JallaRa;
using System.Collections.Generic;

namespace Modules.UI
{
    /// <summary>
    /// 奖励预览界面
    /// </summary>
    public class FetaRewardPreviewCtrl : MonoBehaviour
    {
        [SerializeField]
        private GameObject closeBtn;
        [SerializeField]
        private UILabel nameLbl;
        [SerializeField]
        private GameObject prefab;
        [SerializeField]
        private UIWrapContentHelper contentHelper;

        private GameObject obj;
        /// <summary>
        /// Reward config ids in display order, one per data row.
        /// </summary>
        private uint[] indexArray;
        private Item_t_god CurrGodCfg;

        private int nowCount;
        private List<FetaRewardItemCtrl> FetaRewardList = new List<FetaRewardItemCtrl>();
        public GameObject cachedGameObject {
            get {
                if (null == obj) {
                    obj = this.gameObject;
                }
                return obj;
            }
        }

        void Start()
        {
            UIEventListener.Get(closeBtn).onClick = (GameObject go)=>{
                this.cachedGameObject.SetActive(false);
            };
        }

        public void ShowUI(uint godId) {
            CurrGodCfg = Config_t_god.Singleton.GetConfig(godId);
            nameLbl.text = CurrGodCfg.f_GodName;
            indexArray = GameHelper.ParseUIntArray(CurrGodCfg.f_SacrificeRankIndex);
            nowCount = indexArray.Length;
            ShowPanel();

            this.cachedGameObject.SetActive(true);
        }

        private void ShowPanel()
        {
            // The callback and pooled cells are set up once, and later ShowUI calls reuse them.
            if (this.contentHelper.onInitItem == null)
            {
                this.contentHelper.onInitItem = OnInitializeItem;
            }
            if (!this.contentHelper.WasInitPrefab)
            {
                // The list keeps the helper's cell order, so wrapIndex selects the matching row
                // script.
                List<GameObject> ret = this.contentHelper.PrepareCell(this.prefab);
                for (int i = 0, imax = ret.Count; i < imax; ++i){
                    FetaRewardItemCtrl script = ret[i].GetComponent<FetaRewardItemCtrl>();
                    FetaRewardList.Add(script);
                }
            }
            this.contentHelper.SetItemRange(nowCount);
            this.contentHelper.ResetPanelAndClildPos();
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex is the data position. For example, with ids {5,6,7} and position 2 the row
            // gets ShowInfo(7, 6), and position 0 gets ShowInfo(5) alone.
            if (minIndex < this.nowCount)
            {
                if (minIndex-1 >= 0) {
                    FetaRewardList[wrapIndex].ShowInfo(indexArray[minIndex],(int)indexArray[minIndex - 1]);
                } else {
                    FetaRewardList[wrapIndex].ShowInfo(indexArray[minIndex]);
                }
            }
        }
    }
}
