/*
 * Lays out one row of fixed feed cells over a slice of a spirit list and forwards state updates to
 * every cell in the row.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_SpiritCultivateRow : MonoBehaviour
    {
        [SerializeField]
        private UI_Cell_CultivateFeed[] m_ArrySpirit;
        public UI_Cell_CultivateFeed[] Spirits
        {
            get { return m_ArrySpirit; }
        }

        /// <summary>
        /// Slot i shows list[min + i], and slots past the end of the list are hidden. For example,
        /// with four slots, min 8 and a list of 10, slots 0 and 1 show items 8 and 9, and slots 2
        /// and 3 are hidden.
        /// </summary>
        public void InitData(int min, int max, List<ClientSpiritData> list, UI_SpiritCultivateWnd feedWnd)
        {
            int iListCount = list.Count;

            int length = m_ArrySpirit.Length;
            for (int i = 0; i < length; i++)
            {
                if (min + i >= iListCount)
                {
                    m_ArrySpirit[i].HideUI();
                }
                else
                {
                    m_ArrySpirit[i].ShowUI(list[min + i], feedWnd);
                }
            }
        }

        public void HideAllItem()
        {
            int length = m_ArrySpirit.Length;
            for (int i = 0; i < length;++i )
            {
                m_ArrySpirit[i].HideUI();
            }
        }

        /// <summary>
        /// The row passes the spirit to every cell, and each cell decides for itself whether it
        /// matches.
        /// </summary>
        public void UpdateSelected(ClientSpiritData spirit)
        {
            int length = m_ArrySpirit.Length;
            for (int i = 0; i < length; i++)
            {
                m_ArrySpirit[i].SetSelected(spirit);
            }
        }

        public void UpdateSpiritState()
        {
            int length = m_ArrySpirit.Length;
            for (int i = 0; i < length; i++)
            {
                m_ArrySpirit[i].SetState();
            }
        }

        /// <summary>
        /// Every cell receives the ID and does its own matching before renaming.
        /// </summary>
        public void ChangeName(string singleID)
        {
            int length = m_ArrySpirit.Length;
            for (int i = 0; i < length; i++)
            {
                m_ArrySpirit[i].UpdateSpiritName(singleID);
            }
        }
    }
}
