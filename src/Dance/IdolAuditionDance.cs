
/*
 * Audition variant of IdolDance. It adds a miss-animation listener, loads the audition UI, and
 * drives an AuditionArrowsController that is built once the main dance UI is shown. Update steps
 * the controller each frame and tells the room once when the controller reports its end. Dispose
 * stops the controller and disposes the grade controller before running the base cleanup.
 */
namespace Dance
{
    /// <summary>
    /// 偶像舞蹈
    /// </summary>
    public class IdolAuditionDance : IdolDance
    {
        private AuditionArrowsController m_arrowsCtrl;
        private bool m_isSendEndRoom = false;

        public IdolAuditionDance() : base(eDanceGameMode.IdolAudition){}

        public override void Start(DanceParameter param)
        {
            base.Start(param);
        }

        public override void RegisterMessenger()
        {
            base.RegisterMessenger();
            // Removed again in RemoveMessenger using the same message name and handler.
            Common.Messenger.Messenger.AddListener("AuditionHitMiss", OnPlayMissAnim);
        }

        public override void RemoveMessenger()
        {
            base.RemoveMessenger();
            Common.Messenger.Messenger.RemoveListener("AuditionHitMiss", OnPlayMissAnim);
        }

        protected override void LoadUI()
        {
            base.LoadUI();
            // The coroutine handle is kept in loadUICoroutine; isLoadUI becomes true only after
            // the audition UI finishes loading.
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        protected override void LoadExtra()
        {
            OtherPlayerGradeController.instance.Init(dancers);
        }

        private System.Collections.IEnumerator loadUIAssets()
        {
            System.Collections.IEnumerator ie = Modules.UI.UIManager.ShowUIAsync(Modules.UI.UIFlag.ui_dance_audition);
            // Advances the UI loader one step per frame and discards whatever it yields.
            while (ie.MoveNext())
                yield return null;
            isLoadUI = true;
        }
        protected override void BeginGame()
        {
            // base.BeginGame is deferred until ui_dance is shown. Until then m_arrowsCtrl stays
            // null, and Update skips it.
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }

        private System.Collections.IEnumerator AsynBeginGame()
        {
            yield return GameDefine.Mono.StartCoroutine(Modules.UI.UIManager.ShowUIAsync(Modules.UI.UIFlag.ui_dance, danceType, Modules.UI.UIFlag.ui_dress_select));
            base.BeginGame();
            //开启试炼
            m_arrowsCtrl = new AuditionArrowsController();
            m_arrowsCtrl.Init(Common.AudioManager.GetAudioSource(Common.eAudioChannel.BGM), musicData, Difficulty, starBossCtrl);
        }

        public override void Update()
        {
            base.Update();
            if (m_arrowsCtrl != null)
            {
                m_arrowsCtrl.Update();
                // m_isSendEndRoom ensures the wait-to-end message goes out only once, even if
                // IsEnd stays true on later frames.
                if (!m_isSendEndRoom && m_arrowsCtrl.IsEnd)
                {
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgWaitToEnd();
                    m_isSendEndRoom = true;
                }
            }
        }

        public override void Dispose()
        {
            // Audition teardown runs only when m_isDestroyWaitRoom is clear (a deferred quit comes
            // back here with it cleared); the base cleanup always runs.
            if (!m_isDestroyWaitRoom)
            {
                if (m_arrowsCtrl != null)
                {
                    m_arrowsCtrl.Stop();
                    m_arrowsCtrl = null;
                }
                OtherPlayerGradeController.instance.Dispose();
            }
            base.Dispose();
        }

        private void OnPlayMissAnim()
        {
            Player.SuspendToDanceMiss();
        }
    }
}
