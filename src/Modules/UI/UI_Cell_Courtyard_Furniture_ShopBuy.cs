/*
 * Drives one recycled row of the courtyard furniture purchase list. The owning window passes it a
 * data index and a FurnitureSuitItem through ShowUI, and it copies that item's textures, name,
 * count, price and selection mask into child widgets that Awake finds by path. The plus, minus and
 * toggle buttons do not change the row themselves. They ask the ClientCourtyard singleton to
 * change the count or selection for the stored index, then call back into the window, which
 * redraws every row and the totals. Awake must run before ShowUI or HideUI, since both use the
 * widgets it looks up.
 */
using ClientData;
using Room;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_Courtyard_Furniture_ShopBuy : MonoBehaviour
    {
        UITextureEx texBg;
        UITextureEx texIcon;
        UILabel furnitureName;
        UILabel itemCount;
        GameObject btnAdd;
        GameObject btnReduce;

        UITextureEx spriteIcon;
        UILabel lblPrice;
        GameObject btnSelect;
        GameObject selectItem;

        Transform _cachedTransform;
        GameObject _cachedGameobject;

        /// <summary>
        /// Caches the transform on first use so the many child lookups in Awake reuse one
        /// reference.
        /// </summary>
        Transform cachedTransform
        {
            get {
                if (null == _cachedTransform)
                {
                    _cachedTransform = transform;
                }

                return _cachedTransform;
            }
        }

        GameObject cachedGameobject
        {
            get
            {
                if (null == _cachedGameobject)
                {
                    _cachedGameobject = gameObject;
                }

                return _cachedGameobject;
            }
        }

        /// <summary>
        /// Every child is resolved by its hierarchy path, so moving or renaming a child makes Find
        /// return null and the chained GetComponent or gameObject access fail.
        /// </summary>
        void Awake()
        {
            texBg = cachedTransform.Find("Texture/TextureBg").GetComponent<UITextureEx>();
            texIcon = cachedTransform.Find("Texture/Texture_Icon").GetComponent<UITextureEx>();
            furnitureName = cachedTransform.Find("Texture/_@LabelItemName").GetComponent<UILabel>();
            itemCount = cachedTransform.Find("Input/Sprite_Low/_@Label").GetComponent<UILabel>();
            btnAdd = cachedTransform.Find("Input/BtnAdd").gameObject;
            btnReduce = cachedTransform.Find("Input/BtnReduce").gameObject;

            spriteIcon = cachedTransform.Find("Price/CoinIcon").GetComponent<UITextureEx>();
            lblPrice = cachedTransform.Find("Price/_@LabelPrice").GetComponent<UILabel>();
            btnSelect = cachedTransform.Find("Toggle").gameObject;
            selectItem = cachedTransform.Find("Toggle/Mask").gameObject;

            UIEventListener.Get(btnAdd).onClick = OnClickAdd;
            UIEventListener.Get(btnReduce).onClick = OnClickReduce;
            UIEventListener.Get(btnSelect).onClick = OnClickItemSelect;
        }

        /// <summary>
        /// Changes shared courtyard data rather than the label, then lets the window redraw rows
        /// and costs. minIndex and shopBuyWnd are only assigned in ShowUI, so this relies on ShowUI
        /// having run first.
        /// </summary>
        private void OnClickAdd(GameObject go)
        {
            CSingleton<ClientCourtyard>.Singleton.RefershFurnitureShopCount(true, minIndex);
            shopBuyWnd.RefreshItemCost();
        }

        private void OnClickReduce(GameObject go)
        {
            CSingleton<ClientCourtyard>.Singleton.RefershFurnitureShopCount(false, minIndex);
            shopBuyWnd.RefreshItemCost();
        }

        private void OnClickItemSelect(GameObject go)
        {
            CSingleton<ClientCourtyard>.Singleton.RefreshSelectItem(minIndex);
            shopBuyWnd.RefreshItemCost();
        }

        /// <summary>
        /// Index of the data entry this row currently shows, as given by the wrap content callback;
        /// it changes each time the row is recycled.
        /// </summary>
        private int minIndex;
        private UI_CourtyardFurnitureShopBuyWnd shopBuyWnd;
        public void ShowUI(int minIndex,FurnitureSuitItem suitItem, UI_CourtyardFurnitureShopBuyWnd shopBuyWnd)
        {
            this.minIndex = minIndex;
            this.shopBuyWnd = shopBuyWnd;

            texBg.SetMainTexture(suitItem.TextureBgFolder, suitItem.TextureBg, true, false, false);
            texIcon.texIcon = suitItem.TexIcon;
            furnitureName.text = suitItem.FurnitureName;
            itemCount.text = suitItem.ItemCount.ToString();

            spriteIcon.texIcon = suitItem.SpriteIcon;
            lblPrice.text = suitItem.Price.ToString();
            selectItem.SetActive(suitItem.SelectItem);

            cachedGameobject.SetActive(true);
        }

        /// <summary>
        /// Hides the row and unloads the assets of its three textures; the next ShowUI sets them
        /// again.
        /// </summary>
        public void HideUI()
        {
            cachedGameobject.SetActive(false);

            texBg.UnloadAsset();
            texIcon.UnloadAsset();
            spriteIcon.UnloadAsset();
        }
    }
}
