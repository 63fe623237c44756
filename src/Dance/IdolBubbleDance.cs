/*
 * Runs the idol-stage bubble-note mode. The LoadUI coroutine shows the bubble window and loads
 * four note prefabs in order. It then waits for the pool's effects, fills the pool, and
 * initializes the crit-ball controller on the player's foot and root bones with the bubble
 * window's bounce curve. It sets isLoadUI only after all of that. BeginGame waits for the dance
 * window, runs the base BeginGame, and builds the note controller on that window. Update ticks the
 * controller and sends the room's wait-to-end message once, and Dispose releases the mode's
 * resources only when m_isDestroyWaitRoom is clear.
 */
using Common;
using ClientData;
using UnityEngine;
using Common.Messenger;
using System.Collections;
using JallaRa.Network.Utility;
using System.Collections.Generic;
using Dance.MusicTool;
using Modules.UI;

namespace Dance
{
    public class IdolBubbleDance : IdolDance
    {
        private Dance.MusicTool.BubbleNoteController m_noteCtrl;

        private BubbleNoteUIPool m_notePool;

        private BubbleCritBallController m_critBallCtrl;

        private Object m_prefabSingle;

        private Object m_prefabSlide;

        private Object m_prefabDouble;

        private Object m_prefabLong;

        /// <summary>
        /// Keeps SendMsgWaitToEnd to one call. Nothing in this class resets it.
        /// </summary>
        private bool m_isSendEndRoom = false;

        private List<NGUIAssetItem> m_assets;

        public IdolBubbleDance()
            : base(eDanceGameMode.IdolBubble)
        { }

        protected override void LoadUI()
        {
            base.LoadUI();
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        IEnumerator loadUIAssets()
        {
            // Unlike the tutorial, only the bubble window is shown here. It supplies the bounce
            // curve read further down.
            IEnumerator ie = UIManager.ShowUIAsync(UIFlag.ui_dance_bubble);
            while (ie.MoveNext()) { yield return null; }

            m_assets = new List<NGUIAssetItem>();
            var asset = new NGUIAssetItem("ui_dance_bubble", "ui_single_note");
            m_assets.Add(asset);
            asset.Load(() =>
            {
                m_prefabSingle = asset.Prefab;
            });
            // Each loop waits until the load callback has stored its prefab before the next asset
            // is requested.
            while (!m_prefabSingle) { yield return null; }


            asset = new NGUIAssetItem("ui_dance_bubble", "ui_slide_note");
            m_assets.Add(asset);
            asset.Load(() =>
            {
                m_prefabSlide = asset.Prefab;
            });
            while (!m_prefabSlide) { yield return null; }


            asset = new NGUIAssetItem("ui_dance_bubble", "ui_double_note");
            m_assets.Add(asset);
            asset.Load(() =>
            {
                m_prefabDouble = asset.Prefab;
            });
            while (!m_prefabDouble) { yield return null; }


            asset = new NGUIAssetItem("ui_dance_bubble", "ui_long_note");
            m_assets.Add(asset);
            asset.Load(() =>
            {
                m_prefabLong = asset.Prefab;
            });
            while (!m_prefabLong) { yield return null; }


            bool isInitNotePool = false;
            m_notePool = new BubbleNoteUIPool();
            m_notePool.LoadEffects(()=> { isInitNotePool = true; });
            // The local flag is set by the pool's callback. SetUIPrefab and InitPoolNote must wait
            // for it.
            while (!isInitNotePool) { yield return null; }
            m_notePool.SetUIPrefab(m_prefabSingle, m_prefabDouble, m_prefabLong, m_prefabSlide);
            m_notePool.InitPoolNote();


            bool isLoadCritBall = false;
            m_critBallCtrl = new BubbleCritBallController();
            UI_DanceBubble bubbleWnd = (UI_DanceBubble)UIManager.GetUIWnd(UIFlag.ui_dance_bubble);
            // The crit ball is attached to the player's foot and root bones. The flag is flipped
            // by its load callback, and isLoadUI waits on it.
            m_critBallCtrl.Init(Player.BoneFoot, Player.BoneRoot, 
                bubbleWnd.ballBounceCurve, ()=> { isLoadCritBall = true; });
            while (!isLoadCritBall) { yield return null; }



            isLoadUI = true;
        }


        protected override void BeginGame()
        {
            // The coroutine is not awaited, so BeginGame returns before base.BeginGame and the
            // note controller exist.
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }

        IEnumerator AsynBeginGame()
        {
            // Yielding the started coroutine suspends until ui_dance and the dress-select window
            // are shown.
            yield return GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));
            base.BeginGame();

            m_noteCtrl = new BubbleNoteController();
            // Update does nothing until this assignment, because it checks m_noteCtrl for null.
            m_noteCtrl.Init(UIManager.GetUIWnd(UIFlag.ui_dance).gameObject, AudioManager.GetAudioSource(eAudioChannel.BGM),
                this.musicData, this.Difficulty, this.m_notePool, this.starBossCtrl);
        }

        public override void Update()
        {
            base.Update();
            if(m_noteCtrl != null)
            {
                // The controller keeps being ticked after IsEnd; only the room message is gated.
                m_noteCtrl.Update();

                if(!m_isSendEndRoom && m_noteCtrl.IsEnd)
                {
                    CSingleton<ClientRoom>.Singleton.SendMsgWaitToEnd();
                    m_isSendEndRoom = true;
                }
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // base.Dispose runs first, so the flag is read as the base left it. When it is set,
            // the controller, pool, crit ball and assets are all kept.
            if (!this.m_isDestroyWaitRoom)
            {
                if (m_noteCtrl != null)
                {
                    m_noteCtrl.Stop();
                    m_noteCtrl = null;
                }
                if (m_notePool != null)
                {
                    m_notePool.Destroy();
                    m_notePool = null;
                }

                if(m_critBallCtrl != null)
                {
                    m_critBallCtrl.Destroy();
                    m_critBallCtrl = null;
                }

                this.m_prefabDouble = null;
                this.m_prefabLong = null;
                this.m_prefabSingle = null;
                this.m_prefabSlide = null;

                // Every asset item started during loading is destroyed, after the prefab
                // references are cleared.
                if(m_assets != null)
                {
                    for(int i =0;i<m_assets.Count;i++)
                    {
                        m_assets[i].Destroy();
                    }

                    m_assets = null;
                }
            }
        }



    }
}
