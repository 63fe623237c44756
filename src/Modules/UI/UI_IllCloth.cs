/*
 * Shows an illustrated-handbook gallery of clothing configs as player models, three per page. On
 * awake it takes the full cloth list from the handbook config and wires up the filter toggles,
 * page arrows and back button. On show it loads the background texture and effect if they are not
 * already loaded, then applies the level-4 filter. Each filter click rebuilds illCurClothList,
 * resets to page 1, recomputes the page count and calls LoadModelByPage. LoadModelByPage destroys
 * the current models, refreshes the arrows and adds one cell for each config on that page. Hiding
 * releases the background assets and the models.
 */
using System.Collections.Generic;
using Common;
using ClientData;
using UnityEngine;
using System;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IllCloth : UIWndBase
    {
        [SerializeField]
        private GameObject BtnBack;

        [SerializeField]
        private UITexture bgTexture;

        [SerializeField]
        private UIToggle BtnIsHave;

        [SerializeField] private UIToggle BtnConstellationCloth;

        [SerializeField] private UIToggle BtnStarCloth;

        [SerializeField] private UIToggle BtnGemCloth;

        [SerializeField] private UIToggle BtnGoldCloth;

        [SerializeField] private UIToggle BtnSilverCloth;

        [SerializeField] private UIGrid uiGrid;

        [SerializeField] private GameObject BtnLeft;
        [SerializeField] private GameObject BtnRight;

        private NGUIAssetItem playerModel;
        private MainImageAssetItem bgAsset;

        /// <summary>
        /// One model per grid slot: a config at list index i goes into slot i % 3, so every page
        /// reuses the same three slots.
        /// </summary>
        private GameObject[] models = new GameObject[3];
        
        
        /// <summary>
        /// Ceiling of the list count over three; for example, 7 configs give 3 pages and 0 configs
        /// give 0 pages.
        /// </summary>
        int totalPageCount;
        int totalClothCount;
        /// <summary>
        /// 1-based index of the shown page, kept between 1 and totalPageCount by the arrow handlers
        /// and reset to 1 by every filter.
        /// </summary>
        private int curPageCount = 1;

        /// <summary>
        /// Full cloth list from the handbook config, the source for every filter except the owned
        /// filter.
        /// </summary>
        private List<Item_t_Illustratedhandbook> illClothList =
            new List<Item_t_Illustratedhandbook>();
        /// <summary>
        /// Filtered list for the current toggle, cleared and refilled in place by each filter
        /// handler and indexed by LoadModelHandler.
        /// </summary>
        private List<Item_t_Illustratedhandbook> illCurClothList =
            new List<Item_t_Illustratedhandbook>();

        private EffectAssetItem bgEffect;
        private Transform bgEffectTrans;

        /// <summary>
        /// Window flag received as ExData when shown; OnBackClick passes it on when reopening the
        /// illustration window.
        /// </summary>
        private UIFlag _preFlag;

        protected override void SetWndFlag()
        {
            base.m_UIID = UIFlag.ui_illcloth;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            illClothList = Config_t_Illustratedhandbook.Singleton.GetPlayerClothList;

            // Provisional page count from the unfiltered list; OnShowWnd replaces it straight away
            // through OnStarClick.
            totalPageCount = (int)Math.Ceiling(illClothList.Count / 3f);

            UIEventListener.Get(BtnLeft).onClick = OnLeftClick;
            UIEventListener.Get(BtnRight).onClick = OnRightClick;
            UIEventListener.Get(BtnIsHave.gameObject).onClick = OnIshaveClick;
            UIEventListener.Get(BtnConstellationCloth.gameObject).onClick = OnConstellationClick;
            UIEventListener.Get(BtnStarCloth.gameObject).onClick = OnStarClick;
            UIEventListener.Get(BtnGemCloth.gameObject).onClick = OnGemClick;
            UIEventListener.Get(BtnGoldCloth.gameObject).onClick = OnGoldClick;
            UIEventListener.Get(BtnSilverCloth.gameObject).onClick = OnSilverClick;
            UIEventListener.Get(BtnBack).onClick = OnBackClick;
            
            SafeArea.AddComponent(transform.Find("Anchor_TL"), ESafeArea.Left);
            // The currency anchor gets right-side safe-area handling, with the listed child path
            // passed as an extra argument.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_27/Anchor_TR"), ESafeArea.Right, new List<string>(){ "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Anchor_Right"), ESafeArea.Right);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ExData is stored only when present, so a show without it keeps the flag from an
            // earlier show.
            if (wndData.ExData != null)
            {
                _preFlag = (UIFlag)wndData.ExData;
            }
            // The texture and effect load only while null; OnHideWnd sets them back to null, so
            // each show after a hide loads them again.
            if (bgAsset == null)
            {
                bgAsset = new MainImageAssetItem( "UI_BG/", "HandBook_C",false);
                bgAsset.Load(() =>
                {
                    bgTexture.mainTexture = bgAsset.TexObject;
                });
            }

            if (bgEffect == null)
            {
                bgEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_BlindBox, "uifx_xinwumima_001");
                bgEffect.Load(() =>
                {
                    // The effect instance is parented under the background texture with its local
                    // transform reset, and kept so OnHideWnd can destroy it.
                    var go = UnityEngine.Object.Instantiate(bgEffect.Prefab) as GameObject;
                    go.transform.parent = bgTexture.transform;
                    bgEffectTrans = go.transform;
                    bgEffectTrans.localPosition = Vector3.zero;
                    bgEffectTrans.localRotation = Quaternion.identity;
                    bgEffectTrans.localScale = Vector3.one;
                    go.AddComponent<UIParticlesEffectAutoSort>();
                });
            }
            // The window opens on the level-4 filter; the handler ignores its argument, so null is
            // passed.
            OnStarClick(null);
            
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgAsset = null;
                bgTexture.mainTexture = null;
            }

            if (bgEffect != null)
            {
                bgEffect.Destroy();
                bgEffect = null;
                // The instantiated effect object is destroyed separately from its asset item.
                GameObject.Destroy(bgEffectTrans.gameObject);
            }
            
            DestoryAllModel();
        }

        private void LoadModelByPage(int pageCount)
        {
            
            // The previous page is cleared before the arrows are refreshed and the new cells are
            // added.
            DestoryAllModel();

            RefreshChangePageBtnUI();

            totalClothCount = illCurClothList.Count;

            // Example with 7 configs on page 3: start = 6, num = 7 - 6 = 1, so only index 6 loads;
            // on full pages num is capped at 3.
            var start = (pageCount - 1) * 3;

            var num = totalClothCount - (pageCount - 1) * 3;
            
            num = num >= 3 ? 3 : num;
            for (var i = start; i < start + num; ++i)
            {
                LoadModelHandler(i, totalClothCount);
            }
        }

        /// <summary>
        /// Creates the shared character prefab item on first use and reuses it after that. It adds
        /// an instance under uiGrid in slot index % 3, then passes the config, the player's role
        /// sex and this window to that cell's InitUI.
        /// </summary>
        private void LoadModelHandler(int index, int totalCount)
        {
            var pos = index % 3;
            var config = illCurClothList[index];
            if (playerModel == null)
            {
                playerModel =
                    new NGUIAssetItem(UIFlag.ui_illustration, "prefab_item_character");
            }

            playerModel.Load(
                () =>
                {
                    var go = playerModel.Prefab as GameObject;
                    models[pos] = NGUITools.AddChild(uiGrid.gameObject, go);
                });

            models[pos].GetComponent<UI_Cell_ModelPlayer>().InitUI(
                config, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex, this);

            // Flags the NGUI grid to lay out its children again, so new cells take their places in
            // order.
            uiGrid.repositionNow = true;
        }

        /// <summary>
        /// Destroys whichever of the three slot models exist. It broadcasts the destroy message
        /// only if at least one model was found, so clearing an empty page sends nothing.
        /// </summary>
        private void DestoryAllModel()
        {
            bool bHasModel = false;
            for (int i = 0; i < 3; ++i)
            {
                if (models[i] != null)
                {
                    GameObject.Destroy(models[i].gameObject);
                    bHasModel = true;
                }
            }

            if (bHasModel)
            {
                Common.Messenger.Messenger.Broadcast("Str_DestoryUIPlayerMangerObj");
            }
        }

        /// <summary>
        /// With a single page both arrows are hidden. With several pages the left arrow is hidden
        /// on the first page, the right arrow on the last, and both are shown in between. With zero
        /// pages, from an empty filter, neither branch runs and the arrows keep their previous
        /// state.
        /// </summary>
        void RefreshChangePageBtnUI()
        {
            if (totalPageCount == 1)
            {
                BtnLeft.gameObject.SetActive(false);
                BtnRight.gameObject.SetActive(false);
                return;
            }

            if (totalPageCount > 1)
            {
                if (curPageCount == 1)
                {
                    BtnLeft.gameObject.SetActive(false);
                    BtnRight.gameObject.SetActive(true);
                    return;
                }else if (curPageCount == totalPageCount)
                {
                    BtnLeft.SetActive(true);
                    BtnRight.SetActive(false);
                    return;
                }
                else
                {
                    BtnLeft.SetActive(true);
                    BtnRight.SetActive(true);
                }
            }
        }


        #region 点击事件
        
        /// <summary>
        /// Hides this window, then reopens the illustration window in one of two ways. If the
        /// illustration window was the previous one, it passes extra arguments, including _preFlag
        /// and this window's ID. Otherwise it passes only _preFlag.
        /// </summary>
        private void OnBackClick(GameObject go)
        {
            UIManager.HideUIWnd(UIID);

            if (PreUIID == UIFlag.ui_illustration)
            {
                UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illustration, _preFlag == UIFlag.none ? _preFlag : UIFlag.ui_personal_info_new,false,_preFlag, UIID);

            }
            else{
                UIManager.ShowUISync(UIFlag.ui_illustration, _preFlag);
            }
            
        }
        
        private void OnRightClick(GameObject go)
        {
            // Stops at the last page so curPageCount never goes beyond totalPageCount.
            if (curPageCount == totalPageCount)
            {
                return;
            }

            ++curPageCount;
            
            LoadModelByPage(curPageCount);
        }

        void OnLeftClick(GameObject go)
        {
            // Stops at the first page so curPageCount never drops below 1.
            if (curPageCount == 1)
            {
                return;
            }
            
            --curPageCount;
            
            LoadModelByPage(curPageCount);
        }

        /// <summary>
        /// The level filters select by f_ItemLevel: silver keeps level 1, gold 2, gem 3 and star 4.
        /// Each resets to page 1 before loading.
        /// </summary>
        private void OnSilverClick(GameObject go)
        {
            illCurClothList.Clear();
            foreach (var conf in illClothList)
            {
                if (conf.f_ItemLevel == 1)
                {
                    illCurClothList.Add(conf);
                }
            }
            
            curPageCount = 1;
            
            totalClothCount = illCurClothList.Count;

            totalPageCount = (int)Math.Ceiling(illCurClothList.Count / 3f);
            
            LoadModelByPage(curPageCount);
        }

        /// <summary>
        /// Same pattern as the silver filter, keeping f_ItemLevel 2.
        /// </summary>
        private void OnGoldClick(GameObject go)
        {
            illCurClothList.Clear();
            foreach (var conf in illClothList)
            {
                if (conf.f_ItemLevel == 2)
                {
                    illCurClothList.Add(conf);
                }
            }
            
            curPageCount = 1;
            
            totalClothCount = illCurClothList.Count;

            totalPageCount = (int)Math.Ceiling(illCurClothList.Count / 3f);
            
            LoadModelByPage(curPageCount);
        }

        /// <summary>
        /// Same pattern, keeping f_ItemLevel 3.
        /// </summary>
        private void OnGemClick(GameObject go)
        {
            illCurClothList.Clear();
            foreach (var conf in illClothList)
            {
                if (conf.f_ItemLevel == 3)
                {
                    illCurClothList.Add(conf);
                }
            }
            
            curPageCount = 1;
            
            totalClothCount = illCurClothList.Count;

            totalPageCount = (int)Math.Ceiling(illCurClothList.Count / 3f);
            
            LoadModelByPage(curPageCount);
        }

        /// <summary>
        /// Same pattern, keeping f_ItemLevel 4; also used as the default filter when the window is
        /// shown.
        /// </summary>
        private void OnStarClick(GameObject go)
        {
            illCurClothList.Clear();
            foreach (var conf in illClothList)
            {
                if (conf.f_ItemLevel == 4)
                {
                    illCurClothList.Add(conf);
                }
            }
            
            totalClothCount = illCurClothList.Count;

            totalPageCount = (int)Math.Ceiling(illCurClothList.Count / 3f);

            curPageCount = 1;

            LoadModelByPage(curPageCount);
        }
        

        /// <summary>
        /// Keeps StarCloth-type configs whose f_Next is 0, rather than filtering by level.
        /// </summary>
        private void OnConstellationClick(GameObject go)
        {
            illCurClothList.Clear();
            foreach (var conf in illClothList)
            {
                if (conf.f_Type == (int)HandBookType.StarCloth && conf.f_Next == 0)
                {
                    illCurClothList.Add(conf);
                }
            }
            
            totalClothCount = illCurClothList.Count;

            totalPageCount = (int)Math.Ceiling(illCurClothList.Count / 3f);

            curPageCount = 1;

            LoadModelByPage(curPageCount);
        }

        /// <summary>
        /// Builds the list from the player's finished handbook IDs instead of illClothList. It
        /// looks up each ID's config, skips IDs with no config, and keeps only Cloth or StarCloth
        /// types.
        /// </summary>
        private void OnIshaveClick(GameObject go)
        {
            illCurClothList.Clear();
            foreach (var toggle in CSingleton<ClientItem>.Singleton.FinishHandBookList)
            {
                var conf = Config_t_Illustratedhandbook.Singleton.GetConfig(toggle);
                if (conf!= null)
                {
                    if (conf.f_Type ==(int)HandBookType.Cloth || conf.f_Type == (int)HandBookType.StarCloth)
                    {
                        illCurClothList.Add(conf);
                    }
                }
            }
            totalClothCount = illCurClothList.Count;

            totalPageCount = (int)Math.Ceiling(illCurClothList.Count / 3f);

            curPageCount = 1;

            LoadModelByPage(curPageCount);
        }
        #endregion
    }
}
