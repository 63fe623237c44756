/*
 * Shows one baby's profile and offers rename, forget and a button that opens
 * UI_BabyCloseDetailWnd. Create passes the baby ID as extra data, and OnShowWnd stores it.
 * ResetWnd then fills every label (name, sex, birth date, star, stage and the two m_mapIntimacy
 * values) from the baby record. Forgetting goes through a confirmation box and then Forget, which
 * sends the request; on success it closes this window and refreshes the baby house window.
 */
using System;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI {
    public class UI_BabyDataWnd : UI_AutoSortDepthWnd {
        protected override UIFlag UIFlag => UIFlag.ui_baby_data;

        [SerializeField] Transform m_root;
        [SerializeField] GameObject m_btnClose;
        [SerializeField] BackAndForthWindow m_anim;
        [SerializeField] UILabel m_labelName;
        [SerializeField] UILabel m_labelSex;
        [SerializeField] UILabel m_labelBirthday;
        [SerializeField] UILabel m_labelStar;
        [SerializeField] UILabel m_labelStage;
        [SerializeField] UILabel m_labelClose;
        [SerializeField] GameObject m_btnChangeName;
        [SerializeField] GameObject m_btnForget;
        [SerializeField] UISprite m_spriteStar;
        [SerializeField] GameObject m_btnCloseDetail;

        public static void Create(uint babyID) {
            UIManager.ShowUISync(UIFlag.ui_baby_house, UIFlag.ui_baby_data, UIFlag.none, exData: babyID);
        }

        public override void InitWndOnAwake() {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnClose).onClick = (go) => Hide();
            UIEventListener.Get(m_btnChangeName).onClick = OnClickChangeName;
            UIEventListener.Get(m_btnForget).onClick = OnClickForget;
            UIEventListener.Get(m_btnCloseDetail).onClick = OnClickCloseDetail;
        }

        void OnClickCloseDetail(GameObject go) {
            UI_BabyCloseDetailWnd.Create();
        }

        /// <summary>
        /// 遗忘
        /// </summary>
        void Forget() {
            // A nonzero forget time marks a baby that is already forgotten, so the request is not
            // sent again.
            if (Baby.m_nForgetTime != 0) {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("此宝宝已被遗忘"), null, null);
                return;
            }
            CSingleton<ClientData.ClientBaby>.Singleton.Forget(Baby.m_nID, true, (uint msgcode) => {
                if (msgcode == 0) {
                    Close();
                    UIMessageMgr.ShowMessageTips(Localization.Get("遗忘成功"));
                    var houseWnd = UIManager.GetUIWnd(UIFlag.ui_baby_house) as UI_BabyHouseWnd;
                    if (houseWnd) {
                        houseWnd.ResetWnd();
                    }
                } else {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msgcode.ToString()));
                }
            });
        }

        void OnClickForget(GameObject go) {
            var msg = Localization.Get("宝宝被遗忘，{0}小时后才会消失，是否继续？（倒计时内，可随时取消遗忘操作）");
            // Only the first row of the constant table is read, and its forget time fills the {0}
            // hour slot of the confirmation text.
            var forgetHour = Config_t_baby_constant.Singleton.Array[0].f_ForgetTime;
            UIMessageMgr.ShowMessageBoxOKCancel(
                string.Format(msg, forgetHour), Forget, null);
        }

        void OnClickChangeName(GameObject go) {
            UI_BabyFixNameWnd.Create(Baby);
        }

        string GetStageName() {
            switch (Baby.m_nStage) {
                case 0: return Localization.Get("胚胎期");
                case 1: return Localization.Get("婴儿期");
                case 2: return Localization.Get("儿童期");
                // Only stages 0, 1 and 2 have a name; any other value throws, which aborts
                // ResetWnd.
                default: throw new ArgumentException("Unexpected stage: " + Baby.m_nStage);
            }
        }

        uint m_babyID;
        /// <summary>
        /// Looked up on every access rather than cached, so each use sees the record ClientBaby
        /// currently holds.
        /// </summary>
        JallaRa.BabyInfo Baby => CSingleton<ClientData.ClientBaby>.Singleton.GetBabyByID(m_babyID);

        public override void OnShowWnd(UIWndData wndData) {
            m_babyID = (uint)wndData.ExData;
            base.OnShowWnd(wndData);
            m_root.localScale = new Vector3(0.1f, 0.1f);
            m_anim.Show();
            ResetWnd();
        }

        public void ResetWnd() {
            var name = Baby.m_strName;
            // Only 0 maps to the first label; every other value, not just 1, gets the second.
            var sex = Baby.m_nSex == 0 ? Localization.Get("男孩") : Localization.Get("女孩");
            var dt = CommonFunc.ConvertIntDateTime(Baby.m_nTime);
            // There is no zero padding, so single-digit months and days print as one digit.
            var time = $"{dt.Year}-{dt.Month}-{dt.Day}";

            // The star comes from the birth time of day alone, because GetBabyStar moves that time
            // onto the current date.
            var star = UI_BabyEmbryoWnd.GetBabyStar(dt);
            var starName = star.f_StarName;

            var stage = GetStageName();

            // TryGetValue leaves the out value at 0 when the player or partner has no entry, so a
            // missing value shows as 0.
            Baby.m_mapIntimacy.TryGetValue(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID, out uint mine);
            Baby.m_mapIntimacy.TryGetValue(CSingleton<ClientData.ClientCouple>.Singleton.CoupleId, out uint partner);
            var close = $"{mine} | {partner}";

            m_labelName.text = string.Format(Localization.Get("昵称：{0}"), name);
            m_labelSex.text = string.Format(Localization.Get("性别：{0}"), sex);
            m_labelBirthday.text = string.Format(Localization.Get("出生日期：{0}"), time);
            m_labelStar.text = string.Format(Localization.Get("星座：{0}"), starName);
            m_labelStage.text = string.Format(Localization.Get("阶段：{0}"), stage);
            m_labelClose.text = string.Format(Localization.Get("亲密度：{0}"), close);
            m_spriteStar.spriteName = "constellation/" + star.f_StarID;
        }

        public void Hide() {
            m_anim.Hide();
            m_anim.OnHide = Close;
        }
    }
}
