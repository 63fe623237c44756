/*
 * Shows one reward entry of a gift. It looks up the item config from the reward's item ID, shows
 * the item's icon and count, and shows the maturity-days label only for items whose f_Type1 is 0.
 * ShowInfo must run before the info button does anything, because the click handler opens the item
 * info window from the stored reward.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_CellNewGift : MonoBehaviour
    {
        [SerializeField] private UITextureEx m_TexIcon;
        [SerializeField] private UILabel m_LblCount;
        [SerializeField] private UILabel m_LblDay;
        [SerializeField] private GameObject m_BtnInfo;

        /// <summary>
        /// Null until ShowInfo stores a reward, so OnClickInfo ignores clicks until then.
        /// </summary>
        private JallaRa.RewardItemElem m_Reward;

        private void Awake()
        {
            UIEventListener.Get(m_BtnInfo).onClick = OnClickInfo;
        }

        public void ShowInfo(JallaRa.RewardItemElem reward)
        {
            m_Reward = reward;
            var item = Config_t_item.Singleton.GetConfig(m_Reward.m_nItemID);

            m_TexIcon.texIcon = CSingleton<ClientItem>.Singleton.GetItemIconName(item);

            // Only type 0 items show the days text. For every other type the label is hidden, so a
            // reused cell doesn't keep an earlier value.
            if (item.f_Type1 == 0)
            {
                m_LblDay.gameObject.SetActive(true);
                m_LblDay.text = CommonFunc.GetMatureDaysStr(reward.m_nMatune);
            }
            else
            {
                m_LblDay.gameObject.SetActive(false);
            }
            m_LblCount.text = reward.m_nCount.ToString();
        }

        private void OnClickInfo(GameObject go)
        {
            if (m_Reward != null)
            {
                UI_ItemInfoWnd.Create(m_Reward.m_nItemID, m_Reward.m_nCount, m_Reward.m_nMatune);
            }
        }
    }
}
