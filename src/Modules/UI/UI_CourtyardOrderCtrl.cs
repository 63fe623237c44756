/*
 * Drives the courtyard shop's order panel in two states: the player's own home (SelfOutRoom) and a
 * visited home (OtherOutRoom). OnEnable subscribes to messenger events, then either shows a lock
 * hint or requests order data. Replies arrive at GainOrderList and updates at RefreshOrderCtrl.
 * For own orders, SortOrderList rewrites ClientCourtyard.Singleton.m_orderList in place before
 * RefreshOrderList copies it into the fixed orderList cells, and the first order also fills
 * order_Detail. For a visited home, only Normal-state orders from m_mapOrder_other are shown.
 * After each refresh the progress label and the NPC chat line are recomputed from the singleton,
 * and OnDisable unsubscribes and resets the roots' visibility.
 */
using ClientData;
using Common.Messenger;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Object = UnityEngine.Object;

namespace Modules.UI
{
    /// <summary>
    /// Scene component holding no order data of its own; everything it displays is read from
    /// ClientCourtyard.Singleton and the config tables.
    /// </summary>
    public class UI_CourtyardOrderCtrl : MonoBehaviour
    {
        #region - [SerializeField] -
        [SerializeField]
        UILabel title;
        [SerializeField]
        UILabel totalProgress;
        [SerializeField]
        GameObject btn_add;
        [SerializeField]
        GameObject root_unlocked;
        [SerializeField]
        GameObject root_locked;
        [SerializeField]
        UILabel lbl_lockHint;
        [SerializeField]
        UITextureEx bg;
        /// <summary>
        /// Fixed cells. RefreshOrderList indexes Config_t_home_order_number.Array with the same
        /// index, so that table needs at least as many rows as there are cells.
        /// </summary>
        [SerializeField]
        UI_Cell_Courtyard_Order[] orderList;
        [SerializeField]
        GameObject orderListRoot;
        [SerializeField]
        GameObject empty_hint;
        [SerializeField]
        UI_Cell_Courtyard_Order_Detail order_Detail;
        [SerializeField]
        UILabel lbl_NPC_Chat;
        #endregion
        #region - Property -
        /// <summary>
        /// Snapshot from OrderListInfo taken inside SortOrderList and used only there.
        /// </summary>
        List<DBHomeOrder> m_orderList;
        /// <summary>
        /// Captured once in OnEnable and not updated while the panel stays enabled.
        /// </summary>
        byte currentLevel;
        #endregion

        private void Awake()
        {
            UIEventListener.Get(btn_add).onClick = OnClickAdd;
        }

        private void OnEnable()
        {
            // Each subscription is paired with a removal in OnDisable, so events are handled only
            // while the panel is enabled.
            Messenger.AddListener("str_GainOrderList", GainOrderList);
            Messenger<UI_Cell_Courtyard_Order>.AddListener("str_RefreshOrderSelectedEffect", OnClickOrderCell);

            Messenger<List<HomeFriendsInfo>>.AddListener("str_RequestHelpPlayerListRes", OpenHelpPlayerListWnd);
            Messenger.AddListener("str_OnBuyOrderTimesRes", RefreshOrderFinishedCount);
            Messenger.AddListener("str_UpdateOrderInfoList", RefreshOrderCtrl);
            bg.SetMainTexture("Courtyard", "shop_order_bg", true);
            currentLevel = ClientCourtyard.Singleton.CurHomeInfo.m_nLevel;

            // In the own home below orderLevel, no request is sent and only the lock hint shows;
            // for example, level 2 with orderLevel 3 formats the hint with 3. The progress label
            // is filled in either case.
            if( ClientCourtyard.Singleton.selfState == eCourtyardRoomState.SelfOutRoom )
            {
                if( currentLevel < ClientCourtyard.Singleton.orderLevel )
                {
                    root_locked.SetActive(true);
                    lbl_lockHint.text = string.Format(Localization.Get("家园{0}级解锁"), ClientCourtyard.Singleton.orderLevel);
                }
                else
                {
                    root_unlocked.SetActive(true);
                    RequestOrder();
                }
                RefreshOrderFinishedCount();
            }

            // A visited home has no lock check; root_unlocked is turned on later, in
            // GainOrderList.
            if( ClientCourtyard.Singleton.selfState == eCourtyardRoomState.OtherOutRoom )
            {
                RequestOtherOrder();
            }
        }

        private void OnDisable()
        {

            Messenger.RemoveListener("str_GainOrderList", GainOrderList);
            Messenger<UI_Cell_Courtyard_Order>.RemoveListener("str_RefreshOrderSelectedEffect", OnClickOrderCell);
            Messenger<List<HomeFriendsInfo>>.RemoveListener("str_RequestHelpPlayerListRes", OpenHelpPlayerListWnd);
            Messenger.RemoveListener("str_OnBuyOrderTimesRes", RefreshOrderFinishedCount);
            Messenger.RemoveListener("str_UpdateOrderInfoList", RefreshOrderCtrl);

            // Resets visibility so the next OnEnable starts with both roots hidden, and restores
            // the list and detail that an empty visited list may have hidden.
            root_unlocked.SetActive(false);
            root_locked.SetActive(false);
            empty_hint.SetActive(false);
            orderListRoot.SetActive(true);
            order_Detail.gameObject.SetActive(true);
        }

        void OnClickOrderCell(UI_Cell_Courtyard_Order go)
        {
            // Cells marked inactive (empty or locked slots) ignore clicks.
            if( go.isActive )
            {
                RefreshSelectedEffect(go);
                order_Detail.orderName.text = go.m_OrderName.text;
                order_Detail.LoadOrderInfo(go.orderInfo);
            }
            
        }

        void OnClickAdd(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_order_buyAvaliableTimes);
        }

        #region - Request -

        void RequestOrder()
        {
            ClientCourtyard.Singleton.RequestOrderInfo();           
        }

        void RequestOtherOrder()
        {
            GameMsg_C2S_GetOtherOrderInfo reqOrderInfo = new GameMsg_C2S_GetOtherOrderInfo();
            // CurHomeID names the home being visited, and its orders come back through
            // str_GainOrderList.
            reqOrderInfo.m_nHomeRoleID = ClientCourtyard.Singleton.CurHomeID;
            ClientCourtyard.Singleton.GetOtherOrderInfo(reqOrderInfo);
        }
        #endregion

        #region - Refresh -

        void GainOrderList()
        {
            // SortOrderList must run before RefreshOrderList because it replaces the m_orderList
            // that RefreshOrderList reads.
            if( ClientCourtyard.Singleton.selfState == eCourtyardRoomState.SelfOutRoom )
            {
                SortOrderList(currentLevel);
                RefreshOrderList(currentLevel);
                RefreshOrderFinishedCount();
                // Index 0 is read only when the own-order list has entries.
                if( ClientCourtyard.Singleton.m_orderList.Count > 0 )
                {
                    // Cell 0 was just filled from m_orderList[0] when slot 0 is unlocked, so the
                    // detail shows the first sorted order.
                    order_Detail.orderName.text = orderList[0].m_OrderName.text;
                    order_Detail.LoadOrderInfo(ClientCourtyard.Singleton.m_orderList[0]);
                }
            }

            if( ClientCourtyard.Singleton.selfState == eCourtyardRoomState.OtherOutRoom )
            {
                root_unlocked.SetActive(true);
                List<DBHomeOrder> orderlistinfo = new List<DBHomeOrder>();
                // A null map is treated as an empty list, which leads to the empty hint.
                if( ClientCourtyard.Singleton.m_mapOrder_other != null )
                {
                    orderlistinfo = ClientCourtyard.Singleton.m_mapOrder_other.Values.ToList();
                }
                RefreshOtherOrderList(orderlistinfo);
                RefreshOrderFinishedCount();
            }
            RefreshNPCChat();
        }

        public void RefreshSelectedEffect(UI_Cell_Courtyard_Order go)
        {
            // Only the cell equal to go shows the selection effect, and every other cell clears
            // it.
            foreach( var v in orderList )
            {
                if( v != go )
                {
                    v.selectedEffect.SetActive(false);
                }
                else
                {
                    v.selectedEffect.SetActive(true);
                }
            }
        }

        void RefreshOrderList(byte level)
        {
            byte MAXlv = (byte)Config_t_home_order_number.Singleton.Array.Max(x => x.f_HomeLevelOfUnlock);
            if( level > MAXlv )
                level = MAXlv;
            byte MINlv = (byte)Config_t_home_order_number.Singleton.Array.Min(x => x.f_HomeLevelOfUnlock);
            if( level < MINlv )
                level = MINlv;

            List<DBHomeOrder> orderlistinfo = ClientCourtyard.Singleton.m_orderList;
            for( int i = 0; i < orderList.Length; i++ )
            {
                // A slot is unlocked when the home level, read live from CurHomeInfo, reaches row
                // i's f_HomeLevelOfUnlock.
                uint unLockLevel = Config_t_home_order_number.Singleton.Array[i].f_HomeLevelOfUnlock;

                if( ClientCourtyard.Singleton.CurHomeInfo.m_nLevel >= unLockLevel )
                {
                    // An unlocked slot with no order at index i shows the empty placeholder and is
                    // made unclickable.
                    if( orderlistinfo.Count <= i )
                    {
                        orderList[i].hint.SetActive(false);
                        orderList[i].hint_empty.SetActive(true);
                        orderList[i].demandRoot.SetActive(false);
                        orderList[i].isActive = false;
                    }  
                    else
                    {
                        orderList[i].hint.SetActive(false);
                        orderList[i].hint_empty.SetActive(false);
                        orderList[i].demandRoot.SetActive(true);
                        orderList[i].LoadOrderInfo(orderlistinfo.ToList()[i]);
                        orderList[i].isActive = true;
                    }                                             
                }
                else
                {
                    // A locked slot shows its unlock level and order ID; for example, unlock level
                    // 5 and ID 3 fill the format with "5" and "3".
                    orderList[i].hint.SetActive(true);
                    string str1 = unLockLevel.ToString();
                    string str2 = Config_t_home_order_number.Singleton.Array[i].f_OrderID.ToString();
                    orderList[i].m_OrderName.text = Localization.Get("订单");
                    orderList[i].hint.GetComponent<UILabel>().text = string.Format(Localization.Get("家园{0}级解锁第{1}栏位"), str1, str2);
                    orderList[i].hint_empty.SetActive(false);
                    orderList[i].demandRoot.SetActive(false);
                    orderList[i].isActive = false;
                }
            }
        }

        void RefreshOtherOrderList(List<DBHomeOrder> orderlistinfo)
        {
            // Only Normal-state orders of the visited home are listed; orders in any other state
            // are dropped.
            List<DBHomeOrder> m_otherorderList = orderlistinfo.Where(s => s.m_nState == (uint)eCourtyardOrderState.eCourtyardOrderState_Normal).ToList();
            // With nothing to show, the list and detail are hidden, and the return keeps index 0
            // below from being read on an empty list.
            if( m_otherorderList.Count == 0 )
            {
                empty_hint.SetActive(true);
                orderListRoot.SetActive(false);
                order_Detail.gameObject.SetActive(false);
                return;
            }
                
            empty_hint.SetActive(false);
            orderListRoot.SetActive(true);
            order_Detail.gameObject.SetActive(true);
            // Cells past the filtered count hide their name label and show the empty placeholder.
            for( int i = 0; i < orderList.Length; i++ )
            {
                if( i < m_otherorderList.Count )
                {
                    orderList[i].hint.SetActive(false);
                    orderList[i].hint_empty.SetActive(false);
                    orderList[i].demandRoot.SetActive(true);
                    orderList[i].LoadOrderInfo(m_otherorderList[i]);
                    orderList[i].isActive = true;
                }
                else
                {
                    orderList[i].hint.SetActive(false);
                    orderList[i].m_OrderName.gameObject.SetActive(false);
                    orderList[i].hint_empty.SetActive(true);
                    orderList[i].demandRoot.SetActive(false);
                    orderList[i].isActive = false;
                }
            }
            // The list is non-empty here because of the earlier return.
            order_Detail.orderName.text = orderList[0].m_OrderName.text;
            order_Detail.LoadOrderInfo(m_otherorderList[0]);
        }

        void OpenHelpPlayerListWnd(List<HomeFriendsInfo> List)
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_order_help_playerList, UIFlag.none, false, List);
        }

        uint CurrentTotalOrderCountCanBeCompleted()
        {
            // The weekly total is the base from the first constant row plus m_nWeekBuyOrders; for
            // example, 5 plus 2 bought gives 7.
            var baseNum = Config_t_home_constant.Singleton.Array[0].f_OrderNum;
            var bugNum = ClientCourtyard.Singleton.CurHomeInfo.m_nWeekBuyOrders;
            return baseNum + bugNum;
        }

        void RefreshOrderFinishedCount()
        {
            if( ClientCourtyard.Singleton.selfState == eCourtyardRoomState.SelfOutRoom )
            {
                // Counts finished orders from OrderListInfo; 3 finished against a total of 7 shows
                // "3/7".
                IEnumerable<DBHomeOrder> orderlist = ClientCourtyard.Singleton.OrderListInfo().Where(s => s.m_nState == (uint)eCourtyardOrderState.eCourtyardOrderState_Finished);
                title.text = Localization.Get("本周完成订单");
                string lbl1 = orderlist.ToList().Count.ToString();
                string lbl2 = CurrentTotalOrderCountCanBeCompleted().ToString();
                totalProgress.text = string.Format("{0}/{1}", lbl1, lbl2);
                btn_add.SetActive(true);
            }

            // While visiting, the label shows help count against the daily limit, and the add
            // button, which opens the buy-times window, is hidden.
            if( ClientCourtyard.Singleton.selfState == eCourtyardRoomState.OtherOutRoom )
            {
                title.text = Localization.Get("今日帮忙次数");
                string lbl1 = ClientCourtyard.Singleton.self_OrderHelpTimes.ToString();
                string lbl2 = Config_t_home_constant.Singleton.Array[0].f_DailyHelpNum.ToString();
                totalProgress.text = string.Format("{0}/{1}", lbl1, lbl2);
                btn_add.SetActive(false);
            }
        }

        void RefreshOrderCtrl()
        {
            if( ClientCourtyard.Singleton.selfState == eCourtyardRoomState.SelfOutRoom )
            {
                SortOrderList(currentLevel);
                RefreshOrderList(currentLevel);
                if( ClientCourtyard.Singleton.m_orderList.Count > 0 )
                {
                    order_Detail.orderName.text = orderList[0].m_OrderName.text;
                    order_Detail.LoadOrderInfo(ClientCourtyard.Singleton.m_orderList[0]);
                }
            }

            if( ClientCourtyard.Singleton.selfState == eCourtyardRoomState.OtherOutRoom )
            {
                List<DBHomeOrder> orderlistinfo = new List<DBHomeOrder>();
                if( ClientCourtyard.Singleton.m_mapOrder_other != null )
                {
                    orderlistinfo = ClientCourtyard.Singleton.m_mapOrder_other.Values.ToList();
                }
                RefreshOtherOrderList(orderlistinfo);
            }
            RefreshOrderFinishedCount();
            // The selection highlight is cleared even though the detail is reloaded with the first
            // order.
            ClearSelectEffect();
            RefreshNPCChat();
        }

        /// <summary>
        /// 排序订单
        /// </summary>
        void SortOrderList(byte currentLevel)
        {
            // Finds the slot count for the level: the level is capped at the highest unlock level,
            // then decreased until some row unlocks at exactly that level, and the largest
            // f_OrderID of those rows is taken.
            byte MAXlv = (byte)Config_t_home_order_number.Singleton.Array.Max(x => x.f_HomeLevelOfUnlock);
            if( currentLevel >= MAXlv )
                currentLevel = MAXlv;
            uint orderCount = 2;
            bool isFind = true;
            byte _currentLevel = currentLevel;
            // Example: rows unlocking at 1, 1, 3 and 5 with IDs 1 to 4 and level 4; no row unlocks
            // at 4, so 3 is tried and orderCount becomes 3.
            while( isFind )
            {
                IEnumerable<uint> ieDBHomeOrderCounts = Config_t_home_order_number.Singleton.Array.Where(s => s.f_HomeLevelOfUnlock == _currentLevel).OrderByDescending(s => s.f_OrderID).Select(s => s.f_OrderID);
                if( ieDBHomeOrderCounts.ToList().Count == 0 )
                {
                    _currentLevel = (byte)(_currentLevel - 1);
                }
                else
                {
                    isFind = false;
                    orderCount = ieDBHomeOrderCounts.ToList()[0];
                }
            }

            m_orderList = ClientCourtyard.Singleton.OrderListInfo();
            // With fewer Normal orders than slots, all orders are kept, with lower state values
            // first and newer update times first within a state; otherwise only Normal orders are
            // kept.
            if( m_orderList.Count(x => x.m_nState == (uint)eCourtyardOrderState.eCourtyardOrderState_Normal) < orderCount )
            {
                IEnumerable<DBHomeOrder> iemDBHomeOrder = m_orderList.OrderBy(s => s.m_nState).ThenByDescending(s => s.m_nUpdateTime);
                ClientCourtyard.Singleton.m_orderList = iemDBHomeOrder.ToList();
                return;
            }
            IEnumerable<DBHomeOrder> iemDBHomeOrder2 = m_orderList.Where(s => s.m_nState == (uint)eCourtyardOrderState.eCourtyardOrderState_Normal);
            ClientCourtyard.Singleton.m_orderList = iemDBHomeOrder2.ToList();
        }

        void ClearSelectEffect()
        {
            foreach( var v in orderList )
            {
                v.selectedEffect.SetActive(false);
            }
        }

        // NPC对话
        void RefreshNPCChat()
        {

            if( ClientCourtyard.Singleton.selfState == eCourtyardRoomState.SelfOutRoom )
            {
                // Reads the unsorted m_mapOrder: any Normal order picks the Order_Normal line, and
                // none picks Order_All_Complete.
                if( ClientCourtyard.Singleton.m_mapOrder.Values.Count(x => x.m_nState == (uint)eCourtyardOrderState.eCourtyardOrderState_Normal) != 0 )
                {
                    SetNPCChat(eCourtyardShopNpcChat.Order_Normal);
                }
                else
                {
                    SetNPCChat(eCourtyardShopNpcChat.Order_All_Complete);
                }
            }

            if( ClientCourtyard.Singleton.selfState == eCourtyardRoomState.OtherOutRoom )
            {
                // A null map for the visited home counts as having no Normal orders.
                if( ClientCourtyard.Singleton.m_mapOrder_other != null && ClientCourtyard.Singleton.m_mapOrder_other.Values.Count(x => x.m_nState == (uint)eCourtyardOrderState.eCourtyardOrderState_Normal) != 0 )
                {
                    SetNPCChat(eCourtyardShopNpcChat.Order_Visit);
                }
                else
                {
                    SetNPCChat(eCourtyardShopNpcChat.Order_Visit_Complete);
                }
            }
        }

        void SetNPCChat(eCourtyardShopNpcChat state)
        {
            Item_t_home_npc item = Config_t_home_npc.Singleton.GetHomeNpc((uint)state);
            // If no NPC row exists for the state, the previous chat text stays.
            if( item != null )
            {
                lbl_NPC_Chat.text = item.f_Chat;
            }
        }
        #endregion
    }
}
