/*
 * Fills one row of a recycled pet list. Slot i shows itemList[min + i], and any slot past the end
 * of the list is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using ClientData;
using JallaRa;


namespace Modules.UI
{
    public class UI_PetRow : MonoBehaviour
    {
        #region 变量
        [SerializeField]
        private UI_ShowPet_Item[] Items;
        #endregion

        #region 方法

        /// <summary>
        /// 更新自身信息
        /// </summary>
        /// <param name="min">绑定数据的最小值</param>
        /// <param name="max">绑定数据的最大值</param>
        /// <param name="itemList">绑定的数据集合</param>
        public void InitRow(int min, int max, List<HomePetInfo> itemList)
        {
            int len = itemList.Count;
            for (int i = 0, imax = Items.Length; i < imax; ++i)
            {
                // With 5 pets, 3 slots and min 3, slots 0 and 1 show pets 3 and 4, and slot 2 is
                // hidden.
                if (min + i >= len)
                {
                    Items[i].Hide();
                }
                else
                {
                    Items[i].Init(itemList[min + i]);
                }
            }
        }

        #endregion

    }
}
