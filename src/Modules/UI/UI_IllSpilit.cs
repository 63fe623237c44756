/*
 * Lists handbook entries three per page, building each page from one reusable cell prefab placed
 * in a grid. The full list is read from config once at awake. Each filter button rebuilds a
 * working list from it (or, for the owned filter, from the player's finished handbook ids), resets
 * to page 1 and recomputes the page count. LoadModelByPage then clears the old cells and creates
 * the new ones. Showing the window loads the background and applies the unfiltered view, and
 * hiding releases the background and the cells.
 */
using Common;
using UnityEngine;
using System.Collections.Generic;
using ClientData;
using Messenger = Common.Messenger;

namespace Modules.UI
{
    public class UI_IllSpilit : UIWndBase
    {
        [SerializeField]
        private GameObject BtnAll;
        [SerializeField]
        private GameObject BtnIsHave;
        [SerializeField]
        private GameObject BtnRide;
        [SerializeField]
        private GameObject BtnHuaShen;
        [SerializeField]
        private GameObject BtnHuanHua;
        [SerializeField]
        private GameObject BtnHeTi;
        [SerializeField]
        private GameObject BtnLeft;
        [SerializeField]
        private GameObject BtnRight;
        [SerializeField]
        private GameObject Btnback;
        [SerializeField]
        private UITexture bgTexture;
        [SerializeField]
        private UIGrid uiGrid;

        private NGUIAssetItem spilitModel;
        private MainImageAssetItem bgAsset;

        /// <summary>
        /// Page count, computed as ceil(count / 3); for example 7 entries give 3 pages and 0
        /// entries give 0 pages.
        /// </summary>
        private int totalPageCount;
        /// <summary>
        /// Current page, counted from 1 and reset to 1 by every filter.
        /// </summary>
        private int curPageCount = 1;
        private int totalSpilitCount;
        /// <summary>
        /// One slot per position on a page, indexed by entry index % 3; cells are destroyed through
        /// these slots when the page changes or the window hides.
        /// </summary>
        private GameObject[] models = new GameObject[3];

        /// <summary>
        /// Full list from config; filters only copy from it into illCurSpilitList and never change
        /// it.
        /// </summary>
        List<Item_t_Illustratedhandbook> illSpilitList = new List<Item_t_Illustratedhandbook>();
        /// <summary>
        /// Working list that the pages index into; each filter handler clears and refills it.
        /// </summary>
        List<Item_t_Illustratedhandbook> illCurSpilitList = new List<Item_t_Illustratedhandbook>();

        private EffectAssetItem bgEffect;
        private Transform bgEffectTrans;

        /// <summary>
        /// Flag received as extra data on show and handed back to the illustration window by the
        /// back button.
        /// </summary>
        UIFlag _preFlag;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_illspilit;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            illSpilitList = Config_t_Illustratedhandbook.Singleton.GetSpilitList;
            // Initial page count from the full list; every filter recomputes it from the working
            // list.
            totalPageCount = (int)System.Math.Ceiling(illSpilitList.Count / 3f);
            UIEventListener.Get(Btnback).onClick = OnBackClick;
            UIEventListener.Get(BtnLeft).onClick = OnLeftClick;
            UIEventListener.Get(BtnRight).onClick = OnRightClick;
            UIEventListener.Get(BtnAll).onClick = OnAllClick;
            UIEventListener.Get(BtnIsHave).onClick = OnIsHaveClick;
            UIEventListener.Get(BtnRide).onClick = OnRideClick;
            UIEventListener.Get(BtnHuanHua).onClick = OnHuanHuaClick;
            UIEventListener.Get(BtnHuaShen).onClick = OnHuaShenClick;
            UIEventListener.Get(BtnHeTi).onClick = OnHeTiClick;
            SafeArea.AddComponent(transform.Find("Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_27/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Anchor_Right"), ESafeArea.Right);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // A show without extra data keeps the flag from an earlier show.
            if (wndData.ExData != null)
            {
                _preFlag = (UIFlag)wndData.ExData;
            }
            if (bgAsset == null)
            {
                bgAsset = new MainImageAssetItem("UI_BG/", "HandBook_C");
                // The texture is assigned only when the asset's load callback runs.
                bgAsset.Load(() =>
                {
                    bgTexture.mainTexture = bgAsset.TexObject;
                });
            }

            // OnHideWnd sets bgEffect to null, so every show loads the effect again and creates a
            // fresh instance.
            if (bgEffect == null)
            {
                bgEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_BlindBox, "uifx_xinwumima_001");
                bgEffect.Load(() =>
                {
                    GameObject go = UnityEngine.Object.Instantiate(bgEffect.Prefab) as GameObject;
                    // The instance goes under the background texture with identity local position,
                    // rotation and scale, so it sits at the texture's origin.
                    go.transform.parent = bgTexture.transform;
                    bgEffectTrans = go.transform;
                    bgEffectTrans.localPosition = Vector3.zero;
                    bgEffectTrans.localRotation = Quaternion.identity;
                    bgEffectTrans.localScale = Vector3.one;
                    go.AddComponent<UIParticlesEffectAutoSort>();
                });
            }
            // Every show starts from the unfiltered list on page 1, whichever filter was active
            // before hiding.
            OnAllClick(null);
        }

        public override void OnHideWnd()
        {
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
                if (bgEffectTrans != null)
                {
                    Destroy(bgEffectTrans.gameObject);
                    bgEffectTrans = null;
                }
            }
            DestoryAllModel();
        }


        /// <summary>
        /// Rebuilds the visible page: old cells are removed first, then the arrows are refreshed
        /// and entries start to start+length-1 of the working list are loaded. The arrows follow
        /// curPageCount rather than the argument, so callers pass curPageCount.
        /// </summary>
        private void LoadModelByPage(int pageCount)
        {
            DestoryAllModel();
            RefreshChangePageBtnUI();
            totalSpilitCount = illCurSpilitList.Count;
            // Example with 7 entries: on page 3, start is 6 and 7 - 6 = 1 remain, so length is 1
            // and only index 6 is loaded. On page 1, start is 0 and length is 3. An empty list
            // gives length 0 on page 1, so no cell is created.
            int start = (pageCount - 1) * 3;
            int length = totalSpilitCount - (pageCount - 1) * 3 >= 3 ? 3 : totalSpilitCount - (pageCount - 1) * 3;         
            for (int i = start; i < start+length; i++)
            {
                LoadModelHandler(i, totalSpilitCount);
            }
        }

        /// <summary>
        /// Creates the cell for working-list entry index in slot index % 3, so index 7 goes to slot
        /// 1; totalCount is not read here.
        /// </summary>
        private void LoadModelHandler(int index, int totalCount)
        {
            int pos = index % 3;
            Item_t_Illustratedhandbook illLocalData = illCurSpilitList[index];
            // The asset item is created on first use and then reused for every later cell and
            // page.
            if (spilitModel == null)
            {
                spilitModel = new NGUIAssetItem(UIFlag.ui_illustration, "prefab_item_spirit");
            }
            spilitModel.Load(() =>
            {
                GameObject modelPre = (GameObject)spilitModel.Prefab;
                models[pos] = NGUITools.AddChild(uiGrid.gameObject, modelPre);
            });
            models[pos].GetComponent<UI_Cell_ModelSpirit>().InitUI(illLocalData, this);
            // Asks the grid to lay out its children again so the new cell takes its place.
            uiGrid.repositionNow = true;
        }

        /// <summary>
        /// Destroys whatever the three slots hold. The broadcast goes out only when at least one
        /// cell was destroyed, so an already empty page sends nothing.
        /// </summary>
        private void DestoryAllModel()
        {
            bool iAnyDestroy = false;
            for (int i = 0; i < 3; i++)
            {
                if (models[i] != null)
                {
                    Destroy(models[i].gameObject);
                    iAnyDestroy = true;
                }
            }

            if (iAnyDestroy)
            {
                Messenger.Messenger.Broadcast("Str_DestoryUIPlayerMangerObj");
            }
        }

        /// <summary>
        /// Hides the arrow that points past an end. With one page neither arrow shows; the first of
        /// several pages shows only right, the last only left, and a middle page both. With zero
        /// pages neither branch runs and the arrows keep their earlier state.
        /// </summary>
        private void RefreshChangePageBtnUI()
        {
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

        void OnBackClick(GameObject go)
        {
            // This window hides before the illustration window is shown again.
            UIManager.HideUIWnd(UIID);
            if (PreUIID == UIFlag.ui_illustration)
            {
                // Returning to the list screen passes the stored flag when it is none and
                // ui_personal_info_new in every other case.
                UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illustration, _preFlag == UIFlag.none ? _preFlag : UIFlag.ui_personal_info_new, false, _preFlag, UIID);
            }
            else
            {
                // Any other previous window reopens the illustration window with only the stored
                // flag.
                UIManager.ShowUISync(UIFlag.ui_illustration, _preFlag);
            }
        }

        void OnLeftClick(GameObject go)
        {
            // Already on the first page, so nothing is reloaded.
            if (curPageCount == 1)
            {
                return;
            }
            curPageCount--;
            LoadModelByPage(curPageCount);
        }

        void OnRightClick(GameObject go)
        {
            // Already on the last page, so nothing is reloaded.
            if (curPageCount == totalPageCount)
            {
                return;
            }
            curPageCount++;
            LoadModelByPage(curPageCount);
        }
        /// <summary>
        /// Copies every entry into the working list so later filters never touch the full list.
        /// </summary>
        void OnAllClick(GameObject go)
        {
            illCurSpilitList.Clear();
            foreach (Item_t_Illustratedhandbook con in illSpilitList)
            {
                illCurSpilitList.Add(con);
            }
            curPageCount = 1;
            totalSpilitCount = illCurSpilitList.Count;
            totalPageCount = (int)System.Math.Ceiling(totalSpilitCount / 3f);
            LoadModelByPage(curPageCount);
        }
        /// <summary>
        /// Builds the working list from the player's finished handbook ids rather than the full
        /// list, so its order follows that id list. Ids with no config entry, or whose type is not
        /// Spirit, are skipped.
        /// </summary>
        void OnIsHaveClick(GameObject go)
        {
            illCurSpilitList.Clear();
            foreach (uint spilitId in ClientItem.Singleton.FinishHandBookList)
            {
                Item_t_Illustratedhandbook con = Config_t_Illustratedhandbook.Singleton.GetConfig(spilitId);
                if (con != null && con.f_Type == (int)HandBookType.Spirit)
                {
                    illCurSpilitList.Add(con);
                }
            }
            totalSpilitCount = illCurSpilitList.Count;
            totalPageCount = (int)System.Math.Ceiling(illCurSpilitList.Count / 3f);
            curPageCount = 1;
            LoadModelByPage(curPageCount);
        }
        /// <summary>
        /// Keeps entries whose classification list contains 2. The other category buttons do the
        /// same with 3 (HuanHua), 4 (HuaShen) and 1 (HeTi).
        /// </summary>
        void OnRideClick(GameObject go)
        {
            illCurSpilitList.Clear();
            foreach (Item_t_Illustratedhandbook spilitClass in illSpilitList)
            {
                if (spilitClass.SpilitClassFicationList.Contains(2))
                {
                    illCurSpilitList.Add(spilitClass);
                }
            }
            // Like every filter, this resets to page 1 and recomputes the page count before
            // loading, so paging never starts past the end of the new list.
            curPageCount = 1;
            totalSpilitCount = illCurSpilitList.Count;
            totalPageCount = (int)System.Math.Ceiling(illCurSpilitList.Count / 3f);
            LoadModelByPage(curPageCount);
        }
        void OnHuanHuaClick(GameObject go)
        {
            illCurSpilitList.Clear();
            foreach (Item_t_Illustratedhandbook spilitClass in illSpilitList)
            {
                if (spilitClass.SpilitClassFicationList.Contains(3))
                {
                    illCurSpilitList.Add(spilitClass);
                }
            }
            curPageCount = 1;
            totalSpilitCount = illCurSpilitList.Count;
            totalPageCount = (int)System.Math.Ceiling(illCurSpilitList.Count / 3f);
            LoadModelByPage(curPageCount);
        }

        void OnHuaShenClick(GameObject go)
        {
            illCurSpilitList.Clear();
            foreach (Item_t_Illustratedhandbook spilitClass in illSpilitList)
            {
                if (spilitClass.SpilitClassFicationList.Contains(4))
                {
                    illCurSpilitList.Add(spilitClass);
                }
            }
            curPageCount = 1;
            totalSpilitCount = illCurSpilitList.Count;
            totalPageCount = (int)System.Math.Ceiling(illCurSpilitList.Count / 3f);
            LoadModelByPage(curPageCount);
        }

        void OnHeTiClick(GameObject go)
        {
            illCurSpilitList.Clear();
            foreach (Item_t_Illustratedhandbook spilitClass in illSpilitList)
            {
                if (spilitClass.SpilitClassFicationList.Contains(1))
                {
                    illCurSpilitList.Add(spilitClass);
                }
            }
            curPageCount = 1;
            totalSpilitCount = illCurSpilitList.Count;
            totalPageCount = (int)System.Math.Ceiling(illCurSpilitList.Count / 3f);
            LoadModelByPage(curPageCount);
        }
    }
}
