/*
 * Purchase dialog for one family exchange entry passed as window data. It shows the item's icon,
 * name, time text and material cost, marks whether the player already owns the item, and shows a
 * tip when an item-exchange config lists the same item. The exchange type decides which of the buy
 * and send buttons appear and where. Buy sends the exchange request with the player's own role ID,
 * and send broadcasts the entry so the family shop opens its member list. The exchange response
 * closes the window.
 */
using Common;
using ClientData;
using Common.Messenger;
using System.Linq;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_FamilyShopBuyWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] GameObject m_BtnClose = null;
        [SerializeField] GameObject m_BtnBuy = null;
        [SerializeField] GameObject m_BtnSend = null;
        [SerializeField] UITextureEx m_TexBg = null;
        [SerializeField] UITextureEx m_TexIconBg = null;
        [SerializeField] UITextureEx m_TexIcon = null;
        [SerializeField] UILabel m_ItemName = null;
        [SerializeField] UILabel m_ItemDays = null;
        [SerializeField] UILabel m_ItemCost = null;
        [SerializeField] GameObject m_Own = null;
        [SerializeField] GameObject m_Tips = null;

        /// <summary>
        /// Entry being shown; set on each show and read by both button handlers.
        /// </summary>
        Item_t_family_exchange config;

        protected override UIFlag UIFlag
        {
            get
            {
                return Modules.UI.UIFlag.ui_family_shop_buy;
            }
        }

        public override void InitWndOnAwake()
        {
            // Click handlers are bound before the base awake runs.
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_BtnBuy).onClick = OnClickBuy;
            UIEventListener.Get(m_BtnSend).onClick = OnClickSend;

            base.InitWndOnAwake();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            config = wndData.ExData as Item_t_family_exchange;

            //背景
            m_TexBg.SetMainTexture("CommonTex", "panel_bg_new");
            m_TexIconBg.SetMainTexture("CommonTex", "bg_icon_pink");
            //item
            ClientItemData itemData = ClientItemData.CreateItem(
                config.ExchangeItem.m_nItemID,
                config.ExchangeItem.m_nCount,
                config.ExchangeItem.m_nMatune);

            m_TexIcon.SetMainTexture("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(itemData.ConfigData));
            m_ItemName.text = itemData.ConfigData.f_Name;
            bool isLeft = false;
            // Items with a nonzero SingleID show remaining time through BagWndData_Def; others
            // show mature days through CommonFunc.
            if (0 != itemData.SingleID)
            {
                m_ItemDays.text = BagWndData_Def.GetStringOfLeftTime(itemData.MatureTimestamp, ref isLeft);
            }
            else
            {
                m_ItemDays.text = CommonFunc.GetMatureDaysStr(itemData.MatureTimestamp);
            }
            //货币
            m_ItemCost.text = config.MaterialItem.m_nCount.ToString();
            //拥有
            bool isOwn = CSingleton<ClientItem>.Singleton.GetItemByItemID(itemData.ItemID) != null;
            // The owned marker shows when the bag holds any item with this ID.
            m_Own.SetActive(isOwn);
            //Tips
            bool isShowTip = Config_t_ItemExchange.Singleton.Array.Where(x => config.ExchangeItem.m_nItemID == x.f_ItemID).Count() > 0;
            // The tip shows when at least one item-exchange config entry has the same item ID.
            m_Tips.SetActive(isShowTip);
            //刷新按钮位置
            this.RefreshButtonPos(config.f_ExchangeType);
        }

        public override void RegisterMessage()
    {
        base.RegisterMessage();
        Messenger<bool>.AddListener(ClientFamily.strFamilySendExchangeGiftRes, OnSendExchangeGiftRes);
    }

    public override void RemoveMessage()
    {
        base.RemoveMessage();
        Messenger<bool>.RemoveListener(ClientFamily.strFamilySendExchangeGiftRes, OnSendExchangeGiftRes);
    }

    /// <summary>
    /// Type 0 shows buy alone at x 0, type 1 shows send alone at x 0, and type 2 shows send at x
    /// -136 and buy at x 125, all at y -193; any other value leaves the buttons as they were.
    /// </summary>
    void RefreshButtonPos(byte type)
        {
            switch (type)
            {
                case 0: //隐藏送礼，购买移到正中
                    m_BtnSend.SetActive(false);
                    m_BtnBuy.SetActive(true);
                    m_BtnBuy.transform.localPosition = new UnityEngine.Vector3(0, -193, 0);
                    break;
                case 1: //隐藏购买，送礼移到正中
                    m_BtnSend.SetActive(true);
                    m_BtnBuy.SetActive(false);
                    m_BtnSend.transform.localPosition = new UnityEngine.Vector3(0, -193, 0);
                    break;
                case 2: //全部显示
                    m_BtnSend.SetActive(true);
                    m_BtnBuy.SetActive(true);
                    m_BtnSend.transform.localPosition = new UnityEngine.Vector3(-136, -193, 0);
                    m_BtnBuy.transform.localPosition = new UnityEngine.Vector3(125, -193, 0);
                    break;
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        void OnClickClose(GameObject go)
        {
            Close();
        }

        void OnClickBuy(GameObject go)
        {
            // Request uses the player's own role ID and this entry's exchange ID; the reply
            // arrives in OnSendExchangeGiftRes.
            CSingleton<ClientFamily>.Singleton.SendMsgFamilySendExchangeGift(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, config.f_ExchangeID, true);
        }

        void OnClickSend(GameObject go)
        {
            // UI_FamilyShop listens for this and runs SendFamilyMember, which checks materials and
            // opens the send list.
            Messenger<Item_t_family_exchange>.Broadcast(ClientFamily.strFamilyClickSendMember, config);
        }

        /// <summary>
        /// Shows the success tip only when buyType is true, and closes the window on every
        /// response.
        /// </summary>
        void OnSendExchangeGiftRes(bool buyType)
        {
            if (buyType)
                UIMessageMgr.ShowMessageTips(Localization.Get("购买成功"));
            Close();
        }
    }
}
