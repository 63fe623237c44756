/*
 * Shows the idol road map window. Awake loads the fixed background, decoration and path textures.
 * Each show resolves a chapter config, either the one already shown or the chapter ID saved per
 * role in PlayerPrefs, and lays out city items for that chapter's sorted levels. The resolved
 * config is kept in Config and reused by the refresh message, the reward-success message and the
 * previous-rewards button. When the window is opened from the world window, that window and the
 * world map are hidden on show and restored on hide. Loaded textures, including per-chapter
 * country icons cached by resource name, are released in OnDestroy.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 偶像之路-地图界面
    /// </summary>
    public class UI_IdolRoad : UIWndBase
    {
        [SerializeField]
        private UITexture BgTexture;

        [SerializeField]
        private UITexture BeautTexture;

        [SerializeField]
        private UITexture PathTexture;

        [SerializeField]
        private UITexture CountryTexture;

        [SerializeField]
        private GameObject CityItemPrefab;

        [SerializeField]
        private GameObject BtnBack;

        [SerializeField]
        private GameObject BtnSelectCountry;

        [SerializeField]
        private GameObject BtnPrevious;

        [SerializeField]
        private GameObject RedPoint;

        [SerializeField]
        private UILabel CountryName;

        /// <summary>
        /// The chapter shown last is stored in PlayerPrefs under a key prefixed by the current
        /// role's ID, so each role on the device keeps its own; for example role 1001 uses
        /// "1001_IdolRoad_ChapterID". It falls back to chapter 1 when nothing is stored yet.
        /// </summary>
        public int ChapterID
        {
            get
            {
                string key = (JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID).ToString() + "_IdolRoad_ChapterID";
                if (PlayerPrefs.HasKey(key))
                {
                    return PlayerPrefs.GetInt(key);
                }
                else
                {
                    return 1;
                }
            }
            set
            {
                PlayerPrefs.SetInt((JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID).ToString() + "_IdolRoad_ChapterID", value);
            }
        }


        /// <summary>
        /// Local positions of the city slots on the background. The number of entries, twelve, sets
        /// how many city items refreshIdolRoad makes sure exist.
        /// </summary>
        private List<Vector3> cityPosList = new List<Vector3>()
        {
            new Vector3(-173, -216, 0),
            new Vector3(47, -216, 0),
            new Vector3(271, -216, 0),
            new Vector3(474, -124, 0),
            new Vector3(268, -16, 0),
            new Vector3(46, -16, 0),
            new Vector3(-172, -16, 0),
            new Vector3(-378, 71, 0),
            new Vector3(-172, 180, 0),
            new Vector3(45, 180, 0),
            new Vector3(268, 180, 0),
            new Vector3(486, 180, 0),
        };
        /// <summary>
        /// City items created so far, parented to the background texture. They are kept across
        /// refreshes, so each slot's item is created once and then reused.
        /// </summary>
        private List<CityItem> cityItemList = new List<CityItem>();

        /// <summary>
        /// Message name that refreshIdolRoad listens on. The payload is a chapter config, and a
        /// null payload reloads the saved chapter.
        /// </summary>
        public const string Str_RefreshIdolRoad = "Str_RefreshIdolRoad";
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_road;
        }

        MainImageAssetItem BgAsset;
        MainImageAssetItem BeautAsset;
        MainImageAssetItem PathAsset;
        /// <summary>
        /// Country icon assets keyed by chapter resource name. Entries are added when a load
        /// finishes and are all destroyed in OnDestroy.
        /// </summary>
        Dictionary<string, MainImageAssetItem> CountryAssetDict = new Dictionary<string, MainImageAssetItem>();

        /// <summary>
        /// Chapter config currently shown; it stays null until the first refreshIdolRoad.
        /// </summary>
        Item_t_idolroad_chapter Config;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(BtnBack).onClick = OnBackClick;
            UIEventListener.Get(BtnSelectCountry).onClick = OnSelectCountryClick;
            UIEventListener.Get(BtnPrevious).onClick = OnPreviousClick;

            // Each background asset is created and loaded once per window instance. Its texture is
            // assigned in the load callback, so it stays blank until loading finishes.
            if (BgAsset == null)
            {
                BgAsset = new MainImageAssetItem("UI_BG/", "idol_road_bg2");
                BgAsset.Load(() =>
                {
                    BgTexture.mainTexture = BgAsset.TexObject;
                });
            }
            if (BeautAsset == null)
            {
                BeautAsset = new MainImageAssetItem("UI_BG/", "idol_road_beautiful");
                BeautAsset.Load(() =>
                {
                    BeautTexture.mainTexture = BeautAsset.TexObject;
                });
            }
            if (PathAsset == null)
            {
                PathAsset = new MainImageAssetItem("UI_BG/", "idol_road_path");
                PathAsset.Load(() => 
                { 
                    PathTexture.mainTexture = PathAsset.TexObject; 
                });
            }
            // Anchors the top-left and top-right currency corners to the device safe area; the
            // right corner is given one child path as an extra argument.
            SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency/Panel_23/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency/Panel_23/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
        }

        /// <summary>
        /// True when every event of the current chapter is finished. It is set in refreshIdolRoad
        /// and read right after that call in OnShowWnd.
        /// </summary>
        private bool HasDoneAllEvent = false;

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Clears the entry-from-another-scene flag, so it is used up by a single show.
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.isOtherSceneToIdolRoad)
            {
                JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.isOtherSceneToIdolRoad = false;
            }

            // When the window is opened from the world window, hide that window while this map is
            // shown; OnHideWnd restores it through the same check.
            if (wndData != null && wndData.ExData != null)
            {
                CurrExtend = wndData.ExData as ExtendIdolCombinationWnd;
                if (CurrExtend.preWnd == UIFlag.ui_world)
                {
                    SetPreWndStatus(false);
                }
            }
            // Passing the kept Config redraws the current chapter. On the first show Config is
            // null, so the chapter is read from ChapterID.
            this.refreshIdolRoad(Config);

            // HasDoneAllEvent was just recomputed by the refresh above. The red point is only
            // switched on here and only switched off by the country select button.
            if (ClientData.ClientIdol.isHaveDoneAll(true, HasDoneAllEvent))
            {
                RedPoint.SetActive(true);
            }
        }

        private ExtendIdolCombinationWnd CurrExtend;

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            SetPreWndStatus(true);
        }

        void OnDestroy()
        {
            if (BgAsset != null)
            {
                BgAsset.Destroy();
                BgTexture.mainTexture = null;
            }
            if (BeautAsset != null)
            {
                BeautAsset.Destroy();
                BeautTexture.mainTexture = null;
            }
            if (PathAsset != null)
            {
                PathAsset.Destroy();
                PathTexture.mainTexture = null;
            }
            if (CountryAssetDict.Count > 0)
            {
                foreach (var item in CountryAssetDict)
                {
                    item.Value.Destroy();
                }
                CountryAssetDict.Clear();
            }
        }

        /// <summary>
        /// Shows or hides the world window root and the world map, but only when this window was
        /// opened from the world window; otherwise nothing changes.
        /// </summary>
        private void SetPreWndStatus(bool active)
        {
            if (CurrExtend != null && CurrExtend.preWnd == UIFlag.ui_world)
            {
                UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_world);
                if (wnd != null)
                    wnd.SetActiveByRoot(active);

                Common.AppInterface.GUIModule.WorldMapCtrl.SetActive(active);
            }
        }

        void OnBackClick(GameObject go)
        {
            Close();
        }

        void OnSelectCountryClick(GameObject go)
        {
            RedPoint.SetActive(false);
            // Opens country selection with this window's ID passed as the caller.
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_selectcountry, this.UIID);
        }

        void OnPreviousClick(GameObject go)
        {
            // The previous-rewards window receives the current chapter config as its data.
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_rewardprevious, this.UIID,false, Config);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Listeners are added and removed in matching pairs with the same delegates, so
            // RemoveMessage undoes RegisterMessage.
            Common.Messenger.Messenger<Item_t_idolroad_chapter>.AddListener(Str_RefreshIdolRoad, refreshIdolRoad);
            Common.Messenger.Messenger.AddListener("Str_GetIdolEventRewardSuccess", GetIdolEventRewardSuccess);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger<Item_t_idolroad_chapter>.RemoveListener(Str_RefreshIdolRoad, refreshIdolRoad);
            Common.Messenger.Messenger.RemoveListener("Str_GetIdolEventRewardSuccess", GetIdolEventRewardSuccess);
        }

        /// <summary>
        /// After a reward claim, redraw the same chapter so the event counts and the done-all flag
        /// are recalculated.
        /// </summary>
        void GetIdolEventRewardSuccess()
        {
            refreshIdolRoad(Config);
        }

        /// <summary>
        /// Resolves the chapter and saves it, then makes sure one city item exists per slot before
        /// initialising them. Writing ChapterID back here means the next show reopens this chapter.
        /// </summary>
        void refreshIdolRoad(Item_t_idolroad_chapter config)
        {
            if(config == null)
            {
                config = Config_t_idolroad_chapter.Singleton.GetConfigById((uint)ChapterID);
            }
            Config = config;
            ChapterID = (int)config.f_ChapterID;
            // True when finished events reach the chapter's total, for example 8 of 8. A chapter
            // with zero events also counts as done, because 0 >= 0.
            HasDoneAllEvent = JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.GetFinishedEventCountByID((uint)ChapterID) >= JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.GetEventCountByID((uint)ChapterID);
            var levelConfigs = config.SortedLevelList;           
            // Items are only ever added, never removed, so after the first refresh the list
            // already holds all twelve and this loop creates nothing.
            for (int i = 0,count = cityPosList.Count; i < count; i++)
            {
                CityItem cityItem = null;
                if (cityItemList.Count > i)
                {
                    var go = cityItemList[i].gameObject;
                    cityItem = cityItemList[i];
                }
                else
                {
                    cityItem = NGUITools.AddChild(this.BgTexture.gameObject, CityItemPrefab).GetComponent<CityItem>();
                    cityItemList.Add(cityItem);
                }
            }
            // Only the first item is initialised here. It receives index 0 together with the
            // sorted levels, all slot positions and the whole item list.
            cityItemList[0].InitItem(0, levelConfigs, cityPosList, cityItemList);
            refreshCountryIcon();
        }

        /// <summary>
        /// Shows the chapter name and country icon. A cached asset is applied at once; otherwise
        /// the icon is loaded and cached when the load finishes.
        /// </summary>
        void refreshCountryIcon()
        {
            CountryName.text = Config.f_ChapterName;
            if (!CountryAssetDict.ContainsKey(Config.f_Chapter_Res))
            {
                MainImageAssetItem asset = new MainImageAssetItem("IdolRoad/", Config.f_Chapter_Res);
                asset.Load(() =>
                {
                    CountryTexture.mainTexture = asset.TexObject;
                    CountryAssetDict[Config.f_Chapter_Res] = asset;
                });
            }
            else
            {
                CountryTexture.mainTexture = CountryAssetDict[Config.f_Chapter_Res].TexObject;
            }
        }
    }
}
