/*
 * Shows one reward preview: the item's icon from the ItemIcon/ folder and its name, both looked up
 * in the item config by the element's item id.
 */
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Cell_PrizePerview : MonoBehaviour
    {
        [SerializeField]
        private UITextureEx m_Icon;
        [SerializeField]
        private UILabel m_ItemName;

        public void LoadInfo(RewardItemElem elem)
        {
            m_Icon.SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(elem.m_nItemID).f_IconName, true);
            m_ItemName.text =Config_t_item.Singleton.GetConfig(elem.m_nItemID).f_Name;
        }
    }

}
