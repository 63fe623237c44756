/*
 * Wraps the lobby room grid with a timed refresh. Once a load ends, the list refreshes its visible
 * cells after 30 seconds.
 */
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    public class UI_RoomList : MonoBehaviour
    {
        [SerializeField]
        private UIOverlappedGrid m_RoomGrid;

        private bool m_HasInit;
        public bool HasInit { get { return m_HasInit; } set { m_HasInit = value; } }

        private bool m_Loading;

        /// <summary>
        /// Setting Loading to false restarts the 30-second countdown, and setting it true does not
        /// stop a countdown already running.
        /// </summary>
        public bool Loading { set { m_Loading = value; if (!m_Loading) m_RefreshTime = 30.0f; } }

        private float m_RefreshTime;

        void Update()
        {
            // Counts down with scaled time and refreshes once when the timer reaches zero. It then
            // waits until Loading is set to false again.
            if (m_RefreshTime > 0)
            {
                m_RefreshTime -= Time.deltaTime;
                if (m_RefreshTime <= 0) RefreshCurrent();
            }
        }


        /// <summary>
        /// 重新初始化整个List（换排序、大厅页码、等重置界面）
        /// </summary>
        public void ReinitList(int page)
        {
            // Marks the list as initialized before the grid rebuilds from the given page.
            m_HasInit = true;
            m_RoomGrid.InitGrid(page);
        }

        public void ShowList()
        {
            m_RoomGrid.ShowGrid();
        }

        /// <summary>
        /// 仅刷新列表，显示内容
        /// </summary>
        public void RefreshCurrent()
        {
            m_RoomGrid.RefreshCell();
        }
    }
}
