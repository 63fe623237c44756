/*
 * Displays a candidate spirit in the advance window with an icon, a star strip, a level, a
 * quality-coloured name and a check box. OnShow fills all of these and always starts unchecked.
 * UnSelected unchecks the cell without touching its data. OnHide clears the data, the window and
 * the icon, then deactivates the object. isSelected and spiritData are public for other code to
 * read.
 */
using UnityEngine;
using ClientData;
using Common;

namespace Modules.UI
{
    public class UI_Cell_SpiritEvolution : MonoBehaviour 
    {
        [SerializeField]
        private UITexture txIcon = null;
        [SerializeField]
        private UICheckBox checkBox = null;
        [SerializeField]
        private UISprite spStar = null;
        [SerializeField]
        private UILabel lblLevel = null;
        [SerializeField]
        private UILabel lblName = null;

        private GameObject m_Obj = null;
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

        public ClientSpiritData spiritData;
        private MainImageAssetItem m_IconElem = null;
        private UI_SpiritAdvance logicWnd = null;
        [HideInInspector]
        public bool isSelected = false;


	    void Start () 
        {
	
	    }

        public void OnShow(ClientSpiritData spiritData, UI_SpiritAdvance wnd)
        {
            this.spiritData = spiritData;
            logicWnd = wnd;

            // Releases any icon from an earlier OnShow before loading the new one, because cells
            // are reused.
            ClearTxIcon();
            m_IconElem = new MainImageAssetItem("ItemIcon/", spiritData.Config.f_SpiritResources, true, false);
            m_IconElem.Load(() =>
            {
                txIcon.mainTexture = m_IconElem.TexObject;
            });

            // The star sprite grows 27 units per star, so a 3-star spirit gets a height of 81.
            spStar.height = 27 * (int)spiritData.StarLevel;
            // Renders as "Lv." followed by the level, for example "Lv.12".
            lblLevel.text = string.Format("Lv.{0}", spiritData.CurrentLevel);

            cachedGameObject.SetActive(true);

            lblName.text = spiritData.SpiritName;
            // The colour is picked from the spirit's quality by the shared helper, after the text
            // is set.
            SpiritCommonDef.SetSpiritNameColor(lblName, spiritData.Quality);
            // Each show resets both the check box and isSelected to unchecked.
            isSelected = false;
            checkBox.Set(false, false);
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
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                txIcon.mainTexture = null;
            }
        }

        /// <summary>
        /// Keeps the check box matched with isSelected.
        /// </summary>
        public void UnSelected()
        {
            isSelected = false;
            checkBox.Set(isSelected, false);
        }
    }
}
