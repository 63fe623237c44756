/*
 * Side panel that lists other players' courtyards under three tabs: Friend, Idle and Home. A tab
 * click asks ClientCourtyard for that list, and ReSetData takes the reply: it highlights the tab,
 * sorts the players by home level and sizes the wrapped scroll list. InitItemPrefab builds a fixed
 * pool of UI_Cell_Player cells once, and OnInitializeItem fills a pooled cell from m_listFriends.
 * The panel slides in and out on tweens, driven by the toggle button or by a click on the
 * container.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Courtyard_Playerlist : UIWndBase
    {
        [SerializeField] UIWidget container;
        [SerializeField] UISprite m_FriendIcon;
        [SerializeField] UILabel m_FriendLabel;
        [SerializeField] UISprite m_IdleIcon;
        [SerializeField] UILabel m_IdleLabel;
        [SerializeField] UISprite m_RoomPlayerIcon;
        [SerializeField] UILabel m_RoomPlayerLabel;
        [SerializeField] UITweener m_tweenRoot;
        [SerializeField] GameObject m_player_cell;
        [SerializeField] GameObject m_btn_playerlist;
        [SerializeField] UIWrapContentHelper m_WrapContentHelp;
        /// <summary>
        /// Pool of cell components in the same order as the cells PrepareCell made, so wrapIndex
        /// indexes it directly.
        /// </summary>
        List<UI_Cell_Player> m_Friendlist = new List<UI_Cell_Player>();
        /// <summary>
        /// Label color of the tabs that are not selected; the selected tab's label is white.
        /// </summary>
        Color unChooseColor = new Color(97f / 255, 143f / 255, 233f / 255);
        /// <summary>
        /// Replaced by each reply and sorted in place; the cells read rows from this list.
        /// </summary>
        public List<HomeFriendsInfo> m_listFriends = new List<HomeFriendsInfo>();
        /// <summary>
        /// Starts false, but InitWndOnAwake calls the toggle once, so the panel begins open with
        /// this flag true.
        /// </summary>
        bool isPanelOpen = false;
        /// <summary>
        /// The tab of the last list received; clicking this same tab again sends no request.
        /// </summary>
        EHomePlayerType curState = EHomePlayerType.EHomePlayerType_Friend;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_playerlist;
        }

        public override void InitWndOnAwake()
        {
            UIEventListener.Get(m_btn_playerlist).onClick = OnClickShowFriendList;
            UIEventListener.Get(container.gameObject).onClick = OnClickContainer;
            UIEventListener.Get(m_FriendIcon.gameObject).onClick = OnClickFriend;
            UIEventListener.Get(m_IdleIcon.gameObject).onClick = OnClickIdle;
            UIEventListener.Get(m_RoomPlayerIcon.gameObject).onClick = OnClickRoomPlayer;
            // With isPanelOpen still false, this plays the open tweens and broadcasts
            // str_CourtyardCloseMap.
            OnClickShowFriendList(null);
            m_WrapContentHelp.onInitItem = OnInitializeItem;
            InitItemPrefab();
            // The first load asks for the Friend list; the reply arrives later in ReSetData.
            CSingleton<ClientCourtyard>.Singleton.SendGetPlayerInfo(EHomePlayerType.EHomePlayerType_Friend, ReSetData);
            // Keeps the left-anchored panel inside the device safe area.
            SafeArea.AddComponent(transform.Find("Panel_5/Anchor_CL"), ESafeArea.Left);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Both messages show or hide only the toggle button, not the panel itself.
            Messenger<bool>.AddListener("str_OpenCourtyardMainUI", SetPlayerListBtnShow);
            Messenger<bool>.AddListener("OnChangeUIDisplayState", OnUIDisplayState);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<bool>.RemoveListener("str_OpenCourtyardMainUI", SetPlayerListBtnShow);
            Messenger<bool>.RemoveListener("OnChangeUIDisplayState", OnUIDisplayState);
        }

        void SetPlayerListBtnShow(bool x)
        {
            m_btn_playerlist.SetActive(x);
        }
        void OnUIDisplayState(bool x)
        {
            m_btn_playerlist.SetActive(x);
        }



        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
        }

        void InitItemPrefab()
        {
            // The helper records that its cells exist, so a second call adds no duplicate cells to
            // m_Friendlist.
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                List<GameObject> allItems = m_WrapContentHelp.PrepareCell(m_player_cell);
                for (int i = 0, imax = allItems.Count; i < imax; ++i)
                {
                    m_Friendlist.Add(allItems[i].GetComponent<UI_Cell_Player>());
                    // Cells stay hidden until a list reply gives them data.
                    m_Friendlist[i].HideItem();
                }
            }
        }

        //重置数据
        void ReSetData(GameMsg_S2C_GetHomePlayerListRes res)
        {
            // The highlight follows the type in the reply, not the clicked tab, so curState
            // changes only once data comes back.
            ChangeBtnState(res.m_nType);
            m_listFriends = res.m_listIdl;
            // Negating CompareTo sorts by home level from high to low, so levels 3, 8, 5 become 8,
            // 5, 3. List.Sort is not stable, so players with equal levels keep no fixed order.
            m_listFriends.Sort((HomeFriendsInfo a, HomeFriendsInfo b) =>
            {
                return -a.m_nFriendHomeLevel.CompareTo(b.m_nFriendHomeLevel);
            });
            // Tells the wrapped list how many rows there are, then resets the panel and cell
            // positions.
            m_WrapContentHelp.SetItemRange(m_listFriends.Count);
            m_WrapContentHelp.ResetPanelAndClildPos();
        }

        void ChangeBtnState(byte m_nType)
        {
            // The byte from the reply is cast straight to the enum; a value that matches no tab
            // highlights no tab.
            curState = (EHomePlayerType)m_nType;

            // A tab that matches curState shows btn_select2 with white text; every other tab shows
            // btn_select1 with unChooseColor.
            m_IdleIcon.spriteName  = curState == EHomePlayerType.EHomePlayerType_Idle ? "btn_select2" : "btn_select1";
            m_IdleLabel.color      = curState == EHomePlayerType.EHomePlayerType_Idle ? Color.white : unChooseColor;

            m_FriendIcon.spriteName  = curState == EHomePlayerType.EHomePlayerType_Friend ? "btn_select2" : "btn_select1";
            m_FriendLabel.color      = curState == EHomePlayerType.EHomePlayerType_Friend ? Color.white : unChooseColor;

            m_RoomPlayerIcon.spriteName  = curState == EHomePlayerType.EHomePlayerType_Home ? "btn_select2" : "btn_select1";
            m_RoomPlayerLabel.color      = curState == EHomePlayerType.EHomePlayerType_Home ? Color.white : unChooseColor;
        }

        void OnClickShowFriendList(GameObject go)
        {
            // When closed, the panel opens after broadcasting str_CourtyardCloseMap; when open,
            // both tweens play backward.
            if (isPanelOpen)
            {
                m_tweenRoot.PlayReverse();
                m_btn_playerlist.GetComponent<TweenPosition>().PlayReverse();
            }
            else
            {
                Common.Messenger.Messenger.Broadcast("str_CourtyardCloseMap");
                m_tweenRoot.PlayForward();
                m_btn_playerlist.GetComponent<TweenPosition>().PlayForward();
            }
            // The sprite and the container are set from the flipped flag, so they match the new
            // state.
            isPanelOpen = !isPanelOpen;
            m_btn_playerlist.GetComponent<UISprite>().spriteName = isPanelOpen ? "btn_close_playerlist" : "btn_open_playerlist";
            container.gameObject.SetActive(isPanelOpen);
        }

        /// <summary>
        /// Always closes the panel, without the toggle's check and without a broadcast.
        /// </summary>
        void OnClickContainer(GameObject go)
        {
            m_tweenRoot.GetComponent<UITweener>().PlayReverse();
            m_btn_playerlist.GetComponent<TweenPosition>().PlayReverse();
            m_btn_playerlist.GetComponent<UISprite>().spriteName = "btn_open_playerlist";
            container.gameObject.SetActive(false);
            isPanelOpen = false;

        }

        void OnClickFriend(GameObject go)
        {
            // Clicking the active tab does nothing; any other tab sends a request, and ReSetData
            // moves the highlight.
            if (curState == EHomePlayerType.EHomePlayerType_Friend)
                return;
            CSingleton<ClientCourtyard>.Singleton.SendGetPlayerInfo(EHomePlayerType.EHomePlayerType_Friend, 
                ReSetData);
        }

        void OnClickRoomPlayer(GameObject go)
        {
            if (curState == EHomePlayerType.EHomePlayerType_Home)
                return;
            CSingleton<ClientCourtyard>.Singleton.SendGetPlayerInfo(EHomePlayerType.EHomePlayerType_Home, ReSetData);
        }

        void OnClickIdle(GameObject go)
        {
            if (curState == EHomePlayerType.EHomePlayerType_Idle)
                return;
            CSingleton<ClientCourtyard>.Singleton.SendGetPlayerInfo(EHomePlayerType.EHomePlayerType_Idle, ReSetData);
        }

        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex picks the pooled cell; the index range, the whole list and this window are
            // passed on to it.
            m_Friendlist[wrapIndex].InitData(minIndex, maxIndex, m_listFriends,this);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
    }
}
