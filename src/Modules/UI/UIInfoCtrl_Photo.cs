/*
 * Lays out photo cells in a grid, either for the local player or for another player, with the
 * count taken from a VIP photo allowance. Cells are cloned from a template into m_widgets and
 * reused by index across calls. A wrap-content path maps endless scroll indexes onto a fixed count
 * of four slots.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UIInfoCtrl_Photo : MonoBehaviour
    {
        [SerializeField]
        UIWrapContent m_UIWrapContent;

        [SerializeField]
        UI_Cell_PhotoNew m_template;

        [SerializeField]
        UIGrid  m_grid;

        /// <summary>
        /// Cells in creation order; index i holds the cell for photo slot i.
        /// </summary>
        List<UI_Cell_PhotoNew> m_widgets = new List<UI_Cell_PhotoNew>();

        int m_TotalCount = 4;

        private void Start()
        {
            
        }

        int dataIndex = 0;
        /// <summary>
        /// Maps a wrap index onto 0..m_TotalCount-1 and wraps negative indexes. With 4 slots,
        /// realIndex 5 gives 1, -1 gives 3 and -4 gives 0. The cell's name is set to that index.
        /// </summary>
        void InitializeItem(GameObject go, int wrapIndex, int realIndex)
        {
            UI_Cell_PhotoNew item = go.GetComponent<UI_Cell_PhotoNew>();
            dataIndex = Mathf.Abs(realIndex) % m_TotalCount;
            if (realIndex < 0 && dataIndex != 0)
            {
                dataIndex = m_TotalCount - dataIndex;
            }
         
            go.name = dataIndex.ToString();

            if (item != null)
            {
                item.InitUI(dataIndex, true, true);
            }
        }

        /// <summary>
        /// Limits the wrap content to realIndex 0..3 before redrawing, so it cannot scroll past the
        /// four slots.
        /// </summary>
        public void RefreshPhoto(bool isResetPanel)
        {
            m_UIWrapContent.minIndex = 0;
            m_UIWrapContent.maxIndex = m_TotalCount - 1;

            m_UIWrapContent.UpdateAllItem();
        }

        public void ResetOtherPlayer(CommonPlayerInfo info)
        {
            Item_t_vip vipData = Config_t_vip.Singleton.GetConfig(info.VipLevel);
            int maxCount = (int)vipData.f_PhotoNum;
            // At or above ClientVIP.MaxPhotoCount one slot is dropped; below it, the allowance is
            // used as it is.
            maxCount = maxCount < ClientVIP.MaxPhotoCount ? maxCount : maxCount - 1;

            for (int i = 0; i < maxCount; i++)
            {
                UI_Cell_PhotoNew item;
                if (i < m_widgets.Count)
                {
                    item = m_widgets[i];
                }
                else
                {
                    // Cells are reused by index and new ones made only when more are needed; extra
                    // cells from an earlier larger call are deactivated below.
                    item = NGUITools.AddChild(m_grid.gameObject, m_template.gameObject).GetComponent<UI_Cell_PhotoNew>();
                    m_widgets.Add(item);
                }

                item.gameObject.SetActive(true);
                item.InitUI(i, info);
            }

            for (int i = maxCount; i < m_widgets.Count; i++)
            {
                m_widgets[i].gameObject.SetActive(false);
            }

            m_grid.Reposition();
        }

        public void ResetMine(bool isOnUI)
        {
            int maxCount;
            int vipPhotoNum = (int)CSingleton<ClientVIP>.Singleton.Config.f_PhotoNum;
            // Below the maximum, one slot is added to the VIP allowance. On the info panel the
            // count is forced to four, whatever the allowance.
            maxCount = vipPhotoNum < ClientVIP.MaxPhotoCount ? vipPhotoNum + 1 : vipPhotoNum;
            maxCount = isOnUI ? 4 : maxCount;

            for (int i = 0; i < maxCount; i++)
            {
                UI_Cell_PhotoNew item;
                if (i < m_widgets.Count)
                {
                    item = m_widgets[i];
                }
                else
                {
                    item = NGUITools.AddChild(m_grid.gameObject, m_template.gameObject).GetComponent<UI_Cell_PhotoNew>();
                    m_widgets.Add(item);
                }

                item.gameObject.SetActive(true);
                item.InitUI(i, true, isOnUI);
            }

            m_grid.Reposition();
        }

        /// <summary>
        /// Hides every cell ever created, including any not used by the last reset.
        /// </summary>
        public void HideUI()
        {
            for (int index = 0, max = m_widgets.Count; index < max; index++)
            {
                m_widgets[index].HideUI();
            }
        }
    }

}
