/*
 * Shows one wishing well theme tab. Show stores the pool ID and name and activates the cell, and
 * Hide resets the ID to 0 and deactivates it. SetSelected highlights the tab whose ID matches the
 * given ID and sets the label to the shared selected or unselected colour.
 */
using ClientData;
using Common;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_WishTheme : MonoBehaviour
    {
        [SerializeField] UILabel m_LabelName;
        [SerializeField] GameObject m_Selected;

        [HideInInspector] public uint m_ID; //主题ID
        GameObject m_Obj;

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

        public void Show(Item_t_wish_pool data)
        {
            m_ID = data.f_WishPoolID;
            NGUtil.SetLblText(m_LabelName, data.f_ThemeName);
            cachedGameObject.SetActive(true);
        }

        public void Hide()
        {
            m_ID = 0;
            cachedGameObject.SetActive(false);
        }

        public void SetSelected(uint selectID)
        {
            // Hidden tabs are skipped, so their highlight keeps its old state until they are shown
            // and selected again.
            if (cachedGameObject.activeSelf)
            {
                if (selectID.Equals(m_ID))
                {
                    m_Selected.SetActive(true);
                    m_LabelName.color = WishingWellCommonDef.ThemeSelectedColor;
                }
                else
                {
                    m_Selected.SetActive(false);
                    m_LabelName.color = WishingWellCommonDef.ThemeUnSelectedColor;
                }
            }
        }
    }
}
