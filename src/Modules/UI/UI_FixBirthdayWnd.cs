/*
 * Birthday editor window shown over the personal-info window. OnShowWnd expects a BirthdayDate in
 * ExData and seeds the month and day wheels from it. OK builds a year-month-day string with the
 * fixed year 2000 from the wheels' current values. It sends a change message only when that string
 * differs from the player's stored Birthday, and closes the window either way.
 */
using ClientData;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    //修改生日界面
    public class UI_FixBirthdayWnd : UIWndBase
    {
        
        
        public string GetPattern => m_Pattern;
        private const string m_Pattern = @"^[0-9]{1,2}";

        [SerializeField] private UITextureEx m_bg;
        [SerializeField] private UISprite m_CloseBtn;
        [SerializeField] private UIWrapContentDay_New m_ContentDay;
        [SerializeField] private UIWrapContentMonth_New m_ContentMonth;
        [SerializeField] private UISprite m_OkBtn;
        [SerializeField] private UILabel m_CenterMonth;
        [SerializeField] private UILabel m_CenterDay;

        private UI_PersonalInfoNewWnd.BirthdayDate date;


        #region 重载方法
        public static void Create(object exData)
        {
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_fix_birthday, UIFlag.none,false,exData);
        }

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_fix_birthday;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_bg.SetMainTexture("CommonTex/", "panel_bg_new");
            UIEventListener.Get(m_CloseBtn.cachedGameObject).onClick = OnCloseClick;
            UIEventListener.Get(m_OkBtn.cachedGameObject).onClick = OnOkClick;
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
        }


        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null && wndData.ExData != null)
            {
                // The as cast yields null for any other ExData type, and the next line
                // dereferences it, so callers must pass a BirthdayDate.
                date = wndData.ExData as UI_PersonalInfoNewWnd.BirthdayDate;
                m_ContentMonth.ShowMonth(date.m_Month,date.m_Day);
                m_ContentDay.ShowDay(date.m_Month, date.m_Day);
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
  
        }
        #endregion
        public void OnCloseClick(GameObject go)
        {
            Close();
        }

        public void OnOkClick(GameObject go)
        {
            string year = "2000";
            int month =m_ContentMonth.month;
            int day =m_ContentDay.day;
            // D2 zero-pads month and day, so month 3, day 7 gives 20000307. The comparison is
            // plain text against RoleInfo.Birthday, so only the same layout counts as unchanged.
            string strBirthday = string.Format("{0}{1:D2}{2:D2}", year, month, day);
            string roleBirthday = CSingleton<ClientPlayer>.Singleton.RoleInfo.Birthday;
            if (!string.IsNullOrEmpty(strBirthday) && strBirthday.Equals(roleBirthday)==false)
            {
                GameMsg_C2S_ChangeBirthday msg = new GameMsg_C2S_ChangeBirthday();
                msg.m_szYear = year;
                // The message carries month and day unpadded, e.g. 3 and 7, unlike the comparison
                // string.
                msg.m_szMonth = month.ToString();
                msg.m_szDay = day.ToString();
                CSingleton<ClientPlayer>.Singleton.SendMsgChangeBirthday(msg);
            }
            Close();
        }
    }
}
