/*
 * Builds and plays the arrow chart for the audition dance mode. Init turns the music data into
 * beat timings, cycles a difficulty pattern to fill a queue of arrow groups behind one leading
 * wait group, and precomputes the all-Perfect maximum score and, when a boss controller is given,
 * the boss's per-note scores. Update is called per frame with the BGM audio time. It reveals the
 * current group, hides it on a hit or at its hide time, settles its judgement, then dequeues the
 * next group. Results leave only through Messenger broadcasts, the shared DanceLogic result and
 * server sync messages. Init must run before Update, and Stop empties the queues and drops the
 * current group.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using Dance.MusicTool;
using JallaRa;

namespace Dance
{
    /// <summary>
    /// Holds one audition round's chart and scoring state; the combo counter, the running totals
    /// and the robot score table carry over from one group to the next.
    /// </summary>
    public class AuditionArrowsController
    {
        /// <summary>
        /// Groups still waiting to be played, in time order; the head starts as the wait group
        /// added by AddFirstWaitGroup, and Update dequeues one entry each time a group finishes.
        /// </summary>
        Queue<AuditionGroup> groupQueue = new Queue<AuditionGroup>();
        /// <summary>
        /// Every playable group in order, with groupIndex equal to its position here; the wait
        /// group is never added, so counts and index lookups here exclude it.
        /// </summary>
        List<AuditionGroup> totalGroup = new List<AuditionGroup>();

        MusicTool.MusicData musicData;
        AudioSource playSource;
        Config_t_system_config.BubbleComboRatio[] comboRatios;        //连击倍率表

        /// <summary>
        /// Judgement level to score multiplier, filled once in Init; a Miss maps to 0, so a missed
        /// group scores nothing under every score formula here.
        /// </summary>
        Dictionary<eNoteJudgeLevel, uint> judgeLevelRatioDic = new Dictionary<eNoteJudgeLevel, uint>(DanceCommonDefine.NoteJudgeLevelEnumComparer);        //对应判定倍率

        //Boss战使用的数据
        Dictionary<uint, PVPRobotScoreInfo> m_RobotScore = new Dictionary<uint, PVPRobotScoreInfo>();
        /// <summary>
        /// Counts only playable groups, so it matches the number of rounds sent to the server and
        /// set as TotalDanceRound.
        /// </summary>
        public int TotalComboCount
        {
            get
            {
                return totalGroup.Count;
            }
        }

        /// <summary>
        /// The group Update is currently showing or waiting to show; null once the queue has run
        /// dry, which is what lets Update reach its end check.
        /// </summary>
        AuditionGroup currGroup;
        float musicBeginTime;       //谱面起始时间
        float musicEndTime;         //谱面结束时间
        float oneBeatTime;          //一拍时间

        float leadDisplayTime;      //提前显示时间

        StarBossController starBossCtrl;

        /// <summary>
        /// Set by Update once no groups remain and the audio time has reached the chart end or
        /// reads 0.
        /// </summary>
        public bool IsEnd = false;

        /// <summary>
        /// Consecutive Perfect groups for the local player; any other settled judgement resets it
        /// to 0, and it picks both the combo score ratio and the foot effect level.
        /// </summary>
        ushort perfectComboNum = 0;

        /// <summary>
        /// Running sum of the round scores settled so far, broadcast together with totalNoteScore
        /// after each group.
        /// </summary>
        int totalScore = 0;
        /// <summary>
        /// All-Perfect maximum computed once in Init by CalculateNoteTotalScore, used as the
        /// reference the UI shows totalScore against.
        /// </summary>
        int totalNoteScore = 0;

        //死亡模式
        bool isDeath = false;
        //观众模式
        bool isAudience = false;
        //情侣模式
        bool isCoupleDance = false;
        //情侣舞模式控制
        CoupleDanceModeCtrl coupleMode;

        DanceSkill m_danceSkill;

        /// <summary>
        /// Order matters: the timings must exist before CreateGroupData, the judge ratios before
        /// the score precomputations, and the groups before the boss and maximum scores, which
        /// index them.
        /// </summary>
        public void Init(AudioSource _playSource, MusicTool.MusicData _musicData, int difficulty, StarBossController starBossCtrl)
        {
            isAudience = AppInterface.DanceModule.DanceLogic.IsAudience;
            isCoupleDance = AppInterface.DanceModule.DanceLogic.IsCoupleDance;

            //初始化安卓音频设备
            AudioManager.InitAndroidAudio(eDanceGameMode.Audition);
            Item_t_music pDanceMusic = Config_t_music.Singleton.GetConfigById(AppInterface.DanceModule.DanceLogic.DanceMusicID);
            // Death mode picks the harder pattern lists and makes one arrow of each showtime group
            // reversed.
            isDeath = pDanceMusic.f_Death == 1;

            this.starBossCtrl = starBossCtrl;

            playSource = _playSource;

            musicData = _musicData;
            currGroup = null;

            // Chart times are stored in milliseconds and converted to seconds here to compare with
            // the audio clock.
            musicEndTime = (float)musicData.LastBeatTime / 1000;
            // The player's bubble offset setting shifts every group by the same amount, since all
            // display times are built on musicBeginTime.
            musicBeginTime = (float)(musicData.AuFirstBeatTime + ClientData.ClientSetting.Singleton.BubbleOffsetTime) / 1000;
            // Seconds per beat; at 120 BPM this is 0.5 s, so the four-beat lead below is 2 s.
            oneBeatTime = 60f / musicData.BPM;

            leadDisplayTime = 4 * oneBeatTime;

            // Ensures the wait group, which shows four beats before musicBeginTime, does not fall
            // before time 0; at 120 BPM a begin of 1 s becomes 2 + 0.5 = 2.5 s, and the wait group
            // shows at 0.5 s.
            if (musicBeginTime < leadDisplayTime)
            {
                musicBeginTime = leadDisplayTime + oneBeatTime;
            }

            m_danceSkill = new DanceSkill();
            m_danceSkill.Init();

            // GetComboRatio and the combo level loop assume this table is non-empty and ordered by
            // ascending combo threshold.
            comboRatios = Config_t_system_config.Singleton.AuPerfectComboRank;
            // Every judgement a group can end with needs an entry here, since the score formulas
            // index the dictionary directly.
            judgeLevelRatioDic.Add(eNoteJudgeLevel.Miss, 0);
            judgeLevelRatioDic.Add(eNoteJudgeLevel.Bad, Config_t_system_config.Singleton.AuBadRatio);
            judgeLevelRatioDic.Add(eNoteJudgeLevel.Cool, Config_t_system_config.Singleton.AuCoolRatio);
            judgeLevelRatioDic.Add(eNoteJudgeLevel.Great, Config_t_system_config.Singleton.AuCreateRatio);
            judgeLevelRatioDic.Add(eNoteJudgeLevel.Perfect, Config_t_system_config.Singleton.AuPerfectRatio);

            //生成数据
            CreateGroupData(difficulty);            

            // The first entry is always the wait group, because CreateGroupData enqueues it before
            // any playable group.
            if (groupQueue.Count > 0)
            {
                //队列非空，取第一个数据
                currGroup = groupQueue.Dequeue();
            }

            if (starBossCtrl != null)
            {
                InitBossScore();
            }

            //情侣舞初始化
            if (isCoupleDance)
            {
                coupleMode = new CoupleDanceModeCtrl(eDanceGameMode.Audition);
                coupleMode.InitData();
            }

            // Must run after the couple mode object exists, because it hands the level list to
            // coupleMode when couple dance is on.
            CalculateNoteTotalScore();

            //Boss战需要使用到每个音符组的踩踏时间，所以InitBossScore函数必须放在CreateGroupData之后
            AppInterface.DanceModule.DanceLogic.TotalDanceRound = totalGroup.Count;
        }

        /// <summary>
        /// 计算音符总分
        /// </summary>
        private void CalculateNoteTotalScore()
        {
            // Simulates every group being hit Perfect in order, so the combo runs 1, 2, 3 …
            // without a reset, and sums the per-group scores after the dance skill adjustment.
            int perNoteScore = 0;
            int sumNoteScore = 0;
            uint combo = 0;
            byte[] levelList = new byte[totalGroup.Count];
            for (int i = 0, length = totalGroup.Count; i < length; i++)
            {
                perNoteScore = 0;
                // Incremented before scoring, so the first group is scored at combo 1, the same
                // way a live first Perfect is.
                combo++;

                // The ulong product keeps large multipliers from wrapping before the division; for
                // example basic 100, judge ratio 100 and combo ratio 10000 give
                // 100*100*10000/10000 = 10000. The level value minus one selects the basic score,
                // so the first level reads entry 0.
                if (!totalGroup[i].isShowTime)
                {
                    //得分=基础分数X判定分数比例X连击比例(万分比)
                    perNoteScore = (int)((ulong)Config_t_system_config.Singleton.AuLevelScoreBasic[(int)totalGroup[i].levelState - 1]
                        * judgeLevelRatioDic[eNoteJudgeLevel.Perfect] * GetComboRatio(combo) / 10000);
                }
                else
                {
                    //得分=基础分数X判定分数比例X连击比例(万分比)X秀场倍率(百万分比)
                    perNoteScore = (int)((ulong)Config_t_system_config.Singleton.AuLevelScoreBasic[(int)totalGroup[i].levelState - 1]
                        *judgeLevelRatioDic[eNoteJudgeLevel.Perfect] * GetComboRatio(combo) * Config_t_system_config.Singleton.AuShowTimeRatio / 1000000);
                }

                // The dance skill may change the score through the ref parameter, so the maximum
                // includes the same skill bonus that live scoring applies.
                m_danceSkill.ScoreImprove(ref perNoteScore);
                sumNoteScore += perNoteScore;

                // The level values are collected so couple mode can size its total love value over
                // the whole chart.
                levelList[i] = (byte)totalGroup[i].levelState;
            }

            totalNoteScore = sumNoteScore;

            if (isCoupleDance)
            {
                coupleMode.CalculateTotalLoveValue(levelList);
            }
        }

        /// <summary>
        /// 初始化Boss分数
        /// </summary>
        private void InitBossScore()
        {
            // Pre-scores the boss's run using the judgement stored on each boss node, writing the
            // per-node score and the running total back into the node so they can be shown later.
            int perNoteScore = 0;
            int sumNoteScore = 0;
            uint combo = 0;
            for (int i = 0, length = totalGroup.Count; i < length; i++)
            {
                perNoteScore = 0;

                // Boss nodes are read by group index, so ListBossNode needs at least as many
                // entries as totalGroup.
                var bossNode = starBossCtrl.ListBossNode[i];
                if(bossNode.judgeLevel == eNoteJudgeLevel.Perfect)
                {
                    combo++;
                }
                else
                {
                    // Unlike the all-Perfect precomputation, the boss combo resets on any
                    // non-Perfect and then scores with the first combo table ratio.
                    combo = 0;
                }

                // A Miss leaves perNoteScore at 0, so the node stores 0 and a running total equal
                // to the previous node's.
                if(bossNode.judgeLevel != eNoteJudgeLevel.Miss)
                {
                    if (!totalGroup[i].isShowTime)
                    {
                        //得分=基础分数X判定分数比例X狂热Boss加成比例X连击比例(万分比)
                        perNoteScore = (int)((ulong)Config_t_system_config.Singleton.AuLevelScoreBasic[(int)totalGroup[i].levelState - 1]
                            * judgeLevelRatioDic[bossNode.judgeLevel] * GetComboRatio(combo) / 10000);
                    }
                    else
                    {
                        //得分=基础分数X判定分数比例X狂热Boss加成比例X连击比例(万分比)X秀场倍率(百万分比)
                        perNoteScore = (int)((ulong)Config_t_system_config.Singleton.AuLevelScoreBasic[(int)totalGroup[i].levelState - 1]
                            * judgeLevelRatioDic[bossNode.judgeLevel] * GetComboRatio(combo) * Config_t_system_config.Singleton.AuShowTimeRatio / 1000000);
                    }

                    if(bossNode.skillType == eBossSkillType.KuangRe)
                    {
                        // Frenzy scales per ten-thousand: a coefficient of 15000 turns 2000 points
                        // into 3000.
                        perNoteScore = perNoteScore * (int)bossNode.config.f_FrenzyCoefficient / 10000;
                    }

                    // The boss ratio is looked up by dancer count minus one and is also applied
                    // per ten-thousand, after the frenzy bonus.
                    perNoteScore = perNoteScore * starBossCtrl.GetBossScoreRatio(AppInterface.DanceModule.DancerCount - 1) / 10000;

                    sumNoteScore += perNoteScore;
                }

                bossNode.nodeScore = perNoteScore;
                bossNode.totalScore = sumNoteScore;
            }

            //将公式的开始时间，改为Boss释放技能的时间
            for(int i = 0, length = starBossCtrl.ListSkillInfo.Count; i < length; i++)
            {
                // Each skill's start and end are expressed as group indices, turned here into the
                // display time of its first group and the hide time of its last group.
                starBossCtrl.ListSkillInfo[i].releasedTime = totalGroup[starBossCtrl.ListSkillInfo[i].beginIndex].displayTime;

                starBossCtrl.ListSkillInfo[i].closeTime = totalGroup[starBossCtrl.ListSkillInfo[i].endIndex].hideTime;
            }
        }

        /// <summary>
        /// Leaves currGroup null, so a later Update only runs the end check and never reaches the
        /// scoring path that uses m_danceSkill.
        /// </summary>
        public void Stop()
        {
            groupQueue.Clear();
            totalGroup.Clear();
            currGroup = null;

            if(coupleMode != null)
            {
                coupleMode.Destroy();
                coupleMode = null;
            }

            m_danceSkill = null;
        }

        float sourceTime;

        int curComboLevel = 0;      //当前连击感叹号显示等级

        public void Update()
        {
            // All timing below follows the background music clock rather than frame time, so the
            // chart stays aligned with what is heard.
            sourceTime = AudioManager.GetAudioTime(eAudioChannel.BGM);

            if (starBossCtrl != null)
            {
                // The boss controller gets the same audio time every frame, including after the
                // chart has run out.
                starBossCtrl.Update(sourceTime);
            }

            // Each group moves through three phases across frames: not yet shown, shown and
            // waiting for a hit or timeout, then settled and replaced by the next group.
            if (currGroup != null)
            {
                //显示音符组
                if (sourceTime >= currGroup.displayTime)
                {
                    // isShow makes the show broadcast fire once per group even though the display
                    // time test stays true on later frames.
                    if (!currGroup.isShow)
                    {
                        currGroup.isShow = true;

                        // The wait group has no arrows: it is swapped for the first playable group
                        // straight away and only starts the UI, which is then shown on a later
                        // frame.
                        if (currGroup.levelState == AuditionLevelState.Wait)
                        {
                            //播放UI显示的Anim
                            if (groupQueue.Count > 0)
                            {
                                //队列非空，取第一个数据
                                currGroup = groupQueue.Dequeue();
                            }
                            else
                            {
                                //没数据，等待结束
                                currGroup = null;
                            }

                            // The second value is the wait group's own display time,
                            // musicBeginTime minus four beats, so the UI can line up with the
                            // four-beat lead.
                            Messenger<float ,float>.Broadcast("AuditionDisplayUI", leadDisplayTime, musicBeginTime - leadDisplayTime); 
                        }
                        else
                        {
                            // Arrows are sent with the beat length so the UI can pace their
                            // movement to the music.
                            Messenger<AuditionGroup, float>.Broadcast("AuditionDisplayArrows", currGroup, oneBeatTime);
                        }
                    }
                    else
                    {
                        // A group ends either when it is hit or when its hideTime passes, hideTime
                        // being display time plus the four-beat lead plus the widest judge window.
                        if (currGroup.isHitBeat || sourceTime >= currGroup.hideTime)
                        {
                            Messenger.Broadcast("AuditionHideArrows");     

                            if (currGroup.isShowTime)
                            {
                                BeginShowtime(currGroup);
                            }

                            if (starBossCtrl != null)
                            {
                                starBossCtrl.ShowBossScore(currGroup.groupIndex);
                            }

                            // Settled before the queue advances, so CheckHitRoundLevel still sees
                            // this group as currGroup.
                            CheckHitRoundLevel(currGroup);

                            // When this empties the queue, currGroup becomes null and later frames
                            // fall to the end check below.
                            if (groupQueue.Count > 0)
                            {
                                //队列非空，取第一个数据
                                currGroup = groupQueue.Dequeue();
                            }
                            else
                            {
                                //没数据，等待结束
                                currGroup = null;
                            }

                            // A reversed group gets its finish animation started early, with the
                            // time left until it appears, so it plays in step with the progress
                            // bar.
                            if (currGroup != null && currGroup.groupType == AuditionArrowType.reverse)
                            {
                                //提前让动画播放，跟随进度条一起
                                Messenger<float>.Broadcast("AuditionShowFinishMove", currGroup.displayTime - sourceTime);
                            }
                        }
                    }
                }
            }
            else
            {
                //没数据，等待结束
                if (sourceTime >= musicEndTime || sourceTime == 0)
                {
                    // A reading of 0 also ends the round, so a stopped or reset music clock does
                    // not leave the controller waiting.
                    IsEnd = true;
                    Messenger.Broadcast("AuditionHideUI");
                }
            }

            // Runs every frame independent of currGroup, so the showtime timer still ends after
            // the last group has been dequeued.
            if (isShowtime)
            {
                // isSendDisplayUI makes the UI return once per showtime, four beats before it
                // ends.
                if (sourceTime >= showUITime && !isSendDisplayUI)
                {
                    isSendDisplayUI = true;
                    Messenger<float, float>.Broadcast("AuditionDisplayUI", leadDisplayTime, musicBeginTime - leadDisplayTime);
                }

                // QuitShowtime clears isShowtime, so this block stops running until the next
                // showtime group begins.
                if (sourceTime >= showtimeEndTime)
                {
                    QuitShowtime();
                }
            }
        }

        /// <summary>
        /// 检测并结算当前轮次等级
        /// </summary>
        void CheckHitRoundLevel(AuditionGroup group)
        {
            //观众模式不结算
            if (isAudience)
                return;

            //如果当前组是等待段，抛弃
            if (group.levelState == AuditionLevelState.Wait)
                return;

            // The dance skill can rewrite the judgement in place before any counting, so every
            // later step, including the sent rank, uses the changed value.
            m_danceSkill.MissChange(ref group.judgeLevel);
            m_danceSkill.PerfectChange(ref group.judgeLevel);

            // ushort counter; each Perfect adds one and every other judgement drops it to 0 below.
            if (group.judgeLevel == eNoteJudgeLevel.Perfect)
            {
                perfectComboNum++;
            }
            else
            {
                //连击不为perfect，发送miss信息
                if (group.judgeLevel == eNoteJudgeLevel.Miss)
                {
                    // currGroup is still the group passed in here, because Update settles it
                    // before dequeuing the next one.
                    if(!currGroup.isShowTime)    //秀场组miss不算miss
                    {
                        Messenger.Broadcast("AuditionHitMiss");
                    }
                }

                //之前有footeffect，发消息删除
                if (perfectComboNum != 0)
                {
                    // The foot effect is only hidden when a combo was running, since at 0 none is
                    // shown.
                    Messenger<uint>.Broadcast("HideCharacterFootEff", ClientData.ClientPlayer.Singleton.RoleInfo.RoleID);
                }
                perfectComboNum = 0;

                //Bad及以下判定有AC
                if (group.judgeLevel == eNoteJudgeLevel.Bad || group.judgeLevel == eNoteJudgeLevel.Cool)
                {
                    // Result only moves forward: NULL becomes AC on the first Bad or Cool, and a
                    // later Miss can turn NULL or AC into Finish, but Great and Perfect never
                    // change it.
                    if (AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.NULL)
                    {
                        AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.AC;
                    }
                }

                //Miss出现时，不能为AC且不能为NULL，修改为Finish
                if (group.judgeLevel == eNoteJudgeLevel.Miss)
                {
                    if (AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.NULL || AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.AC)
                    {
                        AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.Finish;
                    }
                }
            }

            //显示评判
            Messenger<eNoteJudgeLevel, ushort>.Broadcast("AuditionShowJudgeLevel", group.judgeLevel, perfectComboNum);

            //倍率比
            int roundScore = CalculateCurRoundScore(group);
            // Robot judgements for the same round are settled alongside the player's, so robot
            // state stays in step with the group index.
            GetAllRobotScore(group);
            // The skill bonus is applied after the boss adjustments inside CalculateCurRoundScore,
            // and may see a negative score under the weak-position skill.
            m_danceSkill.ScoreImprove(group.judgeLevel, ref roundScore);

            // The adjusted value is both added to the total and sent, so server and UI agree on
            // the round score.
            totalScore += roundScore;
            // groupIndex plus one is the number of groups settled so far, which is also the
            // 1-based round number sent.
            SendRoundScoreToServer(group, roundScore);

            //刷新UI显示百分比
            Messenger<int>.Broadcast("RefreshDanceProgressRatio", group.groupIndex + 1);
            Messenger<int, int>.Broadcast("BubbleModeScoreChange", totalScore, totalNoteScore);

            //情侣舞模式，计算舞之爱值并更新UI
            if (isCoupleDance && coupleMode.CalculateSelfLoveValue(group.judgeLevel, (byte)group.levelState) != 0)
            {
                Messenger<uint, uint>.Broadcast("RefreshSelfLoveValue", coupleMode.SelfLoveValue, coupleMode.MaxLoveValue);
            }

            //真人舞姿等级
            int comboLevel = 0;
            // Counts the thresholds the combo strictly exceeds; with thresholds 0, 10 and 20, a
            // combo of 15 passes 0 and 10 and stops at 20, giving level 2, while a combo of
            // exactly 10 gives level 1.
            for (int i = 0; i < comboRatios.Length; i++)
            {
                if (perfectComboNum <= comboRatios[i].combo)
                    break;

                comboLevel = i + 1;
            }

            //非情侣舞，感叹号根据连击情况变化的比例控制连击增加的显示特效 
            if (comboLevel != curComboLevel)
            {
                // The foot effect is only broadcast when the level changes, not once per group.
                curComboLevel = comboLevel;
                if (!isCoupleDance)
                {
                    Messenger<uint, byte, Transform>.Broadcast("ShowCharacterFootEff", ClientData.ClientPlayer.Singleton.RoleInfo.RoleID, (byte)comboLevel,
                                                                                    AppInterface.DanceModule.DanceLogic.Player.BoneFoot);
                }
            }
        }

        /// <summary>
        /// 计算当前轮次玩家得分
        /// </summary>
        int CalculateCurRoundScore(AuditionGroup group)
        {
            int roundScore = 0;

            // Uses perfectComboNum after CheckHitRoundLevel has updated it, so a Perfect is scored
            // at its new combo and any other judgement at combo 0, which still maps to the first
            // table ratio.
            if (!group.isShowTime)
            {
                //得分=基础分数X判定分数比例X当前连击比例(万分比)
                roundScore = (int)((ulong)Config_t_system_config.Singleton.AuLevelScoreBasic[(int)group.levelState - 1]
                    * judgeLevelRatioDic[group.judgeLevel] * GetComboRatio(perfectComboNum) / 10000);
            }
            else
            {
                //得分=基础分数X判定分数比例X当前连击比例(万分比)X秀场倍率(百万分比)
                roundScore = (int)((ulong)Config_t_system_config.Singleton.AuLevelScoreBasic[(int)group.levelState - 1]
                    * judgeLevelRatioDic[group.judgeLevel] * GetComboRatio(perfectComboNum)
                    * Config_t_system_config.Singleton.AuShowTimeRatio / 1000000);
            }

            if(starBossCtrl != null)
            {
                // Weak is checked first, so a group under both boss skills gets the
                // per-ten-thousand scaling and never the sign flip; under the weak-position skill
                // a Bad worth 300 becomes -300, while a Perfect keeps its score.
                if (starBossCtrl.IsSufferSkillEffect(group.groupIndex, eBossSkillType.XuRuo))
                {
                    //虚弱时计算得分时与基础分相乘指定万分比
                    roundScore = roundScore * (int)starBossCtrl.GetNodeSkill(group.groupIndex).f_WeakCoefficient / 10000;
                }
                else if(starBossCtrl.IsSufferSkillEffect(group.groupIndex, eBossSkillType.RuoShi) && group.judgeLevel != eNoteJudgeLevel.Perfect)
                {
                    //弱势时，Perfect稳定判定，判定非perfect时，将得分加为负数
                    roundScore *= -1;
                }
            }

            // May be negative under the weak-position boss skill, and the caller adds it to
            // totalScore as it is.
            return roundScore;
        }

        /// <summary>
        /// 发送当前轮次分数到服务器
        /// </summary>
        void SendRoundScoreToServer(AuditionGroup group, int score)
        {
            // PvP rounds go through the PvP room message and also carry the robot scores; every
            // other round uses the regular sync message, which alone carries the boss skill id.
            if (ClientCasualBattle.Singleton.IsPvP())
            {
                GameMsg_C2P_SyncRoundMark msg = new GameMsg_C2P_SyncRoundMark();
                // Rounds are sent 1-based, matching the progress broadcast.
                msg.m_nRound = (ushort)(group.groupIndex + 1);
                msg.m_nMark = score;

                RankMark roundMark = new RankMark();
                roundMark.m_nRank = (byte)group.judgeLevel;
                // The sent rank is the judgement's numeric value shifted up by one.
                roundMark.m_nRank++;
                roundMark.nodeLevel = (byte)group.levelState;
                roundMark.isShowTime = group.isShowTime;

                msg.m_lstRoundRank.Add(roundMark);
                msg.m_strMD5Code = ClientRoom.Singleton.CurrRoomInfo.checkKey;

                ClientRoom.Singleton.SendPVPRoundMark(msg);

                // Robot totals are synced with the same round number and rank list as the player's
                // round.
                ClientCasualBattle.Singleton.SendMsgPVPSyncRobotScore(msg.m_nRound, msg.m_lstRoundRank, m_RobotScore, roundMark.nodeLevel);
            }
            else
            {
                GameMsg_C2S_SyncRoundMark msg = new GameMsg_C2S_SyncRoundMark();
                msg.m_nRound = (ushort)(group.groupIndex + 1);
                msg.m_nMark = score;
                RankMark roundMark = new RankMark();
                roundMark.m_nRank = (byte)group.judgeLevel;
                roundMark.m_nRank++;
                roundMark.nodeLevel = (byte)group.levelState;
                roundMark.isShowTime = group.isShowTime;
                if(starBossCtrl != null)
                {
                    // The boss skill id for this group is sent as a byte.
                    roundMark.skillID = (byte)starBossCtrl.GetNodeSkillID(group.groupIndex);
                }

                msg.m_lstRoundRank.Add(roundMark);
                msg.m_strMD5Code = ClientRoom.Singleton.CurrRoomInfo.checkKey;

                ClientRoom.Singleton.SendMsgSyncRoundMark(msg);
            }             
        }

        /// <summary>
        /// 获取当前连击等级
        /// </summary>
        uint GetComboRatio(uint _combo)
        {
            // Returns the ratio of the last entry whose threshold is at most the combo, or entry
            // 0's ratio when the combo is below every threshold; with thresholds 0, 10, 20 and
            // ratios 10000, 11000, 12000, a combo of 15 yields 11000 and a combo of 20 yields
            // 12000.
            uint ratio = comboRatios[0].ratio;
            for (int i = 0; i < comboRatios.Length; i++)
            {
                // Stops at the first threshold above the combo, which only gives the right entry
                // when thresholds ascend.
                if (_combo < comboRatios[i].combo)
                    break;

                ratio = comboRatios[i].ratio;
            }

            return ratio;
        }

        bool isShowtime;
        float showtimeEndTime;
        float showUITime;
        bool isSendDisplayUI;

        /// <summary>
        /// 开始秀场时间
        /// </summary>
        void BeginShowtime(AuditionGroup _showtimeGroup)
        {
            // Called when a showtime group is settled; Update then watches showUITime and
            // showtimeEndTime every frame.
            isShowtime = true;
            // At 120 BPM a 32-beat showtime shown at 10 s ends at 10 + 0.5 + 16 = 26.5 s.
            showtimeEndTime = _showtimeGroup.displayTime + oneBeatTime + oneBeatTime * _showtimeGroup.beat;
            // Four beats before the end; in that example the UI comes back at 24.5 s.
            showUITime = showtimeEndTime - oneBeatTime * 4;
            isSendDisplayUI = false;

            Messenger.Broadcast("AuditionHideUI");

            // The UI is hidden first, then the dance module is told showtime has begun.
            AppInterface.DanceModule.BeginShowTime();
        }
        /// <summary>
        /// 结束秀场时间
        /// </summary>
        void QuitShowtime()
        {
            // Paired with BeginShowtime; the flag stops Update's per-frame showtime checks.
            isShowtime = false;

            AppInterface.DanceModule.QuitShowTime();
        }

        /// <summary>
        /// 向队列添加首组等待数据
        /// </summary>
        void AddFirstWaitGroup()
        {
            // The wait group only triggers the UI start; it never enters totalGroup, has no arrows
            // and is not scored.
            AuditionGroup waitGroup = new AuditionGroup();
            waitGroup.levelState = AuditionLevelState.Wait;
            waitGroup.beat = 4;
            // Shows four beats before musicBeginTime, which Init keeps at or above one beat after
            // time 0.
            waitGroup.displayTime = musicBeginTime - oneBeatTime * waitGroup.beat;

            groupQueue.Enqueue(waitGroup);
        }

        /// <summary>
        /// 根据难度等级生成基础判定数据
        /// </summary>
        void CreateGroupData(int difficulty)
        {
            //音符开始到结束的时间偏移值
            float musicOffsetTime = (musicData.LastBeatTime - musicData.AuFirstBeatTime) / 1000f;
            // Runs the chosen pattern list in order, over and over, making each entry's count
            // groups of its beat length, and stops when the next normal group would run past the
            // chart span.
            float totalTime = 0;
            float maxJudgeRangeTime = 0;

            List<AuditionDifficultyRound> createList = null;
            // Any difficulty other than 1 or 2 takes the hard list.
            if (isDeath)
            {
                if(difficulty == 1)
                {
                    createList = CreateDeathEasyDifficultyRound();
                }
                else if(difficulty == 2)
                {
                    createList = CreateDeathNormalDifficultyRound();
                }
                else
                {
                    createList = CreateDeathHardDifficultyRound();
                }
            }
            else
            {
                if (difficulty == 1)
                {
                    createList = CreateEasyDifficultyRound();
                }
                else if (difficulty == 2)
                {
                    createList = CreateNormalDifficultyRound();
                }
                else
                {
                    createList = CreateHardDifficultyRound();
                }
            }

            //判定时间段
            float[] judgeRanges = Config_t_system_config.Singleton.AuJudgeRange;

            //向队列中添加首组等待数据
            AddFirstWaitGroup();

            AuditionDifficultyRound pData = null;
            bool isCreateEnd = false;

            // Counts only playable groups, so indices match positions in totalGroup and boss node
            // lists.
            int groupIndex = 0;

            // One pass over the list is a pattern cycle; the while repeats cycles until the span
            // is filled.
            while (!isCreateEnd)
            {
                //不断循环直至拍子全部生成        
                for (int i = 0, length = createList.Count; i < length; i++)
                {
                    if(isCreateEnd) { break; }

                    pData = createList[i];

                    for (int j = 0, jLength = pData.count; j < jLength; j++)
                    {
                        // totalTime is seconds already used from the first beat; a group fits only
                        // if its whole beat length ends within the span, so a 10 s span at 0.5 s
                        // per beat holds two 8-beat groups with 2 s left over.
                        if (totalTime + oneBeatTime * pData.beat > musicOffsetTime)
                        {
                            //已经避开了前面的显示类，现在直接退出
                            if (pData.isShowTime) { continue; }

                            // A normal group that does not fit ends generation even when shorter
                            // groups in the list would still fit.
                            isCreateEnd = true;
                            break;
                        }

                        AuditionGroup group = new AuditionGroup();

                        group.levelState = pData.level;
                        group.beat = pData.beat;
                        group.isShowTime = pData.isShowTime;
                        // The level's numeric value is used as the number of arrows in the group.
                        group.arrowsList = GetRandomArrows((byte)pData.level);

                        //技能是酷首，增加偏移
                        if (starBossCtrl != null && starBossCtrl.IsSufferSkillEffect(groupIndex, eBossSkillType.KuShou))
                        {
                            // groupIndex here is the index this group is about to receive, so the
                            // boss skill lookup refers to this group.
                            float[] kushouRanges = starBossCtrl.GetNodeSkill(groupIndex).KuShouJudgeRangeAu;

                            group.rangeList = new List<NoteJudgeRange>
                            {
                               new NoteJudgeRange(kushouRanges[0], kushouRanges[1], eNoteJudgeLevel.Bad),
                               new NoteJudgeRange(kushouRanges[1], kushouRanges[2], eNoteJudgeLevel.Cool),
                               new NoteJudgeRange(kushouRanges[2], kushouRanges[3], eNoteJudgeLevel.Great),
                               new NoteJudgeRange(kushouRanges[3], kushouRanges[4], eNoteJudgeLevel.Perfect),
                               new NoteJudgeRange(kushouRanges[4], kushouRanges[5], eNoteJudgeLevel.Great),
                               new NoteJudgeRange(kushouRanges[5], kushouRanges[6], eNoteJudgeLevel.Cool),
                               new NoteJudgeRange(kushouRanges[6], kushouRanges[7], eNoteJudgeLevel.Bad)
                            };

                            // Both range arrays hold eight boundaries for the seven windows Bad,
                            // Cool, Great, Perfect, Great, Cool, Bad; the last boundary times the
                            // beat length gives how long the group stays open.
                            maxJudgeRangeTime = kushouRanges[kushouRanges.Length - 1] * oneBeatTime;
                        }
                        else
                        {
                            // Without the boss skill, every group uses the shared judge ranges
                            // from system config.
                            group.rangeList = new List<NoteJudgeRange>
                            {
                               new NoteJudgeRange(judgeRanges[0], judgeRanges[1], eNoteJudgeLevel.Bad),
                               new NoteJudgeRange(judgeRanges[1], judgeRanges[2], eNoteJudgeLevel.Cool),
                               new NoteJudgeRange(judgeRanges[2], judgeRanges[3], eNoteJudgeLevel.Great),
                               new NoteJudgeRange(judgeRanges[3], judgeRanges[4], eNoteJudgeLevel.Perfect),
                               new NoteJudgeRange(judgeRanges[4], judgeRanges[5], eNoteJudgeLevel.Great),
                               new NoteJudgeRange(judgeRanges[5], judgeRanges[6], eNoteJudgeLevel.Cool),
                               new NoteJudgeRange(judgeRanges[6], judgeRanges[7], eNoteJudgeLevel.Bad)
                            };

                            // With a last boundary of 5 at 0.5 s per beat, the group stays open
                            // 2.5 s beyond its four-beat lead.
                            maxJudgeRangeTime = judgeRanges[judgeRanges.Length - 1] * oneBeatTime;
                        }

                        // Groups appear one beat before their slot.
                        group.displayTime = musicBeginTime + totalTime - oneBeatTime;
                        // Clamped at 0 so a slot near the start cannot give a negative display
                        // time.
                        group.displayTime = Mathf.Max(0, group.displayTime);
                        // With begin 2.5 s, totalTime 0 and 0.5 s per beat: display 2.0 s, hide
                        // 2.0 + 2.0 + 2.5 = 6.5 s.
                        group.hideTime = group.displayTime + leadDisplayTime + maxJudgeRangeTime;

                        // Post-increment gives this group the current index and readies the next
                        // one.
                        group.groupIndex = groupIndex++;

                        // The same group object goes into the queue and the list, so flags set
                        // during play, such as judgeLevel, are also seen through totalGroup.
                        groupQueue.Enqueue(group);
                        totalGroup.Add(group);

                        if (group.isShowTime && isDeath)
                        {
                            //秀场死亡模式添加逆向箭头
                            int randomArrow = UnityEngine.Random.Range(0, group.arrowsList.Count);
                            // Range with int bounds excludes the upper bound, so any existing
                            // arrow can be chosen, and the whole group is marked reversed so
                            // Update can start its animation early.
                            group.arrowsList[randomArrow].arrowType = AuditionArrowType.reverse;
                            group.groupType = AuditionArrowType.reverse;
                        }

                        // Advanced only for groups that were created, so a skipped showtime leaves
                        // time for later normal groups.
                        totalTime += oneBeatTime * pData.beat;
                    }                
                }
            }
        }

        /// <summary>
        /// 为秀场动画修正时间，保证动画时间为“最后一个音符点击时间+半小节”
        /// </summary>
        /// <param name="list"></param>
        public void SetShowTimeAnimBeginTime(ref List<DanceBeatAnim> list)
        {
            // Makes the list hold exactly one entry per showtime group, in order, each timed at
            // its group's hideTime.
            int index = 0;

            //找秀场动画，并修改时间
            for (int i = 0; i < totalGroup.Count; i++)
            {
                if (totalGroup[i].isShowTime)
                {
                    // When there are more showtime groups than entries, the previous entry is
                    // cloned to make room.
                    if (index >= list.Count)
                    {
                        list.Add(list[index - 1].Clone());
                    }

                    // The animation time becomes the end of the showtime group's judge window.
                    list[index].DanceTime = totalGroup[i].hideTime;

                    index++;
                }
            }

            // Entries beyond the number of showtime groups are removed.
            if (index < list.Count)
            {
                list.RemoveRange(index, list.Count - index);
            }
        }

        /// <summary>
        /// 生成n个箭头
        /// </summary>
        /// <returns></returns>
        List<AuditionArrows> GetRandomArrows(int num)
        {
            // Each arrow gets an independent random direction; the number equals the level value
            // passed in.
            List<AuditionArrows> list = new List<AuditionArrows>();

            //根据等级创建n个锁定的箭头，对应移动响应方向
            for (int i = 0; i < num; i++)
            {
                AuditionArrows arrows = new AuditionArrows();
                // Range(1, 5) on ints yields 1 to 4, so direction value 0 is never produced.
                arrows.arrowsDir = (AuditionArrowsDirection)(byte)UnityEngine.Random.Range(1, 5);
                list.Add(arrows);
            }

            return list;
        }

        /// <summary>
        /// 普通简单难度生成组
        /// </summary>
        public List<AuditionDifficultyRound> CreateEasyDifficultyRound()
        {
            // Each pattern is four normal entries of three 8-beat groups plus one 32-beat showtime
            // group, 128 beats per cycle; harder lists shift every level up by one.
            List<AuditionDifficultyRound> list = new List<AuditionDifficultyRound>();

            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level1, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level2, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level3, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level4, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level5, 1, 32, true));

            return list;
        }

        /// <summary>
        /// 普通普通难度生成组
        /// </summary>
        public List<AuditionDifficultyRound> CreateNormalDifficultyRound()
        {
            // Same shape as the easy list, starting one level higher.
            List<AuditionDifficultyRound> list = new List<AuditionDifficultyRound>();

            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level2, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level3, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level4, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level5, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level6, 1, 32, true));

            return list;
        }

        /// <summary>
        /// 普通困难难度生成组
        /// </summary>
        public List<AuditionDifficultyRound> CreateHardDifficultyRound()
        {
            List<AuditionDifficultyRound> list = new List<AuditionDifficultyRound>();

            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level3, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level4, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level5, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level6, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level7, 1, 32, true));

            return list;
        }

        /// <summary>
        /// Death简单难度生成组
        /// </summary>
        public List<AuditionDifficultyRound> CreateDeathEasyDifficultyRound()
        {
            // Identical levels to the regular hard list.
            List<AuditionDifficultyRound> list = new List<AuditionDifficultyRound>();

            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level3, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level4, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level5, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level6, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level7, 1, 32, true));

            return list;
        }

        /// <summary>
        /// Death普通难度生成组
        /// </summary>
        public List<AuditionDifficultyRound> CreateDeathNormalDifficultyRound()
        {
            List<AuditionDifficultyRound> list = new List<AuditionDifficultyRound>();

            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level4, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level5, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level6, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level7, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level8, 1, 32, true));

            return list;
        }

        /// <summary>
        /// Death困难难度生成组
        /// </summary>
        public List<AuditionDifficultyRound> CreateDeathHardDifficultyRound()
        {
            List<AuditionDifficultyRound> list = new List<AuditionDifficultyRound>();

            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level5, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level6, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level7, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level8, 3, 8));
            list.Add(new AuditionDifficultyRound(AuditionLevelState.Level9, 1, 32, true));

            return list;
        }


        /// <summary>
        /// Only runs when PvP team info exists; non-robot players in the team are skipped.
        /// </summary>
        void GetAllRobotScore(AuditionGroup group)
        {
            if (ClientCasualBattle.Singleton.m_PvpTeamInfo == null)
                return;
            // Each robot's state lives in m_RobotScore, keyed by role id and created the first
            // time the robot is seen.
            List<CasualBattlePlayerInfo> players = ClientCasualBattle.Singleton.m_PvpTeamInfo.listPlayer;
            for (int i = 0, length = players.Count; i < length; i++)
            {
                if (players[i].m_IsRobot)
                {
                    uint uroleID = players[i].RoleID;
                    if (m_RobotScore.ContainsKey(uroleID) == false)
                    {
                        m_RobotScore.Add(uroleID, new PVPRobotScoreInfo());
                    }
                    m_RobotScore[uroleID].m_NodeNumb = group.groupIndex + 1;
                    // The node number is stored 1-based, while the judgement lookup receives it
                    // minus one, the group's 0-based index.
                    PVPRobotScoreInfo info = ClientCasualBattle.Singleton.GetRobotScoreLevel(uroleID, m_RobotScore[uroleID].m_NodeNumb - 1);
                    RobotCombo(uroleID, group, (eNoteJudgeLevel)info.m_JudgeLevel);
                }
            }
        }

        void RobotCombo(uint roleId, AuditionGroup group, eNoteJudgeLevel judgeLevel)
        {
            // Robot combo follows the player's rule: Perfect adds one and raises the max if
            // needed, anything else resets to 0.
            if (judgeLevel == eNoteJudgeLevel.Perfect)
            {
                m_RobotScore[roleId].m_Combo++;
                if (m_RobotScore[roleId].m_Combo > m_RobotScore[roleId].m_MaxCombo)
                {
                    m_RobotScore[roleId].m_MaxCombo = m_RobotScore[roleId].m_Combo;
                }
            }
            else
            {
                m_RobotScore[roleId].m_Combo = 0;
            }

            // Only the five judgement levels are counted; other values leave every counter
            // unchanged.
            switch (judgeLevel)
            {
                case eNoteJudgeLevel.Miss:
                    m_RobotScore[roleId].m_Miss++;
                    break;
                case eNoteJudgeLevel.Bad:
                    m_RobotScore[roleId].m_Bad++;
                    break;
                case eNoteJudgeLevel.Cool:
                    m_RobotScore[roleId].m_Cool++;
                    break;
                case eNoteJudgeLevel.Great:
                    m_RobotScore[roleId].m_Great++;
                    break;
                case eNoteJudgeLevel.Perfect:
                    m_RobotScore[roleId].m_Perfect++;
                    break;
            }

            RobotScore(group, m_RobotScore[roleId], judgeLevel);
        }

        private void RobotScore(AuditionGroup group, PVPRobotScoreInfo scoreInfo, eNoteJudgeLevel judgeLevel)
        {
            // Uses the same base, judge and combo formula as the player, with the robot's own
            // combo, but without dance skill or boss adjustments.
            int roundScore = 0;
            if (!group.isShowTime)
            {
                roundScore = (int)((ulong)Config_t_system_config.Singleton.AuLevelScoreBasic[(int)group.levelState - 1]
                    * judgeLevelRatioDic[judgeLevel] * GetComboRatio(scoreInfo.m_Combo) / 10000);
            }
            else
            {
                roundScore = (int)((ulong)Config_t_system_config.Singleton.AuLevelScoreBasic[(int)group.levelState - 1]
                    * judgeLevelRatioDic[judgeLevel] * GetComboRatio(scoreInfo.m_Combo)
                    * Config_t_system_config.Singleton.AuShowTimeRatio / 1000000);
            }
            // Adds to the info object held in m_RobotScore, so the total is kept across rounds.
            scoreInfo.m_Score += roundScore;
        }

        /// <summary>
        /// Same count as TotalComboCount: playable groups only, without the wait group.
        /// </summary>
        public int GetTotalNoteNum()
        {
            return totalGroup.Count;
        }      
    }
}
