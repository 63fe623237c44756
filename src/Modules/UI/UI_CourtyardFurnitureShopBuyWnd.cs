/*
 * Runs the courtyard furniture purchase dialog. Create opens it over the courtyard window with a
 * CourtyBuyHelp whose itemID selects the furniture suit data held by the ClientCourtyard
 * singleton. Rows are pooled cells in a wrap content helper, and OnInitializeItem fills each one
 * from that data. Row buttons change counts or selection in ClientCourtyard and call
 * RefreshItemCost, which redraws the visible rows and recomputes the gold, gem and courtyard
 * totals from the same singleton. Confirm checks the player's currencies and sends one buy
 * request, and the buy-result message then opens a reward popup and closes the dialog.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Common.Messenger;
using Room;

namespace Modules.UI
{
    public class UI_CourtyardFurnitureShopBuyWnd : UIWndBase
    {
        [SerializeField]
        private UITextureEx m_Tex_BG;
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        private GameObject m_BtnCancel;
        [SerializeField]
        private GameObject m_BtnSure;

        [SerializeField]
        private UITextureEx m_TextGold;
        [SerializeField]
        private UITextureEx m_TextGem;
        [SerializeField]
        private UITextureEx m_TextCourtyard;

        [SerializeField]
        private UILabel m_LblGoldCost;
        [SerializeField]
        private UILabel m_LblGemCost;
        [SerializeField]
        private UILabel m_LblcourtyardCost;

        [SerializeField]
        private UIWrapContentHelper m_WrapContentHelp;
        [SerializeField]
        private GameObject m_PrefabCell;


        /// <summary>
        /// Data for the suit chosen in OnShowWnd; rows index into it by the wrap minIndex.
        /// </summary>
        private FurnitureSuitDataColl furnitureSuitDataColl;
        /// <summary>
        /// Row components in the order PrepareCell returned their cells, looked up by wrapIndex in
        /// OnInitializeItem.
        /// </summary>
        private List<UI_Cell_Courtyard_Furniture_ShopBuy> shopBuys;
        public static void Create(CourtyBuyHelp buyHelp)
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_furniture_shop_buy, UIFlag.none, false, buyHelp);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_furniture_shop_buy;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = this.OnClickCancel;
            UIEventListener.Get(m_BtnCancel).onClick = this.OnClickCancel;
            UIEventListener.Get(m_BtnSure).onClick = this.OnClickSure;
             
            m_WrapContentHelp.onInitItem = OnInitializeItem;
            shopBuys = new List<UI_Cell_Courtyard_Furniture_ShopBuy>();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            m_Tex_BG.SetMainTexture("CommonTex/", "panel_bg_new");
            CourtyBuyHelp help = (CourtyBuyHelp)wndData.ExData;

            // The cell pool is built only on the first show and reused after that.
            InitWrapContent();
            furnitureSuitDataColl = CSingleton<ClientCourtyard>.Singleton.GetFurnitureSuitData(help.itemID);

            
            // Config item IDs 1, 3 and 90 supply the icons placed next to the gold, gem and
            // courtyard cost labels.
            Item_t_item itemCfgGold = Config_t_item.Singleton.GetConfig(1);
            string iconGold = CSingleton<ClientItem>.Singleton.GetItemIconName(itemCfgGold);
            m_TextGold.SetMainTexture("ItemIcon/", iconGold);

            Item_t_item itemGem = Config_t_item.Singleton.GetConfig(3);
            string iconGem = CSingleton<ClientItem>.Singleton.GetItemIconName(itemGem);
            m_TextGem.SetMainTexture("ItemIcon/", iconGem);

            Item_t_item itemCourtyard = Config_t_item.Singleton.GetConfig(90);
            string iconCourtyard = CSingleton<ClientItem>.Singleton.GetItemIconName(itemCourtyard);
            m_TextCourtyard.SetMainTexture("ItemIcon/", iconCourtyard);

            RefreshCost();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        /// <summary>
        /// Each time the window is ready, this sizes the list to the suit's entry count and resets
        /// scrolling; RefreshItemCost later only redraws.
        /// </summary>
        public override void OnReadShow()
        {
            base.OnReadShow();
            RefreshItems(true);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // This listener must be paired with the removal in RemoveMessage, or buy results would
            // keep reaching a hidden window.
            Messenger<List<HomeItemInfo>>.AddListener("str_OnBuyItemRes", OnUpdateItem);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<List<HomeItemInfo>>.RemoveListener("str_OnBuyItemRes", OnUpdateItem);
        }

        private void InitWrapContent()
        {
            // Each cell is activated, and only cells that carry the row component are added to
            // shopBuys.
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                List<GameObject> list = m_WrapContentHelp.PrepareCell(m_PrefabCell);
                for (int i = 0,count=list.Count; i < count; i++)
                {
                    list[i].SetActive(true);
                    UI_Cell_Courtyard_Furniture_ShopBuy shopBuy = list[i].GetComponent<UI_Cell_Courtyard_Furniture_ShopBuy>();
                    if (shopBuy)
                    {
                        shopBuys.Add(shopBuy);
                    }
                }
            }
        }

        /// <summary>
        /// wrapIndex picks the pooled row and minIndex the data entry. With 5 entries, a row asked
        /// for minIndex 5 is hidden and its textures unloaded instead of being filled.
        /// </summary>
        private void OnInitializeItem(GameObject go,int wrapIndex,int minIndex,int maxIndex)
        {
            if (minIndex >= furnitureSuitDataColl.count)
            {
                shopBuys[wrapIndex].HideUI();
            }
            else
            {
                shopBuys[wrapIndex].ShowUI(minIndex, furnitureSuitDataColl.GetDataValueAt(minIndex), this);
            }
        }

        public void RefreshItemCost()
        {
            RefreshItems();
            RefreshCost();
        }

        /// <summary>
        /// Passing true resets the item count and panel position; the default only redraws the
        /// existing rows with current data.
        /// </summary>
        private void RefreshItems(bool refresh=false)
        {
            if (refresh)
            {
                m_WrapContentHelp.SetItemRange(furnitureSuitDataColl.count);
                m_WrapContentHelp.ResetPanelAndClildPos();
            }
            else
            {
                m_WrapContentHelp.UpdateAllItem();
            }
        }

        /// <summary>
        /// Totals reflect ClientCourtyard's current counts and selections; the IP total is fetched
        /// but no label shows it.
        /// </summary>
        private void RefreshCost()
        {
            uint gold = 0, IP = 0, gem = 0, courtyard = 0;
            CSingleton<ClientCourtyard>.Singleton.GetFurnitureShopPrice(out gold, out IP, out gem, out courtyard);
            m_LblGoldCost.text = gold.ToString();
            m_LblGemCost.text = gem.ToString();
            m_LblcourtyardCost.text = courtyard.ToString();
        }

        private void OnClickCancel(GameObject go)
        {
            UIManager.HideUIWnd(m_UIID);
        }

        private void OnClickSure(GameObject go)
        {
            List<JallaRa.HomeItemInfo> itemInfos = new List<JallaRa.HomeItemInfo>();
            uint gold = 0, IP = 0, gem = 0, courtyard = 0;
            // The callback receives items from the price calculation and turns each into a
            // furniture-type HomeItemInfo carrying its item ID and chosen count.
            CSingleton<ClientCourtyard>.Singleton.GetFurnitureShopPrice(out gold, out IP, out gem, out courtyard, (item) =>
            {
                HomeItemInfo info = new HomeItemInfo();
                info.m_nHomeItem = item.FurnitureItem.f_ItemID;
                info.m_nItemNumber = item.ItemCount;
                info.m_nHomeItemType = (int)EHomeItemType.EHomeItemType_Furn;
                itemInfos.Add(info);
            });

            // A currency counts as needed only when its total is non-zero, and only needed
            // currencies are checked against the player's balance.
            bool goldIsEngouht = gold != 0;
            bool IPIsEnough = IP != 0;
            bool gemIsEnough = gem != 0;
            bool courtyardIsEnough = courtyard != 0;
            if (goldIsEngouht)
            {
                goldIsEngouht = CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyType_Gold, gold);
            }
            if(IPIsEnough)
            {
                IPIsEnough = CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(MallCurrencyType.IP, IP);
            }
            if(gemIsEnough)
            {
                gemIsEnough = CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyType_Gem, gem);
            }
            if(courtyardIsEnough)
            {
                courtyardIsEnough = CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyTYpe_Courtyard, courtyard);
            }

            // If any needed currency cannot be covered, a localised OK-only message is shown and
            // nothing is sent; otherwise all collected items go out in one request. For example,
            // with gold 500 and gem 0, only gold is checked, and the request is sent if the player
            // has 500 gold.
            if ((gold > 0 && !goldIsEngouht) || (IP > 0 && !IPIsEnough) || (gem > 0 && !gemIsEnough) || (courtyard > 0 && !courtyardIsEnough))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足"));
            }
            else
            {
                GameMsg_C2S_HomeBuyItems value = new GameMsg_C2S_HomeBuyItems();
                value.m_listInfo = itemInfos;
                CSingleton<ClientCourtyard>.Singleton.SendHomeBuyItems(value);
            }
        }

        /// <summary>
        /// Notifies item listeners, converts each bought entry into a reward element with the same
        /// ID and count and m_nMatune fixed at -1, shows them in the reward window, and closes this
        /// dialog.
        /// </summary>
        private void OnUpdateItem(List<HomeItemInfo> info)
        {
            Messenger.Broadcast("OnItemUpdate");
            List<RewardItemElem> rewards = new List<RewardItemElem>();
            for (int i = 0; i < info.Count;i++)
            {
                RewardItemElem reward = new RewardItemElem();
                reward.m_nItemID = info[i].m_nHomeItem;
                reward.m_nCount = info[i].m_nItemNumber;
                reward.m_nMatune = -1;
                rewards.Add(reward);
            }
            UI_ItemRewardWnd.Create(rewards);
            Close();
        }
    }
}
