/*
 * Shows one reward item's icon and count, and opens the item info window for that item when its
 * background is clicked.
 */
using ClientData;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Spirit_TaskRewardCell : MonoBehaviour
    {
        [SerializeField] private UITextureEx m_Tex_Icon;

        [SerializeField] private UISprite    m_Spr_Bg;

        [SerializeField] private UILabel     m_LabelCount;

        private                  uint        itemID;

        private void Awake()
        {
            UIEventListener.Get(m_Spr_Bg.gameObject).onClick = OnClickBg;
        }

        public void Init(RewardItemElem reward)
        {
            // The ID is kept so OnClickBg can build item data later; when CreateItem returns null
            // the click does nothing.
            itemID = reward.m_nItemID;
            m_Tex_Icon.SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(reward.m_nItemID).f_IconName, true, false, false);
            m_LabelCount.text = reward.m_nCount.ToString();
        }

        private void OnClickBg(GameObject go)
        {
            var clientItemData = ClientItemData.CreateItem(itemID);
            if (clientItemData == null)
            {
                return;
            }

            UI_ItemInfoWnd.Create(clientItemData, null);
        }
    }
}
