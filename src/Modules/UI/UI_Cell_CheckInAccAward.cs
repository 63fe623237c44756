/*
 * Shows one reward item as a clickable cell. Show builds item data from a reward entry, sets the
 * count label and loads the item icon, and a click opens the item info window with that data. Each
 * Show releases the icon from the previous Show before it loads a new one, and Hide releases it as
 * well, so one cell can be reused for different rewards.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_CheckInAccAward : MonoBehaviour
    {
        private GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                // Filled on the first read and reused after that.
                if (m_Obj == null)
                {
                    m_Obj = this.gameObject;
                }
                return m_Obj;
            }
        }

        private Transform m_Trans;
        public Transform cachedTransform
        {
            get
            {
                if (m_Trans == null)
                {
                    m_Trans = this.transform;
                }
                return m_Trans;
            }
        }

        [SerializeField]
        private UITexture m_TxIcon;

        [SerializeField]
        private UILabel m_LabelCount;

        private MainImageAssetItem m_IconElem;
        private ClientItemData m_itemData;

        private void Awake()
        {
            // The handler is registered once in Awake and reads m_itemData when the click happens,
            // so it uses the data from the most recent Show.
            UIEventListener.Get(cachedGameObject).onClick = OnGoClick;
        }

        void OnGoClick(GameObject _go)
        {
            UIManager.ShowUISync(Modules.UI.UIFlag.ui_item_info, Modules.UI.UIFlag.none, m_itemData);
        }

        public void Show(RewardItemElem elem)
        {
            m_itemData = ClientItemData.CreateItem(elem.m_nItemID);
            m_itemData.Count = (ushort)elem.m_nCount;
            // The count label only appears for counts above one. A single item shows the icon
            // alone.
            if (elem.m_nCount > 1)
            {
                m_LabelCount.text = elem.m_nCount.ToString();
                m_LabelCount.cachedGameObject.SetActive(true);
            }
            else
            {
                m_LabelCount.cachedGameObject.SetActive(false);
            }

            CleanIcon();
            m_IconElem = new MainImageAssetItem("ItemIcon/",
                CSingleton<ClientData.ClientItem>.Singleton.GetItemIconName(m_itemData.ConfigData),
               true, false);
            // The texture is assigned in the load callback, once the asset is ready.
            m_IconElem.Load(()=> {
                m_TxIcon.mainTexture = m_IconElem.TexObject;
            });

            cachedGameObject.SetActive(true);
        }

        public void Hide()
        {
            CleanIcon();
            cachedGameObject.SetActive(false);
        }

        private void CleanIcon()
        {
            if (null != m_IconElem)
            {
                m_IconElem.Destroy();
                // Clearing the reference turns a second CleanIcon call into a no-op, which is why
                // Hide and Show can both call it.
                m_IconElem = null;

                m_TxIcon.mainTexture = null;
            }
        }
    }
}
