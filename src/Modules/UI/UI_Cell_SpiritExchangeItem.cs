/*
 * Renders one entry of the spirit exchange shop and routes its clicks to the exchange window. Show
 * fills in the name, price, count, remaining validity, light tag and icon. It then picks one of
 * three looks: locked with an unlock price when bUnlock is true, exchanged with a dark button and
 * grey overlay when bValid is false, or available otherwise. RefreshExchanged, RefreshUnlockState
 * and RefreshSelected update parts of that look in place. Hide drops the item and the window, so
 * every click handler first returns if no item is shown.
 */
using UnityEngine;
using Common;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_SpiritExchangeItem : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_BtnTips;
        [SerializeField]
        private GameObject m_BtnExchange;
        [SerializeField]
        private GameObject m_ChooseObj;

        [SerializeField]
        private GameObject m_BtnUnlock;

        [SerializeField]
        private GameObject m_ExchangedObj; //兑换标签

        [SerializeField]
        private UILabel m_LabelName;
        [SerializeField]
        private UILabel m_Vaildity;
        [SerializeField]
        private UILabel m_LabelCount;
        [SerializeField]
        private UILabel m_LabelPrice;
        [SerializeField]
        private UITexture m_TxIcon;

        [SerializeField]
        private GameObject m_LightTagObj;

        [SerializeField]
        private GameObject lockRoot;
        [SerializeField]
        private UILabel lblUnlockPrice;

        [SerializeField]
        private UISprite m_SpriteItemLabel;

        [SerializeField]
        private GameObject m_BgGrew;

        [SerializeField]
        private UILabel m_LabelExchange;

        private GameObject m_Obj = null;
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

        private MainImageAssetItem m_IconElem = null;

        private ClientSpiritExchangeItem exchangeItem = null;
        private UI_SpiritExchangeWnd exchangeWnd;

        /// <summary>
        /// Reads straight from exchangeItem, so callers check that it is set first, as
        /// RefreshSelected and RefreshUnlockState do.
        /// </summary>
        public ushort ExchangeID
        {
            get { return exchangeItem.exchangeID; }
        }
        void Awake()
        {
            UIEventListener.Get(m_BtnTips).onClick = OnClickTips;
            // Both the cell itself and the grey overlay select the entry, so a click still
            // registers when the overlay covers the cell.
            UIEventListener.Get(gameObject).onClick = OnClickSelf;
            UIEventListener.Get(m_BtnExchange).onClick = OnClickExchange;
            UIEventListener.Get(m_BtnUnlock).onClick = OnClickUnlock;
            UIEventListener.Get(m_BgGrew).onClick = OnClickSelf;
        }

        public void Show(ClientSpiritExchangeItem exchangeItem, UI_SpiritExchangeWnd wnd)
        {
            // Equipment items get a different tips button sprite from all other items.
            if (exchangeItem.itemData.IsEquip())
            {
                m_BtnTips.GetComponent<UISprite>().spriteName = "new/btn_tips_new";
            }
            else
            {
                m_BtnTips.GetComponent<UISprite>().spriteName = "new/btn_tips_2";
            }

            exchangeWnd = wnd;
            cachedGameObject.SetActive(true);

            this.exchangeItem = exchangeItem;
            m_LabelName.text = exchangeItem.itemData.ConfigData.f_Name;
            m_LabelPrice.text = exchangeItem.exchangePrice.ToString();
            // Shown as "x" followed by the count, for example "x5".
            m_LabelCount.text = string.Format("x{0}", exchangeItem.exchangeCount.ToString());
            m_Vaildity.text = CommonFunc.GetMatureDaysStr(exchangeItem.itemData.MatureTimestamp);
            
            //默认情况为白色
            if (m_SpriteItemLabel)
            {
                m_SpriteItemLabel.spriteName = "itemLevel_0";
            }

            // The light tag appears for any nonzero f_LightEffect.
            if (exchangeItem.itemData.ConfigData.f_LightEffect != 0)
            {
                m_LightTagObj.SetActive(true);
            }
            else
            {
                m_LightTagObj.SetActive(false);
            }


            // When bUnlock is true, the lock layer with the unlock price is shown and the
            // exchanged tag is hidden. Only when bUnlock is false does bValid choose between the
            // exchanged look and the available look.
            if (!exchangeItem.bUnlock)
            {
                lockRoot.SetActive(false);
                
                if (!exchangeItem.bValid) //已兑换
                {
                    // The dark button, grey label outline and grey overlay mark an entry that can
                    // no longer be exchanged.
                    m_BtnExchange.GetComponent<UISprite>().color = new Color(0f/255f,0f/255f,0f/255f,1f);
                    m_LabelExchange.effectColor = new Color(92f/255f,92f/255f,92f/255f);
                    m_BgGrew.SetActive(true); 
                    m_ExchangedObj.SetActive(true);
                }
                else
                {
                    m_BtnExchange.GetComponent<UISprite>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
                    m_LabelExchange.effectColor = new Color(229f / 255f, 147f / 255f, 61f / 255f);
                    m_BgGrew.SetActive(false); 
                    m_ExchangedObj.SetActive(false);
                }
            }
            else
            {
                lockRoot.SetActive(true);
                m_ExchangedObj.SetActive(false);
                lblUnlockPrice.text = exchangeItem.unlockPrice.ToString();
            }

            // Releases the previous icon before starting a new load, because cells are reused
            // across Show calls.
            ClearTxIcon();
            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(exchangeItem.itemData.ConfigData), true, false);
            m_IconElem.Load(() =>
            {
                m_TxIcon.mainTexture = m_IconElem.TexObject;
            });
        }

        public void HideChooseObj()
        {
            m_ChooseObj.SetActive(false);
        }

        public void Hide()
        {
            ClearTxIcon();
            cachedGameObject.SetActive(false);
            exchangeItem = null;
            exchangeWnd = null;
        }

        /// <summary>
        /// When the item is still valid, only the overlay and the tag are hidden; the button and
        /// label colours keep whatever was last set.
        /// </summary>
        public void RefreshExchanged()
        {
            if (exchangeItem != null && !exchangeItem.bValid)
            {
                m_BtnExchange.GetComponent<UISprite>().color = new Color(0f / 255f, 0f / 255f, 0f / 255f, 1f);
                m_LabelExchange.effectColor = new Color(92f/255f,92f/255f,92f/255f);
                m_BgGrew.SetActive(true); 
                m_ExchangedObj.SetActive(true);
            }
            else
            {
                m_BgGrew.SetActive(false);
                m_ExchangedObj.SetActive(false);
            }
        }

        /// <summary>
        /// Acts only on a matching ID. It updates the lock layer and the exchanged tag, but leaves
        /// the button colours and the grey overlay as they are.
        /// </summary>
        public void RefreshUnlockState(ushort exchangeItemID)
        {
            if (exchangeItem != null)
            {
                if (exchangeItemID == ExchangeID)
                {
                    if (!exchangeItem.bUnlock)
                    {
                        lockRoot.SetActive(false);

                        if (!exchangeItem.bValid) //已兑换
                        {
                            m_ExchangedObj.SetActive(true);
                        }
                        else
                        {
                            m_ExchangedObj.SetActive(false);
                        }
                    }
                    else
                    {
                        lockRoot.SetActive(true);
                        m_ExchangedObj.SetActive(false);
                        lblUnlockPrice.text = exchangeItem.unlockPrice.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the choose marker only on the entry whose ID matches; all other entries, and empty
        /// cells, hide it.
        /// </summary>
        public void RefreshSelected(ushort selectedID)
        {
            if (exchangeItem != null && ExchangeID == selectedID)
            {
                m_ChooseObj.SetActive(true);
            }
            else
            {
                m_ChooseObj.SetActive(false);
            }
        }

        /// <summary>
        /// Releases the loaded icon if the cell is destroyed while still showing an item.
        /// </summary>
        void OnDestroy()
        {
            ClearTxIcon();
        }

        private void ClearTxIcon()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
        }

        private void OnClickSelf(GameObject go)
        {
            if (exchangeItem == null)
            {
                return;
            }

            exchangeWnd.OnClickItemSelf(ExchangeID, exchangeItem.itemData);
        }

        private void OnClickTips(GameObject go)
        {
            if (exchangeItem == null)
            {
                return;
            }
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_star_exchange, exchangeItem.itemData, UIFlag.none);
        }

        private void OnClickExchange(GameObject go)
        {
            // Entries already exchanged ignore the exchange button.
            if (exchangeItem == null || !exchangeItem.bValid)
            {
                return;
            }

            exchangeWnd.ExchangeItem(exchangeItem.exchangeID,exchangeItem.exchangePrice);
        }

        private void OnClickUnlock(GameObject go)
        {
            if (exchangeItem == null)
            {
                return;
            }

            // The exchange price is passed to the window along with the unlock price.
            exchangeWnd.UnlockExchangeItem(exchangeItem.exchangeID, exchangeItem.unlockPrice, exchangeItem.exchangePrice);
        }
    }
}
