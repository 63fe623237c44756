/*
 * Window for renewing one bag item. When shown, it takes the item from the window data's extra
 * payload. Its pay button passes the stored gem price to the player's currency check and purchase
 * flow. The renewal result arrives as a messenger event with a byte code and a string. Listening
 * starts in RegisterMessage and stops in RemoveMessage. The item and goods references last only
 * from OnShowWnd to OnHideWnd.
 */
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_ItemRenewWnd : UIWndBase
    {
        [SerializeField]
        private UILabel m_LabelName;
        [SerializeField]
        private UILabel m_LabelPrice; //价格
        [SerializeField]
        private UILabel m_LblChoose; //选择的期限
        [SerializeField]
        private GameObject m_BtnPopup;
        [SerializeField]
        private UI_PopupList_Renew m_PopupList;
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        private GameObject m_BtnPay;
        
        private ClientItemData m_RenewItem;
        private ClientGoodsData m_GoodsData;
        /// <summary>
        /// Filled once in InitWndOnAwake with three localized term labels, so index 0, 1 and 2
        /// follow the order of those Add calls.
        /// </summary>
        private List<string> strTimeliness = new List<string>();
        /// <summary>
        /// Amount passed, as gem currency, to the currency check when pay is clicked. It stays 0
        /// until something assigns it.
        /// </summary>
        private uint m_CurPrice;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_item_renew;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(m_BtnPay).onClick = OnClickBtnPay;
            UIEventListener.Get(m_BtnPopup).onClick = OnClickOpenPopupList;
            // The popup list calls this with the chosen entry's index whenever the selection
            // changes.
            m_PopupList.onPopupListChange = OnPopupListChange;
            
            // The order of these three adds fixes the index of each term in strTimeliness.
            strTimeliness.Add(Localization.Get("ItemBag_Forever"));
            strTimeliness.Add(Localization.Get("Goods_30Day"));
            strTimeliness.Add(Localization.Get("Goods_7Day"));
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // The event name and handler must match the RemoveListener call exactly, or the
            // handler stays subscribed after the window is removed.
            Messenger<byte, string>.AddListener("MallRenewResHandle", OnMallRenewResHandle);
        }

        /// <summary>
        /// 移除消息
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<byte, string>.RemoveListener("MallRenewResHandle", OnMallRenewResHandle);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            //装备参数获取
            m_RenewItem = (ClientItemData)wndData.ExData;            
        }
        
        //关闭界面触发事件
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Dropping both references on hide means a later show cannot reuse the previous item
            // or goods.
            m_RenewItem = null;
            m_GoodsData = null;
        }

        private void OnPopupListChange(int num)
        {
        }

        /// <summary>
        /// 期限下拉列表按钮监听
        /// </summary>
        /// <param name="go"></param>
        private void OnClickOpenPopupList(GameObject go)
        {
        }

        /// <summary>
        /// 关闭界面按钮监
        /// </summary>
        /// <param name="go"></param>
        private void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// 充值按钮
        /// </summary>
        /// <param name="go"></param>
        private void OnClickBtnPay(GameObject go)
        {
            // The player singleton checks the gem balance against m_CurPrice and decides whether
            // the purchase proceeds.
            CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem, m_CurPrice);
        }

        /// <summary>
        /// 购买续费消息
        /// </summary>
        private void OnMallRenewResHandle(byte res, string resStr)
        {
        }
    }
}
