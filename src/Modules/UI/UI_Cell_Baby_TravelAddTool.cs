/*
 * A slot on the travel screen that holds the item chosen for one category. Clicking the slot or
 * its icon fetches the bag items of that category, subscribes to Baby_AddTravelTool and opens the
 * picker. The first broadcast unsubscribes the slot and, if it carries a different item, stores it
 * and reloads the icon. GetSelectId reports the stored item id, or 0 while empty.
 */
using UnityEngine;
using ClientData;
using Common.Messenger;
using Common;
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_Baby_TravelAddTool : MonoBehaviour
    {
        [SerializeField]
        private UITexture m_toolIcon;
        [SerializeField]
        private GameObject m_addBtn;

        private ClientItemData m_selectData;
        private MainImageAssetItem m_imageAsset;

        /// <summary>
        /// Set by the owning window; any value other than the four travel categories makes clicks
        /// do nothing.
        /// </summary>
        [HideInInspector]
        public ItemExpendable_2ndType type;

        private void Start()
        {
            UIEventListener.Get(m_addBtn).onClick = ShowToolItem;
            UIEventListener.Get(m_toolIcon.cachedGameObject).onClick = ShowToolItem;
            Refresh();
        }

        /// <summary>
        /// With nothing selected only the add button shows; otherwise the add button is hidden and
        /// the old icon asset is released before the new one loads.
        /// </summary>
        private void Refresh()
        {
            if(m_selectData == null)
            {
                m_addBtn.SetActive(true);
                return;
            }

            m_addBtn.SetActive(false);

            ClearIcon();

            m_imageAsset = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(m_selectData.ConfigData), true, false);
            m_imageAsset.Load(() =>
            {
                m_toolIcon.mainTexture = m_imageAsset.TexObject;
            });
        }
        
        private void ShowToolItem(GameObject go)
        {
            List<ClientItemData> dataList;
            if(type==ItemExpendable_2ndType.BabyFood)
            {
                dataList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfBabyTravelFood();
            }
            else if (type == ItemExpendable_2ndType.BabyGod)
            {
                dataList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfBabyTravelGod();
            }
            else if (type == ItemExpendable_2ndType.BabyLucky)
            {
                dataList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfBabyTravelLucky();
            }
            else if (type == ItemExpendable_2ndType.BabyTool)
            {
                dataList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfBabyTravelTool();
            }
            else
            {
                return;
            }
            // The subscription lasts for one reply, so only the slot that opened the picker
            // receives the choice.
            Messenger<ClientItemData>.AddListener(MessengerEventDef.Baby_AddTravelTool, OnSelectedItem);
            UI_Baby_ShowItemWnd.Create(type, dataList);
        }

        /// <summary>
        /// A null item, sent when the picker closes without a choice, keeps the current selection;
        /// picking an item with the same id as the stored one skips the reload.
        /// </summary>
        private void OnSelectedItem(ClientItemData item)
        {
            Messenger<ClientItemData>.RemoveListener(MessengerEventDef.Baby_AddTravelTool, OnSelectedItem);
            if (item != null)
            {
                if (m_selectData == null || item != null && m_selectData.ItemID != item.ItemID)
                {
                    m_selectData = item;
                    Refresh();
                }
            }
        }
        
        private void OnDestroy()
        {
            ClearIcon();
        }

        private void ClearIcon()
        {
            if (m_imageAsset != null)
            {
                m_imageAsset.Destroy();
                m_imageAsset = null;

                m_toolIcon.mainTexture = null;
            }
        }

        /// <summary>
        /// 0 stands for no selection, which the travel screen treats as an empty slot.
        /// </summary>
        public uint GetSelectId()
        {
            if(m_selectData != null)
            {
                return m_selectData.ItemID;
            }

            return 0;
        }
    }
}
