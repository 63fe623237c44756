/*
 * Keeps a top-of-screen currency bar in step with the player's balances and sends its buy buttons
 * to the matching purchase windows. Awake wires each buy button to a click handler. OnEnable
 * subscribes the refresh handlers to Messenger events and then calls them once so the labels start
 * with current values, and OnDisable removes the subscriptions. Most refresh handlers read a count
 * from ClientPlayer.RoleInfo or from ClientItem by consume-item type, format it with
 * CommonFunc.GetCurrencyStrNumb and write it into a label, skipping labels left unassigned in the
 * inspector.
 */
using Common;
using Common.Messenger;
using ClientData;
using System;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using XLua;

namespace Modules.UI
{
    /// <summary>
    /// 顶部资源模块
    /// </summary>
    public class UI_CommonCurrency : MonoBehaviour
    {
        /// <summary>
        /// Returns the label's parent object rather than the label, so callers can show, hide or
        /// position the whole gold-star group. m_Label_GoldStar must be assigned, or reading this
        /// throws.
        /// </summary>
        public GameObject ObjGoldStar
        {
            get
            {
                return m_Label_GoldStar.transform.parent.gameObject;
            }
        }

        /// <summary>
        /// Same pattern as ObjGoldStar: the parent of the gem-star label, which therefore must be
        /// assigned.
        /// </summary>
        public GameObject ObjGemStar
        {
            get
            {
                return m_Label_GemStar.transform.parent.gameObject;
            }
        }

        public GameObject BtnClose { get { return m_btnClose; } }

        /// <summary>
        /// These accessors also hand out the parent object of a label, so each one needs its label
        /// assigned in the inspector.
        /// </summary>
        public GameObject ObjSakuraCoin { get { return m_Label_SakuraCoin.transform.parent.gameObject; } }

        public GameObject ObjRainbowCoin { get { return m_Label_RainbowCoin.transform.parent.gameObject; } }

        public GameObject KeyCoin { get { return m_Label_Illistration.transform.parent.gameObject; } }

        public GameObject IdolEnergy
        {
            get { return m_Label_IdolEnergy.transform.parent.gameObject; }
        }

        public UISprite SpriteIcon { get { return m_SpriteIcon; } }
        public UILabel LabelDes { get { return m_LabelDes; } }

        /// <summary>
        /// Looked up by path on every read, not cached. Transform.Find returns null if the
        /// hierarchy has no object at that path, so callers should check the result.
        /// </summary>
        public Transform CurrencyRoot
        {

            get
            {
                return transform.Find("Panel_20/Anchor_TR/CurrencyRoot");
            }
        }

        /// <summary>
        /// Buy buttons set in the inspector. Awake checks every one except m_BtnBuyGem for null
        /// before wiring it, so a bar without a given button simply has no handler for it.
        /// </summary>
        [SerializeField]
        private GameObject m_BtnBuyGem;
        [SerializeField]
        private GameObject m_BtnBuyCourtyard;
        [SerializeField]
        private GameObject m_BtnBuyGold;
        [SerializeField]
        private GameObject m_BtnBuyApt;
        [SerializeField]
        private GameObject m_Btn_BuyGemStar;
        [SerializeField]
        private GameObject m_Btn_BuyIdolEnergy;
        [SerializeField]
        private GameObject m_Btn_BuyRedGem;
        [SerializeField]
        private GameObject m_Btn_BuySirenCoin;
        [SerializeField]
        private GameObject m_Btn_BuySpiritEgg;
        [SerializeField]
        GameObject m_Btn_BuySpiritPower;

        /// <summary>
        /// Count labels, one per currency or item. Refresh handlers skip a label that is null,
        /// except OnRefreshGem, which writes m_Label_Gem unconditionally.
        /// </summary>
        [SerializeField]
        private UILabel m_Label_Gold;
        [SerializeField]
        private UILabel m_LabelCourtyard;
        [SerializeField]
        private UILabel m_Label_Gem;
        [SerializeField]
        private UILabel m_Label_PT;
        [SerializeField]
        private UILabel m_Label_Illistration;
        [SerializeField]
        private UILabel m_Label_Apt;
        /// <summary>
        /// Used only from RefreshAptCountDown, which runs only when m_Label_Apt is assigned; in
        /// that case this must be assigned too.
        /// </summary>
        [SerializeField]
        private UI_LabelCountDown m_AptCountDown;
        [SerializeField]
        private UILabel m_Label_Star;
        [SerializeField]
        private UILabel m_Label_GoldStar;
        [SerializeField]
        private UILabel m_Label_GemStar;
        [SerializeField]
        private UILabel m_Label_Integral;
        [SerializeField]
        private UILabel m_Label_SpiritExchange;
        [SerializeField]
        private UILabel m_Label_DanceGroupCoin;
        [SerializeField]
        private UILabel m_Label_DanceGroupHightCoin;
        [SerializeField]
        private UILabel m_Label_SpiritBall;
        [SerializeField]
        private UILabel m_Label_WishSpriteCoin;
        [SerializeField]
        private UILabel m_Label_WishAngelCoin;
        [SerializeField]
        private UILabel m_Label_SpriteHatchCoin;
        [SerializeField]
        private UILabel m_Label_IdolCoin;
        [SerializeField]
        private UILabel m_Label_LoveTreeCoin;
        [SerializeField]
        private UILabel m_Label_SakuraCoin;
        [SerializeField]
        private UILabel m_Label_RainbowCoin;
        [SerializeField]
        private UILabel m_Label_IdolEnergy;
        [SerializeField]
        private UILabel m_Label_Family;
        [SerializeField]
        private UILabel m_Label_FishMeat;
        [SerializeField]
        private UILabel m_Label_SirenCoin;
        [SerializeField]
        private UILabel m_Label_TheCrystalSource;
        

        [SerializeField]
        private GameObject m_btnClose; // 关闭按钮

        [SerializeField]
        UISprite m_SpriteIcon;

        [SerializeField]
        UILabel m_LabelDes;

        /// <summary>
        /// Shows the count of item 91, the same item ShowBuyRedGem offers for purchase.
        /// </summary>
        [SerializeField]
        UILabel m_LabelRedGem;

        /// <summary>
        /// Filled from ClientSpirit.SpiritTrainerInfo, which may first have to be requested from
        /// the server (see OnRefreshSpiritPower).
        /// </summary>
        [SerializeField]
        UILabel m_LabelSpiritPower;

        [SerializeField]
        private UILabel m_Label_PrayCoin;

        /// <summary>
        /// Invoked after each courtyard refresh, whether or not m_LabelCourtyard is assigned, so
        /// outside code can react to courtyard balance changes.
        /// </summary>
        public System.Action CourtyardAction;

        /// <summary>
        /// Cache for ClickBuySirenCoin. The activity row and its dates stay set from the last click
        /// that found the row; before any row is found, both dates are DateTime.MinValue.
        /// </summary>
        Item_t_activity _activityConfig;
        DateTime beginDate;
        DateTime endDate;
        /// <summary>
        /// Runs once, before the first OnEnable, so click handlers are attached only once however
        /// often the bar is shown and hidden.
        /// </summary>
        void Awake()
        {
            // Attached without a null check: m_BtnBuyGem must be assigned in the inspector.
            UIEventListener.Get(m_BtnBuyGem).onClick = ClickBuyGem;
            if (m_BtnBuyGold != null)
            {
                UIEventListener.Get(m_BtnBuyGold).onClick = ClickBuyGold;
            }
            if (m_BtnBuyCourtyard != null)
            {
                UIEventListener.Get(m_BtnBuyCourtyard).onClick = ClickBuyCurrency;
            }
            if (m_BtnBuyApt != null)
            {
                UIEventListener.Get(m_BtnBuyApt).onClick = ClickBuyApt;
            }
            if (m_Btn_BuyGemStar != null)
            {
                UIEventListener.Get(m_Btn_BuyGemStar).onClick = ClickBuyGemStar;
            }
            if (m_Btn_BuyIdolEnergy != null)
            {
                UIEventListener.Get(m_Btn_BuyIdolEnergy).onClick = ClickBuyIdolEnergy;
            }
            if (m_Btn_BuyRedGem != null)
            {
                UIEventListener.Get(m_Btn_BuyRedGem).onClick = ClickBuyRedGem;
            }
            if (m_Btn_BuySirenCoin != null)
            {
                UIEventListener.Get(m_Btn_BuySirenCoin).onClick = ClickBuySirenCoin;
            }
            if(m_Btn_BuySpiritEgg != null)
            {
                UIEventListener.Get(m_Btn_BuySpiritEgg).onClick = ClickBuySpiritEgg;
            }
            if(m_Btn_BuySpiritPower != null)
            {
                UIEventListener.Get(m_Btn_BuySpiritPower).onClick = ClickBuySpiritPower;
            }
            // m_Btn_BuyPray is declared further down beside its click handler; it is still a
            // serialized field set before Awake.
            if (m_Btn_BuyPray != null)
            {
                UIEventListener.Get(m_Btn_BuyPray).onClick = ClickBuyPrayCoin;
            }
        }

        // 初始化注册事件监听
        void OnEnable()
        {
            // Listeners are added on every enable and removed in OnDisable, so a hidden bar gets
            // no broadcasts. That is why every refresh is also called directly below.
            Messenger.AddListener("OnRefreshGold", OnRefreshGold);
            Messenger.AddListener("OnRefreshCourtyard", OnRefreshCurrency);
            Messenger.AddListener("OnRefreshGem", OnRefreshGem);
            Messenger.AddListener("OnRefreshPt", OnRefreshPt);
            Messenger.AddListener("OnRefreshApt", OnRefreshApt);
            Messenger.AddListener("OnRefreshIntegral", OnRefreshIntegral);
            Messenger.AddListener("OnRefreshStarStone", OnRefreshStarStone);
            Messenger.AddListener("OnRefreshGoldStar", OnRefreshGoldStar);
            Messenger.AddListener("OnRefreshGemStar", OnRefreshGemStar);
            Messenger.AddListener("OnRefreshSpiritExchangeItem", OnRefreshSpiritExchangeItem);
            Messenger.AddListener("OnRefreshDanceGroupCoin", OnRefreshDanceGroupCoin);            
            Messenger.AddListener("OnRefreshSpiritBall", OnRefreshSpiritBall);
            Messenger.AddListener("OnRefreshWishSpriteCoin", OnRefreshWishSpriteCoin);
            Messenger.AddListener("OnRefreshWishAngelCoin", OnRefreshWishAngelCoin);
            Messenger.AddListener("OnRefreshSpriteHatchCoin", OnRefreshSpriteHatchCoin);
            Messenger.AddListener("OnRefreshIdolCoin", OnRefreshIdolCoin);
            Messenger.AddListener("OnRefreshLoveTreeCoin", OnRefreshLoveTreeCoin);
            Messenger.AddListener("Str_OnRefreshSakuraCoin", OnRefreshSakuraCoin);
            Messenger.AddListener("Str_OnRefreshRainbowCoin", OnRefreshRainbowCoin);
            Messenger.AddListener("Str_OnRefreshFamilyCoin", OnRefreshFamily);
            Messenger.AddListener("Str_OnRefreshFishMeat", OnRefreshFishMeat);
            // Two handlers share this event: one broadcast refreshes both the fish-meat label and
            // the siren-coin label.
            Messenger.AddListener("Str_OnRefreshFishMeat", OnRefreshSirenCoin);
            Messenger.AddListener("Str_OnRefreshCrystalSource", OnRefreshCrystalSource);
            // These two bool events show or hide whole currency groups instead of updating counts.
            Messenger<bool>.AddListener("TopSideCurrency_PtStatus", RefreshPtStatus);
            Messenger<bool>.AddListener("TopSideCurrency_DanceGroypCoinStatus", RefrehDanceGroupCoinStatus);
            Messenger.AddListener("Str_OnRefreshIllustrationHandle", OnRefreshIllustration);
            Messenger.AddListener("Str_OnRefreshIdolEnergyHandle", OnRefreshIdolEnergy);
            Messenger.AddListener("Str_OnRefreshRedGem", OnRefreshRedGem);
            Messenger.AddListener("Str_OnPushUpdateSpiritTrainerInfo", OnRefreshSpiritPower);
            Messenger.AddListener("OnRefreshPrayHandle", OnRefreshPrayCoin);

            // Carries the server reply requested in OnRefreshSpiritPower. The handler ignores the
            // message body and reads the stored trainer info.
            Messenger<GameMsg_S2C_GetRoleSpriteTeamInfoRes>.AddListener("Str_OnGetRoleSpriteTeamInfo", OnGetSelfTrainerInfo);


            // Pulls current values now, because any broadcast sent while the bar was disabled was
            // not received.
            OnRefreshGold();
            OnRefreshCurrency();
            OnRefreshGem();
            OnRefreshPt();
            OnRefreshApt();
            OnRefreshIntegral();
            OnRefreshStarStone();
            OnRefreshGoldStar();
            OnRefreshGemStar();
            OnRefreshSpiritExchangeItem();
            OnRefreshDanceGroupCoin();
            OnRefreshSpiritBall();
            OnRefreshWishSpriteCoin();
            OnRefreshWishAngelCoin();
            OnRefreshSpriteHatchCoin();
            OnRefreshIdolCoin();
            OnRefreshLoveTreeCoin();
            OnRefreshSakuraCoin();
            OnRefreshRainbowCoin();
            OnRefreshIllustration();
            OnRefreshFamily();
            OnRefreshIdolEnergy();
            OnRefreshFishMeat();
            OnRefreshSirenCoin();
            OnRefreshRedGem();

            OnRefreshSpiritPower();
            OnRefreshCrystalSource();
            OnRefreshPrayCoin();
        }

        // 释放资源
        void OnDisable()
        {
            // Must mirror every AddListener in OnEnable, including the shared fish-meat event and
            // both generic Messenger variants. A listener left behind would keep calling into this
            // component after it is disabled.
            Messenger.RemoveListener("OnRefreshGold", OnRefreshGold);
            Messenger.RemoveListener("OnRefreshCourtyard", OnRefreshCurrency);
            Messenger.RemoveListener("OnRefreshGem", OnRefreshGem);
            Messenger.RemoveListener("OnRefreshPt", OnRefreshPt);
            Messenger.RemoveListener("OnRefreshApt", OnRefreshApt);
            Messenger.RemoveListener("OnRefreshIntegral", OnRefreshIntegral);
            Messenger.RemoveListener("OnRefreshStarStone", OnRefreshStarStone);
            Messenger.RemoveListener("OnRefreshGoldStar", OnRefreshGoldStar);
            Messenger.RemoveListener("OnRefreshGemStar", OnRefreshGemStar);
            Messenger.RemoveListener("OnRefreshSpiritExchangeItem", OnRefreshSpiritExchangeItem);
            Messenger.RemoveListener("OnRefreshDanceGroupCoin", OnRefreshDanceGroupCoin);
            Messenger.RemoveListener("OnRefreshSpiritBall", OnRefreshSpiritBall);
            Messenger.RemoveListener("OnRefreshWishSpriteCoin", OnRefreshWishSpriteCoin);
            Messenger.RemoveListener("OnRefreshWishAngelCoin", OnRefreshWishAngelCoin);
            Messenger.RemoveListener("OnRefreshSpriteHatchCoin", OnRefreshSpriteHatchCoin);
            Messenger.RemoveListener("OnRefreshIdolCoin", OnRefreshIdolCoin);
            Messenger.RemoveListener("OnRefreshLoveTreeCoin", OnRefreshLoveTreeCoin);
            Messenger.RemoveListener("Str_OnRefreshSakuraCoin", OnRefreshSakuraCoin);
            Messenger.RemoveListener("Str_OnRefreshRainbowCoin", OnRefreshRainbowCoin);
            Messenger.RemoveListener("Str_OnRefreshFishMeat", OnRefreshFishMeat);
            Messenger.RemoveListener("Str_OnRefreshFishMeat", OnRefreshSirenCoin);
            Messenger.RemoveListener("Str_OnRefreshCrystalSource", OnRefreshCrystalSource);
            Messenger<bool>.RemoveListener("TopSideCurrency_PtStatus", RefreshPtStatus);
            Messenger<bool>.RemoveListener("TopSideCurrency_DanceGroypCoinStatus", RefrehDanceGroupCoinStatus);
            Messenger.RemoveListener("Str_OnRefreshIllustrationHandle", OnRefreshIllustration);
            Messenger.RemoveListener("Str_OnRefreshFamilyCoin", OnRefreshFamily);
            Messenger.RemoveListener("Str_OnRefreshIdolEnergyHandle", OnRefreshIdolEnergy);
            Messenger.RemoveListener("Str_OnRefreshRedGem", OnRefreshRedGem);
            Messenger.RemoveListener("OnRefreshPrayHandle", OnRefreshPrayCoin);

            Messenger.RemoveListener("Str_OnPushUpdateSpiritTrainerInfo", OnRefreshSpiritPower);
            Messenger<GameMsg_S2C_GetRoleSpriteTeamInfoRes>.RemoveListener("Str_OnGetRoleSpriteTeamInfo", OnGetSelfTrainerInfo);

        }

        /// <summary>
        /// Opens the charge window only while the recharge function switch is on. Otherwise it
        /// shows a localized "coming soon" tip.
        /// </summary>
        private void ClickBuyGem(GameObject go)
        {
            // 充值开关是否打开
            if (CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Recharge))
            {
                CSingleton<ClientVIP>.Singleton.OpenChargeWnd();
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("充值功能准备中，敬请期待！"));
            }
        }

        /// <summary>
        /// Offers siren-coin exchange only while activity 58 is running. If that activity is live
        /// and Lua exposes the window's Show function, it opens the Lua window; otherwise it shows
        /// a notice.
        /// </summary>
        private void ClickBuySirenCoin(GameObject go)
        {
            // Linear scan of the activity table for the row with ID 58, keeping the first match.
            for (int i = 0; i < Config_t_activity.Singleton.Array.Length; i++)
            {
                if (Config_t_activity.Singleton.Array[i].f_ID == 58)
                {
                    _activityConfig = Config_t_activity.Singleton.Array[i];
                    break;
                }
            }
            // Dates are parsed with Convert.ToDateTime, so a value it cannot convert will throw
            // here. If no row was ever found, both dates keep their MinValue default.
            if (_activityConfig != null)
            {
                beginDate = Convert.ToDateTime(_activityConfig.f_BeginDate);
                endDate = Convert.ToDateTime(_activityConfig.f_EndDate);
            }
            var dt = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            bool isHave = false;
            // Both bounds are strict: at exactly the begin or end time the activity counts as
            // closed. With both dates at MinValue, no server time can pass, so the "no way to
            // obtain" message is shown.
            if (dt > beginDate && dt < endDate)
            {
                isHave = true;
            }

            if (isHave)
            {
                bool result = false;
                // result stays false unless Lua is enabled, the table exists and it has a Show
                // function. Any missing piece falls through to the system-unopened tip.
                if (GameDefine.IsOpenLua)
                {
                    var luaTable = XLuaManager.Singleton.GetLuaTable("UI_Activity_MagicMarkWnd");
                    if (luaTable != null)
                    {
                        var luaFun = luaTable.Get<Action>("Show");
                        if (luaFun != null)
                        {
                            luaFun();
                            result = true;
                            // Closes the siren exchange window after the Lua window opens.
                            UIManager.HideUIWnd(UIFlag.ui_siren_exchange);
                        }
                    }
                }
                if (!result)
                    UIMessageMgr.ShowSystemUnopenedMsgTip();
            }
            else
                UIMessageMgr.ShowMessageBoxOnlyOK("暂时没有获取途径");

        }
        
        /// <summary>
        /// Gold opens UI_BuyGoldWnd through its static Create. Courtyard coin and Apt open the same
        /// ui_buy_gold window through UIManager.ShowUISync, passing the currency type as an
        /// argument.
        /// </summary>
        private void ClickBuyGold(GameObject go)
        {
            UI_BuyGoldWnd.Create(UI_BuyGoldWnd.CurrencyType.Gold);
        }

        private void ClickBuyCurrency(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_buy_gold, UIFlag.none, false, UI_BuyGoldWnd.CurrencyType.Courtyard, UIFlag.none);
        }

        private void ClickBuyApt(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_buy_gold, UIFlag.none, false, UI_BuyGoldWnd.CurrencyType.Apt, UIFlag.none);
        }

        /// <summary>
        /// Buys one unit of the star-chart item, whose ID comes from ClientStarSign.
        /// </summary>
        private void ClickBuyGemStar(GameObject go)
        {
            // 购买星图券
            UI_QuickBuyWnd.QuickBuyExData data = new UI_QuickBuyWnd.QuickBuyExData();
            data.buyID = CSingleton<ClientStarSign>.Singleton.m_StarChartItemID;
            data.buyCount = 1;
            UIManager.ShowUISync(UIFlag.ui_quick_buy, data);
        }

        private void ClickBuyIdolEnergy(GameObject go)
        {
            // Opens the idol energy purchase window through UIManager, with ui_idol passed
            // alongside it.
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_buyenergy, UIFlag.none, false, null, UIFlag.none);
        }

        private void ClickBuyRedGem(GameObject go)
        {
            ShowBuyRedGem();
        }

        /// <summary>
        /// Public so other code can open the same purchase. When the buy finishes, it broadcasts
        /// Str_OnRefreshRedGem, which OnRefreshRedGem listens to, so the label updates without
        /// waiting for a server push.
        /// </summary>
        public void ShowBuyRedGem()
        {
            //愤怒的星石ID 91
            var data = new UI_QuickBuyWnd.QuickBuyExData()
            {
                buyID = 91u,
                buyCount = 1,
                OnBuyFinished = () =>
                {
                    //刷新
                    Messenger.Broadcast("Str_OnRefreshRedGem");
                }
            };
            UIManager.ShowUISync(UIFlag.ui_quick_buy, data);  
        }

        /// <summary>
        /// Opens the generic coin purchase window for the sprite-hatch coin. The pray-coin button
        /// further down uses the same window with its own type.
        /// </summary>
        private void ClickBuySpiritEgg(GameObject go)
        {
            UI_BuyCoinWnd.CreateUI(Config_t_consume.eConsumeItemType.SpriteHatchCoin);
        }

        /// <summary>
        /// Spirit power is bought through UI_BuyGoldWnd with the BattleApt currency type.
        /// </summary>
        private void ClickBuySpiritPower(GameObject go)
        {
            UI_BuyGoldWnd.Create(UI_BuyGoldWnd.CurrencyType.BattleApt);
        }

        [SerializeField]
        GameObject m_Btn_BuyPray;

        private void ClickBuyPrayCoin(GameObject go)
        {
            UI_BuyCoinWnd.CreateUI(Config_t_consume.eConsumeItemType.PrayCoin);            
        }

        /// <summary>
        /// Reads the balance from the player's role info and formats it with
        /// CommonFunc.GetCurrencyStrNumb, as the other count labels do.
        /// </summary>
        private void OnRefreshGold()
        {
            if (m_Label_Gold != null)
            {
                m_Label_Gold.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientPlayer>.Singleton.RoleInfo.GoldCount);
            }
        }

        /// <summary>
        /// Updates the label first and then notifies CourtyardAction, so a subscriber reading the
        /// label sees the new value.
        /// </summary>
        private void OnRefreshCurrency()
        {
           if (m_LabelCourtyard != null)
              m_LabelCourtyard.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientPlayer>.Singleton.RoleInfo.HomeCoinCount);
            if (CourtyardAction != null)
                CourtyardAction();
        }

        /// <summary>
        /// No null check here, unlike the other labels: m_Label_Gem must be assigned, or enabling
        /// the bar throws.
        /// </summary>
        private void OnRefreshGem()
        {
            m_Label_Gem.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientPlayer>.Singleton.RoleInfo.GemCount);
        }

        private void OnRefreshPt()
        {
            if (m_Label_PT != null)
            {
                m_Label_PT.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientPlayer>.Singleton.RoleInfo.PtCount);
            }
            
        }

        /// <summary>
        /// Apt is written as a plain number, without currency formatting, and it refreshes the
        /// recovery countdown at the same time.
        /// </summary>
        private void OnRefreshApt()
        {
            if (m_Label_Apt != null)
            {
                m_Label_Apt.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.Apt.ToString();
                RefreshAptCountDown();
            }
        }

        /// <summary>
        /// At or above AptUpperLimit, nothing is recovering, so the countdown is hidden.
        /// </summary>
        void RefreshAptCountDown()
        {
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.Apt >= CSingleton<ClientPlayer>.Singleton.AptUpperLimit)
            {
                m_AptCountDown.Hide();
                return;
            }

            // The cast binds to LeftRecoverTime only, then SavedServerTime is subtracted. For
            // example, 1000 and 880 give 120 seconds, handed to the countdown with a two-field,
            // zero-padded format.
            m_AptCountDown.Show("{0:D2}:{1:D2}", (int)CSingleton<ClientPlayer>.Singleton.RoleInfo.LeftRecoverTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime);
        }

        private void OnRefreshIntegral()
        {
            if(m_Label_Integral != null)
            {
                m_Label_Integral.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientPlayer>.Singleton.RoleInfo.DancePartyPoints);
            }
        }

        /// <summary>
        /// The item-based handlers below share one pattern: map the consume-item type to its item
        /// ID, total every stack with GetItemAllCount, and format the sum.
        /// </summary>
        private void OnRefreshStarStone()
        {
                                    
            if(m_Label_Star!=null)
            {
                m_Label_Star.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.RedCrystal)));
            }
        }

        private void OnRefreshGoldStar()
        {
            if(m_Label_GoldStar!=null)
            {
                m_Label_GoldStar.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GoldStar)));
            }
        }

        private void OnRefreshGemStar()
        {
            if (m_Label_GemStar != null)
            {
                m_Label_GemStar.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GemStar)));
            }
        }

        private void OnRefreshSpiritExchangeItem()
        {
            if(m_Label_SpiritExchange!=null)
            {
                m_Label_SpiritExchange.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GoldBell)));
            }
        }

        private void OnRefreshWishSpriteCoin()
        {
            if(m_Label_WishSpriteCoin!=null)
            {
                m_Label_WishSpriteCoin.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SpriteCoin)));
            }
        }

        private void OnRefreshWishAngelCoin()
        {
            if (m_Label_WishAngelCoin != null)
            {
                m_Label_WishAngelCoin.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.AngelCoin)));
            }
        }

        private void OnRefreshSpriteHatchCoin()
        {
            if (m_Label_SpriteHatchCoin != null)
            {
                m_Label_SpriteHatchCoin.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SpriteHatchCoin)));
            }
        }

        /// <summary>
        /// A single dance-group event refreshes both the normal and the high dance-group coin
        /// labels.
        /// </summary>
        private void OnRefreshDanceGroupCoin()
        {
            if(null != m_Label_DanceGroupCoin)
            {
                m_Label_DanceGroupCoin.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GroupCoin)));
            }

            if(null != m_Label_DanceGroupHightCoin)
            {
                m_Label_DanceGroupHightCoin.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.DCHightCoin)));
            }
        }

        private void OnRefreshIdolCoin()
        {
            if (m_Label_IdolCoin != null)
            {
                m_Label_IdolCoin.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.IdolCoin)));
            }
        }

        private void OnRefreshLoveTreeCoin()
        {
            if(m_Label_LoveTreeCoin != null)
            {
                m_Label_LoveTreeCoin.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.LoveTreeCoin)));
            }
        }

        private void OnRefreshSpiritBall()
        {
            if (null != m_Label_SpiritBall)
            {
                m_Label_SpiritBall.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SpriteBall)));
            }
        }

        private void OnRefreshSakuraCoin()
        {
            if (m_Label_SakuraCoin != null)
            {
                m_Label_SakuraCoin.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SakuraCoin)));
            }
        }

        private void OnRefreshRainbowCoin()
        {
            if (m_Label_RainbowCoin != null)
            {
                m_Label_RainbowCoin.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.RainbowCoin)));
            }
        }

        private void OnRefreshIllustration()
        {
            if (m_Label_Illistration != null)
            {
                m_Label_Illistration.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.IllustrationCion)));
            }
        }

        private void OnRefreshFamily()
        {
            if (m_Label_Family != null)
            {
                m_Label_Family.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Family)));
            }
        }

        /// <summary>
        /// Idol energy comes from today's remaining points in ClientIdol's road info. Until that
        /// info exists, the label keeps its previous text.
        /// </summary>
        private void OnRefreshIdolEnergy()
        {
            if (m_Label_IdolEnergy != null && CSingleton<ClientIdol>.Singleton.IdolRoadInfo != null)
            {
                m_Label_IdolEnergy.text = CSingleton<ClientIdol>.Singleton.IdolRoadInfo.m_daily.m_nLeftPoint.ToString();
            }
        }

        /// <summary>
        /// Shares the fish-meat event with OnRefreshSirenCoin.
        /// </summary>
        private void OnRefreshFishMeat()
        {
            if (m_Label_FishMeat != null)
            {
                m_Label_FishMeat.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.FishMeat)));
            }
        }

        private void OnRefreshSirenCoin()
        {
            if (m_Label_SirenCoin != null)
            {
                m_Label_SirenCoin.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SirenExchange)));
            }
        }

        private void OnRefreshCrystalSource()
        {
            if(m_Label_TheCrystalSource != null)
            {
                m_Label_TheCrystalSource.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.TheCrystalSource)));
            }
        }

        /// <summary>
        /// Uses the raw item ID 91 instead of a consume-item type, matching ShowBuyRedGem.
        /// </summary>
        void OnRefreshRedGem()
        {
            if (m_LabelRedGem != null)
            {
                m_LabelRedGem.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(91u));
            }
        }

        void OnRefreshPrayCoin()
        {
            if (m_Label_PrayCoin != null)
            {
                m_Label_PrayCoin.text = CommonFunc.GetCurrencyStrNumb(CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.PrayCoin)));
            }
        }

        /// <summary>
        /// If trainer info has not been loaded, it sends a request; the reply arrives on
        /// Str_OnGetRoleSpriteTeamInfo and reaches OnGetSelfTrainerInfo. If it is loaded, the label
        /// is filled right away. Passing null is fine because the handler never reads its argument.
        /// </summary>
        void OnRefreshSpiritPower()
        {
            if (m_LabelSpiritPower != null)
            {
                if (!CSingleton<ClientSpirit>.Singleton.IsInitSpiritTrainerInfo)
                {
                    CSingleton<ClientSpirit>.Singleton.SendGetRoleSpriteTeamInfo();
                }
                else
                {
                    OnGetSelfTrainerInfo(null);
                }                
            }
        }

        /// <summary>
        /// Shows the power stored in ClientSpirit instead of the reply message, so the direct call
        /// and the network callback behave the same.
        /// </summary>
        void OnGetSelfTrainerInfo(GameMsg_S2C_GetRoleSpriteTeamInfoRes res)
        {
            if (m_LabelSpiritPower != null)
            {
                m_LabelSpiritPower.text = CSingleton<ClientSpirit>.Singleton.SpiritTrainerInfo.m_nPower.ToString();
            }
        }

        /// <summary>
        /// Shows or hides the whole PT group, meaning the label's parent object, according to the
        /// broadcast flag.
        /// </summary>
        void RefreshPtStatus(bool status)
        {
            if(null != m_Label_PT)
            {
                m_Label_PT.cachedTransform.parent.gameObject.SetActive(status);
            }
        }

        /// <summary>
        /// Same as RefreshPtStatus, but for the normal dance-group coin group. The high dance-group
        /// coin label is not affected.
        /// </summary>
        void RefrehDanceGroupCoinStatus(bool status)
        {
            if(null != m_Label_DanceGroupCoin)
            {
                m_Label_DanceGroupCoin.cachedTransform.parent.gameObject.SetActive(status);
            }
        }
    }
}
