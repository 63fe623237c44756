/*
 * Drives one link in a chain of tap notes. Init converts the note's beat windows into Time.time
 * deadlines around perfectTime, points a line and arrow at the next note's position, and computes
 * when the line should be shown. A tap is graded against RangeList, while OnDragSingleNote grants
 * Perfect with no timing check. Either path sets isJudge first so the note is judged once, and
 * clickHandle can then read ClickRank. Notes of type End show no line or arrow.
 */
using System;
using UnityEngine;
using Dance.MusicTool;

namespace Modules.UI
{
    public class UI_DanceBallLongSingleNote : UI_DanceBallNoteBase
    {
        [SerializeField]
        public GameObject m_Btn_Click;

        [SerializeField]
        private TweenScale tweenScale_circle;

        [SerializeField]
        private UISprite m_Spr_Judge;

        [SerializeField]
        private UISprite m_Spr_Line;

        [SerializeField]
        private GameObject m_Obj_Arrow;

        private float startTime;
        private float endTime;
        public float perfectTime;
        public bool isJudge;
        private eNoteJudgeLevel judgeLevel;
        private Action<UI_DanceBallLongSingleNote> clickHandle = null;

        /// <summary>
        /// Copied from the note in Init; the End type suppresses the connecting line.
        /// </summary>
        public eDanceBallLongSingleNoteType eDanceBallLongSingleNoteType;
        /// <summary>
        /// Spawn time plus the gap between this note and the next in the chart's own timing.
        /// </summary>
        private float nextNoteTime;

        protected override void Start()
        {
            base.Start();
            UIEventListener.Get(m_Btn_Click).onPress = OnClickSingleNote;
        }

        void Update() {
            // From nextNoteTime on, the line is re-activated every frame, except for the End type.
            if (Time.time >= nextNoteTime)
            {
                SetLineShow(true);
            }
        }

        public override bool IsEnd
        {
            get { return Time.time > endTime; }
        }

        public void Init(DanceBallDanceNote note, float tweenDuration, float bpm, Action<UI_DanceBallLongSingleNote> clickCallback, int comboLevel)
        {
            this.bubbleNote = note;
            eDanceBallLongSingleNoteType = bubbleNote.LongSingleNoteType;
            clickHandle = clickCallback;
            tweenScale_circle.ResetToBeginning();
            tweenScale_circle.duration = tweenDuration;
            tweenScale_circle.PlayForward();

            isJudge = false;
            IsInPool = false;
            judgeLevel = eNoteJudgeLevel.Miss;
            startTime = Time.time;
            perfectTime = startTime + tweenDuration;

            // Example: a note spawned at 10 with EditTime 4.0 and NextLongSingleNoteTime 4.5 gives
            // 10.5.
            nextNoteTime = startTime + note.NextLongSingleNoteTime - note.EditTime;

            for (int i = 0; i < bubbleNote.RangeList.Count; i++)
            {
                bubbleNote.RangeList[i].StartTime = perfectTime + bubbleNote.RangeList[i].StartBeat * 60 / bpm;
                bubbleNote.RangeList[i].StartTime = Mathf.Max(startTime, bubbleNote.RangeList[i].StartTime);
                bubbleNote.RangeList[i].EndTime = perfectTime + bubbleNote.RangeList[i].EndBeat * 60 / bpm;
                bubbleNote.RangeList[i].EndTime = Mathf.Max(startTime, bubbleNote.RangeList[i].EndTime);

                if (i == bubbleNote.RangeList.Count - 1)
                {
                    // The last RangeList entry's end becomes the deadline after which IsEnd
                    // reports true.
                    endTime = bubbleNote.RangeList[i].EndTime;
                }
            }

            SetLongSingleLine(note);
        }

        void SetLongSingleLine(DanceBallDanceNote note)
        {
            m_Obj_Arrow.SetActive(true);
            m_Spr_Line.gameObject.SetActive(true);
            Vector2 diff = note.Position_NextNote - note.Position;
            // Vector3.Angle is unsigned (0 to 180), so the sign comes from diff.y and targets
            // above get a negative angle. Example: diff (0, 100) gives 90, negated to -90, so the
            // line rotates to 180; diff (100, 0) gives 0 and a rotation of 90.
            float angle = Vector3.Angle(Vector3.right, diff);
            angle = diff.y > 0 ? -angle : angle;
            this.gameObject.name = string.Format("Angle_{0}", angle);

            m_Spr_Line.transform.localEulerAngles = new Vector3(0f, 0f, 90 - angle);
            m_Obj_Arrow.transform.localEulerAngles = new Vector3(0f, 0f, 90 - angle);
            // Line length in UI units, truncated to an int.
            m_Spr_Line.height = (int)diff.magnitude;
            if (note.LongSingleNoteType == eDanceBallLongSingleNoteType.End)
            {
                m_Obj_Arrow.SetActive(false);
                m_Spr_Line.height = 0;
                m_Spr_Line.gameObject.SetActive(false);
            }
        }

        void SetLineShow(bool isShow) {
            m_Spr_Line.gameObject.SetActive(isShow);
            if (eDanceBallLongSingleNoteType == eDanceBallLongSingleNoteType.End)
            {
                m_Spr_Line.gameObject.SetActive(false);
            }
        }

        private void OnClickSingleNote(GameObject go, bool state)
        {
            if (isJudge)
            {
                return;
            }

            if (state)
            {
                // isJudge is set before grading, so a second press-down cannot grade again.
                isJudge = true;
                calcClickRank(Time.time);
            }
        }

        //长条按压添加的拖拽点击
        public void OnDragSingleNote()
        {
            if (isJudge)
            {
                return;
            }
            isJudge = true;
            // A drag hit is rated Perfect whatever its timing.
            judgeLevel = eNoteJudgeLevel.Perfect;
            if (clickHandle != null)
            {
                clickHandle(this);
            }
        }
        private void calcClickRank(float clickTime)
        {
            // If no window contains the tap, judgeLevel keeps the Miss set in Init and the
            // callback still fires.
            bool flag = true;
            for (int i = 0; i < bubbleNote.RangeList.Count; i++)
            {
                if (bubbleNote.RangeList[i].IsInRange(clickTime))
                {
                    flag = false;
                    judgeLevel = bubbleNote.RangeList[i].RangeRank;
                    if (clickHandle != null)
                    {
                        clickHandle(this);
                    }
                    break;
                }
            }

            if (flag && clickHandle != null)
            {
                clickHandle(this);
            }
        }

        public eNoteJudgeLevel ClickRank
        {
            get
            {
                return judgeLevel;
            }
        }
        public override void AutoPlay()
        {
            if (isJudge)
            {
                return;
            }
            // Autoplay rates the note Perfect as soon as the ideal time is reached.
            if (Time.time >= perfectTime)
            {
                judgeLevel = eNoteJudgeLevel.Perfect;
                isJudge = true;
                clickHandle(this);
            }
        }
        public override void ResetData()
        {
            base.ResetData();
            // Dropping clickHandle detaches the pooled note from its previous owner until the next
            // Init.
            clickHandle = null;
            isJudge = false;
            judgeLevel = eNoteJudgeLevel.Miss;
            startTime = 0;
            perfectTime = 0;
        }
    }
}
