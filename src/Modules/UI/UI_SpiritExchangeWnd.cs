/*
 * Drives a three-tab spirit exchange window with a 3D character preview. Tab 1 is a server-backed
 * exchange list, tab 2 is a shop built from config and filtered by the role's sex, and tab 3 is
 * handed to SpiritShopCtrl. Opening the window loads the background and model, requests exchange
 * data, and then either builds the list at once or waits for the OnSpiritGetExchangeRes message.
 * Item cells call back into public methods here to select, try on, unlock or exchange, and server
 * replies arrive through Messenger listeners that refresh the cells. Selection IDs, the cached
 * currency count and the refresh price are window state shared by these paths.
 */
using ClientData;
using Common;
using Common.Messenger;
using HybridCLR;
using NewPlayer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_SpiritExchangeWnd : UIWndBase
    {
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_exchange;
        }
        [SerializeField] GameObject m_BtnClose;
        [SerializeField] GameObject m_BtnNewExchange;
        [SerializeField] GameObject m_BtnRefreshItem;
        [SerializeField] GameObject m_BtnRefreshModel;
        /// <summary>
        /// Currency bars per tab, as OnChangeManager switches them: m_CoinRoot for tab 1,
        /// m_CoinRoot2 for tab 2 and m_CoinRoot1 for tab 3.
        /// </summary>
        [SerializeField] GameObject m_CoinRoot;
        [SerializeField] GameObject m_CoinRoot1;
        [SerializeField] GameObject m_CoinRoot2;


        [SerializeField] UILabel m_LabelRefreshPrice; // 现金
        [SerializeField] UICharacterTextureCtrl m_CharacterCtrl;// 模型控制
        [SerializeField] UITexture txBG; // 背景
        [SerializeField] GameObject m_BtnHint;  // 提示
        [SerializeField] GameObject m_CostRefresh;  // 刷新显示
        [SerializeField] UILabel m_LabelRefreshHint; // 刷新提示
        [SerializeField] UI_TagManager m_TagManager;
        // 原有的
        [SerializeField] GameObject m_Pre_Item;
        [SerializeField] GameObject m_Obj_Grid;
        [SerializeField] UISprite m_SpriteIcon;
        [SerializeField] UILabel m_LabelCoinCount;
        /// <summary>
        /// Pool of tab 1 cells. InitUI reuses them by index and instantiates new ones only when the
        /// pool is shorter than the item list.
        /// </summary>
        List<UI_Cell_SpiritExchangeItem> m_ArryExchangeItem = new List<UI_Cell_SpiritExchangeItem>();
        // 新的
        [SerializeField] GameObject m_Pre_Item1;
        [SerializeField] GameObject m_Obj_Grid1;

        /// <summary>
        /// Tab 2 cells. ShowTuanZiShop appends to this list each time it runs.
        /// </summary>
        List<UI_Cell_TuanZiExchangeItem> m_ArryTuanZiExchangeItem = new List<UI_Cell_TuanZiExchangeItem>();

        [SerializeField] SpiritShopCtrl shopCtrl;
        /// <summary>
        /// Cleared once tab 2 is first built, so later switches to that tab do not build it again.
        /// needFreshMoreExchangeShop is never cleared in this class.
        /// </summary>
        private bool needFreshTuanziShop = true;
        private bool needFreshMoreExchangeShop = true;

        /// <summary>
        /// Currently highlighted item per tab, with 0 meaning none. OnHideWnd resets the first two.
        /// </summary>
        private ushort m_SelectExchangeID;
        private uint m_SelectTuanZiExchangeID;
        private uint m_SelectNewExchangeID;
        /// <summary>
        /// Cached count of the GoldBell consume item, read in InitUI and after each successful
        /// exchange. ExchangeItem compares prices against this cache instead of querying the bag.
        /// </summary>
        private uint curExchangeCurrencyNumb;
        private BagFittingClothesLogic m_FittingClothes;
        /// <summary>
        /// Stays null until ShowModel's load callback runs. The click handlers and
        /// OnClickRefreshModel dereference it.
        /// </summary>
        private UIPlayer selfCharacter;

        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_exchange);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // These handlers are attached once on awake, while the Messenger listeners follow
            // RegisterMessage and RemoveMessage.
            m_TagManager.onChooseHandle += OnChangeManager;
            UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(m_BtnRefreshItem).onClick = OnClickRefreshItem;
            UIEventListener.Get(m_BtnRefreshModel).onClick = OnClickRefreshModel;
            UIEventListener.Get(m_BtnHint).onClick = OnClickBtnHint;
            m_FittingClothes = new BagFittingClothesLogic();

            //SafeArea
            SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });

            SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency1/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });

            SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency2/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });


            SafeArea.AddComponent(this.transform.Find("Panel_17/Anchor_CL"), ESafeArea.Left);
            SafeArea.AddComponent(this.transform.Find("Panel_17/Anchor_CL/ModelTextureCtrl"), ESafeArea.Left);
            SafeArea.AddComponent(this.transform.Find("Panel_17/ButtonRoot"), ESafeArea.Right);
            SafeArea.AddComponent(this.transform.Find("Panel_17/Anchor_CR1"), ESafeArea.Right);
            SafeArea.AddComponent(this.transform.Find("Panel_17/Anchor_CR2"), ESafeArea.Right);
            SafeArea.AddComponent(this.transform.Find("Panel_17/Anchor_CR3"), ESafeArea.Right);
        }
        public override void RegisterMessage()
        {
            base.RegisterMessage();

            // Each AddListener here has a matching RemoveListener below with the same event name,
            // type arguments and handler.
            Messenger.AddListener("OnSpiritGetExchangeRes", OnGetExchangeListRes);
            Messenger<uint>.AddListener("OnSpiritExchangeRefreshRes", OnRefreshExchangeListRes);
            Messenger<uint, ushort>.AddListener("OnSpiritExchangeUnlockRes", OnUnlockExchangeItemRes);
            Messenger<uint, ushort, RewardItemElem>.AddListener("OnSpiritExchangeRes", OnExchangeItemRes);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger.RemoveListener("OnSpiritGetExchangeRes", OnGetExchangeListRes);
            Messenger<uint>.RemoveListener("OnSpiritExchangeRefreshRes", OnRefreshExchangeListRes);
            Messenger<uint, ushort>.RemoveListener("OnSpiritExchangeUnlockRes", OnUnlockExchangeItemRes);
            Messenger<uint, ushort, RewardItemElem>.RemoveListener("OnSpiritExchangeRes", OnExchangeItemRes);
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_FittingClothes.InitData();
            // Started on the shared UICoroutine rather than on this window.
            UICoroutine.uiCoroutine.StartCoroutine(ShowModel());

            // Sent on every open, whether or not the exchange list is already cached.
            CSingleton<ClientSpirit>.Singleton.SendMsgGetSpriteShopExchangeInfo();
            // The window opens on tab 1, so the GoldBell count and icon are shown first.
            ShowCoinAndCount(1);
            // When ClientSpirit needs data, the list is built later in OnGetExchangeListRes, which
            // also closes the wait indicator opened here. Otherwise the cached list is shown
            // immediately.
            if (CSingleton<ClientSpirit>.Singleton.IsNeedGetInfo)
            {
                UIMessageMgr.ShowMsgWait(true);
                CSingleton<ClientSpirit>.Singleton.SendMsgGetExchangeList();
            }
            else
            {
                InitUI();
            }


            // 为0 代表，还没有活动期间
            if (CSingleton<ClientSpirit>.Singleton.GetFirstOpenShopID() == 0)
            {
                m_BtnNewExchange.SetActive(false);
            }
        }
        /// <summary>
        /// Builds tab 1 from ClientSpirit's cached list, then refreshes the highlight, the grid
        /// layout, the cached currency count and the refresh price.
        /// </summary>
        void InitUI()
        {
            List<ClientSpiritExchangeItem> items = CSingleton<ClientSpirit>.Singleton.ExchangeInfo.listItems;
            // Sorts the shared list in place with valid entries first. Comparing u1 to u gives a
            // descending order, so [false, true] becomes [true, false].
            items.Sort(delegate (ClientSpiritExchangeItem u, ClientSpiritExchangeItem u1)
            {
                return u1.bValid.CompareTo(u.bValid);
            });
            int idx = 0;
            foreach (ClientSpiritExchangeItem item in items)
            {
                UI_Cell_SpiritExchangeItem cell;
                // Reuses pooled cells by index. With 5 items and 3 pooled cells, cells 0-2 are
                // reused and 2 new ones are instantiated and added.
                if (m_ArryExchangeItem.Count < idx + 1)
                {
                    cell = Instantiate(m_Pre_Item, m_Obj_Grid.transform).GetComponent<UI_Cell_SpiritExchangeItem>();
                    cell.gameObject.SetActive(true);
                    m_ArryExchangeItem.Add(cell);
                }
                else
                {
                    cell = m_ArryExchangeItem[idx];
                }
                cell.gameObject.name = idx.ToString();
                cell.Show(item, this);
                idx++;
            }
            // The highlight pass covers every pooled cell, including any beyond the current item
            // count.
            for (int i = 0; i < m_ArryExchangeItem.Count; i++)
            {
                m_ArryExchangeItem[i].RefreshSelected(m_SelectExchangeID);
            }
            m_Obj_Grid.GetComponent<UIGrid>().Reposition();

            curExchangeCurrencyNumb = CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GoldBell));

            // Also sets m_CurRefreshPrice, which OnClickRefreshItem charges.
            ShowRefreshPrice();
        }
        void OnGetExchangeListRes()
        {
            // The list is built before the wait indicator closes; the indicator was opened by
            // OnShowWnd or ShowSpiritShop.
            InitUI();
            UIMessageMgr.ShowMsgWait(false);
        }
        void OnChangeManager(int index)
        {
            // ShowCoinAndCount handles only 1 and 2, so on tab 3 the label and icon keep their
            // previous values.
            ShowCoinAndCount(index);
            // Computed before m_CurShopID is updated at the end, so it compares the new tab with
            // the previous one. m_CurShopID starts at 0, so the first choice of tab 1, 2 or 3
            // counts as a change.
            bool res = IsNeedFreshModel(index);
            // 切换是刷新
            switch (index)
            {
                case 1:
                    m_CoinRoot.SetActive(true);
                    m_CoinRoot1.SetActive(false);
                    m_CoinRoot2.SetActive(false);
                    ShowSpiritShop();
                    break;
                case 2:
                    m_CoinRoot.SetActive(false);
                    m_CoinRoot1.SetActive(false);
                    m_CoinRoot2.SetActive(true);
                    // Tab 2 is built only once, because ShowTuanZiShop clears needFreshTuanziShop.
                    if (needFreshTuanziShop) { ShowTuanZiShop(); }
                    break;
                case 3:
                    m_CoinRoot.SetActive(false);
                    m_CoinRoot1.SetActive(true);
                    m_CoinRoot2.SetActive(false);
                    // 是的，直接打开这个界面就可以了
                    if (needFreshMoreExchangeShop) { shopCtrl.ShowShopWnd(); }
                    break;
                default:
                    break;
            }
            // A real tab change resets the preview to the equipped clothes and clears the choose
            // markers in all three tabs.
            if (res)
            {
                OnClickRefreshModel(null);
            }
            m_CurShopID = index;
        }

        /// <summary>
        /// Returns to tab 1 without calling m_TagManager. It sets m_CurShopID directly, so the next
        /// tab change is compared against 1.
        /// </summary>
        public void GotoDefaultPanel()
        {
            ShowCoinAndCount(1);
            OnClickRefreshModel(null);
            m_CoinRoot.SetActive(true);
            m_CoinRoot1.SetActive(false);
            ShowSpiritShop();
            m_CurShopID = 1;
        }
        private int m_CurShopID;
        /// <summary>
        /// True whenever id differs from the tab last recorded in m_CurShopID.
        /// </summary>
        private bool IsNeedFreshModel(int id)
        {
            if (id != m_CurShopID)
                return true;
            return false;
        }
        /// <summary>
        /// 1代表：金铃；2代表：团子
        /// </summary>
        /// <param name="id"></param>
        void ShowCoinAndCount(int id)
        {
            // Any other id leaves the text and sprite unchanged, but AutoAdd still runs on the
            // icon's LittleTipsComponet.
            switch (id)
            {
                case 1:
                    m_LabelCoinCount.text = CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GoldBell)).ToString();
                    m_SpriteIcon.spriteName = "spiritStone";//图标
                    break;
                case 2:
                    m_LabelCoinCount.text = CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.TheCrystalSource)).ToString();
                    m_SpriteIcon.spriteName = "new/item_world_epistar";//图标
                    break;
                default:
                    break;
            }
            m_SpriteIcon.GetComponent<LittleTipsComponet>().AutoAdd();
        }

        /// <summary>
        /// Same fetch-or-build branch as OnShowWnd, used when tab 1 is chosen again.
        /// </summary>
        private void ShowSpiritShop()
        {
            if (CSingleton<ClientSpirit>.Singleton.IsNeedGetInfo)
            {
                UIMessageMgr.ShowMsgWait(true);
                CSingleton<ClientSpirit>.Singleton.SendMsgGetExchangeList();
            }
            else
            {
                InitUI();
            }
        }
        private void ShowTuanZiShop()
        {
            needFreshTuanziShop = false;
            bool isBoy = (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy);
            // Only f_ShopType 0 entries are listed. Boys see f_Gender 0 or 2 and anyone else sees
            // 1 or 2, so entries with 2 appear for both.
            List<Item_t_spirit_shop> items = Config_t_spirit_shop.Singleton.Array.Where((c => { return c.f_ShopType == 0 && (c.f_Gender == 0 || c.f_Gender == 2); })).ToList();
            if (!isBoy)
            {
                items = Config_t_spirit_shop.Singleton.Array.Where((c => { return c.f_ShopType == 0 && (c.f_Gender == 1 || c.f_Gender == 2); })).ToList();
            }

            // 章节排序
            items.Sort(delegate (Item_t_spirit_shop u, Item_t_spirit_shop u1)
            {
                // Entries with equal CanExcharge are ordered by ascending f_First. Otherwise the
                // larger CanExcharge comes first, whatever f_First is. For example, A (f_First 3)
                // and B (f_First 1) with equal CanExcharge sort as B, A.
                if (u.f_First != u1.f_First && u.CanExcharge == u1.CanExcharge)
                {
                    if (u.f_First >= u1.f_First)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
                return u1.CanExcharge.CompareTo(u.CanExcharge);
            });
            // Cells here are freshly instantiated and appended with no pooling; OnHideWnd only
            // hides them.
            int count = items.Count;
            for (int i = 0; i < count; i++)
            {
                var item = Instantiate(m_Pre_Item1, m_Obj_Grid1.transform, false);
                // Forced to unit scale after being parented with worldPositionStays false.
                item.transform.localScale = Vector3.one;
                item.SetActive(true);
                UI_Cell_TuanZiExchangeItem itemScript = item.GetComponent<UI_Cell_TuanZiExchangeItem>();
                m_ArryTuanZiExchangeItem.Add(itemScript);
                itemScript.Show(items[i], this);
                m_ArryTuanZiExchangeItem[i].RefreshSelected(m_SelectTuanZiExchangeID);
            }
            m_Obj_Grid1.GetComponent<UIGrid>().Reposition();
        }

        uint m_CurRefreshPrice;

        void ShowRefreshPrice()
        {
            List<uint> classicPrices = CSingleton<ClientSpirit>.Singleton.RefreshExchangePrices;    //刷新消耗现金
            uint alreadyRefreshCount = CSingleton<ClientSpirit>.Singleton.ExchangeInfo.alreadyRefreshCount;  //已经刷新次数
            uint freeRefreshCount = CSingleton<ClientSpirit>.Singleton.ExchangeInfo.freeRefreshCount;      //免费刷新次数
            RoleInfoData myRoleInfoData = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            uint currentFreeCount = Config_t_vip.Singleton.configDic[(uint)(myRoleInfoData.VipLevel)].f_RefreshNumOfSpiritExchange_Free;
            // currentFreeCount is the free allowance for the role's VIP level. While it differs
            // from freeRefreshCount, the label shows the difference over the allowance, so 3 and 1
            // give 2/3.
            if (currentFreeCount != freeRefreshCount)
            {
                m_CostRefresh.SetActive(false);
                m_BtnHint.SetActive(true);
                m_LabelRefreshHint.text = Localization.Get("免费次数:");
                m_BtnHint.transform.GetChild(0).GetComponent<UILabel>().text = string.Format("{0}/{1}", currentFreeCount - freeRefreshCount, currentFreeCount);
            }
            else
            {
                m_CostRefresh.SetActive(true);
                m_BtnHint.SetActive(false);
                m_LabelRefreshHint.text = Localization.Get("刷新消耗:");
                // The price steps with alreadyRefreshCount and stays at the last entry. With
                // prices [10, 20, 50], count 1 costs 20 and count 5 costs 50. classicPrices needs
                // at least one entry, because on an empty list both indexes are out of range.
                if (alreadyRefreshCount >= classicPrices.Count)
                {
                    m_CurRefreshPrice = classicPrices[classicPrices.Count - 1];
                }
                else
                {
                    m_CurRefreshPrice = classicPrices[(int)alreadyRefreshCount];
                }
                m_LabelRefreshPrice.text = m_CurRefreshPrice.ToString();

            }
        }

        MainImageAssetItem bgAsset;

        IEnumerator ShowModel()
        {
            // The background loads asynchronously and is assigned when its callback fires.
            // OnHideWnd destroys bgAsset.
            bgAsset = new MainImageAssetItem("UI_BG/", "Bg_SpiritCommon", true, false);
            bgAsset.Load(() =>
            {
                txBG.mainTexture = bgAsset.TexObject;
            });

            // This is the same wait indicator the list fetch uses. Here it closes only after the
            // model callback fires.
            UIMessageMgr.ShowMsgWait(true);
            bool isLoad = false;
            uint model = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
            List<ClientItemData> ownCloths = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();
            // 展示界面模型
            Common.AppInterface.GUIModule.ShowUIPlayer(model, ownCloths, (UIPlayer result) =>
            {
                isLoad = true;
                selfCharacter = result;
                selfCharacter.CreateRoleCamera();
                m_CharacterCtrl.TargetPlayer = selfCharacter;
            }, CSingleton<ClientSpirit>.Singleton.LeadingSpirit, false, true, true);
            // Polls once per frame until the load callback sets isLoad.
            while (!isLoad)
            {
                yield return null;
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (selfCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
            }
            m_CharacterCtrl.TargetPlayer = null;
            // Cells are only hidden, not destroyed, so the tab 1 pool is reused on the next open.
            ClearData();
            m_SelectExchangeID = 0;
            m_SelectTuanZiExchangeID = 0;
            m_FittingClothes.CleanData();
            if (bgAsset != null)
            {
                // The texture is cleared before the asset is destroyed, so the UITexture no longer
                // references it.
                txBG.mainTexture = null;
                bgAsset.Destroy();
                bgAsset = null;
            }
        }

        public void ClearData()
        {
            for (int i = 0, line = m_ArryExchangeItem.Count; i < line; ++i)
            {
                m_ArryExchangeItem[i].Hide();
            }
            for (int i = 0, line = m_ArryTuanZiExchangeItem.Count; i < line; ++i)
            {
                m_ArryTuanZiExchangeItem[i].Hide();
            }
        }

        public void OnClickNewExchangeItemSelf(uint exchangeID, ClientItemData itemData)
        {
            // Shared click flow for all three tabs. A new ID updates the highlight on every cell
            // of that tab, and equippable items then go through m_FittingClothes, whose result
            // decides whether the preview puts the item on or takes it off. Clicking the same cell
            // again skips the highlight pass but still toggles the outfit.
            if (m_SelectNewExchangeID != exchangeID)
            {
                m_SelectNewExchangeID = exchangeID;
                for (int i = 0, line = shopCtrl.CellItemList.Count; i < line; ++i)
                {
                    shopCtrl.CellItemList[i].RefreshSelected(m_SelectNewExchangeID);
                }
            }
            if (itemData.IsEquip() == true)
            {
                TryClothType type = m_FittingClothes.TryOnCloth(itemData);
                if (type == TryClothType.TryOn)
                {
                    selfCharacter.PutOnOneCostumes(itemData, true);
                }
                else if (type == TryClothType.TryOff)
                {
                    selfCharacter.PutOffOneCostumes(itemData, false);
                }
            }
        }
        public void OnClickTuanZiItemSelf(uint exchangeID, ClientItemData itemData)
        {
            // Tab 2 variant of the same flow, keyed by uint IDs.
            if (m_SelectTuanZiExchangeID != exchangeID)
            {
                m_SelectTuanZiExchangeID = exchangeID;
                for (int i = 0, line = m_ArryTuanZiExchangeItem.Count; i < line; ++i)
                {
                    m_ArryTuanZiExchangeItem[i].RefreshSelected(m_SelectTuanZiExchangeID);
                }
            }
            if (itemData.IsEquip() == true)
            {
                TryClothType type = m_FittingClothes.TryOnCloth(itemData);
                if (type == TryClothType.TryOn)
                {
                    selfCharacter.PutOnOneCostumes(itemData, true);
                }
                else if (type == TryClothType.TryOff)
                {
                    selfCharacter.PutOffOneCostumes(itemData, false);
                }
            }
        }
        public void OnClickItemSelf(ushort exchangeID, ClientItemData itemData)
        {
            // Tab 1 variant of the same flow, keyed by ushort exchange IDs.
            if (m_SelectExchangeID != exchangeID)
            {
                m_SelectExchangeID = exchangeID;
                for (int i = 0, line = m_ArryExchangeItem.Count; i < line; ++i)
                {
                    m_ArryExchangeItem[i].RefreshSelected(m_SelectExchangeID);
                }
            }
            if (itemData.IsEquip() == true)
            {
                TryClothType type = m_FittingClothes.TryOnCloth(itemData);
                if (type == TryClothType.TryOn)
                {
                    selfCharacter.PutOnOneCostumes(itemData, true);
                }
                else if (type == TryClothType.TryOff)
                {
                    selfCharacter.PutOffOneCostumes(itemData, false);
                }
            }
        }

        void OnClickBtnClose(GameObject go)
        {
            // Where the window goes on close depends on PreUIID: back to the hatch-eggs view, back
            // to the business street, or simply hidden.
            switch (PreUIID)
            {
                case UIFlag.ui_spirit_hatch_eggs:
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_hatch_eggs, UIFlag.ui_star_exchange, true, null, UIFlag.ui_spirit_exchange);
                    break;
                case UIFlag.ui_business_street:
                    UIManager.ShowUISync(UIFlag.ui_business_street, UIFlag.none, false, null, UIID);
                    break;
                default:
                    UIManager.HideUIWnd(this.UIID);
                    break;
            }
        }
        private void OnClickBtnHint(GameObject go)
        {
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("VIP等级越高，免费次数越多"));
        }

        void OnClickRefreshItem(GameObject go)// 刷新
        {
            ushort alreadyRefreshCount = CSingleton<ClientSpirit>.Singleton.ExchangeInfo.alreadyRefreshCount;  //已经刷新次数
            uint freeRefreshCount = CSingleton<ClientSpirit>.Singleton.ExchangeInfo.freeRefreshCount;      //免费刷新次数
            RoleInfoData myRoleInfoData = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            uint currentFreeCount = Config_t_vip.Singleton.configDic[(uint)(myRoleInfoData.VipLevel)].f_RefreshNumOfSpiritExchange_Free;
            // The total allowed is the ClientVIP refresh cap plus the free allowance, checked
            // against the already-done count plus freeRefreshCount. A cap of 5 and an allowance of
            // 2 give 7, so 4 + 2 = 6 passes and 5 + 2 = 7 is refused.
            int maxRefreshNum = CSingleton<ClientVIP>.Singleton.Config.f_RefreshNumOfSpiritExchange + (int)currentFreeCount;
            if ((alreadyRefreshCount + freeRefreshCount) >= maxRefreshNum)
            {
                CSingleton<ClientVIP>.Singleton.ShowTimesNotEnough();
                return;
            }

            // Charges m_CurRefreshPrice as ShowRefreshPrice last stored it; the free branch of
            // that method does not update the price.
            if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(CSingleton<ClientSpirit>.Singleton.RefreshCurrency, m_CurRefreshPrice))
            {
                UIMessageMgr.ShowMsgWait(true);
                // Nothing is rebuilt here. OnRefreshExchangeListRes only closes the wait indicator
                // and reports errors.
                CSingleton<ClientSpirit>.Singleton.SendMsgExchangeRefresh();
            }
        }


        void OnRefreshExchangeListRes(uint resType)
        {
            UIMessageMgr.ShowMsgWait(false);
            // resType 0 means success. Any other code is shown as a tip, using the code as its
            // localization key.
            if (resType != 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(resType.ToString()));
            }
        }

        /// <summary>
        /// go is ignored, which is why callers here pass null.
        /// </summary>
        public void OnClickRefreshModel(GameObject go)
        {
            selfCharacter.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), true);
            for (int i = 0; i < m_ArryExchangeItem.Count; i++)
            {
                m_ArryExchangeItem[i].HideChooseObj();
            }
            for (int i = 0; i < m_ArryTuanZiExchangeItem.Count; i++)
            {
                m_ArryTuanZiExchangeItem[i].HideChooseObj();
            }
            for (int i = 0; i < shopCtrl.CellItemList.Count; i++)
            {
                shopCtrl.CellItemList[i].HideChooseObj();
            }
        }

        private uint tempUnlockPrices = 0;
        private ushort tempUnlockExchangeID = 0;
        /// <summary>
        /// The unlock price is kept in a field because the OK callback takes no arguments. The item
        /// unlocked is the exchangeID passed in, also kept in a field.
        /// </summary>
        public void UnlockExchangeItem(ushort exchangeID, uint unlockPrice, uint exchangePrices)
        {
            tempUnlockPrices = unlockPrice;
            tempUnlockExchangeID = exchangeID;
            // exchangePrices appears only in the text; only unlockPrice is charged once OK is
            // pressed.
            UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("您消耗{0}钻石仅能解锁传说物品，解锁后还需消耗{1}金铃购买。"), unlockPrice, exchangePrices), AskUnlock_MsgBoxOK);
        }
        void AskUnlock_MsgBoxOK()
        {
            // The gem check runs on OK, not when the box opens. If the check fails, nothing is
            // sent.
            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem, tempUnlockPrices))
            {
                return;
            }

            UIMessageMgr.ShowMsgWait(true);
            CSingleton<ClientSpirit>.Singleton.SendMsgExchangeUnlock(tempUnlockExchangeID);
        }
        void OnUnlockExchangeItemRes(uint resType, ushort exchangeID)
        {
            UIMessageMgr.ShowMsgWait(false);
            // On success every tab 1 cell receives exchangeID and updates its own unlock state.
            // Errors use a modal box instead of a tip.
            if (resType == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(resType.ToString()));
                for (int i = 0; i < m_ArryExchangeItem.Count; i++)
                {
                    m_ArryExchangeItem[i].RefreshUnlockState(exchangeID);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resType.ToString()));
            }
        }

        public void ExchangeItem(ushort exchangeID, uint price)
        {
            // Checks against the cached curExchangeCurrencyNumb, so a price of 300 with 250 cached
            // shows the shortage box without contacting the server. A confirmed exchange is sent
            // without a wait indicator.
            if (curExchangeCurrencyNumb >= price)
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确认兑换？"), () =>
                {
                    // The lambda captures exchangeID, so the confirmed request uses the ID passed
                    // into this call.
                    CSingleton<ClientSpirit>.Singleton.SendMsgExchange(exchangeID);
                });
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("金铃不足，不能兑换！"));
            }
        }

        public void TuanziExchangeItem(Item_t_spirit_shop exchangeConfig)
        {
            // Tab 2 purchases go through UI_SpiritShop_QuickBuyWnd, where showCount is the count
            // parsed from f_ItemID.
            SpiritBuyHelp info = new SpiritBuyHelp();
            info.itemID = exchangeConfig.f_ExchangeID;
            RewardItemElem item = GameHelper.ParseRewardItem(exchangeConfig.f_ItemID);
            info.showCount = item.m_nCount;
            info.config = exchangeConfig;
            UI_SpiritShop_QuickBuyWnd.Create(info);
        }

        void OnExchangeItemRes(uint resType, UInt16 exchangeID, RewardItemElem exchangeReward)
        {
            // On success the reward window opens, the cached currency count is read again, and
            // every tab 1 cell refreshes its exchanged and unlock state.
            if (resType == 0)
            {
                List<RewardItemElem> rewards = new List<RewardItemElem>();
                rewards.Add(exchangeReward);
                UI_ItemRewardWnd.Create(rewards);
                curExchangeCurrencyNumb = CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GoldBell));
                for (int i = 0; i < m_ArryExchangeItem.Count; i++)
                {
                    m_ArryExchangeItem[i].RefreshExchanged();
                    m_ArryExchangeItem[i].RefreshUnlockState(exchangeID);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resType.ToString()));
            }
        }
    }
}
