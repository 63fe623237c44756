/*
 * Runs the idol-stage arrow mode. Foot effects are skipped by marking them loaded, the other
 * players' grade display is initialized with the dancers, and only the dynamic dance window is
 * shown before isLoadUI is set. BeginGame waits for the dance window, runs the base BeginGame, and
 * then builds a DynamicArrowsController from the BGM source, the music data, the difficulty and
 * the star boss controller. Update ticks it and sends the room's wait-to-end message once it
 * reports IsEnd. Miss messages play the player's miss animation.
 */
using Common;
using ClientData;
using UnityEngine;
using Common.Messenger;
using System.Collections;
using JallaRa.Network.Utility;
using UIManager = Modules.UI.UIManager;
using UIFlag = Modules.UI.UIFlag;

namespace Dance
{
    public class IdolDynamicDance : IdolDance
    {
        private DynamicArrowsController m_arrowsCtrl; // 箭头控制
        private bool m_isSendEndRoom = false;

        public IdolDynamicDance()
            : base(eDanceGameMode.IdolDynamic)
        { }

        public override void Start(DanceParameter param)
        {
            // Only forwards to the base start.
            base.Start(param);
        }

        public override void RegisterMessenger()
        {
            base.RegisterMessenger();

            Messenger.AddListener("AuditionHitMiss", OnPlayMissAnim);
        }

        public override void RemoveMessenger()
        {
            base.RemoveMessenger();
            Messenger.RemoveListener("AuditionHitMiss", OnPlayMissAnim);
        }

        protected override void LoadFootEff()
        {
            // Marks foot effects as loaded without loading any, so the base loading sequence can
            // continue.
            this.isLoadFootEffect = true;
        }

        protected override void LoadUI()
        {
            base.LoadUI();
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        protected override void LoadExtra()
        {
            // The grade controller is a shared instance. Dispose releases it only when
            // m_isDestroyWaitRoom is clear.
            OtherPlayerGradeController.instance.Init(dancers);
        }

        IEnumerator loadUIAssets()
        {
            IEnumerator ie = UIManager.ShowUIAsync(UIFlag.ui_dance_dynamic);
            while (ie.MoveNext()) { yield return null; }

            isLoadUI = true;
        }

        protected override void BeginGame()
        {
            // Not awaited, so the arrows controller exists only after the dance window has been
            // shown.
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }

        IEnumerator AsynBeginGame()
        {
            yield return GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));
            base.BeginGame();

            m_arrowsCtrl = new DynamicArrowsController();

            m_arrowsCtrl.Init(AudioManager.GetAudioSource(eAudioChannel.BGM),
                this.musicData, this.Difficulty, this.starBossCtrl);
        }

        public override void Update()
        {
            base.Update();
            if (m_arrowsCtrl != null)
            {
                m_arrowsCtrl.Update();

                // Keeps SendMsgWaitToEnd to one call while the controller keeps being ticked.
                if (!m_isSendEndRoom && m_arrowsCtrl.IsEnd)
                {
                    CSingleton<ClientRoom>.Singleton.SendMsgWaitToEnd();
                    m_isSendEndRoom = true;
                }
            }
        }
        public override void Dispose()
        {
            // Grade controller and arrows are released only when m_isDestroyWaitRoom is clear (a
            // deferred quit comes back here with it cleared), before base.Dispose runs.
            if (!m_isDestroyWaitRoom)
            {
                OtherPlayerGradeController.instance.Dispose();

                if (m_arrowsCtrl != null)
                {
                    m_arrowsCtrl.Stop();
                    m_arrowsCtrl = null;
                }
            }
            base.Dispose();
        }

        private void OnPlayMissAnim()
        {
            // Triggered by the "AuditionHitMiss" message registered in RegisterMessenger.
            Player.SuspendToDanceMiss();
        }
    }
}
