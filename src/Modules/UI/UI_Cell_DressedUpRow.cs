/*
 * Binds a fixed array of dressup cells to a window of a dressup list: slot i shows list[min + i],
 * and slots past the end of the list are hidden through HideUI. The three InitData overloads
 * differ only in the handler type they pass on and in how they pick the scroll view and the bag
 * flag. For example, with 4 slots, a list of 10 and min 8, slots 0 and 1 show items 8 and 9, and
 * slots 2 and 3 are hidden.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_DressedUpRow : MonoBehaviour
    {
        [SerializeField]
        public UI_Cell_DressedUp[] m_ArryItem;

        /// <summary>
        /// Background entries, default or not, get scrollBG and themes get scrollTheme, so each
        /// cell drags the list it belongs to. isBag is always false here.
        /// </summary>
        public void InitData(int min, int max, List<ClientData.ClientDressupData> list, UI_DressedUpCtrl handler, UIScrollView scrollBG, UIScrollView scrollTheme)
        {
            int listCount = list.Count;
            for (int i = 0, count = m_ArryItem.Length; i < count; ++i)
            {
                if ((min + i) >= listCount)
                {
                    m_ArryItem[i].HideUI();
                    continue;
                }
                UIScrollView scroll = list[min + i].DataType == ClientData.DataType.DefaultBg || list[min + i].DataType == ClientData.DataType.Bg ? scrollBG : scrollTheme;
                m_ArryItem[i].InitUI(list[min + i], handler, scroll, false);
            }
        }

        /// <summary>
        /// All cells share scrollBG here, and isBag is passed on so each cell compares itself with
        /// the right equipped background.
        /// </summary>
        public void InitData(int min, int max, List<ClientData.ClientDressupData> list, UI_DressedUpBg handler, UIScrollView scrollBG, bool isBag)
        {
            int listCount = list.Count;
            for (int i = 0, count = m_ArryItem.Length; i < count; ++i)
            {
                if ((min + i) >= listCount)
                {
                    m_ArryItem[i].HideUI();
                    continue;
                }
                m_ArryItem[i].InitUI(list[min + i], handler, scrollBG, isBag);
            }
        }

        /// <summary>
        /// Same binding as the previous overload, with the preview screen as the handler.
        /// </summary>
        public void InitData(int min, int max, List<ClientData.ClientDressupData> list, UI_PreviewDressedUpBg handler, UIScrollView scrollBG, bool isBag)
        {
            int listCount = list.Count;
            for (int i = 0, count = m_ArryItem.Length; i < count; ++i)
            {
                if ((min + i) >= listCount)
                {
                    m_ArryItem[i].HideUI();
                    continue;
                }
                m_ArryItem[i].InitUI(list[min + i], handler, scrollBG, isBag);
            }
        }
        /// <summary>
        /// Hides every slot, which also releases every slot's icon loader.
        /// </summary>
        public void HideAllItem()
        {
            for (int i = 0, count = m_ArryItem.Length; i < count; ++i)
            {
                m_ArryItem[i].HideUI();
            }
        }
        /// <summary>
        /// Passes the selection on to every slot; only the slot bound to the same data object
        /// lights up.
        /// </summary>
        public void SelectUI(ClientData.ClientDressupData data)
        {
            for (int i = 0, count = m_ArryItem.Length; i < count; ++i)
            {
                m_ArryItem[i].SelectUI(data);
            }
        }
    }

}
