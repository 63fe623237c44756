/*
 * Runs the baby mall window. It lists goods by category, search text or gift recommendation, and
 * lets the player try clothes on a rendered child model, buy them, add them to a shopping or
 * gifting cart, or send them. Opening the window asks for the baby bag. The bag reply calls
 * ResetWnd, which builds the row cells, creates one model per child plus an opposite-sex companion
 * model, and fills the list through ShowCurrentTypeItem. Most handlers share the fitting logic,
 * the current goods list, the showing baby ID and the showSelfSexModel flag. Buy and outfit
 * results come back as messenger events, which either refresh the try-on marks or close the
 * window.
 */
using ClientData;
using Common.Messenger;
using System;
using System.Collections;
using System.Collections.Generic;
using UIAnimation;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// Also acts as the click handler for goods cells: OnInitializeItem passes this window to each
    /// row as both owner and handler.
    /// </summary>
    public sealed class UI_BabyMallWnd : UIWndBase, UI_BabyCellMallGoods.IHandler
    {
        #region public
        /// <summary>
        /// Item ID of the highlighted goods cell. It is 0 when nothing is selected, after every
        /// list rebuild and after a try-off click.
        /// </summary>
        public uint SelectedMallID { get { return selectedItemID;  } }
        public uint ShowingBabyID { get { return m_showingBabyID; } }

        /// <summary>
        /// Self mode returns the showing child's own sex. Otherwise it returns the opposite sex: a
        /// Girl gives Boy, and any other value gives Girl. This matches the companion models built
        /// in InitBabyModel. GetBabyByID is used without a null check, so m_showingBabyID must name
        /// a known baby.
        /// </summary>
        public ClientData.Sex_Type SelectedSex
        {
            get
            {
                BabyInfo baby = CSingleton<ClientBaby>.Singleton.GetBabyByID(m_showingBabyID);
                if (showSelfSexModel) return baby.EnumSex;
                return (baby.EnumSex == Sex_Type.Girl) ? ClientData.Sex_Type.Boy : ClientData.Sex_Type.Girl;
            }
        }

        private bool ShowSwitchSexButton
        {
            get
            {
                List<BabyInfo> babies = CSingleton<ClientBaby>.Singleton.Babies;
                // Only the first two babies are checked. The button hides when both are in the
                // child stage and their m_nSex values differ. In every other case, including a
                // single baby, it shows.
                if (babies.Count > 1 && babies[0].EnumStage == BabyInfo.Stage.Child && babies[1].EnumStage == BabyInfo.Stage.Child && babies[0].m_nSex != babies[1].m_nSex)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Opens the window with the main filter as extra data. GetBabyBagRes later unboxes it as
        /// MallFilter_Main to pick the starting tab.
        /// </summary>
        public static void Create(ClientData.MallFilter_Main type)
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_baby_mall, UIFlag.none, false, type, UIFlag.none);
        }

        protected override void SetWndFlag()
        { 
            m_UIID = UIFlag.ui_baby_mall;
        }

        /// <summary>
        /// Every listener added here has a matching removal in RemoveMessage. The cart count event
        /// is a plain delegate and must be unsubscribed the same way, or the singleton would keep
        /// calling a hidden window.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Routed to OnMallBuyResCallback. Only a fromType of 1 triggers any work there.
            Messenger<byte>.AddListener("MallBuyResHandle", OnMallBuyResCallback);
            Messenger<uint>.AddListener(MessengerEventDef.Baby_OnClothesChangedRes, OnClothChangedRes);
            Messenger.AddListener(MessengerEventDef.Baby_GetBabyBagRes, GetBabyBagRes);
            ShoppingCartData.Singleton.onChangeCount += OnShoppingCartChange;
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<byte>.RemoveListener("MallBuyResHandle", OnMallBuyResCallback);
            Messenger<uint>.RemoveListener(MessengerEventDef.Baby_OnClothesChangedRes, OnClothChangedRes);
            Messenger.RemoveListener(MessengerEventDef.Baby_GetBabyBagRes, GetBabyBagRes);

            ShoppingCartData.Singleton.onChangeCount -= OnShoppingCartChange;
        }

        /// <summary>
        /// Click, submit and wrap-content callbacks are wired once, on awake. The tag-bar events
        /// are also attached here through AddEvent, although OnHideWnd detaches them through
        /// RemoveEvent.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnGoBack).onClick = OnClickBtnGoBack;
            UIEventListener.Get(m_SpriteSex.gameObject).onClick = OnClickBtnCheckSex;

            UIEventListener.Get(m_BtnRefresh).onClick = OnClickBtnRefreshModle;
            UIEventListener.Get(m_BtnOpenBag).onClick = OnClickBtnOpenBag;
            UIEventListener.Get(m_BtnOpenCar).onClick = OnClickBtnOpenShoppingCar;
            UIEventListener.Get(m_BtnBuyAll).onClick = OnClickBtnBuyAll;
            UIEventListener.Get(m_btnLeftArrow).onClick = OnClickLeftArrow;
            UIEventListener.Get(m_btnRightArrow).onClick = OnClickRightArrow;
            UIEventListener.Get(m_BtnSearch).onClick = OnClickBtnFind;
            UIEventListener.Get(btnSearchClear).onClick = OnClickSearchClear;

            // Enter in the search box runs OnSearchSubmit, which trims the text before searching.
            EventDelegate.Set(m_InputSearch.onSubmit, OnSearchSubmit);

            m_WrapContentHelp.onInitItem = OnInitializeItem;
            AddEvent();
            SafeArea.AddComponent(transform.Find("Panel15/Anchor_TL"), ESafeArea.Left);
            // The extra path names a child under the currency anchor that the safe-area component
            // is given together with it.
            SafeArea.AddComponent(transform.Find("Panel15/UI_CommonCurrency/Anchor_TR"), ESafeArea.Right, new List<string>{ "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Panel15/Anchor_CR"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel15/Anchor_CL"), ESafeArea.Left);
        }

        /// <summary>
        /// Only prepares the tag bar and background, then requests the baby bag. The list, the
        /// models and the fitting state are filled in when the bag reply reaches GetBabyBagRes.
        /// wndData is kept so that reply can read its extra data.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The window needs at least one baby, because SelectedSex, InitBabyModel and the cart
            // code all look babies up. An empty list aborts the show with an exception.
            if (CSingleton<ClientBaby>.Singleton.Babies.Count < 1)
            {
                throw new System.InvalidOperationException("No baby");
            }
            txBG.SetMainTexture("UI_BG/", "BG_Mall_New", true);
            mallTagPos.InitPosition();
            SetCurrentTagIndex();
            mallTagPos.SetTxTagBg();
            uiWndData = wndData;
            CSingleton<ClientBaby>.Singleton.GetBabyBagInfo();
        }
        
        /// <summary>
        /// Releases per-show state: the goods list, the fly-to-cart icon, the gift panel and the
        /// row contents. It also empties both the purchase cart and the gift cart, so cart contents
        /// do not outlive the window.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            listCurGoods = null;
            curDataCount = 0;
            m_TxCopy.mainTexture = null;
            m_TxCopy.cachedGameObject.SetActive(false);
            babyGiftCtr.Hide();
            for (int i = 0, imax = listMallRow.Count; i < imax; i++)
            {
                listMallRow[i].HideAllItem();
            }
            ShoppingCartData.Singleton.CleanData(OpenShoppingCartType.OpenShoppingCart);
            ShoppingCartData.Singleton.CleanData(OpenShoppingCartType.SendShoppingCart);
            RemoveEvent();
        }
        #endregion

        #region mono
        [SerializeField]
        UI_MallTagPos mallTagPos;
        [SerializeField]
        UITextureEx txBG;
        [SerializeField]
        UITexture m_TxCopy;
        [SerializeField]
        UILabel lblAllBuy;
        [SerializeField]
        GameObject m_BtnGoBack;
        [SerializeField]
        GameObject m_BtnRefresh;
        [SerializeField]
        GameObject m_BtnOpenBag;
        [SerializeField]
        GameObject m_BtnOpenCar;
        [SerializeField]
        GameObject m_BtnBuyAll;
        [SerializeField]
        GameObject m_ShoppingCarTips;
        [SerializeField]
        UISprite m_SpriteSex;
        [SerializeField]
        UIWrapContentHelper m_WrapContentHelp;
        [SerializeField]
        UI_Popup_BabyMallFiltrate mallFiltrateCtrl;
        [SerializeField]
        GameObject leftRoot;
        [SerializeField]
        GameObject m_objGoodsRow;

        [SerializeField]
        UI_BabyTexture m_textureBaby;
        [SerializeField]
        UILabel m_labelName;
        [SerializeField]
        GameObject m_btnLeftArrow;
        [SerializeField]
        GameObject m_btnRightArrow;
        [SerializeField]
        UIPanel m_GoodsPanel;
        [SerializeField]
        UI_BabyMall_Gift babyGiftCtr;

        [SerializeField]
        GameObject searchObj;
        [SerializeField]
        GameObject m_BtnSearch;
        [SerializeField]
        UIInput m_InputSearch;
        [SerializeField]
        GameObject btnSearchClear;
        /// <summary>
        /// Maximum search text length, applied through GetStringByLength when the search is
        /// submitted.
        /// </summary>
        int m_SearchMaxLength = 12; 
        /// <summary>
        /// Row components collected from the wrap-content cells in ResetWnd. A row index equals the
        /// wrapIndex passed to OnInitializeItem.
        /// </summary>
        List<UI_BabyCellMallRow> listMallRow = new List<UI_BabyCellMallRow>();
        #endregion

        #region  获取Cell信息
        /// <summary>
        /// Number of goods in listCurGoods as last handed to the wrap helper through SetItemRange.
        /// </summary>
        int curDataCount;
        uint selectedItemID;
        /// <summary>
        /// The highlighted cell. OnClickGoods uses it to unhighlight the previous cell before
        /// selecting a new one.
        /// </summary>
        UI_BabyCellMallGoods selectedCellGoods;
        /// <summary>
        /// Created lazily in ResetWnd and then reused. It tracks which clothes are tried on for the
        /// showing baby and sex, and it builds the buy-all and send-all data.
        /// </summary>
        Baby.BabyMallFittingClothesLogic fittingLogic;
        /// <summary>
        /// 当前商城列表商品数据信息
        /// </summary>
        List<ClientData.ClientGoodsData> listCurGoods = new List<ClientData.ClientGoodsData>();
        /// <summary> 缓存滚动条所在位置, Key1是大类型,Key2是子类型 </summary>
        Dictionary<int, Dictionary<int, float>> cachedTagScroll = new Dictionary<int, Dictionary<int, float>>();
        /// <summary> 缓存各类型对应的Baby模型 </summary>
        Dictionary<uint, Baby.Baby> m_babyModels = new Dictionary<uint, Baby.Baby>();
        /// <summary>
        /// Keyed by the same baby IDs. Holds undressed opposite-sex models of the same stage, shown
        /// while showSelfSexModel is false for previewing gifts.
        /// </summary>
        Dictionary<uint, Baby.Baby> m_tempBabyModels = new Dictionary<uint, Baby.Baby>();

        /// <summary>
        /// True shows the child's own model and uses the purchase cart. False shows the
        /// opposite-sex model and uses the gift cart. SelectedSex follows this flag.
        /// </summary>
        public bool showSelfSexModel;
        /// <summary>
        /// ID of the child whose model is on screen. It is set by InitBabyModel to the first
        /// child-stage baby, and changed by SetShowingBaby.
        /// </summary>
        uint m_showingBabyID;
        #endregion

        /// <summary>
        /// Hooks every tag-bar selection callback to a handler that saves the scroll position where
        /// needed and rebuilds the goods list.
        /// </summary>
        private void AddEvent()
        {
            mallTagPos.AddTagEvent();
            mallTagPos.onChooseRecommend = OnChooseRecommend;
            mallTagPos.onChooseTag = OnChooseTag;
            mallTagPos.onChooseCloth = OnChooseCloth;
            mallTagPos.onChooseClothShoes = OnChooseClothShoes;
            mallTagPos.onChooseJewelryVehicle = OnChooseVehicle;
            mallTagPos.onChooseJewelry = OnChooseJewelry;
            mallTagPos.onChooseJewelryHead = OnChooseJewelryHead;
            mallTagPos.onChooseJewelryHand = OnChooseJewelryHand;
            mallTagPos.onChooseJewelryBody = OnChooseJewelryBody;
            mallTagPos.OnChooseJewelrySpecial = OnChooseJewelrySpecial;
            mallTagPos.onChooseProps = OnChooseProps;
            mallTagPos.onChooseNotSale = OnChooseNotSale;
        }
        private void RemoveEvent() { mallTagPos.RemoveTagEvent(); }
        private void SetCurrentTagIndex() { mallTagPos.SetCurrentTagIndex(); }

        /// <summary>
        /// Both arrows call the same switch, since it picks the next different child rather than
        /// stepping left or right.
        /// </summary>
        private void OnClickRightArrow(GameObject go)
        {
            SwitchShowingBaby();
        }

        private void OnClickLeftArrow(GameObject go)
        {
            SwitchShowingBaby();
        }

        /// <summary>
        /// Picks the first child whose id differs from the one showing. This toggles cleanly only
        /// with two children; with three or more it keeps bouncing between the first two. Listed
        /// babies that are not in the child stage have no model, so they are skipped.
        /// </summary>
        private void SwitchShowingBaby()
        {
            for (int i = 0; i < CSingleton<ClientBaby>.Singleton.Babies.Count; i ++)
            {
                BabyInfo baby = CSingleton<ClientBaby>.Singleton.Babies[i];
                if (baby.m_nID != m_showingBabyID && baby.EnumStage == BabyInfo.Stage.Child)
                {
                    SetShowingBaby(baby.m_nID);
                    return;
                }
            }
        }

        /// <summary>
        /// The ID must belong to a child-stage baby, because the model dictionary lookup throws on
        /// an unknown key. The SwitchShowingBaby caller satisfies this. The switch always returns
        /// to self-sex mode through ChangeSex(true).
        /// </summary>
        private void SetShowingBaby(uint babyID)
        {
            m_showingBabyID = babyID;
            fittingLogic.SetBabyID(babyID);
            Baby.Baby baby = m_babyModels[babyID];
            m_textureBaby.BabyRenderer.ShowBaby(baby);

            ChangeSex(true);
        }

        #region Mono Event
        /// <summary>
        /// 点击后退按钮
        /// </summary>
        /// <param name="go"></param>
        private void OnClickBtnGoBack(GameObject go)
        {
            //是否试穿了服饰统一弹出是否购买
            if (fittingLogic.WasSelfData && fittingLogic.WhetherToChange())
            {
                // Shown when the fitting logic reports that it holds the player's own data and the
                // outfit has changed. Cancel goes to the buy-all cancel path, which still offers
                // to clear a non-empty cart.
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mall_Exit_AskSaveImage"), MsgBoxCallbackByGoBackSaveImage_OK, MsgBoxCallbackByGoBackBuyAll_Cancel);
            }
            else
            {
                // With no outfit change, a non-empty purchase cart still asks before leaving. The
                // clear-cart OK empties the cart and goes back.
                if (ShoppingCartData.Singleton.GetGoodsByType(OpenShoppingCartType.OpenShoppingCart).Count > 0)
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mall_Exit_AskClearCar"), MsgBoxCallbackByGoBackClearCar_OK);
                }
                else
                {
                    GoBack();
                }
            }
        }

        /// <summary>
        /// SetBuyAllFittingClothesData returns true when it has prepared items still to buy, and
        /// then the player is asked to buy them. Otherwise the tried-on outfit is sent straight to
        /// the server. isExitByBuyAll makes OnClothChangedRes close the window when the reply
        /// arrives.
        /// </summary>
        private void MsgBoxCallbackByGoBackSaveImage_OK()
        {
            if (fittingLogic.SetBuyAllFittingClothesData())
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mall_Exit_AskBuyAllCloth"), MsgBoxCallbackByGoBackBuyAll_OK, MsgBoxCallbackByGoBackBuyAll_Cancel);
            }
            else
            {
                ShoppingCartData.Singleton.isExitByBuyAll = true;
                Dictionary<byte, long> truthResultDic = fittingLogic.GetConvertClothGroupInfo();
                List<long> newTypeIdList = new List<long>();
                // Only the values of the slot-to-cloth map are sent, in the dictionary's
                // enumeration order.
                foreach (KeyValuePair<byte, long> kv in truthResultDic)
                {
                    newTypeIdList.Add(kv.Value);
                }
                CSingleton<ClientBaby>.Singleton.UpdateBabyCloth(m_showingBabyID, newTypeIdList);
            }
        }

        private void MsgBoxCallbackByGoBackBuyAll_OK()
        {
            // Marks the exit so the later outfit reply closes the window, then opens the cart in
            // buy-all mode.
            ShoppingCartData.Singleton.isExitByBuyAll = true;
            UI_ShoppingCartWnd.BabyMallCreate(OpenShoppingCartType.BuyAll, SelectedSex);
        }
        private void MsgBoxCallbackByGoBackBuyAll_Cancel()
        {
            //退出提示中心列表不为空清空购物车
            if (ShoppingCartData.Singleton.GetGoodsByType(OpenShoppingCartType.OpenShoppingCart).Count > 0)
            {
                // The clear-cart box is deferred through a coroutine rather than opened inside
                // this message box callback.
                StartCoroutine(ShowNextMessageBox());
            }
            else
            {
                GoBack();
            }
        }

        private void MsgBoxCallbackByGoBackClearCar_OK()
        {
            ShoppingCartData.Singleton.CleanData(OpenShoppingCartType.OpenShoppingCart);
            GoBack();
        }

        private IEnumerator ShowNextMessageBox()
        {
            // Waiting one frame makes the next box open after the current callback has returned.
            yield return null;
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mall_Exit_AskClearCar"), MsgBoxCallbackByGoBackClearCar_OK);
        }

        /// <summary>
        /// 性别切换
        /// </summary>
        private void OnClickBtnCheckSex(GameObject go)
        {
            // Toggles between the child's own model and the opposite-sex gift preview.
            ChangeSex(!showSelfSexModel);
        }

        /// <summary>
        /// Resets the models for the chosen mode. Other children's own models are redressed in
        /// their owned clothes. In self mode the showing child's model keeps its try-on state and
        /// all companion models are stripped. In gift mode every own model is redressed and the
        /// showing child's companion model keeps its state. The rest re-initialises the fitting
        /// logic for the new sex and rebuilds the list and cart badge.
        /// </summary>
        private void ChangeSex(bool selfSex)
        {
            showSelfSexModel = selfSex;
            // 性别切换
            if (selfSex)
            {
                foreach (KeyValuePair<uint, Baby.Baby> kv in m_tempBabyModels)
                {
                    kv.Value.PutOffAllCostumes();
                }
                foreach (KeyValuePair<uint, Baby.Baby> kv in m_babyModels)
                {
                    if (kv.Key != m_showingBabyID)
                    {
                        // 孩子身被换上所购买的服饰
                        BabyInfo babyInfo = CSingleton<ClientBaby>.Singleton.GetBabyByID(kv.Key);
                        kv.Value.ChangeAllCostume(babyInfo.ClothTypesClone);
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<uint, Baby.Baby> kv in m_tempBabyModels)
                {
                    if (kv.Key != m_showingBabyID)
                    {
                        kv.Value.PutOffAllCostumes();
                    }
                }
                foreach (KeyValuePair<uint, Baby.Baby> kv in m_babyModels)
                {
                    // 孩子身被换上所购买的服饰
                    BabyInfo babyInfo = CSingleton<ClientBaby>.Singleton.GetBabyByID(kv.Key);
                    kv.Value.ChangeAllCostume(babyInfo.ClothTypesClone);
                }
            }
            // The name label is only shown in self mode, because the companion model is not the
            // named child.
            m_labelName.gameObject.SetActive(showSelfSexModel);
            if (showSelfSexModel)
            {
                BabyInfo babyInfo = CSingleton<ClientBaby>.Singleton.GetBabyByID(m_showingBabyID);
                m_labelName.text = babyInfo.ColoredName;
            }

            // 性别按钮切换,界面切换
            ClientData.Sex_Type curSex = SelectedSex;
            // The sprite name is built from the enum's byte value, so the sex icons must follow
            // that naming.
            m_SpriteSex.spriteName = $"sex_{(byte)curSex}";
            fittingLogic.InitData(curSex);
            //清空缓存数据，刷新界面
            cachedTagScroll.Clear();
            ShowCurrentTypeItem(true);

            if (selfSex)
            {
                lblAllBuy.text = Localization.Get("整套购买");
                // Recomputes the cart badge from the cart that belongs to the new mode.
                OnShoppingCartChange(OpenShoppingCartType.OpenShoppingCart, ShoppingCartData.Singleton.GetGoodsByType(OpenShoppingCartType.OpenShoppingCart).Count);
            }
            else
            {
                lblAllBuy.text = Localization.Get("整套赠送");
                OnShoppingCartChange(OpenShoppingCartType.SendShoppingCart, ShoppingCartData.Singleton.GetGoodsByType(OpenShoppingCartType.SendShoppingCart).Count);
            }
        }
        /// <summary>
        /// 点击刷新装扮按钮
        /// </summary>
        /// <param name="go"></param>
        private void OnClickBtnRefreshModle(GameObject go)
        {
            // Drops every try-on in the fitting logic and refreshes the cell marks. Then the
            // companion models are stripped and every own model is redressed in its owned clothes.
            fittingLogic.RecoverDefaultCloth();
            UpdateAllCellIsTryOn();
            // model
            foreach (KeyValuePair<uint, Baby.Baby> kv in m_tempBabyModels)
            {
                kv.Value.PutOffAllCostumes();
            }
            foreach (KeyValuePair<uint, Baby.Baby> kv in m_babyModels)
            {
                // 孩子身被换上所购买的服饰
                BabyInfo babyInfo = CSingleton<ClientBaby>.Singleton.GetBabyByID(kv.Key);
                kv.Value.ChangeAllCostume(babyInfo.ClothTypesClone);
            }
        }

        /// <summary>
        /// Public entry that does the same reset as the refresh button, for callers outside this
        /// window.
        /// </summary>
        public void GetBabyDefaultCloth()
        {
            fittingLogic.RecoverDefaultCloth();
            UpdateAllCellIsTryOn();
            // model
            foreach (KeyValuePair<uint, Baby.Baby> kv in m_tempBabyModels)
            {
                kv.Value.PutOffAllCostumes();
            }
            foreach (KeyValuePair<uint, Baby.Baby> kv in m_babyModels)
            {
                // 孩子身被换上所购买的服饰
                BabyInfo babyInfo = CSingleton<ClientBaby>.Singleton.GetBabyByID(kv.Key);
                kv.Value.ChangeAllCostume(babyInfo.ClothTypesClone);
            }
        }

        private void OnClickBtnOpenBag(GameObject go)
        {
            // Opens the baby bag for the child currently shown, with this window recorded as the
            // one to return to.
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_baby_bag, UIID, false, m_showingBabyID, UIID);
        }
        private void OnClickBtnOpenShoppingCar(GameObject go)
        {
            if (showSelfSexModel)
            {
                UI_ShoppingCartWnd.BabyMallCreate(OpenShoppingCartType.OpenShoppingCart, SelectedSex);
            }
            else
            {
                UI_ShoppingCartWnd.BabyMallCreate(OpenShoppingCartType.SendShoppingCart, SelectedSex);
            }
        }

        /// <summary>
        /// Self mode builds buy-all data from the tried-on clothes. Gift mode builds send-all data.
        /// When nothing qualifies, the tip tells whether a not-for-sale item is tried on, checked
        /// against the purchase or gift rules, or whether nothing is left to buy or send.
        /// </summary>
        private void OnClickBtnBuyAll(GameObject go)
        {
            if (showSelfSexModel)
            {
                if (fittingLogic.SetBuyAllFittingClothesData())
                {
                    UI_ShoppingCartWnd.BabyMallCreate(OpenShoppingCartType.BuyAll, SelectedSex);
                }
                else
                {
                    if (fittingLogic.HasNotSaleItem(true))
                        UIMessageMgr.ShowMessageTipsById(Localization.Get("您试穿了非卖服饰！"));
                    else
                        UIMessageMgr.ShowMessageTipsById(Localization.Get("您已拥有全部所穿服饰！"));
                }
            }
            else
            {
                if (fittingLogic.SetSendAllFittingClothesData())
                {
                    UI_ShoppingCartWnd.BabyMallCreate(OpenShoppingCartType.SendAll, SelectedSex);
                }
                else
                {
                    if (fittingLogic.HasNotSaleItem(false))
                        UIMessageMgr.ShowMessageTipsById(Localization.Get("非卖物品不可赠送！"));
                    else
                        UIMessageMgr.ShowMessageTipsById(Localization.Get("没有可赠送的服饰！"));
                }

            }
        }

        /// <summary>
        /// 通过物品名称查找物品
        /// </summary>
        /// <param name="go"></param>
        private void OnClickBtnFind(GameObject go)
        {
            // The clear button is shown only when the box holds text.
            ShowGoodsByName(m_InputSearch.value);
            btnSearchClear.SetActive(!string.IsNullOrEmpty(m_InputSearch.value));
        }

        private void OnClickSearchClear(GameObject go)
        {
            // Clears the box and runs the name search with an empty string, which replaces the
            // list only if the search returns goods.
            m_InputSearch.value = "";
            btnSearchClear.SetActive(false);
            ShowGoodsByName("");
        }

        private void OnSearchSubmit()
        {
            // Trims the text to at most m_SearchMaxLength (12) before searching, and writes the
            // trimmed text back into the box.
            m_InputSearch.value = Common.CommonFunc.GetStringByLength(m_InputSearch.value, m_SearchMaxLength);
            btnSearchClear.SetActive(!string.IsNullOrEmpty(m_InputSearch.value));
            OnClickBtnFind(null);
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Called by the wrap helper whenever a row cell is recycled. The row reads its slice
            // of listCurGoods between minIndex and maxIndex.
            listMallRow[wrapIndex].InitData(this, minIndex, maxIndex, listCurGoods, this);
        }
        #endregion

        /// <summary>
        ///  获取当前活跃的tagbutton 所选子类的下标 
        /// </summary>
        /// <returns></returns>
        private int GetCurrentTagSubsetIndex()
        {
            int index = 0;
            if (mallTagPos.curMainType == MallFilter_Main.Recommend)
            {
                index = (byte)mallTagPos.curRecommendType;
            }
            else if (mallTagPos.curMainType == MallFilter_Main.Clothing)
            {
                index = (byte)mallTagPos.curClothingType;
            }
            else if (mallTagPos.curMainType == MallFilter_Main.Jewelry)
            {
                index = (byte)mallTagPos.curJewelryType;
            }
            else if (mallTagPos.curMainType == MallFilter_Main.Item)
            {
                index = (byte)mallTagPos.curPropsType;
            }
            else if (mallTagPos.curMainType == MallFilter_Main.NotSale)
            {
                index = (byte)mallTagPos.curNotForMaleType;
            }
            return index;
        }

        #region 重选子标签
        /// <summary>
        /// Read by ShowCurrentTypeItem to choose the gift branch. The parameter below shadows it,
        /// which is why the field is written through this.
        /// </summary>
        bool isGift;
        private void OnChooseRecommend(bool isGift)
        {
            // The flag is raised only for this one rebuild and then cleared, so every later
            // rebuild takes the normal recommend branch.
            this.isGift = isGift;
            ShowCurrentTypeItem(true);
            this.isGift = false;
        }

        private void OnChooseTag()
        {
            // Stores the scroll value under whatever main type and subset the tag bar holds when
            // this runs. ShowCurrentTypeItem then restores using the values it reads after the tag
            // bar has moved.
            SaveCurrentPanelScroll((byte)mallTagPos.curMainType, GetCurrentTagSubsetIndex());
            mallTagPos.TagMainPos();
            ShowCurrentTypeItem(true);
        }

        private void OnChooseCloth()
        {
            // Saves under the clothing subset. TagShoesPos then adjusts the tag layout before the
            // list is rebuilt.
            SaveCurrentPanelScroll((byte)mallTagPos.curMainType, (byte)mallTagPos.curClothingType);
            mallTagPos.TagShoesPos();
            ShowCurrentTypeItem(true);
        }

        private void OnChooseClothShoes()
        {
            ShowCurrentTypeItem(true);
        }

        private void OnChooseVehicle()
        {
            SaveCurrentPanelScroll((byte)mallTagPos.curMainType, (byte)mallTagPos.curJewelryType);
            ShowCurrentTypeItem(true);
        }

        /// <summary>
        /// Jewelry, head, hand, body, special and shoe sub-choices rebuild without saving the
        /// scroll position.
        /// </summary>
        private void OnChooseJewelry()
        {
            mallTagPos.TagJewelryPos();
            ShowCurrentTypeItem(true);
        }

        private void OnChooseJewelryHead()
        {
            ShowCurrentTypeItem(true);
        }
        private void OnChooseJewelryHand()
        {
            ShowCurrentTypeItem(true);
        }
        private void OnChooseJewelryBody()
        {
            ShowCurrentTypeItem(true);
        }
        private void OnChooseJewelrySpecial()
        {
            ShowCurrentTypeItem(true);
        }
        private void OnChooseProps()
        {
            SaveCurrentPanelScroll((byte)mallTagPos.curMainType, (byte)mallTagPos.curPropsType);
            ShowCurrentTypeItem(true);
        }

        private void OnChooseNotSale()
        {
            SaveCurrentPanelScroll((byte)mallTagPos.curMainType, (byte)mallTagPos.curNotForMaleType);
            ShowCurrentTypeItem(true);
        }
        #endregion

        #region OnMessage
        /// <summary>
        /// Only fromType 1 applies the tried-on outfit to the showing baby. The server reply then
        /// arrives at OnClothChangedRes. Other values are ignored.
        /// </summary>
        private void OnMallBuyResCallback(byte fromType)
        {
            if (fromType == 1)
            {
                Dictionary<byte, long> truthResultDic = fittingLogic.GetConvertClothGroupInfo();
                List<long> newTypeIdList = new List<long>();
                foreach (KeyValuePair<byte, long> kv in truthResultDic)
                {
                    newTypeIdList.Add(kv.Value);
                }
                CSingleton<ClientBaby>.Singleton.UpdateBabyCloth(m_showingBabyID, newTypeIdList);
            }
        }

        /// <summary>
        /// A code of 0 means success. On success, an exit flagged by isExitByBuyAll closes the
        /// window; otherwise the fitting state is re-initialised for the current sex and the try-on
        /// marks are refreshed. On failure, the flag is cleared and the window closed if set, and
        /// the code's decimal text is used as a localization key, so a code of 12 looks up "12".
        /// </summary>
        private void OnClothChangedRes(uint msgcode)
        {
            if (msgcode == 0)
            {
                //服装更换成功
                if (ShoppingCartData.Singleton.isExitByBuyAll == true)
                {
                    ShoppingCartData.Singleton.isExitByBuyAll = false;
                    GoBack();
                }
                else
                {
                    fittingLogic.InitData(SelectedSex);
                    UpdateAllCellIsTryOn();
                }
            }
            else
            {
                //服装更换失败
                if (ShoppingCartData.Singleton.isExitByBuyAll == true)
                {
                    ShoppingCartData.Singleton.isExitByBuyAll = false;
                    GoBack();
                }
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msgcode.ToString()));
            }
        }

        /// <summary>
        /// Fired by the cart singleton for every cart type. Only the purchase and gift carts toggle
        /// the badge, which is hidden at a count of 0. The badge reflects whichever of those two
        /// carts changed last, so ChangeSex recalls this with the active cart's count.
        /// </summary>
        private void OnShoppingCartChange(OpenShoppingCartType type, int cout)
        {
            if (type == OpenShoppingCartType.OpenShoppingCart || type == OpenShoppingCartType.SendShoppingCart)
            {
                if (cout == 0)
                {
                    m_ShoppingCarTips.SetActive(false);
                }
                else
                {
                    m_ShoppingCarTips.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Runs on each bag reply while the window is registered. It resets the window, then
        /// chooses the start tab from the extra data. A MallExtend opens the recommend gift tab at
        /// its item. Any other non-null value is unboxed as MallFilter_Main.
        /// </summary>
        private void GetBabyBagRes()
        {
            ResetWnd(uiWndData);
            if (uiWndData.ExData != null)
            {
                MallExtend mallExtend = uiWndData.ExData as MallExtend;
                if (mallExtend != null)
                {
                    ChooseSubTagGiftItem(mallExtend.itemId);
                }
                else
                {
                    mallTagPos.curMainType = (MallFilter_Main)uiWndData.ExData;
                    mallTagPos.tagManager.SetSelectedIndex((byte)mallTagPos.curMainType);
                    mallTagPos.OnChooseTagHandle((byte)mallTagPos.curMainType);
                    // A pending item type from the item-show window preselects a props sub-tab.
                    // The tag managers receive the enum value minus 5, and the same offset is used
                    // in both calls. The static is then set to Max, so the preselection is used
                    // once.
                    if (UI_Baby_ShowItemWnd.type == ItemExpendable_2ndType.BabyFood)
                    {
                        mallTagPos.curPropsType = MallFilter_Props.Food;
                        mallTagPos.propsTagManager.SetSelectedIndex((byte)mallTagPos.curPropsType - 5);
                        mallTagPos.OnChoosePropsHandle((byte)mallTagPos.curPropsType - 5);
                    }
                    else if (UI_Baby_ShowItemWnd.type == ItemExpendable_2ndType.BabyGod)
                    {
                        mallTagPos.curPropsType = MallFilter_Props.God;
                        mallTagPos.propsTagManager.SetSelectedIndex((byte)mallTagPos.curPropsType - 5);
                        mallTagPos.OnChoosePropsHandle((byte)mallTagPos.curPropsType - 5);
                    }
                    else if (UI_Baby_ShowItemWnd.type == ItemExpendable_2ndType.BabyLucky)
                    {
                        mallTagPos.curPropsType = MallFilter_Props.Lucky;
                        mallTagPos.propsTagManager.SetSelectedIndex((byte)mallTagPos.curPropsType - 5);
                        mallTagPos.OnChoosePropsHandle((byte)mallTagPos.curPropsType - 5);
                    }
                    else if (UI_Baby_ShowItemWnd.type == ItemExpendable_2ndType.BabyTool)
                    {
                        mallTagPos.curPropsType = MallFilter_Props.Tool;
                        mallTagPos.propsTagManager.SetSelectedIndex((byte)mallTagPos.curPropsType - 5);
                        mallTagPos.OnChoosePropsHandle((byte)mallTagPos.curPropsType - 5);
                    }
                    UI_Baby_ShowItemWnd.type = ItemExpendable_2ndType.Max;
                }
            }
        }
        #endregion

        /// <summary>
        /// The data of the last show, kept so that GetBabyBagRes can read its extra data after the
        /// asynchronous bag reply.
        /// </summary>
        UIWndData uiWndData;
        /// <summary>
        /// 重置界面主要Panel位置，以及显示特定数据
        /// </summary>
        private void ResetWnd(UIWndData wndData)
        {
            //初始化商品行
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                // The helper's own flag stops repeated resets from cloning rows again. Each cell
                // is named by its index, and only cells with a row component are kept.
                List<GameObject> ls = m_WrapContentHelp.PrepareCell(m_objGoodsRow);
                for (int i = 0; i < ls.Count; i++)
                {
                    ls[i].name = i.ToString();
                    UI_BabyCellMallRow row = ls[i].GetComponent<UI_BabyCellMallRow>();
                    if (row)
                    {
                        listMallRow.Add(row);
                    }
                }
            }

            SetActiveByRoot(true);
            selectedItemID = 0;
            if (fittingLogic == null)
            {
                fittingLogic = new Baby.BabyMallFittingClothesLogic();
            }
            InitBabyModel();
            showSelfSexModel = true;

            ClientData.Sex_Type sexType = SelectedSex;

            fittingLogic.InitData(SelectedSex);
            // Whether the sex toggle is offered follows the babies' stages and sexes, as computed
            // by ShowSwitchSexButton.
            m_SpriteSex.gameObject.SetActive(ShowSwitchSexButton);
            m_SpriteSex.spriteName = $"sex_{(byte)sexType}";
            lblAllBuy.text = Localization.Get("整套购买");
            m_ShoppingCarTips.SetActive(false);
            m_TxCopy.cachedGameObject.SetActive(false);

            //清空缓存数据，刷新界面
            cachedTagScroll.Clear();
            ShowCurrentTypeItem(true);
        }

        /// <summary>
        /// Forces the recommend main tab and its gift sub-tab by setting both the current types and
        /// the tag manager indices, then running the tag handlers. The item to open first is left
        /// in a static for the gift panel to read.
        /// </summary>
        public void ChooseSubTagGiftItem(uint itemID)
        {
            mallTagPos.curMainType = MallFilter_Main.Recommend;
            mallTagPos.curRecommendType = MallFilter_Recommend.Gift;
            mallTagPos.tagManager.SetSelectedIndex((byte)mallTagPos.curMainType);
            mallTagPos.recommendTagManager.SetSelectedIndex((byte)mallTagPos.curRecommendType);

            mallTagPos.OnChooseTagHandle((byte)mallTagPos.curMainType);
            mallTagPos.OnChooseRecommendHandle((byte)mallTagPos.curRecommendType);

            UI_BabyMall_Gift.FirstShowItemID = itemID;
        }

        #region Init
        /// <summary>
        /// Builds two models for each child-stage baby: its own model from its info, and an
        /// undressed model of the opposite sex at the same stage. The first child found becomes the
        /// showing baby and drives the name label and the fitting logic. Babies at other stages get
        /// no model. If none qualify, the showing ID and the fitting logic are left as they were.
        /// </summary>
        public void InitBabyModel()
        {
            Baby.Baby firstBaby = null;
            int childNumber = 0;
            for (int i = 0; i < CSingleton<ClientBaby>.Singleton.Babies.Count; i++)
            {
                BabyInfo babyInfo = CSingleton<ClientBaby>.Singleton.Babies[i];
                if (babyInfo.EnumStage == BabyInfo.Stage.Child)
                {
                    uint babyID = babyInfo.m_nID;
                    Baby.Baby baby = m_textureBaby.BabyRenderer.CreateModel(babyInfo);
                    // Indexing by ID replaces the stored model when ResetWnd runs again, rather
                    // than adding a duplicate.
                    m_babyModels[babyID] = baby;
                    if (firstBaby == null)
                    {
                        firstBaby = baby;
                        m_showingBabyID = babyID;
                        m_textureBaby.BabyRenderer.ShowBaby(baby);
                        m_labelName.text = babyInfo.ColoredName;
                        fittingLogic.SetBabyID(babyID);
                    }

                    ClientData.Sex_Type sex = babyInfo.EnumSex == ClientData.Sex_Type.Girl ? ClientData.Sex_Type.Boy : ClientData.Sex_Type.Girl;
                    Baby.Baby subBaby = m_textureBaby.BabyRenderer.CreateModel(babyInfo.EnumStage, sex, null);

                    m_tempBabyModels[babyID] = subBaby;

                    ++childNumber;
                }
            }
            // The arrows' shared parent is shown only when at least two children have models.
            bool showSwitch = childNumber > 1;
            m_btnLeftArrow.transform.parent.gameObject.SetActive(showSwitch);
        }
        #endregion

        /// <summary> 切换标签页或子标题时, 记录滚动条位置 </summary>
        private void SaveCurrentPanelScroll(int tag, int subset)
        {
            // The inner dictionary is created on first use of a tag. The subset value then
            // overwrites any earlier value.
            if (!cachedTagScroll.ContainsKey(tag))
            {
                cachedTagScroll.Add(tag, new Dictionary<int, float>());
            }
            cachedTagScroll[tag][subset] = m_WrapContentHelp.ScrollBarValue;
        }

        /// <summary> 获取缓存滚动条位置 </summary>
        private float GetPanelScroll(int tag, int subset)
        {
            // Returns 0 for any tag or subset pair that was never saved, so a first visit starts
            // at the top.
            if (cachedTagScroll.ContainsKey(tag) && cachedTagScroll[tag].ContainsKey(subset))
            {
                return cachedTagScroll[tag][subset];
            }
            return 0f;
        }

        /// <summary>
        /// 显示当前类型的物品
        /// </summary>
        public void ShowCurrentTypeItem(bool isResetPanel)
        {
            // The normal layout is restored unless the main tab is recommend and its sub-tab is
            // gift. That state hides the goods panel, the filter, the left panel and the search,
            // and is left untouched here.
            if (mallTagPos.curRecommendType != MallFilter_Recommend.Gift || mallTagPos.curMainType != MallFilter_Main.Recommend)
            {
                m_GoodsPanel.alpha = 1;
                babyGiftCtr.Hide();
                mallFiltrateCtrl.SetMallFiltrateActive(true);
                if (!leftRoot.activeSelf)
                {
                    leftRoot.SetActive(true);
                }
                searchObj.SetActive(true);
            }
            listCurGoods.Clear();
            curDataCount = 0;
            int subsetIndex = 0;

            // The displayed model follows the mode, so the list and the preview refer to the same
            // sex.
            if (showSelfSexModel)
            {
                m_textureBaby.BabyRenderer.ShowBaby(m_babyModels[m_showingBabyID]);
            }
            else
            {
                m_textureBaby.BabyRenderer.ShowBaby(m_tempBabyModels[m_showingBabyID]);
            }

            ClientData.Sex_Type curSex = SelectedSex;
            //物品筛选分类
            if (mallTagPos.curMainType == MallFilter_Main.Recommend)
            {
                subsetIndex = (byte)mallTagPos.curRecommendType;
                // Without the one-shot gift flag, recommend goods are listed and the recommend tag
                // manager is reset to its first index.
                if (!isGift)
                {
                    listCurGoods = CSingleton<ClientMall>.Singleton.GetRecommendGoods(mallTagPos.curRecommendType, curSex, true);
                    babyGiftCtr.Hide();
                    mallTagPos.recommendTagManager.SetSelectedIndex(0);
                }
                else
                {
                    // The gift branch still fills listCurGoods, but the gift control takes over
                    // the view with the displayed model and the goods panel is made fully
                    // transparent.
                    listCurGoods = CSingleton<ClientMall>.Singleton.GetBabyGiftGoods(mallTagPos.curRecommendType, curSex, true);
                    Baby.Baby self = showSelfSexModel ? m_babyModels[m_showingBabyID] : m_tempBabyModels[m_showingBabyID];
                    babyGiftCtr.Show(curSex, this, self);
                    m_GoodsPanel.alpha = 0;
                    mallFiltrateCtrl.SetMallFiltrateActive(false);
                    if (leftRoot.activeSelf)
                    {
                        leftRoot.SetActive(false);
                    }
                    searchObj.SetActive(false);
                }
            }
            else if (mallTagPos.curMainType == MallFilter_Main.Clothing)
            {
                listCurGoods = CSingleton<ClientMall>.Singleton.GetClothingGoodsByType(mallTagPos.curClothingType, curSex, true);
                subsetIndex = (byte)mallTagPos.curClothingType;
                // 袜子要拔出来
                if (mallTagPos.curClothingType == MallFilter_Clothing.Shoes)
                {
                    ItemCloth_3rdType showType = ItemCloth_3rdType.Max;
                    switch (mallTagPos.curClothShoesType)
                    {
                        case MallFilter_Cloth_Shoes.Shoes:
                            showType = ItemCloth_3rdType.Shoes;
                            break;
                        case MallFilter_Cloth_Shoes.Socks:
                            showType = ItemCloth_3rdType.Socks;
                            break;
                    }
                    if (showType != ItemCloth_3rdType.Max)
                    {
                        listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(showType));
                    }
                }
            }
            else if (mallTagPos.curMainType == MallFilter_Main.Jewelry)
            {
                // With Max as the jewelry type, vehicles are listed together with jewelry of type
                // Max. The switch below has no Max case, so this combined list is kept.
                if (mallTagPos.curJewelryType == MallFilter_Jewelry.Max)
                {
                    listCurGoods = CSingleton<ClientMall>.Singleton.GetVehicleGoodsByType(mallTagPos.curJewelryVehicleType, curSex, true);
                    listCurGoods.AddRange(CSingleton<ClientMall>.Singleton.GetJewelryGoodsByType(mallTagPos.curJewelryType, curSex, true));
                }
                else if (mallTagPos.curJewelryType == MallFilter_Jewelry.Vehicle)
                {
                    listCurGoods = CSingleton<ClientMall>.Singleton.GetJewelryGoodsByType(mallTagPos.curJewelryType, curSex, true);
                }
                else
                {
                    listCurGoods = CSingleton<ClientMall>.Singleton.GetJewelryGoodsByType(mallTagPos.curJewelryType, curSex, true);
                }

                subsetIndex = (byte)mallTagPos.curJewelryType;

                // The switch refines the list just fetched. The vehicle case replaces it with
                // vehicle goods for the chosen vehicle sub-type.
                ItemCloth_3rdType showType = ItemCloth_3rdType.Max;
                switch (mallTagPos.curJewelryType)
                {
                    case MallFilter_Jewelry.Vehicle:
                        listCurGoods = CSingleton<ClientMall>.Singleton.GetVehicleGoodsByType(mallTagPos.curJewelryVehicleType, curSex, true);
                        break;
                    case MallFilter_Jewelry.Head:
                        switch (mallTagPos.curJewelryHeadType)
                        {
                            case MallFilter_Jewelry_Head.Head:
                                showType = ItemCloth_3rdType.Top;
                                break;
                            case MallFilter_Jewelry_Head.Finish:
                                showType = ItemCloth_3rdType.Finish;
                                break;
                        }
                        if (showType != ItemCloth_3rdType.Max)
                        {
                            listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(showType));
                        }
                        break;
                    case MallFilter_Jewelry.Hand:
                        switch (mallTagPos.curJewelryHandType)
                        {
                            case MallFilter_Jewelry_Hand.Hand:
                                // Hand goods match any of the four left, right or special-hand
                                // slots. A hand sub-choice outside the three cases keeps the
                                // unfiltered list.
                                listCurGoods = listCurGoods.FindAll(s =>
                                s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftHand) ||
                                s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.RightHand) ||
                                s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_LeftHand) ||
                                s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_RightHand)
                                );
                                break;
                            case MallFilter_Jewelry_Hand.Ring:
                                listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring));
                                break;
                            case MallFilter_Jewelry_Hand.Bangle:
                                listCurGoods = listCurGoods.FindAll(s =>
                                s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftBangle) ||
                                s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.RightBangle)
                                );
                                break;
                        }
                        break;
                    case MallFilter_Jewelry.Body:
                        switch (mallTagPos.curJewelryBodyType)
                        {
                            case MallFilter_Jewelry_Body.Skin:
                                listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Skin));
                                break;
                            case MallFilter_Jewelry_Body.Shoulder:
                                listCurGoods = listCurGoods.FindAll(s =>
                                s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftShoulder) ||
                                s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.RightShoulder)
                                );
                                break;
                            case MallFilter_Jewelry_Body.Necklace:
                                listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Necklace));
                                break;
                            case MallFilter_Jewelry_Body.Tail:
                                listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Tail));
                                break;
                            case MallFilter_Jewelry_Body.Leglet:
                                listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Leglet));
                                break;
                        }
                        break;
                    case MallFilter_Jewelry.Special:
                        switch (mallTagPos.curJewelrySpecialType)
                        {
                            case MallFilter_Jewelry_Special.Badge:
                                showType = ItemCloth_3rdType.Badge;
                                break;
                            case MallFilter_Jewelry_Special.Track:
                                // Track and motion filters apply only when the matching feature
                                // flag is on. With the flag off, showType stays Max and every
                                // special item stays listed.
                                if (GameDefine.IsTrackOpen)
                                {
                                    showType = ItemCloth_3rdType.Track;
                                }
                                break;
                            case MallFilter_Jewelry_Special.Walk:
                                if (GameDefine.IsMotionOpen)
                                {
                                    showType = ItemCloth_3rdType.Motion_Walk;
                                }
                                break;
                            case MallFilter_Jewelry_Special.Run:
                                if (GameDefine.IsMotionOpen)
                                {
                                    showType = ItemCloth_3rdType.Motion_Run;
                                }
                                break;
                            case MallFilter_Jewelry_Special.Fly:
                                if (GameDefine.IsMotionOpen)
                                {
                                    showType = ItemCloth_3rdType.Motion_Fly;
                                }
                                break;
                        }
                        if (showType != ItemCloth_3rdType.Max)
                        {
                            listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(showType));
                        }
                        break;
                }
            }
            else if (mallTagPos.curMainType == MallFilter_Main.Item)
            {
                listCurGoods = CSingleton<ClientMall>.Singleton.GetPropsGoodsByType(mallTagPos.curPropsType, curSex, true);
                subsetIndex = (byte)mallTagPos.curPropsType;
            }
            else if (mallTagPos.curMainType == MallFilter_Main.NotSale)
            {
                listCurGoods = CSingleton<ClientMall>.Singleton.GetNotSaleGoodsByType(mallTagPos.curNotForMaleType, curSex, true);
                subsetIndex = (byte)mallTagPos.curNotForMaleType;
            }
            // Sorting uses the mall's current sort type, the same one ShowGoodsBySort applies.
            CSingleton<ClientMall>.Singleton.SortGoodsByType(ref listCurGoods, CSingleton<ClientMall>.Singleton.CurrentSortType);

            selectedCellGoods = null;
            selectedItemID = 0;
            curDataCount = listCurGoods.Count;
            m_WrapContentHelp.SetItemRange(curDataCount);
            // The scroll bar appears only when the goods fill more than two rows of maxColumns
            // cells. With 4 columns, 9 or more goods show it.
            m_WrapContentHelp.SetScrollBarIsShow(listCurGoods.Count > (m_WrapContentHelp.maxColumns * 2));
            m_WrapContentHelp.ResetPanelAndClildPos();
            // Restores the position saved for this tab and subset, or 0 if none was saved.
            m_WrapContentHelp.SetScrollBarValue(GetPanelScroll((byte)mallTagPos.curMainType, subsetIndex));
        }

        /// <summary>
        /// 查看商品是否是试穿状态
        /// </summary> 
        public bool CheckItemIsTryOn(ClientData.ClientGoodsData goods)
        {
            // Returns false while the fitting logic has not been created yet.
            return fittingLogic != null ? fittingLogic.CheckIsTryOn(goods) : false;
        }
        /// <summary>
        /// 更新所有Cell试穿状态
        /// </summary>
        private void UpdateAllCellIsTryOn()
        {
            // Each row re-queries CheckItemIsTryOn through this window for its visible cells.
            for (int i = 0, imax = listMallRow.Count; i < imax; i++)
            {
                listMallRow[i].UpdateIsTryOn(this);
            }
        }


        private void GoBack()
        {
            // Coming from the new-flash window returns there instead of simply closing.
            if (PreUIID == UIFlag.ui_newflash)
            {
                UIManager.ShowUISync(UIFlag.ui_newflash, UIFlag.none, null, UIID);
            }
            else
            {
                Close();
            }
        }

        #region 查找商品
        /// <summary>
        /// Re-sorts the current list in place, refreshes the visible cells and jumps to the top.
        /// The scroll cache is not updated.
        /// </summary>
        public void ShowGoodsBySort()
        {
            CSingleton<ClientMall>.Singleton.SortGoodsByType(ref listCurGoods, CSingleton<ClientMall>.Singleton.CurrentSortType);
            m_WrapContentHelp.UpdateAllItem();
            m_WrapContentHelp.SetScrollBarValue(0);
        }
        /// <summary>
        /// 物品名字查找商品
        /// </summary>
        public void ShowGoodsByName(string name)
        {
            // Searches all baby mall goods for the current sex, regardless of the selected tab. No
            // match shows a message and leaves the current list and selection as they are.
            List<ClientGoodsData> results = new List<ClientGoodsData>();
            CSingleton<ClientMall>.Singleton.FindBabyMallGoodsByName(ref results, name, SelectedSex);
            if (results.Count == 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("对不起，没有搜索到您想要的物品。"));
                return;
            }
            listCurGoods = results;
            selectedCellGoods = null;
            selectedItemID = 0;
            curDataCount = listCurGoods.Count;
            m_WrapContentHelp.SetItemRange(curDataCount);
            m_WrapContentHelp.ResetPanelAndClildPos();
            m_WrapContentHelp.SetScrollBarValue(0);
            m_WrapContentHelp.SetScrollBarIsShow(listCurGoods.Count > (m_WrapContentHelp.maxColumns * 2));
        }
        #endregion

        #region 商品Cell事件
        void UI_BabyCellMallGoods.IHandler.OnClickBtnBuy(UI_BabyCellMallGoods self)
        {
            ClientGoodsData data = self.GoodsData;
            ePriceType curType = self.PriceType;
            // An equippable item the player already owns asks for confirmation first. SetBuyData
            // returning false opens no window.
            if (data.ItemData.IsEquip() && CSingleton<ClientItem>.Singleton.GetItemAllCount(data.ItemData.ItemID) > 0)
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mall_Buy_SameGoods"), () =>
                {
                    if (ShoppingCartData.Singleton.SetBuyData(data, curType))
                    {
                        UI_ShoppingCartWnd.BabyMallCreate(OpenShoppingCartType.Buy, SelectedSex);
                    }
                });
            }
            else
            {
                if (ShoppingCartData.Singleton.SetBuyData(data, curType))
                {
                    UI_ShoppingCartWnd.BabyMallCreate(OpenShoppingCartType.Buy, SelectedSex);
                }
            }
        }
        void UI_BabyCellMallGoods.IHandler.OnClickBtnShoppingCar(UI_BabyCellMallGoods self)
        {
            ClientGoodsData data = self.GoodsData;
            ePriceType priceType = self.PriceType;

            // The cart follows the mode: own purchases in self mode, and the gift cart while the
            // opposite-sex preview is shown.
            if (showSelfSexModel)
            {
                AddInSelfShoppingCart(data, priceType, self);
            }
            else
            {
                AddInSendShoppingCart(data, priceType, self);
            }
        }

        private void AddInSelfShoppingCart(ClientGoodsData data, ePriceType priceType, UI_BabyCellMallGoods cell)
        {
            if (data.ItemData.IsEquip() && CSingleton<ClientItem>.Singleton.GetItemAllCount(data.ItemData.ItemID) > 0)
            {
                // The confirmation reads the goods and price from the cell when OK is pressed, not
                // from the values captured at click time.
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mall_Buy_SameGoods"), () =>
                {
                    if (ShoppingCartData.Singleton.AddInShoppingCart(cell.GoodsData, cell.PriceType))
                    {
                        PlayEnterShoppingCartAnim(cell);
                    }
                });
            }
            else
            {
                if (ShoppingCartData.Singleton.AddInShoppingCart(data, priceType))
                {
                    PlayEnterShoppingCartAnim(cell);
                }
            }
        }

        private void AddInSendShoppingCart(ClientGoodsData data, ePriceType priceType, UI_BabyCellMallGoods cell)
        {
            // Adding to the gift cart skips the owned-item check, since the item is for another
            // player.
            if (ShoppingCartData.Singleton.AddInSendShoppingCart(data, priceType))
            {
                PlayEnterShoppingCartAnim(cell);
            }
        }

        /// <summary>
        /// Flies a copy of the cell icon to the cart button: its texture and size are copied, both
        /// tweens are rewound and then replayed. The position tween runs in world space from the
        /// icon, with z set to 0, to the cart button. The scale tween shrinks from 1 to 0.01.
        /// OnHideWnd hides and clears the copy.
        /// </summary>
        private void PlayEnterShoppingCartAnim(UI_BabyCellMallGoods cell)
        {
            // 做飞入购物车效果
            m_TxCopy.gameObject.SetActive(true);
            m_TxCopy.mainTexture = cell.m_TxIcon.mainTexture;
            m_TxCopy.width = cell.m_TxIcon.width;
            m_TxCopy.height = cell.m_TxIcon.height;
            TweenPosition tweenP = m_TxCopy.cachedGameObject.GetComponent<TweenPosition>();
            TweenScale tweenS = m_TxCopy.cachedGameObject.GetComponent<TweenScale>();
            tweenP.ResetToBeginning();
            tweenS.ResetToBeginning();
            Vector3 pos = cell.m_TxIcon.cachedTransform.position;
            pos.z = 0;
            tweenP.from = pos;
            tweenP.to = m_BtnOpenCar.transform.position;
            tweenP.worldSpace = true;
            tweenS.from = Vector3.one;
            tweenS.to = new Vector3(0.01f, 0.01f, 0.01f);
            tweenP.PlayForward();
            tweenS.PlayForward();
        }

        /// <summary>
        /// Opens the item info window for the cell's item, returning to this window.
        /// </summary>
        void UI_BabyCellMallGoods.IHandler.OnClickBtnTip(UI_BabyCellMallGoods self)
        {
            ClientItemData data = self.GoodsData.ItemData;
            UIManager.ShowUISync(UIFlag.ui_item_info, UIID, data, UIFlag.none);

        }
        /// <summary>
        /// Moves the highlight to the clicked cell. For equippable items, the fitting logic decides
        /// whether the click puts the item on or takes it off. Taking it off also removes the
        /// selection, so SelectedMallID returns 0. Non-equippable items are only highlighted.
        /// </summary>
        void UI_BabyCellMallGoods.IHandler.OnClickGoods(UI_BabyCellMallGoods self)
        {
            if (selectedCellGoods != null)
            {
                selectedCellGoods.SetStyle(false, selectedItemID);
            }
            selectedCellGoods = self;
            selectedItemID = self.GoodsData.ItemID;
            selectedCellGoods.SetStyle(true, selectedItemID);
            if (self.GoodsData.ItemData.IsEquip())
            {
                TryClothType type = fittingLogic.TryOnCloth(self.GoodsData);
                if (type == TryClothType.TryOn)
                {
                    // Only the displayed model changes here. The other models are left as they
                    // are.
                    m_textureBaby.BabyRenderer.PutOnOneCostumes(self.GoodsData.ItemData);
                }
                else if (type == TryClothType.TryOff)
                {
                    m_textureBaby.BabyRenderer.PutOffOneCostumes(self.GoodsData.ItemData);
                    selectedCellGoods.SetStyle(false, selectedItemID);
                    selectedCellGoods = null;
                    selectedItemID = 0;
                }
                // A try-on can replace another item in the same slot, so every row refreshes its
                // try-on marks.
                UpdateAllCellIsTryOn();
            }
        }
        void UI_BabyCellMallGoods.IHandler.OnClickBtnSend(UI_BabyCellMallGoods self)
        {
            // SetSendData returning false opens no window. Otherwise the cart opens in single-send
            // mode for the current sex.
            if(ShoppingCartData.Singleton.SetSendData(self.GoodsData, self.PriceType))
            {
                UI_ShoppingCartWnd.BabyMallCreate(OpenShoppingCartType.Send, SelectedSex);
            }
        }
        #endregion
    }
}
