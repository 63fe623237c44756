/*
 * Drives a single tap note. Init starts the approach tween and converts the note's beat-based
 * RangeList into Time.time windows around perfectTime, the moment the tween ends. The first
 * press-down grades the note by the first window that contains the press time, sets isJudge so
 * later presses are ignored, and calls clickHandle, which reads ClickRank. IsEnd turns true after
 * the last window closes, and ResetData clears the handler and timing for reuse.
 */
using System;
using UnityEngine;
using Dance.MusicTool;

namespace Modules.UI
{
    public class UI_DanceBallSingleNote : UI_DanceBallNoteBase
    {

        [SerializeField]
        public GameObject m_Btn_Click;

        [SerializeField]
        private TweenScale tweenScale_circle;

        [SerializeField]
        private UISprite m_Spr_Judge;
       

        private float startTime;
        private float endTime;
        /// <summary>
        /// The moment the approach tween finishes, which is the ideal tap time.
        /// </summary>
        public float perfectTime;
        public bool isJudge;
        private eNoteJudgeLevel judgeLevel;
        private Action<UI_DanceBallSingleNote> clickHandle = null;

        protected override void Start()
        {
            base.Start();
            UIEventListener.Get(m_Btn_Click).onPress = OnClickSingleNote;
        }

        public override bool IsEnd
        {
            get { return Time.time > endTime; }
        }

        public void Init( DanceBallDanceNote note, float tweenDuration, float bpm, Action<UI_DanceBallSingleNote> clickCallback, int comboLevel)
        {
            this.bubbleNote = note;
            clickHandle = clickCallback;
            tweenScale_circle.ResetToBeginning();
            tweenScale_circle.duration = tweenDuration;
            tweenScale_circle.PlayForward();
            
            isJudge = false;
            IsInPool = false;
            judgeLevel = eNoteJudgeLevel.Miss;
            startTime = Time.time;
            perfectTime = startTime + tweenDuration;

            for (int i = 0; i < bubbleNote.RangeList.Count; i++)
            {
                // Beat offsets become seconds at 60 / bpm and are clamped to no earlier than the
                // spawn time. Example: spawn at 10, tweenDuration 1, bpm 120 and EndBeat 0.5 give
                // 11 + 0.25 = 11.25.
                bubbleNote.RangeList[i].StartTime = perfectTime + bubbleNote.RangeList[i].StartBeat * 60 / bpm;
                bubbleNote.RangeList[i].StartTime = Mathf.Max(startTime, bubbleNote.RangeList[i].StartTime);
                bubbleNote.RangeList[i].EndTime = perfectTime + bubbleNote.RangeList[i].EndBeat * 60 / bpm;
                bubbleNote.RangeList[i].EndTime = Mathf.Max(startTime, bubbleNote.RangeList[i].EndTime);

                if (i == bubbleNote.RangeList.Count - 1)
                {
                    // Only the last entry sets endTime, so IsEnd depends on the list's final
                    // window.
                    endTime = bubbleNote.RangeList[i].EndTime;
                }
            }

           
        }

        private void OnClickSingleNote(GameObject go, bool state)
        {
            if (isJudge)
            {
                return;
            }

            // Releases are ignored; only the press-down is graded.
            if (state)
            {
                isJudge = true;
                calcClickRank(Time.time);
            }
        }

        private void calcClickRank(float clickTime)
        {
            // If no window contains the tap, judgeLevel stays at the Miss set in Init and the
            // callback still runs.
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
            // Autoplay taps at the ideal time and rates the note Perfect.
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
            clickHandle = null;
            isJudge = false;
            judgeLevel = eNoteJudgeLevel.Miss;
            startTime = 0;
            perfectTime = 0;
        }
    }
}
