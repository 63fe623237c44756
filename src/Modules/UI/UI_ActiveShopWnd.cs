/*
 * Runs the active-point shop window. On show it asks the server for the shop's item map and
 * refresh count, fills one pooled grid cell per entry, and shows the player's active points and
 * remaining refreshes. Refreshing is free while the count used is below the VIP free limit. After
 * that, each paid refresh takes its price from a '|'-separated config list and is confirmed in a
 * currency message box. Exchange and refresh replies arrive through listeners that RegisterMessage
 * adds and RemoveMessage removes: a refresh reply rebuilds the cells, while an exchange reply only
 * updates the points label.
 */
using Common;
using ClientData;
using UnityEngine;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;
using Messenger = Common.Messenger;
/// <summary>
/// 活跃点商店界面
/// </summary>
/// 
namespace Modules.UI
{
    public class UI_ActiveShopWnd : UIWndBase
    {
        /// <summary>
        /// Shop entries from the server. Each key and value is passed to a cell's Init, and the key
        /// also goes to ClientItemData.CreateItem.
        /// </summary>
        Dictionary<uint, uint> itemDatas = new Dictionary<uint, uint>();

        /// <summary>
        /// Cell pool. It grows as needed and is never shrunk; surplus cells are hidden instead.
        /// </summary>
        List<UI_Cell_ActiveShopGoods> cellGoods = new List<UI_Cell_ActiveShopGoods>();
          [SerializeField]
        private TweenScale panelRoot;
        [SerializeField]
        private UITextureEx m_Bg;
        [SerializeField]
        private GameObject m_Btn_Close;
        [SerializeField]
        private GameObject m_Btn_Refresh;

        [SerializeField]
        private UI_Cell_ActiveShopGoods goodItemPre;
        [SerializeField]
        private GameObject m_Obj_CellRoot;
        [SerializeField]
        private UILabel m_Label_ActivePoint;
        [SerializeField]
        private UILabel m_Label_RefreshTime;

        /// <summary>
        /// Number of refreshes used so far, as last reported by the server. Free refreshes are
        /// counted first.
        /// </summary>
        private uint curRefreshTime;
        /// <summary>
        /// VIP config for the role's VIP level, read once in InitWndOnAwake. It holds the free and
        /// paid refresh limits.
        /// </summary>
        private Item_t_vip vipConfig;

        /// <summary>
        /// Currency and price of the paid refresh being confirmed. OnClickRefresh sets them, and
        /// the message box callbacks read them.
        /// </summary>
        private MallCurrencyType currencyType;
        private uint refreshCost;

        public static void Create ( )
        {
            UIManager.ShowUISync ( UIFlag.ui_task, UIFlag.ui_active_shop );
        }

        public override void InitWndOnAwake ( )
        {
            base.InitWndOnAwake ( );

            UIEventListener.Get ( m_Btn_Close ).onClick = x =>
            {
                Close ( );
            };

            UIEventListener.Get ( m_Btn_Refresh ).onClick = OnClickRefresh;

            vipConfig = Config_t_vip.Singleton.GetConfig ( CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel );

            // Plays the root's scale tween forward when the window wakes.
            panelRoot.PlayForward();
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_active_shop;
        }

        public override void OnShowWnd ( UIWndData wndData )
        {
            base.OnShowWnd ( wndData );
            m_Bg.SetMainTexture ( "CommonTex/" , "panel_bg_new" );
            // Every show requests fresh data; the cells are filled only when the reply arrives.
            RequireData ( );
        }

        public override void RegisterMessage ( )
        {
            base.RegisterMessage ( );
            Messenger.Messenger<GameMsg_S2C_ActivityPurchaseShopExchangeRes>.AddListener ( "Str_ActivePointExchangeRes" , OnExchangeRes );
            Messenger.Messenger<GameMsg_S2C_RefreshExchangeRes>.AddListener ( "Str_ActivePointRefreshRes" , OnRefreshRes );
        }

        public override void RemoveMessage ( )
        {
            base.RemoveMessage ( );
            Messenger.Messenger<GameMsg_S2C_ActivityPurchaseShopExchangeRes>.RemoveListener ( "Str_ActivePointExchangeRes" , OnExchangeRes );
            Messenger.Messenger<GameMsg_S2C_RefreshExchangeRes>.RemoveListener ( "Str_ActivePointRefreshRes" , OnRefreshRes );

        }

        void RequireData ( )
        {
            CSingleton<ClientActivity>.Singleton.SendGetActivityPurchaseShopInfo ( ( res ) =>
             {
                 // A zero code stores the state and builds the cells. Any other code shows a
                 // localized message, and pressing OK closes the window.
                 if ( res.m_nMsgCode == 0 )
                 {
                     curRefreshTime = res.m_rInfo.m_nRefreshTimes;
                     itemDatas = res.m_rInfo.m_mapExchangeItem;
                     Debug.Log(itemDatas.Count);
                     InitData ( );
                 }
                 else
                 {
                     UIMessageMgr.ShowMessageBoxOnlyOK ( Localization.Get(res.m_nMsgCode.ToString() ) , ( ) =>
                     {
                         this.Close ( );
                     } );
                 }
             } );
        }

        void InitData ( )
        {
            // i counts the entries handled so far and serves as the cell index. After the loop it
            // equals the map size.
            int i = 0;
            foreach ( KeyValuePair<uint , uint> d in itemDatas )
            {
                UI_Cell_ActiveShopGoods cell;

                // Cells are only added as needed, never removed. If the new map is shorter, the
                // cells left over from before are hidden.
                if ( cellGoods.Count < i + 1 )
                {
                    // New cells are instances of the prefab, created under the grid root.
                    cell = Instantiate ( goodItemPre.gameObject , m_Obj_CellRoot.transform ).GetComponent<UI_Cell_ActiveShopGoods>();

                    cell.gameObject.SetActive ( true );
                    cellGoods.Add ( cell );
                }
                else
                {
                    cell = cellGoods[i];
                    cell.gameObject.SetActive ( true );
                }

                cell.name = i.ToString ( );
                // Creates item data from the entry key for the cell to display.
                ClientItemData item = ClientItemData.CreateItem(d.Key);

                cell.Init ( d.Key , d.Value , item );

                i++;
            }

            // Example: with 6 cells left from a previous fill and a new map of 4 entries, cells 4
            // and 5 are hidden.
            for ( int j = i; j < cellGoods.Count; j++ )
            {
                cellGoods[j].gameObject.SetActive ( false );
            }

            // Lays the grid out again after cells have been shown or hidden.
            m_Obj_CellRoot.GetComponent<UIGrid> ( ).Reposition ( );

            m_Label_ActivePoint.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.ActivePoint.ToString ( );

            // While the used count is below the free limit, the label shows free refreshes left;
            // otherwise it shows paid ones left.
            bool freeRefresh = curRefreshTime < vipConfig.f_ActivityShopExchange_Free;
            string refreshType = freeRefresh ? Localization.Get("每日免费刷新次数") : Localization.Get("每日付费刷新次数");
            // Example with 2 free and 3 paid refreshes: 1 used shows "free 1/2"; 3 used means 1
            // paid refresh is spent, so it shows "paid 2/3".
            uint curTime = ( freeRefresh) ? (vipConfig.f_ActivityShopExchange_Free - curRefreshTime) :(vipConfig.f_ActivityShopExchange - ( curRefreshTime - vipConfig.f_ActivityShopExchange_Free ));

            uint fullTime = freeRefresh ? vipConfig.f_ActivityShopExchange_Free : vipConfig.f_ActivityShopExchange;
            
            m_Label_RefreshTime.text = string.Format("{0} {1}/{2}", refreshType, curTime, fullTime );
        }

        void OnClickRefresh ( GameObject go )
        {
            // Uses the same free-versus-paid split as the label in InitData.
            if ( curRefreshTime < vipConfig.f_ActivityShopExchange_Free )
            {
                //免费刷新
                CSingleton<ClientActivity>.Singleton.SendRefreshActivityPurchaseShopInfo ( );
            }
            else
            {
                uint times = curRefreshTime - vipConfig.f_ActivityShopExchange_Free;
                // times is the number of paid refreshes used. At or above the paid limit, nothing
                // is sent and a tip appears.
                if ( times >= vipConfig.f_ActivityShopExchange )
                {
                    //当前Vip时间用完，需要弹出提示
                    UIMessageMgr.ShowMessageTips ( Localization.Get("没有刷新次数"));
                    return;
                }

                Item_t_sundry cost = Config_t_sundry.Singleton.GetConfig(28);
                // The config value lists one price per paid refresh, in order, separated by '|'.
                string[] costs = cost.f_Value.Split('|');

                // The price is the entry at index times. For example, "10|20|50" with 1 paid
                // refresh used costs 20. When times is past the end of the list, no dialog is
                // shown.
                if ( times < costs.Length )
                {
                    refreshCost = uint.Parse ( costs [ ( int ) times ] );
                    // The currency comes from the same config entry and is cast through byte to
                    // the enum.
                    currencyType= (MallCurrencyType)(byte)cost.f_CurrencyType ;

                    // The dialog shows the paid refreshes left and the price. OK leads to
                    // OnLoseMsgBoxOK; cancel does nothing.
                    Messenger.Messenger<MsgBoxType ,string , MallCurrencyType, Messenger.Callback , Messenger.Callback>.Broadcast ( "ShowMsgBoxAndCurrency" , MsgBoxType.OKAndCancel 
                        ,string.Format ( Localization.Get(@"您还有[ff517a]{0}[-]次刷新机会，是否支付[ff517a]{1}[-]####刷新！") , vipConfig.f_ActivityShopExchange - times  , refreshCost ) 
                        ,currencyType , this.OnLoseMsgBoxOK , this.OnLoseMsgBoxCancel);
                }
            }
        }

        void OnLoseMsgBoxOK ( )
        {
            // The currency is checked again when OK is pressed, against the price stored by
            // OnClickRefresh.
            if ( !CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough ( currencyType , refreshCost ) )
            {
                UIMessageMgr.ShowMessageBoxOnlyOK ( Localization.Get("货币不足!" ), new Messenger.Callback(this.OnLoseMsgBoxCancel) );
            }
            else
            {
               
                    CSingleton<ClientActivity>.Singleton.SendRefreshActivityPurchaseShopInfo ( );
            }
        }
        //钻石换碎片后的回调
        void PtToGemTipsOkCallback ( )
        {
            uint curNum = CSingleton<ClientPlayer>.Singleton.GetCurrencyCount ( currencyType );
            // Gem cost is the shortfall divided by 10, rounded down. For example, a price of 50
            // with 23 held gives (50 - 23) / 10 = 2.7, so 2 gems.
            int cost = Mathf.FloorToInt ( (float)(refreshCost - curNum) / 10f );

            if ( !CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough ( MallCurrencyType.MallCurrencyType_Gem , ( uint ) cost ) )
            {
                UIMessageMgr.ShowMessageBoxOnlyOK ( Localization.Get("货币不足!" ), new Messenger.Callback ( this.OnLoseMsgBoxCancel ) );
            }
            else
            {
                CSingleton<ClientActivity>.Singleton.SendRefreshActivityPurchaseShopInfo ( );
            }
        }

        void OnLoseMsgBoxCancel ( )
        {

        }

        void OnExchangeRes ( GameMsg_S2C_ActivityPurchaseShopExchangeRes res)
        {
            // Only the points label changes; the cells are not rebuilt here.
            m_Label_ActivePoint.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.ActivePoint.ToString ( );
        }

        void OnRefreshRes( GameMsg_S2C_RefreshExchangeRes res)
        {
            m_Label_ActivePoint.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.ActivePoint.ToString ( );
            // A refresh reply carries the new count and item map. These replace the current ones
            // before the cells are rebuilt.
            curRefreshTime = res.m_rInfo.m_nRefreshTimes;
            itemDatas = res.m_rInfo.m_mapExchangeItem;

            this.InitData ( );
        }

        public override void OnHideWnd ( )
        {
            base.OnHideWnd ( );
        }
    }
}
