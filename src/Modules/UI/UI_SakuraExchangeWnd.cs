/*
 * Exchange window for world-tour currencies, switched between two exchange types. Create wraps the
 * type in an ExchangeType object passed as window data. OnShowWnd reads it, sets up the currency
 * display, background and hint key, loads the player model in a coroutine, and fills the item
 * cells from ClientWorld's exchange map. Cells call back OnClickItemSelf to try clothes on the
 * model and OnClickItemExchange to request an exchange. Requests show a wait indicator, and the
 * Messenger replies hide it and rebuild the cells from the same map. m_FittingClothes holds the
 * try-on state, and the model, background, selection and try-on data are released in OnHideWnd.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData; using NewPlayer;
using Common;

using Common.Messenger;
using EWorldTourExchangeType = JallaRa.EWorldTourExchangeType;
using UnityEngine;
using UnityEngine.UI;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// Carries the exchange type through the window data; OnShowWnd reads it back with an `as` cast
    /// to this class.
    /// </summary>
    public class ExchangeType
    {
        public EWorldTourExchangeType exchangeType;
    }

    public sealed class UI_SakuraExchangeWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] private GameObject m_BtnClose;
        [SerializeField] private GameObject m_BtnRefreshItem;
        [SerializeField] private GameObject m_BtnRefreshModel;
        [SerializeField] private UISprite m_SpRefreshCurrency;
        [SerializeField] private UILabel m_LabelRefreshTips;
        [SerializeField] private UILabel m_LabelRefreshPrice;
        [SerializeField] private UICharacterTextureCtrl m_CharacterCtrl;
        [SerializeField] private UI_Cell_SakuraExchangeItem[] m_ArryExchangeItem;
        [SerializeField] private UITexture m_TxBG;
        [SerializeField] private UI_CommonCurrency m_CommCurrency;
        [SerializeField] private GameObject btnLoversCloths;

        private uint m_CurRefreshPrice;
        /// <summary>
        /// Exchange id of the selected cell. Every cell compares itself against it in
        /// RefreshSelected, and OnHideWnd resets it to 0.
        /// </summary>
        private uint m_SelectExchangeID;

        private BagFittingClothesLogic m_FittingClothes;
        private UIPlayer selfCharacter;
        private MainImageAssetItem m_assetImage;
        /// <summary>
        /// Keeps its previous value when a show arrives without window data.
        /// </summary>
        private EWorldTourExchangeType m_ExchangeType;
        /// <summary>
        /// Item id of the currency for the current exchange type, set by InitCommUI.
        /// OnClickItemExchange counts the player's holdings of this item.
        /// </summary>
        private uint exchangeCurrencyItemId;
        /// <summary>
        /// Localization key shown when the player holds too little currency; also set per type by
        /// InitCommUI.
        /// </summary>
        private string m_HintMessage;
        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_sakura_coin_exchange; }
        }

        public EWorldTourExchangeType ExchangeType { get { return m_ExchangeType; } }

        /// <summary>
        /// Filled by reference in HasLoversCloths and passed on to the lovers clothes window.
        /// </summary>
        private uint loversShowIndex;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(m_BtnRefreshItem).onClick = OnClickRefreshItem;
            UIEventListener.Get(m_BtnRefreshModel).onClick = OnClickRefreshModel;
            UIEventListener.Get(btnLoversCloths).onClick = OnClickBtnLoversCloths;
            // Created once per awake. OnShowWnd and OnClickRefreshModel reset it with InitData,
            // and OnHideWnd clears it with CleanData.
            m_FittingClothes = new BagFittingClothesLogic();

            // Each path must exist under this window; the right-hand currency anchor also passes
            // one child path to SafeArea.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Panel/Anchor_CL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel/Anchor_CR"), ESafeArea.Right);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger<uint>.AddListener("WorldTourGetExchangeListRes", OnGetExchangeListRes);
            Messenger<uint>.AddListener("WorldTourExchangeRefreshRes", OnWorldTourRefreshExchangeItemRes);
            Messenger<uint>.AddListener("WorldTourExchangeRes", OnWorldTourExchangeItemRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<uint>.RemoveListener("WorldTourGetExchangeListRes", OnGetExchangeListRes);
            Messenger<uint>.RemoveListener("WorldTourExchangeRefreshRes", OnWorldTourRefreshExchangeItemRes);
            Messenger<uint>.RemoveListener("WorldTourExchangeRes", OnWorldTourExchangeItemRes);
        }

        public static void Create(EWorldTourExchangeType currExchangeType, UIFlag flag)
        {
            ExchangeType exchange = new ExchangeType();
            exchange.exchangeType = currExchangeType;
            // The ExchangeType wrapper is what OnShowWnd expects in ExData. Passing
            // ui_business_street here relates to OnClickBtnClose, which reopens the business
            // street when PreUIID equals it.
            UIManager.ShowUISync(UIFlag.ui_travel_world, UIFlag.ui_sakura_coin_exchange, flag, false, exchange, UIFlag.ui_business_street);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Without window data, the previous m_ExchangeType is kept. With data of another type,
            // the `as` cast gives null and the next line throws.
            if (wndData != null && wndData.ExData != null)
            {
                ExchangeType exchange = wndData.ExData as ExchangeType;
                m_ExchangeType = exchange.exchangeType;
            }

            Messenger<bool>.Broadcast("Activity_SirenShopWndIsOpen", true);
            InitCommUI(m_ExchangeType);
            m_FittingClothes.InitData();

            CheckBtnLoverClothsState();

            // The model loads on the shared UICoroutine runner, and InitData fills the cells at
            // once without waiting for the model.
            UICoroutine.uiCoroutine.StartCoroutine(ShowModel());
            InitData();
        }

        public void OnGetExchangeListRes(uint code)
        {
            if (code == 0)
            {
                InitData();
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(code.ToString()));
            }
        }

        void InitData()
        {
            // Takes the map's keys in the dictionary's enumeration order and gives key i to cell
            // i; a stored value of 1 or more marks that entry as already exchanged. With 3 entries
            // and 6 cells, cells 0 to 2 are shown and cells 3 to 5 are hidden. Entries beyond the
            // cell count are not shown.
            Dictionary<uint, byte> ExchangeList = CSingleton<ClientWorld>.Singleton.GetmapExchangeData();

            List<uint> exchangeIDs = new List<uint>(ExchangeList.Keys);
            int exchangeCount = exchangeIDs.Count;

            for (int i = 0, imax = m_ArryExchangeItem.Length; i < imax; i++)
            {
                if (i >= exchangeCount)
                {
                    m_ArryExchangeItem[i].Hide();
                    continue;
                }

                m_ArryExchangeItem[i].Show(exchangeIDs[i], ExchangeList[exchangeIDs[i]] >= 1, this, m_ExchangeType);
                m_ArryExchangeItem[i].RefreshSelected(m_SelectExchangeID);
            }

            ShowRefreshPrice();
        }

        /// <summary>
        /// Sets the currency item id, the visible coin object, the icon, the title and the hint key
        /// for the given type. The background loads only while m_assetImage is null, and OnHideWnd
        /// clears it, so the background follows the type used at the first show after a hide. Other
        /// enum values leave all of these unchanged.
        /// </summary>
        public void InitCommUI(EWorldTourExchangeType exchangeType)
        {
            switch (exchangeType)
            {
                case EWorldTourExchangeType.EWorldTourExchangeType_Sakura:
                    exchangeCurrencyItemId = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SakuraCoin);
                    if (m_CommCurrency.ObjSakuraCoin)
                    {
                        m_CommCurrency.ObjSakuraCoin.SetActive(true);
                    }
                    if (m_CommCurrency.ObjRainbowCoin)
                    {
                        m_CommCurrency.ObjRainbowCoin.SetActive(false);
                    }
                    if (m_CommCurrency.SpriteIcon != null)
                    {
                        m_CommCurrency.SpriteIcon.spriteName = "iconFashionShop";
                    }
                    if (m_CommCurrency.LabelDes != null)
                    {
                        m_CommCurrency.LabelDes.text = Localization.Get("樱花币兑换");
                    }
                    if (m_assetImage == null)
                    {
                        m_assetImage = new MainImageAssetItem("UI_BG/", "BG_Mall_Japanese");
                        // The texture is assigned in the load callback, once the asset has
                        // finished loading.
                        m_assetImage.Load(delegate ()
                        {
                            m_TxBG.mainTexture = m_assetImage.TexObject;
                        });
                    }
                    m_HintMessage = "SakuraCoinStoneNotEnouh";
                    break;
                case EWorldTourExchangeType.EWorldTourExchangeType_Rainbow:
                    exchangeCurrencyItemId = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.RainbowCoin);
                    if (m_CommCurrency.ObjSakuraCoin)
                    {
                        m_CommCurrency.ObjSakuraCoin.SetActive(false);
                    }
                    if (m_CommCurrency.ObjRainbowCoin)
                    {
                        m_CommCurrency.ObjRainbowCoin.SetActive(true);
                    }
                    if (m_CommCurrency.SpriteIcon)
                    {
                        m_CommCurrency.SpriteIcon.spriteName = "";
                    }
                    if (m_CommCurrency.SpriteIcon != null)
                    {
                        m_CommCurrency.SpriteIcon.spriteName = "iconFashionShop";//现在所有的Coin是一個icon
                    }
                    if (m_CommCurrency.LabelDes != null)
                    {
                        m_CommCurrency.LabelDes.text = Localization.Get("彩虹币兑换");
                    }

                    if (m_assetImage == null)
                    {
                        m_assetImage = new MainImageAssetItem("UI_BG/", "BG_Mall_Hawaii");
                        m_assetImage.Load(delegate ()
                        {
                            m_TxBG.mainTexture = m_assetImage.TexObject;
                        });
                    }
                    m_HintMessage = "RainbowCoinStoneNotEnouh";
                    break;
            }
        }

        /// <summary>
        /// The remaining count is the maximum minus the used count: a maximum of 5 with 2 used
        /// shows 3/5. When the used count exceeds the maximum, this logs and returns, so the labels
        /// keep their earlier text.
        /// </summary>
        void ShowRefreshPrice()
        {
            uint refreshPrice = CSingleton<ClientWorld>.Singleton.RefreshPrice;
            uint maxrefreshPriceCount = CSingleton<ClientWorld>.Singleton.MaxrefreshCount();
            uint refreshCount = CSingleton<ClientWorld>.Singleton.RefreshCount;

            if (maxrefreshPriceCount < 0 || maxrefreshPriceCount < refreshCount)
            {
                Debug.LogError(string.Format("刷新次数错误  最大次数：{0}    刷新次数：{1}", maxrefreshPriceCount, refreshCount));
                return;
            }

            m_LabelRefreshTips.text = string.Format(Localization.Get("[000000]剩余刷新次数：[14ff00]{0}[-]/{1}"), (maxrefreshPriceCount - refreshCount), maxrefreshPriceCount);
            m_LabelRefreshPrice.text = refreshPrice.ToString();
            // MakePixelPerfect resizes the sprite to match the newly assigned sprite name.
            m_SpRefreshCurrency.spriteName = CommonClass.GetCurrencySpriteName(CSingleton<ClientWorld>.Singleton.RefreshCurrency);
            m_SpRefreshCurrency.MakePixelPerfect();
        }

        /// <summary>
        /// Shows the wait indicator, requests the UI player model, and yields once per frame until
        /// the load callback sets isLoad. The callback also creates the role camera and hands the
        /// model to the character control before the indicator is hidden.
        /// </summary>
        IEnumerator ShowModel()
        {
            UIMessageMgr.ShowMsgWait(true);

            bool isLoad = false;
            AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), delegate (UIPlayer result)
            {
                isLoad = true;
                selfCharacter = result;
                selfCharacter.CreateRoleCamera();

                m_CharacterCtrl.TargetPlayer = selfCharacter;
            }, CSingleton<ClientSpirit>.Singleton.LeadingSpirit);

            while (!isLoad)
            {
                yield return null;
            }

            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Destroys the UI character by its number, detaches it from the control, hides all cells,
        /// and unloads the background so the next show loads it again for its type. It then resets
        /// the selection and the try-on data.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if (selfCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
            }

            m_CharacterCtrl.TargetPlayer = null;
            ClearData();

            if (m_assetImage != null)
            {
                m_assetImage.Destroy();
                m_assetImage = null;
                m_TxBG.mainTexture = null;
            }

            m_SelectExchangeID = 0;

            m_FittingClothes.CleanData();
        }

        public void ClearData()
        {
            for (int i = 0, imax = m_ArryExchangeItem.Length; i < imax; i++)
            {
                m_ArryExchangeItem[i].Hide();
            }
        }

        /// <summary>
        /// Returns to the business street when that window opened this one; otherwise it just hides
        /// this window.
        /// </summary>
        void OnClickBtnClose(GameObject go)
        {
            if (PreUIID == UIFlag.ui_business_street)
            {
                UIManager.ShowUISync(UIFlag.ui_business_street, UIFlag.none, false, null, UIID);
            }
            else
            {
                UIManager.HideUIWnd(UIID);
            }
        }
        /// <summary>
        /// Checks the refresh limit first and then the currency. The request is sent only when the
        /// currency check returns true, and the wait indicator stays until
        /// OnWorldTourRefreshExchangeItemRes hides it.
        /// </summary>
        void OnClickRefreshItem(GameObject go)
        {
            uint maxRefreshCount = CSingleton<ClientWishingWell>.Singleton.MaxRefreshNum;
            if (CSingleton<ClientWorld>.Singleton.RefreshCount >= maxRefreshCount)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("ESpriteExchangeRefreshRes_NoCount"));
                return;
            }

            if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(CSingleton<ClientWishingWell>.Singleton.RefreshCurrency, m_CurRefreshPrice, false))
            {
                CSingleton<ClientWorld>.Singleton.SendMsg_WorldTour_ExchangeRefresh((byte)m_ExchangeType);
                UIMessageMgr.ShowMsgWait();
            }
        }
        /// <summary>
        /// Drops every tried-on item by resetting the fitting data and dressing the model in the
        /// currently equipped clothes again. Each cell then re-checks its equipped mark, and the
        /// lovers button is re-evaluated.
        /// </summary>
        void OnClickRefreshModel(GameObject go)
        {
            m_FittingClothes.InitData();
            selfCharacter.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), true);
            for (int i = 0, imax = m_ArryExchangeItem.Length; i < imax; i++)
            {
                m_ArryExchangeItem[i].CheckClothEquiped(this);
            }

            CheckBtnLoverClothsState();
        }

        /// <summary>
        /// Cells are re-marked only when the selection changes. Only equipment is tried on:
        /// TryOnCloth decides whether the item goes on or comes off, any other result leaves the
        /// model as it is, and all cells re-check their marks afterwards.
        /// </summary>
        public void OnClickItemSelf(uint exchangeID, ClientItemData itemData)
        {
            if (m_SelectExchangeID != exchangeID)
            {
                m_SelectExchangeID = exchangeID;
                for (int i = 0, imax = m_ArryExchangeItem.Length; i < imax; i++)
                {
                    m_ArryExchangeItem[i].RefreshSelected(m_SelectExchangeID);
                }
            }

            if (itemData.IsEquip())
            {
                TryClothType tryClothType = m_FittingClothes.TryOnCloth(itemData);
                if (tryClothType == TryClothType.TryOn)
                {
                    selfCharacter.PutOnOneCostumes(itemData, true);
                }
                else if (tryClothType == TryClothType.TryOff)
                {
                    selfCharacter.PutOffOneCostumes(itemData);
                }

                for (int i = 0, imax = m_ArryExchangeItem.Length; i < imax; i++)
                {
                    m_ArryExchangeItem[i].CheckClothEquiped(this);
                }

                CheckBtnLoverClothsState();
            }
        }

        /// <summary>
        /// Falls back to the item's own equipped flag when there is no fitting logic.
        /// </summary>
        public bool IsTryOnByItem(ClientItemData item)
        {
            if (m_FittingClothes != null)
            {
                return m_FittingClothes.IsTryOn(item);
            }
            return item.IsEquiped;
        }

        /// <summary>
        /// Compares the player's total of the currency item with the material count in the exchange
        /// row. For example, holding 8 against a cost of 10 shows the hint message and sends no
        /// request.
        /// </summary>
        public void OnClickItemExchange(Item_t_world_exchange config)
        {
            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(exchangeCurrencyItemId) >= config.MaterialItem.ItemCount)
            {
                CSingleton<ClientWorld>.Singleton.SendMsg_WorldTour_Exchange((byte)m_ExchangeType, config.f_ExchangeID);
                UIMessageMgr.ShowMsgWait();
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(m_HintMessage));
            }
        }

        /// <summary>
        /// On success, each cell's exchanged flag is read from the map, and an id that is missing
        /// from the map counts as not exchanged. InitData then rebuilds every cell from the same
        /// map.
        /// </summary>
        void OnWorldTourExchangeItemRes(uint code)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (code == 0)
            {
                Dictionary<uint, byte> exchangeDic = CSingleton<ClientWorld>.Singleton.GetmapExchangeData();
                UIMessageMgr.ShowMessageTips(Localization.Get("Wishing_ExchangeSuc"));
                for (int i = 0, imax = m_ArryExchangeItem.Length; i < imax; i++)
                {
                    bool isExchanged = exchangeDic.ContainsKey(m_ArryExchangeItem[i].ExchangeID) ? exchangeDic[m_ArryExchangeItem[i].ExchangeID] >= 1 : false;
                    m_ArryExchangeItem[i].RefreshExchanged(isExchanged);
                    m_ArryExchangeItem[i].RefreshSelected(m_SelectExchangeID);
                }
                InitData();
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(code.ToString()));
            }
        }

        /// <summary>
        /// On success, all cells are hidden and then rebuilt, so cells past the new entry count
        /// stay hidden.
        /// </summary>
        void OnWorldTourRefreshExchangeItemRes(uint code)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (code == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("Wishing_RefreshItemSuc"));
                ClearData();
                InitData();
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(code.ToString()));
            }
        }

        void OnClickBtnLoversCloths(GameObject go)
        {
            UI_LoversClothsShowWnd.CreateUI(loversShowIndex);
        }

        /// <summary>
        /// The index is reset to 0 before each call so an index from an earlier check is not
        /// reused. The button is shown exactly when HasLoversCloths returns true.
        /// </summary>
        void CheckBtnLoverClothsState()
        {
            if (m_FittingClothes != null)
            {
                loversShowIndex = 0;
                btnLoversCloths.SetActive(m_FittingClothes.HasLoversCloths(ref loversShowIndex));
            }
        }
    }
}
