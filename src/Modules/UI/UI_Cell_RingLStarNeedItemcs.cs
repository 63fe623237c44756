/*
 * Shows one material needed for a ring star upgrade, with its icon, an owned/needed count and a
 * tips button. Show records the need data and the count of owned unequipped items, then replaces
 * the icon. CheckMaterialIsEnought must follow Show because it reads both values: it colors the
 * count label, sets MaxCount and reports whether enough is owned. Hide resets MaxCount to 0 and
 * drops the need data.
 */
#region using

using Common;
using JallaRa.Network.Utility;
using UnityEngine;

#endregion

namespace Modules.UI
{
    public class UI_Cell_RingLStarNeedItemcs : MonoBehaviour
    {

        [SerializeField] GameObject m_BtnTips;
        [SerializeField] UILabel m_LabelNumb;
        [SerializeField] UITexture m_TxIcon;
        GameObject m_Obj;
        MainImageAssetItem m_IconElem;
        ClientData.FormulaNeedData m_NeedData;
        /// <summary>
        /// Set only by CheckMaterialIsEnought and reset to 0 by Hide.
        /// </summary>
        uint m_MaxCount;
        uint m_OwnCount;
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null) m_Obj = gameObject;
                return m_Obj;
            }
        }

        /// <summary>
        /// 最大可制作数目
        /// </summary>
        public uint MaxCount
        {
            get { return m_MaxCount; }
        }

        private void Awake()
        {
            UIEventListener.Get(m_BtnTips).onClick = OnClickShowItemTips;
        }

        public void Show(ClientData.FormulaNeedData needData)
        {
            cachedGameObject.SetActive(true);
            m_NeedData = needData;
            ClientData.ClientItemData itemData = ClientData.ClientItemData.CreateItem(needData.NeedID);
            // Counts only unequipped items with the needed id, so equipped copies do not count
            // toward the requirement.
            m_OwnCount = CSingleton<ClientData.ClientItem>.Singleton.GetUnEquipedItemAllCount(m_NeedData.NeedID);

            // The previous icon is destroyed before a new one is created, so repeated Show calls
            // keep a single loaded icon.
            CleanIcon();
            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientData.ClientItem>.Singleton.GetItemIconName(itemData.ConfigData), true, false);
            m_IconElem.Load(() => { m_TxIcon.mainTexture = m_IconElem.TexObject; });
        }

        public void Hide()
        {
            m_MaxCount = 0;
            CleanIcon();
            cachedGameObject.SetActive(false);
            m_NeedData = null;
        }

        /// <summary>
        /// 删除所示icon
        /// </summary>
        private void CleanIcon()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
        }

        public bool CheckMaterialIsEnought()
        {
            bool isEnough = false;
            uint needCount = m_NeedData.NeedCount;
            // Owning at least the needed count shows the label in white. Otherwise it uses a
            // different color tag.
            if (m_OwnCount >= needCount)
            {
                isEnough = true;
                m_LabelNumb.text = string.Format("[ffffff]{0}/{1}[-]", m_OwnCount, needCount);
            }
            else
            {
                m_LabelNumb.text = string.Format("[ff4d83]{0}/{1}[-]", m_OwnCount, needCount);
            }
            // The maximum is owned divided by needed, rounded down. For example, 7 owned with 3
            // needed gives 2, and owning none gives 1. A NeedCount of 0 places no limit.
            m_MaxCount = m_OwnCount == 0 ? 1 : needCount == 0 ? uint.MaxValue : m_OwnCount / needCount;
            return isEnough;
        }
        /// <summary>
        /// 弹出道具详情
        /// </summary>
        void OnClickShowItemTips(GameObject go)
        {
            // Builds fresh item data from the needed id each click and passes it to the item info
            // window.
            ClientData.ClientItemData itemData = ClientData.ClientItemData.CreateItem(m_NeedData.NeedID);
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_synthesis, itemData);
        }
    }
}
