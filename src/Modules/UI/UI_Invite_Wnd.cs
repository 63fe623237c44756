/*
 * Shows a window listing online friends or group members as invite targets, with a tag bar that
 * switches between the two lists and a label showing how many invite tickets the player owns.
 * Awake hooks up the wrap-content callback, the close button and the tag handler. Each show
 * creates the pooled cells once, resets to the friend tag and rebuilds the online list; the wrap
 * content then calls OnInitItems for each visible cell to bind it to data. The ticket label
 * refreshes on awake and whenever the "Str_TW_InviteUser" message arrives while registered.
 */
using System.Collections.Generic;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Invite_Wnd : UIWndBase
    {
        /// <summary>
        /// Values double as tag indices, sent to SetSelectedIndex and read back from
        /// onChooseHandle. Free has no case in ShowCurrentTypeItem, so it yields an empty list.
        /// </summary>
        private enum FriendType
        {
            Friend = 1,//好友
            Group = 2,//帮派
            Free = 3,
        }

        /// <summary>
        /// Assigned in InitWndOnAwake, so it is null until the window has woken.
        /// </summary>
        private static UI_Invite_Wnd _instance;
        public static UI_Invite_Wnd Singleton => _instance;

        [SerializeField]
        private UILabel Title = null;
        [SerializeField]
        private GameObject BtnClose = null;

        [SerializeField]
        private UIScrollView scrollView = null;
        [SerializeField]
        private UI_TagManager m_FriendTagManager = null;
        [SerializeField]
        private UIWrapContentHelper contentHelper = null;
        [SerializeField]
        private GameObject ItemPrefab = null;
        [SerializeField]
        private UILabel Tip = null;

        [SerializeField]
        private UISprite Mask = null;

        [SerializeField]
        private Transform Wnd = null;
        [SerializeField]
        private BackAndForthWindow m_anim;

        /// <summary>
        /// m_CurList holds only the online entries and is indexed by data index; ItemList holds the
        /// pooled cell scripts and is indexed by wrapIndex.
        /// </summary>
        private List<ClientData.FriendInfo> m_CurList = new List<ClientData.FriendInfo>();
        private List<UI_TravelWorld_Friend> ItemList = new List<UI_TravelWorld_Friend>();

        private FriendType currType = FriendType.Friend;
        /// <summary>
        /// The outer key is the tag and the inner key is the subset, which currently equals the
        /// tag, so each tag stores one scroll value.
        /// </summary>
        private Dictionary<int, Dictionary<int, float>> cachedTagScroll = new Dictionary<int, Dictionary<int, float>>();

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_world_invite;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            _instance = this;
            // Alternating row colours are parsed once here and used by OnInitItems.
            ColorUtility.TryParseHtmlString("#FFFFFFFF", out c1);
            ColorUtility.TryParseHtmlString("#C6F5FFFF", out c2);

            contentHelper.onInitItem = OnInitItems;
            UIEventListener.Get(BtnClose).onClick = OnCloseClick;

            m_FriendTagManager.onChooseHandle += OnChooseTagFriendHandle;

            Title.text = Localization.Get("邀请玩家");

            UpdateTip();
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            SetCurrentTagIndex();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            // Set before base.OnShowWnd so the window starts at a tenth of its size with a fully
            // transparent mask.
            Wnd.localScale = new Vector3(0.1f, 0.1f, 1);
            Mask.color = new Color(1, 1, 1, 0);
            base.OnShowWnd(wndData);
            OnShowWndSync();
        }

        void OnShowWndSync()
        {
            currType = FriendType.Friend;

            // Cells are prepared only once, so ItemList is not filled twice when the window is
            // shown again.
            if (!contentHelper.WasInitPrefab)
            {
                List<GameObject> go = contentHelper.PrepareCell(ItemPrefab);
                for (int i = 0, max = go.Count; i < max; i++)
                {
                    var script = go[i].GetComponent<UI_TravelWorld_Friend>();
                    ItemList.Add(script);
                }
            }

            ShowCurrentTypeItem(true);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            foreach (var logic in ItemList)
            {
                logic.ClearIcon();
            }
        }

        void SetCurrentTagIndex()
        {
            m_FriendTagManager.SetSelectedIndex((int)currType);
        }

        private Color c1;
        private Color c2;

        private void OnCloseClick(GameObject go)
        {
            m_anim.Hide();
            m_anim.OnHide = Close;
        }

        void OnChooseTagFriendHandle(int index)
        {
            // Must run before currType changes, because the subset index is read from currType and
            // the value belongs to the outgoing tag.
            SaveCurrentPanelScroll((int)currType, GetCurrentTagSubsetIndex());

            this.currType = (FriendType)index;
            ShowCurrentTypeItem(true);
        }

        public void ShowCurrentTypeItem(bool isResetPanel)
        {
            List<ClientData.FriendInfo> curTypeFriendInfoList = new List<ClientData.FriendInfo>();
            switch (currType)
            {
                case FriendType.Friend:
                    curTypeFriendInfoList = ClientData.ClientFriend.Singleton.ListFriend;
                    break;
                case FriendType.Group:
                    ClientData.ClientFriend.Singleton.GetDanceGroupFriendInfo(ref curTypeFriendInfoList);
                    break;
            }

            // Keeps only online entries, so offline friends never get a cell.
            m_CurList.Clear();
            for (int i = 0; i < curTypeFriendInfoList.Count; i++)
            {
                if (curTypeFriendInfoList[i].IsOnline)
                {
                    m_CurList.Add(curTypeFriendInfoList[i]);
                }
            }

            contentHelper.SetItemRange(m_CurList.Count);
            // The scroll bar appears only past two full rows; for example, with maxColumns 4, nine
            // entries show it and eight do not.
            contentHelper.SetScrollBarIsShow(m_CurList.Count > contentHelper.maxColumns * 2);

            // True also resets the panel scroll; false repositions only the children.
            if (isResetPanel)
            {
                contentHelper.ResetPanelAndClildPos();
            }
            else
            {
                contentHelper.ResetChildPositions();
            }
        }

        void SaveCurrentPanelScroll(int tag, int subset)
        {
            if (!cachedTagScroll.ContainsKey(tag))
            {
                cachedTagScroll.Add(tag, new Dictionary<int, float>());
            }
            cachedTagScroll[tag][subset] = contentHelper.ScrollBarValue;
        }
        int GetCurrentTagSubsetIndex()
        {
            return (int)currType;
        }

        void OnInitItems(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex is the data index for this cell. Cells past the end of the list are hidden,
            // and even wrap indices get c1 while odd ones get c2.
            if (m_CurList.Count > minIndex)
            {
                ItemList[wrapIndex].gameObject.SetActive(true);
                ItemList[wrapIndex].ShowUI(m_CurList[minIndex], wrapIndex % 2 == 0 ? c1 : c2);
            }
            else
            {
                ItemList[wrapIndex].gameObject.SetActive(false);
            }
        }

        public uint InviteTicketCount
        {
            get
            {
                uint curSceneID = Config_t_scene_pay.Singleton.CurSceneID;
                // Uses the first entry of the current scene's InviteTicketList and counts all
                // items with that ID.
                uint inviteTicketID = Config_t_scene_pay.Singleton.GetConfig(curSceneID).InviteTicketList[0].ItemID;
                return ClientData.ClientItem.Singleton.GetItemAllCount(inviteTicketID);
            }
        }
        public void UpdateTip()
        {
            // {0} receives the ticket count, and the colour markup wraps only the number.
            string str = Localization.Get("当前拥有[F82425FF]{0}张[-]邀请券");
            Tip.text = string.Format(str, InviteTicketCount);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // The same method is passed in RemoveMessage, so removal matches this registration.
            Messenger.AddListener("Str_TW_InviteUser", UpdateTip);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("Str_TW_InviteUser", UpdateTip);
        }
    }
}
