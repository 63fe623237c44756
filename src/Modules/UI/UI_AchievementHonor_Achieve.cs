/*
 * Shows a popup listing achievements passed in as window data. Each entry is a clone of a hidden
 * template item that displays points, name, description, an optional title and a completion date.
 * The window closes on a click of its close button or container, or by itself after ten unscaled
 * seconds.
 */
using UnityEngine;
using Common;
using System.Collections.Generic;

namespace Modules.UI
{
    public class UI_AchievementAchieveItem : MonoBehaviour
    {
        [SerializeField]
        UILabel pointLbl;
        [SerializeField]
        UITexture iconTex;
        [SerializeField]
        UILabel nameLbl;
        [SerializeField]
        UILabel descLbl;
        [SerializeField]
        UILabel timeLbl;

        [SerializeField]
        UILabel titleLbl;
        [SerializeField]
        GameObject titleNode;

        /// <summary>
        /// Lazily caches gameObject for the CacheObject property.
        /// </summary>
        GameObject obj;
        public GameObject CacheObject
        {
            get
            {
                if (obj == null)
                {
                    obj = gameObject;
                }
                return obj;
            }
        }

        MainImageAssetItem assetItem;
        /// <summary>
        /// A null info does nothing. Otherwise, the config fields and the completion time are each
        /// filled only when present, and the item is then activated.
        /// </summary>
        public void ShowUI(ClientData.AchievementItemInfo info)
        {
            if (info != null)
            {
                if (info.config != null)
                {
                    // Releases any previously loaded icon before a new load starts, so a reused
                    // item never holds two image assets.
                    ClearTex();

                    if (assetItem == null)
                    {
                        assetItem = new MainImageAssetItem("Pokedex/", "QXHY", true, false);
                    }
                    if (assetItem != null)
                    {
                        assetItem.Load(() =>
                        {
                            iconTex.mainTexture = assetItem.TexObject;
                            iconTex.MakePixelPerfect();
                        });
                    }

                    pointLbl.text = info.config.f_PointReward.ToString();
                    nameLbl.text = info.config.f_AchieveName;
                    descLbl.text = info.config.f_AchieveDescribe;
                    if (info.config.f_TitleID > 0)
                    {
                        Item_t_title titleCfg = Config_t_title.Singleton.GetConfig(info.config.f_TitleID);
                        if (titleCfg != null)
                        {
                            // The title config's color field is used as the format string, with
                            // the title name as its argument.
                            titleLbl.text = string.Format(titleCfg.f_TitleColor, titleCfg.f_TitleName);
                        }
                    }
                    // The title row is shown for any nonzero title id.
                    titleNode.SetActive(info.config.f_TitleID != 0);

                }

                if (info.info != null)
                {
                    System.DateTime dt = CommonFunc.ConvertIntDateTime(info.info.m_nCompleteTime);
                    // Year is padded to four digits, and month and day to two; month 3 becomes
                    // "03".
                    timeLbl.text = string.Format(CommonFunc.TimeFormat_1, dt.Year.ToString("D4"), dt.Month.ToString("D2"), dt.Day.ToString("D2"));
                }

                CacheObject.SetActive(true);
            }
        }

        public void HideUI()
        {
            ClearTex();
            CacheObject.SetActive(false);
        }

        private void ClearTex()
        {
            if (assetItem != null)
            {
                assetItem.Destroy();
                assetItem = null;
                iconTex.mainTexture = null;
            }
        }

        /// <summary>
        /// Instantiates a copy of this item under parent and deactivates it; ShowUI activates the
        /// copy later.
        /// </summary>
        public UI_AchievementAchieveItem Clone(GameObject parent)
        {
            UI_AchievementAchieveItem tempWnd = NGUITools.AddChild(parent, this.CacheObject).GetComponent<UI_AchievementAchieveItem>();
            tempWnd.CacheObject.SetActive(false);
            return tempWnd;
        }
	}


	public class UI_AchievementAchieveWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        GameObject closePanelBtn;

        [SerializeField]
        GameObject SVContainer;
        [SerializeField]
        UIGrid grid;
        [SerializeField]
        UIGrid gridLeft;

        [SerializeField]
        UI_AchievementAchieveItem cellPrefab;

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_achievement_achieve;
            }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // Hides the template so it never appears itself and its clones start inactive.
            cellPrefab.HideUI();

            UIEventListener.Get(closePanelBtn).onClick = OnClickCloseBG;
            UIEventListener.Get(SVContainer).onClick = OnClickCloseBG;
        }

        void OnClickCloseBG(GameObject go)
        {
            Close();
        }

        List<ClientData.AchievementItemInfo> CurrAchInfoList = new List<ClientData.AchievementItemInfo>();
        
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            if (wndData != null && wndData.ExData != null)
            {
                // The window data supplies the list of achievements to show; without it, the list
                // from the previous showing is used again.
                CurrAchInfoList = wndData.ExData as List<ClientData.AchievementItemInfo>;
            }

            // Clears the tracked cells so OnHideWnd hides only the cells created for this showing.
            ListItemInfo.Clear();

            RefreshPanel();

            // Restarts the ten-second auto-close countdown on every showing.
            totalTime = 10;
        }

        void RefreshPanel()
        {
            UI_AchievementAchieveItem tempItem = null;
            // Up to three entries use grid, and four or more use gridLeft. Only the chosen grid
            // stays active, and it repositions on its next update.
            var uiGrid = CurrAchInfoList.Count <= 3 ? grid : gridLeft;
            grid.gameObject.SetActive(CurrAchInfoList.Count <= 3);
            gridLeft.gameObject.SetActive(CurrAchInfoList.Count > 3);
            for (int i = 0, length = CurrAchInfoList.Count; i < length; i++)
            {
                tempItem = cellPrefab.Clone(uiGrid.gameObject);
                if (null != tempItem)
                {
                    tempItem.ShowUI(CurrAchInfoList[i]);
                    ListItemInfo.Add(tempItem);
                }
            }
            uiGrid.repositionNow = true;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            for (int i = 0, length = ListItemInfo.Count; i < length; i++)
            {
                ListItemInfo[i].HideUI();
            }
        }

        List<UI_AchievementAchieveItem> ListItemInfo = new List<UI_AchievementAchieveItem>();

        float totalTime = 10;

        void Update()
        {
            // Unscaled time keeps the countdown running while the game time scale is changed.
            totalTime -= Time.unscaledDeltaTime;
            if (totalTime <= 0)
            {
                Close();
            }
        }

    }
}
