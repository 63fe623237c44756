/*
 * Shows the ride entries from the illustrated handbook config as character models, two per page,
 * filtered by item level or by the player's finished handbook list. OnShowWnd loads the ride list
 * on each show, starts the background texture and effect loads when they are absent, and then
 * selects the gold filter. Each filter handler rebuilds illCurRideList, recomputes the page count,
 * resets to page one and calls LoadModelByPage. That method destroys the current models, updates
 * the arrow buttons and creates a model cell for each entry on the page. OnHideWnd releases the
 * background assets and the models, and the back button reopens the illustration window, passing
 * _preFlag on.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI {
    public class UI_IllRide : UIWndBase {
        [SerializeField]
        private GameObject BtnBack;
        [SerializeField]
        private GameObject BtnIsHave;
        [SerializeField]
        private GameObject BtnGem;
        [SerializeField]
        private GameObject BtnGold;
        [SerializeField]
        private GameObject BtnSilver;
        [SerializeField]
        private GameObject BtnLeft;
        [SerializeField]
        private GameObject BtnRight;
        [SerializeField]
        private UITexture bgTexture;
        [SerializeField]
        private UIGrid uiGrid;
        /// <summary>
        /// Holds the model cells on the current page, indexed by position on the page (entry index
        /// modulo 2).
        /// </summary>
        GameObject[] models = new GameObject[2];
        NGUIAssetItem playerModel;
        MainImageAssetItem bgAsset;

        /// <summary>
        /// Pages are one-based. totalPageCount is ceil(entries / 2), so 5 entries give 3 pages and
        /// an empty list gives 0.
        /// </summary>
        int totalPageCount;
        int curPageCount = 1;
        int totalRideCount;


        /// <summary>
        /// illRideList holds every ride config. illCurRideList holds the subset kept by the current
        /// filter, and page indices refer to it.
        /// </summary>
        List<Item_t_Illustratedhandbook> illRideList = new List<Item_t_Illustratedhandbook>();
        List<Item_t_Illustratedhandbook> illCurRideList = new List<Item_t_Illustratedhandbook>();
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_illride;
        }
        public override void InitWndOnAwake() {
            base.InitWndOnAwake();

            UIEventListener.Get(BtnBack).onClick = OnBackClick;
            UIEventListener.Get(BtnLeft).onClick = OnLeftClick;
            UIEventListener.Get(BtnRight).onClick = OnRightClick;
            UIEventListener.Get(BtnIsHave).onClick = OnIsHaveClick;
            UIEventListener.Get(BtnGem).onClick = OnGemClick;
            UIEventListener.Get(BtnGold).onClick = OnGoldClick;
            UIEventListener.Get(BtnSilver).onClick = OnSilverClick;

            SafeArea.AddComponent(transform.Find("Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_27/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Anchor_Right"), ESafeArea.Right);
            
        }
        /// <summary>
        /// Kept across shows. It is only overwritten when ExData is non-null, and it is handed back
        /// to the illustration window on back.
        /// </summary>
        UIFlag _preFlag;
        public override void OnShowWnd(UIWndData wndData) {
            base.OnShowWnd(wndData);
            if (wndData.ExData != null) {
                _preFlag = (UIFlag)wndData.ExData;
            }

            illRideList = Config_t_Illustratedhandbook.Singleton.GetClothConfigsByType(HandBookType.Ride);
            totalRideCount = (int)Math.Ceiling(illRideList.Count / 2.0f);

           

            if (bgAsset == null)
            {
                bgAsset = new MainImageAssetItem("UI_BG/", "HandBook_C", false);
                bgAsset.Load(() =>
                {
                    bgTexture.mainTexture = bgAsset.TexObject;
                });
            }
            // The effect is parented under the background texture with an identity local transform
            // and gets UIParticlesEffectAutoSort. Its transform is kept so OnHideWnd can destroy
            // the instance, and bgEffect is nulled there, so the effect loads again on the next
            // show.
            if (bgEffect == null)
            {
                bgEffect = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_BlindBox, "uifx_xinwumima_001");
                bgEffect.Load(() =>
                {
                    GameObject go = Instantiate(bgEffect.Prefab) as GameObject;
                    go.transform.parent = bgTexture.transform;
                    bgEffectTrans = go.transform;
                    bgEffectTrans.localPosition = Vector3.zero;
                    bgEffectTrans.localRotation = Quaternion.identity;
                    bgEffectTrans.localScale = Vector3.one;
                    go.AddComponent<UIParticlesEffectAutoSort>();
                });
            }

            // Gold is the default filter on every show, which also resets the view to page one.
            OnGoldClick(null);
        }

        /// <summary>
        /// Page p covers entries (p-1)*2 and (p-1)*2+1, with count capped at 2. For example, with 5
        /// entries, page 3 starts at index 4 with count 1. Old models are destroyed first so both
        /// slots can be refilled.
        /// </summary>
        void LoadModelByPage(int pageCount) {
            DestoryAllModel();
            // Reads curPageCount and totalPageCount, so callers must set them before calling this
            // method.
            RefreshChangePageBtnUI();
            totalRideCount = illCurRideList.Count;
            int index = (pageCount - 1) * 2;
            int count = totalRideCount - (pageCount - 1) * 2;
            count = count >= 2 ? 2 : count;
            for (int i = index; i < index + count; i++) {
                LoadModelHandler(i, totalRideCount);
            }
        }

        void LoadModelHandler(int index, int totalCount) {
            // Even entries go to slot 0 and odd entries to slot 1 of models.
            int pos = index % 2;
            Item_t_Illustratedhandbook _illConfig = illCurRideList[index];

            // The character prefab asset is created once and reused. Each call adds a new instance
            // of its Prefab under uiGrid.
            if (playerModel == null)
            {
                playerModel = new NGUIAssetItem(Modules.UI.UIFlag.ui_illustration, "prefab_item_character");
            }
            playerModel.Load(() => {
                GameObject prefab = (GameObject)playerModel.Prefab;
                models[pos] = NGUITools.AddChild(uiGrid.gameObject, prefab);
            });


            // Configures the cell in this slot with the entry config, the player's role sex and
            // this window. repositionNow makes the grid lay out its children again.
            models[pos].GetComponent<UI_Cell_ModelPlayer>().InitUI(_illConfig, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex, this);
            uiGrid.repositionNow = true;
        }

        /// <summary>
        /// Destroys the objects in both slots and broadcasts the message once if any existed, so
        /// listeners hear it only when something was removed.
        /// </summary>
        void DestoryAllModel() {
            bool dispatchGlobal = false;
            for (int i = 0; i < 2; i++) {
                if (models[i] != null) {
                    UnityEngine.GameObject.Destroy(models[i].gameObject);
                    dispatchGlobal = true;
                }
            }

            if (dispatchGlobal) {
                Common.Messenger.Messenger.Broadcast("Str_DestoryUIPlayerMangerObj");
            }
        }

        /// <summary>
        /// With one page, both arrows are hidden. Otherwise the left arrow hides on the first page
        /// and the right arrow hides on the last. With zero pages, neither branch runs and the
        /// arrows keep their previous state.
        /// </summary>
        void RefreshChangePageBtnUI() {
            if (totalPageCount == 1) {
                BtnLeft.gameObject.SetActive(false);
                BtnRight.gameObject.SetActive(false);

            }
            else if (totalPageCount > 1) {
                if (curPageCount == 1) {
                    BtnLeft.gameObject.SetActive(false);
                    BtnRight.gameObject.SetActive(true);
                }
                else if (curPageCount == totalPageCount) {
                    BtnLeft.SetActive(true);
                    BtnRight.SetActive(false);
                }
                else {
                    BtnLeft.SetActive(true);
                    BtnRight.SetActive(true);
                }
            }
        }
        Common.EffectAssetItem bgEffect;
        Transform bgEffectTrans;
        public override void OnHideWnd() {
            base.OnHideWnd();

            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgTexture.mainTexture = null;
            }
            if (bgEffect != null)
            {
                bgEffect.Destroy();
                bgEffect = null;
                Destroy(bgEffectTrans.gameObject);
            }

            DestoryAllModel();



        }

        /// <summary>
        /// When this window was opened from the illustration window, it is reopened with
        /// ui_illrewardprevious as the extra window unless _preFlag is none, passing _preFlag as
        /// data and this window's id. Otherwise the illustration window is reopened with _preFlag
        /// as its second argument.
        /// </summary>
        void OnBackClick(GameObject go) {
            Close();
            if(PreUIID == UIFlag.ui_illustration)
                UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illustration, (_preFlag == UIFlag.none) ? UIFlag.none : UIFlag.ui_illrewardprevious, false, _preFlag, UIID);
            else
            UIManager.ShowUISync(UIFlag.ui_illustration, _preFlag);
        }

        /// <summary>
        /// The arrow handlers stop at the first and last page, which keeps curPageCount within
        /// 1..totalPageCount.
        /// </summary>
        void OnLeftClick(GameObject go) {
            if (curPageCount == 1) {
                return;
            }
            curPageCount--;
            LoadModelByPage(curPageCount);
        }

        void OnRightClick(GameObject go) {
            if (curPageCount == totalPageCount) {
                return;
            }
            curPageCount++;
            LoadModelByPage(curPageCount);
        }

        /// <summary>
        /// The owned filter walks the player's finished handbook ids and keeps the configs that
        /// exist and whose type is Ride. Unlike the level filters, it reads from the full config
        /// lookup, not from illRideList.
        /// </summary>
        void OnIsHaveClick(GameObject go) {
            illCurRideList.Clear();
            foreach (uint id in CSingleton<ClientItem>.Singleton.FinishHandBookList)
            {
                Item_t_Illustratedhandbook itemConfig = Config_t_Illustratedhandbook.Singleton.GetConfig(id);
                if (itemConfig != null && itemConfig.f_Type == (int)HandBookType.Ride)
                {
                    illCurRideList.Add(itemConfig);
                }
            }
            totalRideCount = illCurRideList.Count;
            totalPageCount = (int)Math.Ceiling(illCurRideList.Count / 2.0f);
            curPageCount = 1;
            LoadModelByPage(curPageCount);
        }

        /// <summary>
        /// The level filters keep the illRideList entries whose item level matches, then reset to
        /// page one. For example, 3 gem rides give 2 pages.
        /// </summary>
        void OnGemClick(GameObject go) {
            illCurRideList.Clear();
            foreach (Item_t_Illustratedhandbook item in illRideList) {
                if (item.f_ItemLevel == (int)ItemLevel.Gem) {
                    illCurRideList.Add(item);
                }
            }
            totalRideCount = illCurRideList.Count;
            totalPageCount = (int)Math.Ceiling(illCurRideList.Count / 2.0f);
            curPageCount = 1;
            LoadModelByPage(curPageCount);
        }

        void OnGoldClick(GameObject go) {
            illCurRideList.Clear();
            foreach (Item_t_Illustratedhandbook item in illRideList) {
                if (item.f_ItemLevel == (int)ItemLevel.Gold) {
                    illCurRideList.Add(item);
                }
            }
            totalRideCount = illCurRideList.Count;
            totalPageCount = (int)Math.Ceiling(illCurRideList.Count / 2.0f);
            curPageCount = 1;
            LoadModelByPage(curPageCount);
        }

        void OnSilverClick(GameObject go) {
            illCurRideList.Clear();
            foreach (Item_t_Illustratedhandbook item in illRideList) {
                if (item.f_ItemLevel == (int)ItemLevel.Silver) {
                    illCurRideList.Add(item);
                }
            }
            totalRideCount = illCurRideList.Count;
            totalPageCount = (int)Math.Ceiling(illCurRideList.Count / 2.0f);
            curPageCount = 1;
            LoadModelByPage(curPageCount);
        }
    }
}
