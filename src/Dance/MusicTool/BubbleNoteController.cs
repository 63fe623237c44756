/*
 * Runs one bubble-mode play session. Init turns the chart for the chosen difficulty into timed
 * notes with judge windows, groups them into rounds and critical runs, and precomputes the maximum
 * score and any boss score. Update is then called every frame while the BGM plays: it spawns each
 * note's widget when the audio clock reaches the note's display time, polls live widgets, and
 * retires finished ones. Hit callbacks and the retirement loops both lead into calcNoteScore,
 * which updates combo, score, combo tier, couple love state, critical-run progress and robot
 * scores, then sends round results. Init must run before Update, and Stop tears the session down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Messenger;
using UnityEngine.UI;
using JallaRa.Network.Utility;
using Cinemachine;
using JallaRa;
using ClientData;
using Modules.UI;

namespace Dance.MusicTool
{
    /// <summary>
    /// A plain class with no Unity base type, so its owner drives it: Init once, Update every
    /// frame, Stop at the end.
    /// </summary>
    public class BubbleNoteController
    {
        //这个Queue中保存的是歌曲中所有的显示时间点的Note
        private Queue<BubbleNote> noteQueue = new Queue<BubbleNote>();
        //这个List是表创建所有的Note
        private List<BubbleNote> totalNote = new List<BubbleNote>();

        /// <summary>
        /// Root UI object; its "panel" child becomes noteRoot, the parent under which the pool
        /// places note widgets.
        /// </summary>
        private GameObject nguiObj;
        private Transform noteRoot;
        private MusicData musicData;
        private AudioSource playSource;
        /// <summary>
        /// Head of the spawn schedule, already taken out of noteQueue; null once every note has
        /// been handled.
        /// </summary>
        private BubbleNote nextNote;

        /// <summary>
        /// Seconds between a note appearing and its beat: NoteLeadBeat * 60 / BPM. For example, 2
        /// lead beats at 120 BPM give 1.0 s.
        /// </summary>
        private float noteLeadTime;

        /// <summary>
        /// Current unbroken combo. Every missed judge point resets it to 0.
        /// </summary>
        private uint combo_now;
        /// <summary>
        /// Index of the combo tier reached: the number of leading comboRatios thresholds the
        /// current combo exceeds. Spawned notes and hold effects use it to pick their look.
        /// </summary>
        private int currentComboLvl;
        private uint combo_max;

        /// <summary>
        /// When true, Update calls AutoPlay on every live note widget that has not ended.
        /// </summary>
        public bool isAutoPlay;
        /// <summary>
        /// Live single-note widgets. Each note kind has a live list and a removal list. Widgets
        /// that finish during a frame, in Update or in an input callback, go into the removal list,
        /// and Update scores and disposes of them afterwards, so no live list is changed while it
        /// is being walked.
        /// </summary>
        private List<UI_SingleNote> singleNoteUIList = new List<UI_SingleNote>();
        private List<UI_SingleNote> removeSingleNoteList = new List<UI_SingleNote>();
        private List<UI_SlideNote> slideNoteUIList = new List<UI_SlideNote>();
        private List<UI_SlideNote> removeSlideNoteList = new List<UI_SlideNote>();
        private List<UI_DoubleNote> doubleNoteUIList = new List<UI_DoubleNote>();
        private List<UI_DoubleNote> removeDoubleNoteList = new List<UI_DoubleNote>();
        private List<UI_LongNote> longNoteUIList = new List<UI_LongNote>();
        private List<UI_LongNote> removeLongNoteList = new List<UI_LongNote>();

        /// <summary>
        /// Normal and critical notes grouped by Init into rounds. A round spans less than one
        /// second, or ends with a critical run.
        /// </summary>
        private List<BubbleRound> RoundList = new List<BubbleRound>();

        //连击段位
        private Config_t_system_config.BubbleComboRatio[] comboRatios;
        //单点
        private uint singlePoint;
        //双键
        private uint doublePoint;
        //长按
        private uint longPoint;
        //滑动
        private uint slidePoint;
        //BAD 系数
        private uint badRatio;
        //COOL 系数
        private uint coolRatio;
        //GREAT 系数
        private uint greatRatio;
        //PERFECT 系数
        private uint PerfectRatio;
        //暴击 系数
        private uint critNoteRatio;
        //当前得分
        private int totalScore;
        //总积分
        private int totalNoteScore;

        /// <summary>
        /// Accumulates closed notes between two round sends. calcNoteScore creates it lazily and
        /// sets it back to null after each send.
        /// </summary>
        private BubbleRound CurrRound;
        private int Idx_round;
        private BubbleNoteUIPool NotePool;
        /// <summary>
        /// Chart end in seconds (LastBeatTime is in ms). When no notes are left and the clock
        /// passes this time, Update ends the session.
        /// </summary>
        private float musicEndTime;
        /// <summary>
        /// Set by Update when the audio stops after having played, or when every note has been
        /// spawned and the clock reaches the end.
        /// </summary>
        public bool IsEnd;
        /// <summary>
        /// Number of judge points in the chart, as counted by CalculateNoteTotalScore. A long note
        /// counts twice.
        /// </summary>
        public uint TotalComboNum;
        private StarBossController starBossCtrl;	//星星团长

        /// <summary>
        /// Tracks one run of consecutive critical notes, keyed by NodeNumb. The run is complete
        /// once the number of checks equals the number of distinct registered notes.
        /// </summary>
        class CriticalRound
        {
            Dictionary<int, bool> noteDic;
            int criticalCount;
            int addCount;

            public CriticalRound()
            {
                noteDic = new Dictionary<int, bool>();
                criticalCount = 0;
                addCount = 0;
            }

            /// <summary>
            /// Duplicates are ignored, so criticalCount counts distinct notes. This guard matters
            /// because Init's round loop can visit the same critical note twice after its i--.
            /// </summary>
            public void SetNote(int index)
            {
                if(false == noteDic.ContainsKey(index))
                {
                    noteDic[index] = false;
                    ++criticalCount;
                }
            }

            /// <summary>
            /// addCount grows on every call whose index was registered. Indexes that were never
            /// registered leave the count unchanged. Returns true once the count reaches the number
            /// of registered notes.
            /// </summary>
            public bool CheckNote(int index)
            {
                if (noteDic.ContainsKey(index))
                {
                    noteDic[index] = true;
                    ++addCount;
                }

                return addCount == criticalCount;
            }

            /// <summary>
            /// A run with no registered notes never reports an end.
            /// </summary>
            public bool IsEnd
            {
                get { return (0 != criticalCount && addCount == criticalCount); }
            }
        }
        /// <summary>
        /// Critical runs in chart order. currentCritRound is the run that calcNoteScore is
        /// currently checking, and it moves to the next run when the current one completes and is
        /// sent.
        /// </summary>
        Queue<CriticalRound> criticalRounds;
        CriticalRound currentCritRound;

        /// <summary>
        /// One time per critical run, 4 beats before its first note, clamped to [0, musicEndTime].
        /// Update broadcasts the challenge effect as the clock passes each one.
        /// </summary>
        Queue<float> challengeTimePoint = new Queue<float>();
        /// <summary>
        /// Audience clients still advance the schedule, but CreateNextNote spawns no widgets for
        /// them.
        /// </summary>
        private bool isAudience;

        //双人模式相关
        private bool isCoupleDance;
        /// <summary>
        /// True while the couple-dance combo is in its love state. New notes, live notes and rank
        /// popups take this look.
        /// </summary>
        private bool isInCoupleLove;
        private CoupleDanceModeCtrl coupleMode;

        //技能特效系统
        private DanceSkill m_danceSkill;

        /// <summary>
        /// Chooses the note list for the difficulty and resets the schedule. It then computes each
        /// note's display time and judge bands, builds rounds and critical runs, and loads scoring
        /// config. The order at the end matters: boss pre-scoring and the total-score pass both
        /// read the config values, and the total pass also uses coupleMode.
        /// </summary>
        public void Init(GameObject _nguiObj, AudioSource _playSource, MusicData _musicData, int difficulty, BubbleNoteUIPool notePool, StarBossController starBossCtrl)
        {
            AudioManager.InitAndroidAudio(eDanceGameMode.Bubble);
            isAudience = AppInterface.DanceModule.DanceLogic.IsAudience;
            isCoupleDance = AppInterface.DanceModule.DanceLogic.IsCoupleDance;
            currentComboLvl = 0;
            this.starBossCtrl = starBossCtrl;	//星星团长

            nguiObj = _nguiObj;
            noteRoot = nguiObj.transform.Find("panel");
            playSource = _playSource;
            musicData = _musicData;
            // Converts lead beats to seconds with 60 / BPM seconds per beat.
            noteLeadTime = musicData.NoteLeadBeat * 60f / musicData.BPM;
            // LastBeatTime is in milliseconds.
            musicEndTime = musicData.LastBeatTime / 1000f;
            noteQueue.Clear();
            totalNote.Clear();
            challengeTimePoint.Clear();
            nextNote = null;

            // Any difficulty value other than EASY or NORMAL falls through to the hard chart.
            List<BubbleNote> noteList;
            if (difficulty == (int)eDifficulty.EASY)
            {
                noteList = musicData.EasyBubbleNotes;
            }
            else if (difficulty == (int)eDifficulty.NORMAL)
            {
                noteList = musicData.NormalBubbleNotes;
            }
            else
            {
                noteList = musicData.HardBubbleNotes;
            }

            //判定范围
            float[] judgeRange = Config_t_system_config.Singleton.BubbleJudgeRange;
            //判定偏移 修改图片显示时间点 注意判定偏移为ms级
            float offset = ((float)JallaRa.Network.Utility.CSingleton<ClientSetting>.Singleton.BubbleOffsetTime) / 1000;
            // Every chart entry, Rest and Showtime included, gets a NodeNumb equal to its list
            // index. NodeNumb is the shared key used by boss nodes, critical runs, robot lookups
            // and totalNote.
            for (int i = 0; i < noteList.Count; ++i)
            {
                BubbleNote bubbleNote = noteList[i];
                bubbleNote.NodeNumb = i;
                // NoteIndex is a quarter-beat position within the beat.
                float index = bubbleNote.NoteIndex / 4f;
                // Display time = first beat + (Beat + quarter position - 1 - lead beats) * seconds
                // per beat. Example: FirstBeatTime 1000 ms, BPM 120, Beat 5, NoteIndex 2,
                // NoteLeadBeat 2 gives 1.0 + (5 + 0.5 - 1 - 2) * 0.5 = 2.25 s, which is 1 s ahead
                // of the beat at 3.25 s.
                bubbleNote.DisplayTime = musicData.FirstBeatTime / 1000f + (bubbleNote.Beat + index - 1f - musicData.NoteLeadBeat) * 60f / musicData.BPM;
                bubbleNote.DisplayTime += offset;
                // Notes whose lead would start before the song are clamped to appear at time 0.
                bubbleNote.DisplayTime = Mathf.Max(0, bubbleNote.DisplayTime);
                // Cleared before the seven bands are added, so running Init again on the same
                // chart does not stack bands.
                bubbleNote.RangeList.Clear();			//星星团长
                // A note under the boss KuShou skill takes its eight band edges from that skill
                // instead of the shared config. Both arrays are read the same way: seven bands,
                // Bad, Cool, Great, Perfect, Great, Cool, Bad, between consecutive edges.
                if (starBossCtrl != null && starBossCtrl.IsSufferSkillEffect(i, eBossSkillType.KuShou))		//星星团长
                {																						//这个位置不在判定区范围内了
                    float[] range = starBossCtrl.GetNodeSkill(i).KuShouJudgeRangeBB;
                    bubbleNote.RangeList.Add(new NoteJudgeRange(range[0], range[1], eNoteJudgeLevel.Bad));
                    bubbleNote.RangeList.Add(new NoteJudgeRange(range[1], range[2], eNoteJudgeLevel.Cool));
                    bubbleNote.RangeList.Add(new NoteJudgeRange(range[2], range[3], eNoteJudgeLevel.Great));
                    bubbleNote.RangeList.Add(new NoteJudgeRange(range[3], range[4], eNoteJudgeLevel.Perfect));
                    bubbleNote.RangeList.Add(new NoteJudgeRange(range[4], range[5], eNoteJudgeLevel.Great));
                    bubbleNote.RangeList.Add(new NoteJudgeRange(range[5], range[6], eNoteJudgeLevel.Cool));
                    bubbleNote.RangeList.Add(new NoteJudgeRange(range[6], range[7], eNoteJudgeLevel.Bad));
                }else{
                    bubbleNote.RangeList.Add(new NoteJudgeRange(judgeRange[0], judgeRange[1], eNoteJudgeLevel.Bad));
                    bubbleNote.RangeList.Add(new NoteJudgeRange(judgeRange[1], judgeRange[2], eNoteJudgeLevel.Cool));
                    bubbleNote.RangeList.Add(new NoteJudgeRange(judgeRange[2], judgeRange[3], eNoteJudgeLevel.Great));
                    bubbleNote.RangeList.Add(new NoteJudgeRange(judgeRange[3], judgeRange[4], eNoteJudgeLevel.Perfect));
                    bubbleNote.RangeList.Add(new NoteJudgeRange(judgeRange[4], judgeRange[5], eNoteJudgeLevel.Great));
                    bubbleNote.RangeList.Add(new NoteJudgeRange(judgeRange[5], judgeRange[6], eNoteJudgeLevel.Cool));
                    bubbleNote.RangeList.Add(new NoteJudgeRange(judgeRange[6], judgeRange[7], eNoteJudgeLevel.Bad));
                }
                noteQueue.Enqueue(bubbleNote);
                totalNote.Add(bubbleNote);
                // In couple dance, critical notes are turned into normal ones.
                if(isCoupleDance && eNoteType.Critical == bubbleNote.Type)
                {
                    bubbleNote.Type = eNoteType.Normal;
                }
            }

            // Round building. A round opens at the DisplayTime of its first normal or critical
            // note and takes notes less than one second later. The first note at one second or
            // more closes the round, and i-- makes the loop visit that note again so it opens the
            // next round. Rest and Showtime entries close any open round that has notes.
            int roundIdx = 0;
            BubbleRound bubbleRound = null;
            BubbleNote ne = null;
            float tHoldDisplayTime = 0;
            int currCritCount = 0;
            CriticalRound critRound = null;
            criticalRounds = new Queue<CriticalRound>();
            for (int i = 0, len = totalNote.Count; i < len; i++)
            {
                ne = totalNote[i];
                if (ne.Type == eNoteType.Normal || ne.Type == eNoteType.Critical)
                {
                    //将Note放入到对应的轮次中
                    if (bubbleRound == null)
                    {
                        bubbleRound = new BubbleRound();
                        tHoldDisplayTime = ne.DisplayTime;
                    }
                    bool endRound = false;
                    if(ne.Type == eNoteType.Critical)
                    {
                        if(null == critRound)
                        {
                            critRound = new CriticalRound();
                        }
                        // currCritCount only decides when the first note of a run is reached. A
                        // note visited twice after i-- just raises it further and never enqueues a
                        // second challenge point.
                        ++currCritCount;
                        critRound.SetNote(ne.NodeNumb);
                        if (1 == currCritCount)
                        {
                            // Example: at 120 BPM, 60 / 120 * 4 = 2 s before the run's first
                            // critical note.
                            challengeTimePoint.Enqueue(Mathf.Clamp(ne.DisplayTime - 60f / musicData.BPM * 4f, 0f, musicEndTime));
                        }

                        // A run ends at the last chart entry or before any entry that is not
                        // critical. Its final note sets endRound, which forces that note into the
                        // current round even if it is a second or more past the round's start.
                        if ((i + 1 == totalNote.Count) || totalNote[i + 1].Type != eNoteType.Critical)
                        {
                            currCritCount = 0;
                            endRound = true;
                            criticalRounds.Enqueue(critRound);
                            critRound = null;
                        }
                    }
                    // Example: a round opened at 10.0 s takes a note at 10.9 s, while a note at
                    // 11.0 s closes it.
                    if (ne.DisplayTime - tHoldDisplayTime < 1 || endRound)           //暴击轮次要么均分，要么一个轮次
                    {
                        bubbleRound.NoteList.Add(ne);
                    }
                    else
                    {
                        bubbleRound.Round = ++roundIdx;
                        RoundList.Add(bubbleRound);
                        bubbleRound = null;
                        //对当前坐标的Note重新判定
                        i--;
                    }
                }
                else
                {
                    if (bubbleRound != null && bubbleRound.NoteCount > 0)
                    {
                        bubbleRound.Round = ++roundIdx;
                        RoundList.Add(bubbleRound);
                        bubbleRound = null;
                    }
                }
            }

            // Flushes the round still open when the chart ends.
            if (bubbleRound != null && bubbleRound.NoteCount > 0)
            {
                bubbleRound.Round = ++roundIdx;
                RoundList.Add(bubbleRound);
            }

            // Primes the schedule. Update only ever looks at nextNote.
            if (noteQueue.Count > 0)
            {
                nextNote = noteQueue.Dequeue();
            }

            singleNoteUIList.Clear();
            doubleNoteUIList.Clear();
            longNoteUIList.Clear();

            //创建技能系统
            m_danceSkill = new DanceSkill();
            m_danceSkill.Init();

            //读取配置文件
            comboRatios = Config_t_system_config.Singleton.BubbleComboRank;
            singlePoint = Config_t_system_config.Singleton.SingleNotePoint;
            doublePoint = Config_t_system_config.Singleton.DoubleNotePoint;
            longPoint = Config_t_system_config.Singleton.LongNotePoint;
            slidePoint = Config_t_system_config.Singleton.SlideNotePoint;
            badRatio = Config_t_system_config.Singleton.BubbleBadRatio;
            coolRatio = Config_t_system_config.Singleton.BubbleCoolRatio;
            greatRatio = Config_t_system_config.Singleton.BUbbleGreateRatio;
            PerfectRatio = Config_t_system_config.Singleton.BubblePerfectRatio;
            critNoteRatio = Config_t_system_config.Singleton.BubbleCritNoteRatio;
            totalScore = 0;

            // The first critical run becomes active right away. calcNoteScore advances through the
            // rest.
            if (criticalRounds.Count > 0)
            {
                currentCritRound = criticalRounds.Dequeue();
            }
            NotePool = notePool;
            NotePool.NoteRoot = noteRoot;
            IsEnd = false;
            if (null != starBossCtrl)	//星星团长
            {
                // Needs totalNote, the judge ratios and the point values already set above.
                InitBossScore();
            }
            if (isCoupleDance)
            {
                // Must exist before CalculateNoteTotalScore, which reports the combo count to it.
                coupleMode = new CoupleDanceModeCtrl(eDanceGameMode.Bubble);
                coupleMode.InitData();
            }
            CalculateNoteTotalScore();
            // The dance module's round count is the number of judge points, so a long note counts
            // as two.
            AppInterface.DanceModule.DanceLogic.TotalDanceRound = (int)TotalComboNum;
            InputManager.Singleton.Init(DanceMode.PaoPao);
        }

        //计算总积分
        void CalculateNoteTotalScore()
        {
            long noteScore = 0;
            int totalNum = 0;
            uint currCmbNum = 0;
            uint ratio = 0;
            uint score = 0;
            uint judgeScore = 0;
            bool openCrit = false;
            bool noteEnd = false;
            int critNotCount = 0;
            for (int i = 0, len = totalNote.Count; i < len; i++)
            {
                BubbleNote ne = totalNote[i];
                noteScore = 0;	//计算当前Node的积分
                if(totalNote[i].Type == eNoteType.Rest || totalNote[i].Type == eNoteType.Showtime)
                {
                    continue;
                }
                //计算积分
                int times = totalNote[i].Channel == eNoteChannel.Long ? 2 : 1;
                for (int j = 0; j < times; j++)
                {
                    ++currCmbNum;
                    ratio = getComboRatio(currCmbNum);
                    judgeScore = PerfectRatio;
                    score = singlePoint;
                    if (totalNote[i].Channel == eNoteChannel.Double)
                    {
                        score = doublePoint;
                    }
                    else if (totalNote[i].Channel == eNoteChannel.Long)
                    {
                        score = longPoint;
                    }
                    else if (totalNote[i].Channel == eNoteChannel.Slide)
                    {
                        score = slidePoint;
                    }
                    // Once a critical note appears, every point stays critical until the run ends.
                    // critNotCount counts judge points, so a long critical note adds 2.
                    if (eNoteType.Critical == totalNote[i].Type && false == openCrit)
                    {
                        critNotCount = 0;
                        openCrit = true;
                    }
                    if (openCrit)
                    {
                        // The product is formed in ulong, so the four factors do not overflow 32
                        // bits before the division.
                        noteScore = (long)((ulong)ratio * score * judgeScore * critNoteRatio) / 1000000;
                        ++critNotCount;
                    }
                    else
                    {
                        noteScore = (long)((ulong)ratio * score * judgeScore) / 10000;
                    }
                    // The end of a run is checked only on the last judge point of its last note.
                    if(openCrit && j + 1 == times)	//一个node判定完了
                    {
                        if ((i + 1 == totalNote.Count) || totalNote[i + 1].Type != eNoteType.Critical)
                        {
                            openCrit = false;
                            noteEnd = true;
                        }
                    }
                    long critScore = 0;
                    if (noteEnd)
                    {
                        noteEnd = false;
                        // Run bonus = BubbleCritNoteScore * points in the run *
                        // BubbleCritRoundRatio / 100. It is added to the point that closes the
                        // run.
                        critScore = Config_t_system_config.Singleton.BubbleCritNoteScore * critNotCount * Config_t_system_config.Singleton.BubbleCritRoundRatio / 100;
                    }
                    noteScore += critScore;
                    m_danceSkill.ScoreImprove(ref noteScore);
                    totalNum += (int)noteScore;
                }
            }
            TotalComboNum = currCmbNum;
            totalNoteScore = totalNum;
            if (isCoupleDance)
            {
                coupleMode.CalculateTotalLoveValue(TotalComboNum);
            }
        }

        //星星团长
        void InitBossScore()
        {
            int totalNum = 0;
            long noteScore = 0;
            uint currCmbNum = 0;
            uint ratio = 0;
            uint judgeScore = 0;
            uint score = 0;
            bool openCrit = false;
            bool noteEnd = false;
            bool roundEnd = false;
            int critNotCount = 0;
            for (int i = 0, len = totalNote.Count; i < len; i++)
            {
                BossNode bossNode = starBossCtrl.ListBossNode[i];
                noteScore = 0;	//计算当前Node的积分
                if (totalNote[i].Type == eNoteType.Rest || totalNote[i].Type == eNoteType.Showtime)
                {
                    continue;
                }
                //计算积分
                if (eNoteJudgeLevel.Miss == bossNode.judgeLevel)
                {
                    currCmbNum = 0;
                    if (eNoteType.Critical == totalNote[i].Type)
                    {
                        openCrit = false;
                        noteEnd = true;
                    }
                }
                else
                {
                    ++currCmbNum;
                    ratio = getComboRatio(currCmbNum);
                    score = singlePoint;
                    if (totalNote[i].Channel == eNoteChannel.Double)
                    {
                        score = doublePoint;
                    }
                    else if (totalNote[i].Channel == eNoteChannel.Long)
                    {
                        score = longPoint;
                    }
                    else if (totalNote[i].Channel == eNoteChannel.Slide)
                    {
                        score = slidePoint;
                    }
                    judgeScore = badRatio;
                    if (eNoteJudgeLevel.Cool == bossNode.judgeLevel)
                    {
                        judgeScore = coolRatio;
                    }
                    else if (eNoteJudgeLevel.Great == bossNode.judgeLevel)
                    {
                        judgeScore = greatRatio;
                    }
                    else if (eNoteJudgeLevel.Perfect == bossNode.judgeLevel)
                    {
                        judgeScore = PerfectRatio;
                    }
                    if (eNoteType.Critical == totalNote[i].Type)
                    {
                        if (false == openCrit && false == noteEnd)
                        {
                            critNotCount = 0;
                            openCrit = true;
                        }
                        // Counting happens only before any miss in the run.
                        if (!noteEnd)
                        {
                            ++critNotCount;
                        }
                    }
                    if(openCrit){
                        noteScore = (long)((ulong)ratio * score * judgeScore * critNoteRatio) / 1000000;
                    }else{
                        noteScore = (long)((ulong)ratio * score * judgeScore) / 10000;
                    }
                    if(eBossSkillType.Frenzy == bossNode.skillType){		//星星团长之狂暴技能
                        // Frenzy coefficient is in ten-thousandths, so 15000 means ×1.5.
                        noteScore = noteScore * bossNode.config.f_FrenzyCoefficient / 10000;
                    }
                }
                if (eNoteType.Critical == totalNote[i].Type)
                {
                    if ((i + 1 == totalNote.Count) || totalNote[i + 1].Type != eNoteType.Critical)
                    {
                        openCrit = false;
                        roundEnd = true;
                        noteEnd = false;
                    }
                }
                long critScore = 0;
                if (roundEnd)
                {
                    roundEnd = false;
                    critScore = Config_t_system_config.Singleton.BubbleCritNoteScore * critNotCount * Config_t_system_config.Singleton.BubbleCritRoundRatio / 100;
                    // The run bonus is also stored on its own, for the defeat-score display.
                    bossNode.specialScore = (int)critScore;	//用于表现击败分计算
                }
                // Scaled by a ratio in ten-thousandths chosen by the other dancers' count. For
                // example, 12000 turns 100 into 120. Run bonuses are scaled too.
                noteScore = (noteScore + critScore) * starBossCtrl.GetBossScoreRatio(AppInterface.DanceModule.DancerCount - 1) / 10000;
                totalNum += (int)noteScore;
                bossNode.nodeScore = (int)noteScore;
                bossNode.totalScore = totalNum;
            }

            for (int i = 0, len = starBossCtrl.ListSkillInfo.Count; i < len; i++)
            {
                // A skill is active from the display time of its first note until the beat of its
                // last note, which is that note's display time plus the lead time.
                starBossCtrl.ListSkillInfo[i].releasedTime = totalNote[starBossCtrl.ListSkillInfo[i].beginIndex].DisplayTime;
                starBossCtrl.ListSkillInfo[i].closeTime = totalNote[starBossCtrl.ListSkillInfo[i].endIndex].DisplayTime + noteLeadTime;
            }
        }

        /// <summary>
        /// One frame. It handles the end of playback, challenge points and boss timing, spawns at
        /// most one due note, and ends showtime when due. It then retires finished widgets kind by
        /// kind, in the same pattern each time: mark a finished widget as pooled once, queue it,
        /// then in a second loop show its rank if not yet shown, score it as a final point, return
        /// it to the pool and unregister it from PC input.
        /// </summary>
        public void Update()
        {
            // playIng is set only once notes have started, so a source that has not begun yet does
            // not end the session.
            if (!playSource.isPlaying)
            {
                if (playIng)
                {
                    IsEnd = true;
                    playIng = false;
                }
                return;
            }

            // The BGM clock drives spawning, showtime, boss skills and round-send timing.
            // calcNoteScore and RobotSend read the sourceTime stored here.
            sourceTime = AudioManager.GetAudioTime(eAudioChannel.BGM);

            // At most one challenge point fires per frame. If more are due, the rest follow on
            // later frames.
            if(challengeTimePoint.Count > 0 && sourceTime >= challengeTimePoint.Peek())
            {
                challengeTimePoint.Dequeue();
                Messenger.Broadcast("ShowDanceChallengeEffect");
            }

            if (starBossCtrl != null)
            {
                starBossCtrl.Update(sourceTime);
            }
            if (nextNote != null)     //检查Note出场判定
            {
                playIng = true;
                // Only one note leaves the queue per frame, so notes that are due together spawn
                // on consecutive frames. Rest entries are dequeued without any widget.
                if (sourceTime >= nextNote.DisplayTime)   //时间>图片显示时间
                {
                    if (nextNote.Type == eNoteType.Normal || nextNote.Type == eNoteType.Critical){
                        CreateNextNote();	//只显示有效Node的图片
                    }else if(nextNote.Type == eNoteType.Showtime){
                        BeginShowtime(nextNote);
                    }
                    nextNote = noteQueue.Count > 0 ? noteQueue.Dequeue() : null;
                }
            }
            else if(sourceTime >= musicEndTime || 0 == sourceTime)  //因进度条拖动，重播,run all IsEndwill cause 0 == SourceTime
            {
                IsEnd = true;
                playIng = false;
            }
            if(isShowtime && sourceTime >= showtimeEndTime)
            {
                QuitShowtime();
            }

            //对已经存储的Note进行更新
            for (int i = 0; i < singleNoteUIList.Count; i++)
            {
                if (singleNoteUIList[i].IsEnd)
                {
                    // IsInPool is also set by the input callbacks, so each widget is queued for
                    // retirement exactly once, whether it finished by input or by timing out.
                    if (!singleNoteUIList[i].IsInPool)
                    {
						m_danceSkill.MissChange(singleNoteUIList[i], singleNoteUIList[i].ClickRank);
						m_danceSkill.PerfectChange(singleNoteUIList[i], singleNoteUIList[i].ClickRank);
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
            for (int i = 0; i < removeSingleNoteList.Count; i++)
            {
                // isJudge means a rank popup was already shown for this widget, so none is shown
                // again.
                if (!removeSingleNoteList[i].isJudge)
                {
                    CreateJudgeRank(removeSingleNoteList[i].ClickRank, removeSingleNoteList[i].CachedTransform.position);
                }
                // Singles, slides and doubles have one judge point each, so they are always scored
                // as the note's final point.
                calcNoteScore(
					removeSingleNoteList[i].bubbleNote,
					removeSingleNoteList[i].ClickRank,
					true,
					removeSingleNoteList[i].CachedTransform.position,
					removeSingleNoteList[i].CachedTransform.position);
                NotePool.DisposeSingleNote(removeSingleNoteList[i]);
                singleNoteUIList.Remove(removeSingleNoteList[i]);
                if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                {
                    InputManager.PCPaoPaoClickProcess.RemoveNode(removeSingleNoteList[i]);
                }
            }
            removeSingleNoteList.Clear();


            //滑动
            for (int i = 0; i < slideNoteUIList.Count; i++)
            {
                if (slideNoteUIList[i].IsEnd)
                {
                    if (!slideNoteUIList[i].IsInPool)
                    {
                        // A missed slide is queued directly. Any other finished slide plays its
                        // burst, then goes through onDragOverSlideNote, which shows its rank,
                        // plays its sound and queues it.
                        if (slideNoteUIList[i].FinishRank == eNoteJudgeLevel.Miss)
                        {
							m_danceSkill.MissChange(slideNoteUIList[i], slideNoteUIList[i].FinishRank);
							m_danceSkill.PerfectChange(slideNoteUIList[i], slideNoteUIList[i].FinishRank);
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
            for (int i = 0; i < removeSlideNoteList.Count; i++)
            {
                if (!removeSlideNoteList[i].isJudge)
                {
                    CreateJudgeRank(removeSlideNoteList[i].FinishRank, removeSlideNoteList[i].CachedTransform.position);
                }
                calcNoteScore(
					removeSlideNoteList[i].bubbleNote,
					removeSlideNoteList[i].FinishRank,
					true,
					removeSlideNoteList[i].CachedTransform.position,
					removeSlideNoteList[i].CachedTransform.position);
                NotePool.DisposeSlideNote(removeSlideNoteList[i]);
                slideNoteUIList.Remove(removeSlideNoteList[i]);
                if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                {
                    InputManager.PCPaoPaoClickProcess.RemoveSlideNode(removeSlideNoteList[i]);
                }
            }
            removeSlideNoteList.Clear();

            //双键
            for (int i = 0; i < doubleNoteUIList.Count; i++)
            {
                if (doubleNoteUIList[i].IsEnd)
                {
                    if (!doubleNoteUIList[i].IsInPool)
                    {
						m_danceSkill.MissChange(doubleNoteUIList[i], doubleNoteUIList[i].ClickRank);
						m_danceSkill.PerfectChange(doubleNoteUIList[i], doubleNoteUIList[i].ClickRank);
                        doubleNoteUIList[i].IsInPool = true;
                        removeDoubleNoteList.Add(doubleNoteUIList[i]);

                    }
                }
                else
                {
                    if (isAutoPlay)
                    {
                        doubleNoteUIList[i].AutoPlay();
                    }
                }
            }
            for (int i = 0; i < removeDoubleNoteList.Count; i++)
            {
                if(!removeDoubleNoteList[i].isJudge){
                    // A double's rank popup appears midway between its two bubbles.
                    tmpPos = Vector3.Lerp(removeDoubleNoteList[i].trs_note1.position, removeDoubleNoteList[i].trs_note2.position, 0.5f);
                    CreateJudgeRank(removeDoubleNoteList[i].ClickRank, tmpPos);
                }
                calcNoteScore(
					removeDoubleNoteList[i].bubbleNote,
					removeDoubleNoteList[i].ClickRank,
					true,
					removeDoubleNoteList[i].trs_note1.position,
					removeDoubleNoteList[i].trs_note2.position);
                NotePool.DisposeDoubleNote(removeDoubleNoteList[i]);
                doubleNoteUIList.Remove(removeDoubleNoteList[i]);
                if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                {
                    InputManager.PCPaoPaoClickProcess.RemoveDoubleNode(removeDoubleNoteList[i]);
                }
            }
            removeDoubleNoteList.Clear();

            //长按
            for (int i = 0; i < longNoteUIList.Count; i++)
            {
                if (longNoteUIList[i].IsEnd)
                {
                    //结束轨迹特效
                    if (!longNoteUIList[i].IsInPool)
                    {
                        m_danceSkill.MissChange(longNoteUIList[i], longNoteUIList[i].PressRank);
                        m_danceSkill.PerfectChange(longNoteUIList[i], longNoteUIList[i].PressRank);
                        m_danceSkill.MissChange(longNoteUIList[i], longNoteUIList[i].FinishRank);
                        m_danceSkill.PerfectChange(longNoteUIList[i], longNoteUIList[i].FinishRank);
                        longNoteUIList[i].IsInPool = true;
                        removeLongNoteList.Add(longNoteUIList[i]);
                    }

                    // The hold effect is released even when the widget was already queued by
                    // onPressUpLongNote.
                    if (longNoteUIList[i].HoldObject != null)
                    {
                        NotePool.DisposeLongHoldObj(longNoteUIList[i].HoldObject);
                        longNoteUIList[i].HoldObject = null;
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
            for (int i = 0; i < removeLongNoteList.Count; i++)
            {
                // The burst and the end sound are played only when the release was judged.
                if (removeLongNoteList[i].FinishRank != eNoteJudgeLevel.Miss)     // miss不加评级
                {
                    //长按结束特效
                    Messenger<BubbleNoteUIPool.eBoomEffectType, float, float>.Broadcast("BubbleModeShowNoteBoom", removeLongNoteList[i].BoomType, removeLongNoteList[i].bubbleNote.Position.x, removeLongNoteList[i].bubbleNote.Position.y);
                    string endaudio = string.Empty;
                    // Critical sound only while the current critical run has not been broken by a
                    // miss.
                    if (removeLongNoteList[i].bubbleNote.Type == eNoteType.Critical && !isMissCrit)
                        endaudio = "long_critical_end";
                    else
                        endaudio = "long_normal_end";
                    AudioManager.PlayAndroidAudio(endaudio, eAudioChannel.Sound_Effect);
                }
                    

                // Stops the hold loop sound that onPressDownLongNote started.
                removeLongNoteList[i].CleanAudioSource();
                // Set here because releasing also triggers rank processing.
                removeLongNoteList[i].isJudge = true;	//因为松手也会触发Rank结算
                CreateJudgeRank(removeLongNoteList[i].FinishRank, removeLongNoteList[i].CachedTransform.position);
                // A judged press was already scored in onPressDownLongNote. Here the press is
                // scored only when the note was never pressed or its press missed, so every long
                // note gives two judge points, as counted in CalculateNoteTotalScore.
                if (!removeLongNoteList[i].IsPress || removeLongNoteList[i].PressRank == eNoteJudgeLevel.Miss){
                    calcNoteScore(
						removeLongNoteList[i].bubbleNote,
						removeLongNoteList[i].PressRank,
						false,
						removeLongNoteList[i].CachedTransform.position,
						removeLongNoteList[i].CachedTransform.position);
                }
                calcNoteScore(
					removeLongNoteList[i].bubbleNote,
					removeLongNoteList[i].FinishRank,
					true,
					removeLongNoteList[i].CachedTransform.position,
					removeLongNoteList[i].CachedTransform.position);
                NotePool.DisposeLongNote(removeLongNoteList[i]);
                longNoteUIList.Remove(removeLongNoteList[i]);
                if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                {
                    InputManager.PCPaoPaoClickProcess.RemoveLongNode(removeLongNoteList[i]);
                }
            }
            removeLongNoteList.Clear();

        }
        /// <summary>
        /// Takes one widget of the right kind from the pool for nextNote and places it at the
        /// note's position. Critical notes get the critical look only while the current run has no
        /// miss. The widget starts its approach with the lead time, BPM, combo tier, love state and
        /// input callback, and is then tracked in the live list and registered for PC input.
        /// </summary>
        void CreateNextNote()
        {
            if(isAudience)
            {
                return;
            }

            //这个需要创建BubbleNoteBase类
            if (nextNote != null)
            {
                if (nextNote.Channel == eNoteChannel.Single)   //单点
                {
                    UI_SingleNote singleNote = null;
                    if (nextNote.Type == eNoteType.Critical && !isMissCrit)
                    {
                        // The critical burst effect depends on the combo tier. A ring effect is
                        // attached under the shrinking circle with a reset local transform, and
                        // the plain circle sprite is hidden behind it.
                        singleNote = NotePool.GetSingleNote(BubbleNoteUIPool.GetCritBoomType(currentComboLvl));
                        singleNote.critRound = NotePool.GetCritRoundObj();  //添加特效
                        singleNote.critRound.transform.parent = singleNote.tweenScale_circle.cachedTransform;
                        singleNote.critRound.transform.localPosition = Vector3.zero;
                        singleNote.critRound.transform.localScale = Vector3.one;
                        singleNote.critRound.transform.localRotation = Quaternion.identity;
                        singleNote.tweenScale_circle.gameObject.GetComponent<UISprite>().enabled = false;
                    }
                    else
                    {
                        // The circle sprite is re-enabled because a pooled widget may still have
                        // it hidden from an earlier critical use.
                        singleNote = NotePool.GetSingleNote(BubbleNoteUIPool.eBoomEffectType.Common);
                        singleNote.tweenScale_circle.gameObject.GetComponent<UISprite>().enabled = true;
                    }

                    SortNoteDepth(singleNote);
                    singleNote.CachedTransform.localPosition = new Vector3(nextNote.Position.x, nextNote.Position.y, 0);
                    //白色圈圈
                    singleNote.StartJudge(nextNote, noteLeadTime, musicData.BPM, onClickSingleNote,currentComboLvl,isInCoupleLove);

                    //保存出来，到时会更新他
                    singleNoteUIList.Add(singleNote);
                    if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                    {
                        InputManager.PCPaoPaoClickProcess.AddNode(singleNote);
                    }

                }
                else if (nextNote.Channel == eNoteChannel.Slide)
                {
                    UI_SlideNote slideNote = null;
                    if (nextNote.Type == eNoteType.Critical && !isMissCrit)
                    {
                        slideNote = NotePool.GetSlideNote(BubbleNoteUIPool.GetCritBoomType(currentComboLvl));
                        slideNote.critRound = NotePool.GetCritRoundObj();  //添加特效
                        slideNote.critRound.transform.parent = slideNote.tweenScale_circle.cachedTransform;
                        slideNote.critRound.transform.localPosition = Vector3.zero;
                        slideNote.critRound.transform.localScale = Vector3.one;
                        slideNote.critRound.transform.localRotation = Quaternion.identity;
                        slideNote.tweenScale_circle.gameObject.GetComponent<UISprite>().enabled = false;
                    }
                    else
                    {
                        slideNote = NotePool.GetSlideNote(BubbleNoteUIPool.eBoomEffectType.Common);
                        slideNote.tweenScale_circle.gameObject.GetComponent<UISprite>().enabled = true;
                    }

                    SortNoteDepth(slideNote);

                    slideNote.CachedTransform.localPosition = new Vector3(nextNote.Position.x, nextNote.Position.y, 0);
                    //白色圈圈
                    slideNote.StartJudge(nextNote, noteLeadTime, musicData.BPM, onDragOverSlideNote,currentComboLvl,isInCoupleLove);

                    //保存出来，到时会更新他
                    slideNoteUIList.Add(slideNote);

                    if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                    {
                        InputManager.PCPaoPaoClickProcess.AddSlideNode(slideNote);
                    }
                }
                else if (nextNote.Channel == eNoteChannel.Double)
                {
                    UI_DoubleNote doubleNote = null;
                    if (nextNote.Type == eNoteType.Critical && !isMissCrit)
                    {
                        doubleNote = NotePool.GetDoubleNote(currentComboLvl,BubbleNoteUIPool.GetCritBoomType(currentComboLvl));
                        doubleNote.critRound_1 = NotePool.GetCritRoundObj();  //添加特效
                        doubleNote.critRound_2 = NotePool.GetCritRoundObj();  //添加特效
                        doubleNote.critRound_1.transform.parent = doubleNote.tweenscale_note1_circle.cachedTransform;
                        doubleNote.critRound_1.transform.localPosition = Vector3.zero;
                        doubleNote.critRound_1.transform.localScale = Vector3.one;
                        doubleNote.critRound_1.transform.localRotation = Quaternion.identity;
                        doubleNote.critRound_2.transform.parent = doubleNote.tweenscale_note2_circle.cachedTransform;
                        doubleNote.critRound_2.transform.localPosition = Vector3.zero;
                        doubleNote.critRound_2.transform.localScale = Vector3.one;
                        doubleNote.critRound_2.transform.localRotation = Quaternion.identity;
                        UISprite spr_circle1 = doubleNote.tweenscale_note1_circle.GetComponent<UISprite>();
                        UISprite spr_circle2 = doubleNote.tweenscale_note2_circle.GetComponent<UISprite>();
                        spr_circle1.enabled = false;
                        spr_circle2.enabled = false;
                    }
                    else
                    {
                        doubleNote = NotePool.GetDoubleNote(currentComboLvl,BubbleNoteUIPool.eBoomEffectType.Common);
                        UISprite spr_circle1 = doubleNote.tweenscale_note1_circle.GetComponent<UISprite>();
                        UISprite spr_circle2 = doubleNote.tweenscale_note2_circle.GetComponent<UISprite>();
                        spr_circle1.enabled = true;
                        spr_circle2.enabled = true;
                    }

                    SortNoteDepth(doubleNote);

                    //白色圈圈
                    doubleNote.StartJudge(nextNote, noteLeadTime, musicData.BPM, onClickDoubleNote,currentComboLvl,isInCoupleLove);

                    //保存出来，到时会更新他
                    doubleNoteUIList.Add(doubleNote);

                    if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                    {
                        InputManager.PCPaoPaoClickProcess.AddDoubleNode(doubleNote);
                    }
                }
                else if (nextNote.Channel == eNoteChannel.Long)
                {
                    UI_LongNote longNote = null;
                    if (nextNote.Type == eNoteType.Critical && !isMissCrit)
                    {
                        // Long notes use the Hold burst whether or not they are critical. Only the
                        // ring differs.
                        longNote = NotePool.GetLongNote(BubbleNoteUIPool.eBoomEffectType.Hold);
                        longNote.critRound = NotePool.GetCritRoundObj();  //添加特效
                        longNote.critRound.transform.parent = longNote.tweenScale_circle.cachedTransform;
                        longNote.critRound.transform.localPosition = Vector3.zero;
                        longNote.critRound.transform.localScale = Vector3.one;
                        longNote.critRound.transform.localRotation = Quaternion.identity;
                        longNote.tweenScale_circle.GetComponent<UISprite>().enabled = false;
                    }
                    else
                    {
                        longNote = NotePool.GetLongNote(BubbleNoteUIPool.eBoomEffectType.Hold);
                        longNote.tweenScale_circle.GetComponent<UISprite>().enabled = true;
                    }

                    SortNoteDepth(longNote);

                    longNote.CachedTransform.localPosition = new Vector3(nextNote.Position.x, nextNote.Position.y, 0);
                    //白色圈圈
                    longNote.StartJudge(nextNote, noteLeadTime, musicData.BPM, onPressDownLongNote, onPressUpLongNote,currentComboLvl,isInCoupleLove);

                    //保存出来，到时会更新他
                    longNoteUIList.Add(longNote);

                    if (InputManager.CurrentPlatform == CurrentPlatform.PC)
                    {
                        InputManager.PCPaoPaoClickProcess.AddLongNode(longNote);
                    }
                }
            }
        }

        //最前面的音符不要被挡住
        int maxDepth = 500;
        /// <summary>
        /// Each new widget gets a depth one lower than the one before (499, 498, …), so widgets
        /// spawned earlier, which are nearer to their beat, draw on top. When the single, long and
        /// double lists are all empty, the counter resets to 500 and a garbage collection runs
        /// during that gap.
        /// </summary>
        void SortNoteDepth(UI_BubbleNoteBase noteBase)
        {
            if (singleNoteUIList.Count == 0 && longNoteUIList.Count == 0 && doubleNoteUIList.Count == 0)
            {
                //每当没有音符时手动垃圾回收一次.
                System.GC.Collect();

                maxDepth = 500;
            }
            noteBase.ResetUIDepth(--maxDepth);
        }

        /// <summary>
        /// Shows a pooled rank popup at a world position. In couple love state it also broadcasts
        /// that position as the start of the love fly animation, reusing the same list each time.
        /// </summary>
        void CreateJudgeRank(eNoteJudgeLevel rank, Vector3 pos)
        {
            //改为缓存，点击瞬间
            NotePool.GetRankEffect(rank, pos).gameObject.SetActive(true);

            //双人模式下
            if(isCoupleDance && isInCoupleLove)
            {
                loveStartPos.Clear();
                loveStartPos.Add(pos);
                Messenger<List<Vector3>>.Broadcast("OnShowLoveFlyAnim", loveStartPos);
            }
        }



        /// <summary>
        /// Input callback for a single. The IsInPool guard stops a second retirement through
        /// Update. Scoring happens later, in Update's removal loop.
        /// </summary>
        void onClickSingleNote(UI_SingleNote ui_single)
        {
            if (!ui_single.IsInPool)
            {
				m_danceSkill.MissChange(ui_single, ui_single.ClickRank);
				m_danceSkill.PerfectChange(ui_single, ui_single.ClickRank);
                ui_single.IsInPool = true;
                CreateJudgeRank(ui_single.ClickRank, ui_single.CachedTransform.position);
                removeSingleNoteList.Add(ui_single);
                PlayHitAudio(ui_single.bubbleNote.Channel, ui_single.ClickRank,
                    (ui_single.bubbleNote.Type == eNoteType.Critical && !isMissCrit ? true : false));
            }
        }

        /// <summary>
        /// Also used by Update for slides that finished without a miss. Setting isJudge stops the
        /// removal loop from showing a second popup.
        /// </summary>
        void onDragOverSlideNote(UI_SlideNote ui_slide)
        {
            if (!ui_slide.IsInPool)
            {
                m_danceSkill.MissChange(ui_slide, ui_slide.FinishRank);
                m_danceSkill.PerfectChange(ui_slide, ui_slide.FinishRank);
                ui_slide.isJudge = true;
                ui_slide.IsInPool = true;
                CreateJudgeRank(ui_slide.FinishRank, ui_slide.CachedTransform.position);
                removeSlideNoteList.Add(ui_slide);
                PlayHitAudio(ui_slide.bubbleNote.Channel, ui_slide.FinishRank,
                    (ui_slide.bubbleNote.Type == eNoteType.Critical && !isMissCrit ? true : false));
            }
        }

        /// <summary>
        /// The rank popup goes midway between the two bubbles, as in Update.
        /// </summary>
        void onClickDoubleNote(UI_DoubleNote ui_double)
        {
            if (!ui_double.IsInPool)
            {
				m_danceSkill.MissChange(ui_double, ui_double.ClickRank);
				m_danceSkill.PerfectChange(ui_double, ui_double.ClickRank);
                ui_double.IsInPool = true;
                tmpPos = Vector3.Lerp(ui_double.trs_note1.position, ui_double.trs_note2.position, 0.5f);
                CreateJudgeRank(ui_double.ClickRank, tmpPos);
                removeDoubleNoteList.Add(ui_double);
                PlayHitAudio(ui_double.bubbleNote.Channel, ui_double.ClickRank,
                    (ui_double.bubbleNote.Type == eNoteType.Critical && !isMissCrit ? true : false));
            }
        }
        /// <summary>
        /// Press callback. It scores a judged press as a non-final point, so critical-run checks
        /// skip it. It then takes a hold effect at the note's local position, shows only the child
        /// whose index equals the combo tier, and starts a looping sound. CleanAudioSource releases
        /// that sound when the note is retired.
        /// </summary>
        void onPressDownLongNote(UI_LongNote ui_long)
        {
            m_danceSkill.MissChange(ui_long, ui_long.PressRank);
            m_danceSkill.PerfectChange(ui_long, ui_long.PressRank);
            if (ui_long.PressRank != eNoteJudgeLevel.Miss)
            {
                //在此处计算判定点积分
				calcNoteScore(
					ui_long.bubbleNote,
					ui_long.PressRank,
					false,
					ui_long.CachedTransform.position,
					ui_long.CachedTransform.position);
            }
            ui_long.HoldObject = NotePool.GetLongHoldObj(ui_long.CachedTransform.localPosition.x, ui_long.CachedTransform.localPosition.y);
            GameObject holdobj = ui_long.HoldObject;
            for (int i = 0; i < holdobj.transform.childCount; i++)
            {
                //只显示一个
                if (i == currentComboLvl)
                {
                    holdobj.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    holdobj.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            string loopaudio = string.Empty;
            if (ui_long.bubbleNote.Type == eNoteType.Critical && !isMissCrit)
                loopaudio = "long_critical";
            else
                loopaudio = "long_normal";
            CreateJudgeRank(ui_long.PressRank, ui_long.CachedTransform.position);
            ui_long.LongEffAudio = AudioManager.PlayLoopEffAudio(loopaudio, true, -1f);
        }

        /// <summary>
        /// Picks a hit sound. Long notes use the long clip, critical or normal, whatever the rank.
        /// Other notes use the perfect clips only on Perfect.
        /// </summary>
        void PlayHitAudio(eNoteChannel noteChannel, eNoteJudgeLevel rank, bool isCrit)
        {
            string easyaudio = string.Empty;
            if (noteChannel == eNoteChannel.Long)
            {
                if (isCrit)
                    easyaudio = "long_critical";
                else
                    easyaudio = "long_normal";
            }
            else
            {
                if (rank == eNoteJudgeLevel.Perfect)
                {
                    if (isCrit)
                        easyaudio = "single_critical_perfect";
                    else
                        easyaudio = "single_perfect";
                }
                else
                {
                    if (isCrit)
                        easyaudio = "single_critical";
                    else
                        easyaudio = "single_normal";
                }
            }
            AudioManager.PlayAndroidAudio(easyaudio, eAudioChannel.Sound_Effect);
        }

        /// <summary>
        /// Release callback. The note is only queued here; Update scores it with FinishRank. The
        /// hold effect goes back to the pool at once.
        /// </summary>
        void onPressUpLongNote(UI_LongNote ui_long)
        {
            if (!ui_long.IsInPool)
            {
                ui_long.IsInPool = true;
                removeLongNoteList.Add(ui_long);
            }

            if (ui_long.HoldObject != null)
            {
                NotePool.DisposeLongHoldObj(ui_long.HoldObject);
                ui_long.HoldObject = null;
            }
        }


        //此函数为了降低总体的积分计算系统复杂度
        void calcNoteScore(BubbleNote note, eNoteJudgeLevel rank, bool noteEnd, Vector3 pos1, Vector3 pos2)
        {
            //星星团长取得得分倍率
            if (null != starBossCtrl)
            {
                starBossCtrl.ShowBossScore(note.NodeNumb);		//注意NodeNum是从0开始的
            }
            long noteScore = 0;
            // The first critical note of a run opens it and clears any earlier miss flag. Any
            // non-critical note closes it.
            if (note.Type == eNoteType.Critical && false == isOpenCrit)
            {
                //解决中途miss继续暴击问题
                isOpenCrit = true;
                isMissCrit = false;
            }
            else if (note.Type != eNoteType.Critical)
            {
                isOpenCrit = false;
                isMissCrit = false;
            }

            // Counts every scored judge point, both points of a long note included. The round
            // number sent below is based on it.
            ++calculateCount;

            //判定是MISS吗
            if (eNoteJudgeLevel.Miss == rank)
            {
                // A miss lowers a None or AC result to Finish. Cool and Bad below only raise None
                // to AC.
                if((eDanceResult.AC == AppInterface.DanceModule.DanceLogic.mineDanceResult) || (eDanceResult.None == AppInterface.DanceModule.DanceLogic.mineDanceResult))
                {
                    AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.Finish;
                }
                // Stop broadcasts are sent only when a combo was actually running.
                if (combo_now != 0)
                {
                    Messenger.Broadcast("BubbleModeComboStop");
                    Messenger<uint>.Broadcast("HideCharacterFootEff", CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
                }
                combo_now = 0;

                //改为 暴击过程中连续MISS是不出现暴击音符
                if (eNoteType.Critical == note.Type)
                {
                    bool temp = isMissCrit;
                    isMissCrit = true;

                    // Only the first miss in a run switches the look of live critical notes. Later
                    // misses in the same run leave them alone.
                    if (temp != isMissCrit)
                    {
                        CloseAllCritNoteEff();
                    }
                }
            }
            else
            {
                ++combo_now;
                if (combo_now > combo_max)
                {
                    combo_max = combo_now;
                }

                uint comboRatio = getComboRatio(combo_now);

                //读取配置文件
                uint score = singlePoint;
                if (note.Channel == eNoteChannel.Double)
                {
                    score = doublePoint;
                }
                else if (note.Channel == eNoteChannel.Long)
                {
                    score = longPoint;
                }
                else if (note.Channel == eNoteChannel.Slide)
                {
                    score = slidePoint;
                }
                // Bad keeps badRatio as the default judge factor.
                uint judgeScore = badRatio;
                if (eNoteJudgeLevel.Cool == rank)
                {
				if(eDanceResult.None == AppInterface.DanceModule.DanceLogic.mineDanceResult){
					AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.AC;
				}
                    judgeScore = coolRatio;
                }else if(eNoteJudgeLevel.Bad == rank){
				if(eDanceResult.None == AppInterface.DanceModule.DanceLogic.mineDanceResult){
					AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.AC;
				}
			    }
                else if (eNoteJudgeLevel.Great == rank)
                {
                    judgeScore = greatRatio;
                }
                else if (eNoteJudgeLevel.Perfect == rank)
                {
                    judgeScore = PerfectRatio;

                    //完美的记录下数量
                    ++clickPerfectCount;
                    Messenger<int>.Broadcast("BubbleRefreshPrefectCount", clickPerfectCount);
                }
                //计算积分
                if (note.Type == eNoteType.Critical && !isMissCrit)
                {
                    // Example: combo ratio 110, points 100, Perfect 100, critNoteRatio 150 gives
                    // 110 * 100 * 100 * 150 / 1000000 = 165. The same values without the critical
                    // factor give 110.
                    noteScore = (long)((ulong)comboRatio * score * judgeScore * critNoteRatio) / 1000000;
                    //记录暴击的总个数
                    ++clickCritCount;
                    Messenger.Broadcast("AppearOneCritBall");
                }
                else
                {
                    noteScore = (long)((ulong)comboRatio * score * judgeScore) / 10000;
                }
		    if(null != starBossCtrl){
				// XuRuo scales the player's score by a ten-thousandths coefficient. RuoShi makes
				// any non-Perfect point count negatively.
				if(starBossCtrl.IsSufferSkillEffect(note.NodeNumb, eBossSkillType.XuRuo)){            //这一判定只作用于本人不作用于团长
					noteScore = noteScore * starBossCtrl.GetNodeSkill(note.NodeNumb).f_WeakCoefficient / 10000;	//星星团长
				}else if(starBossCtrl.IsSufferSkillEffect(note.NodeNumb, eBossSkillType.RuoShi)){
					if(eNoteJudgeLevel.Perfect != rank){
						noteScore *= -1;
					}
				}
		    }
                m_danceSkill.ScoreImprove(ref noteScore);
                totalScore += (int)noteScore;
                //是否达到下一个等级
                int newComboLvl = 0;
                // Counts the thresholds the combo exceeds, stopping at the first it does not.
                // Example with thresholds 10 and 30: combo 10 gives tier 0, 11 gives tier 1, 31
                // gives tier 2.
                for (int i = 0; i < comboRatios.Length; i++)
                {
                    if (combo_now <= comboRatios[i].combo)
                    {
                        break;
                    }
                    newComboLvl = i + 1;
                }
                if (currentComboLvl != newComboLvl)
                {
                    currentComboLvl = newComboLvl;
                    // The foot effect is shown only for tiers above 0. A fall to 0 still refreshes
                    // the notes.
                    if (currentComboLvl > 0)
                    {
                        Messenger<uint, byte, Transform>.Broadcast("ShowCharacterFootEff", CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, (byte)currentComboLvl, AppInterface.DanceModule.DanceLogic.Player.BoneFoot);
                    }
                    //刷新note的连击等级(用于刷新note特效)
                    RefreshAllNoteCombo();
				if(!isCoupleDance){
                    Messenger<int>.Broadcast("BubbleModelChangeComboLvl", currentComboLvl);
				}
                }

                //当前的积分与总积分
                Messenger<uint, float>.Broadcast("BubbleModeComboAdd", combo_now, (comboRatio / 100f));
                Messenger<int, int>.Broadcast("BubbleModeScoreChange", totalScore, totalNoteScore);
            }

            //双人模式下的处理
            if (isCoupleDance)
            {
                // Refreshes live notes only when the couple mode reports a change of love state.
                if (coupleMode.UpdateLoveCombo(combo_now))
                {
                    isInCoupleLove = coupleMode.IsInComboLove;
                    RefreshAllNoteLoveState(isInCoupleLove);
                }

                //刷新自己积分
                if (coupleMode.CalculateSelfLoveValue(rank, 1) != 0)
                {
                    Messenger<uint, uint>.Broadcast("RefreshSelfLoveValue", coupleMode.SelfLoveValue, coupleMode.MaxLoveValue);
                }
            }

            //暴击轮次的音符判定
            if (currentCritRound != null && noteEnd)
            {
                currentCritRound.CheckNote(note.NodeNumb);
            }

            //计算轮次积分
            if (CurrRound == null)
            {
                CurrRound = new BubbleRound();
                // Later overwritten just before sending.
                CurrRound.Round = calculateCount;
            }

            CurrRound.CloseNote(note, (int)noteScore, rank, (starBossCtrl == null) ? 0 : starBossCtrl.GetNodeSkillID(note.NodeNumb), isMissCrit);


            //刷新机器人分数
            GetAllRobotScore(note, noteEnd);


            //轮数完成，发送积分
            var isSend = false;
            if ((sourceTime - sendNoteTime) > 1f)
            {
                isSend = true;
            }
            else if ((note.NodeNumb + 1) >= totalNote.Count && noteEnd)
            {
                isSend = true;
            }
            else if (currentCritRound != null && currentCritRound.IsEnd)
            {
                isSend = true;
            }

            if (isSend)
            {
                var isCritEnd = currentCritRound != null && currentCritRound.IsEnd;
                sendNoteTime = sourceTime;
                // The round number sent is the count of scored points plus 2.
                CurrRound.Round = calculateCount + 2;
                CurrRound.SendRoundResult(isCritEnd ? this.clickCritCount : 0, _RobotScore);
                Messenger<int>.Broadcast("RefreshDanceProgressRatio", CurrRound.Round);
                // When a critical run completes, the round's critScore goes into the player total
                // and is broadcast, the count of critical hits restarts, and the next queued run
                // becomes active (null when none are left).
                if (isCritEnd)
                {
                    totalScore += CurrRound.critScore;
                    Messenger<int, int>.Broadcast("BubbleModeScoreChange", totalScore, totalNoteScore);
                    Messenger<int, int>.Broadcast("CollectAllCritBall", this.clickCritCount, CurrRound.critScore);
                    this.clickCritCount = 0;
                }
                CurrRound = null;
                if (isCritEnd)
                {
                    if (criticalRounds.Count > 0)
                    {
                        currentCritRound = criticalRounds.Dequeue();
                    }
                    else
                    {
                        currentCritRound = null;
                    }
                }
            }
        }

        /// <summary>
        /// Switches every live widget that carries a critical ring back to the normal look: ring
        /// hidden, circle sprite shown, burst type Common, or Hold for long notes.
        /// </summary>
        private void CloseAllCritNoteEff()
        {
            for (int i = 0, len = singleNoteUIList.Count; i < len; i++)
            {
                if (singleNoteUIList[i].critRound != null)
                {
                    singleNoteUIList[i].critRound.SetActive(false);
                    singleNoteUIList[i].tweenScale_circle.GetComponent<UISprite>().enabled = true;
                    singleNoteUIList[i].BoomType = ChangeCritNoteBoomEff(singleNoteUIList[i].bubbleNote.Channel);
                }
            }

            for (int i = 0, len = slideNoteUIList.Count; i < len; i++)
            {
                if (slideNoteUIList[i].critRound != null)
                {
                    slideNoteUIList[i].critRound.SetActive(false);
                    slideNoteUIList[i].tweenScale_circle.GetComponent<UISprite>().enabled = true;
                    slideNoteUIList[i].BoomType = ChangeCritNoteBoomEff(slideNoteUIList[i].bubbleNote.Channel);
                }
            }

            for (int i = 0, len = doubleNoteUIList.Count; i < len; i++)
            {
                if (doubleNoteUIList[i].critRound_1 != null)
                {
                    doubleNoteUIList[i].critRound_1.SetActive(false);
                    doubleNoteUIList[i].tweenscale_note1_circle.GetComponent<UISprite>().enabled = true;
                    doubleNoteUIList[i].BoomType = ChangeCritNoteBoomEff(doubleNoteUIList[i].bubbleNote.Channel);
                }
                if (doubleNoteUIList[i].critRound_2 != null)
                {
                    doubleNoteUIList[i].critRound_2.SetActive(false);
                    doubleNoteUIList[i].tweenscale_note2_circle.GetComponent<UISprite>().enabled = true;
                    doubleNoteUIList[i].BoomType = ChangeCritNoteBoomEff(doubleNoteUIList[i].bubbleNote.Channel);
                }
            }

            for (int i = 0, len = longNoteUIList.Count; i < len; i++)
            {
                if (longNoteUIList[i].critRound != null)
                {
                    longNoteUIList[i].critRound.SetActive(false);
                    longNoteUIList[i].tweenScale_circle.GetComponent<UISprite>().enabled = true;
                    longNoteUIList[i].BoomType = ChangeCritNoteBoomEff(longNoteUIList[i].bubbleNote.Channel);
                }
            }
        }

        /// <summary>
        /// Pushes the new combo tier to every live widget of every kind.
        /// </summary>
        private void RefreshAllNoteCombo()
        {
            for (int i = 0, len = singleNoteUIList.Count; i < len; i++)
            {
                singleNoteUIList[i].RefreshComboModfiy(currentComboLvl);
            }

            for (int i = 0, len = slideNoteUIList.Count; i < len; i++)
            {
                slideNoteUIList[i].RefreshComboModfiy(currentComboLvl);
            }

            for (int i = 0, len = doubleNoteUIList.Count; i < len; i++)
            {
                doubleNoteUIList[i].RefreshComboModfiy(currentComboLvl);
            }

            for (int i = 0, len = longNoteUIList.Count; i < len; i++)
            {
                longNoteUIList[i].RefreshComboModfiy(currentComboLvl);
            }
        }

        /// <summary>
        /// Pushes the couple love state to every live widget of every kind.
        /// </summary>
        private void RefreshAllNoteLoveState(bool isInLove)
        {
            for (int i = 0, len = singleNoteUIList.Count; i < len; i++)
            {
                singleNoteUIList[i].RefreshLoveModfiy(isInLove);
            }

            for (int i = 0, len = slideNoteUIList.Count; i < len; i++)
            {
                slideNoteUIList[i].RefreshLoveModfiy(isInLove);
            }

            for (int i = 0, len = doubleNoteUIList.Count; i < len; i++)
            {
                doubleNoteUIList[i].RefreshLoveModfiy(isInLove);
            }

            for (int i = 0, len = longNoteUIList.Count; i < len; i++)
            {
                longNoteUIList[i].RefreshLoveModfiy(isInLove);
            }
        }

        private BubbleNoteUIPool.eBoomEffectType ChangeCritNoteBoomEff(eNoteChannel channel)
        {
            if (channel == eNoteChannel.Long)
            {
                return BubbleNoteUIPool.eBoomEffectType.Hold;
            }
            else
            {
                return BubbleNoteUIPool.eBoomEffectType.Common;
            }
        }

        /// <summary>
        /// Duration is in quarter beats, and each quarter beat lasts 15 / BPM seconds. Example:
        /// Duration 16 at 120 BPM lasts 2 s from the Showtime entry's display time.
        /// </summary>
        void BeginShowtime(BubbleNote _showtimeNote)
        {
            this.isShowtime = true;
            float dura = _showtimeNote.Duration * 15f / this.musicData.BPM;
            showtimeEndTime = _showtimeNote.DisplayTime + dura;
            AppInterface.DanceModule.BeginShowTime();
        }

        /// <summary>
        /// Collects garbage as showtime ends, then leaves showtime.
        /// </summary>
        void QuitShowtime()
        {
            System.GC.Collect();
            this.isShowtime = false;
            AppInterface.DanceModule.QuitShowTime();
        }

        /// <summary>
        /// Returns the ratio of the last tier whose threshold the combo exceeds, or 100 below the
        /// first. Example with tiers (10, 110) and (30, 120): combo 10 gives 100, 11 gives 110, 31
        /// gives 120.
        /// </summary>
        uint getComboRatio(uint _combo)
        {
            uint outRatio = 100u;
            for (int i = 0; i < comboRatios.Length; ++i)
            {
                if (_combo <= comboRatios[i].combo)
                {
                    break;
                }
                outRatio = comboRatios[i].ratio;
            }

            return outRatio;
        }

        /// <summary>
        /// Stops pooled input and couple mode. Live widgets are destroyed outright rather than
        /// returned to the pool, and every list, queue and robot entry is cleared. Score, combo and
        /// critical-run fields are left unchanged.
        /// </summary>
        public void Stop()
        {
            //输入
            InputManager.Singleton.Stop(DanceMode.PaoPao);

            if (coupleMode != null)
            {
                coupleMode.Destroy();
            }

            for (int i = 0; i < singleNoteUIList.Count; ++i)
            {
                Object.Destroy(singleNoteUIList[i].CachedGameObject);
            }
            singleNoteUIList.Clear();
            removeSingleNoteList.Clear();

            for (int i = 0; i < slideNoteUIList.Count; ++i)
            {
                Object.Destroy(slideNoteUIList[i].CachedGameObject);
            }
            slideNoteUIList.Clear();
            removeSlideNoteList.Clear();

            for (int i = 0; i < doubleNoteUIList.Count; ++i)
            {
                Object.Destroy(doubleNoteUIList[i].CachedGameObject);
            }
            doubleNoteUIList.Clear();
            removeDoubleNoteList.Clear();
            for (int i = 0; i < longNoteUIList.Count; ++i)
            {
                Object.Destroy(longNoteUIList[i].CachedGameObject);
            }
            longNoteUIList.Clear();
            removeLongNoteList.Clear();
            nextNote = null;
            noteQueue.Clear();
            totalNote.Clear();
            _RobotScore.Clear();

            m_danceSkill = null;

        }

        /// <summary>
        /// The last BGM time read by Update. calcNoteScore and RobotSend compare it with
        /// sendNoteTime to decide when to send.
        /// </summary>
        float sourceTime = 0;
        /// <summary>
        /// True once Update has had a note to schedule. Lets a later audio stop end the session.
        /// </summary>
        bool playIng = false;
        /// <summary>
        /// True after a miss inside the current critical run. While true, critical notes spawn,
        /// sound and score as normal ones until a new run opens.
        /// </summary>
        private bool isMissCrit = false;
        private bool isOpenCrit = false;
        /// <summary>
        /// Critical points hit in the current run. Sent with the round when the run completes, then
        /// reset.
        /// </summary>
        private ushort clickCritCount = 0;	//这个记录暴击音符击中的个数
        private int clickPerfectCount = 0;
        private bool isShowtime = false;
        private float showtimeEndTime = 0f;

        /// <summary>
        /// sourceTime at the last round send.
        /// </summary>
        private float sendNoteTime = 0f;        //轮数判定减法规则用.
        private int calculateCount = 0;
        #region 机器人得分
        public readonly Dictionary<uint, PVPRobotScoreInfo> _RobotScore = new Dictionary<uint, PVPRobotScoreInfo>();
        /// <summary>
        /// Advances every robot in the current PvP team by one judge point. It does nothing outside
        /// such a match, and creates each robot's entry on first use.
        /// </summary>
        void GetAllRobotScore(BubbleNote note, bool noteEnd)
        {
            if (CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo == null) return;
            var listPlayer = CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo.listPlayer;

            for (int i = 0, length = listPlayer.Count; i < length; ++i)
            {
                if (listPlayer[i].m_IsRobot)
                {
                    uint roleId = listPlayer[i].RoleID;
                    if (_RobotScore.ContainsKey(roleId) == false)
                    {
                        _RobotScore.Add(roleId, new PVPRobotScoreInfo());
                    }

                    _RobotScore[roleId].m_NodeNumb = note.NodeNumb;	//这个地方注意NodeNum是一样的
                    // The scripted judge level is looked up with NodeNumb minus one, as the
                    // existing note says.
                    PVPRobotScoreInfo newInfo = CSingleton<ClientCasualBattle>.Singleton.GetRobotScoreLevel(roleId, _RobotScore[roleId].m_NodeNumb - 1);	//注意此处减1
                    RobotCombo(roleId, note, (eNoteJudgeLevel)newInfo.m_JudgeLevel, noteEnd);
                }
            }
        }

        /// <summary>
        /// Mirrors the player's critical-run state machine for one robot. A miss resets its combo
        /// and breaks its run; otherwise the combo rises, the max combo is updated, and the score
        /// is added. Either way, the send check runs next.
        /// </summary>
        private void RobotCombo(uint roleId, BubbleNote note, eNoteJudgeLevel judgeLevel, bool noteEnd)
        {
            if (note.Type == eNoteType.Critical && !_RobotScore[roleId].m_IsOpenCrit)
            {
                _RobotScore[roleId].m_IsOpenCrit = true;
                _RobotScore[roleId].m_IsMissCrit = false;
            }
            else if (note.Type != eNoteType.Critical)
            {
                _RobotScore[roleId].m_IsOpenCrit = false;
                _RobotScore[roleId].m_IsMissCrit = false;
            }

            if (eNoteJudgeLevel.Miss == judgeLevel)
            {
                _RobotScore[roleId].m_Combo = 0;
                _RobotScore[roleId].m_Miss++;
                if (note.Type == eNoteType.Critical)
                {
                    _RobotScore[roleId].m_IsMissCrit = true;
                }
            }
            else
            {
                ushort combo = _RobotScore[roleId].m_Combo;
                ++combo;
                _RobotScore[roleId].m_Combo = combo;
                if (combo > _RobotScore[roleId].m_MaxCombo)
                {
                    _RobotScore[roleId].m_MaxCombo = combo;
                }

                uint outCount; int outScore;
                RobotScore(_RobotScore[roleId].m_CritNoteCount, note, _RobotScore[roleId], judgeLevel, out outCount, out outScore);
                _RobotScore[roleId].m_CritNoteCount = outCount;
                _RobotScore[roleId].m_Score += outScore;
            }

            RobotSend(note, noteEnd, _RobotScore[roleId]);
        }

        /// <summary>
        /// Robot version of the point formula. It uses the combo after its increment, raises the
        /// per-judge counter, and counts a critical point only while the robot's run is open and
        /// unbroken. The Miss case is never reached from RobotCombo, which handles misses on its
        /// own.
        /// </summary>
        void RobotScore(uint inCritNoteCount, BubbleNote note, PVPRobotScoreInfo scoreInfo, eNoteJudgeLevel judgeLevel, out uint _critNoteCount, out int _score)
        {
            _critNoteCount = 0;
            ulong score = 0;
            _score = 0;
            uint pScore = 0;
            uint judgeRatio = 0;
            uint comboRatio = getComboRatio(scoreInfo.m_Combo);

            switch (judgeLevel)
            {
                case eNoteJudgeLevel.Miss:
                    scoreInfo.m_Miss++;
                    break;
                case eNoteJudgeLevel.Bad:
                    judgeRatio = badRatio;
                    scoreInfo.m_Bad++;
                    break;
                case eNoteJudgeLevel.Cool:
                    judgeRatio = coolRatio;
                    scoreInfo.m_Cool++;
                    break;
                case eNoteJudgeLevel.Great:
                    judgeRatio = greatRatio;
                    scoreInfo.m_Great++;
                    break;
                case eNoteJudgeLevel.Perfect:
                    judgeRatio = PerfectRatio;
                    scoreInfo.m_Perfect++;
                    break;
            }

            pScore = singlePoint;
            switch (note.Channel)
            {
                case eNoteChannel.Double:
                    pScore = doublePoint;
                    break;
                case eNoteChannel.Long:
                    pScore = longPoint;
                    break;
                case eNoteChannel.Slide:
                    pScore = slidePoint;
                    break;
            }

            if (scoreInfo.m_IsOpenCrit && !scoreInfo.m_IsMissCrit)
            {
                score = ((ulong)comboRatio * pScore * judgeRatio * critNoteRatio) / 1000000;
                inCritNoteCount++;
            }
            else
            {
                score = (comboRatio * pScore * judgeRatio) / 10000;
            }
            _score = (int)score;
            _critNoteCount = inCritNoteCount;
        }

        /// <summary>
        /// Uses the same three send conditions as the player. When a critical run has completed, it
        /// adds the run bonus for the robot's own critical count (BubbleCritNoteScore * count *
        /// BubbleCritRoundRatio / 100) and then resets that count.
        /// </summary>
        void RobotSend(BubbleNote note, bool noteEnd, PVPRobotScoreInfo robotCombo)
        {
            var isSend = false;
            if ((sourceTime - sendNoteTime) > 1f)
            {
                isSend = true;
            }
            else if ((note.NodeNumb + 1) >= totalNote.Count && noteEnd)
            {
                isSend = true;
            }
            else if (currentCritRound != null && currentCritRound.IsEnd)
            {
                isSend = true;
            }

            if (isSend)
            {
                var isCritEnd = currentCritRound != null && currentCritRound.IsEnd;
                uint critNoteCount = isCritEnd ? robotCombo.m_CritNoteCount : 0;
                ulong critScore = 0;
                if (critNoteCount != 0)
                {
                    critScore = (ulong)Config_t_system_config.Singleton.BubbleCritNoteScore * critNoteCount * Config_t_system_config.Singleton.BubbleCritRoundRatio / 100;
                    robotCombo.m_Score += (int)critScore;
                }

                if (isSend)
                {
                    if (isCritEnd)
                    {
                        robotCombo.m_CritNoteCount = 0;
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Counts every chart entry, Rest and Showtime included.
        /// </summary>
        public int GetTotalNoteNum()
        {
            return totalNote.Count;
        }

        /// <summary>
        /// Scratch midpoint for the rank popups of double notes.
        /// </summary>
        private Vector3 tmpPos = Vector3.zero;
        private List<Vector3> loveStartPos = new List<Vector3>();
    }
}
