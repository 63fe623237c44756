/*
 * Displays one courtyard shop cell from a CourtyardShopInfo: textures, count, name, price with an
 * optional discount, purchase limit and unlock text, plus three click targets. Awake looks up
 * every widget by child path, so the prefab must keep those names. Clicking the background opens a
 * gift preview for gift items. The confirm button opens the buy window when the item is unlocked
 * and purchasable, and the tips button opens an item info window. A row container recycles cells
 * through ShowUI and HideUI.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_Courtyard_Purchase : MonoBehaviour
    {

        UITextureEx texBg, texIcon;
        GameObject spriteCount;
        UILabel lblCount;
        UILabel lblName;
        UISprite btnConfirm;
        UILabel lblUnlockTex;
        GameObject btnTips;

        UISprite priceIcon;
        UILabel lblPrice;
        GameObject priceDiscount;
        UILabel lblPriceDiscount;

        GameObject limit;
        UILabel lblLimitText;
        UILabel lblLimitCount;

        GameObject Discount;
        UILabel lblDiscount;

        /// <summary>
        /// Child paths are resolved once here, and every handler relies on these fields being set.
        /// </summary>
        void Awake()
        {
            texBg = cachedTransform.Find("TextureBg").GetComponent<UITextureEx>();
            texIcon = cachedTransform.Find("TextureIcon").GetComponent<UITextureEx>();

            spriteCount = cachedTransform.Find("SpriteCount").gameObject;
            lblCount = cachedTransform.Find("SpriteCount/_@LabelCount").GetComponent<UILabel>();
            lblName = cachedTransform.Find("_@LabelName").GetComponent<UILabel>();
            btnConfirm = cachedTransform.Find("BtnConfirm").GetComponent<UISprite>();
            lblUnlockTex = cachedTransform.Find("BtnConfirm/_@LabelUnLockTxt").GetComponent<UILabel>();
            btnTips = cachedTransform.Find("BtnTips").gameObject;

            priceIcon = cachedTransform.Find("PriceIcon").GetComponent<UISprite>();
            lblPrice = cachedTransform.Find("PriceIcon/_@LabelPrice").GetComponent<UILabel>();
            priceDiscount = cachedTransform.Find("PriceIcon/Discount").gameObject;
            lblPriceDiscount = cachedTransform.Find("PriceIcon/Discount/_@LabelDiscount").GetComponent<UILabel>();

            limit = cachedTransform.Find("Limit").gameObject;
            lblLimitText = cachedTransform.Find("Limit/_@LabelLimit").GetComponent<UILabel>();
            lblLimitCount = cachedTransform.Find("Limit/_@LabelLimitCount").GetComponent<UILabel>();

            Discount = cachedTransform.Find("Discount").gameObject;
            lblDiscount = cachedTransform.Find("Discount/_@LabelDiscount").GetComponent<UILabel>();

            UIEventListener.Get(texBg.gameObject).onClick = OnClickBg;
            UIEventListener.Get(btnConfirm.gameObject).onClick = OnClickConfirm;
            UIEventListener.Get(btnTips).onClick = OnClickTips;
        }

        /// <summary>
        /// Transform and gameObject are cached lazily and filled on first access.
        /// </summary>
        Transform _cachedTransform = null;
        Transform cachedTransform
        {
            get
            {
                if(null == _cachedTransform)
                    _cachedTransform = transform;
                return _cachedTransform;
            }
        }

        GameObject _cachedGameobject = null;
        GameObject cachedGameobject
        {
            get
            {
                if(null == _cachedGameobject)
                    _cachedGameobject = gameObject;
                return _cachedGameobject;
            }
        }

        void OnClickBg(GameObject go)
        {
            // Only items whose purchase config has f_ShowGift equal to 1 open a preview. The gift
            // config is looked up by item ID, and the drop list is picked by the role's sex: Boy
            // gets the male list and any other value gets the female list.
            if (shopInfo.ItemPurchase.f_ShowGift == 1)
            {
                var gift = Config_t_gift.Singleton.GetConfig(shopInfo.ItemId);
                UI_Gift_PreviewWnd.CrateWnd(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.Boy ? gift.DropMaleIds : gift.DropFemaleId);
            }
        }

        void OnClickConfirm(GameObject go)
        {

            // A locked item always gets the unlock-level tip, even if purchases remain, because
            // this check comes first.
            if (!shopInfo.IsUnLock)
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("家园{0}级解锁"), shopInfo.ItemPurchase.f_UnlockLevel));
            }
            else if (shopInfo.CanDayBuy || shopInfo.CanTotalBuy || !shopInfo.HasLimit)
            {
                UI_Courtyard_BuyItemWnd.Create(new CourtyBuyHelp()
                {
                    itemID = shopInfo.ItemId,
                    itemType = (EHomeItemType)shopInfo.ItemType,
                    enterShop = true,
                    showCount = shopInfo.ItemCount
                });
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您的购买次数已达上限"));
            }
        }

        void OnClickTips(GameObject go)
        {
            // Nothing opens if no item can be created from the ID, and the count is hidden in the
            // info window.
            ClientItemData item = ClientItemData.CreateItem(shopInfo.ItemId);
            if (null == item)
            {
                return;
            }
            
            item.SetIsShowCount(false);

            UI_ItemInfoWnd.Create(item, null);
        }

        CourtyardShopInfo shopInfo;
        public void ShowUI(CourtyardShopInfo shopInfo)
        {
            // Textures are reloaded only when a different info object arrives. All other fields
            // are refreshed on every call, so an updated price or limit on the same object shows
            // without reloading images.
            if (this.shopInfo != shopInfo)
            {
                this.shopInfo = shopInfo;
                texBg.SetMainTexture(shopInfo.TextureFolder, shopInfo.TextureBg, true);
                texIcon.texIcon = shopInfo.ItemIcon;
            }

            spriteCount.SetActive(shopInfo.ShowCount);
            lblCount.text = shopInfo.StrItemCount;
            lblName.text = shopInfo.ItemName;
            btnConfirm.color = shopInfo.BottonColor;
            lblUnlockTex.text = shopInfo.StrUnLockTxt;

            priceIcon.spriteName = shopInfo.Currency;
            lblPrice.text = shopInfo.Price.ToString();
            // The old-price display and the discount badge share the HasDiscount flag.
            priceDiscount.SetActive(shopInfo.HasDiscount);
            lblPriceDiscount.text = shopInfo.OldPrice;

            limit.SetActive(shopInfo.HasLimit);
            lblLimitText.text = shopInfo.StrLimitTxt;
            lblLimitCount.text = shopInfo.StrLimitCount;
            Discount.SetActive(shopInfo.HasDiscount);
            lblDiscount.text = shopInfo.Discount;

            // The cell is activated last, after every widget is filled.
            cachedGameobject.SetActive(true);
        }

        public void HideUI()
        {
            // The info is cleared along with the textures, so a later ShowUI with any object
            // reloads them.
            cachedGameobject.SetActive(false);
            texBg.UnloadAsset();
            texIcon.UnloadAsset();
            shopInfo = null;
        }
    }
}
