/*
 * Represents one item cell in the magic coin exchange bag view, with an icon, name, remaining
 * time, an equipped mark and a background. ShowUI binds an item and checks it against
 * UI_MagicChangeClothWnd. It restores selection when the item's SingleID matches the window's
 * static SelectedSingleID, so selection survives refills of the row. Clicking the cell broadcasts
 * the cell itself through Messenger; the selection flag is set from outside through IsSelected or
 * RefreshCellItemStyle.
 */
using System;
using UnityEngine;
using ClientData;
using Common;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 魔币兑换背包物品
    /// </summary>
    public class UI_Cell_Transformation_Item : MonoBehaviour
    {
        [SerializeField]
        private UITexture m_TxIcon;
        [SerializeField]
        private UILabel m_LabelName;
        [SerializeField]
        private UILabel m_LabelCount;
        [SerializeField]
        private GameObject m_IsEquipped;
        [SerializeField]
        private UILabel m_LabelMature;
        [SerializeField]
        private UISprite m_ItemBG;

        /// <summary>
        /// 是否选中
        /// </summary>
        private bool m_IsSelected;

        /// <summary>
        /// 对应的物品
        /// </summary>
        private ClientItemData m_ItemData;

        /// <summary>
        /// 物品的GameObject
        /// </summary>
        private GameObject m_Obj;

        /// <summary>
        /// Icon loader for the current item; ClearTxIcon releases it before reuse and on HideUI.
        /// </summary>
        private MainImageAssetItem m_IconElem;

        /// <summary>
        /// 是否已到期
        /// </summary>
        private bool m_IsOverdue;

        public ClientItemData ItemData { get { return m_ItemData; } }

        /// <summary>
        /// 物品GameObject
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; }
        }

        /// <summary>
        /// 是否已到期
        /// </summary>
        public bool IsOverdue { get { return m_IsOverdue; } }

        void Awake()
        {
            UIEventListener.Get(gameObject).onClick = OnClickItem;
        }

        public void CheckClothEquiped(UI_MagicChangeClothWnd Wnd)
        {
            // Does nothing until ShowUI has assigned an item.
            if (ItemData == null)
            {
                return;
            }
            //已经使用
            if (Wnd.IsTryOnByItem(ItemData) == true)
            {
                // Items that the window reports as tried on get the mark and the pink background.
                m_IsEquipped.SetActive(true);
                m_ItemBG.spriteName = "new/ItemGoodsBG_Pink";
            }
            else
            {
                m_IsEquipped.SetActive(false);
                m_ItemBG.spriteName = "new/ItemGoodsBG_Yellow";
            }
        }

        public void ShowUI(ClientItemData item, UI_MagicChangeClothWnd Wnd)
        {
            // The cell keeps the return value of SetIsShowCount(false) as its item.
            m_ItemData = item.SetIsShowCount(false);
            m_IsSelected = false;
            m_LabelName.text = item.ConfigData.f_Name;

            CheckClothEquiped(Wnd);

            // Only sets the flag; no selection visuals change here.
            if (m_ItemData.SingleID.Equals(UI_MagicChangeClothWnd.SelectedSingleID))
            {
                IsSelected = true;
            }

            ClearTxIcon();
            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(item.ConfigData), true);
            m_IconElem.Load(() =>
            {
                this.m_TxIcon.mainTexture = m_IconElem.TexObject;
            });
            SetStyle();
            cachedGameObject.SetActive(true);
        }

        private void SetStyle()
        {
            // Fills the time text and updates m_IsOverdue through the ref argument.
            m_LabelMature.text = BagWndData_Def.GetStringOfLeftTime(m_ItemData.MatureTimestamp, ref m_IsOverdue);
            m_ItemBG.spriteName = "new/ItemGoodsBG_Yellow";
        }



        public void HideUI()
        {
            cachedGameObject.SetActive(false);
            // Clears selection but keeps m_ItemData.
            m_IsSelected = false;
            ClearTxIcon();
        }

        private void ClearTxIcon()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                this.m_TxIcon.mainTexture = null;
            }
        }

        public void RefreshCellItemStyle(bool _isSelected)
        {
            // Sets the flag, then recomputes the time text and the overdue state.
            IsSelected = _isSelected;

            SetStyle();
        }

        private void OnClickItem(GameObject go)
        {
            // Passes this cell, so the listener can read ItemData and set IsSelected.
            Common.Messenger.Messenger<UI_Cell_Transformation_Item>.Broadcast("MagicBagWndOnClickItem", this);
        }
    }
}
