/*
 * Draws one slot of the baby bag grid for a DBBabyItem, and defines a row that fills its fixed
 * cells from a slice of a list. ShowUI shows an empty slot when the item ID is 0. Otherwise it
 * fills in the item, the remaining-time text, the try-on marks and a tip label for items equipped
 * by another baby. Clicks and the try-on check are sent to the IHandler passed to ShowUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 背包页面某行物品控件
    /// </summary>
    public class UI_BabyCellBagItem : UI_Cell_BagBase
    {
        [SerializeField]
        UILabel m_labelTip;

        DBBabyItem m_babyItem;
        public DBBabyItem BabyItem
        {
            get { return m_babyItem; }
        }

        uint m_babyID;

        /// <summary>
        /// 是否被别的宝宝使用
        /// </summary>
        public bool OtherBabyUsed
        {
            get
            {
                // True only when some baby has the item equipped and it is not the current baby.
                // Equip ID 7 with babyID 3 gives true, and equip ID 0 gives false.
                return m_babyItem.m_nEquipBabyID != 0 && m_babyItem.m_nEquipBabyID != m_babyID;
            }
        }

        #region 事件回调

        public interface IHandler
        {
            /// <summary>
            /// 查看Tip按钮
            /// </summary>
            /// <param name="self"></param>
            void OnClickBtnTip(UI_BabyCellBagItem self);

            /// <summary>
            /// 行点击事件
            /// </summary>
            /// <param name="self"></param>
            void OnClickItem(UI_BabyCellBagItem self);

            /// <summary>
            /// The handler decides whether this item counts as tried on. CheckClothEquiped uses the
            /// result to switch both try-on marks.
            /// </summary>
            bool ItemTryOn(UI_BabyCellBagItem self);
        }

        IHandler m_handler;  

        protected override void OnClickBtnTip(GameObject go)
        {
            m_handler.OnClickBtnTip(this); 
        }

        protected override void OnClickItem()
        {
            m_handler.OnClickItem(this);
        }

        public void ShowUI(IHandler handler, DBBabyItem babyItem, uint babyID, bool isQuickResolve)
        {
            // The handler and mode are stored before the empty check, so clicks on an empty slot
            // still reach the handler.
            this.isQuickResolve = isQuickResolve;
            m_handler = handler;

            bool have = babyItem.m_nID != 0;
            haveItem.SetActive(have);
            emptyItem.SetActive(!have);
            // An empty slot clears its item references so no stale item data remains from an
            // earlier row.
            if (!have)
            {
                itemSingleID = 0;
                m_ItemData = null;
                m_babyItem = null;
                Show = true;
                return;
            }

            m_babyItem = babyItem;
            m_babyID = babyID;

            m_ItemData = babyItem.ItemData;
            ShowUI();

            CheckSelect(false);

            CheckClothEquiped();

            // Fills the inherited overdue text from the item's MatureTimestamp.
            BagWndData_Def.GetStringOfLeftTime(m_babyItem.ItemData.MatureTimestamp, ref overdue);

            // The tip label appears only when the item is equipped by another baby and neither
            // selected-and-usable nor selected-and-present applies.
            bool isCanUseShow = isSelected && m_babyItem.ItemData.CanUse;

            bool isPresentShow = isSelected && m_babyItem.ItemData.IsPresent && !isCanUseShow;
            m_labelTip.gameObject.SetActive(!isCanUseShow && !isPresentShow && OtherBabyUsed);

            Show = true;
        }

        /// <summary>
        /// Outside quick-resolve mode this always returns false. In that mode it returns true for
        /// items that are equipped, cannot be resolved, or belong to another role, and false
        /// otherwise.
        /// </summary>
        protected override bool IsReslove()
        {
            if (!isQuickResolve) return false;

            if (m_ItemData.IsEquiped) return true;

            if (!m_ItemData.CanResolve) return true;

            if (BabyItem.m_nOwnerID != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID) return true;

            return false;
        }

        public void CheckClothEquiped()
        {
            bool t = m_handler.ItemTryOn(this);
            m_IsTryOn.SetActive(t);
            m_IsTryOn1.SetActive(t);
        }
        #endregion
    }

    public class UI_BabyCellBagRow : MonoBehaviour
    {
        [SerializeField]
        UI_BabyCellBagItem[] m_ArryItem;

        /// <summary>
        /// 初始化行数据
        /// </summary>
        /// <param name="min"></param>
        /// <param name="list"></param>
        public void InitData(UI_BabyCellBagItem.IHandler handler, int min, List<DBBabyItem> list, uint babyID, bool isQuickResolve)
        {
            // Cell i shows list[min + i]. With 4 cells, min 8 and 10 items, cells 0 and 1 show
            // items 8 and 9, and cells 2 and 3 are hidden.
            for (int i = 0, length = m_ArryItem.Length; i < length; ++i)
            {
                var item = m_ArryItem[i];
                int index = min + i;
                if (index < list.Count)
                {
                    item.ShowUI(handler, list[index], babyID, isQuickResolve);
                    continue;
                }
                item.Show = false;
            }
        }


        /// <summary>
        /// Only shown cells ask the handler again, so hidden slots with no item are skipped.
        /// </summary>
        public void RefreshClothEquipedType()
        {
            for (int i = 0, length = m_ArryItem.Length; i < length; ++i)
            {
                var item = m_ArryItem[i];
                if (item.Show)
                {
                    item.CheckClothEquiped();
                }
            }
        }

        /// <summary>
        /// 隐藏行里面所有物品
        /// </summary>
        public void HideAllItem()
        {
            for (int i = 0, length = m_ArryItem.Length; i < length; ++i)
            {
                m_ArryItem[i].Show = false;
            }
        }
    }
}
