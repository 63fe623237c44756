/*
 * Drives one cell of the exchange shop: Init fills it from an Item_t_Witchshop entry and picks a
 * background from BagWndData_Def.SpriteName_ItemBG by state. The cell shows the reward icon, name,
 * count and maturity, the material icon and price, and a purchase-limit label. Clicks on the cell
 * go to the owning UI_SirenExchangeShopWnd, which then calls RefreshSelected and CheckClothEquiped
 * on every cell. The exchange button checks the player's ticket count and sends the request, and
 * the window's response handler calls RefreshExchanged. Init must run before any refresh, since
 * RefreshExchargeTip reads m_item without a null check. Hide and OnDestroy both release the loaded
 * icon assets.
 */
using System;
using ClientData;
using Common;
using UnityEngine;
using Modules;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_SirenExchangeItem : MonoBehaviour
    {
        [SerializeField]
        GameObject m_btnTips;
        [SerializeField]
        UITexture m_textureIcon;
        [SerializeField]
        UILabel m_labelName;
        [SerializeField]
        UILabel m_labelCount;
        [SerializeField]
        UILabel m_labelVaildity;
        [SerializeField]
        UITexture	PriceTexture;
        [SerializeField]
        UILabel m_labelPrice;
        [SerializeField]
        GameObject m_btnExchange;
        [SerializeField]
        GameObject m_btnCantExchange;
        [SerializeField]
        UITextureEx bg;
        [SerializeField]
        UILabel m_buyLimit;
        [SerializeField]
        Transform m_buyLimitBgTrans;
        [SerializeField]
        UISprite selectTag;

        private bool m_IsExchanged = false;
        /// <summary>
        /// Format for the purchase-limit label: {0} is the localized caption, {1} the count already
        /// exchanged and {2} the limit, each wrapped in NGUI colour tags.
        /// </summary>
        private string str_tip = "[ffffff]{0}[-][00FFDEFF]{1}/{2}[-]";
        /// <summary>
        /// Loaded reward icon, kept so ClearTextureIcon can destroy it.
        /// </summary>
        MainImageAssetItem m_textureIconAsset = null;
        /// <summary>
        /// Loaded material (price) icon, replaced on each Init.
        /// </summary>
        MainImageAssetItem marterialIconAsset = null;
        /// <summary>
        /// Entry this cell shows; null after Hide, which makes the click handlers and refreshes
        /// return early.
        /// </summary>
        private Item_t_Witchshop m_item = null;

        /// <summary>
        /// Owning window, set by Init and cleared by Hide; OnClickSelf calls back into it.
        /// </summary>
        UI_SirenExchangeShopWnd m_exchangeWnd;

        /// <summary>
        /// The cell itself, the exchange button and the tips button each get their click handler
        /// once, so the pooled cell can go through many Init and Hide cycles.
        /// </summary>
        void Awake()
        {
            UIEventListener.Get(gameObject).onClick = OnClickSelf;
            UIEventListener.Get(m_btnExchange).onClick = OnClickExchange;
            UIEventListener.Get(m_btnTips).onClick = OnClickTips;
        }
        void OnClickTips(GameObject go)
        {
            if (m_item == null)
            {
                return;
            }
            // Shows item info for the reward, not for the material.
            UI_ItemInfoWnd.Create(m_item.RewardItemData, null);
        }

        public void Init(Item_t_Witchshop config, UI_SirenExchangeShopWnd exchangeWnd)
        {
            // Equipment rewards get a different tips sprite.
            if (config.RewardItemData.IsEquip())
            {
                m_btnTips.GetComponent<UISprite>().spriteName = "new/btn_tips_new";
            }
            else {
                m_btnTips.GetComponent<UISprite>().spriteName = "new/btn_tips";
            }
            m_exchangeWnd = exchangeWnd;
            this.gameObject.SetActive(true);
            m_item = config;
            // The exchange button stays hidden until RefreshSelected picks this cell.
            m_btnExchange.SetActive(false);

            m_labelName.text = config.f_ItemName;

            // Background index 3 marks an entry that can no longer be exchanged and index 2 the
            // normal state; RefreshSelected uses index 1 for the selected entry.
            if (m_item == null || m_item.CantExcharge)
            {
                m_btnCantExchange.SetActive(true);
                bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[3]);
            }
            else
            {
                m_btnCantExchange.SetActive(false);
                bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[2]);
            }
            RefreshExchargeTip();

            m_labelCount.text = config.RewardItemData.Count.ToString();
            m_labelVaildity.text = CommonFunc.GetMatureDaysStr(config.RewardItemData.MatureTimestamp);
            Item_t_item configItem = Config_t_item.Singleton.GetConfig(config.RewardItemData.ItemID);
            if (configItem != null)
            {
                // The reward icon loads asynchronously, and the texture is assigned in the
                // callback once loading finishes.
                m_textureIconAsset = new MainImageAssetItem("ItemIcon/", configItem.f_IconName);
                m_textureIconAsset.Load(() =>
                {
                    m_textureIcon.mainTexture = m_textureIconAsset.TexObject;
                });
            }

            // The price is the material count one exchange needs; OnClickExchange compares it with
            // the tickets the player owns.
            m_labelPrice.text = config.MaterialData.Count.ToString();
            Item_t_item configItem1 = Config_t_item.Singleton.GetConfig(config.MaterialData.ItemID);
            // The previous material icon asset is released first, as ClearTextureIcon releases it
            // too; GetConfig is not null-checked here.
            if (marterialIconAsset != null) {
                marterialIconAsset.Destroy();
            }
            marterialIconAsset = new MainImageAssetItem("ItemIcon/", configItem1.f_IconName, false, false);
            marterialIconAsset.Load(() =>
            {
                PriceTexture.mainTexture = (Texture)marterialIconAsset.TexObject;
            });
        }

        /// <summary>
        /// Releases the icons before deactivating, then drops the entry and window so later
        /// refreshes and clicks on this pooled cell do nothing.
        /// </summary>
        public void Hide()
        {
            ClearTextureIcon();
            this.gameObject.SetActive(false);
            m_item = null;
            m_exchangeWnd = null;
        }

        /// <summary>
        /// Called on every cell after a successful exchange. Only the cell whose f_ExchangeID
        /// matches reloads its limit label and button state, and a cell with no entry is left
        /// alone.
        /// </summary>
        public void RefreshExchanged(ushort itemId)
        {
            if (m_item != null && m_item.f_ExchangeID != itemId)
            {
                return;
            }
            if (m_item != null) 
            {
                RefreshExchargeTip();
                SetExchangeStatus(m_item.CantExcharge);
            }
        }

        /// <summary>
        /// Reads the exchanged count from ClientActivity's m_mapTotal, keyed by the exchange ID
        /// cast to byte; an ID missing from the map counts as 0. Example: f_ExchangeLimit 3 and a
        /// map value of 1 give the caption followed by 1/3. A limit of 0 or less empties the label
        /// and hides its background.
        /// </summary>
        public void RefreshExchargeTip()
        {
            BusinessExchangeInfo exchangeInfo = CSingleton<ClientActivity>.Singleton._BusineExchangeInfo;
            int curNum = 0;
            if (m_item.f_ExchangeLimit > 0)
            {
                curNum = 0;
                //检查嘉年华、限量兑换
                if(exchangeInfo != null && 
                    exchangeInfo.m_mapTotal.ContainsKey((byte)m_item.f_ExchangeID))
                {
                    curNum = exchangeInfo.m_mapTotal[(byte)m_item.f_ExchangeID];
                }

                
                m_buyLimit.text = string.Format(str_tip, Localization.Get("限购次数"),curNum, m_item.f_ExchangeLimit);
                m_buyLimitBgTrans.gameObject.SetActive(true);
            }
            else
            {
                m_buyLimit.text = "";
                m_buyLimitBgTrans.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Resets the background to the normal state without touching the buttons.
        /// </summary>
        public void RefreshSelected()
        {
            bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[2]);
        }

        /// <summary>
        /// The selected entry shows the exchange button and, unless CantExcharge, background index
        /// 1; SetExchangeStatus then swaps in the disabled button when exchange is blocked. Every
        /// other cell hides its button and shows index 3 or 2.
        /// </summary>
        public void RefreshSelected(ushort selectedID)
        {
            if (m_item != null && m_item.f_ExchangeID == selectedID)
            {
                m_btnExchange.SetActive(true);
                if (m_item.CantExcharge == false)
                {
                    bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[1]);
                }
                SetExchangeStatus(m_item.CantExcharge);
                
            }
            else
            {
                m_btnExchange.SetActive(false);
                if (m_item != null && m_item.CantExcharge)
                {
                    bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[3]);
                }
                else
                {
                    bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[2]);
                }
                
            }
        }

        /// <summary>
        /// Callers pass CantExcharge; true sets background index 3. The buttons follow
        /// m_item.CantExcharge: an empty or blocked cell shows only the disabled button, otherwise
        /// only the exchange button shows.
        /// </summary>
        void SetExchangeStatus(bool isValid) {

            if (isValid)
            {
                bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[3]);
            }
            if (m_item == null || m_item.CantExcharge)
            {

                m_btnExchange.SetActive(false);
                m_btnCantExchange.SetActive(true);
            }
            else
            {
                m_btnExchange.SetActive(true);
                m_btnCantExchange.SetActive(false);
            }
        }


        /// <summary>
        /// The selection tag shows whether the window currently has this reward tried on.
        /// </summary>
        public void CheckClothEquiped(UI_SirenExchangeShopWnd exchangeWnd)
        {
            if (m_item == null)
            {
                return;
            }
            selectTag.cachedGameObject.SetActive(exchangeWnd.IsTryOnByItem(m_item.RewardItemData));
        }

        void OnDestroy()
        {
            ClearTextureIcon();
        }

        /// <summary>
        /// The reward and material icons are released here; the slots are nulled so a second call
        /// from Hide and then OnDestroy does nothing.
        /// </summary>
        void ClearTextureIcon() {
            if (m_textureIconAsset != null) { 
                m_textureIconAsset.Destroy();
                m_textureIconAsset = null;
                m_textureIcon.mainTexture = null;
            }
            if (marterialIconAsset != null) {
                marterialIconAsset.Destroy();
                marterialIconAsset = null;
                PriceTexture.mainTexture = null;
            }
        }

        /// <summary>
        /// Reports this entry's exchange ID and reward to the window, which updates the selection
        /// across all rows and handles try-on.
        /// </summary>
        void OnClickSelf(GameObject go)
        {
            if (m_item == null)
            {
                return;
            }

            m_exchangeWnd.OnClickItemSelf((ushort)m_item.f_ExchangeID, m_item.RewardItemData);
            
        }

        void OnClickExchange(GameObject go)
        {
            // Each request exchanges exactly one.
            byte exchangeNum = 1;
            // A blocked or empty cell shows the limit-reached message instead of sending.
            if (m_item == null || m_item.CantExcharge) {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("已到达兑换次数上限，无法兑换！"));
                return;
            }
            // The owned count is the total of the consume item that Config_t_consume maps to
            // SirenExchange, and owning exactly the price is enough. Example: with a price of 5,
            // owning 5 sends the request and owning 4 shows the not-enough message.
            if (m_item.MaterialData.Count <= CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SirenExchange)))
            {
                // The wait indicator stays up until the window's OnExchangeItemRes hides it.
                UIMessageMgr.ShowMsgWait(true);
                CSingleton<ClientActivity>.Singleton.SendMsgExchange((ushort)m_item.f_ExchangeID, exchangeNum);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("兑换券不足，不能兑换！"));
            }
        }
    }
}
