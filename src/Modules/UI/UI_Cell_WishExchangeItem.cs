/*
 * Drives one cell in the star exchange list. Show looks up the exchange config for an ID and
 * builds client item data from its reward entry. It then fills the name, material price, count,
 * validity and tag objects, and loads the icon asynchronously. The owning UI_StarExchangeWnd calls
 * RefreshSelected, RefreshExchanged and CheckClothEquiped to keep the cell in step with its
 * selection, exchange and try-on state. Clicks on the cell or its exchange button go to the window
 * fetched from UIManager, so that window must be open when they fire. Hide and OnDestroy release
 * the icon loader through ClearTxIcon.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_WishExchangeItem : MonoBehaviour
    {
        /// <summary>
        /// Tips button; clicking it opens the item info window for this cell's reward item.
        /// </summary>
        [SerializeField] GameObject m_BtnTips;

        /// <summary>
        /// RefreshSelected shows at most one of these two buttons, and only on the selected cell.
        /// </summary>
        [SerializeField] GameObject m_BtnExchange;
        [SerializeField] GameObject m_BtnExchangeGrey;
        /// <summary>
        /// Marker that is active while m_IsExchanged is true.
        /// </summary>
        [SerializeField] GameObject m_ExchangedObj;

        [SerializeField] UILabel m_LabelName;
        [SerializeField] UILabel m_Vaildity;
        [SerializeField] UILabel m_LabelCount;
        [SerializeField] UILabel m_LabelPrice;

        [SerializeField] UITextureEx bg;
        [SerializeField] UISprite m_SpriteItemLabel;
        [SerializeField] UITexture m_TxIcon;

        [SerializeField] GameObject m_LightTagObj;
        [SerializeField] GameObject m_IsEquipped;
        [SerializeField] GameObject tagFlight;

        GameObject m_Obj;
        /// <summary>
        /// Icon loader owned by this cell. Each Show replaces it, and ClearTxIcon destroys it.
        /// </summary>
        MainImageAssetItem m_IconElem;

        /// <summary>
        /// Exchange config ID, compared with the window's selection in RefreshSelected. Hide does
        /// not reset it.
        /// </summary>
        uint m_ExchangeID;
        bool m_IsExchanged;
        ClientItemData m_ItemData;
        Item_t_wish_pool_exchange m_Config;

        public GameObject cachedGameObject
        {
            get
            {
                // The cached reference avoids repeated gameObject lookups.
                if (null == m_Obj)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        public uint ExchangeID
        {
            get { return m_ExchangeID; }
        }

        void Awake()
        {
            // Handlers are wired once here, so every later Show reuses them.
            UIEventListener.Get(m_BtnTips).onClick = OnClickTips;
            UIEventListener.Get(gameObject).onClick = OnClickSelf; //点击自己物品选中
            UIEventListener.Get(m_BtnExchange).onClick = OnClickExchange;
        }

        public void Show(uint exchangeID, bool isExchange, UI_StarExchangeWnd wnd)
        {
            cachedGameObject.SetActive(true);
            m_ExchangeID = exchangeID;
            m_IsExchanged = isExchange;
            // The config is used without a null check, so exchangeID must exist in the exchange
            // table.
            m_Config = Config_t_wish_pool_exchange.Singleton.GetConfig(exchangeID);
            // The cell's item is the exchange reward with its count. The material item only drives
            // the price label.
            m_ItemData = ClientItemData.CreateItem(m_Config.ExchangeItem.ItemID, (uint) m_Config.ExchangeItem.ItemCount);

            // The tips sprite variant depends on whether the reward is equipment.
            if (m_ItemData.IsEquip())
            {
                m_BtnTips.GetComponent<UISprite>().spriteName = "new/btn_tips_new";
            }
            else
            {
                m_BtnTips.GetComponent<UISprite>().spriteName = "new/btn_tips";
            }

            m_LabelName.text = m_ItemData.ConfigData.f_Name;
            m_LabelPrice.text = m_Config.MaterialItem.ItemCount.ToString();
            m_LabelCount.text = "X" + m_Config.ExchangeItem.ItemCount.ToString();
            // Validity comes from the first reward parsed from f_ItemID. If nothing parses, the
            // label keeps the text from an earlier Show.
            var reward = GameHelper.ParseRewards(m_Config.f_ItemID);
            if (reward.Count > 0)
            {
                m_Vaildity.text = CommonFunc.GetMatureDaysStr((int) reward[0].HoldTime);
            }

            if (m_SpriteItemLabel)
            {
                m_SpriteItemLabel.spriteName = "itemLevel_0";
            }

            // The light tag shows whenever the item config has a non-zero light effect.
            if (0 != m_ItemData.ConfigData.f_LightEffect)
            {
                m_LightTagObj.SetActive(true);
            }
            else
            {
                m_LightTagObj.SetActive(false);
            }

            if (m_IsExchanged)
            {
                m_ExchangedObj.SetActive(true);
            }
            else
            {
                m_ExchangedObj.SetActive(false);
            }

            // The flight tag needs both the flight feature switch and the item being listed as a
            // flight item.
            tagFlight.SetActive(CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Flight) &&
                                Config_t_activateflying.Singleton.IsFlightItem(m_ItemData.ItemID));
            // The previous icon loader is released before a new one is created, so a reused cell
            // holds only one loader.
            ClearTxIcon();
            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(m_ItemData.ConfigData));
            // The texture is assigned only when the load callback fires.
            m_IconElem.Load(() => { m_TxIcon.mainTexture = m_IconElem.TexObject; });
            // Syncs the equipped marker with the window's try-on state.
            CheckClothEquiped(wnd);
        }

        public void Hide()
        {
            ClearTxIcon();
            cachedGameObject.SetActive(false);
            // A null item makes CheckClothEquiped do nothing while the cell is hidden.
            m_ItemData = null;
        }

        public void CheckClothEquiped(UI_StarExchangeWnd exchangeWnd)
        {
            if (m_ItemData == null) return;
            if (exchangeWnd.IsTryOnByItem(m_ItemData))
            {
                m_IsEquipped.SetActive(true);
            }
            else
            {
                m_IsEquipped.SetActive(false);
            }
        }

        public void RefreshExchanged(bool isExchange)
        {
            m_IsExchanged = isExchange;
            if (m_IsExchanged)
            {
                m_ExchangedObj.SetActive(true);
            }
            else
            {
                m_ExchangedObj.SetActive(false);
            }
        }

        /// <summary>
        /// The selected cell gets background index 1 and either the grey or the live exchange
        /// button, depending on m_IsExchanged. Every other cell gets background index 2 and no
        /// exchange button.
        /// </summary>
        public void RefreshSelected(uint selectedID)
        {
            if (m_ExchangeID == selectedID)
            {
                bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[1]);
                if (m_IsExchanged)
                {
                    m_BtnExchangeGrey.SetActive(true);
                    m_BtnExchange.SetActive(false);
                }
                else
                {
                    m_BtnExchangeGrey.SetActive(false);
                    m_BtnExchange.SetActive(true);
                }
            }
            else
            {
                bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[2]);
                m_BtnExchangeGrey.SetActive(false);
                m_BtnExchange.SetActive(false);
            }
        }

        void OnDestroy()
        {
            ClearTxIcon();
        }

        void ClearTxIcon()
        {
            // The texture is cleared only when a loader exists.
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
        }

        void OnClickSelf(GameObject go)
        {
            // The window is looked up by its UI flag and cast before use.
            var wnd = UIManager.GetUIWnd(UIFlag.ui_star_exchange) as UI_StarExchangeWnd;
            wnd.OnClickItemSelf(m_ExchangeID, m_ItemData);
        }

        void OnClickTips(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_star_exchange, m_ItemData);
        }

        void OnClickExchange(GameObject go)
        {
            // Already exchanged items ignore the click, matching the grey button that
            // RefreshSelected shows for them.
            if (m_IsExchanged) return;
            var wnd = UIManager.GetUIWnd(UIFlag.ui_star_exchange) as UI_StarExchangeWnd;
            wnd.OnClickItemExchange(m_Config);
        }
    }
}
