/*
 * Runs one chart of the track rhythm mode: it loads the path layout and line textures, turns every
 * note's beat position into absolute seconds and judge windows, and then, on each frame of
 * background music, draws the moving path line for the current round while broadcasting Messenger
 * events that make other code spawn notes, judge circles and effects. Judged notes come back
 * through listeners registered in the constructor, carrying an index into noteAllList. That list's
 * order is shared by the maximum-score pass, the boss pre-scoring and the robot scores. The caller
 * constructs the controller, calls LoadAsset, waits for its callback, calls Update every frame,
 * and calls Destroy at the end, which removes the listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;
using JallaRa;
using ClientData;
using UnityEngine.Events;
using System;

namespace Dance.MusicTool
{
    /// <summary>
    /// 单个音频文件的音谱 
    /// 比如泡泡模式 可能有 简谱 中级谱 谱 
    /// </summary>
    public class TrackNoteController
    {
        /// <summary>
        /// Spacing passed to ResetPoint when round paths and camera paths are resampled.
        /// CreateRound also divides a path length by it to get a point count, for example 400 / 8 +
        /// 1 = 51 points.
        /// </summary>
        public const int PointSpacingDistance = 8;
        /// <summary>
        /// Distance from the start of each round's line over which the alpha ramps from 0 to 255.
        /// CreateRound turns it into a point count, stored in curLineFadeIndex, by calling
        /// GetPoint.
        /// </summary>
        public const float EndFadeDistance = 200;
    
        /// <summary>
        /// Chart positions are counted in quarter beats: position = (Beat - 1) * 4 + NoteIndex, so
        /// beat 3 with index 2 is position 10. Durations use the same unit, which is why Duration *
        /// oneBeatTime / 4 converts a duration to seconds.
        /// </summary>
        const int NotePerBeat = 4;
        //和UIPanel_UITrackView节点宽度一致
        public const float LineWidth = 42;            //行线宽度
        /// <summary>
        /// Pixel width of long-note strips. InitData also divides this value (60) by the BPM to get
        /// oneBeatTime and noteLeadTime, so changing it changes all timing as well as the strip
        /// width.
        /// </summary>
        public const float LongLineWidth = 60;        //长条线宽度
        /// <summary>
        /// Added to every path point before drawing. MoveUIRoot sets it so that the current
        /// camera-path point lands on centerPos. It goes back to zero when a round is created and
        /// in ClearLine.
        /// </summary>
        private Vector2 rootOffset = Vector2.zero;
        private MusicData musicData;
        private Common.TrackLineAssetItem trackLineAsset;
        /// <summary>
        /// Notes in the order InitData queued them: round by round, and within a round in
        /// chart-list order. Update moves them one at a time into curDisplayNote.
        /// </summary>
        private Queue<TrackNote> noteQueue = new Queue<TrackNote>();
        /// <summary>
        /// The same notes in the same order. Each note's NoteNumb is its index here, and every
        /// score message, the boss node list and the robot lookups use that index.
        /// </summary>
        private List<TrackNote> noteAllList = new List<TrackNote>();
        private Queue<TrackRound> roundQueue = new Queue<TrackRound>();
        /// <summary>
        /// Long-note strips of the current round waiting to come into view. Only the head
        /// (curLongLine) has a VectorLine until it appears. Then it is dequeued and the next strip
        /// gets its line.
        /// </summary>
        private Queue<LongNoteLine> longLineQueue = new Queue<LongNoteLine>();
        /// <summary>
        /// Strips that the line head has reached. An entry stays in this list after its line is
        /// recycled (Active false, Line null) until ClearLine empties the list.
        /// </summary>
        private List<LongNoteLine> showLongLineList = new List<LongNoteLine>();
        /// <summary>
        /// Camera paths of the current round, consumed in order as beginRatio passes each path's
        /// Ratio and EndRatio.
        /// </summary>
        private Queue<CameraLineData> caLineQueue = new Queue<CameraLineData>();
        /// <summary>
        /// Reused buffer for the current round's concatenated path points. CreateRound assigns this
        /// same list object as the new LinePointData's PointList.
        /// </summary>
        private List<Vector2> linePoints = new List<Vector2>();

        private AudioSource playSource;
        private int difficulty;
        /// <summary>
        /// Seconds passed with note-creation events. It equals NoteLeadBeat * 60 / BPM.
        /// </summary>
        private float noteLeadTime;
        private float musicEndTime;
        private float musicBeginTime;

        /// <summary>
        /// Seconds per beat. It is static, so the last controller to run InitData sets it for every
        /// reader.
        /// </summary>
        public static float oneBeatTime; //一拍 多少时间
        private TrackRound curRound;
        private TrackNote curDisplayNote;
        private LongNoteLine curLongLine;
        private CameraLineData curCaLine;
        private Vectrosity.VectorLine curLine;
        /// <summary>
        /// Times in seconds, in track-link order, for the challenge effect. Update removes at most
        /// one entry per frame once audio time passes it.
        /// </summary>
        private Queue<float> challengeTimePoint = new Queue<float>();
        /// <summary>
        /// Paired with hideCirtJudgeCirclePoint. For each critical link one time is queued to show
        /// the crit judge circle and one to hide it.
        /// </summary>
        private Queue<float> displayCirtJudgeCirclePoint = new Queue<float>();
        private Queue<float> hideCirtJudgeCirclePoint = new Queue<float>();
        private Queue<float> beginShowTimePoint = new Queue<float>();//开始showTime表现的时间点
        private Queue<float> endShowTimePoint = new Queue<float>();//结束showTime表现的时间点
        private Common.MainImageAssetItem lineAsset1;
        private Common.MainImageAssetItem lineAsset2;
        private Common.MainImageAssetItem lineAsset3;
        private Common.MainImageAssetItem lineAsset4;
        private Common.MainImageAssetItem longLineAssetRed;
        private Common.MainImageAssetItem longLineAssetBlue;
        private Common.MainImageAssetItem longLineAssetYellow;
        private Texture lineTx1;
        private Texture lineTx2;
        private Texture lineTx3;
        private Texture lineTx4;
        private Texture longLineTxRed;
        private Texture longLineTxBlue;
        private Texture longLineTxYellow;
        private Action loadAssetCallback;
        private GameObject UILineRoot;
        private Canvas vectorCanvas;
        private Camera lineCamera;
        private Camera nguiCamera;
        /// <summary>
        /// Pool of long-note VectorLines returned by RecycleLongLine and reused by GetLongLine.
        /// Destroy is the only place that destroys them.
        /// </summary>
        private Queue<Vectrosity.VectorLine> longLinePoolsQueue = new Queue<Vectrosity.VectorLine>();
        private bool isInShowTime = false;//是否在showTime期间
        /// <summary>
        /// Number of score reports a full play would send. CalculateNoteTotalScore counts it with
        /// the same 2-second and crit-end rules that CalculeNoteScore uses, and InitData publishes
        /// it as TotalDanceRound.
        /// </summary>
        private int totalRoundMarkCount = 0;//轮次记录总数
        /// <summary>
        /// Cleared by the OnCloseRefreshJudgeCirclePos message, which stops judge-circle position
        /// updates. CreateRound sets it back to true for each new round.
        /// </summary>
        private bool isOpenJudgePos = true;  //打开判定圈位置更新
        public bool IsEnd = false;
		
        /// <summary>
        /// Screen point that MoveUIRoot keeps the current camera-path point on.
        /// </summary>
        private Vector2 centerPos = new Vector2(640, 360);
        /// <summary>
        /// Reused one-element list sent with the love fly animation.
        /// </summary>
        private List<Vector3> loveStartPos = new List<Vector3>();
        private bool isCoupleDance = false;
        private bool isInCoupleLove = false;
        private CoupleDanceModeCtrl coupleMode;
        /// <summary>
        /// star的boss
        /// </summary>
        private StarBossController starBossCtrl;
        private bool isAudience = false;
        /// <summary>
        /// Score state for each robot, keyed by RoleID. It is created on first use in
        /// GetAllRobotScore and sent with every round report.
        /// </summary>
        private Dictionary<uint, PVPRobotScoreInfo> m_RobotScore = new Dictionary<uint, PVPRobotScoreInfo>();

        DanceSkill m_danceSkill;
        /// <summary>
        /// Reads the mode flags, the score configuration and the audio source, and registers the
        /// five Messenger listeners that Destroy removes. The score values must be set here because
        /// InitData, which runs after LoadAsset, immediately computes the maximum score from them.
        /// </summary>
        public TrackNoteController(MusicData _musicData, int _difficulty, StarBossController starBossCtrl)
        {
            // A missing UI camera is only logged. nguiCamera is used later only in
            // OnPlayCoupleLoveAnim, to convert screen positions.
            nguiCamera = UICamera.first.cachedCamera;
            if (nguiCamera == null)
            {
                Debug.LogError("UICamera.currentCamera = null!");
            }

            isAudience = AppInterface.DanceModule.DanceLogic.IsAudience;
            isCoupleDance = AppInterface.DanceModule.DanceLogic.IsCoupleDance;
            if (isCoupleDance)
            {
                // coupleMode exists only in couple dance. Every later use is guarded by
                // isCoupleDance, except Destroy, which checks for null.
                coupleMode = new CoupleDanceModeCtrl(eDanceGameMode.Track);
                coupleMode.InitData();
            }
            //音效
            Common.AudioManager.InitAndroidAudio(eDanceGameMode.Bubble);

            this.starBossCtrl = starBossCtrl;
            musicData = _musicData;
            difficulty = _difficulty;
            playSource = Common.AudioManager.GetAudioSource(Common.eAudioChannel.BGM);
            m_danceSkill = new DanceSkill();
            m_danceSkill.Init();
            // Combo thresholds with their ratios, read in array order by getComboRatio and by the
            // combo-level loops. They must be ascending by combo for those loops to work.
            comboRatios = Config_t_system_config.Singleton.TrackComboRank;
            singlePoint = Config_t_system_config.Singleton.TrackSingleScore;
            doublePoint = Config_t_system_config.Singleton.TrackDoubleScore;
            longPoint = Config_t_system_config.Singleton.TrackLongScore;
            longDoublePoint = Config_t_system_config.Singleton.TrackLongDoubleScore;
            slidePoint = Config_t_system_config.Singleton.TrackSliderScore;
            badRatio = Config_t_system_config.Singleton.TrackBadRatio;
            coolRatio = Config_t_system_config.Singleton.TrackCoolRatio;
            greatRatio = Config_t_system_config.Singleton.TrackGreatRatio;
            PerfectRatio = Config_t_system_config.Singleton.TrackPerfectRatio;
            critNoteRatio = Config_t_system_config.Singleton.TrackCritNoteRatio;

            Messenger.AddListener("OnCurrentLongNoteMiss", OnSetCurrentLongLineGrey);
            Messenger<int>.AddListener("OnCalculeTrackNote", CalculeNoteScore);
            Messenger<int>.AddListener("OnCalculeTrackLongNoteHoldScore", CalculeLongNoteHoldScore);
            Messenger.AddListener("OnCloseRefreshJudgeCirclePos", CloseRefreshJudgeCirclePos);
            Messenger<eNoteJudgeLevel, Vector3>.AddListener("OnCreateTrackJudgeEff", OnPlayCoupleLoveAnim);
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        public void LoadAsset(Action callback)
        {
            // Eight loads are started here: the track-line asset and seven textures. Each
            // completion calls OnLoadAssetComplete, and the counter is reset so that a new call
            // counts from zero.
            curLoadCount = 0;
            loadAssetCallback = callback;
            var cfg = Config_t_music.Singleton.GetConfigById(AppInterface.DanceModule.DanceLogic.DanceMusicID);
            // The asset name is f_NodeFile with its last four characters removed.
            trackLineAsset = new TrackLineAssetItem(cfg.f_NodeFile.Substring(0,cfg.f_NodeFile.Length-4));
            trackLineAsset.Load(OnLoadAssetComplete);

            lineAsset1 = new MainImageAssetItem("TrackLine", "TrackLine_1");
            lineAsset1.Load(OnLoadAssetComplete);
            lineAsset2 = new MainImageAssetItem("TrackLine", "TrackLine_2");
            lineAsset2.Load(OnLoadAssetComplete);
            lineAsset3 = new MainImageAssetItem("TrackLine", "TrackLine_3");
            lineAsset3.Load(OnLoadAssetComplete);
            lineAsset4 = new MainImageAssetItem("TrackLine", "TrackLine_4");
            lineAsset4.Load(OnLoadAssetComplete);
            longLineAssetRed = new MainImageAssetItem("TrackLine", "TrackLongLine_Red");
            longLineAssetRed.Load(OnLoadAssetComplete);
            longLineAssetBlue = new MainImageAssetItem("TrackLine", "TrackLongLine_Blue");
            longLineAssetBlue.Load(OnLoadAssetComplete);
            longLineAssetYellow = new MainImageAssetItem("TrackLine", "TrackLongLine_Yellow");
            longLineAssetYellow.Load(OnLoadAssetComplete);
            // The root prefab is instantiated at once from the local bundle, its canvas and camera
            // are looked up by child name, and the bundle is unloaded after instantiation.
            UILineRoot = GameObject.Instantiate(CSingleton<LoadLocalBundle>.Singleton.LoadBundle<GameObject>("tracklineroot.u", "TrackLineRoot"));
            vectorCanvas = UILineRoot.transform.Find("Canvas").GetComponent<Canvas>();
            lineCamera = UILineRoot.transform.Find("TrackUICamera").GetComponent<Camera>();
            CSingleton<LoadLocalBundle>.Singleton.UnLoad("tracklineroot.u");
        }


        int curLoadCount = 0;
        /// <summary>
        /// When the eighth completion arrives, InitData runs and then the caller's callback. Extra
        /// completions after that do nothing. If any load never completes, neither InitData nor the
        /// callback runs.
        /// </summary>
        private void OnLoadAssetComplete()
        {
            curLoadCount++;
            if (curLoadCount == 8)
            {
                InitData();
                if (loadAssetCallback != null) loadAssetCallback();
            }
        }
        /// <summary>
        /// 初始化数据 音符 和 线
        /// </summary>
        private void InitData()
        {
            //线的图片
            lineTx1 = lineAsset1.TexObject;
            lineTx2 = lineAsset2.TexObject;
            lineTx3 = lineAsset3.TexObject;
            lineTx4 = lineAsset4.TexObject;
            longLineTxRed = longLineAssetRed.TexObject;
            longLineTxBlue = longLineAssetBlue.TexObject;
            longLineTxYellow = longLineAssetYellow.TexObject;
            // NoteLeadBeat * 60 / BPM; for example, 2 lead beats at 120 BPM gives 1 second.
            noteLeadTime = musicData.NoteLeadBeat * LongLineWidth / musicData.BPM;

            //设置音乐结束的时间
            musicEndTime = musicData.LastBeatTime / 1000.0f;

            // The chart's first beat plus the client offset setting, both in milliseconds,
            // converted to seconds.
            musicBeginTime = (musicData.FirstBeatTime + 
                CSingleton<ClientSetting>.Singleton.BubbleOffsetTime) / 1000.0f;

            // Seconds per beat: 60 / 120 BPM = 0.5 s.
            oneBeatTime = LongLineWidth / musicData.BPM;

            List<TrackRound> trackData = new List<TrackRound>();
            List<TrackRoundLink> listTrackLink = new List<TrackRoundLink>();
            List<TrackNote> allNoteData;

            // Difficulty 1 selects easy data and 2 selects normal. Any other value, including 0,
            // selects hard.
            if (difficulty == 1)
            {
                allNoteData = musicData.EasyTrackNotes;
                trackData = trackLineAsset.AssetData.EasyData;
                listTrackLink = trackLineAsset.AssetData.EasyLink;
            }
            else if (difficulty == 2)
            {
                allNoteData = musicData.NormalTrackNotes;
                trackData = trackLineAsset.AssetData.NormalData;
                listTrackLink = trackLineAsset.AssetData.NormalLink;
            }
            else
            {
                allNoteData = musicData.HardTrackNotes;
                trackData = trackLineAsset.AssetData.HardData;
                listTrackLink = trackLineAsset.AssetData.HardLink;
            }
            //先重置之前的数据 之后有数据
            for (int i = 0; i < trackData.Count; i++)
            {
                trackData[i].IsDisplay = false;
                trackData[i].NoteList.Clear();
            }
            for (int i = 0; i < listTrackLink.Count; i++)
            {
                // Each link's begin and end indices are computed before the IsInLink tests below
                // use them.
                listTrackLink[i].CalcaBeginEndIndex();
                if (listTrackLink[i].RoundType == eNoteType.Critical) 
                { 
                    // Start of the link in seconds. With musicBeginTime 1 s, Beat 5, NoteIndex 2
                    // and 0.5 s per beat: 1 + (5 + 0.5 - 1) * 0.5 = 3.25 s. The challenge effect
                    // comes one bar (4 beats, 2 s) earlier at 1.25 s, clamped to [0,
                    // musicEndTime]. The circle hides Duration quarters later: Duration 8 gives
                    // 4.25 s.
                    var startTime = musicBeginTime + (listTrackLink[i].Beat + listTrackLink[i].NoteIndex / 4f - 1) * oneBeatTime;
                    challengeTimePoint.Enqueue(Mathf.Clamp(startTime  - oneBeatTime * NotePerBeat, 0, musicEndTime));
                    displayCirtJudgeCirclePoint.Enqueue(startTime); 
                    hideCirtJudgeCirclePoint.Enqueue(startTime + listTrackLink[i].Duration * oneBeatTime / NotePerBeat);
                }
                else if (listTrackLink[i].RoundType == eNoteType.Showtime)
                {
                    //showTime 表现
                    var startTime = musicBeginTime + (listTrackLink[i].Beat + listTrackLink[i].NoteIndex / 4f - 1) * oneBeatTime;//showtime片段的起始时间-休息时间
                    // Show-time start and end are both clamped into the song's range, so Update's
                    // paired enter and exit checks stay in order.
                    beginShowTimePoint.Enqueue(Mathf.Clamp(startTime, 0, musicEndTime));//showtime开始时间-休息时间
                    endShowTimePoint.Enqueue(Mathf.Clamp(startTime + listTrackLink[i].Duration * oneBeatTime / NotePerBeat, 0, musicEndTime));//showtime结束时间-休息时间

                }
            }
            //初始化特殊note的类型 如果角在休息时间 就重置note类型
            for (int i = 0; i < allNoteData.Count; i++)
            {
                // The first link whose range contains the note decides its type. A note outside
                // every link stays Normal.
                eNoteType n_type = eNoteType.Normal;
                for (int j = 0; j < listTrackLink.Count; j++)
                {
                    if (listTrackLink[j].IsInLink(allNoteData[i].Beat, allNoteData[i].NoteIndex))
                    {
                        n_type = listTrackLink[j].RoundType;
                        break;
                    }
                }
                //情侣舞蹈 时空脉动 中没有必杀note的概念 要减低乱按判定的难度 所以让必杀note等同于Note
                if (isCoupleDance && n_type == eNoteType.Critical) n_type = eNoteType.Normal;
                allNoteData[i].NoteType = n_type;
            }
            //创建音符对象 和 点集的关联
            //我们在创建数据时也把数据 注入进去 包括 音符 和 线的数据量
            var judgeRange = Config_t_system_config.Singleton.TrackJudgeRange;
            TrackNote tempNote = null;
            float[] arr = null;
            for (int i = 0; i < trackData.Count; i++)
            {
                // Position span of the round. Beat 2, NoteIndex 0 and Duration 16 give positions 4
                // to 20.
                int startNumb = (trackData[i].Beat - 1) * NotePerBeat + trackData[i].NoteIndex;
                int endNumb = startNumb + trackData[i].Duration;
                trackData[i].NoteList.Clear();
                for (var noteNumb = 0; noteNumb < allNoteData.Count; noteNumb++)
                {
                    int Numb = (allNoteData[noteNumb].Beat - 1) * NotePerBeat + allNoteData[noteNumb].NoteIndex;
                    // Both ends are inclusive. A note exactly on the boundary between two touching
                    // rounds stays only with the round that took it first, so it is queued once.
                    if (Numb >= startNumb && Numb <= endNumb && !noteAllList.Contains(allNoteData[noteNumb])) trackData[i].NoteList.Add(allNoteData[noteNumb]);
                }
                float platoonNumb = trackData[i].NoteIndex / 4f;
                // BeginTime is when the round's beat starts. DisplayTime is AheadMoveTime quarters
                // earlier, when the line starts growing. DisplayBtnTime is one bar earlier, when
                // the track buttons appear.
                trackData[i].BeginTime = musicBeginTime + (trackData[i].Beat + platoonNumb - 1) * oneBeatTime;
                trackData[i].DisplayTime = trackData[i].BeginTime - oneBeatTime * (trackData[i].AheadMoveTime / 4f);
                trackData[i].DisplayBtnTime = trackData[i].BeginTime - oneBeatTime * NotePerBeat;
                trackData[i].IsDisplay = false;
                for (int t = 0; t < trackData[i].NoteList.Count; t++)
                {
                    tempNote = trackData[i].NoteList[t];
                    platoonNumb = tempNote.NoteIndex / 4f;
                    // A note's DisplayTime is shifted by the round's AheadMoveTime, the same lead
                    // the line head has, so the note appears when the head reaches its spot.
                    tempNote.JudgeTime = musicBeginTime + (tempNote.Beat + platoonNumb - 1) * oneBeatTime;
                    tempNote.DisplayTime = tempNote.JudgeTime - oneBeatTime * (trackData[i].AheadMoveTime / 4f);
                    noteQueue.Enqueue(tempNote);
                    // NoteNumb is assigned before the note is added, so it equals the note's index
                    // in noteAllList.
                    tempNote.NoteNumb = noteAllList.Count;
                    noteAllList.Add(tempNote);

                    // 部分BOSS会对音符判定技能进行干扰。
                    if (starBossCtrl != null && starBossCtrl.IsSufferSkillEffect(i, eBossSkillType.KuShou))
                    {
                        arr = starBossCtrl.GetNodeSkill(i).KuShouJudgeRangeBB;
                        tempNote.RangeList.Add(new NoteJudgeRange(arr[0], arr[1], eNoteJudgeLevel.Bad));
                        tempNote.RangeList.Add(new NoteJudgeRange(arr[1], arr[2], eNoteJudgeLevel.Cool));
                        tempNote.RangeList.Add(new NoteJudgeRange(arr[2], arr[3], eNoteJudgeLevel.Great));
                        tempNote.RangeList.Add(new NoteJudgeRange(arr[3], arr[4], eNoteJudgeLevel.Perfect));
                        tempNote.RangeList.Add(new NoteJudgeRange(arr[4], arr[5], eNoteJudgeLevel.Great));
                        tempNote.RangeList.Add(new NoteJudgeRange(arr[5], arr[6], eNoteJudgeLevel.Cool));
                        tempNote.RangeList.Add(new NoteJudgeRange(arr[6], arr[7], eNoteJudgeLevel.Bad));
                    }
                    else
                    {
                        tempNote.RangeList.Add(new NoteJudgeRange(judgeRange[0], judgeRange[1], eNoteJudgeLevel.Bad));
                        tempNote.RangeList.Add(new NoteJudgeRange(judgeRange[1], judgeRange[2], eNoteJudgeLevel.Cool));
                        tempNote.RangeList.Add(new NoteJudgeRange(judgeRange[2], judgeRange[3], eNoteJudgeLevel.Great));
                        tempNote.RangeList.Add(new NoteJudgeRange(judgeRange[3], judgeRange[4], eNoteJudgeLevel.Perfect));
                        tempNote.RangeList.Add(new NoteJudgeRange(judgeRange[4], judgeRange[5], eNoteJudgeLevel.Great));
                        tempNote.RangeList.Add(new NoteJudgeRange(judgeRange[5], judgeRange[6], eNoteJudgeLevel.Cool));
                        tempNote.RangeList.Add(new NoteJudgeRange(judgeRange[6], judgeRange[7], eNoteJudgeLevel.Bad));
                    }

                    //转换为绝对值时间
                    for (var n_num = 0; n_num < tempNote.RangeList.Count; n_num++)
                    {
                        // Beat offsets become absolute seconds. With JudgeTime 3.25 s, StartBeat
                        // -0.2 and 0.5 s per beat, the band starts at 3.15 s.
                        tempNote.RangeList[n_num].StartTime = tempNote.JudgeTime + tempNote.RangeList[n_num].StartBeat * oneBeatTime;
                        tempNote.RangeList[n_num].EndTime = tempNote.JudgeTime + tempNote.RangeList[n_num].EndBeat * oneBeatTime;
                    }

                    // A short note hides when its last band ends. For a long note this is
                    // overwritten below with the end of the tail's windows.
                    tempNote.HideTime = tempNote.RangeList[tempNote.RangeList.Count - 1].EndTime;

                    //计算长按的时间
                    if (tempNote.IsLong())
                    {
                        // The tail is judged Duration quarters after the head: Duration 4 at 0.5 s
                        // per beat gives 0.5 s later. The tail gets its own seven bands around
                        // that time.
                        tempNote.secondJudgeTime =
                            tempNote.JudgeTime + tempNote.Duration * oneBeatTime / NotePerBeat;
                        if (starBossCtrl != null && starBossCtrl.IsSufferSkillEffect(i, eBossSkillType.KuShou))
                        {
                            arr = starBossCtrl.GetNodeSkill(i).KuShouJudgeRangeBB;
                            tempNote.SecondRangeList.Add(new NoteJudgeRange(arr[0], arr[1], eNoteJudgeLevel.Bad));
                            tempNote.SecondRangeList.Add(new NoteJudgeRange(arr[1], arr[2], eNoteJudgeLevel.Cool));
                            tempNote.SecondRangeList.Add(new NoteJudgeRange(arr[2], arr[3], eNoteJudgeLevel.Great));
                            tempNote.SecondRangeList.Add(new NoteJudgeRange(arr[3], arr[4], eNoteJudgeLevel.Perfect));
                            tempNote.SecondRangeList.Add(new NoteJudgeRange(arr[4], arr[5], eNoteJudgeLevel.Great));
                            tempNote.SecondRangeList.Add(new NoteJudgeRange(arr[5], arr[6], eNoteJudgeLevel.Cool));
                            tempNote.SecondRangeList.Add(new NoteJudgeRange(arr[6], arr[7], eNoteJudgeLevel.Bad));
                        }
                        else
                        {
                            tempNote.SecondRangeList.Add(new NoteJudgeRange(judgeRange[0], judgeRange[1], eNoteJudgeLevel.Bad));
                            tempNote.SecondRangeList.Add(new NoteJudgeRange(judgeRange[1], judgeRange[2], eNoteJudgeLevel.Cool));
                            tempNote.SecondRangeList.Add(new NoteJudgeRange(judgeRange[2], judgeRange[3], eNoteJudgeLevel.Great));
                            tempNote.SecondRangeList.Add(new NoteJudgeRange(judgeRange[3], judgeRange[4], eNoteJudgeLevel.Perfect));
                            tempNote.SecondRangeList.Add(new NoteJudgeRange(judgeRange[4], judgeRange[5], eNoteJudgeLevel.Great));
                            tempNote.SecondRangeList.Add(new NoteJudgeRange(judgeRange[5], judgeRange[6], eNoteJudgeLevel.Cool));
                            tempNote.SecondRangeList.Add(new NoteJudgeRange(judgeRange[6], judgeRange[7], eNoteJudgeLevel.Bad));
                        }
                        for (var n_num = 0; n_num < tempNote.SecondRangeList.Count; n_num++)
                        {
                            tempNote.SecondRangeList[n_num].StartTime =
                                tempNote.secondJudgeTime + tempNote.SecondRangeList[n_num].StartBeat * oneBeatTime;
                            tempNote.SecondRangeList[n_num].EndTime =
                                tempNote.secondJudgeTime + tempNote.SecondRangeList[n_num].EndBeat * oneBeatTime;
                        }
                        tempNote.HideTime = tempNote.SecondRangeList[tempNote.SecondRangeList.Count - 1].EndTime;
                    }
                }
                if (trackData[i].NoteList.Count > 0)
                {
                    // Marks the last note of each round that has notes. Empty rounds are still
                    // queued.
                    trackData[i].NoteList[trackData[i].NoteList.Count - 1].isLastNoteInRound = true;
                }
                roundQueue.Enqueue(trackData[i]);
            }

            // An audience member never dequeues a round or a note, so Update only runs the timed
            // effects.
            if (!isAudience)
            {
                //使用第一个
                if (noteQueue.Count > 0) curDisplayNote = noteQueue.Dequeue();
                if (roundQueue.Count > 0) curRound = roundQueue.Dequeue();
                CreateRound();
            }

            // The maximum score must be computed after every note has its HideTime, because the
            // report counting reads HideTime.
            CalculateNoteTotalScore();

            if (starBossCtrl != null)
            {
                InitBossScore();
            }

            AppInterface.DanceModule.DanceLogic.TotalDanceRound = totalRoundMarkCount;


            InputManager.Singleton.Init(DanceMode.Track);
        }
        /// <summary>
        /// Replays the boss's preset judge levels over noteAllList with the player's formula,
        /// storing each pass score in nodeScore and the running sum in totalScore. ListBossNode is
        /// indexed like noteAllList and must be at least as long. Rest and Showtime notes only
        /// record the sum reached before them.
        /// </summary>
        void InitBossScore()
        {
            int outScore = 0;
            int score = 0;
            uint combo = 0;
            uint basePoint = 0;
            uint ratio = 0;
            bool isAddStart = false;
            bool nextIsCrit = false;
            bool isCrit = false;
            int critAdd = 0;
            int judgeCount = 0;

            for (int m = 0, maxCount = noteAllList.Count; m < maxCount; m++)
            {
                starBossCtrl.ListBossNode[m].totalScore = outScore;
                if (noteAllList[m].NoteType == eNoteType.Rest || noteAllList[m].NoteType == eNoteType.Showtime)
                {
                    continue;
                }

                BossNode node = starBossCtrl.ListBossNode[m];
                score = 0;
                int calculeCount = 1;
                // A missed note gets no scoring passes and resets the combo. A missed critical
                // note sets isCrit, which stops later critical notes in the same run from starting
                // the crit multiplier or adding to judgeCount.
                if (node.judgeLevel == eNoteJudgeLevel.Miss)
                {
                    calculeCount = 0;
                    combo = 0;

                    if (noteAllList[m].NoteType == eNoteType.Critical)
                    {
                        nextIsCrit = false;
                        isCrit = true;
                    } 
                }
                else if (noteAllList[m].IsLong())
                {
                    // A long note scores 2 + Duration / LongCalculateInterval passes. If that
                    // interval is 4, Duration 8 gives 4 passes, and each pass raises the combo.
                    calculeCount = 2 + noteAllList[m].Duration / TrackNote.LongCalculateInterval;
                }

                basePoint = singlePoint;
                if (noteAllList[m].Channel == eTrackChannelType.Both)
                {
                    basePoint = doublePoint;
                }
                else if (noteAllList[m].Channel == eTrackChannelType.LongBoth)
                {
                    basePoint = longDoublePoint;
                }
                else if (noteAllList[m].Channel == eTrackChannelType.LongSingle)
                {
                    basePoint = longPoint;
                }
                else if (noteAllList[m].Channel == eTrackChannelType.Slider)
                {
                    basePoint = slidePoint;
                }

                // Bad is the default because a Miss never reaches the pass loop. Cool, Great and
                // Perfect override it.
                ratio = badRatio;
                if (node.judgeLevel == eNoteJudgeLevel.Cool)
                {
                    ratio = coolRatio;
                }
                else if (node.judgeLevel == eNoteJudgeLevel.Great)
                {
                    ratio = greatRatio;
                }
                else if (node.judgeLevel == eNoteJudgeLevel.Perfect)
                {
                    ratio = PerfectRatio;
                }

                for (int c = 0; c < calculeCount; c++)
                {
                    combo++;
                    uint comboRatio = getComboRatio(combo);

                    if (noteAllList[m].NoteType == eNoteType.Critical)
                    {
                        if (!nextIsCrit && !isCrit)
                        {
                            judgeCount = 0;
                            nextIsCrit = true;
                        }

                        if (!isCrit)
                        {
                            judgeCount++;
                        }
                    }

                    if (nextIsCrit)
                    {
                        // Crit formula. With comboRatio 100, base 100, ratio 10000 and
                        // critNoteRatio 150: 100 * 100 * 10000 * 150 / 1,000,000 = 15000. The
                        // normal formula on the same inputs gives 100 * 100 * 10000 / 10000 =
                        // 10000.
                        score = (int)((ulong)comboRatio * basePoint * ratio * critNoteRatio / (100 * 10000));
                    }
                    else
                    {
                        score = (int)(comboRatio * basePoint * ratio / 10000);
                    }

                    //boss技能后的增幅
                    if (node.skillType == eBossSkillType.CuangBengField)
                    {
                        // Under CuangBengField the pass score is scaled by f_FrenzyCoefficient /
                        // 10000; a coefficient of 15000 turns 10000 into 15000.
                        score = score * (int)node.config.f_FrenzyCoefficient / 10000;
                    }

                    //boss技能增幅结算
                    if (noteAllList[m].NoteType == eNoteType.Critical)
                    {
                        // The crit run ends on its last critical note, that is, when the list ends
                        // or the next note is not critical. The bonus is then added on this same
                        // pass.
                        if (m + 1 == maxCount || noteAllList[m + 1].NoteType != eNoteType.Critical)
                        {
                            nextIsCrit = false;
                            isAddStart = true;
                            isCrit = false;
                        }
                    }

                    critAdd = 0;
                    if (isAddStart)
                    {
                        isAddStart = false;
                        // Crit run bonus: TrackCritNoteScore * judgeCount * TrackCritRoundRatio /
                        // 100. For example, 50 * 6 * 200 / 100 = 600.
                        critAdd = (int)(Config_t_system_config.Singleton.TrackCritNoteScore * judgeCount *
                                        Config_t_system_config.Singleton.TrackCritRoundRatio / 100);
                    }

                    // The boss ratio is chosen by dancer count minus one and applied as /10000
                    // after the crit bonus is added.
                    score = (score + critAdd) * starBossCtrl.GetBossScoreRatio(AppInterface.DanceModule.DancerCount - 1) / 10000;
                    
                    outScore += score;
                    node.nodeScore = score;
                    node.totalScore = outScore;
                }
            }

            //结束时间
            for (int m = 0, maxCount = starBossCtrl.ListSkillInfo.Count; m < maxCount; m++)
            {
                // A skill runs from its first note's DisplayTime to its last note's HideTime,
                // looked up by index in noteAllList.
                starBossCtrl.ListSkillInfo[m].releasedTime = noteAllList[starBossCtrl.ListSkillInfo[m].beginIndex].DisplayTime;
                starBossCtrl.ListSkillInfo[m].closeTime = noteAllList[starBossCtrl.ListSkillInfo[m].endIndex].HideTime;
            }
        }

        /// <summary>
        /// 120 拍 ，  30 小节  1分钟 120 4 条线  45秒
        /// 条子 每移动4个单位 显示一个音符
        /// </summary>
        float audioTime;
        float curRatio;
        private float endRatio = 0;
        private float beginRatio = 0;
        float moveRatio;
        private int startIndex = 0;
        private int endIndex = 0;
        private Vector2 judegePos;
        /// <summary>
        /// Point capacity of the visible line, set in CreateRound.
        /// </summary>
        private int curLineMaxPoint;
        /// <summary>
        /// Number of points at the tail that get the alpha ramp.
        /// </summary>
        private int curLineFadeIndex;
        /// <summary>
        /// 要显示的音符队列
        /// </summary>
        private List<Vector2> tempRefList = new List<Vector2>();
        /// <summary>
        /// Per-frame driver, keyed to the BGM clock, so nothing advances while the music is not
        /// playing. It first fires the timed effect queues, returns early for an audience member,
        /// and then grows the line head, moves the tail, drives the camera paths and long strips,
        /// spawns notes one at a time, and switches to the next round when the tail catches the
        /// head.
        /// </summary>
        public void Update()
        {
            if (!playSource.isPlaying) return;

            //using on jni method to Get Audio Play time 
            audioTime = AudioManager.GetAudioTime(Common.eAudioChannel.BGM);
            if (starBossCtrl != null)
            {
                starBossCtrl.Update(audioTime);
            }
            //挑战期特效
            if (challengeTimePoint.Count != 0 &&
                audioTime >= challengeTimePoint.Peek())
            {
                challengeTimePoint.Dequeue();
                Messenger.Broadcast("ShowDanceChallengeEffect");
            }

            //出现判定特效
            if (displayCirtJudgeCirclePoint.Count != 0 &&
                audioTime >= displayCirtJudgeCirclePoint.Peek())
            {
                displayCirtJudgeCirclePoint.Dequeue();
                Messenger<bool>.Broadcast("OnDisplayCritJudgeCircle", true);
            }

            //移除判定特效
            if (hideCirtJudgeCirclePoint.Count != 0 &&
                audioTime >= hideCirtJudgeCirclePoint.Peek())
            {
                hideCirtJudgeCirclePoint.Dequeue();
                Messenger<bool>.Broadcast("OnDisplayCritJudgeCircle", false);
            }

            //进入showtime阶段
            if (beginShowTimePoint.Count != 0 && audioTime >= beginShowTimePoint.Peek())
            {
                beginShowTimePoint.Dequeue();

                isInShowTime = true;
                AppInterface.DanceModule.BeginShowTime();
            }
            //退出showtime阶段
            if (isInShowTime && endShowTimePoint.Count != 0 &&
                audioTime >= endShowTimePoint.Peek())
            {
                endShowTimePoint.Dequeue();

                isInShowTime = false;
                AppInterface.DanceModule.QuitShowTime();
            }

            if (isAudience)
            {
                return;
            }
            if (curRound != null)
            {
                //每条线 设置一组圆
                if ((!curRound.IsDisplay) && audioTime >= curRound.DisplayBtnTime)
                {
                    curRound.IsDisplay = true;
                    Messenger<bool, float>.Broadcast("OnShowTrackButton", true, oneBeatTime);
            }
                if (audioTime >= curRound.DisplayTime)
                {
                    // Head fraction of the round. With Duration 16 at 0.5 s per beat (2 s), 0.5 s
                    // after DisplayTime gives 0.25, and endIndex becomes a quarter of PointCount.
                    endRatio = Mathf.Clamp01((audioTime - curRound.DisplayTime) / (curRound.Duration * oneBeatTime / 4.0f));

                    endIndex = (int)Mathf.Lerp(0, curRound.PointData.PointCount * 1.0f, endRatio);

                    curLine.drawEnd = endIndex;
                    //长条线的绘制
                    if (curLongLine != null)
                    {
                        // Only the head of the strip queue is tested each frame. Once the head
                        // enters its range, its points are copied with the current offset, it is
                        // marked active, and the next strip gets its line.
                        if (curLongLine.IsInRange(startIndex, endIndex))
                        {
                            showLongLineList.Add(curLongLine);
                            //更新点
                            for (var i = 0; i < curLongLine.Line.points2.Count; i++)
                                curLongLine.Line.points2[i] = curRound.PointData.PointList[curLongLine.BeginIndex + i] + rootOffset;
                            curLongLine.Active = true;

                            curLongLine = null;
                            longLineQueue.Dequeue();
                            if (longLineQueue.Count > 0)
                            {
                                curLongLine = longLineQueue.Peek();
                                CreateLongNoteLine(curLongLine);
                            }
                        }
                    }
                    if (audioTime >= curRound.BeginTime)
                    {
                        // beginRatio tracks BeginTime and moves the judge point and camera.
                        // startIndex lags a further AheadMoveTime quarters, so the tail starts
                        // AheadMoveTime after the judge point does.
                        beginRatio = Mathf.Clamp01((audioTime - curRound.BeginTime) / (curRound.Duration * oneBeatTime / 4.0f));
                        startIndex = (int)Mathf.Lerp(0, curRound.PointData.PointCount * 1.0f,
                            Mathf.Clamp01(Mathf.Max(0, audioTime - curRound.BeginTime - oneBeatTime * (curRound.AheadMoveTime / 4.0f)) / (curRound.Duration * oneBeatTime / 4.0f)));

                        // Once the head is past the line's capacity, the visible span is kept at
                        // its current length and ends at curLineMaxPoint, never below 0. With
                        // capacity 50, head 70 and tail 30, drawStart is 10.
                        if (endIndex <= curLineMaxPoint)
                        {
                            curLine.drawStart = startIndex;
                        }
                        else
                        {
                            curLine.drawStart = Mathf.Max(0, curLineMaxPoint - (endIndex - startIndex));
                        }

                        //镜头追踪lie1间点运动
                        if (curCaLine != null)
                        {
                            // A camera path is followed while beginRatio is between its Ratio and
                            // EndRatio. With Ratio 0.25, EndRatio 0.375 and beginRatio 0.3, the
                            // camera uses the point at 0.4 of that path. Once beginRatio passes
                            // EndRatio, the next path is dequeued and the camera does not move on
                            // that frame.
                            if (beginRatio >= curCaLine.Ratio)
                            {
                                if (beginRatio >= curCaLine.EndRatio)
                                {
                                    curCaLine = null;
                                    if (caLineQueue.Count > 0)
                                    {
                                        curCaLine = caLineQueue.Dequeue();
                                    }
                                }
                                else
                                {
                                    var lineRatio = (beginRatio - curCaLine.Ratio) / (curCaLine.EndRatio - curCaLine.Ratio);
                                    moveRatio = lineRatio;
                                    Vector2 pos = curCaLine.LineData.GetPoint01(moveRatio);
                                    MoveUIRoot(pos);
                                }
                            }
                        }


                        // The judge circle sits at beginRatio on the path. It goes through the
                        // line's rect transform and the line camera to become a screen position.
                        judegePos = curRound.PointData.GetPoint01(beginRatio);

                        if (isOpenJudgePos)
                        {
                            Messenger<Vector3>.Broadcast("OnRefreshJudgeCirclePos", lineCamera.WorldToScreenPoint(curLine.rectTransform.TransformPoint(judegePos + rootOffset)));
                        }
                    }

                    // curLine's own point list is handed to SetPoints with endIndex and the
                    // current offset, so the drawn line follows any offset change from MoveUIRoot.
                    tempRefList = curLine.points2;
                    curRound.PointData.SetPoints(ref tempRefList, endIndex, rootOffset);
                    //渐变
                    if (curLine.drawStart > 1)
                    {
                        Color32 tmpColor = new Color32(255, 255, 255, 255);
                        for (int i = 0; i < curLineFadeIndex; i++)
                        {
                            if (curLine.drawStart + i < curLineMaxPoint)
                            {
                                tmpColor.a = (byte)(Mathf.Lerp(0.0f, 255.0f, (i * 1f / (curLineFadeIndex))));
                                curLine.SetColor(tmpColor, curLine.drawStart + i);
                            }
                        }
                    }

                    curLine.Draw();

                    // Strips are clipped using the judge point (beginRatio), not the tail, so a
                    // strip disappears once the judge point passes its end, and its line goes back
                    // to the pool.
                    var showStart = (int)Mathf.Lerp(0, curRound.PointData.PointCount * 1.0f, beginRatio);
                    for (var i = 0; i < showLongLineList.Count; i++)
                    {
                        if (showLongLineList[i].Active && !showLongLineList[i].IsInRange(showStart, endIndex))
                        {
                            //针对取消false隐藏消失的线条
                            showLongLineList[i].Active = false;
                            RecycleLongLine(showLongLineList[i].Line);
                            showLongLineList[i].Line = null;
                        }
                        if (showLongLineList[i].Active)
                        {
                            // Draw range converted to strip-local indices and clamped to the
                            // strip's own point count.
                            showLongLineList[i].Line.drawStart = Mathf.Max(0, showStart - showLongLineList[i].BeginIndex);
                            showLongLineList[i].Line.drawEnd = Mathf.Min(showLongLineList[i].Line.points2.Count - 1, endIndex - showLongLineList[i].BeginIndex);
                            showLongLineList[i].Line.Draw();

                            //加入长音条调整
                            if (!showLongLineList[i].Line.active)
                            {
                                showLongLineList[i].Line.active = true;
                            }
                        }

                    }
                    Messenger<Vector3, bool>.Broadcast("OnRefreshBeginPointPos", lineCamera.WorldToScreenPoint( curLine.rectTransform.TransformPoint(curRound.PointData.GetPoint01(endRatio) + rootOffset)), true);
                    //相等表示线消失
                    if (endIndex == startIndex && startIndex != 0)
                    {
                        //把音符都发送出去 切换到下一个round数据
                        //此时应该修改点击区域的坐标，以适配UI缩放屏幕的不同大小
                        Messenger<Vector3, bool>.Broadcast("OnRefreshBeginPointPos", lineCamera.WorldToScreenPoint(curLine.rectTransform.TransformPoint(curRound.PointData.GetPoint01(endRatio) + rootOffset)), false);
                        GetNextRound();
                    }

                    //当前音符是否应该显示
                    bool isSendNext = false;
                    // One note is handled per frame. A short note advances right after it is
                    // created. A long note stays current until its tail time, when the second
                    // circle is announced and the queue advances.
                    if (curDisplayNote != null &&
                        audioTime >= curDisplayNote.DisplayTime)
                    {
                        //使用BeginTime 可以让手机APk假死 
                        if (!curDisplayNote.isShow)
                        {
                            curDisplayNote.isShow = true;
                            // Where the note appears along the round, computed with the same
                            // formula as endRatio.
                            curRatio = Mathf.Clamp01((audioTime - curRound.DisplayTime) / (curRound.Duration * oneBeatTime / 4.0f));
                            Messenger<TrackNote, Vector3, float, bool, bool>.Broadcast("OnCreateTrackNote", curDisplayNote,
                                lineCamera.WorldToScreenPoint(curLine.rectTransform.TransformPoint(curRound.PointData.GetPoint01(curRatio) + rootOffset)), noteLeadTime, curDisplayNote.NoteType == eNoteType.Critical && !isMissCrit, isInCoupleLove);
                            isSendNext = curDisplayNote.IsLong() ? false : true;
                        }
                        //长按音符的第二段圆圈 根据自己的宽度和长度判断
                        else if (curDisplayNote.IsLong() &&
                                 audioTime >= curDisplayNote.DisplayTime + curDisplayNote.Duration * oneBeatTime / 4.0f)
                        {

                            var retio1 = Mathf.Clamp01(((curDisplayNote.DisplayTime + curDisplayNote.Duration * oneBeatTime / 4.0f) - curRound.DisplayTime) /
                                 (curRound.Duration * oneBeatTime / 4.0f));
                            Messenger<Vector3, float, bool>.Broadcast("OnDisplaySecondLongNote", lineCamera.WorldToScreenPoint(curLine.rectTransform.TransformPoint(curRound.PointData.GetPoint01(retio1) + rootOffset)), noteLeadTime, isInCoupleLove);
                            isSendNext = true;
                        }

                        if (isSendNext)
                        {
                            if (noteQueue.Count > 0)
                            {
                                curDisplayNote = noteQueue.Dequeue();
                            }
                            else
                            {
                                curDisplayNote = null;
                            }
                        }
                    }
                }
            }

            //后续没有关联了 就全部结束了
            if (curDisplayNote == null)
            {
                // The chart ends once no note is left to display and either the music end time is
                // reached or the audio clock reads exactly 0. It sets IsEnd and clears the line.
                if (audioTime >= musicEndTime || audioTime == 0)
                {
                    IsEnd = true;
                    ClearLine();
                }
            }
        }

        /// <summary>
        /// 移动UIRoot
        /// </summary>
        void MoveUIRoot(Vector2 pos)
        {
            // The offset moves the camera point onto centerPos. A point at (700, 400) gives an
            // offset of (-60, -40). Visible strips get new points now; curLine picks up the offset
            // in Update's SetPoints.
            rootOffset = centerPos - pos;
            for (var i = 0; i < showLongLineList.Count; i++)
            {
                if (showLongLineList[i].Active)
                {
                    //更新点
                    for (var j = 0; j < showLongLineList[i].Line.points2.Count; j++)
                        showLongLineList[i].Line.points2[j] = curRound.PointData.PointList[showLongLineList[i].BeginIndex + j] + rootOffset;
                }
            }
            Messenger<Vector3>.Broadcast("OnRefreshCameraLinePos", rootOffset);
        }

        /// <summary>
        /// Only the first active strip in the list turns grey. The crit effect is closed if a run
        /// is open and not already missed, but isMissCrit is not changed here.
        /// </summary>
        void OnSetCurrentLongLineGrey()
        {
            for (var i = 0; i < showLongLineList.Count; i++)
            {
                if (showLongLineList[i].Active)
                {
                    showLongLineList[i].Line.SetColor(Color.grey);
                    showLongLineList[i].Line.Draw();
                    break;
                }
            }

            //关闭crit特效
            if (isOpenCrit && !isMissCrit)
            {
                Messenger.Broadcast("OnCloseTrackDanceCritEff");
            }
        }
        /// <summary>
        /// 摧毁资源
        /// </summary>
        public void Destroy()
        {
            // The pooled lines are destroyed here, the listeners are removed, then ClearLine
            // destroys the live lines, and finally the assets and the root object are released.
            while (longLinePoolsQueue.Count != 0)
            {
                var temp = longLinePoolsQueue.Dequeue();
                Vectrosity.VectorLine.Destroy(ref temp);
            }
            longLinePoolsQueue.Clear();
            if (coupleMode != null)
            {
                coupleMode.Destroy();
            }

            Messenger.RemoveListener("OnCurrentLongNoteMiss", OnSetCurrentLongLineGrey);
            Messenger<int>.RemoveListener("OnCalculeTrackNote", CalculeNoteScore);
            Messenger<int>.RemoveListener("OnCalculeTrackLongNoteHoldScore", CalculeLongNoteHoldScore);
            Messenger.RemoveListener("OnCloseRefreshJudgeCirclePos", CloseRefreshJudgeCirclePos);
            Messenger<eNoteJudgeLevel, Vector3>.RemoveListener("OnCreateTrackJudgeEff", OnPlayCoupleLoveAnim);
            ClearLine();
            lineAsset1.Destroy();
            lineAsset2.Destroy();
            lineAsset3.Destroy();
            lineAsset4.Destroy();
            longLineAssetRed.Destroy();
            longLineAssetBlue.Destroy();
            longLineAssetYellow.Destroy();
            GameObject.Destroy(UILineRoot);
            trackLineAsset.Destroy();
            challengeTimePoint.Clear();
            beginShowTimePoint.Clear();
            endShowTimePoint.Clear();

            m_danceSkill = null;
        }

        /// <summary>
        /// 清除一条线数据
        /// </summary>
        void ClearLine()
        {
            // Destroys the current line, the current strip, the lines in the shown list and the
            // queued strips, and forgets camera paths. Pooled lines are kept. The current round
            // becomes null and the offset goes back to zero.
            curRound = null;
            rootOffset = Vector2.zero;
            if (curLine != null)
            {
                Vectrosity.VectorLine.Destroy(ref curLine);
            }

            if (curCaLine != null)
            {
                curCaLine = null;
            }
            caLineQueue.Clear();

            if (curLongLine != null)
            {
                Vectrosity.VectorLine.Destroy(ref curLongLine.Line);
                curLongLine = null;
            }
            for (var i = 0; i < showLongLineList.Count; i++)
            {
                Vectrosity.VectorLine.Destroy(ref showLongLineList[i].Line);
            }
            showLongLineList.Clear();
            while (longLineQueue.Count > 0)
            {
                var tmp = longLineQueue.Dequeue();
                if (tmp.Line != null) Vectrosity.VectorLine.Destroy(ref tmp.Line);
            }
        }

        /// <summary>
        /// 取得下一行
        /// </summary>
        void GetNextRound()
        {
            // Index and ratio state is reset so that the new round starts with an empty line. When
            // no round is left, curRound stays null and Update stops drawing.
            ClearLine();

            startIndex = 0;
            endIndex = 0;
            curRatio = 0;
            beginRatio = 0;
            endRatio = 0;
            if (roundQueue.Count > 0)
            {
                curRound = roundQueue.Dequeue();
                CreateRound();
            }
            else
            {
                curRound = null;
            }
        }

        /// <summary>
        /// Builds the current round's geometry. It concatenates the segment points, resamples them,
        /// sizes and creates the line with its fade, queues a long strip for each long note, and
        /// turns the camera segments into ratio ranges along the same path.
        /// </summary>
        void CreateRound()
        {
            if (curRound != null)
            {
                isOpenJudgePos = true;
                rootOffset = Vector2.zero;

            linePoints.Clear();
            for (int j = 0; j < curRound.LineList.Count; j++)
                linePoints.AddRange(curRound.LineList[j].Points);
            LinePointData lineData = new LinePointData();
            lineData.PointList = linePoints;
            lineData.ResetPoint(PointSpacingDistance);
            curRound.PointData = lineData;
            // Capacity fraction is 2 * AheadMoveTime / Duration, clamped to [0, 1]. With
            // AheadMoveTime 4, Duration 16 and an 800-unit path, that is 0.5 → 400 units → 400 / 8
            // + 1 = 51 points.
            float time = Mathf.Clamp01(curRound.AheadMoveTime * 2 * oneBeatTime / 4.0f / (curRound.Duration * oneBeatTime / 4.0f));
            float lenth = Mathf.Lerp(0, lineData.GetLength(), time);
            curLineMaxPoint = (int)(lenth / PointSpacingDistance) + 1;
            curLine = new Vectrosity.VectorLine("DisplayLine", new List<Vector2>(curLineMaxPoint), CurrentLineTexture, LineWidth, Vectrosity.LineType.Continuous, Vectrosity.Joins.Weld);
            curLine.SetCanvas(vectorCanvas);
            curLine.rectTransform.localPosition = Vector3.zero;
            curLine.rectTransform.anchoredPosition = Vector3.zero;
            curLine.rectTransform.localScale = Vector3.one;
            curLine.drawDepth = 1;
            curLine.maxWeldDistance = Mathf.Sqrt(LineWidth * 2);
            List<Vector2> points = curLine.points2;
            curRound.PointData.SetPoints(ref points, 0, rootOffset);
                curLineFadeIndex = 0;

            var lineColor = new Color32(255, 255, 255, 255);
            // The fade count is the index GetPoint reports for the distance EndFadeDistance along
            // the path.
            curRound.PointData.GetPoint(EndFadeDistance, out curLineFadeIndex);
            for (int i = 0; i < curLineFadeIndex; i++)
                {
                    lineColor.a = (byte)(Mathf.Lerp(0.0f, 255.0f, (i * 1f / (curLineFadeIndex))));
                    curLine.SetColor(lineColor, i);
            }

            //计算这个线段的速度及移动到下一个点的时间信息
            float speed = lineData.GetLength() / curRound.Duration;

                //音符位置计算
                int startNumb = (curRound.Beat - 1) * 4 + curRound.NoteIndex;
                for (int j = 0; j < curRound.NoteList.Count; j++)
                {
                    if (curRound.NoteList[j].IsLong())
                    {
                        // The strip spans the note's head to its tail, in quarters from the round
                        // start, converted to distance. With an offset of 2, Duration 4 and speed
                        // 50, it runs from distance 100 to 300, which become point indices.
                        int beginNumb = (curRound.NoteList[j].Beat - 1) * 4 + curRound.NoteList[j].NoteIndex - startNumb;
                        int endLongNumb = beginNumb + curRound.NoteList[j].Duration;
                        int beginPos = 0;
                        int endLongPos = 0;
                        lineData.GetPoint(beginNumb * speed, out beginPos);
                        lineData.GetPoint(endLongNumb * speed, out endLongPos);

                        LongNoteLine longLine = new LongNoteLine();
                        List<Vector2> longLinePoints = new List<Vector2>();
                        // The strip copies the points from beginPos up to endLongPos; endLongPos
                        // itself is not included.
                        longLinePoints.AddRange(lineData.PointList.GetRange(beginPos, endLongPos - beginPos));
                        longLine.Tex = GetLongLineTexture(curRound.NoteList[j].Channel, curRound.NoteList[j].Direction);
                        longLine.PosList = longLinePoints;
                        longLine.BeginIndex = beginPos;
                        longLine.EndIndex = endLongPos;
                        longLineQueue.Enqueue(longLine);
                    }
                }
                // Only the first strip gets a VectorLine now. Each later one is created when the
                // strip before it comes into view.
                if (longLineQueue.Count > 0)
                {
                    curLongLine = longLineQueue.Peek();
                    CreateLongNoteLine(curLongLine);
                }

                //长条移动线路
                for (int j = 0; j < curRound.CameraLineList.Count; j++)
                {
                    CameraLineData caline = new CameraLineData();
                    caline.LineData = new LinePointData();
                    caline.LineData.PointList.AddRange(curRound.CameraLineList[j].Points);
                    caline.LineData.ResetPoint(PointSpacingDistance);
                    caline.Ratio = curRound.CameraLineList[j].Ratio;
                    // EndRatio is the start distance plus the camera path length, over the round
                    // length. Ratio 0.25 of 800 is 200, and a 100-unit camera path gives 300 / 800
                    // = 0.375.
                    float endLength = Mathf.Lerp(0, lineData.GetLength(), caline.Ratio) + caline.LineData.GetLength();
                    caline.EndRatio = endLength / lineData.GetLength();
                    caLineQueue.Enqueue(caline);
                }
                if (caLineQueue.Count > 0)
                {
                    curCaLine = caLineQueue.Dequeue();
                }
                // The new line starts with an empty draw range; Update extends it as audio time
                // passes DisplayTime.
                curLine.drawStart = 0;
                curLine.drawEnd = 0;
                curLine.Draw();
            }
        }

        void CreateLongNoteLine(LongNoteLine longLine)
        {
            // The line comes from the pool inactive and empty. Update sets its range and activates
            // it once the strip is in view.
            longLine.Line = GetLongLine(longLine.PosList, longLine.Tex);
            longLine.Line.texture = longLine.Tex;
            longLine.Line.rectTransform.anchoredPosition = Vector3.zero;
            longLine.Line.rectTransform.localScale = Vector3.one;
            longLine.Line.drawDepth = 2;
            longLine.Line.continuousTexture = true;
            longLine.Line.textureScale = 1.0f;
            //不生成额外的点去填充圆弧
            longLine.Line.maxWeldDistance = Mathf.Sqrt(LongLineWidth * 2);
            longLine.Line.drawStart = 0;
            longLine.Line.drawEnd = 0;
            longLine.Line.Draw();
        }

        #region 长条线的复用

        /// <summary>
        /// 复用
        /// </summary>
        /// <returns></returns>
        public Vectrosity.VectorLine GetLongLine(List<Vector2> pointList, Texture tex)
        {
            Vectrosity.VectorLine line = null;
            if (longLinePoolsQueue.Count == 0)
            {
                line = new Vectrosity.VectorLine("LoneLine", pointList, tex, LongLineWidth, Vectrosity.LineType.Continuous, Vectrosity.Joins.Weld);
                line.SetCanvas(vectorCanvas);
            }
            else
            {
                line = longLinePoolsQueue.Dequeue();
                line.points2 = pointList;
                line.texture = tex;
                line.SetColor(Color.white);
            }
            line.active = false;
            return line;
        }

        /// <summary>
        /// 回收
        /// </summary>
        /// <param name="line"></param>
        public void RecycleLongLine(Vectrosity.VectorLine line)
        {
            // Null lines are ignored. The others are drawn empty, hidden and put back for
            // GetLongLine.
            if (line != null)
            {
                line.drawStart = 0;
                line.drawEnd = 0;
                line.Draw();
                line.active = false;
                longLinePoolsQueue.Enqueue(line);
            }
        }
        #endregion

        /// <summary>
        /// Combo levels 0, 1 and 2 map to the first three textures. Any other level returns the
        /// fourth.
        /// </summary>
        Texture CurrentLineTexture
        {
            get
            {
                if (currentComboLevel == 0) return lineTx1;
                else if (currentComboLevel == 1) return lineTx2;
                else if (currentComboLevel == 2) return lineTx3;

                return lineTx4;
            }
        }

        /// <summary>
        /// LongBoth strips are yellow. Every other channel is blue when the direction is Left and
        /// red otherwise.
        /// </summary>
        Texture GetLongLineTexture(eTrackChannelType channel,eTrackDirection dir)
        {
            if (channel == eTrackChannelType.LongBoth)
            {
                return longLineTxYellow;
            }
            else
            {
                return dir == eTrackDirection.Left ? longLineTxBlue:longLineTxRed;
            }
        }

        #region 轨迹音游计分
        void CloseRefreshJudgeCirclePos()
        {
            isOpenJudgePos = false;
        }

        private uint currentCombo = 0;
        private int currentComboLevel = 0;
        /// <summary>
        /// Maximum reachable combo, counting every scoring pass of every note. It is set by
        /// CalculateNoteTotalScore.
        /// </summary>
        public uint TotalComboNum
        {
            get;
            private set;
        }
        private int currentTotalScore = 0;
        /// <summary>
        /// Score of a perfect play, sent beside the current total in every score-change event.
        /// </summary>
        private int totalNoteScore = 0;
        private uint singlePoint = 0;       //单个note分数
        private uint doublePoint = 0;       //双note
        private uint longPoint = 0;
        private uint longDoublePoint = 0;   //长按两侧
        private uint slidePoint = 0;        //滑块
        private uint badRatio = 0,
            coolRatio = 0,
            greatRatio = 0,
            PerfectRatio = 0;
        private Config_t_system_config.BubbleComboRatio[] comboRatios;
        private uint critNoteRatio = 0;
        /// <summary>
        /// Crit run state: isOpenCrit is set by the first critical note, and isMissCrit is set once
        /// a miss happens inside the run. Both are cleared when the run's bonus is collected.
        /// </summary>
        private bool isOpenCrit = false;
        private bool isMissCrit = false;
        private int currentCritCount = 0;
        /// <summary>
        /// Accumulates scored notes until a report is sent. It is created lazily with the next
        /// round index.
        /// </summary>
        private TrackRoundMark currentRoundMark;
        private int roundMarkCount = 0;
        private float lastSendTime = 0;
        /// <summary>
        /// Plays the love fly animation from a judge effect's screen position only in couple dance,
        /// while in the love state, and when this judge level gives love value.
        /// </summary>
        private void OnPlayCoupleLoveAnim(eNoteJudgeLevel lvl, Vector3 pos)
        {
            if (isCoupleDance && isInCoupleLove && coupleMode.HasJudgeLoveValue(lvl))
            {
                loveStartPos.Clear();
                loveStartPos.Add(nguiCamera.ScreenToWorldPoint(pos));
                Messenger<List<Vector3>>.Broadcast("OnShowLoveFlyAnim", loveStartPos);
            }
        }
        /// <summary>
        /// 计算得分
        /// </summary>
        /// <param name="noteIndex"></param>
        private void CalculeNoteScore(int noteIndex)
        {
            if(starBossCtrl!=null)
            {
                // The boss score is shown before the index is range-checked.
                starBossCtrl.ShowBossScore(noteIndex);
            }
            if (noteIndex < 0 || noteIndex >= noteAllList.Count)
            {
                Debug.LogError(string.Format("NoteNumb: {0} note find!!", noteIndex));
                return;
            }

            //每次都判断是否为同一个通道轮次，记录轮次数据
            if (currentRoundMark == null)
            {
                currentRoundMark = new TrackRoundMark();
                currentRoundMark.RoundIndex = ++roundMarkCount;
            }

            TrackNote note = noteAllList[noteIndex];
            int calculeCount = 1;
            // A long note with a hit tail scores 2 + Duration / LongCalculateInterval passes.
            // Without a hit tail it scores 1 + LongNoteCenterCombo passes, or none if missed. A
            // short note scores one pass.
            if (note.IsLong())
            {
                if (note.isHitSecond)
                {
                    calculeCount = 2 + note.Duration / TrackNote.LongCalculateInterval;
                }
                else
                {
                    if (note.judgeLevel == eNoteJudgeLevel.Miss)
                    {
                        calculeCount = 0;
                    }
                    else
                    {
                        calculeCount = 1 + note.LongNoteCenterCombo;
                    }
                }
            }

            int currentNoteScore = 0;
            int noteScore = 0;
            int i = 0;
            uint basePoint = 0;
            // Perfect is the default, so Perfect, and any level not named below, scores at
            // PerfectRatio.
            uint ratio = PerfectRatio;

            if (note.NoteType == eNoteType.Critical && !isOpenCrit)
            {
                currentCritCount = 0;
                isOpenCrit = true;
                isMissCrit = false;
            }

            // Result grading only goes down: a Miss turns None or AC into Finish, and a Bad or
            // Cool turns None into AC.
            if (note.judgeLevel == eNoteJudgeLevel.Miss)
            {
                calculeCount = 0;
                if (isOpenCrit && !isMissCrit)
                {
                    isMissCrit = true;
                    Messenger.Broadcast("OnCloseTrackDanceCritEff");
                }
                if (AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.None
                    || AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.AC)
                {
                    AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.Finish;
                }
            }
            else if (note.judgeLevel == eNoteJudgeLevel.Bad)
            {
                ratio = badRatio;
                if (AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.None)
                {
                    AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.AC;
                }
            }
            else if (note.judgeLevel == eNoteJudgeLevel.Cool)
            {
                ratio = coolRatio;
                if (AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.None)
                {
                    AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.AC;
                }
            }
            else if (note.judgeLevel == eNoteJudgeLevel.Great)
            {
                ratio = greatRatio;
            }


            // Each pass raises the combo before its ratio is read, so a long note can cross combo
            // tiers partway through.
            while (i < calculeCount)
            {
                i++;
                currentCombo++;
                currentNoteScore = 0;
                uint rat = getComboRatio(currentCombo);

                basePoint = singlePoint;
                if (note.Channel == eTrackChannelType.Both)
                {
                    basePoint = doublePoint;
                }
                else if (note.Channel == eTrackChannelType.LongBoth)
                {
                    basePoint = longDoublePoint;
                }
                else if (note.Channel == eTrackChannelType.LongSingle)
                {
                    basePoint = longPoint;
                }
                else if (note.Channel == eTrackChannelType.Slider)
                {
                    basePoint = slidePoint;
                }

                if (isOpenCrit && !isMissCrit)
                {
                    currentNoteScore = (int)((ulong)rat * basePoint * ratio * critNoteRatio / (100 * 10000));
                    currentCritCount++;
                }
                else
                {
                    currentNoteScore = (int)(rat * basePoint * ratio / 10000);
                }

                //boss的技能影响
                if (starBossCtrl != null)
                {
                    // XuRuo scales the pass by f_WeakCoefficient / 10000. RuoShi makes the pass
                    // negative unless the judge level is Perfect.
                    if (starBossCtrl.IsSufferSkillEffect(noteIndex, eBossSkillType.XuRuo))
                    {
                        currentNoteScore = currentNoteScore * (int)starBossCtrl.GetNodeSkill(noteIndex).f_WeakCoefficient / 10000;
                    }
                    else if (starBossCtrl.IsSufferSkillEffect(noteIndex, eBossSkillType.RuoShi))
                    {
                        if (note.judgeLevel != eNoteJudgeLevel.Perfect)
                        {
                            currentNoteScore = currentNoteScore * -1;
                        }
                    }
                }

                noteScore += currentNoteScore;
            }

            //SP技能 激励乐谱
            m_danceSkill.ScoreImprove(note.judgeLevel, ref noteScore);

            currentTotalScore += noteScore;
            Messenger<int, int>.Broadcast("BubbleModeScoreChange", currentTotalScore, totalNoteScore);

            if (isOpenCrit && !isMissCrit)
            {
                Messenger.Broadcast("AppearOneCritBall");
            }

            #region 数据统计详情

            if (lastSendTime == 0)
            {
                lastSendTime = note.HideTime;
            }

            bool isSend = false;
            bool isCollectCrit = false;

            //下一个音符是否跟当前音符的距离超过2s就发送这波数据
            if (noteIndex + 1 == noteAllList.Count)
            {
                isSend = true;
            }
            else if (noteAllList[noteIndex + 1].HideTime - lastSendTime >= 2)
            {
                isSend = true;
            }

            //收集必杀技的怒气
            if (isOpenCrit)
            {
                if (noteIndex + 1 == noteAllList.Count || noteAllList[noteIndex + 1].NoteType != eNoteType.Critical)
                {
                    isSend = true;
                    isCollectCrit = true;
                }
            }

            // The note is recorded in the round mark and the robots are scored for it before any
            // report is sent, so the report carries their updated state.
            currentRoundMark.CloseNote(note, noteScore, calculeCount, starBossCtrl == null ? 0 : starBossCtrl.GetNodeSkillID(noteIndex), isMissCrit);
            GetAllRobotScore(note, noteIndex);

            if (isSend)
            {
                // On a crit collection the run's critScore is added to the total and the run is
                // closed. The mark is then dropped, so the next note starts a new round index.
                currentRoundMark.SendRoundResult(currentCritCount, isCollectCrit, m_RobotScore);
                Messenger<int>.Broadcast("RefreshDanceProgressRatio", currentRoundMark.RoundIndex);
                if (isCollectCrit)
                {
                    //收集一段必杀技总怒气
                    currentTotalScore += (int)currentRoundMark.critScore;
                    Messenger<int, int>.Broadcast("BubbleModeScoreChange", currentTotalScore, totalNoteScore);
                    Messenger<int, int>.Broadcast("CollectAllCritBall", currentCritCount, (int)currentRoundMark.critScore);
                    isOpenCrit = false;
                    isMissCrit = false;
                }
                currentRoundMark = null;
            }

            #endregion

            //重置combo
            if (note.judgeLevel == eNoteJudgeLevel.Miss || (note.IsLong() && !note.isHitSecond))
            {
                currentCombo = 0;
            }
            //刷新经验值
            int targetLevel = 0;
            // The level is the number of thresholds the combo has passed. With thresholds 10, 30
            // and 50, a combo of 35 gives level 2.
            for (i = 0; i < comboRatios.Length; i++)
            {
                if (currentCombo <= comboRatios[i].combo)
                {
                    break;
                }
                else
                {
                    targetLevel = i + 1;
                }
            }
            if (currentCombo == 0)
            {
                Messenger.Broadcast("BubbleModeComboStop");
            }
            if (targetLevel != currentComboLevel)
            {
                currentComboLevel = targetLevel;
                Messenger<int>.Broadcast("BubbleModelChangeComboLvl", currentComboLevel);
                if (curLine != null)
                {
                    curLine.texture = CurrentLineTexture;
                    curLine.Draw();
                }
            }
            //更新
            var clint = getComboRatio(currentCombo);
            // The combo ratio is sent divided by 100, so 120 is shown as 1.2.
            Messenger<uint,float>.Broadcast("BubbleModeComboAdd", currentCombo, clint / 100.0f);
            if (isCoupleDance)
            {
                if (coupleMode.UpdateLoveCombo(currentCombo))//更新连击值成功
                {
                    isInCoupleLove = coupleMode.IsInComboLove;
                    Messenger<bool>.Broadcast("ChangeCoupleLoveState", isInCoupleLove);
                }
                if (coupleMode.CalculateSelfLoveValue(note.judgeLevel, 1) != 0)
                {
                    Messenger<UInt32, UInt32>.Broadcast("RefreshSelfLoveValue",
                        coupleMode.SelfLoveValue, coupleMode.MaxLoveValue);
                }
            }
        }

        /// <summary>
        /// 计算长按音符成功时的分数
        /// </summary>
        /// <param name="noteIndex"></param>
        private void CalculeLongNoteHoldScore(int noteIndex)
        {
            if (noteIndex < 0 || noteIndex >= noteAllList.Count)
            {
                Debug.LogError(string.Format("CalculeLongNoteHoldScore NoteNumb: {0} note find!!", noteIndex));
                return;
            }
            var note = noteAllList[noteIndex];
            if (!note.IsLong())
            {
                Debug.LogError(string.Format("CalculeLongNoteHoldScore Note isNot LongNote NoteNumb: {0}", noteIndex));
                return;
            }
            int calculeCount = 1;
            if (note.isHitSecond)
            {
                calculeCount = 2 + note.Duration / TrackNote.LongCalculateInterval;
            }
            else
            {
                if (note.judgeLevel == eNoteJudgeLevel.Miss)
                {
                    calculeCount = 0;
                }
                else
                {
                    calculeCount = 1 + note.LongNoteCenterCombo;
                }
            }

            uint ratio = PerfectRatio;
            if (note.judgeLevel == eNoteJudgeLevel.Bad)
                ratio = badRatio;
            else if (note.judgeLevel == eNoteJudgeLevel.Cool)
                ratio = coolRatio;
            else if (note.judgeLevel == eNoteJudgeLevel.Great)
                ratio = greatRatio;

            int currentNoteScore = 0;
            uint rat = 0;
            uint critScore = 0;
            // Base points are longPoint unless the channel is LongBoth.
            uint basePoint = longPoint;
            if (note.Channel == eTrackChannelType.LongBoth)
            {
                basePoint = longDoublePoint;
            }
            for (int i = 0; i < calculeCount; i++)
            {
                // Pass i uses the combo ratio for currentCombo + i + 1, matching the combo each
                // pass would reach.
                rat = getComboRatio(currentCombo + (uint)(i + 1));
            
                if (isOpenCrit && !isMissCrit)
                {
                    critScore = (uint)((ulong)rat * basePoint * ratio * critNoteRatio / (100 * 10000));
                    //SP技能，激励乐谱
                    m_danceSkill.ScoreImprove(note.judgeLevel, ref critScore);
                    currentNoteScore += (int)critScore;
                }
                else
                {
                    critScore = rat * basePoint * ratio / 10000;
                    //SP技能，激励乐谱
                    m_danceSkill.ScoreImprove(note.judgeLevel, ref critScore);
                    currentNoteScore += (int)critScore;
                }
            }

            //刷新总得分
            Messenger<int, int>.Broadcast("BubbleModeScoreChange", currentTotalScore + currentNoteScore, totalNoteScore);
            uint currentCmbo;
            // A tail that was judged but not hit shows a combo of 0. Otherwise the preview combo
            // is the current combo plus the passes.
            if (!note.isHitSecond && note.isJudgeSecond)
            {
                currentCmbo = 0;
            }
            else
            {
                currentCmbo = currentCombo + (uint)calculeCount;
                if (isOpenCrit && !isMissCrit)
                {
                    Messenger.Broadcast("AppearOneCritBall");
                }
            }
            int curretLevel = 0;
            for (int i = 0; i < comboRatios.Length; i++)
            {
                if (currentCmbo <= comboRatios[i].combo)
                {
                    break;
                }
                else
                {
                    curretLevel = i + 1;
                }
            }
            if (currentCmbo == 0)
            {
                Messenger.Broadcast("BubbleModeComboStop");
            }
            if (curretLevel != currentComboLevel)
            {
                currentComboLevel = curretLevel;
                Messenger<int>.Broadcast("BubbleModelChangeComboLvl", currentComboLevel);
                if (curLine != null)
                {
                    curLine.texture = CurrentLineTexture;
                    curLine.Draw();
                }
            }

            //更新
            var clint = getComboRatio(currentCmbo);
            Messenger<uint, float>.Broadcast("BubbleModeComboAdd", currentCmbo, clint / 100.0f);

            if (isCoupleDance)
            {
                if (coupleMode.UpdateLoveCombo(currentCmbo))//更新连击值成功
                {
                    isInCoupleLove = coupleMode.IsInComboLove;
                    Messenger<bool>.Broadcast("ChangeCoupleLoveState", isInCoupleLove);
                }
                if (coupleMode.CalculateSelfLoveValue(note.judgeLevel, 1) != 0)
                {
                    Messenger<UInt32, UInt32>.Broadcast("RefreshSelfLoveValue",
                        coupleMode.SelfLoveValue, coupleMode.MaxLoveValue);
                }
            }
        }

        /// <summary>
        /// 取得连击对应分数比
        /// </summary>
        /// <param name="_combo"></param>
        /// <returns></returns>
        private uint getComboRatio(uint _combo)
        {
            uint outRatio = 100;
            for (int i = 0; i < comboRatios.Length; i++)
            {
                if (_combo <= comboRatios[i].combo)
                {
                    break;
                }
                else
                {
                    outRatio = comboRatios[i].ratio;
                }
            }
            return outRatio;
        }

        /// <summary>
        /// 计算可以获得的总分
        /// </summary>
        private void CalculateNoteTotalScore()
        {
            int outScore = 0;
            int score = 0;
            uint combo = 0;
            uint basePoint = 0;
            uint ratio = 0;
            bool isAddStart = false;
            bool nextIsCrit = false;
            int judgeCount = 0;
            TrackNote tempNote = null;
            for (int m = 0, maxCount = noteAllList.Count; m < maxCount; m++)
            {
                tempNote = noteAllList[m];
                score = 0;
                int calculeCount = 1;
                if (tempNote.IsLong())
                {
                    calculeCount = 2 + tempNote.Duration / TrackNote.LongCalculateInterval;
                }

                for (int c = 0; c < calculeCount; c++)
                {
                    combo++;
                    uint comboRatio = getComboRatio(combo);

                    ratio = PerfectRatio;

                    basePoint = singlePoint;
                    if (tempNote.Channel == eTrackChannelType.Both)
                    {
                        basePoint = doublePoint;
                    }
                    else if (tempNote.Channel == eTrackChannelType.LongBoth)
                    {
                        basePoint = longDoublePoint;
                    }
                    else if (tempNote.Channel == eTrackChannelType.LongSingle)
                    {
                        basePoint = longPoint;
                    }
                    else if (tempNote.Channel == eTrackChannelType.Slider)
                    {
                        basePoint = slidePoint;
                    }

                    // A run starts at the first critical note after a non-critical one. judgeCount
                    // counts the run's passes, so three short critical notes give judgeCount 3 and
                    // the bonus on the third pass.
                    if (tempNote.NoteType == eNoteType.Critical && !nextIsCrit)
                    {
                        judgeCount = 0;
                        nextIsCrit = true;
                    }
                    if (nextIsCrit)
                    {
                        score = (int)((ulong)comboRatio * basePoint * ratio * critNoteRatio / (100 * 10000));
                        judgeCount ++;
                    }
                    else
                    {
                        score = (int)(comboRatio * basePoint * ratio / 10000);
                    }

                    //增幅结算
                    if (nextIsCrit && c + 1 == calculeCount)
                    {
                        if (m + 1 == maxCount || noteAllList[m + 1].NoteType != eNoteType.Critical)
                        {
                            nextIsCrit = false;
                            isAddStart = true;
                        }
                    }
                    int critAdd=0;
                    if (isAddStart)
                    {
                        isAddStart = false;
                        critAdd = (int)(Config_t_system_config.Singleton.TrackCritNoteScore * judgeCount *
                                        Config_t_system_config.Singleton.TrackCritRoundRatio / 100);
                    }
                    score += critAdd;

                    //SP技能，激励乐谱
                    m_danceSkill.ScoreImprove(ref score);
                    outScore += score;
                }

                #region 轨迹音游计分详情

                if (lastSendTime == 0)
                {
                    lastSendTime = tempNote.HideTime;
                }

                bool isSend = false;

                //下一个音符是否跟当前音符的距离超过2s就发送这波数据
                if (m + 1 == noteAllList.Count)
                {
                    isSend = true;
                }
                else if (noteAllList[m + 1].HideTime - lastSendTime >= 2)
                {
                    isSend = true;
                }
                //收集必杀技的怒气
                else if (tempNote.NoteType == eNoteType.Critical && noteAllList[m + 1].NoteType != eNoteType.Critical)
                {
                    isSend = true;
                }

                if (isSend) totalRoundMarkCount++;

                #endregion
            }

            TotalComboNum = combo;
            totalNoteScore = outScore;

            if (isCoupleDance)
            {
                coupleMode.CalculateTotalLoveValue(TotalComboNum);
            }
        }

        /// <summary>
        /// 机器人运算得分
        /// </summary>
        /// <param name="note"></param>
        /// <param name="noteIndex"></param>
        private void GetAllRobotScore(TrackNote note, int noteIndex)
        {
            var teamInfo = CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo;
            if (teamInfo != null)
            {
                List<CasualBattlePlayerInfo> all = teamInfo.listPlayer;
                for (int i = 0, max = all.Count; i < max; i++)
                {
                    if (all[i].m_IsRobot == true)
                    {
                        var prop = all[i].RoleID;
                        if (!m_RobotScore.ContainsKey(prop))
                        {
                            m_RobotScore.Add(prop, new PVPRobotScoreInfo());
                        }
                        // m_NodeNumb is one-based; the lookup subtracts one again, so it queries
                        // by NoteNumb.
                        m_RobotScore[prop].m_NodeNumb = note.NoteNumb + 1;
                        var scoreInfo = CSingleton<ClientCasualBattle>.Singleton.GetRobotScoreLevel(prop, m_RobotScore[prop].m_NodeNumb - 1);
                        RobotCombo(prop, note, (eNoteJudgeLevel)scoreInfo.m_JudgeLevel, noteIndex);
                    }
                }
            }
        }

        /// <summary>
        /// 计算
        /// </summary>
        private void RobotCombo(uint roleId, TrackNote note, eNoteJudgeLevel judgeLevel, int noteIndex)
        {
            // Pass counts follow the player's rules. The Miss test uses the robot's level, but
            // isHitSecond and LongNoteCenterCombo are read from the note.
            int calculeCount = 1;
            if (note.IsLong())
            {
                if (note.isHitSecond)
                {
                    calculeCount = 2 + note.Duration / TrackNote.LongCalculateInterval;
                }
                else
                {
                    if (judgeLevel == eNoteJudgeLevel.Miss)
                    {
                        calculeCount = 0;
                    }
                    else
                    {
                        calculeCount = 1 + note.LongNoteCenterCombo;
                    }
                }
            }

            if (note.NoteType == eNoteType.Critical && !m_RobotScore[roleId].m_IsOpenCrit)
            {
                m_RobotScore[roleId].m_CritNoteCount = 0;
                m_RobotScore[roleId].m_IsOpenCrit = true;
                m_RobotScore[roleId].m_IsMissCrit = false;
            }

            // A robot miss is counted here and gives no passes, so RobotScore does not run for it.
            if (judgeLevel == eNoteJudgeLevel.Miss)
            {
                calculeCount = 0;
                m_RobotScore[roleId].m_Miss++;
                if (m_RobotScore[roleId].m_IsOpenCrit && !m_RobotScore[roleId].m_IsMissCrit)
                {
                    m_RobotScore[roleId].m_IsMissCrit = true;
                }
            }

            // Each pass raises the robot's combo and maximum before scoring, and threads the crit
            // count in and out of RobotScore.
            for (int i = 0; i < calculeCount; i++)
            {
                m_RobotScore[roleId].m_Combo++;
                if (m_RobotScore[roleId].m_Combo > m_RobotScore[roleId].m_MaxCombo)
                {
                    m_RobotScore[roleId].m_MaxCombo = m_RobotScore[roleId].m_Combo;
                }
                RobotScore(m_RobotScore[roleId].m_CritNoteCount, note, m_RobotScore[roleId], judgeLevel, calculeCount, out m_RobotScore[roleId].m_CritNoteCount);
            }
            
            // The combo is saved because RobotSend may clear it based on the note's own judge
            // level. The next line then sets it from the robot's level instead.
            var robotComboBefore = m_RobotScore[roleId].m_Combo;
            RobotSend(note, m_RobotScore[roleId], noteIndex);
            //重置combo
            m_RobotScore[roleId].m_Combo = (judgeLevel == eNoteJudgeLevel.Miss || (note.IsLong() && !note.isHitSecond)) ? (ushort)0 : robotComboBefore;
        }

        /// <summary>
        /// Scores one robot pass with the player's formulas. Judge counters are raised per pass, so
        /// a Perfect long note with 4 passes adds 4 to m_Perfect. A crit pass adds one to the crit
        /// count it returns.
        /// </summary>
        private void RobotScore(uint inCritNoteCount, TrackNote note, PVPRobotScoreInfo scoreInfo, eNoteJudgeLevel judgeLevel, int calCount, out uint outCritNoteCount)
        {
            outCritNoteCount = inCritNoteCount;
            ulong score = 0;
            uint basePoint = 0;
            uint ratio = 0;
            uint comboRatio = getComboRatio(scoreInfo.m_Combo);
            switch (judgeLevel)
            {
                case eNoteJudgeLevel.Miss:
                    scoreInfo.m_Miss++;
                    break;
                case eNoteJudgeLevel.Bad:
                    ratio = badRatio;
                    scoreInfo.m_Bad++;
                    break;
                case eNoteJudgeLevel.Cool:
                    ratio = coolRatio;
                    scoreInfo.m_Cool++;
                    break;
                case eNoteJudgeLevel.Great:
                    ratio = greatRatio;
                    scoreInfo.m_Great++;
                    break;
                case eNoteJudgeLevel.Perfect:
                    ratio = PerfectRatio;
                    scoreInfo.m_Perfect++;
                    break;
            }
            basePoint = singlePoint;
            switch (note.Channel)
            {
                case eTrackChannelType.Both:
                    basePoint = doublePoint;
                    break;
                case eTrackChannelType.LongBoth:
                    basePoint = longDoublePoint;
                    break;
                case eTrackChannelType.LongSingle:
                    basePoint = longPoint;
                    break;
                case eTrackChannelType.Slider:
                    basePoint = slidePoint;
                    break;
            }
            if (scoreInfo.m_IsOpenCrit && !scoreInfo.m_IsMissCrit)
            {
                score = (ulong)comboRatio * basePoint * ratio * critNoteRatio / (100 * 10000);
                outCritNoteCount = inCritNoteCount + 1;
            }
            else
            {
                score = comboRatio * basePoint * ratio / 10000;
            }
            scoreInfo.m_Score += (int)score;
        }

        /// <summary>
        /// Same send rules as the player. Only a crit collection changes the score:
        /// TrackCritNoteScore * count * TrackCritRoundRatio / 100, for example 50 * 4 * 200 / 100 =
        /// 400. The run is then closed.
        /// </summary>
        private void RobotSend(TrackNote note, PVPRobotScoreInfo robotCombo, int noteIndex)
        {
            if (robotCombo.m_LastSendTime == 0)
            {
                robotCombo.m_LastSendTime = note.HideTime;
            }
            bool isSend = false, isCollectCrit = false;
            //下一个音符是否跟当前音符的距离超过2s就发送这波数据
            if (noteIndex + 1 == noteAllList.Count)
            {
                isSend = true;
            }
            else if (noteAllList[noteIndex + 1].HideTime - robotCombo.m_LastSendTime >= 2)
            {
                isSend = true;
            }
            //收集必杀技的怒气
            if (robotCombo.m_IsOpenCrit)
            {
                if (noteIndex + 1 == noteAllList.Count || noteAllList[noteIndex + 1].NoteType != eNoteType.Critical)
                {
                    isSend = true;
                    isCollectCrit = true;
                }
            }
            if (isSend && isCollectCrit)
            {
                int critScore = (int)(Config_t_system_config.Singleton.TrackCritNoteScore * robotCombo.m_CritNoteCount * Config_t_system_config.Singleton.TrackCritRoundRatio) / 100;
                robotCombo.m_Score += critScore;
                robotCombo.m_IsOpenCrit = false;
                robotCombo.m_IsMissCrit = false;
            }
            //重置combo
            if (note.judgeLevel == eNoteJudgeLevel.Miss || (note.IsLong() && !note.isHitSecond))
            {
                robotCombo.m_Combo = 0;
            }
        }

        /// <summary>
        /// 取总的音符长度
        /// </summary>
        /// <returns></returns>
        public int GetTotalNoteNum()
        {
            // The number of notes queued across all rounds, which is also the range of valid note
            // indices.
            return noteAllList.Count;
        }
        #endregion
    }
}
