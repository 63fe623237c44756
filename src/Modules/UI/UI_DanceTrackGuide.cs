//------------------------------ 音乐跳舞机 节奏游戏区 ------------------------------
using UnityEngine;
using Common;
using Common.Messenger;
using Dance.MusicTool;

namespace Modules.UI
{
    public sealed class UI_DanceTrackGuide : UIWndBase
    {
        #region 变量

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

        [SerializeField]
        GameObject uiRoot;


        /// <summary>
        /// Rebuilt on each OnShowWnd and destroyed on hide. Press and drag judging go through it,
        /// and Update drives it only after its asset load sets ReadyShow.
        /// </summary>
        GuidTrackDanceNoteCtrl guidNoteCtrl;
        Camera uiCamera;
        Transform trans_NoteRoot;
        Transform trans_JudgeEffectRoot;

        public GuidTrackDanceNoteCtrl TrackCtrl
        { get { return guidNoteCtrl; } }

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
        /// Largest gap in seconds between left and right presses that still counts as a
        /// simultaneous both-button press.
        /// </summary>
        const float Valid_Click_Interval = 0.2f;
        bool isPress = false;
        bool isClickBoth = false;
        bool isClickLeft = false;
        bool isClickRight = false;
        Vector2 pressPos = Vector2.zero;
        /// <summary>
        /// Armed on press and cleared after the first judged swipe, so each press gives at most one
        /// drag direction.
        /// </summary>
        bool canJudgeDrag = false;
        float time_ClickLeft;
        float time_ClickRight;
        #endregion

        #region function
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_track_guide;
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
        /// Only the root-offset message is handled here. It must stay paired with the
        /// RemoveListener in RemoveMessage.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<Vector3>.AddListener("OnRefreshCameraLinePos", OnRefreshNoteRootPos);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<Vector3>.RemoveListener("OnRefreshCameraLinePos", OnRefreshNoteRootPos);
        }


        /// <summary>
        /// ReadyShow stays false until the controller's assets have loaded. Update checks that
        /// flag, so the controller does not run before then.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            ReadyShow = false;

            guidNoteCtrl = new GuidTrackDanceNoteCtrl(NoteRoot, JudgeEffRoot, prefabSingleNote, prefabLongNote, prefabSliderNote);
            guidNoteCtrl.LoadAsset(() =>
            {
                ReadyShow = true;
            });

            uiCamera = UICamera.currentCamera;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (guidNoteCtrl != null)
            {
                guidNoteCtrl.Destroy();
            }
        }

        void Update()
        {
            // Skips the controller until its assets are loaded.
            if (!ReadyShow) { return; }

            if (this.guidNoteCtrl != null) { guidNoteCtrl.Update(); }
        }

        /// <summary>
        /// Unlike the main track window, which moves its camera by the negated offset, this moves
        /// both roots directly by the offset itself.
        /// </summary>
        void OnRefreshNoteRootPos(Vector3 offsetPos)
        {
            TransNoteRoot.localPosition = offsetPos;
            TransJudgeEffectRoot.localPosition = offsetPos;
        }


        /// <summary>
        /// Same both-button rule as the main track. Both buttons must be held and pressed within
        /// 0.2 s of each other, for example 0.1 s apart counts but 0.3 s does not.
        /// </summary>
        void OnPressBtnLeft(GameObject go, bool press)
        {
            isClickLeft = press;
            time_ClickLeft = Time.time;
            isClickBoth = false;
            if (isClickRight && isClickLeft && Mathf.Abs(time_ClickLeft - time_ClickRight) < Valid_Click_Interval)
            {
                isClickBoth = true;
            }
            OnPressBtn(eTrackDirection.Left, press, isClickBoth);

        }
        void OnPressBtnRight(GameObject go, bool press)
        {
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
        /// Stores the touch position as the swipe origin and allows one drag judgement only while
        /// the button is held.
        /// </summary>
        void OnPressBtn(eTrackDirection dir, bool press, bool isBoth)
        {
            isPress = press;
            canJudgeDrag = isPress;

            if (UICamera.currentTouch != null)
            {
                pressPos = UICamera.currentTouch.pos;
            }

            guidNoteCtrl.JudgeNotePress(dir, press, isBoth);
        }

        /// <summary>
        /// Ignores drags within 20 units of the press point and any drag after the first judged
        /// swipe of a press. The angle from up picks Up at 45 degrees or less and Down at 135 or
        /// more. Otherwise the sign of x picks Right or Left, so (-30, 5) counts as Left.
        /// </summary>
        void OnDragBtn(GameObject go, Vector2 delta)
        {
            if (Vector2.Distance(pressPos, UICamera.currentTouch.pos) < 20.0F || !canJudgeDrag)
            {
                return;
            }

            canJudgeDrag = false;
            Vector2 manipulation = UICamera.currentTouch.pos - pressPos;
            eTrackDirection dir = eTrackDirection.None;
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

            guidNoteCtrl.JudgeNoteDrag(dir);
        }

        #endregion
    }
}
