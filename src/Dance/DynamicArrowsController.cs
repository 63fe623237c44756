/*
 * Runs the timed arrow-group rhythm mode against the BGM clock. Init reads config and song timing,
 * then lays the whole song out as a queue of arrow groups, each with random arrows, judge windows
 * and display and hide times, and works out the best possible score. Update polls the audio time
 * every frame and broadcasts display events as groups come due. A group ends on the
 * DynOneGroupFinished message, or at its hide time for an audience. That group is then scored,
 * reported to the server and to robot tallies, may start showtime, and hands over to the next
 * group. Init must run before Update, and Stop unregisters the listener.
 */
using Common;
using System.Collections.Generic;
using Common.Messenger;
using System;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using static Common.AppInterface;
using ClientData;
using Dance.MusicTool;

namespace Dance
{
    public class DynamicArrowsController
    {
        /// <summary>
        /// Maps each judge level to its score multiplier from system config. Miss maps to 0, so a
        /// missed group adds nothing.
        /// </summary>
        Dictionary<eNoteJudgeLevel, uint> judgeLevelRatioDic = new Dictionary<eNoteJudgeLevel, uint>(DanceCommonDefine.NoteJudgeLevelEnumComparer);
        /// <summary>
        /// For each group type, how many arrows each of the group's four beats holds. The totals
        /// are 4, 6, 8, 10 and 12, so Key6 gives 1+1+2+2 arrows.
        /// </summary>
        Dictionary<eDynamicKeyGroupType, uint[]> dicGroupKey = new Dictionary<eDynamicKeyGroupType, uint[]>(DanceCommonDefine.DynamicKeyGroupEnumComparer);

        /// <summary>
        /// Source of BPM and of the first and last beat times, all in milliseconds.
        /// </summary>
        MusicTool.MusicData musicData;
        AudioSource playSource;

        /// <summary>
        /// Groups still to be played, in play order. OnOneGroupFinish takes them off the front one
        /// at a time.
        /// </summary>
        Queue<DynamicGroup> groupQueue = new Queue<DynamicGroup>();
        /// <summary>
        /// Every group built for the song, in order, so groupIndex equals the list index. It is
        /// kept intact for boss lookups, showtime timing and totals while groupQueue is used up.
        /// </summary>
        List<DynamicGroup> totalGroup = new List<DynamicGroup>();
        /// <summary>
        /// (combo threshold, ratio) pairs parsed in Init. GetComboRatio and the combo level scan in
        /// CalculateScore both read them from first to last and stop early, so they must be in
        /// ascending threshold order.
        /// </summary>
        Config_t_system_config.BubbleComboRatio[] comboRatios;

        /// <summary>
        /// Seconds of audio time at which the first group is shown. Init may move it later to leave
        /// room for the lead-in.
        /// </summary>
        float musicBeginTime;
        float musicEndTime;
        /// <summary>
        /// Audio time at which the first DynDisplayUI goes out. It is leadDisplayTime before the
        /// first group's own display time.
        /// </summary>
        float displayTime;
        /// <summary>
        /// Seconds per beat. At 120 BPM this is 0.5.
        /// </summary>
        float oneBeatTime;
        /// <summary>
        /// Four beats of lead-in shown before the first group.
        /// </summary>
        float leadDisplayTime;

        /// <summary>
        /// Base points per arrow, before judge, combo and showtime ratios are applied.
        /// </summary>
        uint noteBaseScore;
        /// <summary>
        /// Running score of the local player, sent with the maximum in BubbleModeScoreChange.
        /// </summary>
        int nowTotalScore;
        /// <summary>
        /// Group now on screen and waiting to be judged. It is null once the queue is used up.
        /// </summary>
        DynamicGroup curGroup;
        StarBossController starBossCtrl;
        /// <summary>
        /// Set once the audio time passes the last beat. Update never clears it.
        /// </summary>
        public bool IsEnd;
        /// <summary>
        /// Score for an all-Perfect run, worked out once by CalculateNoteTotalScore.
        /// </summary>
        int totalNoteScore;

        /// <summary>
        /// Set from the music config's f_Death flag. It picks the death round tables and is passed
        /// to the UI with each display event.
        /// </summary>
        bool isDeath;
        //完美连击while作为光环的控制参数
        ushort perfectComboNum;

        float offsetTime;//偏移时间

        bool isAudience = false;
        bool isCoupleDance = false;
        MusicTool.CoupleDanceModeCtrl coupleMode;
        /// <summary>
        /// Per-robot combo, judge counts and score, keyed by role ID. In PvP it is sent along with
        /// each round's mark.
        /// </summary>
        Dictionary<uint, PVPRobotScoreInfo> m_RobotScore = new Dictionary<uint, PVPRobotScoreInfo>();
        MusicTool.DanceSkill m_danceSkill;
        /// <summary>
        /// Number of groups in the song, which is also the longest combo possible.
        /// </summary>
        public int TotalComboCount
        {
            get
            {
                return this.totalGroup.Count;
            }
        }
        /// <summary>
        /// BGM time read at the start of each Update. All scheduling in this class compares against
        /// it.
        /// </summary>
        float sourceTime;
        /// <summary>
        /// False until the first lead-in display has been broadcast.
        /// </summary>
        bool isBegin = false;
        bool isShowtime = false;
        /// <summary>
        /// Audio time at which the current showtime ends.
        /// </summary>
        float showtimeEndTime;
        /// <summary>
        /// Last combo level for which the foot effect was broadcast, so the effect is only re-sent
        /// when the level changes.
        /// </summary>
        int curComboLevel;
        /// <summary>
        /// Reads the mode flags, song timing and scoring config, then builds every group. The order
        /// below matters: the ratios, key tables and combo ratios must exist before CreateGroupData
        /// scores the groups. InitBossScore also needs totalGroup filled.
        /// </summary>
        public void Init(AudioSource _playSource, MusicTool.MusicData _musicData, int difficulty, StarBossController starBossCtrl)
        {
            isAudience = Common.AppInterface.DanceModule.DanceLogic.IsAudience;
            isCoupleDance = Common.AppInterface.DanceModule.DanceLogic.IsCoupleDance;

            AudioManager.InitAndroidAudio(eDanceGameMode.Dynamic);

            Item_t_music musicCfg = Config_t_music.Singleton.GetConfigById(Common.AppInterface.DanceModule.DanceLogic.DanceMusicID);
            isDeath = musicCfg.f_Death == 1 ? true : false;

            this.starBossCtrl = starBossCtrl;

            this.playSource = _playSource;
            this.musicData = _musicData;
            // Millisecond beat times become seconds, the same unit as the audio clock.
            this.musicEndTime = this.musicData.LastBeatTime / 1000f;
            this.musicBeginTime = this.musicData.AuFirstBeatTime / 1000f;
            this.oneBeatTime = 60f / musicData.BPM;
            this.leadDisplayTime = oneBeatTime * 4f;

            // If the first beat comes before four beats of lead-in could fit, the start is pushed
            // later. It moves to one beat past the lead-in plus the old offset within a beat,
            // which keeps groups on the beat grid. For example, a start of 0.7 s with 0.5 s beats
            // gives 2 + 0.5 + 0.2 = 2.7 s.
            if (this.musicBeginTime < leadDisplayTime)
            {
                this.musicBeginTime = leadDisplayTime * 1.0f + oneBeatTime + this.musicBeginTime % oneBeatTime;
            }
            // The client bubble offset setting is in milliseconds and is turned into seconds.
            this.offsetTime = CSingleton<ClientData.ClientSetting>.Singleton.BubbleOffsetTime * 0.001f;
            float startOffsetTime = this.musicBeginTime - this.leadDisplayTime + this.offsetTime;
            // A negative offset could make the lead-in start before audio time 0. The offset is
            // raised by the deficit so displayTime becomes exactly 0. For example, start 2.7,
            // lead-in 2 and offset -1 gives -0.3, so the offset becomes -0.7.
            if (startOffsetTime < 0f)
            {
                this.offsetTime -= startOffsetTime;
            }
            this.displayTime = this.musicBeginTime - this.leadDisplayTime + this.offsetTime;

            m_danceSkill = new MusicTool.DanceSkill();
            m_danceSkill.Init();

            judgeLevelRatioDic.Add(eNoteJudgeLevel.Miss, 0);
            judgeLevelRatioDic.Add(eNoteJudgeLevel.Bad, Config_t_system_config.Singleton.DynBadRatio);
            judgeLevelRatioDic.Add(eNoteJudgeLevel.Cool, Config_t_system_config.Singleton.DynCoolRatio);
            judgeLevelRatioDic.Add(eNoteJudgeLevel.Great, Config_t_system_config.Singleton.DynCreateRatio);
            judgeLevelRatioDic.Add(eNoteJudgeLevel.Perfect, Config_t_system_config.Singleton.DynPerfectRatio);
            // System config entry 45 is parsed as the base score per arrow. uint.Parse throws if
            // the value is not a number.
            noteBaseScore = uint.Parse(Config_t_system_config.Singleton.GetConfig(45).f_value);

            dicGroupKey.Add(eDynamicKeyGroupType.Key4, new uint[] { 1, 1, 1, 1 });
            dicGroupKey.Add(eDynamicKeyGroupType.Key6, new uint[] { 1, 1, 2, 2 });
            dicGroupKey.Add(eDynamicKeyGroupType.Key8, new uint[] { 2, 2, 2, 2 });
            dicGroupKey.Add(eDynamicKeyGroupType.Key10, new uint[] { 2, 2, 3, 3 });
            dicGroupKey.Add(eDynamicKeyGroupType.Key12, new uint[] { 3, 3, 3, 3 });

            // System config entry 102 holds pairs separated by '|', each written as "combo,ratio".
            // Each pair becomes one BubbleComboRatio, in the order written.
            string[] ratioStrs = Config_t_system_config.Singleton.GetConfig(102).f_value.Split('|');
            this.comboRatios = new Config_t_system_config.BubbleComboRatio[ratioStrs.Length];
            for (int i = 0; i < ratioStrs.Length; i++)
            {
                string[] strs = ratioStrs[i].Split(',');
                this.comboRatios[i] = new Config_t_system_config.BubbleComboRatio(uint.Parse(strs[0]), uint.Parse(strs[1]));
            }

            CreateGroupData(difficulty);

            // If no group fits the song, curGroup stays null.
            if (groupQueue.Count > 0)
            {
                curGroup = groupQueue.Dequeue();
            }

            // Boss scores can only be worked out after the group list exists, since every boss
            // node is matched to a group by index.
            if (starBossCtrl != null)
            {
                InitBossScore();
            }

            // The dance logic counts one round per group.
            Common.AppInterface.DanceModule.DanceLogic.TotalDanceRound = this.totalGroup.Count;

            Messenger.Broadcast(MessengerEventDef.DynShowUI);
            // Outside audience mode, the end of each group is signalled through this message and
            // handled by OnOneGroupFinish.
            Messenger.AddListener(MessengerEventDef.DynOneGroupFinished, OnOneGroupFinish);

            InputManager.Singleton.Init(DanceMode.Dynamic);
        }

        /// <summary>
        /// Fills the song with groups taken from the difficulty's round table, cycling through the
        /// table until a normal round no longer fits. Then it sets up couple mode and the maximum
        /// score.
        /// </summary>
        void CreateGroupData(int diff)
        {
            // The time available for groups runs from the first to the last beat. Groups are laid
            // end to end inside it.
            float duration = this.musicEndTime - this.musicBeginTime;
            float totalAppearTime = 0;

            List<DynamicDiffRound> roundList = null;

            // Difficulty 1 selects the easy table and 2 the normal table. Any other value selects
            // the hard table.
            if (this.isDeath)
            {
                if (diff == 1)
                {
                    roundList = CreateDeathEasyDifficultyRound();
                }
                else if (diff == 2)
                {
                    roundList = CreateDeathNormalDifficultyRound();
                }
                else
                {
                    roundList = CreateDeathHardDifficultyRound();
                }
            }
            else
            {
                if (diff == 1)
                {
                    roundList = CreateEasyDifficultyRound();
                }
                else if (diff == 2)
                {
                    roundList = CreateNormalDifficultyRound();
                }
                else
                {
                    roundList = CreateHardDifficultyRound();
                }
            }

            // Eight boundaries that form seven judge windows, ordered Bad, Cool, Great, Perfect,
            // Great, Cool, Bad.
            float[] judgeRange = Config_t_system_config.Singleton.DynJudgeRange;

            DynamicDiffRound round = null;
            bool nextRound = false;
            int index = 0;
            // A round that would run past the song is handled by its type. A normal round ends the
            // layout. A showtime round is skipped, and the table is walked again from the start.
            // With 104 beats per pass (6×12+32) and 200 beats available, the first pass ends at
            // 104 and the second normal rounds end at 176. The showtime round (208) is skipped,
            // then two more 12-beat rounds reach 200 and a third stops the layout: 15 groups.
            while (!nextRound)
            {
                for (int i = 0, max = roundList.Count; i < max; i++)
                {
                    if (nextRound)
                    {
                        break;
                    }

                    round = roundList[i];

                    if (totalAppearTime + oneBeatTime * round.BeatCount > duration)
                    {
                        if (!round.isCrazy)
                        {
                            nextRound = true;
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    DynamicGroup dynamicGroup = new DynamicGroup();
                    dynamicGroup.groupType = round.KeyType;
                    dynamicGroup.beat = round.BeatCount;
                    dynamicGroup.isCrazy = round.isCrazy;
                    List<DynamicOneBeatKeys> arrowList = new List<DynamicOneBeatKeys>();
                    DynamicOneBeatKeys[] arrow;
                    // Fills the group's four beats with random arrows using the per-beat counts
                    // for its key type.
                    this.GetRandomArrows(dicGroupKey[dynamicGroup.groupType], out arrow);
                    arrowList.AddRange(arrow);
                    // A showtime group gets a second set of four beats. It holds twice as many
                    // arrows as its key type over the group's longer beat count.
                    if (round.isCrazy)
                    {
                        this.GetRandomArrows(dicGroupKey[dynamicGroup.groupType], out arrow);
                        arrowList.AddRange(arrow);
                    }
                    dynamicGroup.beatKeys = arrowList.ToArray();

                    // Each beat gets its own list of windows built from the same boundaries.
                    for (int j = 0, max2 = dynamicGroup.beatKeys.Length; j < max2; j++)
                    {
                        dynamicGroup.beatKeys[j].rangeList = new List<MusicTool.NoteJudgeRange>();
                        // The boss check uses the group's index, so a boss skill effect widens or
                        // narrows the windows for every beat of that group together.
                        if (starBossCtrl != null && starBossCtrl.IsSufferSkillEffect(index, eBossSkillType.KuShou))
                        {
                            float[] kushouRange = starBossCtrl.GetNodeSkill(index).KuShouJudgeRangeDynamic;
                            dynamicGroup.beatKeys[j].rangeList.Add(new MusicTool.NoteJudgeRange(kushouRange[0], kushouRange[1], eNoteJudgeLevel.Bad));
                            dynamicGroup.beatKeys[j].rangeList.Add(new MusicTool.NoteJudgeRange(kushouRange[1], kushouRange[2], eNoteJudgeLevel.Cool));
                            dynamicGroup.beatKeys[j].rangeList.Add(new MusicTool.NoteJudgeRange(kushouRange[2], kushouRange[3], eNoteJudgeLevel.Great));
                            dynamicGroup.beatKeys[j].rangeList.Add(new MusicTool.NoteJudgeRange(kushouRange[3], kushouRange[4], eNoteJudgeLevel.Perfect));
                            dynamicGroup.beatKeys[j].rangeList.Add(new MusicTool.NoteJudgeRange(kushouRange[4], kushouRange[5], eNoteJudgeLevel.Great));
                            dynamicGroup.beatKeys[j].rangeList.Add(new MusicTool.NoteJudgeRange(kushouRange[5], kushouRange[6], eNoteJudgeLevel.Cool));
                            dynamicGroup.beatKeys[j].rangeList.Add(new MusicTool.NoteJudgeRange(kushouRange[6], kushouRange[7], eNoteJudgeLevel.Bad));
                        }
                        else
                        {
                            dynamicGroup.beatKeys[j].rangeList.Add(new MusicTool.NoteJudgeRange(judgeRange[0], judgeRange[1], eNoteJudgeLevel.Bad));
                            dynamicGroup.beatKeys[j].rangeList.Add(new MusicTool.NoteJudgeRange(judgeRange[1], judgeRange[2], eNoteJudgeLevel.Cool));
                            dynamicGroup.beatKeys[j].rangeList.Add(new MusicTool.NoteJudgeRange(judgeRange[2], judgeRange[3], eNoteJudgeLevel.Great));
                            dynamicGroup.beatKeys[j].rangeList.Add(new MusicTool.NoteJudgeRange(judgeRange[3], judgeRange[4], eNoteJudgeLevel.Perfect));
                            dynamicGroup.beatKeys[j].rangeList.Add(new MusicTool.NoteJudgeRange(judgeRange[4], judgeRange[5], eNoteJudgeLevel.Great));
                            dynamicGroup.beatKeys[j].rangeList.Add(new MusicTool.NoteJudgeRange(judgeRange[5], judgeRange[6], eNoteJudgeLevel.Cool));
                            dynamicGroup.beatKeys[j].rangeList.Add(new MusicTool.NoteJudgeRange(judgeRange[6], judgeRange[7], eNoteJudgeLevel.Bad));
                        }
                    }

                    // Groups follow one another with no gap. Each is shown at the song start plus
                    // the beats used so far, shifted by the player's offset.
                    dynamicGroup.displayTime = this.musicBeginTime + totalAppearTime + offsetTime;
                    // A group is hidden after its full beat count. Audience mode uses this time to
                    // finish it, and showtime runs until it.
                    dynamicGroup.hideTime = dynamicGroup.displayTime + this.oneBeatTime * dynamicGroup.beat;
                    dynamicGroup.groupIndex = index++;
                    this.groupQueue.Enqueue(dynamicGroup);
                    this.totalGroup.Add(dynamicGroup);

                    totalAppearTime += this.oneBeatTime * round.BeatCount;//加上该组的节拍时间 用于判断一个Group是否添加
                }
            }

            // The couple controller must exist before CalculateNoteTotalScore, which passes it the
            // arrow count of every group.
            if (isCoupleDance)
            {
                coupleMode = new MusicTool.CoupleDanceModeCtrl(eDanceGameMode.Dynamic);
                coupleMode.InitData();
            }

            this.CalculateNoteTotalScore();
        }

        /// <summary>
        /// Gives each showtime animation in the list the display time of one showtime group, in
        /// order. Extra groups get clones of the last entry and spare entries are removed, so the
        /// list ends with exactly one entry per showtime group. The list must hold at least one
        /// entry if any showtime group exists, since the first clone reads list[index - 1].
        /// </summary>
        public void SetShowTimeAnimBeginTime(ref List<MusicTool.DanceBeatAnim> list)
        {
            int index = 0;
            for (int i = 0; i < totalGroup.Count; i++)
            {
                if (totalGroup[i].isCrazy == true)
                {
                    if (index >= list.Count)
                    {
                        list.Add(list[index - 1].Clone());
                    }

                    list[index].DanceTime = totalGroup[i].displayTime;
                    index++;
                }
            }

            if (index < list.Count)
            {
                list.RemoveRange(index, list.Count - index);
            }
        }

        /// <summary>
        /// Scores every group as if judged Perfect with an unbroken combo, using the same formula
        /// as CalculateScore. For example, a base of 10, 4 arrows, judge ratio 150 and combo ratio
        /// 200 give 10*4*150*200/10000 = 120. The products are made in long, after casting the base
        /// score, so the uint factors cannot overflow.
        /// </summary>
        void CalculateNoteTotalScore()
        {
            long tempScore = 0;
            int totalScore = 0;
            eNoteJudgeLevel judgeLevel;
            uint combo = 0;
            byte[] nodeArray = new byte[this.totalGroup.Count];
            for (int i = 0; i < this.totalGroup.Count; i++)
            {
                DynamicGroup group = this.totalGroup[i];
                judgeLevel = eNoteJudgeLevel.Perfect;
                // The combo goes up before the ratio is looked up, so the first group uses combo
                // 1. CalculateScore does the same, since it raises perfectComboNum before scoring.
                combo++;
                uint arrowCount = (uint)group.GetKeyCount();
                if (!group.isCrazy)
                {
                    tempScore = (long)this.noteBaseScore * arrowCount * this.judgeLevelRatioDic[judgeLevel] * this.GetComboRatio(combo) / 10000;
                }
                else//爆点分数计算
                {
                    // Showtime groups also multiply by DynCrazyScoreRatio, and the divisor grows
                    // to 1000000 to take the extra scale.
                    tempScore = (long)this.noteBaseScore * arrowCount * this.judgeLevelRatioDic[judgeLevel] * this.GetComboRatio(combo) * Config_t_system_config.Singleton.DynCrazyScoreRatio / 1000000;
                }
                m_danceSkill.ScoreImprove(ref tempScore);
                totalScore += (int)tempScore;
                // Arrow counts are stored as bytes for the couple total. Groups here hold at most
                // 24 arrows.
                nodeArray[i] = (byte)arrowCount;
            }
            this.totalNoteScore = totalScore;
            if (this.isCoupleDance)
            {
                coupleMode.CalculateTotalLoveValue(nodeArray);
            }
        }

        /// <summary>
        /// Works out ahead of time each boss node's score and the running total, from the judge
        /// level and node level the boss controller already holds. It then ties each boss skill's
        /// active span to group times. ListBossNode must have at least as many entries as
        /// totalGroup.
        /// </summary>
        void InitBossScore()
        {
            long tempScore;
            int totalScore = 0;
            //连击Combo次数
            uint combo = 0;
            for (int i = 0, max = this.totalGroup.Count; i < max; i++)
            {
                tempScore = 0;
                BossNode node = this.starBossCtrl.ListBossNode[i];

                // Only Perfect keeps the combo going. Any other level resets it to 0, so the next
                // Perfect uses combo 1.
                if (node.judgeLevel == eNoteJudgeLevel.Perfect)
                {
                    combo++;
                }
                else
                {
                    combo = 0;
                }
                // A Miss node keeps a score of 0 but still records the running total up to that
                // point.
                if (node.judgeLevel != eNoteJudgeLevel.Miss)
                {
                    if (!this.totalGroup[i].isCrazy)
                    {
                        // Uses the node's nodeLevel where the player formula uses the arrow count.
                        tempScore = (long)this.noteBaseScore * node.nodeLevel * this.judgeLevelRatioDic[node.judgeLevel] * this.GetComboRatio(combo) / 10000;
                    }
                    else//爆点分数计算
                    {
                        tempScore = (long)this.noteBaseScore * node.nodeLevel * this.judgeLevelRatioDic[node.judgeLevel] * this.GetComboRatio(combo) * Config_t_system_config.Singleton.DynCrazyScoreRatio / 1000000;
                    }

                    if (node.skillType == eBossSkillType.KuangBao)//没有技能是Default
                    {
                        // For example, a score of 500 with a frenzy coefficient of 12000 becomes
                        // 500*12000/10000 = 600.
                        tempScore = tempScore * node.config.f_FrenzyCoefficient / 10000;
                    }
                    // The boss score ratio is chosen by the number of other dancers, DancerCount -
                    // 1.
                    tempScore = tempScore * this.starBossCtrl.GetBossScoreRatio(Common.AppInterface.DanceModule.DancerCount - 1) / 10000;
                    totalScore += (int)tempScore;
                }
                node.nodeScore = (int)tempScore;
                node.totalScore = totalScore;
            }
            //释放技能加成的节点范围,启动技能的节点值是该节点的displayTime
            for (int i = 0, max = this.starBossCtrl.ListSkillInfo.Count; i < max; i++)
            {
                // A skill runs from the display time of its first group to the hide time of its
                // last. The begin and end indexes must be valid totalGroup indexes.
                this.starBossCtrl.ListSkillInfo[i].releasedTime = this.totalGroup[this.starBossCtrl.ListSkillInfo[i].beginIndex].displayTime;
                this.starBossCtrl.ListSkillInfo[i].closeTime = this.totalGroup[this.starBossCtrl.ListSkillInfo[i].endIndex].hideTime;
            }
        }
        #region Override
        /// <summary>
        /// Called each frame. It turns the BGM time into display events, audience group endings,
        /// boss updates, the end flag and showtime exit.
        /// </summary>
        public void Update()
        {
            this.sourceTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
            if (!this.isBegin)
            {
                // The first event fires at the lead-in time, before the first group's own display
                // time. It does not set isShow, so the group is announced again when its display
                // time arrives.
                if (this.sourceTime >= this.displayTime)
                {
                    this.isBegin = true;
                    Messenger<DynamicGroup, float, bool>.Broadcast(MessengerEventDef.DynDisplayUI, this.curGroup, this.oneBeatTime, isDeath);
                }
            }
            else
            {
                if (this.curGroup != null)
                {
                    if (this.sourceTime >= this.curGroup.displayTime)
                    {
                        if (!this.curGroup.isShow)
                        {
                            this.curGroup.isShow = true;
                            Messenger<DynamicGroup, float, bool>.Broadcast(MessengerEventDef.DynDisplayUI, this.curGroup, this.oneBeatTime, isDeath);
                        }
                    }

                    // An audience has no input to end a group, so the group is finished once its
                    // hide time passes. A group only counts here after it has been shown.
                    if (isAudience)
                    {
                        if (curGroup.isShow && this.sourceTime >= this.curGroup.hideTime)
                        {
                            OnOneGroupFinish();
                        }
                    }
                }
            }
            //Boss判定
            if (this.starBossCtrl != null)
            {
                this.starBossCtrl.Update(this.sourceTime);
            }
            if (this.sourceTime >= this.musicEndTime)
            {
                this.IsEnd = true;
            }

            // Showtime is left on the first frame after the showtime group's hide time.
            if (isShowtime && sourceTime > showtimeEndTime)
            {
                QuitShowtime();
            }
        }

        /// <summary>
        /// Stops input and drops all groups and the skill helper. The listener is removed so no
        /// later finish message reaches a controller in this state.
        /// </summary>
        public void Stop()
        {
            InputManager.Singleton.Stop(DanceMode.Dynamic);

            groupQueue.Clear();
            totalGroup.Clear();
            curGroup = null;

            m_danceSkill = null;

            Messenger.RemoveListener(MessengerEventDef.DynOneGroupFinished, OnOneGroupFinish);
        }

        /// <summary>
        /// Showtime starts when a showtime group finishes and lasts until that group's scheduled
        /// hide time. The end time is displayTime plus its beats, the same value as hideTime.
        /// </summary>
        void BeginShowtime(DynamicGroup _showtimeGroup)
        {
            isShowtime = true;
            showtimeEndTime = _showtimeGroup.displayTime + oneBeatTime * _showtimeGroup.beat;
            Common.AppInterface.DanceModule.BeginShowTime();
        }

        void QuitShowtime()
        {
            isShowtime = false;
            Common.AppInterface.DanceModule.QuitShowTime();
        }
        #endregion
        /// <summary>
        /// Scores the group that just ended, shows its boss score, starts showtime if it was a
        /// showtime group, then moves to the next group. Scoring has to come first because it reads
        /// curGroup before the move.
        /// </summary>
        void OnOneGroupFinish()
        {
            this.CalculateScore();
            //Boss模式
            if (this.starBossCtrl != null)
            {
                this.starBossCtrl.ShowBossScore(this.curGroup.groupIndex);
            }

            if (curGroup != null && curGroup.isCrazy)
            {
                BeginShowtime(curGroup);
            }

            if (this.groupQueue.Count == 0)
            {
                curGroup = null;
            }
            else
            {
                this.curGroup = this.groupQueue.Dequeue();
            }

            // With no groups left the arrow UI is hidden, and Update stops sending display events.
            if (curGroup == null)
            {
                Messenger.Broadcast(MessengerEventDef.DynHideUI);
            }
        }
        /// <summary>
        /// Judges and scores curGroup for the local player. An audience player does nothing here.
        /// The flow is: average beat ratio, skill changes, judge level, combo and result grade,
        /// score, then broadcasts and server sync.
        /// </summary>
        void CalculateScore()
        {
            if (!isAudience)
            {
                uint totalJudgeRatio = 0;
                // The group's ratio is the integer average of its beats' judge ratios. For
                // example, 100, 100, 80 and 60 give 340/4 = 85.
                for (int i = 0, max = this.curGroup.beatKeys.Length; i < max; i++)
                {
                    totalJudgeRatio += this.curGroup.beatKeys[i].JudgeRatio;
                }
                totalJudgeRatio /= (uint)this.curGroup.beatKeys.Length;
                m_danceSkill.MissChange(curGroup, ref totalJudgeRatio);
                m_danceSkill.PerfectChange(curGroup, ref totalJudgeRatio);
                int judgeLevel = 0;
                // The first threshold the average meets gives index i, which becomes level 4 - i,
                // so the range array runs from the best level down. If no threshold is met, the
                // index stays 0 and the result is the same as meeting the first one.
                for (int i = 0, max = Config_t_system_config.Singleton.DynJudgeLevelRange.Length; i < max; i++)
                {
                    if (totalJudgeRatio >= Config_t_system_config.Singleton.DynJudgeLevelRange[i])
                    {
                        judgeLevel = i;
                        break;
                    }
                }
                this.curGroup.judgeLevel = (eNoteJudgeLevel)(4 - judgeLevel);
                if (this.curGroup.judgeLevel == eNoteJudgeLevel.Perfect)
                {
                    this.perfectComboNum++;
                }
                else
                {
                    // The foot effect is hidden only when a Perfect streak is actually broken.
                    if (perfectComboNum != 0)
                    {
                        Messenger<uint>.Broadcast(MessengerEventDef.HideCharacterFootEff, CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID);
                    }
                    this.perfectComboNum = 0;
                    // The result grade only ever goes down. Bad or Cool turns SSS into AC, and
                    // Miss turns SSS or AC into Finish.
                    if (this.curGroup.judgeLevel == eNoteJudgeLevel.Bad || this.curGroup.judgeLevel == eNoteJudgeLevel.Cool)
                    {
                        if (Common.AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.SSS)
                        {
                            Common.AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.AC;
                        }
                    }
                    if (this.curGroup.judgeLevel == eNoteJudgeLevel.Miss)
                    {
                        if (Common.AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.SSS || Common.AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.AC)
                        {
                            Common.AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.Finish;
                        }
                    }
                }

                uint arrowCount = (uint)this.curGroup.GetAllHitKey();
                int combolevelIndex = 0;
                // The combo level is the number of leading thresholds the streak is strictly
                // above. With thresholds 10, 30 and 50, a streak of 31 gives level 2 and a streak
                // of 30 gives level 1. GetComboRatio, by contrast, counts a streak equal to a
                // threshold.
                for (int i = 0; i < this.comboRatios.Length; i++)
                {
                    if (this.perfectComboNum > this.comboRatios[i].combo)
                    {
                        combolevelIndex = i + 1;
                    }
                    else
                    {
                        break;
                    }
                }
                Messenger<eNoteJudgeLevel, ushort, int>.Broadcast(MessengerEventDef.DynShowJudgeLevel, this.curGroup.judgeLevel, perfectComboNum, combolevelIndex);

                // curComboLevel is updated in couple dance too, but the foot effect is only sent
                // outside it.
                if (combolevelIndex != curComboLevel)
                {
                    curComboLevel = combolevelIndex;
                    if (!isCoupleDance)
                    {
                        Messenger<uint, byte, Transform>.Broadcast(MessengerEventDef.ShowCharacterFootEff, CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID, (byte)combolevelIndex, Common.AppInterface.DanceModule.DanceLogic.Player.BoneFoot);
                    }
                }

                long tempScore = 0;
                if (!this.curGroup.isCrazy)
                {
                    // The same formula as CalculateNoteTotalScore, but with the real judge level,
                    // the current Perfect streak as combo and GetAllHitKey as arrow count.
                    tempScore = (long)this.noteBaseScore * arrowCount * this.judgeLevelRatioDic[this.curGroup.judgeLevel] * this.GetComboRatio(this.perfectComboNum) / 10000;
                }
                else//爆点分数计算
                {
                    tempScore = (long)this.noteBaseScore * arrowCount * this.judgeLevelRatioDic[this.curGroup.judgeLevel] * this.GetComboRatio(this.perfectComboNum) * Config_t_system_config.Singleton.DynCrazyScoreRatio / 1000000;
                }
                m_danceSkill.ScoreImprove(this.curGroup.judgeLevel, ref tempScore);

                this.nowTotalScore += (int)tempScore;

                // Robot tallies must be updated before the server sync, because the PvP message
                // sends m_RobotScore for this round.
                GetAllRobotScore(curGroup);
                int scoreTemp = (int)tempScore;
                SendRoundScoreToServer(curGroup, scoreTemp);
                Messenger<int>.Broadcast(MessengerEventDef.RefreshDanceProgressRatio, curGroup.groupIndex);
                Messenger<int, int>.Broadcast(MessengerEventDef.BubbleModeScoreChange, this.nowTotalScore, totalNoteScore);
                if (isCoupleDance)
                {
                    // A love update is broadcast only when the couple controller reports a
                    // positive change for this group.
                    if (coupleMode.CalculateSelfLoveValue(curGroup.judgeLevel, (byte)arrowCount) > 0)
                    {
                        Messenger<uint, uint>.Broadcast(MessengerEventDef.RefreshSelfLoveValue, coupleMode.SelfLoveValue, coupleMode.MaxLoveValue);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the ratio of the last threshold the combo reaches, and the first ratio if it
        /// reaches none. With pairs (10,100), (30,150) and (50,200), combo 5 gives 100, 35 gives
        /// 150 and 50 gives 200. It needs at least one pair, since it reads comboRatios[0].
        /// </summary>
        uint GetComboRatio(uint _combo)
        {
            uint ratio = this.comboRatios[0].ratio;
            for (int i = 0; i < this.comboRatios.Length; i++)
            {
                if (_combo < this.comboRatios[i].combo)
                    break;
                else
                {
                    ratio = this.comboRatios[i].ratio;
                }
            }
            return ratio;
        }

        void SendRoundScoreToServer(DynamicGroup group, int score)
        {
            // PvP and other modes use different message types. Only the PvP path also syncs robot
            // scores, and only the other path carries a boss skill ID.
            if (CSingleton<ClientCasualBattle>.Singleton.IsPvP())
            {
                GameMsg_C2P_SyncRoundMark msgSyncRoundMark = new GameMsg_C2P_SyncRoundMark();
                // Rounds are sent 1-based, so groupIndex 0 is round 1.
                msgSyncRoundMark.m_nRound = (ushort)(group.groupIndex + 1);
                msgSyncRoundMark.m_nMark = score;
                RankMark mark = new RankMark();
                mark.m_nRank = (byte)group.judgeLevel;
                // The rank sent is the judge level's enum value plus one.
                mark.m_nRank++;
                mark.nodeLevel = (byte)group.GetAllHitKey();
                mark.isShowTime = group.isCrazy;
                msgSyncRoundMark.m_lstRoundRank.Add(mark);

                msgSyncRoundMark.m_strMD5Code = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.checkKey;
                CSingleton<ClientRoom>.Singleton.SendPVPRoundMark(msgSyncRoundMark);
                CSingleton<ClientCasualBattle>.Singleton.SendMsgPVPSyncRobotScore(msgSyncRoundMark.m_nRound, msgSyncRoundMark.m_lstRoundRank, m_RobotScore, mark.nodeLevel);
            }
            else
            {
                GameMsg_C2S_SyncRoundMark msgSyncRoundMark = new GameMsg_C2S_SyncRoundMark();
                msgSyncRoundMark.m_nRound = (ushort)(group.groupIndex + 1);
                msgSyncRoundMark.m_nMark = score;
                RankMark mark = new RankMark();
                mark.m_nRank = (byte)group.judgeLevel;
                mark.m_nRank++;
                mark.nodeLevel = (byte)group.GetAllHitKey();
                mark.isShowTime = group.isCrazy;
                if (this.starBossCtrl != null)
                {
                    mark.skillID = (byte)(this.starBossCtrl.GetNodeSkillID(group.groupIndex));
                }
                msgSyncRoundMark.m_lstRoundRank.Add(mark);

                msgSyncRoundMark.m_strMD5Code = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.checkKey;
                CSingleton<ClientRoom>.Singleton.SendMsgSyncRoundMark(msgSyncRoundMark);
            }
        }
        /// <summary>
        /// Builds one beat entry per value in num. Beat i takes the arrow count num[nums[i]], so
        /// the sequence from CommonFunc.GetRandomSequence decides which beat gets which count. Each
        /// arrow's direction is random.
        /// </summary>
        void GetRandomArrows(uint[] num, out DynamicOneBeatKeys[] arrow)
        {
            arrow = new DynamicOneBeatKeys[num.Length];
            int[] nums = CommonFunc.GetRandomSequence(num.Length);
            for (int i = 0; i < arrow.Length; i++)
            {
                arrow[i] = new DynamicOneBeatKeys();
                arrow[i].arrows = new DynamicArrows[num[nums[i]]];
                for (int j = 0; j < num[nums[i]]; j++)
                {
                    arrow[i].arrows[j] = new DynamicArrows();
                    // Unity's integer Random.Range excludes its maximum, hence the + 1 to include
                    // Right. This relies on Up through Right being one unbroken run of enum
                    // values.
                    arrow[i].arrows[j].ArrowDir = (eDynamicArrowDir)UnityEngine.Random.Range((int)eDynamicArrowDir.Up, ((int)eDynamicArrowDir.Right) + 1);
                }
            }
        }

        /// <summary>
        /// Each table holds six 12-beat normal rounds followed by one 32-beat showtime round.
        /// CreateGroupData cycles through the table until the song is full.
        /// </summary>
        public List<DynamicDiffRound> CreateEasyDifficultyRound()
        {
            List<DynamicDiffRound> diffList = new List<DynamicDiffRound>();
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key4, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key4, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key4, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key4, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key4, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key4, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key4, 32, true));

            return diffList;
        }

        public List<DynamicDiffRound> CreateNormalDifficultyRound()
        {
            List<DynamicDiffRound> diffList = new List<DynamicDiffRound>();
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key4, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key4, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key4, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key6, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key6, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key6, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key6, 32, true));

            return diffList;
        }

        public List<DynamicDiffRound> CreateHardDifficultyRound()
        {
            List<DynamicDiffRound> diffList = new List<DynamicDiffRound>();
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key6, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key6, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key6, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key8, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key8, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key8, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key8, 32, true));

            return diffList;
        }

        /// <summary>
        /// The death tables follow the same pattern one step harder. Death easy matches normal,
        /// death normal matches hard, and death hard moves to Key8 and Key10.
        /// </summary>
        public List<DynamicDiffRound> CreateDeathEasyDifficultyRound()
        {
            List<DynamicDiffRound> diffList = new List<DynamicDiffRound>();
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key4, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key4, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key4, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key6, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key6, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key6, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key6, 32, true));

            return diffList;
        }

        public List<DynamicDiffRound> CreateDeathNormalDifficultyRound()
        {
            List<DynamicDiffRound> diffList = new List<DynamicDiffRound>();
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key6, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key6, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key6, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key8, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key8, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key8, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key8, 32, true));

            return diffList;
        }

        public List<DynamicDiffRound> CreateDeathHardDifficultyRound()
        {
            List<DynamicDiffRound> diffList = new List<DynamicDiffRound>();
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key8, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key8, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key8, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key10, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key10, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key10, 12, false));
            diffList.Add(new DynamicDiffRound(eDynamicKeyGroupType.Key10, 32, true));

            return diffList;
        }
        //	给AI统计分数
        void GetAllRobotScore(DynamicGroup group)
        {
            // Robot tallies are kept only when a PvP team is present. Each robot's judge level for
            // this node comes from the battle data, indexed by groupIndex.
            if (CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo != null)
            {
                List<CasualBattlePlayerInfo> players = CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo.listPlayer;
                for (int i = 0, max = players.Count; i < max; ++i)
                {
                    if (players[i].m_IsRobot == true)
                    {
                        uint roleid = players[i].RoleID;
                        if (!m_RobotScore.ContainsKey(roleid))
                        {
                            // A robot gets an entry the first time it is seen, so the counters
                            // start from the defaults of PVPRobotScoreInfo.
                            m_RobotScore.Add(roleid, new PVPRobotScoreInfo());
                        }
                        m_RobotScore[roleid].m_NodeNumb = group.groupIndex + 1;
                        PVPRobotScoreInfo scoreInfo = CSingleton<ClientCasualBattle>.Singleton.GetRobotScoreLevel(roleid, m_RobotScore[roleid].m_NodeNumb - 1);
                        RobotCombo(roleid, group, (eNoteJudgeLevel)scoreInfo.m_JudgeLevel);
                    }
                }
            }
        }

        void RobotCombo(uint roleId, DynamicGroup group, eNoteJudgeLevel judgeLevel)
        {
            // The robot's combo follows the robot's own judge level, as do the counters and
            // score.
            if (judgeLevel == eNoteJudgeLevel.Perfect)
            {
                m_RobotScore[roleId].m_Combo++;
                // The robot's best streak is kept alongside its current one.
                if (m_RobotScore[roleId].m_Combo > m_RobotScore[roleId].m_MaxCombo)
                {
                    m_RobotScore[roleId].m_MaxCombo = m_RobotScore[roleId].m_Combo;
                }
            }
            else
            {
                m_RobotScore[roleId].m_Combo = 0;
            }
            switch (judgeLevel)
            {
                case eNoteJudgeLevel.Miss:
                    {
                        m_RobotScore[roleId].m_Miss++;
                        break;
                    }
                case eNoteJudgeLevel.Bad:
                    {
                        m_RobotScore[roleId].m_Bad++;
                        break;
                    }
                case eNoteJudgeLevel.Cool:
                    {
                        m_RobotScore[roleId].m_Cool++;
                        break;
                    }
                case eNoteJudgeLevel.Great:
                    {
                        m_RobotScore[roleId].m_Great++;
                        break;
                    }
                case eNoteJudgeLevel.Perfect:
                    {
                        m_RobotScore[roleId].m_Perfect++;
                        break;
                    }
            }
            RobotScore(m_RobotScore[roleId], judgeLevel);
        }

        /// <summary>
        /// Scores one robot's node with the player formula, using the robot's own combo. It reads
        /// curGroup, which is the group CalculateScore passed to GetAllRobotScore.
        /// </summary>
        void RobotScore(PVPRobotScoreInfo scoreInfo, eNoteJudgeLevel judgeLevel)
        {
            long tempScore = 0;
            uint NodeLevel = (uint)curGroup.GetAllHitKey();
            if (!curGroup.isCrazy)
            {
                tempScore = (long)noteBaseScore * NodeLevel * judgeLevelRatioDic[judgeLevel] * GetComboRatio(scoreInfo.m_Combo) / 10000;
            }
            else
            {
                tempScore = (long)noteBaseScore * NodeLevel * judgeLevelRatioDic[judgeLevel] * GetComboRatio(scoreInfo.m_Combo) * Config_t_system_config.Singleton.DynCrazyScoreRatio / 1000000;
            }
            scoreInfo.m_Score += (int)tempScore;
        }

        /// <summary>
        /// Counts groups, not single arrows, and gives the same value as TotalComboCount.
        /// </summary>
        public int GetTotalNoteNum()
        {
            return totalGroup.Count;
        }
    }
}
