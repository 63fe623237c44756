/*
 * Drives the embryo screen. While the due time in the baby's m_nTime is ahead of server time, it
 * shows a countdown, the boy/girl rate bar, and speed-up and change-sex buttons. Once that time
 * has passed, it shows the current star and a birth button instead. ResetWnd picks the mode and
 * keeps one repeating timer running, either ResetCountDown every 0.3 s or ResetStarName every
 * second, and ResetCountDown calls back into ResetWnd when the due time passes. Server requests
 * report a msgcode where 0 means success and any other value is shown as a localized message.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI {
    public class UI_BabyEmbryoWnd : UI_AutoSortDepthWnd {
        protected override UIFlag UIFlag => UIFlag.ui_baby_embryo;

        [SerializeField] GameObject m_buttonClose;
        [SerializeField] UITexture m_textureBg;
        [SerializeField] GameObject m_nodeEmbryoing;
        [SerializeField] GameObject m_btnSpeedUp;
        [SerializeField] GameObject m_btnChangeSex;
        [SerializeField] UILabel m_labelCountDown;
        [SerializeField] BackAndForthWindow m_transBar;
        [SerializeField] UILabel m_labelRateBoy;
        [SerializeField] UILabel m_labelRateGirl;
        [SerializeField] UISprite[] m_spriteRateCells;
        [SerializeField] GameObject m_nodeCanBorn;
        [SerializeField] UILabel m_labelStar;
        [SerializeField] UISprite m_spriteStar;
        [SerializeField] GameObject m_btnStarDetail;
        [SerializeField] GameObject m_btnBorn;

        uint m_babyID;
        MainImageAssetItem m_imageAsset;

        /// <summary>
        /// 胚胎界面
        /// </summary>
        public static void Create(uint babyID) {
            UIManager.ShowUISync(UIFlag.ui_baby_house, UIFlag.ui_baby_embryo, UIFlag.none, exData: babyID);
        }

        JallaRa.BabyInfo BabyInfo => CSingleton<ClientBaby>.Singleton.GetBabyByID(m_babyID);

        public static Item_t_baby_star GetBabyStar(DateTime time) {
            var now = DateTime.Now;
            // Keeps only the time of day and places it on today's date, so the input's own date
            // plays no part in the match.
            time = new DateTime(now.Year, now.Month, now.Day, time.Hour, time.Minute, time.Second);
            // Entries are checked in array order, and the first whose first or second range
            // contains the time wins. Both ranges include their end points, and finding no match
            // throws.
            foreach (var cfg in Config_t_baby_star.Singleton.Array) {
                var start1 = DateTime.Parse(cfg.f_Time1_Start);
                var end1 = DateTime.Parse(cfg.f_Time1_End);
                if (time >= start1 && time <= end1) {
                    return cfg;
                }
                var start2 = DateTime.Parse(cfg.f_Time2_Start);
                var end2 = DateTime.Parse(cfg.f_Time2_End);
                if (time >= start2 && time <= end2) {
                    return cfg;
                }
            }
            throw new InvalidOperationException("Cann't find right star, time: " + time);
        }

        public override void InitWndOnStart() {
            base.InitWndOnStart();
            UIEventListener.Get(m_buttonClose).onClick = OnClickClose;
            UIEventListener.Get(m_btnSpeedUp).onClick = OnClickSpeedUp;
            UIEventListener.Get(m_btnChangeSex).onClick = OnClickChangeSex;
            UIEventListener.Get(m_btnStarDetail).onClick = OnClickStarDetail;
            UIEventListener.Get(m_btnBorn).onClick = OnClickBorn;
            Messenger.AddListener(MessengerEventDef.Baby_OnBabyInfoChangedRes, OnBabyInfoChangeRes);
            m_imageAsset = new MainImageAssetItem("Baby", "bgBabyEmploy", true, false);
            m_imageAsset.Load(() => {
                m_textureBg.mainTexture = m_imageAsset.TexObject;
            });

            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"),
                ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"),
                ESafeArea.Right,
                new List<string> {
                    "CurrencyRoot/Sprite_TopCurrencyBG"
                });
        }

        /// <summary>
        /// Hides the change-sex window if it is open; this runs when rate changes stop applying, on
        /// birth or when the countdown ends.
        /// </summary>
        void TryCloseChangeSexWnd() {
            var changeSexWnd = UIManager.GetUIWnd(UIFlag.ui_baby_change_sex) as UI_BabyChangeSexWnd;
            if (changeSexWnd) {
                changeSexWnd.Hide();
            }
        }

        void OnBabyInfoChangeRes() {
            // Once the stage is Baby, this window closes along with any open change-sex window;
            // any other change just redraws it.
            if (BabyInfo.EnumStage == JallaRa.BabyInfo.Stage.Baby) {
                // 宝宝已出生
                UIMessageMgr.ShowMessageTips(Localization.Get("宝宝出生了"));
                Close();
                TryCloseChangeSexWnd();
            } else {
                // 宝宝处于胚胎
                UIMessageMgr.ShowMessageTips(Localization.Get("宝宝的信息变更了"));
                ResetWnd();
            }
        }

        void Born() {
            CSingleton<ClientBaby>.Singleton.Born(m_babyID, (msgCode, baby) => {
                if (msgCode == 0) {
                    // Sex 0 is reported as a boy and any other value as a girl, the same split the
                    // data window uses.
                    UIMessageMgr.ShowMessageBoxOnlyOK(baby.m_nSex == 0 ? Localization.Get("宝宝出生了，是一个男孩") : Localization.Get("宝宝出生了，是一个女孩"));
                    Close();
                    var houseWnd = UIManager.GetUIWnd(UIFlag.ui_baby_house) as UI_BabyHouseWnd;
                    if (houseWnd != null) {
                        houseWnd.ResetWnd();
                    }
                } else {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msgCode.ToString()));
                }
            });
        }

        void OnClickBorn(GameObject go) {
            var msg = Localization.Get("宝宝当前星座：{0}。现在要将宝宝出生吗？");
            // The star shown is the one for the current server time of day, the same one
            // ResetStarName displays.
            var star = GetBabyStar(CSingleton<ClientPlayer>.Singleton.CurDtServerTime);
            UIMessageMgr.ShowMessageBoxOKCancel(
                string.Format(msg, star.f_StarName), Born, null);
        }

        void OnClickStarDetail(GameObject go) {
            UI_BabyStarDetailWnd.Create();
        }

        void OnClickClose(GameObject go) {
            Close();
        }

        void SpeedUp() {
            CSingleton<ClientBaby>.Singleton.BreadSpeed(m_babyID, (uint msgcode) => {
                if (msgcode == 0) {
                    UIMessageMgr.ShowMessageTips("加速成功");
                } else {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msgcode.ToString()), null, null);
                }
            });
        }

        /// <summary>
        /// ts is the due time minus server time, so it is negative only after the due time. At the
        /// exact due moment it is zero, so birth is not yet allowed, which agrees with the now &gt;
        /// bornDt test in ResetWnd.
        /// </summary>
        bool CanBorn(out TimeSpan ts) {
            var bornDt = CommonFunc.ConvertIntDateTime(BabyInfo.m_nTime);
            var now = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            ts = bornDt - now;
            return ts.TotalSeconds < 0;
        }

        void OnClickSpeedUp(GameObject go) {
            TimeSpan ts;
            if (CanBorn(out ts)) {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("宝宝孕育已完成，无需加速"));
                return;
            }
            var constant = Config_t_baby_constant.Singleton.Array[0];
            // Each started hour is charged in full: 2 h 6 m left gives TotalHours 2.1, which
            // rounds up to 3, so the cost is three times f_AcceleratePregnancyCost.
            var gap = Mathf.CeilToInt((float)ts.TotalHours);
            var costGem = constant.f_AcceleratePregnancyCost * (uint)gap;
            UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("消耗{0}钻加速，可立即完成孕育。是否加速？"),
                costGem), () => {
                    // SpeedUp is sent only when the gem check passes.
                    if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem, costGem, false)) {
                        SpeedUp();
                    }
                });
        }

        void OnClickChangeSex(GameObject go) {
            m_transBar.Show();
            // The bar's Hide becomes the change-sex window's hide callback, so the bar shown here
            // is hidden again when that window hides.
            UI_BabyChangeSexWnd.Create(m_babyID, m_transBar.Hide);
        }

        public override void OnShowWnd(UIWndData wndData) {
            m_babyID = (uint)wndData.ExData;
            base.OnShowWnd(wndData);
            ResetWnd();
        }

        void ResetWnd() {
            var constant = Config_t_baby_constant.Singleton.Array[0];
            var totalHour = constant.f_PregnancyTime;
            var bornDt = CommonFunc.ConvertIntDateTime(BabyInfo.m_nTime);
            var now = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            var canBorn = now > bornDt;
            m_nodeEmbryoing.SetActive(!canBorn);
            m_nodeCanBorn.SetActive(canBorn);
            if (canBorn) {
                CancelInvoke("ResetCountDown");
                // The IsInvoking guards stop repeated ResetWnd calls, from messages or from the
                // countdown, from stacking duplicate repeating timers.
                if (!IsInvoking("ResetStarName")) {
                    InvokeRepeating("ResetStarName", 0f, 1f);
                }
            } else {
                CancelInvoke("ResetStarName");
                if (!IsInvoking("ResetCountDown")) {
                    InvokeRepeating("ResetCountDown", 0f, 0.3f);
                }
                // The rate bar is only redrawn while the embryo is still growing.
                ResetRateBar();
            }
        }

        void ResetStarName() {
            var nowDt = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            var nameFormat = Localization.Get("宝宝星座：{0}");
            var star = GetBabyStar(nowDt);
            var name = star.f_StarName;
            m_labelStar.text = string.Format(nameFormat, name);
            m_spriteStar.spriteName = "constellation/" + star.f_StarID;
        }

        // 倒计时
        void ResetCountDown() {
            var constant = Config_t_baby_constant.Singleton.Array[0];
            var totalHour = constant.f_PregnancyTime;
            var bornDt = CommonFunc.ConvertIntDateTime(BabyInfo.m_nTime);
            var now = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            // When the due time passes mid-countdown, ResetWnd cancels this timer and starts the
            // star-name one, so the completion tip is shown once.
            if (now > bornDt) {
                ResetWnd();
                TryCloseChangeSexWnd();
                UIMessageMgr.ShowMessageTips(Localization.Get("宝宝孕育完成"));
                return;
            }
            var ts = bornDt - now;
            // TotalHours is used rather than Hours, so the hour field can exceed 23: 27 h 5 m 9 s
            // left shows as 27:05:09.
            var countDownHour = (int)ts.TotalHours;
            var countDownMinute = ts.Minutes;
            var countDownSecond = ts.Seconds;
            var format = Localization.Get("孕育倒计时 {0:D2}:{1:D2}:{2:D2}");
            m_labelCountDown.text = string.Format(format,
                countDownHour, countDownMinute, countDownSecond);
        }

        public void ResetRateBar() {
            var boyRate = BabyInfo.m_nSex;
            var girlRate = 100 - boyRate;
            // Each of ten cells stands for 10 percent, truncated. For example, m_nSex 37 gives
            // labels 37% and 63% and cellRate 3, so cells 0 to 2 are blue and 3 to 9 red;
            // m_spriteRateCells needs at least ten entries.
            var cellRate = (int)(boyRate / 10f);
            m_labelRateBoy.text = $"{boyRate}%";
            m_labelRateGirl.text = $"{girlRate}%";
            for (var i = 0; i < 10; i++) {
                var cell = m_spriteRateCells[i];
                var isBlue = cellRate > i;
                cell.spriteName = isBlue ? "frameBlue" : "frameRed";
            }
        }

        public override void OnHideWnd() {
            // Undoes the listener, both timers and the background texture that InitWndOnStart and
            // ResetWnd set up.
            Messenger.RemoveListener(MessengerEventDef.Baby_OnBabyInfoChangedRes, OnBabyInfoChangeRes);
            base.OnHideWnd();
            CancelInvoke("ResetCountDown");
            CancelInvoke("ResetStarName");
            if (m_imageAsset != null) {
                m_imageAsset.Destroy();
                m_imageAsset = null;
            }
        }
    }
}
