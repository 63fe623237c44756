/*
 * Lets the player pick a background for either the character or the bag, chosen by isBag. Init and
 * InitData fill a wrap-content list from ClientDressup goods, filtered by the selected tag and by
 * search text, and sorted so owned entries come first. Clicking a cell through the IHandler
 * callbacks previews that background and switches the widget from list mode to a save/cancel mode.
 * Saving sends a change message for an owned background, opens quick-buy and saves after the
 * purchase for a buyable one, or shows a failure tip. The "OnChangeBgSuc" message shows the new
 * background and leaves preview mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DressedUpBg : UI_BaseWidget, UI_Cell_DressedUp.IHandler
    {
        /// <summary>
        /// Row widgets created once from the wrap-content helper and reused as the list scrolls;
        /// each row is handed a slice of _listCurBg.
        /// </summary>
        readonly List<UI_Cell_DressedUpRow> _listBgRow = new List<UI_Cell_DressedUpRow>();
        /// <summary>
        /// Filtered, sorted data the rows display. RefreshListBg replaces it, and a search filters
        /// it again.
        /// </summary>
        List<ClientDressupData> _listCurBg = new List<ClientDressupData>();

        [SerializeField]
        private UITextureEx texBg;
        [SerializeField]
        private GameObject btnClose;
        [SerializeField]
        private UIWrapContentHelper wrapContentHelp;
        [SerializeField]
        private GameObject cellPrefab;
        [SerializeField]
        private UIScrollView scrollView;
        [SerializeField]
        private UIDragScrollView dragScrollView;
        [SerializeField]
        private UIInput inputSearch;
        [SerializeField]
        private GameObject btnSearch;
        [SerializeField]
        private GameObject btnSearchClear;
        [SerializeField]
        private UITextureEx dressedupTxBg;
        [SerializeField]
        private GameObject bgRoot;
        [SerializeField]
        private GameObject btnRoot;
        [SerializeField]
        private GameObject btnSave;
        [SerializeField]
        private GameObject btnCancel;
        [SerializeField]
        private bool isBag;
        [SerializeField]
        private UI_TagManager m_TagManager;



        private EffectAssetItem bgEffectAsset;
        /// <summary>
        /// Item id of the selected cell, sent to the server on save. The default background's id is
        /// sent as 0.
        /// </summary>
        private uint currSelectBg;
        private GameObject bgObj;
        private UI_Cell_DressedUp selectedBg;
        private UI_Cell_DressedUp equipBg;
        private UI_BagWnd bagWnd;
        private bool isSelectBg;
        private int m_selectedTag;
        /// <summary>
        /// Starts true. The buy callback reads this field when the purchase succeeds, not when it
        /// was clicked, so its value at that moment decides whether the purchase also saves.
        /// </summary>
        private bool isQuickSave = true;

        //如果保存 非空背景。会购买该背景
        public void OnBuyClick(UI_Cell_DressedUp w)
        {
            if (w != null && w.GoodData != null)
            {
                // The lambda captures the field itself, so OnBuySuc sees whatever SaveBg or a
                // later call last stored in isQuickSave.
                UI_QuickBuyWnd.CreateWnd(w.GoodData.ItemID, 1, () => OnBuySuc(w, isQuickSave));
            }
        }

        public void OnClick(UI_Cell_DressedUp w)
        {
            foreach (UI_Cell_DressedUpRow row in _listBgRow)
            {
                // Every row first updates its highlight for the clicked data, whichever branch
                // runs below.
                row.SelectUI(w.Data);
            }
            // Both branches preview the background unless it is the equipped card. The only
            // difference is that a card not yet selected is recorded as the selection first.
            if (IsSelectedCard(w) == false)
            {
                SetSelectDressup(w);
                if (IsEquipCard(w) == false)
                {
                    SetDressedUpBg(w.Data);
                }
            }
            else
            {
                if (IsEquipCard(w) == false)
                {
                    SetDressedUpBg(w.Data);
                }
            }
            // Always enters preview mode after a click, even on the equipped card.
            SelectBg(true);
        }

        private void SelectBg(bool isShow)
        {
            // isSelectBg tells OnClickClose whether to cancel the preview or close the widget.
            // Preview mode hides the list, the scroll view, the list background and the tags, and
            // shows the save/cancel buttons.
            isSelectBg = isShow;
            btnRoot.SetActive(isShow);
            scrollView.gameObject.SetActive(!isShow);
            dragScrollView.gameObject.SetActive(!isShow);
            texBg.gameObject.SetActive(!isShow);
            m_TagManager.gameObject.SetActive(!isShow);
        }

        public void OnBuySuc(UI_Cell_DressedUp w, bool isQuickSave)
        {
            w.SelectUnlock();
            if (isQuickSave)
            {
                SaveBg();
            }
        }

        public void SaveBg()
        {
            // Cleared first, so the only path left with it true is the buy path below.
            isQuickSave = false;
            if (IsEquipCard(selectedBg))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("保存成功"));
                return;
            }
            bool have = CSingleton<ClientPlayer>.Singleton.IsHaveDressedUp(currSelectBg);
            if (have)
            {
                // Example: if DefaultBgId were 5 and the default card is selected, 0 is sent.
                // ChangeBgSucRes maps a 0 back to DefaultBgId.
                if (currSelectBg == CSingleton<ClientDressup>.Singleton.DefaultBgId)
                    currSelectBg = 0;
                CSingleton<ClientPlayer>.Singleton.SendMsgChangeBackground((byte)(isBag ? 2 : 1), currSelectBg); //1 人物装扮背景 2背包装扮背景
            }
            else
            {
                //非空，购买
                if (selectedBg.GoodData != null)
                {
                    // Set so that, once the purchase succeeds, OnBuySuc calls SaveBg again and
                    // saves the new background.
                    isQuickSave = true;
                    OnBuyClick(selectedBg);
                }
                else
                {
                    isQuickSave = false;
                    // Reached when the background is neither owned nor has goods data to buy.
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("保存失败，您保存了非卖背景:{0}"), selectedBg.Data.ItemConfig.f_Name));
                }
            }
        }

        private void Awake()
        {


            // All handlers are wired once here. The change-success listener stays registered until
            // OnDestroy, so it also fires while the widget is hidden.
            wrapContentHelp.onInitItem = OnInitializeBgItem;
            UIEventListener.Get(btnClose).onClick = OnClickClose;
            UIEventListener.Get(btnSave).onClick = OnClickSave;
            UIEventListener.Get(btnCancel).onClick = OnClickCancel;
            // Set, unlike Add, replaces any other submit delegates on the input.
            EventDelegate.Set(inputSearch.onSubmit, OnSearchSubmit);
            UIEventListener.Get(btnSearch).onClick = OnClickSearch;
            UIEventListener.Get(btnSearchClear).onClick = OnClickSearchClear;

            m_TagManager.onChooseHandle += OnChooseHandle;

            Messenger<CurrDressedUp>.AddListener("OnChangeBgSuc", ChangeBgSucRes);

        }

        private void OnChooseHandle(int index)
        {
            // Switching tags clears the search text, so the new list shows the tag's full
            // contents.
            inputSearch.value = "";
            m_selectedTag = index;
            RefreshListBg();
            // The item range is updated after the refresh so the wrap content matches the new
            // count.
            wrapContentHelp.SetItemRange(_listCurBg.Count);
            wrapContentHelp.ResetPanelAndClildPos();
        }

        private void Start()
        {
            texBg.SetMainTexture("UI_BG/", "bg_bag_resolve");
        }

        private void OnDestroy()
        {
            ClearBg();
            Messenger<CurrDressedUp>.RemoveListener("OnChangeBgSuc", ChangeBgSucRes);
        }

        public void ChangeBgSucRes(CurrDressedUp currDressedUp)
        {
            // The server uses 0 for the default background. The 0 is replaced by DefaultBgId in
            // the received object, so ShowDressedUp takes its non-default branch, which reads the
            // id from ClientPlayer's current dress-up.
            bool isDefault = (isBag ? currDressedUp.m_nBagBackground == 0 : currDressedUp.m_nBackground == 0);
            if (isDefault)
            {
                if (isBag)
                {
                    currDressedUp.m_nBagBackground = CSingleton<ClientDressup>.Singleton.DefaultBgId;
                }
                else
                {
                    currDressedUp.m_nBackground = CSingleton<ClientDressup>.Singleton.DefaultBgId;
                }
            }
            string str = isDefault ? Localization.Get("保存默认装扮成功") : Localization.Get("保存装扮:{0}成功");
            // The name comes from selectedBg, the cell chosen before saving.
            UIMessageMgr.ShowMessageTips(isDefault ? str : string.Format(str, selectedBg.Data.ItemConfig.f_Name));
			ShowDressedUp(currDressedUp, true);
			// isSelectBg is still true from the click that led to this save, so this call runs
			// OnClickCancel and returns to list mode rather than hiding the widget.
			OnClickClose (null);
        }

        private void OnInitializeBgItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex picks the reused row. minIndex and maxIndex bound the entries of
            // _listCurBg that the row shows.
            _listBgRow[wrapIndex].InitData(minIndex, maxIndex, _listCurBg, this, scrollView, isBag);
        }

        public void Init(CurrDressedUp currDressed, bool isInit)
        {
            ShowDressedUp(currDressed, isInit);
            m_selectedTag = 0;
            // The row cells are prepared only once; later Init calls just refresh the data.
            if (wrapContentHelp.WasInitPrefab == false)
            {
                List<GameObject> prepareCell = wrapContentHelp.PrepareCell(cellPrefab);
                for (int i = 0; i < prepareCell.Count; i++)
                {
                    UI_Cell_DressedUpRow cell = prepareCell[i].GetComponent<UI_Cell_DressedUpRow>();
                    if (cell)
                        _listBgRow.Add(cell);
                }
            }
            RefreshListBg();
        }

        private void RefreshListBg()
        {
            List<ClientDressupData> listDressed = CSingleton<ClientDressup>.Singleton.GetDressUpGoods();
            // Tag 0 shows every background plus the default, tag 1 owned backgrounds plus the
            // default, and any other tag unowned backgrounds only.
            if (m_selectedTag == 0)
            {
                _listCurBg = listDressed.FindAll(s => s.DataType == DataType.Bg || s.DataType == DataType.DefaultBg);
            }
            else if (m_selectedTag == 1)
            {
                _listCurBg = listDressed.FindAll(s => (s.Have && s.DataType == DataType.Bg) || s.DataType == DataType.DefaultBg);
            }
            else
            {
                _listCurBg = listDressed.FindAll(s => s.Have == false && s.DataType == DataType.Bg);
            }
            // The second OrderBy becomes the primary key, and LINQ's stable sort keeps the first
            // order within equal keys. Owned or default entries come first, then the rest, each
            // part ordered by f_FirstOrder descending. Example: owned 3, unowned 9, owned 7 become
            // 7, 3, 9.
            _listCurBg = _listCurBg
                .OrderByDescending(x => x.DressupConfig.f_FirstOrder)
                .OrderBy(x => (x.Have || x.DressupConfig.f_Default == 1) ? -1 : 1)
                .ToList();
        }

        public void ShowDressedUp(CurrDressedUp currDressed, bool isInit)
        {
            // currDressed only decides whether the default is shown; the non-default id is read
            // from ClientPlayer's current dress-up.
            bool isDefault = (isBag ? currDressed.m_nBagBackground == 0 : currDressed.m_nBackground == 0);
            ClientDressupData data = null;
            if (isDefault)
            {
                data = ClientDressupData.CreateDressup(0, DataType.DefaultBg);
            }
            else
            {
                data = ClientDressupData.CreateDressup(isBag ? CSingleton<ClientPlayer>.Singleton.GetCurrDressedUp.m_nBagBackground : CSingleton<ClientPlayer>.Singleton.GetCurrDressedUp.m_nBackground, DataType.Bg);
            }
            SetDressedUpBg(data, isInit);

            // Every visible row is refreshed, so its marks follow the new state.
            wrapContentHelp.UpdateAllItem();
        }

        public void InitData(UI_BagWnd _bagWnd)
        {
            inputSearch.value = "";
            bagWnd = _bagWnd;
            bagWnd.BtnShow(false);
            gameObject.SetActive(true);
            SelectBg(false);
            // Uses _listCurBg from the last RefreshListBg, so Init must have run before InitData.
            wrapContentHelp.SetItemRange(_listCurBg.Count);
            wrapContentHelp.ResetPanelAndClildPos();
            ShowDressedUp(CSingleton<ClientPlayer>.Singleton.GetCurrDressedUp, false);
        }

        private void OnClickClose(GameObject go)
        {
            // In preview mode, Close acts as Cancel and keeps the widget open.
            if (isSelectBg)
            {
                OnClickCancel(null);
                return;
            }
            bagWnd.SetJumpUIShow(true);
            bagWnd.BtnShow(true);
            gameObject.SetActive(false);
        }

        private void OnClickSave(GameObject go)
        {
            SaveBg();
        }

        private void OnClickCancel(GameObject go)
        {
            // Reverts the preview to the saved background; isInit true leaves the bag buttons
            // untouched.
            ShowDressedUp(CSingleton<ClientPlayer>.Singleton.GetCurrDressedUp, true);
            SelectBg(false);
        }

        private void OnSearchSubmit()
        {
            OnClickSearch(null);
        }

        private void OnClickSearch(GameObject go)
        {
            RefreshListBg();
            // Filters the tag's list by an ordinal, case-sensitive substring of the name. An empty
            // search matches everything.
            _listCurBg = _listCurBg.FindAll(s => s.ItemConfig.f_Name.Contains(inputSearch.value));
            wrapContentHelp.SetItemRange(_listCurBg.Count);
            wrapContentHelp.ResetPanelAndClildPos();
        }

        private void OnClickSearchClear(GameObject go)
        {
            inputSearch.value = "";
            RefreshListBg();
            wrapContentHelp.SetItemRange(_listCurBg.Count);
            wrapContentHelp.ResetPanelAndClildPos();
        }

        private bool IsSelectedCard(UI_Cell_DressedUp w)
        {
            // Both background types compare the same way; any other type is never treated as
            // selected.
            switch (w.Data.DataType)
            {
                case DataType.DefaultBg:
                    return selectedBg == w;
                case DataType.Bg:
                    return selectedBg == w;
            }
            return false;
        }

        private bool IsEquipCard(UI_Cell_DressedUp w)
        {
            switch (w.Data.DataType)
            {
                case DataType.DefaultBg:
                    return equipBg == w;
                case DataType.Bg:
                    return equipBg == w;
            }
            return false;
        }

        private void SetSelectDressup(UI_Cell_DressedUp w)
        {
            switch (w.Data.DataType)
            {
                case DataType.DefaultBg:
                    selectedBg = w;
                    currSelectBg = w.Data.ItemID;
                    break;
                case DataType.Bg:
                    currSelectBg = w.Data.ItemID;
                    selectedBg = w;
                    break;
            }
        }

        public void SetDressedUpBg(ClientDressupData data, bool isInit = false)
        {
            ClearBg();
            // The default is detected either by type or by its configured id, so a Bg entry
            // carrying DefaultBgId also shows the default texture.
            if (data.DataType == DataType.DefaultBg || data.ItemID == CSingleton<ClientDressup>.Singleton.DefaultBgId)
            {
                dressedupTxBg.SetMainTexture("Personal/Bg", "personal_default_bg");
                dressedupTxBg.gameObject.SetActive(true);
                // When isInit is true, bagWnd is not touched; that field is assigned only in
                // InitData.
                if (!isInit)
                {
                    bagWnd.BtnShow(false);
                }
                return;
            }

            string effect = data.DressupConfig.f_Effect;
            if (string.IsNullOrEmpty(effect))
            {
                dressedupTxBg.SetMainTexture("Personal/Bg", data.DressupConfig.f_Resources);
                dressedupTxBg.gameObject.SetActive(true);
                if (!isInit)
                {
                    bagWnd.BtnShow(false);
                }
            }
            else
            {
                // ClearBg has already destroyed any earlier asset and instance, so at most one
                // effect is live at a time.
                bgEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Info, effect);
                // The callback may run after another SetDressedUpBg; the earlier asset is
                // destroyed in ClearBg, and a destroyed item no longer calls back.
                bgEffectAsset.Load(() =>
                {
                    bgObj = (GameObject)Instantiate(bgEffectAsset.Prefab);
                    bgObj.SetActive(true);
                    bgObj.transform.parent = bgRoot.transform;
                    // Parents the effect under bgRoot and adds the particle sort component, so it
                    // layers correctly among the NGUI widgets.
                    bgObj.AddComponent<UISelfParticalEffectAutoSort>();
                    bgObj.transform.localScale = Vector3.one;
                    bgObj.transform.localPosition = Vector3.zero;
                    Transform[] arry = bgObj.GetComponentsInChildren<Transform>(true);
                    foreach (Transform tran in arry)
                    {
                        // The true argument above includes inactive children, so every part of the
                        // effect, active or not, moves to the NGUI layer and is drawn by the UI
                        // camera.
                        tran.gameObject.layer = LayerMask.NameToLayer("NGUI");
                    }
                    if (!isInit)
                    {
                        bagWnd.BtnShow(false);
                    }
                });
            }
        }

        private void ClearBg()
        {
            if (bgEffectAsset != null)
            {
                // Destroying the asset item stops a pending load from calling back, which protects
                // the earlier preview's callback.
                bgEffectAsset.Destroy();
                bgEffectAsset = null;
            }
            Destroy(bgObj);
        }
    }
}
