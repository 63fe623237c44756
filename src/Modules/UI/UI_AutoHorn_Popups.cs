using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// Drop-down of the auto-horn window for picking the horn type: one button per horn (button i
    /// is horn type i). Picking one passes it to the owner window and closes the list.
    /// </summary>
    public class UI_AutoHorn_Popups : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] m_HornBtns;
        [SerializeField]
        private GameObject m_BtnMask;

        private UI_ChatAutoHorn m_Owner;

        public void InitOnAwake(UI_ChatAutoHorn owner)
        {
            m_Owner = owner;
            if (m_HornBtns != null)
            {
                for (int i = 0; i < m_HornBtns.Length; i++)
                {
                    if (m_HornBtns[i] != null)
                    {
                        int index = i;
                        UIEventListener.Get(m_HornBtns[i]).onClick = go => OnClickHorn(index);
                    }
                }
            }
            if (m_BtnMask != null)
            {
                UIEventListener.Get(m_BtnMask).onClick = go => HideUI();
            }
        }

        /// <summary>
        /// Opens the list with the current horn marked as selected.
        /// </summary>
        public void ShowUI(int selected)
        {
            gameObject.SetActive(true);
            if (m_HornBtns != null)
            {
                for (int i = 0; i < m_HornBtns.Length; i++)
                {
                    UIToggle toggle = m_HornBtns[i] != null ? m_HornBtns[i].GetComponent<UIToggle>() : null;
                    if (toggle != null)
                    {
                        toggle.value = i == selected;
                    }
                }
            }
        }

        public void HideUI()
        {
            gameObject.SetActive(false);
        }

        private void OnClickHorn(int index)
        {
            if (m_Owner != null)
            {
                m_Owner.SetSendChannel(index);
            }
            HideUI();
        }
    }
}
