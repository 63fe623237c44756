/*
 * Runs a Dynamic-mode dance on top of BaseDance. Starting the game first shows the dance UI
 * asynchronously, then runs the base start. It then creates the arrow controller, bound to the BGM
 * audio source, music data, difficulty and star boss controller, plus a robot note controller over
 * it. Each Update drives that controller and sends the room's wait-to-end message at most once,
 * and Dispose stops it. An "AuditionHitMiss" message plays the player's miss animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Messenger;
using Modules.UI;
using JallaRa.Network.Utility;
using ClientData;
using UnityEngine.UI;
using LUA_NAME = UnityEngine.Events;
using Dance.MusicTool;

namespace Dance
{
    public class DynamicDance : BaseDance
    {
        private DynamicArrowsController ArrowsCtrl;
        private RobotNoteController m_RobotNoteCtrl;

        private bool isSendEndRoom = false;

        public DynamicDance() : base(eDanceGameMode.Dynamic)
        {

        }

        public override void Start(DanceParameter param)
        {
            base.Start(param);
        }

        public override void RegisterMessenger()
        {
            base.RegisterMessenger();
            // Removed again in RemoveMessenger with the same handler, so the two must stay paired.
            Messenger.AddListener("AuditionHitMiss", OnPlayMissAnim);
        }

        public override void RemoveMessenger()
        {
            base.RemoveMessenger();
            Messenger.RemoveListener("AuditionHitMiss", OnPlayMissAnim);
        }

        protected override void LoadFootEff()
        {
            // Marks foot effects as loaded without loading any asset.
            isLoadFootEffect = true;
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

        private IEnumerator loadUIAssets()
        {
            // Audiences skip the dynamic UI. The enumerator is advanced by hand, one step per
            // frame, and isLoadUI is only set once it finishes.
            if (!IsAudience)
            {
                IEnumerator ie = UIManager.ShowUIAsync(UIFlag.ui_dance_dynamic);
                while (ie.MoveNext())
                {
                    yield return null;
                }
            }

            isLoadUI = true;
        }

        protected override void BeginGame()
        {
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }

        private IEnumerator AsynBeginGame()
        {
            IEnumerator enumerator = UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select);
            yield return GameDefine.Mono.StartCoroutine(enumerator);
            base.BeginGame();

            // Created only after the UI and the base start finish, so Update skips the controller
            // until then.
            ArrowsCtrl = new DynamicArrowsController();
            ArrowsCtrl.Init(AudioManager.GetAudioSource(eAudioChannel.BGM), musicData, Difficulty, starBossCtrl);

            m_RobotNoteCtrl = new RobotNoteController(ArrowsCtrl);

            if (IsCoupleDance)
            {
                // The list is passed by ref so the controller can fill in begin times before every
                // dancer gets the same list.
                ArrowsCtrl.SetShowTimeAnimBeginTime(ref showTimeCoupleAnimList);
                for (int i = 0; i < dancers.Count; i++)
                {
                    dancers[i].playerDanceCtrl.SetShowTimeAnimData(showTimeCoupleAnimList);
                }
            }
        }

        public override void Update()
        {
            base.Update();

            if (ArrowsCtrl != null)
            {
                ArrowsCtrl.Update();

                // Sends at most once, guarded by isSendEndRoom: when the arrows finish (never for
                // an audience) or when the timer expires.
                if (!isSendEndRoom && ((ArrowsCtrl.IsEnd && !IsAudience) || isTimeExpires()))
                {
                    CSingleton<ClientRoom>.Singleton.SendMsgWaitToEnd();
                    isSendEndRoom = true;
                }
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // The grade controller is only disposed when the wait room is being destroyed.
            if (m_isDestroyWaitRoom)
            {
                OtherPlayerGradeController.instance.Dispose();
            }
            if (ArrowsCtrl != null)
            {
                ArrowsCtrl.Stop();
                // Nulled so that a later Update does nothing.
                ArrowsCtrl = null;
            }
        }

        private void OnPlayMissAnim()
        {
            Player.SuspendToDanceMiss();
        }
    }
}
