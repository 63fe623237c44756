/*
 * Runs the GALSAVAN dance mode. loadUIAssets shows the mode's window and loads five note prefabs
 * one after another. It then builds the note pool and the crit ball controller, and sets isLoadUI
 * last. AsynBeginGame loads the chart data named in the music config, shows the dance UI, calls
 * the base BeginGame and hands the prefabs, pool and chart data to the note controller singleton.
 * Update steps that controller and sends the end-of-room message once, and Dispose stops and
 * destroys controllers and assets.
 */
using Common;
using Dance.MusicTool;
using Modules.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dance
{
    /// <summary>
    /// VOS模式跳舞
    /// </summary>
    public class GALSAVANDance : BaseDance
    {
        GALSAVANNoteController m_noteCtrl = null;//音符
        GALSAVANNoteManager m_notePool;//音符
        BubbleCritBallController m_critBallCtrl;//暴击水晶
        private GALSAVANMusicData galsavanMusicData = null;
        private GALSAVANMusicAssetItem galsavanAsset = null;

        /// <summary>
        /// Holds every NGUI asset loaded in loadUIAssets so that Dispose can destroy each one.
        /// </summary>
        private List<NGUIAssetItem> m_assets = null;
        /// <summary>
        /// Each prefab field stays null until its load callback fires, and loadUIAssets polls these
        /// fields to know when to go on.
        /// </summary>
        private UnityEngine.Object m_prefabSingle = null;
        private UnityEngine.Object m_prefabSlide = null;
        private UnityEngine.Object m_prefabStart = null;
        private UnityEngine.Object m_prefabNodeNote = null;
        private UnityEngine.Object m_prefabDoubleLink = null;

        /// <summary>
        /// Latches once the end-of-room message is sent, so Update sends it only once.
        /// </summary>
        private bool m_isSendEndRoom = false;

        public GALSAVANDance() : base(eDanceGameMode.GALSAVAN) { }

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
            IEnumerator ie = UIManager.ShowUIAsync(UIFlag.ui_dance_galsavan);
            // Stepping the enumerator by hand runs ShowUIAsync inside this coroutine, advancing
            // one step per frame.
            while (ie.MoveNext()) { yield return null; }

            m_assets = new List<NGUIAssetItem>();
            NGUIAssetItem nguiAsset = new NGUIAssetItem("ui_dance_galsavan", "ui_single_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() => { m_prefabSingle = nguiAsset.Prefab; });
            // The loop yields a frame at a time until the callback has set a non-null prefab. This
            // way the five loads run strictly one after another.
            while (m_prefabSingle == null) { yield return null; }

            nguiAsset = new NGUIAssetItem("ui_dance_galsavan", "ui_slider_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() => { m_prefabSlide = nguiAsset.Prefab; });
            while (m_prefabSlide == null) { yield return null; }

            nguiAsset = new NGUIAssetItem("ui_dance_galsavan", "ui_long_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() => { m_prefabStart = nguiAsset.Prefab; });
            while (m_prefabStart == null) { yield return null; }

            nguiAsset = new NGUIAssetItem("ui_dance_galsavan", "ui_node_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() => { m_prefabNodeNote = nguiAsset.Prefab; });
            while (m_prefabNodeNote == null) { yield return null; }

            nguiAsset = new NGUIAssetItem("ui_dance_galsavan", "ui_path_left");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() => { m_prefabDoubleLink = nguiAsset.Prefab; });
            while (m_prefabDoubleLink == null) { yield return null; }

            bool isInitNotePool = false;
            m_notePool = new GALSAVANNoteManager();
            // The pool's effects have to finish loading before the prefabs are handed to it, and
            // InitPoolNote runs only after SetUIPrefab.
            m_notePool.LoadEffects(() =>
            {
                isInitNotePool = true;
            });

            while (!isInitNotePool)
            {
                yield return null;
            }

            m_notePool.SetUIPrefab(m_prefabSingle, m_prefabStart, m_prefabSlide, m_prefabNodeNote, m_prefabDoubleLink);
            m_notePool.InitPoolNote();

            //初始化暴击水晶
            bool isLoadCritBall = false;
            m_critBallCtrl = new BubbleCritBallController();
            UI_DanceGALSAVAN wnd = (UI_DanceGALSAVAN)UIManager.GetUIWnd(UIFlag.ui_dance_galsavan);
            // Hides the window's target object before the crit balls are set up.
            wnd.GetTarget.gameObject.SetActive(false);
            // The crit balls are placed using the player's foot and root bones and the curve from
            // the window.
            m_critBallCtrl.Init(Player.BoneFoot, Player.BoneRoot, wnd.m_Curve, () =>
            {
                isLoadCritBall = true;
            });

            while (!isLoadCritBall)
            {
                yield return null;
            }

            // Set only after every load above has finished, so it marks the whole UI setup as
            // complete.
            isLoadUI = true;
        }
        protected override void BeginGame()
        {
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }

        /// <summary>
        /// 加载VOS配置
        /// </summary>
        /// <returns></returns>
        IEnumerator AsynBeginGame()
        {
            Item_t_music music = Config_t_music.Singleton.GetConfigById(Common.AppInterface.DanceModule.DanceLogic.DanceMusicID);
            // Drops the last four characters of the configured node file name, so "song.dat"
            // becomes "song". A name shorter than four characters makes Substring throw.
            galsavanAsset = new GALSAVANMusicAssetItem(music.f_NodeFile.Substring(0, music.f_NodeFile.Length - 4));

            bool isLoadMusic = false;
            galsavanAsset.Load(() => { isLoadMusic = true; });
            while (!isLoadMusic)
            {
                yield return null;
            }
            galsavanMusicData = galsavanAsset.AssetData;

            // Only logs: execution goes on and passes galsavanMusicData to Init even when it is
            // null or has no easy notes.
            if (galsavanMusicData == null || galsavanMusicData.EasyGALSAVANNotes.Count == 0)
            {
                Debug.LogError("GALSAVANMusicDataAssetError");
            }

            // The dance UI must be shown before base.BeginGame runs.
            yield return GameDefine.Mono.StartCoroutine(Modules.UI.UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));
            base.BeginGame();
            m_noteCtrl = GALSAVANNoteController.Instance;
            // Uses m_notePool from loadUIAssets and starBossCtrl from the base class.
            m_noteCtrl.Init(UIManager.GetUIWnd(UIFlag.ui_dance_galsavan).gameObject, AudioManager.GetAudioSource(eAudioChannel.BGM), musicData, galsavanMusicData, m_notePool, Difficulty, starBossCtrl);
        }

        public override void Update()
        {
            base.Update();
            if (m_noteCtrl != null)
            {
                m_noteCtrl.Update();
                //观众不参与
                if (!m_isSendEndRoom && m_noteCtrl.IsEnd && !IsAudience)
                {
                    ClientData.ClientRoom.Singleton.SendMsgWaitToEnd();
                    m_isSendEndRoom = true;
                    m_noteCtrl.EndGame();
                }
            }
        }

        public override void Dispose()
        {
            // Stops the note controller before its pool and assets are destroyed. Each field is
            // set to null, so a later call skips what was already released. base.Dispose runs
            // last.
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
            if (galsavanAsset != null)
            {
                galsavanAsset.Destroy();
                galsavanAsset = null;
            }
            base.Dispose();
        }
    }
}
