/*
 * Shows one choosable reward in a selectable gift with an icon, count, hold time, a tips button
 * and a selection frame. InitUI builds a ClientItemData from the reward's item ID. Clicks are not
 * handled here but broadcast through Messenger: the tips button sends the item data and the cell
 * itself sends its index, so a listener must map the index back to the reward. SetSelected only
 * stores the flag and toggles the frame.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using ClientData;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_OptionalGift_Item : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_LabelTime;
        [SerializeField]
        private UILabel m_LabelCount;
        [SerializeField]
        private UITexture m_TxItemIcon;
        [SerializeField]
        private GameObject m_ChooseFrame;
        [SerializeField]
        private GameObject m_BtnTip;

        private bool isSelected;
        private int m_Index;
        private ClientItemData itemData;

        private MainImageAssetItem m_IconElem;

        void Awake()
        {
            UIEventListener.Get(m_BtnTip).onClick = ClickBtnTip;
            UIEventListener.Get(gameObject).onClick = ClickItem;
        }

        public void InitUI(GameHelper.RewardItem rewardData, int index)
        {
            gameObject.SetActive(true);

            m_Index = index;
            gameObject.name = m_Index.ToString();
            // A new item object is created from the ID alone; the count and hold time shown come
            // from rewardData.
            itemData = ClientItemData.CreateItem(rewardData.ItemID);

            //特殊物品不显示Tips
            if (itemData.IsExpendable2ndType_ByType(ItemExpendable_2ndType.CurrencyCommon))
            {
                m_BtnTip.SetActive(false);
            }
            else
            {
                m_BtnTip.SetActive(true);
            }

            m_LabelCount.text = "x" + rewardData.ItemCount.ToString();
            // HoldTime is cast to int before the days text is formatted.
            m_LabelTime.text = CommonFunc.GetMatureDaysStr((int)rewardData.HoldTime);

            // Releases any icon left from a previous InitUI before loading the new one.
            ClearTxIcon();
            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(itemData.ConfigData), true);
            m_IconElem.Load(() =>
                {
                    this.m_TxItemIcon.mainTexture = m_IconElem.TexObject;
                });
        }

        public void HideUI()
        {
            gameObject.SetActive(false);
            ClearTxIcon();
        }

        void OnDestroy()
        {
            // Releases the loader when the cell is destroyed without HideUI having run.
            ClearTxIcon();
        }

        private void ClearTxIcon()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                this.m_TxItemIcon.mainTexture = null;
            }
        }

        public void SetSelected(bool selected)
        {
            isSelected = selected;
            if (isSelected)
            {
                m_ChooseFrame.SetActive(true);
            }
            else
            {
                m_ChooseFrame.SetActive(false);
            }
        }

        private void ClickBtnTip(GameObject go)
        {
            Messenger<ClientItemData>.Broadcast("GiftSelectableShowItemInfo", itemData);
        }

        private void ClickItem(GameObject go)
        {
            // Sends m_Index, the same value that InitUI used as the GameObject name.
            Messenger<int>.Broadcast("GiftSelectableSelectedItem", m_Index);
        }
    }
}
