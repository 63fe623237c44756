/*
 * Drives one GALSAVAN note object, either a long-note segment (Start, Node, Drag, End) or a slider
 * note, from spawn to judgement, timing everything against the BGM audio clock. When the note
 * spawns, one of the Init overloads stamps startTime from the BGM time and sets perfectTime one
 * tween duration later. Init also converts the note's beat-based judge ranges into absolute times
 * and stores the callback for that kind of note. UpdateTime is then called repeatedly to move the
 * note down and along z and to redraw the drag path. A check method or AutoPlay judges the note
 * once, sets isJudge and passes this object to the stored callback. ResetDate clears the state so
 * the object can be reused.
 */
using Common;
using Dance.MusicTool;
using UnityEngine;

namespace Modules.UI
{
    public class UI_LongNote_GALSAVAN : MonoBehaviour
    {
        [SerializeField]
        private GameObject SliderL;
        [SerializeField]
        private GameObject SliderR;
        /// <summary>
        /// Judged rank, exposed through ClickRank. It stays Miss until a check assigns another
        /// rank.
        /// </summary>
        private eNoteJudgeLevel judgeLevel=eNoteJudgeLevel.Miss;
        [HideInInspector]
        public GALSAVANNote galsavanNote;
        [HideInInspector]
        public float startTime;
        [HideInInspector]
        public float endTime;
        [HideInInspector]
        public float pressTime;
        [HideInInspector]
        public float perfectTime;
        [HideInInspector]
        public float bpm;
        /// <summary>
        /// 是否按下
        /// </summary>
        [HideInInspector]
        public System.Action<bool> dragHandle;
        [HideInInspector]
        public System.Action RepaintHandle;
        /// <summary>
        /// 根据预设物的创建顺序,指定默认位置
        /// </summary>
        [HideInInspector]
        public Vector3 tmpPos;
        private bool isShowOver = false;
        [SerializeField]
        private GameObject m_MainSpriteObj;
        [SerializeField]
        private UITexture m_NoteSkin;
        private GameObject simpleNotePrefab;
        private GameObject pathLeftPrefab;
        private GameObject pathRightPrefab;
        private int longNotesDelta;
        /// <summary>
        /// Once set, every check method returns at its first line, so a note is judged at most once
        /// until Init or ResetDate clears the flag.
        /// </summary>
        private bool isJudge = false;
        private float startTimer = 0;
        /// <summary>
        /// The 20 local-space points of the drag path LineRenderer. UpdateTime rewrites all of them
        /// on every call for Drag and Start segments.
        /// </summary>
        private Vector3[] linePos = new Vector3[20];
        public bool isDone = false;
        public bool isPress = false;
        private bool isMiss = false;
        public bool IsMiss { get { return isMiss; } set { isMiss = value; } }
        private bool isPlayAudio = false;
        public bool IsPlayAudio { get { return isPlayAudio; } set { isPlayAudio = value; } }

        private System.Action<UI_LongNote_GALSAVAN> pressDownHandle;
        private System.Action<UI_LongNote_GALSAVAN> pressUpHandle;
        private System.Action<UI_LongNote_GALSAVAN> onDragHandle;
        private System.Action<UI_LongNote_GALSAVAN> onKeepNodeHandle;
        private System.Action<UI_LongNote_GALSAVAN> dragStartHandle;
        private System.Action<UI_LongNote_GALSAVAN> dragEndHandle;

        [SerializeField]
        private AnimationCurve aCurve;
        [SerializeField]
        private LineRenderer linePath;
        private Vector3 startPos;
        private GALSAVANNote nextNote;
        /// <summary>
        /// Seconds between this note and the next one, from GetPathTime. It sizes the drag path and
        /// extends range end times in two of the Init overloads.
        /// </summary>
        private float nextTime;
        /// <summary>
        /// Tween duration from spawn to perfectTime. It turns elapsed BGM time into a 0-to-1
        /// progress value.
        /// </summary>
        private float allTime;
        private bool isKeepHold;
        /// <summary>
        /// Set by AutoPlay. It makes the long-note checks pass without testing ranges.
        /// </summary>
        private bool isAuto = false;
        /// <summary>
        /// BGM time sampled by UpdateTime. IsEnd, IsShowOver and IsOverHarf read this value, so
        /// they reflect the last UpdateTime call, not the live clock.
        /// </summary>
        public float curTimer = 0;
        [HideInInspector]
        public AudioSource audio;
        public void UpdateTime()
        {
            // Does nothing until an Init overload has assigned galsavanNote; ResetDate nulls it
            // again.
            if (galsavanNote != null)
            {
                // Unless the note has been flagged to keep its sound, any attached AudioSource is
                // stopped and released on every update.
                if (!IsPlayAudio)
                {
                    ClearAudio();
                }
                
                curTimer = AudioManager.GetAudioTime(eAudioChannel.BGM);
                // Progress is 0 at spawn, 1 at perfectTime and above 1 after it. For example, with
                // allTime 2 and 1.5 s elapsed it is 0.75, which places the note a quarter of
                // NoteHight above BtnPosY.
                float timeProcess = (curTimer - startTime) / allTime;
                float tmpDis = GALSAVANDef.NoteHight * (1 - timeProcess);
                // A judged note that has reached the button line is pinned there instead of moving
                // on below it.
                if (isDone && transform.localPosition.y <= GALSAVANDef.BtnPosY)
                {
                    tmpDis = 0;
                }
                Vector3 pos = new Vector3(transform.localPosition.x, tmpDis + GALSAVANDef.BtnPosY, transform.localPosition.z);
                // The curve maps progress to a z factor. Negative values are clamped to 0 here,
                // and Mathf.Lerp clamps values above 1, so z stays between 0 and
                // NoteMoveZDistance.
                startTimer = aCurve.Evaluate(timeProcess);
                if (startTimer < 0)
                {
                    startTimer = 0;
                }
                transform.localPosition = new Vector3(pos.x, pos.y, Mathf.Lerp(0, GALSAVANDef.NoteMoveZDistance, startTimer));
                // Only Drag and Start segments draw a path toward the next note.
                if (galsavanNote.longNoteType == eGALSAVANLongType.Drag || galsavanNote.longNoteType == eGALSAVANLongType.Start)
                {
                    // nextTime is split into 19 intervals over the 20 points. Point i sits where
                    // this note was val seconds earlier, which is where a note spawned val seconds
                    // later is now. The last point therefore meets the next note, nextTime behind.
                    float cell = nextTime / (linePos.Length - 1);
                    for (int i = 0; i < linePos.Length; i++)
                    {
                        float val = cell * i;
                        Vector3 pos2 = Vector3.zero;
                        if (curTimer - val - startTime > 0)
                        {
                            // Height is relative to the note's current y and is clamped at 0, so
                            // no path point drops below the note.
                            float high = GALSAVANDef.NoteHight * (1 - (curTimer - startTime - val) / allTime) + GALSAVANDef.BtnPosY - pos.y;
                            high = high < 0 ? 0 : high;
                            var perc = aCurve.Evaluate((curTimer - startTime - val) / allTime);
                            perc = perc < 0 ? 0 : perc;
                            // z is also relative, because the LineRenderer points are offsets from
                            // this note's own local position.
                            var zval = Mathf.Lerp(0, GALSAVANDef.NoteMoveZDistance, perc) - transform.localPosition.z;

                            pos2 = new Vector3(0, high, zval);
                        }
                        else
                        {
                            // A point whose time falls before spawn copies the previous point, so
                            // the part of the path not yet on screen folds onto the furthest valid
                            // point. Point 0 falls back to itself.
                            pos2 = linePos[i - 1 < 0 ? 0 : i - 1];
                        }
                        linePos[i] = pos2;
                    }
                    linePath.SetPositions(linePos);
                }
            }
        }
        /// <summary>
        /// Stops the source and drops the reference. This method does not destroy the AudioSource
        /// component.
        /// </summary>
        public void ClearAudio()
        {
            if (audio != null)
            {
                audio.loop = false;
                audio.Stop();
                audio = null;
            }
        }
        public void ResetDate()
        {
            // Returns the object to an unjudged state for pooling. All callbacks are nulled, and
            // the check methods invoke them without null tests, so an Init overload must run
            // before any check.
            this.galsavanNote = null;
            pressDownHandle = null;
            pressUpHandle = null;
            onDragHandle = null;
            onKeepNodeHandle = null;
            dragStartHandle = null;
            dragEndHandle = null;
            judgeLevel = eNoteJudgeLevel.Miss;
            isDone = false;
            isKeepHold = false;
            isJudge = false;
            IsMiss = false;
            this.isAuto = false;
            isPress = false;
            if (SliderL != null)
            {
                SliderL.SetActive(false);
                SliderR.SetActive(false);
            }
            if (linePath)
            {
                // An all-zero array of the same length as linePos collapses the drawn path onto
                // the note.
                linePath.SetPositions(new Vector3[20]);
            }
            IsPlayAudio = false;
        }
        
        public void ChooseSkin(Texture2D t)
        {
            m_NoteSkin.mainTexture=t;
        }
        /// <summary>
        /// 初始化长按类型
        /// </summary>
        /// <param name="tweenDuration">tween面板的整体持续时间</param>
        /// <param name="_bpm"></param>
        /// <param name="pressDown"></param>
        public void Init(GALSAVANNote _note, float tweenDuration, float _bpm,  System.Action<UI_LongNote_GALSAVAN> pressDown, GALSAVANNote nextNote,int _skinNum)
        {
            // Start segment of a long press. nextTime is measured to the next note so UpdateTime
            // can draw the path, and every range ends nextTime after perfectTime regardless of its
            // EndBeat.
            this.galsavanNote = _note;
            this.bpm = _bpm;
            this.pressDownHandle = pressDown;
            isJudge = false;
            judgeLevel = eNoteJudgeLevel.Miss;
            // startTime is the BGM time at the moment of this call, so Init must run when the note
            // appears. perfectTime is when the note reaches the button.
            this.startTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
            this.perfectTime = startTime + tweenDuration;
            this.nextTime = GetPathTime(_note,nextNote);
            this.allTime = tweenDuration;
            this.startPos = transform.localPosition;
            curSkinNum = _skinNum;
            for (int i = 0; i < galsavanNote.RangeList.Count; i++)
            {
                // Range start is StartBeat beats before perfectTime, clamped to no earlier than
                // spawn. For example, perfectTime 10, StartBeat 0.5 and bpm 120 give 10 − 0.25 =
                // 9.75.
                galsavanNote.RangeList[i].StartTime = perfectTime - galsavanNote.RangeList[i].StartBeat * 60 / bpm;
                galsavanNote.RangeList[i].StartTime = Mathf.Max(startTime, galsavanNote.RangeList[i].StartTime);
                galsavanNote.RangeList[i].EndTime = perfectTime + nextTime;
                galsavanNote.RangeList[i].EndTime = Mathf.Max(startTime, galsavanNote.RangeList[i].EndTime);
                if (i == galsavanNote.RangeList.Count-1)
                {
                    // The last range's end becomes endTime, which IsEnd compares against.
                    endTime = galsavanNote.RangeList[i].EndTime;
                }
            }
        }
        public void Init(GALSAVANNote _note, float tweenDuration, float _bpm, System.Action<UI_LongNote_GALSAVAN> pressUp)
        {
            // End segment of a long press. Ranges end EndBeat after perfectTime and, after
            // clamping, get 0.3 s more. For example, perfectTime 10, EndBeat 0.5 and bpm 120 give
            // 10.25, then 10.55.
            this.galsavanNote = _note;
            this.bpm = _bpm;
            this.pressUpHandle = pressUp;
            isJudge = false;
            judgeLevel = eNoteJudgeLevel.Miss;
            this.startTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
            this.perfectTime = startTime + tweenDuration;
            this.allTime = tweenDuration;
            for (int i = 0; i < galsavanNote.RangeList.Count; i++)
            {
                galsavanNote.RangeList[i].StartTime = perfectTime - galsavanNote.RangeList[i].StartBeat * 60 / bpm;
                galsavanNote.RangeList[i].StartTime = Mathf.Max(startTime, galsavanNote.RangeList[i].StartTime);
                galsavanNote.RangeList[i].EndTime = perfectTime + galsavanNote.RangeList[i].EndBeat * 60 / bpm;
                galsavanNote.RangeList[i].EndTime = Mathf.Max(startTime, galsavanNote.RangeList[i].EndTime) + 0.3f;
                if (i == galsavanNote.RangeList.Count - 1)
                {
                    endTime = galsavanNote.RangeList[i].EndTime;
                }
            }
        }
        public void Init(GALSAVANNote _note,int num, float tweenDuration, float _bpm, System.Action<UI_LongNote_GALSAVAN> Handle, GALSAVANNote _nextNote)
        {
            // Drag segment. The range end adds both the EndBeat time and nextTime, so the window
            // stays open until the next note arrives.
            this.galsavanNote = _note;
            this.bpm = _bpm;
            this.onDragHandle = Handle;
            isJudge = false;
            judgeLevel = eNoteJudgeLevel.Miss;
            this.startTime =AudioManager.GetAudioTime(eAudioChannel.BGM);
            this.perfectTime = startTime + tweenDuration;
            this.nextTime = GetPathTime(_note, _nextNote);
            this.allTime = tweenDuration;
            this.startPos = transform.localPosition;
            for (int i = 0; i < galsavanNote.RangeList.Count; i++)
            {
                galsavanNote.RangeList[i].StartTime = perfectTime - galsavanNote.RangeList[i].StartBeat * 60 / bpm;
                galsavanNote.RangeList[i].StartTime = Mathf.Max(startTime, galsavanNote.RangeList[i].StartTime);
                galsavanNote.RangeList[i].EndTime = perfectTime + galsavanNote.RangeList[i].EndBeat * 60 / bpm + nextTime;
                galsavanNote.RangeList[i].EndTime = Mathf.Max(startTime, galsavanNote.RangeList[i].EndTime);
                if (i == galsavanNote.RangeList.Count - 1)
                {
                    endTime = galsavanNote.RangeList[i].EndTime;
                }
            }
        }



        /// <summary>
        /// 按键持续
        /// </summary>
        public void Init(GALSAVANNote _note, float tweenDuration, float _bpm, System.Action<UI_LongNote_GALSAVAN> pressing, bool isSimple, GALSAVANNote _nextNote)
        {
            // Node in a held chain. _nextNote.Channel is read below, so _nextNote must not be
            // null.
            this.galsavanNote = _note;
            this.bpm = _bpm;
            this.onKeepNodeHandle = pressing;
            isJudge = false;
            judgeLevel = eNoteJudgeLevel.Miss;
            this.startTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
            this.perfectTime = startTime + tweenDuration;
            this.allTime = tweenDuration;
            for (int i = 0; i < galsavanNote.RangeList.Count; i++)
            {
                galsavanNote.RangeList[i].StartTime = perfectTime - galsavanNote.RangeList[i].StartBeat * 60 / bpm;
                galsavanNote.RangeList[i].StartTime = Mathf.Max(startTime, galsavanNote.RangeList[i].StartTime);
                galsavanNote.RangeList[i].EndTime = perfectTime + galsavanNote.RangeList[i].EndBeat * 60 / bpm;
                galsavanNote.RangeList[i].EndTime = Mathf.Max(startTime, galsavanNote.RangeList[i].EndTime);
                if (i == galsavanNote.RangeList.Count - 1)
                {
                    endTime = galsavanNote.RangeList[i].EndTime;
                }
            }
            // The channel difference to the next note sets which arm shows and how wide it is. For
            // example, channel 2 to channel 4 gives 2.
            longNotesDelta = (int)_nextNote.Channel - (int)galsavanNote.Channel;
            this.SetWidthPath(longNotesDelta);
        }
        /// <summary>
        /// 滑动按键开始
        /// </summary>
        public void Init(GALSAVANNote _note, float tweenDuration, float _bpm, bool _isLeft, System.Action<UI_LongNote_GALSAVAN> _press, System.Action<UI_LongNote_GALSAVAN> _drag,int _skinNum)
        {
            // Slider start. Ranges are offset forward from perfectTime by StartBeat, where the
            // other overloads subtract it.
            this.galsavanNote = _note;
            this.dragStartHandle = _press;
            this.dragEndHandle = _drag;
            this.bpm = _bpm;
            isJudge = false;
            judgeLevel = eNoteJudgeLevel.Miss;
            this.startTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
            this.perfectTime = startTime + tweenDuration;
            this.allTime = tweenDuration;
            curSkinNum = _skinNum;
            for (int i = 0; i < galsavanNote.RangeList.Count; i++)
            {
                galsavanNote.RangeList[i].StartTime = perfectTime + galsavanNote.RangeList[i].StartBeat * 60 / bpm;
                galsavanNote.RangeList[i].StartTime = Mathf.Max(startTime, galsavanNote.RangeList[i].StartTime);
                galsavanNote.RangeList[i].EndTime = perfectTime + galsavanNote.RangeList[i].EndBeat * 60 / bpm;
                galsavanNote.RangeList[i].EndTime = Mathf.Max(startTime, galsavanNote.RangeList[i].EndTime);
                if (i == galsavanNote.RangeList.Count - 1)
                {
                    endTime = galsavanNote.RangeList[i].EndTime;
                }
            }
            // Exactly one arm is shown: the left arm when _isLeft is true, otherwise the right.
            if (SliderL != null)
            {
                SliderL.SetActive(_isLeft);
            }
            if (SliderR != null)
            {
                SliderR.SetActive(!_isLeft);
            }
        }



        /// <summary>
        /// Skin index recorded by two Init overloads; defaults to 1.
        /// </summary>
        private int curSkinNum=1;
        public void SetColorStartState(int level)
        {
        }
        public void SetDepth(int p)
        {
            // NGUI draws higher depth on top. The arms sit three steps below the main sprite so
            // they render behind it.
            m_MainSpriteObj.GetComponent<UIWidget>().depth = p;
            if (SliderL != null)
            {
                SliderL.GetComponent<UIWidget>().depth = p-3;
                SliderR.GetComponent<UIWidget>().depth = p-3;
            }
        }
        /// <summary>
        /// 连续三键设置连线的宽度
        /// </summary>
        private void SetWidthPath(int w)
        {
            // Applies only to Node notes with both arms assigned. A positive w shows the right arm
            // and a negative w the left. A w of 0 hides both and sets the left arm's width to 0.
            if (galsavanNote.longNoteType == eGALSAVANLongType.Node && SliderL != null && SliderR != null)
            {
                GameObject go = w>0?SliderR:SliderL;
                SliderL.SetActive(w < 0);
                SliderR.SetActive(w > 0);
                // BtnDistance is cast to int before multiplying. For example, w = −2 makes the
                // left arm 2 × (int)BtnDistance wide.
                go.transform.GetComponent<UISprite>().width = (int)GALSAVANDef.BtnDistance * (w>0 ? w : -w);
            }
        }
        /// <summary>
        /// 长按开始检测
        /// </summary>
        public void CheakLongPress(bool isPress,float _time)
        {
            // Judges a Start or End segment. Under AutoPlay it scores Perfect, or Miss if flagged
            // missed. If flagged missed without AutoPlay, it scores Miss with isDone false.
            // Otherwise the first range containing _time gives Perfect whatever that range's rank.
            // The note is judged in each case, but the callback fires only when isPress matches
            // the type: press for Start, release for End.
            if (isJudge )
            {
                return;
            }
            if(isAuto)
            {
                isDone = true;
                isJudge = true;
                if (isMiss)
                {
                    judgeLevel = eNoteJudgeLevel.Miss;
                }
                else
                {
                    judgeLevel = eNoteJudgeLevel.Perfect;
                }
                if (isPress&& galsavanNote.longNoteType==eGALSAVANLongType.Start)
                {
                    pressDownHandle(this);
                }
                else if (!isPress && galsavanNote.longNoteType == eGALSAVANLongType.End)
                {
                    pressUpHandle(this);
                }
            }
            else  if (IsMiss)
            {
                isJudge = true;
                isDone = false;
                judgeLevel = eNoteJudgeLevel.Miss;
                if (isPress && galsavanNote.longNoteType == eGALSAVANLongType.Start)
                {
                    pressDownHandle(this);
                }
                else if (!isPress && galsavanNote.longNoteType == eGALSAVANLongType.End)
                {
                    pressUpHandle(this);
                }
            }
            else
            {
                // If no range contains _time, nothing changes and the note can be checked again on
                // a later call.
                for (int i = 0; i < galsavanNote.RangeList.Count; i++)
                {
                    if (galsavanNote.RangeList[i].IsInRange(_time))
                    {
                        isDone = true;
                        isJudge = true;
                        judgeLevel = eNoteJudgeLevel.Perfect;
                        if (isPress && galsavanNote.longNoteType == eGALSAVANLongType.Start)
                        {
                            pressDownHandle(this);
                        }
                        else if (!isPress && galsavanNote.longNoteType == eGALSAVANLongType.End)
                        {
                            pressUpHandle(this);
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 长按拖拽结束检测
        /// </summary>
        public void CheakLongDrag(float time)
        {
            // Same three-way flow for Drag and Node segments, calling onDragHandle or
            // onKeepNodeHandle.
            if (isJudge )
            {
                return;
            }
            if(isAuto)
            {
                
                isJudge = true;
                isDone = true;
                judgeLevel = eNoteJudgeLevel.Perfect;
                if (galsavanNote.longNoteType == eGALSAVANLongType.Drag)
                {
                    onDragHandle(this);
                }
                else if (galsavanNote.longNoteType == eGALSAVANLongType.Node)
                {
                    onKeepNodeHandle(this);
                }

            }
            else if (IsMiss)
            {
                isJudge = true;
                isDone = false;
                judgeLevel = eNoteJudgeLevel.Miss;
                if (galsavanNote.longNoteType == eGALSAVANLongType.Drag)
                {
                    onDragHandle(this);
                }
                else if (galsavanNote.longNoteType == eGALSAVANLongType.Node)
                {
                    onKeepNodeHandle(this);
                }
            }
            else
            {
                for (int i = 0; i < galsavanNote.RangeList.Count; i++)
                {
                    if (galsavanNote.RangeList[i].IsInRange(time))
                    {
                        isJudge = true;
                        isDone = true;
                        // A matched range keeps its own rank, except that a rank comparing below
                        // Perfect in the enum is replaced by Perfect.
                        judgeLevel = galsavanNote.RangeList[i].RangeRank;
                        if (judgeLevel < eNoteJudgeLevel.Perfect)
                        {
                            judgeLevel = eNoteJudgeLevel.Perfect;
                        }
                        if (galsavanNote.longNoteType == eGALSAVANLongType.Drag)
                        {
                            onDragHandle(this);
                        }
                        else if (galsavanNote.longNoteType == eGALSAVANLongType.Node)
                        {
                            onKeepNodeHandle(this);
                        }
                        break;
                    }
                }
            }
        }
        public void TestCheckPressKeep(float time,ref string nodeTab)
        {
            // Judges any segment type by the first range that contains time and whose rank
            // compares above Cool, keeping that rank. Neither isAuto nor IsMiss is consulted.
            if (isJudge)
            {
                return;
            }
            for (int i = 0; i < galsavanNote.RangeList.Count; i++)
            {
                if (galsavanNote.RangeList[i].IsInRange(time))
                {
                    // Ranges at or below Cool are passed over, and the loop goes on to later
                    // ranges.
                    if (galsavanNote.RangeList[i].RangeRank > eNoteJudgeLevel.Cool)
                    {
                        isJudge = true;
                        isDone = true;
                        judgeLevel = galsavanNote.RangeList[i].RangeRank;
                        switch (galsavanNote.longNoteType)
                        {
                            case eGALSAVANLongType.Node:
                                onKeepNodeHandle(this);
                                break;
                            case eGALSAVANLongType.End:
                                pressUpHandle(this);
                                // For End, Drag and Start, the note's startNote is handed back to
                                // the caller through nodeTab. Node leaves nodeTab unchanged.
                                nodeTab = galsavanNote.startNote;
                                break;
                            case eGALSAVANLongType.Drag:
                                onDragHandle(this);
                                nodeTab = galsavanNote.startNote;
                                break;
                            case eGALSAVANLongType.Start:
                                pressDownHandle(this);
                                nodeTab = galsavanNote.startNote;
                                break;
                        }
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// 按键持续
        /// </summary>
        public void CheckPressKeep(float time)
        {
            // Node and End segments. Under AutoPlay they pass as Perfect. Otherwise manual input
            // counts only inside a range whose rank is exactly Perfect. IsMiss is not consulted
            // here.
            if (isJudge )
            {
                return;
            }
            if(isAuto)
            {
                isJudge = true;
                isDone = true;
                judgeLevel = eNoteJudgeLevel.Perfect;
                if (galsavanNote.longNoteType == eGALSAVANLongType.Node)
                {
                    onKeepNodeHandle(this);
                }
                else if(galsavanNote.longNoteType == eGALSAVANLongType.End)
                {
                    pressUpHandle(this);
                }

            }
            else
            {
                for (int i = 0; i < galsavanNote.RangeList.Count; i++)
                {
                    if (galsavanNote.RangeList[i].IsInRange(time) && galsavanNote.RangeList[i].RangeRank == eNoteJudgeLevel.Perfect)
                    {
                        isJudge = true;
                        isDone = true;
                        judgeLevel = eNoteJudgeLevel.Perfect;
                        if (galsavanNote.longNoteType == eGALSAVANLongType.Node)
                        {
                            onKeepNodeHandle(this);
                        }
                        else if (galsavanNote.longNoteType == eGALSAVANLongType.End)
                        {
                            pressUpHandle(this);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 滑动按键开始
        /// </summary>
        public void CheckPressStart(float time)
        {
            // Marks the slider as pressed and fires dragStartHandle, but does not set isJudge. The
            // slider stays open for CheakSliderDrag to judge.
            if (isJudge)
            {
                return;
            }
            if(isAuto)
            {
                isPress = true;
                dragStartHandle(this);
            }
            // The callback fires once for every range containing time, and once more before this
            // loop under AutoPlay.
            for (int i = 0; i < galsavanNote.RangeList.Count; i++)
            {
                if (galsavanNote.RangeList[i].IsInRange(time))
                {
                    isPress = true;
                    dragStartHandle(this);
                }
            }
        }
        /// <summary>
        /// 滑动按键结束
        /// </summary>
        public void CheakSliderDrag(float _time, Vector2 _dir)
        {
            if (isJudge )
            {
                return;
            }
                // Only slider notes are judged here; other types return unjudged.
                if (galsavanNote.Type != eGALSAVANNoteType.滑键)
                {
                    return;
                }
                // The swipe's horizontal sign must match SliderDir: x > 0 pairs with 右 and x < 0
                // with 左. A zero x never matches.
                if ((_dir.x > 0 && galsavanNote.SliderDir == eGALSAVANSliderDir.右) ||
                    (_dir.x < 0 && galsavanNote.SliderDir == eGALSAVANSliderDir.左))
                {
                    for (int i = 0; i < galsavanNote.RangeList.Count; i++)
                    {
                        if (galsavanNote.RangeList[i].IsInRange(_time))
                        {
                            isJudge = true;
                            isDone = true;
                            // The note takes the matched range's rank unchanged, unlike
                            // CheakLongDrag.
                            judgeLevel = galsavanNote.RangeList[i].RangeRank;
                            dragEndHandle(this);
                            break;
                        }
                    }
                }
        }
        private float GetPathHight()
        {
            // Height between the curve value nextTime ahead and the current one, scaled by
            // NoteHight. Progress is measured over perfectTime − startTime, which every Init makes
            // equal to allTime.
            return (aCurve.Evaluate((AudioManager.GetAudioTime (eAudioChannel.BGM) + nextTime - startTime) / (perfectTime - startTime))-
                aCurve.Evaluate((AudioManager.GetAudioTime(eAudioChannel.BGM) - startTime) / (perfectTime - startTime))) * GALSAVANDef.NoteHight;
        }
        /// <summary>
        /// 获取按键与下一个按钮之间的时间差
        /// </summary>
        /// <param name="_note"></param>
        /// <param name="_endNote"></param>
        /// <returns></returns>
        private float GetPathTime(GALSAVANNote _note, GALSAVANNote _endNote)
        {
            // Treats each Beat as four Note steps. The gap in those steps divided by 4 gives
            // beats, and 60/bpm converts beats to seconds. For example, Beat 2 Note 0 to Beat 3
            // Note 2 at bpm 120 gives (4 + 2) / 4 = 1.5 beats = 0.75 s. The bpm field must be set
            // first, as the Init overloads that call this do.
            return ((_endNote.Beat - _note.Beat) * 4 + _endNote.Note - _note.Note) / 4f * 60 / bpm;
        }
        private void OnDestroy()
        {
            // Clears the skin widget's texture reference. The texture asset itself is not
            // destroyed here.
            if (m_NoteSkin != null)
            {
                m_NoteSkin.mainTexture = null;
            }
        }

        public void AutoPlay()
        {
            // Nothing happens until the BGM time reaches perfectTime. Then isAuto is set and the
            // check matching the note type runs with that time.
            if (isJudge)
            {
                return;
            }
            float time = AudioManager.GetAudioTime(eAudioChannel.BGM);
            if ( time>= perfectTime )
            {
                isAuto = true;
                if (galsavanNote.Type == eGALSAVANNoteType.长键)
                {
                    if (galsavanNote.longNoteType == eGALSAVANLongType.Drag)
                    {
                        CheakLongDrag(time);
                    }
                    else if (galsavanNote.longNoteType == eGALSAVANLongType.Start)
                    {
                        CheakLongPress(true, time);
                    }
                    else if (galsavanNote.longNoteType == eGALSAVANLongType.End)
                    {
                        CheakLongPress(false, time);
                    }
                    else if (galsavanNote.longNoteType == eGALSAVANLongType.Node)
                    {
                        CheckPressKeep(time);
                    }
                    isShowOver = true;
                }
                else if (galsavanNote.Type == eGALSAVANNoteType.滑键)
                {
                    if (time>= perfectTime)
                    {
                        if (galsavanNote.SliderDir==eGALSAVANSliderDir.左)
                        {
                            // A left slider gets a swipe of (−1, 0) and any other gets (1, 0), so
                            // the direction test passes. CheakSliderDrag has no auto branch, so
                            // the time must still fall inside a range.
                            CheakSliderDrag(time, new Vector2(-1, 0));
                        }
                        else
                        {
                            CheakSliderDrag(time, new Vector2(1, 0));
                        }
                    }
                }
            }
        }
        public void ChangeJudgeLevel(eNoteJudgeLevel level)
        {
            // Overwrites the rank regardless of isJudge, letting a caller adjust a judged note.
            this.judgeLevel = level;
        }
        public eNoteJudgeLevel ClickRank
        {
            get
            {
                return judgeLevel;
            }
        }
        public bool IsEnd
        {
            get
            {
                // True once the last sampled time passes the last range's end.
                return curTimer > endTime;
            }
        }
        public bool IsShowOver
        {
            get
            {
                // True from 0.2 s after perfectTime, using the last sampled time.
                return curTimer > perfectTime + 0.2f;
            }
        }
        public bool IsOverHarf
        {
            get
            {
                // True once a quarter of the gap to the next note has passed after perfectTime.
                // For example, nextTime 0.8 gives perfectTime + 0.2.
                return curTimer > perfectTime + nextTime / 4f;
            }
        }
    }
}
