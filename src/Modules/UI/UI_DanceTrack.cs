//------------------------------ 音乐跳舞机 节奏游戏区 ------------------------------
using System;
using UnityEngine;
using Common;
using Common.Messenger;
using Dance.MusicTool;

namespace Modules.UI
{
    public sealed class UI_DanceTrack : UIWndBase
    {
        #region 变量

        /// <summary>
        /// Camera passed to the pools as NoteCamera and also used as uiCamera, which turns every
        /// incoming screen position into a world position for notes, the judge circle and the begin
        /// point.
        /// </summary>
        [SerializeField]
        Camera noteCamera;
        [SerializeField]
        GameObject NoteRoot;
        [SerializeField]
        GameObject JudgeEffRoot;
        [SerializeField]
        GameObject btnLeft;
        [SerializeField]
        GameObject btnRight;
        [SerializeField]
        GameObject prefabSingleNote;
        [SerializeField]
        GameObject prefabLongNote;
        [SerializeField]
        GameObject prefabSliderNote;

        /// <summary>
        /// Hidden on each OnShowWnd. Only ChangeRootActive, driven by the OnChangeTrackUIRootActive
        /// message, turns it back on.
        /// </summary>
        [SerializeField]
        GameObject uiRoot;
        [SerializeField]
        Transform poolsRoot;

        /// <summary>
        /// Alpha tweens over the left and right buttons. They stay inactive until OnShowLRBtn
        /// restarts them with a half-beat duration.
        /// </summary>
        [SerializeField]
        TweenAlpha ta_Left;
        [SerializeField]
        TweenAlpha ta_Right;

        public AnimationCurve ballBounceCurve;

        /// <summary>
        /// Rebuilt on every OnShowWnd and destroyed in OnHideWnd. Note creation, press and drag
        /// judging, crit and combo effects, and the per-frame Update all go through it.
        /// </summary>
        public TrackUIPools uiPools;

        /// <summary>
        /// Set to noteCamera in OnShowWnd. OnRefreshNoteRootPos and OnRefreshBeginPointPos move it,
        /// so ScreenToWorldPoint results follow its current position.
        /// </summary>
        Camera uiCamera;
        Transform trans_NoteRoot;
        Transform trans_JudgeEffectRoot;

        public Transform TransNoteRoot
        {
            get
            {
                if (trans_NoteRoot == null)
                { trans_NoteRoot = NoteRoot.transform; }
                return trans_NoteRoot;
            }
        }
        public Transform TransJudgeEffectRoot
        {
            get
            {
                if (trans_JudgeEffectRoot == null)
                { trans_JudgeEffectRoot = JudgeEffRoot.transform; }
                return trans_JudgeEffectRoot;
            }
        }

        /// <summary>
        /// Longest gap, in seconds of Time.time, between a left and a right press for the two to
        /// count as one both-button press.
        /// </summary>
        const float Valid_Click_Interval = 0.2f;
        bool isPress = false;
        bool isClickBoth = false;
        bool isClickLeft = false;
        bool isClickRight = false;
        /// <summary>
        /// Set on press and cleared on release or once a swipe has been judged, so each press
        /// yields at most one drag direction.
        /// </summary>
        bool canJudgeDrag = false;
        float time_ClickLeft;
        float time_ClickRight;
        /// <summary>
        /// Loaded on the first challenge effect only. Later calls reuse challengeObj instead of
        /// loading it again.
        /// </summary>
        EffectAssetItem challengeAsset = null;
        GameObject challengeObj = null;
        #endregion

        #region function
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_track;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(btnLeft).onPress = OnPressBtnLeft;
            UIEventListener.Get(btnRight).onPress = OnPressBtnRight;

            UIEventListener.Get(btnLeft).onDrag = OnDragBtn;
            UIEventListener.Get(btnRight).onDrag = OnDragBtn;
        }

        /// <summary>
        /// Each AddListener here is paired with a RemoveListener in RemoveMessage that has the same
        /// name and type arguments. A message added to one list must be added to the other, or its
        /// handler stays subscribed after removal.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<TrackNote, Vector3, float, bool, bool>.AddListener("OnCreateTrackNote", OnCreateTrackNote);
            Messenger<Vector3>.AddListener("OnRefreshJudgeCirclePos", OnRefreshJudgeCirclePos);
            Messenger<Vector3>.AddListener("OnRefreshCameraLinePos", OnRefreshNoteRootPos);
            Messenger<Vector3, float, bool>.AddListener("OnDisplaySecondLongNote", OnDisplaySecondLongNote);
            Messenger<Vector3, bool>.AddListener("OnRefreshBeginPointPos", OnRefreshBeginPointPos);
            Messenger.AddListener("OnCloseTrackDanceCritEff", OnCloseAllTrackNoteCritEff);
            Messenger.AddListener("ShowDanceChallengeEffect", OnShowUltimateChallengeEffect);
            Messenger<bool>.AddListener("OnDisplayCritJudgeCircle", OnChangeCritJudgeCircleActive);
            Messenger<bool>.AddListener("OnChangeTrackUIRootActive", ChangeRootActive);
            Messenger<uint, float>.AddListener("BubbleModeComboAdd", onComboChange);
            Messenger<bool, float>.AddListener("OnShowTrackButton", OnShowLRBtn);
            Messenger<bool>.AddListener("ChangeCoupleLoveState", OnChangeCoupleLoveState);

        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<TrackNote, Vector3, float, bool, bool>.RemoveListener("OnCreateTrackNote", OnCreateTrackNote);
            Messenger<Vector3>.RemoveListener("OnRefreshJudgeCirclePos", OnRefreshJudgeCirclePos);
            Messenger<Vector3>.RemoveListener("OnRefreshCameraLinePos", OnRefreshNoteRootPos);
            Messenger<Vector3, float, bool>.RemoveListener("OnDisplaySecondLongNote", OnDisplaySecondLongNote);
            Messenger<Vector3, bool>.RemoveListener("OnRefreshBeginPointPos", OnRefreshBeginPointPos);
            Messenger.RemoveListener("OnCloseTrackDanceCritEff", OnCloseAllTrackNoteCritEff);
            Messenger.RemoveListener("ShowDanceChallengeEffect", OnShowUltimateChallengeEffect);
            Messenger<bool>.RemoveListener("OnDisplayCritJudgeCircle", OnChangeCritJudgeCircleActive);
            Messenger<bool>.RemoveListener("OnChangeTrackUIRootActive", ChangeRootActive);
            Messenger<uint, float>.RemoveListener("BubbleModeComboAdd", onComboChange);
            Messenger<bool, float>.RemoveListener("OnShowTrackButton", OnShowLRBtn);
            Messenger<bool>.RemoveListener("ChangeCoupleLoveState", OnChangeCoupleLoveState);
        }


        /// <summary>
        /// ReadyShow stays false until the pools finish loading their assets, and only then are the
        /// pooled notes created. The note root and both button tweens start hidden until later
        /// messages enable them.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            ReadyShow = false;
            // A fresh pool set is built on each show, paired with the Destroy call in OnHideWnd.
            uiPools = new TrackUIPools(NoteRoot, JudgeEffRoot, poolsRoot, prefabSingleNote, prefabLongNote, prefabSliderNote);

            uiPools.NoteCamera = noteCamera;
            uiPools.LoadAsset(() =>
            {
                ReadyShow = true;
                uiPools.CreatePoolsNote();
            });
            uiRoot.SetActive(false);

            uiCamera = noteCamera;
            ta_Left.gameObject.SetActive(false);
            ta_Right.gameObject.SetActive(false);


        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (uiPools != null)
            {
                uiPools.Destroy();
            }
        }

        void ChangeRootActive(bool active)
        {
            uiRoot.SetActive(active);
        }

        /// <summary>
        /// Converts the screen position through uiCamera into world space before the pools place
        /// the note, passing on its lead time, crit flag and couple-love flag.
        /// </summary>
        void OnCreateTrackNote(TrackNote _note, Vector3 screenPos, float leadTime, bool isOpenCrit, bool inCoupleLove)
        {
            uiPools.CreateNote(_note, uiCamera.ScreenToWorldPoint(screenPos), leadTime, isOpenCrit, inCoupleLove);
        }

        void OnCloseAllTrackNoteCritEff()
        {
            uiPools.CloseAllNoteCritEffect();
        }

        void OnRefreshJudgeCirclePos(Vector3 screenPos)
        {
            uiPools.RefreshJudgeCirclePos(uiCamera.ScreenToWorldPoint(screenPos));
        }

        /// <summary>
        /// Moves the camera by the negated offset. For example, an offset of (0, 50, 0) puts the
        /// camera at local (0, -50, 0), so what it renders shifts by the offset while the note
        /// roots stay where they are.
        /// </summary>
        void OnRefreshNoteRootPos(Vector3 offsetPos)
        {
            uiCamera.transform.localPosition = offsetPos * -1;
        }

        void OnDisplaySecondLongNote(Vector3 screenPos, float leadTime, bool inCoupleLove)
        {
            uiPools.DisplaySecondLongNote(uiCamera.ScreenToWorldPoint(screenPos), leadTime, inCoupleLove);
        }

        /// <summary>
        /// When isShow is false, both roots and the camera are reset to zero, which undoes any
        /// earlier offset from OnRefreshNoteRootPos.
        /// </summary>
        void OnRefreshBeginPointPos(Vector3 pos, bool isShow)
        {
            uiPools.RefreshBeginPointPos(uiCamera.ScreenToWorldPoint(pos), isShow);
            if (!isShow)
            {
                TransNoteRoot.localPosition = Vector3.zero;
                TransJudgeEffectRoot.localPosition = Vector3.zero;
                //Note生成后 摄像机 移动到 判定线的位置
                uiCamera.transform.localPosition = Vector3.zero;
            }
        }


        /// <summary>
        /// Records the press state and time for this button. A both-press is flagged only while the
        /// right button is also held and its press came within 0.2 s. For example, left at 10.05 s
        /// after right at 9.90 s is 0.15 s apart and counts as both.
        /// </summary>
        public void OnPressBtnLeft(GameObject go, bool press)
        {
            isClickLeft = press;
            time_ClickLeft = Time.time;
            isClickBoth = false;
            if (isClickRight && isClickLeft && Mathf.Abs(time_ClickLeft - time_ClickRight) < Valid_Click_Interval)
            {
                isClickBoth = true;
            }
            // Releases are forwarded too, and then isBoth is always false because isClickLeft has
            // just been set false.
            OnPressBtn(eTrackDirection.Left, press, isClickBoth);

        }
        public void OnPressBtnRight(GameObject go, bool press)
        {
            // Mirror of the left handler. The gap is measured against the left button's last
            // recorded time.
            isClickRight = press;
            time_ClickRight = Time.time;
            isClickBoth = false;
            if (isClickRight && isClickLeft && Mathf.Abs(time_ClickRight - time_ClickLeft) < Valid_Click_Interval)
            {
                isClickBoth = true;
            }
            OnPressBtn(eTrackDirection.Right, press, isClickBoth);

        }
        /// <summary>
        /// Saves the touch position as the origin for swipe detection and arms drag judging only
        /// while the button is pressed.
        /// </summary>
        void OnPressBtn(eTrackDirection dir, bool press, bool isBoth)
        {
            isPress = press;
            canJudgeDrag = isPress;

            if (UICamera.currentTouch != null)
            {
                pressPos = UICamera.currentTouch.pos;
            }
            uiPools.JudgeNotePress(dir, press, isBoth);
        }

        Vector2 pressPos = Vector2.zero;
        void OnDragBtn(GameObject go, Vector2 delta)
        {
            // Drags less than 20 units from the press point are ignored. So is any drag after this
            // press has already produced a judged swipe.
            if (Vector2.Distance(pressPos, UICamera.currentTouch.pos) < 20.0F || !canJudgeDrag)
            {
                return;
            }

            canJudgeDrag = false;
            Vector2 manipulation = UICamera.currentTouch.pos - pressPos;
            eTrackDirection dir = eTrackDirection.None;
            // Vector2.Angle returns 0 to 180 degrees from up. Up to 45 is Up and 135 or more is
            // Down. Anything between is split by the sign of x, so a drag of (30, 10) is about 72
            // degrees and counts as Right.
            float angle = Vector2.Angle(Vector2.up, manipulation);
            if (angle <= 45)
            {
                dir = eTrackDirection.Up;
            }
            else if (angle >= 135)
            {
                dir = eTrackDirection.Down;
            }
            else
            {
                if (Vector2.Dot(Vector2.right, manipulation.normalized) >= 0)
                    dir = eTrackDirection.Right;
                else
                    dir = eTrackDirection.Left;
            }

            uiPools.JudgeNoteDrag(dir);
        }

        /// <summary>
        /// Drives the pools every frame once they exist. It does not wait for ReadyShow.
        /// </summary>
        void Update()
        {
            if (uiPools != null)
            {
                uiPools.Update();
            }
        }


        /// <summary>
        /// Skipped entirely in couple dance. On the first call the prefab is instantiated under
        /// NoteRoot's parent on the NGUI layer. Every showing is hidden again 2 seconds later by
        /// InvokHideChallenge. While the first load is still pending, challengeObj is null, so a
        /// repeat call only plays the sound.
        /// </summary>
        void OnShowUltimateChallengeEffect()
        {
            if (Common.AppInterface.DanceModule.DanceLogic.IsCoupleDance)
            { return; }

            AudioManager.PlayAudio("ultimatechallenge", eAudioChannel.Sound_UI);
            if (challengeAsset == null)
            {
                challengeAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_UltimateChallenge");
                challengeAsset.Load(() =>
                {
                    challengeObj = UnityEngine.Object.Instantiate(challengeAsset.Prefab) as GameObject;
                    challengeObj.transform.parent = NoteRoot.transform.parent;
                    challengeObj.transform.localPosition = Vector3.zero;
                    challengeObj.transform.localRotation = Quaternion.identity;
                    challengeObj.transform.localScale = Vector3.one;
                    challengeObj.SetActive(true);

                    // Sets the layer on the whole instance so the NGUI camera renders it.
                    NGUITools.SetLayer(challengeObj, (int)CameraLayer.NGUI);

                    Invoke("InvokHideChallenge", 2.0F);
                });
            }
            else
            {
                if (challengeObj != null)
                {
                    challengeObj.SetActive(true);
                    Invoke("InvokHideChallenge", 2.0F);
                }
            }
        }

        /// <summary>
        /// Called by name through Invoke, so renaming it requires changing both Invoke strings.
        /// </summary>
        void InvokHideChallenge()
        {
            if (challengeObj != null)
            {
                challengeObj.SetActive(false);
            }
        }

        void OnChangeCritJudgeCircleActive(bool isDisplay)
        {
            uiPools.critJudgeObj.SetActive(isDisplay);
        }
        /// <summary>
        /// The level-change effect fires only at combo counts of exactly 20, 50 or 100. Values in
        /// between, such as 21, do nothing.
        /// </summary>
        void onComboChange(uint combo, float comboRate)
        {
            switch (combo)
            {
                case 20:
                case 50:
                case 100:
                    uiPools.ShowChangeComboLvlEffect();
                    break;
            }
        }
        /// <summary>
        /// Both tweens restart from the beginning with half a beat as their duration. A 0.5 s beat
        /// gives 0.25 s.
        /// </summary>
        void OnShowLRBtn(bool isShow, float oneBeatTime)
        {
            if (isShow)
            {
                ta_Left.gameObject.SetActive(true);
                ta_Right.gameObject.SetActive(true);
                ta_Left.ResetToBeginning();
                ta_Left.duration = oneBeatTime * 0.5F;
                ta_Left.PlayForward();
                ta_Right.ResetToBeginning();
                ta_Right.duration = oneBeatTime * 0.5F;
                ta_Right.PlayForward();
            }
            else
            {
                ta_Left.gameObject.SetActive(false);
                ta_Right.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// The null check covers the case where this message arrives before the first OnShowWnd has
        /// created the pools.
        /// </summary>
        void OnChangeCoupleLoveState(bool isShow)
        {
            if (uiPools != null)
            {
                uiPools.ResetAllUINoteCoupleLoveState(isShow);
            }
        }
        #endregion
    }
}
