/*
 * Runs the arrow-based dynamic peak-match mode. Loading only opens the dynamic and peak-match
 * windows and marks the foot effect as loaded without loading one. BeginGame opens the dance
 * window and then creates a DynamicArrowsController over the BGM audio, the music data, the
 * difficulty and the star boss controller. Update drives the controller and sends the end message
 * once, and while the listener is registered an "AuditionHitMiss" message plays the player's miss
 * animation.
 */
using System.Collections;
using Modules.UI;
using Object = UnityEngine.Object;

namespace Dance
{
    // 动听模式
    public class PeakMatchDynamicDance : PeakMatchDance
    {
        private DynamicArrowsController m_arrowsCtrl = null;
        /// <summary>
        /// The cast converts the controller's count to uint, and because it reads the controller it
        /// needs AsynBeginGame to have run.
        /// </summary>
        protected override uint TotalComboCount => (uint) m_arrowsCtrl.TotalComboCount;
        private bool m_isSendEndRoom = false;

        public PeakMatchDynamicDance() : base(eDanceGameMode.PeakMatchDynamic)
        {

        }

        public override void RegisterMessenger()
        {
            base.RegisterMessenger();
            // The string key must match the one used in RemoveMessenger so that the listener is
            // detached again.
            Common.Messenger.Messenger.AddListener("AuditionHitMiss", OnPlayMissAnim);
        }

        public override void RemoveMessenger()
        {
            base.RemoveMessenger();
            Common.Messenger.Messenger.RemoveListener("AuditionHitMiss", OnPlayMissAnim);
        }

        protected override void LoadFootEff()
        {
            // No foot effect is loaded in this mode, so setting the flag directly lets loading
            // treat that step as done.
            isLoadFootEffect = true;
        }

        protected override void LoadUI()
        {
            base.LoadUI();
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        private IEnumerator loadUIAssets()
        {
            var ie = UIManager.ShowUIAsync(UIFlag.ui_dance_dynamic);
            while (ie.MoveNext())
                yield return null;
            ie = UIManager.ShowUIAsync(UIFlag.ui_starlight_theatre, UIFlag.ui_peakmatch_dance);
            while (ie.MoveNext())
                yield return null;
            // Unlike the other modes, nothing is loaded here beyond the two window sequences.
            isLoadUI = true;
        }

        protected override void BeginGame()
        {
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }

        private IEnumerator AsynBeginGame()
        {
            // The arrows controller is created only after the dance window is open and
            // base.BeginGame has run, so Update skips it until then.
            yield return
                GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));
            base.BeginGame();
            m_arrowsCtrl = new DynamicArrowsController();
            m_arrowsCtrl.Init(Common.AudioManager.GetAudioSource(Common.eAudioChannel.BGM), musicData, Difficulty, starBossCtrl);
        }

        public override void Update()
        {
            base.Update();
            if (m_arrowsCtrl != null)
            {
                m_arrowsCtrl.Update();
                // IsEnd stays true once reached, and the flag keeps OnDanceEnd to a single call.
                if (!m_isSendEndRoom && m_arrowsCtrl.IsEnd)
                {
                    OnDanceEnd();
                    m_isSendEndRoom = true;
                }
            }
        }

        public override void Dispose()
        {
            // In this mode base.Dispose runs before the arrows controller is stopped.
            base.Dispose();
            if (m_arrowsCtrl != null)
            {
                m_arrowsCtrl.Stop();
                m_arrowsCtrl = null;
            }
        }

        private void OnPlayMissAnim()
        {
            Player.SuspendToDanceMiss();
        }
    }
}
