/*
 * Shows a popup that lists home friends for help with a single courtyard order, drawing the rows
 * through a wrap-content helper that recycles a fixed set of cells. OnShowWnd takes the friend
 * list from the window data, prepares the cells once and sets the scroll range to the list length.
 * The chosen friend IDs live in ClientCourtyard's selected_playerID, which InitWndOnStart creates,
 * OnClickBtnOk sends with order_singleID_help and the player's RoleID, and CloseWnd empties.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class  UI_Courtyard_Order_Help_PlayerList:UI_PopupWnd
    {
        [SerializeField]
        private UITextureEx bg;
        
        [SerializeField]
        private UIWrapContentHelper m_WrapContentHelp;
        
        [SerializeField]
        private GameObject m_player_cell;
        private List<HomeFriendsInfo> playerList;
        public List<HomeFriendsInfo> playerListInfo { get; set; } 


        protected override void SetWndFlag()
        {
            
            m_UIID = UIFlag.ui_courtyard_order_help_playerList;
        }
        
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            //初始item回调事件
            m_WrapContentHelp.onInitItem = OnInitializeItem;
        }
        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            bg.SetMainTexture("CommonTex", "panel_bg_new_big", true, false, false);
            CSingleton<ClientCourtyard>.Singleton.selected_playerID=new List<uint>();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ExData must be a List<HomeFriendsInfo>, because any other type gives null here and
            // the Count call below needs a list.
            playerList = wndData.ExData as List<HomeFriendsInfo>;
            CSingleton<ClientCourtyard>.Singleton.m_playerList.Clear();

            
                //初始化item
            InitItemPrefab();
           
            
            //刷新item
            m_WrapContentHelp.SetItemRange(playerList.Count);
            m_WrapContentHelp.ResetPanelAndClildPos();
        }

        private List<UI_Cell_Order_Player> m_PlayerOrderList = new List<UI_Cell_Order_Player>();
        private void InitItemPrefab()
        {
            // Cells are built only the first time the window is shown. m_PlayerOrderList keeps the
            // same order as cell_list, so a wrapIndex from the helper selects the matching cell
            // component.
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                List<GameObject> cell_list = m_WrapContentHelp.PrepareCell(m_player_cell);
                for (int i = 0, imax = cell_list.Count; i < imax; i++)
                {
                    m_PlayerOrderList.Add(cell_list[i].GetComponent<UI_Cell_Order_Player>());    
                }
                
            }
        }
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex,int maxIndex)
        {
            // Each recycled cell receives the visible index range and the whole friend list, not a
            // single entry.
            m_PlayerOrderList[wrapIndex].InitData(minIndex,maxIndex,playerList);
        }
        protected override void OnClickBtnOk(GameObject go)
        {
            if(CSingleton<ClientCourtyard>.Singleton.selected_playerID.Count==0)
            {
               UIMessageMgr.ShowMessageTips(Localization.Get("您还没有选择求助对象")); 
               return;
            }
            
            // The IDs are copied because CloseWnd, called right after the request, clears
            // selected_playerID, and that would also empty the list handed to the request if it
            // were passed directly.
            List<uint> good = new List<uint>();
            foreach (var i in CSingleton<ClientCourtyard>.Singleton.selected_playerID)
            {
                good.Add(i);
            }
            CSingleton<ClientCourtyard>.Singleton.RequestHelpSingleOrder(CSingleton<ClientCourtyard>.Singleton.order_singleID_help,
                CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, good);
            CloseWnd();
        }
        protected override void CloseWnd()
        {
            // Clearing here means the next opening starts with no friends selected, since
            // InitWndOnStart does not run again for a window that is only reshown.
            CSingleton<ClientCourtyard>.Singleton.selected_playerID.Clear();
            base.CloseWnd();
        }
    }
}
