/*
 * Displays one item icon in a cloth group strip, loading the texture asynchronously by item ID
 * through MainImageAssetItem. Cells are handed out and taken back by UI_ClothGroupsWnd, and each
 * OnShow releases the previous icon before loading a new one.
 */
using UnityEngine;
using Common;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_ClothItem : MonoBehaviour
    {
        private Transform m_Trans;

        private GameObject m_Obj;

        [SerializeField]
        private UITexture tx_Icon;

        [SerializeField]
        private UISprite sp_ItemBG;

        private MainImageAssetItem iconElem;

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

        public void OnShow(ClientItemData item)
        {
            // Forwards only the item ID; no other field of the item is used.
            OnShow(item.ItemID);
        }

        public void OnShow(uint itemID)
        {
            var itemData = Config_t_item.Singleton.GetConfig(itemID);
            ClearTxIcon();
            iconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(itemData), true);
            // The texture is assigned only when the load callback runs, not at the end of OnShow.
            iconElem.Load(() =>
            {
                tx_Icon.mainTexture = iconElem.TexObject;
            });
        }



        public void OnHide()
        {
            ClearTxIcon();
        }

        private void ClearTxIcon()
        {
            // When no icon has been loaded there is nothing to release, so a second call does
            // nothing.
            if (iconElem != null)
            {
                iconElem.Destroy();
                iconElem = null;
                tx_Icon.mainTexture = null;
            }
        }
    }
}
