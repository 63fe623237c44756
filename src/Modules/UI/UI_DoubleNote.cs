/*
 * Drives a double bubble note with two tap targets that must both be pressed within 0.2 seconds of
 * each other. StartJudge places both targets, starts their shrinking circle tweens, and turns the
 * note's beat-based judge ranges into absolute times around perfectTime. When the second press
 * lands in time, calcClickRank judges the note at the earlier press time, calls the click callback
 * and broadcasts a boom effect at both positions. IsEnd turns true once the last range has closed.
 * AutoPlay presses both targets at the perfect moment, and combo level and love mode swap the
 * sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dance.MusicTool;

namespace Modules.UI
{
    public class UI_DoubleNote : UI_BubbleNoteBase
    {
        [SerializeField]
        public Transform trs_note1;
        [SerializeField]
        public Transform trs_note2;

        [SerializeField]
        public Transform trs_note1_back;
        [SerializeField]
        public Transform trs_note2_back;

        [SerializeField]
        public TweenScale tweenscale_note1_circle;
        [SerializeField]
        public TweenScale tweenscale_note2_circle;

        [SerializeField]
        private UISprite sp_BtnBG1;
        [SerializeField]
        private UISprite sp_BtnBG2;
        [SerializeField]
        private UISprite sp_Hua1;
        [SerializeField]
        private UISprite sp_Hua2;
        [SerializeField]
        private UISprite sp_Quan1;
        [SerializeField]
        private UISprite sp_Quan2;
        [SerializeField]
        private UISprite sp_Love1;
        [SerializeField]
        private UISprite sp_Love2;

        /// <summary>
        /// startTime is when StartJudge ran; endTime is the close of the last judge range and is
        /// what IsEnd compares against.
        /// </summary>
        float startTime;
        float endTime;

        //此时只有circle缩放到1,音符的这个时间点才是真正的Perfect
        public float perfectTime;

        /// <summary>
        /// Starts at Miss in StartJudge and is replaced by a matching range's rank or by
        /// ChangeJudgeLevel; ClickRank exposes it.
        /// </summary>
        eNoteJudgeLevel judgeLevel;

        /// <summary>
        /// Per-target press flags and times; each target counts only its first press after
        /// StartJudge.
        /// </summary>
        bool isClickNote1;
        bool isClickNote2;

        float time_clickNote1;
        float time_clickNote2;

        //两个音符成功响应的时间间隔,超过这个时间就各自响应
        const float Valid_Click_Interval = 0.2f;
        /// <summary>
        /// Set once calcClickRank has run for the current note; StartJudge clears it.
        /// </summary>
        public bool isJudge = false;

        [HideInInspector]
        public List<GameObject> lightingObjList = new List<GameObject>();

        public GameObject critRound_1;
        public GameObject critRound_2;

        /// <summary>
        /// Callback from StartJudge, invoked once per judgement with this note.
        /// </summary>
        protected Action<UI_DoubleNote> clickHandle;
        protected override void Start()
        {
            // Presses are taken from the back objects of both targets.
            UIEventListener.Get(trs_note1_back.gameObject).onPress = press_Note1;
            UIEventListener.Get(trs_note2_back.gameObject).onPress = press_Note2;
        }

        private void press_Note1(GameObject go, bool state)
        {
            // Releases and repeated presses on a target that is already pressed are ignored.
            if (isClickNote1 || !state)
            {
                return;
            }
            isClickNote1 = true;
            time_clickNote1 = Time.time;
            // Only a pair closer than Valid_Click_Interval triggers judgement, and the other
            // target's earlier time is used. For example, note 2 at 10.00 and note 1 at 10.15 are
            // 0.15 apart, so the note is judged at 10.00.
            if (isClickNote2 && Mathf.Abs(time_clickNote1 - time_clickNote2) < Valid_Click_Interval)
            {
                calcClickRank(time_clickNote2);
            }
        }

        private void press_Note2(GameObject go, bool state)
        {
            if (isClickNote2 || !state)
            {
                return;
            }

            isClickNote2 = true;
            time_clickNote2 = Time.time;

            // Same pairing rule as press_Note1, with the roles swapped.
            if (isClickNote1 && Mathf.Abs(time_clickNote2 - time_clickNote1) < Valid_Click_Interval)
            {
                calcClickRank(time_clickNote1);
            }
        }

        private void calcClickRank(float clickTime)
        {
            bool isFinished = true;

            // The first range in list order that contains the click time sets the rank, so
            // overlapping ranges resolve toward earlier entries.
            for (var i = 0; i < bubbleNote.RangeList.Count; i++)
            {
                if (bubbleNote.RangeList[i].IsInRange(clickTime))
                {
                    isFinished = false;

                    judgeLevel = bubbleNote.RangeList[i].RangeRank;

                    if (clickHandle == null)
                        break;
                    clickHandle(this);
                    break;
                }
            }

            // If no range matched, the callback still runs once and judgeLevel keeps its previous
            // value, Miss unless ChangeJudgeLevel changed it.
            if (isFinished && clickHandle != null)
            {
                clickHandle(this);
            }

            isJudge = true;
            // The boom is broadcast twice, once for each target position.
            Common.Messenger.Messenger<Dance.BubbleNoteUIPool.eBoomEffectType, float, float>.Broadcast("BubbleModeShowNoteBoom", BoomType, bubbleNote.Position.x, bubbleNote.Position.y);
            Common.Messenger.Messenger<Dance.BubbleNoteUIPool.eBoomEffectType, float, float>.Broadcast("BubbleModeShowNoteBoom", BoomType, bubbleNote.Position_B.x, bubbleNote.Position_B.y);
        }

        public void StartJudge(BubbleNote _bubbleNote, float tweenDuration, float bpm, Action<UI_DoubleNote> clickCallback, int comboLevel, bool isInLove)
        {
            // Visuals, pool flag, judge flag and callback are reset first, so a pooled instance
            // carries nothing over from its last note.
            RefreshComboModfiy(comboLevel);
            RefreshLoveModfiy(isInLove);
            IsInPool = false;
            isJudge = false;

            bubbleNote = _bubbleNote;
            clickHandle = clickCallback;

            trs_note1.localPosition = new Vector3(bubbleNote.Position.x, bubbleNote.Position.y, 0);
            trs_note2.localPosition = new Vector3(bubbleNote.Position_B.x, bubbleNote.Position_B.y, 0);

            // Turning the object off and on again makes Unity re-run OnDisable and OnEnable on its
            // components before the tweens restart.
            gameObject.SetActive(false);
            gameObject.SetActive(true);

            tweenscale_note1_circle.ResetToBeginning();
            tweenscale_note1_circle.duration = tweenDuration;
            tweenscale_note1_circle.PlayForward();

            tweenscale_note2_circle.ResetToBeginning();
            tweenscale_note2_circle.duration = tweenDuration;
            tweenscale_note2_circle.PlayForward();
            isClickNote1 = false;
            isClickNote2 = false;
            judgeLevel = eNoteJudgeLevel.Miss;

            startTime = Time.time;
            // The circle reaches full size after tweenDuration, so that moment is the perfect
            // time. For example, start 5.0 with duration 1.2 gives a perfect time of 6.2.
            perfectTime = startTime + tweenDuration;//音符的perfect时间比点击时间多tweenDuration秒,因为有tween动画

            for (var i = 0; i < bubbleNote.RangeList.Count; i++)
            {
                // Beat offsets become seconds as beats * 60 / bpm. At 120 bpm with perfect time
                // 6.2, a start beat of -0.5 gives 5.95 and an end beat of 0.5 gives 6.45. Both
                // ends are raised to at least startTime, so a start beat of -4 (6.2 - 2 = 4.2)
                // becomes 5.0.
                bubbleNote.RangeList[i].StartTime = perfectTime + bubbleNote.RangeList[i].StartBeat * 60 / bpm;
                bubbleNote.RangeList[i].StartTime = Mathf.Max(startTime, bubbleNote.RangeList[i].StartTime);

                bubbleNote.RangeList[i].EndTime = perfectTime + bubbleNote.RangeList[i].EndBeat * 60 / bpm;
                bubbleNote.RangeList[i].EndTime = Mathf.Max(startTime, bubbleNote.RangeList[i].EndTime);

                // endTime comes only from the last range in the list; with an empty list it keeps
                // whatever it held before.
                if (i == bubbleNote.RangeList.Count - 1)
                {
                    endTime = bubbleNote.RangeList[i].EndTime;
                }
            }
        }

        public override bool IsEnd
        {
            get
            {
                return Time.time > endTime;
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
            // Once either target has been pressed, by a player or earlier by AutoPlay, AutoPlay
            // does nothing.
            if (isClickNote1 || isClickNote2)
            {
                return;
            }
            if (Time.time >= perfectTime)
            {
                // Both presses happen in the same frame with equal Time.time, so the gap is 0 and
                // the note is judged at that frame's time.
                press_Note1(trs_note1_back.gameObject, true);
                press_Note2(trs_note2_back.gameObject, true);
            }
        }

        public override void RefreshComboModfiy(int lvl)
        {
            // The level is clamped to the button array's bounds: with 4 names, 7 becomes 3 and -1
            // becomes 0. The Hua and Quan arrays are indexed with the same value.
            if (lvl <= 0)
                lvl = 0;
            else if (lvl >= spNameBtnArray.Length)
                lvl = spNameBtnArray.Length - 1;

            sp_BtnBG1.spriteName = spNameBtnArray[lvl];
            sp_BtnBG2.spriteName = spNameBtnArray[lvl];
            sp_Hua1.spriteName = spNameHuaArray[lvl];
            sp_Hua2.spriteName = spNameHuaArray[lvl];
            sp_Quan1.spriteName = spNameQuanArray[lvl];
            sp_Quan2.spriteName = spNameQuanArray[lvl];

            for (int i = 0; i < lightingObjList.Count; i++)
            {
                if (i == lvl)
                {
                    lightingObjList[i].SetActive(true);
                }
                else
                {
                    lightingObjList[i].SetActive(false);
                }
            }

            if (critRound_1 != null)
            {
                // Only the child at the current level is active. critRound_2 is indexed with
                // critRound_1's child count, so it needs at least as many children.
                for (int i = 0, max = critRound_1.transform.childCount; i < max; i++)
                {
                    if (i == lvl)
                    {
                        critRound_1.transform.GetChild(i).gameObject.SetActive(true);
                        critRound_2.transform.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        critRound_1.transform.GetChild(i).gameObject.SetActive(false);
                        critRound_2.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }

        public override void RefreshLoveModfiy(bool isOpen)
        {
            // Love mode shows the love sprites in place of the flower sprites on both targets.
            sp_Love1.cachedGameObject.SetActive(isOpen);
            sp_Love2.cachedGameObject.SetActive(isOpen);
            sp_Hua1.cachedGameObject.SetActive(!isOpen);
            sp_Hua2.cachedGameObject.SetActive(!isOpen);
        }

        public override void ChangeJudgeLevel(eNoteJudgeLevel level)
        {
            // Lets outside code set the rank that ClickRank reports.
            judgeLevel = level;
        }
    }
}
