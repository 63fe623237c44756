/*
 * Runs the bubble-note tutorial dance. The LoadUI coroutine shows the tutorial windows and loads
 * four note prefabs, one after another. It then waits for the note pool's effects, hands the
 * prefabs to the pool, fills it, and only then sets isLoadUI. BeginDance builds a
 * BubbleNoteController on the practice window that DanceGuide shows at the countdown, using the
 * pool, the BGM source and the music data. Update ticks the controller until IsEnd and then
 * reports the end once. Dispose releases the controller, the pool, the prefab references and the
 * loaded assets, and calls the base cleanup last.
 */
using Common;
using Modules.UI;
using ClientData;
using UnityEngine;
using System.Collections;
using JallaRa.Network.Utility;
using System.Collections.Generic;
using Dance.MusicTool;

namespace Dance
{
    public class BubbleDanceGuide : DanceGuide
    {

        private BubbleNoteController m_noteCtrl;

        private BubbleNoteUIPool m_notePool;

        private Object m_prefabSingle;

        private Object m_prefabSlide;

        private Object m_prefabDouble;

        private Object m_prefabLong;

        private bool m_broadcastedDanceEnd = false;

        /// <summary>
        /// Every asset item that is started is kept here, so Dispose can destroy each one whether
        /// or not its prefab arrived.
        /// </summary>
        private List<NGUIAssetItem> m_assets;

        public BubbleDanceGuide()
            : base(eDanceGameMode.BubbleGuide)
        { }

        protected override void LoadUI()
        {
            base.LoadUI();
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        IEnumerator loadUIAssets()
        {
            IEnumerator ie = UIManager.ShowUIAsync(UIFlag.ui_novice_guide, UIFlag.ui_dance_bubble_guide);
            while (ie.MoveNext()) { yield return null; }

            m_assets= new List<NGUIAssetItem>();
            var asset = new NGUIAssetItem("ui_dance_bubble", "ui_single_note");
            m_assets.Add(asset);
            // The callback stores the prefab. The loop below polls it with Unity's Object
            // truthiness, so the next load starts only after this one has delivered.
            asset.Load(() =>
            {
                m_prefabSingle = asset.Prefab;
            });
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


            // A local flag captured by the callback lets the coroutine wait for the pool's effects
            // before it hands over the prefabs.
            bool isInitNotePool = false;
            m_notePool = new BubbleNoteUIPool();
            m_notePool.LoadEffects(() => { isInitNotePool = true; });
            while (!isInitNotePool) { yield return null; }

            // The argument order is single, double, long, slide, which differs from the order the
            // prefabs were loaded in.
            m_notePool.SetUIPrefab(m_prefabSingle, m_prefabDouble, m_prefabLong, m_prefabSlide);
            m_notePool.InitPoolNote();

            isLoadUI = true;
        }

        protected override void BeginDance()
        {
            base.BeginDance();
            

            // ui_dance_practice is the window DanceGuide.BeginCountDown shows, so the notes are
            // parented there and not to the tutorial window.
            GameObject uiRoot = UIManager.GetUIWnd(UIFlag.ui_dance_practice).gameObject;
            AudioSource bgmSource = AudioManager.GetAudioSource(eAudioChannel.BGM);
            m_noteCtrl = new BubbleNoteController();

            m_noteCtrl.Init(uiRoot, bgmSource, this.musicData, this.Difficulty, this.m_notePool, this.starBossCtrl);
            // Cleared on each start, so a restarted dance can report its end again.
            m_broadcastedDanceEnd = false;
        }

        public override void Update()
        {
            base.Update();
            if(m_noteCtrl != null)
            {
                if(!m_noteCtrl.IsEnd)
                {
                    // Unlike the audition guide, the controller stops being ticked once IsEnd is
                    // true.
                    m_noteCtrl.Update();
                }else
                {
                    if(!m_broadcastedDanceEnd)
                    {
                        this.OnDanceEnd();
                        m_broadcastedDanceEnd = true;
                    }
                }
            }
        }

        public override void Dispose()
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

            this.m_prefabDouble = null;
            this.m_prefabLong = null;
            this.m_prefabSingle = null;
            this.m_prefabSlide = null;

            if(m_assets!=null)
            {
                // Runs after the prefab fields are cleared, so nothing in this class still holds a
                // prefab when its asset is destroyed.
                for(int i =0;i<m_assets.Count;++i)
                {
                    m_assets[i].Destroy();
                }

                m_assets = null;
            }
            base.Dispose();
        }
    }
}
