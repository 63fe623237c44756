/*
 * Runs the GALSAVAN peak-match mode. Loading opens its windows, loads five note and path prefabs
 * in sequence, builds a GALSAVANNoteManager from them, hides the window's target and sets up a
 * crit ball using that window's curve. BeginGame first loads the song's node data from the file
 * named in the music config, then opens the dance window and initialises the shared
 * GALSAVANNoteController with both music data sets and the note manager. Update sends the end
 * message once, but only for a player who is not in the audience, and Dispose destroys the
 * controllers, the asset items and the node-data asset.
 */
using System.Collections;
using Common;
using Common.Messenger;
using Dance.MusicTool;
using Modules.UI;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Dance
{
    // vos模式
    public class PeakMatchGALSAVANDance : PeakMatchDance
    {
        /// <summary>
        /// This holds the shared GALSAVANNoteController.Instance, not a new object, and stays null
        /// until AsynBeginGame assigns it.
        /// </summary>
        private GALSAVANNoteController m_noteCtrl = null;
        private GALSAVANNoteManager m_notePool = null;
        private BubbleCritBallController m_critBallCtrl = null;
        private GALSAVANMusicData galsavanMusicData;
        /// <summary>
        /// Loaded in AsynBeginGame and destroyed in Dispose, and its AssetData supplies
        /// galsavanMusicData.
        /// </summary>
        private GALSAVANMusicAssetItem galsavanAsset;

        /// <summary>
        /// Collects each prefab's NGUIAssetItem so that Dispose can destroy them all.
        /// </summary>
        private List<NGUIAssetItem> m_assets = null;
        
        private Object m_prefabSingle = null;
        private Object m_prefabSlide = null;
        private Object m_prefabStart = null;
        private Object m_prefabNodeNote = null;
        private Object m_prefabDoubleLink = null;
        /// <summary>
        /// Reads the note controller, so it is valid only after AsynBeginGame has assigned it.
        /// </summary>
        protected override uint TotalComboCount => m_noteCtrl.TotalComboNum;
        private bool m_isSendEndRoom = false;
        public PeakMatchGALSAVANDance() : base(eDanceGameMode.PeakMatchGALSAVAN)
        {

        }

        protected override void LoadUI()
        {
            base.LoadUI();
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        private IEnumerator loadUIAssets()
        {
            var ie = UIManager.ShowUIAsync(UIFlag.ui_dance_galsavan);
            while (ie.MoveNext())
                yield return null;
            ie = UIManager.ShowUIAsync(UIFlag.ui_starlight_theatre, UIFlag.ui_peakmatch_dance);
            while (ie.MoveNext())
                yield return null;
            m_assets = new List<NGUIAssetItem>();
            NGUIAssetItem nguiAsset;
            nguiAsset = new NGUIAssetItem("ui_dance_galsavan", "ui_single_note");
            m_assets.Add(nguiAsset);
            // Each wait keeps the captured nguiAsset unchanged until its callback has stored the
            // prefab, and Unity's Object conversion keeps the loop going while the field is null.
            nguiAsset.Load(() => { m_prefabSingle = nguiAsset.Prefab; });
            while (!m_prefabSingle)
                yield return null;
            nguiAsset = new NGUIAssetItem("ui_dance_galsavan", "ui_slider_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() => { m_prefabSlide = nguiAsset.Prefab; });
            while (!m_prefabSlide)
                yield return null;
            nguiAsset = new NGUIAssetItem("ui_dance_galsavan", "ui_long_note");
            m_assets.Add(nguiAsset);
            // The "ui_long_note" prefab is stored in m_prefabStart.
            nguiAsset.Load(() => { m_prefabStart = nguiAsset.Prefab; });
            while (!m_prefabStart)
                yield return null;
            nguiAsset = new NGUIAssetItem("ui_dance_galsavan", "ui_node_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() => { m_prefabNodeNote = nguiAsset.Prefab; });
            while (!m_prefabNodeNote)
                yield return null;
            nguiAsset = new NGUIAssetItem("ui_dance_galsavan", "ui_path_left");
            m_assets.Add(nguiAsset);
            // The "ui_path_left" prefab is stored in m_prefabDoubleLink.
            nguiAsset.Load(() => { m_prefabDoubleLink = nguiAsset.Prefab; });
            while (!m_prefabDoubleLink)
                yield return null;

            bool isInitNotePool = false;
            m_notePool = new GALSAVANNoteManager();

            m_notePool.LoadEffects(() => { isInitNotePool = true; });
            while (!isInitNotePool)
                yield return null;
            // The arguments follow SetUIPrefab's order (single, start, slide, node, link), not the
            // order the prefabs were loaded in.
            m_notePool.SetUIPrefab(m_prefabSingle, m_prefabStart, m_prefabSlide, m_prefabNodeNote,m_prefabDoubleLink);

            bool isLoadCritBall = false;
            m_critBallCtrl = new BubbleCritBallController();
            // The cast expects the window opened at the start of this coroutine to be a
            // UI_DanceGALSAVAN.
            var danceGalsavanUI = (UI_DanceGALSAVAN) UIManager.GetUIWnd(UIFlag.ui_dance_galsavan);
            // The target object in the GALSAVAN window is hidden before the crit ball is set up with
            // that window's curve.
            danceGalsavanUI.GetTarget.gameObject.SetActive(false);
            m_critBallCtrl.Init(Player.BoneFoot, Player.BoneRoot,danceGalsavanUI.m_Curve,
                () => { isLoadCritBall = true; });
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
            Item_t_music tMusic = Config_t_music.Singleton.GetConfigById(DanceMusicID);
            // The last four characters of f_NodeFile are dropped before it is used as the asset
            // name, so the configured name must be at least four characters long.
            galsavanAsset = new GALSAVANMusicAssetItem(tMusic.f_NodeFile.Substring(0,tMusic.f_NodeFile.Length - 4));
            bool isLoadMusic = false;
            galsavanAsset.Load(() => { isLoadMusic = true; });
            while (!isLoadMusic)
                yield return null;
            galsavanMusicData = galsavanAsset.AssetData;
            // A missing asset or an empty easy-note list is only logged, and start-up goes on to
            // the dance window either way.
            if (galsavanMusicData == null || galsavanMusicData.EasyGALSAVANNotes.Count == 0)
            {
                Debug.LogError("GALSAVANMusicDataAssetError");
            }
            yield return
                GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));
            base.BeginGame();
            // The controller is given the GALSAVAN window's gameObject, not the ui_dance window's.
            m_noteCtrl = GALSAVANNoteController.Instance;
            m_noteCtrl.Init(UIManager.GetUIWnd(UIFlag.ui_dance_galsavan).gameObject, Common.AudioManager.GetAudioSource(eAudioChannel.BGM),
                musicData, galsavanMusicData, m_notePool, Difficulty, starBossCtrl);
        }

        public override void Update()
        {
            base.Update();
            if (m_noteCtrl != null)
            {
                m_noteCtrl.Update();
                // In the audience, IsAudience keeps this branch from running, so no end message is
                // sent and EndGame is not called here.
                if (!m_isSendEndRoom && m_noteCtrl.IsEnd && !IsAudience)
                {
                    CSingleton<ClientData.ClientRoom>.Singleton.SendMsgWaitToEnd();
                    m_isSendEndRoom = true;
                    // EndGame is called right after the wait-to-end message, in the same frame.
                    m_noteCtrl.EndGame();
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

            if (m_critBallCtrl != null)
            {
                m_critBallCtrl.Destroy();
                m_critBallCtrl = null;
            }
            
            if (m_assets != null)
            {
                for (int i = 0; i < m_assets.Count; i++)
                {
                    m_assets[i].Destroy();
                }
                m_assets = null;
            }

            // The node-data asset loaded in AsynBeginGame is destroyed here, before base.Dispose.
            if (galsavanAsset != null)
            {
                galsavanAsset.Destroy();
                galsavanAsset = null;
            }

            base.Dispose();
        }
    }
}
