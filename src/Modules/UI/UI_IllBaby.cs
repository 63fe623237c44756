/*
 * Shows baby handbook entries as model cells, three per page, with left and right arrows for
 * paging. Two menus share the view. The baby menu filters by slot (head, back, hand, ride); the
 * cloth menu filters cloth entries by f_ItemLevel or by the player's finished handbook entries. A
 * pair of TweenCircleMove tweens swaps the menus. Every filter replaces illCurBabyList, resets to
 * page 1, computes the page count and calls LoadModelByPage, which destroys the old cells before
 * loading new ones. Background assets load on each show and are released on hide.
 */
using Common;
using ClientData;
using JallaRa;
using System.Collections.Generic;
using Cinemachine;
using JallaRa.Network;
using Vectrosity;
using UnityEngine;
using UIAnimation;

namespace Modules.UI
{
    /// <summary>
    /// 宝宝图鉴
    /// </summary>
    public class UI_IllBaby : UIWndBase
    {
        private enum ShowPanelType
        {
            Baby,
            BabyCloth,
        };
        [SerializeField]
        GameObject BtnBack;
        [SerializeField]
        GameObject BtnLeft;
        [SerializeField]
        GameObject BtnRight;
        [SerializeField]
        UIGrid uiGrid;
        [SerializeField]
        UITexture bgTexture;
        [SerializeField]
        GameObject BabyHead;
        [SerializeField]
        GameObject BabyCloth;
        [SerializeField]
        GameObject BabyBack;
        [SerializeField]
        GameObject BabyHand;
        [SerializeField]
        GameObject BabyRide;
        [SerializeField]
        GameObject BtnIsHave;
        [SerializeField]
        GameObject BtnStar;
        [SerializeField]
        GameObject BtnGem;
        [SerializeField]
        GameObject BtnGold;
        [SerializeField]
        GameObject BtnSilver;

        [SerializeField]
		TweenCircleMove BabyMenuTween;
        [SerializeField]
        TweenCircleMove BabyClothMenuTween;
        [SerializeField]
		UIToggle  GoldToggle;
        [SerializeField]
		UIToggle  HeadToggle;

        /// <summary>
        /// Cells of the current page, indexed by list index % 3. Entries are destroyed when a page
        /// changes but are never set back to null.
        /// </summary>
        GameObject[] models = new GameObject[3];
        /// <summary>
        /// Asset item created on first use and reused for every cell.
        /// </summary>
        Common.NGUIAssetItem babyModel;
        Common.MainImageAssetItem bgAsset;

        /// <summary>
        /// Page number counted from 1; the arrow logic expects it to run from 1 to totalPageCount.
        /// </summary>
        int curPageCount = 1;
        int totalPageCount;
        int totalBabyClothCount;
        Sex_Type curSex;
        /// <summary>
        /// All BabyCloth entries, fetched again on every show. The level filters select from this
        /// list.
        /// </summary>
        List<Item_t_Illustratedhandbook> illBabyClothList;
        /// <summary>
        /// The list being paged. Each filter replaces it with a new list.
        /// </summary>
        List<Item_t_Illustratedhandbook> illCurBabyList = new List<Item_t_Illustratedhandbook>();
        /// <summary>
        /// Tracks which menu is in front. The back button uses it to choose between leaving the
        /// window and swapping menus.
        /// </summary>
        ShowPanelType panelType = ShowPanelType.Baby;
        EffectAssetItem bgEffect = null;
        private Transform bgEffectTrans = null;
        private UIFlag _preFlag;

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_illbaby;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(BtnBack).onClick = OnBackClick;
            UIEventListener.Get(BtnLeft).onClick = OnLeftClick;
            UIEventListener.Get(BtnRight).onClick = OnRightClick;
            UIEventListener.Get(BabyHead).onClick = OnBabyHeadClick;
            UIEventListener.Get(BabyCloth).onClick = OnBabyClothClick;
            UIEventListener.Get(BabyBack).onClick = OnBabyBackClick;
            UIEventListener.Get(BabyHand).onClick = OnBabyHandClick;
            UIEventListener.Get(BabyRide).onClick = OnBabyRideClick;
            UIEventListener.Get(BtnIsHave).onClick = OnIsHaveClick;
            UIEventListener.Get(BtnStar).onClick = OnStarClick;
            UIEventListener.Get(BtnGem).onClick = OnGemClick;
            UIEventListener.Get(BtnGold).onClick = OnGoldClick;
            UIEventListener.Get(BtnSilver).onClick = OnSilverClick;
            
            SafeArea.AddComponent(transform.Find("Anchor_TL"),ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_27/Anchor_TR"),ESafeArea.Right,new List<string>{"CurrencyRoot/Sprite_TopCurrencyBG"});
            SafeArea.AddComponent(transform.Find("Anchor_Right"),ESafeArea.Right);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData.ExData != null)
            {
                _preFlag = (UIFlag) wndData.ExData;
            }

            illBabyClothList = Config_t_Illustratedhandbook.Singleton.GetClothConfigsByType(HandBookType.BabyCloth);
            // The background is loaded on every show because OnHideWnd releases it and sets it to
            // null.
            if (bgAsset == null)
            {
                bgAsset = new MainImageAssetItem("UI_BG/", "HandBook_C");
                bgAsset.Load(() => { bgTexture.mainTexture = bgAsset.TexObject; });
            }
            if (bgEffect == null)
            {
                bgEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_BlindBox, "uifx_xinwumima_001");
                bgEffect.Load(delegate
                {
                    var obj = Instantiate(bgEffect.Prefab) as GameObject;
                    obj.transform.parent = bgTexture.transform;
                    bgEffectTrans = obj.transform;
                    bgEffectTrans.localPosition = Vector3.zero;
                    bgEffectTrans.localRotation = Quaternion.identity;
                    bgEffectTrans.localScale = Vector3.one;
                    obj.AddComponent<UIParticlesEffectAutoSort>();
                });
            }
            // Each show opens the head list and selects the head toggle.
            OnBabyHeadClick(null);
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
                if (bgEffectTrans != null)
                    Destroy(bgEffectTrans.gameObject);
            }
            // Cells are destroyed on hide as well, which also sends the cleanup broadcast if any
            // existed.
            DestoryAllModel();
        }

        void LoadModelByPage(int pageCount)
        {
            // Old cells are removed first so the grid holds only this page's cells.
            DestoryAllModel();
            // Arrow visibility reads curPageCount and totalPageCount, so callers set both before
            // calling here.
            RefreshChangePageBtnUI();
            totalBabyClothCount = illCurBabyList.Count;
            // Worked example with 7 entries on page 3: beginPos is 6 and loadCount is 7 - 6 = 1,
            // so only index 6 loads. Page 1 loads indices 0 to 2. An empty list gives loadCount 0,
            // and nothing loads.
            int beginPos = (pageCount - 1) * 3;
            int loadCount = totalBabyClothCount - ((pageCount - 1) * 3);
            loadCount = loadCount >= 3 ? 3 : loadCount;
            for (int i = beginPos; i < (beginPos+loadCount); i++)
            {
                LoadModelHandler(i, totalBabyClothCount);
            }
        }

        void LoadModelHandler(int index, int totalCount)
        {
            // Slot within the page: index 6 maps to slot 0 and index 5 to slot 2.
            int pos = index % 3;
            var clothCfg = illCurBabyList[index];
            if (babyModel == null)
            {
                // Load is called once per cell. Each callback adds a new instance of the prefab
                // under the grid and stores it in the cell's slot.
                babyModel = new Common.NGUIAssetItem(UIFlag.ui_illustration, "prefab_item_child");
            }
            babyModel.Load(() =>
            {
                var modelRoot = (GameObject)babyModel.Prefab;
                models[pos] = NGUITools.AddChild(uiGrid.gameObject, modelRoot);
            });
            // The cell component is read from the slot that the Load callback filled.
            var modelChild = models[pos].GetComponent<UI_Cell_ModelChild>();
            //根据已生成的宝宝ID去获取性别
            var allBabys = JallaRa.Network.Utility.CSingleton<ClientBaby>.Singleton.Babies;
            // Cells use the sex of the player's first baby. With no baby, Random.Range(0, 100)
            // gives 0 to 99; even numbers pick Boy and odd pick Girl, so cells on the same page
            // can differ.
            if (allBabys.Count > 0)
            {
                modelChild.InitUI(clothCfg, allBabys[0].EnumSex);
            }
            else
            {
                int randomNum = UnityEngine.Random.Range(0, 100);
                if (randomNum % 2 == 0)
                {
                    modelChild.InitUI(clothCfg, Sex_Type.Boy);
                }
                else
                {
                    modelChild.InitUI(clothCfg, Sex_Type.Girl);
                }
            }
            // Makes the grid lay out the new cells on its next update.
            uiGrid.repositionNow = true;
        }

        void DestoryAllModel()
        {
            // The broadcast goes out only when at least one cell was destroyed, so an empty page
            // sends nothing.
            bool isDestroy = false;
            for (int i = 0; i < 3; i++)
            {
                if (models[i] != null)
                {
                    Destroy(models[i].gameObject);
                    isDestroy = true;
                }
            }
            if(isDestroy)
            {
                Common.Messenger.Messenger.Broadcast("Str_DestoryUIPlayerMangerObj");
            }
        }

        void RefreshChangePageBtnUI()
        {
            // One page hides both arrows. On several pages, the first page shows only the right
            // arrow, the last page only the left, and any middle page both. With totalPageCount 0
            // (an empty list), no branch runs and the arrows keep their previous state.
            if (totalPageCount == 1)
            {
                BtnLeft.gameObject.SetActive(false);
                BtnRight.gameObject.SetActive(false);
            }
            else if (totalPageCount > 1)
            {
                if (curPageCount == 1)
                {
                    BtnLeft.gameObject.SetActive(false);
                    BtnRight.gameObject.SetActive(true);
                }
                else if (curPageCount == totalPageCount)
                {
                    BtnLeft.SetActive(true);
                    BtnRight.SetActive(false);
                }
                else
                {
                    BtnLeft.SetActive(true);
                    BtnRight.SetActive(true);
                }
            }
        }

        private void OnBackClick(GameObject go)
        {
            // In the baby menu, back leaves the window. The illustration window is reopened the
            // same way as in the accessory window.
            if (panelType == ShowPanelType.Baby)
            {
                UIManager.HideUIWnd(UIID);
                if (PreUIID == UIFlag.ui_illustration)
                {
                    UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illustration, _preFlag == UIFlag.none?_preFlag:UIFlag.ui_personal_info_new, false, _preFlag, UIID);
                }
                else
                {
                    UIManager.ShowUISync(UIFlag.ui_illustration, _preFlag);
                }
            }
            else if (panelType == ShowPanelType.BabyCloth)
            {
                //人物菜单轨迹
                BabyMenuTween.from = new Vector3(0, 0, -90);
                // Mirrors the values set in OnBabyClothClick, so the two menus swap back over 0.3
                // seconds.
                BabyMenuTween.to = Vector3.zero;
                BabyMenuTween.duration = 0.3f;
                BabyClothMenuTween.from = Vector3.zero;
                BabyClothMenuTween.to = new Vector3(0, 0, 90);
                BabyClothMenuTween.duration = 0.3f;

                BabyMenuTween.enabled = true;
                // Setting from and to and then calling ResetToBeginning restarts each tween from
                // its new start value.
                BabyMenuTween.ResetToBeginning();
                BabyClothMenuTween.enabled = true;
                BabyClothMenuTween.ResetToBeginning();

                // Returning to the baby menu reloads the head list, the same as a fresh show.
                panelType = ShowPanelType.Baby;
                OnBabyHeadClick(null);
            }
        }

        private void OnLeftClick(GameObject go)
        {
            // Stops paging before page 1.
            if(curPageCount == 1)
            {
                return;
            }
            curPageCount--;
            LoadModelByPage(curPageCount);
        }

        private void OnRightClick(GameObject go)
        {
            // Stops paging after the last page.
            if (curPageCount == totalPageCount)
            {
                return;
            }
            curPageCount++;
            LoadModelByPage(curPageCount);
        }

        private void OnBabyHeadClick(GameObject go)
        {
			HeadToggle.value = true;
            illCurBabyList = Config_t_Illustratedhandbook.Singleton.GetClothConfigsByType(HandBookType.BabyHead);
            curPageCount = 1;
            totalBabyClothCount = illCurBabyList.Count;
            // Rounds up: 7 entries give ceil(2.33) = 3 pages, 6 give 2, and 0 give 0.
            totalPageCount = (int)System.Math.Ceiling((float)totalBabyClothCount / 3);
            LoadModelByPage(curPageCount);
        }

        private void OnBabyClothClick(GameObject go)
        {
            // Rotates the baby menu out and the cloth menu in over 0.3 seconds, the reverse of
            // what the back button does in cloth mode.
            BabyMenuTween.from = Vector3.zero;
            BabyMenuTween.to = new Vector3(0, 0, -90);
            BabyMenuTween.duration = 0.3f;
            BabyClothMenuTween.from = new Vector3(0, 0, 90);
            BabyClothMenuTween.to = Vector3.zero;
            BabyClothMenuTween.duration = 0.3f;

            BabyMenuTween.enabled = true;
            BabyMenuTween.ResetToBeginning();
            BabyClothMenuTween.enabled = true;
            BabyClothMenuTween.ResetToBeginning();

            panelType = ShowPanelType.BabyCloth;
            // The cloth menu opens on the gold filter, which also sets the gold toggle.
            OnGoldClick(null);
        }

        private void OnBabyBackClick(GameObject go)
        {
            // The back, hand and ride handlers differ from the head handler only in the type
            // fetched and in not setting HeadToggle.
            illCurBabyList = Config_t_Illustratedhandbook.Singleton.GetClothConfigsByType(HandBookType.BabyBack);
            curPageCount = 1;
            totalBabyClothCount = illCurBabyList.Count;
            totalPageCount = (int)System.Math.Ceiling((float)totalBabyClothCount / 3);
            LoadModelByPage(curPageCount);
        }

        private void OnBabyHandClick(GameObject go)
        {
            illCurBabyList = Config_t_Illustratedhandbook.Singleton.GetClothConfigsByType(HandBookType.BabyHand);
            curPageCount = 1;
            totalBabyClothCount = illCurBabyList.Count;
            totalPageCount = (int)System.Math.Ceiling((float)totalBabyClothCount / 3);
            LoadModelByPage(curPageCount);
        }

        private void OnBabyRideClick(GameObject go)
        {
            illCurBabyList = Config_t_Illustratedhandbook.Singleton.GetClothConfigsByType(HandBookType.BabyRide);
            curPageCount = 1;
            totalBabyClothCount = illCurBabyList.Count;
            totalPageCount = (int)System.Math.Ceiling((float)totalBabyClothCount / 3);
            LoadModelByPage(curPageCount);
        }

        void OnIsHaveClick(GameObject go)
        {
            // Builds a new list from the player's finished handbook IDs, keeping only IDs whose
            // config exists and has f_Type BabyCloth, in the order of the finished list.
            illCurBabyList = new List<Item_t_Illustratedhandbook>();
            //获得的衣服套装
            List<uint> handBooks = JallaRa.Network.Utility.CSingleton<ClientItem>.Singleton.FinishHandBookList;
            for(int i = 0; i < handBooks.Count; i++)
            {
                var config = Config_t_Illustratedhandbook.Singleton.GetConfig(handBooks[i]);
                if(config != null && config.f_Type == (int)HandBookType.BabyCloth)
                {
                    illCurBabyList.Add(config);
                }
            }
            totalBabyClothCount = illCurBabyList.Count;
            totalPageCount = (int)System.Math.Ceiling((float)illCurBabyList.Count / 3);
            curPageCount = 1;
            LoadModelByPage(curPageCount);
        }
        void OnStarClick(GameObject go)
        {
            // Level filters select from illBabyClothList by f_ItemLevel in config order: star
            // takes 4, gem 3, gold 2 and silver 1. A level with no entries gives an empty page.
            illCurBabyList = new List<Item_t_Illustratedhandbook>();
            for (int i = 0; i < illBabyClothList.Count; i++)
            {
                if (illBabyClothList[i].f_ItemLevel == 4)
                {
                    illCurBabyList.Add(illBabyClothList[i]);
                }
            }
            curPageCount = 1;
            totalBabyClothCount = illCurBabyList.Count;
            totalPageCount = (int)System.Math.Ceiling((float)illCurBabyList.Count / 3);
            LoadModelByPage(curPageCount);
        }
        void OnGemClick(GameObject go)
        {
            illCurBabyList = new List<Item_t_Illustratedhandbook>();
            for (int i = 0; i < illBabyClothList.Count; i++)
            {
                if (illBabyClothList[i].f_ItemLevel == 3)
                {
                    illCurBabyList.Add(illBabyClothList[i]);
                }
            }
            curPageCount = 1;
            totalBabyClothCount = illCurBabyList.Count;
            totalPageCount = (int)System.Math.Ceiling((float)illCurBabyList.Count / 3);
            LoadModelByPage(curPageCount);
        }
        void OnGoldClick(GameObject go)
        {
			// Only the gold filter sets its toggle here, since it is also reached from
			// OnBabyClothClick with a null sender.
			GoldToggle.value = true;
            illCurBabyList = new List<Item_t_Illustratedhandbook>();
            for (int i = 0; i < illBabyClothList.Count; i++)
            {
                if (illBabyClothList[i].f_ItemLevel == 2)
                {
                    illCurBabyList.Add(illBabyClothList[i]);
                }
            }
            curPageCount = 1;
            totalBabyClothCount = illCurBabyList.Count;
            totalPageCount = (int)System.Math.Ceiling((float)illCurBabyList.Count / 3);
            LoadModelByPage(curPageCount);
        }
        void OnSilverClick(GameObject go)
        {
            illCurBabyList = new List<Item_t_Illustratedhandbook>();
            for (int i = 0; i < illBabyClothList.Count; i++)
            {
                if (illBabyClothList[i].f_ItemLevel == 1)
                {
                    illCurBabyList.Add(illBabyClothList[i]);
                }
            }
            curPageCount = 1;
            totalBabyClothCount = illCurBabyList.Count;
            totalPageCount = (int)System.Math.Ceiling((float)illCurBabyList.Count / 3);
            LoadModelByPage(curPageCount);
        }
    }
}
