/*
 * Runs the spirit shop window: one button per shop whose configured date range contains the server
 * time, a grid of the selected shop's goods filtered by the player's sex and sorted, and three
 * currency counts taken from an item-show config row. ShowShopWnd opens on the first open shop,
 * and button clicks come back through the IHandler callback OnClickMoreShopBtn. Both paths store
 * the shop ID and item-show ID, and every exchange response rereads the currency counts from the
 * stored ID. Item cells are pooled and reused between shops.
 */
using System;
using Common;
using ClientData;
using Common.Messenger;
using UnityEngine;  
using System.Collections.Generic;
using System.Linq;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class SpiritShopCtrl : UnityEngine.MonoBehaviour , UI_Cell_SpiritShopBtnCtrl.IHandler
    {  
        [UnityEngine.SerializeField] UnityEngine.GameObject m_Coin1;
        [UnityEngine.SerializeField] UILabel m_Coin1Count;
        [UnityEngine.SerializeField] UnityEngine.GameObject m_Coin2;
        [UnityEngine.SerializeField] UILabel m_Coin2Count;
        [UnityEngine.SerializeField] UnityEngine.GameObject m_Coin3;
        [UnityEngine.SerializeField] UILabel m_Coin3Count;
        [UnityEngine.SerializeField] UnityEngine.GameObject m_Btn_Item;   
        [UnityEngine.SerializeField] UnityEngine.GameObject m_Btn_Grid;
        [UnityEngine.SerializeField] UIScrollView m_Btn_Scroll;
        [UnityEngine.SerializeField] UIScrollView m_Item_Scroll;
        [UnityEngine.SerializeField] UnityEngine.GameObject m_Item;   
        [UnityEngine.SerializeField] UnityEngine.GameObject m_Grid;
        [UnityEngine.SerializeField] UILabel m_ShoptimeLbl;
        [UnityEngine.SerializeField] private UI_SpiritExchangeWnd exchangeWnd;
         private List<UI_Cell_SpiritShopBtnCtrl> listBtn = new List<UI_Cell_SpiritShopBtnCtrl>();
        private  List<UI_Cell_NewExchangeItem> itemList = new List<UI_Cell_NewExchangeItem>();
        /// <summary>
        /// Selected shop and its item-show row; both are set by ShowShopWnd and OnClickMoreShopBtn
        /// and read by OnExchangeRes.
        /// </summary>
        private  uint curShopID;
        private  uint ItemShowID;

        public uint CurShopId
        {
            get { return curShopID; }
        }

        public List<UI_Cell_NewExchangeItem> CellItemList
        {
            get { return itemList; }
        }

        public void Awake()
        { 
            // Each exchange response rereads the currency balances of the shop currently shown.
            Messenger<GameMsg_S2C_SpriteShopExchangeItemRes>.AddListener("Str_SpiritNewShopExchangeItemRes", OnExchangeRes);
        }

        private void OnDestroy()
        {
            Messenger<GameMsg_S2C_SpriteShopExchangeItemRes>.RemoveListener("Str_SpiritNewShopExchangeItemRes", OnExchangeRes);
            // Pooled cells are hidden, not destroyed, when the window goes away.
            for (int i = 0,count = itemList.Count; i < count; i++)
            {
                itemList[i].Hide();
            }
        }

        public void ShowShopWnd()
        {
            uint firstShopID = CSingleton<ClientSpirit>.Singleton.GetFirstOpenShopID();
            // A zero ID means no shop is open, so the window is left as it was after the tip.
            if (firstShopID == 0)
            {
                UIMessageMgr.ShowMessageTips("商店已过期");
                return;
            }
            // Both lookups take the first config row with this shop ID, and the time label is fed
            // that row's f_StartTime text.
            string endTime = Config_t_spirit_shop_constant.Singleton.Array.FirstOrDefault(c => c.f_ShopID == firstShopID).f_StartTime;
            ItemShowID = Config_t_spirit_shop_constant.Singleton.Array.FirstOrDefault(c => c.f_ShopID == firstShopID).f_ItemShowID;
            curShopID = firstShopID;
            InitBtn();
            InitShopRewards(firstShopID);
            InitTopCoin(ItemShowID);
            ShowTime(endTime);
        }

        void OnExchangeRes(GameMsg_S2C_SpriteShopExchangeItemRes arg1)
        {
            InitTopCoin(ItemShowID);
        }

        void InitBtn()
        {
            // Buttons are built once per lifetime, so later openings keep the original set even if
            // a date range has since ended.
            if (listBtn.Count > 0) return;
            List<Item_t_spirit_shop_constant> lists = Config_t_spirit_shop_constant.Singleton.Array.ToList();
            // Walking backwards keeps RemoveAt from shifting rows not yet visited, which keeps
            // lists aligned with Singleton.Array[i] as both start in the same order.
            for (int i = lists.Count - 1; i >= 0; i--)
            {
                DateTime startTime = Convert.ToDateTime(Config_t_spirit_shop_constant.Singleton.Array[i].f_BeginDate);
                DateTime endTime = Convert.ToDateTime(Config_t_spirit_shop_constant.Singleton.Array[i].f_EndDate);
                DateTime curTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
                // Both bounds are strict, so a server time exactly at f_BeginDate or f_EndDate
                // drops the shop.
                if (curTime > startTime && curTime < endTime)
                {
                    
                } else
                {
                    lists.RemoveAt(i);     
                }
            }

            for (int i = 0; i < lists.Count; i++)
            {
                GameObject go = GameObject.Instantiate(m_Btn_Item, m_Btn_Grid.transform, false);
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                UI_Cell_SpiritShopBtnCtrl ctrl = go.GetComponent<UI_Cell_SpiritShopBtnCtrl>();
                listBtn.Add(ctrl);
                ctrl.Show(this, lists[i]);
            }
            // Reposition lays out the newly added buttons, and the scroll view then returns to its
            // start.
            m_Btn_Grid.GetComponent<UIGrid>().Reposition();
            m_Btn_Scroll.ResetPosition(); 
        }

        void ShowTime(string time)
        {
            string str = Localization.Get("开放时间：{0}");
            m_ShoptimeLbl.text = string.Format(str, time);

        }
        void InitTopCoin(uint shopId)
        {
            // The argument is an item-show ID; slots 1 to 3 read f_ItemIDOne, f_ItemIDTwo and
            // f_ItemIDThree of the first matching row.
            var item = Config_t_item_show.Singleton.Array.FirstOrDefault(x => x.f_ItemShowID == shopId);
            var tips1 = m_Coin1.transform.GetComponent<LittleTipsTextureComponet>();
            tips1.m_ItemId = item.f_ItemIDOne;
            tips1.LocalizationGet(item.f_ItemIDOne);
            m_Coin1Count.text = Common.CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(item.f_ItemIDOne));
            var tips2 = m_Coin2.transform.GetComponent<LittleTipsTextureComponet>();
            tips2.m_ItemId = item.f_ItemIDTwo;
            tips2.LocalizationGet(item.f_ItemIDTwo);
            m_Coin2Count.text = Common.CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(item.f_ItemIDTwo));
            var tips3 = m_Coin3.transform.GetComponent<LittleTipsTextureComponet>();
            tips3.m_ItemId = item.f_ItemIDThree;
            tips3.LocalizationGet(item.f_ItemIDThree);
            m_Coin3Count.text = Common.CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(item.f_ItemIDThree));

        }

        public void OnClickMoreShopBtn(UI_Cell_SpiritShopBtnCtrl w, Item_t_spirit_shop_constant c)
        {
            if (w != null)
            {
                for (int i = 0; i < listBtn.Count; i++)
                {
                    // Only the clicked button is switched on; a null sender leaves every button as
                    // it was.
                    bool isOn = (w == listBtn[i]);
                    listBtn[i].Reset(isOn);
                }
            }

            // The exchange window model is refreshed only when the shop actually changes; clicking
            // the current shop just rebuilds its goods.
            if (c.f_ShopID != curShopID)
            {
                exchangeWnd.OnClickRefreshModel(null);
            }
            curShopID = c.f_ShopID;
            ItemShowID = c.f_ItemShowID;
            InitShopRewards(c.f_ShopID);
            // The button path uses c.f_ItemShowID for the coins, and saves it for exchange responses.
            ShowTime(c.f_StartTime);
            InitTopCoin(c.f_ItemShowID);
            m_Item_Scroll.ResetPosition();
        }

        void InitShopRewards(uint shopId)
        {
            // Boys see goods with f_Gender 0 or 2, and everyone else sees 1 or 2, so 2 shows for
            // both.
            bool boy = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy;
            List<Item_t_spirit_shop> goods = Config_t_spirit_shop.Singleton.Array.Where(c => c.f_ShopType == 1 && c.f_ShopID == shopId
                                                                                              && (c.f_Gender == 0 || c.f_Gender == 2)).ToList();
            if (!boy)
            {
                goods = Config_t_spirit_shop.Singleton.Array.Where(c => c.f_ShopType == 1 && c.f_ShopID == shopId &&
                                                                    (c.f_Gender == 1 || c.f_Gender == 2)).ToList();
            }
            // Orders by CanExcharge descending, then by f_First ascending within equal
            // CanExcharge. Example: with equal CanExcharge, f_First 1 comes before f_First 2;
            // equal on both returns 0.
            goods.Sort((u, u1) =>
            {
                if (u.f_First != u1.f_First && u.CanExcharge == u1.CanExcharge)
                {
                    if (u.f_First < u1.f_First)
                        return -1;
                    else
                        return 1;
                }
                else
                    return u1.CanExcharge.CompareTo(u.CanExcharge);
            });
            int index = 0;
            foreach (Item_t_spirit_shop good in goods)
            {
                UI_Cell_NewExchangeItem g;
                // Cells are reused by index and extra ones are created only when needed. When a
                // shop has fewer goods, the leftover cells are hidden.
                if (itemList.Count < index + 1)
                {
                    g = GameObject.Instantiate(m_Item.gameObject, m_Grid.transform).GetComponent<UI_Cell_NewExchangeItem>();
                    g.gameObject.SetActive(true);
                    itemList.Add(g);
                }
                else
                    g = itemList[index];
                // The cell is renamed to its position in the sorted list.
                g.gameObject.name = index.ToString();
                g.Show(good, exchangeWnd);
                index++;
            }
            // Cells past the last good from an earlier, larger shop are hidden.
            for (int i = index; i < itemList.Count; i++)
            {
                itemList[i].Hide();
            }
            m_Grid.GetComponent<UIGrid>().Reposition();
        }
    }
}
