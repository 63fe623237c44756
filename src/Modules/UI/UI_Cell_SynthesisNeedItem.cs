/*
 * Shows one material needed by a formula: its icon, a held/needed label and the number of crafts
 * the held stock covers. Show binds the need and records the unequipped count held at that moment.
 * CheckMaterialIsEnought then uses that recorded count for a chosen number of crafts, so Show must
 * come first. Hide resets MaxCount to 0 and unbinds the need.
 */
using UIAnimation;
using Common;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 单个消耗item
    /// </summary>
    public class UI_Cell_SynthesisNeedItem : MonoBehaviour
    {
        [SerializeField] private GameObject m_BtnTips;
        [SerializeField] private UILabel m_LabelNumb;
        [SerializeField] private UITexture m_TxIcon;

        private GameObject m_Obj;
        private MainImageAssetItem m_IconElem;
        private FormulaNeedData m_NeedData;
        private uint m_MaxCount;
        /// <summary>
        /// Snapshot taken in Show; later changes in held items are not seen until Show runs again.
        /// </summary>
        private uint m_OwnCount;
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        public uint MaxCount
        {
            get { return m_MaxCount; }
        }
        private void Awake()
        {
            UIEventListener.Get(m_BtnTips).onClick = OnClickShowItemTips;
        }

        /// <summary>
        /// 显示当前的Item
        /// </summary>
        public void Show(FormulaNeedData needData)
        {
            cachedGameObject.SetActive(true);
            m_NeedData = needData;
            var item = ClientItemData.CreateItem(needData.NeedID);

            //拥有的数量
            m_OwnCount = CSingleton<ClientItem>.Singleton.GetUnEquipedItemAllCount(m_NeedData.NeedID);

            // Frees an icon from an earlier binding before loading the new one.
            CleanIcon();
            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(item.ConfigData));
            m_IconElem.Load(() =>
            {
                m_TxIcon.mainTexture = m_IconElem.TexObject;
            });
        }

        public void Hide()
        {
            m_MaxCount = 0;
            CleanIcon();
            cachedGameObject.SetActive(false);
            m_NeedData = null;
        }

        private void CleanIcon()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
        }

        /// <summary>
        /// 检测当前材料数量是否足够
        /// </summary>
        /// <param name="count">传入的材料数量</param>
        public bool CheckMaterialIsEnought(uint count)
        {
            // Zero crafts returns false without touching the label or MaxCount.
            if (count == 0)
            {
                return false;
            }

            bool _isEnough = false;
            // Total need scales with the craft count: 3 crafts at 2 each need 6, so holding 5
            // fails and shows "5/6" in the shortage color.
            uint _needCount = count * m_NeedData.NeedCount;
            if (m_OwnCount >= _needCount)
            {
                _isEnough = true;
                m_LabelNumb.text = $"[ffffff]{m_OwnCount}/{_needCount}[-]";
            }
            else
            {
                m_LabelNumb.text = $"[ff4d83]{m_OwnCount}/{_needCount}[-]";
            }

            // MaxCount is how many crafts the owned stock covers. For example, owning 10 with 4
            // needed per craft gives 2, and owning none gives 1. A per-craft need of zero sets no
            // limit.
            m_MaxCount = m_OwnCount == 0 ? 1 : m_NeedData.NeedCount == 0 ? uint.MaxValue : m_OwnCount / m_NeedData.NeedCount;
            return _isEnough;
        }

        private void OnClickShowItemTips(GameObject go)
        {
            // Builds an item from the need id only for the info view, which opens over the
            // synthesis view.
            var item = ClientItemData.CreateItem(m_NeedData.NeedID);
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_synthesis, item);
        }
    }
}
