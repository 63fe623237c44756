/*
 * A tap note. StartJudge arms it with a BubbleNote, a tempo and a callback, and restarts the
 * shrinking circle so the perfect moment falls when the tween ends. The first press after arming
 * broadcasts a boom at the note's position, grades the press time against the note's windows and
 * calls the click callback. Later presses and all releases are ignored. IsEnd becomes true once
 * the last window has closed, and AutoPlay taps by itself at the perfect moment.
 */
using System;
using UnityEngine;

using Common;
using Common.Messenger;
using Dance;
using Dance.MusicTool;

namespace Modules.UI
{

    public sealed class UI_SingleNote : UI_BubbleNoteBase
    {
        // 背景按键
        [SerializeField]
        public Transform trs_back;

        // 点击反馈动效
        [SerializeField]
        public TweenScale tweenScale_circle;

        // 按钮底进度条图
        [SerializeField]
        private UISprite sp_BtnBG;

        // 外面一圈的进度条
        [SerializeField]
        private UISprite sp_Quan;

        // 中间的那朵花
        [SerializeField]
        private UISprite sp_Hua;

        // 中间的心
        [SerializeField]
        private UISprite sp_Love;

        // 开始光圈的时间
        private float startTime = 0;
        // 判定结束的最后时间
        private float endTime = 0;
        //心动的时刻
        public float perfectTime = 0f;
        // 当前判定状态
        public bool isJudge = false;
        //判定等级
        private eNoteJudgeLevel judgeLevel = eNoteJudgeLevel.Miss;

        public GameObject critRound = null;

        // 点击回调
        private System.Action<UI_SingleNote> clickHandle;

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Start()
        {
            // Only press events are listened to, and press_Note ignores the release half.
            UIEventListener.Get(trs_back.gameObject).onPress = press_Note;
        }

        /// <summary>
        /// 开始判定
        /// </summary>
        private void press_Note(GameObject go, bool state)
        {
            // 已经判定过了，就不要在判定了
            if (isJudge || !state)
            {
                return;
            }

            // Set before the broadcast and the callback, so a press arriving during either of them
            // is ignored.
            isJudge = true;
            float clickTime = Time.time;

            // The boom is broadcast for every counted tap, including one that misses all windows.
            Messenger<BubbleNoteUIPool.eBoomEffectType, float, float>.Broadcast("BubbleModeShowNoteBoom", BoomType, bubbleNote.Position.x, bubbleNote.Position.y);

            calcClickRank(clickTime);
        }

        private void calcClickRank(float clickTime)
        {
            // The first window containing the click time wins. With no match, judgeLevel stays at
            // Miss from StartJudge and the callback still fires, so a set callback runs exactly
            // once per tap.
            bool isMiss = true;
            for (int i = 0; i < bubbleNote.RangeList.Count; i++)
            {
                var judgeRange = bubbleNote.RangeList[i];
                if (judgeRange.IsInRange(clickTime))
                {
                    isMiss = false;
                    this.judgeLevel = judgeRange.RangeRank;

                    // 回调处理
                    if (clickHandle != null)
                    {
                        clickHandle(this);
                    }
                    break;
                }
            }

            if (isMiss)
            {
                // 回调处理
                if (clickHandle != null)
                {
                    clickHandle(this);
                }
            }
        }

        /// <summary>
        /// Must be called before the note can be judged; it resets the judged flag, the grade and
        /// the pool flag, and converts the windows for this tempo.
        /// </summary>
        public void StartJudge(BubbleNote _bubbleNote, float tweenDuration, float bpm, Action<UI_SingleNote> clickCallback, int comboLevel, bool isInLove)
        {
            RefreshComboModfiy(comboLevel);
            RefreshLoveModfiy(isInLove);

            this.bubbleNote = _bubbleNote;
            this.clickHandle = clickCallback;

            // 经过测试，这里需要让显隐反复一次，不然动画也会播的TweenScale.ResetToBeginning()会出现回不到起点重新播动画的情况
            this.gameObject.SetActive(false);
            this.gameObject.SetActive(true);

            tweenScale_circle.ResetToBeginning();
            tweenScale_circle.duration = tweenDuration;
            tweenScale_circle.PlayForward();

            isJudge = false;
            this.judgeLevel = eNoteJudgeLevel.Miss;
            startTime = Time.time;
            // The perfect moment is when the circle tween ends: a 0.8 s tween started at 5 s puts
            // it at 5.8 s.
            perfectTime = startTime + tweenDuration;
            IsInPool = false;

            for (int i = 0; i < bubbleNote.RangeList.Count; i++)
            {
                var judgeRange = bubbleNote.RangeList[i];
                // Window edges are beat offsets from perfectTime at 60/bpm seconds per beat: at
                // 100 bpm an offset of -0.5 beat opens 0.3 s early, but never before startTime.
                // endTime comes from the last window in the list.
                judgeRange.StartTime = perfectTime + judgeRange.StartBeat * 60.0f / bpm;
                judgeRange.StartTime = Mathf.Max(startTime, judgeRange.StartTime);
                judgeRange.EndTime = perfectTime + judgeRange.EndBeat * 60.0f / bpm;
                judgeRange.EndTime = Mathf.Max(startTime, judgeRange.EndTime);

                if (i == bubbleNote.RangeList.Count - 1)
                {
                    endTime = judgeRange.EndTime;
                }
            }
        }

        /// <summary>
        /// 判定是否已经结束
        /// </summary>
        public override bool IsEnd
        {
            // Before the first StartJudge, endTime is 0, so the note reads as already ended.
            get { return Time.time > endTime; }
        }

        public eNoteJudgeLevel ClickRank { get { return judgeLevel; } }

        /// <summary>
        /// 自动状态
        /// </summary>
        public override void AutoPlay()
        {
            // The auto tap goes through press_Note, so it also broadcasts the boom and is graded
            // at the current frame's time, which can be slightly later than perfectTime.
            if (isJudge)
            {
                return;
            }

            // 光圈的进度条到达了完美时间区域
            if (Time.time >= perfectTime)
            {
                press_Note(trs_back.gameObject, true);
            }
        }

        /// <summary>
        /// 刷新视觉上表征Combo等级的特效
        /// </summary>
        /// <param name="lvl"></param>
        public override void RefreshComboModfiy(int lvl)
        {
            // The level is clamped with the length of spNameBtnArray before it indexes the button,
            // flower and ring name arrays.
            if (lvl <= 0)
            {
                lvl = 0;
            }
            else if (lvl >= spNameBtnArray.Length)
            {
                lvl = spNameBtnArray.Length - 1;
            }

            sp_BtnBG.spriteName = spNameBtnArray[lvl];
            sp_Hua.spriteName = spNameHuaArray[lvl];
            sp_Quan.spriteName = spNameQuanArray[lvl];

            if (critRound != null)
            {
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
        /// Love mode swaps the flower for the heart, so only one of the two is shown at a time.
        /// </summary>
        public override void RefreshLoveModfiy(bool isOpen)
        {
            sp_Love.cachedGameObject.SetActive(isOpen);
            sp_Hua.cachedGameObject.SetActive(!isOpen);
        }

        /// <summary>
        /// MusicManager 每帧检测，让Note根据策略修改判定的等级
        /// </summary>
        public override void ChangeJudgeLevel(eNoteJudgeLevel level)
        {
            // Unlike the long note, this overwrites the grade in every case, whether it goes up or
            // down.
            judgeLevel = level;
        }
    }
}
