/*
 * Runs the mall window. It builds a goods list for the filter currently held by mallTagPos and
 * shows it in a recycled row grid. The player can try items on a UI character model, add them to a
 * cart, or buy or send them. Whether the selected sex equals the player's own sex decides which
 * model, which cart and which button texts are used, and a model of the other sex is loaded only
 * when first needed. Each tag callback saves the scroll value, rebuilds listCurGoods in
 * ShowCurrentTypeItem and then restores the cached value for the new tag. Leaving the window can
 * chain confirmation prompts, a buy-all purchase and a cloth-group update before GoBack returns to
 * the previous window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using NewPlayer;
using Room;
using UnityEngine;
using JallaRa.Network.Utility;
using UYooAsset;

namespace Modules.UI
{
    public sealed class UI_MallWnd : UIWndBase
    {
        /// <summary>
        /// Tag bar that holds the current main filter and every sub-filter value read in this
        /// class. It also raises the onChoose callbacks that AddEvent wires to the handlers below.
        /// </summary>
        [SerializeField] UI_MallTagPos mallTagPos;

        [SerializeField] UITextureEx m_TxBG;
        /// <summary>
        /// Temporary copy of a goods icon that PlayEnterShoppingCartAnim flies to the cart button.
        /// It is hidden again on show, on hide and in OnAddShoppingCartAnimFinished.
        /// </summary>
        [SerializeField] UITexture m_TxCopy;

        /// <summary>
        /// Displays the render of the UIPlayer assigned to TargetPlayer. The code switches that
        /// target between the own-sex and the other-sex model, and OnShowWnd shifts it right by the
        /// safe-area offset.
        /// </summary>
        [SerializeField] UICharacterTextureCtrl m_CharacterCtr;
        
        [SerializeField] UILabel lblAllBuy;
        [SerializeField] GameObject m_BtnGoBack;
        [SerializeField] GameObject m_BtnRefresh;
        [SerializeField] GameObject m_BtnOpenBag;
        [SerializeField] GameObject m_BtnOpenCar;
        [SerializeField] GameObject m_BtnBuyAll;
        /// <summary>
        /// Badge that is active while the cart matching the selected sex holds at least one entry;
        /// see OnShoppingCartChange.
        /// </summary>
        [SerializeField] GameObject m_ShoppingCarTips;
        [SerializeField] UISprite m_SpriteSex;
        [SerializeField] UIPanel m_GoodsPanel;
        /// <summary>
        /// Recycling grid helper. It calls OnInitializeItem with a row index and a data range, and
        /// that index is used directly as a position in m_ListMallRow.
        /// </summary>
        [SerializeField] UIWrapContentHelper m_WrapContentHelp;
        [SerializeField] UI_Mall_Hot hotCtrl;
        [SerializeField] GameObject icon_EggWelfare_RedPoint;
        // 搜索相关
        [SerializeField] GameObject m_BtnSearch;
        [SerializeField] UIInput m_InputSearch;
        [SerializeField] GameObject btnSearchClear;

        //滑动条
        [SerializeField] UISlider slider;
        
        /// <summary>
        /// Number of entries in listCurGoods, handed to the grid as its item range each time the
        /// list is rebuilt or searched.
        /// </summary>
        private int m_CurDataCount;
        /// <summary>
        /// Maximum length that OnSearchSubmit passes to CommonFunc.GetStringByLength before it
        /// searches.
        /// </summary>
        private int m_SearchMaxLength = 12;
        private uint m_SelectedItemID;
        /// <summary>
        /// Highlighted goods cell. Every list rebuild and every search resets it to null together
        /// with m_SelectedItemID, because recycled rows no longer match it.
        /// </summary>
        private UI_Cell_MallGoods m_SelectedCellGoods;
        /// <summary>
        /// Try-on state. It is created on the first show and reused afterwards, and InitData is
        /// rerun with the selected sex on show, on sex change and after a successful cloth-group
        /// update.
        /// </summary>
        private MallFittingClothesLogic m_FittingLogic;
        /// <summary>
        /// Player's own sex, read once in InitWndOnAwake. It is compared with m_SelectedSex to
        /// choose the model, the cart and the labels.
        /// </summary>
        private Sex_Type m_SelfSex;
        /// <summary>
        /// Row components in grid-cell index order, filled once when the row prefab loads.
        /// OnInitializeItem and the effect and try-on loops walk this list.
        /// </summary>
        private List<UI_Cell_MallRow> m_ListMallRow = new List<UI_Cell_MallRow>();
        /// <summary>
        /// Goods currently shown. OnHideWnd sets it to null and ShowCurrentTypeItem recreates it; a
        /// search replaces it with its own result list.
        /// </summary>
        private List<ClientGoodsData> listCurGoods = new List<ClientGoodsData>();
        /// <summary>
        /// Cached scroll values. The outer key is the main tag as a byte and the inner key is the
        /// sub-filter index. The cache is cleared on every show and on every sex change.
        /// </summary>
        private Dictionary<int, Dictionary<int, float>> cachedTagScroll = new Dictionary<int, Dictionary<int, float>>();
        /// <summary>
        /// Goods waiting for a confirmation prompt. The prompt's OK callback takes no arguments, so
        /// it reads the goods from here.
        /// </summary>
        private ClientGoodsData m_TempGoodsData;
        private ePriceType m_TempPriceType;   // 用于询问框里当"确定"了之后，把参数传入ShoppingCartData去进行操作
        /// <summary>
        /// Cell whose icon flies to the cart once the add-same-goods prompt is confirmed; it is
        /// cleared after a successful add.
        /// </summary>
        private UI_Cell_MallGoods tempCell;
        /// <summary>
        /// Handle for the row prefab loaded in OnShowWndAsync; OnHideWnd destroys it and sets it to
        /// null.
        /// </summary>
        private NGUIAssetItem m_asset;

        // UIPlayer
        private UIPlayer mSelfCharacter;
        /// <summary>
        /// Model of the opposite sex. It is loaded lazily by LoadOtherCharacterModel the first time
        /// that sex is shown, and destroyed in OnHideWnd.
        /// </summary>
        private UIPlayer mOtherCharacter;

        /// <summary>
        /// Model that matches the selected sex: the other-sex model when m_SelectedSex differs from
        /// m_SelfSex, otherwise the own model. It may be null while the matching model is still
        /// loading.
        /// </summary>
        UIPlayer CurCharacter
        {
            get {
                if (m_SelectedSex != m_SelfSex) {
                    return mOtherCharacter;
                }

                return mSelfCharacter;
            }
        }

        // 当前选择商城ID
        public uint SelectedMallID { get { return m_SelectedItemID; } }
        // 当前选择的性别
        public Sex_Type SelectedSex { get { return m_SelectedSex; } }
        // 背景图片
        const string str_DefaultBg = "BG_Mall_New";
        const string str_JapaneseBg = "BG_Mall_Japanese";
        const string str_HawaiiBg = "BG_Mall_Hawaii";

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_mall;
        }

        /// <summary>
        /// Opens this window synchronously through UIManager.ShowUISync, passing along the caller's
        /// previous-window and hide flags.
        /// </summary>
        public static void Create(UIFlag preFlag, UIFlag hideFlag)
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_mall, preFlag, false, hideFlag: hideFlag);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // Read only here, so m_SelfSex keeps the sex from the moment the window instance
            // wakes.
            m_SelfSex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            UIEventListener.Get(m_BtnGoBack).onClick = OnClickBtnGoBack;
            UIEventListener.Get(m_SpriteSex.cachedGameObject).onClick = OnClickBtnCheckSex;
            UIEventListener.Get(m_BtnRefresh).onClick = OnClickBtnRefreshModle;
            UIEventListener.Get(m_BtnOpenBag).onClick = OnClickBtnOpenBag;
            UIEventListener.Get(m_BtnOpenCar).onClick = OnClickBtnOpenShoppingCar;
            UIEventListener.Get(m_BtnBuyAll).onClick = OnClickBtnBuyAll;
            UIEventListener.Get(m_BtnSearch).onClick = OnClickBtnFind;

            // The enter-animation and ride buttons are serialized further down in the
            // enter-animation region but are bound here with the other buttons.
            UIEventListener.Get(m_btnPlayEnterAnim.gameObject).onClick = OnClickBtnPlayEnterAnim;
            UIEventListener.Get(m_btnSwithRide.gameObject).onClick = OnClickBtnSwithRide;

            UIEventListener.Get(btnSearchClear).onClick = OnClickSearchClear;
            // Pressing submit in the search box goes through OnSearchSubmit, which trims the text
            // first; the search button calls OnClickBtnFind directly without trimming.
            EventDelegate.Set(m_InputSearch.onSubmit, OnSearchSubmit);

            m_WrapContentHelp.onInitItem = OnInitializeItem;
            // Dragging the scroll view that owns the grid turns row effects off, and they are
            // turned back on when the drag ends.
            UIScrollView panel = m_WrapContentHelp.GetComponentInParent<UIScrollView>();
            panel.onDragStarted = ScrollViewDragStart;
            panel.onDragFinished = ScrollViewDragEnd;

            AddEvent();

            // Keeps the anchored corners of the layout inside the device safe area; the top-right
            // currency anchor passes one child path as a list argument.
            SafeArea.AddComponent(transform.Find("Panel15/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel15/UI_CommonCurrency/Anchor_TR"), ESafeArea.Right, new List<string>(){"CurrencyRoot/Sprite_TopCurrencyBG"});
            SafeArea.AddComponent(transform.Find("Panel15/Anchor_CR"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel15/Anchor_CL"), ESafeArea.Left);
        }

        public override void RegisterMessage()
        {
            // Each listener added here has a matching removal in RemoveMessage with the same
            // delegate, so the two methods must change together.
            base.RegisterMessage();
            Messenger<byte>.AddListener("MallBuyResHandle", OnMallBuyResCallback);
            Messenger<bool>.AddListener("UpdateCurrentClothGroupRes", OnUpdateClothGroupResHandle);
            Messenger<bool>.AddListener("Str_CheckEggWelfareRedPointState", SetEggWelfareRedPointState);
            // Cart count changes drive the badge through OnShoppingCartChange for both the own
            // cart and the send cart.
            ShoppingCartData.Singleton.onChangeCount += OnShoppingCartChange;
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<byte>.RemoveListener("MallBuyResHandle", OnMallBuyResCallback);
            Messenger<bool>.RemoveListener("UpdateCurrentClothGroupRes", OnUpdateClothGroupResHandle);
            Messenger<bool>.RemoveListener("Str_CheckEggWelfareRedPointState", SetEggWelfareRedPointState);
            ShoppingCartData.Singleton.onChangeCount -= OnShoppingCartChange;
        }

        private bool m_IsGift;
        private Sex_Type m_SelectedSex;

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            
            // Clears any enter-animation item from the last visit; InitRefreshEnterAnimShow picks
            // a new one from the equipped cloth at the end of this method.
            m_CurrentEnterAnimItem = null;

            SetActiveByRoot(true);
            m_SelectedItemID = 0;
            // The fitting logic is created once and kept; InitData below resets it for the sex
            // selected at this show.
            if (m_FittingLogic == null)
            {
                m_FittingLogic = new MallFittingClothesLogic();
            }
            // Every show starts on the player's own sex, so CurCharacter points at the own model.
            m_SelectedSex = m_SelfSex;

            //防止在宠物趣味玩法初或其他地方进行M购，而影响主界面的M购菜单
            var noSaleGoods = CSingleton<ClientMall>.Singleton.CheckNotSaleIsHasGoods(m_SelectedSex); 
            // Shows or hides the tag at index 5 of the tag bar depending on whether
            // CheckNotSaleIsHasGoods finds goods for the selected sex.
            mallTagPos.tagManager.TagArray[5].m_Cell.gameObject.SetActive(noSaleGoods);
            m_FittingLogic.InitData(m_SelectedSex);
            m_SpriteSex.spriteName = m_SelectedSex == Sex_Type.Boy ? "sex_man" : "sex_woman";
            lblAllBuy.text = Localization.Get("整套购买");
            m_ShoppingCarTips.SetActive(false);
            m_TxCopy.cachedGameObject.SetActive(false);
            // Clearing the scroll cache means every tag starts at a scroll value of 0 after the
            // window reopens.
            cachedTagScroll.Clear();

            // Loads the row prefab if needed, fills the list for the current tag and starts
            // loading the own model.
            OnShowWndAsync();

            // When the caller passes a MallExtend in ExData, the window switches to a recommend
            // sub-tag through ChooseSubTagGiftItem.
            if (wndData != null && wndData.ExData != null)
            {
                MallExtend extend = wndData.ExData as MallExtend;

                ChooseSubTagGiftItem(extend.itemId);
            }
            CSingleton<ClientActivity>.Singleton.RefreshEggWelfareRedPoint();
            
            //设置背景底色
            mallTagPos.SetTxTagBg();
            
            //初始化位置
            mallTagPos.InitPosition();

            // A positive safe-area offset moves the model view right by that amount; for example
            // an offset of 40 adds 40 to its local x.
            float _offSet = SafeArea.GetSafeAreaOffset();

            if (_offSet > 0)
            {
                m_CharacterCtr.transform.localPosition += new Vector3(_offSet, 0, 0);
            }

            // Selects the starting tag after the list is loaded: the jewelry-hand-ring path when
            // entered from the marriage lobby, otherwise Recommend.
            SetCurrentTagIndex();
            
            InitRefreshEnterAnimShow();

            // Resets the ride toggle so every visit starts with the mount shown.
            InitBtnRideShow();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // The list is dropped here and recreated by ShowCurrentTypeItem on the next show.
            listCurGoods = null;
            m_CurDataCount = 0;
            m_CharacterCtr.TargetPlayer = null;
            m_TxCopy.mainTexture = null;
            m_TxCopy.cachedGameObject.SetActive(false);

            // Both UI models are destroyed on hide; the own model is loaded again by loadModel on
            // the next show, and the other-sex model again on demand.
            if(mSelfCharacter != null)
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mSelfCharacter.number);
            DestroyOtherCharacter();
            hotCtrl.Hide();

            // Rows hide their items so that stale cells do not appear before the next list is set.
            for (int i = 0, size = m_ListMallRow.Count; i < size; i++)
            {
                m_ListMallRow[i].HideAllItem();
            }

            // Both carts are emptied whenever the window hides, so cart contents never outlive one
            // visit.
            ShoppingCartData.Singleton.CleanData(OpenShoppingCartType.OpenShoppingCart);
            ShoppingCartData.Singleton.CleanData(OpenShoppingCartType.SendShoppingCart);

            if (null != m_asset)
            {
                m_asset.Destroy();
                m_asset = null;
            }

            // Unhooks the tag callbacks through mallTagPos and clears the enter-animation item.
            RemoveEvent();

            m_CurrentEnterAnimItem = null;
        }

        // 预处理打开的UI
        public override void ShowPreUI()
        {
            base.ShowPreUI();
        }

        #region event

        void AddEvent() {
            mallTagPos.AddTagEvent();
            mallTagPos.onChooseCountry = OnChooseCountry;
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

        void RemoveEvent()
        {
            mallTagPos.RemoveTagEvent();
        }

        void OnShowWndAsync()
        {
            // Every show starts on the default background; the Country tag switches it to the
            // Japanese or Hawaii one.
            m_TxBG.SetMainTexture("UI_BG/", str_DefaultBg);
            mallTagPos.IsCloseCountryTag();

            // The row prefab is loaded only while the grid helper has not yet prepared its cells.
            // The load is asynchronous, so rows are registered in the callback.
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                m_asset = new NGUIAssetItem(UIFlag.ui_bag, "UI_Cell_Mall_GoodsRow");
                m_asset.Load(() =>
                {
                    GameObject go = (GameObject)m_asset.Prefab;
                    List<GameObject> cells = m_WrapContentHelp.PrepareCell(go);
                    for (int i = 0, size = cells.Count; i < size; i++)
                    {
                        // Each cell is named by its index, and rows are appended in the same
                        // order, so m_ListMallRow[i] matches wrap index i.
                        cells[i].name = i.ToString();
                        UI_Cell_MallRow temp = cells[i].GetComponent<UI_Cell_MallRow>();
                        if (temp)
                        {
                            m_ListMallRow.Add(temp);
                        }
                    }
                });
            }

            // Builds the list straight away, even though the rows and the own model may still be
            // loading.
            ShowCurrentTypeItem(true);

            // The coroutine runs on the shared UICoroutine host rather than on this component.
            UICoroutine.uiCoroutine.StartCoroutine(loadModel());
        }

        /// <summary>
        /// Coroutine that asks GUIModule for the own model wearing the currently equipped cloth
        /// group, then waits frame by frame until the callback has run.
        /// </summary>
        IEnumerator loadModel()
        {
            bool isLoad = false;
            
            Common.AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(),
                result =>
                {
                    isLoad = true;
                    // The callback stores the model, gives it its role camera and makes it the
                    // target of the model view, and only then applies the ride state.
                    mSelfCharacter = result;
                    mSelfCharacter.CreateRoleCamera();
                    m_CharacterCtr.TargetPlayer = mSelfCharacter;
                    
                    SetSwitchRideShow();
                    InitSwtichRideShow();

                    // The mount is shown when m_showRide is false, so the camera FOV check and
                    // SetShowRide both receive the negated flag.
                    mSelfCharacter.RefreshCheckCameraFOVValue(!m_showRide);

                    if (mSelfCharacter != null)
                        mSelfCharacter.SetShowRide(!m_showRide);
                },
                CSingleton<ClientSpirit>.Singleton.LeadingSpirit, false, false, true
                );
            
            // The coroutine yields one frame at a time until the load callback sets isLoad.
            while (!isLoad)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Destroys the other-sex model through the player manager and sets the field to null, so
        /// the next switch to that sex loads it again.
        /// </summary>
        void DestroyOtherCharacter() {
            if (mOtherCharacter != null) {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mOtherCharacter.number);
                mOtherCharacter = null;
            }
        }

        /// <summary>
        /// Reacts to either cart type. For example, a count of 0 hides the badge and a count of 3
        /// shows it; other cart types are ignored.
        /// </summary>
        void OnShoppingCartChange(OpenShoppingCartType type, int cout) {
            if (type == OpenShoppingCartType.OpenShoppingCart || type == OpenShoppingCartType.SendShoppingCart) {
                if (cout == 0) {
                    m_ShoppingCarTips.SetActive(false);
                } else {
                    m_ShoppingCarTips.SetActive(true);
                }
            }
        }
        
        void SetCurrentTagIndex()
        {
            // Entered from the marriage lobby, the window opens on Jewelry; from anywhere else it
            // opens on Recommend.
            if (PreUIID == UIFlag.ui_marry_lobby)
            {
                mallTagPos.curMainType = MallFilter_Main.Jewelry;
            }
            else
            {
                mallTagPos.curMainType = MallFilter_Main.Recommend;
            }
            // The chosen main type is pushed back through the tag handler so that the tag bar's
            // own state follows it.
            mallTagPos.OnChooseTagHandle((byte)mallTagPos.curMainType);

            if (PreUIID == UIFlag.ui_marry_lobby)
            {
                // Marriage-lobby entry also descends to Jewelry, then Hand, then Ring, each level
                // pushed through its handler in parent-to-child order.
                mallTagPos.curJewelryType = MallFilter_Jewelry.Hand;
                mallTagPos.OnChooseJewelryHandle((byte)mallTagPos.curJewelryType);

                mallTagPos.curJewelryHandType = MallFilter_Jewelry_Hand.Ring;
                mallTagPos.OnChooseJewelryHandHandle((byte)mallTagPos.curJewelryHandType);
            }

            mallTagPos.SetCurrentTagIndex();
        }

        /// <summary>
        /// Stores the grid's current scroll value under the main tag and sub-filter. It creates the
        /// inner dictionary on first use and overwrites any earlier value for the same pair.
        /// </summary>
        void SaveCurrentPanelScroll(int tag, int subset) {
            if (!cachedTagScroll.ContainsKey(tag)) {
                cachedTagScroll.Add(tag, new Dictionary<int, float>());
            }
            cachedTagScroll[tag][subset] = m_WrapContentHelp.ScrollBarValue;
        }

        /// <summary>
        /// Returns the cached scroll value for the pair, or 0 (the top) when either key is missing.
        /// For example, after saving 0.4 for a pair, asking for that pair returns 0.4, and an
        /// unseen pair returns 0.
        /// </summary>
        float GetPanelScroll(int tag, int subset) {
            if (cachedTagScroll.ContainsKey(tag)) {
                if (cachedTagScroll[tag].ContainsKey(subset)) {
                    return cachedTagScroll[tag][subset];
                }
            }
            return 0;
        }

        /// <summary>
        /// Maps the current main type to the byte value of its active sub-filter, so scroll
        /// positions are cached per sub-filter. Main types not listed here, such as Gift, give 0.
        /// </summary>
        int GetCurrentTagSubsetIndex() {
            int index = 0;
            if (mallTagPos.curMainType == MallFilter_Main.Recommend) {
                index = (byte)mallTagPos.curRecommendType;
            } else if (mallTagPos.curMainType == MallFilter_Main.Clothing) {
                index = (byte)mallTagPos.curClothingType;
            } else if (mallTagPos.curMainType == MallFilter_Main.Jewelry) {
                index = (byte)mallTagPos.curJewelryType;
            } else if (mallTagPos.curMainType == MallFilter_Main.Item) {
                index = (byte)mallTagPos.curPropsType;
            }else if(mallTagPos.curMainType == MallFilter_Main.NotSale) {
                index = (byte) mallTagPos.curNotForMaleType;
            }else if (mallTagPos.curMainType == MallFilter_Main.Country)
            {
                index = (byte)mallTagPos.curCountryType2;
            }
            return index;
        }

        // 显示符合规则的物品
        public void ShowCurrentTypeItem(bool isResetPanel) {
            // Rebuilds listCurGoods from ClientMall for the current main type, sub-filter and
            // selected sex. It then sorts the list, resets the selection, sizes the grid, decides
            // whether the scroll bar shows and restores the cached scroll value. Gift-flagged
            // Recommend and Country choices open the gift-bag view instead of filling the list.
            if (listCurGoods == null) {
                listCurGoods = new List<ClientGoodsData>();
            }
            listCurGoods.Clear();
            m_CurDataCount = 0;
            // subset is the key for the scroll cache; main types that never assign it, such as
            // Recommend, share sub-key 0.
            int mainType = 0, subset = 0;
            if (mallTagPos.curMainType == MallFilter_Main.Recommend) {
                // A gift choice under Recommend opens the gift-bag view. If its callback reports
                // true, the recommend tag bar goes back to index 0.
                if (m_IsGift) {
                    UI_Mall_Gift_BagWnd.CreateView(MallFilter_CountryType1.Min, filter =>
                    {
                        if (filter)
                        {
                            mallTagPos.recommendTagManager.SetSelectedIndex(0);
                        }
                    }, UIFlag.ui_mall);
                } else if (mallTagPos.curRecommendType == MallFilter_Recommend.Hot) {
                    // The Hot recommend tab shows hotCtrl and resets the grid position, clip
                    // region and slider geometry, and sets the slider value to 0.
                    m_WrapContentHelp.cachedTransform.localPosition = new Vector3(-180f, 198f, 0f);
                    Vector4 region = m_GoodsPanel.baseClipRegion;
                    region.y = 30f;
                    region.w = 560f;
                    m_GoodsPanel.baseClipRegion = region;
                    hotCtrl.Show();

                    slider.transform.localPosition =  new Vector3(281f, 16f, 0);
                    slider.backgroundWidget.height = 520;
                    slider.foregroundWidget.height = 520;
                    slider.GetComponent<BoxCollider>().size = new Vector3(12, 570, 0);
                    slider.value = 0;
                    slider.ForceUpdate();


                }
            } else {
                // Every other main type hides hotCtrl and applies the same grid, clip and slider
                // layout.
                m_WrapContentHelp.cachedTransform.localPosition = new Vector3(-180f, 198f, 0f);
                Vector4 region = m_GoodsPanel.baseClipRegion;
                region.y = 30f;
                region.w = 560f;
                m_GoodsPanel.baseClipRegion = region;
                hotCtrl.Hide();

                slider.transform.localPosition = new Vector3(281f, 16f, 0);
                slider.backgroundWidget.height = 520;
                slider.foregroundWidget.height = 520;
                slider.GetComponent<BoxCollider>().size = new Vector3(12, 570, 0);
                slider.value = 0;
                slider.ForceUpdate();

            }

            if (subset == 0) {
                m_GoodsPanel.alpha = 1;
                // On the own sex, the own model becomes the target, with its role camera created
                // again if it has none. ChangeSex destroys the camera when leaving a sex, so it
                // can be missing here.
                if (m_SelectedSex == m_SelfSex) {
                    if (m_CharacterCtr.TargetPlayer != mSelfCharacter)
                    {
                        if (mSelfCharacter.playerCamer == null) // 修复點擊非卖商品进入无人物主界面的情况
                        {
                            mSelfCharacter.CreateRoleCamera();
                        }
                        m_CharacterCtr.TargetPlayer = mSelfCharacter;
                    }
                } else {
                    // On the other sex, the model is loaded once by coroutine, and
                    // LoadOtherCharacterModel assigns the target itself. Later calls only reassign
                    // the target and rebuild a missing camera.
                    if (mOtherCharacter == null) //控制只加载一次
                    {
                        StartCoroutine(LoadOtherCharacterModel());
                    } 
                    else if (m_CharacterCtr.TargetPlayer != mOtherCharacter)
                    {
                        if (mOtherCharacter.playerCamer == null) // 修复點擊非卖商品进入无人物主界面的情况
                        {
                            mOtherCharacter.CreateRoleCamera();
                        }
                        m_CharacterCtr.TargetPlayer = mOtherCharacter;
                    }
                }
                if (mallTagPos.curMainType == MallFilter_Main.Recommend) {
                    listCurGoods = CSingleton<ClientMall>.Singleton.GetRecommendGoods(mallTagPos.curRecommendType, m_SelectedSex);
                } else if (mallTagPos.curMainType == MallFilter_Main.Country) {
                    // The Country tab picks its background from the room model; any other room
                    // model keeps the default set in OnShowWndAsync.
                    if(Common.AppInterface.RoomModule.GetRoom().EModel == Room.eRoomModel.Japan)
                    {
                        m_TxBG.SetMainTexture("UI_BG/", str_JapaneseBg);
                    }
                    else if (Common.AppInterface.RoomModule.GetRoom().EModel == Room.eRoomModel.Hawaii)
                    {
                        m_TxBG.SetMainTexture("UI_BG/", str_HawaiiBg);
                    }
                    // A gift choice under Country opens the gift-bag view for the country matching
                    // the room, or Min for any other room. If the callback reports true, the
                    // country tag bar goes back to index 0.
                    if (m_IsGift)
                    {
                        MallFilter_CountryType1 _countryType1 = MallFilter_CountryType1.Min;
                        if (Common.AppInterface.RoomModule.GetRoom().EModel == Room.eRoomModel.Japan)
                        {
                            _countryType1 = MallFilter_CountryType1.Japanese;
                        }
                        else if (Common.AppInterface.RoomModule.GetRoom().EModel == Room.eRoomModel.Hawaii)
                        {
                            _countryType1 = MallFilter_CountryType1.Hawaii;
                        }
                        UI_Mall_Gift_BagWnd.CreateView(_countryType1, filter =>
                        {
                            if (filter)
                            {
                                mallTagPos.countryTagManager.SetSelectedIndex(0);
                            }
                        }, UIFlag.ui_mall);
                    }
                    else if (mallTagPos.curCountryType2 == MallFilter_CountryType2.Hot)
                    {
                        // Only the Hot country sub-tab fills the list, using the room's country.
                        // In a room that is neither Japan nor Hawaii, the list stays empty.
                        hotCtrl.Hide();
                        m_WrapContentHelp.cachedTransform.localPosition = new Vector3(-180f, 198f, 0f);
                        Vector4 region = m_GoodsPanel.baseClipRegion;
                        region.y = 30f;
                        region.w = 560f;
                        m_GoodsPanel.baseClipRegion = region;

                        if (Common.AppInterface.RoomModule.GetRoom().EModel == Room.eRoomModel.Japan)
                        {
                            listCurGoods = CSingleton<ClientMall>.Singleton.GetCountryGoods(mallTagPos.curCountryType2, MallFilter_CountryType1.Japanese, m_SelectedSex);
                        }
                        else if (Common.AppInterface.RoomModule.GetRoom().EModel == Room.eRoomModel.Hawaii)
                        {
                            listCurGoods = CSingleton<ClientMall>.Singleton.GetCountryGoods(mallTagPos.curCountryType2, MallFilter_CountryType1.Hawaii, m_SelectedSex);
                        }
                        subset = (byte)mallTagPos.curCountryType2;
                    }
                } else if (mallTagPos.curMainType == MallFilter_Main.Clothing) {
                    // Clothing goods come from ClientMall by sub-type. Shoes are filtered further
                    // by the shoes/socks choice, and any other shoes choice leaves type at Max and
                    // keeps the whole list.
                    listCurGoods = CSingleton<ClientMall>.Singleton.GetClothingGoodsByType(mallTagPos.curClothingType, m_SelectedSex);
                    subset = (byte)mallTagPos.curClothingType;
                    if (mallTagPos.curClothingType == MallFilter_Clothing.Shoes) {
                        ItemCloth_3rdType type = ItemCloth_3rdType.Max;
                        switch (mallTagPos.curClothShoesType) {
                        case MallFilter_Cloth_Shoes.Shoes:
                            type = ItemCloth_3rdType.Shoes;
                            break;
                        case MallFilter_Cloth_Shoes.Socks:
                            type = ItemCloth_3rdType.Socks;
                            break;
                        }
                        if (type != ItemCloth_3rdType.Max) {
                            listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(type));
                        }
                    }
                } else if (mallTagPos.curMainType == MallFilter_Main.Jewelry) {
                    // When the jewelry type is Max, vehicle goods for the vehicle sub-type are
                    // combined with jewelry goods for Max.
                    if (mallTagPos.curJewelryType == MallFilter_Jewelry.Max)
                    {
                        listCurGoods = CSingleton<ClientMall>.Singleton.GetVehicleGoodsByType(mallTagPos.curJewelryVehicleType, m_SelectedSex);
                        listCurGoods.AddRange(CSingleton<ClientMall>.Singleton.GetJewelryGoodsByType(mallTagPos.curJewelryType, m_SelectedSex));
                    }
                    else
                    {
                        listCurGoods = CSingleton<ClientMall>.Singleton.GetJewelryGoodsByType(mallTagPos.curJewelryType, m_SelectedSex);
                    }

                    subset = (byte)mallTagPos.curJewelryType;
                    ItemCloth_3rdType type = ItemCloth_3rdType.Max;

                    // Most jewelry sub-types narrow the fetched list with FindAll on the item's
                    // third-level cloth type, and the Vehicle case replaces the list with vehicle
                    // goods.
                    switch (mallTagPos.curJewelryType) {
                    case MallFilter_Jewelry.Vehicle:
                        listCurGoods = CSingleton<ClientMall>.Singleton.GetVehicleGoodsByType(mallTagPos.curJewelryVehicleType, m_SelectedSex);
                        break;
                    case MallFilter_Jewelry.Head:
                        switch (mallTagPos.curJewelryHeadType) {
                        case MallFilter_Jewelry_Head.Head: type = ItemCloth_3rdType.Top; break;
                        case MallFilter_Jewelry_Head.Finish: type = ItemCloth_3rdType.Finish; break;
                        }
                        if (type != ItemCloth_3rdType.Max) {
                            listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(type));
                        }
                        break;
                    // Hand and Bangle match either side, and Hand also matches the special left
                    // and right hand types.
                    case MallFilter_Jewelry.Hand:
                        switch (mallTagPos.curJewelryHandType) {
                        case MallFilter_Jewelry_Hand.Hand:
                            listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftHand) || s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.RightHand) || s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_LeftHand) || s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_RightHand));
                            break;
                        case MallFilter_Jewelry_Hand.Ring:
                            listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring));
                            break;
                        case MallFilter_Jewelry_Hand.Bangle:
                            listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftBangle) || s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.RightBangle));
                            break;
                        }
                        break;
                    case MallFilter_Jewelry.Body:
                        switch (mallTagPos.curJewelryBodyType) {
                        case MallFilter_Jewelry_Body.Skin:
                            listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Skin));
                            break;
                        case MallFilter_Jewelry_Body.Shoulder:
                            listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftShoulder) || s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.RightShoulder));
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
                    // Track and motion filters apply only when their GameDefine switch is on. With
                    // the switch off, type stays Max and the unfiltered jewelry list is shown.
                    case MallFilter_Jewelry.Special:
                        switch (mallTagPos.curJewelrySpecialType) {
                        case MallFilter_Jewelry_Special.Badge: type = ItemCloth_3rdType.Badge; break;
                        case MallFilter_Jewelry_Special.Track:
                            if (GameDefine.IsTrackOpen) { type = ItemCloth_3rdType.Track; }
                            break;
                        case MallFilter_Jewelry_Special.Walk:
                            if (GameDefine.IsMotionOpen) { type = ItemCloth_3rdType.Motion_Walk; }
                            break;
                        case MallFilter_Jewelry_Special.Run:
                            if (GameDefine.IsMotionOpen) { type = ItemCloth_3rdType.Motion_Run; }
                            break;
                        case MallFilter_Jewelry_Special.Fly:
                            if (GameDefine.IsMotionOpen) { type = ItemCloth_3rdType.Motion_Fly; }
                            break;
                        }
                        if (type != ItemCloth_3rdType.Max) {
                            listCurGoods = listCurGoods.FindAll(s => s.ItemData.IsCloth3rdType_ByType(type));
                        }
                        break;
                    }
                } else if (mallTagPos.curMainType == MallFilter_Main.Item) {
                    listCurGoods = CSingleton<ClientMall>.Singleton.GetPropsGoodsByType(mallTagPos.curPropsType, m_SelectedSex);
                    subset = (byte)mallTagPos.curPropsType;
                } else if (mallTagPos.curMainType == MallFilter_Main.NotSale) {
                    listCurGoods = CSingleton<ClientMall>.Singleton.GetNotSaleGoodsByType(mallTagPos.curNotForMaleType, m_SelectedSex);
                    subset = (byte) mallTagPos.curNotForMaleType;
                } else if (mallTagPos.curMainType == MallFilter_Main.Gift) {
                    // The Gift main tag opens the gift-bag view with an empty callback, then moves
                    // the tag bar to index 1 and pushes that choice through OnChooseTagHandle.
                    UI_Mall_Gift_BagWnd.CreateView(MallFilter_CountryType1.Min, filter =>
                    {
                    }, UIFlag.ui_mall);
                    mallTagPos.tagManager.SetSelectedIndex(1);
                    mallTagPos.OnChooseTagHandle(1);
                    // Returning here skips sorting and grid sizing, so the list was cleared above
                    // but the grid still has its previous item range.
                    return;
                }
            }

            // Sorted in place with the sort type currently chosen in ClientMall.
            CSingleton<ClientMall>.Singleton.SortGoodsByType(ref listCurGoods, CSingleton<ClientMall>.Singleton.CurrentSortType);
            m_SelectedCellGoods = null;
            m_SelectedItemID = 0;
            m_CurDataCount = listCurGoods.Count;
            m_WrapContentHelp.SetItemRange(m_CurDataCount);
            // Shows the scroll bar only when there are more goods than two rows hold. For example,
            // with maxColumns 4 there is no bar for 8 goods and a bar for 9.
            m_WrapContentHelp.SetScrollBarIsShow(listCurGoods.Count > m_WrapContentHelp.maxColumns * 2);
            m_WrapContentHelp.ResetPanelAndClildPos();
            // Restores the scroll value saved for this main tag and subset, or 0 when none is
            // cached.
            m_WrapContentHelp.SetScrollBarValue(GetPanelScroll((byte)mallTagPos.curMainType, subset));
        }

        /// <summary>
        /// Returns false while the fitting logic does not yet exist, otherwise the fitting logic's
        /// own try-on check for the goods.
        /// </summary>
        public bool CheckItemIsTryOn(ClientGoodsData goods) {
            if (m_FittingLogic != null && m_FittingLogic.CheckIsTryOn(goods)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Refreshes the try-on marks of every row, passing this window to each row.
        /// </summary>
        void UpdateAllCellIsTryOn() {
            for (int i = 0, size = m_ListMallRow.Count; i < size; i++) {
                m_ListMallRow[i].UpdateIsTryOn(this);
            }
        }
        #endregion

        /// <summary>
        /// 选择商品类型后的回调
        /// </summary>
        void OnChooseCountry(bool isGift) {
            // Saves the scroll value under the country sub-filter before m_IsGift changes and the
            // list is rebuilt.
            SaveCurrentPanelScroll((byte) mallTagPos.curMainType, (byte) mallTagPos.curCountryType2);
            m_IsGift = isGift;
            ShowCurrentTypeItem(true);
        }
        void OnChooseRecommend(bool isGift) {
            // m_IsGift is true only for this rebuild and is cleared straight after, so later
            // rebuilds under Recommend are not treated as gift choices.
            m_IsGift = isGift;
            ShowCurrentTypeItem(true);
            m_IsGift = false;
        }
        void OnChooseTag() {
            // Saves the scroll value before repositioning the tags, and clears any gift flag from
            // an earlier country choice.
            SaveCurrentPanelScroll((byte)mallTagPos.curMainType, GetCurrentTagSubsetIndex());

            mallTagPos.TagMainPos();
            m_IsGift = false;
            ShowCurrentTypeItem(true);
        }

        void OnChooseCloth() {
            // Saves the scroll value under the clothing sub-filter before the shoes tags are
            // repositioned and the list rebuilt.
            SaveCurrentPanelScroll((byte)mallTagPos.curMainType, (byte)mallTagPos.curClothingType);
            mallTagPos.TagShoesPos();
            ShowCurrentTypeItem(true);
        }
        void OnChooseClothShoes() {
            ShowCurrentTypeItem(true);
        }
        void OnChooseVehicle() {
            // Saves the scroll value under the jewelry type before the list is rebuilt.
            SaveCurrentPanelScroll((byte)mallTagPos.curMainType, (byte)mallTagPos.curJewelryType);
            ShowCurrentTypeItem(true);
        }
        void OnChooseJewelry() {
            mallTagPos.TagJewelryPos();
            ShowCurrentTypeItem(true);
        }
        void OnChooseJewelryHead() {
            ShowCurrentTypeItem(true);
        }
        void OnChooseJewelryHand() {
            ShowCurrentTypeItem(true);
        }
        void OnChooseJewelryBody() {
            ShowCurrentTypeItem(true);
        }
        void OnChooseJewelrySpecial() {
            ShowCurrentTypeItem(true);
        }
        void OnChooseProps() {
            // Saves the scroll value under the props sub-filter before the list is rebuilt.
            SaveCurrentPanelScroll((byte)mallTagPos.curMainType, (byte)mallTagPos.curPropsType);
            ShowCurrentTypeItem(true);
        }
        void OnChooseNotSale() {
            // Saves the scroll value under the not-sale sub-filter before the list is rebuilt.
            SaveCurrentPanelScroll((byte)mallTagPos.curMainType, (byte)mallTagPos.curNotForMaleType);
            ShowCurrentTypeItem(true);
        }

        /// <summary>
        /// Called by the grid for each visible row. The row reads its slice minIndex..maxIndex from
        /// listCurGoods and uses this window for callbacks.
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex) {
            m_ListMallRow[wrapIndex].InitData(minIndex, maxIndex, listCurGoods, this);
        }

        bool isDragScroll = false;
        void ScrollViewDragStart() {
            // Row effects are switched off for the whole drag and switched back on in
            // ScrollViewDragEnd.
            isDragScroll = true;
            for (int i = 0, size = m_ListMallRow.Count; i < size; i++) {
                m_ListMallRow[i].ShowEffect(!isDragScroll);
            }
        }
        void ScrollViewDragEnd() {
            isDragScroll = false;
            for (int i = 0, size = m_ListMallRow.Count; i < size; i++) {
                m_ListMallRow[i].ShowEffect(!isDragScroll);
            }
        }

        /// <summary>
        /// 选中某一件礼物
        /// </summary>
        /// <param name="itemID"></param>
        public void ChooseSubTagGiftItem(uint itemID) {
            // Selects recommend sub-tag 2 through the tag bar's handler.
            mallTagPos.OnChooseRecommendHandle(2);
        }

        #region Btn
        void OnClickBtnGoBack(GameObject go) {
            
            // Prompts are checked in order: unsaved try-on changes to the own model first, then a
            // non-empty own cart. Only with neither does the window leave at once.
            if (m_FittingLogic.WasSelfData && m_FittingLogic.WhetherToChange()) {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mall_Exit_AskSaveImage"), MsgBoxCallbackByGoBackSaveImage_OK, MsgBoxCallbackByGoBackSaveImage_Cancel);
            } else if (ShoppingCartData.Singleton.GetGoodsByType(OpenShoppingCartType.OpenShoppingCart).Count > 0) {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mall_Exit_AskClearCar"), MsgBoxCallbackByGoBackClearCar_OK);
            } else {
                GoBack();
            }
        }
        void MsgBoxCallbackByGoBackSaveImage_OK() {
            // When the try-on set contains goods still to buy, the player is asked whether to buy
            // them all. Otherwise the set is saved as a cloth group with the exit flag set, and
            // OnUpdateClothGroupResHandle leaves the window when the update succeeds.
            if (m_FittingLogic.SetBuyAllFittingClothesData()) {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mall_Exit_AskBuyAllCloth"), MsgBoxCallbackByGoBackBuyAll_OK, MsgBoxCallbackByGoBackBuyAll_Cancel);
            } else {
                ShoppingCartData.Singleton.isExitByBuyAll = true;
                CSingleton<ClientClothGroups>.Singleton.UpdateClothGroup(m_FittingLogic.GetConvertClothGroupInfo(), 255);
            }
        }
        void MsgBoxCallbackByGoBackSaveImage_Cancel() {
            // 判断你是否有购买的东西没改曝关闭引导浮
            if (ShoppingCartData.Singleton.GetGoodsByType(OpenShoppingCartType.OpenShoppingCart).Count > 0) {
                // The next prompt waits one frame in ShowNextMessageBox because the current prompt
                // has just closed.
                StartCoroutine(ShowNextMessageBox());
            } else {
                GoBack();
            }
        }
        IEnumerator ShowNextMessageBox() {
            yield return null; // 需要拖到下一帧弹出来，因为刚刚才关闭询问框
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mall_Exit_AskClearCar"), MsgBoxCallbackByGoBackClearCar_OK);
        }
        void MsgBoxCallbackByGoBackClearCar_OK() {
            // Confirming empties the own cart, then leaves.
            ShoppingCartData.Singleton.CleanData(OpenShoppingCartType.OpenShoppingCart);
            GoBack();
        }
        void MsgBoxCallbackByGoBackBuyAll_OK() {
            // Sets the exit flag before opening the buy-all cart. After a purchase from
            // BuyFromType.All, OnMallBuyResCallback saves the cloth group, and the successful
            // update then calls GoBack.
            ShoppingCartData.Singleton.isExitByBuyAll = true;
            UI_ShoppingCartWnd.Create(OpenShoppingCartType.BuyAll);
        }
        void MsgBoxCallbackByGoBackBuyAll_Cancel() {
            // 判断你是否有购买的东西没改曝关闭引导浮
            if (ShoppingCartData.Singleton.GetGoodsByType(OpenShoppingCartType.OpenShoppingCart).Count > 0) {
                // Here the clear-cart prompt opens directly, without the one-frame delay used in
                // ShowNextMessageBox.
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mall_Exit_AskClearCar"), MsgBoxCallbackByGoBackClearCar_OK);
            } else {
                GoBack();

                // This path also unloads the general YooAsset package and unused Unity resources
                // after leaving.
                YooAssetLoadAot.Single.UnloadAllAssets(PackageType.GeneralPackage);
                Resources.UnloadUnusedAssets();
            }
        }
        void GoBack() {
            // Every exit first clears the room track pool.
            CSingleton<RoomTrackPool>.Singleton.ClearPoolByRoomCheck();

            // Return routes follow the window that opened the mall; any other caller just closes
            // the mall.
            if (PreUIID == UIFlag.ui_task)
            {
                //如果从任务界面进入趣味商城，需从商城直接返回到任务界面，同时，需要重新加载一次当前任务界面
                UIManager.ShowUISync(UIFlag.ui_task, UIFlag.ui_task, UIID, true, hideFlag:UIID);
            }
            else if (PreUIID == UIFlag.ui_guide_growth)
            {
                UIManager.ShowUISync(UIFlag.ui_guide_growth, UIFlag.none, false, hideFlag:UIID);
            }
            else if (PreUIID == UIFlag.ui_marry_lobby)
            {
                // From the marriage lobby, the window returns by showing the room-selection window
                // with the lobby as its target.
                UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_marry_lobby, UIID, hideFlag: UIID);
            }
            else if (PreUIID == UIFlag.ui_seven_days_of_battle)
            {
                UIManager.ShowUISync(UIFlag.ui_seven_days_of_battle, UIFlag.none, null, UIID);
            }
            else
            {
                Close();
            }
        }
        void OnClickBtnCheckSex(GameObject go) {
            ChangeSex();
        }
        void ChangeSex() {
            // 需要处理原来的性别角色
            if (CurCharacter != null) {
                // Before switching, the outgoing model is restored. The own model puts the
                // equipped group back on and drops the enter-animation item. The other-sex model
                // is stripped, and the enter-animation item is taken again from the own equipped
                // cloth, since the next sex is the own one.
                if (m_SelectedSex == m_SelfSex) {
                    CurCharacter.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth());
                    m_CurrentEnterAnimItem = null;
                } else {
                    CurCharacter.PutOffAllCostumes();
                    InitRefreshEnterAnimStatue();
                }

                // The camera is destroyed here, and ShowCurrentTypeItem creates it again when that
                // model is next targeted.
                CurCharacter.DestroyRoleCamera();
            }

            m_SelectedSex = m_SelectedSex == Sex_Type.Boy ? Sex_Type.Girl : Sex_Type.Boy;

            //防止在宠物趣味玩法初或其他地方进行M购，而影响主界面的M购菜单
            var noSaleGoods = CSingleton<ClientMall>.Singleton.CheckNotSaleIsHasGoods(m_SelectedSex);
            // The not-sale tag is shown again only if the new sex has not-sale goods.
            mallTagPos.tagManager.TagArray[5].m_Cell.gameObject.SetActive(noSaleGoods);

            m_SpriteSex.spriteName = m_SelectedSex == Sex_Type.Boy ? "sex_man" : "sex_woman";
            m_FittingLogic.InitData(m_SelectedSex);
            // Scroll positions are cleared because the same tag lists different goods for the
            // other sex.
            cachedTagScroll.Clear();
            // The rebuild also switches the model view and starts loading the other-sex model the
            // first time it is needed.
            ShowCurrentTypeItem(true);

            // The buy-all label and the cart badge follow the new sex: the own cart for the
            // player's own sex, the send cart otherwise.
            if (m_SelectedSex == m_SelfSex) {
                lblAllBuy.text = Localization.Get("整套购买");
                OnShoppingCartChange(OpenShoppingCartType.OpenShoppingCart, ShoppingCartData.Singleton.GetGoodsByType(OpenShoppingCartType.OpenShoppingCart).Count);
            } else {
                lblAllBuy.text = Localization.Get("整套赠送");
                OnShoppingCartChange(OpenShoppingCartType.SendShoppingCart, ShoppingCartData.Singleton.GetGoodsByType(OpenShoppingCartType.SendShoppingCart).Count);
            }

            SetSwitchRideShow();
            // If the mount is currently hidden, the newly current model is dismounted as well,
            // when it already exists.
            if (m_showRide && CurCharacter != null)
            {
                CurCharacter.RideDownVehicle();
            }
            
            RefreshPlayEnterAnimShow();
        }

        // 赠送界面的性别切换
        // 需要处理立即加载异性人物的问题
        IEnumerator LoadOtherCharacterModel() {
            // Blocks input with the wait indicator and hides the model texture while the other-sex
            // model loads.
            UIMessageMgr.ShowMsgWait(true);
            m_CharacterCtr.ui_Tx.enabled = false;
            // Loads only when no other-sex model exists and the other sex is still selected.
            if (mOtherCharacter == null && m_SelectedSex != m_SelfSex) {
                List<ClientItemData> items = new List<ClientItemData>();
                // The other-sex model starts in the original cloth list and model ID supplied by
                // the fitting logic.
                m_FittingLogic.GetOriginClothItemList(ref items);
                bool isLoad = false;

                Common.AppInterface.GUIModule.ShowUIPlayer(m_FittingLogic.modelID, items, result => {
                    isLoad = true;
                    mOtherCharacter = result;
                    SetSwitchRideShow();
                    InitSwtichRideShow();
                    mOtherCharacter.RefreshCheckCameraFOVValue(!m_showRide);
                    if (mOtherCharacter != null)
                        mOtherCharacter.SetShowRide(!m_showRide);
                }, null, false, false, true);

                // Yields frame by frame until the load callback has stored the model.
                while (!isLoad) {
                    yield return null;
                }

                //每次显示前都需要重新初始化所有摄像机相关的信息
                CurCharacter.CreateRoleCamera();

                // The target is assigned only after loading finishes, and the texture is turned
                // back on at that point.
                m_CharacterCtr.TargetPlayer = CurCharacter;
                m_CharacterCtr.ui_Tx.enabled = true;
            }

            // The wait indicator is cleared whether or not a load happened.
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// 刷新模型
        /// </summary>
        /// <param name="go"></param>
        void OnClickBtnRefreshModle(GameObject go) {
            // Resets try-on to the default cloth and refreshes every row's try-on mark before the
            // model changes.
            m_FittingLogic.RecoverDefaultCloth();
            UpdateAllCellIsTryOn();
            // The own model goes back to its equipped group, and the enter-animation item is taken
            // from that group. The other-sex model is stripped, which leaves no enter-animation
            // item.
            if (m_SelectedSex == m_SelfSex) {
                CurCharacter.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth());
                InitRefreshEnterAnimStatue();
            } else {
                CurCharacter.PutOffAllCostumes();
                m_CurrentEnterAnimItem = null;
            }
            RefreshPlayEnterAnimShow();
            SetSwitchRideShow();
        }
        
        void OnClickBtnOpenBag(GameObject go) {
            // Opens the bag with the mall as the previous window, hiding the mall.
            UIManager.ShowUISync(UIFlag.ui_bag, UIID, false, hideFlag: UIID);
        }
        void OnClickBtnOpenShoppingCar(GameObject go) {
            // The own sex opens the own cart, and the other sex opens the send cart.
            if (m_SelfSex == m_SelectedSex) {
                UI_ShoppingCartWnd.Create(OpenShoppingCartType.OpenShoppingCart);
            } else {
                UI_ShoppingCartWnd.Create(OpenShoppingCartType.SendShoppingCart);
            }
        }
        void OnClickBtnBuyAll(GameObject go) {
            // Own sex: buy-all opens only if the fitting logic finds try-on goods to buy.
            // Otherwise a tip says whether not-sale items are tried on or everything is owned
            // already.
            if (m_SelfSex == m_SelectedSex) {
                if (m_FittingLogic.SetBuyAllFittingClothesData()) {
                    UI_ShoppingCartWnd.Create(OpenShoppingCartType.BuyAll);
                } else {
                    if (m_FittingLogic.HasNotSaleItem()) {
                        UIMessageMgr.ShowMessageTipsById(Localization.Get("您试穿了非卖服饰！"));
                    } else {
                        UIMessageMgr.ShowMessageTipsById(Localization.Get("您已拥有全部所穿服饰！"));
                    }
                }
            } else {
                // Other sex: send-all follows the same pattern, and its tip says whether not-sale
                // items block the gift or there is nothing to send.
                if (m_FittingLogic.SetSendAllFittingClothesData()) {
                    UI_ShoppingCartWnd.Create(OpenShoppingCartType.SendAll);
                } else {
                    if (m_FittingLogic.HasNotSaleItem(false)) {
                        UIMessageMgr.ShowMessageTipsById(Localization.Get("非卖物品不可赠送！"));
                    } else {
                        UIMessageMgr.ShowMessageTipsById(Localization.Get("没有可赠送的服饰！"));
                    }
                }
            }
        }
        /// <summary>
        /// 搜索按钮事件
        /// </summary>
        /// <param name="go"></param>
        void OnClickBtnFind(GameObject go) {
            // Searches with the raw input, and shows the clear button only when the input has
            // text.
            ShowGoodsByName(m_InputSearch.value);
            btnSearchClear.SetActive(!string.IsNullOrEmpty(m_InputSearch.value));
        }

        void OnClickSearchClear(GameObject go) {
            // Clearing the input also restores the listing of the current tag, since an empty name
            // falls back to ShowCurrentTypeItem.
            m_InputSearch.value = "";
            btnSearchClear.SetActive(false);
            ShowGoodsByName("");
        }

        void OnSearchSubmit() {
            // Trims the input with the limit of 12 before searching; the null argument is not read
            // by OnClickBtnFind.
            m_InputSearch.value = CommonFunc.GetStringByLength(m_InputSearch.value, m_SearchMaxLength);
            btnSearchClear.SetActive(!string.IsNullOrEmpty(m_InputSearch.value));
            OnClickBtnFind(null);
        }

        /// <summary>
        /// 点击具体的Item
        /// </summary>
        /// <param name="item"></param>
        public void OnClickCellGoodsTip(ClientItemData item) {
            // Items with gene data of the spirit ID open the spirit preview with its two gene
            // fields. Gene data with any other ID opens nothing, and items without gene data open
            // the item info window.
            if (item != null) {
                GeneData data = item.GetGeneData();
                if (data != null) {
                    if (data.geneId == EGeneID.SpiritId) {
                        // 进入座灵详细界面
                        UI_SpiritPreviewWnd.CreateSpiritPreviewWnd((uint)data.gene2rdType, (uint)data.perAddExp);
                    }
                } else {
                    UI_ItemInfoWnd.Create(item);
                }
            }
        }
        /// <summary>
        /// Moves the highlight to the clicked cell and records its item ID. Only equippable items
        /// go on to the try-on logic.
        /// </summary>
        public void OnClickCellGoods(UI_Cell_MallGoods cell) {
            if (m_SelectedCellGoods != null) {
                m_SelectedCellGoods.SetStyle(false);
            }
            m_SelectedCellGoods = cell;
            m_SelectedItemID = cell.GoodsData.ItemID;
            m_SelectedCellGoods.SetStyle(true);
            if (cell.GoodsData.ItemData.IsEquip()) {
                // TryOnCloth returns TryOn or TryOff for the clicked goods, and the model is
                // updated to match.
                TryClothType attribute = m_FittingLogic.TryOnCloth(cell.GoodsData);

                if (attribute == TryClothType.TryOn)
                {
                    //增加试穿界面外部的等待图标显示，防止玩家直接点击试试穿优化按钮
                    Vector3 tempVector3 =
                        new Vector3(
                            m_CharacterCtr.transform.localPosition.x + m_CharacterCtr.transform.parent.localPosition.x,
                            0, 0);

                    // The wait window is placed at the model view's horizontal position, its local
                    // x plus its parent's local x.
                    UIManager.SingleUIMgr.MsgWaitClothWnd.ShowUI(tempVector3);

                    // The handler removes itself when it first runs, so each try-on hides the wait
                    // window once and handlers do not pile up on LoadPutOnFinish.
                    Action action = null;
                    action = () =>
                    {
                        CurCharacter.model.LoadPutOnFinish -= action;
                        UIManager.SingleUIMgr.MsgWaitClothWnd.HideUI();
                    };
                    
                    CurCharacter.model.LoadPutOnFinish += action;
                    CurCharacter.PutOnOneCostumes(cell.GoodsData.ItemData, false);
                    
                    // Trying on an item whose f_Type2 is 1, 4, 5 or 6 drops the current
                    // enter-animation item.
                    if (m_CurrentEnterAnimItem != null)
                    {
                        if (cell.GoodsData.ItemData.ConfigData.f_Type2 == 4 || cell.GoodsData.ItemData.ConfigData.f_Type2 == 5 || cell.GoodsData.ItemData.ConfigData.f_Type2 == 6
                        || cell.GoodsData.ItemData.ConfigData.f_Type2 == 1)
                        {
                            m_CurrentEnterAnimItem = null;
                        }
                    }
                    // An item that has a cloth-scene config becomes the enter-animation item; this
                    // check runs after the drop above, so it wins.
                    if (Config_t_cloth_scene.Singleton.GetConfig(cell.GoodsData.ItemData.ItemID) != null)
                    {
                        m_CurrentEnterAnimItem = cell.GoodsData.ItemData;
                    }
                    
                    // The ride button follows whether a vehicle is tried on, and a hidden mount is
                    // dismounted from the new outfit as well.
                    SetSwitchRideShow();
                    if (m_showRide)
                    {
                        CurCharacter.model.RideDownVehicle();
                    }
                }
                else if (attribute == TryClothType.TryOff)
                {
                    // Taking an item off also clears the selection, and clears the enter-animation
                    // item when it is the same item.
                    CurCharacter.PutOffOneCostumes(cell.GoodsData.ItemData, false);
                    m_SelectedCellGoods.SetStyle(false);
                    m_SelectedCellGoods = null;
                    m_SelectedItemID = 0;

                    if (m_CurrentEnterAnimItem != null && m_CurrentEnterAnimItem.ItemID == cell.GoodsData.ItemData.ItemID)
                    {
                        m_CurrentEnterAnimItem = null;
                    }
                    
                    SetSwitchRideShow();
                }

                checkMotionPreview(cell, attribute == TryClothType.TryOn); // 由于动作预览过程中试装
                UpdateAllCellIsTryOn();
            }
            
            // Runs for every click, equippable or not, so the enter-animation button always
            // reflects m_CurrentEnterAnimItem.
            RefreshPlayEnterAnimShow();
        }

        /// <summary>
        /// Opens the cloth-scene window for the current model when the item has a cloth-scene
        /// config, and does nothing otherwise.
        /// </summary>
        void ShowClothScene(ClientItemData itemData)
        {
            var clothSceneItem = Config_t_cloth_scene.Singleton.GetConfig(itemData.ItemID);
            if (clothSceneItem != null)
            {
                var payload = new UI_ClothSceneWnd.Payload()
                {
                    uiPlayer = CurCharacter,
                    clothSceneItem = clothSceneItem,
                    clientItemData = itemData

                };
                UIManager.ShowUISync(UIFlag.ui_clothscene, UIFlag.ui_bag, payload);
            }
        }
        
        void OnHelpClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.Shop);
        }

        // 试穿上动作
        UI_Cell_MallGoods motionDataSave = null;
        /// <summary>
        /// Tracks at most one previewed item in motionDataSave. A tried-on item with f_Type1 0 and
        /// f_Type2 from 30 to 32 starts ShowMotionInMallPreview and becomes the saved cell.
        /// </summary>
        void checkMotionPreview(UI_Cell_MallGoods cell, bool istryon) {
            if (istryon) { // 试穿上了
                if (cell.GoodsData.ItemData.ConfigData.f_Type1 == 0 && cell.GoodsData.ItemData.ConfigData.f_Type2 >= 30 && cell.GoodsData.ItemData.ConfigData.f_Type2 <= 32) {
                    motionDataSave = cell;
                    CurCharacter.ShowMotionInMallPreview(cell.GoodsData.ItemData);
                } else if (motionDataSave != null) {
                    m_FittingLogic.TryOffCloth(motionDataSave.GoodsData.ItemData);
                    motionDataSave = null;
                    CurCharacter.StopMotionPreview();
                }
            } else { // 没试穿
                if (motionDataSave != null) {
                    m_FittingLogic.TryOffCloth(motionDataSave.GoodsData.ItemData);
                    motionDataSave = null;
                    CurCharacter.StopMotionPreview();
                }
            }
        }

        #endregion

        #region 点击出售服的按钮
        /// <summary>
        /// 加入购物车
        /// </summary>
        public void OnClickAddShoppingCar(ClientGoodsData goods, ePriceType t, UI_Cell_MallGoods cell) {
            // Own sex adds to the own cart, and the other sex adds to the send cart.
            if (m_SelfSex == m_SelectedSex) {
                AddInSelfShoppingCart(goods, t, cell);
            } else {
                AddInSendShoppingCart(goods, t, cell);
            }
        }

        // 添加到购物车
        private void AddInSelfShoppingCart(ClientGoodsData goods, ePriceType t, UI_Cell_MallGoods cell)
        {
            // The goods, price type and cell are kept in fields because the confirmation callback
            // takes no arguments.
            m_TempGoodsData = goods;
            m_TempPriceType = t;
            tempCell = cell;
            // Equipment the player already owns needs confirmation before it is added to the cart
            // again.
            if (goods.ItemData.IsEquip() && CSingleton<ClientItem>.Singleton.GetItemAllCount(goods.ItemData.ItemID) > 0) {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mall_Buy_SameGoods"), MsgBoxCallbackByAskAddSameGoodsInCar_OK);
            } else {
                if (ShoppingCartData.Singleton.AddInShoppingCart(m_TempGoodsData, t)) {
                    PlayEnterShoppingCartAnim(cell);
                }
            }
        }

        /// <summary>
        /// Confirmed add: the fly animation plays from the stored cell, which is cleared only when
        /// the add succeeds.
        /// </summary>
        void MsgBoxCallbackByAskAddSameGoodsInCar_OK() {
            if (ShoppingCartData.Singleton.AddInShoppingCart(m_TempGoodsData, m_TempPriceType)) {
                PlayEnterShoppingCartAnim(tempCell);
                tempCell = null;
            }
        }

        // 添加到赠送购物车
        private void AddInSendShoppingCart(ClientGoodsData goods, ePriceType t, UI_Cell_MallGoods cell) {
            // Adds to the send cart with no owned-item check, and the icon flies only when the add
            // succeeds.
            if (ShoppingCartData.Singleton.AddInSendShoppingCart(goods, t)) {
                PlayEnterShoppingCartAnim(cell);
            }
        }

        // 加入購物車的動畫
        private void PlayEnterShoppingCartAnim(UI_Cell_MallGoods cell) {
            // Copies the cell icon's texture and size onto m_TxCopy, then restarts both tweens
            // from the beginning.
            m_TxCopy.gameObject.SetActive(true);
            m_TxCopy.mainTexture = cell.texIcon.mainTexture;
            m_TxCopy.width = cell.texIcon.width;
            m_TxCopy.height = cell.texIcon.height;
            TweenPosition tp = m_TxCopy.cachedGameObject.GetComponent<TweenPosition>();
            TweenScale ts = m_TxCopy.cachedGameObject.GetComponent<TweenScale>();

            tp.ResetToBeginning();
            ts.ResetToBeginning();

            // The start point is the icon's world position with z set to 0, and the end point is
            // the cart button's world position.
            Vector3 startPos = cell.texIcon.cachedTransform.position;
            startPos.z = 0;
            tp.from = startPos;
            tp.to = m_BtnOpenCar.transform.position;
            tp.worldSpace = true;
            ts.from = Vector3.one;
            // Over the same tween the copy shrinks from full size to 0.01.
            ts.to = new Vector3(0.01f, 0.01f, 0.01f);

            tp.PlayForward();
            ts.PlayForward();
        }

        // 加入購物車的動畫結束
        public void OnAddShoppingCartAnimFinished() {
            // Clears the copied texture and hides the copy once the fly animation ends.
            m_TxCopy.mainTexture = null;
            m_TxCopy.gameObject.SetActive(false);
        }

        #region 立即购买与赠送
        // 立即购买
        public void OnClickBuyGoods(ClientGoodsData goods, ePriceType t) {
            // The goods and price type are stored for MsgBoxCallbackByAskBuySameGoods_OK, as in
            // AddInSelfShoppingCart.
            m_TempGoodsData = goods;
            m_TempPriceType = t;
            // Owned equipment needs confirmation first. Otherwise the single-item buy cart opens
            // only if SetBuyData accepts the goods.
            if (goods.ItemData.IsEquip() && CSingleton<ClientItem>.Singleton.GetItemAllCount(goods.ItemData.ItemID) > 0) {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mall_Buy_SameGoods"), MsgBoxCallbackByAskBuySameGoods_OK);
            } else {
                if (ShoppingCartData.Singleton.SetBuyData(m_TempGoodsData, t)) {
                    UI_ShoppingCartWnd.Create(OpenShoppingCartType.Buy);
                }
            }
        }

        /// <summary>
        /// Confirmed buy: the stored goods are cleared only when SetBuyData succeeds.
        /// </summary>
        void MsgBoxCallbackByAskBuySameGoods_OK() {
            if (ShoppingCartData.Singleton.SetBuyData(m_TempGoodsData, m_TempPriceType)) {
                m_TempGoodsData = null;
                UI_ShoppingCartWnd.Create(OpenShoppingCartType.Buy);
            }
        }

        /// <summary>
        /// 立即赠送
        /// </summary>
        public void OnClickSendGoods(ClientGoodsData goods, ePriceType t) {
            // Sending has no owned-item check, and the send cart opens only if SetSendData accepts
            // the goods.
            if (ShoppingCartData.Singleton.SetSendData(goods, t)) {
                UI_ShoppingCartWnd.Create(OpenShoppingCartType.Send);
            }
        }
        #endregion
        #endregion

        #region Package Call Back
        // 购买成功的回调
        void OnMallBuyResCallback(byte fromType) {
            // Only a buy-all purchase saves the try-on set as the current cloth group, which then
            // reports back through OnUpdateClothGroupResHandle.
            if (fromType == (int)BuyFromType.All) {
                CSingleton<ClientClothGroups>.Singleton.UpdateClothGroup(m_FittingLogic.GetConvertClothGroupInfo(), 255); // 直接地用255代表传空字符串
            }
        }

        // 完成服装组更新
        void OnUpdateClothGroupResHandle(bool result) {
            // On success with the exit flag set, the flag is cleared and the window leaves.
            // Without the flag, the model wears the new group and the fitting logic and row marks
            // are reset.
            if (result) {
                if (ShoppingCartData.Singleton.isExitByBuyAll) {
                    ShoppingCartData.Singleton.isExitByBuyAll = false;
                    GoBack();
                } else {
                    CurCharacter.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth());
                    m_FittingLogic.InitData(SelectedSex);
                    UpdateAllCellIsTryOn();
                }
            } else {
                // A failed update clears the exit flag, so the window stays open.
                ShoppingCartData.Singleton.isExitByBuyAll = false;
            }
        }
        #endregion

        #region 消息
        // 单人刷新某一种排序风格
        public void ShowGoodsBySort() {
            // Re-sorts the current list in place, redraws the visible rows and scrolls to the top.
            // The item count is unchanged, so the range is not reset.
            CSingleton<ClientMall>.Singleton.SortGoodsByType(ref listCurGoods, CSingleton<ClientMall>.Singleton.CurrentSortType);
            m_WrapContentHelp.UpdateAllItem();
            m_WrapContentHelp.SetScrollBarValue(0.0f);
        }

        /// <summary>
        /// 根据名字查找
        /// </summary>
        /// <param name="name">目标字符串</param>
        public void ShowGoodsByName(string name) {
            // An empty name restores the current tag's listing, and any other name searches the
            // whole mall for the selected sex.
            if (string.IsNullOrEmpty(name)) {
                ShowCurrentTypeItem(true);
            } else {
                List<ClientGoodsData> listResult = new List<ClientGoodsData>();
                CSingleton<ClientMall>.Singleton.FindGoodsByName(ref listResult, name, SelectedSex);
                uint savedServerTime = (uint)CSingleton<ClientPlayer>.Singleton.SavedServerTime;
                // Walks the list backwards so RemoveAt does not skip entries.
                for (int i = listResult.Count - 1; i >= 0; i--)
                {
                    // Drops goods outside their sale window, where a time of 0 means no bound. For
                    // example, with server time 1000 an open time of 1200 removes the item, and
                    // open 0 with close 0 keeps it.
                    if ((savedServerTime < listResult[i].m_OpenSellTime && listResult[i].m_OpenSellTime != 0)
                        || ((savedServerTime > listResult[i].m_CloseSellTime && listResult[i].m_CloseSellTime != 0))
                        )
                    {
                        listResult.RemoveAt(i);
                        continue;
                    }
                }
                // When nothing matches, a message box appears and the current list stays on
                // screen.
                if (listResult.Count == 0){
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("对不起，没有搜索到您想要的物品。"));
                } else {
                    // Matches replace the list, clear the selection and reset the grid to the top;
                    // no sort is applied.
                    listCurGoods = listResult;
                    m_SelectedCellGoods = null;
                    m_SelectedItemID = 0;
                    m_CurDataCount = listCurGoods.Count;
                    m_WrapContentHelp.SetItemRange(m_CurDataCount);
                    m_WrapContentHelp.ResetPanelAndClildPos();
                    m_WrapContentHelp.SetScrollBarValue(0.0f);
                    m_WrapContentHelp.SetScrollBarIsShow(listCurGoods.Count > m_WrapContentHelp.maxColumns * 2);

                }
            }
        }

        public void CountryShowGoodsByName(string name,uint countryIndex)
        {
            // Country-limited variant of the name search: it searches by country index and does
            // not apply the sale-time filter.
            List<ClientGoodsData> listResult = new List<ClientGoodsData>();
            CSingleton<ClientMall>.Singleton.CountryFindGoodsByName(ref listResult, name, SelectedSex,countryIndex);
            if (listResult.Count == 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("对不起，没有搜索到您想要的物品。"));
            }
            else
            {
                listCurGoods = listResult;
                m_SelectedCellGoods = null;
                m_SelectedItemID = 0;
                m_CurDataCount = listCurGoods.Count;
                m_WrapContentHelp.SetItemRange(m_CurDataCount);
                m_WrapContentHelp.ResetPanelAndClildPos();
                m_WrapContentHelp.SetScrollBarValue(0.0f);
                m_WrapContentHelp.SetScrollBarIsShow(listCurGoods.Count > m_WrapContentHelp.maxColumns * 2);

            }
        }

        #endregion

        #region 设置宠物品蛋福利红点状态
        void SetEggWelfareRedPointState(bool state)
        {
            // Toggled by the "Str_CheckEggWelfareRedPointState" message, which
            // RefreshEggWelfareRedPoint in OnShowWnd can trigger.
            icon_EggWelfare_RedPoint.SetActive(state);
        }
        #endregion

        #region 春节宝箱动画相关

        [SerializeField] UISprite m_btnPlayEnterAnim;
        [SerializeField] UISprite m_btnSwithRide;

        /// <summary>
        /// Equipped or tried-on item with a cloth-scene config. The enter-animation button is shown
        /// only while this is set.
        /// </summary>
        private ClientItemData m_CurrentEnterAnimItem = null;

        /// <summary>
        /// True means the mount is hidden and the model stands dismounted. Models receive the
        /// negated value through SetShowRide.
        /// </summary>
        private bool m_showRide = false;
        
        // 宝箱动画部分

        /// <summary>
        /// 切换界面时初等判断动画展示情况
        /// </summary>
        void InitRefreshEnterAnimShow()
        {
            // Takes the first equipped item with a cloth-scene config as the enter-animation item,
            // then updates the button. It does not clear the field first, which relies on
            // OnShowWnd having reset it.
            var currentCloths = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();

            foreach (var cloth in currentCloths)
            {
                var clothSceneItem = Config_t_cloth_scene.Singleton.GetConfig(cloth.ItemID);
                if (clothSceneItem != null)
                {
                    m_CurrentEnterAnimItem = cloth;
                    break;
                }
            }

            RefreshPlayEnterAnimShow();
        }

        /// <summary>
        /// 试穿或脱下衣服时刷新动画状态
        /// </summary>
        void InitRefreshEnterAnimStatue()
        {
            var currentCloths = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();

            // Clears the item and then sets it from the first equipped item with a cloth-scene
            // config; the button is not refreshed here.
            m_CurrentEnterAnimItem = null;

            foreach (var cloth in currentCloths)
            {
                var clothSceneItem = Config_t_cloth_scene.Singleton.GetConfig(cloth.ItemID);
                if (clothSceneItem != null)
                {
                    m_CurrentEnterAnimItem = cloth;
                    return;
                }
            }
        }

        /// <summary>
        /// 刷新动画按钮展示情况
        /// </summary>
        void RefreshPlayEnterAnimShow()
        {
            m_btnPlayEnterAnim.gameObject.SetActive(m_CurrentEnterAnimItem != null);
        }

        void OnClickBtnPlayEnterAnim(GameObject go)
        {
            // Opens the cloth scene only while an enter-animation item is set.
            if (m_CurrentEnterAnimItem != null)
            {
                ShowClothScene(m_CurrentEnterAnimItem);
            }
        }

        /// <summary>
        /// 角色坐骑展示按钮的点击事件
        /// </summary>
        /// <param name="go"></param>
        void OnClickBtnSwithRide(GameObject go)
        {
            // Toggles between riding and dismounted: the current model's mount state, the flag and
            // the button sprite change together.
            if (m_showRide)
            {
                CurCharacter.model.RideOnVehicle();
                m_showRide = false;

                m_btnSwithRide.spriteName = "single_ride";
            }
            else
            {
                CurCharacter.model.RideDownVehicle();
                m_showRide = true;

                m_btnSwithRide.spriteName = "hide_ride";
            }

            // Stores the toggle under "PlayerRideShowStatue" as 1 for hidden and 0 for shown.
            PlayerPrefs.SetInt("PlayerRideShowStatue", m_showRide == true ? 1 : 0);

            // Both existing models get the new state, so switching sex keeps it.
            if (mSelfCharacter != null)
                mSelfCharacter.SetShowRide(!m_showRide);
            if (mOtherCharacter != null)
                mOtherCharacter.SetShowRide(!m_showRide);

            if (CurCharacter != null)
            {
                CurCharacter.RefreshCheckCameraFOVValue(!m_showRide);
            }
        }

        void InitBtnRideShow()
        {
            // Each show resets the stored toggle to 0 and the flag to false, so the following
            // branch always chooses "single_ride".
            PlayerPrefs.SetInt("PlayerRideShowStatue", 0);
            m_showRide = false;
            if (m_showRide)
            {
                m_btnSwithRide.spriteName = "hide_ride";
            }
            else
            {
                m_btnSwithRide.spriteName = "single_ride";
            }
            if (mSelfCharacter != null)
                mSelfCharacter.SetShowRide(!m_showRide);
            if (mOtherCharacter != null)
                mOtherCharacter.SetShowRide(!m_showRide);
        }

        void SetSwitchRideShow()
        {
            bool isTryOnVehicle = false;

            if (m_FittingLogic != null)
            {
                // The ride button shows only while a vehicle is tried on. Without fitting logic it
                // stays hidden.
                isTryOnVehicle = m_FittingLogic.CheckIsTryOnIItemCloth_3rdType(ItemCloth_3rdType.Vehicle);
            }

            if (isTryOnVehicle)
            {
                m_btnSwithRide.gameObject.SetActive(true);
            }
            else
            {
                m_btnSwithRide.gameObject.SetActive(false);
            }
        }

        void InitSwtichRideShow()
        {
            // Applies the flag to the current model's mount: a hidden mount means dismount,
            // otherwise ride. The load callbacks call this right after a model is created.
            if (m_showRide)
            {
                CurCharacter.model.RideDownVehicle();
            }
            else
            {
                CurCharacter.model.RideOnVehicle();
            }
        }
        
        #endregion

    }
}
