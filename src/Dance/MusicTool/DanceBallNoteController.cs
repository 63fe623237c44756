/*
 * Runs one rhythm round: it loads the track's beat data, note chart, foot effects and camera
 * timeline, then turns the chart into timed note widgets, judges them and scores the player. Call
 * order is Load, then BeginGame once the load callback fires, then Update every frame, then
 * Destroy. BeginGame sorts the chosen difficulty's notes, gives each one a show time on the BGM
 * clock and groups Normal and Critical notes into rounds and critical runs. Update spawns widgets
 * as the clip reaches each show time and moves finished widgets through calcNoteScore, which keeps
 * combo, score and critical state and reports results in batches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Cinemachine;
using System.Linq;
using Dance.MusicTool;
using JallaRa.Network.Utility;
using ClientData;

namespace Dance.MusicTool
{
    public class DanceBallNoteController
    {
        /// <summary>
        /// Format string for a scene path; string.Format fills in a position index, and Load looks
        /// up slot 1 and the team's own slot under rootDance.
        /// </summary>
        private const string DANCEPOSPATH = "SceneRoot/Wuhui/DancePos/{0}";
        /// <summary>
        /// 是否游戏播放
        /// </summary>
        private bool isPlaying = false;
        /// <summary>
        /// 是否是自动模式
        /// </summary>
        private bool isAutoPlay = false;
        /// <summary>
        /// 当前combo数
        /// </summary>
        private uint combo_now = 0;
        /// <summary>
        /// 当前combo等级用来组织每一轮的结算
        /// </summary>
        private int currentComboLvl = 0;
        /// <summary>
        /// 最大combo数
        /// </summary>
        private uint combo_max = 0;
        /// <summary>
        /// 镜头控制器
        /// </summary>
        private DanceCameraControl CameraCtrl;

        /// <summary>
        /// 音乐Id
        /// </summary>
        private uint musicID;
        /// <summary>
        /// 音乐配置数据
        /// </summary>
        private MusicData musicData;
        /// <summary>
        /// 根节点
        /// </summary>
        private Transform rootDance;
        /// <summary>
        /// 玩家节点
        /// </summary>
        private Transform playerTrans;
        /// <summary>
        /// 音符数据
        /// </summary>
        private DanceBubbleData danceBallMusicData;
        /// <summary>
        /// 音源组件
        /// </summary>
        private AudioSource playSource;
        /// <summary>
        /// 音乐资源管理
        /// </summary>
        private Common.MusicDataAssetItem musicDataAsset;
        /// <summary>
        /// 音符资源管理
        /// </summary>
        private Common.DanceBallMusicAssetItem danceBallMusicDataAsset;
        /// <summary>
        /// 每一轮数据
        /// </summary>
        List<DanceBallRound> RoundList = new List<DanceBallRound>();
        /// <summary>
        /// 挑战时间点
        /// </summary>
        Queue<float> challengeTimePoint = new Queue<float>();
        /// <summary>
        /// 当前难度
        /// </summary>
        private int difficulty = 0;
        /// <summary>
        /// 音频BPM
        /// </summary>
        private float musicBPM = 0f;
        /// <summary>
        /// 每拍时长
        /// </summary>
        private float oneBeatTime = 0f;
        /// <summary>
        /// Note开始时间
        /// </summary>
        private float musicBeginTime = 0;
        /// <summary>
        /// Note提前显示时间
        /// </summary>
        private float noteLeadTime = 0;
        /// <summary>
        /// 音频结束时间
        /// </summary>
        private float musicEndTime = 0;
        /// <summary>
        /// 音符队列
        /// </summary>
        Queue<DanceBallDanceNote> noteQueue = new Queue<DanceBallDanceNote>();
        /// <summary>
        /// 总Note数量
        /// </summary>
        List<DanceBallDanceNote> totalNote = new List<DanceBallDanceNote>();
        /// <summary>
        /// 当前预备出的音符
        /// </summary>
        DanceBallDanceNote nextNote;
        /// <summary>
        /// 是否结束
        /// </summary>
        public bool IsEnd = false;
        /// <summary>
        /// 总分
        /// </summary>
        private int totalScore = 0;

        /// <summary>
        /// 总Combo数
        /// </summary>
        public uint TotalComboNum = 0;
        /// <summary>
        /// 音符总分
        /// </summary>
        private int totalNoteScore = 0;
        public int TotalNoteScore
        {
            get { return totalNoteScore; }
        }
        public float MusicBPM
        {
            get { return musicBPM; }
        }
        /// <summary>
        /// 每一轮的数据缓存
        /// </summary>
        DanceBallRound CurrRound;
        /// <summary>
        /// Critical runs that have not started yet, in chart order. InitData builds this queue and
        /// calcNoteScore dequeues the next run each time the current one completes.
        /// </summary>
        Queue<CriticalRound> criticalRounds;
        /// <summary>
        /// The critical run being tracked now, or null when none are left. calcNoteScore marks its
        /// notes as they finish, and its IsEnd property triggers the critical bonus.
        /// </summary>
        CriticalRound currentCritRound;
        /// <summary>
        /// 单押并列UI
        /// </summary>
        List<Modules.UI.UI_DanceBallSingleNote> singleNoteUIList = new List<Modules.UI.UI_DanceBallSingleNote>();
        /// <summary>
        /// Widgets that finished during a frame or a callback are gathered here and removed only
        /// after the scan of singleNoteUIList, so that list never changes while it is being
        /// iterated. The three other remove lists below follow the same pattern.
        /// </summary>
        List<Modules.UI.UI_DanceBallSingleNote> removeSingleNoteList = new List<Modules.UI.UI_DanceBallSingleNote>();
        /// <summary>
        /// 滑块UI 
        /// </summary>
        List<Modules.UI.UI_DanceBallSliderNote> slideNoteUIList = new List<Modules.UI.UI_DanceBallSliderNote>();
        List<Modules.UI.UI_DanceBallSliderNote> removeSlideNoteList = new List<Modules.UI.UI_DanceBallSliderNote>();
        /// <summary>
        /// 点长UI
        /// </summary>
        List<Modules.UI.UI_DanceBallLongSingleNote> longSingleNoteUIList = new List<Modules.UI.UI_DanceBallLongSingleNote>();
        List<Modules.UI.UI_DanceBallLongSingleNote> removeLongSingleNoteList = new List<Modules.UI.UI_DanceBallLongSingleNote>();
        /// <summary>
        /// 长条UI
        /// </summary>
        List<Modules.UI.UI_DanceBallLongNote> longNoteUIList = new List<Modules.UI.UI_DanceBallLongNote>();
        List<Modules.UI.UI_DanceBallLongNote> removeLongNoteList = new List<Modules.UI.UI_DanceBallLongNote>();
        /// <summary>
        /// Note 池
        /// </summary>
        private DanceBallNoteManager NotePool;
        /// <summary>
        /// 特效控制器
        /// </summary>
        FootEffectController FootEffCtrl;
        /// <summary>
        /// 判定范围列表
        /// </summary>
        List<NoteJudgeRange> judgeRangeList = new List<NoteJudgeRange>(8);

        /// <summary>
        /// Value from 1 to 100 that CalNpcNoteScore compares against a random roll to decide
        /// whether the NPC copies the player's rank.
        /// </summary>
        private uint npcJudgeRankValue = 0;
        /// <summary>
        /// Set when the player's team map has key 0; only then does every scored note also produce
        /// an NPC result.
        /// </summary>
        private bool isDanceWithNpc = false;

        private float delPlayTime = 0; //音乐播放到目前位置的长度
        /// <summary>
        /// Time.time taken when BeginGame runs.
        /// </summary>
        private float startTime = 0f;
        /// <summary>
        /// Last BGM position read in Update. calcNoteScore also uses it as the clock for its
        /// one-second send interval.
        /// </summary>
        private float sourceTime = 0f;
        /// <summary>
        /// 图片资源加载计数器
        /// </summary>
        private int loadCount = 0;
        /// <summary>
        /// 加载完成回调
        /// </summary>
        private System.Action loadComplete;

        #region 计算得分相关
        /// <summary>
        /// Per-channel base values, then the rank multipliers and the critical multiplier, all read
        /// once from system config in InitCalculateData.
        /// </summary>
        uint singleBaseSoul;
        uint sliderBaseSoul;
        uint longBaseSoul;
        uint longsingleBaseSoul;
        uint perfectRatio;
        uint greateRatio;
        uint coolRatio;
        uint badRatio;
        /// <summary>
        /// Percentage applied on top of the normal score while a critical run is intact, so 150
        /// means one and a half times the points.
        /// </summary>
        uint critNoteRatio;
        /// <summary>
        /// Combo thresholds, each with a multiplier. getComboRatio and the combo-level loop read
        /// them in order and stop at the first threshold that is not exceeded, so they must be in
        /// ascending order.
        /// </summary>
        Config_t_system_config.BubbleComboRatio[] danceBallComboRank;

        /// <summary>
        /// True once a Critical note in the current run is missed. The rest of that run then loses
        /// the critical multiplier and plays the normal hit sounds.
        /// </summary>
        bool isMissCrit = false;
        /// <summary>
        /// True while scoring is inside a run of Critical notes. The first Critical note sets it
        /// and the next non-Critical note clears it.
        /// </summary>
        bool isOpenCrit = false;
        /// <summary>
        /// Count of critical hits that kept the multiplier since the last critical bonus was sent.
        /// It is passed to SendRoundResult only when a run completes, and then reset.
        /// </summary>
        ushort clickCritCount = 0;
        private int clickPerfectCount = 0;
        /// <summary>
        /// BGM time of the last round-result send; it is compared with sourceTime to batch sends at
        /// most about once per second.
        /// </summary>
        private float sendNoteTime;
        /// <summary>
        /// Count of calcNoteScore calls. A long note can add two, one for the press and one for the
        /// release. It seeds each round's Round number.
        /// </summary>
        private int calculateCount = 0;
        /// <summary>
        /// Separate NPC combo and score. They follow the NPC's own ranks, so an NPC miss resets
        /// only the NPC combo.
        /// </summary>
        private uint npcCombo = 0;
        private int npcTotalScore = 0;
        #endregion

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="musicID">当前选择的音乐的ID</param>
        /// <param name="_difficulty">难度</param>
        /// <param name="playerTrans">玩家Transform</param>
        /// <param name="rootDance">根节点</param>
        public DanceBallNoteController(uint musicID, int _difficulty, Transform playerTrans, Transform rootDance)
        {
            this.musicID = musicID;
            this.difficulty = _difficulty;
            this.playerTrans = playerTrans;
            this.rootDance = rootDance;
            
            //各个判定范围
            this.playSource = AudioManager.GetAudioSource(eAudioChannel.BGM);
            // The fixed judge table made here is separate from the per-note RangeList that
            // InitData fills from config.
            this.judgeRangeList.Add(new NoteJudgeRange(-1.0f, -0.7f, eNoteJudgeLevel.Bad));
            this.judgeRangeList.Add(new NoteJudgeRange(-0.7f, -0.5f, eNoteJudgeLevel.Cool));
            this.judgeRangeList.Add(new NoteJudgeRange(-0.5f, -0.3f, eNoteJudgeLevel.Great));
            this.judgeRangeList.Add(new NoteJudgeRange(-0.3f, 0.25f, eNoteJudgeLevel.Perfect));
            this.judgeRangeList.Add(new NoteJudgeRange(0.25f, 0.5f, eNoteJudgeLevel.Great));
            this.judgeRangeList.Add(new NoteJudgeRange(0.5f, 0.7f, eNoteJudgeLevel.Cool));
            this.judgeRangeList.Add(new NoteJudgeRange(0.7f, 0.9f, eNoteJudgeLevel.Bad));
            this.judgeRangeList.Add(new NoteJudgeRange(0.9f, 1f, eNoteJudgeLevel.Miss));
            
            // Reads the scoring config and the dance team at once, so both config tables and the
            // ClientDanceBall team must be ready before this object is built.
            InitCalculateData();
        }
        /// <summary>
        /// 开始游戏
        /// </summary>
        public void BeginGame(GameObject root,DanceBallNoteManager notePool)
        {
            // BGM position at start; InitData adds it to every note's show time, so the chart is
            // timed from where the clip is now and not from zero. BeginGame needs the assets from
            // LoadComplete to be set, so it must not run before the Load callback.
            this.isPlaying = true;
            delPlayTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
            startTime = Time.time;
            this.NotePool = notePool;
            //初始化数据
            InitData();
            CalculateNoteTotalScore();

        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            //初始化播放引擎
            AudioManager.InitAndroidAudio(eDanceGameMode.Bubble);
            // Timing from the beat data. At 120 BPM one beat is 0.5 s, and with NoteLeadBeat 2 the
            // lead time is 2 × 0.5 + 0.2 = 1.2 s.
            musicBPM = this.musicData.BPM;
            oneBeatTime = 60.0f / this.musicBPM;//一拍所用时间
            noteLeadTime = this.musicData.NoteLeadBeat * (60.0f / this.musicData.BPM) + 0.2f; //提前显示时间
            musicEndTime = this.musicData.LastBeatTime / 1000.0f; //音频结束时间

            List<DanceBallDanceNote> notes;
            // Difficulty 1 picks the easy chart and 2 the normal chart; any other value, including
            // 0 or 3, falls through to the hard chart.
            if(difficulty==1)
                notes = this.danceBallMusicData.EasyNotes; 
            else if(difficulty == 2)
                notes = this.danceBallMusicData.NormalNotes;
            else 
                notes = this.danceBallMusicData.HardNotes;

            // Sorts the chosen list in place by EditTime. List.Sort is not stable, so notes with
            // the same EditTime may swap order and then receive different NodeNumb values below.
            notes.Sort((a, b) =>
            {
                return a.EditTime.CompareTo(b.EditTime);
            });
            // Computed from the first beat plus a user offset, both in ms. It is used here only to
            // log a warning when the sum is negative.
            musicBeginTime = (musicData.FirstBeatTime+ ClientData.ClientSetting.Singleton.BubbleOffsetTime) / 1000.0f;
            if (musicBeginTime < 0)
                Debug.LogWarning("MusicBeginTimeError: "+musicBeginTime.ToString());

            //note数据初始化
            noteQueue.Clear();
            totalNote.Clear();
            nextNote = null;
            // The config array needs at least eight boundaries; consecutive pairs form the seven
            // windows Bad, Cool, Great, Perfect, Great, Cool, Bad.
            float[] judgeRange = Config_t_system_config.Singleton.DanceBallJudgeRange;
            // Shift added to every show time: the BGM position at start plus a user offset
            // converted from ms to s.
            float offsetTime = delPlayTime+ ClientSetting.Singleton.DanceBallOffsetTime * 0.001f;
            for (int i = 0; i < notes.Count; i++)
            {
                DanceBallDanceNote n = notes[i];
                // NodeNumb is the note's index in the sorted list; CriticalRound keys and the
                // last-note check in calcNoteScore both depend on it.
                n.NodeNumb = i;
                // Show time = hit time − lead time + offset, never below zero. With EditTime 5000,
                // lead 1.2 and offset 0.1 this gives 3.9 s; a note at 800 ms gives −0.3 and is
                // clamped to 0, so it appears at once.
                n.DisplayTime = n.EditTime / 1000.0f - noteLeadTime;
                n.DisplayTime += offsetTime;
                n.DisplayTime = Mathf.Max(0f, n.DisplayTime);
                // RangeList is cleared before it is filled, so running InitData again on the same
                // note objects does not stack duplicate windows.
                n.RangeList.Clear();
                n.RangeList.Add(new NoteJudgeRange(judgeRange[0], judgeRange[1], eNoteJudgeLevel.Bad));
                n.RangeList.Add(new NoteJudgeRange(judgeRange[1], judgeRange[2], eNoteJudgeLevel.Cool));
                n.RangeList.Add(new NoteJudgeRange(judgeRange[2], judgeRange[3], eNoteJudgeLevel.Great));
                n.RangeList.Add(new NoteJudgeRange(judgeRange[3], judgeRange[4], eNoteJudgeLevel.Perfect));
                n.RangeList.Add(new NoteJudgeRange(judgeRange[4], judgeRange[5], eNoteJudgeLevel.Great));
                n.RangeList.Add(new NoteJudgeRange(judgeRange[5], judgeRange[6], eNoteJudgeLevel.Cool));
                n.RangeList.Add(new NoteJudgeRange(judgeRange[6], judgeRange[7], eNoteJudgeLevel.Bad));
                noteQueue.Enqueue(n);
                totalNote.Add(n);
            }
            int round = 0;
            DanceBallRound ro = null;
            float roundStart = 0;
            int critCount = 0;
            criticalRounds = new Queue<CriticalRound>();
            CriticalRound critRound = null;
            // 排序
            for (int i = 0, max = totalNote.Count; i < max; ++i)
            {
                DanceBallDanceNote n = totalNote[i];
                if (n.Type == eNoteType.Normal || n.Type == eNoteType.Critical)
                {
                    if (ro == null)
                    {
                        ro = new DanceBallRound();
                        roundStart = n.DisplayTime;
                    }
                    bool isEndCrit = false;
                    if (n.Type == eNoteType.Critical) 
                    {
                        // A run is a stretch of Critical notes with nothing between them in sorted
                        // order; each run gets its own CriticalRound.
                        if (critRound == null)
                        {
                            critRound = new CriticalRound();
                        }
                        critCount++;
                        critRound.SetNote(n.NodeNumb);
                        if (critCount == 1)
                        {
                            // Only the first note of a run queues a challenge cue, four beats
                            // before its show time and clamped to the range from 0 to the end
                            // time. At 120 BPM that is 2 s early.
                            challengeTimePoint.Enqueue(Mathf.Clamp(n.DisplayTime - ((60.0f / musicData.BPM) * 4), 0, musicEndTime));
                        }
                        // The last note of a run closes the CriticalRound and sets isEndCrit,
                        // which makes it join the current round even if it lies past the
                        // one-second limit.
                        if (i + 1 == totalNote.Count || totalNote[i + 1].Type != eNoteType.Critical)
                        {
                            critCount = 0;
                            isEndCrit = true;
                            criticalRounds.Enqueue(critRound);
                            critRound = null;
                        }
                    }
                    if (n.DisplayTime - roundStart < 1f || isEndCrit)
                    {
                        ro.NoteList.Add(n);
                    }
                    else
                    {
                        ro.Round = ++round;
                        RoundList.Add(ro);
                        ro = null;
                        // Steps back so the same note is processed again as the first note of a
                        // new round. When that note is Critical, SetNote ignores the repeated
                        // index and critCount is already past 1, so neither the run nor the
                        // challenge cue is counted twice.
                        i--;
                    }
                }
                else
                {
                    // Rest, Showtime or other types end the open round but are never added to one.
                    if (ro != null && ro.NoteCount > 0)
                    {
                        ro.Round = ++round;
                        RoundList.Add(ro);
                        ro = null;
                    }
                }
            }
            // Closes the round left open after the last note.
            if (ro != null && ro.NoteCount > 0)
            {
                ro.Round = ++round;
                RoundList.Add(ro);
            }
            // Primes the spawn cursor; Update compares its DisplayTime with the clip time.
            if (this.noteQueue.Count>0)
            {
                nextNote = noteQueue.Dequeue();
            }

            singleNoteUIList.Clear();
            slideNoteUIList.Clear();

            longSingleNoteUIList.Clear();
            longNoteUIList.Clear();
            if (criticalRounds.Count>0)
            {
                currentCritRound = criticalRounds.Dequeue();
            }

            IsEnd = false;
            // Input handling for this mode is started here and stopped in Destroy.
            InputManager.Singleton.Init(DanceMode.DanceBall);
        }

        /// <summary>
        /// Works out the best possible score, with every note hit Perfect and the combo never
        /// broken, and stores it in totalNoteScore; score broadcasts send it next to the live
        /// total. Rest and Showtime notes score nothing and do not add to the combo. Long notes
        /// score twice, once for the press and once for the release, which matches how the live
        /// path scores them. TotalComboNum ends up as the number of scoring steps.
        /// </summary>
        private void CalculateNoteTotalScore()
        {
            long score = 0;
            int noteScore = 0;
            uint comboNum = 0;                     //当前的连击数
            uint soulBase = 0;                     //灵魂获取值
            uint NoteScoreRatio = perfectRatio;    //按键成绩获取倍率
            bool isStartCrit = false;
            bool isEndCrit = false;
            int critNote = 0;
            for (int i = 0, max = totalNote.Count; i < max; ++i)
            {
                score = 0;
                if (totalNote[i].Type != eNoteType.Rest && totalNote[i].Type != eNoteType.Showtime)
                {
                    int scoreCount = totalNote[i].Channel == eDanceNoteChannel.Long ? 2 : 1;
                    for (int j = 0; j < scoreCount; ++j)
                    {
                        comboNum++;
                        uint comboMul = getComboRatio(comboNum);
                        NoteScoreRatio = perfectRatio;
                        soulBase = singleBaseSoul;

                        if (totalNote[i].Channel == eDanceNoteChannel.Long)
                        {
                            soulBase = longBaseSoul;
                        }
                        else if (totalNote[i].Channel == eDanceNoteChannel.Slide)
                        {
                            soulBase = sliderBaseSoul;
                        }
                        else if (totalNote[i].Channel == eDanceNoteChannel.DragSignle)
                        {
                            soulBase = longsingleBaseSoul;
                        }

                        if (totalNote[i].Type == eNoteType.Critical && !isStartCrit)
                        {
                            critNote = 0;
                            isStartCrit = true;
                        }
                        if (isStartCrit)
                        {
                            // Casting comboMul to long first makes the whole product long, so it
                            // cannot overflow uint. With combo ratio 100, base 50, perfect ratio
                            // 100 and crit ratio 150, the result is 100·50·100·150/10000/100 = 75,
                            // against 50 without the critical multiplier. Integer division
                            // truncates.
                            score = (long)comboMul * soulBase * NoteScoreRatio * critNoteRatio / 10000 / 100;
                            critNote += 1;
                        }
                        else
                        {
                            score = (long)comboMul * soulBase * NoteScoreRatio / 10000;
                        }

                        // Only after the last scoring step of the last Critical note in a run is
                        // the run closed and its bonus added.
                        if (isStartCrit && j + 1 == scoreCount)
                        {
                            if (i + 1 == totalNote.Count || totalNote[i + 1].Type != eNoteType.Critical)
                            {
                                isStartCrit = false;
                                isEndCrit = true;
                            }
                        }

                        long critScore = 0;
                        if (isEndCrit)
                        {
                            isEndCrit = false;
                            // Run bonus = crit score × notes scored in the run × round ratio /
                            // 100. critNote counts scoring steps, so a Long note adds two to it.
                            critScore = Config_t_system_config.Singleton.DanceBallCritNoteScore * critNote * Config_t_system_config.Singleton.DanceBallCritRoundRatio / 100;
                        }
                        noteScore += (int)(score + critScore);
                    }
                }
            }
            TotalComboNum = comboNum;
            totalNoteScore = noteScore;
        }

        /// <summary>
        /// Per-frame driver, run after BeginGame. It reads the BGM clock, fires challenge cues,
        /// spawns at most one note per frame and then clears finished widgets of each kind. A
        /// widget is removed in two phases: it is marked IsInPool and gathered, then scored,
        /// returned to the pool and dropped from its list, with the PC input handler kept in step.
        /// </summary>
        public void Update()
        {
            if (!isPlaying)
                return;

            // Notes and judging do not advance while the BGM is paused or stopped, so they follow
            // the clip and not the frame clock; only the end check still runs.
            if (!playSource.isPlaying)
            {
                // Once every note has been taken from the queue, the game ends when the stopped
                // clip's time has reached musicEndTime or reads zero.
                sourceTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
                if (nextNote == null && (sourceTime >= musicEndTime || sourceTime == 0))
                    this.IsEnd = true;
                return;
            }

            sourceTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
            //播放选秀特效
            if (challengeTimePoint.Count != 0 && sourceTime >= challengeTimePoint.Peek())
            {
                challengeTimePoint.Dequeue();
                Common.Messenger.Messenger.Broadcast("ShowDanceChallengeEffect");
            }
            //提前展示音符
            if (nextNote != null)
            {
                // Uses if rather than while, so notes with the same show time spawn one per frame.
                // Notes that are not Normal or Critical are taken from the queue without creating
                // a widget.
                if (sourceTime >= (nextNote.DisplayTime))
                {
                    //生成Note
                    if (nextNote.Type == eNoteType.Normal || nextNote.Type == eNoteType.Critical)
                    {
                        CreateNextNote();
                    }
                    nextNote = (noteQueue.Count > 0) ? noteQueue.Dequeue() : null;
                }
            }
            else
            {
                // With nothing left to spawn, the game ends when the clip time passes the last
                // beat time or reads zero.
                if (sourceTime >= musicEndTime || sourceTime == 0)
                    this.IsEnd = true;
            }

            //单押&并列
            for (int i = 0; i < this.singleNoteUIList.Count; ++i)
            {
                if (singleNoteUIList[i].IsEnd)
                {
                    // IsInPool keeps a widget that has already been queued by its click callback
                    // from being queued twice.
                    if (!singleNoteUIList[i].IsInPool)
                    {
                        singleNoteUIList[i].IsInPool = true;
                        removeSingleNoteList.Add(singleNoteUIList[i]);
                    }
                }
                else
                {
                    if (isAutoPlay)
                    {
                        singleNoteUIList[i].AutoPlay();
                    }
                }
            }
            for (int i = 0; i < removeSingleNoteList.Count; ++i)
            {
                if (!removeSingleNoteList[i].isJudge)
                {
                    // A rank is shown here only for widgets that are not flagged isJudge;
                    // calcNoteScore then scores the click rank as the end of the note.
                    CreateJudgeRank(removeSingleNoteList[i].ClickRank, removeSingleNoteList[i].CachedTransform.localPosition);
                }
                calcNoteScore(removeSingleNoteList[i].bubbleNote, removeSingleNoteList[i].ClickRank, true);
                removeSingleNoteList[i].ResetData();
                //生成击杀特效
                NotePool.DisposeNote(eDanceNoteChannel.Single, removeSingleNoteList[i].gameObject);
                singleNoteUIList.Remove(removeSingleNoteList[i]);
                if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                {
                    InputManager.PCDanceBallClickProcess.RemoveNote(eDanceNoteChannel.Single, removeSingleNoteList[i]);
                }
            }
            removeSingleNoteList.Clear();

            //滑块
            for (int i = 0; i < this.slideNoteUIList.Count; ++i)
            {
                if (slideNoteUIList[i].IsEnd)
                {
                    if (!slideNoteUIList[i].IsInPool)
                    {
                        // A slide that ended on a rank other than Miss goes through the same route
                        // as a completed drag, which shows its rank and sets isJudge; a missed
                        // slide is queued directly and shows its rank in the removal loop below.
                        if (slideNoteUIList[i].FinishRank == eNoteJudgeLevel.Miss)
                        {
                            slideNoteUIList[i].IsInPool = true;
                            removeSlideNoteList.Add(slideNoteUIList[i]);
                        }
                        else
                        {
                            slideNoteUIList[i].PlayerBoomEffect();
                            onDragOverSlideNote(slideNoteUIList[i]);
                        }
                    }
                }
                else
                {
                    if (isAutoPlay)
                    {
                        slideNoteUIList[i].AutoPlay();
                    }
                }
            }
            for (int i = 0; i < removeSlideNoteList.Count; ++i)
            {
                if (!removeSlideNoteList[i].isJudge)
                {
                    CreateJudgeRank(removeSlideNoteList[i].FinishRank, removeSlideNoteList[i].CachedTransform.localPosition);
                }
                calcNoteScore(removeSlideNoteList[i].bubbleNote, removeSlideNoteList[i].FinishRank, true);
                removeSlideNoteList[i].ResetData();
                //生成击杀特效
                NotePool.DisposeNote(eDanceNoteChannel.Slide, removeSlideNoteList[i].gameObject);
                slideNoteUIList.Remove(removeSlideNoteList[i]);
                if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                {
                    InputManager.PCDanceBallClickProcess.RemoveNote(eDanceNoteChannel.Slide, removeSlideNoteList[i]);
                }
            }
            removeSlideNoteList.Clear();
            //点长按
            for (int i = 0; i < this.longSingleNoteUIList.Count; ++i)
            {
                if (longSingleNoteUIList[i].IsEnd)
                {
                    if (!longSingleNoteUIList[i].IsInPool)
                    {
                        longSingleNoteUIList[i].IsInPool = true;
                        removeLongSingleNoteList.Add(longSingleNoteUIList[i]);
                    }
                }
                else
                {
                    if (isAutoPlay)
                    {
                        longSingleNoteUIList[i].AutoPlay();
                    }
                }
            }
            for (int i = 0; i < removeLongSingleNoteList.Count; ++i)
            {
                if (!removeLongSingleNoteList[i].isJudge)
                {
                    CreateJudgeRank(removeLongSingleNoteList[i].ClickRank, removeLongSingleNoteList[i].CachedTransform.localPosition);
                }
                calcNoteScore(removeLongSingleNoteList[i].bubbleNote, removeLongSingleNoteList[i].ClickRank, true);
                removeLongSingleNoteList[i].ResetData();
                //生成击杀特效
                NotePool.DisposeNote(eDanceNoteChannel.DragSignle, removeLongSingleNoteList[i].gameObject);
                longSingleNoteUIList.Remove(removeLongSingleNoteList[i]);
                if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                {
                    InputManager.PCDanceBallClickProcess.RemoveNote(eDanceNoteChannel.DragSignle, removeLongSingleNoteList[i] );
                }
            }
            removeLongSingleNoteList.Clear();

            //长音符
            for (int i = 0; i < longNoteUIList.Count; ++i)
            {
                if (longNoteUIList[i].IsEnd)
                {

                    if (!longNoteUIList[i].IsInPool)
                    {
                        longNoteUIList[i].IsInPool = true;
                        removeLongNoteList.Add(longNoteUIList[i]);
                    }
                }
                else
                {
                    if (isAutoPlay)
                    {
                        longNoteUIList[i].AutoPlay();
                    }
                }
            }
            for (int i = 0; i < removeLongNoteList.Count; ++i)
            {
                // For long notes the end sound depends on whether the run's critical state is
                // intact, and any looping hold sound is stopped before the widget returns to the
                // pool.
                if (removeLongNoteList[i].FinishRank != eNoteJudgeLevel.Miss)
                {
                    string audioName = string.Empty;
                    if (removeLongNoteList[i].bubbleNote.Type == eNoteType.Critical && !isMissCrit)
                    {
                        audioName = "long_critical_end";
                    }
                    else
                    {
                        audioName = "long_normal_end";
                    }
                    AudioManager.PlayAndroidAudio(audioName, eAudioChannel.Sound_Effect);
                }
                removeLongNoteList[i].CleanAudioSource();
                removeLongNoteList[i].isJudge = true;
                CreateJudgeRank(removeLongNoteList[i].FinishRank, removeLongNoteList[i].CachedTransform.localPosition);
                // A press that was not a Miss was already scored in onPressDownLongNote; a missed
                // press is scored here, so every long note adds exactly two steps, as
                // CalculateNoteTotalScore assumes.
                if (removeLongNoteList[i].PressRank == eNoteJudgeLevel.Miss)
                {
                    calcNoteScore(removeLongNoteList[i].bubbleNote, removeLongNoteList[i].PressRank, false);
                }
                calcNoteScore(removeLongNoteList[i].bubbleNote, removeLongNoteList[i].FinishRank, true);
                removeLongNoteList[i].ResetData();
                //生成击杀特效
                NotePool.DisposeNote(eDanceNoteChannel.Long, removeLongNoteList[i].gameObject);
                longNoteUIList.Remove(removeLongNoteList[i]);
                if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                {
                    InputManager.PCDanceBallClickProcess.RemoveNote(eDanceNoteChannel.Long, removeLongNoteList[i]);
                }
            }
            removeLongNoteList.Clear();
        }

        /// <summary>
        /// Takes a pooled object for the note's channel, gives it the next depth, puts it at the
        /// chart position and initialises it with the lead time, BPM, the callback for that channel
        /// and the current combo level. It then adds it to that channel's active list and, on PC,
        /// to the click handler. Channels other than the four handled here create nothing.
        /// </summary>
        private void CreateNextNote()
        {
            if (nextNote != null )
            {
                if (nextNote.Channel == eDanceNoteChannel.Single)
                {
                    Modules.UI.UI_DanceBallSingleNote noteUI = null;

                    noteUI = NotePool.GetNote(eDanceNoteChannel.Single).GetComponent<Modules.UI.UI_DanceBallSingleNote>();
                    SortNoteDepth(noteUI);
                    noteUI.CachedTransform.localPosition = new Vector3(nextNote.Position.x, nextNote.Position.y,0);
                    noteUI.Init(nextNote, noteLeadTime, this.musicData.BPM, onClickSingleNote, currentComboLvl);
                    singleNoteUIList.Add(noteUI);
                    if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                    {
                        InputManager.PCDanceBallClickProcess.AddNote(eDanceNoteChannel.Single, noteUI);
                    }
                }
                else if (nextNote.Channel == eDanceNoteChannel.Slide)
                {
                    Modules.UI.UI_DanceBallSliderNote noteUI = null;
                    noteUI = NotePool.GetNote(eDanceNoteChannel.Slide).GetComponent<Modules.UI.UI_DanceBallSliderNote>();
                    SortNoteDepth(noteUI);
                    noteUI.CachedTransform.localPosition = new Vector3(nextNote.Position.x, nextNote.Position.y, 0);
                    noteUI.Init(nextNote, noteLeadTime, this.musicData.BPM, onDragOverSlideNote, currentComboLvl);
                    slideNoteUIList.Add(noteUI);
                    if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                    {
                        InputManager.PCDanceBallClickProcess.AddNote(eDanceNoteChannel.Slide, noteUI);
                    }
                }
                else if (nextNote.Channel == eDanceNoteChannel.DragSignle)
                {
                    Modules.UI.UI_DanceBallLongSingleNote noteUI = null;
                    noteUI = NotePool.GetNote(eDanceNoteChannel.DragSignle).GetComponent<Modules.UI.UI_DanceBallLongSingleNote>();
                    SortNoteDepth(noteUI);
                    noteUI.CachedTransform.localPosition = new Vector3(nextNote.Position.x, nextNote.Position.y, 0);
                    noteUI.Init(nextNote, noteLeadTime, this.musicData.BPM, onClickLongSingleNote, currentComboLvl);
                    longSingleNoteUIList.Add(noteUI);
                    if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                    {
                        InputManager.PCDanceBallClickProcess.AddNote(eDanceNoteChannel.DragSignle, noteUI);
                    }
                }
                else if (nextNote.Channel == eDanceNoteChannel.Long)
                {
                    Modules.UI.UI_DanceBallLongNote noteUI = null;
                    noteUI = NotePool.GetNote(eDanceNoteChannel.Long).GetComponent<Modules.UI.UI_DanceBallLongNote>();
                    SortNoteDepth(noteUI);
                    noteUI.CachedTransform.localPosition = new Vector3(nextNote.Position.x, nextNote.Position.y, 0);
                    noteUI.Init(nextNote, noteLeadTime, this.musicData.BPM, onPressDownLongNote, onPressUpLongNote, currentComboLvl);
                    longNoteUIList.Add(noteUI);
                    if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                    {
                        InputManager.PCDanceBallClickProcess.AddNote(eDanceNoteChannel.Long, noteUI);
                    }
                }
            }
        }

        /// <summary>
        /// 点击单押Note
        /// </summary>
        /// <param name="ui_single"></param>
        void onClickSingleNote(Modules.UI.UI_DanceBallSingleNote ui_single)
        {
            // Click callback. It shows the rank and sound at once, and the widget is scored and
            // pooled on the next Update through removeSingleNoteList.
            if (!ui_single.IsInPool)
            {
                ui_single.IsInPool = true;
                CreateJudgeRank(ui_single.ClickRank, ui_single.CachedTransform.localPosition);
                removeSingleNoteList.Add(ui_single);
                PlayHitAudio(ui_single.bubbleNote.Channel, ui_single.ClickRank, ui_single.bubbleNote.Type == eNoteType.Critical && !isMissCrit);
            }
        }
        /// <summary>
        /// 滑块结束
        /// </summary>
        /// <param name="ui_slide"></param>
        void onDragOverSlideNote(Modules.UI.UI_DanceBallSliderNote ui_slide)
        {
            // Setting isJudge stops the removal loop from showing this rank a second time.
            if (!ui_slide.IsInPool)
            {
                ui_slide.IsInPool = true;
                ui_slide.isJudge = true;
                CreateJudgeRank(ui_slide.FinishRank, ui_slide.CachedTransform.localPosition);
                removeSlideNoteList.Add(ui_slide);
                PlayHitAudio(ui_slide.bubbleNote.Channel, ui_slide.FinishRank, ui_slide.bubbleNote.Type == eNoteType.Critical && !isMissCrit);
            }
        }

        /// <summary>
        /// 长条点击完成
        /// </summary>
        /// <param name="ui_longSingle"></param>
        void onClickLongSingleNote(Modules.UI.UI_DanceBallLongSingleNote ui_longSingle)
        {
            // This is the only call that passes false for the effect colour flag of
            // CreateJudgeRank.
            if (!ui_longSingle.IsInPool)
            {
                ui_longSingle.IsInPool = true;
                CreateJudgeRank(ui_longSingle.ClickRank, ui_longSingle.CachedTransform.localPosition, false);
                removeLongSingleNoteList.Add(ui_longSingle);
                PlayHitAudio(ui_longSingle.bubbleNote.Channel, ui_longSingle.ClickRank, ui_longSingle.bubbleNote.Type == eNoteType.Critical && !isMissCrit);
            }
        }
        /// <summary>
        /// 长条按下
        /// </summary>
        /// <param name="ui_long"></param>
        void onPressDownLongNote(Modules.UI.UI_DanceBallLongNote ui_long)
        {
            // Scores a press that was not a Miss with noteEnd false, so critical progress waits
            // for the release. Whatever the rank, it shows the press rank and starts a looping
            // hold sound, which is kept on the widget and stopped when the widget is removed.
            if (ui_long.PressRank != eNoteJudgeLevel.Miss)
            {
                calcNoteScore(ui_long.bubbleNote, ui_long.PressRank , false);
            }
            string audioName = string.Empty;
            if (ui_long.bubbleNote.Type == eNoteType.Critical && !isMissCrit)
            {
                audioName = "long_critical";
            }
            else
            {
                audioName = "long_normal";
            }
            CreateJudgeRank(ui_long.PressRank, ui_long.CachedTransform.localPosition);
            ui_long.LongEffAudio = AudioManager.PlayLoopEffAudio(audioName, true);
        }
        /// <summary>
        /// 长条弹起
        /// </summary>
        /// <param name="ui_long"></param>
        void onPressUpLongNote(Modules.UI.UI_DanceBallLongNote ui_long)
        {
            // Queues the long note; its finish rank is scored and shown in the next Update.
            if (!ui_long.IsInPool)
            {
                ui_long.IsInPool = true;
                removeLongNoteList.Add(ui_long);
            }
        }

        //取音频素材
        public void Load(Action complete)
        {
            // Starts four loads that each call LoadComplete once: beat data, chart data, foot
            // effects and the camera timeline. If no music config entry exists, the two data loads
            // are never started, the count cannot reach four and complete is never called. The
            // file name loses its last four characters before use, so for example "song.bin"
            // becomes "song".
            loadCount = 0;
            loadComplete = complete;
            Item_t_music th = Config_t_music.Singleton.GetConfigById(musicID);
            if (th != null)
            {
                this.musicDataAsset = new Common.MusicDataAssetItem(th.f_NodeFile.Substring(0, th.f_NodeFile.Length - 4));
                this.musicDataAsset.Load(LoadComplete);

                this.danceBallMusicDataAsset = new Common.DanceBallMusicAssetItem(th.f_NodeFile.Substring(0, th.f_NodeFile.Length - 4));
                this.danceBallMusicDataAsset.Load(LoadComplete);
            }
            this.FootEffCtrl = new FootEffectController();
            this.FootEffCtrl.Init(AppInterface.RoomModule.GetRoom().RoomRoot, eDanceGameMode.DanceBall,LoadComplete);

            Transform selfPoint =rootDance.transform.Find(string.Format(DANCEPOSPATH, 1));
            Transform dancePoint = rootDance.transform.Find(string.Format(DANCEPOSPATH, CSingleton<ClientDanceBall>.Singleton.GetMyDanceTeam().m_nPos));
            DanceTimelineLoader.OffsetData data = new DanceTimelineLoader.OffsetData();
            // Camera offset from slot 1 to the team's slot: slot 1 at (0,0,0) and team slot at
            // (4,0,0) give (4,0,0).
            data.offsetV3 = dancePoint.transform.position - selfPoint.transform.position;
            //变化点(偏移)
            data.targetPos = dancePoint.transform.position;
            CameraCtrl = new DanceCameraControl();
            CameraCtrl.Init(rootDance, playerTrans, musicDataAsset, data);
            GameDefine.Mono.StartCoroutine(CameraLoadFinish());
        }

        /// <summary>
        /// Checks once per frame until the camera timeline is ready, counts that as one of the four
        /// loads and then frees the camera.
        /// </summary>
        IEnumerator CameraLoadFinish()
        {
            while (!CameraCtrl.TimeLineFinish())
            {
                yield return null;
            }
            LoadComplete();
            CameraCtrl.BeginFreeMove();
        }
        /// <summary>
        /// Each load callback adds one. On the fourth, the controller takes its own Clone of both
        /// asset datasets, which InitData later sorts and writes show times into, and then calls
        /// the caller's callback.
        /// </summary>
        void LoadComplete()
        {
            loadCount++;
            if (loadCount == 4)
            {
                MusicData temp = musicDataAsset.AssetData.Clone();
                musicData = temp;

                this.danceBallMusicData = this.danceBallMusicDataAsset.AssetData.Clone();

                loadComplete?.Invoke();
            }
        }

        /// <summary>
        /// 层级排序
        /// </summary>
        /// <param name="noteBase"></param>
        void SortNoteDepth(Modules.UI.UI_DanceBallNoteBase noteBase)
        {
            // Depth starts again at 100 when no single, long or long-single widget is active;
            // slides do not hold it back. Each new widget gets one less than the one before, 99,
            // 98 and so on, and the value keeps falling while widgets stay on screen.
            if (singleNoteUIList.Count == 0 && longNoteUIList.Count == 0 && longSingleNoteUIList.Count == 0)
            {
                maxDepth = 100;
            }
            noteBase.ResetUIDepth(--maxDepth);
        }
        int maxDepth = 100;

        /// <summary>
        /// 生成 Rank
        /// </summary>
        /// <param name="rank"></param>
        /// <param name="pos"></param>
        void CreateJudgeRank(eNoteJudgeLevel rank, Vector3 pos, bool isBlue = true)
        {
            // Shows the rank popup and a burst effect at the widget's position, both taken from
            // the pool.
            NotePool.GetRankShow(rank, pos);
            NotePool.GetBoomEffect(pos, isBlue);
        }

        protected string GetJudjeLevelStr(eNoteJudgeLevel level)
        {
            string _effName = "";
            switch (level)
            {
                case eNoteJudgeLevel.Miss:
                    _effName = "state_miss";
                    break;
                case eNoteJudgeLevel.Bad:
                    _effName = "state_cool";
                    break;
                case eNoteJudgeLevel.Cool:
                    _effName = "state_great";
                    break;
                case eNoteJudgeLevel.Great:
                    _effName = "state_perfect";
                    break;
                case eNoteJudgeLevel.Perfect:
                    _effName = "state_sperfect";
                    break;
                default:
                    break;
            }
            return _effName;
        }

        /// <summary>
        /// Long notes always get the hold sound, whatever the rank. Other channels choose between a
        /// Perfect and a normal hit sound, and between critical and normal. Callers pass isCrit
        /// only when the note is Critical and the run has not been missed.
        /// </summary>
        private void PlayHitAudio(eDanceNoteChannel noteChannel, eNoteJudgeLevel rank, bool isCrit)
        {
            string audioName = string.Empty;
            if (noteChannel == eDanceNoteChannel.Long)
            {
                if (isCrit)
                {
                    audioName = "long_critical";
                }
                else
                {
                    audioName = "long_normal";
                }
            }
            else
            {
                if (rank == eNoteJudgeLevel.Perfect)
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
            AudioManager.PlayAndroidAudio(audioName, eAudioChannel.Sound_Effect);
        }

        #region 计算得分相关
        /// <summary>
        /// Parses each value from config by id with uint.Parse, which throws if the stored text is
        /// not an unsigned number.
        /// </summary>
        private void InitCalculateData()
        {
            danceBallComboRank = Config_t_system_config.Singleton.DanceBallComboRank;
            singleBaseSoul = uint.Parse(Config_t_system_config.Singleton.GetConfig(227u).f_value);
            sliderBaseSoul = uint.Parse(Config_t_system_config.Singleton.GetConfig(165u).f_value);
            longBaseSoul = uint.Parse(Config_t_system_config.Singleton.GetConfig(229u).f_value);
            longsingleBaseSoul = uint.Parse(Config_t_system_config.Singleton.GetConfig(228u).f_value);
            perfectRatio = uint.Parse(Config_t_system_config.Singleton.GetConfig(230u).f_value);
            greateRatio = uint.Parse(Config_t_system_config.Singleton.GetConfig(231u).f_value);
            coolRatio = uint.Parse(Config_t_system_config.Singleton.GetConfig(232u).f_value);
            badRatio = uint.Parse(Config_t_system_config.Singleton.GetConfig(233u).f_value);
            critNoteRatio = Config_t_system_config.Singleton.BubbleCritNoteRatio;
            npcJudgeRankValue = Config_t_ball_constant.Singleton.Array[0].f_NPCPointProbability;
            isDanceWithNpc = CSingleton<ClientDanceBall>.Singleton.GetMyDanceTeam().m_mapPlayer.ContainsKey(0);
        }
        /// <summary>
        /// 音符分数计算
        /// </summary>
        /// <param name="note"></param>
        /// <param name="rank"></param>
        /// <param name="noteEnd"></param>
        private void calcNoteScore(DanceBallDanceNote note, eNoteJudgeLevel rank, bool noteEnd)
        {
            // Live scoring for one judged step. It updates the critical run state and the combo,
            // adds score with the rank multiplier, and raises the combo level and UI broadcasts.
            // It also marks progress in the critical run and adds the step to the current round,
            // which is sent when due; an NPC step follows when the team includes key 0. noteEnd is
            // false only for a long-note press.
            long score = 0;
            if (note.Type == eNoteType.Critical && !isOpenCrit)
            {
                isOpenCrit = true;
                isMissCrit = false;
                Common.Messenger.Messenger<bool>.Broadcast("Str_SetDanceCritEffectShow", true);
            }
            else if (note.Type != eNoteType.Critical)
            {
                isOpenCrit = false;
                isMissCrit = false;
            }
            calculateCount += 1;
            if (rank == eNoteJudgeLevel.Miss)
            {
                // The combo-stop and foot-effect messages go out only when a combo was actually
                // broken, not on a miss that comes after another miss.
                if (combo_now != 0)
                {
                    Common.Messenger.Messenger.Broadcast("BubbleModeComboStop");
                    Common.Messenger.Messenger<uint>.Broadcast("HideCharacterFootEff", CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
                }
                combo_now = 0;
                // A missed Critical note removes the critical multiplier and critical sounds for
                // the rest of its run, until a non-Critical note resets the flag.
                if (note.Type == eNoteType.Critical)
                {
                    isMissCrit = true;
                }
            }
            else
            {
                combo_now += 1;
                if (combo_now > combo_max)
                {
                    combo_max = combo_now;
                }
                uint comboMul = getComboRatio(combo_now);
                uint soulBase = singleBaseSoul;
                if (note.Channel == eDanceNoteChannel.Long)
                {
                    soulBase = longBaseSoul;
                }
                else if (note.Channel == eDanceNoteChannel.Slide)
                {
                    soulBase = sliderBaseSoul;
                }
                else if (note.Channel == eDanceNoteChannel.DragSignle)
                {
                    soulBase = longsingleBaseSoul;
                }
                // Ranks other than Cool, Great or Perfect use the Bad multiplier; Miss never gets
                // here.
                uint noteScoreRatio = badRatio;
                if (rank == eNoteJudgeLevel.Cool)
                {
                    noteScoreRatio = coolRatio;
                }
                else if (rank == eNoteJudgeLevel.Great)
                {
                    noteScoreRatio = greateRatio;
                }
                else if (rank == eNoteJudgeLevel.Perfect)
                {
                    noteScoreRatio = perfectRatio;
                    clickPerfectCount += 1;
                    Common.Messenger.Messenger<int>.Broadcast("BubbleRefreshPrefectCount", clickPerfectCount);
                }
                if (note.Type == eNoteType.Critical && !isMissCrit)
                {
                    score = (long)comboMul * soulBase * noteScoreRatio * critNoteRatio / 10000 / 100;
                    clickCritCount += 1;
                }
                else
                {
                    score = (long)comboMul * soulBase * noteScoreRatio / 10000;
                }

                totalScore = totalScore + (int)score;

                // Combo level is the number of thresholds exceeded. With thresholds 10, 30 and 50,
                // a combo of 25 is level 1 and a combo of 31 is level 2.
                int currComboLvl = 0;
                for (int i = 0; i < danceBallComboRank.Length; ++i)
                {
                    if (combo_now <= danceBallComboRank[i].combo)
                    {
                        break;
                    }
                    currComboLvl = i + 1;
                }
                if (currentComboLvl != currComboLvl)
                {
                    currentComboLvl = currComboLvl;
                    RefreshAllNoteCombo();
                    Common.Messenger.Messenger<int>.Broadcast("BubbleModelChangeComboLvl", currentComboLvl);
                }

                Common.Messenger.Messenger<uint, float>.Broadcast("BubbleModeComboAdd", combo_now, (float)comboMul / 100);
                //更新灵魂UI
                Common.Messenger.Messenger<int, int>.Broadcast("BubbleModeScoreChange", totalScore, totalNoteScore);
            }

            // Only the end of a note counts toward the critical run, so a long note's press and
            // release mark it once.
            if (currentCritRound != null && noteEnd)
            {
                currentCritRound.CheckNote(note.NodeNumb);
            }

            // 计算回合
            if (CurrRound == null)
            {
                CurrRound = new DanceBallRound();
                CurrRound.Round = calculateCount;
            }
            CurrRound.CloseNote(note, (int)score, rank, 0u, isMissCrit);
            bool needSend = false;
            // A batch is sent when more than 1 s of clip time has passed since the last send, when
            // the chart's last note has ended, or when the current critical run is complete.
            if (sourceTime - sendNoteTime > 1f)
            {
                needSend = true;
            }
            else
            {
                if (note.NodeNumb + 1 >= totalNote.Count && noteEnd)
                {
                    needSend = true;
                }
                if (currentCritRound != null && currentCritRound.IsEnd)
                {
                    needSend = true;
                }
            }

            if (needSend)
            {
                bool isCriticalRoundEnd = currentCritRound != null && currentCritRound.IsEnd;
                sendNoteTime = sourceTime;
                // The sent round number is calculateCount plus 2, and progress is broadcast with
                // that same value.
                CurrRound.Round = calculateCount + 2;
                CurrRound.SendRoundResult(isCriticalRoundEnd == false ? 0 : clickCritCount);
                Common.Messenger.Messenger<int>.Broadcast("RefreshDanceProgressRatio", CurrRound.Round);
                // The run's critical bonus, as returned on the round after sending, is added to
                // the live total, and the hit counter starts again at zero.
                if (isCriticalRoundEnd)
                {
                    totalScore = totalScore + CurrRound.critScore;
                    //更新灵魂UI
                    Common.Messenger.Messenger<int, int>.Broadcast("BubbleModeScoreChange", totalScore, totalNoteScore);
                    clickCritCount = 0;
                }
                CurrRound = null;
                // 尝试把下一个Critical轮次取出来
                if (isCriticalRoundEnd)
                {
                    // Moves on to the next critical run, or to null when none are left, and hides
                    // the critical effect.
                    if (criticalRounds.Count>0)
                    {
                        currentCritRound = criticalRounds.Dequeue();
                    }
                    else
                    {
                        currentCritRound = null;
                    }
                    Common.Messenger.Messenger<bool>.Broadcast("Str_SetDanceCritEffectShow", false);
                }
            }

            if (isDanceWithNpc)
            {
                CalNpcNoteScore(note, rank);
            }
        }

        /// <summary>
        /// 计算NPC音符得分
        /// </summary>
        /// <param name="note"></param>
        /// <param name="rank"></param>
        private void CalNpcNoteScore(DanceBallDanceNote note, eNoteJudgeLevel rank)
        {
            // Builds the NPC's result from the player's. Random.Range with int bounds returns 1 to
            // 99, and a roll above npcJudgeRankValue drops the rank one enum step, with Miss as
            // the floor. With a value of 80, rolls of 81 to 99 drop it. The NPC keeps its own
            // combo, adds points only when its rank is not Miss and broadcasts its rank and total
            // every call.
            long score = 0;
            eNoteJudgeLevel npcRank = rank;
            if (UnityEngine.Random.Range(1, 100) > npcJudgeRankValue)
            {
                npcRank = rank > eNoteJudgeLevel.Miss ? rank - 1 : eNoteJudgeLevel.Miss;
            }
            if (npcRank == eNoteJudgeLevel.Miss)
            {
                npcCombo = 0;
            }
            else
            {
                npcCombo += 1;
            }
            uint comboMul = getComboRatio(npcCombo);
            uint soulBase = singleBaseSoul;
            if (note.Channel == eDanceNoteChannel.Long)
            {
                soulBase = longBaseSoul;
            }
            else if (note.Channel == eDanceNoteChannel.Slide)
            {
                soulBase = sliderBaseSoul;
            }
            else if (note.Channel == eDanceNoteChannel.DragSignle)
            {
                soulBase = longsingleBaseSoul;
            }
            uint noteScoreRatio = badRatio;
            if (rank == eNoteJudgeLevel.Cool)
            {
                noteScoreRatio = coolRatio;
            }
            else if (rank == eNoteJudgeLevel.Great)
            {
                noteScoreRatio = greateRatio;
            }
            else if (rank == eNoteJudgeLevel.Perfect)
            {
                noteScoreRatio = perfectRatio;
            }
            if (npcRank != eNoteJudgeLevel.Miss)
            {
                if (note.Type == eNoteType.Critical && !isMissCrit)
                {
                    score = (long)comboMul * soulBase * noteScoreRatio * critNoteRatio / 10000 / 100;
                }
                else
                {
                    score = comboMul * soulBase * noteScoreRatio / 10000;
                }
                npcTotalScore = npcTotalScore + (int)score;
            }
            Common.Messenger.Messenger<eNoteJudgeLevel, int>.Broadcast("Str_DanceBallDanceNoteCal", npcRank, npcTotalScore);
        }

        /// <summary>
        /// 刷新Combo之后的Note 连击数
        /// </summary>
        void RefreshAllNoteCombo()
        {
        }
        /// <summary>
        /// 根据combo数得出倍数
        /// </summary>
        /// <param name="_combo"></param>
        /// <returns></returns>
        uint getComboRatio(uint _combo)
        {
            // Returns the ratio of the last threshold the combo exceeds, or 100 (shown as ×1.00)
            // when none is exceeded. With thresholds {10:120, 30:150}, a combo of 10 gives 100, 11
            // gives 120 and 31 gives 150.
            uint ratio = 100;
            for (int i = 0; i < danceBallComboRank.Length; ++i)
            {
                if (_combo <= danceBallComboRank[i].combo)
                {
                    break;
                }
                ratio = danceBallComboRank[i].ratio;
            }
            return ratio;
        }

        #endregion
        /// <summary>
        /// Releases the effects, both assets and the camera, each only if it is present, and always
        /// stops input for this mode.
        /// </summary>
        public void Destroy()
        {
            if(FootEffCtrl!=null)
            {
                FootEffCtrl.Destroy();
                FootEffCtrl = null;
            }
            if (musicDataAsset != null)
            {
                musicDataAsset.Destroy();
                musicDataAsset = null;
            }
            if (danceBallMusicDataAsset != null)
            {
                danceBallMusicDataAsset.Destroy();
                danceBallMusicDataAsset = null;
            }
          
            if (CameraCtrl != null)
            {
                CameraCtrl.Destroy();
            }
            CameraCtrl = null;
            InputManager.Singleton.Stop(DanceMode.DanceBall);
        }

        /// <summary>
        /// Tracks one run of Critical notes: the indices registered by InitData and how many
        /// finished notes have been reported against them.
        /// </summary>
        private class CriticalRound 
        {
            /// <summary>
            /// Maps NodeNumb to a reached flag; criticalCount counts distinct registered indices
            /// and addCount counts reports.
            /// </summary>
            private Dictionary<int, bool> noteDic;
            private int criticalCount;
            private int addCount;
            public CriticalRound()
            {
                noteDic = new Dictionary<int, bool>();
                criticalCount = 0;
                addCount = 0;
            }

            /// <summary>
            /// A repeated index is ignored, so processing a note again during round grouping leaves
            /// the count unchanged.
            /// </summary>
            public void SetNote(int index)
            {
                if (!noteDic.ContainsKey(index))
                {
                    noteDic[index] = false;
                    criticalCount += 1;
                }
            }

            /// <summary>
            /// 计算Critical通知消息
            /// </summary>
            /// <param name="index"></param>
            public bool CheckNote(int index)
            {
                // Indices outside this run are ignored. The result is true once the number of
                // reports equals the number of registered notes.
                if (noteDic.ContainsKey(index))
                {
                    noteDic[index] = true;
                    addCount += 1;
                }
                return addCount == criticalCount;
            }

            /// <summary>
            /// An empty run never counts as ended, because of the check against zero.
            /// </summary>
            public bool IsEnd { get { return criticalCount != 0 && addCount == criticalCount; } }
        }
    }
}
