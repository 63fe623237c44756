/*
 * Hosts the VIP shop window. A tab bar switches between the first recharge, recharge, VIP
 * privilege, month card, gift and official recharge widgets, and a shared VIP level and growth
 * panel sits along the bottom. Create opens the window through UIManager with a starting widget,
 * which OnShowWnd reads from ExData before calling SwitchWidget. SwitchWidget shows one widget,
 * resets it, refreshes the growth panel, moves that panel for the chosen tab and selects the
 * matching tag. Tag indices and Widget values are used interchangeably, and Messenger events
 * refresh the panel and the recharge widgets while the window is registered.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Modules.UI;
using ClientData;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_VIPWnd : UI_AutoSortDepthWnd
        , ILittleRedPointable
    {
        protected override UIFlag UIFlag { get { return UIFlag.ui_vip; } }

        /// <summary>
        /// These values are used as indices into m_tagManager.TagArray, and tag choices are cast
        /// back to Widget, so the enum order must follow the tag bar.
        /// </summary>
        public enum Widget
        {
            FirstRecharge,
            Recharge,
            VipPrivilege,
            MonthCard,
            Gift,

            Recharge_Official,
        }

        public UI_RechargeWidget RechargeWidget { get { return m_rechargeWidget; } }
        public UI_VIPMonthCardWnd MonthCardWnd { get { return m_monthCardWnd; } }
        public UI_RechargeWidget_CN_activity RechargeWidget_CN_activity { get { return m_rechargeWidget_CN_activity; } }

        [SerializeField]
        UITextureEx m_bg;
        [SerializeField]
        GameObject m_btnClose;
        [SerializeField]
        UI_TagManager m_tagManager;
        [SerializeField]
        UITexture m_textureVague;

        [SerializeField]
        GameObject m_ObjVip;
        [SerializeField]
        UILabel m_vipLevel;
        [SerializeField]
        UISlider m_vipBar;
        [SerializeField]
        UILabel m_labelNextGem;
        [SerializeField]
        UILabel m_labelNextLevel;
        [SerializeField]
        UILabel m_labelCurProgress;

        [SerializeField]
        UI_FirstRechargeWidget m_firstRechargeWidget;
        [SerializeField]
        UI_VipPrivilegeWidget m_vipPrivilegeWidget;
        [SerializeField]
        UI_RechargeWidget m_rechargeWidget;
        [SerializeField]
        UI_VIPMonthCardWnd m_monthCardWnd;
        [SerializeField]
        UI_SpecialGiftWidget m_specialGiftWidget;

        [SerializeField]
        UI_RechargeWidget_CN_activity m_rechargeWidget_CN_activity;

        [SerializeField]
        UIGrid tagGrid;

        [SerializeField]
        GameObject m_root_VIPCorwn;
        [SerializeField]
        GameObject m_root_VIPProgressBar;
        [SerializeField]
        GameObject m_root_VIPHints;

        private Widget m_currentWidget = Widget.VipPrivilege;

        /// <summary>
        /// Local positions of the crown, progress bar and hints roots for the Recharge layout; the
        /// next three are for VipPrivilege. The other handled tabs hide m_ObjVip instead.
        /// </summary>
        private Vector3 v_VIPCorwn_Recharge = new Vector3(-176.0f, 72.0f, 0.0f);
        private Vector3 v_VIPProgressBar_Recharge = new Vector3(-62.0f, 34.0f, 0.0f);
        private Vector3 v_VIPHints_Recharge = new Vector3(-100.0f, -160.0f, 0.0f);

        private Vector3 v_VIPCorwn_VipPrivilege = new Vector3(244, 90.0f, 0.0f);
        private Vector3 v_VIPProgressBar_VipPrivilege = new Vector3(-75.0f, -32.1f, 0.0f);
        private Vector3 v_VIPHints_VipPrivilege = new Vector3(0.0f, -231.7f, 0.0f);

        /// <summary>
        /// Static entry point. defaultWidget travels as the window's extra data and is read back in
        /// OnShowWnd.
        /// </summary>
        public static void Create(Widget defaultWidget = Widget.Recharge)
        {
            UIManager.ShowUISync(UIFlag.ui_vip, defaultWidget);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnClose).onClick = OnClickClose;
            m_tagManager.onChooseHandle += m_tagManager_onChooseHandle;
            m_firstRechargeWidget.Init(this);
            // Hides the cell of the last tag in TagArray when the window wakes.
            m_tagManager.TagArray[m_tagManager.TagArray.Count - 1].m_Cell.gameObject.SetActive(false);

            // Adds SafeArea to the top-left and top-right currency anchors. The right one also
            // passes the path of the top currency background sprite.
            SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency_New/Panel_33/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency_New/Panel_33/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });
        }

        private void m_tagManager_onChooseHandle(int index)
        {
            // Any index with no matching Widget value throws InvalidOperationException.
            switch ((Widget)index)
            {
                case Widget.FirstRecharge:
                    SwitchWidget(Widget.FirstRecharge);
                    break;
                case Widget.Recharge:
                    SwitchWidget(Widget.Recharge);
                    break;
                case Widget.VipPrivilege:
                    SwitchWidget(Widget.VipPrivilege);
                    break;
                case Widget.MonthCard:
                    SwitchWidget(Widget.MonthCard);
                    break;
                case Widget.Gift:
                    SwitchWidget(Widget.Gift);
                    break;
                case Widget.Recharge_Official:
                    SwitchWidget(Widget.Recharge_Official);
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        void OnClickClose(GameObject go)
        {
            Hide();
        }

        void Hide()
        {
            // Instead of closing directly, asks UIManager to show the window stored in PreUIID,
            // passing this window's UIID.
            UIManager.ShowUISync(PreUIID, UIFlag.none, true, null, UIID);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Paired with RemoveMessage, which removes the same two handlers.
            Messenger.AddListener("OnRefreshVIPInfo", UpdateVIPInfo);
            Messenger.AddListener("OnRefreshRechargeInfo", OnRefreshRechargeInfo);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("OnRefreshVIPInfo", UpdateVIPInfo);
            Messenger.RemoveListener("OnRefreshRechargeInfo", OnRefreshRechargeInfo);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            Widget defaultWidget = Widget.Recharge;
            // Without ExData the window opens on Recharge. A FirstRecharge request also falls back
            // to Recharge once ClientVIP reports every first charge done.
            if (wndData.ExData != null)
            {
                defaultWidget = (Widget)wndData.ExData;
                if (defaultWidget == Widget.FirstRecharge && CSingleton<ClientVIP>.Singleton.FirstChargeAll())
                {
                    defaultWidget = UI_VIPWnd.Widget.Recharge;
                }
            }
            base.OnShowWnd(wndData);
            // Runs before SwitchWidget, so the first-recharge tag is already hidden when a tag
            // gets selected.
            RefreshRechargeTag();
            SwitchWidget(defaultWidget);
            // The backdrop texture comes from UI_VagueBackgroundWnd.GetVagueScreenShot for this
            // game object.
            m_textureVague.mainTexture = UI_VagueBackgroundWnd.GetVagueScreenShot(gameObject);
            Analysis.AnalysisManager.TrackCommonEvent(Analysis.AnalysisEventType.ENTER_RECHARGE_MALL);
            m_bg.SetMainTexture("UI_BG/", "bg_chargeGem", true);
        }

        public void SwitchWidget(Widget target)
        {
            m_currentWidget = target;
            bool firstRecharge = target == Widget.FirstRecharge;
            bool vipPrivilege = target == Widget.VipPrivilege;
            bool recharge = target == Widget.Recharge;
            bool gift = target == Widget.Gift;
            bool Recharge_Official = target == Widget.Recharge_Official;

            // At most one of these flags is true. m_monthCardWnd is not toggled here and is only
            // reset in its own case below.
            m_firstRechargeWidget.Show = firstRecharge;
            m_vipPrivilegeWidget.Show = vipPrivilege;
            m_rechargeWidget.Show = recharge;
            m_specialGiftWidget.Show = gift;
            m_rechargeWidget_CN_activity.Show = Recharge_Official;
            switch (target)
            {
                case Widget.VipPrivilege:
                    {
                        m_ObjVip.SetActive(true);

                        uint vipLv = CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel;
                        // VIP level 0 is passed to the privilege widget as level 1.
                        if (vipLv < 1)
                            vipLv = 1;
                        m_vipPrivilegeWidget.Reset(vipLv);
                        break;
                    }
                case Widget.Recharge:
                    {
                        m_ObjVip.SetActive(true);

                        m_rechargeWidget.Reset();
                        break;
                    }
                case Widget.MonthCard:
                    {
                        m_ObjVip.SetActive(false);

                        m_monthCardWnd.Reset();
                        break;
                    }
                case Widget.Gift:
                    {
                        m_ObjVip.SetActive(false);

                        m_specialGiftWidget.Reset();
                        break;
                    }
                case Widget.Recharge_Official:
                    {
                        m_ObjVip.SetActive(true);

                        m_rechargeWidget_CN_activity.Reset();
                        break;
                    }
                case Widget.FirstRecharge:
                    {
                        m_ObjVip.SetActive(false);

                        m_firstRechargeWidget.Reset();
                        break;
                    }
                default:
                    // An unknown value logs and returns before the growth panel, layout and tag
                    // are updated.
                    Debug.LogError("Unexpected Widget: " + target.ToString());
                    return;
            }
            UpdateVIPInfo();
            SetVIPInfoUIStyle(target);
            // Selecting the tag from the enum value keeps the tag bar in step even when the switch
            // comes from code rather than from a tap.
            m_tagManager.SetSelectedIndex((int)target);
        }

        void UpdateVIPInfo()
        {
            ushort vipLv = CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel;
            // Example: at VIP 3 the config for level 4 is read. With growth 500 and f_GrowthValue
            // 1000, the bar is 0.5, the progress reads 500/1000 and the gap shows 500.
            int nextLv = vipLv + 1;
            var item = Config_t_vip.Singleton.GetConfig((uint)nextLv);
            m_vipLevel.text = "VIP" + vipLv;
            if (item != null)
            {
                uint growthGap = item.f_GrowthValue - CSingleton<ClientVIP>.Singleton.VIPInfo.m_nGrowth;
                m_vipBar.value = CSingleton<ClientVIP>.Singleton.VIPInfo.m_nGrowth / (float)item.f_GrowthValue;
                m_labelCurProgress.text = string.Format("{0}/{1}", CSingleton<ClientVIP>.Singleton.VIPInfo.m_nGrowth, item.f_GrowthValue);
                m_labelNextGem.text = growthGap.ToString();
                m_labelNextLevel.text = string.Format(Localization.Get("[FFFFFFFF]即可成为[-][FBA063FF] VIP{0} [-]特权用户[-]"), nextLv);
            }
            else
            {
                // When no next-level config exists, the bar is full and the parent of the gap
                // label is hidden.
                m_vipBar.value = 1;
                m_labelNextGem.transform.parent.gameObject.SetActive(false);
            }
            // Runs on every refresh, including the OnRefreshVIPInfo event.
            m_vipPrivilegeWidget.SetSuperGiftBuyBtnState();
        }

        public IEnumerable<LittleRedPoint> GetLittleRedPoint()
        {
            // Yields three red points, on the FirstRecharge, MonthCard and Gift tags. Each sits at
            // the same offset from its tag cell and is driven by a ClientVIP or helper predicate.
            // The first two use the Recharge open key and the gift one uses None.
            yield return new LittleRedPoint(
                eFuncOpenKey.Recharge,
                m_tagManager.TagArray[(int)Widget.FirstRecharge].m_Cell.transform,
                100,
                new Vector3(50f, 20f),
                CSingleton<ClientVIP>.Singleton.HasFirstChargerReward);

            yield return new LittleRedPoint(
                eFuncOpenKey.Recharge,
                m_tagManager.TagArray[(int)Widget.MonthCard].m_Cell.transform,
                100,
                new Vector3(50f, 20f),
                LittleRedPointHelper.ShowRedPoint_MonthCard);

            yield return new LittleRedPoint(
                eFuncOpenKey.None,
                m_tagManager.TagArray[(int)Widget.Gift].m_Cell.transform,
                100,
                new Vector3(50f,20f),
                CSingleton<ClientVIP>.Singleton.CanDailyReward);
        }

        /// <summary>
        /// 设置VIP底部 相关UI的位置 及显示 
        /// </summary>
        void SetVIPInfoUIStyle(Widget style)
        {
            // Recharge_Official has no case here. Its layout keeps whatever positions were set
            // last, and m_ObjVip stays as SwitchWidget left it.
            switch (style)
            {
                case Widget.Recharge:
                    {
                        m_ObjVip.SetActive(true);

                        m_root_VIPCorwn.transform.localPosition = v_VIPCorwn_Recharge;
                        m_root_VIPProgressBar.transform.localPosition = v_VIPProgressBar_Recharge;
                        m_root_VIPHints.transform.localPosition = v_VIPHints_Recharge;
                        break;
                    }
                case Widget.VipPrivilege:
                    {
                        m_ObjVip.SetActive(true);

                        m_root_VIPCorwn.transform.localPosition = v_VIPCorwn_VipPrivilege;
                        m_root_VIPProgressBar.transform.localPosition = v_VIPProgressBar_VipPrivilege;
                        m_root_VIPHints.transform.localPosition = v_VIPHints_VipPrivilege;
                        break;
                    }
                case Widget.MonthCard:
                    {
                        m_ObjVip.SetActive(false);
                        break;
                    }

                case Widget.FirstRecharge:
                    {
                        m_ObjVip.SetActive(false);
                        break;
                    }

                case Widget.Gift:
                    {
                        m_ObjVip.SetActive(false);
                        break;
                    }
            }
        }

        void OnRefreshRechargeInfo()
        {
            // The recharge widget is always refreshed. The first-recharge widget is refreshed only
            // while its tag is still shown.
            m_rechargeWidget.Reset();
            if (!RefreshRechargeTag())
            {
                m_firstRechargeWidget.Reset();
            }
        }

        bool RefreshRechargeTag()
        {
            // Once every first charge is done, hides tag 0, the FirstRecharge tag, and repositions
            // the grid. The return value tells whether that happened.
            if (CSingleton<ClientVIP>.Singleton.FirstChargeAll())
            {
                m_tagManager.SetTagStatus(0, false);
                tagGrid.Reposition();
                return true;
            }
            return false;
        }
    }
}
