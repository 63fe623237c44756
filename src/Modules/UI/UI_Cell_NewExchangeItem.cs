/*
 * Shows one entry of the spirit shop exchange list: the reward's name, icon and count, the cost
 * and its currency icon, expiry text, purchase limits and whether it can still be exchanged. A
 * click on the cell or on its mask selects it in the owning exchange window. The tips button opens
 * item info. The exchange button first checks that the shop is open and then asks the window to
 * exchange. Every cell listens for the exchange response message, and only the cell whose entry
 * matches reacts by refreshing its limits and showing the rewards.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Cell_NewExchangeItem : MonoBehaviour
    {
        [SerializeField] private GameObject m_ChooseObj;
        [SerializeField] private GameObject m_ItemMask;
        [SerializeField] private GameObject m_BtnTips;
        [SerializeField] private GameObject m_BtnExchange;
        [SerializeField] private GameObject m_BtnExchangedObj;
        [SerializeField] private GameObject m_LimitObj;

        [SerializeField] private UILabel m_LabelName;
        [SerializeField] private UILabel m_Vaildity;
        [SerializeField] private UILabel m_LabelCount;
        [SerializeField] private UILabel m_LabelPrice;
        [SerializeField] private UITextureEx m_TxIcon;
        [SerializeField] private UILabel m_LimitType;
        [SerializeField] private UILabel m_LimitCount;
        [SerializeField] private UITextureEx m_TxCoin;
        [SerializeField] private UILabel m_LabelExchange;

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

        private GameObject m_Obj;
        private Item_t_spirit_shop exchangeItem;
        private UI_SpiritExchangeWnd exchangeWnd;


        public uint ExchangeID
        {
            get
            {
                return exchangeItem.f_ExchangeID;
            }
        }

        void Awake()
        {
            // The listener is registered for the message as a whole, so each cell adds one in
            // Awake and must remove it in OnDestroy; otherwise a destroyed cell would still be
            // called.
            Messenger<GameMsg_S2C_SpriteShopExchangeItemRes>.AddListener
                (
                    "Str_SpiritNewShopExchangeItemRes",
                    OnExchangeRes
                );
            UIEventListener.Get(m_BtnTips).onClick = OnClickTips;
            // Both the cell itself and its mask go to OnClickSelf, so an entry that is greyed out
            // can still be selected.
            UIEventListener.Get(gameObject).onClick = OnClickSelf;
            UIEventListener.Get(m_BtnExchange).onClick = OnClickExchange;
            UIEventListener.Get(m_ItemMask).onClick = OnClickSelf;
        }

        void OnDestroy()
        {
            Messenger<GameMsg_S2C_SpriteShopExchangeItemRes>.RemoveListener
                (
                    "Str_SpiritNewShopExchangeItemRes",
                    OnExchangeRes
                );
        }

        /// <summary>
        /// Only the cell whose exchange ID matches the response refreshes its limits and opens the
        /// reward window. A hidden cell has a null exchangeItem, so a response reaching it is
        /// ignored.
        /// </summary>
        private void OnExchangeRes(GameMsg_S2C_SpriteShopExchangeItemRes arg1)
        {
            if (exchangeItem != null && arg1.m_nExchangeID == exchangeItem.f_ExchangeID)
            {
                ShowLimitCount();
                UI_ItemRewardWnd.Create(arg1.listRewards);
            }
        }

        public void Show(Item_t_spirit_shop exchangeItemConfig, UI_SpiritExchangeWnd wnd)
        {
            // Equipment rewards get a different tips sprite from other items.
            if (exchangeItemConfig.RewardItemData.IsEquip())
            {
                m_BtnTips.GetComponent<UISprite>().spriteName = "new/btn_tips_new";
            }
            else
            {
                m_BtnTips.GetComponent<UISprite>().spriteName = "new/btn_tips_2";
            }

            exchangeWnd = wnd;
            cachedGameObject.SetActive(true);
            exchangeItem = exchangeItemConfig;
            m_LabelName.text = exchangeItem.f_ItemName;
            // The price label shows the material count, and the coin icon is the material item's
            // icon.
            m_LabelPrice.text = exchangeItem.MaterialData.Count.ToString();
            m_LabelCount.text = string.Format("x{0}", exchangeItem.RewardItemData.Count);
            m_Vaildity.text = CommonFunc.GetMatureDaysStr(exchangeItem.RewardItemData.ExpiredTime);
            string coinSprite = Config_t_item.Singleton.GetConfig(exchangeItem.MaterialData.ItemID).f_IconName;
            m_TxCoin.SetMainTexture("ItemIcon/", coinSprite);
            m_TxIcon.SetMainTexture("ItemIcon/",
                 Config_t_item.Singleton.GetConfig(exchangeItem.RewardItemData.ItemID).f_IconName);
            // Limits and availability are drawn last because they read the exchangeItem that was
            // just stored.
            ShowLimitCount();
        }

        private void ShowLimitCount()
        {
            // An entry that can no longer be exchanged shows the exchanged marker and the mask and
            // tints the button and the label outline. Otherwise both are hidden and the normal
            // colours are restored.
            if (!exchangeItem.CanExcharge)
            {
                m_BtnExchangedObj.SetActive(true);
                m_ItemMask.SetActive(true);
                m_BtnExchange.GetComponent<UISprite>().color = new Color(0, 0, 0, 1);
                m_LabelExchange.effectColor = new Color(0.36078432f, 0.36078432f, 0.36078432f);
            }
            else
            {
                m_BtnExchangedObj.SetActive(false);

                m_BtnExchange.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
                m_LabelExchange.effectColor = new Color(0.8980392f, 0.5764706f, 0.23921569f);
                m_ItemMask.SetActive(false);
            }
            // The limit area shows when either limit is set and is hidden when both are zero.
            if (exchangeItem.f_LimitedTimes == 0 && exchangeItem.f_WeekLimitedTimes == 0)
            {
                m_LimitObj.SetActive(false);
            }
            else
            {
                m_LimitObj.SetActive(true);
            }
            if (exchangeItem.f_LimitedTimes != 0)
            {
                m_LimitType.text = Localization.Get("总限购次数：");
                m_LimitCount.text = string.Format("{0}/{1}", exchangeItem.TotalExchangeCount, exchangeItem.f_LimitedTimes);
            }
            // When both limits are set, the weekly one is written last and replaces the total one
            // in the shared labels. For example, a total limit of 10 and a weekly limit of 2, with
            // 1 used this week, shows the weekly label and "1/2".
            if (exchangeItem.f_WeekLimitedTimes != 0)
            {
                m_LimitType.text = Localization.Get("周限购次数：");
                m_LimitCount.text = string.Format("{0}/{1}", exchangeItem.WeekExchangeCount, exchangeItem.f_WeekLimitedTimes);
            }
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
            // A null exchangeItem marks the cell as hidden; the click handlers, RefreshSelected
            // and the response handler all test for it.
            exchangeItem = null;
            exchangeWnd = null;
        }

        public void RefreshSelected(uint selectedID)
        {
            // Only the shown cell with the selected ID is highlighted; every other cell, hidden
            // ones included, clears its highlight.
            if (exchangeItem != null && ExchangeID == selectedID)
            {
                m_ChooseObj.SetActive(true);
            }
            else
            {

                m_ChooseObj.SetActive(false);
            }
        }

        public void HideChooseObj()
        {
            m_ChooseObj.SetActive(false);
        }

        private void OnClickSelf(GameObject go)
        {
            if (exchangeItem == null)
            {
                return;
            }
            exchangeWnd.OnClickNewExchangeItemSelf(ExchangeID, exchangeItem.RewardItemData);
        }

        private void OnClickTips(GameObject go)
        {
            if (exchangeItem == null)
            {
                return;
            }
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_star_exchange, exchangeItem.RewardItemData);
        }

        /// <summary>
        /// Used as the OK callback of the closed-shop message, so the window returns to its default
        /// panel.
        /// </summary>
        private void ClickBack()
        {
            exchangeWnd.GotoDefaultPanel();
        }
        private void OnClickExchange(GameObject go)
        {
            // A closed shop shows a message and stops before the window is asked to exchange.
            if (!CSingleton<ClientData.ClientSpirit>.Singleton.CurShopIsOpen(exchangeItem.f_ShopID))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK("该商店已关闭营业", ClickBack);
                return;
            }
            if (exchangeItem == null)
            {
                return;
            }
            exchangeWnd.TuanziExchangeItem(exchangeItem);
        }
    }
}
