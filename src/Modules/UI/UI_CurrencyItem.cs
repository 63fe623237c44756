/*
 * Shows one reward item's icon and count, loading the icon asynchronously from the item's config
 * entry. The count label is written only inside the load callback. The component holds at most one
 * icon asset and releases it when destroyed.
 */
using UnityEngine;
using Common;
using ClientData;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;

namespace Modules.UI
{
    public class UI_CurrencyItem : MonoBehaviour
    {
        [SerializeField]
        private UITexture m_SpriteCurrency;
        [SerializeField]
        private UILabel m_LabelCount;

        MainImageAssetItem m_CurrencyAsset;

        public void Show(RewardItem _data)
        {
            // If the item ID has no config entry, nothing changes, and the previous icon and count
            // stay on screen.
            Item_t_item data = Config_t_item.Singleton.GetConfig(_data.ItemID);
            if (data != null)
            {
                // Calling Show again destroys the earlier asset before replacing the reference.
                if (m_CurrencyAsset != null)
                {
                    m_CurrencyAsset.Destroy();
                }
                m_CurrencyAsset = new MainImageAssetItem("ItemIcon/", data.f_IconName);
                m_CurrencyAsset.Load(() =>
                {
                    m_SpriteCurrency.mainTexture = m_CurrencyAsset.TexObject;
                    // The count gets an X prefix. For example, a count of 5 displays as X5.
                    m_LabelCount.text = "X" + _data.ItemCount.ToString();
                });
            }
        }

        void OnDestroy()
        {
            if (m_CurrencyAsset != null)
            {
                m_CurrencyAsset.Destroy();
                m_CurrencyAsset = null;
            }
            m_SpriteCurrency.mainTexture = null;
        }
    }
}
