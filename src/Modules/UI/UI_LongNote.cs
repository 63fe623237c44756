/*
 * A hold note. StartJudge arms it with a BubbleNote, a tempo and two callbacks, and turns the
 * beat-based judge windows into absolute Time.time values. A press is graded against the note's
 * own windows and fires the press-down callback. A release is graded against four fixed windows
 * around the end of the hold, fires the press-up callback and marks the note judged. While the
 * note is held, Update sweeps a pointer and a fill from the press time to endTime. IsEnd tells the
 * owner when the note can be collected, and AutoPlay simulates a press at the perfect moment.
 */
using System.Collections.Generic;
using UnityEngine;

using Common;
using Dance;
using Dance.MusicTool;

namespace Modules.UI
{
    public sealed class UI_LongNote : UI_BubbleNoteBase
    {
        // 背景按键
        [SerializeField]
        public Transform btn_back;

        //  点击反馈动效
        [SerializeField]
        public TweenScale tweenScale_circle;

        //  进度指针
        [SerializeField]
        public Transform trs_pointer;

        // 圈圈的基本区域精灵
        [SerializeField]
        public UISprite sp_radius;

        // 按钮背景
        [SerializeField]
        private UISprite sp_BtnBG;
        [SerializeField]
        private UISprite sp_BGQuan;

        // 计时器背景
        [SerializeField]
        private UISprite sp_Pointer;

        // 按钮文本
        [SerializeField]
        private UILabel lbl_PressOn;

        // 普通按下的状态
        private bool isPress = false;

        // 当前判定状态
        public bool isJudge = false;

        // 按压回调
        private System.Action<UI_LongNote> pressDownHandle;
        // 释放回调
        private System.Action<UI_LongNote> pressUpHandle;

        // 真正开始的时间
        private float startTime = 0;
        // 完成判定的时间点
        public float endTime = 0;
        // 用户按下的时间
        private float pressTime = 0;
        // 判定的起始时间点
        private float perfectStartTime = 0;
        // 标记没有下滑操作时的 miss 时间点
        private float pressMissTime = 0;
        // 长按时期的Note判定
        private eNoteJudgeLevel pressJudge = eNoteJudgeLevel.Miss;
        // 回弹时期的Note的判定等级
        private eNoteJudgeLevel finishJudge = eNoteJudgeLevel.Miss;

        /// <summary>
        /// Release windows, rebuilt on every StartJudge as beat offsets from the end of the hold
        /// and then converted to times.
        /// </summary>
        private List<NoteJudgeRange> endJudgeRangeList = new List<NoteJudgeRange>();

        // 指针角度方向
        private Vector3 pointer_angle = Vector3.zero;

        //长按持续时的特效
        public GameObject HoldObject = null;

        public GameObject critRound = null;

        public AudioSource LongEffAudio = null;

        /// <summary>
        /// 是否正在按下
        /// </summary>
        public bool IsPress { get { return isPress; } }

        /// <summary>
        /// Only the press listener is wired; drags are not handled, so a hold is graded purely on
        /// its press and release times.
        /// </summary>
        protected override void Start()
        {
            // 添加普通按下状态的事件
            UIEventListener.Get(btn_back.gameObject).onPress = onPressNote;
        }

        /// <summary>
        /// Stops the looping effect sound and drops the reference; a second call does nothing.
        /// </summary>
        public void CleanAudioSource()
        {
            if (LongEffAudio != null)
            {
                LongEffAudio.loop = false;
                LongEffAudio.Stop();
                LongEffAudio = null;
            }
        }

        void Update()
        {
            if (!isJudge && isPress == true)
            {
                // Ratio is the held time over the time that was left at the press, with the clock
                // clamped so the ratio stays in 0..1. Example: press at 10 s with endTime 12 s; at
                // 11 s the ratio is 0.5 and the pointer sits at -180 degrees.
                float ratio = (Mathf.Clamp(Time.time, pressTime, endTime) - pressTime) / (endTime - pressTime);
                float angle = -360 * ratio;
                pointer_angle.z = angle;
                trs_pointer.transform.localEulerAngles = pointer_angle;
                sp_radius.fillAmount = ratio;
            }
        }

        /// <summary>
        /// Nothing counts once the note is judged. A press only counts while the note is not held,
        /// and a release only while it is held, so repeated events from the listener have no
        /// effect.
        /// </summary>
        private void onPressNote(GameObject go, bool state)
        {
            if (isJudge == true)
            {
                return;
            }

            // 按下
            if (state == true)
            {
                if (isPress == false)
                {
                    isPress = true;
                    pressTime = Time.time;
                    // This grades the press and fires the press-down callback before finishJudge
                    // is set below, so the callback still sees finishJudge as Miss from
                    // StartJudge.
                    calcPressStartRank(pressTime);

                    // 设置为Perfect，期待后面的下滑和回弹动作不会下降判定
                    finishJudge = eNoteJudgeLevel.Perfect;
                }
            }
            // 抬起
            else
            {

                if (isPress == true)
                {
                    // isJudge is still false at this point, so a release outside all four windows
                    // reaches the Miss branch of calcPressFinishRank.
                    calcPressFinishRank(Time.time);
                    isJudge = true;
                }
            }
        }

        // 计算按下阶段的判定
        private void calcPressStartRank(float time)
        {
            // The first window containing the time wins, so list order settles overlaps. A press
            // outside every window leaves pressJudge at Miss and still fires the callback.
            bool isMiss = true;
            for (int i = 0; i < bubbleNote.RangeList.Count; i++)
            {
                var judgeRange = bubbleNote.RangeList[i];
                if (judgeRange.IsInRange(time))
                {
                    isMiss = false;
                    pressJudge = judgeRange.RangeRank;

                    // 回调处理
                    if (pressDownHandle != null)
                    {
                        pressDownHandle(this);
                    }
                    break;
                }
            }

            if (isMiss)
            {
                // 回调处理
                if (pressDownHandle != null)
                {
                    pressDownHandle(this);
                }
            }
        }

        /// <summary>
        /// Release windows are checked in the order Bad, Cool, Great, Perfect; a release before the
        /// first or after the last becomes Miss. At 120 bpm a beat is 0.5 s, so a release 0.1 s
        /// before endTime (-0.2 beat) lands in the Perfect window.
        /// </summary>
        private void calcPressFinishRank(float time)
        {
            for (int i = 0; i < endJudgeRangeList.Count; i++)
            {
                var judgeRange = endJudgeRangeList[i];
                if (judgeRange.IsInRange(time))
                {
                    finishJudge = judgeRange.RangeRank;

                    // 回调处理
                    if (pressUpHandle != null)
                    {
                        pressUpHandle(this);
                    }
                    return;
                }
            }

            if (!isJudge && pressUpHandle != null)
            {
                finishJudge = eNoteJudgeLevel.Miss;
                pressUpHandle(this);
            }
        }

        /// <summary>
        /// 开始判定
        /// </summary>
        public void StartJudge(BubbleNote _bubbleNote, float tweenDuration, float bpm,
                                System.Action<UI_LongNote> pressDownCallback,
                                System.Action<UI_LongNote> pressUpCallback, int comboLevel,
                                bool isInLove)
        {
            // Resets all per-note state so the instance can be reused. It must run before any
            // press, because the windows, endTime and pressMissTime are all computed here.
            RefreshComboModfiy(comboLevel);
            RefreshLoveModfiy(isInLove);

            isPress = false;
            isJudge = false;
            IsInPool = false;

            pressJudge = eNoteJudgeLevel.Miss;
            finishJudge = eNoteJudgeLevel.Miss;
            bubbleNote = _bubbleNote;
            pressDownHandle = pressDownCallback;
            pressUpHandle = pressUpCallback;

            tweenScale_circle.ResetToBeginning();
            tweenScale_circle.duration = tweenDuration;
            tweenScale_circle.PlayForward();

            startTime = Time.time;
            // Hold length is Duration times 15/bpm, a quarter of the 60/bpm beat used below.
            // Example: Duration 8 at 120 bpm gives 1 s; with a 0.5 s tween started at 10 s, the
            // perfect moment is 10.5 s and endTime is 11.5 s.
            float preHitTime = bubbleNote.Duration * 15.0f / bpm;
            perfectStartTime = startTime + tweenDuration;
            float endPerfectTime = perfectStartTime + preHitTime;
            endTime = endPerfectTime;

            for (int i = 0; i < bubbleNote.RangeList.Count; i++)
            {
                var judgeRange = bubbleNote.RangeList[i];
                // Window edges are beat offsets from the perfect moment, clamped so no window
                // opens before the note appears. pressMissTime takes the end of the last window in
                // the list, not the latest end.
                judgeRange.StartTime = perfectStartTime + judgeRange.StartBeat * 60.0f / bpm;
                judgeRange.StartTime = Mathf.Max(startTime, judgeRange.StartTime);
                judgeRange.EndTime = perfectStartTime + judgeRange.EndBeat * 60.0f / bpm;
                judgeRange.EndTime = Mathf.Max(startTime, judgeRange.EndTime);

                if (i == bubbleNote.RangeList.Count - 1)
                {
                    pressMissTime = judgeRange.EndTime;
                }
            }

            endJudgeRangeList.Clear();
            // These windows, in beats around endTime, span -0.5 s to +0.5 s at 120 bpm, with
            // Perfect starting at -0.125 s.
            endJudgeRangeList.Add(new NoteJudgeRange(-1f, -0.625f, eNoteJudgeLevel.Bad));
            endJudgeRangeList.Add(new NoteJudgeRange(-0.625f, -0.46875f, eNoteJudgeLevel.Cool));
            endJudgeRangeList.Add(new NoteJudgeRange(-0.46875f, -0.25f, eNoteJudgeLevel.Great));
            endJudgeRangeList.Add(new NoteJudgeRange(-0.25f, 1f, eNoteJudgeLevel.Perfect));

            for (int i = 0; i < endJudgeRangeList.Count; i++)
            {
                // Unlike the press windows, these are not clamped to startTime.
                endJudgeRangeList[i].StartTime = endPerfectTime + endJudgeRangeList[i].StartBeat * 60.0f / bpm;
                endJudgeRangeList[i].EndTime = endPerfectTime + endJudgeRangeList[i].EndBeat * 60.0f / bpm;
            }

            trs_pointer.transform.localEulerAngles = Vector3.zero;
            pointer_angle = Vector3.zero;
            sp_radius.fillAmount = 0;

            // 解决物体从 DontDestroy 中消失的 bug
            this.gameObject.SetActive(false);
            // Toggling the object off and on also runs OnDisable and OnEnable on this object and
            // its children.
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// 判定是否已经结束
        /// </summary>
        public override bool IsEnd
        {
            get
            {
                // A held note ends after endTime. A note that was never pressed ends as soon as
                // its last press window has closed.
                if (isPress)
                {
                    return (Time.time > endTime);
                }
                else
                {
                    return (Time.time > pressMissTime);
                }
            }
        }

        public eNoteJudgeLevel PressRank { get { return pressJudge; } }
        public eNoteJudgeLevel FinishRank { get { return finishJudge; } }

        /// <summary>
        /// 自动状态
        /// </summary>
        public override void AutoPlay()
        {
            // AutoPlay only issues the press; nothing in this method releases it.
            if (isPress || isJudge)
            {
                return;
            }

            // 光圈的进度条到达了完美时间区域
            if (Time.time >= perfectStartTime)
            {
                onPressNote(btn_back.gameObject, true);
            }
        }

        /// <summary>
        /// 刷新视觉上表征Combo等级的特效
        /// </summary>
        /// <param name="lvl"></param>
        public override void RefreshComboModfiy(int lvl)
        {
            // The level is clamped with the length of spNameBtnArray and then used to index the
            // long-note arrays; for example, lvl 7 with 4 entries becomes 3.
            if (lvl <= 0)
            {
                lvl = 0;
            }
            else if (lvl >= spNameBtnArray.Length)
            {
                lvl = spNameBtnArray.Length - 1;
            }

            sp_BtnBG.spriteName = spNameLongBtnArray[lvl];
            sp_BGQuan.spriteName = spNameQuanArray[lvl];
            sp_Pointer.spriteName = spNamePointArray[lvl];
            sp_radius.spriteName = spNameRadiusArray[lvl];

            lbl_PressOn.effectColor = colFontArray[lvl];

            if (critRound != null)
            {
                // Only the critRound child whose index matches the clamped level stays active; if
                // there are fewer children than that level, none are active.
                for (int i = 0, max = critRound.transform.childCount; i < max; i++)
                {
                    if (i == lvl)
                    {
                        critRound.transform.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        critRound.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// MusicManager 每帧检测，让Note根据策略修改判定的等级
        /// 目前策略：在Hold或者松手的哪个等级高怎么修改
        /// </summary>
        public override void ChangeJudgeLevel(eNoteJudgeLevel level)
        {
            // pressRank 比 finishRank 优先级高
            if (pressJudge < level)
            {
                // Grades are only raised here, by enum order. A level above pressJudge replaces
                // it; otherwise a level above finishJudge replaces that one. At most one of the
                // two changes per call.
                pressJudge = level;
                return;
            }
            else if (finishJudge < level)
            {
                finishJudge = level;
                return;
            }
        }
    }
}
