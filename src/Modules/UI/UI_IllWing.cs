/*
 * Wing illustration handbook window that shows wing entries three at a time as character models in
 * a grid. On show it keeps the previous window flag from ExData, collects every wing handbook
 * config, starts loading the background image and effect, and applies the star filter. Each filter
 * button rebuilds illCurWingList, either by item level or from the player's completed handbook
 * list, recomputes the page count and reloads page 1; the arrow buttons step between pages.
 * Loading a page destroys the current models, refreshes the arrows and creates one model per entry
 * in slots 0 to 2 of models. Hiding releases the background assets and the models.
 */
using UnityEngine;
using System.Collections.Generic;
using Vector3 = UnityEngine.Vector3;
using Math = System.Math;

namespace Modules.UI
{
    public class UI_IllWing : UIWndBase
    {
        [SerializeField]
        private GameObject BtnLeft;
        [SerializeField]
        private GameObject BtnRight;
        [SerializeField]
        private GameObject BtnBack;
        [SerializeField]
        private GameObject BtnIsHave;
        [SerializeField]
        private GameObject BtnStarWing;
        [SerializeField]
        private GameObject BtnGemWing;
        [SerializeField]
        private GameObject BtnGoldWing;
        [SerializeField]
        private GameObject BtnSilverWing;
        [SerializeField]
        private UIGrid uiGrid;
        [SerializeField]
        private UITexture bgTexture;
        
        private Common.NGUIAssetItem playerModel;
        private Common.MainImageAssetItem bgAsset;

        /// <summary>
        /// Computed as ceil(count / 3) of the filtered list, so it is 0 when the list is empty.
        /// </summary>
        private int totalPageCount;
        /// <summary>
        /// Every filter handler, and LoadModelByPage, overwrites this with the filtered list's
        /// count before it is used for paging.
        /// </summary>
        private int totalWingCount;

        /// <summary>
        /// Page numbers are 1-based.
        /// </summary>
        private int curPageCount = 1;
        /// <summary>
        /// One slot per grid position; the entry at list index i always goes into slot i % 3.
        /// </summary>
        private GameObject[] models = new GameObject[3] { null, null, null };
        private Common.EffectAssetItem bgEffect;
        private Transform bgEffectTrans;

        /// <summary>
        /// Every wing config, from which the level filters pick their entries.
        /// </summary>
        private List<Item_t_Illustratedhandbook> illWingList = new List<Item_t_Illustratedhandbook>();
        /// <summary>
        /// Entries of the active filter, which is the list that is paged.
        /// </summary>
        private List<Item_t_Illustratedhandbook> illCurWingList = new List<Item_t_Illustratedhandbook>();

        /// <summary>
        /// Previous window flag taken from ExData and used by the back button to reopen the
        /// illustration window.
        /// </summary>
        private UIFlag _preFlag;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_illwing;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();


           UIEventListener.Get(BtnLeft).onClick = OnLeftClick;
           UIEventListener.Get(BtnRight).onClick = OnRightClick;
           UIEventListener.Get(BtnBack).onClick = OnBackClick;
           UIEventListener.Get(BtnIsHave).onClick = OnIsHaveClick;
           UIEventListener.Get(BtnStarWing).onClick = OnStarWingClick;
           UIEventListener.Get(BtnGemWing).onClick = OnGemWingClick;
           UIEventListener.Get(BtnGoldWing).onClick = OnGoldWingClick;
           UIEventListener.Get(BtnSilverWing).onClick = OnSilverWingClick;

           SafeArea.AddComponent(transform.Find("Anchor_TL"), ESafeArea.Left);
           SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_27/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });
           SafeArea.AddComponent(transform.Find("Anchor_Right"), ESafeArea.Right);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Without ExData, the flag from an earlier show is kept.
            if (wndData.ExData != null)
            {
                _preFlag = (UIFlag)wndData.ExData;
            }

            illWingList = Config_t_Illustratedhandbook.Singleton.GetClothConfigsByType(HandBookType.Wing);
            totalWingCount = ((int)Math.Ceiling(illWingList.Count / 3.0f));

            // The background is loaded once per show; OnHideWnd releases it and sets it back to
            // null, so the next show loads it again.
            if (bgAsset == null)
            {
                bgAsset = new Common.MainImageAssetItem("UI_BG/", "HandBook_C", false, false);

                bgAsset.Load(() =>
                {
                    bgTexture.mainTexture = bgAsset.TexObject;
                });
            }
            if (bgEffect == null)
            {
                bgEffect = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_BlindBox, "uifx_xinwumima_001");
                // The effect instance is parented under the background texture with its local
                // transform reset, so it sits at the texture's origin with unit scale.
                bgEffect.Load(() => {
                    GameObject obj = Instantiate(bgEffect.Prefab) as GameObject;
                    obj.transform.parent = bgTexture.transform;
                    bgEffectTrans = obj.transform;
                    bgEffectTrans.localPosition = Vector3.zero;
                    bgEffectTrans.localRotation = Quaternion.identity;
                    bgEffectTrans.localScale = Vector3.one;

                    obj.AddComponent<UIParticlesEffectAutoSort>();
                });
            }

            // Every show starts on the star filter; the sender argument is not read by the
            // handler, so null is fine here.
            OnStarWingClick(null);
        }

        private void LoadModelByPage(int pageCount)
        {
            // The old models are removed first, so the slots are free before the new page fills
            // them.
            DestoryAllModel();
            RefreshChangePageBtnUI();

            totalWingCount = illCurWingList.Count;
            // Example: 7 entries on page 3 give beginIndex 6 and itemCount 7 - 6 = 1, so only
            // index 6 loads; on page 1, 7 is capped to 3 and indices 0 to 2 load.
            int beginIndex = (pageCount - 1) * 3;
            int itemCount = totalWingCount - (pageCount - 1) * 3;
            itemCount = itemCount >= 3 ? 3 : itemCount;

            for (int i = beginIndex;i < (beginIndex + itemCount);i++)
            {
                LoadModelHandler(i, totalWingCount);  
            }
        }

        private void LoadModelHandler(int index,int totalCount)
        {
            // Example: index 4 maps to slot 1 on page 2.
            int pos = index % 3;

            var curItem = illCurWingList[index];

            // A single asset item is created once and reused for every model load.
            if (playerModel == null)
            {
                playerModel = new Common.NGUIAssetItem(UIFlag.ui_illustration, "prefab_item_character");
            }

            playerModel.Load(() =>
            {
                GameObject obj = (GameObject)playerModel.Prefab;
                // AddChild instantiates the prefab as a child of the grid and stores it in this
                // entry's slot.
                models[pos] = NGUITools.AddChild(uiGrid.gameObject, obj);
            });

            // Each model is set up from its handbook entry, the player's role sex and this window.
            models[pos].GetComponent<UI_Cell_ModelPlayer>().InitUI(curItem, JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex, this);
            // Asks the grid to lay out its children again now that a child has been added.
            uiGrid.repositionNow = true;
        }

        private void DestoryAllModel()
        {
            // Tracks whether anything was destroyed, so the broadcast below is sent only in that
            // case.
            bool hasDestoryOne = false;
            for (int i = 0; i < 3; i++)
            {
                if (models[i] != null)
                {
                    UnityEngine.Object.Destroy(models[i].gameObject);
                    hasDestoryOne = true;
                }
            }

            if (hasDestoryOne)
            {
                Common.Messenger.Messenger.Broadcast("Str_DestoryUIPlayerMangerObj");
            }
            
        }

        #region 换页按钮刷新
        private void RefreshChangePageBtnUI()
        {
            // When the list is empty, totalPageCount is 0 and matches neither branch, so the
            // arrows keep the state they already had.
            if (totalPageCount == 1) //只有一页
            {
                BtnLeft.gameObject.SetActive(false);
                BtnRight.gameObject.SetActive(false);
            }
            else if (totalPageCount > 1) // 大于1 页 
            {
                if (curPageCount == 1) //第一页
                {
                    BtnLeft.gameObject.SetActive(false);
                    BtnRight.gameObject.SetActive(true);
                }
                else if (curPageCount == totalPageCount) //最后一页
                {
                    BtnLeft.SetActive(true);
                    BtnRight.SetActive(false);
                }
                else  //中间页
                {
                    BtnLeft.SetActive(true);
                    BtnRight.SetActive(true);
                }
            }
        }

        #endregion
        #region 按钮点击事件        
        private void OnLeftClick(GameObject go)
        {
            // Already on the first page, so nothing reloads.
            if (curPageCount == 1)
            {
                return;
            }
            curPageCount--;
            LoadModelByPage(curPageCount);
        }

        private void OnRightClick(GameObject go)
        {
            // Already on the last page, so nothing reloads.
            if (curPageCount == totalPageCount)
            {
                return;
            }
            curPageCount++;
            LoadModelByPage(curPageCount);
        }

        private void OnBackClick(GameObject go)
        {
            Close();
            // The window closes itself first, then reopens the illustration window, passing
            // different arguments depending on whether that was the window shown before this one.
            if (PreUIID == UIFlag.ui_illustration)
            {
               
                UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illustration, _preFlag == UIFlag.none ? _preFlag : UIFlag.ui_personal_info_new, false, _preFlag, UIID);
            }
            else
            {
               
                UIManager.ShowUISync(UIFlag.ui_illustration, _preFlag);
            }
        }

        private void OnIsHaveClick(GameObject go)
        {
            illCurWingList.Clear();
            // Completed handbook ids are looked up one by one; ids with no config, and entries
            // whose type is not wing, are skipped, and no level filter applies here.
            foreach (uint item in JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.FinishHandBookList)
            {
                Item_t_Illustratedhandbook config = Config_t_Illustratedhandbook.Singleton.GetConfig(item);
                if (config != null && config.f_Type == (int)HandBookType.Wing)
                {
                    illCurWingList.Add(config);
                }
            }

            totalWingCount = illCurWingList.Count;
            // Example: 7 owned wings give ceil(7 / 3.0) = 3 pages, and 0 wings give 0 pages.
            totalPageCount = ((int)Math.Ceiling(illCurWingList.Count / 3.0f));
            curPageCount = 1;

            LoadModelByPage(curPageCount);
        }

        /// <summary>
        /// The four level filters differ only in the f_ItemLevel they keep: star 4, gem 3, gold 2
        /// and silver 1. Each one resets to page 1.
        /// </summary>
        private void OnStarWingClick(GameObject go)
        {
            illCurWingList.Clear();
            foreach (Item_t_Illustratedhandbook item in illWingList)
            {
                if (item.f_ItemLevel == 4)
                {
                    illCurWingList.Add(item);
                }
            }

            totalWingCount = illCurWingList.Count;
            totalPageCount = ((int)Math.Ceiling(illCurWingList.Count / 3.0f));
            curPageCount = 1;

            LoadModelByPage(curPageCount);
        }

        private void OnGemWingClick(GameObject go)
        {
            illCurWingList.Clear();
            foreach (Item_t_Illustratedhandbook item in illWingList)
            {
                if (item.f_ItemLevel == 3)
                {
                    illCurWingList.Add(item);
                }
            }

            totalWingCount = illCurWingList.Count;
            totalPageCount = ((int)Math.Ceiling(illCurWingList.Count / 3.0f));
            curPageCount = 1;

            LoadModelByPage(curPageCount);
        }

        private void OnGoldWingClick(GameObject go)
        {
            illCurWingList.Clear();
            foreach (Item_t_Illustratedhandbook item in illWingList)
            {
                if (item.f_ItemLevel == 2)
                {
                    illCurWingList.Add(item);
                }
            }

            totalWingCount = illCurWingList.Count;
            totalPageCount = ((int)Math.Ceiling(illCurWingList.Count / 3.0f));
            curPageCount = 1;

            LoadModelByPage(curPageCount);
        }

        private void OnSilverWingClick(GameObject go)
        {
            illCurWingList.Clear();
            foreach (Item_t_Illustratedhandbook item in illWingList)
            {
                if (item.f_ItemLevel == 1)
                {
                    illCurWingList.Add(item);
                }
            }

            totalWingCount = illCurWingList.Count;
            totalPageCount = ((int)Math.Ceiling(illCurWingList.Count / 3.0f));
            curPageCount = 1;

            LoadModelByPage(curPageCount);
        }

        #endregion

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Releasing the background and clearing the texture lets the next OnShowWnd load a
            // fresh copy.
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

                // The instantiated effect object is destroyed together with its asset.
                Destroy(bgEffectTrans.gameObject);
            }

            // Models are removed on hide, which also sends the destroy broadcast if any model
            // existed.
            DestoryAllModel();
        }
    }
}
