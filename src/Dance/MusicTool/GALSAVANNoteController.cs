/*
 * Runs one GALSAVAN chart session. Init turns the chosen difficulty's notes into display times,
 * judge windows and a spawn queue, works out the perfect-play total and the runs of critical
 * notes, and loads the scoring config. Update runs each frame while the BGM plays. It spawns note
 * UIs from pooled objects as their display times pass, fires challenge and showtime events, and
 * collects finished notes. Input handlers take a screen position or a channel number and route it
 * to the live note UIs, whose callbacks queue hits. calcNoteScore keeps combo, score and
 * critical-run state and sends results in batches. Stop or EndGame then drop the shared Instance.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using Dance.MusicTool;
using JallaRa.Network.Utility;
using Modules.UI;

namespace Dance.MusicTool
{
    public class GALSAVANNoteController
    {
        /// <summary>
        /// Chart notes in time order that are waiting to spawn; FindNextNote drains it and moves
        /// the Type-channel entries it passes into typeQueue.
        /// </summary>
        private Queue<GALSAVANNote> noteQueue = new Queue<GALSAVANNote>();
        /// <summary>
        /// Every note of the chosen difficulty, Type-channel entries and double End halves
        /// included; CalculateNoteTotalScore walks this list.
        /// </summary>
        private List<GALSAVANNote> totalNote = new List<GALSAVANNote>();
        /// <summary>
        /// Notes whose doubleNoteType is not End, so each double pair appears once; Init groups the
        /// critical runs from this list.
        /// </summary>
        private List<GALSAVANNote> scoreNote = new List<GALSAVANNote>();
        /// <summary>
        /// Type-channel notes in the order FindNextNote passed them; Update takes them one at a
        /// time into nextTypeNote.
        /// </summary>
        private Queue<GALSAVANNote> typeQueue = new Queue<GALSAVANNote>();
        /// <summary>
        /// Start time in seconds of each critical run, in chart order; Update broadcasts
        /// ShowDanceChallengeEffect once per entry when the BGM time reaches it.
        /// </summary>
        private Queue<float> challengeTimePoint = new Queue<float>();
        private static GALSAVANNoteController _ins = null;
        /// <summary>
        /// Built on first access. Stop and EndGame set it back to null, so the next access builds a
        /// fresh controller with empty state, and that controller needs Init before Update or any
        /// input call.
        /// </summary>
        public static GALSAVANNoteController Instance
        {
            get
            {
                if (_ins == null)
                {
                    _ins = new GALSAVANNoteController();
                }
                return _ins;
            }
        }
        private MusicData musicData;
        private GALSAVANMusicData galsavanMusicData;
        /// <summary>
        /// Returns 0 until Init has set musicData.
        /// </summary>
        public float MusicBPM
        {
            get { return musicData != null ? musicData.BPM : 0.0f; }
        }
        private AudioSource playSource;
        /// <summary>
        /// The next playable note to spawn; it becomes null once noteQueue holds no more non-Type
        /// notes.
        /// </summary>
        private GALSAVANNote nextNote;
        /// <summary>
        /// The Type-channel note whose display time Update is waiting for; while it is null, Update
        /// checks only for the end of the music.
        /// </summary>
        private GALSAVANNote nextTypeNote;
        /// <summary>
        /// Pool that hands out and takes back note GameObjects; Init also points its NoteRoot at
        /// the window's note root.
        /// </summary>
        public GALSAVANNoteManager NotePool;
        /// <summary>
        /// UI camera that FindChannel uses to cast rays from screen positions onto the lane
        /// buttons.
        /// </summary>
        private Camera camera;
        private Transform noteRoot;
        private GameObject nguiObj;

        //相关资源
        private UI_GALSAVANTatget galsavanWnd;

        private UnityEngine.Object singlePrefab;
        private UnityEngine.Object longPrefab;
        private UnityEngine.Object slidePrefab_Left;
        private UnityEngine.Object slidePrefab_Right;
        private GameObject simpleNotePrefab;
        private GameObject endNotePrefab;
        private GameObject pathUpPrefab;
        private GameObject pathLeftPrefab;
        private GameObject pathRightPrefab;
        /// <summary>
        /// One texture per combo skin level A to D, indexed by ComboLevel; each entry stays null
        /// until its asynchronous load callback runs.
        /// </summary>
        private Texture2D[] noteSkinsTexs = new Texture2D[4];
        private MainImageAssetItem[] noteSkinsAssets = new MainImageAssetItem[4];

        /// <summary>
        /// Seconds a note spends on screen ahead of its beat. It is static, so every note UI shares
        /// the value set by the latest Init.
        /// </summary>
        public static float noteLeadTime = 0.0f;
        /// <summary>
        /// Hits since the last Miss; it drives the combo ratio and the combo tier, and combo_max
        /// keeps the highest value reached.
        /// </summary>
        private uint combo_now = 0;
        private int currentComboLvl = 0;//小气泡段位
        private uint combo_max = 0;
        /// <summary>
        /// When true, Update calls AutoPlay on each live note UI instead of collecting single notes
        /// whose IsEnd is set.
        /// </summary>
        public bool isAutoPlay = false;
        //分数计算段位
        private Config_t_system_config.BubbleComboRatio[]
            comboRatios;

        /// <summary>
        /// Base points per note kind, read from config in Init; both scoring paths pick one by note
        /// type and double role.
        /// </summary>
        private uint singlePoint;
        private uint doublePoint;
        private uint longPoint;
        private uint slidePoint;

        /// <summary>
        /// Rank multipliers. The score divides point × rank ratio × combo ratio by 10000, so with
        /// the base combo ratio of 100 a rank ratio of 100 gives exactly the base points.
        /// </summary>
        private uint badRatio;
        private uint coolRatio;
        private uint greatRatio;
        private uint PerfectRatio;
        private uint critNoteRatio;

        /// <summary>
        /// Live single-note UIs in spawn order; the input handlers iterate snapshots of this list.
        /// </summary>
        private List<Modules.UI.UI_Note_GALSAVAN> ui_list = new List<Modules.UI.UI_Note_GALSAVAN>();
        /// <summary>
        /// Single notes to release this frame. Update and onClickSingleNote both add to it, and
        /// Update clears it after scoring and pooling.
        /// </summary>
        private List<Modules.UI.UI_Note_GALSAVAN> ui_removeList = new List<Modules.UI.UI_Note_GALSAVAN>();
        private List<GALSAVANNote> noteList = new List<GALSAVANNote>();
        /// <summary>
        /// 长键 notes still in play, in chart order. FindNextNote(self) and FindNextDragNote search
        /// it for chain partners, and DelHaveDoneNoteData removes each entry as its UI is released.
        /// </summary>
        private List<GALSAVANNote> longNoteList = new List<GALSAVANNote>();
        /// <summary>
        /// Live long and slide UIs; ui_longRemoveList collects the ones to release at the end of
        /// Update.
        /// </summary>
        private List<UI_LongNote_GALSAVAN> ui_longList = new List<UI_LongNote_GALSAVAN>();
        private List<UI_LongNote_GALSAVAN> ui_longRemoveList = new List<UI_LongNote_GALSAVAN>();
        /// <summary>
        /// startNote keys of 长键 chains that had a Miss; parts of that chain not yet done are
        /// flagged IsMiss until its End UI is released.
        /// </summary>
        private List<string> ui_MissLongList = new List<string>();

        /// <summary>
        /// Long UIs that are already scored, so the per-frame checks don't score them again; an
        /// entry is dropped when its UI is released.
        /// </summary>
        private List<UI_LongNote_GALSAVAN> ui_longHaveDoneList = new List<UI_LongNote_GALSAVAN>();
        /// <summary>
        /// Rank of the first-judged half of a double note, keyed by "Beat_Note", kept until the
        /// other half is judged.
        /// </summary>
        private Dictionary<string, eNoteJudgeLevel> doubleJudgeList = new Dictionary<string, eNoteJudgeLevel>();

        /// <summary>
        /// curDepth starts at maxDepth and drops by 2 for each spawned note UI; ClearData resets
        /// it.
        /// </summary>
        private int maxDepth = 1000;
        private int curDepth = 1000;
        /// <summary>
        /// 计算跳舞分数的时候用到
        /// </summary>
        private int totalScore = 0;

        /// <summary>
        /// Score of a perfect run from CalculateNoteTotalScore; it is broadcast next to totalScore
        /// so listeners can show progress against it.
        /// </summary>
        private int totalNoteScore = 0;
        //跳舞段落
        private GALSAVANRound CurrRound;
        /// <summary>
        /// Last beat time in seconds. Update sets IsEnd once the BGM passes it with no Type note
        /// pending, and challenge start times are clamped to it.
        /// </summary>
        private float musicEndTime = -1;

        /// <summary>
        /// Set only by Update, and not cleared again until the next Init.
        /// </summary>
        public bool IsEnd;
        /// <summary>
        /// Count of scoring notes from CalculateNoteTotalScore; Init publishes it as
        /// TotalDanceRound.
        /// </summary>
        public uint TotalComboNum = 0;
        /// <summary>
        /// Starts at TotalComboNum and drops by one per calcNoteScore call; reaching zero forces
        /// the last batch to be sent.
        /// </summary>
        private uint allNote = 0; //用于最后一段的发送分数

        //暴星霸体用到
        private StarBossController starBossCtrl;
        /// <summary>
        /// One CriticalRound per run of consecutive critical notes, in chart order; calcNoteScore
        /// takes the next one when a critical note is scored with no run active.
        /// </summary>
        private Queue<CriticalRound> criticalRounds;

        /// <summary>
        /// The run being scored now; it is cleared after the batch that completes it is sent.
        /// </summary>
        private CriticalRound currentCritRound;
        /// <summary>
        /// When set, CreateNextNote spawns nothing, so an audience client builds no note UIs.
        /// </summary>
        private bool isAudience = false;
        private bool isCoupleDance = false;

        /// <summary>
        /// NoteSkinNum picks the texture set from settings; ComboLevel, set by UpdateSkinLevel,
        /// indexes noteSkinsTexs and must stay within 0 to 3.
        /// </summary>
        private int NoteSkinNum;
        private int ComboLevel;

        //技能作用类实例
        private DanceSkill m_danceSkill = null;

        private GALSAVANNote tempNextNote;
        /// <summary>
        /// BGM time in seconds for the current frame; calcNoteScore also reads it to decide when to
        /// send a batch.
        /// </summary>
        private float sourceTime;
        /// <summary>
        /// The first-judged half of the pending double note; only one pending pair is remembered at
        /// a time.
        /// </summary>
        private Modules.UI.UI_Note_GALSAVAN doubleNoteTemp;
        /// <summary>
        /// Set when a critical note misses. Until a non-critical note is scored, the rest of that
        /// run scores and sounds as normal notes and adds no crit balls.
        /// </summary>
        private bool isMissCrit;
        /// <summary>
        /// True while scoring is inside a run of critical notes, so only the first critical note of
        /// a run clears isMissCrit.
        /// </summary>
        private bool isOpenCrit;
        /// <summary>
        /// Critical notes hit with crit scoring since the last completed run; it is sent with that
        /// run's result and then reset.
        /// </summary>
        private ushort clickCritCount;
        private int clickPerfectCount;
        /// <summary>
        /// BGM time of the last batch send. It starts at 0, so the first note scored after one
        /// second of music sends at once.
        /// </summary>
        private float sendNoteTime;
        /// <summary>
        /// Number of calcNoteScore calls so far; it becomes RoundIndex of each sent batch and
        /// drives the progress broadcast.
        /// </summary>
        private int calculateCount;

        /// <summary>
        /// Must run before Update or any input handler. The order matters: ClearData empties a
        /// previous song's state before the new notes are queued, and the config points and ratios
        /// and m_danceSkill must exist before CalculateNoteTotalScore, which reads all of them.
        /// </summary>
        public void Init(GameObject _nguiObj, AudioSource _playSource, MusicData _musicData, GALSAVANMusicData _galsavanMusicData, GALSAVANNoteManager notePool, int difficulty, StarBossController starBossCtrl)
        {
            Common.AudioManager.InitAndroidAudio(eDanceGameMode.Bubble);
            isAudience = AppInterface.DanceModule.DanceLogic.IsAudience;
            isCoupleDance = AppInterface.DanceModule.DanceLogic.IsCoupleDance;
            currentComboLvl = 0;
            nguiObj = _nguiObj;
            NotePool = notePool;
            playSource = _playSource;
            musicData = _musicData;
            galsavanMusicData = _galsavanMusicData;
            this.starBossCtrl = starBossCtrl;
            //获取相关资源
            galsavanWnd = nguiObj.GetComponent<UI_DanceGALSAVAN>().GetTarget;
            galsavanWnd.gameObject.SetActive(true);
            galsavanWnd.OnShow();
            galsavanWnd.OnCreateRankFx(NotePool);
            //初始化Note目标
            noteRoot = galsavanWnd.NoteRoot;
            // The camera is looked up by hierarchy path, the child "Camera" under the "UI Root"
            // object.
            camera = UnityEngine.GameObject.Find("UI Root").transform.Find("Camera").GetComponent<Camera>();

            // Lead beats plus the speed setting, converted to seconds: with NoteLeadBeat 4, speed
            // value 2 and BPM 120, (4 + 2) × 60 / 120 = 3 s.
            noteLeadTime = (musicData.NoteLeadBeat + GALSAVANDef.GetNoteSpeedValue) * 60.0f / musicData.BPM;
            // LastBeatTime is in milliseconds: 95000 becomes 95 s.
            musicEndTime = musicData.LastBeatTime * 1.0f / 1000;
            NoteSkinNum = CSingleton<ClientSetting>.Singleton.GALSAVANNoteSkin;
            InitNoteSkins();
            // Clears data left by an earlier song before the note list is replaced. Difficulty 1
            // and 2 pick those score-note sets, and any other value falls back to set 3.
            ClearData();

            //获取当前难度的数据
            if (difficulty == 1)
                noteList = _galsavanMusicData.GetScoreNotes(1);
            else if (difficulty == 2)
                noteList = _galsavanMusicData.GetScoreNotes(2);
            else
                noteList = _galsavanMusicData.GetScoreNotes(3);

            // Eight boundary values make seven back-to-back windows, mirrored Bad, Cool, Great,
            // Perfect, Great, Cool, Bad; the array must hold at least eight entries.
            float[] defaultJudgeRange = Config_t_system_config.Singleton.GALSAVANJudgeRange;
            // User offset in milliseconds turned into seconds, for example 30 → 0.03 s, and added
            // to every display time below.
            float bias = (CSingleton<ClientSetting>.Singleton.BubbleOffsetTime) * 0.001f;

            for (int i = 0; i < noteList.Count; i++)
            {
                GALSAVANNote note = noteList[i];
                //计算时间
                float fixValue = note.Note / 4.0f;
                // Note adds quarter-beat steps to Beat. Example: FirstBeatTime 2000, Beat 10, Note
                // 2, NoteLeadBeat 4, speed 2, BPM 120 gives 2 + (10 + 0.5 − 4 − 2 − 1) × 0.5 =
                // 3.75 s.
                note.DisplayTime = musicData.FirstBeatTime * 1.0f / 1000 + (note.Beat + fixValue - musicData.NoteLeadBeat - GALSAVANDef.GetNoteSpeedValue - 1) * 60 / musicData.BPM;
                //计算秀动时间 .  (12 + 2)*(60/128)
                if (note.Channel == eGALSAVANChannel.Type)
                {
                    // Type notes leave out the speed and the −1 beat. A Start is shifted 2 beats
                    // later: with FirstBeatTime 2000, Beat 10, Note 0, lead 4 and BPM 120, a Start
                    // shows at 2 + 8 × 0.5 = 6 s and any other Type note at 2 + 6 × 0.5 = 5 s.
                    if (note.typeNoteType == eGALSAVANTypeNote.Start)
                    {
                        note.DisplayTime = musicData.FirstBeatTime * 1.0f / 1000 + ((note.Beat) + (fixValue) - musicData.NoteLeadBeat + 2 ) * 60 / musicData.BPM;
                    }
                    else
                    {
                        note.DisplayTime = musicData.FirstBeatTime * 1.0f / 1000 + ((note.Beat) + (fixValue) - musicData.NoteLeadBeat ) * 60 / musicData.BPM;
                    }
                }

                note.DisplayTime += bias;
                // Negative times are clamped to 0, so a note whose lead window begins before the
                // audio is due as soon as playback starts.
                note.DisplayTime = Mathf.Max(0.0f, note.DisplayTime);
                //计算判定时间
                note.RangeList.Clear();
                note.RangeList.Add(new NoteJudgeRange(defaultJudgeRange[0], defaultJudgeRange[1], eNoteJudgeLevel.Bad));
                note.RangeList.Add(new NoteJudgeRange(defaultJudgeRange[1], defaultJudgeRange[2], eNoteJudgeLevel.Cool));
                note.RangeList.Add(new NoteJudgeRange(defaultJudgeRange[2], defaultJudgeRange[3], eNoteJudgeLevel.Great));
                note.RangeList.Add(new NoteJudgeRange(defaultJudgeRange[3], defaultJudgeRange[4], eNoteJudgeLevel.Perfect));
                note.RangeList.Add(new NoteJudgeRange(defaultJudgeRange[4], defaultJudgeRange[5], eNoteJudgeLevel.Great));
                note.RangeList.Add(new NoteJudgeRange(defaultJudgeRange[5], defaultJudgeRange[6], eNoteJudgeLevel.Cool));
                note.RangeList.Add(new NoteJudgeRange(defaultJudgeRange[6], defaultJudgeRange[7], eNoteJudgeLevel.Bad));

                // 长键 parts also go to longNoteList so the chain lookups can find their partners.
                if (note.Type == eGALSAVANNoteType.长键)
                    longNoteList.Add(note);
                //加入队列
                noteQueue.Enqueue(note);
                totalNote.Add(note);
                // Double End halves stay out of scoreNote, so the run grouping below sees each
                // double pair once.
                if (note.doubleNoteType != eGALSAVANDoubleType.End)
                {
                    scoreNote.Add(note);
                }
            }

            // Groups consecutive critical notes of scoreNote into CriticalRounds and records when
            // each run starts; Type-channel entries are skipped.
            GALSAVANRound tempRound = null;
            int tempCriticalCount = 0;
            criticalRounds = new Queue<CriticalRound>();
            CriticalRound singleRound = null;
            for (int i = 0, max = scoreNote.Count; i < max; i++)
            {
                GALSAVANNote note = scoreNote[i];
                if (note.Channel != eGALSAVANChannel.Type)
                {
                    //判断并计算段数
                    if (tempRound == null)
                    {
                        tempRound = new GALSAVANRound();
                    }

                    //判断和计算段落数据
                    if (note.NoteType == eNoteType.Critical)
                    {
                        if (singleRound == null)
                        {
                            singleRound = new CriticalRound();
                        }
                        tempCriticalCount++;
                        // The key joins Beat, Note and the numeric channel with no separator, so
                        // Beat 12, Note 3, channel 2 gives "1232"; calcNoteScore builds the same
                        // string to tick the note off.
                        singleRound.SetNote(String.Format("{0}{1}{2}", note.Beat, note.Note, (int)note.Channel));
                        // Only the first note of a run adds a challenge time, clamped to the range
                        // 0 to musicEndTime.
                        if (tempCriticalCount == 1)
                        {
                            challengeTimePoint.Enqueue(Mathf.Clamp(note.DisplayTime, 0, musicEndTime));
                        }
                        // A run closes when the next scoreNote entry is not critical (that check
                        // also looks at Type-channel entries) or when the list ends.
                        if (i == scoreNote.Count - 1 || (i < scoreNote.Count - 1 && scoreNote[i + 1].NoteType != eNoteType.Critical))
                        {
                            tempCriticalCount = 0;
                            criticalRounds.Enqueue(singleRound);
                            singleRound = null;
                        }
                    }
                }
            }
            // Primes nextNote. Any Type notes that come before the first playable note land in
            // typeQueue, and the first of them becomes nextTypeNote.
            nextNote = FindNextNote();
            if (typeQueue.Count > 0)
                nextTypeNote = typeQueue.Dequeue();
            m_danceSkill = new DanceSkill();
            m_danceSkill.Init();
            // getComboRatio and the tier loop in calcNoteScore stop at the first threshold not
            // below the combo, so these tiers are expected in ascending combo order.
            comboRatios = Config_t_system_config.Singleton.GALSAVANComboRank;
            singlePoint = Config_t_system_config.Singleton.GALSAVANSingleNotePoint;
            doublePoint = Config_t_system_config.Singleton.GALSAVANDoubleNotePoint;
            longPoint = Config_t_system_config.Singleton.GALSAVANLongNotePoint;
            slidePoint = Config_t_system_config.Singleton.GALSAVANSlideNotePoint;

            badRatio = Config_t_system_config.Singleton.GALSAVANBadRatio;
            coolRatio = Config_t_system_config.Singleton.GALSAVANCoolRatio;
            greatRatio = Config_t_system_config.Singleton.GALSAVANGreateRatio;
            PerfectRatio = Config_t_system_config.Singleton.GALSAVANPerfectRatio;
            critNoteRatio = Config_t_system_config.Singleton.GALSAVANCritNoteRatio;

            totalScore = 0;
            this.NotePool = notePool;
            // Pooled note objects are parented under the window's note root.
            this.NotePool.NoteRoot = noteRoot;
            this.IsEnd = false;

            // Runs only after the points, ratios and m_danceSkill above are set, because the
            // perfect-run total is built from them.
            CalculateNoteTotalScore();
            AppInterface.DanceModule.DanceLogic.TotalDanceRound = (int)TotalComboNum;
            // Puts the input manager into Galsavan mode; Stop takes it back out.
            InputManager.Singleton.Init(DanceMode.Galsavan);
        }

        /// <summary>
        /// Starts four asynchronous texture loads named from NoteSkinNum and a level letter (skin
        /// 2, level 1 → "noteskin_2_B"). Each callback writes its own slot, and k copies i because
        /// a for loop variable is shared across iterations and the lambdas run later.
        /// </summary>
        private void InitNoteSkins()
        {
            for (int i = 0; i < 4; i++)
            {
                int k = i;
                MainImageAssetItem item = new MainImageAssetItem("Dacne_GALSAVAN", String.Format("noteskin_{0}_{1}", NoteSkinNum, GetSkinLevel(i)), true);
                item.Load(() =>
                {
                    noteSkinsTexs[k] = item.TexObject;
                });
            }
        }

        /// <summary>
        /// Maps 0 to 3 to A to D; any other value gives A.
        /// </summary>
        private string GetSkinLevel(int level)
        {
            var str = "A";
            switch (level)
            {
                case 0:
                    str = "A";
                    break;
                case 1:
                    str = "B";
                    break;
                case 2:
                    str = "C";
                    break;
                case 3:
                    str = "D";
                    break;
            }
            return str;
        }
        /// <summary>
        /// Returns null for a level whose texture hasn't finished loading.
        /// </summary>
        private Texture2D GetCurrentSkinTex()
        {
            return noteSkinsTexs[ComboLevel];
        }

        /// <summary>
        /// Reapplies the skin to the live single notes and long Start UIs; notes spawned later get
        /// it in CreateNextNote.
        /// </summary>
        public void UpdateSkinLevel(int level)
        {
            ComboLevel = level;
            for (int i = 0; i < ui_list.Count; i++)
            {
                ui_list[i].SetNoteSkin(GetCurrentSkinTex());
            }
            for (int i = 0; i < ui_longList.Count; i++)
            {
                if (ui_longList[i].galsavanNote.longNoteType == eGALSAVANLongType.Start)
                {
                    ui_longList[i].ChooseSkin(GetCurrentSkinTex());
                }
            }
        }

        /// <summary>
        /// 预先计算当前乐谱的总分数(纯音符的)
        /// </summary>
        private void CalculateNoteTotalScore()
        {
            // Simulates a perfect run: every scoring note is hit Perfect and the combo rises by
            // one per note, with the same point choice and formula as calcNoteScore, plus a bonus
            // at the end of each critical run. Example: point 100, Perfect ratio 100 and combo
            // ratio 150 give 100 × 100 × 150 / 10000 = 150.
            long score = 0;
            int avgScore = 0;
            uint currentCombo = 0;

            uint comboRatio;
            uint rankRatio = 0;
            uint currentPoint = 0;
            //暴星计算用到的
            bool isAllCrit = false;
            int currentCount = 0;

            for (int i = 0, max = totalNote.Count; i < max; i++)
            {
                GALSAVANNote note = totalNote[i];
                if (note.Channel != eGALSAVANChannel.Type)
                {
                    // Skips only 单键 double End halves, so each double pair counts once; every
                    // other non-Type note adds one to the combo.
                    if (note.Type != eGALSAVANNoteType.单键 || note.doubleNoteType != eGALSAVANDoubleType.End)
                    {
                        score = 0;
                        currentCombo++;
                        //combo修正.默认值1倍
                        comboRatio = getComboRatio(currentCombo);
                        rankRatio = PerfectRatio;
                        //计算基础分数
                        currentPoint = singlePoint;
                        if (note.Type == eGALSAVANNoteType.单键 && note.doubleNoteType == eGALSAVANDoubleType.Head)
                        {
                            currentPoint = doublePoint;
                        }
                        else if (note.Type == eGALSAVANNoteType.长键)
                        {
                            currentPoint = longPoint;
                        }
                        else if (note.Type == eGALSAVANNoteType.滑键)
                        {
                            currentPoint = slidePoint;
                        }
                        if (note.NoteType == eNoteType.Critical)
                        {
                            // The product is widened to ulong before multiplying, so large config
                            // values don't wrap in 32 bits. With crit ratio 200 the example above
                            // gives 100 × 100 × 150 × 200 / 1000000 = 300.
                            score = (long)((ulong)currentPoint * rankRatio * comboRatio * critNoteRatio) / (100 * 10000);
                            currentCount++;
                        }
                        else if (note.NoteType == eNoteType.Normal)
                        {
                            score = (long)((ulong)currentPoint * rankRatio * comboRatio) / 10000;
                        }
                        //计算暴星段分
                        if (i < totalNote.Count - 1)
                        {
                            // A crit-run bonus is added on the last Critical note of each run, and
                            // the run is decided on totalNote order. That bonus is
                            // GALSAVANCritNoteScore times the number of Critical notes in the run times
                            // GALSAVANCritRoundRatio / 100.
                            if (totalNote[i].NoteType == eNoteType.Critical && totalNote[i + 1].NoteType != eNoteType.Critical)
                            {
                                isAllCrit = true;
                            }
                        }
                        // A critical note at the very end of the list also closes its run.
                        if (i == totalNote.Count - 1)
                        {
                            if (totalNote[i].NoteType == eNoteType.Critical)
                            {
                                isAllCrit = true;
                            }
                        }
                        long tempScore = 0;
                        if (isAllCrit)
                        {
                            isAllCrit = false;
                            // Example: crit note score 50, a run of 4 and a round ratio 150 give
                            // 50 × 4 × 150 / 100 = 300, and then the run count restarts.
                            tempScore = Config_t_system_config.Singleton.GALSAVANCritNoteScore * currentCount * Config_t_system_config.Singleton.GALSAVANCritRoundRatio / 100;
                            currentCount = 0;
                        }
                        score += tempScore;
                        // The active dance skill may raise the note's score before it is added.
                        m_danceSkill.ScoreImprove(ref score);
                        avgScore += (int)score;
                    }
                }
            }
            // The final combo equals the number of scoring notes, which is why it doubles as the
            // note countdown in allNote.
            TotalComboNum = currentCombo;
            totalNoteScore = avgScore;
            allNote = TotalComboNum;
        }
        /// <summary>
        /// 获取combo修正值
        /// </summary>
        /// <param name="_combo"></param>
        /// <returns></returns>
        private uint getComboRatio(uint _combo)
        {
            // Walks the tiers and keeps the ratio of the last tier whose threshold is strictly
            // below the combo. With tiers (10 → 110, 30 → 120): combo 5 → 100, combo 10 → 100,
            // combo 11 → 110, combo 31 → 120.
            uint ratio = 100; //初始为1倍
            for (int i = 0; i < comboRatios.Length; i++)
            {
                if (_combo <= comboRatios[i].combo)
                {
                    break;
                }
                ratio = comboRatios[i].ratio;
            }
            return ratio;
        }
        /// <summary>
        /// 更新方法
        /// </summary>
        public void Update()
        {
            // Runs once per frame but does nothing unless the BGM source exists and is playing, so
            // paused audio also pauses spawning and judging.
            if (playSource == null || playSource.isPlaying == false)
                return;
            //计算当前时间
            sourceTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
            //挑战模式开启
            if (challengeTimePoint.Count != 0 && sourceTime >= challengeTimePoint.Peek())
            {
                // Only one challenge point is fired per frame.
                challengeTimePoint.Dequeue();
                Messenger.Broadcast("ShowDanceChallengeEffect");
            }
            //暴星霸体相关计算
            if (starBossCtrl != null)
            {
                // The star-boss controller follows the same BGM clock.
                starBossCtrl.Update(sourceTime);
            }
            //生成Note
            if (nextNote != null && sourceTime >= nextNote.DisplayTime)
            {
                // Only Normal and Critical note types get a UI; other types are still consumed so
                // the queue moves on.
                if (nextNote.NoteType == eNoteType.Normal || nextNote.NoteType == eNoteType.Critical)
                {
                    CreateNextNote();
                }

                //防止双押音符重复生成
                tempNextNote = nextNote;
                // If the following note has the same Beat and Note, it is the other half of a
                // double press and is spawned in the same frame. At most two notes spawn per
                // frame; later notes already due follow on the next frames.
                nextNote = FindNextNote();
                if (nextNote != null)
                {
                    if ((tempNextNote.Beat == nextNote.Beat) && (tempNextNote.Note == nextNote.Note))
                    {
                        CreateNextNote();
                        nextNote = FindNextNote();
                    }
                }
            }
            //计算判断
            if (nextTypeNote != null)
            {
                if (sourceTime >= nextTypeNote.DisplayTime)
                {
                    if (nextTypeNote.Type == eGALSAVANNoteType.ShowTime && nextTypeNote.typeNoteType == eGALSAVANTypeNote.Start)
                    {
                        BeginShowtime(nextTypeNote);
                    }
                    // The due entry is replaced by the next queued Type note if there is one. It
                    // becomes null only when noteQueue and typeQueue are both empty.
                    if (typeQueue.Count > 0)
                        nextTypeNote = typeQueue.Dequeue();
                    if (noteQueue.Count == 0 && typeQueue.Count == 0)
                        nextTypeNote = null;
                }
            }
            else if (sourceTime >= musicEndTime || sourceTime == 0)
            {
                // The session ends once no Type note is pending and the BGM time has passed
                // musicEndTime, or when the reported time is exactly 0.
                IsEnd = true;
            }
            if (isShowtime)
            {
                // Showtime ends when the BGM reaches the end time set in BeginShowtime.
                if (sourceTime >= showtimeEndTime)
                {
                    QuitShowtime();
                }
            }

            // Every live note UI is moved along before the judging and release passes below.
            for (int i = 0; i < ui_list.Count; i++)
            {
                ui_list[i].UpdateTime();
            }
            for (int i = 0; i < ui_longList.Count; i++)
            {
                ui_longList[i].UpdateTime();
            }
            //点击测试Update
            for (int i = 0; i < ui_list.Count; i++)
            {
                if (isAutoPlay)
                {
                    ui_list[i].AutoPlay();
                }
                else
                {
                    // Ended single notes are collected for release; in autoplay they leave only
                    // through onClickSingleNote.
                    if (ui_list[i].IsEnd) ui_removeList.Add(ui_list[i]);
                }
            }
            for (int i = 0; i < ui_removeList.Count; i++)
            {
                // Double End halves skip scoring and pooling, because CreateNextNote built them
                // without a pooled object; only their list entry is removed.
                if (ui_removeList[i].galsavanNote.doubleNoteType != eGALSAVANDoubleType.End)
                {
                    // A Head is scored with its rank only once both halves are judged
                    // (IsDoubleDone); otherwise it counts as a Miss.
                    if (ui_removeList[i].IsDoubleDone || ui_removeList[i].galsavanNote.doubleNoteType == eGALSAVANDoubleType.None)
                    {
                        calcNoteScore(ui_removeList[i].galsavanNote, ui_removeList[i].ClickRank, true);
                    }
                    else
                    {
                        calcNoteScore(ui_removeList[i].galsavanNote, eNoteJudgeLevel.Miss, true);
                    }
                    ui_removeList[i].ResetDate();
                    // Single and Head notes go back to the pool after ResetDate clears them.
                    NotePool.DisPoseSimpleNote(ui_removeList[i].gameObject);
                }
                ui_list.Remove(ui_removeList[i]);
                // On PC, the click process also drops the node so it stops receiving clicks.
                if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                {
                    InputManager.PCGalsavanClickProcess.RemoveNode(ui_removeList[i]);
                }
            }
            ui_removeList.Clear();

            //长按Update
            for (int i = 0; i < ui_longList.Count; i++)
            {
                UI_LongNote_GALSAVAN long_ui = ui_longList[i];
                if (isAutoPlay)
                {
                    long_ui.AutoPlay();
                }
                // Long and slide UIs are scored once they pass the judge line, and a done UI that
                // is still on screen is also scored at once; ui_longHaveDoneList keeps either path
                // from scoring the same UI twice.
                if (long_ui.IsShowOver)
                {
                    if (!long_ui.IsMiss)
                    {
                        if (long_ui.isDone)
                        {
                            if (!ui_longHaveDoneList.Contains(long_ui))
                            {
                                calcNoteScore(long_ui.galsavanNote, long_ui.ClickRank, long_ui.isDone);
                                ui_longHaveDoneList.Add(long_ui);
                            }
                        }
                        //无法判定到则是miss
                        if (!long_ui.isDone && long_ui.galsavanNote.Type == eGALSAVANNoteType.长键)
                        {
                            // A 长键 part that passed without being done marks its whole chain, by
                            // startNote, as missed.
                            if (!ui_MissLongList.Contains(long_ui.galsavanNote.startNote))
                            {
                                ui_MissLongList.Add(long_ui.galsavanNote.startNote);
                                long_ui.IsMiss = true;
                            }
                        }
                    }
                }
                else if (long_ui.isDone)
                {
                    // A done part of a chain that already missed still adds the chain's key, so
                    // the later parts are flagged as well.
                    if (long_ui.IsMiss)
                    {
                        if (!ui_MissLongList.Contains(long_ui.galsavanNote.startNote))
                        {
                            ui_MissLongList.Add(long_ui.galsavanNote.startNote);
                        }
                        if (!ui_longHaveDoneList.Contains(long_ui))
                        {
                            calcNoteScore(long_ui.galsavanNote, long_ui.ClickRank, long_ui.isDone);
                            ui_longHaveDoneList.Add(long_ui);
                        }
                    }
                    else
                    {
                        if (!ui_longHaveDoneList.Contains(long_ui))
                        {
                            calcNoteScore(long_ui.galsavanNote, long_ui.ClickRank, long_ui.isDone);
                            ui_longHaveDoneList.Add(long_ui);
                        }
                    }
                    // A slide is released in the same frame it is done, without waiting for IsEnd.
                    if (long_ui.galsavanNote.Type == eGALSAVANNoteType.滑键)
                    {
                        ui_longRemoveList.Add(long_ui);
                    }
                }
                // Any UI whose IsEnd is set is released this frame.
                if (long_ui.IsEnd) ui_longRemoveList.Add(long_ui);
            }

            // Flags the not-yet-done parts of every missed chain so their judging treats them as
            // missed.
            for (int i = 0; i < ui_longList.Count; i++)
            {
                //补回miss长键note计数。
                if (ui_longList[i].galsavanNote.Type == eGALSAVANNoteType.长键)
                    if (ui_MissLongList.Contains(ui_longList[i].galsavanNote.startNote))
                        if (!ui_longList[i].isDone)
                            ui_longList[i].IsMiss = true;
            }

            for (int i = 0; i < ui_longRemoveList.Count; i++)
            {
                UI_LongNote_GALSAVAN long_ui = ui_longRemoveList[i];
                ui_longList.Remove(long_ui);
                long_ui.ClearAudio();
                // Channels are numbered from 1, so the press effect index is the channel minus
                // one.
                galsavanWnd.SetPressFxShow((int)long_ui.galsavanNote.Channel - 1, true);
                // UIs already scored are just dropped from the done list; any other UI is scored
                // here as it is released.
                if (ui_longHaveDoneList.Contains(long_ui))
                {
                    ui_longHaveDoneList.Remove(long_ui);
                }
                else
                {
                    calcNoteScore(long_ui.galsavanNote, long_ui.ClickRank, long_ui.isDone);
                }
                // Each kind goes back to its own pool: long Start, other long parts, or slider.
                if (long_ui.galsavanNote.Type == eGALSAVANNoteType.长键)
                {
                    if (long_ui.galsavanNote.longNoteType == eGALSAVANLongType.Start)
                    {
                        NotePool.DisPoseLongStartNote(long_ui.gameObject);
                    }
                    else
                    {
                        // Releasing a chain's End drops its miss key, so the key doesn't carry
                        // over to a later chain.
                        if (long_ui.galsavanNote.longNoteType == eGALSAVANLongType.End && ui_MissLongList.Contains(long_ui.galsavanNote.startNote))
                        {
                            ui_MissLongList.Remove(long_ui.galsavanNote.startNote);
                        }
                        NotePool.DisPoseLongNodeNote(long_ui.gameObject);
                    }
                }
                else if (long_ui.galsavanNote.Type == eGALSAVANNoteType.滑键)
                {
                    NotePool.DisPoseSliderNote(long_ui.gameObject);
                }
                // Removing the note from longNoteList keeps the chain searches from matching parts
                // that are already gone.
                DelHaveDoneNoteData(long_ui.galsavanNote);
                long_ui.ResetDate();
            }
            ui_longRemoveList.Clear();
        }

        private void DelHaveDoneNoteData(GALSAVANNote note)
        {
            if (longNoteList.Contains(note))
            {
                longNoteList.Remove(note);
            }
        }

        /// <summary>
        /// 查找下一个note
        /// </summary>
        /// <returns></returns>
        private GALSAVANNote FindNextNote()
        {
            // Pops noteQueue until a non-Type note turns up and moves each Type note it passes
            // into typeQueue, in order; it returns null when the queue runs out.
            GALSAVANNote result = null;
            while (result == null && noteQueue.Count > 0)
            {
                GALSAVANNote note = noteQueue.Dequeue();
                if (note.Channel != eGALSAVANChannel.Type)
                {
                    result = note;
                }
                else
                {
                    typeQueue.Enqueue(note);
                }
            }
            return result;
        }

        /// <summary>
        /// 生成note
        /// </summary>
        private void CreateNextNote()
        {
            // Spawns the UI for nextNote; audience clients spawn nothing. Each pooled note is
            // parented to noteRoot at unit scale, placed at its lane start, named after its Beat
            // and given the next lower depth.
            if (isAudience) return;
            if (isShowtime)
            {
                // A note spawned during showtime broadcasts a false showtime state; isShowtime
                // itself stays set until QuitShowtime.
                Messenger<bool>.Broadcast("GALSAVANOnShowTimeState", false);
            }

            if (nextNote != null)
            {
                //单键
                if (nextNote.Type == eGALSAVANNoteType.单键)
                {
                    if (nextNote.doubleNoteType == eGALSAVANDoubleType.End)
                    {

                        // A double End half gets a plain UI script with no pooled object, no
                        // parent and no skin; it still joins ui_list so it can be judged.
                        var ui_tempScript = new Modules.UI.UI_Note_GALSAVAN();
                        ui_list.Add(ui_tempScript);
                        ui_tempScript.Init(nextNote, noteLeadTime, musicData.BPM, onClickSingleNote, NoteSkinNum);
                        //销毁逻辑
                        if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                        {
                            InputManager.PCGalsavanClickProcess.AddNode(ui_tempScript);
                        }
                    }
                    else
                    {
                        GameObject obj = NotePool.GetSimpleNote();
                        obj.transform.parent = noteRoot;
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = GetStartPos(nextNote.StartPos);
                        obj.name = nextNote.Beat.ToString();
                        Modules.UI.UI_Note_GALSAVAN ui_tempScript = obj.GetComponent<Modules.UI.UI_Note_GALSAVAN>();
                        ui_tempScript.Init(nextNote, noteLeadTime, musicData.BPM, onClickSingleNote, NoteSkinNum);
                        ui_tempScript.SetDepth(curDepth);
                        curDepth -= 2;
                        ui_list.Add(ui_tempScript);
                        ui_tempScript.SetNoteSkin(GetCurrentSkinTex());
                        // The Head of a double pair gets the link line drawn to its partner.
                        if (nextNote.doubleNoteType == eGALSAVANDoubleType.Head)
                        {
                            ui_tempScript.InitDoubleObj(NotePool.GetDoubleLineObj());
                            ui_tempScript.ShowDoubleLink();
                        }
                        //销毁逻辑
                        if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                        {
                            InputManager.PCGalsavanClickProcess.AddNode(ui_tempScript);
                        }
                    }
                }
                //长键
                if (nextNote.Type == eGALSAVANNoteType.长键)
                {
                    // A 长键 part of type None gets no UI.
                    if (nextNote.longNoteType == eGALSAVANLongType.None)
                    {
                        return;
                    }
                    UI_LongNote_GALSAVAN ui_tempScript = null;
                    if (nextNote.longNoteType == eGALSAVANLongType.Drag)
                    {
                        GameObject obj = NotePool.GetLongNodeNote();
                        obj.name = nextNote.Beat.ToString();
                        obj.transform.parent = noteRoot;
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = GetStartPos(nextNote.StartPos);

                        ui_tempScript = obj.GetComponent<UI_LongNote_GALSAVAN>();
                        // A Drag part is linked to the next Node or End of its chain that comes
                        // after its own entry.
                        ui_tempScript.Init(nextNote, 0, noteLeadTime, musicData.BPM, onDragLongNote, FindNextNote(nextNote));
                        ui_tempScript.SetDepth(curDepth);
                        curDepth -= 2;
                        ui_longList.Add(ui_tempScript);
                    }
                    if (nextNote.longNoteType == eGALSAVANLongType.End)
                    {
                        GameObject obj = NotePool.GetLongNodeNote();
                        obj.name = nextNote.Beat.ToString();
                        obj.transform.parent = noteRoot;
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = GetStartPos(nextNote.StartPos);

                        ui_tempScript = obj.GetComponent<UI_LongNote_GALSAVAN>();
                        ui_tempScript.Init(nextNote, noteLeadTime, musicData.BPM, onPressUpLongNote);
                        ui_tempScript.SetDepth(curDepth);
                        curDepth -= 2;
                        ui_longList.Add(ui_tempScript);
                    }
                    if (nextNote.longNoteType == eGALSAVANLongType.Node)
                    {
                        GameObject obj = NotePool.GetLongNodeNote();
                        obj.name = nextNote.Beat.ToString();
                        obj.transform.parent = noteRoot;
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = GetStartPos(nextNote.StartPos);

                        ui_tempScript = obj.GetComponent<UI_LongNote_GALSAVAN>();
                        // A Node is linked to the entry of its chain on another channel at the
                        // same Beat and Note.
                        ui_tempScript.Init(nextNote, noteLeadTime, musicData.BPM, onPressSimpleNote, true, FindNextDragNote(nextNote));
                        ui_tempScript.SetDepth(curDepth);
                        curDepth -= 2;
                        ui_longList.Add(ui_tempScript);
                    }
                    if (nextNote.longNoteType == eGALSAVANLongType.Start)
                    {
                        GameObject obj = NotePool.GetLongStartNote();
                        obj.name = nextNote.Beat.ToString();
                        obj.transform.parent = noteRoot;
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = GetStartPos(nextNote.StartPos);

                        ui_tempScript = obj.GetComponent<UI_LongNote_GALSAVAN>();
                        // A chain's Start is linked to the chain's first Node or End in
                        // longNoteList.
                        ui_tempScript.Init(nextNote, noteLeadTime, musicData.BPM, onPressDownLongNote, FindNextNote(nextNote), NoteSkinNum);
                        ui_tempScript.ChooseSkin(GetCurrentSkinTex());
                        ui_tempScript.SetDepth(curDepth);
                        curDepth -= 2;
                        ui_longList.Add(ui_tempScript);
                    }
                }
                if (nextNote.Type == eGALSAVANNoteType.滑键)
                {
                    GameObject obj = NotePool.GetSliderNote();
                    obj.name = nextNote.Beat.ToString();
                    obj.transform.parent = noteRoot;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = GetStartPos(nextNote.StartPos);


                    UI_LongNote_GALSAVAN ui_tempScript = obj.GetComponent<UI_LongNote_GALSAVAN>();
                    // The flag passed is whether SliderDir is 左.
                    ui_tempScript.Init(nextNote, noteLeadTime, musicData.BPM, nextNote.SliderDir == eGALSAVANSliderDir.左, onPressDownSlideNote, onDragSlideNote, NoteSkinNum);
                    ui_tempScript.ChooseSkin(GetCurrentSkinTex());
                    ui_tempScript.SetDepth(curDepth);
                    curDepth -= 2;
                    ui_longList.Add(ui_tempScript);
                }
            }
        }
        /// <summary>
        /// 获取初始轨道
        /// </summary>
        /// <param name="start"></param>
        /// <returns></returns>
        public static Vector3 GetStartPos(eGALSAVANStartPos start)
        {
            // Four lanes spaced BtnDistance apart and centred on 0: with BtnDistance 200 they sit
            // at x = −300, −100, 100 and 300, all at the same height and depth. Any other value
            // gives Vector3.zero.
            Vector3 result = Vector3.zero;
            float PosY = (GALSAVANDef.NoteHight + GALSAVANDef.BtnPosY);
            switch (start)
            {
                case eGALSAVANStartPos.出生点1:
                    result = new Vector3((-GALSAVANDef.BtnDistance / 2) * 3, PosY, GALSAVANDef.NoteMoveZDistance);
                    break;
                case eGALSAVANStartPos.出生点2:
                    result = new Vector3((-GALSAVANDef.BtnDistance / 2) * 1, PosY, GALSAVANDef.NoteMoveZDistance);
                    break;
                case eGALSAVANStartPos.出生点3:
                    result = new Vector3((GALSAVANDef.BtnDistance / 2) * 1, PosY, GALSAVANDef.NoteMoveZDistance);
                    break;
                case eGALSAVANStartPos.出生点4:
                    result = new Vector3((GALSAVANDef.BtnDistance / 2) * 3, PosY, GALSAVANDef.NoteMoveZDistance);
                    break;

            }
            return result;
        }

        private int channelID = 0;
        /// <summary>
        /// Casts a ray from the screen point. A hit on an object tagged GALSAVANBtn, or on a child
        /// of "Btn_BG", whose name parses as an integer returns that number as the channel;
        /// anything else returns 0, meaning no channel.
        /// </summary>
        public int FindChannel(Vector3 pos)
        {
            channelID = 0;
            if (camera == null) return 0;
            RaycastHit hit;
            Ray ray = camera.ScreenPointToRay(pos);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform == null) return 0;
                if (hit.transform.tag == TagName.GALSAVANBtn || hit.transform.parent != null && hit.transform.parent.name == "Btn_BG")
                {
                    if (int.TryParse(hit.transform.name, out channelID))
                        return channelID;
                }
            }
            return 0;
        }

        /// <summary>
        /// Finds the chain partner that a Start or Drag should link to, searching longNoteList in
        /// chart order and matching by startNote; any other part type returns null.
        /// </summary>
        private GALSAVANNote FindNextNote(GALSAVANNote self)
        {
            if (self.longNoteType == eGALSAVANLongType.Start)
            {
                for (int i = 0; i < longNoteList.Count; i++)
                {
                    if (longNoteList[i].startNote == self.startNote)
                    {
                        if (longNoteList[i].longNoteType == eGALSAVANLongType.Node)
                        {
                            return longNoteList[i];
                        }
                        else if (longNoteList[i].longNoteType == eGALSAVANLongType.End)
                        {
                            return longNoteList[i];
                        }
                    }
                }
            }
            else if (self.longNoteType == eGALSAVANLongType.Drag)
            {
                int result = -1;
                for (int i = 0; i < longNoteList.Count; i++)
                {
                    if (longNoteList[i].startNote == self.startNote)
                    {
                        // Once the Drag's own entry (same Beat, Note and Channel) is found, result
                        // stays set, so only the Node and End entries after it can be returned.
                        if (CheckIsSameNote(longNoteList[i], self))
                            result = i;
                        if (result > -1)
                        {
                            if (longNoteList[i].longNoteType == eGALSAVANLongType.Node
                                || longNoteList[i].longNoteType == eGALSAVANLongType.End)
                            {
                                if (longNoteList[i].Beat != self.Beat || longNoteList[i].Note != self.Note)
                                    return longNoteList[i];
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// For a Node, returns the entry of the same chain at the same Beat and Note on a different
        /// channel, or null if there is none.
        /// </summary>
        private GALSAVANNote FindNextDragNote(GALSAVANNote self)
        {
            if (self.longNoteType == eGALSAVANLongType.Node)
            {
                for (int i = 0; i < longNoteList.Count; i++)
                {
                    if (longNoteList[i].startNote == self.startNote)
                    {
                        if (self.Beat == longNoteList[i].Beat
                            && self.Note == longNoteList[i].Note
                            && self.Channel != longNoteList[i].Channel)
                        {
                            return longNoteList[i];
                        }
                    }
                }
            }
            return null;
        }

        private bool CheckIsSameNote(GALSAVANNote a, GALSAVANNote b)
        {
            if (a.Beat == b.Beat && a.Note == b.Note && a.Channel == b.Channel)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The key uses the Channel enum's name via string.Format, unlike the numeric channel in
        /// the critical-run keys, so it matches only startNote values built that way.
        /// </summary>
        private bool CheckIsLongHead(GALSAVANNote note)
        {
            return note.startNote == string.Format("{0}_{1}_{2}", note.Beat, note.Note, note.Channel);
        }

        /// <summary>
        /// Judges the first live single note on the channel in spawn order. A pending long note
        /// that is due earlier on that channel blocks the tap. isSingle turns false once the note
        /// reports done.
        /// </summary>
        public void TestClick(int num, float _time, out bool isSingle)
        {
            isSingle = true;
            List<Modules.UI.UI_Note_GALSAVAN> NoteList = CloneNoteGalsavanList();
            for (int i = 0; i < NoteList.Count; i++)
            {
                Modules.UI.UI_Note_GALSAVAN ui = NoteList[i];
                if (ui.galsavanNote.Channel == (eGALSAVANChannel)num)
                {
                    // When a long note comes first, the tap is ignored and isSingle stays true.
                    if (!CheckIsFirst(ui.galsavanNote)) return;
                    ui.CheakClick(_time);
                    isSingle = !ui.isDone;
                    return;
                }
            }
        }

        /// <summary>
        /// Same judging as TestClick but with the channel taken from a screen position; isSucc
        /// reports whether the note is done.
        /// </summary>
        public void StartClick(Vector2 pos, float _time, out bool isSucc)
        {
            isSucc = false;
            int num = FindChannel(pos);
            List<Modules.UI.UI_Note_GALSAVAN> NoteList = CloneNoteGalsavanList();
            for (int i = 0; i < NoteList.Count; i++)
            {
                Modules.UI.UI_Note_GALSAVAN ui = NoteList[i];
                if (ui.galsavanNote.Channel == (eGALSAVANChannel)num)
                {
                    if (!CheckIsFirst(ui.galsavanNote)) return;
                    ui.CheakClick(_time);
                    isSucc = ui.isDone;
                    return;
                }
            }
        }

        /// <summary>
        /// Only the first long UI on the channel that is neither over nor done decides. The tap may
        /// proceed if that note is strictly later in Beat, then Note; for example a long note at
        /// Beat 8, Note 0 blocks a single note at Beat 8, Note 2.
        /// </summary>
        private bool CheckIsFirst(GALSAVANNote _note)
        {
            List<UI_LongNote_GALSAVAN> UILongNoteList = CloneLongNoteList();
            for (int i = 0; i < UILongNoteList.Count; i++)
            {
                var long_ui = UILongNoteList[i];
                if (long_ui.galsavanNote.Channel == _note.Channel && !long_ui.IsShowOver && !long_ui.isDone)
                {
                    if (long_ui.galsavanNote.Beat > _note.Beat || (long_ui.galsavanNote.Beat == _note.Beat && long_ui.galsavanNote.Note > _note.Note))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Starts a hold on the first long or slide UI on the touched channel that is still on
        /// screen. head returns the chain's startNote for a judged 长键 Start, "Slider" for a pressed
        /// slide, or null, and DragNote, UnPress and LongEnd match later events with it.
        /// </summary>
        public void StartLongNote(Vector2 pos, float _time, out string head)
        {
            head = null;
            int num = FindChannel(pos);

            List<UI_LongNote_GALSAVAN> UILongNoteList = CloneLongNoteList();
            for (int i = 0; i < UILongNoteList.Count; i++)
            {
                UI_LongNote_GALSAVAN long_ui = UILongNoteList[i];
                if (long_ui.galsavanNote.Channel == (eGALSAVANChannel)num && !long_ui.IsShowOver)
                {
                    // If the first UI on the channel is already done, the press starts nothing.
                    if (long_ui.isDone) return;
                    if (long_ui.galsavanNote.Type == eGALSAVANNoteType.长键)
                    {
                        if (long_ui.galsavanNote.longNoteType == eGALSAVANLongType.Start)
                        {
                            long_ui.CheakLongPress(true, _time);
                            if (long_ui.isDone)
                                head = long_ui.galsavanNote.startNote;
                        }
                        // Any 长键 part other than Start ends the search without a head.
                        return;
                    }
                    else if (long_ui.galsavanNote.Type == eGALSAVANNoteType.滑键)
                    {
                        long_ui.CheckPressStart(_time);
                        if (long_ui.isPress)
                            head = "Slider";
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Judges a held finger against the first active long UI on the channel; only 长键 Node and
        /// End parts are checked. isHold turns false only once an End is done.
        /// </summary>
        public void KeepPressNote(int channel, Vector2 pos, float _time, out bool isHold)
        {
            isHold = true;
            List<UI_LongNote_GALSAVAN> UILongNoteList = CloneLongNoteList();
            for (int i = 0; i < UILongNoteList.Count; i++)
            {
                UI_LongNote_GALSAVAN long_ui = UILongNoteList[i];
                if (long_ui.galsavanNote.Channel == (eGALSAVANChannel)channel && !long_ui.IsShowOver && !long_ui.isDone)
                {
                    if (long_ui.galsavanNote.Type == eGALSAVANNoteType.长键 && (long_ui.galsavanNote.longNoteType == eGALSAVANLongType.Node || long_ui.galsavanNote.longNoteType == eGALSAVANLongType.End))
                    {
                        long_ui.CheckPressKeep(_time);
                        if (long_ui.isDone && long_ui.galsavanNote.longNoteType == eGALSAVANLongType.End)
                        {
                            isHold = false;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// An empty nodeTab means no chain is chosen yet, and TestCheckPressKeep may fill it in.
        /// From then on, even later in this same loop, only UIs of that chain on the channel are
        /// checked.
        /// </summary>
        public void TestKeepPress(int channel, float _time, ref string nodeTab)
        {
            List<UI_LongNote_GALSAVAN> UILongNoteList = CloneLongNoteList();
            for (int i = 0; i < UILongNoteList.Count; i++)
            {
                var long_ui = UILongNoteList[i];
                if (nodeTab == "")
                {
                    if (long_ui.galsavanNote.Channel == (eGALSAVANChannel)channel && !long_ui.IsShowOver && !long_ui.isDone)
                    {
                        if (long_ui.galsavanNote.Type == eGALSAVANNoteType.长键)
                        {
                            long_ui.TestCheckPressKeep(_time, ref nodeTab);
                        }
                    }
                }
                else
                {
                    if (long_ui.galsavanNote.Channel == (eGALSAVANChannel)channel && long_ui.galsavanNote.startNote == nodeTab && !long_ui.IsShowOver && !long_ui.isDone)
                    {
                        if (long_ui.galsavanNote.Type == eGALSAVANNoteType.长键)
                        {
                            long_ui.TestCheckPressKeep(_time, ref nodeTab);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Routes a drag to the first non-head long or slide UI on the channel that is still on
        /// screen. isHold turns false when that UI missed, belongs to another hold, or a slide
        /// finishes.
        /// </summary>
        public void DragNote(int channel, Vector2 _dir, float _time, out bool isHold, string head)
        {
            isHold = true;
            List<UI_LongNote_GALSAVAN> UILongNoteList = CloneLongNoteList();
            for (int i = 0; i < UILongNoteList.Count; i++)
            {
                UI_LongNote_GALSAVAN long_ui = UILongNoteList[i];
                if (long_ui.galsavanNote.Channel == (eGALSAVANChannel)channel && !CheckIsLongHead(long_ui.galsavanNote) && !long_ui.IsShowOver)
                {
                    if (long_ui.IsMiss)
                    {
                        isHold = false;
                        return;
                    }
                    // && binds tighter than ||: the hold is dropped if a long hold's UI belongs to
                    // another chain, or if a slide hold meets a UI that isn't a slide.
                    if (head != "Slider" && long_ui.galsavanNote.startNote != head || (head == "Slider" && long_ui.galsavanNote.SendType != eNoteChannel.Slide))
                    {
                        isHold = false;
                        return;
                    }
                    if (long_ui.galsavanNote.Type == eGALSAVANNoteType.长键)
                    {
                        if (long_ui.galsavanNote.longNoteType == eGALSAVANLongType.Drag)
                        {
                            if (long_ui.isDone)
                            {
                                // A Drag that is done and past half stops its loop audio and does
                                // not return, so the loop goes on to the next matching UI of the
                                // chain.
                                if (long_ui.IsOverHarf)
                                {
                                    long_ui.IsPlayAudio = false;
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else
                            {
                                long_ui.CheakLongDrag(_time);
                                return;
                            }
                        }
                        else
                        if (long_ui.galsavanNote.longNoteType == eGALSAVANLongType.Node)
                        {
                            if (long_ui.isDone)
                            {
                                return;
                            }
                            else
                            {
                                long_ui.CheakLongDrag(_time);
                                return;
                            }
                        }
                        else
                        if (long_ui.galsavanNote.longNoteType == eGALSAVANLongType.End)
                        {
                            if (long_ui.isDone)
                            {
                                return;
                            }
                            else
                            {
                                long_ui.CheakLongPress(false, _time);
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if (long_ui.galsavanNote.Type == eGALSAVANNoteType.滑键)
                    {
                        long_ui.CheakSliderDrag(_time, _dir);
                        if (long_ui.isDone)
                        {
                            isHold = false;
                        }
                        return;
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// On release over a channel, judges the chain's active End part on that channel; a missed
        /// or non-End part ends the call with no judgement, and a release off every lane (channel
        /// 0) is ignored.
        /// </summary>
        public void UnPress(float _time, Vector2 pos, string head)
        {
            int num = FindChannel(pos);
            if (num == 0) return;
            List<UI_LongNote_GALSAVAN> UILongNoteList = CloneLongNoteList();
            for (int i = 0; i < UILongNoteList.Count; i++)
            {
                UI_LongNote_GALSAVAN long_ui = UILongNoteList[i];
                if (long_ui.galsavanNote.Type == eGALSAVANNoteType.长键 && long_ui.galsavanNote.startNote == head && long_ui.galsavanNote.Channel == (eGALSAVANChannel)num && !long_ui.IsShowOver && !long_ui.isDone)
                {
                    if (long_ui.IsMiss) return;
                    if (long_ui.galsavanNote.longNoteType == eGALSAVANLongType.End)
                    {
                        long_ui.CheakLongPress(false, _time);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Stops the loop audio and resets the press effect on every live long UI of the chain, on
        /// every channel.
        /// </summary>
        public void LongEnd(string head)
        {
            List<UI_LongNote_GALSAVAN> UILongNoteList = CloneLongNoteList();
            for (int i = 0; i < UILongNoteList.Count; i++)
            {
                var ui = UILongNoteList[i];
                if (ui.galsavanNote.SendType == eNoteChannel.Long && ui.galsavanNote.startNote == head)
                {
                    ui.IsPlayAudio = false;
                    galsavanWnd.SetPressFxShow((int)ui.galsavanNote.Channel - 1, true);
                }
            }
        }

        /// <summary>
        /// The first 长键 UI that is neither over nor done decides; the over or done ones before it
        /// only have their audio stopped. Only an End part is judged.
        /// </summary>
        public void TestUnPress(float _time, int num)
        {
            List<UI_LongNote_GALSAVAN> UILongNoteList = CloneLongNoteList();
            for (int i = 0; i < UILongNoteList.Count; i++)
            {
                var long_ui = UILongNoteList[i];
                if (long_ui.galsavanNote.Type == eGALSAVANNoteType.长键)
                {
                    if (long_ui.IsShowOver || long_ui.isDone)
                    {
                        long_ui.IsPlayAudio = false;
                        continue;
                    }
                    else
                    {
                        if (long_ui.IsMiss)
                        {
                            return;
                        }
                        if (long_ui.galsavanNote.longNoteType == eGALSAVANLongType.End)
                        {
                            long_ui.CheakLongPress(false, _time);
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Slide and 单键 notes use the critical clip when isCrit is set; every other case uses the
        /// normal clip.
        /// </summary>
        private void PlayHitAudio(GALSAVANNote _note, eNoteJudgeLevel level, bool isCrit)
        {
            string id = "single_normal";
            if (_note.SendType == eNoteChannel.Slide)
            {
                id = "single_normal";
                if (isCrit)
                {
                    id = "single_critical";
                }
            }
            else if (_note.Type == eGALSAVANNoteType.单键)
            {
                if (isCrit)
                {
                    id = "single_critical";
                }
                else
                {
                    id = "single_normal";
                }
            }
            AudioManager.PlayAndroidAudio(id, eAudioChannel.Sound_Effect);
        }

        /// <summary>
        /// A plain note plays its sound and is queued for release. For a double, the first half
        /// judged stores its rank under "Beat_Note" and waits in doubleNoteTemp; when the second
        /// half arrives, the Head gets the lower rank and both halves are queued for release.
        /// </summary>
        private void onClickSingleNote(Modules.UI.UI_Note_GALSAVAN ui)
        {
            if (ui.galsavanNote.doubleNoteType == eGALSAVANDoubleType.None)
            {
                PlayHitAudio(ui.galsavanNote, ui.ClickRank, ui.galsavanNote.NoteType == eNoteType.Critical && isMissCrit == false);
                ui_removeList.Add(ui);
            }
            else
            {
                string key = String.Format("{0}_{1}", ui.galsavanNote.Beat, ui.galsavanNote.Note);
                if (doubleJudgeList.ContainsKey(key))
                {
                    if (doubleJudgeList.TryGetValue(key, out var LowRank))
                    {
                        // Keeps the rank with the smaller enum value of the two halves.
                        LowRank = (int)LowRank < (int)ui.ClickRank ? LowRank : ui.ClickRank;
                        // Whichever half arrives second, the rank and done flag go on the Head: on
                        // ui itself if it is the Head, otherwise on the stored first half.
                        if (ui.galsavanNote.doubleNoteType == eGALSAVANDoubleType.Head)
                        {
                            ui.SetDoubleLowRank = LowRank;
                            ui.IsDoubleDone = true;
                            PlayHitAudio(ui.galsavanNote, ui.ClickRank, ui.galsavanNote.NoteType == eNoteType.Critical && isMissCrit == false);
                        }
                        else
                        {
                            doubleNoteTemp.SetDoubleLowRank = LowRank;
                            doubleNoteTemp.IsDoubleDone = true;
                            PlayHitAudio(doubleNoteTemp.galsavanNote, doubleNoteTemp.ClickRank, doubleNoteTemp.galsavanNote.NoteType == eNoteType.Critical && isMissCrit == false);
                        }
                        ui_removeList.Add(ui);
                        ui_removeList.Add(doubleNoteTemp);
                        doubleJudgeList.Remove(key);
                        return;
                    }
                }
                else
                {
                    doubleJudgeList.Add(key, ui.ClickRank);
                    doubleNoteTemp = ui;
                }
            }
        }
        /// <summary>
        /// Starts the looping hold sound, critical only while the run has no crit miss, and stores
        /// it on the UI; ClearAudio is called on that UI when it is released.
        /// </summary>
        private void onPressDownLongNote(UI_LongNote_GALSAVAN ui_long)
        {
            string id = String.Empty;
            if (ui_long.galsavanNote.NoteType == eNoteType.Critical && isMissCrit == false)
            {
                id = "long_critical";
            }
            else
            {
                id = "long_normal";
            }
            ui_long.IsPlayAudio = true;
            ui_long.audio = AudioManager.PlayLoopEffAudio(id, true);
        }

        private void onPressUpLongNote(UI_LongNote_GALSAVAN ui_long)
        {

        }

        private void onDragLongNote(UI_LongNote_GALSAVAN ui_long)
        {
            string id = String.Empty;
            if (ui_long.galsavanNote.NoteType == eNoteType.Critical && isMissCrit == false)
            {
                id = "long_critical";
            }
            else
            {
                id = "long_normal";
            }
            ui_long.IsPlayAudio = true;
            ui_long.audio = AudioManager.PlayLoopEffAudio(id, true);
        }

        private void onPressSimpleNote(UI_LongNote_GALSAVAN ui_long)
        {
            string id = String.Empty;
            if (ui_long.galsavanNote.NoteType == eNoteType.Critical && isMissCrit == false)
            {
                id = "long_critical";
            }
            else
            {
                id = "long_normal";
            }
            ui_long.IsPlayAudio = true;
            ui_long.audio = AudioManager.PlayLoopEffAudio(id, true);
        }

        private void onPressDownSlideNote(UI_LongNote_GALSAVAN ui_slide)
        {

        }

        /// <summary>
        /// A slide plays its hit sound when dragged; the clip follows the same critical rule as the
        /// other callbacks.
        /// </summary>
        private void onDragSlideNote(UI_LongNote_GALSAVAN ui_slide)
        {
            PlayHitAudio(ui_slide.galsavanNote, ui_slide.ClickRank, ui_slide.galsavanNote.NoteType == eNoteType.Critical && isMissCrit == false);
        }


        /// <summary>
        /// Scores one judged note. It applies skill rank changes, updates the rank effects, combo,
        /// dance result and critical-run state, and adds the note to the current batch, which is
        /// sent after more than a second, at the last note or at the end of a critical run.
        /// </summary>
        private void calcNoteScore(GALSAVANNote note, eNoteJudgeLevel rank, bool isDone)
        {
            // Skills may rewrite the rank before anything else reads it.
            m_danceSkill.MissChange(ref rank);
            m_danceSkill.PerfectChange(ref rank);
            // The next critical run becomes active when a critical note is scored and no run is
            // active.
            if (currentCritRound == null)
            {
                if (note.NoteType == eNoteType.Critical)
                {
                    if (criticalRounds.Count > 0)
                    {
                        currentCritRound = criticalRounds.Dequeue();
                    }
                }
            }

            long score = 0;

            //计算单音符分数
            //判定是否是第一个critical音符，如果是第一个，isMissCrit为false,isMissCrit状态
            if (note.NoteType == eNoteType.Critical && isOpenCrit == false)
            {
                // Entering a run clears any crit miss left from an earlier run; a non-critical
                // note also closes the run.
                isOpenCrit = true;
                isMissCrit = false;
            }
            else if (note.NoteType != eNoteType.Critical)
            {
                isOpenCrit = false;
                isMissCrit = false;
            }
            // Counts every call, misses included.
            calculateCount++;
            if (note.SendType == eNoteChannel.Long)
            {
                // A long Start always shows its rank; other long parts show it only when done or
                // ranked above Miss in enum order.
                if (note.longNoteType == eGALSAVANLongType.Start)
                {
                    NotePool.SetRankEffectShow((int)note.Channel, (int)rank);
                }
                else if (isDone || rank > eNoteJudgeLevel.Miss)
                {
                    NotePool.SetRankEffectShow((int)note.Channel, (int)rank);
                }
                // The press effect is set with false only for a done, non-Miss long part; every
                // other case sets it with true.
                if (rank != eNoteJudgeLevel.Miss && isDone)
                {
                    galsavanWnd.SetPressFxShow((int)note.Channel - 1, false);
                }
                else
                {
                    galsavanWnd.SetPressFxShow((int)note.Channel - 1, true);
                }
            }
            else
            {
                if (note.SendType == eNoteChannel.Double)
                {
                    // A double note also shows its rank, and on a hit its hit effect, on the
                    // partner's channel.
                    NotePool.SetRankEffectShow((int)note.doubleOtherChannel, (int)rank);
                    if (rank != eNoteJudgeLevel.Miss)
                        galsavanWnd.SetHitFxShow((int)note.doubleOtherChannel - 1);
                }
                NotePool.SetRankEffectShow((int)note.Channel, (int)rank);
                if (rank != eNoteJudgeLevel.Miss)
                    galsavanWnd.SetHitFxShow((int)note.Channel - 1);
            }
            if (rank == eNoteJudgeLevel.Miss)
            {
                // A Miss moves an AC or Bad dance result to Finish.
                if (AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.AC || AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.Bad)
                {
                    AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.Finish;
                }
                // The combo-stop events fire only if there was a combo to break.
                if (combo_now != 0)
                {
                    Messenger.Broadcast("GALSAVANOnComboStop");
                    Messenger<uint>.Broadcast("HideCharacterFootEff", CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID);
                }
                this.combo_now = 0;
                if (note.NoteType == eNoteType.Critical)
                {
                    // Missing a critical note turns crit scoring off for the rest of its run.
                    isMissCrit = true;
                }
            }
            else
            {
                this.combo_now++;
                if (this.combo_now > this.combo_max)
                    this.combo_max = this.combo_now;
                //combo修正.默认值1倍
                uint comboRatio = getComboRatio(combo_now);
                //计算基础分数
                uint currentPoint = singlePoint;
                // Base points follow the same choice as CalculateNoteTotalScore, so a perfect run
                // reproduces totalNoteScore.
                if (note.Type == eGALSAVANNoteType.单键 && note.doubleNoteType == eGALSAVANDoubleType.Head)
                {
                    currentPoint = doublePoint;
                }
                else if (note.Type == eGALSAVANNoteType.滑键)
                {
                    currentPoint = slidePoint;
                }
                else if (note.Type == eGALSAVANNoteType.长键)
                {
                    currentPoint = longPoint;
                }

                // badRatio is the default for any rank not matched below.
                uint rankRatio = badRatio;
                if (rank == eNoteJudgeLevel.Cool)
                {
                    // A Cool or Bad hit sets the result to AC when it is AC or Bad; other results
                    // are left as they are.
                    if (AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.AC || AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.Bad)
                    {
                        AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.AC;
                    }
                    rankRatio = coolRatio;
                }
                else if (rank == eNoteJudgeLevel.Bad)
                {
                    if (AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.AC || AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.Bad)
                    {
                        AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.AC;
                    }
                    rankRatio = badRatio;
                }
                else if (rank == eNoteJudgeLevel.Great)
                {
                    rankRatio = greatRatio;
                }
                else if (rank == eNoteJudgeLevel.Perfect)
                {
                    rankRatio = PerfectRatio;
                    clickPerfectCount++;
                    Messenger<int>.Broadcast("GALSAVANOnRefreshPrefectCount", clickPerfectCount);
                }

                //暴星
                if (note.NoteType == eNoteType.Critical && isMissCrit == false)
                {
                    // Example: point 100, Great ratio 80, combo ratio 110, crit ratio 200 give 100
                    // × 80 × 110 × 200 / 1000000 = 176.
                    score = (long)((ulong)currentPoint * rankRatio * comboRatio * critNoteRatio) / (100 * 10000);
                    clickCritCount++;
                    Messenger.Broadcast("AppearOneCritBall");
                }
                else
                {
                    score = (long)((ulong)currentPoint * rankRatio * comboRatio) / 10000;
                }


                // The skill may adjust the score by rank before it is added to totalScore.
                m_danceSkill.ScoreImprove(rank, ref score);
                //一个一个改为一段一段发送分数，将分数汇集到CurrRound
                totalScore += (int)score;
                //段落判断，计算段落分。
                int lvl = 0;
                // The tier is the number of thresholds the combo has passed: tiers (10, 30) give 0
                // for combo 10, 1 for 11, and 2 for 31.
                for (int ii = 0; ii < comboRatios.Length; ii++)
                {
                    if (combo_now <= comboRatios[ii].combo)
                    {
                        break;
                    }
                    lvl = ii + 1;
                }

                //段落分数展示
                if (currentComboLvl != lvl)
                {
                    // Tier changes go out only when the tier differs from the last one, so the
                    // foot effect isn't re-sent each hit; couples dance skips the level refresh.
                    currentComboLvl = lvl;
                    if (currentComboLvl > 0)
                    {
                        Messenger<uint, byte, Transform>.Broadcast("ShowCharacterFootEff", CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID, (byte)currentComboLvl, AppInterface.DanceModule.DanceLogic.Player.BoneFoot);
                    }
                    if (isCoupleDance == false)
                    {
                        Messenger<int>.Broadcast("GALSAVANOnRefreshLevel", currentComboLvl);
                    }
                }
                // Score and combo are broadcast on every hit, while the server batch below waits
                // for its send rule.
                Messenger<int, int>.Broadcast("BubbleModeScoreChange", totalScore, totalNoteScore);
                Messenger<uint, float>.Broadcast("GALSAVANOnComboAdd", combo_now, comboRatio / 100f);
            }

            if (currentCritRound != null)
            {
                // Ticks the note off in the active run by the same numeric key built in Init. A
                // note that isn't in the run leaves addCount unchanged.
                currentCritRound.CheckNote(String.Format("{0}{1}{2}", note.Beat, note.Note, (int)note.Channel));
                // Ranks whose value is above Cool count toward the run's hit tally.
                if ((int)rank > (int)eNoteJudgeLevel.Cool)
                {
                    currentCritRound.AddCriticalCount();
                }
            }
            //小段落数添加音符
            if (CurrRound == null)
            {
                CurrRound = new GALSAVANRound();
                CurrRound.RoundIndex = calculateCount;
            }
            // The skill lookup parses the same key as a number, so "1232" becomes 1232.
            CurrRound.CloseNote(note, (int)score, rank, starBossCtrl == null ? 0 : starBossCtrl.GetNodeSkillID(int.Parse(String.Format("{0}{1}{2}", note.Beat, note.Note, (int)note.Channel))), isMissCrit);
            bool isSend = false;
            // Counts down from TotalComboNum; when it reaches zero the final batch goes out.
            allNote--;
            //发送分数
            if (sourceTime - sendNoteTime > 1.0f || allNote == 0)
            {
                // Example: with the last send at 10.0 s, notes scored at 10.2 and 10.7 wait, and
                // the one at 11.3 sends all three as one batch.
                isSend = true;
            }
            else if (currentCritRound != null && currentCritRound.IsEnd)
            {
                isSend = true;
            }
            if (isSend)
            {
                bool isCurrentCritRoundEnd = false;
                if (currentCritRound != null && currentCritRound.IsEnd)
                {
                    isCurrentCritRoundEnd = true;
                }
                sendNoteTime = sourceTime;
                CurrRound.RoundIndex = calculateCount;
                // The crit hit count goes with the batch only when that batch completes a critical
                // run.
                CurrRound.SendRoundResult(isCurrentCritRoundEnd ? clickCritCount : 0);
                Messenger<int>.Broadcast("RefreshDanceProgressRatio", CurrRound.RoundIndex);
                //暴星结束后统计
                if (isCurrentCritRoundEnd)
                {
                    // The run's crit score, filled in by SendRoundResult, is added afterwards and
                    // re-broadcast; then the crit count resets and the run closes.
                    totalScore += CurrRound.critScore;
                    Messenger<int, int>.Broadcast("GALSAVANOnRefreshScore", totalScore, totalNoteScore);
                    Messenger<int, int>.Broadcast("BubbleModeScoreChange", totalScore, totalNoteScore);
                    Messenger<int, int>.Broadcast("CollectAllCritBall", clickCritCount, CurrRound.critScore);
                    clickCritCount = 0;
                    currentCritRound = null;
                }
                // The next scored note starts a fresh batch.
                CurrRound = null;
            }
        }

        private void ChangeLevel()
        {
            Messenger<int>.Broadcast("GALSAVANOnRefreshLevel", currentComboLvl);
        }

        private void CloseAllCritNoteEff()
        {
        }

        /// <summary>
        /// Takes the input manager out of Galsavan mode, clears combo and live UI lists, and drops
        /// the shared instance; queues and skins are left to EndGame.
        /// </summary>
        public void Stop()
        {
            InputManager.Singleton.Stop(DanceMode.Galsavan);
            _ins = null;
            combo_now = 0;
            combo_max = 0;
            ui_list.Clear();
            ui_removeList.Clear();
            ui_longList.Clear();
            ui_longRemoveList.Clear();
            m_danceSkill = null;
        }

        /// <summary>
        /// Hides the window, clears all chart data, releases loaded skin assets and drops the
        /// shared instance.
        /// </summary>
        public void EndGame()
        {
            galsavanWnd.OnHide();
            ClearData();
            combo_now = 0;
            combo_max = 0;
            _ins = null;
            for (int i = 0; i < noteSkinsAssets.Length; i++)
            {
                if (noteSkinsAssets[i] != null)
                {
                    noteSkinsAssets[i].Destroy();
                    noteSkinsAssets[i] = null;
                }
            }
        }

        float showtimeEndTime;
        bool isShowtime = false;

        /// <summary>
        /// Example: Duration 32 at BPM 120 lasts 32 × 15 / 120 = 4 s; the end time is DisplayTime +
        /// 4 − 120 / 120, that is DisplayTime + 3 s.
        /// </summary>
        void BeginShowtime(GALSAVANNote note)
        {
            isShowtime = true;
            float showtimeTime = note.Duration * 15.0f / musicData.BPM;

            showtimeEndTime = note.DisplayTime + showtimeTime - 120.0f / musicData.BPM;
            AppInterface.DanceModule.BeginShowTime();
            Messenger<bool>.Broadcast("GALSAVANOnShowTimeState", isShowtime);
        }

        /// <summary>
        /// The off state is broadcast only while notes remain to spawn.
        /// </summary>
        void QuitShowtime()
        {
            isShowtime = false;
            AppInterface.DanceModule.QuitShowTime();
            if (nextNote != null)
            {
                Messenger<bool>.Broadcast("GALSAVANOnShowTimeState", isShowtime);
            }
        }

        /// <summary>
        /// Empties every queue and list and resets the spawn cursor and depth; the scores and combo
        /// are reset by Init, Stop and EndGame, not here.
        /// </summary>
        private void ClearData()
        {
            challengeTimePoint.Clear();
            totalNote.Clear();
            scoreNote.Clear();
            noteQueue.Clear();
            typeQueue.Clear();
            noteList.Clear();
            ui_list.Clear();
            ui_removeList.Clear();
            ui_longList.Clear();
            ui_longRemoveList.Clear();
            ui_MissLongList.Clear();
            longNoteList.Clear();
            doubleJudgeList.Clear();

            nextNote = null;
            nextTypeNote = null;
            curDepth = maxDepth;

            // The null-conditional is needed because the first Init calls this before
            // criticalRounds is created.
            criticalRounds?.Clear();
            ui_longHaveDoneList?.Clear();
        }

        /// <summary>
        /// Copies ui_longList in its own order with duplicates skipped; the input handlers iterate
        /// this copy, so the live list may change while they loop.
        /// </summary>
        private List<UI_LongNote_GALSAVAN> CloneLongNoteList()
        {
            List<UI_LongNote_GALSAVAN> ui_longListTemp = new List<UI_LongNote_GALSAVAN>();
            for (int i = ui_longList.Count - 1; i >= 0; i--)
            {
                if (ui_longList.Count > i && !ui_longListTemp.Contains(ui_longList[i]))
                {
                    ui_longListTemp.Add(ui_longList[i]);
                }
            }
            ui_longListTemp.Reverse();
            return ui_longListTemp;
        }
        /// <summary>
        /// Same snapshot as CloneLongNoteList, for the single-note list.
        /// </summary>
        private List<Modules.UI.UI_Note_GALSAVAN> CloneNoteGalsavanList()
        {
            List<Modules.UI.UI_Note_GALSAVAN> ui_listTemp = new List<Modules.UI.UI_Note_GALSAVAN>();
            for (int i = ui_list.Count - 1; i >= 0; i--)
            {
                if (ui_list.Count > i && !ui_listTemp.Contains(ui_list[i]))
                {
                    ui_listTemp.Add(ui_list[i]);
                }
            }
            ui_listTemp.Reverse();
            return ui_listTemp;
        }

        /// <summary>
        /// Tracks one run of consecutive critical notes by their numeric keys; the run counts as
        /// finished once as many notes are checked as were registered.
        /// </summary>
        private class CriticalRound
        {
            private Dictionary<string, bool> noteDic;
            public int criticalCount;
            public int addCount;
            private int curCount;
            public CriticalRound()
            {
                noteDic = new Dictionary<string, bool>();
                criticalCount = 0;
                addCount = 0;
                curCount = 0;
            }
            /// <summary>
            /// A key is registered once; duplicates don't raise the run's size.
            /// </summary>
            public void SetNote(string index)
            {
                if (noteDic.ContainsKey(index) == false)
                {
                    noteDic[index] = false;
                    criticalCount++;
                }
            }
            /// <summary>
            /// Only keys in the run count; the result matches IsEnd.
            /// </summary>
            public bool CheckNote(string index)
            {
                if (noteDic.ContainsKey(index))
                {
                    noteDic[index] = true;
                    addCount++;
                }
                return criticalCount == addCount;
            }

            public void AddCriticalCount()
            {
                curCount++;
            }
            /// <summary>
            /// True once addCount reaches criticalCount; calcNoteScore then sends the batch with
            /// the crit count and closes the run.
            /// </summary>
            public bool IsEnd
            {
                get
                {
                    return addCount == criticalCount;
                }
            }
        }
    }
}
