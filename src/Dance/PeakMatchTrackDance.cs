/*
 * Runs the track peak-match mode. Unlike the other modes, the loading coroutine already creates
 * the TrackNoteController from the music data, difficulty and star boss controller, waits for its
 * assets, and then sets up a crit-crystal controller on the player's root bone. BeginGame opens
 * the dance window, calls the base class and then broadcasts that the track UI root should become
 * active. Update drives the note controller and sends the end message once, and Dispose destroys
 * both controllers before the base class.
 */
using System.Collections;
using Modules.UI;
using Dance.MusicTool;
using Common.Messenger;

namespace Dance
{
    // 滑轨模式
    public class PeakMatchTrackDance : PeakMatchDance
    {
        /// <summary>
        /// Created during loading rather than in BeginGame, so it exists as soon as isLoadUI is
        /// set.
        /// </summary>
        private TrackNoteController noteController;
        private TrackCritCrystalController critBallCtrl;

        /// <summary>
        /// Valid once loading has created noteController.
        /// </summary>
        protected override uint TotalComboCount => noteController.TotalComboNum;
        private bool isSendEndRoom = false;

        public PeakMatchTrackDance() : base(eDanceGameMode.PeakMatchTrack)
        {

        }

        protected override void LoadUI()
        {
            base.LoadUI();
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        private IEnumerator loadUIAssets()
        {
            var ie = UIManager.ShowUIAsync(UIFlag.ui_dance_track);
            while (ie.MoveNext())
                yield return null;
            ie = UIManager.ShowUIAsync(UIFlag.ui_starlight_theatre, UIFlag.ui_peakmatch_dance);
            while (ie.MoveNext())
                yield return null;

            bool isInitController = false;
            // The controller's constructor takes musicData and Difficulty, so both have to be set
            // before LoadUI starts this coroutine.
            noteController = new TrackNoteController(musicData, Difficulty, starBossCtrl);
            noteController.LoadAsset(() => { isInitController = true; });
            while (!isInitController)
                yield return null;

            bool isLoadCritBall = false;
            critBallCtrl = new TrackCritCrystalController();
            critBallCtrl.Init(Player.BoneRoot, () => { isLoadCritBall = true; });
            while (!isLoadCritBall)
                yield return null;
            isLoadUI = true;
        }

        protected override void BeginGame()
        {
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }

        private IEnumerator AsynBeginGame()
        {
            yield return
                GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));

            base.BeginGame();
            // Sent after base.BeginGame, and this is the only place where this mode turns the
            // track UI root on.
            Messenger<bool>.Broadcast("OnChangeTrackUIRootActive", true);
        }

        public override void Update()
        {
            base.Update();
            if (noteController != null)
            {
                // Because the controller exists from the end of loading, it is updated every frame
                // from then on, including before BeginGame.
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
