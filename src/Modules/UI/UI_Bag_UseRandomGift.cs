/*
 * Popup for using a random gift. The player picks a count with a slider, and a scrolling row
 * previews the items the gift's drop tables can give. OnShowWnd reads the item from ExData, sets
 * up the same count slider as the optional gift window, resets the scroll view and fills pooled
 * cells through ShowCellItem. It also hooks OnPanelMove, so cells shrink as they move off the
 * centre; OnHideWnd unhooks it and returns every shown cell to the pool. OK records which
 * first-display items the player lacks, then sends UseItem with choice 0. OnUseItemRes closes the
 * window on success and, when Lua is on, forwards the item ID and count to Lua.
 */
using Common.Messenger; using MainImageAssetItem = Common.MainImageAssetItem;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Bag_UseRandomGift : UI_PopupWnd
    {
        [SerializeField]
        private GameObject m_BtnMin;
        [SerializeField]
        private GameObject m_BtnMax;
        [SerializeField]
        private UILabel m_LabelItemName;
        [SerializeField]
        private UILabel m_LabelUseCount;
        [SerializeField]
        private UITexture m_TxItemIcon;
        [SerializeField]
        private UISlider m_SliderCount;
        /// <summary>
        /// Template cloned by GetItemCell when the pool is empty.
        /// </summary>
        [SerializeField]
        private GameObject m_PrefabCell;
        [SerializeField]
        private UIGrid centerGrid;
        [SerializeField]
        private UIScrollView scrollView;
        [SerializeField]
        private GameObject itemArrow;

        private uint m_MaxCount = 1;
        private uint m_UseCount = 1;
        private uint m_TempUseCount;
        private float m_OnStepValue;
        
        private uint m_ItemID;
        private long m_ItemSingleID;
        
        /// <summary>
        /// Cells now shown, in display order. cellPools holds hidden cells waiting for reuse, and
        /// OnHideWnd moves every shown cell into it.
        /// </summary>
        private List<UI_Cell_RandomGift_Item> allCellList = new List<UI_Cell_RandomGift_Item>();
        private Queue<UI_Cell_RandomGift_Item> cellPools = new Queue<UI_Cell_RandomGift_Item>();

        /// <summary>
        /// A cell at the panel centre gets maxScale; a cell two cell widths or more away gets
        /// minScale.
        /// </summary>
        private Vector3 minScale = new Vector3(0.5f, 0.5f, 1f);
        private Vector3 maxScale = Vector3.one;
        
        private MainImageAssetItem m_IconElem;

        /// <summary>
        /// Opens the window with the item as ExData, which OnShowWnd reads.
        /// </summary>
        public static void CreateWnd(ClientData.ClientItemData item)
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_use_random_gift, UIFlag.none, false, item);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_use_random_gift;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_BtnMin).onClick = ClickBtnMin;
            UIEventListener.Get(m_BtnMax).onClick = ClickBtnMax;
            EventDelegate.Add(m_SliderCount.onChange, SliderOnChange);
        }
        
        /// <summary>
        /// Values under m_OnStepValue are lifted to it. The count is therefore Round(value *
        /// m_MaxCount) and never below 1; with 5 items, 0.6 gives 3.
        /// </summary>
        private void SliderOnChange()
        {
            if (m_SliderCount.value < m_OnStepValue)
            {
                m_SliderCount.value = m_OnStepValue;
            }
            else
            {
                this.m_TempUseCount = (uint)Mathf.Round(m_SliderCount.value * m_MaxCount);
                if (m_UseCount != m_TempUseCount)
                {
                    m_UseCount = m_TempUseCount;
                    RefreshUIByCount();
                }
            }
        }
        
        private void RefreshUIByCount()
        {
            m_LabelUseCount.text = $"{m_UseCount}/{m_MaxCount}";
        }
        
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<bool>.AddListener("OnUseItemRes", OnUseItemResHandle);
            Messenger<ClientData.ClientItemData>.AddListener("GiftSelectableShowItemInfo", OnShowItemInfoHandle);
            Messenger.AddListener("ItemInfoWndClose", OnItemInfoWndCloseHandle);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<bool>.RemoveListener("OnUseItemRes", OnUseItemResHandle);
            Messenger<ClientData.ClientItemData>.RemoveListener("GiftSelectableShowItemInfo", OnShowItemInfoHandle);
            Messenger.RemoveListener("ItemInfoWndClose", OnItemInfoWndCloseHandle);
        }
        
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData.ExData == null)
            {
                return;
            }

            ClientData.ClientItemData item = (ClientData.ClientItemData)wndData.ExData;
            m_ItemID = item.ItemID;
            m_ItemSingleID = item.SingleID;

            m_LabelItemName.text = item.ConfigData.f_Name;

            this.m_UseCount = 1;
            this.m_MaxCount = item.Count;
            // Capped so the count fits the byte sent with UseItem.
            if (m_MaxCount > 99)
            {
                m_MaxCount = 99;
            }

            // Five items give 6 steps (0 to 5). A single item gives 1 step and a start value of
            // 0.99999.
            if (m_MaxCount == 1)
            {
                this.m_SliderCount.numberOfSteps = (int)m_MaxCount;
            }
            else
            {
                this.m_SliderCount.numberOfSteps = (int)m_MaxCount + 1;
            }

            m_OnStepValue = Mathf.Clamp01(1.0f / m_MaxCount) - 0.00001f;
            m_SliderCount.value = m_OnStepValue;
            RefreshUIByCount();

            
            ClearTxIcon();
            this.m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientData.ClientItem>.Singleton.GetItemIconName(item.ConfigData), true);
            m_IconElem.Load(() =>
            {
                m_TxItemIcon.mainTexture = this.m_IconElem.TexObject;
            });

            // The scroll view is put back at its origin with no clip offset before cells are laid
            // out and recentred.
            scrollView.transform.localPosition = Vector3.zero;
            scrollView.panel.clipOffset = Vector2.zero;
            ShowCellItem();
            var panel = scrollView.panel;
            // Each show adds OnPanelMove once and each hide removes it once. Removing a new
            // delegate for the same method works because delegates compare equal by target and
            // method.
            panel.onClipMove = (UIPanel.OnClippingMoved)Delegate.Combine(panel.onClipMove, new UIPanel.OnClippingMoved(OnPanelMove));

            // Hook for subclasses, reached only when ExData carried an item.
            OnInitWnd(wndData);
        }

        protected virtual void OnInitWnd(UIWndData wndData) { }
        
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            var panel = scrollView.panel;
            panel.onClipMove = (UIPanel.OnClippingMoved)Delegate.Remove(panel.onClipMove, new UIPanel.OnClippingMoved(OnPanelMove));
            // Cells are hidden and queued rather than destroyed, so the next ShowCellItem reuses
            // them.
            for (int i = 0; i < allCellList.Count; i++)
            {
                allCellList[i].HideUI();
                cellPools.Enqueue(allCellList[i]);
            }
            allCellList.Clear();
            ClearTxIcon();
        }

        /// <summary>
        /// Builds the preview list from every drop table of the gift for the player's sex and sorts
        /// it. It then binds one cell per entry, lays out and recentres the grid, and scales the
        /// cells.
        /// </summary>
        private void ShowCellItem()
        {
            var config_gift = Config_t_gift.Singleton.GetConfig(m_ItemID);
            List<ClientData.ClientItemData> itemList = new List<ClientData.ClientItemData>();
            var dropIds = (CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy)
            ? config_gift.DropMaleIds
            : config_gift.DropFemaleId;

            for (int i = 0; i < dropIds.Count; i++)
            {
                var dropData = Config_t_drop.Singleton.GetConfig(dropIds[i]);

                if (dropData != null)
                {
                    foreach (var item in dropData.m_DropData)
                    {
                        // A drop entry is added only if no listed item has the same ItemID and a
                        // MatureTimestamp equal to the entry's HoldTime.
                        if (itemList.FindIndex(_item => _item.ItemID == item.ItemID && item.HoldTime == _item.MatureTimestamp) < 0)
                        {
                            itemList.Add(ClientData.ClientItemData.CreateItem(item.ItemID, (uint)item.ItemCount, (int)item.HoldTime));
                        }
                    }
                }
            }

            // Items with MatureTimestamp at or below 0 come first, with equipment before other
            // items among them; the rest follow, larger timestamp first. Example: {0 non-equip,
            // 3600, 0 equip, 7200} sorts to 0 equip, 0 non-equip, 7200, 3600. List.Sort is not
            // stable, so ties can come out in any order.
            itemList.Sort((a, b) =>
            {
                if (a.MatureTimestamp <= 0 && b.MatureTimestamp <= 0)
                {
                    if (a.IsEquip() == b.IsEquip())
                    {
                        return 0;
                    }
                    return a.IsEquip() ? -1 : 1;
                }
                if (a.MatureTimestamp <= 0)
                {
                    return -1;
                }
                if (b.MatureTimestamp <= 0)
                {
                    return 1;
                }
                return b.MatureTimestamp.CompareTo(a.MatureTimestamp);
            });

            for (int i = 0; i < itemList.Count; i++)
            {
                var cell = GetItemCell();
                cell.InitUI(itemList[i], i);
                allCellList.Add(cell);
            }
            // The grid sets positions first, and UICenterOnChild recentres the row before scales
            // are computed from those positions.
            centerGrid.Reposition();

            centerGrid.GetComponent<UICenterOnChild>().Recenter();

            UpdateCellScale();
            // The arrow shows for four or more items.
            itemArrow.SetActive(itemList.Count > 3);
        }

        /// <summary>
        /// Takes a hidden cell from the pool when there is one. Otherwise it clones m_PrefabCell
        /// under the grid with unit scale and no rotation, so the grid lays it out like the rest.
        /// </summary>
        UI_Cell_RandomGift_Item GetItemCell()
        {
            if (cellPools.Count > 0)
            {
                return cellPools.Dequeue();
            }

            var cell = GameObject.Instantiate(m_PrefabCell);
            cell.transform.parent = centerGrid.transform;
            cell.transform.localScale = Vector3.one;
            cell.transform.localRotation = Quaternion.identity;
            return cell.GetComponent<UI_Cell_RandomGift_Item>();
        }
        
        void ClearTxIcon()
        {
            if (this.m_IconElem != null)
            {
                this.m_IconElem.Destroy();
                this.m_IconElem = null;
                this.m_TxItemIcon.mainTexture = null;
            }
        }

        private void ClickBtnMin(GameObject go)
        {
            m_SliderCount.value = 0;
        }

        private void ClickBtnMax(GameObject go)
        {
            m_SliderCount.value = 1;
        }

        /// <summary>
        /// FirstShowNotHaveIDs is rebuilt on each use: it is cleared, then gets each ID from the
        /// first-display list for the player's sex of which the player holds none. CurrentUseItemID
        /// is set before UseItem, and the choice byte is always 0 here.
        /// </summary>
        protected override void OnClickBtnOk(GameObject go)
        {
            CSingleton<ClientData.ClientItem>.Singleton.FirstShowNotHaveIDs.Clear();
            var config_gift = Config_t_gift.Singleton.GetConfig(m_ItemID);
            if (config_gift != null)
            {
                var FistlySucceed = (CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy) ? config_gift.FirstDisplayMaleList : config_gift.FirstDisplayFemaleList;
                foreach (var ID in FistlySucceed)
                {
                    if (CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(ID) == 0)
                    {
                        CSingleton<ClientData.ClientItem>.Singleton.FirstShowNotHaveIDs.Add(ID);
                    }
                }
            }
            CSingleton<ClientData.ClientItem>.Singleton.CurrentUseItemID = this.m_ItemID;
            CSingleton<ClientData.ClientItem>.Singleton.UseItem(this.m_ItemSingleID, (byte)m_UseCount, 0);
        }

        /// <summary>
        /// The Lua step runs after every result, success or not. The looked-up function is
        /// null-checked before it is called.
        /// </summary>
        private void OnUseItemResHandle(bool result)
        {
            if (result)
            {
                this.CloseWnd();
            }
            //热更代码打开的话 走热更发条消息
            if (GameDefine.IsOpenLua)
            {
                var hotfixFun = XLuaManager.Singleton.GetLuaTable("ClientActivity").Get<Action<uint, uint>>("OnUseEggWelfare");
                hotfixFun?.Invoke(m_ItemID, m_UseCount);
            }
        }
        
        /// <summary>
        /// Runs whenever the panel's clipping moves, so cell scales follow the scroll.
        /// </summary>
        void OnPanelMove(UIPanel panel)
        {
            UpdateCellScale();
        }

        /// <summary>
        /// For each cell, takes its x offset from the panel centre in panel space and maps |x| / (2
        /// * cellWidth), clamped to 0..1, onto a scale from 1 down to 0.5. With cellWidth 200, x =
        /// 0 gives 1, x = 200 gives 0.75, and x = 400 or more gives 0.5.
        /// </summary>
        void UpdateCellScale()
        {
            for (int i = 0; i < allCellList.Count; i++)
            {
                var corners = scrollView.panel.worldCorners;
                var widgetPos = scrollView.panel.cachedTransform.InverseTransformPoint(allCellList[i].cachedTransform.position);
                var center = scrollView.panel.cachedTransform.InverseTransformPoint((corners[2] + corners[0]) * 0.5f);
                var relativePos = widgetPos - center;                

                allCellList[i].cachedTransform.localScale = Vector3.Lerp(maxScale, minScale, Mathf.Clamp01(Mathf.Abs(relativePos.x) / (centerGrid.cellWidth * 2)));
            }
        }

        private void OnShowItemInfoHandle(ClientData.ClientItemData itemData)
        {
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, itemData);
        }

        private void OnItemInfoWndCloseHandle()
        { }
    }
}
