/*
 * Runs the idol-stage track mode. Unlike the other idol modes, the note controller is created
 * during LoadUI, right after the track window is shown. Its assets load before the crit crystal
 * controller is set up on the player's root bone, and isLoadUI is set only after both. BeginGame
 * waits for the dance window, runs the base BeginGame, and broadcasts a message that activates the
 * track UI root. Update ticks the note controller from the moment it exists. Once the controller
 * reports IsEnd, Update sends the room's wait-to-end message once and hides the track window's
 * root.
 */
using Common;
using ClientData;
using UnityEngine;
using Common.Messenger;
using System.Collections;
using JallaRa.Network.Utility;
using Dance.MusicTool;
using Modules.UI;

namespace Dance
{
    public class IdolTrackDance : IdolDance
    {

        private TrackNoteController m_noteController;

        private TrackCritCrystalController m_critBallCtrl;

        private bool m_isSendEndRoom = false;

        public IdolTrackDance()
            : base(eDanceGameMode.IdolTrack)
        { }

        public override void Start(DanceParameter param)
        {
            // Only forwards to the base start; the two messenger overrides below do the same.
            base.Start(param);
        }

        public override void RegisterMessenger()
        {
            base.RegisterMessenger();
        }

        public override void RemoveMessenger()
        {
            base.RemoveMessenger();
        }

        protected override void LoadUI()
        {
            base.LoadUI();
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        IEnumerator loadUIAssets()
        {
            IEnumerator ie = UIManager.ShowUIAsync(UIFlag.ui_dance_track);
            while (ie.MoveNext()) { yield return null; }

            bool isInitController = false;
            // Built before BeginGame, so Update starts ticking it as soon as it is assigned, not
            // when the game begins.
            m_noteController = new TrackNoteController(this.musicData, this.Difficulty, this.starBossCtrl);
            m_noteController.LoadAsset(()=> { isInitController = true; });
            while(!isInitController) { yield return null; }


            bool isLoadCritBall = false;
            m_critBallCtrl = new TrackCritCrystalController();
            // The flag is set by the crystal controller's load callback, and isLoadUI waits on it.
            m_critBallCtrl.Init(Player.BoneRoot, () => { isLoadCritBall = true; });
            while (!isLoadCritBall) { yield return null; }


            isLoadUI = true;
        }


        protected override void BeginGame()
        {
            // Not awaited, so the track UI root is activated only after the dance window has been
            // shown.
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }

        IEnumerator AsynBeginGame()
        {
            yield return GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));
            base.BeginGame();



            // Uses the bool-typed messenger with true.
            Messenger<bool>.Broadcast("OnChangeTrackUIRootActive", true);
        }

        public override void Update()
        {
            base.Update();
            if (m_noteController != null)
            {
                m_noteController.Update();
                if (!m_isSendEndRoom && m_noteController.IsEnd)
                {
                    CSingleton<ClientRoom>.Singleton.SendMsgWaitToEnd();
                    m_isSendEndRoom = true;

                    // Hides the track window's root once at the end. The null check skips this
                    // when the window is not open.
                    UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_dance_track);
                    if(wnd != null)
                    {
                        wnd.SetActiveByRoot(false);
                    }
                }
            }
        }

        public override void Dispose()
        {

            // Track resources are released only when m_isDestroyWaitRoom is clear (a deferred quit
            // comes back here with it cleared), before base.Dispose.
            if (!this.m_isDestroyWaitRoom)
            {
                if (m_noteController != null)
                {
                    m_noteController.Destroy();
                    m_noteController = null;
                }

                if(m_critBallCtrl != null)
                {
                    m_critBallCtrl.Destroy();
                    m_critBallCtrl = null;
                }
            }

            base.Dispose();
        }
    }
}
