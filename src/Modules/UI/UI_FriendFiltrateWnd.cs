/*
 * Filter window for requesting recommended friends by sex, age range and constellation. InitData
 * fills the option lists on awake and sets the popup defaults. Each button reloads its popup from
 * the matching list and shows it, and OnShowWnd hides all four popups. OK turns the centered
 * indices into a CFindRecommondCondition and asks ClientFriend for recommendations. A wait
 * indicator stays up until the OnGetRecommendFriendsRes message clears it and closes the window.
 */
using System.Collections.Generic;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_FriendFiltrateWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] private UI_PopupListView m_ViewSex;

        [SerializeField] private UI_PopupListView m_ViewMinAge;

        [SerializeField] private UI_PopupListView m_ViewMaxAge;

        [SerializeField] private UI_PopupListView m_ViewConstellation;

        [SerializeField] private GameObject m_BtnClose;

        [SerializeField] private GameObject m_BtnOK;

        [SerializeField] private GameObject m_BtnSex;

        [SerializeField] private GameObject m_BtnMinAge;

        [SerializeField] private GameObject m_BtnMaxAge;

        [SerializeField] private GameObject m_BtnConstellation;
        [SerializeField] private UITextureEx m_Bg;

        /// <summary>
        /// Options in popup order. Each popup's centered index is later used as an index into these
        /// lists.
        /// </summary>
        private List<string> m_ListSex;

        private List<string> m_ListMinAge;

        private List<string> m_ListMaxAge;

        private List<string> m_ListConstellation;
        private UIFlag _uiFlag;
        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_friend_filtrate; }
        }

        public override void InitWndOnAwake()
        {
        
            UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;

            UIEventListener.Get(m_BtnOK).onClick = OnClickBtnOK;

            UIEventListener.Get(m_BtnMinAge).onClick = OnClickBtnMinAge;

            UIEventListener.Get(m_BtnMaxAge).onClick = OnClickBtnMaxAge;

            UIEventListener.Get(m_BtnConstellation).onClick = OnClickBtnConstellation;

            UIEventListener.Get(m_BtnSex).onClick = OnClickBtnSex;

            m_ViewMinAge.onCenterCallback = OnCenterByMinAgeView;

            m_ViewMaxAge.onCenterCallback = OnCenterByMaxAgeView;

            InitData();
            base.InitWndOnAwake();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_GetRecommendFriendsResult>.AddListener("OnGetRecommendFriendsRes",
                OnFindRecommendPlayerRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_GetRecommendFriendsResult>.RemoveListener("OnGetRecommendFriendsRes",
                OnFindRecommendPlayerRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Every show starts with the popups closed. The centered indices are not reset here,
            // so earlier choices stay selected.
            m_ViewSex.Hide();
            m_ViewMinAge.Hide();
            m_ViewMaxAge.Hide();
            m_ViewConstellation.Hide();
          
            m_Bg.SetMainTexture("CommonTex/", "panel_bg_new_big");
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            m_Bg.UnloadAsset();
        }

        private void InitData()
        {
            m_ListSex = new List<string>();
            // Index 0 means no restriction, 1 boy and 2 girl; OnClickBtnOK remaps these to the
            // condition's sex codes.
            m_ListSex.Add(Localization.Get("All_Unlimit"));
            m_ListSex.Add(Localization.Get("All_Sex_Boy"));
            m_ListSex.Add(Localization.Get("All_Sex_Girl"));

            /// gm 支持的取推荐条件里设置的是查询最大年龄和最小年龄。。。与年龄界面上逻辑刚好相反 。。。。为了方便就弄成android同样的版本方便了。
            m_ListMinAge = new List<string>();
            m_ListMaxAge = new List<string>();
            // Both lists hold the same 56 ages, 15 to 70 inclusive, as strings that OnClickBtnOK
            // parses back into bytes.
            for (int i = 15; i <= 70; i++)
            {
                string strTemp = i.ToString();
                m_ListMaxAge.Add(strTemp);
                m_ListMinAge.Add(strTemp);
            }

            m_ListConstellation = new List<string>();
            // Index 0 is no restriction, and indices 1 to 12 match the keys All_Constell_1 to
            // All_Constell_12, so the centered index can be sent directly as the constellation
            // value.
            m_ListConstellation.Add(Localization.Get("All_Unlimit"));
            for (int i = 1; i <= 12; i++)
            {
                m_ListConstellation.Add(Localization.Get(string.Format("All_Constell_{0}", i.ToString())));
            }

            m_ViewMinAge.InitContent(m_ListMinAge);
            m_ViewMaxAge.InitContent(m_ListMaxAge);
            m_ViewConstellation.InitContent(m_ListConstellation);

            // The sex popup gets only its text and index here; its content is loaded when its
            // button is clicked.
            m_ViewSex.m_Txt.text = m_ListSex[0];
            m_ViewSex.CenterIndex = 0;

            m_ViewMinAge.m_Txt.text = m_ListMinAge[0];
            m_ViewMinAge.CenterIndex = 0;

            // The max-age popup starts at its last entry, 70, and the min-age popup at 15, so the
            // default covers the whole range.
            m_ViewMaxAge.m_Txt.text = m_ListMaxAge[m_ListMaxAge.Count - 1];
            m_ViewMaxAge.CenterIndex = m_ListMaxAge.Count - 1;

            m_ViewConstellation.m_Txt.text = m_ListConstellation[0];
            m_ViewConstellation.CenterIndex = 0;
        }

        private void OnClickBtnMinAge(GameObject go)
        {
            // Each button reloads its popup from the stored list before showing it.
            m_ViewMinAge.InitContent(m_ListMinAge);
            m_ViewMinAge.Show();
        }

        private void OnClickBtnMaxAge(GameObject go)
        {
            m_ViewMaxAge.InitContent(m_ListMaxAge);
            m_ViewMaxAge.Show();
        }

        private void OnClickBtnConstellation(GameObject go)
        {
            m_ViewConstellation.InitContent(m_ListConstellation);
            m_ViewConstellation.Show();
        }

        private void OnClickBtnSex(GameObject go)
        {
            m_ViewSex.InitContent(m_ListSex);
            m_ViewSex.Show();
        }

        private void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        private void OnClickBtnOK(GameObject go)
        {
            // Sex and constellation are sent by index, and the ages by the parsed value of the
            // centered entry.
            byte sex = (byte) m_ViewSex.CenterIndex;
            byte constell = (byte) m_ViewConstellation.CenterIndex;
            byte minage = byte.Parse(m_ListMinAge[m_ViewMinAge.CenterIndex]);
            byte maxage = byte.Parse(m_ListMaxAge[m_ViewMaxAge.CenterIndex]);
            // The wait indicator stays until OnFindRecommendPlayerRes clears it.
            UIMessageMgr.ShowMsgWait(true);

            CFindRecommondCondition kCondition = new CFindRecommondCondition();
            // Remaps the popup index to the condition's sex code: 0 (no restriction) becomes 2, 1
            // becomes 0 and 2 becomes 1. Any other index leaves the field at its default.
            if (0 == sex)
            {
                kCondition.m_nSex = 2;
            }
            else if (1 == sex)
            {
                kCondition.m_nSex = 0;
            }
            else if (2 == sex)
            {
                kCondition.m_nSex = 1;
            }

            // Turns the ages into a birth-year range from the server time's year, with the oldest
            // age giving the earliest year. For ages 20 to 30 and a year Y, YearMin is Y minus 30
            // and YearMax is Y minus 20.
            kCondition.m_nYearMin = (ushort) (CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Year - maxage);
            kCondition.m_nYearMax = (ushort) (CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Year - minage);
            kCondition.m_nConstellation = constell;

            CSingleton<ClientFriend>.Singleton.GetRecommendFriend(true, kCondition);
        }

        /// <summary>
        /// Closes on any result; the message content is not read here.
        /// </summary>
        private void OnFindRecommendPlayerRes(GameMsg_S2C_GetRecommendFriendsResult msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            UIManager.HideUIWnd(UIID);
        }

        private void OnCenterByMinAgeView()
        {
        }

        private void OnCenterByMaxAgeView()
        {
        }
    }
}
