/*
 * Runs the SpiritOrdeal dance mode on top of BaseDance. LoadUI starts a coroutine that shows the
 * bubble window, loads four note prefabs one after another, waits for the note pool's effects and
 * the crit ball controller, and then sets isLoadUI. BeginGame shows the dance UI and builds a
 * BubbleNoteController over that pool, and Update drives it each frame until it reports the end,
 * which sends a wait-to-end message to the room once. Rewards pushed through the messenger are
 * stored and shown three seconds after dancing ends, and Dispose releases controllers, pool and
 * assets before the base class.
 */
using UnityEngine;
using System.Collections;
using Dance.DanceAnim;
using Common;
using Common.Messenger;
using JallaRa;
using Dance.MusicTool;
using Modules.UI;
using ClientData;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Dance
{
    public class SpiritOrdealDance : BaseDance
    {
        #region  符卡宿命
        /// <summary>
        /// 气泡监控控制类
        /// </summary>
        private BubbleNoteController NoteCtrl;
        private BubbleNoteUIPool NotePool;
        private BubbleCritBallController critBallCtrl;
        /// <summary>
        /// Holds every NGUIAssetItem created in loadUIAssets so that Dispose can destroy each of
        /// them.
        /// </summary>
        private List<NGUIAssetItem> m_assets;
        private Object m_prefabSingle;
        private Object m_prefabSlide;
        private Object m_prefabDouble;
        private Object m_prefabLong;

        /// <summary>
        /// Keeps SendMsgWaitToEnd to one call, since Update keeps seeing NoteCtrl.IsEnd on every
        /// frame after the end.
        /// </summary>
        private bool isSendEndRoom = false;
        /// <summary>
        /// Starts empty so ShowFinishUI always has a list; NotifyGetReward replaces it with the
        /// pushed list.
        /// </summary>
        private List<RewardItemElem> winRewardList = new List<RewardItemElem>();

        public SpiritOrdealDance() : base(eDanceGameMode.SpiritOrdeal)
        {
        }

        public override void Start(DanceParameter param)
        {
            base.Start(param);
        }

        public override void RegisterMessenger()
        {
            base.RegisterMessenger();
            // Paired with the RemoveListener call in RemoveMessenger so the handler is not left on
            // the messenger after this mode ends.
            Messenger<List<RewardItemElem>>.AddListener(MessengerEventDef.PushSpiritOrdealReward, NotifyGetReward);

        }

        public override void RemoveMessenger()
        {
            base.RemoveMessenger();
            Messenger<List<RewardItemElem>>.RemoveListener(MessengerEventDef.PushSpiritOrdealReward, NotifyGetReward);
        }

        protected override void LoadUI()
        {
            base.LoadUI();
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }
        IEnumerator loadUIAssets()
        {
            IEnumerator ie = UIManager.ShowUIAsync(UIFlag.ui_dance_bubble);
            // Steps the ShowUIAsync enumerator by hand, one frame per step, so the bubble window
            // exists before GetUIWnd reads it further down.
            while (ie.MoveNext()) { yield return null; }

            m_assets = new List<NGUIAssetItem>();
            NGUIAssetItem nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_single_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() =>
            {
                m_prefabSingle = nguiAsset.Prefab;
            });
            // UnityEngine.Object converts to false while the field is null, so this loop waits
            // until the load callback has stored the prefab.
            while (!m_prefabSingle)
                yield return null;

            nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_slide_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() =>
            {
                m_prefabSlide = nguiAsset.Prefab;
            });
            while (!m_prefabSlide)
                yield return null;

            nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_double_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() =>
            {
                m_prefabDouble = nguiAsset.Prefab;
            });
            while (!m_prefabDouble)
                yield return null;

            nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_long_note");
            m_assets.Add(nguiAsset);
            nguiAsset.Load(() =>
            {
                m_prefabLong = nguiAsset.Prefab;
            });
            while (!m_prefabLong)
                yield return null;

            // The pool's effects must be loaded before SetUIPrefab and InitPoolNote are called on
            // it.
            bool isInitNotePool = false;
            NotePool = new BubbleNoteUIPool();
            NotePool.LoadEffects(() =>
            {
                isInitNotePool = true;
            });
            while (!isInitNotePool)
                yield return null;

            NotePool.SetUIPrefab(m_prefabSingle, m_prefabDouble, m_prefabLong, m_prefabSlide);
            NotePool.InitPoolNote();

            bool isLoadCritBall = false;
            critBallCtrl = new BubbleCritBallController();
            // The cast needs the bubble window that was shown at the start of this coroutine.
            UI_DanceBubble targetUI = (UI_DanceBubble)UIManager.GetUIWnd(UIFlag.ui_dance_bubble);
            critBallCtrl.Init(Player.BoneFoot, Player.BoneRoot, targetUI.ballBounceCurve, () =>
            {
                isLoadCritBall = true;
            });
            while (!isLoadCritBall)
                yield return null;

            isLoadUI = true;
        }
        protected override void BeginGame()
        {
            GameDefine.Mono.StartCoroutine(AsynBeginGame());
        }
        IEnumerator AsynBeginGame()
        {
            // Waits until the dance UI is shown, because the controller's Init takes the ui_dance
            // window's gameObject.
            yield return GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));
            base.BeginGame();
            NoteCtrl = new BubbleNoteController();
            // Uses the NotePool that loadUIAssets built, so this step depends on the UI load
            // having finished.
            NoteCtrl.Init(UIManager.GetUIWnd(UIFlag.ui_dance).gameObject, AudioManager.GetAudioSource(eAudioChannel.BGM), musicData, Difficulty, NotePool, starBossCtrl);

        }
        public override void Update()
        {
            base.Update();

            if (NoteCtrl != null)
            {
                NoteCtrl.Update();
                if (!isSendEndRoom && NoteCtrl.IsEnd)
                {
                    CSingleton<ClientRoom>.Singleton.SendMsgWaitToEnd();
                    isSendEndRoom = true;
                }
            }
        }

        private void NotifyGetReward(List<RewardItemElem> list)
        {
            winRewardList = list;
        }

        protected override void OnEndDancing(List<DancingResult> list)
        {
            Messenger.Broadcast(MessengerEventDef.DanceEndResult);
            PlayEndAnim(list, false);
            // The finish UI waits three seconds and then shows whatever reward list is held at
            // that moment.
            UICoroutine.uiCoroutine.StartCoroutine(ShowFinishUI());
        }

        IEnumerator ShowFinishUI()
        {
            yield return new WaitForSeconds(3);
            UI_DanceBubble targetUI = (UI_DanceBubble)UIManager.GetUIWnd(UIFlag.ui_dance_bubble);
            targetUI.targetUI.ShowFinishUI(winRewardList);
        }

        public override void Dispose()
        {
            // Stops and releases the controller, pool and crit balls before the prefab references
            // and asset items, and only then calls base.Dispose.
            if (NoteCtrl != null)
            {
                NoteCtrl.Stop();
                NoteCtrl = null;
            }
            if (NotePool != null)
            {
                NotePool.Destroy();
                NotePool = null;
            }
            if (critBallCtrl != null)
            {
                critBallCtrl.Destroy();
                critBallCtrl = null;
            }
            m_prefabDouble = null;
            m_prefabLong = null;
            m_prefabSingle = null;
            m_prefabSlide = null;

            if (m_assets != null)
            {
                for (int i = 0; i < m_assets.Count; ++i)
                {
                    m_assets[i].Destroy();
                }
                m_assets = null;
            }
            base.Dispose();
        }

        #endregion
    }
}
