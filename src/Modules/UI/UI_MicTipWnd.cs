/*
 * Shows the voice-recording hint while a recording runs. Opening resets both fill sprites and
 * subscribes to the "StopRecordVoiceMsg" event, which hides the window. Each frame, Update
 * advances a looping microphone fill and a progress circle. It hides the window once 30 seconds
 * have passed or ReadyShow is false.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_MicTipWnd : UIWndBase
    {
        [SerializeField]
        private UISprite micSpr;

        [SerializeField]
        private UISprite circleSpr;

        private float maxVoiceTime = 30f;

        private float currTime = 0f;

        private float micVal = 0f;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_mic_voice_tip;
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The listener is removed again in OnHideWnd, so the stop event only reaches this
            // window while it is shown.
            Common.Messenger.Messenger.AddListener("StopRecordVoiceMsg", StopRecord);
            StartRecord();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Common.Messenger.Messenger.RemoveListener("StopRecordVoiceMsg", StopRecord);
        }

        private void StartRecord()
        {
            currTime = 0;
            micVal = 0;

            SetMicVal(micVal);
            SetCirlceVal(currTime);
        }

        private void SetMicVal(float val)
        {
            if (null != micSpr)
            {
                micSpr.fillAmount = val;
            }
        }

        private void SetCirlceVal(float val)
        {
            if (null != circleSpr)
            {
                circleSpr.fillAmount = val;
            }
        }

        private void StopRecord()
        {
            UIManager.HideUIWnd(m_UIID);
        }

        private void Update()
        {
            if (ReadyShow && currTime < maxVoiceTime)
            {
                // The mic fill grows by 0.2 per second and wraps back to 0 when it reaches 1, so
                // one cycle takes about five seconds.
                micVal += Time.deltaTime * 0.2f;
                SetMicVal(micVal);
                if (micVal >= 1.0f)
                {
                    micVal = 0.0f;
                }

                currTime += Time.deltaTime;
                // The circle stays empty for the first second and then shows elapsed time over the
                // 30-second limit. For example, 15 s gives a fill of 0.5.
                if (currTime >= 1.0f)
                {
                    SetCirlceVal(currTime / maxVoiceTime);
                }
            }
            else
            {
                StopRecord();
            }            
        }
    }
}
