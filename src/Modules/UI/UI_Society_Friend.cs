/*
 * Drives a social panel with five collapsible title tabs: friends, lover, dance group, recently
 * danced players and blacklist. Show registers Messenger listeners, builds the pooled cells once,
 * fills the count labels and waits for the recently-danced result before it either reloads the
 * open tab or opens the friend tab. A title click while a list is open first folds it with tweens,
 * and OnFoldCellFinished then unfolds the requested tab. UnfoldCell loads that tab's list through
 * GetData, pushes the lower titles down and grows the list panel, while the wrap helper fills
 * cells through OnInitializeItem. Server replies arrive as Messenger events that refresh labels or
 * reload the list, and Hide resets the state and unregisters them.
 */
#region Modules
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Messenger;
using UnityEngine;

#endregion


namespace Modules.UI
{
    public class UI_Society_Friend : MonoBehaviour
    {
        /// <summary>
        /// Parent of the whole panel; Show activates it and Hide deactivates it.
        /// </summary>
        [SerializeField] private GameObject m_Root;

        [SerializeField]
        private GameObject m_BtnAddFriend;
        [SerializeField]
        private GameObject m_RemoveFriends;

        [SerializeField]
        private GameObject m_BtnFriend;
        [SerializeField] private GameObject m_BtnLover;
        [SerializeField] private GameObject m_BtnGroup;
        [SerializeField] private GameObject m_BtnBlackList;

        [SerializeField]
        private GameObject m_NoFriend;
        [SerializeField] private GameObject m_NoLover;
        [SerializeField] private GameObject m_NoGroup;
        [SerializeField] private GameObject m_NoRecentlyPlay;
        [SerializeField] private GameObject m_NoBlackPlayer;

        [SerializeField]
        private GameObject m_BtnRecentlyPlay;   //最近游玩

        [SerializeField]
        private UILabel m_LabelFriendCount;
        [SerializeField] private UILabel m_LabelLoverCount;
        [SerializeField] private UILabel m_LabelGroupCount;
        [SerializeField] private UILabel m_LabelDanceCount;
        [SerializeField] private UILabel m_LabelBlackCount;

        /// <summary>
        /// Seconds for the fold tweens: title buttons return to their start positions and the list
        /// panel shrinks.
        /// </summary>
        [SerializeField]
        [Range(0.1f, 1f)]
        private float m_FoldDuration = 0.15f;
        /// <summary>
        /// Seconds for the unfold tweens: titles below the opened tab move down and the list panel
        /// grows.
        /// </summary>
        [SerializeField] [Range(0.1f, 1f)] private float m_UnfoldDuration = 0.25f;
        /// <summary>
        /// Used twice: as the full height of the opened list panel and as the distance each lower
        /// title moves down. With 436, a title whose start y is 100 moves to -336.
        /// </summary>
        [SerializeField] private int m_OffsetY = 436;
        /// <summary>
        /// Start positions of the five titles, in order friend, lover, group, recently played,
        /// blacklist; filled in Start and used as targets by FoldCell and UnfoldCell.
        /// </summary>
        private Vector3[] m_OriginTitlePos;
        /// <summary>
        /// Tab to open once the fold tween ends; -1 until the first fold request, and it is never
        /// reset afterwards.
        /// </summary>
        private int m_UnfoldIndex = -1;

        [SerializeField]
        private UIPanel m_Panel_Title;
        [SerializeField] private UIPanel m_Panel_Cell;
        [SerializeField] private UIWidget m_PanelPos;

        [SerializeField] private GameObject[] m_Arrows;
        [SerializeField] private Transform[] m_TitleTopPos;

        [SerializeField]
        private GameObject m_Prefab_Cell;
        [SerializeField] private UIWrapContentHelper m_CellContent;
        [SerializeField] private UI_Society_Model m_ModelCtrl;
        [SerializeField] private GameObject m_CellBg; //cell背景
        /// <summary>
        /// True while a tab's list is open or opening; the title click handlers use it to choose
        /// between folding and unfolding.
        /// </summary>
        private bool m_IsUnfoldList;
        private bool m_WrapEnable;

        /// <summary>
        /// Index of the current tab, 0 to 4, or -1 before any tab is opened. Casting it through
        /// byte to the tag enum turns -1 into 255.
        /// </summary>
        private int m_CurrentIndex = -1;
        /// <summary>
        /// Role shown by the model view and highlighted in the cells; 0 means nothing is selected.
        /// </summary>
        private uint m_CurrentSelectRoleID;

        /// <summary>
        /// Pooled cell components, indexed by the wrapIndex that the wrap helper passes to
        /// OnInitializeItem.
        /// </summary>
        private List<UI_Cell_FriendInfo> m_ListCell = new List<UI_Cell_FriendInfo>();
        /// <summary>
        /// List behind the visible cells. GetData may point it at the client's own friend,
        /// blacklist, group or recent list rather than a copy, so sorting or clearing it acts on
        /// that list.
        /// </summary>
        private List<ClientData.FriendInfo> m_ListInfo = new List<ClientData.FriendInfo>();
        /// <summary>
        /// Stays null until the recently-danced reply arrives; GetRecentlyDanceData waits on that.
        /// </summary>
        private List<ClientData.FriendInfo> m_ListRecentlyInfo; // 最近跳舞数据 可以获取好友，非好友
        private List<ClientData.FriendInfo> m_ListLover; //情侣数据 可以获取好友，非好友
        private List<ClientData.FriendInfo> m_ListGroupInfo;
        /// <summary>
        /// Number of entries in m_ListInfo when GetData last ran; OnInitializeItem hides cells at
        /// or past it.
        /// </summary>
        private int nowInfoCount;
        /// <summary>
        /// True while the Messenger listeners are registered, so each add or remove happens only
        /// once.
        /// </summary>
        private bool isShow;

        private bool SyncLoverDataFinished = false; // 同步情侣数据是否完成

        /// <summary>
        /// Sets up the title and action button click handlers and the wrap helper callback once,
        /// before any Show.
        /// </summary>
        private void Awake()
        {
            UIEventListener.Get(m_BtnAddFriend).onClick = OnClickShowSearchFriend;
            UIEventListener.Get(m_RemoveFriends).onClick = OnClickRemoveFriends;
            UIEventListener.Get(m_BtnFriend).onClick = OnClickBtnFriend;
            UIEventListener.Get(m_BtnLover).onClick = OnClickBtnLover;
            UIEventListener.Get(m_BtnGroup).onClick = OnClickBtnGroup;
            UIEventListener.Get(m_BtnRecentlyPlay).onClick = OnClickBtnRecentlyPlay;
            UIEventListener.Get(m_BtnBlackList).onClick = OnClickBtnBlack;

            m_CellContent.onInitItem = OnInitializeItem;
        }

        /// <summary>
        /// Offers batch deletion only if at least one friend exists; the selection window calls
        /// DeleteFriends with the friends that were picked.
        /// </summary>
        private void OnClickRemoveFriends(GameObject go)
        {
            if (ClientData.ClientFriend.Singleton.NoneFriend)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前没有任何好友"));
            }
            else
            {
                UI_SelectFriendWnd.Create(Localization.Get("删除"), DeleteFriends);
            }
        }

        /// <summary>
        /// Converts the picked entries to role IDs and passes them to the public overload, which
        /// enforces the limit and asks for confirmation.
        /// </summary>
        private void DeleteFriends(List<ClientData.FriendInfo> friends)
        {
            List<uint> delFriends = new List<uint>();
            foreach (var info in friends)
            {
                delFriends.Add(info.RoleID);
            }

            DeleteFriends(delFriends);
        }

        /// <summary>
        /// Largest batch DeleteFriends sends. It is public and static, so any code can change it
        /// for every instance.
        /// </summary>
        public static int MaxFriendsToDeleet = 50;

        /// <summary>
        /// With 51 IDs the limit message is shown and nothing is sent. Otherwise the removal
        /// request goes out only after the player confirms, and its result returns through the
        /// OnFriendRemoveRes message.
        /// </summary>
        public void DeleteFriends(List<uint> friends)
        {
            if (friends.Count > MaxFriendsToDeleet)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("一次删除的好友数量太多，最多支持{0}个"), MaxFriendsToDeleet),null, null);
                return;
            }

            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("是否删除好友？"), () =>
            {
                ClientData.ClientFriend.Singleton.FriendRemove(friends);
            });
        }

        /// <summary>
        /// Result of a batch removal; an empty list counts as failure. On success the selection is
        /// cleared if the selected role was removed, the list reloads without resetting the panel,
        /// and the open selection window is hidden.
        /// </summary>
        private void OnFriendRemoveRes(List<uint> deletedFriends)
        {
            if (deletedFriends.Count < 1)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("删除好友失败"), 
                    null, null);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("删除好友成功"),  null, null);
                if (deletedFriends.Contains(m_CurrentSelectRoleID))
                {
                    m_CurrentSelectRoleID = 0;
                }

                StartCoroutine(GetData(false));
                var wnd = UIManager.GetUIWnd(UIFlag.ui_select_friend) as UI_SelectFriendWnd;
                if (wnd)
                {
                    wnd.AnimHide();
                }
            }
        }

        /// <summary>
        /// Captures the starting title positions. FoldCell and UnfoldCell index this array, so it
        /// has to be filled before their first call.
        /// </summary>
        private void Start()
        {
            m_OriginTitlePos = new Vector3[5];
            m_OriginTitlePos[0] = m_BtnFriend.transform.localPosition;
            m_OriginTitlePos[1] = m_BtnLover.transform.localPosition;
            m_OriginTitlePos[2] = m_BtnGroup.transform.localPosition;
            m_OriginTitlePos[3] = m_BtnRecentlyPlay.transform.localPosition;
            m_OriginTitlePos[4] = m_BtnBlackList.transform.localPosition;
        }

        /// <summary>
        /// The isShow guard lets Show run again, for example after a comment change, without adding
        /// the same handlers twice.
        /// </summary>
        private void RegisterMessage()
        {
            if (!isShow)
            {
                isShow = true;
                Messenger<uint>.AddListener("OnFriendAcceptApplySuc", OnFriendAcceptApplySuc); //通过了某人的好友请求
                Messenger<List<uint>>.AddListener("OnFriendRemoveRes", OnFriendRemoveRes); // 批量删除得回调函数
                Messenger<List<ClientData.FriendInfo>>.AddListener("OnFriendGetRecentlyDanceSuc",
                    OnGetRecentlyDanceSuc); //请求一起跳过舞的玩家数据成功
                Messenger<string>.AddListener("OnFriendGetRecentlyDanceFail", OnGetRecentlyDanceFail); //请求一起跳过舞的玩家数据失败
                Messenger.AddListener("RefreshSocietyLoverList", RefreshLoverList); //请求情侣数据成功
                Messenger.AddListener("RefreshSocietyDanceGroupList", RefreshDanceGroupList); //请求舞团数据成功
                Messenger.AddListener("FriendRemoveBlackListRes", RemoveBlackListRes); //请求移除黑名单回调
                Messenger<uint>.AddListener("ChangeCommentRes", OnChangeCommentCallback); //收到设置备注回调
            }
        }

        /// <summary>
        /// Mirror of RegisterMessage. After this runs, replies such as the lover or recently-danced
        /// results no longer reach this panel.
        /// </summary>
        private void RemoveMessage()
        {
            if (isShow)
            {
                isShow = false;
                Messenger<uint>.RemoveListener("OnFriendAcceptApplySuc",
                    OnFriendAcceptApplySuc);
                Messenger<List<uint>>.RemoveListener("OnFriendRemoveRes",
                    OnFriendRemoveRes);
                Messenger<List<ClientData.FriendInfo>>.RemoveListener("OnFriendGetRecentlyDanceSuc",
                    OnGetRecentlyDanceSuc);
                Messenger<string>.RemoveListener("OnFriendGetRecentlyDanceFail",
                    OnGetRecentlyDanceFail);
                Messenger.RemoveListener("RefreshSocietyLoverList", RefreshLoverList);
                Messenger.RemoveListener("RefreshSocietyDanceGroupList", RefreshDanceGroupList);
                Messenger.RemoveListener("FriendRemoveBlackListRes",
                    RemoveBlackListRes);
                Messenger<uint>.RemoveListener("ChangeCommentRes", OnChangeCommentCallback); //收到设置备注回调
            }
        }

        /// <summary>
        /// A code of 0 re-runs the whole Show, which reloads labels and the open list so the new
        /// comment appears. Other codes change nothing here.
        /// </summary>
        private void OnChangeCommentCallback(uint code)
        {
            if (code == 0)
            {
                StartCoroutine(Show());
            }
        }

        /// <summary>
        /// Coroutine that opens the panel. The cell pool is built only the first time, and its
        /// cells start hidden until OnInitializeItem fills them.
        /// </summary>
        public IEnumerator Show()
        {
            RegisterMessage();
            m_Root.SetActive(true);
            m_ModelCtrl.ShowUI();

            if (!m_CellContent.WasInitPrefab)
            {
                List<GameObject> arrCell = m_CellContent.PrepareCell(m_Prefab_Cell);
                for (int i = 0, Max = arrCell.Count; i < Max; ++i)
                {
                    arrCell[i].SetActive(false);
                    UI_Cell_FriendInfo cell = arrCell[i].GetComponent<UI_Cell_FriendInfo>();
                    m_ListCell.Add(cell); 
                }
            }

            // Waits one frame after the pool is prepared, before labels and lists are touched.
            yield return null;
            m_NoFriend.SetActive(false);
            m_NoLover.SetActive(false);
            m_NoGroup.SetActive(false);
            m_NoRecentlyPlay.SetActive(false);
            m_NoBlackPlayer.SetActive(false);

            // The friend label uses a fixed cap of 200, shown as for example "[b]37/200[-]".
            m_LabelFriendCount.text = string.Format("[b]{0}/{1}[-]",
                ClientData.ClientFriend.Singleton.ListFriend.Count.ToString(), 200.ToString());
              RefreshLoverList();

            // Shows 0/0 until OnGetRecentlyDanceSuc sets the real count.
            m_LabelDanceCount.text = string.Format("[b]{0}/{1}[-]", 0, 0);
            RefreshDanceGroupList();

            // The blacklist label uses a fixed cap of 100.
            m_LabelBlackCount.text = string.Format("[b]{0}/{1}[-]",
             ClientData.ClientFriend.Singleton.DicBlackList.Count.ToString(), 100.ToString());
            // Does not continue until the recently-danced list exists, so the recent tab never
            // reads a null list.
            yield return StartCoroutine(GetRecentlyDanceData());
            // True only when Show runs again while a tab is open, as after a comment change; the
            // open tab then reloads with its scroll position reset before and after loading.
            if (m_IsUnfoldList)
            {
                m_CellContent.gameObject.SetActive(true);
                m_CellBg.SetActive(true);
                m_Panel_Cell.GetComponent<UIScrollView>().ResetPosition();
                yield return StartCoroutine(GetData(true));
                m_Panel_Cell.GetComponent<UIScrollView>().ResetPosition();
            }
            else
            {
                // After a fresh open (Hide clears m_IsUnfoldList) the list is hidden and the
                // friend tab opens; with m_IsUnfoldList false, OnClickBtnFriend takes its unfold
                // branch.
                m_CellContent.gameObject.SetActive(false);
                m_CellBg.SetActive(false);
                OnClickBtnFriend(null);
            }
        }

        /// <summary>
        /// Shows or hides the hint for an empty friend list.
        /// </summary>
        private void SetNoFriendActive(bool active)
        {
            m_NoFriend.SetActive(active);
        }

        /// <summary>
        /// The lover count is shown as 0/1 or 1/1. This handler sets SyncLoverDataFinished, which
        /// releases the wait in GetData, and fills m_ListInfo when the lover tab is current.
        /// </summary>
        private void RefreshLoverList()
        {
            // Any non-null lover counts as one, since only a single lover entry exists.
            if (ClientData.ClientFriend.Singleton.LoverFriend == null)
            {
                m_LabelLoverCount.text = string.Format("[b]0/1[-]");
            }
            else
            {
                m_LabelLoverCount.text = string.Format("[b]1/1[-]");
            }

            // Setting this before the tab check lets a waiting GetData continue whichever tab is
            // current.
            SyncLoverDataFinished = true;

            // Only the lover tab keeps its list in m_ListInfo, so the list is left alone on any
            // other tab.
            if ((ClientData.UIFriendTagType) (byte) m_CurrentIndex != ClientData.UIFriendTagType.Lover)
            {
                return;
            }

            if (m_ListInfo == null)
            {
                m_ListInfo = new List<ClientData.FriendInfo>();
            }
            else
            {
                m_ListInfo.Clear();
            }

            if (ClientData.ClientFriend.Singleton.LoverFriend != null)
            {
                m_ListInfo.Add(ClientData.ClientFriend.Singleton.LoverFriend);
            }
        }

        /// <summary>
        /// Reloads the group members through the ref call and shows online over total; with 3 of 5
        /// online the label reads "[b]3/5[-]", and an empty group shows 0/0.
        /// </summary>
        private void RefreshDanceGroupList()
        {
            ClientData.ClientFriend.Singleton.GetDanceGroupFriendInfo(ref m_ListGroupInfo);
            if (m_ListGroupInfo.Count > 0)
            {
                int iOnlineCount = 0;
                foreach (var info in m_ListGroupInfo)
                {
                    if (info.IsOnline)
                    {
                        iOnlineCount++;
                    }
                }

                m_LabelGroupCount.text = string.Format("[b]{0}/{1}[-]", iOnlineCount.ToString(),
                    m_ListGroupInfo.Count.ToString());
            }
            else
            {
                m_LabelGroupCount.text = string.Format("[b]{0}/{1}[-]", 0,
                    0);
            }
        }

        /// <summary>
        /// Coroutine that loads the current tab's data into m_ListInfo, sorts it, selects the first
        /// entry, resizes the wrap content and shows the selected role's model.
        /// </summary>
        private IEnumerator GetData(bool isResetPanel)
        {
            // Clearing the selection first means the check below always picks the first sorted
            // entry when the list is not empty.
            m_CurrentSelectRoleID = 0;

            ClientData.UIFriendTagType type = (ClientData.UIFriendTagType) (byte) m_CurrentIndex;
            if (type == ClientData.UIFriendTagType.Friend)
            {
                // Points at the client's friend list itself, so the Sort below reorders that
                // shared list.
                m_ListInfo = ClientData.ClientFriend.Singleton.ListFriend;
                m_LabelFriendCount.text = string.Format("[b]{0}/{1}[-]",
                    ClientData.ClientFriend.Singleton.ListFriend.Count.ToString(), 200.ToString());
            }
            else if (type == ClientData.UIFriendTagType.Lover)
            {
                // Sends one lover request and waits, frame by frame, for RefreshLoverList to set
                // the flag and fill m_ListInfo. The reply comes through a registered Messenger
                // handler, so no handler means the wait never ends.
                SyncLoverDataFinished = false;
                ClientData.ClientFriend.Singleton.GetLoveFriendInfo();

                //发一次请求然后等待结果返回
                while (!SyncLoverDataFinished)
                {
                    yield return null;
                }
            }
            else if (type == ClientData.UIFriendTagType.Group)
            {
                // m_ListInfo shares the group list, so Hide's Clear of m_ListGroupInfo also
                // empties what was shown.
                ClientData.ClientFriend.Singleton.GetDanceGroupFriendInfo(ref m_ListGroupInfo);
                m_ListInfo = m_ListGroupInfo;
            }
            else if (type == ClientData.UIFriendTagType.BlackList)
            {
                m_ListInfo = ClientData.ClientFriend.Singleton.ListBlackList;
            }
            else if (type == ClientData.UIFriendTagType.DanceLately)
            {
                m_ListInfo = m_ListRecentlyInfo;
            }

            // Sorting here, before the selection is chosen, makes the first entry under sortRule
            // the default selection.
            m_ListInfo.Sort(ClientData.FriendInfoRules.sortRule);
            nowInfoCount = m_ListInfo.Count;
            if (m_CurrentSelectRoleID == 0 && nowInfoCount > 0)
            {
                m_CurrentSelectRoleID = m_ListInfo[0].RoleID;
            }

            // Tells the wrap helper how many data rows exist. The panel reset is used while the
            // list is opening, and otherwise only child positions are reset.
            m_CellContent.SetItemRange(nowInfoCount);
            if (isResetPanel)
            {
                m_CellContent.ResetPanelAndClildPos(); // 当页面正在缩放的时候 重置runtime uiscrollview
            }
            else
            {
                m_CellContent.ResetChildPositions();
            }

            // The second argument tells the model view whether the blacklist tab is open.
            yield return StartCoroutine(m_ModelCtrl.ShowModel(m_CurrentSelectRoleID, (ClientData.UIFriendTagType) (byte) m_CurrentIndex == ClientData.UIFriendTagType.BlackList));
        }

        /// <summary>
        /// Sends the request and waits until a success or failure reply sets m_ListRecentlyInfo.
        /// Hide empties that list but keeps the instance, so after an earlier load the loop ends at
        /// once.
        /// </summary>
        private IEnumerator GetRecentlyDanceData()
        {
            ClientData.ClientFriend.Singleton.GetRecentlyDance();
            while (m_ListRecentlyInfo == null)
            {
                yield return null;
            }
        }

        /// <summary>
        /// True from the start of UnfoldCell until it finishes, while its wait indicator is up.
        /// </summary>
        private bool isUnfoldCell;
        /// <summary>
        /// Closes the panel. If an unfold is still loading, its wait indicator is closed here
        /// first.
        /// </summary>
        public void Hide()
        {
            if (isUnfoldCell)
            {
                UIMessageMgr.ShowMsgWait(false, "");
            }
            isUnfoldCell = false;

            if (m_Root.activeSelf)
            {
                m_Root.SetActive(false);
            }
            m_ModelCtrl.HideModel();

            m_CurrentSelectRoleID = 0;
            m_IsUnfoldList = false;
            // Dropping the reference leaves the client's shared lists untouched; the next GetData
            // sets it again.
            m_ListInfo = null;
            RemoveMessage();

            for (int i = 0, Max = m_ListCell.Count; i < Max; ++i)
            {
                m_ListCell[i].Hide();
            }

            // These lists are emptied, not set to null.
            if (m_ListGroupInfo != null)
            {
                m_ListGroupInfo.Clear();
            }
            if (m_ListRecentlyInfo != null)
            {
                m_ListRecentlyInfo.Clear();
            }
        }

        /// <summary>
        /// Starts folding the open list: hides all empty-list hints, tweens every moved title back
        /// to its start position, and shrinks the list panel with a callback to OnFoldCellFinished.
        /// </summary>
        private void FoldCell()
        {
            m_NoFriend.SetActive(false);
            m_NoLover.SetActive(false);
            m_NoGroup.SetActive(false);
            m_NoRecentlyPlay.SetActive(false);
            m_NoBlackPlayer.SetActive(false);

            //下滑按钮
            if (!m_BtnFriend.transform.localPosition.Equals(m_OriginTitlePos[0]))
            {
                TweenPosition.Begin(m_BtnFriend, m_FoldDuration, m_OriginTitlePos[0]);
            }

            if (!m_BtnLover.transform.localPosition.Equals(m_OriginTitlePos[1]))
            {
                TweenPosition.Begin(m_BtnLover, m_FoldDuration, m_OriginTitlePos[1]);
            }

            if (!m_BtnGroup.transform.localPosition.Equals(m_OriginTitlePos[2]))
            {
                TweenPosition.Begin(m_BtnGroup, m_FoldDuration, m_OriginTitlePos[2]);
            }

            if (!m_BtnRecentlyPlay.transform.localPosition.Equals(m_OriginTitlePos[3]))
            {
                TweenPosition.Begin(m_BtnRecentlyPlay, m_FoldDuration, m_OriginTitlePos[3]);
            }

            if (!m_BtnBlackList.transform.localPosition.Equals(m_OriginTitlePos[4]))
            {
                TweenPosition.Begin(m_BtnBlackList, m_FoldDuration, m_OriginTitlePos[4]);
            }

            // Springs the title panel back to the origin; 35 is the spring strength.
            SpringPanel.Begin(m_Panel_Title.cachedGameObject, Vector3.zero, 35);
            m_Panel_Cell.updateAnchors = UIRect.AnchorUpdate.OnUpdate; //内部anchors失效，参照父层
            // Begin sets the target to 2; from and to are then set explicitly so the panel always
            // shrinks from the full m_OffsetY to 2, whatever its height is now.
            TweenHeight height = TweenHeight.Begin(m_PanelPos, m_FoldDuration, 2);
            height.to = 2;
            height.from = m_OffsetY;
            height.eventReceiver = gameObject;
            height.callWhenFinished = "OnFoldCellFinished";
            // Turns the current tab's arrow to -90 degrees. This needs m_CurrentIndex between 0
            // and 4.
            TweenRotation arrow = TweenRotation.Begin(m_Arrows[m_CurrentIndex], m_FoldDuration,
                Quaternion.Euler(new Vector3(0, 0, -90)));
            arrow.quaternionLerp = true;

            m_CellContent.WrapContent.enabled = false;
        }

        /// <summary>
        /// Runs when the fold height tween ends. If another tab was requested, it becomes current
        /// and unfolds. Clicking the open tab again leaves m_UnfoldIndex equal to m_CurrentIndex,
        /// so the list stays folded and hidden.
        /// </summary>
        private void OnFoldCellFinished()
        {
            if (m_UnfoldIndex >= 0 && m_CurrentIndex != m_UnfoldIndex)
            {
                m_CurrentIndex = m_UnfoldIndex;
                m_IsUnfoldList = true;
                StartCoroutine(UnfoldCell(m_UnfoldIndex));
            }
            else
            {
                m_CellContent.gameObject.SetActive(false);
                m_CellBg.SetActive(false);
            }
        }

        /// <summary>
        /// Coroutine that opens tab index: the wait indicator is shown while GetData loads, then
        /// titles after index move down by m_OffsetY and the list panel grows to fill the gap.
        /// </summary>
        private IEnumerator UnfoldCell(int index)
        {
            isUnfoldCell = true;
            UIMessageMgr.ShowMsgWait(true, "");
            yield return StartCoroutine(GetData(true));

            // Only titles after the opened one move: index 0 moves four, 1 moves three, 2 moves
            // two, 3 moves the blacklist title, and 4 moves none.
            if (index == 0)
            {
                TweenPosition lover =
                    TweenPosition.Begin(m_BtnLover, m_UnfoldDuration, m_OriginTitlePos[1]); //情侣按钮下移
                // Begin sets the target to the start position; from and to are then replaced so
                // each title always slides from its start position to m_OffsetY lower.
                lover.from = m_OriginTitlePos[1];
                lover.to = new Vector3(m_OriginTitlePos[1].x,
                    m_OriginTitlePos[1].y - m_OffsetY, m_OriginTitlePos[1].z);
                TweenPosition group =
                    TweenPosition.Begin(m_BtnGroup, m_UnfoldDuration, m_OriginTitlePos[2]); //舞团按钮下移
                group.from = m_OriginTitlePos[2];
                group.to = new Vector3(m_OriginTitlePos[2].x,
                    m_OriginTitlePos[2].y - m_OffsetY, m_OriginTitlePos[2].z);
                TweenPosition recentlyPlay = TweenPosition.Begin(m_BtnRecentlyPlay, m_UnfoldDuration,
                    m_OriginTitlePos[3]); //recentlyplay按钮下移
                recentlyPlay.from = m_OriginTitlePos[3];
                recentlyPlay.to = new Vector3(m_OriginTitlePos[3].x,
                    m_OriginTitlePos[3].y - m_OffsetY, m_OriginTitlePos[3].z);
                TweenPosition blacklist =
                    TweenPosition.Begin(m_BtnBlackList, m_UnfoldDuration, m_OriginTitlePos[4]); //黑名单按钮下移
                blacklist.from = m_OriginTitlePos[4];
                blacklist.to = new Vector3(m_OriginTitlePos[4].x,
                    m_OriginTitlePos[4].y - m_OffsetY, m_OriginTitlePos[4].z);
            }
            else if (index == 1)
            {
                TweenPosition group =
                    TweenPosition.Begin(m_BtnGroup, m_UnfoldDuration, m_OriginTitlePos[2]);
                group.from = m_OriginTitlePos[2];
                group.to = new Vector3(m_OriginTitlePos[2].x,
                    m_OriginTitlePos[2].y - m_OffsetY, m_OriginTitlePos[2].z);
                TweenPosition recentlyPlay = TweenPosition.Begin(m_BtnRecentlyPlay, m_UnfoldDuration,
                    m_OriginTitlePos[3]);
                recentlyPlay.from = m_OriginTitlePos[3];
                recentlyPlay.to = new Vector3(m_OriginTitlePos[3].x,
                    m_OriginTitlePos[3].y - m_OffsetY, m_OriginTitlePos[3].z);
                TweenPosition blacklist =
                    TweenPosition.Begin(m_BtnBlackList, m_UnfoldDuration, m_OriginTitlePos[4]);
                blacklist.from = m_OriginTitlePos[4];
                blacklist.to = new Vector3(m_OriginTitlePos[4].x,
                    m_OriginTitlePos[4].y - m_OffsetY, m_OriginTitlePos[4].z);
            }
            else if (index == 2)
            {
                TweenPosition recentlyPlay = TweenPosition.Begin(m_BtnRecentlyPlay, m_UnfoldDuration,
                    m_OriginTitlePos[3]);
                recentlyPlay.from = m_OriginTitlePos[3];
                recentlyPlay.to = new Vector3(m_OriginTitlePos[3].x,
                    m_OriginTitlePos[3].y - m_OffsetY, m_OriginTitlePos[3].z);
                TweenPosition blacklist =
                    TweenPosition.Begin(m_BtnBlackList, m_UnfoldDuration, m_OriginTitlePos[4]);
                blacklist.from = m_OriginTitlePos[4];
                blacklist.to = new Vector3(m_OriginTitlePos[4].x,
                    m_OriginTitlePos[4].y - m_OffsetY, m_OriginTitlePos[4].z);
            }
            else if (index == 3)
            {
                TweenPosition blacklist =
                    TweenPosition.Begin(m_BtnBlackList, m_UnfoldDuration, m_OriginTitlePos[4]);
                blacklist.from = m_OriginTitlePos[4];
                blacklist.to = new Vector3(m_OriginTitlePos[4].x,
                    m_OriginTitlePos[4].y - m_OffsetY, m_OriginTitlePos[4].z);
            }

            // The list panel is placed at the opened tab's top anchor before it grows from height
            // 2 to m_OffsetY.
            m_PanelPos.cachedTransform.position = m_TitleTopPos[index].position;
            TweenHeight height = TweenHeight.Begin(m_PanelPos, m_UnfoldDuration, m_OffsetY);
            height.from = 2;
            height.eventReceiver = gameObject;
            height.callWhenFinished = "OnUnfoldCellFinished";
            // Turns the current tab's arrow to -180 degrees, the open state.
            TweenRotation arrow = TweenRotation.Begin(m_Arrows[m_CurrentIndex], m_UnfoldDuration,
                Quaternion.Euler(new Vector3(0, 0, -180)));
            arrow.quaternionLerp = true;
            m_CellContent.gameObject.SetActive(true);
            m_CellBg.SetActive(true);
            UIMessageMgr.ShowMsgWait(false, "");
            isUnfoldCell = false;
        }

        /// <summary>
        /// Runs when the unfold tween ends and shows the empty-list hint for the current tab. The
        /// final else covers the recently-danced tab and any value that matches no other tag.
        /// </summary>
        private void OnUnfoldCellFinished()
        {
            if (m_ListInfo.Count == 0)
            {
                ClientData.UIFriendTagType type = (ClientData.UIFriendTagType) (byte) m_CurrentIndex;
                if (type == ClientData.UIFriendTagType.Friend)
                {
                    m_NoFriend.SetActive(true);
                }
                else if (type == ClientData.UIFriendTagType.Lover)
                {
                    m_NoLover.SetActive(true);
                }
                else if (type == ClientData.UIFriendTagType.Group)
                {
                    m_NoGroup.SetActive(true);
                }
                else if (type == ClientData.UIFriendTagType.BlackList)
                {
                    m_NoBlackPlayer.SetActive(true);
                }
                else
                {
                    m_NoRecentlyPlay.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Wrap helper callback. wrapIndex picks the pooled cell, and minIndex is used as the row
        /// index into m_ListInfo. Rows at or past nowInfoCount hide the cell, so with 3 entries
        /// rows 0 to 2 are shown and later rows are hidden.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (minIndex >= nowInfoCount)
            {
                m_ListCell[wrapIndex].Hide();
            }
            else
            {
                m_ListCell[wrapIndex].Show(m_ListInfo[minIndex], this, (ClientData.UIFriendTagType) (byte) m_CurrentIndex);
            }
        }

        /// <summary>
        /// Toggles the friend tab. While any list is open, that list folds and index 0 is
        /// remembered for OnFoldCellFinished; otherwise tab 0 opens at once. The other four title
        /// handlers follow the same pattern with their own index.
        /// </summary>
        private void OnClickBtnFriend(GameObject go)
        {
            if (m_IsUnfoldList)
            {
                m_IsUnfoldList = false;
                m_UnfoldIndex = 0;
                FoldCell();
            }
            else
            {
                m_IsUnfoldList = true;
                m_CurrentIndex = 0; //好友排在第一位
                StartCoroutine(UnfoldCell(0));
            }
        }

        /// <summary>
        /// Same toggle as the friend tab, using index 1.
        /// </summary>
        private void OnClickBtnLover(GameObject go)
        {
            if (m_IsUnfoldList)
            {
                m_IsUnfoldList = false;
                m_UnfoldIndex = 1;
                FoldCell();
            }
            else
            {
                m_IsUnfoldList = true;
                m_CurrentIndex = 1; //情侣排在第二位
                StartCoroutine(UnfoldCell(1));
            }
        }

        /// <summary>
        /// Same toggle, using index 2.
        /// </summary>
        private void OnClickBtnGroup(GameObject go)
        {
            if (m_IsUnfoldList)
            {
                m_IsUnfoldList = false;
                m_UnfoldIndex = 2;
                FoldCell();
            }
            else
            {
                m_IsUnfoldList = true;
                m_CurrentIndex = 2; //舞团排在第三位
                StartCoroutine(UnfoldCell(2));
            }
        }

        /// <summary>
        /// Same toggle, using index 3.
        /// </summary>
        private void OnClickBtnRecentlyPlay(GameObject go)
        {
            if (m_IsUnfoldList)
            {
                m_IsUnfoldList = false;
                m_UnfoldIndex = 3;
                FoldCell();
            }
            else
            {
                m_IsUnfoldList = true;
                m_CurrentIndex = 3; //最近共舞排在第四位
                StartCoroutine(UnfoldCell(3));
            }
        }

        /// <summary>
        /// Same toggle, using index 4.
        /// </summary>
        private void OnClickBtnBlack(GameObject go)
        {
            if (m_IsUnfoldList)
            {
                m_IsUnfoldList = false;
                m_UnfoldIndex = 4;
                FoldCell();
            }
            else
            {
                m_IsUnfoldList = true;
                m_CurrentIndex = 4; //黑名单排在第五位
                StartCoroutine(UnfoldCell(4));
            }
        }

        #region Callback

        /// <summary>
        /// Opens the search window through UIManager, with the society window passed as the owner
        /// and return target.
        /// </summary>
        private void OnClickShowSearchFriend(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_society, UIFlag.ui_search_friend, UIFlag.ui_society, false);
        }

        /// <summary>
        /// Refuses to chat with a blacklisted role; otherwise it opens chat with that player's
        /// details and sets the society window as the window to return to.
        /// </summary>
        public void CellClickFriendChat(ClientData.FriendInfo info)
        {
            if (ClientData.ClientFriend.Singleton.IsInBlackList(info.RoleID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
                return;
            }

            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.ui_world, false, new ClientData.ChatParam( info.RoleID, info.Name, info.VipLevel, info.IsHideVIP, info.Sex, false ), UIFlag.ui_society );
        }

        /// <summary>
        /// Acts only when the selection changes: loads the new model and tells every pooled cell to
        /// refresh its selected state.
        /// </summary>
        public void CellClickSelected(uint roleId)
        {
            if (m_CurrentSelectRoleID != roleId)
            {
                m_CurrentSelectRoleID = roleId;
                StartCoroutine(m_ModelCtrl.ShowModel(m_CurrentSelectRoleID, (ClientData.UIFriendTagType) (byte) m_CurrentIndex == ClientData.UIFriendTagType.BlackList));
                for (int i = 0, Max = m_ListCell.Count; i < Max; ++i)
                {
                    m_ListCell[i].UpdateSelected();
                }
            }
        }

        /// <summary>
        /// Refuses to send a friend request to a blacklisted role; otherwise the request goes out
        /// with the role's ID, sex and name.
        /// </summary>
        public void CellClickAddFriend(ClientData.FriendInfo info)
        {
            if (ClientData.ClientFriend.Singleton.IsInBlackList(info.RoleID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
                return;
            }

            ClientData.ClientFriend.Singleton.FriendApply(info.RoleID, info.Sex, info.Name);
        }

        /// <summary>
        /// Reports whether roleId is the current selection; 0 means nothing is selected.
        /// </summary>
        public bool IsSelected(uint roleId)
        {
            return m_CurrentSelectRoleID.Equals(roleId);
        }

        /// <summary>
        /// After accepting a friend request, the empty hint is hidden and the open tab reloads
        /// without resetting the panel.
        /// </summary>
        private void OnFriendAcceptApplySuc(uint roleID)
        {
            SetNoFriendActive(false);
            StartCoroutine(GetData(false));
        }

        /// <summary>
        /// Assigning the list ends the wait in GetRecentlyDanceData; the label shows the count on
        /// both sides, as in "[b]4/4[-]".
        /// </summary>
        private void OnGetRecentlyDanceSuc(List<ClientData.FriendInfo> list)
        {
            m_ListRecentlyInfo = list;
            m_LabelDanceCount.text = string.Format("[b]{0}/{1}[-]", list.Count, 
                list.Count);
        }

        /// <summary>
        /// Shows the error through Localization, then stores an empty list so the recently-danced
        /// wait still ends.
        /// </summary>
        private void OnGetRecentlyDanceFail(string strError)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get(strError));
            m_ListRecentlyInfo = new List<ClientData.FriendInfo>();
        }

        /// <summary>
        /// A removal request is sent only for a role that is still blacklisted; the reply arrives
        /// as FriendRemoveBlackListRes.
        /// </summary>
        public void OnClickDeleteBlackPlayer(ClientData.FriendInfo info)
        {
            if (ClientData.ClientFriend.Singleton.IsInBlackList(info.RoleID))
            {
                ClientData.ClientFriend.Singleton.SendMsgRemoveBlackList(info.RoleID);
            }
        }

        /// <summary>
        /// Refreshes the friend label as well as the blacklist label, then reloads the open tab
        /// without resetting the panel.
        /// </summary>
        private void RemoveBlackListRes()
        {
            m_LabelFriendCount.text = string.Format("[b]{0}/{1}[-]",
                ClientData.ClientFriend.Singleton.ListFriend.Count.ToString(), 200.ToString());
            m_LabelBlackCount.text = string.Format("[b]{0}/{1}[-]",
             ClientData.ClientFriend.Singleton.DicBlackList.Count.ToString(), 100.ToString());
            StartCoroutine(GetData(false));
        }

        #endregion
    }
}
