/*
 * Runs the BurstAu dance mode on top of BaseDance. It loads the mode's UI, and once the game
 * begins it builds a BurstAuArrowsController, ticks it each frame and sends the room server a
 * single end message when the controller reports the end. Misses broadcast by the controller come
 * back through the AuditionHitMiss listener and play the player's miss animation.
 */
using UnityEngine;
using System.Collections;
using Common;
using Common.Messenger;
using Modules;
using Modules.UI;
using ClientData;
using JallaRa;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using Dance.MusicTool;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Dance
{
    /// <summary>
    /// 爆裂舞曲类
    /// </summary>
    public class BurstAuDance : BaseDance
    {
        private BurstAuArrowsController ArrowsCtrl;

        private bool isSendEndRoom;

        public BurstAuDance() : base(eDanceGameMode.BurstAu)
        {
        }

        public override void Start(DanceParameter param)
        {
            base.Start(param);
        }

        public override void RegisterMessenger()
        {
            base.RegisterMessenger();
            Messenger.AddListener(MessengerEventDef.AuditionHitMiss, OnPlayMissAnim);
        }

        public override void RemoveMessenger()
        {
            base.RemoveMessenger();
            Messenger.RemoveListener(MessengerEventDef.AuditionHitMiss, OnPlayMissAnim);
        }

        /// <summary>
        /// 加载UI列表
        /// </summary>
        protected override void LoadUI()
        {
            base.LoadUI();
            // The coroutine handle is stored in loadUICoroutine, and loadUIAssets sets isLoadUI
            // when it finishes.
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        protected override void LoadExtra()
        {
            OtherPlayerGradeController.instance.Init(dancers);
        }

        private IEnumerator loadUIAssets()
        {
            // Spectators skip the gameplay UI but still mark loading as finished.
            if (!IsAudience)
            {
                var ie = UIManager.ShowUIAsync(UIFlag.ui_dance_audition, UIFlag.ui_dance_burst_au);
                while (ie.MoveNext())
                {
                    yield return null;
                }
            }
            

            isLoadUI = true;
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        protected override void BeginGame()
        {
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }

        private IEnumerator AsynBeginGame()
        {
            // The controller is created only after this UI is shown and base.BeginGame has run.
            yield return GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));

            base.BeginGame();

            ArrowsCtrl = new BurstAuArrowsController();
            ArrowsCtrl.Init(AudioManager.GetAudioSource(eAudioChannel.BGM), musicData, Difficulty, ReverseKey, starBossCtrl);

            if (IsCoupleDance)
            {
                // In couple mode the showtime animation list is retimed to the showtime groups
                // before it is handed to every dancer.
                ArrowsCtrl.SetShowTimeAnimBeginTime(ref showTimeCoupleAnimList);
                for (int i = 0; i < dancers.Count; i++)
                {
                    dancers[i].playerDanceCtrl.SetShowTimeAnimData(showTimeCoupleAnimList);
                }
            }
        }

        /// <summary>
        /// 游戏逻辑刷新
        /// </summary>
        public override void Update()
        {
            base.Update();

            if (ArrowsCtrl != null)
            {
                ArrowsCtrl.Update();

                // The wait-to-end message is sent once, and never by spectators.
                if (!isSendEndRoom && ArrowsCtrl.IsEnd && !IsAudience)
                {
                    CSingleton<ClientRoom>.Singleton.SendMsgWaitToEnd();
                    isSendEndRoom = true;
                }
            }
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public override void Dispose()
        {
            // The controller is stopped, clearing its queues, before base.Dispose runs.
            if (ArrowsCtrl != null)
            {
                ArrowsCtrl.Stop();
                ArrowsCtrl = null;
            }

            if (m_isDestroyWaitRoom)
            {
                OtherPlayerGradeController.instance.Dispose();
            }

            base.Dispose();
        }

        /// <summary>
        /// 播放miss动画
        /// </summary>
        private void OnPlayMissAnim()
        {
            Player.SuspendToDanceMiss();
        }
    }
}
