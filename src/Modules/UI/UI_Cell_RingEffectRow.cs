/*
 * A row of ring effect cells that shows a slice of the effect list and can hide, unlock or repaint
 * its cells.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    class UI_Cell_RingEffectRow : MonoBehaviour
    {
        [SerializeField] UI_Cell_ChruchRingEffectItem[] m_ArryGoods;
        /// <summary>
        /// Slot i shows list[min + i] or hides when that index is past the end. For example, with 7
        /// effects, 4 slots and min 4, slots 0 to 2 show effects 4 to 6 and slot 3 hides.
        /// </summary>
        public void InitData(int min, int max, List<ClientData.RingEffect> list, UI_ChurchRingWnd ringWnd)
        {
            int count = list.Count;
            for (int i = 0, len = m_ArryGoods.Length; i < len; i++)
            {
                if (min + i >= count)
                {
                    m_ArryGoods[i].HideUI();
                }
                else
                {
                    m_ArryGoods[i].Show(list[min + i], ringWnd);
                }
            }
        }

        public void HideAllItem()
        {
            for (int i = 0, len = m_ArryGoods.Length; i < len; i++)
            {
                m_ArryGoods[i].HideUI();
            }
        }
        /// <summary>
        /// 效果解锁时，刷新UI
        /// </summary>
        /// <param name="effectId"></param>
        public bool RefreshIsOpenUI(uint effectId)
        {
            for (int i = 0, len = m_ArryGoods.Length; i < len; i++)
            {
                // Stops at the first slot holding the given effect id, marks it open and refreshes
                // it. Returns false when no slot in this row holds it.
                if (m_ArryGoods[i].effect == null || m_ArryGoods[i].effect.data.f_EffectID != effectId) continue;
                m_ArryGoods[i].effect.isOpen = true;
                m_ArryGoods[i].RefeshIsOpenUI();
                return true;
            }
            return false;
        }
        public void ResetBG()
        {
            for (int i = 0, len = m_ArryGoods.Length; i < len; i++)
            {
                m_ArryGoods[i].RefreshBG();
            }
        }
    }
}
