/*
 * Shows a news-flash window that lists, as tags, the configured news entries whose up/down time
 * window holds the current server time, with the selected entry's picture and action buttons on
 * the right. A "RefrehNewFlashRightInfo" message carrying an entry's config also drives
 * RefreshRightInfo, which highlights the matching tag, swaps the picture from a per-entry cache
 * and toggles the buttons. The go button routes by the entry's link value, and the URL button
 * opens its web page. Hiding frees the cached pictures and saves the checkbox, and the static
 * CheckCloseJump picks what opens after this window closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
using JallaRa;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_NewFlashWnd : UIWndBase
    {
        /// <summary>
        /// Tag items created by ShowTags for the entries that pass the time filter;
        /// RefreshRightInfo walks this list to set each tag's selected state.
        /// </summary>
        List<NewFlashTagItem> AllTags = new List<NewFlashTagItem>();

        /// <summary>
        /// Loaded pictures keyed by news-flash ID, so selecting a tag again reuses its texture
        /// instead of loading it again; OnHideWnd destroys every entry and empties the map.
        /// </summary>
        Dictionary<uint, MainImageAssetItem> aseetDic = new Dictionary<uint, MainImageAssetItem>();

        #region UIControl
        [SerializeField]
        private GameObject closeBtn;
        [SerializeField]
        private UICheckBox checkBox;
        [SerializeField]
        private NewFlashTagItem tagPrefab;
        [SerializeField]
        private UIGrid tagGrid;
        [SerializeField]
        private UITexture texture;
        [SerializeField]
        private GameObject yellowGoBtn;
        [SerializeField]
        private GameObject blueGoBtn;
        [SerializeField]
        private GameObject openURLBtn;
        #endregion

        /// <summary>
        /// Entry whose details are on the right, read by the go and URL buttons; null until
        /// RefreshRightInfo receives a non-null config.
        /// </summary>
        private Item_t_newsflash CurrConfig = null;
        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_newflash;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Paired with the removal in RemoveMessage so the handler does not stay registered
            // after the window is torn down.
            Messenger<Item_t_newsflash>.AddListener("RefrehNewFlashRightInfo", RefreshRightInfo);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<Item_t_newsflash>.RemoveListener("RefrehNewFlashRightInfo", RefreshRightInfo);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
            UIEventListener.Get(blueGoBtn).onClick = ClickGoBtn;
            UIEventListener.Get(openURLBtn).onClick = ClickOpenURLBtn;
            // The template itself is hidden so that only its clones appear in the grid.
            tagPrefab.CachedObj.SetActive(false);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            ShowTags();
        }

        private void ShowTags()
        {
            var dic = Config_t_newsflash.Singleton.configDic;
            var currDt = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            AllTags.Clear();
            // Set by the first entry that passes the time filter, making that entry the initial
            // selection; which entry comes first follows the dictionary's enumeration order.
            bool isFirst = false;
            if (dic != null && dic.Count > 0)
            {
                foreach(var value in dic)
                {
                    // An entry is skipped before its up time or after its down time, with both
                    // bounds inclusive: with up 10:00 and down 12:00, a server time of 12:00 still
                    // lists the tag and 12:01 does not. The down time is only checked when an up
                    // time is set, so an entry with no up time is always listed. DateTime.Parse
                    // throws on text it cannot parse.
                    if (!string.IsNullOrEmpty(value.Value.f_UpTime))
                    {
                        DateTime upTime = DateTime.Parse(value.Value.f_UpTime);
                        if (currDt < upTime)
                            continue;

                        if (!string.IsNullOrEmpty(value.Value.f_DownTime))
                        {
                            DateTime downTime = DateTime.Parse(value.Value.f_DownTime);
                            if (currDt > downTime)
                                continue;
                        }
                    }
                        
                    var item = NGUITools.AddChild(tagGrid.gameObject, tagPrefab.CachedObj).GetComponent<NewFlashTagItem>();
                    item.Init(value.Value);
                    AllTags.Add(item);
                    if(!isFirst)
                    {
                        isFirst = true;
                        RefreshRightInfo(value.Value);
                    }
                }
            }
            // Lays out the grid once, after all the tags have been added.
            tagGrid.Reposition();
        }

        private void ClickCloseBtn(GameObject go)
        {
            Close();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Destroying each cached asset before clearing the map releases every picture loaded
            // while the window was open, and the widget's texture reference is dropped as well.
            foreach(var item in aseetDic)
            {
                item.Value.Destroy();
            }
            aseetDic.Clear();
            texture.mainTexture = null;
            // Stores the inverse of the checkbox, so a ticked box saves false.
            CSingleton<ClientSetting>.Singleton.SetOpenNewFlashStatus(!checkBox.value);
        }

        private void RefreshRightInfo(Item_t_newsflash config)
        {
            // A null config leaves the selection, picture and buttons unchanged.
            if(config != null)
            {
                CurrConfig = config;
                for(int i = 0, max = AllTags.Count; i < max; ++i)
                {
                    // Each tag is switched on or off by comparing its own entry ID with the
                    // selected entry's ID.
                    AllTags[i].SetItemStatus(config.f_NewsflashID == AllTags[i].CurrCfg.f_NewsflashID);
                }

                if(aseetDic.ContainsKey(config.f_NewsflashID))
                {
                    texture.mainTexture = aseetDic[config.f_NewsflashID].TexObject;
                }
                else
                {
                    // First selection of this entry: the texture is assigned when the load
                    // callback runs, while the asset is cached right away so later selections take
                    // the cached branch.
                    var asset = new MainImageAssetItem("NewFlashTx", config.f_AdvertisingPicture, true, true);
                    asset.Load(()=>{
                        texture.mainTexture = asset.TexObject;
                    });
                    aseetDic.Add(config.f_NewsflashID, asset);
                }

                // The yellow button is always hidden; the blue go button appears only for a
                // nonzero link value and the URL button only when a web page is set.
                yellowGoBtn.SetActive(false);
                blueGoBtn.SetActive(config.f_Link != 0);
                openURLBtn.SetActive(!string.IsNullOrEmpty(CurrConfig.f_Webpage));
            }
        }

        private void ClickGoBtn(GameObject go)
        {
            if(CurrConfig != null)
            {
                FunJump(CurrConfig);
            }
        }

        private void ClickOpenURLBtn(GameObject go)
        {
            if(CurrConfig != null)
            {
                DraritoSDKManager.Singleton.OpenURL(CurrConfig.f_Webpage);
            }
        }

        /// <summary>
        /// Link 1 opens the mall on f_ChooseID; 2 and 3 jump through CommonFunJump with an ID
        /// chosen by NoviceGuide.ListeningWishingWell; 4 opens spirit egg hatching and 5 the
        /// activity window, each after a function-unlock check; 6 opens the baby mall. Any other
        /// value does nothing.
        /// </summary>
        private void FunJump(Item_t_newsflash config)
        {
            if(config.f_Link == 1)
            {
                MallExtend mallEx = new MallExtend();
                mallEx.itemId =  config.f_ChooseID;
                UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_mall, UIFlag.ui_newflash, false, mallEx, UIFlag.ui_newflash);
            }
            else if(config.f_Link == 2)
            {
                if(NoviceGuide.ListeningWishingWell)
                    CommonFunJump.Singleton.FunWndSkip(12u, UIFlag.ui_newflash, UIFlag.ui_newflash);
                else
                    CommonFunJump.Singleton.FunWndSkip(14u, UIFlag.ui_newflash, UIFlag.ui_newflash); 
            }
            else if(config.f_Link == 3)
            {
                if(NoviceGuide.ListeningWishingWell)
                    CommonFunJump.Singleton.FunWndSkip(12u, UIFlag.ui_newflash, UIFlag.ui_newflash);
                else
                    CommonFunJump.Singleton.FunWndSkip(15u, UIFlag.ui_newflash, UIFlag.ui_newflash); 
            }
            else if(config.f_Link == 4)
            {
                // A locked function only shows its lock tip, and no window opens.
                if(!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Spirit))
                {
                    FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Spirit);
                    return;
                }
                UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_hatch_eggs, UIFlag.ui_newflash, false, (int)config.f_SpiritType, UIFlag.ui_newflash);
            }
            else if(config.f_Link == 5)
            {
                if(!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Activity))
                {
                    FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Activity);
                    return;
                }
                bool isOpen = false;
                // The activity window opens only when Lua is enabled and the Lua table exposes a
                // Show function, with the news window hidden first; in every other case the
                // unopened-system tip is shown.
                if(GameDefine.IsOpenLua)
                {
                    XLua.LuaTable table = XLuaManager.Singleton.GetLuaTable("UI_ActivityWnd");
                    if (table != null && table.Get<Action>("Show") != null)
                    {
                        if (UIManager.IsUIShowing(UIFlag.ui_newflash))
                            UIManager.HideUIWnd(UIFlag.ui_newflash);

                        LuaHelper.OpenActivity((int)config.f_ActivityID);
                        isOpen = true;
                    }
                }
                if (!isOpen)
                    UIMessageMgr.ShowSystemUnopenedMsgTip();
            }
            else if (config.f_Link == 6)//进宝宝的杂货铺
            {
                // The baby mall needs, in order, at least one baby, the player not being single,
                // and at least one baby at the Child stage; each failed condition shows its own
                // localized tip.
                if (CSingleton<ClientBaby>.Singleton.Babies.Count >= 1)
                {
                    if (!CSingleton<ClientCouple>.Singleton.Single)
                    {
                        BabyInfo.Stage stage = BabyInfo.Stage.Baby;
                        for (int i = 0, max = CSingleton<ClientBaby>.Singleton.Babies.Count; i < max; ++i)
                        {
                            if (CSingleton<ClientBaby>.Singleton.Babies[i].EnumStage == BabyInfo.Stage.Child)
                            {
                                stage = BabyInfo.Stage.Child;
                                break;
                            }
                        }
                        if (stage != BabyInfo.Stage.Baby)
                        {
                            MallExtend mallEx = new MallExtend();
                            mallEx.itemId = config.f_ChooseID;
                            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_baby_mall, UIFlag.ui_newflash, false, mallEx, UIFlag.ui_newflash);
                        }
                        else
                            UIMessageMgr.ShowMessageTips(Localization.Get("您的宝宝还未成长为儿童，无法使用宝宝的杂货铺"));
                    }
                    else
                        UIMessageMgr.ShowMessageTips(Localization.Get("您是单身，无法使用宝宝的杂货铺"));
                }
                else
                    UIMessageMgr.ShowMessageTips(Localization.Get("您还未拥有宝宝，无法使用宝宝的杂货铺"));
            }
        }

        /// <summary>
        /// Static, so it can run once this window has closed. Closing the news flash offers first
        /// recharge only while that prompt is pending and recharge is switched on, and the pending
        /// flag is cleared before anything opens, so later closes skip it. The VIP first-recharge
        /// page opens when the player has not charged or cannot claim the first-charge reward; only
        /// otherwise does the special gift window open, if its activity is on. Closing the
        /// first-recharge window leads to the special gift window alone.
        /// </summary>
        public static void CheckCloseJump(UIFlag uiFlag)
        {
            if(UIFlag.ui_newflash == uiFlag)
            {
                if(!CSingleton<ClientSetting>.Singleton.IsOpenFirstRecharge() || !CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Recharge))
                    return;
                CSingleton<ClientSetting>.Singleton.SetOpenFirstRechargeState(false);
                if (!CSingleton<ClientVIP>.Singleton.HasCharged || !CSingleton<ClientVIP>.Singleton.CanGetFirstChargeReward)
                {
                    UI_VIPWnd.Create(UI_VIPWnd.Widget.FirstRecharge);
                    return;
                }

                if (CSingleton<ClientActivity>.Singleton.SpecialGiftIsOpen)
                    UI_SpecialGiftWnd.Create();
            }
            else if(UIFlag.ui_first_recharge == uiFlag)
            {
                if(CSingleton<ClientActivity>.Singleton.SpecialGiftIsOpen)
                    UI_SpecialGiftWnd.Create();
            }
        }
    }
}
