/*
 * Shows one experience item for spirit advancement: an icon chosen by the player's role sex, a
 * name and the owned count. OnShow tints every listed widget white when at least one item is owned
 * and black otherwise, and hides the count label when none is owned. UpdateCell later rewrites the
 * count as owned minus used. OnHide clears the item, the window and the icon, then deactivates the
 * object.
 */
using UnityEngine;
using ClientData;
using Common;

namespace Modules.UI
{
    public class UI_Cell_SpiritExpItem : MonoBehaviour
    {
        [SerializeField]
        private UITexture txIcon = null;
        [SerializeField]
        private UILabel lblCount = null;
        [SerializeField]
        private UILabel lblName = null;
        [SerializeField]
        private UIWidget[] widgets = null;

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

        public SpiritExpItem itemData;
        private MainImageAssetItem iconElem = null;
        private UI_SpiritAdvance logicWnd = null;
            
        void Awake () 
        {
	
	    }

        public void OnShow(SpiritExpItem item, UI_SpiritAdvance wnd)
        {
            logicWnd = wnd;
            itemData = item;

            ClearTxIcon();
            // The icon name depends on the current role's sex, read from the player singleton.
            iconElem = new MainImageAssetItem("ItemIcon/", itemData.itemData.GetTxIconName(JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex), true, false);
            iconElem.Load(()=>
            {
                txIcon.mainTexture = iconElem.TexObject;
            });

            SetWidgetsState(item.ownCount > 0);
            // With ownCount 0 the label is hidden, even though its text is still set to "0".
            lblCount.cachedGameObject.SetActive(item.ownCount > 0);
            lblCount.text = item.ownCount.ToString();
            lblName.text = item.itemData.ConfigData.f_Name;

            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// Applies one colour to every widget in the array.
        /// </summary>
        private void SetWidgetsState(bool isShow)
        {
            for (int index = 0; index < widgets.Length; index++ )
            {
                widgets[index].color = isShow?Color.white:Color.black;
            }
        }

        public void OnHide()
        {
            itemData = null;
            logicWnd = null;

            ClearTxIcon();

            cachedGameObject.SetActive(false);
        }

        private void ClearTxIcon()
        {
            if (iconElem != null)
            {
                iconElem.Destroy();
                iconElem = null;
                txIcon.mainTexture = null;
            }
        }

        private void OnClickAdd()
        {

        }

        public void UpdateCell()
        {
            // Shows what remains after use: with ownCount 5 and useCount 2 the label reads "3".
            // itemData must have been set by OnShow first.
            lblCount.text = (itemData.ownCount-itemData.useCount).ToString();
        }

        
    }
}
