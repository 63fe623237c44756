/*
 * Shows one row of the idol exchange shop. Init binds a shop config entry, loads the reward and
 * price icons, shows the purchase limit counter and switches between the exchange and unavailable
 * buttons. The owning UI_IdolExchangeWnd drives later updates through RefreshExchanged, both
 * RefreshSelected overloads and CheckClothEquiped, and clicks on the row report back to it through
 * OnClickItemSelf. The exchange button checks the player's coin count and sends the exchange
 * request itself. Hide clears the icons and both references so that another Init can reuse the
 * row.
 */
using ClientData;
using Common;
using System.Linq;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
namespace Modules.UI
{
    public class UI_IdolExchangeItem : MonoBehaviour
    {
        /// <summary>
        /// Format for the limit label in NGUI colour markup: {0} is the localized caption and
        /// {1}/{2} are the used and allowed counts, for example the caption followed by 1/3.
        /// </summary>
        private string str_tip = "[ffffff]{0}[-][00FFDEFF]{1}/{2}[-]";

        [SerializeField]
        private GameObject m_btnTips;

        [SerializeField]
        private UITexture m_textureIcon;

        [SerializeField]
        private UILabel m_labelName;

        [SerializeField]
        private UILabel m_labelCount;

        [SerializeField]
        private UILabel m_labelVaildity;

        [SerializeField]
        private UITexture PriceTexture;

        [SerializeField]
        private UILabel m_labelPrice;

        [SerializeField]
        private GameObject m_btnExchange;

        [SerializeField]
        private GameObject m_btnCantExchange;

        [SerializeField]
        private UITextureEx bg;

        [SerializeField]
        private UILabel m_buyLimit;

        [SerializeField]
        private Transform m_buyLimitBgTrans;

        [SerializeField]
        private GameObject tagFlight;

        [SerializeField]
        private UISprite selectTag;

        private MainImageAssetItem m_textureIconAsset;
        private MainImageAssetItem marterialIconAsset;

        private Item_t_idolshop m_item;
        private UI_IdolExchangeWnd m_exchangeWnd;

        private void Awake()
        {
            UIEventListener.Get(m_btnTips).onClick = OnClickTips;
            // Clicking the row itself, not only its buttons, reports the row to the owning window
            // as selected.
            UIEventListener.Get(gameObject).onClick = OnClickSelf;
            UIEventListener.Get(m_btnExchange).onClick = OnClickExchange;
        }

        /// <summary>
        /// Init may run again on a reused row. The price icon is loaded again each time, and the
        /// previous one is released first.
        /// </summary>
        public void Init(Item_t_idolshop config, UI_IdolExchangeWnd exchangeWnd)
        {
            // Equipment rewards get a different tips button sprite.
            if (config.RewardItemData.IsEquip())
            {
                m_btnTips.GetComponent<UISprite>().spriteName = "new/btn_tips_new";
            }
            else
            {
                m_btnTips.GetComponent<UISprite>().spriteName = "new/btn_tips";
            }
          
            // Kept for OnClickSelf and cleared by Hide.
            m_exchangeWnd = exchangeWnd;
            
            gameObject.SetActive(true);
            m_item = config;
            m_labelName.text = config.f_ItemName;
            RefreshExchargeTip();
            m_labelCount.text = config.RewardItemData.Count.ToString();
            m_labelVaildity.text = CommonFunc.GetMatureDaysStr(config.RewardItemData.MatureTimestamp);
            var itemConf = Config_t_item.Singleton.GetConfig(config.RewardItemData.ItemID);
            if (itemConf != null)
            {
                // A reward with no item config keeps whatever icon texture the row already had.
                m_textureIconAsset = new MainImageAssetItem("ItemIcon/", itemConf.f_IconName, true);
                m_textureIconAsset.Load(delegate
                {
                    m_textureIcon.mainTexture = m_textureIconAsset.TexObject;
                });
            }

            // The price label shows the material count required by the config, not the player's
            // balance.
            m_labelPrice.text = config.MaterialData.Count.ToString();
            var Material = Config_t_item.Singleton.GetConfig(config.MaterialData.ItemID);
            if (marterialIconAsset != null)
            {
                marterialIconAsset.Destroy();
            }
            marterialIconAsset = new MainImageAssetItem("ItemIcon/", Material.f_IconName, false);
            marterialIconAsset.Load(delegate
            {
                PriceTexture.mainTexture = marterialIconAsset.TexObject as Texture;
            });

            // When CantExcharge is true, the unavailable button shows in place of the exchange
            // button.
            SetExchangeStatus(m_item.CantExcharge);
        }

        public void Hide()
        {
            // Icons are released before the fields are cleared. With m_item null, the click
            // handlers and CheckClothEquiped return early.
            ClearTextureIcon();
            gameObject.SetActive(false);
            m_item = null;
            m_exchangeWnd = null;
        }

        /// <summary>
        /// 兑换完成一个道具刷新一个
        /// </summary>
        public void RefreshExchanged(ushort itemId)
        {
            // 刷新时的id不是这一个type的id.不刷新
            if (m_item != null && m_item.f_ExchangeID != itemId)
            {
                // Rows bound to another exchange ID ignore the update. A row with no item also
                // does nothing, because the second check then fails.
                return;
            }

            if (m_item != null)
            {
                RefreshExchargeTip();
                SetExchangeStatus(m_item.CantExcharge);
            }
        }
        /// <summary>
        /// 初始化刷新兑换次数
        /// </summary>
        public void RefreshExchargeTip()
        {
            // The daily limit takes priority, so an entry with both limits set shows only the
            // daily counter. Counts are looked up by the exchange ID cast to byte and default to 0
            // when the map or key is missing. With a daily limit of 3 and no record, the label
            // reads the caption followed by 0/3.
            var map = CSingleton<ClientIdol>.Singleton.IdolExchangeInfo;
            int buyCount = 0;
            if (m_item.f_Limited_Times_PerDay > 0)
            {
                // 限制每日可兑换的兑换码ID
                buyCount = 0;
                if (map != null && map.m_mapDay.ContainsKey((byte)m_item.f_ExchangeID))
                {
                    buyCount = map.m_mapDay[(byte)m_item.f_ExchangeID];
                }

                m_buyLimit.text = string.Format(str_tip, Localization.Get("每日限购次数"), buyCount, m_item.f_Limited_Times_PerDay);
                m_buyLimitBgTrans.gameObject.SetActive(true);
            }
            else if (m_item.f_Limited_Times > 0)
            {
                // 全时段可兑换次数
                buyCount = 0;
                if (map != null && map.m_mapTotal.ContainsKey((byte)m_item.f_ExchangeID))
                {
                    buyCount = map.m_mapTotal[(byte)m_item.f_ExchangeID];
                }

                m_buyLimit.text = string.Format(str_tip, Localization.Get("限购次数"), buyCount, m_item.f_Limited_Times);
                m_buyLimitBgTrans.gameObject.SetActive(true);
            }
            else
            {
                // With neither limit set, the counter and its background are hidden.
                m_buyLimit.text = "";
                m_buyLimitBgTrans.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 选中时改变背景
        /// </summary>
        public void RefreshSelected()
        {
            // Applies background index 2, the same one used for an unselected row that can still
            // be exchanged.
            bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[2]);
        }

        /// <summary>
        /// 选中时兑换状态的改变
        /// </summary>
        public void RefreshSelected(ushort selectedID)
        {
            // A selected row gets background index 1 when it can be exchanged, and
            // SetExchangeStatus replaces it with index 3 when it cannot. Other rows get index 3
            // when unavailable and index 2 otherwise.
            if (m_item != null && m_item.f_ExchangeID == selectedID)
            {
                if (!m_item.CantExcharge)
                {
                    bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[1]);
                }
                SetExchangeStatus(m_item.CantExcharge);
            }
            else
            {
                if (m_item!=null && m_item.CantExcharge)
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
        /// A true argument, passed from CantExcharge, shows the unavailable button and background
        /// index 3. False swaps the buttons but leaves the background as it was.
        /// </summary>
        private void SetExchangeStatus(bool isValid)
        {
            m_btnCantExchange.SetActive(isValid);
            m_btnExchange.SetActive(!isValid);
            if (isValid)
            {
                bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[3]);
            }
        }
        public void CheckClothEquiped(UI_IdolExchangeWnd exchangeWnd)
        {
            if (null == m_item)
            {
                return;
            }
            // The select tag shows when the owning window reports the reward item as tried on.
            selectTag.cachedGameObject.SetActive(exchangeWnd.IsTryOnByItem(m_item.RewardItemData));
        }


        void OnDestroy()
        {
            ClearTextureIcon();
        }

        /// <summary>
        /// Hide and OnDestroy both call this, and the null checks make a repeated call harmless.
        /// </summary>
        void ClearTextureIcon()
        {
            if (m_textureIconAsset != null)
            {
                m_textureIconAsset.Destroy();
                m_textureIconAsset = null;
                m_textureIcon.mainTexture = null;
            }
            if (marterialIconAsset != null)
            {
                marterialIconAsset.Destroy();
                marterialIconAsset = null;
                PriceTexture.mainTexture = null;
            }
        }

        void OnClickSelf(GameObject go)
        {
            if (m_item == null)
            {
                return;
            }
            m_exchangeWnd.OnClickItemSelf((ushort)m_item.f_ExchangeID, m_item.RewardItemData);
        }

        void OnClickTips(GameObject go)
        {
            if (m_item == null)
            {
                return;
            }
            UI_ItemInfoWnd.Create(m_item.RewardItemData);
        }

        void OnClickExchange(GameObject go)
        {
            if (m_item == null || m_item.CantExcharge)
            {
                return;
            }

            // The material count is compared with the player's total of the consume item mapped to
            // IdolCoin. When the player has enough, a wait indicator is shown before the request
            // is sent.
            if (m_item.MaterialData.Count <= CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.IdolCoin)))
            {
                UIMessageMgr.ShowMsgWait(true, "");
                CSingleton<ClientIdol>.Singleton.SendMsgExchange((ushort)m_item.f_ExchangeID);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("星币不足，不能兑换！"));
            }
        }
    }
}
