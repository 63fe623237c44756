/*
 * Renders one attachment cell of a mail. Show fills in the count, the localized name and the
 * maturity text, toggles the claimed marker and loads the item icon asynchronously. Hide and
 * OnDestroy release the icon asset. The tip button opens the item info window for whatever item
 * Show last stored.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_MailItem : MonoBehaviour
    {
        [SerializeField] private UITexture m_TxIcon;
        [SerializeField] private UILabel m_LabelName;
        [SerializeField] private UILabel m_LabelMature;
        [SerializeField] private UILabel m_LabelStylish;
        [SerializeField] private UILabel m_LabelCount;
        [SerializeField] private GameObject m_BtnTip;
        [SerializeField] private GameObject m_IsGet;
        [SerializeField] private GameObject m_StylishObj;

        /// <summary>
        /// Backing cache for cachedGameObject, filled on first access.
        /// </summary>
        private GameObject m_Obj;

        public GameObject cachedGameObject
        {
            get
            {
                if (null == m_Obj)
                {
                    m_Obj = gameObject;
                }

                return m_Obj;
            }
        }

        /// <summary>
        /// Icon loader for the current item. It is non-null only between Show and ClearTxIcon, so
        /// it marks whether an asset still has to be destroyed.
        /// </summary>
        private MainImageAssetItem m_IconElem;

        private ClientItemData m_MailItem;

        private void Awake()
        {
            UIEventListener.Get(m_BtnTip).onClick = OnClickItemTips;
        }

        public void Show(ClientItemData itemData, bool isGet)
        {
            m_MailItem = itemData;
            // Prefixes the count with x, so a count of 3 reads x3.
            m_LabelCount.text = string.Format("x{0}", itemData.Count);
            m_LabelName.text = Localization.Get(itemData.ConfigData.f_Name);
            m_LabelMature.text = BagWndData_Def.GetStrValidTime(itemData.MatureTimestamp);
            if (isGet)
            {
                m_IsGet.SetActive(true);
            }
            else
            {
                m_IsGet.SetActive(false);
            }

            m_StylishObj.SetActive(true);

            // Releases the icon from any earlier Show before the reference is replaced below;
            // otherwise the old loader would be dropped without Destroy being called.
            ClearTxIcon();

            m_IconElem =
                new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(itemData.ConfigData),
                    true);
            // The texture is assigned in the load callback, not here, so the icon stays empty
            // until loading completes.
            m_IconElem.Load(() => { m_TxIcon.mainTexture = m_IconElem.TexObject; });

            cachedGameObject.SetActive(true);
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
            // Drops the item reference while the cell is hidden; the next Show sets it again.
            m_MailItem = null;
            ClearTxIcon();
        }

        private void ClearTxIcon()
        {
            if (null != m_IconElem)
            {
                m_IconElem.Destroy();
                m_IconElem = null;

                // The texture is cleared only inside this branch, so a call with no loader leaves
                // the current texture as it is.
                m_TxIcon.mainTexture = null;
            }
        }

        void OnDestroy()
        {
            ClearTxIcon();
        }

        private void OnClickItemTips(GameObject go)
        {
            // Opens the item info window over the society window with the item stored by Show.
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_society, m_MailItem);
        }
    }
}
