/*
 * One item cell in the sakura exchange window. Show binds an exchange ID, looks up its config,
 * builds a ClientItemData for the reward, and fills the price, count, validity, tags and currency
 * icon. It then loads the icon and checks the window's try-on state. The window later calls
 * RefreshExchanged, RefreshSelected and CheckClothEquiped to update state, and Hide clears the
 * cell. Clicks go back to the window found through UIManager.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using Modules.UI;
using JallaRa;
using Common;

namespace Modules.UI
{
    public class UI_Cell_SakuraExchangeItem : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_BtnTips;

        [SerializeField]
        private GameObject m_BtnExchange;

        [SerializeField]
        private GameObject m_BtnExchangeGrey;

        [SerializeField]
        private GameObject m_ExchangedObj;

        [SerializeField]
        private UILabel m_LabelName;

        [SerializeField]
        private UILabel m_Vaildity;           // 有效期

        [SerializeField]
        private UILabel m_LabelCount;

        [SerializeField]
        private UILabel m_LabelPrice;

        [SerializeField]
        private UITextureEx bg;

        [SerializeField]
        private UISprite m_SpriteItemLabel;

        [SerializeField]
        private UITexture m_TxIcon;

        [SerializeField]
        private GameObject m_LightTagObj;

        [SerializeField]
        private GameObject m_IsEquipped;

        [SerializeField]
        private GameObject tagFlight;

        [SerializeField]
        private UISprite m_CurrencyIcon;

        private GameObject m_Obj;

        private MainImageAssetItem m_IconElem;

        private uint m_ExchangeID;
        private bool m_IsExchanged;

        private ClientData.ClientItemData m_ItemData;
        private Item_t_world_exchange m_Config;

        /// <summary>
        /// Caches gameObject the first time it is read.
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

        public uint ExchangeID
        {
            get { return m_ExchangeID; }
        }

        /// <summary>
        /// Listeners are registered once per instance in Awake, so repeated Show calls do not
        /// register them again.
        /// </summary>
        private void Awake()
        {
            UIEventListener.Get(m_BtnTips).onClick = OnClickTips;
            UIEventListener.Get(gameObject).onClick = OnClickSelf;
            UIEventListener.Get(m_BtnExchange).onClick = OnClickExchange;
        }

        public void Show(uint exchangeID, bool isExchange, UI_SakuraExchangeWnd wnd, EWorldTourExchangeType exchangeType)
        {
            // The cell is activated and the ID and flag are stored even when the config lookup
            // then fails. In that case the rest of Show is skipped, and the fields set by an
            // earlier Show remain.
            this.cachedGameObject.SetActive(true);

            m_ExchangeID = exchangeID;
            m_IsExchanged = isExchange;
            m_Config = Config_t_world_exchange.Singleton.GetConfig(exchangeID);
            if (null == m_Config)
            {
                return;
            }

            m_ItemData = ClientItemData.CreateItem(m_Config.ExchangeItem.ItemID);

            // Equipment items use a separate tips sprite.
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
            m_LabelCount.text = m_Config.ExchangeItem.ItemCount.ToString();
            // 兑换物品有效时间
            List<GameHelper.RewardItem> tmp_veiwInfo = GameHelper.ParseRewards(m_Config.f_ItemID);
            if (tmp_veiwInfo.Count > 0)
            {
                m_Vaildity.text = CommonFunc.GetMatureDaysStr((int)tmp_veiwInfo[0].HoldTime);
            }

            // Unity's implicit check, because this sprite may not be assigned in the prefab.
            if (m_SpriteItemLabel)
            {
                m_SpriteItemLabel.spriteName = "itemLevel_0";
            }

            if (m_ItemData.ConfigData.f_LightEffect != 0)
            {
                m_LightTagObj.SetActive(true);
            }
            else
            {
                m_LightTagObj.SetActive(false);
            }

            if (m_IsExchanged == true)
            {
                m_ExchangedObj.SetActive(true);
            }
            else
            {
                m_ExchangedObj.SetActive(false);
            }
            // The flight tag needs both the flight function switch and a flight item.
            tagFlight.SetActive(CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Flight) && Config_t_activateflying.Singleton.IsFlightItem(m_ItemData.ItemID));

            // Exchange types other than sakura and rainbow leave the currency sprite unchanged.
            if (exchangeType == EWorldTourExchangeType.EWorldTourExchangeType_Sakura)
            {
                m_CurrencyIcon.spriteName = "sakuraCoin";
            }
            else if (exchangeType == EWorldTourExchangeType.EWorldTourExchangeType_Rainbow)
            {
                m_CurrencyIcon.spriteName = "rainbowCoin";
            }

            // The previous icon asset is destroyed before a new one is created. The callback reads
            // m_IconElem when it runs.
            ClearTxIcon();
            m_IconElem = new MainImageAssetItem(
                "ItemIcon/",
                CSingleton<ClientItem>.Singleton.GetItemIconName(m_ItemData.ConfigData),
                true, false);
            m_IconElem.Load(() =>
            {
                m_TxIcon.mainTexture = m_IconElem.TexObject;
            });
            CheckClothEquiped(wnd);
        }

        /// <summary>
        /// Clearing m_ItemData makes CheckClothEquiped return early while the cell is hidden.
        /// </summary>
        public void Hide()
        {
            ClearTxIcon();
            this.cachedGameObject.SetActive(false);
            m_ItemData = null;
        }

        /// <summary>
        /// The equipped marker follows the window's try-on state for this item.
        /// </summary>
        public void CheckClothEquiped(UI_SakuraExchangeWnd exchangeWnd)
        {
            if (m_ItemData == null)
            {
                return;
            }

            if (exchangeWnd.IsTryOnByItem(m_ItemData))
            {
                m_IsEquipped.SetActive(true);
            }
            else
            {
                m_IsEquipped.SetActive(false);
            }
        }

        /// <summary>
        /// The window calls this after an exchange result, and it shows or hides the exchanged
        /// marker.
        /// </summary>
        public void RefreshExchanged(bool isExchange)
        {
            m_IsExchanged = isExchange;
            if (m_IsExchanged == true)
            {
                m_ExchangedObj.SetActive(true);
            }
            else
            {
                m_ExchangedObj.SetActive(false);
            }
        }

        /// <summary>
        /// The selected cell uses ItemBG[1] and shows the grey button if already exchanged,
        /// otherwise the active button. Every other cell uses ItemBG[2] and shows neither button.
        /// </summary>
        public void RefreshSelected(uint selectedID)
        {
            if (m_ExchangeID == selectedID)
            {
                bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[1], true);
                if (m_IsExchanged == true)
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
                bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[2], true);
                m_BtnExchangeGrey.SetActive(false);
                m_BtnExchange.SetActive(false);
            }
        }

        void OnDestroy()
        {
            ClearTxIcon();
        }

        /// <summary>
        /// The texture is cleared only when an asset existed, so repeated calls do nothing.
        /// </summary>
        private void ClearTxIcon()
        {
            if (null != m_IconElem)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
        }

        /// <summary>
        /// Passes the ID and item data to the exchange window. The cast expects that window type.
        /// </summary>
        private void OnClickSelf(GameObject go)
        {
            ((UI_SakuraExchangeWnd)UIManager.GetUIWnd(UIFlag.ui_sakura_coin_exchange)).OnClickItemSelf(m_ExchangeID,m_ItemData);
        }

        private void OnClickTips(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_sakura_coin_exchange, m_ItemData);
        }

        /// <summary>
        /// Ignored once exchanged. Otherwise the config is passed to the window.
        /// </summary>
        private void OnClickExchange(GameObject go)
        {
            if (m_IsExchanged == true) return;
            ((UI_SakuraExchangeWnd)UIManager.GetUIWnd(UIFlag.ui_sakura_coin_exchange)).OnClickItemExchange(m_Config);
        }
    }
}
