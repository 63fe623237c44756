/*
 * Window for the pinenut shop. Showing it asks ClientSongZiShop for the shop's first-open data.
 * The reply arrives as the clientOpenSongZiShop event, which InitShopInfo handles from the
 * singleton's stored state, while later refreshes arrive as clientSongZiShopRefresh with the new
 * gift inside the message. Both paths redraw the reward cells, the refresh button mode and the
 * prices. FreshButtonInfo picks the refresh mode and price from the first shop config row, using
 * the refresh count as an index, and OnClickRefresh acts on those shared fields; the buy button
 * starts a charge for the shop's charge id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;
using Common.Messenger;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
using UYooAsset;


namespace Modules.UI
{
    public class UI_Pinenuts_Shop : UIWndBase
    {
        [SerializeField]
        private UITextureEx Bg;
        [SerializeField]
        private UITextureEx Bg_Songzi;
        [SerializeField]
        private UITextureEx Bg_Title;
        [SerializeField]
        private GameObject btn_Buy;
        [SerializeField]
        private GameObject btn_Refresh;
        [SerializeField]
        private GameObject btn_Watch;
        [SerializeField]
        private GameObject obj_Arrow;
        [SerializeField]
        private UILabel lbl_FreshPrice;
        [SerializeField]
        private UILabel lbl_OriginalPrice;
        [SerializeField]
        private UILabel lbl_CurrentPrice;
        [SerializeField]
        private GameObject m_BtnHide;
        [SerializeField]
        private UI_LabelCountDown lbl_LeftTime;
        [SerializeField]
        private UIScrollView itemView;
        [SerializeField]
        private UICenterGrid itemCenterGrid;
        [SerializeField]
        private GameObject Prefab;
        
        /// <summary>
        /// Cells are pooled here and reused across refreshes; surplus cells are hidden rather than
        /// destroyed.
        /// </summary>
        private List<UI_Cell_SongZi_Item> m_ArryExchangeItem = new List<UI_Cell_SongZi_Item>();
        private static string strTimeFormat = "{0:D2}:{1:D2}:{2:D2}";
        private int endTime = 0;
        
        private uint type;  //1 免费 2 货币 3 广告
        /// <summary>
        /// Cost of the next refresh, picked by refresh count from the config's price list.
        /// </summary>
        private uint price;
        /// <summary>
        /// Currency of the refresh cost, used by the confirmation box and the funds check.
        /// </summary>
        private MallCurrencyType againCurrencyType ;
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            
            Bg.SetMainTexture("Activity/Bg/", "bg_pinenut_shop");
            Bg_Songzi.SetMainTexture("Activity/Bg/", "bg_songzi_tuanzi");
            Bg_Title.SetMainTexture("Activity/TextureBg/", "bg_songzi_shop", true, true, false);
            UIEventListener.Get(btn_Buy).onClick = OnClickBuy;
            UIEventListener.Get(btn_Refresh).onClick = OnClickRefresh;
            UIEventListener.Get(m_BtnHide).onClick = OnClickHide;
        }
        
        /// <summary>
        /// Opens the window only while the shop reports itself open, and returns that flag to the
        /// caller.
        /// </summary>
        public static bool CreateUI()
        {
            bool isOpen = CSingleton<ClientSongZiShop>.Singleton.isOpen;
            if (isOpen)
            {
                UIManager.ShowUISync(UIFlag.ui_pinenuts_shop);
            }
            return isOpen;
        }
        
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_pinenuts_shop;
        }
        
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Both listeners are removed in RemoveMessage under the same event names, so the names
            // must stay in step.
            Messenger<GameMsg_S2C_RefreshPineutsShopInfoRes>.AddListener("clientSongZiShopRefresh",RefreshShopInfo);
            Messenger.AddListener("clientOpenSongZiShop",InitShopInfo);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_RefreshPineutsShopInfoRes>.RemoveListener("clientSongZiShopRefresh",RefreshShopInfo);
            Messenger.RemoveListener("clientOpenSongZiShop",InitShopInfo);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            //获取该商店信息
            CSingleton<ClientSongZiShop>.Singleton.SendMsgFirstOpenPinenutsShop();
        }
        
        private void InitShopInfo()
        {
            // Only the first config row is read, both here and in FreshButtonInfo.
            var itemCfg = Config_t_pinenuts_shop.Singleton.Array[0];
            if (itemCfg == null)
            {
                return; 
            }
            // endTime holds the config's open time, cast to int, as the base of the countdown.
            endTime = (int)itemCfg.f_OpenTime;
            FreshButtonInfo(CSingleton<ClientSongZiShop>.Singleton.FreshTimes);
            FreshPrice(CSingleton<ClientSongZiShop>.Singleton._pinenutsShopDataInfo.m_rGift.m_strOriginalPrice,CSingleton<ClientSongZiShop>.Singleton._pinenutsShopDataInfo.m_rGift.m_strPrice);
            // The remaining time is the configured open time offset by the shop's open time minus
            // the saved server time: 3600 + (1000 - 1600) gives 3000.
            int countDownTime = endTime + ((int)CSingleton<ClientSongZiShop>.Singleton.Opentime - CSingleton<ClientPlayer>.Singleton.SavedServerTime);
            lbl_LeftTime.Show(strTimeFormat, countDownTime, true, true, 1);
            List<RewardItemElem> listData = CSingleton<ClientSongZiShop>.Singleton.ListRewards;
            ShowRewards(listData);
        }
        
        private void ShowRewards(List<RewardItemElem> listData)
        {
            int index = 0;

            for (int i = 0; i < listData.Count; i++)
            {
                UI_Cell_SongZi_Item item;

                // index always equals i here, so the pool grows by one only when it is shorter
                // than the list.
                if (m_ArryExchangeItem.Count < index+1)
                {
                    item = Instantiate(Prefab.gameObject, itemCenterGrid.transform).GetComponent<UI_Cell_SongZi_Item>();
                    item.gameObject.SetActive(true);
                    m_ArryExchangeItem.Add(item);
                }
                else
                {
                    item = m_ArryExchangeItem[index];
                    item.gameObject.SetActive(true);
                }

                item.gameObject.name = index.ToString();
                item.Show(listData[i]);
                index++;
            }
            
            // Cells beyond the new list are hidden and kept for later.
            for (int i = listData.Count; i < m_ArryExchangeItem.Count; i++)
            {
                m_ArryExchangeItem[i].gameObject.SetActive(false);
            }
            
            itemCenterGrid.GetComponent<UICenterGrid>().Reposition();
            // The arrow appears only with more than 4 rewards; 4 or fewer leave it hidden.
            if (listData.Count>4)
            {
                obj_Arrow.SetActive(true);
            }
            else
            {
                obj_Arrow.SetActive(false);
            }
            
            // The scroll position is reset after the grid repositions, so the list starts at its
            // beginning.
            itemView.ResetPosition();
        }
        
        //初始化刷新按钮和刷新价.
        private void FreshButtonInfo(byte times)
        {
            // f_Currency 1 maps to item 3 and f_Currency 3 to item 1; any other value leaves item
            // 0. That item's name fills the currency text.
            uint currencyId = 0;
            var itemCfg = Config_t_pinenuts_shop.Singleton.Array[0];
            if (itemCfg.f_Currency == 1)
            {
                currencyId = 3;
            }else if (itemCfg.f_Currency == 3)
            {
                currencyId = 1;
            }
            var cfg = Config_t_item.Singleton.GetConfig(currencyId);
            againCurrencyType = (ClientData.MallCurrencyType)(byte)itemCfg.f_Currency;
            // times is the index: with times 0 the first entry is used, and if times is past the
            // list's end, type keeps its earlier value. The price loop below works the same way.
            for (int i = 0; i < itemCfg.FreshType.Count; i++)
            {
                if (times == i)
                {
                    type = itemCfg.FreshType[i];
                    break;
                }
            }
            for (int i = 0; i < itemCfg.FreshPrice.Count; i++)
            {
                if (times == i)
                {
                    price = itemCfg.FreshPrice[i];
                    break;
                }
            }
            // Mode values other than 1, 2 or 3 leave the label and buttons as they were.
            switch (type)
            {
                case 1:
                    lbl_FreshPrice.text = Localization.Get("本次免费刷新");
                    btn_Refresh.SetActive(true);
                    btn_Watch.SetActive(false);
                    break;
                case 2:
                    string currency = cfg.f_Name;
                    // With price 50 the text shows 50 followed by the currency item's name.
                    lbl_FreshPrice.text = string.Format(Localization.Get("本次刷新需要消耗{0}{1}"), price, currency);
                    btn_Refresh.SetActive(true);
                    btn_Watch.SetActive(false);
                    break;
                case 3:
                    lbl_FreshPrice.text = Localization.Get("本次刷新需要观看一次广告");
                    // Ad mode swaps the refresh button for the watch button. The free and currency
                    // modes swap it back.
                    btn_Refresh.SetActive(false);
                    btn_Watch.SetActive(true);
                    break;
            }
        }
        
        private void FreshPrice(string ori, string cur)
        {
            lbl_OriginalPrice.text = ori;
            lbl_CurrentPrice.text = cur;
        }
        
        private void RefreshShopInfo(GameMsg_S2C_RefreshPineutsShopInfoRes arg1)
        {
            // The refresh count comes from the singleton, while the rewards and prices come from
            // the message.
            byte times = CSingleton<ClientSongZiShop>.Singleton.FreshTimes;
            List<RewardItemElem> listData = arg1.m_rGift.m_listProgress;
            ShowRewards(listData);
            FreshButtonInfo(times);
            FreshPrice(arg1.m_rGift.m_strOriginalPrice,arg1.m_rGift.m_strPrice);
        }
        
        private void OnClickHide(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
            // After closing, loaded assets are released and unused resources are unloaded.
            UYooAsset.YooAssetLoadAot.Single.UnloadAllAssets();
            Resources.UnloadUnusedAssets();
        }

        private void OnClickRefresh(GameObject go)
        {
            // Mode 2 asks for confirmation with the price and currency first; mode 1 and any
            // unrecognised mode send the refresh at once.
            switch (type)
            {
                case 1:
                    CSingleton<ClientSongZiShop>.Singleton.SendMsgRefreshPineutsShopInfo();
                    break;
                case 2:
                    Messenger<MsgBoxType,string,MallCurrencyType,Callback,Callback>.Broadcast("ShowMsgBoxAndCurrency",MsgBoxType.OKAndCancel,
                        String.Format(Localization.Get("是否支付[ff517a]{0}[-]####刷新！"), price), againCurrencyType,OnLoseMsgBoxOK,
                        OnLoseMsgBoxCancel);
                    break;
                case 3:
                    break;
                default:
                    CSingleton<ClientSongZiShop>.Singleton.SendMsgRefreshPineutsShopInfo();
                    break;
            }
        }
        
        private void OnLoseMsgBoxOK()
        {
            //验证货币是否充足
            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(againCurrencyType, price))
            {
                // Short funds show a message, and no request is sent.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足!"), OnLoseMsgBoxCancel);
                return;
            }
            CSingleton<ClientSongZiShop>.Singleton.SendMsgRefreshPineutsShopInfo();
        }
        
        /// <summary>
        /// Used as the cancel callback for both boxes and takes no action.
        /// </summary>
        private void OnLoseMsgBoxCancel()
        {
            return;
        }
        
        private void OnClickBuy(GameObject go)
        {
            // A charge id of 0 skips the charge, so the click does nothing.
            if(CSingleton<ClientSongZiShop>.Singleton.ChargeId != 0)
            {
                CSingleton<ClientVIP>.Singleton.Charge(CSingleton<ClientSongZiShop>.Singleton.ChargeId);
            }
        }
        
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
    }
}
