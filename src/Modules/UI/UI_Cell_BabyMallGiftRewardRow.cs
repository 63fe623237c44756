/*
 * Lays out one row of reward slots for the gift-pack preview: InitData fills its fixed item cells
 * from a window of the shared reward list starting at min and hides slots past the list's end.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using ClientData;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;

//宝宝商城礼包内一页展示
namespace Modules.UI
{
    public class UI_Cell_BabyMallGiftRewardRow : MonoBehaviour
    {
        [SerializeField]
        private UI_Cell_BabyMallGiftItem[] m_ArryItems;

        public void InitData(int min, int max, List<RewardItem> list, UI_BabyMall_Gift giftCtrl)
        {
            int minIndex = min;
            int dataCount = list.Count;
            // With 4 slots, min 8 and 10 rewards, slots 0 and 1 show rewards 8 and 9, and slots 2
            // and 3 are hidden.
            for (int i = 0, count = m_ArryItems.Length; i < count; i++)
            {
                if (minIndex + i >= dataCount)
                {
                    m_ArryItems[i].Hide();
                }
                else
                {
                    m_ArryItems[i].Show(list[minIndex + i], giftCtrl);
                }
            }
        }
        /// <summary> 隐藏行中所有的Item </summary>
        public void HideAllItem()
        {
            for (int i = 0, count = m_ArryItems.Length; i < count; i++)
            {
                m_ArryItems[i].Hide();
            }
        }
    }
}
