/*
 * Runs the track dance mode. loadUIAssets shows the track window for players, though not for the
 * audience. It then creates the note controller and waits for its assets, wraps it in a robot note
 * controller, and waits for the crit crystal controller before setting isLoadUI. AsynBeginGame
 * shows the dance UI, calls the base BeginGame and then broadcasts the track UI root switch.
 * Update steps the notes and sends the end message once. Dispose destroys the controllers and
 * stops track input.
 */
using Dance.MusicTool;
using Modules.UI;
using System.Collections;
using UnityEngine;

namespace Dance
{
    /// <summary>
    /// 卷轴跳舞
    /// </summary>
    public class TrackDance : BaseDance
    {
        private TrackNoteController noteController;//卷轴音符控制器
        private TrackCritCrystalController critBallCtrl;//暴击水晶控制器
        /// <summary>
        /// Built from noteController once that controller's assets have loaded.
        /// </summary>
        private RobotNoteController m_RobotNoteCtrl;

        private bool isSendEndRoom = false;

        public TrackDance()
            : base(eDanceGameMode.Track)
        {
        }

        public override void Start(DanceParameter param)
        {
            base.Start(param);
        }

        /// <summary>
        /// 接收委托
        /// </summary>
        public override void RegisterMessenger()
        {
            base.RegisterMessenger();
        }

        /// <summary>
        /// 关闭消息接收
        /// </summary>
        public override void RemoveMessenger()
        {
            base.RemoveMessenger();
        }

        /// <summary>
        /// 加载UI Prefab
        /// </summary>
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
            // Audience clients skip the track window, but the note and crit controllers are still
            // created for them.
            if (!IsAudience)//观众不显示卷轴UI
            {
                var ie = Modules.UI.UIManager.ShowUIAsync(UIFlag.ui_dance_track);
                while (ie.MoveNext())
                {
                    yield return null;
                }
            }

            //初始化音符控制器
            bool isInitController = false;
            // Uses musicData, Difficulty and starBossCtrl from the base class, so these must be
            // set before loading starts.
            noteController = new TrackNoteController(musicData, Difficulty, starBossCtrl);
            noteController.LoadAsset(() =>
            {
                isInitController = true;
            });

            while (!isInitController)
            {
                yield return null;
            }

            //机器人操作者
            m_RobotNoteCtrl = new RobotNoteController(noteController);

            //初始化暴击水晶控制器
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

            // Set only after both controllers have finished loading.
            isLoadUI = true;
        }

        protected override void BeginGame()
        {
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }

        IEnumerator AsynBeginGame()
        {
            yield return GameDefine.Mono.StartCoroutine(Modules.UI.UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));
            base.BeginGame();
            //切换UIroot
            Common.Messenger.Messenger<bool>.Broadcast("OnChangeTrackUIRootActive", true);
        }

        /// <summary>
        /// updata
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (noteController != null)
            {
                noteController.Update();
                // Runs only once, guarded by isSendEndRoom: when time has expired, or when the
                // notes finish (never for the audience in that case).
                if (!isSendEndRoom && ((noteController.IsEnd && !IsAudience) || isTimeExpires()))
                {
                    ClientData.ClientRoom.Singleton.SendMsgWaitToEnd();
                    isSendEndRoom = true;

                    // The null check covers the case where the track window is not open, as for
                    // the audience, who never showed it.
                    var ui = UIManager.GetUIWnd(UIFlag.ui_dance_track);
                    if (ui != null)
                    {
                        ui.SetActiveByRoot(false);
                    }
                }
            }
        }

        /// <summary>
        /// 释放
        /// 手动解除MonoBehaviours的引用
        /// </summary>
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

            // Stops Track-mode input before the base class tears down the rest.
            InputManager.Singleton.Stop(DanceMode.Track);
            base.Dispose();
        }
    }
}
