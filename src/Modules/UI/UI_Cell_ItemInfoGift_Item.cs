/*
 * Fills one item cell inside a gift's contents view with an icon, a remaining-days text, a hidden
 * count label and a tips button. InitUI sets everything from one ClientItemData and activates the
 * cell. HideUI deactivates it and releases the icon loader, which OnDestroy also does. Pressing
 * the tips button opens UI_ItemInfoWnd for the stored item directly.
 */
using UnityEngine;
using ClientData;
using Common;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_ItemInfoGift_Item : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_LabelTime;

        [SerializeField]
        private UILabel m_LabelCount;

        [SerializeField]
        private UITexture m_TxItemIcon;

        [SerializeField]
        private GameObject m_BtnTip;

        private Transform mTrans;

        private bool isSelected;
        private int m_Index;
        private ClientItemData itemData;

        private MainImageAssetItem m_IconElem;

        public Transform cachedTransform
        {
            get
            {
                if (mTrans == null)
                {
                    mTrans = transform;
                }
                return mTrans;
            }
        }

        void Awake()
        {
            UIEventListener.Get(m_BtnTip).onClick = ClickBtnTip;
        }

        public void InitUI(ClientItemData item, int index)
        {
            gameObject.SetActive(true);

            // Equipment and all other items use different tip button sprites.
            if (item.IsEquip())
            {
                m_BtnTip.GetComponent<UISprite>().spriteName = "new/btn_tips_new";
            }
            else
            {
                m_BtnTip.GetComponent<UISprite>().spriteName = "new/btn_tips_2";
            }

            m_Index = index;
            // The GameObject is renamed to its index, so index 3 becomes "3".
            gameObject.name = m_Index.ToString();
            itemData = item;

            //特殊物品不显示Tips
            if (itemData.IsExpendable2ndType_ByType(ItemExpendable_2ndType.CurrencyCommon))
            {
                m_BtnTip.SetActive(false);
            }
            else
            {
                m_BtnTip.SetActive(true);
            }

            m_LabelCount.text = "x" + item.Count.ToString();
            // The count text is still written, but the label is hidden.
            m_LabelCount.cachedGameObject.SetActive(false);

            m_LabelTime.text = CommonFunc.GetMatureDaysStr(item.MatureTimestamp);

            // Any icon from an earlier InitUI is destroyed before a new loader replaces it.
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

        private void ClickBtnTip(GameObject go)
        {
            UI_ItemInfoWnd.Create(itemData);
        }
    }
}
