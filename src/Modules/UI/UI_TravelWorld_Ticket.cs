/*
 * Shows one ticket of a travel world scene with a button that either activates or buys it,
 * depending on whether the player owns any of that item. Activating asks for confirmation and then
 * sends a use request for the scene; buying opens the quick buy window. Both paths call Reset
 * again when they finish, so after a purchase the same widget switches to the activate button.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_TravelWorld_Ticket : UI_BaseWidget
    {
        [SerializeField] UILabel Title;
        [SerializeField] UILabel Price;
        [SerializeField] UISprite Gem;
        [SerializeField] GameObject BtnBuyOrActive;
        [SerializeField] UISprite BtnSprite;
        [SerializeField] UILabel BtnText;

        [SerializeField] UITexture Icon;

        private MainImageAssetItem m_imageAsset = null;

        public void Reset(GameHelper.RewardItem ticket, int index, uint sceneID)
        {
            Item_t_item item = Config_t_item.Singleton.configDic[ticket.ItemID];
            Title.text = item.f_Name;

            var goods = CSingleton<ClientMall>.Singleton.GetGoodsByID(ticket.ItemID);

            // The icon loads asynchronously and is assigned in the callback; HideUI destroys the
            // asset.
            m_imageAsset = new MainImageAssetItem("ItemIcon/", item.f_IconName);
            m_imageAsset.Load(() =>
            {
                Icon.mainTexture = m_imageAsset.TexObject;
            });

            // Owning none of the item selects the buy button; owning at least one selects the
            // activate button.
            bool buyButton = CSingleton<ClientItem>.Singleton.GetItemAllCount(ticket.ItemID) == 0;
            if (!buyButton)
            {
                BtnText.text = Localization.Get("激活");
                BtnSprite.spriteName = "new/bg_btn_1";
                // The index picks the ticket sprite, so index 2 gives "ticket_2". The price label
                // then shows the required count as "x" followed by the count.
                Gem.spriteName = "ticket_" + index;
                Price.text = "x" + ticket.ItemCount;
                UIEventListener.Get(BtnBuyOrActive).onClick = (go) =>
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("你确定要使用一张{0}进行激活吗？"), item.f_Name),
                        () =>
                        {
                            CSingleton<ClientWorld>.Singleton.SendMsg_UseTicket(sceneID, ticket.ItemID, () =>
                            {
                                Reset(ticket, index, sceneID);
                            });
                        });
                };
            }
            else
            {
                // Without mall goods for the item, the error is logged and the method returns,
                // leaving the button text, price and click handler as they were.
                if (goods == null)
                {
                    Debug.LogError("Good data is NULL,Please Check: " + ticket.ItemID);
                    return;
                }
                BtnText.text = Localization.Get("购买");
                BtnSprite.spriteName = "new/bg_btn_2";
                uint price = goods.FirstPrice.CurrentPrice;
                Price.text = price.ToString();
                Gem.spriteName = BagWndData_Def.GetUICurrencySpriteName(goods.CurrencyType);
                UIEventListener.Get(BtnBuyOrActive).onClick = (go) =>
                {
                    BuyGoods(ticket, index, sceneID);
                };
            }
            // Resizes the gem sprite to the size of whichever sprite was just set.
            Gem.MakePixelPerfect(); 
        }

        private void BuyGoods(GameHelper.RewardItem ticket, int index, uint sceneID)
        {
            UI_QuickBuyWnd.CreateWnd(ticket.ItemID, 1, () =>
            {
                Reset(ticket, index, sceneID);
            }, true);
        }

        public void HideUI()
        {
            if (m_imageAsset != null)
            {
                m_imageAsset.Destroy();
                m_imageAsset = null;
            }
            this.Icon = null;
        }
    }
}
