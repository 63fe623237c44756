/*
 * Runs a slide-in side panel of the chat window that lists players under one of seven tabs and
 * opens a per-player action popup. OnShow subscribes to the friend messages once and plays the
 * opening tween. When the tween finishes, ShowCell rebuilds listFriendInfo for curTag, waiting on
 * the recent-dance request if needed, and passes the count to a scroll list wrapper whose cells
 * read their entries through OnItemRefresh. Clicking a cell calls CellClickOpenExtendPanel, and
 * the popup calls back into the PanelClick methods. The close button reverses the tween, and
 * OnHide then unsubscribes, drops the cached lists and deactivates the panel.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;
using System.Collections;

namespace Modules.UI
{
    public class UI_ChatExtend : MonoBehaviour
    {
        /// <summary>
        /// The values match the seven check boxes wired in Awake; Lover is 0 and the rest follow in
        /// order, so Master is 6.
        /// </summary>
        public enum ChatExtendTag
        {
            Lover = 0,
            Friend,
            Group,
            Family,
            Attention,
            Dancin,
            Master,
        }

        /// <summary>
        /// The tab whose list ShowCell builds; OnShow and OnHide both reset it to Friend.
        /// </summary>
        private ChatExtendTag curTag = ChatExtendTag.Friend;
        private List<FriendInfo> listFriendInfo = new List<FriendInfo>();
        /// <summary>
        /// Clip regions for cellView's panel. OnShow uses this one, with a 346 background, when the
        /// master tab is shown, and PanelClippingSmall, with a 300 background, otherwise. The two
        /// differ in the second and fourth components (178/325 vs 198/274).
        /// </summary>
        private Vector4 PanelClipping = new Vector4(150, 178, 295, 325); //分别为绝对偏移左下右上
        private Vector4 PanelClippingSmall = new Vector4(150, 198, 295, 274); //分别为绝对偏移左下右上

        [SerializeField] private SuperScrollListWrapper superScrollListWrapper;
        /// <summary>
        /// False until ShowCell first spawns the cells; later passes only resize the existing list.
        /// </summary>
        private bool isFirst = false;

        [SerializeField] private GameObject playerPrefab;
        [SerializeField] private UICheckBox loverTag;
        [SerializeField] private UICheckBox friendTag;
        [SerializeField] private UICheckBox groupTag;
        [SerializeField] private UICheckBox familyTag;
        [SerializeField] private UICheckBox attentionTag;
        [SerializeField] private UICheckBox masterTag;
        [SerializeField] private UICheckBox dancinTag;
        [SerializeField] private GameObject btnClose;
        [SerializeField] private UI_ChatExtendPanelCtrl extendPanelCtrl;
        [SerializeField] private TweenPosition tp_Root;

        [SerializeField]
        private UIScrollView cellView;
        [SerializeField]
        private UIGrid checkBoxGrid;
        [SerializeField]
        private UISprite spriteBg;

        void Awake()
        {
            loverTag.onChange = OnChangeLover;
            friendTag.onChange = OnChangeFriend;
            groupTag.onChange = OnChangeGroup;
            familyTag.onChange = OnChangeFamily;
            attentionTag.onChange = OnChangeAttention;
            dancinTag.onChange = OnChangeDancin;
            masterTag.onChange = OnChangeMaster;

            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;
            cellView.onDragStarted += OnCellViewDragStarted;
            cellView.onDragFinished += OnCellViewDragFinished;

            // Cells ask OnItemRefresh for their data by index, so listFriendInfo must hold at
            // least as many entries as the count last passed to SpawnNewList or Resize.
            superScrollListWrapper.SetRefreshCallback(OnItemRefresh);
        }

        void OnItemRefresh(GameObject go, int index)
        {
            // Turning the cell off and on around OnShow puts it through Unity's disable and enable
            // on every refresh, not only when it is first spawned.
            go.SetActive(false); //用于UI_OpenAnim
            go.GetComponent<UI_Cell_ChatExtendPlayer>().OnShow(listFriendInfo[index], this);
            go.SetActive(true);  //用于UI_OpenAnim
        }

        private void OnCellViewDragStarted()
        {

        }
        private void OnCellViewDragFinished()
        {

        }

        public void OnShow()
        {
            // chatExtend is fetched here, so OnOpenUIAnimFinished and OnClickBtnClose rely on
            // OnShow having run first.
            chatExtend = gameObject.GetComponent<UIPanel>();
            isNeedHideEmptyMask = false;
            isNeedHideMsgWait = false;
            //打开界面时添加监听
            if (!isAddListener)
            {
                // isAddListener also gates OpenUIAnim. Calling OnShow again before OnHide resets
                // the tab without replaying the slide-in or subscribing twice.
                isAddListener = true;
                Messenger<List<FriendInfo>>.AddListener("OnFriendGetRecentlyDanceSuc", OnGetRecentlyDanceSuc);
                Messenger<string>.AddListener("OnFriendGetRecentlyDanceFail", OnGetRecentlyDanceFail);
                Messenger<uint>.AddListener("OnFriendAcceptApplySuc", OnFriendAcceptApplySuc);
                // Soft clipping stays on while the panel slides in; OnOpenUIAnimFinished switches
                // it to ConstrainButDontClip.
                chatExtend.clipping = UIDrawCall.Clipping.SoftClip;
                OpenUIAnim();
            }
            //重置对应页签
            curTag = ChatExtendTag.Friend;
            friendTag.Set(true, false);
            extendPanelCtrl.OnHide();

            bool hasMaster = CSingleton<ClientMaster>.Singleton.HasMaster;
            masterTag.gameObject.SetActive(hasMaster);
            // masterTag's visibility is set before Reposition, so the grid lays out the tabs with
            // the master tab's new state.
            checkBoxGrid.Reposition();
            spriteBg.height = hasMaster ? 346 : 300;
            cellView.panel.baseClipRegion = hasMaster ? PanelClipping : PanelClippingSmall;
        }

        /// <summary>
        /// Records whether this panel turned on the global empty mask or wait indicator, so OnHide
        /// turns off only what this panel turned on. For example, hiding during a tween leaves
        /// isNeedHideEmptyMask true, and OnHide clears the mask.
        /// </summary>
        bool isNeedHideEmptyMask;//是否要恢复全屏遮罩
        bool isNeedHideMsgWait;//是否要恢复等待提示
        public void OnHide()
        {
            if (isNeedHideEmptyMask)
                UIMessageMgr.ShowMsgEmptyMask(false);
            if (isNeedHideMsgWait)
                UIMessageMgr.ShowMsgWait(false);
            isNeedHideEmptyMask = false;
            isNeedHideMsgWait = false;
            //隐藏界面时移除监听
            if (isAddListener)
            {
                isAddListener = false;
                Messenger<List<FriendInfo>>.RemoveListener("OnFriendGetRecentlyDanceSuc", OnGetRecentlyDanceSuc);
                Messenger<string>.RemoveListener("OnFriendGetRecentlyDanceFail", OnGetRecentlyDanceFail);
                Messenger<uint>.RemoveListener("OnFriendAcceptApplySuc", OnFriendAcceptApplySuc);
            }
            //重置变量
            listFriendInfo = null;
            // Dropping the cached group and recent-dance lists makes the next visit fetch them
            // again.
            listRecentlyInfo = null;
            listGroupInfo = null;
            curTag = ChatExtendTag.Friend;
            // Parks the root at the tween's start so the next OpenUIAnim slides in from the same
            // place.
            tp_Root.cachedTransform.localPosition = tp_Root.from;
            gameObject.SetActive(false);
            extendPanelCtrl.OnHide();
        }

        bool isAddListener;
        private List<FriendInfo> listRecentlyInfo;
        private List<FriendInfo> listGroupInfo;
        private int nowInfoCount = 0;

        private UIPanel chatExtend;
        private void OpenUIAnim()
        {
            gameObject.SetActive(true);
            // Rewinding tweenFactor and position makes PlayForward start from the beginning even
            // after a reverse or interrupted play.
            tp_Root.tweenFactor = 0f;
            tp_Root.cachedTransform.localPosition = tp_Root.from;
            tp_Root.PlayForward();
            tp_Root.SetOnFinished(OnOpenUIAnimFinished);
            isNeedHideEmptyMask = true;
            UIMessageMgr.ShowMsgEmptyMask(true); //点击拦截
        }

        private void OnOpenUIAnimFinished()
        {
            isNeedHideEmptyMask = false;
            chatExtend.clipping = UIDrawCall.Clipping.ConstrainButDontClip; //用于框体效果
            UIMessageMgr.ShowMsgEmptyMask(false); //取消拦截
            // The first list is built only once the panel has reached its place.
            StartCoroutine(ShowCell());
        }

        private void HideUIAnim()
        {
            tp_Root.PlayReverse();
            tp_Root.SetOnFinished(OnHideUIAnimFinished);
            isNeedHideEmptyMask = true;
            UIMessageMgr.ShowMsgEmptyMask(true); //点击拦截
        }

        private void OnHideUIAnimFinished()
        {
            isNeedHideEmptyMask = false;
            UIMessageMgr.ShowMsgEmptyMask(false); //取消拦截
            OnHide();
            // OnHide has just deactivated this panel; the chat window's open-extend button is then
            // shown again.
            var uiChat = UIManager.GetUIWnd(UIFlag.ui_chat) as UI_ChatWnd;
            uiChat.m_BtnOpenExtend.SetActive(true);
        }

        /// <summary>
        /// Each tab handler reacts only when its box becomes checked, so a box turning off starts
        /// no rebuild. Each newly checked tab starts a fresh ShowCell coroutine.
        /// </summary>
        private void OnChangeLover(UICheckBox checkBox)
        {
            if (checkBox.value)
            {
                curTag = ChatExtendTag.Lover;
                StartCoroutine(ShowCell());
            }
        }

        private void OnChangeFriend(UICheckBox checkBox)
        {
            if (checkBox.value)
            {
                curTag = ChatExtendTag.Friend;
                StartCoroutine(ShowCell());
            }
        }

        private void OnChangeGroup(UICheckBox checkBox)
        {
            if (checkBox.value)
            {
                curTag = ChatExtendTag.Group;
                StartCoroutine(ShowCell());
            }
        }

        private void OnChangeFamily(UICheckBox checkBox)
        {
            if (checkBox.value)
            {
                curTag = ChatExtendTag.Family;
                StartCoroutine(ShowCell());
            }
        }

        private void OnChangeAttention(UICheckBox checkBox)
        {
            if (checkBox.value)
            {
                curTag = ChatExtendTag.Attention;
                StartCoroutine(ShowCell());
            }
        }

        private void OnChangeDancin(UICheckBox checkBox)
        {
            if (checkBox.value)
            {
                curTag = ChatExtendTag.Dancin;
                StartCoroutine(ShowCell());
            }
        }

        private void OnChangeMaster(UICheckBox checkBox)
        {
            if (checkBox.value)
            {
                curTag = ChatExtendTag.Master;
                StartCoroutine(ShowCell());
            }
        }

        private void OnClickBtnClose(GameObject go)
        {            
            // Soft clipping is restored before the reverse tween, matching how the panel slid in.
            chatExtend.clipping = UIDrawCall.Clipping.SoftClip; //恢复框体效果
            HideUIAnim();
        }

        /// <summary>
        /// Shows the wait indicator, rebuilds listFriendInfo for curTag, then spawns or resizes the
        /// scroll list with its count. It is a coroutine because the Dancin tab may have to wait
        /// frames for the recent-dance reply.
        /// </summary>
        private IEnumerator ShowCell()
        {
            isNeedHideMsgWait = true;
            UIMessageMgr.ShowMsgWait(true);
            // The previous entries are cleared in place. Group and Dancin append without a null
            // check, so they rely on an earlier pass, such as the Friend pass after opening,
            // having assigned listFriendInfo.
            if (listFriendInfo != null)
                listFriendInfo.Clear();
            if (curTag == ChatExtendTag.Friend)
            {
                // The Friend tab uses a copy of the friend manager's list: ListFriend builds a new
                // list on each call.
                listFriendInfo = CSingleton<ClientFriend>.Singleton.ListFriend;
            }
            else if (curTag == ChatExtendTag.Group)
            {
                // The dance-group list is filled once through the ref argument and reused until
                // OnHide clears it.
                if (listGroupInfo == null)
                    CSingleton<ClientFriend>.Singleton.GetDanceGroupFriendInfo(ref listGroupInfo);
                foreach (var item in listGroupInfo)
                {
                    listFriendInfo.Add(item);
                }
            }
            else if (curTag == ChatExtendTag.Dancin)
            {
                // On a first visit the coroutine suspends here until the success or failure
                // message fills listRecentlyInfo.
                if (listRecentlyInfo == null)
                    yield return StartCoroutine(GetRecentlyDanceData());
                foreach (var item in listRecentlyInfo)
                {
                    listFriendInfo.Add(item);
                }
            }
            else if (curTag == ChatExtendTag.Lover)
            {
                if (!CSingleton<ClientCouple>.Singleton.Single && !CSingleton<ClientCouple>.Singleton.IsMarried) //单身，未结婚
                {
                    if (listFriendInfo == null)
                        listFriendInfo = new List<FriendInfo>();
                    // The lover entry is added only while Single and IsMarried are both false.
                    // Once IsMarried is true, the same LoverFriend entry appears under Family
                    // instead.
                    listFriendInfo.Add(CSingleton<ClientFriend>.Singleton.LoverFriend);
                }
            }
            else if (curTag == ChatExtendTag.Family)
            {
                if (CSingleton<ClientCouple>.Singleton.IsMarried)
                {
                    if (listFriendInfo == null)
                        listFriendInfo = new List<FriendInfo>();
                    listFriendInfo.Add(CSingleton<ClientFriend>.Singleton.LoverFriend);
                }
            }
            else if (curTag == ChatExtendTag.Master)
            {
                if (CSingleton<ClientMaster>.Singleton.HasMaster)
                {
                    var masterInfo = CSingleton<ClientMaster>.Singleton.MasterInfo;
                    if (listFriendInfo == null)
                        listFriendInfo = new List<FriendInfo>();
                    foreach (var item in masterInfo.m_mapPlayer)
                    {
                        if (item.Key != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID) // 过滤掉自身
                        {
                            // Each other member becomes a new FriendInfo; for example, a map
                            // holding the player and two others yields two rows.
                            FriendInfo temp = new FriendInfo(item.Value.m_nBase.basePlayer);
                            listFriendInfo.Add(temp);
                        }
                    }
                }
            }
            nowInfoCount = listFriendInfo.Count;
            UIMessageMgr.ShowMsgWait(false);
            isNeedHideMsgWait = false;
            // The first pass creates the cells from playerPrefab; later passes keep them and
            // change only the count. For example, switching from 12 friends to 3 group members
            // resizes the list to 3.
            if (!isFirst)
            {
                superScrollListWrapper.SpawnNewList(playerPrefab, listFriendInfo.Count, 0);
                isFirst = true;
            }
            else
            {
                superScrollListWrapper.Resize(listFriendInfo.Count);
            }
        }

        /// <summary>
        /// Sends the recent-dance request, then checks once per frame. The failure handler stores
        /// an empty list, so a failed request also ends the wait and leaves the tab empty.
        /// </summary>
        private IEnumerator GetRecentlyDanceData()
        {
            CSingleton<ClientFriend>.Singleton.GetRecentlyDance();
            while (listRecentlyInfo == null)
            {
                yield return null;
            }
        }

        private void OnGetRecentlyDanceSuc(List<FriendInfo> list)
        {
            // The result is kept until OnHide, so revisiting the tab reuses it without a new
            // request.
            listRecentlyInfo = list;
        }

        private void OnGetRecentlyDanceFail(string strError)
        {
            // The error string is used as a localization key before it is shown.
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(strError));
            listRecentlyInfo = new List<FriendInfo>();
        }

        /// <summary>
        /// 点击Cell打开ExtendPanel
        /// </summary>
        /// <param name="info"></param>
        /// <param name="pos"></param>
        public void CellClickOpenExtendPanel(FriendInfo info, Vector3 pos)
        {
            // Ignores the click while a dance window or dance logic is active, while the player's
            // own role is in blessing, or when the row is the player's own. pos places the popup.
            if ((UIManager.IsUIShowing(UIFlag.ui_dance) || Common.AppInterface.DanceModule.DanceLogic != null || CSingleton<ClientDanceRegiment>.Singleton.CheckIsBlessingByRoleId(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)) //地图跳舞时
                || info.RoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                return;
            }

            extendPanelCtrl.OnShow(pos, info, this);
        }

        /// <summary>
        /// 点击ExtendPanel发送聊天
        /// </summary>
        /// <param name="info"></param>
        public void PanelClickFriendChat(OtherPlayerInfo info)
        {
            // Online status comes from UI_ExpressLoveWnd.IsOnline; an offline player gets a
            // message box and no chat window.
            if (!UI_ExpressLoveWnd.IsOnline(info.RoleID))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Chat_Priv_NotOnLine"));
            }
            else
            {
                ClientData.ChatParam param = new ClientData.ChatParam(info.RoleID, info.Name, info.VipLevel, info.IsHideVIP, info.RoleSex, false);
                // The private chat window is opened by broadcast, so whatever listens for
                // OnShowPrivChatWnd handles it.
                Messenger<ClientData.ChatParam>.Broadcast("OnShowPrivChatWnd", param);
            }
        }

        /// <summary>
        /// 点击ExtendPanel发起添加好友
        /// </summary>
        /// <param name="info"></param>
        public void PanelClickAddFriend(OtherPlayerInfo info)
        {
            // Sends the application only; the Friend tab refreshes later, when
            // OnFriendAcceptApplySuc fires.
            CSingleton<ClientFriend>.Singleton.FriendApply(info.RoleID, info.RoleSex, info.Name);
        }

        /// <summary>
        /// 好友添加成功后刷新
        /// </summary>
        /// <param name="roleID"></param>
        private void OnFriendAcceptApplySuc(uint roleID)
        {
            // The role ID is not read: any accepted application rebuilds the whole list, and only
            // while the Friend tab is active.
            if (curTag == ChatExtendTag.Friend)
                StartCoroutine(ShowCell());
        }

        /// <summary>
        /// 点击ExtendPanel发起示爱
        /// </summary>
        /// <param name="info"></param>
        public void PanelClickConfess(OtherPlayerInfo info)
        {
            // Opens the express-love window only for an online player whose IsSingle is set;
            // otherwise a tip names the check that failed.
            if (UI_ExpressLoveWnd.IsOnline(info.RoleID))
            {
                if (info.IsSingle)
                {
                    UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_express_love, UIFlag.ui_society
                        , false, info.RoleID, UIFlag.none);
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("此好友不是单身"));
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家不在线"));
            }
        }

        /// <summary>
        /// 点击ExtendPanel进入玩家详情
        /// </summary>
        /// <param name="info"></param>
        public void PanelClickShowPlayerInfo(OtherPlayerInfo info)
        {            
            UI_OtherPlayerInfoNewWnd.Create(UIFlag.ui_chat, info.RoleID, UIFlag.none);
            // The chat window's root is hidden after the other-player window is created from it.
            UIManager.GetUIWnd(UIFlag.ui_chat).SetActiveByRoot(false);
        }

        /// <summary>
        /// 点击ExtendPanel赠送礼物
        /// </summary>
        /// <param name="info"></param>
        public void PanelClickSendPresent(OtherPlayerInfo info)
        {
            // Opens the gift window for an online player only, passing the target's role ID and
            // name; offline players get a tip instead.
            if (UI_ExpressLoveWnd.IsOnline(info.RoleID))
            {
                var temp = new UI_PresentGiftWnd.Content(info.RoleID, info.Name, null);
                UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_present_gift, UIFlag.ui_society, false, temp, UIFlag.none);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家不在线"));
            }
        }

        /// <summary>
        /// 寻找玩家（功能未开放）
        /// </summary>
        /// <param name="info"></param>
        public void PanelClickFindTa(OtherPlayerInfo info)
        {
            UIMessageMgr.ShowSystemUnopenedMsgTip();
        }
    }
}
