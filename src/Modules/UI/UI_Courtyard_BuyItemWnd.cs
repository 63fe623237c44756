/*
 * A purchase dialog for courtyard items that works in one of two modes, chosen by
 * CourtyBuyHelp.enterShop. In shop mode the price comes from the home purchase config and is paid
 * in a mall currency. Otherwise the item is a seed, furniture or fertilizer whose config price is
 * paid with another item. Create passes the CourtyBuyHelp as window data, OnShowWnd stores it in
 * curInfo, and ShowInfo fills price, currencyID and the starting quantity. The add, reduce and
 * submit handlers then change CurNum and recompute the cost label, and OnClickSure checks funds
 * and sends the request. The window closes when one of the two registered server-response messages
 * arrives.
 */
using System.Collections.Generic;
using Analysis;
using UnityEngine;
using System;
using ClientData;
using Common;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Courtyard_BuyItemWnd 
        : UI_AutoSortDepthWnd
    {
        protected override UIFlag UIFlag
        { get { return UIFlag.ui_courtyard_plant_buyseed; } }

        /// <summary>
        /// Opens the dialog under the courtyard window; info travels as the window data's ExData,
        /// which OnShowWnd casts back to CourtyBuyHelp.
        /// </summary>
        public static void Create(CourtyBuyHelp info)
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_plant_buyseed,UIFlag.none,false, info);
        }

        #region 组件

        [SerializeField]
        private UITextureEx m_Tex_BG;
        [SerializeField]
        private UITextureEx m_TexIcon_BG;

        [SerializeField]
        private GameObject m_Btn_Close;
        [SerializeField]
        private GameObject m_Btn_Sure;
        [SerializeField]
        private GameObject m_Btn_Cancel;
        

        [SerializeField]
        private UITexture m_Tex_Icon;

        [SerializeField]
        private UILabel m_Label_Name;
        [SerializeField]
        private UIInput m_Input;
        [SerializeField]
        private GameObject m_Btn_Add;
        [SerializeField]
        private GameObject m_Btn_Redice;

        [SerializeField]
        private UISprite m_Icon_Cost;
        [SerializeField]
        private UILabel m_Label_Cost;
        [SerializeField]
        private UITexture m_CoinIcon_Item;

        [SerializeField]
        private GameObject m_Obj_Tip;
        [SerializeField]
        private UILabel m_Label_Tip;
        [SerializeField]
        private UILabel m_Label_Time;

        [SerializeField]
        private UILabel m_LabelShow_Count;

        #endregion


        /// <summary>
        /// Each asset holds an icon texture that is loaded asynchronously. ShowInfo destroys any
        /// previous asset before creating a new one, and OnHideWnd releases both.
        /// </summary>
        private MainImageAssetItem imageAsset;
        private MainImageAssetItem coinAsset;

        private uint curNum;
        /// <summary>
        /// Quantity is kept in the range 1 to 99 by the setter: assigning 150 stores 99 and
        /// assigning 0 stores 1. Every path that changes the quantity goes through this property.
        /// </summary>
        private uint CurNum
        {
            get
            {
                return curNum;
            }
            set
            {
                if (value > 99)
                {
                    curNum = 99;
                    return;
                }

                if (value < 1)
                {
                    curNum = 1;
                    return;
                }
                else
                {
                    curNum = value;
                }
            }
        }

        /// <summary>
        /// Purchase request set by OnShowWnd; every handler reads it, so ShowInfo only runs once it
        /// is non-null.
        /// </summary>
        private CourtyBuyHelp curInfo;

        /// <summary>
        /// Filled only in shop mode; OnClickSure reads its currencyType there to check funds.
        /// </summary>
        private CurrencyItem currency;
        /// <summary>
        /// In item mode this is the item ID used to pay; in shop mode it is set to the config's
        /// currency value.
        /// </summary>
        private uint currencyID;
        /// <summary>
        /// Price of a single unit; total cost is always CurNum * price.
        /// </summary>
        private uint price;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_Btn_Close).onClick = OnClickReturn;
            UIEventListener.Get(m_Btn_Add).onClick = OnClickAdd;
            UIEventListener.Get(m_Btn_Redice).onClick = OnClickRedice;
            UIEventListener.Get(m_Btn_Cancel).onClick = OnClickCancel;
            UIEventListener.Get(m_Btn_Sure).onClick = OnClickSure;

            // Pressing submit in the quantity field parses the typed number through OnClickSubmit.
            EventDelegate.Add(m_Input.onSubmit, OnClickSubmit);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // If wndData is null, the previous curInfo is kept; if there is still none, the window
            // shows nothing.
            if (wndData != null)
            {
                curInfo = (CourtyBuyHelp)wndData.ExData;
            }

            if (curInfo == null)
            {
                return;
            }

            ShowInfo();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<List<HomeItemInfo>>.AddListener("str_OnBuyItemRes", OnUpdateItem);
            Messenger.AddListener("OnPurchaseShopItemRes", OnPurchaseShopItemRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<List<HomeItemInfo>>.RemoveListener("str_OnBuyItemRes", OnUpdateItem);
            Messenger.RemoveListener("OnPurchaseShopItemRes", OnPurchaseShopItemRes);
        }

        private void ShowInfo()
        {
            // Starts at one; the seed and fertilizer branches may override it below.
            CurNum = 1;
            m_Tex_BG.SetMainTexture("CommonTex", "panel_bg_new");
            m_TexIcon_BG.SetMainTexture("CommonTex/", "bg_icon_pink");

            m_Obj_Tip.SetActive(false);
            // Shop mode shows a currency sprite, while item mode shows the paying item's icon
            // texture instead.
            m_Icon_Cost.gameObject.SetActive(curInfo.enterShop);
            m_CoinIcon_Item.gameObject.SetActive(!curInfo.enterShop);

            Item_t_item info;
            if (!curInfo.enterShop)
            {
                switch (curInfo.itemType)
                {
                    case JallaRa.EHomeItemType.EHomeItemType_Seed:
                        if (!curInfo.enterShop)
                        {
                            // One-click buy sets the amount from the courtyard's free fields;
                            // because of the setter, 0 becomes 1 and more than 99 becomes 99.
                            CurNum = (uint)(curInfo.isOneClickBuy ? CSingleton<ClientCourtyard>.Singleton.GetFreeField() : 1);
                            // The config price string parses into an item ID (what is paid) and a
                            // count (the unit price).
                            RewardItemElem p = GameHelper.ParseRewardItem(Config_t_home_seed.Singleton.GetConfig(curInfo.itemID).f_Price);
                            price = p.m_nCount;
                            currencyID = p.m_nItemID;

                            m_Obj_Tip.SetActive(true);
                            m_Label_Tip.text = Localization.Get("成熟时间：");//成熟时间：
                            uint time = Config_t_home_seed.Singleton.GetConfig(curInfo.itemID).f_MatureTime;
                            // Seconds are formatted as hh:mm:ss. For example, 3725 gives 3725/3600
                            // = 1, (125)/60 = 2 and 3725%60 = 5, so "01:02:05".
                            m_Label_Time.text = string.Format("{0}:{1}:{2}", (time / 3600).ToString("D2"), ((time % 3600) / 60).ToString("D2"), (time % 60).ToString("D2"));
                        }
                        break;
                    case JallaRa.EHomeItemType.EHomeItemType_Furn:
                        if (!curInfo.enterShop)
                        {
                            RewardItemElem p = GameHelper.ParseRewardItem(Config_t_home_furniture.Singleton.GetFurnitureInfo(curInfo.itemID).f_Price);
                            price = p.m_nCount;
                            currencyID = p.m_nItemID;
                            m_Obj_Tip.SetActive(true);
                            m_Label_Tip.text = Localization.Get("华丽度：");//华丽度：
                            m_Label_Time.text = Config_t_home_furniture.Singleton.GetFurnitureInfo(curInfo.itemID).f_Magnificence.ToString();
                            m_Label_Time.color = new Color(1f, 0.537f, 0f);
                            // Disabling the input's collider stops typing a quantity for
                            // furniture; the add and reduce buttons still change it.
                            m_Input.GetComponent<BoxCollider>().enabled = false;
                        }
                        break;
                    case JallaRa.EHomeItemType.EHomeItemType_Feri:
                        if (!curInfo.enterShop)
                        {
                            // For one-click buy of fertilizer, the quantity comes from
                            // GetCanFieldCount instead of free fields.
                            CurNum = (uint)(curInfo.isOneClickBuy ? CSingleton<ClientCourtyard>.Singleton.GetCanFieldCount() : 1);
                            RewardItemElem p = GameHelper.ParseRewardItem(Config_t_home_fertilizer.Singleton.GetConfig(curInfo.itemID).f_Price);
                            price = p.m_nCount;
                            currencyID = p.m_nItemID;

                            m_Obj_Tip.SetActive(true);
                            m_Label_Tip.text = Localization.Get("减少时间：");             //减少时间：
                            uint time = Config_t_home_fertilizer.Singleton.GetConfig(curInfo.itemID).f_AccelerationTime;
                            m_Label_Time.text = string.Format("{0}:{1}:{2}", (time / 3600).ToString("D2"), ((time % 3600) / 60).ToString("D2"), (time % 60).ToString("D2"));
                        }
                        break;
                }

                if (coinAsset != null)
                {
                    coinAsset.Destroy();
                    coinAsset = null;
                }
                // currencyID comes from whichever case ran above. If itemType matched none of
                // them, currencyID and price keep their earlier values.
                var config = Config_t_item.Singleton.GetConfig(currencyID);
                coinAsset = new MainImageAssetItem("ItemIcon/", config.f_IconName);
                coinAsset.Load(() =>
                {
                    m_CoinIcon_Item.mainTexture = coinAsset.TexObject;
                });
            }
            else
            {
                Item_t_home_purchase p = Config_t_home_purchase.Singleton.GetConfig(curInfo.itemID);
                currency = new CurrencyItem();
                currency.currencyType = (MallCurrencyType)p.f_Currency;
                // The discount is a percentage. For example, f_Price3 = 200 and f_Discount = 80
                // give 200*80/100 = 160 per unit.
                currency.count = (uint)((float)(p.f_Price3 * p.f_Discount) / 100);
                currencyID = p.f_Currency;

                price = currency.count;
                m_Icon_Cost.spriteName = CommonFunc.GetCurrencySpriteName((byte)currency.currencyType);
            }

            // The "x" count label only shows in shop mode; in item mode it is blanked.
            m_LabelShow_Count.text = curInfo.enterShop ? string.Format("x{0}", curInfo.showCount) :  "";

            m_Input.value = CurNum.ToString();
            m_Label_Cost.text = (CurNum * price).ToString();

            // Both modes take the displayed name and icon from the general item config for itemID.
            info = Config_t_item.Singleton.GetConfig(curInfo.itemID);
            if (imageAsset != null)
            {
                imageAsset.Destroy();
                imageAsset = null;
            }
            m_Label_Name.text = info.f_Name;
            imageAsset = new MainImageAssetItem("ItemIcon/", info.f_IconName);
            imageAsset.Load(() =>
            {
                m_Tex_Icon.mainTexture = imageAsset.TexObject;

            });
        }



        ///================================================  按钮控制 ===============================================================
        private void OnClickReturn(GameObject go)
        {
            Close();
        }

        private void OnClickAdd(GameObject go)
        {
            // Adding stops at the item's max stack count; the setter separately caps the value at
            // 99.
            if (Config_t_item.Singleton.GetConfig(curInfo.itemID).f_MaxStackCount <= CurNum)
            {
                return;
            }

            if (curInfo.enterShop)
            {
                // In shop mode, a limited item also stops at CanBuyCount. For example, with 3 left
                // and CurNum 3, the click does nothing.
                var item = CSingleton<ClientCourtyard>.Singleton.GetPurchaseInfo(curInfo.itemID);
                if (item.HasLimit && item.CanBuyCount <= CurNum)
                {
                    return;
                }
            }

            CurNum += 1;
            m_Input.value = CurNum.ToString();
            m_Label_Cost.text = (CurNum * price).ToString();
        }

        private void OnClickRedice(GameObject go)
        {
            // Keeps the quantity at 1 or more before decrementing the unsigned value.
            if (CurNum <= 1)
            {
                return;
            }
            CurNum -= 1;
            m_Input.value = CurNum.ToString();
            m_Label_Cost.text = (CurNum * price).ToString();
        }

        private void OnClickCancel(GameObject go)
        {
            Close();
        }

        private void OnClickSure(GameObject go)
        {
            if (curInfo.enterShop)
            {
                // Total cost is unit price times quantity, checked against the chosen mall
                // currency.
                if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(currency.currencyType, price * CurNum))
                {
                    // Only gold shortages offer to open the gold purchase window; other currencies
                    // just show a message.
                    if (currency.currencyType == MallCurrencyType.MallCurrencyType_Gold)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("金币不足，是否购买金币"),
                            () =>
                            { UI_BuyGoldWnd.Create(UI_BuyGoldWnd.CurrencyType.Gold); });
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足"));
                    }
                    return;
                }

                // Nothing else happens here; the window closes when OnPurchaseShopItemRes fires.
                CSingleton<ClientCourtyard>.Singleton.SendGetHomePurchaseShopItem(curInfo.itemID, CurNum);
            }
            else
            {
                // Item mode checks that the player holds price * CurNum of the paying item
                // currencyID.
                if (!CSingleton<ClientPlayer>.Singleton.CheckItemCurrencyEnough(currencyID, price * CurNum))
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("道具不足"));
                    return;
                }

                // The request carries a single entry: this item, its quantity and its type as a
                // byte.
                List<HomeItemInfo> info = new List<HomeItemInfo>();

                HomeItemInfo item = new HomeItemInfo();
                item.m_nHomeItem = curInfo.itemID;
                item.m_nItemNumber = CurNum;
                item.m_nHomeItemType = (byte)curInfo.itemType;

                info.Add(item);

                GameMsg_C2S_HomeBuyItems m_Req = new GameMsg_C2S_HomeBuyItems();
                m_Req.m_listInfo = info;
                // The reply arrives as str_OnBuyItemRes and is handled by OnUpdateItem.
                CSingleton<ClientCourtyard>.Singleton.SendHomeBuyItems(m_Req);
            }
        }

        private void OnClickSubmit()
        {
            // Spaces are removed before parsing, so "1 2" reads as 12.
            string value = m_Input.value.Replace(" ", "");
            if (string.IsNullOrEmpty(value))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请输入正确的数量"));
                return;
            }

            uint m_number = 0;
            // A failed parse (letters, a minus sign, or a value beyond uint) leaves the quantity
            // and labels unchanged. For valid input, "0" becomes 1 and "500" becomes 99 through
            // the setter.
            if (uint.TryParse(value, out m_number))
            {
                CurNum = m_number;
                if (curInfo.enterShop)
                {
                    var item = CSingleton<ClientCourtyard>.Singleton.GetPurchaseInfo(curInfo.itemID);
                    // Typed amounts are capped to CanBuyCount for limited shop items. If
                    // CanBuyCount is 0, the setter still stores 1.
                    if (item.HasLimit && item.CanBuyCount <= m_number)
                    {
                        CurNum = item.CanBuyCount;
                    }
                }

                m_Input.value = CurNum.ToString();
                m_Label_Cost.text = (CurNum * price).ToString();
            }
        }


        /// <summary>
        /// Handles a completed item-mode purchase: flushes the stored spend records to analytics,
        /// broadcasts OnItemUpdate, shows the received items as rewards, then closes.
        /// </summary>
        private void OnUpdateItem(List<HomeItemInfo> info)
        {
            //购物的统计
            var info2 = GameHelper.buyGoodsDataForStats;
            for (int i = 0; i < info2.Count; i++)
            {
                // Each stored purchase record is sent as a virtual-currency spend event, and the
                // shared list is cleared afterwards so records are not sent twice.
                AnalysisManager.FireBaseVirtual(AnalysisEventType.SPEND_VIRTUAL_SURRENCY, info2[i].costCount, "3", info2[i].buyItemIDs + "");
            }
            GameHelper.buyGoodsDataForStats.Clear();

            Messenger.Broadcast("OnItemUpdate");
            List<RewardItemElem> rewards = new List<RewardItemElem>();
            // Each returned HomeItemInfo becomes a reward entry with the same item ID and count.
            for (int i = 0; i < info.Count; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.m_nItemID = info[i].m_nHomeItem;
                item.m_nCount = info[i].m_nItemNumber;
                item.m_nMatune = -1;
                rewards.Add(item);
            }
            UI_ItemRewardWnd.Create(rewards);
            Close();
        }

        private void OnPurchaseShopItemRes()
        {
            Close();
        }
        
        /// <summary>
        /// Destroys both loaded icon assets and detaches their textures from the UI widgets, so a
        /// later show reloads them.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if (imageAsset != null)
            {
                imageAsset.Destroy();
                imageAsset = null;
                m_Tex_Icon.mainTexture = null;
            }
            if (coinAsset != null)
            {
                coinAsset.Destroy();
                coinAsset = null;
                m_CoinIcon_Item.mainTexture = null;
            }
          
        }
    }
}
