/*
 * Pools and drives the visuals of a rhythm track: note widgets, hit bursts, hold effects,
 * judge-rank popups and crit rings. LoadAsset starts eighteen asynchronous loads. When the last
 * one finishes, OnLoadComplete builds the shared objects and runs the caller's callback, and
 * CreatePoolsNote and Update depend on those objects. A note moves from CreateNote through
 * displayNoteQueue/curDispalyNote into hideNoteQueue/curHideNote, timed by the BGM clock that
 * Update samples. It is judged by input (JudgeNotePress, JudgeNoteDrag) or by timeout, and
 * GetNextHideNote then pools it. Timed effects share boomHideQueue, and every judgement passes
 * through MissChange, then PerfectChange, before its rank popup appears.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using Modules.UI;
using Dance;
using Dance.MusicTool;

/// <summary>
/// 节奏大师UI对象池子
/// </summary>
public class TrackUIPools
{
    /// <summary>
    /// 移除标识数据
    /// </summary>
    public struct BoomHideData
    {
        /// <summary>
        /// 是否爆炸
        /// </summary>
        public bool isBoom;
        /// <summary>
        /// 爆炸类型
        /// </summary>
        public eTrackBoomType BoomType;
        /// <summary>
        /// 爆炸时间
        /// </summary>
        public float HideTime;
        /// <summary>
        /// 爆炸对象
        /// </summary>
        public GameObject BoomObj;
    }
    /// <summary>
    /// 爆炸类型
    /// </summary>
    public enum eTrackBoomType
    {
        /// <summary>
        /// Blue is the default burst color; in the shown code Yellow marks notes that need both
        /// sides, Red marks right-side notes and Green marks slider notes.
        /// </summary>
        Blue,
        Yellow,
        Green,
        Red
    }
    /// <summary>
    /// 轨迹Note预设
    /// </summary>
    GameObject prefabSingleObj;
    /// <summary>
    /// GetTrackNoteBase instantiates these under noteRoot when the matching pool is empty, and
    /// CreatePoolsNote uses them to pre-warm the pools.
    /// </summary>
    GameObject prefabLongObj;
    GameObject prefabSliderObj;
    /// <summary>
    /// Note对象的父节点
    /// </summary>
    GameObject noteRoot;
    /// <summary>
    /// 判定动画父节点
    /// </summary>
    GameObject judgeEffectRoot;
    /// <summary>
    /// 长按动画对象
    /// </summary>
    GameObject holdBlueObj;
    /// <summary>
    /// One hold effect per color, created once in OnLoadComplete and reused; JudgeNotePress points
    /// currentHoldObj at one of them and ClearCurrentHoldEffectObj hides it again.
    /// </summary>
    GameObject holdYellowObj;
    GameObject holdRedObj;
    /// <summary>
    /// 当前显示的长按对象
    /// </summary>
    GameObject currentHoldObj;
    /// <summary>
    /// 判定环
    /// </summary>
    public GameObject judgeCircleObj;
    /// <summary>
    /// Created as a child of judgeCircleObj and hidden at load; within this class it is only ever
    /// deactivated, never switched on.
    /// </summary>
    public GameObject critJudgeObj;
    /// <summary>
    /// Caches the judge circle's Transform on first read. Reading it before OnLoadComplete has
    /// created judgeCircleObj throws NullReferenceException, and Update reads it during long-note
    /// holds.
    /// </summary>
    public Transform TransJudgeCircle
    {
        get
        {
            if (trans_JudgeCircle == null)
            {
                // Filled once; later reads skip the transform lookup.
                trans_JudgeCircle = judgeCircleObj.transform;
            }
            return trans_JudgeCircle;
        }
    }
    /// <summary>
    /// 起始点
    /// </summary>
    public GameObject beginPointObj;
    /// <summary>
    /// Same lazy caching as TransJudgeCircle, and it has the same requirement that OnLoadComplete
    /// has already run.
    /// </summary>
    public Transform TransBeginPoint { 
        get { 
            if(trans_BeginPoint == null)
            {
                trans_BeginPoint = beginPointObj.transform;
            }
            return trans_BeginPoint;
        }
    }
    /// <summary>
    /// 对象池父节点
    /// </summary>
    Transform poolsRoot;
    /// <summary>
    /// noteRootTrans is where GetTrackNoteBase parents notes while they are in play; poolsRoot
    /// holds idle notes and idle crit rings.
    /// </summary>
    Transform noteRootTrans;
    Transform trans_JudgeCircle;
    Transform trans_BeginPoint;

    /// <summary>
    /// Single end-of-round burst: RecycleUINote shows it at a round's last note, and it is hidden
    /// two seconds of song time later through boomHideQueue without being pooled.
    /// </summary>
    public GameObject endBoomObj;
    /// <summary>
    /// 爆炸效果对象池
    /// </summary>
    Dictionary<eTrackBoomType, Queue<GameObject>> dicBoomPools = new Dictionary<eTrackBoomType, Queue<GameObject>>(DanceCommonDefine.TrackBoomEnumComparer);

    /// <summary>
    /// 爆炸特效回收
    /// </summary>
    Queue<BoomHideData> boomHideQueue = new Queue<BoomHideData>();
    /// <summary>
    /// 暴击点样式队列
    /// </summary>
    Queue<Transform> critNoteCirclePools = new Queue<Transform>();
    /// <summary>
    /// 单击Note队列
    /// </summary>
    Queue<UI_TrackNoteBase> singleNotePools = new Queue<UI_TrackNoteBase>();
    /// <summary>
    /// Slider队列
    /// </summary>
    Queue<UI_TrackNoteBase> sliderNotePools = new Queue<UI_TrackNoteBase>();
    /// <summary>
    /// 长按队列
    /// </summary>
    Queue<UI_TrackNoteBase> longNotePools = new Queue<UI_TrackNoteBase>();
    /// <summary>
    /// 显示中的Note队列
    /// </summary>
    Queue<UI_TrackNoteBase> displayNoteQueue = new Queue<UI_TrackNoteBase>();
    /// <summary>
    /// 等待隐藏Note队列  
    /// </summary>
    Queue<UI_TrackNoteBase> hideNoteQueue = new Queue<UI_TrackNoteBase>();

    /// <summary>
    /// Long notes in creation order whose second head has not been shown yet; DisplaySecondLongNote
    /// takes them from the front, so its calls must follow the order in which long notes reached
    /// CreateNote.
    /// </summary>
    List<UI_TrackNoteBase> longNoteList = new List<UI_TrackNoteBase>();
    /// <summary>
    /// Note环资源  Common/Crit
    /// </summary>
    Common.EffectAssetItem boomBlueAsset;
    /// <summary>
    /// Each of these asset handles is created in LoadAsset and released in Destroy.
    /// </summary>
    Common.EffectAssetItem boomYellowAsset;
    Common.EffectAssetItem boomGreenAsset;
    Common.EffectAssetItem boomRedAsset;
    Common.EffectAssetItem endBoomAsset;
    Common.EffectAssetItem holdBlueAsset;
    Common.EffectAssetItem holdYellowAsset;
    Common.EffectAssetItem holdRedAsset;
    Common.EffectAssetItem judgeCircleCommonAsset;
    Common.EffectAssetItem judgeCircleCritAsset;
    Common.EffectAssetItem beginPointAsset;
    Common.EffectAssetItem critNoteCircleAsset;
    Common.EffectAssetItem changeComboAsset;
    /// <summary>
    /// Combo-level effect; it is parented to noteRoot's parent rather than to noteRoot and, unlike
    /// the other effects, keeps its prefab's layer.
    /// </summary>
    GameObject changeComboObj;
    /// <summary>
    /// 判定文字资源
    /// </summary>
    Dictionary<eNoteJudgeLevel, Common.EffectAssetItem> rankAssetDic = new Dictionary<eNoteJudgeLevel, EffectAssetItem>(DanceCommonDefine.NoteJudgeLevelEnumComparer);
    /// <summary>
    /// 判定文字对象池
    /// </summary>
    Dictionary<eNoteJudgeLevel, Queue<GameObject>> rankObjQueueDic = new Dictionary<eNoteJudgeLevel, Queue<GameObject>>(DanceCommonDefine.NoteJudgeLevelEnumComparer);
    /// <summary>
    /// 资源加载完成回调
    /// </summary>
    Action loadAssetCallback;

    /// <summary>
    /// Fetched once in the constructor; when it is null, Update does nothing at all, so notes never
    /// advance, time out or release their effects.
    /// </summary>
    AudioSource bgmAs;
    /// <summary>
    /// Must be assigned by the owner before any judgement, because CreateJudgeEffect projects each
    /// popup's position through it.
    /// </summary>
    public Camera NoteCamera;
    /// <summary>
    /// Layer applied to every instantiated note effect so that the note camera renders it.
    /// </summary>
    int NoteCameraLayer = (int)CameraLayer.NGUI_2;

    /// <summary>
    /// Applied to every judgement in the same order: MissChange first, then PerfectChange, both
    /// rewriting the level by reference.
    /// </summary>
    DanceSkill m_danceSkill;
    /// <summary>
    /// Stores the scene roots and prefabs and initialises the skill helper; nothing is instantiated
    /// until LoadAsset has finished.
    /// </summary>
    public TrackUIPools(GameObject _noteRoot, GameObject _judgeRoot, Transform _poolsRoot, GameObject _singleObj, GameObject _longObj, GameObject _sliderObj)
    {
        noteRoot = _noteRoot;
        noteRootTrans = noteRoot.transform;
        judgeEffectRoot = _judgeRoot;
        poolsRoot = _poolsRoot;
        prefabSingleObj = _singleObj;
        prefabLongObj = _longObj;
        prefabSliderObj = _sliderObj;
        // Update samples time from the same BGM channel; the stored source only gates whether
        // Update runs.
        bgmAs = AudioManager.GetAudioSource(eAudioChannel.BGM);

        // One empty queue per burst color, so dicBoomPools[type] never misses for any
        // eTrackBoomType value.
        dicBoomPools.Add(eTrackBoomType.Blue, new Queue<GameObject>());
        dicBoomPools.Add(eTrackBoomType.Yellow, new Queue<GameObject>());
        dicBoomPools.Add(eTrackBoomType.Green, new Queue<GameObject>());
        dicBoomPools.Add(eTrackBoomType.Red, new Queue<GameObject>());
        m_danceSkill = new DanceSkill();
        m_danceSkill.Init();
    }
    /// <summary>
    /// Reset by LoadAsset and compared with 18 in OnLoadComplete, which equals the thirteen single
    /// asset loads plus the five rank asset loads started there.
    /// </summary>
    int currentLoadCount;
    /// <summary>
    /// Starts every load with OnLoadComplete as its completion callback. The rank dictionaries are
    /// filled with Add, so a second call on the same instance throws ArgumentException on duplicate
    /// keys.
    /// </summary>
    public void LoadAsset(Action callback)
    {
        // Stored because the loads may finish later; it only runs from OnLoadComplete.
        loadAssetCallback = callback;
        currentLoadCount = 0;
        boomBlueAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Boom_Blue");
        boomBlueAsset.Load(OnLoadComplete);
        boomYellowAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Boom_Gold");
        boomYellowAsset.Load(OnLoadComplete);
        boomGreenAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Boom_Green");
        boomGreenAsset.Load(OnLoadComplete);
        boomRedAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Boom_Red");
        boomRedAsset.Load(OnLoadComplete);
        endBoomAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Quan_Boom");
        endBoomAsset.Load(OnLoadComplete);
        holdBlueAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Hold_Blue");
        holdBlueAsset.Load(OnLoadComplete);
        holdYellowAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Hold_Yellow");
        holdYellowAsset.Load(OnLoadComplete);
        holdRedAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Hold_Red");
        holdRedAsset.Load(OnLoadComplete);
        judgeCircleCommonAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Common");
        judgeCircleCommonAsset.Load(OnLoadComplete);
        judgeCircleCritAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Common_Color");
        judgeCircleCritAsset.Load(OnLoadComplete);
        beginPointAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Point");
        beginPointAsset.Load(OnLoadComplete);
        critNoteCircleAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Quan");
        critNoteCircleAsset.Load(OnLoadComplete);
        changeComboAsset = new Common.EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_Guangbo");
        changeComboAsset.Load(OnLoadComplete);
        rankAssetDic.Add(eNoteJudgeLevel.Miss, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Miss"));
        rankObjQueueDic.Add(eNoteJudgeLevel.Miss, new Queue<GameObject>());
        rankAssetDic.Add(eNoteJudgeLevel.Bad, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Bad"));
        rankObjQueueDic.Add(eNoteJudgeLevel.Bad, new Queue<GameObject>());
        rankAssetDic.Add(eNoteJudgeLevel.Cool, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Cool"));
        rankObjQueueDic.Add(eNoteJudgeLevel.Cool, new Queue<GameObject>());
        rankAssetDic.Add(eNoteJudgeLevel.Great, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Great"));
        rankObjQueueDic.Add(eNoteJudgeLevel.Great, new Queue<GameObject>());
        rankAssetDic.Add(eNoteJudgeLevel.Perfect, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Perfect"));
        rankObjQueueDic.Add(eNoteJudgeLevel.Perfect, new Queue<GameObject>());
        // Rank loads start only after both dictionaries hold all five levels, so CreateJudgeEffect
        // can index either dictionary by any of those levels.
        var ie = rankAssetDic.GetEnumerator();
        while (ie.MoveNext())
        {
            ie.Current.Value.Load(OnLoadComplete);
        }
    }
    /// <summary>
    /// Counts finished loads and acts only on the eighteenth. It then instantiates the judge circle
    /// with the crit variant nested inside, the begin point, the end burst, the three hold effects
    /// and the combo effect, adds sorting components and leaves each inactive before invoking the
    /// load callback. If fewer than eighteen loads report back, nothing is built and the callback
    /// never runs.
    /// </summary>
    void OnLoadComplete()
    {
        currentLoadCount++;
        if(currentLoadCount == 18)
        {
            judgeCircleObj = NGUITools.AddChild(noteRoot, judgeCircleCommonAsset.Prefab as GameObject);
            critJudgeObj = NGUITools.AddChild(judgeCircleObj, judgeCircleCritAsset.Prefab as GameObject);
            // Layer is set on the parent after the crit child exists, so both end up on the note
            // camera layer.
            NGUITools.SetLayer(judgeCircleObj, NoteCameraLayer);
            judgeCircleObj.AddComponent<UIParticlesEffectAutoSort>();
            critJudgeObj.SetActive(false);
            judgeCircleObj.SetActive(false);
            beginPointObj = NGUITools.AddChild(noteRoot, beginPointAsset.Prefab as GameObject);
            NGUITools.SetLayer(beginPointObj, NoteCameraLayer);
            beginPointObj.AddComponent<UIParticlesEffectAutoSort>();
            beginPointObj.SetActive(false);
            endBoomObj = NGUITools.AddChild(noteRoot, endBoomAsset.Prefab as GameObject);
            NGUITools.SetLayer(endBoomObj, NoteCameraLayer);
            endBoomObj.AddComponent<UIParticlesEffectAutoSort>();
            endBoomObj.SetActive(false);
            holdBlueObj = NGUITools.AddChild(noteRoot, holdBlueAsset.Prefab as GameObject);
            NGUITools.SetLayer(holdBlueObj, NoteCameraLayer);
            holdBlueObj.AddComponent<UIParticlesEffectAutoSort>();
            holdBlueObj.SetActive(false);
            holdYellowObj = NGUITools.AddChild(noteRoot, holdYellowAsset.Prefab as GameObject);
            NGUITools.SetLayer(holdYellowObj, NoteCameraLayer);
            holdYellowObj.AddComponent<UIParticlesEffectAutoSort>();
            holdYellowObj.SetActive(false);
            holdRedObj = NGUITools.AddChild(noteRoot, holdRedAsset.Prefab as GameObject);
            NGUITools.SetLayer(holdRedObj, NoteCameraLayer);
            holdRedObj.AddComponent<UIParticlesEffectAutoSort>();
            holdRedObj.SetActive(false);
            // Parent is noteRoot's parent, so this effect is not under noteRoot's transform like
            // the other effects are.
            changeComboObj = NGUITools.AddChild(noteRoot.transform.parent.gameObject, changeComboAsset.Prefab as GameObject);
            changeComboObj.AddComponent<UIParticlesEffectAutoSort>();
            changeComboObj.SetActive(false);
            if (loadAssetCallback != null)
            {
                loadAssetCallback();
            }
        }
    }

    /// <summary>
    /// 判定时间
    /// </summary>
    float audioTime;
    /// <summary>
    /// 当前显示Note
    /// </summary>
    UI_TrackNoteBase curDispalyNote;
    /// <summary>
    /// 当前隐藏Note
    /// </summary>
    UI_TrackNoteBase curHideNote;
    /// <summary>
    /// 长音符当前节拍数
    /// </summary>
    int tempHoldNumb;
    /// <summary>
    /// 每帧更新
    /// </summary>
    public void Update()
    {
        // Samples BGM time once per frame, promotes at most one note from display to hide state,
        // advances judging of the current hide note and releases at most one expired effect.
        // Between frames, the input handlers and effect creators read this same stored audioTime.
        if (bgmAs != null)
        {
            audioTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
            // A note is promoted when its approach animation must start, tDuration before
            // JudgeTime: with JudgeTime 10.0 and tDuration 1.2 the circle starts at 8.8 s. Only
            // one note moves per frame, so notes that fall due together are promoted on
            // consecutive frames.
            if (curDispalyNote != null && !curDispalyNote.isShowCircle && audioTime >= (curDispalyNote.noteData.JudgeTime - curDispalyNote.tDuration))
            {
                curDispalyNote.ShowCircleAnim();
                hideNoteQueue.Enqueue(curDispalyNote);
                // curHideNote is filled here only when the slot is empty; otherwise
                // GetNextHideNote pulls from hideNoteQueue when the current note finishes, which
                // keeps judging in queue order.
                if(curHideNote == null)
                {
                    curHideNote = hideNoteQueue.Dequeue();
                    tempHoldNumb = 0;
                }
                // Hands the display slot to the next queued note, or leaves it empty for
                // CreateNote to fill.
                curDispalyNote = null;
                if (displayNoteQueue.Count > 0)
                {
                    curDispalyNote = displayNoteQueue.Dequeue();
                }
            }
            if (curHideNote != null)
            {
                // Long notes are judged across a window; every other type only needs the HideTime
                // timeout checked below.
                if (curHideNote.NoteType == TrackUINoteType.Long)
                {
                    //第一个长音符开始显示动画表示闪烁
                    if (!curHideNote.secondNote.isShowCircle && audioTime >= curHideNote.noteData.secondJudgeTime - curHideNote.tDuration)
                    {
                        // The second head starts its approach tDuration before secondJudgeTime,
                        // the same lead the first head uses.
                        curHideNote.secondNote.ShowCircleAnim();
                    }
                    if (audioTime >= curHideNote.noteData.JudgeTime && audioTime <= curHideNote.noteData.secondJudgeTime)
                    {
                        // During the hold window the note and any hold effect are pinned to the
                        // judge circle, which RefreshJudgeCirclePos moves with the finger.
                        curHideNote.rootTransform.position = TransJudgeCircle.position;
                        if (currentHoldObj != null)
                        {
                            currentHoldObj.transform.position = TransJudgeCircle.position;
                        }
                        // Counts whole hold intervals since JudgeTime, where one interval is
                        // oneBeatTime × LongCalculateInterval / 4. With oneBeatTime 0.5 and
                        // LongCalculateInterval 2 the interval is 0.25 s, so 0.6 s into the hold
                        // gives floor(2.4) = 2.
                        int tempNumb = Mathf.FloorToInt((audioTime - curHideNote.noteData.JudgeTime) / (TrackNoteController.oneBeatTime * (TrackNote.LongCalculateInterval / 4f)));
                        // Fires once each time the count changes; since tempHoldNumb starts at 0,
                        // interval 0 produces no tick and the first tick comes at interval 1.
                        if (tempHoldNumb != tempNumb)//判定时间所在中间环节拍数
                        {
                            tempHoldNumb = tempNumb;
                            //长按造成的综合判定等级，如果开始就Miss，那么就一直为Miss
                            if (curHideNote.noteData.isJudgeSecond && !curHideNote.noteData.isHitSecond)
                            {
                                // A release has been judged and failed: each later tick shows a
                                // Miss (after skill adjustment) and leaves the stored level
                                // untouched.
                                eNoteJudgeLevel tempRank = eNoteJudgeLevel.Miss;
                                m_danceSkill.MissChange(ref tempRank);
                                m_danceSkill.PerfectChange(ref tempRank);
                                CreateJudgeEffect(tempRank, curHideNote.rootTransform.position);
                            }
                            else
                            {
                                // Otherwise the stored level is adjusted in place and shown again,
                                // and the tick count becomes the note's centre combo.
                                m_danceSkill.MissChange(ref curHideNote.noteData.judgeLevel);
                                m_danceSkill.PerfectChange(ref curHideNote.noteData.judgeLevel);
                                curHideNote.noteData.LongNoteCenterCombo = tempNumb;//只有当前判定正常的时候才增加Combo
                                CreateJudgeEffect(curHideNote.noteData.judgeLevel, curHideNote.rootTransform.position);//长按判定时每毅力界限时间间隔
                            }
                            // Scoring is notified on every tick, whichever branch ran.
                            Messenger<int>.Broadcast("OnCalculeTrackLongNoteHoldScore",curHideNote.noteData.NoteNumb);
                        }
                    }
                    //超过长按最后时间还未投第二个判定
                    //结束长按判定
                    //第二次按压还是要判断第一次的结束判定等级,开始长按时候失败则不投
                    if (!curHideNote.noteData.isJudgeEnd && audioTime >= curHideNote.noteData.RangeList[curHideNote.noteData.RangeList.Count - 1].EndTime)
                    {
                        // Not pressed by the end of the last judging range, so the note closes as
                        // a Miss and is greyed and reported. isJudgeEnd stops this from firing
                        // again and stops JudgeNotePress from judging the note later.
                        curHideNote.noteData.isJudgeEnd = true;
                        curHideNote.noteData.judgeLevel = eNoteJudgeLevel.Miss;
                        m_danceSkill.MissChange(ref curHideNote.noteData.judgeLevel);
                        m_danceSkill.PerfectChange(ref curHideNote.noteData.judgeLevel);
                        CreateJudgeEffect(curHideNote.noteData.judgeLevel, curHideNote.rootTransform.position);
                        curHideNote.ChangeLongNoteGrey(true);
                        Messenger.Broadcast("OnCurrentLongNoteMiss");
                        Messenger<int>.Broadcast("OnCalculeTrackLongNoteHoldScore", curHideNote.noteData.NoteNumb);
                    }
                    if (!curHideNote.noteData.isJudgeSecond && audioTime >= curHideNote.noteData.secondJudgeTime)
                    {
                        // Still held at secondJudgeTime with no release, which counts as a
                        // successful release and hides the hold effect. The final step below still
                        // uses the stored press level, so an earlier Miss stays a Miss.
                        curHideNote.noteData.isJudgeSecond = true;
                        curHideNote.noteData.isHitSecond = true;
                        ClearCurrentHoldEffectObj();
                    }
                    // Finishes at HideTime, or once the release is judged and secondJudgeTime has
                    // passed. The final level is the stored press level if the release counted as
                    // a hit, otherwise Miss, and it is written back before the popup.
                    if (audioTime >= curHideNote.noteData.HideTime || 
                        (audioTime >= curHideNote.noteData.secondJudgeTime && curHideNote.noteData.isJudgeSecond))
                    {
                        //2021-9-22修改： 第一次判定正确但是第二次判定不投，为了观感依旧加Combo
                        eNoteJudgeLevel tempFinalLevel = curHideNote.noteData.isHitSecond ? curHideNote.noteData.judgeLevel : eNoteJudgeLevel.Miss;
                        m_danceSkill.MissChange(ref tempFinalLevel);
                        m_danceSkill.PerfectChange(ref tempFinalLevel);
                        curHideNote.noteData.judgeLevel = tempFinalLevel;
                        CreateJudgeEffect(tempFinalLevel, curHideNote.rootTransform.position);
                        // A non-Miss result gets a burst colored yellow for both-sided notes, red
                        // for right-direction notes and blue otherwise, plus a hit sound.
                        if (curHideNote.noteData.judgeLevel != eNoteJudgeLevel.Miss)
                        {
                            eTrackBoomType tempType = eTrackBoomType.Blue;
                            if (curHideNote.noteData.IsBoth())
                            {
                                tempType = eTrackBoomType.Yellow;
                            }
                            else if (curHideNote.noteData.Direction == eTrackDirection.Right)
                            {
                                tempType = eTrackBoomType.Red;
                            }
                            CreateNoteBoom(tempType, curHideNote.rootTransform.position);
                            // When the release counted as a hit, isHitSecond is true here, so
                            // PlayHitAudio plays an end sound instead of starting a loop.
                            PlayHitAudio(curHideNote, false);
                        }
                        GetNextHideNote();
                    }
                }
                else if (audioTime >= curHideNote.noteData.HideTime)//默认Combo 隐藏类型
                {
                    // Tap and slide notes still current at HideTime were not judged by input,
                    // because input judging replaces them at once through GetNextHideNote. They
                    // time out as Miss before skill adjustment.
                    eNoteJudgeLevel finalLevel = eNoteJudgeLevel.Miss;
                    m_danceSkill.MissChange(ref finalLevel);
                    m_danceSkill.PerfectChange(ref finalLevel);
                    curHideNote.noteData.judgeLevel = finalLevel;
                    CreateJudgeEffect(finalLevel, curHideNote.rootTransform.position);
                    GetNextHideNote();
                }
            }

            //检查移除爆炸特效
            if (boomHideQueue.Count > 0 && audioTime >= boomHideQueue.Peek().HideTime)
            {
                // Only the head is checked and at most one entry leaves per frame. Entries are in
                // enqueue order, not HideTime order, so a 1.5 s burst queued behind a 2 s entry
                // waits for that entry.
                RecycleBoomObj(boomHideQueue.Dequeue());
            }
        }
    }

    /// <summary>
    /// Shows the combo effect and queues it to hide two seconds of song time later; as a non-burst
    /// entry it is only deactivated, not pooled.
    /// </summary>
    public void ShowChangeComboLvlEffect()
    {
        if(changeComboObj != null)
        {
            changeComboObj.SetActive(true);
            // isBoom stays false, so RecycleBoomObj only deactivates this object.
            BoomHideData tempRemoveData = new BoomHideData() { HideTime = audioTime + 2, BoomObj = changeComboObj };
            boomHideQueue.Enqueue(tempRemoveData);
        }
    }

    /// <summary>
    /// Pre-warms the pools with 10 tap, 5 slider and 3 long widgets plus 10 crit rings, all parked
    /// under poolsRoot. It reads critNoteCircleAsset.Prefab, so it needs the load callback to have
    /// run.
    /// </summary>
    public void CreatePoolsNote()
    {
        UI_TrackNoteBase noteItem;
        for (int i = 0; i < 10; i++)
        {
            noteItem = NGUITools.AddChild(noteRoot, prefabSingleObj).GetComponent<UI_TrackNoteBase>();
            noteItem.HideUI();
            // Widgets are created under noteRoot, then hidden and moved to poolsRoot at its
            // origin, matching the state RecycleUINote leaves them in.
            noteItem.cachedTransform.parent = poolsRoot;
            noteItem.cachedTransform.localPosition = Vector3.zero;
            singleNotePools.Enqueue(noteItem);
        }
        for (int i = 0; i < 5; i++)
        {
            noteItem = NGUITools.AddChild(noteRoot, prefabSliderObj).GetComponent<UI_TrackNoteBase>();
            noteItem.HideUI();
            noteItem.cachedTransform.parent = poolsRoot;
            noteItem.cachedTransform.localPosition = Vector3.zero;
            sliderNotePools.Enqueue(noteItem);
        }
        for (int i = 0; i < 3; i++)
        {
            noteItem = NGUITools.AddChild(noteRoot, prefabLongObj).GetComponent<UI_TrackNoteBase>();
            noteItem.HideUI();
            noteItem.cachedTransform.parent = poolsRoot;
            noteItem.cachedTransform.localPosition = Vector3.zero;
            longNotePools.Enqueue(noteItem);
        }
        GameObject tempRoot = poolsRoot.gameObject;
        GameObject tempCirlceObj;
        for(int i = 0; i < 10; i++)
        {
            tempCirlceObj = NGUITools.AddChild(tempRoot, critNoteCircleAsset.Prefab as GameObject);
            NGUITools.SetLayer(tempCirlceObj, NoteCameraLayer);
            tempCirlceObj.AddComponent<UIParticlesEffectAutoSort>();
            critNoteCirclePools.Enqueue(tempCirlceObj.transform);
        }
    }

    /// <summary>
    /// Takes a pooled widget for the note, places it and starts its approach. The widget joins the
    /// display queue and becomes curDispalyNote at once if none is pending. Update only checks that
    /// head, so notes must arrive in judge-time order.
    /// </summary>
    public void CreateNote(TrackNote _note, Vector3 worldPos, float leadTime, bool isOpenCrit,bool inCoupleLove)
    {
        UI_TrackNoteBase noteItem = GetTrackNoteBase(_note);
        noteItem.rootTransform.position = worldPos;
        noteItem.StartJudge(_note, leadTime, inCoupleLove);
        if (isOpenCrit)
        {
            Transform tempCircleTrans = GetCritNoteCircleTrans();

            // The crit ring sits under the head's tsRoot at local (-1, 3.5, 0), scale 0.8, so it
            // moves with the head; it is returned to its pool through RecycleCritNoteCircleObj.
            tempCircleTrans.parent = noteItem.tsRoot.cachedTransform;
            tempCircleTrans.localPosition = new Vector3(-1, 3.5f, 0);
            tempCircleTrans.localScale = new Vector3(0.8f, 0.8f, 0);
            noteItem.critCircleObj = tempCircleTrans;
            // A long note gets a second ring on its second head, placed the same way.
            if (_note.IsLong())
            {
                tempCircleTrans = GetCritNoteCircleTrans();
                tempCircleTrans.parent = noteItem.secondNote.tsRoot.cachedTransform;
                tempCircleTrans.localPosition = new Vector3(-1, 3.5f, 0);
                tempCircleTrans.localScale = new Vector3(0.8f, 0.8f, 0);
                noteItem.secondNote.critCircleObj = tempCircleTrans;
            }
        }
        displayNoteQueue.Enqueue(noteItem);
        if (curDispalyNote == null)
        {
            curDispalyNote = displayNoteQueue.Dequeue();
        }
        if (_note.IsLong())
        {
            // Queued so that DisplaySecondLongNote can later show this note's second head.
            longNoteList.Add(noteItem);
        }
    }

    /// <summary>
    /// 关闭所有显示Crit特效的Note
    /// </summary>
    public void CloseAllNoteCritEffect()
    {
        // Visits every place a live note can be: the pending display note, the display queue, the
        // current hide note and the hide queue. It returns their rings to the pool and switches
        // critJudgeObj off.
        if (curDispalyNote != null)
        {
            RecycleCritNoteCircleObj(curDispalyNote);
        }
        var ie = displayNoteQueue.GetEnumerator();
        while (ie.MoveNext())
        {
            RecycleCritNoteCircleObj(ie.Current);
        }
        if (curHideNote != null)
        {
            RecycleCritNoteCircleObj(curHideNote);
        }
        var iet = hideNoteQueue.GetEnumerator();
        while (iet.MoveNext())
        {
            RecycleCritNoteCircleObj(iet.Current);
        }
        if(critJudgeObj.activeSelf)
        {
            critJudgeObj.SetActive(false);
        }
    }

    /// <summary>
    /// 重置当前节奏UI状态
    /// </summary>
    public void ResetAllUINoteCoupleLoveState(bool isInCoupleLove)
    {
        // Walks the same four places as CloseAllNoteCritEffect so that every live note is updated;
        // pooled widgets are not touched.
        if (curDispalyNote != null)
        {
            curDispalyNote.ResetNoteUISp(isInCoupleLove);
        }
        var ie = displayNoteQueue.GetEnumerator();
        while (ie.MoveNext())
        {
            ie.Current.ResetNoteUISp(isInCoupleLove);
        }
        if (curHideNote != null)
        {
            curHideNote.ResetNoteUISp(isInCoupleLove);
        }
        var iet = hideNoteQueue.GetEnumerator();
        while (iet.MoveNext())
        {
            iet.Current.ResetNoteUISp(isInCoupleLove);
        }
    }

    /// <summary>
    /// Picks the pool by note kind, checking long first, then the slider channel, otherwise single.
    /// It instantiates a new widget when that pool is empty, so pools grow as needed instead of
    /// failing.
    /// </summary>
    UI_TrackNoteBase GetTrackNoteBase(TrackNote _note)
    {
        UI_TrackNoteBase tempUINote = null;
        if (_note.IsLong())
        {
            if (longNotePools.Count > 0)
            {
                tempUINote = longNotePools.Dequeue();
            }
            else
            {
                tempUINote = NGUITools.AddChild(noteRoot, prefabLongObj).GetComponent<UI_TrackNoteBase>();
            }
        }
        else if (_note.Channel == eTrackChannelType.Slider)
        {
            if (sliderNotePools.Count > 0)
            {
                tempUINote = sliderNotePools.Dequeue();
            }
            else
            {
                tempUINote = NGUITools.AddChild(noteRoot, prefabSliderObj).GetComponent<UI_TrackNoteBase>();
            }
        }
        else
        {
            if (singleNotePools.Count > 0)
            {
                tempUINote = singleNotePools.Dequeue();
            }
            else
            {
                tempUINote = NGUITools.AddChild(noteRoot, prefabSingleObj).GetComponent<UI_TrackNoteBase>();
            }
        }
        // Moves the widget out of poolsRoot into the live note root before it is positioned.
        tempUINote.cachedTransform.parent = noteRootTrans;
        return tempUINote;
    }

    /// <summary>
    /// 隐藏Note
    /// </summary>
    /// <param name="note"></param>
    public void RecycleUINote(UI_TrackNoteBase note)
    {
        // Null is ignored, so GetNextHideNote and Destroy can pass an empty slot.
        if (note == null)
        {
            return;
        }
        // Scoring is notified for every recycled note, including the ones Destroy recycles.
        Messenger<int>.Broadcast("OnCalculeTrackNote", note.noteData.NoteNumb);
        // The last note of a round closes the judge circle and queues the end burst to hide two
        // seconds later. It also broadcasts OnShowTrackButton with false and 0.5.
        if (note.noteData.isLastNoteInRound)
        {
           
            Messenger.Broadcast("OnCloseRefreshJudgeCirclePos");
            judgeCircleObj.SetActive(false);
            // The burst goes to the note's final head, which is the second head for long notes.
            endBoomObj.transform.position = note.noteData.IsLong() ? note.secondNote.rootTransform.position : note.rootTransform.position;
            endBoomObj.SetActive(true);
            BoomHideData tempRemoveData = new BoomHideData() { HideTime = audioTime + 2, BoomObj = endBoomObj };
            boomHideQueue.Enqueue(tempRemoveData);
            //隐藏按钮动画
            Messenger<bool, float>.Broadcast("OnShowTrackButton", false, 0.5f);
        }
        // Resets both the widget transform and its root, so a reused widget starts at poolsRoot's
        // origin; its crit rings go back to their own pool.
        note.HideUI();
        note.cachedTransform.parent = poolsRoot;
        note.cachedTransform.localPosition = Vector3.zero;
        note.rootTransform.localPosition = Vector3.zero;
        RecycleCritNoteCircleObj(note);
        // The return pool is chosen by NoteType: Long goes to the long pool, Effect to the single
        // pool and any other type to the slider pool.
        if (note.NoteType == TrackUINoteType.Long)
        {
            longNotePools.Enqueue(note);
        }
        else if (note.NoteType == TrackUINoteType.Effect)
        {
            singleNotePools.Enqueue(note);
        }
        else
        {
            sliderNotePools.Enqueue(note);
        }
    }

    /// <summary>
    /// Reuses a pooled ring or builds one under poolsRoot with the same layer and sorting setup
    /// that CreatePoolsNote uses.
    /// </summary>
    Transform GetCritNoteCircleTrans()
    {
        Transform resultTrans = null;
        if (critNoteCirclePools.Count > 0)
        {
            resultTrans = critNoteCirclePools.Dequeue();
        }
        else
        {
            var tempCircleObj = NGUITools.AddChild(poolsRoot.gameObject, critNoteCircleAsset.Prefab as GameObject);
            NGUITools.SetLayer(tempCircleObj, NoteCameraLayer);
            tempCircleObj.AddComponent<UIParticlesEffectAutoSort>();
            resultTrans = tempCircleObj.transform;
        }
        return resultTrans;
    }

    /// <summary>
    /// Returns the ring on the first head, then the ring on the second head, nulling each reference
    /// so a note can't hand back the same ring twice. The second head is only checked when the
    /// first head had a ring.
    /// </summary>
    void RecycleCritNoteCircleObj(UI_TrackNoteBase noteBase)
    {
        if (noteBase != null && noteBase.critCircleObj != null)
        {
            noteBase.critCircleObj.parent = poolsRoot;
            noteBase.critCircleObj.localPosition = Vector3.zero;
            critNoteCirclePools.Enqueue(noteBase.critCircleObj);
            noteBase.critCircleObj = null;
            if(noteBase.secondNote != null)
            {
                if (noteBase.secondNote.critCircleObj != null)
                {
                    noteBase.secondNote.critCircleObj.parent = poolsRoot;
                    noteBase.secondNote.critCircleObj.localPosition = Vector3.zero;
                    critNoteCirclePools.Enqueue(noteBase.secondNote.critCircleObj);
                    noteBase.secondNote.critCircleObj = null;
                }
            }
        }
    }

    /// <summary>
    /// Shows the second head of the oldest waiting long note; when none are waiting, the call does
    /// nothing.
    /// </summary>
    public void DisplaySecondLongNote(Vector3 pos, float leadTime,bool inCoupleLove)
    {
        if (longNoteList.Count > 0)
        {
            longNoteList[0].DisplayScenondNote(pos, leadTime, inCoupleLove);
            longNoteList.RemoveAt(0);
        }
    }

    /// <summary>
    /// 跟随手指刷新判定环位置
    /// </summary>
    public void RefreshJudgeCirclePos(Vector3 worldPos)
    {
        // Shows the circle on first use; it stays visible until RecycleUINote hides it at a
        // round's last note.
        if(!judgeCircleObj.activeSelf)
        {
            judgeCircleObj.SetActive(true);
        }
        TransJudgeCircle.position = worldPos;
    }

    /// <summary>
    /// 刷新起始点位置
    /// </summary>
    /// <param name="worldPos"></param>
    /// <param name="isShow"></param>
    public void RefreshBeginPointPos(Vector3 worldPos, bool isShow)
    {
        // Toggles visibility only when it differs from the requested state, while the position is
        // always updated.
        if (beginPointObj.activeSelf != isShow)
        {
            beginPointObj.SetActive(isShow);
        }
        TransBeginPoint.position = worldPos;
    }

    /// <summary>
    /// Handles a press or release against the current hide note; slider notes are left to
    /// JudgeNoteDrag. A press judges a note at most once, and only after its circle has appeared. A
    /// release only matters for a long note whose press was already judged.
    /// </summary>
    public void JudgeNotePress(eTrackDirection dir,bool press,bool isBoth)
    {
        if (curHideNote!=null && curHideNote.NoteType != TrackUINoteType.Slider)//滑动类型在其他
        {
            if(press)//按下
            {
                // A both-sided note ignores a single-side press entirely and stays unjudged, so a
                // later two-side press can still count.
                if (curHideNote.noteData.IsBoth())//同时按压
                {
                    if(!isBoth)
                    {
                        return;
                    }
                }
                bool isSuccess = false;
                if(curHideNote.noteData.IsBoth() && isBoth)//同时按压同时有效+
                {
                    isSuccess = true;
                }
                else
                {
                    // For other notes, success means the pressed side matches the note's
                    // direction; a wrong side still uses up the judgement.
                    isSuccess = dir == curHideNote.noteData.Direction;
                }
                //1. 判定当前没有判定过
                if (!curHideNote.noteData.isJudgeEnd && curHideNote.isShowCircle)
                {
                    // Marked as judged before grading. On a wrong side, judgeLevel keeps whatever
                    // value it already held.
                    curHideNote.noteData.isJudgeEnd = true;
                    if (isSuccess)
                    {
                        //判定范围
                        for (int i = 0; i < curHideNote.noteData.RangeList.Count; i++)
                        {
                            // The first range that contains audioTime sets the level; if no range
                            // contains it, the stored level is kept.
                            if (curHideNote.noteData.RangeList[i].IsInRange(audioTime))
                            {
                                curHideNote.noteData.judgeLevel = curHideNote.noteData.RangeList[i].RangeRank;
                                break;
                            }
                        }
                        // Burst color: yellow for both-sided notes, red for a right press, blue
                        // otherwise.
                        eTrackBoomType tempType = eTrackBoomType.Blue;
                        if (curHideNote.noteData.IsBoth())
                        {
                            tempType = eTrackBoomType.Yellow;
                        }
                        else if (dir == eTrackDirection.Right)
                        {
                            tempType = eTrackBoomType.Red;
                        }
                        CreateNoteBoom(tempType, curHideNote.rootTransform.position);
                        PlayHitAudio(curHideNote, false);
                    }
                    // Skill adjustments apply whether or not the press succeeded.
                    m_danceSkill.MissChange(ref curHideNote.noteData.judgeLevel);
                    m_danceSkill.PerfectChange(ref curHideNote.noteData.judgeLevel);
                    CreateJudgeEffect(curHideNote.noteData.judgeLevel, curHideNote.rootTransform.position);

                    // Tap notes finish now; long notes stay current so that Update can run the
                    // hold.
                    if (!curHideNote.noteData.IsLong())//不是长按音符
                    {
                        GetNextHideNote();
                    }
                    else//是长按
                    {
                        if (curHideNote.noteData.judgeLevel != eNoteJudgeLevel.Miss)
                        {
                            // Hold effect by side: yellow for both-sided, blue for left, red
                            // otherwise. A missed press greys the note and reports the miss
                            // instead.
                            if (curHideNote.noteData.IsBoth())
                            {
                                currentHoldObj = holdYellowObj;
                            }
                            else if (dir == eTrackDirection.Left)
                            {
                                currentHoldObj = holdBlueObj;
                            }
                            else
                            {
                                currentHoldObj = holdRedObj;
                            }
                            currentHoldObj.SetActive(true);
                            currentHoldObj.transform.position = curHideNote.rootTransform.position;
                        }
                        else
                        {
                            curHideNote.ChangeLongNoteGrey(true);
                            Messenger.Broadcast("OnCurrentLongNoteMiss");
                        }
                        Messenger<int>.Broadcast("OnCalculeTrackLongNoteHoldScore", curHideNote.noteData.NoteNumb);
                    }
                    return;
                }
            }
            else//抬起
            {
                // A release is a hit only if audioTime lies in a second range ranked Great or
                // Perfect; any other range, or none, is a failure. A failure stops the long loop
                // sound, greys the note and reports a miss.
                if (curHideNote.noteData.IsLong())
                {
                    if(curHideNote.noteData.isJudgeEnd)
                    {
                        //判定
                        //判定范围
                        bool nextSuccess = false;
                        for (int i = 0; i < curHideNote.noteData.SecondRangeList.Count; i++)
                        {
                            if (curHideNote.noteData.SecondRangeList[i].IsInRange(audioTime))
                            {
                                nextSuccess = curHideNote.noteData.SecondRangeList[i].RangeRank == eNoteJudgeLevel.Great
                                    || curHideNote.noteData.SecondRangeList[i].RangeRank == eNoteJudgeLevel.Perfect;
                                break;
                            }
                        }
                        curHideNote.noteData.isJudgeSecond = true;
                        curHideNote.noteData.isHitSecond = nextSuccess;
                        if(!nextSuccess)
                        {
                            curHideNote.ClearlongEffAudio();
                            curHideNote.ChangeLongNoteGrey(true);
                            Messenger.Broadcast("OnCurrentLongNoteMiss");
                        }
                        Messenger<int>.Broadcast("OnCalculeTrackLongNoteHoldScore", curHideNote.noteData.NoteNumb);
                        // The hold effect is hidden either way; Update finishes the note once
                        // secondJudgeTime has passed.
                        ClearCurrentHoldEffectObj();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides and forgets the active hold effect; it does nothing when none is active.
    /// </summary>
    void ClearCurrentHoldEffectObj()
    {
        if(currentHoldObj != null)
        {
            currentHoldObj.SetActive(false);
            currentHoldObj = null;
        }
    }

    /// <summary>
    /// Judges the current slider note once its circle is showing. A swipe in the wrong direction is
    /// a Miss; otherwise the first range that contains audioTime sets the level, which stays
    /// unchanged if none does.
    /// </summary>
    public void JudgeNoteDrag(eTrackDirection dir)
    {
        if (curHideNote != null && curHideNote.NoteType == TrackUINoteType.Slider)
        {
            //判定
            // 没有判定过，滑动区域
            if (!curHideNote.noteData.isJudgeEnd && curHideNote.isShowCircle)
            {
                //设置方向错误为Miss
                if (dir != curHideNote.noteData.Direction)
                {
                    curHideNote.noteData.judgeLevel = eNoteJudgeLevel.Miss;
                }
                else
                {
                    //判定范围
                    for (int i = 0; i < curHideNote.noteData.RangeList.Count; i++)
                    {
                        if (curHideNote.noteData.RangeList[i].IsInRange(audioTime))
                        {
                            curHideNote.noteData.judgeLevel = curHideNote.noteData.RangeList[i].RangeRank;
                            break;
                        }
                    }
                }
                curHideNote.noteData.isJudgeEnd = true;
                m_danceSkill.MissChange(ref curHideNote.noteData.judgeLevel);
                m_danceSkill.PerfectChange(ref curHideNote.noteData.judgeLevel);
                if (curHideNote.noteData.judgeLevel != eNoteJudgeLevel.Miss)
                {
                    // A non-Miss result gets a green burst and the hit sound before the rank popup
                    // is shown and the next note becomes current.
                    CreateNoteBoom(eTrackBoomType.Green, curHideNote.rootTransform.position);
                    PlayHitAudio(curHideNote, false);
                }
                m_danceSkill.MissChange(ref curHideNote.noteData.judgeLevel);
                m_danceSkill.PerfectChange(ref curHideNote.noteData.judgeLevel);
                CreateJudgeEffect(curHideNote.noteData.judgeLevel, curHideNote.rootTransform.position);
                GetNextHideNote();
            }
        }
    }

    /// <summary>
    /// 获取下一个Note
    /// </summary>
    void GetNextHideNote()
    {
        // Recycles the finished note and pulls the next one, for which Update has already called
        // ShowCircleAnim; tempHoldNumb restarts at 0 for a long note.
        RecycleUINote(curHideNote);
        curHideNote = null;
        if (hideNoteQueue.Count > 0)
        {
            curHideNote = hideNoteQueue.Dequeue();
            if (curHideNote.noteData.IsLong())
            {
                tempHoldNumb = 0;
            }
        }
    }

    /// <summary>
    /// 创建Note爆炸视觉表现
    /// </summary>
    /// <param name="boomType"></param>
    /// <param name="worldPos"></param>
    void CreateNoteBoom(eTrackBoomType boomType, Vector3 worldPos)
    {
        // Reuses a burst of that color, or instantiates one from the matching asset. Either way it
        // is activated at worldPos and queued to return to its color's pool 1.5 s of song time
        // later; for example, audioTime 30.0 gives HideTime 31.5.
        GameObject tempObj = null;
        Queue<GameObject> tempQueue = dicBoomPools[boomType];
        if (tempQueue.Count > 0)
        {
            tempObj = tempQueue.Dequeue();
        }
        else
        {
            switch (boomType)
            {
                case eTrackBoomType.Blue:
                    tempObj = NGUITools.AddChild(noteRoot, boomBlueAsset.Prefab as GameObject);
                    break;
                case eTrackBoomType.Yellow:
                    tempObj = NGUITools.AddChild(noteRoot, boomYellowAsset.Prefab as GameObject);
                    break;
                case eTrackBoomType.Green:
                    tempObj = NGUITools.AddChild(noteRoot, boomGreenAsset.Prefab as GameObject);
                    break;
                case eTrackBoomType.Red:
                    tempObj = NGUITools.AddChild(noteRoot, boomRedAsset.Prefab as GameObject);
                    break;
                default:
                    break;
            }
            NGUITools.SetLayer(tempObj, NoteCameraLayer);
            if (tempObj != null)
            {
                tempObj.AddComponent<UIParticlesEffectAutoSort>();
            }
        }
        tempObj.SetActive(true);
        tempObj.transform.position = worldPos;
        BoomHideData tempRemoveData = new BoomHideData() { isBoom = true, HideTime = audioTime + 1.5f, BoomObj = tempObj, BoomType = boomType };
        boomHideQueue.Enqueue(tempRemoveData);
    }

    /// <summary>
    /// 回收爆炸效果对象
    /// </summary>
    /// <param name="data"></param>
    void RecycleBoomObj(BoomHideData data)
    {
        // Every entry is deactivated, but only bursts (isBoom) are pooled, into the queue of their
        // own color; the combo and end-round objects are single instances that are just hidden.
        data.BoomObj.SetActive(false);
        if (data.isBoom)//爆炸类型需要回收
        {
            dicBoomPools[data.BoomType].Enqueue(data.BoomObj);
        }
    }

    /// <summary>
    /// 创建判定动画对象
    /// </summary>
    /// <param name="rank"></param>
    /// <param name="worldPos"></param>
    void CreateJudgeEffect(eNoteJudgeLevel rank,Vector3 worldPos)
    {
        // Reuses a popup of that rank, or builds one under judgeEffectRoot at 0.6 scale with a
        // UI_Judge_Rank that records its rank for pooling. A level outside the five loaded ones
        // throws KeyNotFoundException on the dictionary lookup.
        UI_Judge_Rank tempJudgeRank = null;
        GameObject tempObj;
        Queue<GameObject> tempQueue = rankObjQueueDic[rank];
        if (tempQueue.Count > 0)
        {
            tempObj = tempQueue.Dequeue();
            tempObj.transform.position = worldPos;
            tempJudgeRank = tempObj.GetComponent<UI_Judge_Rank>();
            // DisposeRank is set as the finish callback on both the reuse path and the creation
            // path.
            tempJudgeRank.finishCallback = DisposeRank;
        }
        else
        {
            tempObj = NGUITools.AddChild(judgeEffectRoot, rankAssetDic[rank].Prefab as GameObject);
            NGUITools.SetLayer(tempObj, NoteCameraLayer);
            // Drops the last seven characters of the instantiated name; a name shorter than seven
            // characters would throw ArgumentOutOfRangeException.
            tempObj.name = tempObj.name.Substring(0, tempObj.name.Length - 7);
            tempObj.transform.position = worldPos;
            tempObj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            tempJudgeRank = tempObj.AddComponent<UI_Judge_Rank>();
            tempObj.AddComponent<UIParticlesEffectAutoSort>();
            tempJudgeRank.Rank = rank;
            tempJudgeRank.finishCallback = DisposeRank;
        }
        tempJudgeRank.gameObject.SetActive(true);
        // The rank and its screen position, projected through NoteCamera, are broadcast on every
        // judgement.
        Messenger<eNoteJudgeLevel, Vector3>.Broadcast("OnCreateTrackJudgeEff", rank, this.NoteCamera.WorldToScreenPoint(worldPos));
    }

    /// <summary>
    /// Returns a finished popup to the queue for its recorded rank; once the dance has ended, the
    /// popup is left as it is and not pooled.
    /// </summary>
    void DisposeRank(UI_Judge_Rank uiRank)
    {
        if(AppInterface.DanceModule.IsDanceEnd)//在断开连接之后动画还没有播放结束后方法才进行调用，这里需要判断不要加入池子
        {
            return;
        }
        uiRank.gameObject.SetActive(false);
        rankObjQueueDic[uiRank.Rank].Enqueue(uiRank.gameObject);
    }

    /// <summary>
    /// 投掷成功播放声音
    /// </summary>
    /// <param name="_note"></param>
    /// <param name="isCrit"></param>
    void PlayHitAudio(UI_TrackNoteBase _note, bool isCrit)
    {
        // Chooses a clip by note kind. A long note whose release counted plays an end sound; a
        // long note not yet released starts a looping sound stored on the note and returns early.
        // Other notes use a perfect clip for Perfect and a normal clip otherwise. Every call shown
        // passes isCrit as false.
        string assetName = string.Empty;
        if (_note.NoteType == TrackUINoteType.Long)
        {
            if (_note.noteData.isHitSecond)
            {
                if (isCrit)
                {
                    assetName = "long_critical_end";
                }
                else
                {
                    assetName = "long_normal_end";
                }
            }
            else
            {
                if (isCrit)
                {
                    assetName = "long_critical";
                }
                else
                {
                    assetName = "long_normal";
                }
                // The loop handle is kept on the note so that ClearlongEffAudio can stop it on a
                // failed release.
                _note.LongEffAudio = AudioManager.PlayLoopEffAudio(assetName, true, -1f);
                return;
            }
        }
        else
        {
            if (_note.noteData.judgeLevel == eNoteJudgeLevel.Perfect)
            {
                if (isCrit)
                {
                    assetName = "single_critical_perfect";
                }
                else
                {
                    assetName = "single_perfect";
                }
            }
            else
            {
                if (isCrit)
                {
                    assetName = "single_critical";
                }
                else
                {
                    assetName = "single_normal";
                }
            }
        }
        // Reached only for end sounds and single-note sounds, since the looping branch has already
        // returned.
        if (!(string.IsNullOrEmpty(assetName)))
        {
            AudioManager.PlayAndroidAudio(assetName, eAudioChannel.Sound_Effect);
        }
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void Destroy()
    {
        // Recycles the two current notes, which also reports them for scoring, then releases every
        // loaded asset handle. m_danceSkill is cleared, so Update and the judge handlers must not
        // run after this.
        RecycleUINote(curHideNote);
        RecycleUINote(curDispalyNote);
        if (boomBlueAsset != null)
        {
            boomBlueAsset.Destroy();
        }
        if (boomYellowAsset != null)
        {
            boomYellowAsset.Destroy();
        }
        if(boomGreenAsset != null)
        {
            boomGreenAsset.Destroy();
        }
        if(boomRedAsset != null)
        {
            boomRedAsset.Destroy();
        }
        if(endBoomAsset != null)
        {
            endBoomAsset.Destroy();
        }
        if(holdBlueAsset != null)
        {
            holdBlueAsset.Destroy();
        }
        if (holdYellowAsset != null)
        {
            holdYellowAsset.Destroy();
        }
        if (holdRedAsset != null)
        {
            holdRedAsset.Destroy();
        }
        if (judgeCircleCommonAsset != null)
        {
            judgeCircleCommonAsset.Destroy();
        }
        if (judgeCircleCritAsset != null)
        {
            judgeCircleCritAsset.Destroy();
        }
        if(beginPointAsset != null)
        {
            beginPointAsset.Destroy();
        }
        if (critNoteCircleAsset != null)
        {
            critNoteCircleAsset.Destroy();
        }
        if (changeComboAsset != null)
        {
            changeComboAsset.Destroy();
        }
        var ie = rankAssetDic.GetEnumerator();
        while(ie.MoveNext())
        {
            ie.Current.Value.Destroy();
        }
        // Emptied after each handle is destroyed, so no destroyed handle remains reachable through
        // the dictionary.
        rankAssetDic.Clear();
        m_danceSkill = null;
    }
}
