/*
 * Rating window. Each star cell reports its index to ChangeStar, which fills stars up to that
 * index. Confirm sends the chosen rating (index plus one) through ClientActivity.SendEsteemGuide;
 * if the top star was chosen, the reply opens the Android store URL from PackageConfig. Cancel
 * sends the current value and closes, and showing the window clears IsShowEsteemGuide.
 */
using UnityEngine;
using Common;
using ClientData;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_AppraiseWnd : UIWndBase
    {
        [SerializeField]
        GameObject m_btn_confirm;
        [SerializeField]
        GameObject m_btn_cancel;

        [SerializeField]
        UISpriteAnimationExtend m_animExtend;

        [SerializeField]
        private TweenPosition TP_starRoot = null;

        [SerializeField]
        List<UI_Cell_Appraise> starList = new List<UI_Cell_Appraise>();

        /// <summary>
        /// -1 means no star is chosen yet; Cancel then sends a rating of 0.
        /// </summary>
        int m_index = -1;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_appraise;
        }

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_appraise, UIFlag.ui_appraise);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_btn_confirm).onClick = OnClickConfirm;
            UIEventListener.Get(m_btn_cancel).onClick = OnClickCancel;

            // Loops the "songzi_" frames at 4 frames per second.
            m_animExtend.framesPerSecond = 4;
            m_animExtend.loop = true;
            m_animExtend.namePrefix = "songzi_";
            m_animExtend.enabled = true;
            m_animExtend.snap = false;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            for(int i = 0; i < starList.Count; i++)
            {
                // Each cell gets its list index and ChangeStar as its callback.
                starList[i].Show((uint)i, ChangeStar);
            }
            CSingleton<ClientData.ClientActivity>.Singleton.IsShowEsteemGuide = false;
        }

        void OnClickConfirm(GameObject go)
        {
            // With no star chosen, the star row tweens toward a new position and is pointed back
            // to its start 0.25 s later; nothing is sent.
            if (m_index == -1)
            {
                TP_starRoot.to = new Vector3(-140f, 12f, 0f);
                Invoke("StopTweenPosition", 0.25f);
                return;
            }
            // Rating is one-based. Example: the third star gives index 2 and sends 3.
            CSingleton<ClientData.ClientActivity>.Singleton.SendEsteemGuide((uint)(m_index + 1), OnClickConfirmRes);
        }

        void OnClickConfirmRes(GameMsg_S2C_EsteemGuideRes onRes)
        {
            // Only the highest star opens the store page; any other rating just closes.
            if (m_index == starList.Count - 1)
            {
                DraritoSDKManager.Singleton.OpenURL(PackageConfig.Singleton.AndroidUrl);
                Close();
                return;
            }
            Close();
        }
        void OnClickCancel(GameObject go)
        {
            CSingleton<ClientData.ClientActivity>.Singleton.SendEsteemGuide((uint)(m_index + 1), res => { });
            Close();
        }
        void StopTweenPosition()
        {
            TP_starRoot.to = TP_starRoot.from;
        }
        void ChangeStar(uint index)
        {
            m_index = (int)index;
            for (int i = 0; i < starList.Count; i++)
            {
                // Fills every star up to and including the chosen one. Example: index 2 fills the
                // first three.
                if(i <= index)
                {
                    starList[i].RefreshStar(true);
                }else
                {
                    starList[i].RefreshStar(false);
                }
            }
        }
    }
}
