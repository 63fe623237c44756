/*
 * Lists friends in a scrolling view so the player can pick one to receive the shopping cart's
 * goods. Show takes the cart window, fills the friend list and sizes the recycled cells. The
 * content helper then calls OnInitializeItem to bind each cell to a friend. Cells report a choice
 * through SetSelectedRoleID, and the send button passes that role ID back to the cart window. Hide
 * tells the cart to refresh its prices and clears the list.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_MallSendWnd : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private UITextureEx m_TxBg;
        [SerializeField]
        private GameObject m_Root;
        [SerializeField]
        private GameObject m_BtnSend;
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        private GameObject m_PrefabCell;
        [SerializeField]
        private UIWrapContentHelper m_ContentHelper;

        private List<UI_Cell_MallSendFriend> m_ListCell = new List<UI_Cell_MallSendFriend>();
        private List<FriendInfo> m_ListFriend = new List<FriendInfo>();
        /// <summary>
        /// Starts at 0 and Hide does not reset it, so a choice carries over between showings.
        /// </summary>
        private uint m_SendRoleID = 0;
        private UI_ShoppingCartWnd m_ShoppingCartWnd = null;
        #endregion

        private void Awake()
        {
            m_ContentHelper.onInitItem = OnInitializeItem;

            UIEventListener.Get(m_BtnSend).onClick = OnClickBtnSend;
            UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
            m_TxBg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);
        }

        public void Show(Sex_Type sex, UI_ShoppingCartWnd wnd, UIFlag preUIID)
        {
            m_Root.SetActive(true);
            m_ShoppingCartWnd = wnd;
            
            // Cell prefabs are created only once; later calls reuse the cells already gathered.
            // Objects without the cell component are not added.
            if (!m_ContentHelper.WasInitPrefab)
            {
                List<GameObject> list = m_ContentHelper.PrepareCell(m_PrefabCell);
                for (int i = 0, cnt = list.Count; i < cnt; ++i)
                {
                    UI_Cell_MallSendFriend temp = list[i].GetComponent<UI_Cell_MallSendFriend>();
                    if (temp)
                        m_ListCell.Add(temp);
                }
            }
         
            // Coming from the baby mall uses the whole friend list. Any other caller gets friends
            // filtered by the given sex.
            if (UIFlag.ui_baby_mall == preUIID)
            {
                m_ListFriend = CSingleton<ClientFriend>.Singleton.ListFriend;
            }
                
            else
            {
                m_ListFriend = CSingleton<ClientFriend>.Singleton.GetFriendListBySex(sex);
            }
            
            // The helper's item range follows the friend count, and positions are reset so the
            // list starts from the top.
            m_ContentHelper.SetItemRange(m_ListFriend.Count);
            m_ContentHelper.ResetPanelAndClildPos();
        }

        public void Hide()
        {
            if (m_ShoppingCartWnd != null)
            {
                m_ShoppingCartWnd.RefreshCartGoodsPrice();
                m_ShoppingCartWnd = null;
            }

            m_ListFriend.Clear();
            for (int i = 0, cnt = m_ListCell.Count; i < cnt; ++i)
            {
                m_ListCell[i].Hide();
            }
            m_Root.SetActive(false);
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex is the data index and wrapIndex picks the recycled cell. With 3 friends, a
            // cell asked for index 5 is hidden rather than bound.
            if (minIndex >= m_ListFriend.Count)
            {
                m_ListCell[wrapIndex].Hide();
                return;
            }
            m_ListCell[wrapIndex].Show(m_ListFriend[minIndex], this);
        }

        public bool IsSelected(uint roleID)
        {
            return m_SendRoleID.Equals(roleID);
        }

        public void SetSelectedRoleID(uint roleID)
        {
            // Reselecting the same role does nothing, so no cells are redrawn.
            if (m_SendRoleID.Equals(roleID))
                return;

            m_SendRoleID = roleID;

            for (int i = 0, cnt = m_ListCell.Count; i < cnt; ++i)
            {
                // Only active cells are refreshed. Cells bound later read the new value through
                // IsSelected.
                if(m_ListCell[i].cachedGameObject.activeSelf)
                    m_ListCell[i].UpdateSelectedState();
            }
        }

        private void OnClickBtnClose(GameObject go)
        {
            Hide();
        }

        private void OnClickBtnSend(GameObject go)
        {
            // The send button leaves this window open. It relies on Show having set the cart
            // window first.
            m_ShoppingCartWnd.SendGoodsForFriend(m_SendRoleID);
        }
    }
}
