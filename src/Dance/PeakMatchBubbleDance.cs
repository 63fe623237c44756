/*
 * Runs the bubble-note variant of a peak-match dance on top of PeakMatchDance. LoadUI starts a
 * coroutine that opens the bubble and peak-match windows, loads four note prefabs one after
 * another, builds a note pool from them, sets up a crit-ball controller and only then sets
 * isLoadUI. BeginGame later opens the dance window and creates the note controller over that pool,
 * the BGM audio source, the music data and the difficulty. Update drives the controller and
 * reports the end of the dance once. Dispose releases the controllers, the pool and the asset
 * items before the base class.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Dance.MusicTool;
using Modules.UI;
using UnityEngine;

namespace Dance
{
    public class PeakMatchBubbleDance : PeakMatchDance
    {
        /// <summary>
        /// Null until AsynBeginGame has run, so Update and Dispose check it before using it.
        /// </summary>
        private BubbleNoteController m_noteCtrl = null;
        private BubbleNoteUIPool m_notePool = null;
        private BubbleCritBallController m_critBallCtrl = null;
        private Object m_prefabSingle = null;
        private Object m_prefabSlide = null;
        private Object m_prefabDouble = null;
        private Object m_prefabLong = null;
        /// <summary>
        /// Reads the note controller directly, so the count is only available after AsynBeginGame
        /// has created it.
        /// </summary>
        protected override uint TotalComboCount => m_noteCtrl.TotalComboNum;
        /// <summary>
        /// Makes sure OnDanceEnd runs once per dance, because IsEnd stays true on every later
        /// frame.
        /// </summary>
        private bool m_isSendEndRoom = false;
        /// <summary>
        /// Keeps every NGUIAssetItem created while loading so that Dispose can destroy each one.
        /// </summary>
        private List<NGUIAssetItem> m_assets = null;

        public PeakMatchBubbleDance() : base(eDanceGameMode.PeakMatchBubble)
        {
        }

        protected override void LoadUI()
        {
            base.LoadUI();
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        private IEnumerator loadUIAssets()
        {
            // Stepping the enumerator by hand and yielding null advances it once per frame, so the
            // second window request starts only after the first sequence has finished.
            var ie = UIManager.ShowUIAsync(UIFlag.ui_dance_bubble);
            while (ie.MoveNext())
                yield return null;
            ie = UIManager.ShowUIAsync(UIFlag.ui_starlight_theatre, UIFlag.ui_peakmatch_dance);
            while (ie.MoveNext())
                yield return null;
            m_assets = new List<NGUIAssetItem>();
            NGUIAssetItem nguiAsset;
            nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_single_note");
            m_assets.Add(nguiAsset);
            // The callback reads nguiAsset, a captured variable that is reassigned for the next
            // prefab, so waiting here until the field is set keeps each callback reading its own
            // item.
            nguiAsset.Load(() => { m_prefabSingle = nguiAsset.Prefab; });
            // Unity's Object-to-bool conversion treats a missing prefab as false, so the coroutine
            // stays on this step until the callback stores a real prefab.
            while (!m_prefabSingle)
                yield return null;
            nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_slide_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() => { m_prefabSlide = nguiAsset.Prefab; });
            while (!m_prefabSlide)
                yield return null;
            nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_double_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() => { m_prefabDouble = nguiAsset.Prefab; });
            while (!m_prefabDouble)
                yield return null;
            nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_long_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() => { m_prefabLong = nguiAsset.Prefab; });
            while (!m_prefabLong)
                yield return null;

            bool isInitNotePool = false;
            m_notePool = new BubbleNoteUIPool();
            // The pool's effects load asynchronously, and the prefabs and InitPoolNote are applied
            // only after that callback has fired.
            m_notePool.LoadEffects(() => { isInitNotePool = true; });
            while (!isInitNotePool)
                yield return null;
            // The arguments follow SetUIPrefab's order (single, double, long, slide), which is not
            // the order the prefabs were loaded in above.
            m_notePool.SetUIPrefab(m_prefabSingle, m_prefabDouble, m_prefabLong, m_prefabSlide);
            m_notePool.InitPoolNote();

            bool isLoadCritBall = false;
            m_critBallCtrl = new BubbleCritBallController();
            // The crit ball follows the player's foot and root bones and takes its bounce curve
            // from the bubble window opened at the start of this coroutine, and the cast expects
            // that window to be a UI_DanceBubble.
            var danceBubbleUI = (UI_DanceBubble) UIManager.GetUIWnd(UIFlag.ui_dance_bubble);
            m_critBallCtrl.Init(Player.BoneFoot, Player.BoneRoot,
                danceBubbleUI.ballBounceCurve,
                () => { isLoadCritBall = true; });
            while (!isLoadCritBall)
                yield return null;
            // This is set only after every window, prefab, pool and crit-ball step above has
            // completed.
            isLoadUI = true;
        }

        protected override void BeginGame()
        {
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }

        private IEnumerator AsynBeginGame()
        {
            Debug.Log("danceType: " + danceType);
            // Yielding a started coroutine waits for it to finish, so base.BeginGame and the note
            // controller run only once the dance window is open.
            yield return GameDefine.Mono.StartCoroutine(
                UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));

            base.BeginGame();
            m_noteCtrl = new BubbleNoteController();
            // This uses the pool built in loadUIAssets, so loading must have finished before
            // BeginGame is called.
            m_noteCtrl.Init(UIManager.GetUIWnd(UIFlag.ui_dance).gameObject, Common.AudioManager.GetAudioSource(eAudioChannel.BGM), musicData, Difficulty, m_notePool,
                starBossCtrl);
        }

        public override void Update()
        {
            base.Update();
            if (m_noteCtrl != null)
            {
                m_noteCtrl.Update();

                // For example, if IsEnd first turns true on frame 500, OnDanceEnd runs on that
                // frame and the flag skips it on frame 501 and after.
                if (!m_isSendEndRoom && m_noteCtrl.IsEnd)
                {
                    OnDanceEnd();
                    m_isSendEndRoom = true;
                }
            }
        }

        public override void Dispose()
        {
            // The note controller is stopped before the pool it takes notes from is destroyed.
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

            if (m_critBallCtrl != null)
            {
                m_critBallCtrl.Destroy();
                m_critBallCtrl = null;
            }

            m_prefabDouble = null;
            m_prefabLong = null;
            m_prefabSingle = null;
            m_prefabSlide = null;

            // The asset items are destroyed after the prefab references are cleared, and
            // base.Dispose runs last.
            if (m_assets != null)
            {
                for (int i = 0; i < m_assets.Count; i++)
                {
                    m_assets[i].Destroy();
                }

                m_assets = null;
            }

            base.Dispose();
        }
    }
}
