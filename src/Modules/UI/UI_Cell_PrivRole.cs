/*
 * Renders one conversation entry in the private chat list, with the partner's name, head photo,
 * selection highlight and unread badge. Clicks on the entry and on its close button are passed to
 * the owning chat window. Show must run before any click is handled, because it stores the chat
 * record and the window reference that the handlers use. Hide clears that window reference, so
 * later clicks are ignored. The unread badge comes from the record's message count minus its
 * readCount, and this cell advances readCount when the conversation is the open one or is clicked.
 */
using Common;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 私聊角色头像cell
    /// </summary>
    public class UI_Cell_PrivRole : MonoBehaviour
    {
        [SerializeField] private GameObject m_Selected;
        [SerializeField] private UILabel m_LabelName;
        [SerializeField] private UITexture m_TxIcon;
        [SerializeField] private GameObject m_Close;
        [SerializeField] private UILabel m_LabelNotReadCount;
        [SerializeField] private GameObject notReadBg;

        private GameObject m_Obj;
        private MainImageAssetItem m_IconElem;
        private UI_ChatWnd m_ChatWnd;
        private uint m_RoleID;
        private PrivChatInfo privInfo;

        /// <summary>
        /// Caches gameObject on first access so later SetActive calls reuse the stored reference.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        // 单条私聊显示
        public void Show(PrivChatInfo privInfo, UI_ChatWnd chaWnd)
        {
            this.privInfo = privInfo;
            m_RoleID = privInfo.m_RoleID;
            m_ChatWnd = chaWnd;
            m_LabelName.text = privInfo.m_Name;
            ClearTxIcon();
            UIEventListener.Get(m_Close).onClick = OnClickBtnClose;

            // The photo arrives through a callback, so the texture is set whenever loading
            // finishes, not during Show itself.
            PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID, privInfo.m_RoleID, privInfo.m_Sex, (PhotoItem _data) => { m_TxIcon.mainTexture = _data.texture; });
            this.cachedGameObject.SetActive(true);

            if (m_ChatWnd.IsSelected(privInfo.m_RoleID))
            {
                m_Selected.SetActive(true);
            }
            else
            {
                m_Selected.SetActive(false);
            }
            // A conversation that is currently open counts as fully read, so its badge is cleared
            // on every refresh.
            if (m_ChatWnd.m_NowPrivRoleID == m_RoleID)
            {
                privInfo.readCount = privInfo.m_ListChat.Count;
            }
            UpdateReadCount();
        }

        void UpdateReadCount()
        {
            // Unread count is total messages minus read ones; 105 messages with 3 read gives 102,
            // shown as 99+, while zero or a negative result hides the badge.
            int showNum = privInfo.m_ListChat.Count - privInfo.readCount;
            if (showNum > 0)
            {
                notReadBg.SetActive(true);
                m_LabelNotReadCount.text = showNum > 99 ? "99+" : showNum.ToString();
            }
            else
            {
                notReadBg.SetActive(false);
                m_LabelNotReadCount.text = "";
            }
        }

        public void Hide()
        {
            ClearTxIcon();

            m_ChatWnd = null;

            cachedGameObject.SetActive(false);
        }

        void ClearTxIcon()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;

                m_TxIcon.mainTexture = null;
            }
        }

        void OnClick ()
        {
            // Only responds while bound by Show, since Hide nulls the window reference; opening
            // the conversation marks all of its current messages as read.
            if (m_ChatWnd != null)
            {
                m_ChatWnd.OnClickPrivChatRole(m_RoleID);

                privInfo.readCount = privInfo.m_ListChat.Count;
                UpdateReadCount();
            }
        }

        public void OnClickBtnClose (GameObject go)
        {
            if (m_ChatWnd != null)
            {
                m_ChatWnd.OnClickPrivChatClose(m_RoleID);
            }
        }

    }
}
