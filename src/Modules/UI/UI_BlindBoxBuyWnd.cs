/*
 * Runs the blind-box purchase window. On show, it reads the series settings from the data it was
 * opened with, loads its textures and asks the server to refresh the boxes. The first refresh
 * reply loads the row prefabs into two wrap-content lists, plays the entry animation and shows the
 * first style's model. Row cells receive the window itself, and the public properties expose the
 * selection count, buy ids, goods map and coupon id to them. RefreshUI recomputes the price,
 * coupon text and arrow state after each change. Server replies for refresh, lucky use and
 * purchase arrive through Messenger listeners, and OnHideWnd releases textures, prefabs and
 * models.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using NewPlayer;
using UnityEngine;
using GameHelper = JallaRa.GameHelper;
using UnityEngine.Scripting;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
using Player = UnityEngine.Playables.Playable;
using Material = UnityEngine.Material;
using Object = UnityEngine.Object;

namespace  Modules.UI
{
    /// <summary>
    /// Lifecycle order: InitWndOnAwake wires handlers once, OnShowWnd runs on every show and starts
    /// a refresh request, the refresh reply builds the content, and OnHideWnd tears down what the
    /// show loaded.
    /// </summary>
    public class UI_BlindBoxBuyWnd : UIWndBase
    {
        #region Component
        [SerializeField] public UISprite m_SpriteClose;
        [SerializeField] private UITexture m_TxBG;
        [SerializeField] private UITexture m_TxBuyBG1;
        [SerializeField] private UITexture m_TxBuyBG2;
        [SerializeField] private UITexture m_TxShow_1;
        [SerializeField] private UITexture m_TxShow_2;
        [SerializeField] private UISprite m_SpriteLittleLuck;
        [SerializeField] private UISprite m_SpriteSuperLucky;
        [SerializeField] private UISprite m_SpriteSelectiveBuy;
        [SerializeField] private UILabel m_LabelSelectivePrice;
        [SerializeField] private UILabel m_LabelSelectiveCount;
        [SerializeField] private UISprite m_SpriteCurrencyType;
        [SerializeField] private UISprite m_SpriteAllSelect;
        [SerializeField] private UILabel m_LabelSingleName;
        [SerializeField] private UILabel m_LabelLuckyValue;
        [SerializeField] private UISprite m_SpriteCoupon;
        [SerializeField] private UILabel m_CouponValue;
        [SerializeField] private UIPanel m_PanelCoupon;
        [SerializeField] private UISprite m_SpriteCouponBottom;
        [SerializeField] private UIWrapContentHelper m_WrapContentHelp;
        [SerializeField] private UICharacterTextureCtrl m_CharacterCtr;
        [SerializeField] private UISprite m_SpriteArrowRight;
        [SerializeField] private UISprite m_SpriteArrowLeft;
        [SerializeField] private UI_BabyTexture m_textureBaby;
        [SerializeField] private UIPanel m_PanelMask;
        [SerializeField] private UISprite m_SpriteCloseMask;
        [SerializeField] private BackAndForthWindow m_anim;
        [SerializeField] private UITexture m_TxBadge;
        [SerializeField] private UI_CellCouponItem m_CellCoupon;
        [SerializeField] private UIGrid m_GridCoupon;
        [SerializeField] private UI_BlindBoxBuyCtrl m_BuyCtrl;
        [SerializeField] private UILabel m_LabelAllSelect;
        [SerializeField] private UISprite m_RefreshBtn;
        [SerializeField] private UIWrapContentHelper m_WrapContentPreview;
        [SerializeField] private UISprite m_SpritePreview;
        [SerializeField] private UI_BlindBoxPreviewCtrl m_PreviewCtrl;
        [SerializeField] private UISprite m_GuideBotton;

        #endregion
        #region 窗口参数
        private UIPlayer mSelfCharacter;
        private Baby.Baby mSelfBaby;
        /// <summary>
        /// Filled once, when the buy-row prefab finishes loading. The order matches the cells
        /// PrepareCell returned, so wrapIndex in OnInitializeItem indexes it directly.
        /// </summary>
        private List<UI_Cell_BlindBoxBuyRow> m_ListBuyRow = new List<UI_Cell_BlindBoxBuyRow>();
        /// <summary>
        /// Preview rows, collected the same way as the buy rows and indexed by wrapIndex in
        /// OnInitializePreviewItem.
        /// </summary>
        private List<UI_Cell_BlindBoxPreviewRow> m_ListPreviewRow = new List<UI_Cell_BlindBoxPreviewRow>();
        /// <summary>
        /// The styles that can be bought in this series. Its count limits m_CurrBuyCount for hints
        /// and select-all, and it sets mShowLittleLuckCount.
        /// </summary>
        private List<Item_t_blindbox> m_ListCurrStyleConfig = new List<Item_t_blindbox>();
        /// <summary>
        /// Every style of the series. The showcase index, the arrows, isShowModel and the preview
        /// rows all index into this list.
        /// </summary>
        private List<Item_t_blindbox> m_ListCurrSeriesAllConfig = new List<Item_t_blindbox>();
        private MallCurrencyType m_CurrencyType = MallCurrencyType.MallCurrencyType_Gem;
        /// <summary>
        /// Buy ids and goods cells are handed to m_BuyCtrl as they are when the player confirms.
        /// Each later refresh reply clears the goods map.
        /// </summary>
        private List<ushort> m_ListBuyId = new List<ushort>();
        private Dictionary<ushort, UI_Cell_BlindBoxBuyGoods> m_dicBuyGoods = new Dictionary<ushort, UI_Cell_BlindBoxBuyGoods>();
        private Sex_Type m_CurrSex;
        /// <summary>
        /// Starts true and is set false by the first refresh reply, which builds the lists. Later
        /// replies only reset the rows.
        /// </summary>
        private bool isFirstRefresh = true;
        /// <summary>
        /// Texture handles: null means not loaded. LoadBg loads only the null ones, and OnHideWnd
        /// destroys them and sets them back to null.
        /// </summary>
        private MainImageAssetItem m_BGElem;
        private MainImageAssetItem m_BuyBG1Elem;
        private MainImageAssetItem m_BuyBG2Elem;
        private MainImageAssetItem m_BadgeElem;

        private MainImageAssetItem m_ShowElem;
        private MainImageAssetItem m_ShowElem_2;

        /// <summary>
        /// Prefab handles for the two row types. They are created only while the matching wrap
        /// helper has no prepared cells.
        /// </summary>
        private NGUIAssetItem m_asset;
        private NGUIAssetItem m_assetPreview;

        private uint m_CurrSeriesID;
        private Item_t_blindbox_series m_CurrSeriesConfig;
        /// <summary>
        /// Number of styles selected. RefreshUI and ClickSelectGoods multiply it by the unit price.
        /// </summary>
        private uint m_CurrSelsetCount = 0;
        /// <summary>
        /// Index into m_ListCurrSeriesAllConfig of the style in the showcase. The arrow buttons and
        /// RefreshUI read it.
        /// </summary>
        private int m_CurrShowModelConfigIndex = 0;
        /// <summary>
        /// True while the hint mask is up. The luck buttons set it and ClickCloseMask clears it.
        /// </summary>
        private bool isBeingTips;
        private int mShowLittleLuckCount;
        /// <summary>
        /// A value of 0 means no coupon is applied. Any other value is a key into
        /// Config_t_blindbox_coupon.
        /// </summary>
        private uint m_CurrSelectCouponID;
        /// <summary>
        /// Boxes bought since the last refresh. Each refresh reply resets it to 0, and hints and
        /// select-all are refused once it reaches the style count.
        /// </summary>
        private uint m_CurrBuyCount;
        /// <summary>
        /// Style ids the player already owns in this series. isShowModel uses it to reveal a hidden
        /// style that has been collected.
        /// </summary>
        private List<ushort> m_HaveStye;
        #endregion


        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_blind_box_buy;
        }

        /// <summary>
        /// Opens the window synchronously under the ui_blind_box group, with data as ExData, which
        /// OnShowWnd casts back to BliendBuyExtend. It then sets the guide module to Buy, which
        /// FirstEnter and the guide button use for their lookup, and OnHideWnd sets it back to
        /// Mall.
        /// </summary>
        public static void Create(BliendBuyExtend data)
        {
            UIManager.ShowUISync(UIFlag.ui_blind_box, UIFlag.ui_blind_box_buy, exData: data);
            CSingleton<ClientBlindBox>.Singleton.GuideModule = ClientBlindBox.CurrGuideModule.Buy;
        }

        #region Property

        public uint CurrSelsetCount
        {
            get { return m_CurrSelsetCount; }
            set { m_CurrSelsetCount = value; }
        }

        public Item_t_blindbox_series CurrSeriesConfig
        {
            get { return m_CurrSeriesConfig; }
        }

        /// <summary>
        /// ClickSectelAll toggles this, but RefreshUI recomputes it from m_CurrSelsetCount on every
        /// call: it is true whenever at least one style is selected.
        /// </summary>
        bool isAllSelect = false;

        public bool IsBeingTips
        {
            get { return isBeingTips; }
        }

        public int GetShowLittleLuckCount => mShowLittleLuckCount;
        public uint CurrSelectCouponID { get => m_CurrSelectCouponID; set => m_CurrSelectCouponID = value; }

        public UIPanel GetPanelCoupon => m_PanelCoupon;

        public List<ushort> ListBuyId
        {
            get { return m_ListBuyId; }
            set { m_ListBuyId = value; }
        }

        public Dictionary<ushort, UI_Cell_BlindBoxBuyGoods> DicBuyGoods
        {
            get { return m_dicBuyGoods; }
            set { m_dicBuyGoods = value; }
        }

        public uint CurrBuyCount
        {
            get { return m_CurrBuyCount; }
            set { m_CurrBuyCount = value; }
        }

        public int CurrShowIndex
        {
            get { return m_CurrShowModelConfigIndex; }
            set { m_CurrShowModelConfigIndex = value; }
        }

        public List<UI_Cell_BlindBoxPreviewRow> GetPreviewRow => m_ListPreviewRow;

        #endregion

        #region Life

        /// <summary>
        /// The handlers are registered once per window instance, so repeated shows do not stack
        /// them. The wrap helpers call back with a cell index and range whenever a row needs data.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_SpriteClose.cachedGameObject).onClick = ClickClose;
            UIEventListener.Get(m_SpriteCoupon.cachedGameObject).onClick = ClickOpenCoupon;
            UIEventListener.Get(m_SpriteCouponBottom.cachedGameObject).onClick = ClickCloseCoupon;
            UIEventListener.Get(m_SpriteArrowRight.cachedGameObject).onClick = ClickArrowRight;
            UIEventListener.Get(m_SpriteArrowLeft.cachedGameObject).onClick = ClickArrowLeft;
            UIEventListener.Get(m_SpriteLittleLuck.cachedGameObject).onClick = ClickLittleLuck;
            UIEventListener.Get(m_SpriteCloseMask.cachedGameObject).onClick = ClickCloseMask;
            UIEventListener.Get(m_SpriteSuperLucky.cachedGameObject).onClick = ClickSuperLucky;
            UIEventListener.Get(m_SpriteSelectiveBuy.cachedGameObject).onClick = ClickSelectGoods;
            UIEventListener.Get(m_SpriteAllSelect.cachedGameObject).onClick = ClickSectelAll;
            UIEventListener.Get(m_RefreshBtn.cachedGameObject).onClick = ClickRefresh;
            UIEventListener.Get(m_SpritePreview.cachedGameObject).onClick = ClickPreview;
            UIEventListener.Get(m_GuideBotton.cachedGameObject).onClick = ClickGuideBotton;
            m_WrapContentHelp.onInitItem = OnInitializeItem;
            m_WrapContentPreview.onInitItem = OnInitializePreviewItem;
            //------------------------------适配start------------------------
            SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency/Panel_24/Anchor_TL"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
            SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency/Panel_24/Anchor_TR"),
                ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" }, false, ESafeAreaOffset.All);
            SafeArea.AddComponent(this.transform.Find("Panel20_30/Anchor_CR"), ESafeArea.Right, null, false, ESafeAreaOffset.All);
            SafeArea.AddComponent(this.transform.Find("Panel19/Anchor_CL"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
            //------------------------------适配end-------------------------
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
        }

        /// <summary>
        /// When ExData is present, the series settings are read before LoadBg runs. This order
        /// matters because the badge texture name comes from m_CurrSeriesConfig.f_BadgeID.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            if (wndData != null && wndData.ExData != null)
            {
                var data = wndData.ExData as BliendBuyExtend;
                m_CurrSeriesID = data.m_SeriesID;
                m_CurrSex = data.m_Sex;
                m_CurrSeriesConfig = Config_t_blindbox_series.Singleton.GetConfig(data.m_SeriesID);
                m_CurrencyType = (MallCurrencyType)m_CurrSeriesConfig.f_Currency;
                m_ListCurrSeriesAllConfig = Config_t_blindbox.Singleton.GetListCurrSeriesItem(data.m_SeriesID);
                m_ListCurrStyleConfig = Config_t_blindbox.Singleton.GetCurrItem(data.m_SeriesID);
                // Rounds half of the buyable style count upward. For example, 5 styles give
                // Ceiling(2.5) = 3, and 4 styles give 2.
                mShowLittleLuckCount = (int) Math.Ceiling(m_ListCurrStyleConfig.Count / 2f);
                m_HaveStye = CSingleton<ClientBlindBox>.Singleton.GetHaveStyeBySeriesID((ushort) m_CurrSeriesID);
            }

            LoadBg();
            // The window's content is built in OnRefreshBlindBoxRes when this request is answered,
            // not here.
            CSingleton<ClientBlindBox>.Singleton.SendMsg_RefreshBlindBox((ushort)m_CurrSeriesID);
        }

        /// <summary>
        /// Each AddListener here has a matching RemoveListener in RemoveMessage with the same
        /// generic arguments, so the same handler is detached on removal.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener(ClientBlindBox.BlindBox_RefreshBlindBox, OnRefreshBlindBoxRes);
            Messenger<int, int>.AddListener(ClientBlindBox.BlindBox_UseLucky, OnUseLuckyRes);
            Messenger<uint>.AddListener(ClientBlindBox.BlindBox_BuyBlindbox, OnBuyBlindBoxRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener(ClientBlindBox.BlindBox_RefreshBlindBox, OnRefreshBlindBoxRes);
            Messenger<int, int>.RemoveListener(ClientBlindBox.BlindBox_UseLucky, OnUseLuckyRes);
            Messenger<uint>.RemoveListener(ClientBlindBox.BlindBox_BuyBlindbox, OnBuyBlindBoxRes);
        }

        /// <summary>
        /// Each texture handle is destroyed, set to null and its texture cleared, so the next
        /// LoadBg loads it again.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (m_BGElem != null)
            {
                m_BGElem.Destroy();
                m_BGElem = null;
                m_TxBG.mainTexture = null;
            }

            if (m_BuyBG1Elem != null)
            {
                m_BuyBG1Elem.Destroy();
                m_BuyBG1Elem = null;
                m_TxBuyBG1.mainTexture = null;
            }

            if (m_BuyBG2Elem != null)
            {
                m_BuyBG2Elem.Destroy();
                m_BuyBG2Elem = null;
                m_TxBuyBG2.mainTexture = null;
            }

            if (m_BadgeElem != null)
            {
                m_BadgeElem.Destroy();
                m_BadgeElem = null;
                m_TxBadge.mainTexture = null;
            }

            if (m_ShowElem != null)
            {
                m_ShowElem.Destroy();
                m_ShowElem = null;
                m_TxShow_1.mainTexture = null;
            }

            if (m_ShowElem_2 != null)
            {
                m_ShowElem_2.Destroy();
                m_ShowElem_2 = null;
                m_TxShow_2.mainTexture = null;
            }


            // The row lists keep their cells. Only their contents are hidden or cleared, so the
            // same cells serve the next show.
            for (int i = 0, imax = m_ListBuyRow.Count; i < imax; i++)
            {
                m_ListBuyRow[i].HideAllItem();
            }

            for (int i = 0, imax = m_ListPreviewRow.Count; i < imax; i++)
            {
                m_ListPreviewRow[i].CleanAllData();
            }

            // Only the selection count and the style list are reset here. The showcase index and
            // the selected coupon id keep their values across a hide and show.
            m_CurrSelsetCount = 0;
            m_ListCurrStyleConfig.Clear();
            m_anim.Hide();
            if (mSelfCharacter != null)
            {
                // The UI character is destroyed through the player manager by its number, and the
                // texture controller loses its target.
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mSelfCharacter.number);
            }
            m_CharacterCtr.TargetPlayer = null;

            if (m_asset != null)
            {
                m_asset.Destroy();
                m_asset = null;
            }

            if (m_assetPreview != null)
            {
                m_assetPreview.Destroy();
                m_assetPreview = null;
            }

            // Costumes are taken off the baby before it is destroyed, and the baby texture is
            // cleaned afterwards.
            if (mSelfBaby != null)
            {
                mSelfBaby.PutOffAllCostumes();
                mSelfBaby.Destroy();
            }
            m_textureBaby.Clean();

            // Restores the guide module that Create changed to Buy.
            CSingleton<ClientBlindBox>.Singleton.GuideModule = ClientBlindBox.CurrGuideModule.Mall; 
        }

        #endregion


        #region 方法

        /// <summary>
        /// Each visible buy row receives its index range, the buyable style list, this window and
        /// the current id list held by ClientBlindBox.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            m_ListBuyRow[wrapIndex].InitData(minIndex, maxIndex, m_ListCurrStyleConfig, this, CSingleton<ClientBlindBox>.Singleton.ListCurrVecID);
        }

        /// <summary>
        /// Preview rows receive the full series list and the owned style ids, so they can tell
        /// owned styles apart.
        /// </summary>
        private void OnInitializePreviewItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            m_ListPreviewRow[wrapIndex].InitData(minIndex, maxIndex, m_ListCurrSeriesAllConfig, m_HaveStye, this);
        }


        /// <summary>
        /// Each load is asynchronous: its callback assigns the texture when it finishes, so a
        /// UITexture stays empty until then. Calling this again skips any handle that already
        /// exists.
        /// </summary>
        public void LoadBg()
        {
            if (m_BGElem == null)
            {
                m_BGElem = new MainImageAssetItem("UI_BG/", "BG_BlindBox_1", false);
                m_BGElem.Load(() => { m_TxBG.mainTexture = m_BGElem.TexObject; });
            }

            if (m_BuyBG1Elem == null)
            {
                m_BuyBG1Elem = new MainImageAssetItem("UI_BG/", "BlindBoxMall_BG", false);
                m_BuyBG1Elem.Load(() => { m_TxBuyBG1.mainTexture = m_BuyBG1Elem.TexObject; });
            }

            if (m_BuyBG2Elem == null)
            {
                m_BuyBG2Elem = new MainImageAssetItem("UI_BG/", "BlindBoxBuy_BG", false);
                m_BuyBG2Elem.Load(() => { m_TxBuyBG2.mainTexture = m_BuyBG2Elem.TexObject; });
            }

            if (m_BadgeElem == null)
            {
                // The badge is the only texture named from series data, so m_CurrSeriesConfig must
                // already be set.
                m_BadgeElem = new MainImageAssetItem("BadgeIcon/", m_CurrSeriesConfig.f_BadgeID.ToString(), false);
                m_BadgeElem.Load(() => { m_TxBadge.mainTexture = m_BadgeElem.TexObject; });
            }

            if (m_ShowElem == null)
            {
                m_ShowElem = new MainImageAssetItem("UI_BG/", "BlindBoxShowBG", false);
                m_ShowElem.Load(() => { m_TxShow_1.mainTexture = m_ShowElem.TexObject; });
            }

            if (m_ShowElem_2 == null)
            {
                m_ShowElem_2 = new MainImageAssetItem("UI_BG/", "BlindBoxHideShowBG", false);
                m_ShowElem_2.Load(() => { m_TxShow_2.mainTexture = m_ShowElem_2.TexObject; });
            }
        }

        /// <summary>
        /// Called by the first refresh reply. Row prefabs load only if the wrap helper has not
        /// prepared cells yet. Each prepared cell is named by its index, and its row component is
        /// collected for index-based lookup.
        /// </summary>
        public void OnShowWndAsync()
        {
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                m_asset = new NGUIAssetItem(UIFlag.ui_blind_box, "UI_Cell_Buy_GoodsRow");
                m_asset.Load(() =>
                {
                    GameObject go = m_asset.Prefab as GameObject;
                    var list = m_WrapContentHelp.PrepareCell(go);
                    for (int i = 0, imax = list.Count; i < imax; i++)
                    {
                        list[i].name = i.ToString();
                        var row = list[i].GetComponent<UI_Cell_BlindBoxBuyRow>();
                        if (row)
                        {
                            m_ListBuyRow.Add(row);
                        }
                    }
                });
            }

            if (!m_WrapContentPreview.WasInitPrefab)
            {
                m_assetPreview = new NGUIAssetItem(UIFlag.ui_blind_box, "UI_Cell_Preview_GoodsRow");
                m_assetPreview.Load(() =>
                {
                    GameObject go = m_assetPreview.Prefab as GameObject;
                    var list = m_WrapContentPreview.PrepareCell(go);
                    for (int i = 0, imax = list.Count; i < imax; i++)
                    {
                        list[i].name = i.ToString();
                        var row = list[i].GetComponent<UI_Cell_BlindBoxPreviewRow>();
                        if (row)
                        {
                            m_ListPreviewRow.Add(row);
                        }
                    }
                });
            }


            // The empty mask blocks input until the show animation ends and FirstEnter removes it.
            UIMessageMgr.ShowMsgEmptyMask(true);
            m_anim.Show();
            m_anim.OnShow = FirstEnter;
            RefreshUI();
            SetCurrencyType();
            // Always showcases the first style of the series, at index 0.
            CommShow(0);
        }


        /// <summary>
        /// Maps the series currency to its icon sprite. Any other currency type leaves the sprite
        /// unchanged.
        /// </summary>
        public void SetCurrencyType()
        {
            if (m_CurrencyType == MallCurrencyType.MallCurrencyType_Gem)
            {
                m_SpriteCurrencyType.spriteName = "new/gem";
            }
            else if (m_CurrencyType == MallCurrencyType.MallCurrencyType_Pt)
            {
                m_SpriteCurrencyType.spriteName = "new/pt";
            }
            else if (m_CurrencyType == MallCurrencyType.MallCurrencyType_Gold)
            {
                m_SpriteCurrencyType.spriteName = "new/gold";
            }
        }

        /// <summary>
        /// Recomputes the select-all caption, the price, the lucky-value text, the arrow visibility
        /// and the coupon text from the window's current fields. The rows and the server replies
        /// call it after each change.
        /// </summary>
        public void RefreshUI()
        {
            if (m_CurrSelsetCount <= 0)
            {
                isAllSelect = false;
            }

            if (m_CurrSelsetCount > 0)
            {
                isAllSelect = true;
            }

            if (isAllSelect)
            {
                m_LabelAllSelect.text = Localization.Get("取消全部");
            }
            else
            {
                m_LabelAllSelect.text = Localization.Get("全选");
            }

            //检查一下价格
            uint price = m_CurrSelsetCount * m_CurrSeriesConfig.f_Price * m_CurrSeriesConfig.f_Discount / 100;

            if (m_CurrSelectCouponID != 0)
            {
                Item_t_blindbox_coupon couponConfig = Config_t_blindbox_coupon.Singleton.GetConfig(m_CurrSelectCouponID);
                // The reduction applies only when the price reaches the coupon threshold. A coupon
                // with threshold 200 and reduction 30 turns 240 into 210, but leaves 150 at 150.
                if (price >= couponConfig.f_SatisfyAmount)
                {
                    m_LabelSelectivePrice.text = (price - couponConfig.f_ReductionAmount).ToString();
                }
                else
                {
                    m_LabelSelectivePrice.text = price.ToString();
                }
            }
            else
            {
                m_LabelSelectivePrice.text = price.ToString();
            }

            m_LabelSelectiveCount.text = string.Format(Localization.Get("付款"));
            // The lucky-value label shows the player's total count of item 509.
            uint luckyMoney = CSingleton<ClientItem>.Singleton.GetItemAllCount(509);
            m_LabelLuckyValue.text = string.Format(Localization.Get("[FFF8AFFF]当前幸运值[-]:[73FFD6FF] {0}[-]"), luckyMoney);
            // The left arrow shows when the index is above 0, and the right arrow when it is below
            // the last index. With 5 styles, index 0 shows only the right arrow and index 4 only
            // the left.
            var leftbtn = m_CurrShowModelConfigIndex > 0;
            m_SpriteArrowLeft.gameObject.SetActive(leftbtn);
            bool rightbtn = m_CurrShowModelConfigIndex < (m_ListCurrSeriesAllConfig.Count - 1);
            m_SpriteArrowRight.gameObject.SetActive(rightbtn);
            //检车一下选中的优惠券
            if (m_CurrSelectCouponID == 0)
            {
                m_CouponValue.text = Localization.Get("请选择优惠券");
            }
            else
            {
                uint reduceValue = Config_t_blindbox_coupon.Singleton.GetConfig(m_CurrSelectCouponID).f_ReductionAmount;
                m_CouponValue.text = reduceValue.ToString();
            }
        }

        /// <summary>
        /// Runs when the show animation finishes. The guide opens only once per role: the flag is
        /// saved under a key built from the role id before the guide window is created.
        /// </summary>
        private void FirstEnter()
        {
            UIMessageMgr.ShowMsgEmptyMask(false);

            string key = $"BuyBlindBox_{CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID}";
            bool state = CSingleton<ClientBlindBox>.Singleton.GetBlindBoxSystemState(key);
            if (!state)
            {
                //开启指引
                CSingleton<ClientBlindBox>.Singleton.SetBlindBoxSystemState(key, 1);
                UI_OptionalNoviceGuideWnd.Create(
                    Config_t_novice_guide_premium.Singleton.GetConfig(1,
                        (uint) CSingleton<ClientBlindBox>.Singleton.GuideModule));
            }
        }

        /// <summary>
        /// Returns false only for a style with a nonzero hidden probability that the player does
        /// not own. For example, a hidden style whose style id is in m_HaveStye returns true, and
        /// every non-hidden style returns true.
        /// </summary>
        public bool isShowModel(int index)
        {
            bool isMoreProbability = m_ListCurrSeriesAllConfig[index].f_HideProbability != 0;
            bool isHaveStateList = false;

            if (m_HaveStye != null)
            {
                for (int i = 0, imax = m_HaveStye.Count; i < imax; i++)
                {
                    if (m_ListCurrSeriesAllConfig[index].f_BlindBoxStyleID == m_HaveStye[i])
                    {
                        isHaveStateList = true;
                        break;
                    }
                }
            }

            if (isMoreProbability && !isHaveStateList)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Coroutine that waits frame by frame until the ShowUIPlayer callback sets isLoad. If the
        /// series sex matches the role's sex, the role's own model id is used; otherwise a fixed id
        /// is chosen for each sex.
        /// </summary>
        IEnumerator LoadPlayerModel(int index)
        {
            bool isLoad = false;
            byte ModelID = 0;
            if (m_CurrSex == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex)
            {
                ModelID = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
            }
            else if (m_CurrSex == Sex_Type.Boy)
            {
                ModelID = 2;
            }
            else
            {
                ModelID = 3;
            }

            var _List = GetShowModelEquip(index);
            // The callback stores the character, gives it a role camera, dresses it in the style's
            // equipment and binds it to the texture controller, so CommShow can later swap
            // costumes without reloading.
            AppInterface.GUIModule.ShowUIPlayer(ModelID, _List, (result) =>
            {
                isLoad = true;
                mSelfCharacter = result;
                mSelfCharacter.CreateRoleCamera();
                mSelfCharacter.PutOnAllCostumes(_List);
                m_CharacterCtr.TargetPlayer = mSelfCharacter;
            });
            while (!isLoad)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Picks a fixed baby model id for each sex; any other sex value leaves it at 0. It then
        /// creates the baby with the style's equipment ids and shows it.
        /// </summary>
        public void LoadBabyModel(int index)
        {
            uint modelId = 0;
            List<uint> showId = GetShowBabyEquip(index);
            if (m_CurrSex == Sex_Type.Boy)
            {
                modelId = 3;
            }
            else if (m_CurrSex == Sex_Type.Girl)
            {
                modelId = 4;
            }
            mSelfBaby = m_textureBaby.BabyRenderer.CreateModel(modelId, showId);
            m_textureBaby.BabyRenderer.ShowBaby(mSelfBaby);
        }
        /// <summary>
        /// Parses the style's contained-item field into reward entries, creates an item for each,
        /// and keeps only the equipment items for the player model.
        /// </summary>
        public List<ClientItemData> GetShowModelEquip(int index)
        {
            List<ClientItemData> _List = new List<ClientItemData>();
            var showIDlist = GameHelper.ParseRewardItems(m_ListCurrSeriesAllConfig[index].f_ContainItemID);
            for (int i = 0, imax = showIDlist.Count; i < imax; i++)
            {
                var data = ClientItemData.CreateItem(showIDlist[i].m_nItemID);
                if (data.IsEquip())
                {
                    if (data != null)
                    {
                        _List.Add(data);
                    }
                }
            }

            return _List;
        }
        //显示宝宝装备
        public List<uint> GetShowBabyEquip(int index)
        {
            List<uint> _List = new List<uint>();
            var showIDlist = GameHelper.ParseRewardItems(m_ListCurrSeriesAllConfig[index].f_ContainItemID);
            for (int i = 0, imax = showIDlist.Count; i < imax; i++)
            {
                var data = ClientItemData.CreateItem(showIDlist[i].m_nItemID);
                if (data.IsEquip())
                {
                    _List.Add(data.ItemID);
                }
            }

            return _List;
        }
        #endregion

        #region 点击事件

        private void ClickClose(GameObject go)
        {
            Close();
        }

        private void ClickCloseCoupon(GameObject go)
        {
            m_PanelCoupon.cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Toggles the coupon panel: a second click closes it. Opening it rebuilds the list of
        /// usable coupons each time.
        /// </summary>
        private void ClickOpenCoupon(GameObject go)
        {
            if (m_PanelCoupon.cachedGameObject.activeSelf)
            {
                m_PanelCoupon.cachedGameObject.SetActive(false);
                return;
            }

            //检查优惠券
            List<Item_t_blindbox_coupon> couponList = new List<Item_t_blindbox_coupon>();

            Dictionary<uint, Item_t_blindbox_coupon> dicConfig = Config_t_blindbox_coupon.Singleton.configDic;
            // Key 0 is mapped to null and always added to the list, so the panel always has one
            // cell with a null coupon, which matches 0 meaning no coupon elsewhere. The entry
            // stays in the shared config dictionary, hence the ContainsKey check on later opens.
            if (!dicConfig.ContainsKey(0))
            {
                dicConfig.Add(0, null);
            }

            var currDateTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            foreach (var pair in dicConfig)
            {
                // A real coupon is listed only if the player holds at least one and CanUse accepts
                // it for the current server time and this series' currency.
                if (pair.Key != 0)
                {
                    var itemCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(pair.Key);
                    bool isCanUse = Config_t_blindbox_coupon.Singleton.CanUse(currDateTime,(byte)m_CurrencyType,pair.Key);
                    if (itemCount != 0 && isCanUse)
                    {
                        couponList.Add(pair.Value);
                    }
                }
                else
                {
                    couponList.Add(pair.Value);
                }
            }

            //排序
            //从快过期到慢过期
            couponList.Sort((coupon1, coupon2) =>
            {
                if (coupon1 != null && coupon2 != null)
                {
                    DateTime.TryParse(coupon1.f_EndDate, out var startTime1);
                    DateTime.TryParse(coupon2.f_EndDate, out var startTime2);
                    return startTime1.CompareTo(startTime2);
                }
                else
                {
                    return -1;
                }
            });

            //实例化
            int totalCount = (m_GridCoupon.GetChildList().Count >= couponList.Count)
                ? m_GridCoupon.GetChildList().Count
                : couponList.Count;
            for (int i = 0, imax = totalCount; i < imax; i++)
            {
                if ((i + 1) > couponList.Count)
                {
                    //显示的超出body最大范围
                    m_GridCoupon.GetChild(i).GetComponent<UI_CellCouponItem>().Hide();
                }
                else if (i >= m_GridCoupon.GetChildList().Count)
                {
                    GameObject goCell = Object.Instantiate(m_CellCoupon.gameObject, m_GridCoupon.transform);
                    goCell.GetComponent<UI_CellCouponItem>().Show(couponList[i], this);
                }
                else
                {
                    m_GridCoupon.GetChild(i).GetComponent<UI_CellCouponItem>().Show(couponList[i], this);
                }
            }

            // Reposition runs after all cells are shown or hidden, so the layout reflects the
            // final set.
            m_GridCoupon.Reposition();
            m_PanelCoupon.cachedGameObject.SetActive(true);
        }

        private void ClickArrowLeft(GameObject go)
        {
            // There is no bounds check here. The index stays in range because RefreshUI hides the
            // left arrow at 0 and the right arrow at the last index.
            m_CurrShowModelConfigIndex--;
            CommShow(m_CurrShowModelConfigIndex);
            RefreshUI();
        }

        private void ClickArrowRight(GameObject go)
        {
            m_CurrShowModelConfigIndex++;
            CommShow(m_CurrShowModelConfigIndex);
            RefreshUI();
        }

        /// <summary>
        /// Allowed only while fewer boxes have been bought than there are buyable styles. It raises
        /// the mask, sets isBeingTips and calls LuckAllSelsect(true) on every row; ClickSuperLucky
        /// does the same with false.
        /// </summary>
        private void ClickLittleLuck(GameObject go)
        {
            if (m_CurrBuyCount < m_ListCurrStyleConfig.Count)
            {
                m_PanelMask.cachedGameObject.SetActive(true);
                isBeingTips = true;
                for (int i = 0, imax = m_ListBuyRow.Count; i < imax; i++)
                {
                    m_ListBuyRow[i].LuckAllSelsect(true);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("没有可提示的盲盒，请点击刷新"));
            }
        }

        private void ClickSuperLucky(GameObject go)
        {
            if (m_CurrBuyCount < m_ListCurrStyleConfig.Count)
            {
                m_PanelMask.cachedGameObject.SetActive(true);
                isBeingTips = true;
                for (int i = 0, imax = m_ListBuyRow.Count; i < imax; i++)
                {
                    m_ListBuyRow[i].LuckAllSelsect(false);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("没有可提示的盲盒，请点击刷新"));
            }
        }

        /// <summary>
        /// Cancels the hints on every row before hiding the mask and clearing isBeingTips.
        /// </summary>
        public void ClickCloseMask(GameObject go)
        {
            for (int i = 0, imax = m_ListBuyRow.Count; i < imax; i++)
            {
                m_ListBuyRow[i].CancelAllTips();
            }

            m_PanelMask.cachedGameObject.SetActive(false);
            isBeingTips = false;
        }

        /// <summary>
        /// Requires at least one selected style. It uses the same price formula as RefreshUI, then
        /// checks the coupon threshold, subtracts the reduction and checks the currency. It opens
        /// the buy control only when every check passes.
        /// </summary>
        public void ClickSelectGoods(GameObject go)
        {
            if (m_CurrSelsetCount <= 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请至少选择一种款式!"));
                return;
            }

            uint price = m_CurrSelsetCount * m_CurrSeriesConfig.f_Price * m_CurrSeriesConfig.f_Discount / 100;
            Item_t_blindbox_coupon configCoupon = null;
            if (m_CurrSelectCouponID != 0)
            {
                configCoupon = Config_t_blindbox_coupon.Singleton.GetConfig(m_CurrSelectCouponID);
                // If the selected coupon's threshold is above the price, the purchase stops with a
                // tip instead of paying the full price.
                if (configCoupon.f_SatisfyAmount > price && configCoupon != null)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("所选优惠券不满足使用规则，请重新选择优惠券！"));
                    return;
                }
            }
            
            if (configCoupon != null)
            {
                price = price - configCoupon.f_ReductionAmount;
            }


            // CheckCurrencyEnoughAndTurnBuy decides whether the player can pay the final price in
            // the series currency; on false, nothing more happens here.
            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy((MallCurrencyType) m_CurrSeriesConfig.f_Currency, price))
            {
                return;
            }
            // The buy control receives the final price and the current buy id list and goods map,
            // not copies made here.
            m_BuyCtrl.Show(m_CurrSeriesConfig, this, price, m_ListBuyId, m_dicBuyGoods);
        }

        /// <summary>
        /// Refused once the bought count reaches the style count. Otherwise it selects or cancels
        /// every row depending on isAllSelect; the RefreshUI call that follows then recomputes
        /// isAllSelect from the selection count.
        /// </summary>
        public void ClickSectelAll(GameObject go)
        {
            if (m_CurrBuyCount < m_ListCurrStyleConfig.Count)
            {
                if (!isAllSelect)
                {
                    for (int i = 0, imax = m_ListBuyRow.Count; i < imax; i++)
                    {
                        m_ListBuyRow[i].AllSelect();
                    }

                    isAllSelect = true;
                }
                else
                {
                    for (int i = 0, imax = m_ListBuyRow.Count; i < imax; i++)
                    {
                        m_ListBuyRow[i].AllCancel();
                    }

                    isAllSelect = false;
                }

                RefreshUI();
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("没有可选盲盒，请点击刷新"));
            }
        }

        /// <summary>
        /// The reply takes the later branch of OnRefreshBlindBoxRes, which resets the rows and the
        /// bought count.
        /// </summary>
        public void ClickRefresh(GameObject go)
        {
            CSingleton<ClientBlindBox>.Singleton.SendMsg_RefreshBlindBox((ushort) m_CurrSeriesID);
        }

        public void ClickPreview(GameObject go)
        {
            // The preview list is reset to its start before the preview control opens.
            m_WrapContentPreview.ResetChildPositions();
            m_PreviewCtrl.Show();
        }

        /// <summary>
        /// Opens the same guide as FirstEnter, looked up by the current guide module, without
        /// checking the saved flag.
        /// </summary>
        public void ClickGuideBotton(GameObject go)
        {
            UI_OptionalNoviceGuideWnd.Create(
                Config_t_novice_guide_premium.Singleton.GetConfig(1,
                    (uint) CSingleton<ClientBlindBox>.Singleton.GuideModule));
        }

        #endregion

        #region 消息处理

        /// <summary>
        /// Showcases the given style. m_CurrShowModelConfigIndex is not changed here; callers can
        /// set it through CurrShowIndex, and RefreshUI reads it for the arrows.
        /// </summary>
        public void ShowPreview(int index)
        {
            CommShow(index);
            RefreshUI();
        }
        /// <summary>
        /// A style hidden and not owned shows the second showcase texture, a localized hidden-style
        /// name and no model. Otherwise the style's name is shown, and f_Baby chooses between the
        /// player model (0) and the baby model.
        /// </summary>
        public void CommShow(int m_index)
        {
            if (!isShowModel(m_index))
            {
                m_TxShow_1.cachedGameObject.SetActive(false);
                m_TxShow_2.cachedGameObject.SetActive(true);
                m_LabelSingleName.text = Localization.Get("隐藏款");
                m_CharacterCtr.gameObject.SetActive(false);
                m_textureBaby.gameObject.SetActive(false);
            }
            else
            {
                m_TxShow_1.cachedGameObject.SetActive(true);
                m_TxShow_2.cachedGameObject.SetActive(false);
                m_LabelSingleName.text = m_ListCurrSeriesAllConfig[m_index].f_StyleName;

                if (m_CurrSeriesConfig.f_Baby == 0)
                {
                    m_CharacterCtr.gameObject.SetActive(true);
                    m_textureBaby.gameObject.SetActive(false);
                    List<ClientItemData> _List = GetShowModelEquip(m_index);
                    // An existing character is re-dressed in place. Only the first showcase starts
                    // the load coroutine, which dresses the new character itself.
                    if (mSelfCharacter != null)
                    {
                        mSelfCharacter.PutOffAllCostumes();
                        mSelfCharacter.PutOnAllCostumes(_List);
                    }
                    else
                    {
                        UICoroutine.uiCoroutine.StartCoroutine(LoadPlayerModel(m_index));
                    }
                }
                else
                {
                    m_CharacterCtr.gameObject.SetActive(false);
                    m_textureBaby.gameObject.SetActive(true);
                    List<uint> _List = GetShowBabyEquip(m_index);
                    // An existing baby switches costumes. Otherwise LoadBabyModel creates one with
                    // this style's equipment.
                    if (mSelfBaby != null)
                    {
                        mSelfBaby.ChangeAllCostume(_List);
                    }
                    else
                    {
                        LoadBabyModel(m_index);
                    }
                }
            }
        }

        //刷新成功收到的响应
        public void OnRefreshBlindBoxRes()
        {
            if (isFirstRefresh)
            {
                m_CurrBuyCount = 0;
                isFirstRefresh = false;
                OnShowWndAsync();
                m_WrapContentHelp.ResetChildPositions();
            }
            else
            {
                m_CurrBuyCount = 0;
                m_dicBuyGoods.Clear();
                for (int i = 0, imax = m_ListBuyRow.Count; i < imax; i++)
                {
                    m_ListBuyRow[i].AllRefresh();
                }

                RefreshUI();
                m_WrapContentHelp.ResetChildPositions();
                UIMessageMgr.ShowMessageTips(Localization.Get("刷新成功"));
            }
        }

        //使用幸运值的响应
        public void OnUseLuckyRes(int m_Count, int styleId)
        {
            RefreshUI();
        }

        //点击购买的响应
        public void OnBuyBlindBoxRes(uint m_nMsgCode)
        {
            if (m_nMsgCode == 0)
            {
                m_CurrSelectCouponID = 0;
                RefreshUI();
            }
        }

        #endregion
    }
}
