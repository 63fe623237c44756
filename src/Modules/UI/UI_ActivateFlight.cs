/*
 * Shows a popup that lets the player activate a flight item by spending a configured consumable,
 * or buy more of it when they have too few. CreateUI passes the activation id as the window's
 * extra data. OnShowWnd then reads the consume item and its required count from config and
 * compares that count with the player's stock. The result sets isEnought, which the single button
 * uses to choose between sending an activate request and opening quick-buy. A messenger event for
 * a successful activation swaps the popup to its success panel.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class UI_ActivateFlight : UI_PopupWnd
    {
        [SerializeField]private UITexture txItemIcon;
        [SerializeField]private UILabel lblName;
        [SerializeField]private UILabel lblNeedCount;
        [SerializeField]private UILabel lblBuyorActivate;
        [SerializeField]private UISprite btnActivate;
        [SerializeField] private GameObject activatePanel;
        [SerializeField] private GameObject activatedSuc;
        [SerializeField] private UILabel lblActivatedTips;
        [SerializeField] private GameObject btnCloseActivatedPanel1;
        [SerializeField] private GameObject btnCloseActivatedPanel2;
        
        /// <summary>
        /// Icon loader owned by this window. It is created on show and destroyed on hide, so each
        /// showing loads it again.
        /// </summary>
        private MainImageAssetItem iconAsset;
        private uint activateItemID;
        /// <summary>
        /// Decides the button's action. It stays false unless the full config lookup in OnShowWnd
        /// succeeds and the player has enough.
        /// </summary>
        private bool isEnought;
        private Item_t_activateflying activateConfig;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_activate_flight;
        }

        public static void CreateUI(uint activateID)
        {
            // activateID is boxed as the window's extra data, and OnShowWnd unboxes it back to
            // uint.
            UIManager.ShowUISync(UIFlag.ui_room_common, UIFlag.ui_activate_flight,UIFlag.none,false,activateID);
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            activatedSuc.SetActive(false);
            
            // Both close buttons share one handler, which hides the whole window.
            UIEventListener.Get(btnCloseActivatedPanel1.gameObject).onClick = OnClickCloseActivatedPanel;
            UIEventListener.Get(btnCloseActivatedPanel2.gameObject).onClick = OnClickCloseActivatedPanel;
            UIEventListener.Get(btnActivate.gameObject).onClick = OnClickBtnActivate;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<uint>.AddListener("OnActivatedFlightItemSuc",OnActivateItemSuc);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            // The event name and handler must match the registration exactly, or the listener
            // stays attached after the window closes.
            Messenger<uint>.RemoveListener("OnActivatedFlightItemSuc",OnActivateItemSuc);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Reset on every show, so a missing config or item falls back to the buy path.
            isEnought = false;
            if (wndData.ExData != null)
            {
                // Unboxing needs an exact uint. A boxed int would throw here.
                activateItemID = (uint) wndData.ExData;
                activateConfig = Config_t_activateflying.Singleton.GetConfig(activateItemID);
                if (activateConfig != null)
                {
                    var tempCData = Config_t_item.Singleton.GetConfig(activateConfig.f_Consume);
                    if (tempCData != null)
                    {
                        if(iconAsset == null)
                        {
                            iconAsset = new MainImageAssetItem("ItemIcon/",tempCData.f_IconName);
                            iconAsset.Load(() =>
                            {
                                txItemIcon.mainTexture = iconAsset.TexObject;
                            });
                        }
                        
                        lblName.text = tempCData.f_Name;
                        var nowCount = ClientItem.Singleton.GetItemAllCount(activateConfig.f_Consume);
                        // If the player has 3 and needs 5, the count shows as red "3/5", isEnought
                        // stays false, and the button opens quick-buy. With 5 or more, the count
                        // is green and the button activates.
                        if (nowCount >= activateConfig.f_ConsumeNumber)
                        {
                            lblNeedCount.text = $"[00ff00]{nowCount.ToString()}[-][323232]/{activateConfig.f_ConsumeNumber.ToString()}";
                            lblBuyorActivate.text = Localization.Get("激活");
                            btnActivate.color = Color.white;
                            isEnought = true;
                        }
                        else
                        {
                            lblBuyorActivate.text = Localization.Get("购买");
                            lblNeedCount.text = $"[ff0000]{nowCount.ToString()}[-][323232]/{activateConfig.f_ConsumeNumber.ToString()}";
                            btnActivate.color = Color.white;
                        }
                    }
                }
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Releasing the texture here pairs with the null check in OnShowWnd, so the next show
            // creates a new loader.
            if (iconAsset != null)
            {
                iconAsset.Destroy();
                iconAsset = null;
            }
        }

        private void OnClickBtnActivate(GameObject go)
        {
            if (isEnought)
            {
                // The popup stays open. The server's reply arrives through the
                // OnActivatedFlightItemSuc event.
                ClientPlayer.Singleton.SendMsgActivateFlightItem(activateItemID);
            }
            else
            {
                UI_QuickBuyWnd.QuickBuyExData exdata = new UI_QuickBuyWnd.QuickBuyExData();
                exdata.buyID = 200;
                exdata.buyCount = 1;
                // UIID is passed along with the purchase data when opening the quick-buy window.
                UIManager.ShowUISync(UIFlag.ui_quick_buy,UIFlag.none, exdata, UIID);
            }
        }

        private void OnActivateItemSuc(uint itemID)
        {
            // Replaces the activation controls with the success panel that InitWndOnStart hid.
            activatePanel.SetActive(false);
            activatedSuc.SetActive(true);
            Item_t_item tempIDItem = Config_t_item.Singleton.GetConfig(activateItemID);
            if (tempIDItem != null)
            {
                // The item name comes from the item config looked up by activateItemID.
                lblActivatedTips.text = string.Format(Localization.Get("您已获准{0}的飞行资格，尽情自由翱翔吧！"), tempIDItem.f_Name);
            }
        }

        private void OnClickCloseActivatedPanel(GameObject go)
        {
            // Closes the whole popup, and OnHideWnd then releases the icon.
            UIManager.HideUIWnd(UIID);
        }
    }
}
