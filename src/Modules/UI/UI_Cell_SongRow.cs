/*
 * Fills one row of song cells from a shared list. Cell i shows the entry at min + i, and any cell
 * past the end of the list is hidden. A room settings list with exactly one entry hides the whole
 * row, except in search results or the Collect language list. SavaSongItem registers every cell in
 * the row, hidden ones included, with the singleton that matches the panel.
 */
using System;
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_SongRow : MonoBehaviour
    {
        [SerializeField]
        private UI_Cell_SongItem[] m_ArrayItem;

        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="list"></param>
        public void InitData(int min, int max, List<SongItemData> list, UIWndBase wnd, UIScrollView scrollView, eSongPanel panelType = eSongPanel.RoomSettingPanel, MusicLanguage ml = MusicLanguage.Max,bool isSearch = false)
        {
            // Example: with 3 cells, min 6 and 7 entries, cell 0 shows entry 6 and cells 1 and 2
            // are hidden.
            int length = list.Count;
            for (int i = 0; i < m_ArrayItem.Length; ++i)
            {
                if (((min + i) >= length) ||
                    (panelType == eSongPanel.RoomSettingPanel && length.Equals(1) && !isSearch && ml != MusicLanguage.Collect))
                {
                    m_ArrayItem[i].HideUI();
                    continue;
                }
                m_ArrayItem[i].InitUI(list[min + i], wnd, min + i, scrollView, panelType);
            }
        }

        /// <summary>
        /// 隐藏所有歌曲
        /// </summary>
        public void HideAllItem()
        {
            if (m_ArrayItem != null)
            {
                for (int i = 0, length = m_ArrayItem.Length; i < length; ++i)
                {
                    m_ArrayItem[i].HideUI();
                }
            }
        }

        /// <summary>
        /// Registers the cells with ClientMusicPlayer for the music player panel, or with
        /// ClientRoom for the room settings panel; any other panel type registers nothing.
        /// </summary>
        public void SavaSongItem(eSongPanel panelType)
        {
            if (m_ArrayItem != null)
            {
                if (panelType == eSongPanel.MusicPlayerPanel)
                {
                    for (int i = 0, length = m_ArrayItem.Length; i < length; ++i)
                    {
                        ClientMusicPlayer.Singleton.AddAllSong(m_ArrayItem[i]);
                    }
                }
                else if (panelType == eSongPanel.RoomSettingPanel)
                {
                    for (int i = 0, length = m_ArrayItem.Length; i < length; ++i)
                    {
                        ClientRoom.Singleton.AddAllSong(m_ArrayItem[i]);
                    }
                }
            }
        }
    }
}
