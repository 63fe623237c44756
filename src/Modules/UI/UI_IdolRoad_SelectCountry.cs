/*
 * Chapter selection popup. It creates one country item per chapter config and then hands setup to
 * the first item, together with the full config array, the item list and this window.
 * TweenToTargetPos later scrolls the view according to the static count of opened chapters.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using System;
using JallaRa.Network.Utility;
using Common;

namespace Modules.UI
{
    public class UI_IdolRoad_SelectCountry : UI_PopupWnd
    {
        [SerializeField]
        UITexture BgTexture;
        MainImageAssetItem BgAsset;
        [SerializeField]
        UIScrollView ScrollView;
        [SerializeField]
        UIGrid Grid;
        [SerializeField]
        GameObject CountryPrefab;

        List<CountryItem> countryList = new List<CountryItem>();

        /// <summary>
        /// Static, so it is shared by every instance; it is reset to zero each time the window
        /// shows.
        /// </summary>
        [HideInInspector]
        public static int HasOpenChapterCount;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_selectcountry;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            if (BgAsset == null)
            {
                BgAsset = new MainImageAssetItem("UI_BG/", "idol_road_popwnd");
                BgAsset.Load(() =>
                {
                    BgTexture.mainTexture = BgAsset.TexObject;
                });
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            HasOpenChapterCount = 0;
            Item_t_idolroad_chapter[] configs = Config_t_idolroad_chapter.Singleton.Array;
            for (int i = 0, max = configs.Length; i < max; i++)
            {
                // Items are only created here, and each one is parented under Grid in config
                // order.
                GameObject go = NGUITools.AddChild(Grid.gameObject, CountryPrefab);
                CountryItem script = go.GetComponent<CountryItem>();
                countryList.Add(script);
            }

            // Only the first item is called directly, with index 0, the configs, the list of items
            // and this window. This assumes at least one config.
            countryList[0].InitItem(0, configs, countryList, this,true);
        }

        /// <summary>
        /// The open count is turned into rows of three, rounding up. Fewer than three rows means no
        /// scroll. Otherwise the view moves up 250 units for each row past the second: 7 chapters
        /// give 3 rows, which is 1 row past the second and 250 units.
        /// </summary>
        public void TweenToTargetPos()
        {
            int leftCount = HasOpenChapterCount / 3;
            if (HasOpenChapterCount % 3 > 0)
                leftCount++;

            if (leftCount < 3)
                return;

            leftCount -= 2;

            float offsetY = leftCount * 250;

            SpringPanel.Begin(ScrollView.gameObject, ScrollView.transform.localPosition + new Vector3(0, offsetY, 0), 13f);
        }
        void OnDestroy()
        {
            if (BgAsset != null)
            {
                BgAsset.Destroy();
                BgTexture.mainTexture = null;
            }
        }

    }
}
