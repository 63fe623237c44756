/*
 * Displays one reward item in a cell: Show looks up the item's config for the icon, fills the
 * count label and builds a client item record, and Awake wires the cell's click to open the item
 * info window with that record. Clicks do nothing until Show has run once.
 */
using System;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;
using Common.Messenger;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
using UYooAsset;
using Object = UnityEngine.Object;

namespace Modules.UI
{
    public class UI_Cell_SongZi_Item : MonoBehaviour
    {
        [SerializeField]
        private UITextureEx m_ItemTx;
        
        [SerializeField]
        private UILabel m_LabelCount;
        
        [SerializeField]
        private GameObject m_gameObject;

        private Item_t_item config;

        /// <summary>
        /// Built by Show and passed to the item info window; stays null until the first Show.
        /// </summary>
        private ClientItemData itemData;
        
        public void Show(RewardItemElem item)
        {
            uint itemId = item.m_nItemID;
            config = Config_t_item.Singleton.GetConfig(itemId);
            itemData = ClientItemData.CreateItem(item.m_nItemID, item.m_nCount);
            m_ItemTx.SetMainTexture("ItemIcon/", config.f_IconName);
            m_LabelCount.text = item.m_nCount.ToString();
            // Counts of 0 or 1 hide the label, so a single item shows only its icon; a count of 5
            // shows "5".
            if (item.m_nCount <= 1)
            {
                m_LabelCount.cachedGameObject.SetActive(false);
            }
            else
            {
                m_LabelCount.cachedGameObject.SetActive(true);
            }
        }

        private void Awake()
        {
            UIEventListener.Get(m_gameObject).onClick = OnClickSelf;
        }
        
        private void OnClickSelf(GameObject go)
        {
            if (itemData != null)
            {
                UIManager.ShowUISync(UIFlag.ui_item_info,UIFlag.none,itemData);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
