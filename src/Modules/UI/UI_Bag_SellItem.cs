/*
 * A sell-quantity panel on the bag screen. ShowUI loads an item's name and icon, resets the count
 * to 1 and subscribes to the "OnSellItemRes" message. The min, max, minus and plus buttons keep
 * the count between 1 and the stack size, and each change refreshes the count and total labels.
 * Selling shows a wait indicator and sends the request. The response handler clears the wait
 * indicator and hides the panel, which also unsubscribes and frees the icon.
 */
using Common;
using ClientData;
using UnityEngine;
using UnityEngine.EventSystems;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Bag_SellItem : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_ObjRoot;

        [SerializeField]
        private GameObject m_BtnClose;

        [SerializeField]
        private GameObject m_BtnSell;

        [SerializeField]
        private UITexture m_TxIcon;

        [SerializeField]
        private GameObject m_BtnMin;

        [SerializeField]
        private GameObject m_BtnMax;

        [SerializeField]
        private GameObject m_BtnSubtract;

        [SerializeField]
        private GameObject m_BtnAdd;

        [SerializeField]
        private UISprite m_SpriteSellCurrency;

        [SerializeField]
        private UILabel m_LabelSellCount;

        [SerializeField]
        private UILabel m_LabelSellPrice;

        [SerializeField]
        private UILabel m_LabelItemName;

        /// <summary>
        /// Quantity to sell; the button handlers keep it in the range 1..m_MaxCount.
        /// </summary>
        private uint m_CurCount = 1;

        /// <summary>
        /// Stack size of the item, taken from ClientItemData.Count when the panel opens.
        /// </summary>
        private uint m_MaxCount = 1;

        //物品单价
        private uint m_UnitPrice;

        private uint m_ItemID;

        private MainImageAssetItem m_IconElem;

        private void Awake()
        {
            UIEventListener.Get(this.m_BtnMin).onClick = OnClickMin;
            UIEventListener.Get(this.m_BtnMax).onClick = OnClickMax;
            UIEventListener.Get(this.m_BtnSubtract).onClick = OnClickSubtractOne;
            UIEventListener.Get(this.m_BtnAdd).onClick = OnClickAddOne;
            UIEventListener.Get(this.m_BtnSell).onClick = OnClickSellItem;
            UIEventListener.Get(this.m_BtnClose).onClick = OnClickClose;
        }

        /// <summary>
        /// Must be paired with HideUI: each call adds another listener, and HideUI removes one only
        /// while m_ObjRoot is active.
        /// </summary>
        public void ShowUI(ClientItemData itemData)
        {
            m_ItemID = itemData.ItemID;

            m_CurCount = 1;
            m_MaxCount = itemData.Count;
            
            m_LabelItemName.text = itemData.ConfigData.f_Name;
            RefreshLabelPrice();

            Common.Messenger.Messenger<byte>.AddListener("OnSellItemRes", OnSellItemResHandle);

            // Any icon from an earlier item is released before the new load starts, so the texture
            // slot never holds a stale icon once loading finishes.
            ClearTxIcon();
            m_IconElem = new MainImageAssetItem("ItemIcon/", JallaRa.Network.Utility.CSingleton<ClientItem>.Singleton.GetItemIconName(itemData.ConfigData), true, false);
            m_IconElem.Load(delegate ()
            {
                m_TxIcon.mainTexture = m_IconElem.TexObject;
            });

            m_ObjRoot.SetActive(true);
        }

        public void HideUI()
        {
            // The listener is removed only when the root was active; this assumes ShowUI, which
            // activates the root, is what added it.
            if (m_ObjRoot.activeSelf)
            {
                m_ObjRoot.SetActive(false);

                Common.Messenger.Messenger<byte>.RemoveListener("OnSellItemRes", OnSellItemResHandle);
            }

            ClearTxIcon();
        }

        private void OnDestroy()
        {
            ClearTxIcon();
        }

        /// <summary>
        /// Releases the loaded icon asset and empties the texture. Safe to call twice, because the
        /// null check makes later calls do nothing.
        /// </summary>
        private void ClearTxIcon()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;

                m_TxIcon.mainTexture = null;
            }
        }

        /// <summary>
        /// Total is count × unit price in uint arithmetic; for example 3 items at 25 shows "75".
        /// </summary>
        private void RefreshLabelPrice()
        {
            m_LabelSellCount.text = m_CurCount.ToString();  
            m_LabelSellPrice.text = (m_CurCount * m_UnitPrice).ToString();
        }

        private void OnClickMin(GameObject go)
        {
            // These early returns skip the label refresh when the count is already at the limit
            // the button moves toward.
            if (m_CurCount == 1)
            {
                return;
            }

            m_CurCount = 1;
            RefreshLabelPrice();
        }

        private void OnClickMax(GameObject go)
        {
            if (m_CurCount == m_MaxCount)
            {
                return;
            }

            m_CurCount = m_MaxCount;
            RefreshLabelPrice();
        }

        private void OnClickSubtractOne(GameObject go)
        {
            if (m_CurCount == 1)
            {
                return;
            }

            m_CurCount--;
            RefreshLabelPrice();
        }

        private void OnClickAddOne(GameObject go)
        {
            if (m_CurCount == m_MaxCount)
            {
                return;
            }

            m_CurCount++;
            RefreshLabelPrice();
        }

        /// <summary>
        /// The wait indicator stays up until OnSellItemResHandle receives a response.
        /// </summary>
        private void OnClickSellItem(GameObject go)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            CSingleton<ClientItem>.Singleton.SellItem(m_ItemID, m_CurCount);
        }

        private void OnClickClose(GameObject go)
        {
            HideUI();
        }
        
        /// <summary>
        /// The result byte is not inspected: any response clears the wait indicator and hides the
        /// panel.
        /// </summary>
        private void OnSellItemResHandle(byte res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            HideUI();
        }
    }
}
