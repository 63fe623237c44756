/*
 * Displays one reward entry. ShowUI takes a RewardItemElem, builds a ClientItemData from its item
 * ID, and fills the count, the optional maturity label and the icon before activating the object.
 * The tip button opens the item-info window with that same ClientItemData, so ShowUI has to run
 * before a tip click.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Cell_ItemReward : MonoBehaviour
    {
        [SerializeField] private GameObject m_BtnTip;
        [SerializeField] private UILabel m_LabelMature;
        [SerializeField] private UILabel m_LabelCount;
        [SerializeField] private UITextureEx m_TxItemIcon;
        /// <summary>
        /// When set, the count label reads "x5" instead of "5".
        /// </summary>
        [SerializeField] private bool m_CountPreX;

        private GameObject m_Obj;

        protected RewardItemElem rewardItem;
        protected ClientItemData clientItemData;


        /// <summary>
        /// Stores gameObject on first access, so repeated ShowUI and HideUI calls reuse the stored
        /// reference.
        /// </summary>
        protected GameObject cachedGameObject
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

        private void Awake()
        {
			UIEventListener.Get(m_BtnTip).onClick = ClickBtnTip;
            OnInitAwake();
        }

        /// <summary>
        /// Hook for subclasses. It runs in Awake, after the tip button's click handler is bound.
        /// </summary>
        protected virtual void OnInitAwake()
        {
        }

        public void ShowUI(RewardItemElem elem)
        {
            rewardItem = elem;
            clientItemData = ClientItemData.CreateItem(rewardItem.m_nItemID);
            m_LabelCount.text = m_CountPreX ? string.Format("x{0}", elem.m_nCount) : elem.m_nCount.ToString();
			// The maturity label is optional in the prefab. Without it, the maturity days are not
			// shown.
			if (m_LabelMature != null) 
			{
                m_LabelMature.text = CommonFunc.GetMatureDaysStr(elem.m_nMatune);
			}
            m_TxItemIcon.SetIconTexture(elem.m_nItemID);
            cachedGameObject.SetActive(true);
        }

        public void HideUI()
        {
            cachedGameObject.SetActive(false);
        }

        private void ClickBtnTip(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, clientItemData);
        }
    }
}
