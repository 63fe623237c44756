/*
 * Runs the audition-style tutorial dance on top of DanceGuide. A tutorial message starts the
 * dance, which builds an arrows controller from the BGM audio source, the music data, the
 * difficulty and the star boss controller. Update ticks that controller each frame and reports the
 * end once. Miss messages play the player's miss animation. LoadUI shows the tutorial window and
 * then the audition dance window before it sets isLoadUI, and Dispose stops the controller before
 * the base cleanup runs.
 */
using Common;
using ClientData;
using UnityEngine;
using Common.Messenger;
using System.Collections;
using JallaRa.Network.Utility;

namespace Dance
{
    // 音舞达人玩法教学
    public class AuditionDanceGuide : DanceGuide
    {
        private AuditionArrowsController m_arrowsCtrl; // 箭头控制
        /// <summary>
        /// Keeps OnDanceEnd to a single call, because IsEnd stays true on every frame after the
        /// song ends.
        /// </summary>
        private bool m_broadcastedDanceEnd = false;

        public AuditionDanceGuide()
            : base(eDanceGameMode.AuditionGuide)
        { }

        public override void RegisterMessenger()
        {
            base.RegisterMessenger();

            Messenger.AddListener("AuditionHitMiss", OnPlayMissAnim);
            // The base class also registers "NoviceGuide_BeginDance" to the virtual BeginDance, so
            // either message reaches the override below.
            Messenger.AddListener("NoviceGuide_BeginAuditionDance", BeginDance);
        }

        public override void RemoveMessenger()
        {
            base.RemoveMessenger();

            Messenger.RemoveListener("AuditionHitMiss", OnPlayMissAnim);
            Messenger.RemoveListener("NoviceGuide_BeginAuditionDance", BeginDance);
        }

        protected override void LoadUI()
        {
            base.LoadUI();
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        IEnumerator loadUIAssets()
        {
            IEnumerator ie = Modules.UI.UIManager.ShowUIAsync(Modules.UI.UIFlag.ui_novice_guide, Modules.UI.UIFlag.ui_dance_audition_guide);
            // Steps the async enumerator once per frame, so the audition window only starts
            // loading after both tutorial windows are shown.
            while (ie.MoveNext()) { yield return null; }

            ie = Modules.UI.UIManager.ShowUIAsync(Modules.UI.UIFlag.ui_dance_audition);
            while (ie.MoveNext()) { yield return null; }

            isLoadUI = true;
        }

        protected override void BeginDance()
        {
            // The base call stops the guide music and calls BaseDance.BeginGame before the arrows
            // controller exists.
            base.BeginDance();

            m_arrowsCtrl = new AuditionArrowsController();
            m_arrowsCtrl.Init(AudioManager.GetAudioSource(eAudioChannel.BGM),
                this.musicData, this.Difficulty, this.starBossCtrl);
        }

        public override void Update()
        {
            base.Update();
            if (m_arrowsCtrl != null)
            {
                m_arrowsCtrl.Update();

                // The controller is still ticked after IsEnd; only the end report is gated.
                if (!m_broadcastedDanceEnd && m_arrowsCtrl.IsEnd)
                {
                    this.OnDanceEnd();
                    m_broadcastedDanceEnd = true;
                }
            }
        }

        public override void Dispose()
        {
            if (m_arrowsCtrl != null)
            {
                // Stop runs before the reference is cleared, and clearing it stops Update from
                // ticking the controller.
                m_arrowsCtrl.Stop();
                m_arrowsCtrl = null;
            }

            base.Dispose();
        }


        private void OnPlayMissAnim()
        {
            Player.SuspendToDanceMiss();
        }
    }
}
