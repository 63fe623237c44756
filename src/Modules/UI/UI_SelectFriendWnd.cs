/*
 * Lets the player pick one or more friends from a scrolling list and passes the picks to a
 * callback supplied by the caller. Create packs the options into a Content object that OnShowWnd
 * reads back from the window data, so the other methods depend on OnShowWnd having run first. The
 * list uses a pool of cells from UIWrapContentHelper. OnInitItem binds a pooled cell to a friend
 * through m_dicFriends, clicks change m_selectedFriends, and SetAllFriendSelection redraws the
 * on/off flags of every bound cell from that list.
 */
using ClientData;
using Common;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_SelectFriendWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] BackAndForthWindow m_anim = null;
        [SerializeField] Transform m_root = null;
        [SerializeField] GameObject m_btnClose = null;
        [SerializeField] GameObject m_objFriend = null;
        [SerializeField] UILabel m_labelButton = null;
        [SerializeField] UIWrapContentHelper m_wrap = null;

        /// <summary>
        /// Options passed from Create to OnShowWnd through the window's extra data.
        /// </summary>
        public class Content
        {
            /// <summary>
            /// When null, the Friends property falls back to the player's full friend list.
            /// </summary>
            public List<FriendInfo> Friends;
            public string ButtonText;
            public System.Action<List<FriendInfo>> OnConfirm;
            public bool CanSelectMulti;
        }
        private Content m_content = null;


        /// <summary>
        /// Maps each pooled cell to the friend it currently shows; a cell is rebound whenever the
        /// wrap helper reuses it.
        /// </summary>
        Dictionary<GameObject, FriendInfo> m_dicFriends = new Dictionary<GameObject, FriendInfo>();

        private List<GameObject> m_objFriends = null;

        Dictionary<uint, Texture2D> m_dicTextures = new Dictionary<uint, Texture2D>();
        /// <summary>
        /// Reads m_content, so it can only be used after OnShowWnd has stored the content.
        /// </summary>
        private List<FriendInfo> Friends => m_content.Friends == null ? CSingleton<ClientFriend>.Singleton.ListFriend : m_content.Friends;

        List<FriendInfo> m_selectedFriends = new List<FriendInfo>();

        List<UI_CellFriendInfo> m_FriendInfo = new List<UI_CellFriendInfo>();

        protected override UIFlag UIFlag => UIFlag.ui_select_friend;
        public static void Create(string buttonText, System.Action<List<FriendInfo>> onConfirm, bool canSelectMulti = true, List<FriendInfo> friends = null)
        {
            var content = new Content
            {
                Friends = friends,
                ButtonText = buttonText,
                OnConfirm = onConfirm,
                CanSelectMulti = canSelectMulti
            };
            UIManager.ShowUISync(UIFlag.ui_travel_world, UIFlag.ui_select_friend, UIFlag.none, false, content, UIFlag.none);
        }
        protected override void Awake()
        {
            base.Awake();
            // Starts the root at one tenth scale in x and y, before m_anim.Show runs in OnShowWnd.
            m_root.localScale = new Vector3(0.1f, 0.1f, 1f);
            UIEventListener.Get(m_btnClose).onClick = OnClickClose;
            UIEventListener.Get(m_labelButton.transform.parent.gameObject).onClick = OnClickButton;

            m_wrap.onInitItem = OnInitItem;
        }

        private void OnInitItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // The pooled cell is picked by wrapIndex and the friend by minIndex. A cell whose
            // index is past the end of the list is hidden instead of bound.
            var obj = m_objFriends[wrapIndex];
            var list = Friends;
            bool active = minIndex < list.Count;
            obj.SetActive(active);
            if (active)
            {
                var friend = list[minIndex];
                m_dicFriends[obj] = friend;
                UpdateFriendObj(obj);
            }
        }
        private void OnClickButton(GameObject go)
        {
            // Confirming needs at least one selection. With none, a tip is shown, the window stays
            // open and OnConfirm is not called.
            if (m_selectedFriends.Count < 1)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("未选择任何好友"));
                return;
            }
            m_content.OnConfirm(m_selectedFriends);
        }
        public void AnimHide()
        {
            m_anim.Hide();
            // The hide animation's OnHide callback is set to Close, so the window closes through
            // that callback rather than here.
            m_anim.OnHide = Close;
        }

        private void OnClickClose(GameObject go)
        {
            AnimHide();
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            // The content must be read before anything else here, because Friends and the button
            // text both come from it.
            m_content = (Content)wndData.ExData;
            base.OnShowWnd(wndData);
            m_anim.Show();
            m_labelButton.text = m_content.ButtonText;

            var friends = Friends;
            m_selectedFriends.Clear();
            // In single-select mode the first friend starts selected, so confirming without a
            // click picks friends[0]. In multi-select mode nothing starts selected.
            if (friends.Count > 0 && !m_content.CanSelectMulti)
            {
                m_selectedFriends.Add(friends[0]);
            }

            // The pool of cells is made once per window instance; later shows reuse it and only
            // reset the item range and scroll position.
            if (m_wrap.WasInitPrefab == false)
            {
                m_objFriends = m_wrap.PrepareCell(m_objFriend);
            }
            m_wrap.SetItemRange(friends.Count);
            m_wrap.ResetPanelAndClildPos();
        }

        private void UpdateFriendObj(GameObject obj)
        {
            var friend = m_dicFriends[obj];
            UI_CellFriendInfo friendInfo = obj.GetComponent<UI_CellFriendInfo>();
            friendInfo.Show(friend);
            // Records the cell so OnHideWnd can clear its icon.
            m_FriendInfo.Add(friendInfo);
            // Redraws all flags, because this cell may have just been rebound to a different
            // friend.
            SetAllFriendSelection();
            UIEventListener.Get(obj).onClick = OnClickFriend;
        }

        private void OnClickFriend(GameObject obj)
        {
            var friend = m_dicFriends[obj];
            // Multi-select toggles the clicked friend in or out. Single-select replaces the whole
            // selection, so at most one friend is selected.
            if (m_content.CanSelectMulti)
            {
                if (m_selectedFriends.Contains(friend))
                {
                    m_selectedFriends.Remove(friend);
                }
                else
                {
                    m_selectedFriends.Add(friend);
                }
            }
            else
            {
                m_selectedFriends.Clear();
                m_selectedFriends.Add(friend);
            }

            SetAllFriendSelection();
        }

        private void SetAllFriendSelection()
        {
            for (int i = 0, max = m_objFriends.Count; i < max; ++i)
            {
                var obj = m_objFriends[i];

                // Cells never bound to a friend are skipped. Each bound cell needs a SelectedFlag
                // child that holds On and Off children.
                if (m_dicFriends.TryGetValue(obj, out var friend))
                {
                    var bSelect = m_selectedFriends.Contains(friend);
                    var spriteFlag = obj.transform.Find("SelectedFlag");
                    var objOn = spriteFlag.Find("On").gameObject;
                    var objOff = spriteFlag.Find("Off").gameObject;
                    objOn.SetActive(bSelect);
                    objOff.SetActive(!bSelect);
                }
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (m_dicTextures != null)
            {
                m_dicTextures.Clear();
                m_dicTextures = null;
            }
            // Releases the icon of each cell recorded by UpdateFriendObj.
            for (int i = 0; i < m_FriendInfo.Count; ++i)
            {
                m_FriendInfo[i].ClearTxIcon();
            }
        }
    }
}
