/*
 * Drives a hold note. Init turns beat-based judge windows into Time.time deadlines. onPressNote
 * grades the press against the note's RangeList and the release against a fixed set of end
 * windows. The two results are read back through PressRank and FinishRank once the callbacks fire.
 * While the hold is in progress, Update fills sp_radius, and IsEnd tells the owner when the note
 * can be removed. isPress and isJudge form the state (idle, held, then judged), after which
 * further input is ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using Dance.MusicTool;

namespace Modules.UI
{
    public class UI_DanceBallLongNote : UI_DanceBallNoteBase
    {
        [SerializeField]
        public Transform btn_back;

        [SerializeField]
        public TweenScale tweenScale_circle;

        [SerializeField]
        public UISprite sp_radius;

        [SerializeField]
        private UISprite m_Spr_Judge;

        /// <summary>
        /// isPress is set on the first press-down and isJudge on release; once isJudge is true,
        /// input and the progress fill stop.
        /// </summary>
        private bool isPress;
        private float startTime;
        private float endTime;
        /// <summary>
        /// The moment the hold began; Update measures fill progress from here to endTime.
        /// </summary>
        private float pressTime;
        private float perfectStartTime;
        /// <summary>
        /// EndTime of the last RangeList entry; a note that is never pressed ends after it.
        /// </summary>
        private float pressMissTime;
        public bool isJudge;
        private eNoteJudgeLevel judgeLevel;
        /// <summary>
        /// Release windows, rebuilt on every Init around the hold's end time.
        /// </summary>
        private List<NoteJudgeRange> endJudgeRangeList = new List<NoteJudgeRange>();
        private System.Action<UI_DanceBallLongNote> pressDownHandle;
        private System.Action<UI_DanceBallLongNote> pressUpHandle;
        private Vector3 pointer_angle = Vector3.zero;

      

        private eNoteJudgeLevel pressJudge;
        private eNoteJudgeLevel finishJudge;


        [HideInInspector]
        public AudioSource LongEffAudio = null;
        protected override void Start()
        {
            // Presses and releases on btn_back both arrive here, with state true on down and false
            // on up.
            UIEventListener.Get(btn_back.gameObject).onPress = onPressNote;
        }

        public void CleanAudioSource()
        {
            // Turning off the loop, stopping the source and dropping the reference lets a looping
            // hold sound end with the note.
            if (LongEffAudio != null)
            {
                LongEffAudio.loop = false;
                LongEffAudio.Stop();
                LongEffAudio = null;
            }
        }

        private void Update()
        {
            if (!isJudge && isPress)
            {
                // Fraction of the hold completed, clamped to 0..1. Example: pressTime 10, endTime
                // 12 and Time.time 11 give (11 - 10) / 2 = 0.5, so the sprite is half filled; past
                // 12 it stays at 1.
                float percent = (Mathf.Clamp(Time.time, pressTime, endTime) - pressTime) / (endTime - pressTime);
                float angle = -360 * percent;
                pointer_angle.z = angle;
                sp_radius.fillAmount = percent;
            }
        }

        private void onPressNote(GameObject go, bool state)
        {
            if (isJudge)
            {
                return;
            }

            if (state)
            {
                if (!isPress)
                {
                    isPress = true;
                    pressTime = Time.time;
                    calcPressStartRank(pressTime);
                    // A press always starts with a provisional Perfect finish that a release
                    // overwrites, so a hold still down when the note ends keeps Perfect.
                    finishJudge = eNoteJudgeLevel.Perfect;
                }
            }
            else
            {
                if (isPress)
                {
                    // Called before isJudge is set, so the Miss branch in calcPressFinishRank can
                    // still fire.
                    calcPressFinishRank(Time.time);
                    isJudge = true;

                }
            }
        }

        private void calcPressStartRank(float time)
        {
            // flag stays true when no window contains the press time. pressJudge then keeps the
            // Miss set in Init, and pressDownHandle is still called once.
            bool flag = true;
            for (int i = 0; i < bubbleNote.RangeList.Count; i++)
            {
                if (bubbleNote.RangeList[i].IsInRange(time))
                {
                    flag = false;
                    pressJudge = bubbleNote.RangeList[i].RangeRank;
                    if (pressDownHandle != null)
                    {
                        pressDownHandle(this);
                    }
                    break;
                }
            }

            if (flag && pressDownHandle != null)
            {
                pressDownHandle(this);
            }
        }

        private void calcPressFinishRank(float time)
        {
            // The first matching window wins, in the order Bad, Cool, Great, Perfect that Init
            // adds them.
            for (int i = 0; i < endJudgeRangeList.Count; i++)
            {
                if (endJudgeRangeList[i].IsInRange(time))
                {
                    finishJudge = endJudgeRangeList[i].RangeRank;
                    if (pressUpHandle != null)
                    {
                        pressUpHandle(this);
                    }
                    return;
                }
            }

            // A release before the earliest window opens, more than one beat early, matches
            // nothing and is graded Miss.
            if (!isJudge && pressUpHandle != null)
            {
                finishJudge = eNoteJudgeLevel.Miss;
                pressUpHandle(this);
            }
        }

        public void Init(DanceBallDanceNote _bubbleNote, float tweenDuration, float bpm, System.Action<UI_DanceBallLongNote> pressDownCallback, System.Action<UI_DanceBallLongNote> pressUpCallback, int comboLevel)
        {
            isPress = false;
            isJudge = false;
            IsInPool = false;
            pressJudge = eNoteJudgeLevel.Miss;
            finishJudge = eNoteJudgeLevel.Miss;

            this.bubbleNote = _bubbleNote;
            pressDownHandle = pressDownCallback;
            pressUpHandle = pressUpCallback;

            tweenScale_circle.ResetToBeginning();
            tweenScale_circle.duration = tweenDuration;
            tweenScale_circle.PlayForward();

            startTime = Time.time;
            // Hold length: Duration counts steps of 15 / bpm seconds, a quarter of a 60 / bpm
            // beat. Example: Duration 8 at bpm 120 gives 8 * 15 / 120 = 1 second.
            float noteTime = bubbleNote.Duration * 15 / bpm;

            // The end of the approach tween is the ideal press moment, and press windows are
            // offsets in beats from it.
            perfectStartTime = startTime + tweenDuration;
            float endStartTime = perfectStartTime + noteTime;
            endTime = endStartTime;

            for (int i = 0; i < bubbleNote.RangeList.Count; i++)
            {
                bubbleNote.RangeList[i].StartTime = perfectStartTime + bubbleNote.RangeList[i].StartBeat * 60 / bpm;
                // Windows are clamped so that none starts or ends before the note spawned.
                // Example: startTime 10, tweenDuration 1, bpm 120 and StartBeat -0.5 give 11 -
                // 0.25 = 10.75.
                bubbleNote.RangeList[i].StartTime = Mathf.Max(startTime, bubbleNote.RangeList[i].StartTime);
                bubbleNote.RangeList[i].EndTime = perfectStartTime + bubbleNote.RangeList[i].EndBeat * 60 / bpm;
                bubbleNote.RangeList[i].EndTime = Mathf.Max(startTime, bubbleNote.RangeList[i].EndTime);

                if (i == bubbleNote.RangeList.Count - 1)
                {
                    pressMissTime = bubbleNote.RangeList[i].EndTime;
                }
            }
            endJudgeRangeList.Clear();
            // Offsets are in beats from the hold's end, so a release from a quarter beat before
            // the end up to one beat after it is Perfect. Example at bpm 120 (0.5 s per beat) with
            // the end at 12: Bad opens at 11.5, Cool at 11.6875, Great at 11.765625, and Perfect
            // runs from 11.875 to 12.5.
            endJudgeRangeList.Add(new NoteJudgeRange(-1, -0.625f, eNoteJudgeLevel.Bad));
            endJudgeRangeList.Add(new NoteJudgeRange(-0.625f, -0.46875f, eNoteJudgeLevel.Cool));
            endJudgeRangeList.Add(new NoteJudgeRange(-0.46875f, -0.25f, eNoteJudgeLevel.Great));
            endJudgeRangeList.Add(new NoteJudgeRange(-0.25f, 1, eNoteJudgeLevel.Perfect));
            for (int i = 0; i < endJudgeRangeList.Count; i++)
            {
                endJudgeRangeList[i].StartTime = endStartTime + endJudgeRangeList[i].StartBeat * 60 / bpm;
                endJudgeRangeList[i].EndTime = endStartTime + endJudgeRangeList[i].EndBeat * 60 / bpm;
            }

            pointer_angle = Vector3.zero;
            sp_radius.fillAmount = 0;

           
        }
        public override bool IsEnd
        {
            get
            {
                // A held note lasts until the hold's end; an unpressed one lasts until the last
                // press window closes.
                if (isPress)
                {
                    return Time.time > endTime;
                }
                return Time.time > pressMissTime;
            }
        }

        public eNoteJudgeLevel PressRank
        {
            get
            {
                return pressJudge;
            }
        }
        public eNoteJudgeLevel FinishRank
        {
            get
            {
                return finishJudge;
            }
        }

        public override void AutoPlay()
        {
            if (isPress || isJudge)
            {
                return;
            }
            // Autoplay presses at the ideal moment and never releases, so the finish stays at the
            // provisional Perfect.
            if (Time.time >= perfectStartTime)
            {
                onPressNote(btn_back.gameObject, true);
            }
        }

        public override void ResetData()
        {
            // Only the flags and some of the times are cleared here; Init sets the rest before
            // reuse.
            base.ResetData();
            isPress = false;
            isJudge = false;
            isJudge = false;
            judgeLevel = eNoteJudgeLevel.Miss;
            startTime = 0;
            perfectStartTime = 0;
        }
    }
}
