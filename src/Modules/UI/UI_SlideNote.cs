/*
 * A slide note. StartJudge arms it, points the arrow by the note's RotateAngle and turns the beat
 * windows into times. A press records its grade and caps the final grade, and drags then move the
 * button with the finger. Once the button has moved judgeDis units, its direction decides whether
 * the press grade is restored; a release before that ends the note with the capped grade. Every
 * path that sets isJudge, apart from a drag with no callback, calls the click callback once. A
 * press moves endTime to limitTime after the press.
 */
using System;
using UnityEngine;

using Common;
using Common.Messenger;
using Dance;
using Dance.MusicTool;

namespace Modules.UI
{
    public sealed class UI_SlideNote : UI_BubbleNoteBase
    {
        // ---------------------------------------------
        // {---光圈游戏按钮

        // 背景按键
        [SerializeField]
        public Transform trs_back;
        [SerializeField]
        public Transform trs_arrow;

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

        // 内部的箭头
        [SerializeField]
        private UISprite sp_Arrow1;

        // 外部的箭头
        [SerializeField]
        private UISprite sp_Arrow2;

        [SerializeField]
        private UISprite sp_Love;

        // 开始光圈的时间
        private float startTime = 0;
        // 判定结束的最后时间
        private float endTime = 0;
        //心动的时刻
        float perfectTime = 0f;

        // 按下的时间
        private float pressBeginTime = 0;

        //默认是第几张
        public GameObject critRound = null;
        // 当前判定状态
        private bool isPress = false;
        public bool isJudge = false;
        /// <summary>
        /// pressJudgeLevel is the grade of the press moment; finishJudgeLevel is the value
        /// FinishRank reports.
        /// </summary>
        private eNoteJudgeLevel pressJudgeLevel = eNoteJudgeLevel.Miss;
        private eNoteJudgeLevel finishJudgeLevel = eNoteJudgeLevel.Miss;

        // ---------------------------------------------
        // 点击回调
        private System.Action<UI_SlideNote> clickHandle;
        // 有效的滑动时长
        private float limitTime = 0;
        /// <summary>
        /// Drag distance, in the local units of trs_back's parent, at which the slide is judged.
        /// </summary>
        private float judgeDis = 50;
        // 滑动操作时的按下位置
        private Vector3 dragBeginPos;
        private Vector3 tmpPos;

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Start()
        {
            // limitTime is read from the system config table when Start runs.
            limitTime = Config_t_system_config.Singleton.SlideNoteLimitTime;

            UIEventListener.Get(trs_back.gameObject).onPress = press_Note;
            UIEventListener.Get(trs_back.gameObject).onDrag = drag_Note;
        }

        /// <summary>
        /// 开始判定
        /// </summary>
        private void press_Note(GameObject go, bool state)
        {
            if (isJudge)
            {
                return;
            }

            // Only the first press counts, and a release counts only while the note is held.
            if (!isPress && state)
            {
                isPress = state;
                // Starting point for the distance test in drag_Note; StartJudge has already moved
                // the button back to zero.
                dragBeginPos = trs_back.localPosition;

                // 统计按下的时间
                pressBeginTime = Time.time;
                // From here on the note lives limitTime seconds after the press, instead of until
                // the last window closes.
                endTime = pressBeginTime + limitTime;

                // 统计这个开始时间点是那个判定等级
                bool isMiss = true;
                // The first matching window wins; with no match, pressJudgeLevel stays at Miss.
                for (int i = 0; i < bubbleNote.RangeList.Count; i++)
                {
                    var judgeRange = bubbleNote.RangeList[i];
                    if (judgeRange.IsInRange(pressBeginTime))
                    {
                        isMiss = false;
                        pressJudgeLevel = judgeRange.RangeRank;
                        break;
                    }
                }

                // 判定逻辑修改为：只能让pressJudgeLevel升级，不能让finishJudgeLevel升级
                if (pressJudgeLevel <= eNoteJudgeLevel.Cool)
                {
                    // A press grade at or below Cool in enum order carries over unchanged;
                    // anything above is capped at Cool. A higher final grade can then only come
                    // from the drag direction test, AutoPlay or ChangeJudgeLevel.
                    finishJudgeLevel = pressJudgeLevel;
                }
                else
                {
                    // Note KUB-547
                    // 按下时间在Good及其更好，最终判断只能是valid
                    finishJudgeLevel = eNoteJudgeLevel.Cool;
                }

                // Note KUB-547 预留的kind挽留挽回
                if (isMiss && clickHandle != null)
                {
                    // A press outside every window ends the note at once with pressJudgeLevel
                    // still Miss, and no boom is played.
                    isJudge = true;
                    clickHandle(this);
                }
            }
            else if (isPress && !state)
            {
                isPress = state;
                if (!isJudge && clickHandle != null)
                {
                    // A release before the slide distance is reached keeps the final grade at Cool
                    // or below, and no boom is shown.
                    if (finishJudgeLevel > eNoteJudgeLevel.Cool)
                    {
                        finishJudgeLevel = eNoteJudgeLevel.Cool;
                    }

                    // 回调处理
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

            // The button follows the finger by adding up the drag deltas.
            tmpPos = go.transform.localPosition;
            tmpPos.x += delta.x;
            tmpPos.y += delta.y;
            go.transform.localPosition = tmpPos;

            // Note KUB-547
            // 位置超过有效区域，就不考虑在有效区域范围内抬起手的问题，客户端服务器均认为不存在这个判断
            // 这里需要两个点的距离，刚开始和当前时间，不知道为什么，不需要求绝对值
            if (Vector3.Distance(dragBeginPos, tmpPos) >= judgeDis)
            {
                // 在判定距离上滑动了足够多的箭头，根据指到角度来判断是否进入循环区域，如果没有进入循环区域，说明是miss了
                if (Vector3.Angle(trs_arrow.up, tmpPos) <= 15)
                {
                    finishJudgeLevel = pressJudgeLevel;
                }
                // The note counts as judged even when no callback is set, but the boom plays only
                // when a callback exists.
                isJudge = true;
                if (clickHandle != null)
                {
                    // 播放滑动方向上的boom(按下去触发的boom落点区在中间的)
                    PlayerBoomEffect();

                    clickHandle(this);
                }
            }
        }

        public void PlayerBoomEffect()
        {
            Messenger<BubbleNoteUIPool.eBoomEffectType, float, float>.Broadcast("BubbleModeShowNoteBoom",
                                                                                 BoomType,
                                                                                 bubbleNote.Position.x,
                                                                                 bubbleNote.Position.y);
        }

        /// <summary>
        /// Resets the flags, grades, button position and tween so the note can be reused. It must
        /// run before any press, because the windows and the arrow direction are set here.
        /// </summary>
        public void StartJudge(BubbleNote _bubbleNote, float tweenDuration, float bpm, Action<UI_SlideNote> clickCallback, int comboLevel, bool isInLove)
        {
            RefreshComboModfiy(comboLevel);
            RefreshLoveModfiy(isInLove);

            isPress = false;
            isJudge = false;
            IsInPool = false;

            bubbleNote = _bubbleNote;
            clickHandle = clickCallback;

            // 让指针归位，如果是外环的slide，会拖拽到上半部分，这部分界面显隐正式继续拖拽很快的暂时遗留问题
            trs_back.localPosition = Vector3.zero;

            // 解决物体从 DontDestroy 中消失的 bug
            this.gameObject.SetActive(false);
            this.gameObject.SetActive(true);

            pressJudgeLevel = eNoteJudgeLevel.Miss;
            finishJudgeLevel = eNoteJudgeLevel.Miss;
            tweenScale_circle.ResetToBeginning();
            tweenScale_circle.duration = tweenDuration;
            tweenScale_circle.PlayForward();

            // The arrow's local z rotation sets the direction checked in drag_Note.
            trs_arrow.localRotation = Quaternion.Euler(0, 0, _bubbleNote.RotateAngle);

            startTime = Time.time;
            // The perfect moment is the end of the circle tween: a 0.6 s tween started at 3 s puts
            // it at 3.6 s.
            perfectTime = startTime + tweenDuration;

            for (int i = 0, max = bubbleNote.RangeList.Count; i < max; i++)
            {
                var judgeRange = bubbleNote.RangeList[i];
                // Window edges are beat offsets from perfectTime at 60/bpm seconds per beat, never
                // earlier than startTime. endTime takes the end of the last window until a press
                // replaces it.
                judgeRange.StartTime = perfectTime + judgeRange.StartBeat * 60.0f / bpm;
                judgeRange.StartTime = Mathf.Max(startTime, judgeRange.StartTime);
                judgeRange.EndTime = perfectTime + judgeRange.EndBeat * 60.0f / bpm;
                judgeRange.EndTime = Mathf.Max(startTime, judgeRange.EndTime);

                if (i == max - 1)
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
            // Before a press the note ends after its last window; after a press it ends limitTime
            // after the press.
            get { return Time.time > endTime; }
        }
        public eNoteJudgeLevel FinishRank { get { return finishJudgeLevel; } }
        /// <summary>
        /// 自动状态
        /// </summary>
        public override void AutoPlay()
        {
            // Unlike the tap note, AutoPlay skips press and drag altogether and sets Perfect
            // directly, leaving pressJudgeLevel at Miss.
            if (isJudge)
            {
                return;
            }

            // 光圈的进度条到达了完美时间区域
            if (Time.time >= perfectTime)
            {
                isJudge = true;
                finishJudgeLevel = eNoteJudgeLevel.Perfect;

                // 播放的滑动方向上的boom(按下去触发的boom落点区在中间的)
                PlayerBoomEffect();

                if (clickHandle != null)
                {
                    clickHandle(this);
                }
            }
        }

        /// <summary>
        /// 刷新视觉上表征Combo等级的特效
        /// </summary>
        /// <param name="lvl"></param>
        public override void RefreshComboModfiy(int lvl)
        {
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

            sp_Arrow1.spriteName = spNameArrow1Array[lvl];
            sp_Arrow2.spriteName = spNameArrow2Array[lvl];

            if (critRound != null)
            {
                // Only the critRound child at the clamped level stays active.
                for (var i = 0; i < critRound.transform.childCount; i++)
                {
                    critRound.transform.GetChild(i).gameObject.SetActive(i == lvl);
                }
            }
        }

        public override void RefreshLoveModfiy(bool isOpen)
        {
            // The heart and the flower swap, so only one of them is visible at a time.
            sp_Love.cachedGameObject.SetActive(isOpen);
            sp_Hua.cachedGameObject.SetActive(!isOpen);
        }

        /// <summary>
        /// MusicManager 每帧检测，让Note根据策略修改判定的等级
        /// </summary>
        public override void ChangeJudgeLevel(eNoteJudgeLevel level)
        {
            // Overwrites the final grade in every case; pressJudgeLevel is left untouched.
            finishJudgeLevel = level;
        }
    }
}
