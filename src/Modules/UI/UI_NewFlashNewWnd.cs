/*
 * Shows the active banners as a stack of cards, one at a time, and handles each card's buttons.
 * After the banner images are downloaded and set up, it creates a hidden card for each banner
 * inside its up and down times and reveals the first with a scale tween. Closing a card destroys
 * it and reveals the next. Closing the last card closes the window, which records the status,
 * destroys any remaining cards and removes the window from the first-login list. CheckCloseJump is
 * a static helper that chooses a follow-up window for a given window flag.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_NewFlashNewWnd : UIWndBase, UI_CellNewFlash.IHandler
    {
        [SerializeField] private GameObject m_NewFlashRoot = null;
        [SerializeField] private UI_CellNewFlash m_CellNewFlash = null;
        [SerializeField] private GameObject btnClose;
        /// <summary>
        /// Cards not yet closed, in config order; the card at index 0 is the one currently shown.
        /// </summary>
        private List<UI_CellNewFlash> m_AllNewFlashList = new List<UI_CellNewFlash>();
        /// <summary>
        /// True when the config table has entries or a card was created; OnHideWnd records the
        /// status only when it is set.
        /// </summary>
        private bool hasConfig = false;
        
        /// <summary>
        /// Opens the window and runs act only when the config table has entries; otherwise neither
        /// happens.
        /// </summary>
        public static void Create(Action act)
        {
            Dictionary<uint, Item_t_newsflash> dict = Config_t_newsflash.Singleton.
                configDic;
            if (dict != null && dict.Count > 0)
            {
                UIManager.ShowUISync(UIFlag.ui_newflash);
                act.Invoke();
            }
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_newflash;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = OnClickClose;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // The cards are built inside the nested callbacks, after the image download and the
            // billboard folder setup report back.
            CSingleton<ClientNotice>.Singleton.DownloadNoticeBillboardImage(0, (needDownd) =>
            {
                CSingleton<ClientNotice>.Singleton.InitFolderBillboard(needDownd, () =>
                    {
                        Dictionary<uint, Item_t_newsflash> dict = Config_t_newsflash.Singleton.
                            configDic;

                        DateTime serverNow = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;

                        // Clearing drops references left from an earlier showing, whose cards
                        // OnHideWnd already destroyed.
                        m_AllNewFlashList.Clear();
                        hasConfig = (dict != null && dict.Count > 0);
                        // The close button appears only when no card is shown. Otherwise
                        // each card's own close button moves the player through the banners.
                        btnClose.SetActive(!hasConfig);
                        if (hasConfig)
                        {
                            foreach (KeyValuePair<uint, Item_t_newsflash> kv in dict)
                            {
                                //根据上下架时间筛选活动
                                if (!string.IsNullOrEmpty(kv.Value.f_UpTime))
                                {
                                    DateTime upTime = DateTime.Parse(kv.Value.f_UpTime);
                                    if (serverNow < upTime)
                                    {
                                        continue;
                                    }

                                    if (!string.IsNullOrEmpty(kv.Value.f_DownTime))
                                    {
                                        DateTime downTime = DateTime.Parse(kv.Value.f_DownTime);
                                        // Here a banner is still shown at exactly its down time
                                        // and is dropped only after it; for example, a down time
                                        // of 12:00 still shows at 12:00:00. As in the billboard
                                        // window, the down time is read only when an up time is
                                        // set.
                                        if (serverNow > downTime)
                                        {
                                            continue;
                                        }
                                    }
                                }

                                // Each card is cloned hidden and named by banner ID; Init binds
                                // this window as its handler.
                                UI_CellNewFlash newFlash = m_CellNewFlash.Instantiate(m_NewFlashRoot.transform);
                                newFlash.Init(this, kv.Value);
                                newFlash.name = kv.Value.f_NewsflashID.ToString();
                                newFlash.Show = false;
                                m_AllNewFlashList.Add(newFlash);
                            }
                        }
                        // If every banner was filtered out, hasConfig stays true from the table,
                        // and the plain close button becomes the only way out.
                        if (m_AllNewFlashList.Count > 0)
                        {
                            hasConfig = true;
                            m_AllNewFlashList[0].Show = true;
                            m_AllNewFlashList[0].ShowTsAnim();
                        }
                        else
                        {
                            btnClose.SetActive(true);
                        }
                    }
                );
            });
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // The status is recorded only when there was something to show, so an empty table
            // leaves the setting unchanged.
            if (hasConfig)
            {
                CSingleton<ClientSetting>.Singleton.SetOpenNewFlashStatus(false);
            }
            
            // Destroys any cards the player did not close; the list itself is cleared on the next
            // show.
            for (int i = 0, imax = m_AllNewFlashList.Count; i < imax; i++)
            {
                m_AllNewFlashList[i].Hide();
            }
            
            // Removes this window's flag from the game logic's first-login show list.
            CSingleton<GameLogic>.Singleton.RemoveFirstLoginShowWnds(m_UIID);
        }
        
        /// <summary>
        /// Handles the plain close button, which is visible only when no card is shown.
        /// </summary>
        private void OnClickClose(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// Both card handlers ignore a card that has no banner bound.
        /// </summary>
        public void OnClickGoTo(UI_CellNewFlash w)
        {
            if(w != null && w.NewFlash != null)
            {
                FunJump(w.NewFlash);
            }
        }
        
        public void OnOpenURL(UI_CellNewFlash w)
        {
            if(w != null && w.NewFlash != null)
            {
                DraritoSDKManager.Singleton.OpenURL(w.NewFlash.f_Webpage);
            }
        }

        /// <summary>
        /// Example: with cards A, B and C, closing A destroys it and reveals B at index 0; closing
        /// C last empties the list and closes the window. A null card skips removal but still
        /// reveals the next card or closes.
        /// </summary>
        public void OnClickClose(UI_CellNewFlash w)
        {
            if (w != null)
            {
                m_AllNewFlashList.Remove(w);
                w.Hide();
            }

            if (m_AllNewFlashList.Count > 0)
            {
                m_AllNewFlashList[0].Show = true;
                m_AllNewFlashList[0].ShowTsAnim();
            }
            else
            {
                Close();
            }
        }
        
        /// <summary>
        /// Follows the billboard window's jump rules, with three differences: link 1 opens the item
        /// mall with f_ChooseID selected, links 2 and 3 hide this window by deactivating its
        /// object, and there is no link 10 branch. Values with no branch open nothing.
        /// </summary>
        private void FunJump(Item_t_newsflash config)
        {
            //跳转界面   1.礼包商城、2.许愿池、3.分解台、4.灵兽蛋、5.监听ui_activity_camp界面、6.杂货铺、7.vip界面、8.签到界面、9.盲盒界面
            if (config.f_Link == 1)
            {
                //打开道具商城红色2级标签的界面
                MallExtend mallExtend = new MallExtend();
                mallExtend.itemId = config.f_ChooseID;
                UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_mall, UIFlag.ui_newflash, false, mallExtend);
            }
            else if (config.f_Link == 2)
            {
                //许愿池
                if (NoviceGuide.ListeningWishingWell)
                {
                    CommonFunJump.Singleton.FunWndSkip(12, UIFlag.ui_newflash, UIFlag.ui_newflash);
                }
                else
                {
                    UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_newflash);
                    if (wnd != null)
                    {
                        // Deactivating the object only hides the window; it is not closed here.
                        wnd.CachedGameObject.SetActive(false);
                    }
                    CommonFunJump.Singleton.FunWndSkip(14, UIFlag.ui_newflash);
                }
            }
            else if (config.f_Link == 3)
            {
                //分解台
                if (NoviceGuide.ListeningWishingWell)
                {
                    CommonFunJump.Singleton.FunWndSkip(12, UIFlag.ui_newflash, UIFlag.ui_newflash);
                }
                else
                {
                    UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_newflash);
                    if (wnd != null)
                    {
                        wnd.CachedGameObject.SetActive(false);
                    }
                    CommonFunJump.Singleton.FunWndSkip(15, UIFlag.ui_newflash);
                }
            }
            else if (config.f_Link == 4)
            {
                //灵兽
                if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Spirit))
                {
                    FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Spirit);
                    return;
                }
                UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_hatch_eggs, UIFlag.ui_newflash, false, (int)config.f_SpiritType);
            }
            else if (config.f_Link == 5)
            {
                //活动ui
                if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Activity))
                {
                    FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Activity);
                    return;
                }
                bool isRight = false;
                if (GameDefine.IsOpenLua)
                {
                    XLua.LuaTable luatable = XLuaManager.Singleton.GetLuaTable("UI_ActivityWnd");
                    if (luatable != null && luatable.Get<Action>("Show") != null)
                    {
                        LuaHelper.OpenActivity((int)config.f_ActivityID);
                        isRight = true;
                    }
                }
                if (!isRight)
                {
                    //策划没有功能档期要求未开放ui活动界面
                    UIMessageMgr.ShowSystemUnopenedMsgTip();
                    return;
                }
            }
            else if (config.f_Link == 6)
            {
                //杂货铺
                if (CSingleton<ClientBaby>.Singleton.Babies.Count >= 1)
                {
                    if (CSingleton<ClientCouple>.Singleton.Single == false)
                    {
                        //判断是否有儿童
                        BabyInfo.Stage stage = BabyInfo.Stage.Baby;

                        for (int i = 0, imax = CSingleton<ClientBaby>.Singleton.Babies.Count; i < imax; i++)
                        {
                            if (CSingleton<ClientBaby>.Singleton.Babies[i].EnumStage == BabyInfo.Stage.Child)
                            {
                                stage = BabyInfo.Stage.Child;
                                break;
                            }
                        }

                        if (stage != BabyInfo.Stage.Baby)
                        {
                            //打开道具商城红色2级标签的界面
                            MallExtend mallExtend = new MallExtend();
                            mallExtend.itemId = config.f_ChooseID;
                            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_baby_mall, UIFlag.ui_newflash, false, mallExtend, UIFlag.ui_newflash);
                        }
                        else
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("您的宝宝还未成长为儿童，无法使用宝宝的杂货铺"));
                        }
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("您是单身，无法使用宝宝的杂货铺"));
                    }
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("您还未拥有宝宝，无法使用宝宝的杂货铺"));
                }
            }
            else if (config.f_Link == 7)
            {
                //vip界面
                CSingleton<ClientVIP>.Singleton.OpenChargeWnd();
            }
            else if (config.f_Link == 8)
            {
                //签到界面
                UIManager.ShowUISync(UIFlag.ui_checkin);
            }
            else if (config.f_Link == 9)
            {
                //盲盒界面
                UIManager.ShowUISync(UIFlag.ui_blind_box, UIFlag.ui_blind_box, UIFlag.ui_newflash,false,null);
            }
        }

        /// <summary>
        /// For ui_newflash it needs the first-recharge flag set and recharge enabled, then clears
        /// the flag so this path runs once. A player who has not charged, or cannot claim the
        /// first-charge reward, gets the first-recharge page; otherwise the special gift opens if
        /// it is active. For ui_first_recharge only the special gift check runs, and any other flag
        /// does nothing.
        /// </summary>
        public static void CheckCloseJump(UIFlag uiFlag)
        {
            if (UIFlag.ui_newflash == uiFlag)
            {
                if (!CSingleton<ClientSetting>.Singleton.IsOpenFirstRecharge() || !CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Recharge))
                {
                    return;
                }

                CSingleton<ClientSetting>.Singleton.SetOpenFirstRechargeState(false);
                // Example: HasCharged true with CanGetFirstChargeReward false still opens the
                // first-recharge page, because either failing check is enough.
                if (!CSingleton<ClientVIP>.Singleton.HasCharged || !CSingleton<ClientVIP>.Singleton.CanGetFirstChargeReward)
                {
                    UI_VIPWnd.Create(UI_VIPWnd.Widget.FirstRecharge);
                }
                else
                {
                    //check特惠礼包界面
                    if (CSingleton<ClientActivity>.Singleton.SpecialGiftIsOpen)
                    {
                        UI_SpecialGiftWnd.Create();
                    }
                }
            }
            else if (UIFlag.ui_first_recharge == uiFlag)
            {
                if (CSingleton<ClientActivity>.Singleton.SpecialGiftIsOpen)
                {
                    UI_SpecialGiftWnd.Create();
                }
            }
        }
    }
}
