/*
 * Drives a swipe note. A press grades timing against the note's RangeList, and dragging then moves
 * the button. When the press lands, the rank in finishJudgeLevel is capped at Cool, and only a
 * swipe within 15 degrees of the arrow restores the press rank. Releasing early or swiping off
 * angle keeps the cap. Every path sets isJudge before calling clickHandle, so the note is judged
 * once, and the press also moves endTime to the press time plus a configured limit.
 */
using UnityEngine;
using Dance.MusicTool;

namespace Modules.UI
{
    public class UI_DanceBallSliderNote : UI_DanceBallNoteBase
    {
        [SerializeField]
        public Transform trs_back;
        [SerializeField]
        public Transform trs_arrow;

        [SerializeField]
        public TweenScale tweenScale_circle;
        [SerializeField]
        private UISprite sp_BtnBG;
        [SerializeField]
        private UISprite sp_Quan;
        [SerializeField]
        private UISprite sp_Arrow1;
        [SerializeField]
        private UISprite sp_Arrow2;

        [SerializeField]
        private UISprite m_Spr_Judge;
        

        private float startTime;
        private float endTime;
        private float perfectTime;
        private float pressBeginTime;
        private bool isPress;
        public bool isJudge;
        private eNoteJudgeLevel pressJudgeLevel;
        private eNoteJudgeLevel finishJudgeLevel;
        public GameObject critRound;

        private System.Action<UI_DanceBallSliderNote> clickHandle = null;

        /// <summary>
        /// Time allowed after the press before IsEnd turns true, read from config in Start.
        /// </summary>
        private float limitTime;

        private Vector3 dragBeginPos = Vector3.zero;
        private Vector3 tmpPos = Vector3.zero;
        /// <summary>
        /// Drag distance, in local units, at which the swipe is judged.
        /// </summary>
        private float judgeDis = 50;


        protected override void Start()
        {
            // Loaded here, so limitTime holds its value only after Start has run.
            limitTime = Config_t_system_config.Singleton.SlideNoteLimitTime;

            UIEventListener.Get(trs_back.gameObject).onPress = press_Note;
            UIEventListener.Get(trs_back.gameObject).onDrag = drag_Note;
        }

        private void press_Note(GameObject go, bool state)
        {
            if (isJudge)
            {
                return;
            }

            // Runs only for the first press-down; further down events while held match neither
            // branch.
            if (!isPress & state)
            {
                isPress = state;
                dragBeginPos = trs_back.localPosition;
                pressBeginTime = Time.time;
                // The press replaces the window-based deadline, so a pressed note ends limitTime
                // after the press.
                endTime = pressBeginTime + limitTime;
                bool flag = true;
                for (int i = 0; i < bubbleNote.RangeList.Count; i++)
                {
                    if (bubbleNote.RangeList[i].IsInRange(pressBeginTime))
                    {
                        flag = false;
                        pressJudgeLevel = bubbleNote.RangeList[i].RangeRank;
                        break;
                    }
                }

                // This comparison depends on the order of the enum values. Ranks that compare
                // above Cool are lowered to Cool before any swipe happens.
                if (pressJudgeLevel <= eNoteJudgeLevel.Cool)
                {
                    finishJudgeLevel = pressJudgeLevel;
                }
                else
                {
                    finishJudgeLevel = eNoteJudgeLevel.Cool;
                }

                // A press outside every window judges the note at once, with pressJudgeLevel still
                // at the Miss set by Init.
                if (flag && clickHandle != null)
                {
                    isJudge = true;
                    clickHandle(this);
                }
            }
            else if (isPress && !state)
            {
                isPress = state;
                // Releasing before the drag reaches judgeDis judges the note with the capped rank.
                if (!isJudge && clickHandle != null)
                {
                    if (finishJudgeLevel > eNoteJudgeLevel.Cool)
                    {
                        finishJudgeLevel = eNoteJudgeLevel.Cool;
                    }
                    isJudge = true;
                    clickHandle(this);
                }

            }
        }


        private void drag_Note(GameObject go, Vector2 delta)
        {
            if (isJudge || !isPress)
            {
                return;
            }

            // The button follows the finger by the accumulated delta.
            tmpPos = go.transform.localPosition;
            tmpPos.x += delta.x;
            tmpPos.y += delta.y;
            go.transform.localPosition = tmpPos;

            if (Vector3.Distance(dragBeginPos, tmpPos) >= judgeDis)
            {
                // tmpPos is measured from the local origin where Init places trs_back, so it gives
                // the swipe direction. Example: a total drag of (0, 50) reaches judgeDis and keeps
                // the full rank only if it lies within 15 degrees of the arrow's up.
                if (Vector3.Angle(trs_arrow.up, tmpPos) <= 15)
                {
                    finishJudgeLevel = pressJudgeLevel;
                }
                isJudge = true;
                if (clickHandle != null)
                {
                    this.PlayerBoomEffect();
                    clickHandle(this);
                }
            }

        }

        public void PlayerBoomEffect()
        {
        }

        public void Init(DanceBallDanceNote _bubbleNote, float tweenDuration, float bpm, System.Action<UI_DanceBallSliderNote> clickCallback, int comboLevel)
        {
            isPress = false;
            isJudge = false;

            this.bubbleNote = _bubbleNote;
            clickHandle = clickCallback;
            IsInPool = false;

            // Returns the button to the centre so the next drag starts from zero.
            trs_back.localPosition = Vector3.zero;
            pressJudgeLevel = eNoteJudgeLevel.Miss;
            finishJudgeLevel = eNoteJudgeLevel.Miss;


            tweenScale_circle.ResetToBeginning();
            tweenScale_circle.duration = tweenDuration;
            tweenScale_circle.PlayForward();

            // Resets the arrow's rotation before timing starts.
            trs_arrow.localRotation = Quaternion.Euler(0, 0, 0);
            startTime = Time.time;
            perfectTime = startTime + tweenDuration;


            for (int i = 0, count = bubbleNote.RangeList.Count; i < count; i++)
            {
                bubbleNote.RangeList[i].StartTime = perfectTime + bubbleNote.RangeList[i].StartBeat * 60 / bpm;
                bubbleNote.RangeList[i].StartTime = Mathf.Max(startTime, bubbleNote.RangeList[i].StartTime);
                bubbleNote.RangeList[i].EndTime = perfectTime + bubbleNote.RangeList[i].EndBeat * 60 / bpm;
                bubbleNote.RangeList[i].EndTime = Mathf.Max(startTime, bubbleNote.RangeList[i].EndTime);

                if (i == count - 1)
                {
                    // The first deadline is the last window's end; a press replaces it.
                    endTime = bubbleNote.RangeList[i].EndTime;
                }
            }
        }

        public override bool IsEnd
        {
            get { return Time.time > endTime; }
        }

        public eNoteJudgeLevel FinishRank
        {
            get
            {
                return finishJudgeLevel;
            }
        }

        public override void AutoPlay()
        {
            if (isJudge)
            {
                return;
            }
            // Autoplay rates the note Perfect at the ideal time without any press or drag.
            if (Time.time >= perfectTime)
            {
                isJudge = true;
                finishJudgeLevel = eNoteJudgeLevel.Perfect;
                this.PlayerBoomEffect();
                if (clickHandle != null)
                {
                    clickHandle(this);
                }
            }
        }

        public override void ResetData()
        {
            base.ResetData();
            clickHandle = null;
            isJudge = false;
            pressJudgeLevel = eNoteJudgeLevel.Miss;
            finishJudgeLevel = eNoteJudgeLevel.Miss;
            startTime = 0;
            perfectTime = 0;
            endTime = 0;
        }
    }
}
