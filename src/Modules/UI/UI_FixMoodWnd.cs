/*
 * Mood picker window shown over the personal-info window. The mood list is read from Config_t_mood
 * in InitWndOnAwake. OnShowWnd takes the MoodIndex from ExData, keeps that same object as m_index,
 * and passes it to the mood wheel with the list and this window. OK sends m_index.m_moodIndex and
 * closes, so it sends whatever selection that object, or a replacement set through CurrSelectMood,
 * holds at that moment.
 */
using System.Collections.Generic;
using ClientData;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using JallaRa;
using JallaRa.Network.Utility;

//修改心情界面
namespace Modules.UI
{
    public class UI_FixMoodWnd : UIWndBase
    {
        #region 变量
        
        /// <summary>
        /// 用来传到服务器的参数
        /// </summary>
        public class MoodIndex
        {
            /// <summary>
            /// A byte, so a mood index is limited to 0..255.
            /// </summary>
            public byte m_moodIndex;
        }

        /// <summary>
        /// Public so the mood wheel, which is handed this window, can read or replace the selection
        /// that OK sends.
        /// </summary>
        public MoodIndex CurrSelectMood
        {
            get { return m_index; }
            set { m_index = value; }
        }

        [SerializeField] private UITextureEx m_bg;
        [SerializeField] private UISprite m_CloseBtn;
        [SerializeField] private UISprite m_OkBtn;
        [SerializeField] private UIWrapContentMood m_ContentMood;
        [SerializeField] private UILabel m_CenterMood;

        private List<Item_t_mood> m_mood;
        private MoodIndex m_index;
        #endregion

        #region 重载方法
        public static void Create(object exData)
        {
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_fix_mood, UIFlag.none,false,exData);
        }

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_fix_mood;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_bg.SetMainTexture("CommonTex/", "panel_bg_new");
            UIEventListener.Get(m_CloseBtn.cachedGameObject).onClick = OnCloseClick;
            UIEventListener.Get(m_OkBtn.cachedGameObject).onClick = OnOkClick;
            m_mood = Config_t_mood.Singleton.MoodList;
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
        }


        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null&&wndData.ExData!=null)
            {
                m_index = wndData.ExData as MoodIndex;
                m_ContentMood.ShowMood(m_mood,m_index.m_moodIndex,this);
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
            // Relies on OnShowWnd having received a MoodIndex; m_index is assigned nowhere else.
            CSingleton<ClientPlayer>.Singleton.SendMsgChangeMood(m_index.m_moodIndex);
            Close();
        }
    }
}
