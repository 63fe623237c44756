using System;
using System.Collections.Generic;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// Picks the friend who assists in one slot of a starlight-theatre song: it lists the friends
    /// that can assist (one row each, named "friend_&lt;index&gt;" under the grid, showing name and
    /// level); a click on a row hands that friend to the song window's slot and closes.
    /// </summary>
    public class UI_StarlightTheatreRequestFriendWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] UIGrid m_grid;
        [SerializeField] GameObject m_prefabCell;
        [SerializeField] GameObject m_buttonClose;

        public class Content
        {
            /// <summary>The slot of the song window that the chosen friend fills.</summary>
            public int Index;
            public List<FriendInfo> Friends;
            /// <summary>(role id, sex, slot index, head frame id) of the chosen friend.</summary>
            public Action<uint, Sex_Type, int, uint> OnSelected;
        }

        Content m_content;
        readonly List<GameObject> m_cells = new List<GameObject>();

        protected override UIFlag UIFlag { get { return UIFlag.ui_starlight_theatre_request_friend; } }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            UIEventListener.Get(m_buttonClose).onClick = go => UIManager.HideUIWnd(UIFlag);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            this.m_content = wndData.ExData as Content;
            base.OnShowWnd(wndData);
            Refresh();
        }

        private void Refresh()
        {
            for (int i = 0; i < m_cells.Count; i++)
            {
                Destroy(m_cells[i]);
            }
            m_cells.Clear();
            if (m_content == null || m_content.Friends == null)
            {
                return;
            }

            for (int i = 0; i < m_content.Friends.Count; i++)
            {
                FriendInfo friend = m_content.Friends[i];
                GameObject cell = NGUITools.AddChild(m_grid.gameObject, m_prefabCell);
                cell.name = "friend_" + i;
                cell.SetActive(true);
                UILabel label = cell.GetComponentInChildren<UILabel>();
                if (label != null)
                {
                    label.text = string.Format("{0}  Lv.{1}", friend.Name, friend.Level);
                }
                UIEventListener.Get(cell).onClick = go => OnSelect(friend);
                m_cells.Add(cell);
            }
            m_grid.repositionNow = true;
        }

        private void OnSelect(FriendInfo friend)
        {
            Content content = m_content;
            UIManager.HideUIWnd(UIFlag);
            if (content != null && content.OnSelected != null)
            {
                content.OnSelected(friend.RoleID, friend.Sex, content.Index, friend.frameID);
            }
        }
    }
}
