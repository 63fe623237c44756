/*
 * Shows one family shop offer: the item received, its price in the exchange material, count,
 * validity, tags and icon, with buttons for tips, exchange and buy. UI_FamilyShop passes the
 * exchange config and itself to Show. Show builds a display item from the config and picks which
 * of the exchange and buy buttons appear. Clicking the cell selects it in the shop. The exchange
 * button passes the config to the shop's SendFamilyMember. The buy button opens a separate
 * purchase window with the config. The shop later calls RefreshSelected and CheckClothEquiped to
 * update the highlight and the equipped marker.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
using Modules;

namespace Modules.UI
{
    public class UI_Cell_FamilyShop : MonoBehaviour
    {
        /// <summary>
        /// 按钮提示
        /// </summary>
        [SerializeField] private GameObject btnTips;
        /// <summary>
        /// 按钮兑换
        /// </summary>
        [SerializeField] private GameObject btnExchange;
        /// <summary>
        /// 按钮购买
        /// </summary>
        [SerializeField] private GameObject btnBuy;
        /// <summary>
        /// 名称
        /// </summary>
        [SerializeField] private UILabel lblName;
        /// <summary>
        /// 时效
        /// </summary>
        [SerializeField] private UILabel lblVaildity;
        /// <summary>
        /// 数量
        /// </summary>
        [SerializeField] private UILabel lblCount;
        /// <summary>
        /// 价格
        /// </summary>
        [SerializeField] private UILabel lblPrice;

        [SerializeField] private UITextureEx bg;
        /// <summary>
        /// 物品星级标签
        /// </summary>
        [SerializeField] private UISprite spItemLabel;
        /// <summary>
        /// 图标
        /// </summary>
        [SerializeField] private UITexture txIcon;
        /// <summary>
        /// 不满级提亲点亮标记
        /// </summary>
        [SerializeField] private GameObject lightTagObj;
        /// <summary>
        /// 已装备标记
        /// </summary>
        [SerializeField] private GameObject isEquippedObj;
        /// <summary>
        /// 专属飞行器标签
        /// </summary>
        [SerializeField] private GameObject tagFlightObj;
        private GameObject obj;
        private Common.MainImageAssetItem iconAsset;
        private Item_t_family_exchange exchangeConfig;
        private ClientItemData itemData;
        private UI_FamilyShop shopWnd;

        /// <summary>
        /// Caches the GameObject after its first lookup and returns the cached one afterwards.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (obj == null)
                {
                    obj = base.gameObject;
                }
                return obj;
            }
        }

        void Awake()
        {
            UIEventListener.Get(btnTips).onClick = OnClickTips;
            UIEventListener.Get(base.gameObject).onClick = OnClickSelf;
            UIEventListener.Get(btnExchange).onClick = OnClickExchange;
            UIEventListener.Get(btnBuy).onClick = OnClickBuy;
            // The equipped marker starts hidden; only CheckClothEquiped turns it on.
            isEquippedObj.SetActive(false);
        }

        public void Show(Item_t_family_exchange config, UI_FamilyShop shopWnd, bool isSameSex)
        {
            this.shopWnd = shopWnd;
            cachedGameObject.SetActive(true);
            exchangeConfig = config;
            // Builds a standalone item from the config's item ID, count and maturity value rather
            // than looking up the player's inventory.
            itemData = ClientItemData.CreateItem(config.ExchangeItem.m_nItemID, config.ExchangeItem.m_nCount, config.ExchangeItem.m_nMatune);
            // Equipment items get a different tips-button sprite.
            if (itemData.IsEquip())
            {
                btnTips.GetComponent<UISprite>().spriteName = "new/btn_tips_new";
            }
            else
            {
                btnTips.GetComponent<UISprite>().spriteName = "new/btn_tips";
            }
            lblName.text = itemData.ConfigData.f_Name;
            // The price shown is the count of material the exchange consumes.
            lblPrice.text = config.MaterialItem.m_nCount.ToString();
            lblCount.text = "X" + itemData.Count.ToString();
            lblVaildity.text = Common.CommonFunc.GetMatureDaysStr(itemData.MatureTimestamp);
            if (itemData.ConfigData.f_LightEffect != 0)
            {
                lightTagObj.SetActive(true);
            }
            else
            {
                lightTagObj.SetActive(false);
            }
            // The flight tag needs both the flight feature switched on and the item listed in the
            // flight table.
            tagFlightObj.SetActive(CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Flight) && Config_t_activateflying.Singleton.IsFlightItem(itemData.ItemID));
            if (spItemLabel)
            {
                //物品等级标签
                spItemLabel.spriteName = "itemLevel_0";
            }

            // Releases any earlier icon before loading, so a reused cell frees the previous
            // texture.
            ClearTxIcon();
            iconAsset = new Common.MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(itemData.ConfigData));
            iconAsset.Load(() =>
            {
                txIcon.mainTexture = iconAsset.TexObject;
            });
            // Items whose f_SexNeed is 2 always use the configured exchange type. Other items use
            // that type only when isSameSex is true and otherwise fall back to 1, exchange only.
            // E.g. f_SexNeed 1, isSameSex false and f_ExchangeType 2 gives 1.
            byte btnState = itemData.ConfigData.f_SexNeed == 2 ? config.f_ExchangeType : (isSameSex ? config.f_ExchangeType : (byte)1);
            RefreshButtonPos(btnState);
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
            // Hiding releases the icon and clears itemData, so CheckClothEquiped skips this cell
            // until the next Show.
            ClearTxIcon();
            itemData = null;
        }

        public void CheckClothEquiped()
        {
            if (itemData == null)
            {
                return;
            }
            isEquippedObj.SetActive(shopWnd.IsPutOnEquip(itemData));
        }

        public void RefreshSelected(uint selectedID)
        {
            if (cachedGameObject.activeSelf)
            {
                // Inactive cells are skipped. The active cell whose exchange ID matches gets
                // background entry 1 from SpriteName_ItemBG, and the others get entry 2.
                if (exchangeConfig.f_ExchangeID == selectedID)
                {
                    bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[1]);
                }
                else
                {
                    bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[2]);
                }
            }
        }

        void OnDestroy()
        {
            ClearTxIcon();
        }

        private void ClearTxIcon()
        {
            if (iconAsset != null)
            {
                iconAsset.Destroy();
                iconAsset = null;
                txIcon.mainTexture = null;
            }
        }

        private void OnClickSelf(GameObject go)
        {
            if (shopWnd != null)
            {
                shopWnd.ClickOneItem(exchangeConfig, itemData);
            }
        }

        private void OnClickTips(GameObject go)
        {
            // Opens the item info window for the displayed item built in Show.
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_family_shop, itemData);
        }

        private void OnClickExchange(GameObject go)
        {
            if (shopWnd != null)
            {
                shopWnd.SendFamilyMember(exchangeConfig);
            }
        }

        void OnClickBuy(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_family_shop_buy, UIFlag.none, false, exchangeConfig);
        }

        private void RefreshButtonPos(byte type)
        {
            // 0 shows only the buy button and 1 only the exchange button, each centred at the same
            // spot. 2 shows both side by side. Any other value leaves both buttons as they were.
            switch (type)
            {
                case 0:
                    btnExchange.SetActive(false);
                    btnBuy.SetActive(true);
                    btnBuy.transform.localPosition = new Vector3(0f, -97f, 0f);
                    break;
                case 1:
                    btnExchange.SetActive(true);
                    btnBuy.SetActive(false);
                    btnExchange.transform.localPosition = new Vector3(0f, -97f, 0f);
                    break;
                case 2:
                    btnExchange.SetActive(true);
                    btnBuy.SetActive(true);
                    btnExchange.transform.localPosition = new Vector3(-46f, -97f, 0f);
                    btnBuy.transform.localPosition = new Vector3(50f, -97f, 0f);
                    break;
            }
        }
    }
}
