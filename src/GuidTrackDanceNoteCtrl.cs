/*
 * Drives a scripted rhythm-track sequence. LoadAsset starts fifteen asynchronous loads, and once
 * they finish, InitData builds a straight VectorLine path, a fixed list of seven notes and one
 * trail line per long note; after that the host must call Update each frame and send touch input
 * to JudgeNotePress and JudgeNoteDrag. While IsPlaying is true, Update advances nowTime, grows the
 * line's drawn end and scrolls everything by rootOffset so the head stays in place. Each note
 * passes through three stages: it is created at the line head at DisplayTime, handed to the judge
 * circle shortly before JudgeTime, and hidden after it is judged or at HideTime. Play stops
 * whenever the note at the judge circle reaches JudgeTime unjudged, and only matching press or
 * drag input given while stopped starts it again. Boom effects and judge labels are pooled and
 * recycled, and Destroy releases the lines and loaded assets.
 */
using System.Collections.Generic;
using UnityEngine;

using Dance;
using Dance.MusicTool;
using Vectrosity;
using Common;
using Common.Messenger;
using Modules.UI;
using JallaRa.Network.Utility;

/// <summary>
/// 新手引导 节奏编辑界面
/// </summary>
public class GuidTrackDanceNoteCtrl
{
    /// <summary>
    /// 加载资源的回调接口
    /// </summary>
    private System.Action loadAssetCallback;

    /// <summary>
    /// 线条的材质
    /// </summary>
    private MainImageAssetItem lineAsset1;
    /// <summary>
    /// Trail textures for long notes; GetLongLineTexture picks yellow for LongBoth, blue for Left
    /// and red otherwise.
    /// </summary>
    private MainImageAssetItem longLineAssetRed;
    private MainImageAssetItem longLineAssetBlue;
    private MainImageAssetItem longLineAssetYellow;

    /// <summary>
    /// 线条的贴图
    /// </summary>
    private Texture lineTx1;
    private Texture longLineTxRed;
    private Texture longLineTxBlue;
    private Texture longLineTxYellow;

    /// <summary>
    /// 画线相关节点
    /// </summary>
    private GameObject UILineRoot;
    /// <summary>
    /// Canvas and line camera come from the instantiated TrackLineRoot. Positions on the line are
    /// turned into lineCamera screen positions and then into uiCamera world positions, which places
    /// NGUI objects over the line.
    /// </summary>
    private Canvas vectorCanvas;
    private Camera lineCamera;
    private Camera uiCamera;
    /// <summary>
    /// 直线的线条
    /// </summary>
    private VectorLine curLine;

    /// <summary>
    /// 音符的预制等信息
    /// </summary>
    private GameObject prefabSingleObj;
    private GameObject prefabLongObj;
    private GameObject prefabSliderObj;
    private GameObject noteRoot;
    private GameObject judgeEffectRoot;
    /// <summary>
    /// Effect prefabs loaded in LoadAsset; each one counts toward the fifteen completions that
    /// OnLoadAssetComplete waits for.
    /// </summary>
    private EffectAssetItem boomBlueAsset;
    private EffectAssetItem boomYellowAsset;
    private EffectAssetItem boomGreenAsset;
    private EffectAssetItem boomRedAsset;
    private EffectAssetItem endBoomAsset;
    private EffectAssetItem holdBlueAsset;
    private EffectAssetItem holdYellowAsset;
    private EffectAssetItem holdRedAsset;
    private EffectAssetItem judgeCircleCommonAsset;
    private EffectAssetItem beginPointAsset;
    private EffectAssetItem prefabJudgeAsset;

    /// <summary>
    /// Single shared instances created inactive in InitData; the three hold objects are switched on
    /// one at a time through currentHoldObj.
    /// </summary>
    private GameObject judgeCircleObj, beginPointObj;
    private GameObject holdBlueObj, holdYellowObj, holdRedObj;
    /// <summary>
    /// Hold effect shown while a long note is held; Update keeps it on the judge circle and
    /// ClearCurrentHoldEffectObj turns it off.
    /// </summary>
    private GameObject currentHoldObj;
    private Transform trans_BeginPoint;
    /// <summary>
    /// Caches the transform on first access, so it must not be read before InitData has created
    /// beginPointObj.
    /// </summary>
    public Transform TransBeginPoint
    {
        get
        {
            if (trans_BeginPoint == null)
            {
                trans_BeginPoint = beginPointObj.transform;
            }
            return trans_BeginPoint;
        }
    }
    private Transform trans_JudgeCircle;
    /// <summary>
    /// Same lazy cache as TransBeginPoint; Update reads it to pin a held long note and its hold
    /// effect to the judge circle.
    /// </summary>
    public Transform TransJudgeCircle
    {
        get
        {
            if (trans_JudgeCircle == null)
            {
                trans_JudgeCircle = judgeCircleObj.transform;
            }
            return trans_JudgeCircle;
        }
    }
    /// <summary>
    /// Pool of judge-label objects, refilled by DisposeRank when their UI_Judge_Rank reports it has
    /// finished.
    /// </summary>
    private Queue<GameObject> rankObjQueue = new Queue<GameObject>();
    /// <summary>
    /// Pending boom effects in creation order. Every call here uses the same two-second lifetime,
    /// so the head of the queue always expires first, and Update only needs to check Peek.
    /// </summary>
    private Queue<TrackUIPools.BoomHideData> boomHideQueue = new Queue<TrackUIPools.BoomHideData>();
    /// <summary>
    /// Per-colour boom pools. CreateNoteBoom indexes this without checking the key, so the
    /// constructor adds all four colours.
    /// </summary>
    private Dictionary<TrackUIPools.eTrackBoomType, Queue<GameObject>> dicBoomPools = new Dictionary<TrackUIPools.eTrackBoomType, Queue<GameObject>>(DanceCommonDefine.TrackBoomEnumComparer);

    /// <summary>
    /// 一拍的时间
    /// </summary>
    private float oneBeatTime = 0.7f;
    /// <summary>
    /// Counts finished asset loads; OnLoadAssetComplete runs InitData when it reaches fifteen, the
    /// number of Load calls in LoadAsset.
    /// </summary>
    private int curLoadCount = 0;
    /// <summary>
    /// 测试 音乐的总拍数
    /// </summary>
    private int totalBeatCount = 32;

    /// <summary>
    /// Capacity given to the main line's point list; it also bounds the fade loop in Update.
    /// </summary>
    private int curLineMaxPoint = 0;
    /// <summary>
    /// Number of points from the start of the line that get the alpha ramp, taken from pointData at
    /// a path length of 200.
    /// </summary>
    private int curLineFadeIndex = 0;
    /// <summary>
    /// Lead time in seconds between a note appearing at the line head and reaching the judge
    /// circle: four beats, which is 2.8 s at 0.7 s per beat.
    /// </summary>
    private float AheadMoveTime = 0;
    /// <summary>
    /// 一条直线是总时间
    /// </summary>
    private float totalTime = 0;
    /// <summary>
    /// 所有的note
    /// </summary>
    private List<TrackNote> NoteList = new List<TrackNote>();
    /// <summary>
    /// 线图形数据
    /// </summary>
    private LinePointData pointData;
    /// <summary>
    /// Accumulated scroll added to every drawn point. It moves opposite to the head, so the head
    /// stays fixed on screen once play passes beginPoint.
    /// </summary>
    Vector2 rootOffset = Vector2.zero, tempOffset = Vector2.zero;

    /// <summary>
    /// Long notes whose second judge node has not been shown yet, in creation order;
    /// DisplaySecondLongNote takes the first one.
    /// </summary>
    private List<Modules.UI.UI_TrackNoteBase> longNoteList = new List<Modules.UI.UI_TrackNoteBase>();
    /// <summary>
    /// 已经显示的note队列
    /// </summary>
    private Queue<Modules.UI.UI_TrackNoteBase> displayNoteQueue = new Queue<Modules.UI.UI_TrackNoteBase>();
    /// <summary>
    /// 带方向的长note队列
    /// </summary>
    private Queue<LongNoteLine> longLineQueue = new Queue<LongNoteLine>();

    /// <summary>
    /// Trails that have been revealed. An entry stays in this list after it is turned off, and its
    /// Active flag stops further updates.
    /// </summary>
    private List<LongNoteLine> showLongLineList = new List<LongNoteLine>();
    /// <summary>
    /// Next trail waiting to be revealed; it is the head of longLineQueue, or null once the queue
    /// is empty.
    /// </summary>
    private LongNoteLine curLongLine;

    /// <summary>
    /// Note waiting to be created at the line head. A long note stays here until its second node is
    /// shown, which holds back every later note.
    /// </summary>
    private TrackNote curNoteData;

    /// <summary>
    /// 已经显示的note队列
    /// </summary>
    private Queue<Modules.UI.UI_TrackNoteBase> hideNoteQueue = new Queue<Modules.UI.UI_TrackNoteBase>();

    /// <summary>
    /// Earliest created note that has not yet reached the judge stage; later notes wait in
    /// displayNoteQueue.
    /// </summary>
    private Modules.UI.UI_TrackNoteBase curDispalyNote;
    /// <summary>
    /// Note at the judge circle, to which input and the pause rule apply; later notes wait in
    /// hideNoteQueue.
    /// </summary>
    private Modules.UI.UI_TrackNoteBase curHideNote;
    /// <summary>
    /// Last note created, exposed through TheNewNote.
    /// </summary>
    private Modules.UI.UI_TrackNoteBase theNewNote;
    public Modules.UI.UI_TrackNoteBase TheNewNote { get { return theNewNote; } }
    /// <summary>
    /// Gate for all motion in Update. It is cleared when a note reaches JudgeTime unjudged or a
    /// long hold is released, and set again by JudgeNotePress and JudgeNoteDrag.
    /// </summary>
    private bool isPlay = false;
    /// <summary>
    /// Seconds of play elapsed. It only advances while isPlay is true, so time spent paused does
    /// not use up chart time.
    /// </summary>
    private float nowTime = 0;
    /// <summary>
    /// linePercent from the last frame in which the scroll was recalculated; the difference between
    /// the two is the head movement added to rootOffset.
    /// </summary>
    private float lastRatio = 0;
    /// <summary>
    /// Fraction of the line covered in AheadMoveTime. With the defaults, 2.8 / 22.4 gives 0.125,
    /// and scrolling starts only once linePercent passes it.
    /// </summary>
    private float beginPoint = 0;

    /// <summary>
    /// Reused reference to curLine.points2, so it can be passed by ref to SetPoints each frame.
    /// </summary>
    private List<Vector2> tempRefList = null;
    /// <summary>
    /// Hold-tick count already reported for the current long note; reset to 0 when a new note
    /// reaches the judge stage.
    /// </summary>
    private int tempHoldNumb;

    /// <summary>
    /// Only stores the roots and prefabs and prepares the boom pools; nothing can be drawn until
    /// LoadAsset has completed.
    /// </summary>
    public GuidTrackDanceNoteCtrl(GameObject _noteRoot, GameObject _judgeRoot,
        GameObject _singleObj, GameObject _longObj, GameObject _sliderObj)
    {
        noteRoot = _noteRoot;
        judgeEffectRoot = _judgeRoot;
        prefabSingleObj = _singleObj;
        prefabLongObj = _longObj;
        prefabSliderObj = _sliderObj;

        dicBoomPools.Add(TrackUIPools.eTrackBoomType.Blue, new Queue<GameObject>());
        dicBoomPools.Add(TrackUIPools.eTrackBoomType.Yellow, new Queue<GameObject>());
        dicBoomPools.Add(TrackUIPools.eTrackBoomType.Green, new Queue<GameObject>());
        dicBoomPools.Add(TrackUIPools.eTrackBoomType.Red, new Queue<GameObject>());
    }   

    #region 相关资源加载
    /// <summary>
    /// Instantiates the line root at once, then starts fifteen asynchronous loads that all report
    /// to OnLoadAssetComplete. The callback runs only after InitData, once every load has reported.
    /// </summary>
    public void LoadAsset(System.Action callback)
    {
        curLoadCount = 0;

        UILineRoot = GameObject.Instantiate<GameObject>(CSingleton<LoadLocalBundle>.Singleton.LoadBundle<GameObject>("tracklineroot.u", "TrackLineRoot"));
        vectorCanvas = UILineRoot.transform.Find("Canvas").GetComponent<Canvas>();
        lineCamera = UILineRoot.transform.Find("TrackUICamera").GetComponent<Camera>();
        CSingleton<LoadLocalBundle>.Singleton.UnLoad("tracklineroot.u", false);

        // Captured here so that every later screen-to-world conversion uses NGUI's main UI camera.
        uiCamera = UICamera.mainCamera;

        loadAssetCallback = callback;
        lineAsset1 = new MainImageAssetItem("TrackLine", "TrackLine_1", true, false);
        lineAsset1.Load(OnLoadAssetComplete);

        longLineAssetRed = new MainImageAssetItem("TrackLine", "TrackLongLine_Red", true, false);
        longLineAssetRed.Load(OnLoadAssetComplete);

        longLineAssetBlue = new MainImageAssetItem("TrackLine", "TrackLongLine_Blue", true, false);
        longLineAssetBlue.Load(OnLoadAssetComplete);

        longLineAssetYellow = new MainImageAssetItem("TrackLine", "TrackLongLine_Yellow", true, false);
        longLineAssetYellow.Load(OnLoadAssetComplete);

        {
            boomBlueAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Boom_Blue");
            boomBlueAsset.Load(OnLoadAssetComplete);

            boomYellowAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Boom_Gold");
            boomYellowAsset.Load(OnLoadAssetComplete);

            boomGreenAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Boom_Green");
            boomGreenAsset.Load(OnLoadAssetComplete);

            boomRedAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Boom_Red");
            boomRedAsset.Load(OnLoadAssetComplete);

            endBoomAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Quan_Boom");
            endBoomAsset.Load(OnLoadAssetComplete);

            holdBlueAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Hold_Blue");
            holdBlueAsset.Load(OnLoadAssetComplete);
            holdYellowAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Hold_Yellow");
            holdYellowAsset.Load(OnLoadAssetComplete);
            holdRedAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Hold_Red");
            holdRedAsset.Load(OnLoadAssetComplete);
            judgeCircleCommonAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Common");//头部判定接线圈

            judgeCircleCommonAsset.Load(OnLoadAssetComplete);

            beginPointAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GJ_Note_Point");//走线起点
            beginPointAsset.Load(OnLoadAssetComplete);

            prefabJudgeAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Perfect");//判定
            prefabJudgeAsset.Load(OnLoadAssetComplete);
        }
    }

    private void OnLoadAssetComplete()
    {
        curLoadCount++;
        // InitData reads every asset's Prefab or TexObject, so it can only run after the last
        // completion; the caller's callback follows so it sees fully built state.
        if (curLoadCount == 15)
        {
            //添加完成后记得回调
            InitData();

            if (loadAssetCallback != null)
            {
                loadAssetCallback();
            }
        }
    }
    #endregion

    #region 测试用 硬编码 初始化数据
    /// <summary>
    /// 实际是 ---获取长按线
    /// </summary>
    /// <param name="channel"></param>
    /// <param name="dir"></param>
    /// <returns></returns>
    private Texture GetLongLineTexture(eTrackChannelType channel, eTrackDirection dir)
    {
        // LongBoth is tested before direction, so it is yellow whatever its Direction holds; any
        // direction other than Left, Right included, gets red.
        if (channel == eTrackChannelType.LongBoth)
        {
            return longLineTxYellow;
        }
        else if (dir == eTrackDirection.Left)
        {
            return longLineTxBlue;
        }
        return longLineTxRed;
    }

    /// <summary>
    /// 初始化 硬编码的数据
    /// </summary>
    private void InitData()
    {
        // Effect objects are created inactive under noteRoot and switched on by Update or
        // JudgeNotePress when first needed.
        judgeCircleObj = NGUITools.AddChild(noteRoot, judgeCircleCommonAsset.Prefab as GameObject);
        judgeCircleObj.AddComponent<UIParticlesEffectAutoSort>();
        judgeCircleObj.SetActive(false);
        
        beginPointObj = NGUITools.AddChild(noteRoot, beginPointAsset.Prefab as GameObject);
        beginPointObj.AddComponent<UIParticlesEffectAutoSort>();
        beginPointObj.SetActive(false);

        holdBlueObj = NGUITools.AddChild(noteRoot, holdBlueAsset.Prefab as GameObject);
        holdBlueObj.AddComponent<UIParticlesEffectAutoSort>();
        holdBlueObj.SetActive(false);
        holdYellowObj = NGUITools.AddChild(noteRoot, holdYellowAsset.Prefab as GameObject);
        holdYellowObj.AddComponent<UIParticlesEffectAutoSort>();
        holdYellowObj.SetActive(false);
        holdRedObj = NGUITools.AddChild(noteRoot, holdRedAsset.Prefab as GameObject);
        holdRedObj.AddComponent<UIParticlesEffectAutoSort>();
        holdRedObj.SetActive(false);

        lineTx1 = lineAsset1.TexObject;

        longLineTxRed = longLineAssetRed.TexObject;
        longLineTxBlue = longLineAssetBlue.TexObject;
        longLineTxYellow = longLineAssetYellow.TexObject;

        // 音乐的总拍数
        AheadMoveTime = oneBeatTime * 4;//提前量 
        // With the defaults, 32 beats of 0.7 s give a 22.4 s line, and the whole path is covered
        // in that time.
        totalTime = totalBeatCount * oneBeatTime;
        // Clamp01 keeps the fraction within 0..1 even if the lead time were longer than the whole
        // line.
        beginPoint = Mathf.Clamp01(AheadMoveTime / totalTime);

        List<Vector2> tempPointList = new List<Vector2>();
        RectTransform rect = vectorCanvas.GetComponent<RectTransform>();
        // The path starts at the canvas centre and runs 5000 units to the right, making a straight
        // horizontal track.
        Vector2 startPoint = new Vector2(rect.sizeDelta.x * 0.5f, rect.sizeDelta.y * 0.5f);
        tempPointList.Add(startPoint);
        tempPointList.Add(startPoint + new Vector2(5000, 0));

        pointData = new LinePointData();
        pointData.PointList = tempPointList;
        pointData.ResetPoint(1);

        // --------注意，顶点数一定要写对，不然会报错------------
        curLineMaxPoint = 1201;
        //第一条播放的线
        curLine = new VectorLine("DisplayLine", new List<Vector2>(curLineMaxPoint), 
            lineTx1, 42, LineType.Continuous, Joins.Weld);
        // Lines are drawn on the root's own canvas and reset to its origin, so point coordinates
        // map straight to canvas space plus rootOffset.
        curLine.SetCanvas(vectorCanvas);
        curLine.rectTransform.localPosition = Vector3.zero;
        curLine.rectTransform.anchoredPosition = Vector3.zero;
        curLine.rectTransform.localScale = Vector3.one;
        curLine.drawDepth = 1;
        
        // Weld distance is the square root of twice the 42-unit width, about 9.17.
        curLine.maxWeldDistance = Mathf.Sqrt(84);

        List<Vector2> curPointList = curLine.points2;
        // Fills the line's point list from pointData with no scroll applied; Update later calls
        // SetPoints again with the current drawn end and rootOffset.
        pointData.SetPoints(ref curPointList, 0, rootOffset);
        //---------------------------------------------
        //线的渐变
        curLineFadeIndex = 0;
        Color32 newColor = new Color32(255, 255, 255, 255);
        // The returned index marks where a length of 200 falls on the path; the points before it
        // fade in.
        pointData.GetPoint(200, out curLineFadeIndex);
        for (int i = 0; i < curLineFadeIndex; i++)
        {
            // Alpha rises linearly with the index. If curLineFadeIndex were 100, point 50 gets
            // Lerp(0,255,0.5) = 127.5, cast to 127, and point 0 is fully transparent.
            newColor.a = (byte)Mathf.Lerp(0, 255, i*1f/ curLineFadeIndex);
            curLine.SetColor(newColor, i);
        }

        //--------------------------------------------
        NoteList.Add(new TrackNote()
        {
            Channel = eTrackChannelType.Single,//音符类型为 单个砸块
            Direction = eTrackDirection.Left,//方向
            Beat = 6,
            JudgeTime = 6 * oneBeatTime,
            DisplayTime = 6* oneBeatTime - AheadMoveTime,
            HideTime = 6 * oneBeatTime+ oneBeatTime * 0.25f
        });
        NoteList.Add(new TrackNote()
        {
            Channel = eTrackChannelType.Single,//音符类型为 单个砸块
            Direction = eTrackDirection.Right,//方向
            Beat = 8,
            JudgeTime = 8 * oneBeatTime,
            DisplayTime = 8 * oneBeatTime - AheadMoveTime,
            HideTime = 8 * oneBeatTime + oneBeatTime * 0.25f
        });
        // No Direction is set for this note, so it keeps the TrackNote default.
        NoteList.Add(new TrackNote()
        {
            Channel = eTrackChannelType.Both,
            Beat = 10,
            JudgeTime = 10 * oneBeatTime,
            DisplayTime = 10 * oneBeatTime - AheadMoveTime,
            HideTime = 10 * oneBeatTime + oneBeatTime * 0.25f
        });//双指


        // Created from prefabSliderObj. JudgeNotePress skips notes whose NoteType is Slider and
        // leaves them to JudgeNoteDrag.
        NoteList.Add(new TrackNote()
        {
            Channel = eTrackChannelType.Slider,
            Direction = eTrackDirection.Up,//方向
            Beat = 12,
            JudgeTime = 12 * oneBeatTime,
            DisplayTime = 12 * oneBeatTime - AheadMoveTime,
            HideTime = 12 * oneBeatTime + oneBeatTime * 0.25f
        });//上滑

        //--------------长按块----------------
        NoteList.Add(new TrackNote()
        {
            Channel = eTrackChannelType.LongSingle,
            Direction = eTrackDirection.Left,//方向
            Beat = 14,
            JudgeTime = 14 * oneBeatTime,
            DisplayTime = 14 * oneBeatTime - AheadMoveTime,
            Duration = 4,
            secondJudgeTime = 14 * oneBeatTime + 4 * oneBeatTime,//后面的判定节点
            HideTime = 14 * oneBeatTime + 4 * oneBeatTime+ oneBeatTime * 0.25f
        });
        NoteList.Add(new TrackNote()
        {
            Channel = eTrackChannelType.LongSingle,
            Direction = eTrackDirection.Right,//方向
            Beat = 20,
            JudgeTime = 20 * oneBeatTime,
            DisplayTime = 20 * oneBeatTime - AheadMoveTime,
            Duration = 4,
            secondJudgeTime = 20 * oneBeatTime + 4 * oneBeatTime,//后面的判定节点

            HideTime = 20 * oneBeatTime + 4 * oneBeatTime + oneBeatTime * 0.25f
        });
        

        // This LongBoth note ends at beat 30, two beats before the end of the 32-beat line.
        NoteList.Add(new TrackNote()
        {
            Channel = eTrackChannelType.LongBoth,
            Beat = 26,
            JudgeTime = 26 * oneBeatTime,
            DisplayTime = 26 * oneBeatTime - AheadMoveTime,
            Duration = 4,
            secondJudgeTime = 26 * oneBeatTime + 4 * oneBeatTime,//后面的判定节点

            HideTime = 26 * oneBeatTime + 4 * oneBeatTime + oneBeatTime * 0.25f
        });
        //----------------------------

        GetNextNote();

        // Path units per second. Dividing the total path length by the 22.4 s duration lets a time
        // be turned into a distance along the path.
        float pointLength = (pointData.GetLength() / (totalBeatCount * oneBeatTime));
        for (int i = 0; i < NoteList.Count; i++)
        {
            if (NoteList[i].IsLong())
            {
                // The trail covers where the head travels between the note's appearance and its
                // second node's appearance: for the beat-14 note, 7.0 s to 9.8 s.
                float bT = NoteList[i].DisplayTime;
                float eT = NoteList[i].DisplayTime + NoteList[i].Duration * oneBeatTime;
                int bIndex = 0, eIndex = 0;
                pointData.GetPoint(bT * pointLength, out bIndex);
                pointData.GetPoint(eT * pointLength, out eIndex);
            
                LongNoteLine line = new LongNoteLine();                
                List<Vector2> tempPntList = new List<Vector2>();                
                // The trail holds its own copy of that slice of path points; BeginIndex records
                // its offset so Update can add rootOffset to each point.
                tempPntList.AddRange(pointData.PointList.GetRange(bIndex, eIndex - bIndex));
                line.Line = new VectorLine("LongLine_" + i.ToString(), tempPntList, GetLongLineTexture(NoteList[i].Channel, NoteList[i].Direction), 60, LineType.Continuous, Joins.Weld);
                line.Line.SetCanvas(vectorCanvas);
                line.Line.rectTransform.localPosition = Vector3.zero;
                line.Line.rectTransform.anchoredPosition = Vector3.zero;
                line.Line.rectTransform.localScale = Vector3.one;
                line.Line.drawDepth = 2; 
                line.Line.continuousTexture = true;

                line.Line.textureScale = 1f;
                // Square root of twice the 60-unit width, about 10.95.
                line.Line.maxWeldDistance = Mathf.Sqrt(120);//长线选择大一些的值
                line.BeginIndex = bIndex;
                line.EndIndex = eIndex;

                longLineQueue.Enqueue(line);
                // Drawn once with an empty range, so the line exists but shows nothing until
                // Update reveals it.
                line.Line.drawStart = 0;
                line.Line.drawEnd = 0;
                line.Line.Draw();
            }
        }
        if (longLineQueue.Count > 0)
        {
            // Trails are revealed in queue order, so only the head is watched.
            curLongLine = longLineQueue.Peek();
        }

        // The main line also starts empty; Update extends drawEnd from here.
        curLine.drawStart = 0;
        curLine.drawEnd = 0;
        curLine.Draw();//第一次画一下
    }

    /// <summary>
    /// 获取 下一个 note
    /// </summary>
    private void GetNextNote()
    {
        // Does nothing when the list is empty, so curNoteData stays on the last note. That note's
        // isShow is already true, so no further note is created.
        if (NoteList.Count > 0)
        {
            curNoteData = NoteList[0];
            NoteList.RemoveAt(0);
        }
    }
    #endregion

    #region 主update里面 需要调用的
    public bool IsPlaying { get { return isPlay; } set { isPlay = value; } }

    /// <summary>
    /// Fractional beats elapsed; at nowTime 4.2 it reads 6, the first note's beat.
    /// </summary>
    public float CurrentBeatIndex { get { return (nowTime / oneBeatTime); } }

    /// <summary>
    /// Takes a screen position despite the parameter name and converts it with the UI camera; it
    /// activates the circle on first use.
    /// </summary>
    void RefreshJudgeCirclePos(Vector3 _worldPos)
    {
        if (judgeCircleObj.activeSelf == false)
        {
            judgeCircleObj.SetActive(true);
        }

        TransJudgeCircle.position = uiCamera.ScreenToWorldPoint(_worldPos);
    }

    private void ClearCurrentHoldEffectObj()
    {
        if (currentHoldObj != null)
        {
            currentHoldObj.SetActive(false);
            currentHoldObj = null;
        }
    }

    /// <summary>
    /// Must be called every frame. The timed boom recycling at the end runs even while paused,
    /// because it uses Time.time rather than nowTime.
    /// </summary>
    public void Update()
    {
        if (IsPlaying)
        {
            nowTime += Time.deltaTime;
            // Fraction of the line done. Mathf.Lerp clamps its t, so drawEndIndex stays between 0
            // and PointCount even past the end; at 11.2 s linePercent is 0.5 and half the points
            // are drawn.
            float linePercent = (nowTime / totalTime);

            int drawEndIndex = (int)Mathf.Lerp(0, pointData.PointCount * 1f, linePercent);
            curLine.drawEnd = drawEndIndex;

            if(lastRatio!= linePercent)//兼容类型，为了防止取不到点,自减/自增时需要做判断
            {
                if (linePercent > beginPoint)
                {
                    // Subtracting the head's movement since the last recalculation holds the head
                    // at a fixed screen spot: if the head moved 10 units right, everything shifts
                    // 10 left.
                    rootOffset -= (pointData.GetPoint01(linePercent) - pointData.GetPoint01(lastRatio));
                    //先修改相机位置, 把点设置该到指定点上

                    Messenger<Vector3>.Broadcast("OnRefreshCameraLinePos", rootOffset);

                    // The circle sits at linePercent minus beginPoint, where the head was
                    // AheadMoveTime ago. A note created at the head at DisplayTime therefore
                    // reaches the circle 2.8 s later, at its JudgeTime.
                    RefreshJudgeCirclePos(lineCamera.WorldToScreenPoint(curLine.rectTransform.TransformPoint(pointData.GetPoint01(linePercent - beginPoint) + rootOffset)));

                    // Revealed trails hold copied points, so they are shifted by the same offset
                    // to move with the main line.
                    for (int i = 0; i < showLongLineList.Count; i++)
                    {
                        if (showLongLineList[i].Active == true)
                        {
                            for (int k = 0; k < showLongLineList[i].Line.points2.Count; k++)
                            {
                                showLongLineList[i].Line.points2[k] = pointData.PointList[showLongLineList[i].BeginIndex + k] + rootOffset;
                            }
                        }
                    }
                }
                lastRatio = linePercent;
            }

            if (beginPointObj.activeSelf == false)
            {
                beginPointObj.SetActive(true);
            }
            // The start marker follows the head, converted from line-camera space to UI-camera
            // space; once scrolling begins it stays at a fixed spot.
            TransBeginPoint.position = uiCamera.ScreenToWorldPoint(lineCamera.WorldToScreenPoint(curLine.rectTransform.TransformPoint(pointData.GetPoint01(linePercent) + rootOffset)));
            bool isAutoDispose = false;

            // Only one note, curNoteData, is checked each frame, so at most one note is created
            // per frame.
            if (curNoteData != null && nowTime >= curNoteData.DisplayTime)//显示时间
            {
                if (curNoteData.isShow == false)
                {
                    //第一次开始显示线                    
                    curNoteData.isShow = true;

                    // The note is created at the head's current position, which the judge circle
                    // reaches after AheadMoveTime.
                    CreateNote(curNoteData, lineCamera.WorldToScreenPoint(curLine.rectTransform.TransformPoint(pointData.GetPoint01(linePercent) + rootOffset)));

                    // Single, both and slider notes release curNoteData at once; a long note is
                    // kept so its second node can be shown later.
                    isAutoDispose = !curNoteData.IsLong();
                }
                else
                {
                    if (curNoteData.IsLong() && nowTime >= curNoteData.DisplayTime + curNoteData.Duration * oneBeatTime)
                    {
                        // Path fraction where the head was when the second node's time arrived:
                        // for the beat-14 note, (7.0 + 2.8) / 22.4 = 0.4375.
                        float durPercent = (curNoteData.DisplayTime + curNoteData.Duration * oneBeatTime) / totalTime;

                        DisplaySecondLongNote(uiCamera.ScreenToWorldPoint(lineCamera.WorldToScreenPoint(curLine.rectTransform.TransformPoint(pointData.GetPoint01(durPercent) + rootOffset))));
                        isAutoDispose = true;
                    }
                }
                if (isAutoDispose == true)
                {
                    GetNextNote();
                }
            }

            //----------------------长按线的显示-------------
            if (curLongLine != null)
            {
                // Once IsInRange reports the queued trail within 0..drawEndIndex, it is revealed;
                // its copied points get the current offset first so it appears in place.
                if (curLongLine.IsInRange(0, drawEndIndex))//已经大于指定起点
                {
                    showLongLineList.Add(curLongLine);

                    for (int i = 0; i < curLongLine.Line.points2.Count; i++)
                    {
                        //加上偏移量
                        curLongLine.Line.points2[i] = pointData.PointList[curLongLine.BeginIndex + i] + rootOffset;
                    }

                    curLongLine.Active = true;
                    curLongLine = null;

                    // Dequeue removes the same entry whose Peek set curLongLine; the next trail is
                    // peeked only if any remain.
                    longLineQueue.Dequeue();
                    if (longLineQueue.Count > 0)
                    {
                        curLongLine = longLineQueue.Peek();
                    }
                }
            }

            tempRefList = curLine.points2;
            // Rewrites the main line's points up to the drawn end with the current offset, so the
            // whole visible path scrolls.
            pointData.SetPoints(ref tempRefList, drawEndIndex, rootOffset);
            if (curLine.drawStart > 1)//当前开始点索引，如果大于一，开始渐变（注意是调用两次，进行渐变）
            {
                Color32 newColor = new Color32(255, 255, 255, 255);
                for (int i = 0; i < curLineFadeIndex; i++)
                {
                    if (curLine.drawStart + i < curLineMaxPoint)
                    {
                        newColor.a = (byte)Mathf.Lerp(0, 255, i * 1f / curLineFadeIndex);
                        curLine.SetColor(newColor, curLine.drawStart + i);
                    }
                }
            }
            curLine.Draw();

            //---------------------- 长按线的消失和渐变 -------------
            int endIndex = (int)Mathf.Lerp(0, pointData.PointCount * 1f, linePercent - beginPoint);
            // endIndex is the path index at the judge circle, and a trail is shown only between it
            // and the head. With BeginIndex 300 and endIndex 350, drawStart is 50, trimming the
            // part already behind the circle.
            for (int i = 0; i < showLongLineList.Count; i++)
            {
                if (showLongLineList[i].Active == true
                    && (showLongLineList[i].IsInRange(endIndex, drawEndIndex) == false))
                {
                    //超出屏幕
                    showLongLineList[i].Active = false;
                    // Turning the VectorLine off hides it for good; Active set to false stops any
                    // later redraw, though the entry stays in the list.
                    showLongLineList[i].Line.active = false;//相当与直接销毁
                }

                //---------------锥形渐变--------------
                if (showLongLineList[i].Active)
                {
                    showLongLineList[i].Line.drawStart = Mathf.Max(0, endIndex - showLongLineList[i].BeginIndex);
                    // drawEnd is capped at the trail's last copied point, so the head cannot draw
                    // past the end of the trail.
                    showLongLineList[i].Line.drawEnd = Mathf.Min(showLongLineList[i].Line.points2.Count - 1, drawEndIndex - showLongLineList[i].BeginIndex);
                    showLongLineList[i].Line.Draw();

                }
            }
            //--------------------------------------------

            //---------------------------- 走到判定节点的时候--根据beat值修改----
            if (curDispalyNote != null && !curDispalyNote.isShowCircle && nowTime >= (curDispalyNote.noteData.JudgeTime - curDispalyNote.tDuration))
            {
                //当前面板上开启判定节点动画 缩小
                curDispalyNote.ShowCircleAnim();
                // The note moves from the display stage to the judge stage. curHideNote takes it
                // directly only when no note is being judged; otherwise it waits its turn in
                // hideNoteQueue.
                hideNoteQueue.Enqueue(curDispalyNote);
                if (curHideNote == null)
                {
                    curHideNote = hideNoteQueue.Dequeue();
                    tempHoldNumb = 0;
                }

                curDispalyNote = null;
                if (displayNoteQueue.Count > 0)
                {
                    curDispalyNote = displayNoteQueue.Dequeue();
                }
            }

            //--------------------------------------------
            //---------------------------- 销毁 节点的时候--根据beat值修改----
            if (curHideNote != null)
            {
                //--拍点位置没有被判定--过去暂停游戏--需求修改
                if ((!curHideNote.noteData.isJudgeEnd) && nowTime >= curHideNote.noteData.JudgeTime)
                {
                    // Pauses play when the note at the circle reaches JudgeTime without a hit;
                    // nothing moves until JudgeNotePress or JudgeNoteDrag resumes.
                    IsPlaying = false;
                }
                //--------------判定线超过之后 (自动隐藏)--------------
                if (curHideNote.NoteType == TrackUINoteType.Long)
                {
                    // The second node's circle animation starts tDuration before secondJudgeTime,
                    // in the same way as the first node.
                    if (!curHideNote.secondNote.isShowCircle && nowTime >= (curHideNote.noteData.secondJudgeTime - curHideNote.tDuration))
                    {
                        //当前面板上开启判定节点动画 缩小
                        curHideNote.secondNote.ShowCircleAnim();
                    }

                    //长按
                    if (nowTime >= curHideNote.noteData.JudgeTime && nowTime <= curHideNote.noteData.secondJudgeTime)
                    {
                        // While the note is held between its two judge times, the note and the
                        // hold effect are pinned to the judge circle.
                        curHideNote.rootTransform.position = TransJudgeCircle.position;
                        if (currentHoldObj != null)
                        {
                            currentHoldObj.transform.position = TransJudgeCircle.position;
                        }
                        // Counts whole intervals of LongCalculateInterval/4 beats since JudgeTime.
                        // Each time the count changes, the combo is set to it and another judge
                        // label appears.
                        int holdNumb = Mathf.FloorToInt((nowTime - curHideNote.noteData.JudgeTime) / (oneBeatTime * (TrackNote.LongCalculateInterval / 4f)));
                        if (tempHoldNumb != holdNumb)
                        {
                            tempHoldNumb = holdNumb;
                            curHideNote.noteData.LongNoteCenterCombo = holdNumb;

                            CreateJudgeEffect(curHideNote.rootTransform.position);
                        }
                    }


                    //--------判定结束-------
                    if (!curHideNote.noteData.isJudgeSecond && nowTime >= (curHideNote.noteData.secondJudgeTime))
                    {
                        // At secondJudgeTime the second node is marked as hit automatically and
                        // the hold effect ends.
                        curHideNote.noteData.isJudgeSecond = true;
                        curHideNote.noteData.isHitSecond = true;//自动结束 

                        //---清除长按时候  的特效
                        ClearCurrentHoldEffectObj();

                    }


                    // Right after the automatic second judgement this is true in the same frame,
                    // so the note bursts, plays the end sound because isHitSecond is set, and
                    // leaves the judge stage; HideTime is a second way out.
                    if (nowTime >= curHideNote.noteData.HideTime || ((nowTime >= curHideNote.noteData.secondJudgeTime) && (curHideNote.noteData.isJudgeSecond)))
                    {
                        CreateJudgeEffect(curHideNote.rootTransform.position);


                        // Colour follows the same rule as JudgeNotePress: yellow for IsBoth, red
                        // for Right, blue otherwise.
                        TrackUIPools.eTrackBoomType boomType = TrackUIPools.eTrackBoomType.Blue;
                        if (curHideNote.noteData.IsBoth())
                        {
                            boomType = TrackUIPools.eTrackBoomType.Yellow;
                        }
                        else if (curHideNote.noteData.Direction == eTrackDirection.Right)
                        {
                            boomType = TrackUIPools.eTrackBoomType.Red;
                        }
                        //剩余的需要自动爆炸开
                        CreateNoteBoom(boomType, curHideNote.rootTransform.position, 2f);

                        PlayHitAudio(curHideNote, false);

                        curHideNote.ClearlongEffAudio();

                        GetNextHideNote();
                    }
                }
                else
                {
                    // Non-long notes leave here only if input has not already removed them; a hit
                    // calls GetNextHideNote directly.
                    if (nowTime >= curHideNote.noteData.HideTime)
                    {
                        CreateJudgeEffect(curHideNote.rootTransform.position);
                        GetNextHideNote();
                    }
                }

            }
            //--------------------------------------------
        }
        //--------------炸块队列的消失时间自动消失-------
        if (boomHideQueue.Count > 0 && Time.time >= boomHideQueue.Peek().HideTime)
        {
            // Recycles at most one boom per frame.
            RecycleBoomObj(boomHideQueue.Dequeue());
        }
        //------------------------------------------------
    }

    /// <summary>
    /// Hides the finished note object rather than pooling it and promotes the next queued note.
    /// tempHoldNumb is reset only for long notes, the only ones that read it.
    /// </summary>
    private void GetNextHideNote()
    {
        curHideNote.cachedGameObject.SetActive(false);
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
    /// Chooses a prefab by note kind, testing long first, then slider, with every other channel
    /// using the single prefab; each note is a new child of noteRoot.
    /// </summary>
    private Modules.UI.UI_TrackNoteBase GetTrackNoteBase(TrackNote _note)
    {
        Modules.UI.UI_TrackNoteBase baseItem = null;

        if (_note.IsLong())
        {
            baseItem = NGUITools.AddChild(noteRoot, prefabLongObj).GetComponent<Modules.UI.UI_TrackNoteBase>();
        }
        else if (_note.Channel == eTrackChannelType.Slider)
        {
            baseItem = NGUITools.AddChild(noteRoot, prefabSliderObj).GetComponent<Modules.UI.UI_TrackNoteBase>();
        }
        else
        {
            baseItem = NGUITools.AddChild(noteRoot, prefabSingleObj).GetComponent<Modules.UI.UI_TrackNoteBase>();
        }
        return baseItem;
    }

    /// <summary>
    /// _worldPos is a line-camera screen position, converted here with the UI camera.
    /// </summary>
    private void CreateNote(TrackNote _note, Vector3 _worldPos)
    {
        Modules.UI.UI_TrackNoteBase baseItem = GetTrackNoteBase(_note);
        //注意坐标
        baseItem.rootTransform.position = uiCamera.ScreenToWorldPoint(_worldPos);
        baseItem.StartJudge(_note, 1.5f, false);
        baseItem.cachedGameObject.SetActive(true);
        displayNoteQueue.Enqueue(baseItem);
        // If no note is waiting for the judge stage, the new note becomes curDispalyNote at once;
        // otherwise it queues behind earlier notes.
        if (curDispalyNote == null)
        {
            curDispalyNote = displayNoteQueue.Dequeue();
        }
        if (_note.IsLong())
        {
            longNoteList.Add(baseItem);
        }

        theNewNote = baseItem;
    }

    /// <summary>
    /// Long notes get their second node in creation order. This matches curNoteData order because a
    /// long note blocks later notes until this call.
    /// </summary>
    private void DisplaySecondLongNote(Vector3 pos)
    {
        if (longNoteList.Count > 0)
        {
            longNoteList[0].DisplayScenondNote(pos, 1.5f, false);
            longNoteList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Reuses a pooled label when one exists; a new one gets a UI_Judge_Rank set to Perfect and the
    /// same return callback.
    /// </summary>
    private void CreateJudgeEffect(Vector3 worldPos)
    {
        UI_Judge_Rank frank = null;

        if (rankObjQueue.Count > 0)
        {
            GameObject rankObj = rankObjQueue.Dequeue();
            rankObj.transform.position = worldPos;
            frank = rankObj.GetComponent<UI_Judge_Rank>();
            frank.finishCallback = DisposeRank;
        }
        else
        {
            GameObject rankObj = NGUITools.AddChild(judgeEffectRoot, prefabJudgeAsset.Prefab as GameObject);
            // Removes the last seven characters, the length of the "(Clone)" suffix Unity adds to
            // instantiated objects.
            rankObj.name = rankObj.name.Substring(0, rankObj.name.Length - 7);
            rankObj.transform.position = worldPos;
            frank = rankObj.AddComponent<UI_Judge_Rank>();
            rankObj.AddComponent<UIParticlesEffectAutoSort>();

            {
                frank.Rank = eNoteJudgeLevel.Perfect;
                frank.finishCallback = DisposeRank;
            }
        }
        frank.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns a finished label to the pool unless the dance module reports that the dance has
    /// ended, in which case the label is left as it is.
    /// </summary>
    private void DisposeRank(UI_Judge_Rank uiRank)
    {
        if (!AppInterface.DanceModule.IsDanceEnd)
        {
            uiRank.gameObject.SetActive(false);
            rankObjQueue.Enqueue(uiRank.gameObject);
        }
    }

    /// <summary>
    /// Takes a pooled object of the same colour or instantiates the matching prefab, then schedules
    /// its return hideTime seconds later, measured in Time.time.
    /// </summary>
    private void CreateNoteBoom(TrackUIPools.eTrackBoomType boomType, Vector3 worldPos, float hideTime)
    {
        GameObject boomObj = null;

        if (dicBoomPools[boomType].Count > 0)
        {
            boomObj = dicBoomPools[boomType].Dequeue();
        }
        else
        {
            switch (boomType)
            {
                case TrackUIPools.eTrackBoomType.Blue:
                    boomObj = NGUITools.AddChild(noteRoot, boomBlueAsset.Prefab as GameObject);
                    break;
                case TrackUIPools.eTrackBoomType.Yellow:
                    boomObj = NGUITools.AddChild(noteRoot, boomYellowAsset.Prefab as GameObject);
                    break;
                case TrackUIPools.eTrackBoomType.Green:
                    boomObj = NGUITools.AddChild(noteRoot, boomGreenAsset.Prefab as GameObject);
                    break;
                case TrackUIPools.eTrackBoomType.Red:
                    boomObj = NGUITools.AddChild(noteRoot, boomRedAsset.Prefab as GameObject);
                    break;
            }
        }
        boomObj.SetActive(true);
        boomObj.transform.position = worldPos;

        TrackUIPools.BoomHideData hideData = new TrackUIPools.BoomHideData();
        hideData.HideTime = Time.time + hideTime;
        hideData.BoomObj = boomObj;
        hideData.BoomType = boomType;
        boomHideQueue.Enqueue(hideData);
    }

    /// <summary>
    /// Returns the object to the pool of the colour recorded in its BoomHideData.
    /// </summary>
    private void RecycleBoomObj(TrackUIPools.BoomHideData data)
    {
        data.BoomObj.SetActive(false);
        dicBoomPools[data.BoomType].Enqueue(data.BoomObj);
    }

    #endregion

    #region 按键判定
    /// <summary>
    /// Presses count only while play is paused, and releases only while it runs; slider notes are
    /// ignored here.
    /// </summary>
    public void JudgeNotePress(eTrackDirection dir, bool press, bool isBoth)
    {
        if (curHideNote != null && curHideNote.NoteType != TrackUINoteType.Slider)
        {
            if (press && (!IsPlaying))//手指按下
            {
                // A two-finger note rejects single presses, and for such a note isFlag is then
                // always true; other notes need dir to match their Direction.
                if (curHideNote.noteData.IsBoth() && (!isBoth))//必须双指同时按下
                {
                    return;
                }
                bool isFlag = false;
                isFlag = curHideNote.noteData.IsBoth() && isBoth;
                isFlag = isFlag ? isFlag : ((dir == curHideNote.noteData.Direction) ? true : false);
                if (isFlag)
                {
                    // First press on an unjudged note: mark it judged, burst, play the sound, show
                    // the label, then resume.
                    if (!curHideNote.noteData.isJudgeEnd)
                    {
                        
                        curHideNote.noteData.isJudgeEnd = true;

                        TrackUIPools.eTrackBoomType boomType = TrackUIPools.eTrackBoomType.Blue;
                        if (curHideNote.noteData.IsBoth())
                        {
                            boomType = TrackUIPools.eTrackBoomType.Yellow;
                        }
                        else if (dir == eTrackDirection.Right)
                        {
                            boomType = TrackUIPools.eTrackBoomType.Red;
                        }
                        //播放炸块
                        CreateNoteBoom(boomType, curHideNote.rootTransform.position, 2f);

                        PlayHitAudio(curHideNote, false);

                        CreateJudgeEffect(curHideNote.rootTransform.position);
                        // A long note stays at the circle and starts its colour's hold effect; any
                        // other note leaves the judge stage immediately.
                        if (curHideNote.noteData.IsLong())//长按
                        {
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
                            GetNextHideNote();
                        }
                        IsPlaying = true;
                    }
                    else
                    {
                        // Pressing a long note that was judged once but released before its second
                        // node resumes play without another burst.
                        if (curHideNote.noteData.IsLong() && (!curHideNote.noteData.isJudgeSecond))
                        {
                            IsPlaying = true;
                        }
                    }
                }

            }
            else if ((!press) && IsPlaying)//手指抬起
            {
                // Lifting the finger during a hold pauses play until the note is pressed again;
                // releases before the first judgement or after the second do nothing.
                if (curHideNote.noteData.IsLong())//长按
                {
                    //在第一个判定节点被成功判定后，结束第二个判定节点前松开手指的情况下暂停                    
                    if (curHideNote.noteData.isJudgeEnd && (!curHideNote.noteData.isJudgeSecond))
                    {
                        IsPlaying = false;
                    }
                }
            }
        }
    }
    #endregion

    #region 滑动

    /// <summary>
    /// Drags only act while paused on a slider note with the same direction; a match bursts green,
    /// advances to the next note and resumes play.
    /// </summary>
    public void JudgeNoteDrag(eTrackDirection dir)
    {
        if (curHideNote != null && curHideNote.NoteType == TrackUINoteType.Slider)
        {
            if (IsPlaying)
            {
                return;
            }
            if (curHideNote.noteData.Direction == dir)            
            {
                TrackUIPools.eTrackBoomType boomType = TrackUIPools.eTrackBoomType.Green;
                CreateNoteBoom(boomType, curHideNote.rootTransform.position, 2f);
                PlayHitAudio(curHideNote, false);

                CreateJudgeEffect(curHideNote.rootTransform.position);

                GetNextHideNote();
                IsPlaying = true;
            }
        }
    }
    #endregion

    /// <summary>
    /// isCrit is false at every call here. A long note before its second hit starts a looping sound
    /// stored on the note and returns early; long-note ends and all other notes play a one-shot
    /// sound.
    /// </summary>
    private void PlayHitAudio(Modules.UI.UI_TrackNoteBase _note, bool isCrit)
    {
        string audioName = string.Empty;
        if (_note.NoteType == TrackUINoteType.Long)
        {
            if (_note.noteData.isHitSecond)
            {
                if (isCrit)
                {
                    audioName = "long_critical_end";
                }
                else
                {
                    audioName = "long_normal_end";
                }
            }
            else
            {
                if (isCrit)
                {
                    audioName = "long_critical";

                }
                else
                {
                    audioName = "long_normal";
                }
                _note.LongEffAudio = AudioManager.PlayLoopEffAudio(audioName, true, -1f);
                return;
            }
        }
        else
        {

            // Any judge level other than Perfect uses the normal single sound.
            if (_note.noteData.judgeLevel == eNoteJudgeLevel.Perfect)
            {
                if (isCrit)
                {
                    audioName = "single_critical_perfect";
                }
                else
                {
                    audioName = "single_perfect";
                }
            }
            else
            {
                if (isCrit)
                {
                    audioName = "single_critical";
                }
                else
                {
                    audioName = "single_normal";
                }
            }
        }
        if (!string.IsNullOrEmpty(audioName))
        {
            AudioManager.PlayAndroidAudio(audioName, eAudioChannel.Sound_Effect);
        }
    }

    #region 销毁相关
    /// <summary>
    /// Releases all effect audio, the main line, every trail whether queued, current or shown, the
    /// line textures, the line root and each effect asset.
    /// </summary>
    public void Destroy()
    {
        AudioManager.DeleteAllAndroidAudio();
        if (curLine != null)
        {
            VectorLine.Destroy(ref curLine);
            curLine = null;
        }
        if (curLongLine != null)
        {
            VectorLine.Destroy(ref curLongLine.Line);
            curLongLine = null;
        }
        for (int i = 0; i < showLongLineList.Count; i++)
        {
            VectorLine.Destroy(ref showLongLineList[i].Line);
        }
        showLongLineList.Clear();
        while (longLineQueue.Count > 0)
        {
            VectorLine.Destroy(ref longLineQueue.Dequeue().Line);
        }

        // These four are destroyed without a null check, so Destroy expects LoadAsset to have run
        // first.
        lineAsset1.Destroy();
        longLineAssetRed.Destroy();
        longLineAssetBlue.Destroy();
        longLineAssetYellow.Destroy();

        // 释放资源
        GameObject.Destroy(UILineRoot);

        if (boomBlueAsset != null)
        {
            boomBlueAsset.Destroy();
        }
        if (boomYellowAsset != null)
        {
            boomYellowAsset.Destroy();
        }
        if (boomGreenAsset != null)
        {
            boomGreenAsset.Destroy();
        }
        if (boomRedAsset != null)
        {
            boomRedAsset.Destroy();
        }
        if (endBoomAsset != null)
        {
            endBoomAsset.Destroy();
        }
        if (holdBlueAsset != null)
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
        if (beginPointAsset != null)
        {
            beginPointAsset.Destroy();
        }
        if (prefabJudgeAsset != null)
        {
            prefabJudgeAsset.Destroy();
        }
    }
    #endregion
}
