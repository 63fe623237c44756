/*
 * Runs the track-note variant of the starlight theatre dance mode on top of its base class. LoadUI
 * starts a coroutine that shows the track and theatre windows, then creates and loads the note
 * controller and the crystal controller in turn, waiting on each callback before setting isLoadUI.
 * Update ticks the note controller and calls OnDanceEnd the first time it reports the end. Dispose
 * destroys both controllers before the base cleanup runs.
 */
using UnityEngine;
using System.Collections;
using Common;
using Common.Messenger;
using System.Collections.Generic;
using Modules.UI;
using Dance.MusicTool;
using System.Security.Cryptography;
using JallaRa;
using Dance.DanceAnim;


namespace Dance
{
    public class StarlightTheatreTrackDance : StarlightTheatreDance
    {
        private TrackNoteController noteController;
        private TrackCritCrystalController critBallCtrl;
        /// <summary>
        /// Keeps OnDanceEnd to a single call, made on the first frame IsEnd is seen true.
        /// </summary>
        private bool isSendEndRoom = false;

        /// <summary>
        /// Read from the note controller, which exists only after loadUIAssets has created it.
        /// </summary>
        protected override uint TotalComboCount
        {
            get
            {
                return noteController.TotalComboNum;
            }
        }
        public StarlightTheatreTrackDance() : base(eDanceGameMode.StarlightTheatreTrack)
        {
        }

        protected override void LoadUI()
        {
            base.LoadUI();

            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        private IEnumerator loadUIAssets()
        {
            // Each ShowUIAsync enumerator is stepped by hand, yielding one frame per step, so the
            // next window waits until the previous one has finished.
            IEnumerator ie = UIManager.ShowUIAsync(UIFlag.ui_dance_track);

            while (ie.MoveNext())
            {
                yield return null;
            }
            UI_StarlightTheatreDanceWnd.Content uiContent = new UI_StarlightTheatreDanceWnd.Content
            {
                ConfigMusic = SongInfoContent.Config,
                Players = danceParam.DancePlayerDataList,
                MusicData = musicData
            };
            ie = UIManager.ShowUIAsync(UIFlag.ui_starlight_theatre, UIFlag.ui_starlight_theatre_dance, UIFlag.none, false, uiContent);

            while (ie.MoveNext())
            {
                yield return null;
            }

            // The load callbacks set these flags, and the loops check them once per frame, so the
            // crystal controller starts loading only after the note controller is ready.
            bool isInitController = false;
            noteController = new TrackNoteController(musicData, Difficulty, starBossCtrl);
            noteController.LoadAsset(() =>
            {
                isInitController = true;
            });

            while (!isInitController)
            {
                yield return null;
            }

            bool isLoadCritBall = false;
            critBallCtrl = new TrackCritCrystalController();
            critBallCtrl.Init(Player.BoneRoot, () =>
            {
                isLoadCritBall = true;
            });
            while (!isLoadCritBall)
            {
                yield return null;
            }

            isLoadUI = true;
        }

        protected override void BeginGame()
        {
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }

        private IEnumerator AsynBeginGame()
        {
            // base.BeginGame runs only after the dance UI has finished showing; the track UI root
            // is then switched on by broadcast.
            yield return GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));
            base.BeginGame();
            Messenger<bool>.Broadcast("OnChangeTrackUIRootActive", true);
        }

        public override void Update()
        {
            base.Update();

            // noteController is null until loading creates it and again after Dispose; in those
            // times only the base update runs.
            if (noteController != null)
            {
                noteController.Update();

                if (!isSendEndRoom && noteController.IsEnd)
                {
                    OnDanceEnd();
                    isSendEndRoom = true;
                }
            }
        }

        public override void Dispose()
        {
            if (noteController != null)
            {
                noteController.Destroy();
                noteController = null;
            }

            if (critBallCtrl != null)
            {
                critBallCtrl.Destroy();
                critBallCtrl = null;
            }
            base.Dispose();
        }
    }
}
