/*
 * Runs the bubble mode of the dance game on top of BaseDance. LoadUI starts a coroutine that shows
 * the bubble window and loads four note prefabs one at a time. It then builds the note pool and
 * the crit ball controller and finally sets isLoadUI. BeginGame shows the dance window before it
 * calls the base and creates the note controller, which is fed the BGM source, the music data, the
 * pool and starBossCtrl. Update drives that controller and sends the room one wait-to-end message,
 * and Dispose tears the pieces down again.
 */
using ClientData;
using Common;
using Dance.MusicTool;
using Modules.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
namespace Dance {
    public class BubbleDance : BaseDance {
        BubbleNoteController m_noteCtrl;
        BubbleNoteUIPool m_notePool;
        BubbleCritBallController m_critBallCtrl;
        RobotNoteController m_RobotNoteCtrl;
        List<NGUIAssetItem> m_assets;
        UnityEngine.Object m_prefabSingle;
        UnityEngine.Object m_prefabSlide;
        UnityEngine.Object m_prefabDouble;
        UnityEngine.Object m_prefabLong;
        /// <summary>
        /// Set once the wait-to-end message has gone out, so Update sends it only one time.
        /// </summary>
        bool m_isSendEndRoom;

        public BubbleDance()
            : base(eDanceGameMode.Bubble) {
        }

        protected override void LoadUI() {
            base.LoadUI();
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        protected override void LoadExtra() {
            OtherPlayerGradeController.instance.Init(dancers);
        }

        /// <summary>
        /// Each wait polls the prefab field through Unity's object truth test. If a load callback
        /// never fires, the coroutine stays parked there and isLoadUI never turns true.
        /// </summary>
        IEnumerator loadUIAssets() {
            IEnumerator ie = UIManager.ShowUIAsync(UIFlag.ui_dance_bubble, null, UIFlag.none);
            while (ie.MoveNext()) {
                yield return null;
            }
            m_assets = new List<NGUIAssetItem>();
            var nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_single_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(()=> {
                m_prefabSingle = nguiAsset.Prefab;
            });
            while (!m_prefabSingle) {
                yield return null;
            }
            nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_slide_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() => {
                m_prefabSlide = nguiAsset.Prefab;
            });
            while (!m_prefabSlide) {
                yield return null;
            }
            nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_double_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() => {
                m_prefabDouble = nguiAsset.Prefab;
            });
            while (!m_prefabDouble) {
                yield return null;
            }
            nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_long_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() => {
                m_prefabLong = nguiAsset.Prefab;
            });
            while (!m_prefabLong) {
                yield return null;
            }
            // The pool must finish loading its effects before it is given the prefabs and before
            // InitPoolNote builds notes from them.
            bool isInitNotePool = false;
            m_notePool = new BubbleNoteUIPool();
            m_notePool.LoadEffects(() => {
                isInitNotePool = true;
            });
            while (!isInitNotePool) {
                yield return null;
            }
            m_notePool.SetUIPrefab(m_prefabSingle, m_prefabDouble, m_prefabLong, m_prefabSlide);
            m_notePool.InitPoolNote();
            bool isLoadCritBall = false;
            m_critBallCtrl = new BubbleCritBallController();
            // The cast window exists because ShowUIAsync for ui_dance_bubble was run to completion
            // at the start of this coroutine. Its bounce curve drives the crit ball.
            Modules.UI.UI_DanceBubble uiDanceBubble = (Modules.UI.UI_DanceBubble)Modules.UI.UIManager.GetUIWnd(Modules.UI.UIFlag.ui_dance_bubble);
            m_critBallCtrl.Init(Player.BoneFoot, Player.BoneRoot, uiDanceBubble.ballBounceCurve, ()=> {
                isLoadCritBall = true;
            });
            while (!isLoadCritBall) {
                yield return null;
            }
            isLoadUI = true;
        }

        protected override void BeginGame() {
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }

        IEnumerator AsynBeginGame() {
            // Yielding on the nested coroutine makes sure the ui_dance window is shown before
            // GetUIWnd looks it up below.
            yield return GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance,danceType, UIFlag.ui_dress_select));
            base.BeginGame();
            m_noteCtrl = new Dance.MusicTool.BubbleNoteController();
            // m_notePool comes from loadUIAssets, so this assumes the UI load has already
            // finished.
            m_noteCtrl.Init(Modules.UI.UIManager.GetUIWnd(Modules.UI.UIFlag.ui_dance).gameObject, AudioManager.GetAudioSource(eAudioChannel.BGM), musicData, Difficulty, m_notePool, starBossCtrl);
            m_RobotNoteCtrl = new RobotNoteController(m_noteCtrl);
        }

        public override void Update() {
            base.Update();
            if (m_noteCtrl != null) {
                m_noteCtrl.Update();
                // An audience member never ends by notes running out. Only the time limit ends the
                // round for them, while a dancer can end either way.
                if (!m_isSendEndRoom && ((m_noteCtrl.IsEnd && !IsAudience) || isTimeExpires())) //总时间用完，也算结束
                {
                    CSingleton<ClientRoom>.Singleton.SendMsgWaitToEnd();
                    m_isSendEndRoom = true;
                }
            }
        }

        /// <summary>
        /// Steps run in order: stop the note controller, free the pool and the crit ball, drop the
        /// prefab references, then destroy the asset items that own them.
        /// </summary>
        public override void Dispose(){
            if (m_noteCtrl != null) {
                m_noteCtrl.Stop();
                m_noteCtrl = null;
            }
            if (m_notePool != null) {
                m_notePool.Destroy();
                m_notePool = null;
            }
            if (m_critBallCtrl != null) {
                m_critBallCtrl.Destroy();
                m_critBallCtrl = null;
            }
            m_prefabDouble = null;
            m_prefabLong = null;
            m_prefabSingle = null;
            m_prefabSlide = null;
            if (m_assets != null) {
                for (int i = 0; i < m_assets.Count; i++) {
                    m_assets[i].Destroy();
                }
                m_assets = null;
            }
            m_RobotNoteCtrl = null;
            base.Dispose();
        }
    }
}
