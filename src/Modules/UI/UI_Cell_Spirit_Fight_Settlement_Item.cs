/*
 * Shows one reward on the fight settlement screen. SetInfo stores the reward, loads its icon from
 * the item config and prints its count. The info button opens the item info window with the stored
 * id, count and m_nMatune.
 */
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Spirit_Fight_Settlement_Item : MonoBehaviour
    {
        [SerializeField] private GameObject m_BtnInfo;
        [SerializeField] private UITextureEx m_Tex;
        [SerializeField] private UILabel m_LblCount;

        private RewardItemElem m_RewardItem;

        private void Awake()
        {
            // The handler reads m_RewardItem, so SetInfo must run before the first click.
            UIEventListener.Get(m_BtnInfo).onClick = OnClickInfo;
        }

        private void OnClickInfo(GameObject go)
        {
            UI_ItemInfoWnd.Create(m_RewardItem.m_nItemID, m_RewardItem.m_nCount, m_RewardItem.m_nMatune);
        }

        public void SetInfo(RewardItemElem rewardItem)
        {
            m_RewardItem = rewardItem;
            Item_t_item t_Item = Config_t_item.Singleton.GetConfig(rewardItem.m_nItemID);
            // ClientItem derives the icon name from the config row, and the texture is loaded from
            // the "ItemIcon/" folder.
            m_Tex.SetMainTexture("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(t_Item));
            m_LblCount.text = m_RewardItem.m_nCount.ToString();
        }
    }
}
