/*
 * Runs a scripted tutorial for the arrow-and-beat dance mode on top of this window. Showing the
 * window resets the counters and starts GuideEtor on a shared MonoBehaviour. GuideEtor moves
 * through fixed steps, and after each dialog or finger hint it polls every frame until m_index has
 * moved past its local step counter. Dialog clicks and all three button handlers raise m_index by
 * one, so any of them releases whichever step is waiting. Four effect prefabs are loaded once at
 * start and replayed at each tapped position. A separate end-dance message sets a flag, and after
 * that the next dialog click finishes the dance.
 */
using System.Collections;
using System.Collections.Generic;
using UIAnimation.Actions;
using UnityEngine;

namespace Modules.UI
{
    public class UI_AuditionDanceGuideWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] private UI_DanceGuideWidget m_guideWidget;
        [SerializeField] private GameObject m_objRoot;
        [SerializeField] private ActionRunner m_animCursor;
        [SerializeField] private GameObject m_objArrows;
        [SerializeField] private GameObject m_arrowLeft;
        [SerializeField] private GameObject m_arrowUp;
        [SerializeField] private GameObject m_objRedPoint;
        [SerializeField] private GameObject m_buttonLeftArrow;
        [SerializeField] private GameObject m_buttonUpArrow;
        [SerializeField] private GameObject m_buttonEnter;
        [SerializeField] private UISprite m_spriteLeftArrow;
        [SerializeField] private UISprite m_spriteUpArrow;
        [SerializeField] private Transform m_transformPerfectPos;
        [SerializeField] private BoxCollider m_colliderCetnerPoint;
        /// <summary>
        /// Counts the learner's actions (dialog clicks and button taps). GuideEtor compares it with
        /// its own step counter: after the first dialog click m_index is 1, the step-0 loop exits,
        /// and step becomes 1.
        /// </summary>
        private int m_index = 0;
        /// <summary>
        /// Set only by OnDanceEnd and cleared by StartGuide; while it is true, a dialog click calls
        /// FinishDance.
        /// </summary>
        private bool m_danceEnd = false;
        private Coroutine m_guideCoroutine;
        private GameObject m_boomEffectObj;
        private GameObject m_arrowBtnEffectObj;
        private GameObject m_perfectEffectObj;
        private GameObject m_enterBtnEffectObj;
        /// <summary>
        /// Keeps every requested effect asset so that OnDestroy can release each one.
        /// </summary>
        private List<Common.EffectAssetItem> m_effectAssets = new List<Common.EffectAssetItem>();

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_dance_audition_guide; }
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            m_guideWidget.OnClickDialogEvent = OnClickDialog;
            UIEventListener.Get(m_buttonLeftArrow).onClick = OnClickButtonLeftArrow;
            UIEventListener.Get(m_buttonUpArrow).onClick = OnClickButtonUpArrow;
            UIEventListener.Get(m_buttonEnter).onClick = OnClickButtonEnter;

            // Each Load callback instantiates its prefab inactive, parents it under this window
            // with unit scale and stores it in its field; the field stays null until that callback
            // has run.
            Common.EffectAssetItem boomEffectAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Note_Boom_Blue");
            boomEffectAsset.Load(() =>
            {
                GameObject obj = (GameObject)UnityEngine.Object.Instantiate(boomEffectAsset.Prefab);
                obj.SetActive(false);
                obj.transform.parent = transform;
                obj.transform.localScale = Vector3.one;
                m_boomEffectObj = obj;
            });
            m_effectAssets.Add(boomEffectAsset);

            Common.EffectAssetItem arrowBtnEffectAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Left");
            arrowBtnEffectAsset.Load(() =>
            {
                GameObject obj = (GameObject)UnityEngine.Object.Instantiate(arrowBtnEffectAsset.Prefab);
                obj.SetActive(false);
                obj.transform.parent = transform;
                obj.transform.localScale = Vector3.one;
                m_arrowBtnEffectObj = obj;
            });
            m_effectAssets.Add(arrowBtnEffectAsset);

            Common.EffectAssetItem enterBtnEffectAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Beat");
            enterBtnEffectAsset.Load(() =>
            {
                GameObject obj = (GameObject)UnityEngine.Object.Instantiate(enterBtnEffectAsset.Prefab);
                obj.SetActive(false);
                obj.transform.parent = transform;
                obj.transform.localScale = Vector3.one;
                m_enterBtnEffectObj = obj;
            });
            m_effectAssets.Add(enterBtnEffectAsset);
            
            Common.EffectAssetItem perfectEffectAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Perfect");
            perfectEffectAsset.Load(() =>
            {
                GameObject obj = (GameObject)UnityEngine.Object.Instantiate(perfectEffectAsset.Prefab);
                obj.SetActive(false);
                obj.transform.parent = transform;
                obj.transform.localScale = Vector3.one;
                m_perfectEffectObj = obj;
            });
            m_effectAssets.Add(perfectEffectAsset);
        }

        private void OnClickDialog()
        {
            m_index++;
            // m_index is raised even after the dance has ended, so a coroutine step that is
            // waiting still advances.
            if (m_danceEnd)
            {
                Common.AppInterface.DanceModule.FinishDance();
            }
        }

        private void OnClickButtonLeftArrow(GameObject obj)
        {
            OnClickArrowButton(obj, m_spriteLeftArrow, "arrow_23");
        }

        private void OnClickButtonUpArrow(GameObject obj)
        {
            OnClickArrowButton(obj, m_spriteUpArrow, "arrow_21");
        }

        /// <summary>
        /// Shared tap handler for both arrow buttons. It replays the button effect on the tapped
        /// button, replays the boom effect on the arrow sprite, swaps that sprite to the given
        /// name, plays the hit sound and advances the step.
        /// </summary>
        private void OnClickArrowButton(GameObject obj, UISprite spriteArrow, string spriteArrowName)
        {
            m_arrowBtnEffectObj.transform.position = obj.transform.position;
            // Turning the effect off and then on gives it a fresh OnEnable, even if it is still
            // active from an earlier tap.
            m_arrowBtnEffectObj.SetActive(false);
            m_arrowBtnEffectObj.SetActive(true);

            m_boomEffectObj.transform.position = spriteArrow.transform.position;
            m_boomEffectObj.SetActive(false);
            m_boomEffectObj.SetActive(true);

            spriteArrow.spriteName = spriteArrowName;
            Common.AudioManager.PlayAudio("au_hit", Common.eAudioChannel.Sound_Effect);
            m_index++;
        }

        private void OnClickButtonEnter(GameObject obj)
        {
            // The perfect effect always plays at the fixed m_transformPerfectPos marker, and the
            // marker is shown, while the beat effect follows the tapped button.
            m_perfectEffectObj.transform.position = m_transformPerfectPos.position;
            m_perfectEffectObj.SetActive(false);
            m_perfectEffectObj.SetActive(true);
            m_transformPerfectPos.gameObject.SetActive(true);
            m_enterBtnEffectObj.transform.position = obj.transform.position;
            m_enterBtnEffectObj.SetActive(false);
            m_enterBtnEffectObj.SetActive(true);
            Common.AudioManager.PlayAudio("au_perfect4", Common.eAudioChannel.Sound_UI);
            m_index++;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Added here and removed in OnHideWnd, so each show registers exactly one listener.
            Common.Messenger.Messenger.AddListener("NoviceGuide_EndDance", OnDanceEnd);
            StartGuide();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Common.Messenger.Messenger.RemoveListener("NoviceGuide_EndDance", OnDanceEnd);
            if (m_guideCoroutine != null)
                GameDefine.Mono.StopCoroutine(m_guideCoroutine);
        }

        void OnDestroy()
        {
            // Releases the loaded assets; the instantiated effect objects are children of this
            // window and are destroyed along with it.
            for (int i = 0; i < m_effectAssets.Count; ++i)
            {
                m_effectAssets[i].Destroy();
            }
            m_effectAssets.Clear();
        }

        void StartGuide()
        {
            // Resets the state so a reopened window starts again from step 0, with the arrows
            // hidden and both sprites back to their starting names.
            m_index = 0;
            m_danceEnd = false;
            m_objArrows.SetActive(false);
            m_spriteLeftArrow.spriteName = "arrow_13";
            m_spriteUpArrow.spriteName = "arrow_11";
            // Runs on a shared MonoBehaviour, so OnHideWnd stops it by its handle.
            m_guideCoroutine = GameDefine.Mono.StartCoroutine(GuideEtor());
        }

        IEnumerator GuideEtor()
        {
            yield return new WaitForSeconds(1.5f);
            m_guideWidget.ActiveGreyBackground = true;

            int step = 0;
            m_guideWidget.ShowDialog(Localization.Get("欢迎来到劲舞教学，接下来我们便来学习这种经典好玩的游戏模式吧！"), GuiderData.ActionType.MaiMeng);
            // yield return 0 waits one frame, so this loop polls m_index once per frame until some
            // action raises it.
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            yield return new WaitForSeconds(1.0f);
            // The cursor animation runs for 2.7 s (the arrows appear after 0.5 s, then 2.2 s more)
            // and is then paused so the learner can tap.
            m_animCursor.Run();
            yield return new WaitForSeconds(0.5f);
            m_objArrows.SetActive(true);
            yield return new WaitForSeconds(2.2f);
            m_animCursor.Pause();

            // Step 1 waits for the left-arrow tap and step 2 for the up-arrow tap, each hint
            // pointing at its button.
            m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.RightClick, m_buttonLeftArrow, Localization.Get("点击方向键←"), NoviceGuideConfig.ContentPos.Top, true);
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.RightClick, m_buttonUpArrow, Localization.Get("点击方向键↑"), NoviceGuideConfig.ContentPos.Top, true);
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            m_guideWidget.HideTextAndFinger();
            // The cursor runs for 0.77 s and pauses again before the beat hint and the frame
            // around m_colliderCetnerPoint are shown.
            m_animCursor.Run();
            yield return new WaitForSeconds(0.77f);
            m_animCursor.Pause();

            m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.RightClick, m_buttonEnter, Localization.Get("当圆点与判定线重合时，点击BEAT键"), NoviceGuideConfig.ContentPos.Top, true);
            m_guideWidget.ShowFrame2(m_colliderCetnerPoint);
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            // After the beat tap the cursor keeps running unpaused, the hint, frame and grey
            // background are cleared, and the arrow root is hidden one second later.
            m_animCursor.Run();
            m_guideWidget.HideTextAndFinger();
            m_guideWidget.HideFrame2();
            m_guideWidget.ActiveGreyBackground = false;

            yield return new WaitForSeconds(1.0f);
            m_objRoot.SetActive(false);

            // The last dialog is step 4; clicking it raises m_index to 5 and lets the broadcast
            // below run.
            m_guideWidget.ShowDialog(Localization.Get("太棒了，你已经完全学会了，现在开始练习吧"), GuiderData.ActionType.Happy);
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            // 通知引导结束
            Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.str_EndGuideDance_New);
        }

        /// <summary>
        /// Called on the end-dance message. It sets the flag and shows the closing dialog; clicking
        /// that dialog calls FinishDance through OnClickDialog.
        /// </summary>
        void OnDanceEnd()
        {
            m_danceEnd = true;
            m_guideWidget.ShowDialog(Localization.Get("真棒！顺利出师。"), GuiderData.ActionType.Surprise);
        }
    }
}
