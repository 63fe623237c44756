/*
 * Shows one chosen spirit as an icon with a delete button, and hands its removal back to the
 * owning advance window. OnShow stores the spirit and the window, starts an asynchronous icon
 * load, marks the cell selected and activates it. OnHide clears that state, releases the icon and
 * deactivates the object. A click on the delete button calls the stored window's UnSelectSpirit
 * with this cell, so it relies on OnShow having run first.
 */
using UnityEngine;
using ClientData;
using Common;

namespace Modules.UI
{
    public class UI_Cell_SelectedSpirit : MonoBehaviour
    {
        [SerializeField]
        private UITexture txIcon = null;
        [SerializeField]
        private GameObject btnDel = null;
        public GameObject ParentObj = null;

        private GameObject m_Obj = null;
        /// <summary>
        /// Caches gameObject on first read so later reads reuse the stored reference.
        /// </summary>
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

        private Transform m_Trans;
        public Transform cachedTransform
        {
            get
            {
                if (m_Trans == null)
                {
                    m_Trans = transform;
                }
                return m_Trans;
            }
        }

        private ClientSpiritData spiritData = null;
        private UI_SpiritAdvance logicWnd = null;
        private MainImageAssetItem m_IconElem = null;
        [HideInInspector]
        public bool isSelected = false;

        /// <summary>
        /// Returns an empty string while no spirit is shown, for example after OnHide, instead of
        /// reading through null data.
        /// </summary>
        public string SelectSpiritID
        {
            get { return (spiritData != null) ? spiritData.SingleID : string.Empty; }
        }

        void Start()
        {
            UIEventListener.Get(btnDel).onClick = OnClickSelf;
        }

        public void OnShow(ClientSpiritData spirit, UI_SpiritAdvance wnd)
        {
            spiritData = spirit;
            logicWnd = wnd;

            // The texture is assigned only in the load callback, so txIcon keeps its previous
            // texture until loading finishes.
            m_IconElem = new MainImageAssetItem("ItemIcon/", spiritData.Config.f_SpiritResources, true, false);
            m_IconElem.Load(() =>
            {
                txIcon.mainTexture = m_IconElem.TexObject;
            });

            isSelected = true;
            cachedGameObject.SetActive(true);
        }

        public void OnHide()
        {
            isSelected = false;
            spiritData = null;
            logicWnd = null;

            ClearTxIcon();

            cachedGameObject.SetActive(false);
        }

        private void ClearTxIcon()
        {
            // With no icon loaded, as on a first OnHide, this does nothing.
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                txIcon.mainTexture = null;
            }
        }

        private void OnClickSelf(GameObject go)
        {
            logicWnd.UnSelectSpirit(this);
        }
    }
}
