/*
 * Runs the audition dance mode on top of BaseDance. Non-audience clients load the audition UI
 * first. When the game begins, it waits for the dance UI, then builds the arrows controller and a
 * robot note controller over it. Each Update ticks the arrows and sends the room's wait-to-end
 * message at most once. A miss broadcast plays the player's miss animation, and Dispose stops the
 * arrows before the base teardown runs.
 */
using Dance.MusicTool;
using System.Collections;
using Common;
using Modules.UI;
using UnityEngine;
using Common.Messenger;

namespace Dance
{
    public class AuditionDance : BaseDance
    {
        private AuditionArrowsController ArrowsCtrl;
        private RobotNoteController m_RobotNoteCtrl;
        /// <summary>
        /// Set once the wait-to-end message has gone out, so later frames never send it again.
        /// </summary>
        private bool isSendEndRoom;

        public AuditionDance() : base(eDanceGameMode.Audition)
        {
        }

        public override void Start(Dance.DanceParameter param)
        {
            base.Start(param);
        }

        public override void RegisterMessenger()
        {
            base.RegisterMessenger();
            // Paired with the removal in RemoveMessenger; each "AuditionHitMiss" broadcast runs
            // OnPlayMissAnim while registered.
            Messenger.AddListener("AuditionHitMiss", OnPlayMissAnim);
        }

        public override void RemoveMessenger()
        {
            base.RemoveMessenger();
            Messenger.RemoveListener("AuditionHitMiss", OnPlayMissAnim);
        }

        protected override void LoadUI()
        {
            base.LoadUI();
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        protected override void LoadExtra()
        {
            OtherPlayerGradeController.instance.Init(dancers);
        }

        IEnumerator loadUIAssets()
        {
            if (!IsAudience)
            {
                var ie = UIManager.ShowUIAsync(UIFlag.ui_dance_audition, null, UIFlag.none);
                // Steps the UI loader by hand, one MoveNext per frame, rather than handing the
                // enumerator to Unity to run.
                while (ie.MoveNext())
                {
                    yield return null;
                }
            }

            // Set for audience clients too, who skip the audition UI entirely.
            isLoadUI = true;
        }

        override protected void BeginGame()
        {
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }

        private IEnumerator AsynBeginGame()
        {
            // The dance UI must finish showing before base.BeginGame runs and the arrows
            // controller exists; until then Update sees a null ArrowsCtrl and skips all arrow
            // logic.
            yield return GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));
            base.BeginGame();
            ArrowsCtrl = new AuditionArrowsController();

            ArrowsCtrl.Init(AudioManager.GetAudioSource(eAudioChannel.BGM), musicData, Difficulty, starBossCtrl);
            // Built after Init because it takes the already initialised arrows controller.
            m_RobotNoteCtrl = new RobotNoteController(ArrowsCtrl);
            if (IsCoupleDance)
            {
                // The show-time list is passed by ref to the arrows controller, then that same
                // list is handed to every dancer's dance controller.
                ArrowsCtrl.SetShowTimeAnimBeginTime(ref showTimeCoupleAnimList);
                for (int i = 0; i < dancers.Count; i++)
                {
                    dancers[i].playerDanceCtrl.SetShowTimeAnimData(showTimeCoupleAnimList);
                }
            }
        }

        override public void Update()
        {
            base.Update();
            if (ArrowsCtrl != null)
            {
                ArrowsCtrl.Update();
                // The end message is sent once: by a player when the arrows end, or by anyone
                // when time expires (as BubbleDance does).
                if (!isSendEndRoom && ((ArrowsCtrl.IsEnd && !IsAudience) || isTimeExpires()))
                {
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgWaitToEnd();
                    isSendEndRoom = true;
                }
            }
        }

        override public void Dispose()
        {
            if (ArrowsCtrl != null)
            {
                // Cleared after stopping so Update's null check skips arrow logic from then on.
                ArrowsCtrl.Stop();
                ArrowsCtrl = null;
            }
            m_RobotNoteCtrl = null;
            // The grade controller set up in LoadExtra is released only when the wait room is
            // being destroyed.
            if (m_isDestroyWaitRoom)
            {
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
