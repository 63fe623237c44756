/*
 * Shows one offer of the spirit exchange window: the reward's name, icon, count and expiry, the
 * price in a material item, and any total or weekly purchase limit. Show binds the shop config and
 * the owning UI_SpiritExchangeWnd. Clicks on the cell or its mask select it through the window,
 * the exchange button asks the window to exchange, and the tips button opens item info. When the
 * server's exchange response for this offer arrives through the messenger, the cell redraws its
 * limits and opens the reward window. Hide clears both references, after which clicks and
 * responses are ignored.
 */
using UnityEngine;
using System.Linq;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_Cell_TuanZiExchangeItem : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_ChooseObj;

        [SerializeField]
        private GameObject m_ItemMask;

        [SerializeField]
        private GameObject m_BtnTips;

        [SerializeField]
        private GameObject m_BtnExchange;

        [SerializeField]
        private GameObject m_BtnExchangedObj;

        [SerializeField]
        private GameObject m_BtnUnlock;

        [SerializeField]
        private GameObject m_LimitObj;

        [SerializeField]
        private UILabel m_LabelName;

        [SerializeField]
        private UILabel m_Vaildity;

        [SerializeField]
        private UILabel m_LabelCount;

        [SerializeField]
        private UILabel m_LabelPrice;

        [SerializeField]
        private UITextureEx m_TxIcon;

        [SerializeField]
        private UILabel m_LimitType;

        [SerializeField]
        private UILabel m_LimitCount;

        [SerializeField]
        private UITextureEx m_TxCoin;

        private GameObject m_Obj;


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


        [SerializeField]
        private UILabel m_LabelExchange;

        /// <summary>
        /// Reads exchangeItem directly, so callers check exchangeItem first, as RefreshSelected
        /// does before comparing.
        /// </summary>
        public uint ExchangeID
        {
            get
            {
                return exchangeItem.f_ExchangeID;
            }
        }

        private Item_t_spirit_shop exchangeItem;
        private UI_SpiritExchangeWnd exchangeWnd;

        void Awake()
        {
            // Every cell subscribes to the same response message, and OnExchangeRes filters the
            // responses by exchange ID.
            Messenger<GameMsg_S2C_SpriteShopExchangeItemRes>.AddListener("Str_SpiritNewShopExchangeItemRes", OnExchangeRes);
            UIEventListener.Get(m_BtnTips).onClick = OnClickTips;
            UIEventListener.Get(gameObject).onClick = OnClickSelf;
            UIEventListener.Get(m_BtnExchange).onClick = OnClickExchange;
            // The mask shown over unavailable offers sends clicks to the same selection handler as
            // the cell itself.
            UIEventListener.Get(m_ItemMask).onClick = OnClickSelf;
        }

        void OnDestroy()
        {
            Messenger<GameMsg_S2C_SpriteShopExchangeItemRes>.RemoveListener("Str_SpiritNewShopExchangeItemRes", OnExchangeRes);
        }

        void OnExchangeRes(GameMsg_S2C_SpriteShopExchangeItemRes arg1)
        {
            // Only the offer that was exchanged redraws and opens the reward window, so one
            // response does not open it once for each cell.
            if (exchangeItem != null && arg1.m_nExchangeID == exchangeItem.f_ExchangeID)
            {
                ShowLimitCount();
                UI_ItemRewardWnd.Create(arg1.listRewards, UIFlag.none);
            }
        }

        public void Show(Item_t_spirit_shop exchangeItemConfig, UI_SpiritExchangeWnd wnd)
        {
            // Equipment rewards get a different tips button sprite from other items.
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
            // The price is the material count, and the material's own icon is shown beside it.
            m_LabelPrice.text = exchangeItem.MaterialData.Count.ToString();
            m_LabelCount.text = string.Format("x{0}", exchangeItem.RewardItemData.Count);
            m_Vaildity.text = Common.CommonFunc.GetMatureDaysStr(exchangeItem.RewardItemData.ExpiredTime);         //获取领取过期时间

            var icon = Config_t_item.Singleton.GetConfig(exchangeItem.MaterialData.ItemID).f_IconName;
            m_TxCoin.SetMainTexture("ItemIcon/", icon);                //贝贝币icon

            m_TxIcon.SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(exchangeItem.RewardItemData.ItemID).f_IconName);    //兑换icon

            // Runs last because it reads availability and counts from exchangeItem, which is set
            // above.
            ShowLimitCount();
        }

        /// <summary>
        /// When CanExcharge is false, the button and its label turn grey, the exchanged marker
        /// shows and the mask covers the item. Otherwise the normal colours return and the marker
        /// and mask hide. Also called after each matching exchange response so the counts stay
        /// current.
        /// </summary>
        void ShowLimitCount()
        {
            //星商门锁+我的，兑换数量
            if (!exchangeItem.CanExcharge)
            {
                m_BtnExchangedObj.SetActive(true);
                m_BtnExchange.GetComponent<UISprite>().color = new Color(0, 0, 0, 1f);          //兑换按钮贴图变灰
                m_LabelExchange.effectColor = new Color(0.36078432f, 0.36078432f, 0.36078432f);  //兑换文字变灰色
                m_ItemMask.SetActive(true);  //遮罩开启
            }
            else
            {
                m_BtnExchangedObj.SetActive(false);
                m_BtnExchange.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                m_LabelExchange.effectColor = new Color(0.8980392f, 0.5764706f, 0.23921569f);
                m_ItemMask.SetActive(false);
            }

            // The limit block shows when either limit is non-zero. If both are set, the weekly
            // limit is checked second and overwrites the total; with a total of 5, a weekly limit
            // of 2 and 1 exchange this week, it shows "1/2".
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
            if (exchangeItem.f_WeekLimitedTimes != 0)
            {
                m_LimitType.text = Localization.Get("周限购次数：");
                m_LimitCount.text = string.Format("{0}/{1}", exchangeItem.WeekExchangeCount, exchangeItem.f_WeekLimitedTimes);
            }
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
            // With exchangeItem cleared, the click handlers return early and OnExchangeRes skips
            // this cell.
            exchangeItem = null;
            exchangeWnd = null;
        }

        public void RefreshSelected(uint selectedID)
        {
            // A hidden cell never shows the choose marker, and the null check runs before
            // ExchangeID is read.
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

        void OnClickSelf(GameObject go)
        {
            // Ignores clicks that arrive before Show or after Hide.
            if (exchangeItem == null)
                return;
            exchangeWnd.OnClickTuanZiItemSelf(ExchangeID, exchangeItem.RewardItemData);
        }

        void OnClickTips(GameObject go)
        {
            if (exchangeItem == null)
                return;
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_star_exchange, exchangeItem.RewardItemData, UIFlag.none);
        }

        void OnClickExchange(GameObject go)
        {
            if (exchangeItem == null)
                return;
            exchangeWnd.TuanziExchangeItem(exchangeItem);
        }
    }
}
