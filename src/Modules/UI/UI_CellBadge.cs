/*
 * Shows a badge icon in a list cell, loading its texture on Show and releasing it on Hide.
 */
using Common;
using UnityEngine;

namespace Modules.UI
{
    //徽章列表Cell
    public class UI_CellBadge : MonoBehaviour
    {
        
        [SerializeField] private UITexture m_Icon;

        private MainImageAssetItem m_IconElem;

        private GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null) { m_Obj = gameObject; }
                return m_Obj;
            }
        }

        public void Show(string m_IconName)
        {
            // The icon loads only when none is held, so a later Show with another name keeps the
            // current icon until Hide releases it.
            if(m_IconElem == null)
            {
                m_IconElem = new Common.MainImageAssetItem("BadgeIcon/", m_IconName, true, false);
                m_IconElem.Load(() =>
                {
                    m_Icon.mainTexture = m_IconElem.TexObject;
                });
            }
            cachedGameObject.SetActive(true);
        }

        public void Hide()
        {
            // Releasing the loader and clearing the texture lets the next Show load afresh.
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_Icon.mainTexture = null;
            }
            cachedGameObject.SetActive(false);
        }

    }
}
