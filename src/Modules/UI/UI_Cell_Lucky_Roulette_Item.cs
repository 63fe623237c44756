/*
 * Shows one reward item as an icon and a count, and opens the item-info window for that reward
 * when the icon is clicked.
 */
using ClientData;
using Common;
using UnityEngine;
using UnityEngine.UI;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_Lucky_Roulette_Item : MonoBehaviour
    {
        [SerializeField]
        private UITextureEx m_TexIcon;
        [SerializeField]
        private UILabel m_LblCount;
        /// <summary>
        /// Set by SetInfo, which must run before any click, because OnClickReward builds the shown
        /// item from this reward's id, count and m_nMatune.
        /// </summary>
        private RewardItemElem m_Reward;
        private void Awake()
        {
            UIEventListener.Get(m_TexIcon.gameObject).onClick = OnClickReward;
        }
        private void OnClickReward(GameObject go)
        {
            ClientItemData item = ClientItemData.CreateItem(m_Reward.m_nItemID, m_Reward.m_nCount, m_Reward.m_nMatune);
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, item);
        }
        public void SetInfo(RewardItemElem rewardItem)
        {
            m_Reward = rewardItem;
            Item_t_item config = Config_t_item.Singleton.GetConfig(rewardItem.m_nItemID);
            // The icon name comes from the item's config row, looked up by the reward's item id,
            // and is loaded from the ItemIcon/ folder.
            m_TexIcon.SetMainTexture("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(config));
            m_LblCount.text = rewardItem.m_nCount.ToString();
        }
    }
}
