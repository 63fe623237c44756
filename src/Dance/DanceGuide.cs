/*
 * Base class for the tutorial dance modes. Start plays a looping clip on a new GameObject before
 * the base start, so music covers the loading. Tutorial messages then drive the countdown, which
 * shows the practice window, and the dance start, which stops that clip and calls
 * BaseDance.BeginGame. This class's BeginGame override only enables the emotion gauge. OnDanceEnd
 * disables the gauge and broadcasts the tutorial end message. GoBack destroys the clip's object
 * and reloads the world UI.
 */
using Common;
using Modules.UI;
using ClientData;
using UnityEngine;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace Dance
{

    public class DanceGuide : BaseDance
    {
        private AudioSource m_audioSource;



        public DanceGuide(eDanceGameMode danceMode)
            : base(danceMode)
        {

        }

        public override void Start(DanceParameter param)
        {
            // Created before base.Start so the loop is already playing while the base start runs.
            this.m_audioSource = new GameObject("Bubble_dance_guide_audio").AddComponent<AudioSource>();
            this.m_audioSource.clip = Resources.Load("Music/creatrole") as AudioClip;
            this.m_audioSource.loop = true;
            this.m_audioSource.Play();

            base.Start(param);
        }

        protected override void GoBack()
        {
            if(this.m_audioSource)
            {
                GameObject.Destroy(this.m_audioSource.gameObject);
            }
            // The completion callback is the empty BackToTeachWnd below.
            CSingleton<GameLogic>.Singleton.LoadWorldUIFromDance(true, BackToTeachWnd);
        }

        private void BackToTeachWnd()
        {
        }


        private void BeginCountDown()
        {
            //完成新手引导倒计时和开始舞蹈这两件事
            UI_DancePracticeWnd.Content content = new UI_DancePracticeWnd.Content()
            {
                DanceMode = this.Mode,
                Param = this.danceParam
            };
            // The content passes this mode and the stored parameters, so the practice window knows
            // which tutorial it belongs to.
            UIManager.ShowUISync(UIFlag.ui_novice_guide, UIFlag.ui_dance_practice, UIFlag.ui_dance_bubble, false, content);
        }


        public override void RegisterMessenger()
        {
            // The base RegisterMessenger is not called here. Subclasses call this method first and
            // then add their own listeners.
            Messenger.AddListener("NoviceGuide_BeginCountDown", BeginCountDown);
            Messenger.AddListener("NoviceGuide_BeginDance", BeginDance); 
        }

        public override void RemoveMessenger()
        {
            Messenger.RemoveListener("NoviceGuide_BeginCountDown", BeginCountDown);
            Messenger.RemoveListener("NoviceGuide_BeginDance", BeginDance); 
        }

        protected virtual void BeginDance()
        {
            if(this.m_audioSource)
            {
                this.m_audioSource.Stop();
            }
            // base.BeginGame binds to BaseDance's version, not to the override below that enables
            // the emotion gauge.
            base.BeginGame();
        }

        protected override void BeginGame()
        {
            //`~ 玩家启用开心值集气表功能
            SetIsUseDanceEmotion(true);
		}

        protected void OnDanceEnd()
        {
            //`~ 玩家禁用开心值集气表功能
            SetIsUseDanceEmotion(false);
            Messenger.Broadcast("NoviceGuide_EndDance");
        }


        protected override void SendPreparingProgress(float rate, bool autoClose = true)
        {
            // Shows the local loading window with the rate; the autoClose argument is not used.
            UIMessageMgr.ShowLoadingWnd(rate);
        }

        protected override void SendMsgWaitToStart()
        {
            // Set before the base call, so the base sees the opening show as active.
            isOpeningShow = true;
            base.SendMsgWaitToStart();
        }

        protected override void CameraBeginMove()
        {
            // Points the camera at the local player's model.
            this.CameraCtrl.BeginShowtime(this.Player.ModelTrans);
        }

        /// <summary>
        /// Empty, so show time has no effect in tutorial modes.
        /// </summary>
        public override void BeginShowTime()
        {

        }
    }
}
