/*
 * Drives one goods cell in a shop paid with active points. Init looks up the item and shop rows
 * for an exchange ID and fills the name, icon, price and remaining-count label. A click checks the
 * player's points, asks for confirmation and sends a one-unit exchange request. The server reply
 * arrives through a Messenger event that every cell hears, so each cell compares it with its own
 * curExchangeID before updating its labels and showing the rewards.
 */
using System;
using System.Linq;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network;

namespace Modules.UI
{
    public class UI_Cell_ActiveShopGoods : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_Btn_Exchange;
        [SerializeField]
        private UILabel m_Label_Exchange;
        [SerializeField]
        private UITextureEx m_Tex_Item;
        [SerializeField]
        private UILabel m_Label_Name;
        [SerializeField]
        private UILabel m_Label_Cost;
        [SerializeField]
        private GameObject m_Btn_Tip;
        [SerializeField]
        private GameObject m_Obj_Light;
        [SerializeField]
        private UILabel m_Label_ExchangeTime;
        [SerializeField]
        private GameObject m_Obj_Mask;

        private Item_t_item config;
        private Item_t_active_shop shopConfig;
        private uint curExchangeID;
        private ClientItemData item;

        private void Awake()
        {
            UIEventListener.Get(m_Btn_Exchange).onClick = OnClickExchange;
            UIEventListener.Get(m_Btn_Tip).onClick = OnClickTip;

            // Registered in Awake and removed in OnDestroy under the same event name, so a
            // destroyed cell no longer receives replies.
            Messenger<GameMsg_S2C_ActivityPurchaseShopExchangeRes>.AddListener("Str_ActivePointExchangeRes", OnExchangeRes);
        }

        public void Init(uint exchangeID, uint exchangeTime, ClientItemData _data)
        {
            // Equipment gets its own tip sprite. This is set before the config lookups, so it
            // changes even when Init returns early.
            if (_data.IsEquip())
            {
                m_Btn_Tip.GetComponent<UISprite>().spriteName = "new/btn_tips_new";
            }else
            {
                m_Btn_Tip.GetComponent<UISprite>().spriteName = "new/btn_tips";
            }
        

            curExchangeID = exchangeID;
            item = _data;

            // The same exchange ID keys both tables: the shop row is the first whose f_ItemID
            // matches, and FirstOrDefault yields null when none does.
            shopConfig = Config_t_active_shop.Singleton.Array.Where(x => x.f_ItemID == exchangeID).FirstOrDefault();
            config = Config_t_item.Singleton.GetConfig(exchangeID);

            // If either row is missing, the labels, icon and mask keep whatever they showed
            // before.
            if (shopConfig == null || config == null)
            {
                return;
            }

            m_Label_Name.text = config.f_Name;
            m_Tex_Item.SetMainTexture("ItemIcon/", config.f_IconName);

            transform.GetChild(0).GetComponent<UITextureEx>().SetMainTexture("CommonTex/", "ItemBG_5");
            m_Obj_Light.SetActive(config.f_LightEffect == 1);

            m_Label_Cost.text = shopConfig.f_ActivePrice.ToString();
            // Shows remaining over limit: with f_LimitNum 5 and exchangeTime 2 the label reads
            // 3/5.
            m_Label_ExchangeTime.text = string.Format("{0}/{1}", shopConfig.f_LimitNum - exchangeTime, shopConfig.f_LimitNum);
            m_Label_Exchange.text = exchangeTime >= shopConfig.f_LimitNum ? Localization.Get("已购买") : Localization.Get("购  买");

            // The mask and the bought text use the same test, so both appear once the count
            // reaches the limit.
            m_Obj_Mask.SetActive(exchangeTime >= shopConfig.f_LimitNum);
        }

        private void OnClickExchange(GameObject go)
        {
            // Points are checked before the confirmation box opens. The request itself is built
            // and sent only inside the OK callback, always for a quantity of 1.
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.ActivePoint < shopConfig.f_ActivePrice)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("活跃点不足，无法购买"));
                return;
            }

            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确认购买"), () =>
            {
                var req = new GameMsg_C2S_ActivityPurchaseShopExchange();
                req.m_nExchangeID = curExchangeID;
                req.m_nNumber = 1;

                JallaRa.Network.Utility.CSingleton<ClientActivity>.Singleton.SendExchangeActivityPurchaseShopInfo(req);
            });
        }

        private void OnClickTip(GameObject go)
        {
            if (item != null)
            {
                GeneData d = item.GetGeneData();
                if (d != null && d.geneId == EGeneID.SpiritId)
                {
                    UI_SpiritPreviewWnd.CreateSpiritPreviewWnd((uint)d.gene2rdType, (uint)d.perAddExp);
                }
                else
                {
                    UI_ItemInfoWnd.Create(item);
                }
            }
        }

        private void OnExchangeRes(GameMsg_S2C_ActivityPurchaseShopExchangeRes res)
        {
            if (res.m_nExchangeID == curExchangeID)
            {
                // Uses the server's m_nTotalNumber rather than a local count, so the label follows
                // what the server recorded.
                m_Label_ExchangeTime.text = string.Format("{0}/{1}", shopConfig.f_LimitNum - res.m_nTotalNumber, shopConfig.f_LimitNum);
                UI_ItemRewardWnd.Create(res.m_listExchange, UIFlag.none);
                m_Label_Exchange.text = res.m_nTotalNumber >= shopConfig.f_LimitNum ? Localization.Get("已购买") : Localization.Get("购  买");

                m_Obj_Mask.SetActive(res.m_nTotalNumber >= shopConfig.f_LimitNum);
            }
        }

        private void OnDestroy()
        {
            Messenger<GameMsg_S2C_ActivityPurchaseShopExchangeRes>.RemoveListener("Str_ActivePointExchangeRes", OnExchangeRes);
        }
    }
}
