/*
 * Shows one selected spirit experience item in the advance window, with its icon, used count and a
 * delete button. OnShow binds the item and the window, replaces any loaded icon with one chosen by
 * the player's sex, and marks the cell shown. OnHide calls UnSelected on the bound item, drops
 * both references, releases the icon and hides the cell. UpdateCell reads the count from the bound
 * item's useCount, so it needs an earlier OnShow.
 */
using UnityEngine;
using ClientData;
using DG.Tweening;
using Common;
using JallaRa.Network.Utility;
using JallaRa;

namespace Modules.UI
{
    public class UI_Cell_SpiritSelectItem : MonoBehaviour
    {
        [SerializeField]
        private UITexture txIcon;

        [SerializeField]
        private UILabel lblCount;
        [SerializeField]
        private GameObject btnDelete;

        private GameObject m_Obj;
        private Transform m_Trans;

        public GameObject cachedGameObject
        {
            get
            {
                if (this.m_Obj == null)
                {
                    this.m_Obj = base.gameObject;
                }
                return this.m_Obj;
            }
        }

        public Transform cachedTransform
        {
            get
            {
                if (this.m_Trans == null)
                {
                    this.m_Trans = base.transform;
                }
                return this.m_Trans;
            }
        }

        /// <summary>
        /// Set by OnShow and cleared by OnHide; isShow follows the same shown state.
        /// </summary>
        public SpiritExpItem itemData;
        MainImageAssetItem iconElem;
        UI_SpiritAdvance logicWnd;

        public bool isShow;

        void Start()
        {
        }

        public void OnShow(SpiritExpItem item, UI_SpiritAdvance wnd)
        {
            this.logicWnd = wnd;
            this.itemData = item;
            // The earlier icon is released first, so a cell shown again does not keep two loaded
            // assets.
            ClearTxIcon();
            this.iconElem = new MainImageAssetItem("ItemIcon/", itemData.itemData.GetTxIconName(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex));
            this.iconElem.Load(() =>
            {
                this.txIcon.mainTexture = this.iconElem.TexObject;

            });
            isShow = true;
            cachedGameObject.SetActive(true);

        }

        public void OnHide()
        {
            // Deselects the bound item when the cell hides. A second OnHide skips this step
            // because itemData is already null.
            if (itemData != null)
            {
                itemData.UnSelected();
                itemData = null;
            }
            logicWnd = null;

            ClearTxIcon();
            isShow = false;
            cachedGameObject.SetActive(false);
        }

        void ClearTxIcon()
        {
            if (this.iconElem != null)
            {
                iconElem.Destroy();
                this.iconElem = null;
                this.txIcon.mainTexture = null;
            }
        }

        public void UpdateCell()
        {
            lblCount.text = this.itemData.useCount.ToString();
        }

    }
}
