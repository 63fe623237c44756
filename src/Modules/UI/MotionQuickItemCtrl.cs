/*
 * Builds one item row in the quick motion window and handles its clicks. InitUI fills the row from
 * a ClientItemData and picks one of three states: an equip/unequip button, a priced buy button, or
 * a blacked-out not-for-sale state. The icon texture arrives later, through an asset load
 * callback. Start wires the click handlers and joins the TrackChooseHandle broadcast, which keeps
 * only the last clicked row highlighted. The buy button acts at most once per InitUI call: it
 * either passes the item to UI_QuickMotionWnd.JudgeUseCard or opens the quick buy window after a
 * short delay.
 */
using ClientData;
using Common;
using Common.Messenger;
using UIAnimation.Actions;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class MotionQuickItemCtrl : MonoBehaviour
    {
        [SerializeField] private UISprite itemBgSpr;
        [SerializeField] private UILabel nameLbl;
        [SerializeField] private UITexture icomTex;
        [SerializeField] private GameObject canMoveFlagGo;
        [SerializeField] private GameObject buyBtnGo;
        [SerializeField] private UILabel buyLbl;
        [SerializeField] private UILabel buyLbl2;
        [SerializeField] private UISprite moneyTypeSpr;
        [SerializeField] private GameObject fromBtnGo;
        [SerializeField] private GameObject tagFlight;
        
        /// <summary>
        /// Index 1 is the button for an owned, unequipped item; index 0 is used for equipped items
        /// and for unowned items that have a mall entry.
        /// </summary>
        private string[] btnNameArray = new string[2]
        {
            "new/btn_orange",
            "new/btn_jump"
        };
        /// <summary>
        /// Index 0 marks the selected row and index 1 the normal border; onClickSelfAnything and
        /// onChooseChanged switch between them.
        /// </summary>
        private string[] borderNameArray = new string[2]
        {
        "bg_item",
        "bg_item_blue"
        };

        /// <summary>
        /// Outline colours of buyLbl2: loadColor while the owned item is equipped, unloadColor
        /// while it is owned but not equipped.
        /// </summary>
        private Color32 loadColor = new Color32(226, 156, 68, 255);
        private Color32 unloadColor = new Color32(64, 169, 225, 255);

        private ClientItemData currItemData;
        private UI_QuickMotionWnd actionWnd;

        private bool isHave = false;
        private bool isOnSale = true;
        /// <summary>
        /// The row must be filled here before any buy click can act, because this is the only place
        /// that sets clickProtect to true.
        /// </summary>
        public void InitUI(ClientItemData cfg, bool ishave, UI_QuickMotionWnd wnd)
        {
            currItemData = cfg;
            actionWnd = wnd;
            isHave = ishave;
            buyBtnGo.SetActive(true);
            fromBtnGo.SetActive(true);
            tagFlight.SetActive(false);
            canMoveFlagGo.SetActive(false);
            isOnSale = true;    //一开始就默认可售卖，但是如果是拥有的道具，则不使用这个变量。
            nameLbl.text = currItemData.ConfigData.f_Name;

            // An owned item shows only buyLbl2 with the equip text; an unowned item shows the
            // price label and the currency sprite.
            moneyTypeSpr.gameObject.SetActive(!ishave);
            buyLbl.gameObject.SetActive(!ishave);
            buyLbl2.gameObject.SetActive(ishave);

            itemBgSpr.spriteName = borderNameArray[1];
            buyBtnGo.GetComponent<UISprite>().color = Color.white;

            if (ishave)
            {
                buyBtnGo.GetComponent<UISprite>().spriteName = btnNameArray[1];
                if (cfg.IsEquiped)
                {
                    itemBgSpr.spriteName = borderNameArray[1];
                    buyBtnGo.GetComponent<UISprite>().spriteName = btnNameArray[0];
                    buyLbl2.text = Localization.Get("卸下");
                    buyLbl2.effectColor = loadColor;
                }
                else
                {
                    buyLbl2.text = Localization.Get("穿戴");
                    buyLbl2.effectColor = unloadColor;
                }
            }
            else
            {
                var buyCfg = CSingleton<ClientMall>.Singleton.GetGoodsByID(cfg.ItemID);
                if (buyCfg == null)
                {
                    // With no mall entry the method stops here, so the icon is not loaded, the row
                    // is not activated and clickProtect keeps its previous value.
                    Debug.LogError("未读取到商城表中的物品配置,物品id:" + cfg.ItemID);
                    return;
                }
                buyBtnGo.GetComponent<UISprite>().spriteName = btnNameArray[0];
                // Any price of 9999 or more counts as not for sale. For example, 9999 gives the
                // black button and sets isOnSale to false, so ClickBuyBtn stops early; 9998 would
                // simply show "9998" in buyLbl.
                if (buyCfg.FirstPrice.CurrentPrice >= 9999)
                {
                    buyBtnGo.GetComponent<UISprite>().color = Color.black;

                    buyLbl.gameObject.SetActive(false);
                    buyLbl2.gameObject.SetActive(true);
                    moneyTypeSpr.gameObject.SetActive(false);
                    buyLbl2.effectColor = Color.black;
                    buyLbl2.text = Localization.Get("非卖品");
                    isOnSale = false;
                }
                else
                {
                    buyLbl.text = buyCfg.FirstPrice.CurrentPrice.ToString();
                }
            }

            var iconName = CSingleton<ClientItem>.Singleton.GetItemIconName(cfg.ConfigData);
            // The icon loads asynchronously and the texture is set only when the callback runs, so
            // the row can appear without an icon for a moment; Clear releases this asset.
            m_IconElem = new MainImageAssetItem("ItemIcon/", iconName);

            m_IconElem.Load(() => {
                icomTex.mainTexture = m_IconElem.TexObject;
            });

            this.gameObject.SetActive(true);

            clickProtect = true;
        }

        /// <summary>
        /// Handlers and the listener are registered once per object, and islistened records this
        /// for OnDestroy.
        /// </summary>
        void Start()
        {
            UIEventListener.Get(buyBtnGo).onClick = ClickBuyBtn;
            UIEventListener.Get(fromBtnGo).onClick = ClickFromBtn;
            UIEventListener.Get(itemBgSpr.gameObject).onClick = onClickSelfAnything;
            Messenger.AddListener(ClientRoom.TrackChooseHandle, onChooseChanged);
            islistened = true;
        }

        bool clickProtect;
        private void ClickBuyBtn(GameObject go)
        {
            // The window is hidden and the row selected before any check, so even a not-for-sale
            // click closes the panel and moves the highlight.
            if (null != actionWnd)
                actionWnd.HidePanel();
            onClickSelfAnything();
            //道具不能出售时，直接溜，这里不得播特效，所以就不让买无效道具咯~
            if (!isOnSale)
                return;
            if (!clickProtect)
                return;
            // Any click after this one is ignored until the next InitUI, so JudgeUseCard or the
            // buy window fires at most once per fill.
            clickProtect = false;
            if (isHave)
            {
                if (currItemData.IsEquiped)
                {
                    buyLbl2.text = Localization.Get("卸下");
                    buyLbl2.effectColor = loadColor;
                }
                UI_QuickMotionWnd.JudgeUseCard(currItemData);
            }
            else
            {
                // Invoke finds ShowMallUI by this name string, so renaming the method without
                // changing the string silently stops the buy window from opening.
                Invoke("ShowMallUI", 0.4f);               
            }
        }
        private void ShowMallUI()
        {
            // This runs 0.4 s after the click, so the item is checked again before use.
            if (currItemData != null)
            {
                UI_QuickBuyWnd.QuickBuyExData data = new UI_QuickBuyWnd.QuickBuyExData();
                data.buyID = currItemData.ItemID;
                data.buyCount = 1;
                data.fromType = UI_QuickBuyWnd.QuickBuyExData.eFromType.Track;
                UIManager.ShowUISync(UIFlag.ui_quick_buy, data);
            }
        }

        private void ClickFromBtn(GameObject go)
        {
            onClickSelfAnything();
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_bag, true, currItemData, UIFlag.none);
        }

        void onClickSelfAnything(GameObject go=null)
        {
            // The flag is set before the broadcast: if this row's own onChooseChanged receives it,
            // that call only clears the flag and does not drop the highlight, which is applied
            // after the broadcast.
            chooseJudge = true;
            Messenger.Broadcast(ClientRoom.TrackChooseHandle);
            itemBgSpr.spriteName = borderNameArray[0];
        }
        bool chooseJudge = false;
        void onChooseChanged()
        {
            if (chooseJudge)
            {
                chooseJudge = false;
                return;
            }
            // Every row that did not start the broadcast falls back to the normal border.
            itemBgSpr.spriteName = borderNameArray[1];
        }
        MainImageAssetItem m_IconElem;

        /// <summary>
        /// Releases the icon asset; a second call finds m_IconElem null and does nothing.
        /// </summary>
        public void Clear()
        {
            if (null != m_IconElem)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                icomTex.mainTexture = null;
            }
        }
        bool islistened = false;
        void OnDestroy()
        {
            // islistened is true only once Start has run; a row destroyed before starting never
            // subscribed, so it removes nothing.
            if(islistened)
                Messenger.RemoveListener(ClientRoom.TrackChooseHandle, onChooseChanged);
        }
    }
}
