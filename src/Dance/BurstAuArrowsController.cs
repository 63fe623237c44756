/*
 * Drives one BurstAu round. Init turns the music data and a difficulty's round table into a timed
 * queue of arrow groups, led by a wait group, and precomputes the best possible note score. Update
 * is polled every frame with the BGM audio time. It shows the current group once its display time
 * passes, and when the group is hit or its hide time passes it scores the group, reports it to the
 * server and dequeues the next one. Scoring shares the perfect-combo counter, combo table and
 * judge ratios set in Init, and showtime state set by BeginShowtime is checked each frame until it
 * expires.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using JallaRa.Network;
using JallaRa.Network.Utility;
using Modules;
using Modules.UI;
using JallaRa;
using Dance.MusicTool;

namespace Dance
{
    /// <summary>
    /// 爆裂Au模式箭头控制器
    /// </summary>
    public class BurstAuArrowsController
    {
        #region prop and cst

        /// <summary>
        /// 游戏总分组数量
        /// </summary>
        public int TotalComboCount { get { return totalGroup.Count; } }

        #endregion

        /// <summary>
        /// 音乐数据
        /// </summary>
        private MusicData musicData;

        /// <summary>
        /// 游戏播放音乐源
        /// </summary>
        private AudioSource playSource;

        /// <summary>
        /// 从配置表里面读取的，玩家个人combo对应的比例分
        /// </summary>
        private Config_t_system_config.BubbleComboRatio[] comboRatios;

        /// <summary>
        /// 等待出现的分组数据队列
        /// </summary>
        private Queue<BurstAuGroup> groupQueue = new Queue<BurstAuGroup>(); 

        /// <summary>
        /// 将要出现的分组数据
        /// </summary>
        private BurstAuGroup currGroup = null;

        /// <summary>
        /// 音频开始播放时间
        /// </summary>
        private float musicBeginTime;

        /// <summary>
        /// 音频结束播放时间，由最后的节拍算出来
        /// </summary>
        private float musicEndTime;

        /// <summary>
        /// 一拍的时长
        /// </summary>
        private float oneBeatTime;

        /// <summary>
        /// 超前显示时间(预留出动画播完的时间)
        /// </summary>
        private float leadDisplayTime;

        /// <summary>
        /// 明星Boss控制器
        /// </summary>
        private StarBossController starBossCtrl;

        /// <summary>
        /// 游戏是否已经结束
        /// </summary>
        public bool IsEnd;

        /// <summary>
        /// combo数
        /// </summary>
        private ushort perfectComboNum = 0;

        /// <summary>
        /// 当前游戏总分数
        /// </summary>
        private int totalScore = 0;

        /// <summary>
        /// 当前游戏箭头总分
        /// </summary>
        private int totalNoteScore = 0;

        /// <summary>
        /// 各判定级别对应的分数比例，从配置表读取
        /// </summary>
        private Dictionary<eNoteJudgeLevel, uint> judgeLevelRatioDic = new Dictionary<eNoteJudgeLevel, uint>(DanceCommonDefine.NoteJudgeLevelEnumComparer);

        /// <summary>
        /// 是否死亡模式
        /// </summary>
        private bool isDeath;

        /// <summary>
        /// 是否旁观者
        /// </summary>
        private bool isAudience;

        /// <summary>
        /// 是否双人对舞
        /// </summary>
        private bool isCoupleDance;

        /// <summary>
        /// 爱心对舞控制器
        /// </summary>
        private CoupleDanceModeCtrl coupleMode = null;

        /// <summary>
        /// 爆裂Au 模式中，组里面的普通按键的分数
        /// </summary>
        private uint normalKeyScore;

        /// <summary>
        /// 爆裂Au 模式中，组里面的反向键的分数
        /// </summary>
        private uint reverseKeyScore;

        /// <summary>
        /// 爆裂Au 模式中，组里面的双押键的分数
        /// </summary>
        private uint doubleKeyScore;

        /// <summary>
        /// Showtime 期间的分数倍率
        /// </summary>
        private uint showtimeRatio;

        /// <summary>
        /// 服务器数据源的时间
        /// </summary>
        private float sourceTime;

        /// <summary>
        /// 当前combo等级
        /// </summary>
        private int curComboLevel;

        /// <summary>
        /// 所有组的列表
        /// </summary>
        private List<BurstAuGroup> totalGroup = new List<BurstAuGroup>();

        /// <summary>
        /// 是否为showtime
        /// </summary>
        private bool isShowtime;

        /// <summary>
        /// showtime播放结束时间
        /// </summary>
        private float showtimeEndTime;

        /// <summary>
        /// showtime开始显示ui时间
        /// </summary>
        private float showUITime;

        /// <summary>
        /// showtime是否已经发送显示ui消息
        /// </summary>
        private bool isSendDisplayUI;

        /// <summary>
        /// 舞技
        /// </summary>
        private DanceSkill m_danceSkill = null;

        #region Init & Destroy

        /// <summary>
        /// 初始化运行时数据
        /// </summary>
        /// <param name="_playSource">游戏播放音频源</param>
        /// <param name="_musicData">游戏音乐数据</param>
        /// <param name="difficulty">游戏难度</param>
        /// <param name="reverseKey">反向按键数量</param>
        public void Init(AudioSource _playSource, MusicData _musicData, int difficulty, int reverseKey, StarBossController starBossCtrl)
        {
            // Audience and couple flags are read once here, and later scoring, reporting and
            // couple-mode branches use these cached values.
            isAudience = AppInterface.DanceModule.DanceLogic.IsAudience;
            isCoupleDance = AppInterface.DanceModule.DanceLogic.IsCoupleDance;

            AudioManager.InitAndroidAudio(eDanceGameMode.Audition);

            var cfg = Config_t_music.Singleton.GetConfigById(AppInterface.DanceModule.DanceLogic.DanceMusicID);
            isDeath = cfg.f_Death == 1;

            this.starBossCtrl = starBossCtrl;
            playSource = _playSource;
            musicData = _musicData;
            currGroup = null;

            // Beat times are divided by 1000 to put them on the same scale as the audio clock, and
            // the client bubble offset shifts where the first group starts.
            musicEndTime = musicData.LastBeatTime / 1000f;
            musicBeginTime = (musicData.AuFirstBeatTime + CSingleton<ClientSetting>.Singleton.BubbleOffsetTime) / 1000f;
            // BPM gives seconds per beat, and groups are shown four beats early; BPM 120 gives
            // oneBeatTime 0.5 s and leadDisplayTime 2 s.
            oneBeatTime = 60f / musicData.BPM;
            leadDisplayTime = oneBeatTime * 4f;
            // If the first group would start inside the lead window, the start is pushed one beat
            // past it so the wait group, placed four beats before musicBeginTime, never gets a
            // negative time: with the numbers above a start of 1.5 s becomes 2.5 s and the wait
            // group shows at 0.5 s.
            if (musicBeginTime < leadDisplayTime)
            {
                musicBeginTime = leadDisplayTime + oneBeatTime;
            }

            // The skill object must exist before CalculateNoteTotalScore, which passes every round
            // through it.
            m_danceSkill = new DanceSkill();
            m_danceSkill.Init();

            // The combo table needs at least one entry, because GetComboRatio reads its first
            // element unconditionally.
            comboRatios = Config_t_system_config.Singleton.BurstAuPerfectComboRank;
            normalKeyScore = Config_t_system_config.Singleton.BurstAuNormalScore;
            reverseKeyScore = Config_t_system_config.Singleton.BurstAuReverseScore;
            doubleKeyScore = Config_t_system_config.Singleton.BurstAuDoubleScore;
            showtimeRatio = Config_t_system_config.Singleton.BurstAuShowTimeRatio;

            // These ratios must be filled before any score is computed, and a Miss is worth 0. The
            // dictionary is never cleared, so Init is meant to run once per instance; adding the
            // same keys again throws.
            judgeLevelRatioDic.Add(eNoteJudgeLevel.Miss, 0);
            judgeLevelRatioDic.Add(eNoteJudgeLevel.Bad, Config_t_system_config.Singleton.BurstAuBadRatio);
            judgeLevelRatioDic.Add(eNoteJudgeLevel.Cool, Config_t_system_config.Singleton.BurstAuCoolRatio);
            judgeLevelRatioDic.Add(eNoteJudgeLevel.Great, Config_t_system_config.Singleton.BurstAuCreateRatio);
            judgeLevelRatioDic.Add(eNoteJudgeLevel.Perfect, Config_t_system_config.Singleton.BurstAuPerfectRatio);

            // Fills groupQueue and totalGroup; the first group dequeued is the wait group that
            // CreateGroupData queues first.
            CreateGroupData(difficulty, reverseKey);

            if (groupQueue.Count > 0)
            {
                currGroup = groupQueue.Dequeue();
            }

            if (starBossCtrl != null)
            {
                InitBossScore();
            }

            if (isCoupleDance)
            {
                coupleMode = new CoupleDanceModeCtrl(eDanceGameMode.BurstAu);
                coupleMode.InitData();
            }

            // Runs last because the maximum score needs every group, the judge ratios and the
            // skill.
            CalculateNoteTotalScore();

            // totalGroup holds only playable groups, so the wait group is not counted as a round.
            AppInterface.DanceModule.DanceLogic.TotalDanceRound = totalGroup.Count;
        }

        /// <summary>
        /// 计算箭头总分
        /// </summary>
        private void CalculateNoteTotalScore()
        {
            // Computes the score of hitting every group Perfect in an unbroken streak: combo rises
            // by one per group, so the first group is scored with combo 1, the second with 2, and
            // so on.
            int _round = 0, _nScore = 0;
            uint combo = 0;
            byte[] levelArr = new byte[totalGroup.Count];
            for (int i = 0, max = totalGroup.Count; i < max; i++)
            {
                 _round = 0;
                combo++;
                // The level value doubles as the number of keys in the group, the same value
                // GetRandomArrows uses as its arrow count.
                ulong _level = (byte)totalGroup[i].levelState;
                ulong _reverse = (ulong)totalGroup[i].reverseKeyCount;
                // Normal groups score each non-reversed key at the normal amount. Example with
                // normalKeyScore 100, reverseKeyScore 150, level 5, 2 reversed, Perfect ratio 100
                // and combo ratio 100: (3*100 + 2*150) * 100 * 100 / 10000 = 600.
                if (!totalGroup[i].isShowTime)
                {
                    _round = (int)(((_level - _reverse) * normalKeyScore + _reverse * reverseKeyScore)
                       * judgeLevelRatioDic[eNoteJudgeLevel.Perfect] * GetComboRatio(combo) / 10000);
                }
                else
                {
                    // Showtime groups carry a double key made by GetRandomArrows, so one key moves
                    // from the normal count to the double score, and the extra showtime ratio is a
                    // third factor, which is why the divisor grows from 10000 to 1000000.
                    _round = (int)(((_level - _reverse - 1) * normalKeyScore + _reverse * reverseKeyScore + doubleKeyScore)
                            * judgeLevelRatioDic[eNoteJudgeLevel.Perfect] * GetComboRatio(combo) * showtimeRatio / 1000000);
                }

                // Each round passes through the skill bonus before being summed, as real rounds do
                // in CheckHitRoundLevel, though through a different overload.
                m_danceSkill.ScoreImprove(ref _round);
                _nScore += _round;
                levelArr[i] = (byte)totalGroup[i].levelState;
            }

            totalNoteScore = _nScore;

            // Couple mode receives every group's level to compute the total love value.
            if (isCoupleDance)
            {
                coupleMode.CalculateTotalLoveValue(levelArr);
            }
        }

        /// <summary>
        /// 初始化明星Boss分数
        /// </summary>
        private void InitBossScore()
        {
            
        }

        /// <summary>
        /// 销毁游戏数据
        /// </summary>
        public void Stop()
        {
            // Empties both group collections and releases the couple-mode controller through its
            // own Destroy; after this Update finds no current group.
            groupQueue.Clear();
			totalGroup.Clear();
            currGroup = null;

            if (coupleMode != null)
            {
                coupleMode.Destroy();
                coupleMode = null;
            }

            m_danceSkill = null;
        }

        #endregion

        /// <summary>
        /// 每帧刷新
        /// </summary>
        public void Update()
        {
            // Display, hiding, end detection and showtime timing below are all compared with this
            // BGM clock value.
            sourceTime = AudioManager.GetAudioTime(eAudioChannel.BGM);

            if (starBossCtrl != null)
            {
                starBossCtrl.Update(sourceTime);
            }

            // A group passes through two states: the first frame the clock reaches displayTime it
            // is marked shown, and on a later frame it is closed once it is hit or the clock
            // reaches hideTime.
            if (currGroup != null)
            {
                if (sourceTime >= currGroup.displayTime)
                {
                    if (!currGroup.isShow)
                    {
                        currGroup.isShow = true;
                        // The wait group is never played: it is replaced at once by the first real
                        // group and only triggers the gameplay UI, passing the lead window and
                        // musicBeginTime minus that window.
                        if (currGroup.levelState == AuditionLevelState.Wait)
                        {
                            if (groupQueue.Count > 0)
                            {
                                currGroup = groupQueue.Dequeue();
                            }
                            else
                            {
                                currGroup = null;
                            }

                            Messenger<float, float>.Broadcast(MessengerEventDef.AuditionDisplayUI, leadDisplayTime, musicBeginTime - leadDisplayTime);
                        }
                        else
                        {
                            // Playable groups go to the UI together with the beat length.
                            Messenger<BurstAuGroup, float>.Broadcast(MessengerEventDef.BurstAuDisplayArrows, currGroup, oneBeatTime);
                        }
                    }
                    else if (currGroup.isHitBeat || sourceTime >= currGroup.hideTime)
                    {
                        // The closing steps run before currGroup is replaced, because showtime,
                        // boss score and scoring all read the closing group.
                        Messenger.Broadcast(MessengerEventDef.AuditionHideArrows);

                        if (currGroup.isShowTime)
                        {
                            BeginShowtime(currGroup);
                        }

                        if (starBossCtrl != null)
                        {
                            starBossCtrl.ShowBossScore(currGroup.groupIndex);
                        }

                        CheckHitRoundLevel(currGroup);

                        // The old reverse count is kept so the reverse warning fires only when
                        // reversed keys follow a group without any.
                        int preReverseKey = currGroup.reverseKeyCount;

                        if (groupQueue.Count > 0)
                        {
                            currGroup = groupQueue.Dequeue();
                        }
                        else
                        {
                            currGroup = null;
                        }

                        if (currGroup != null)
                        {
                            // Warnings carry the time left until the next group is displayed, and
                            // a reverse warning takes precedence over a double-key warning.
                            if (currGroup.reverseKeyCount != 0 && preReverseKey == 0)
                            {
                                Messenger<float>.Broadcast(MessengerEventDef.BurstReverseKeyWarning, currGroup.displayTime - sourceTime);
                            }
                            else if (currGroup.isShowTime)
                            {
                                Messenger<float>.Broadcast(MessengerEventDef.BurstDoubleKeyWarning, currGroup.displayTime - sourceTime);
                            }
                        }
                    }
                }
            }
            else
            {
                // With no group left, the game ends once the clock reaches the last beat or reads
                // exactly 0.
                if (sourceTime >= musicEndTime || sourceTime == 0)
                {
                    IsEnd = true;
                    Messenger.Broadcast(MessengerEventDef.AuditionHideUI);
                }
            }

            // Showtime runs beside the group queue: the UI is redisplayed once, four beats before
            // showtime ends, and showtime is left when its end time passes.
            if (isShowtime)
            {
                if (sourceTime >= showUITime && !isSendDisplayUI)
                {
                    isSendDisplayUI = true;
                    Messenger<float, float>.Broadcast(MessengerEventDef.AuditionDisplayUI, leadDisplayTime, musicBeginTime - leadDisplayTime);
                }

                if (sourceTime >= showtimeEndTime)
                {
                    QuitShowtime();
                }
            }
        }

        #region 检测游戏状态

        /// <summary>
        /// 检查是否达成等级，并且, 并且回传到服务器
        /// </summary>
        /// <param name="group"></param>
        private void CheckHitRoundLevel(BurstAuGroup group)
        {
            // Spectators and the wait group are neither scored nor reported.
            if (isAudience)
            {
                return;
            }

            if (group.levelState == AuditionLevelState.Wait)
            {
                return;
            }

            // Both skill hooks see the group before the combo counter changes.
            m_danceSkill.MissChange(group);

            m_danceSkill.PerfectChange(group);

            // A Perfect extends the combo; any other level resets it, hides the foot effect if a
            // combo was running, and may lower the player's result.
            if (group.judgeLevel == eNoteJudgeLevel.Perfect)
            {
                perfectComboNum++;
            }
            else
            {
                if (group.judgeLevel == eNoteJudgeLevel.Miss && !currGroup.isShowTime)
                {
                    Messenger.Broadcast(MessengerEventDef.AuditionHitMiss);   
                }

                if (perfectComboNum != 0)
                {
                    Messenger<uint>.Broadcast(MessengerEventDef.HideCharacterFootEff, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
                }
                perfectComboNum = 0;

                // The result only moves downward: None becomes AC on Bad or Cool, None or AC
                // becomes Finish on Miss, and Perfect never changes it.
                if (group.judgeLevel == eNoteJudgeLevel.Bad || group.judgeLevel == eNoteJudgeLevel.Cool)
                {
                    if (AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.None)
                    {
                        AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.AC;
                    }
                }

                if (group.judgeLevel == eNoteJudgeLevel.Miss)
                {
                    if (AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.None || AppInterface.DanceModule.DanceLogic.mineDanceResult == eDanceResult.AC)
                    {
                        AppInterface.DanceModule.DanceLogic.mineDanceResult = eDanceResult.Finish;
                    }
                }
            }
            // The combo sent here is already updated, so a Perfect reports a count including this
            // group and any other level reports 0.
            Messenger<eNoteJudgeLevel, ushort>.Broadcast(MessengerEventDef.AuditionShowJudgeLevel, group.judgeLevel, perfectComboNum);

            // The round score uses the updated combo and then the skill bonus; the same final
            // value, which a boss skill can make negative, is added to totalScore and sent to the
            // server.
            int round = CalculateCurRoundScore(group);
            m_danceSkill.ScoreImprove(group.judgeLevel, ref round);
            totalScore += round;

            SendRoundScoreToServer(group, round);

            // groupIndex starts at 0, so the progress count is one more than it.
            Messenger<int>.Broadcast(MessengerEventDef.RefreshDanceProgressRatio, group.groupIndex + 1);

            Messenger<int, int>.Broadcast(MessengerEventDef.BubbleModeScoreChange, totalScore, totalNoteScore);

            // CalculateSelfLoveValue runs only in couple mode, and the love UI refreshes only when
            // it returns a non-zero value.
            if (isCoupleDance && coupleMode.CalculateSelfLoveValue(group.judgeLevel, (byte)group.levelState) != 0)
            {
                Messenger<uint, uint>.Broadcast(MessengerEventDef.RefreshSelfLoveValue, coupleMode.SelfLoveValue, coupleMode.MaxLoveValue);
            }

            // The combo level is the number of leading table entries whose threshold is below the
            // combo. With thresholds 10, 30, 50, combo 10 gives level 0, combo 11 gives 1 and
            // combo 31 gives 2. The foot effect changes only when this level changes, and never in
            // couple mode.
            int lv = 0;
            for (int i = 0; i < comboRatios.Length; i++)
            {
                if (perfectComboNum <= comboRatios[i].combo)
                {
                    break;
                }
                lv = i + 1;
            }

            if (lv != curComboLevel)
            {
                curComboLevel = lv;

                if (!isCoupleDance)
                {
                    Messenger<uint, byte, Transform>.Broadcast(MessengerEventDef.ShowCharacterFootEff, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, (byte)lv, AppInterface.DanceModule.DanceLogic.Player.BoneFoot);
                }    
            }
        }

        private int CalculateCurRoundScore(BurstAuGroup group)
        {
            // Hit counts are weighted by index: 0 with the normal score, 1 with the reverse score
            // and, only in showtime, 2 with the double score. A Miss has ratio 0 and so scores 0.
            // Non-Perfect groups arrive with perfectComboNum already reset, so they use the ratio
            // GetComboRatio gives for combo 0.
            int result = 0;
            ulong[] keyCounts = group.GetKeyHitCount();
            if (!group.isShowTime)
            {
                result = (int)((keyCounts[0] * normalKeyScore + keyCounts[1] * reverseKeyScore)
                       * judgeLevelRatioDic[group.judgeLevel] * GetComboRatio(perfectComboNum) / 10000);
            }
            else
            {
                result = (int)((keyCounts[0] * normalKeyScore + keyCounts[1] * reverseKeyScore + keyCounts[2] * doubleKeyScore)
                        * judgeLevelRatioDic[group.judgeLevel] * GetComboRatio(perfectComboNum) * showtimeRatio / 1000000);
            }

            // Under XuRuo the score is scaled by the configured coefficient out of 10000, so 500
            // with coefficient 5000 gives 250. Otherwise, under RuoShi, any non-Perfect round is
            // negated and becomes a loss.
            if (starBossCtrl != null)
            {
                if (starBossCtrl.IsSufferSkillEffect(group.groupIndex, eBossSkillType.XuRuo))
                {
                    var skillCfg = starBossCtrl.GetNodeSkill(group.groupIndex);
                    result = result * (int)skillCfg.f_WeakCoefficient / 10000;
                }
                else if (starBossCtrl.IsSufferSkillEffect(group.groupIndex, eBossSkillType.RuoShi) && group.judgeLevel != eNoteJudgeLevel.Perfect)
                {
                    result *= -1;
                }
            }

            return result;
        }

        private void SendRoundScoreToServer(BurstAuGroup group, int score)
        {
            // The round number is one-based, matching the progress count, and the current room's
            // checkKey is attached.
            GameMsg_C2S_SyncRoundMark syncMark = new GameMsg_C2S_SyncRoundMark();
            syncMark.m_nRound = (ushort)(group.groupIndex + 1);
            syncMark.m_nMark = score;
            RankMark rankMark = new RankMark();
            rankMark.m_nRank = (byte)group.judgeLevel;
            // The judge level is sent one higher than its enum value.
            rankMark.m_nRank++;
            rankMark.nodeLevel = (byte)group.levelState;
            rankMark.isShowTime = group.isShowTime;
            if (starBossCtrl != null)
            {
                rankMark.skillID = (byte)starBossCtrl.GetNodeSkillID(group.groupIndex);
            }
            // Only the normal and reverse hit counts are sent, each cast to a byte.
            var hitCount = group.GetKeyHitCount();
            rankMark.m_nReverseKey = (byte)hitCount[1];
            rankMark.m_nNormalKey = (byte)hitCount[0];
            syncMark.m_lstRoundRank.Add(rankMark);
            syncMark.m_strMD5Code = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.checkKey;
            CSingleton<ClientRoom>.Singleton.SendMsgSyncRoundMark(syncMark);
        }

        /// <summary>
        /// 获取当前combo 等级所对应的积分倍数
        /// </summary>
        /// <param name="_combo"></param>
        /// <returns></returns>
        private uint GetComboRatio(uint _combo)
        {
            // Returns the ratio of the last entry whose threshold is at or below the combo,
            // scanning in table order, with the first entry's ratio as the fallback. With
            // thresholds 0, 10, 30 and ratios 100, 120, 150, combo 15 stops at the 30 entry and
            // returns 120, and combo 30 returns 150. Unlike the level count in CheckHitRoundLevel,
            // a combo equal to a threshold already reaches that entry.
            uint ratio = comboRatios[0].ratio;

            for (int i = 0; i < comboRatios.Length; i++)
            {
                if (_combo < comboRatios[i].combo)
                {
                    break;
                }
                ratio = comboRatios[i].ratio;
            }

            return ratio;
        }

        /// <summary>
        /// 开始爆裂模式
        /// </summary>
        private void BeginShowtime(BurstAuGroup _showtimeGroup)
        {
            // Showtime lasts one beat plus the group's beats, counted from its display time, and
            // the UI returns four beats before the end. Example: displayTime 10 s with 32 beats of
            // 0.5 s gives an end of 10 + 0.5 + 16 = 26.5 s and brings the UI back at 24.5 s.
            isShowtime = true;

            showtimeEndTime = _showtimeGroup.displayTime + oneBeatTime + oneBeatTime * _showtimeGroup.beat;
            showUITime = showtimeEndTime - oneBeatTime * 4f;
            isSendDisplayUI = false;

            Messenger.Broadcast(MessengerEventDef.AuditionHideUI);

            #region 这里刷新角色和npc的showTime动作

            // Player and NPC showtime animations start here; QuitShowtime, called from Update,
            // ends them.
            AppInterface.DanceModule.BeginShowTime();

            #endregion
        }

        /// <summary>
        /// 结束爆裂模式
        /// </summary>
        private void QuitShowtime()
        {
            isShowtime = false;

            AppInterface.DanceModule.QuitShowTime();
        }

        #endregion

        #region 初始化分组数据

        /// <summary>
        /// 在第一个分组前增加一个空白分组
        /// </summary>
        private void AddFirstWaitGroup()
        {
            // The wait group goes only into groupQueue, not totalGroup, so it is neither scored
            // nor counted. Its displayTime is four beats before musicBeginTime, which the clamp in
            // Init keeps from going negative.
            BurstAuGroup group = new BurstAuGroup();
            group.levelState = AuditionLevelState.Wait;
            group.beat = 4;
            group.displayTime = musicBeginTime - oneBeatTime * group.beat;
            groupQueue.Enqueue(group);
        }

        /// <summary>
        /// 根据轮次数据生成分组数据
        /// </summary>
        /// <param name="difficulty">游戏难度</param>
        /// <param name="reverseKey">反向按键数量</param>
        private void CreateGroupData(int difficulty, int reverseKey)
        {
            // musicTime is the span from the first to the last beat, and pastTime adds up the
            // seconds of the groups laid out so far.
            float musicTime = (musicData.LastBeatTime - musicData.AuFirstBeatTime) / 1000f;

            float pastTime = 0;
            List<BurstAuDifficultyRound> difficultyRounds = null;
            // Difficulty 1 selects easy and 2 selects normal; any other value falls back to hard.
            if (difficulty == 1)
            {
                difficultyRounds = CreateEasyDifficultyRound();
            }
            else if (difficulty == 2)
            {
                difficultyRounds = CreateNormalDifficultyRound();
            }
            else
            {
                difficultyRounds = CreateHardDifficultyRound();
            }

            // Range needs at least eight boundaries: consecutive pairs form seven windows, Bad,
            // Cool, Great, Perfect, Great, Cool, Bad.
            float[] Range = Config_t_system_config.Singleton.BurstAuJudgeRange;
            float showtimeTime = 0;

            // The wait group is queued first, so it is dequeued before any real group.
            AddFirstWaitGroup();

            BurstAuDifficultyRound nextRound = null;
            bool isNoMore = false;
            int groupIndex = 0;

            // The round table is replayed from its first entry until a group no longer fits before
            // the last beat. The tables built below are never empty, which this loop relies on to
            // end.
            while (!isNoMore)
            {
                for (int i = 0, iMax = difficultyRounds.Count; i < iMax; i++)
                {
                    if (isNoMore)
                    {
                        break;
                    }

                    nextRound = difficultyRounds[i];

                    for (int j = 0, jMax = nextRound.count; j < jMax; j++)
                    {
                        // A group that would run past the music ends generation. A showtime group
                        // is the exception: it is skipped, so later entries, including those of
                        // the next pass, can still fill the remaining time.
                        if (pastTime + oneBeatTime * nextRound.beat > musicTime)
                        {
                            if (nextRound.isShowTime)
                            {
                                continue;
                            }
                            isNoMore = true;
                            break;
                        }

                        BurstAuGroup group = new BurstAuGroup();
                        group.levelState = nextRound.level;
                        group.beat = nextRound.beat;
                        group.isShowTime = nextRound.isShowTime;
                        // Only rounds flagged for reverse keys receive the reverse count; the
                        // others keep 0.
                        if (nextRound.reverseKey)
                        {
                            group.reverseKeyCount = reverseKey;
                        }

                        // The level value is passed as the arrow count.
                        group.arrowsList = GetRandomArrows((byte)nextRound.level, group.reverseKeyCount, group.isShowTime);

                        group.rangeList = new List<NoteJudgeRange>();
                        // Under KuShou the group uses the skill's own judge boundaries instead of
                        // the system ones. In both cases the last boundary times the beat length
                        // extends how long the group stays open.
                        if (starBossCtrl != null && starBossCtrl.IsSufferSkillEffect(groupIndex, eBossSkillType.KuShou))
                        {
                            var bossSkillCfg = starBossCtrl.GetNodeSkill(groupIndex);
                            var playerAuRange = bossSkillCfg.KuShouJudgeRangeAu;

                            group.rangeList.Add(new NoteJudgeRange(playerAuRange[0], playerAuRange[1], eNoteJudgeLevel.Bad));
                            group.rangeList.Add(new NoteJudgeRange(playerAuRange[1], playerAuRange[2], eNoteJudgeLevel.Cool));
                            group.rangeList.Add(new NoteJudgeRange(playerAuRange[2], playerAuRange[3], eNoteJudgeLevel.Great));
                            group.rangeList.Add(new NoteJudgeRange(playerAuRange[3], playerAuRange[4], eNoteJudgeLevel.Perfect));
                            group.rangeList.Add(new NoteJudgeRange(playerAuRange[4], playerAuRange[5], eNoteJudgeLevel.Great));
                            group.rangeList.Add(new NoteJudgeRange(playerAuRange[5], playerAuRange[6], eNoteJudgeLevel.Cool));
                            group.rangeList.Add(new NoteJudgeRange(playerAuRange[6], playerAuRange[7], eNoteJudgeLevel.Bad));

                            showtimeTime = playerAuRange[playerAuRange.Length - 1] * oneBeatTime;
                        }
                        else
                        {
                            group.rangeList.Add(new NoteJudgeRange(Range[0], Range[1], eNoteJudgeLevel.Bad));
                            group.rangeList.Add(new NoteJudgeRange(Range[1], Range[2], eNoteJudgeLevel.Cool));
                            group.rangeList.Add(new NoteJudgeRange(Range[2], Range[3], eNoteJudgeLevel.Great));
                            group.rangeList.Add(new NoteJudgeRange(Range[3], Range[4], eNoteJudgeLevel.Perfect));
                            group.rangeList.Add(new NoteJudgeRange(Range[4], Range[5], eNoteJudgeLevel.Great));
                            group.rangeList.Add(new NoteJudgeRange(Range[5], Range[6], eNoteJudgeLevel.Cool));
                            group.rangeList.Add(new NoteJudgeRange(Range[6], Range[7], eNoteJudgeLevel.Bad));

                            showtimeTime = Range[Range.Length - 1] * oneBeatTime;
                        }

                        // A group is displayed one beat before its place in the music and closed
                        // after the lead window plus the judge extension. Example: musicBeginTime
                        // 2.5 s, pastTime 0, beat 0.5 s and last boundary 1.5 give display 2.0 s
                        // and hide 2.0 + 2 + 0.75 = 4.75 s. The clamp keeps display times at 0 or
                        // above.
                        group.displayTime = musicBeginTime + pastTime - oneBeatTime;
                        group.displayTime = Mathf.Max(0, group.displayTime);
                        group.hideTime = group.displayTime + leadDisplayTime + showtimeTime;
                        // Only real groups get an index, starting at 0; boss skill lookups and
                        // server round numbers depend on it.
                        group.groupIndex = groupIndex++;

                        groupQueue.Enqueue(group);
                        totalGroup.Add(group);

                        pastTime += oneBeatTime * nextRound.beat;
                    }
                }
            }
        }

        /// <summary>
        /// 设置双人对舞showtime动画开始时间
        /// </summary>
        /// <param name="list"></param>
        public void SetShowTimeAnimBeginTime(ref List<DanceBeatAnim> list)
        {
            // Pairs each showtime group, in order, with an entry of the animation list and starts
            // that animation at the group's hideTime. A short list is extended by cloning its last
            // entry, so it must not be empty when any showtime group exists, and surplus entries
            // are removed.
            int index = 0;
            for (int i = 0; i < totalGroup.Count; i++)
            {
                if (!totalGroup[i].isShowTime)
                {
                    continue;
                }

                if (index >= list.Count)
                {
                    list.Add(list[list.Count - 1].Clone());
                }

                list[index].DanceTime = totalGroup[i].hideTime;
                index++;
            }

            if (index < list.Count)
            {
                list.RemoveRange(index, list.Count - index);
            }
        }

        /// <summary>
        /// 根据图片数量，随机生成箭头方向与反向情况
        /// </summary>
        /// <param name="num">箭头素材数量</param>
        /// <param name="reverseKey">反键数量</param>
        /// <param name="hasDouble">是否有双押键</param>
        /// <returns></returns>
        private List<BurstAuArrows> GetRandomArrows(int num, int reverseKey, bool hasDouble)
        {
            // Each of the num arrows gets a random direction from 1 to 4, because the integer
            // Random.Range excludes its upper bound.
            List<BurstAuArrows> result = new List<BurstAuArrows>();

            // The random sequence picks which arrow positions become special, and only its first
            // reverseKey entries are used.
            int[] sequence = Common.CommonFunc.GetRandomSequence(num);

            for (int i = 0; i < num; i++)
            {
                BurstAuArrows item = new BurstAuArrows();
                item.arrowsDir = (AuditionArrowsDirection)(byte)Random.Range(1, 5); // 1 - 4
                result.Add(item);
            }

            // With a double key, one more slot is taken, capped at num. Example: num 9 and
            // reverseKey 2 give 3 picks; the first becomes the double key and the other two become
            // reverse.
            if (hasDouble)
            {
                if (reverseKey < num)
                {
                    reverseKey += 1;
                }
                else
                {
                    reverseKey = num;
                }
            }

            // 基于随机序列，随机生成反向箭头
            for (int i = 0; i < reverseKey; i++)
            {
                if (hasDouble && i == 0)
                {
                    result[sequence[i]].arrowType = AuditionArrowType.doubleKey;
                }
                else
                {
                    result[sequence[i]].arrowType = AuditionArrowType.reverse;
                }
            }

            return result;
        }

        /// <summary>
        /// 创建简单难度的小节
        /// </summary>
        /// <returns></returns>
        public static List<BurstAuDifficultyRound> CreateEasyDifficultyRound()
        {
            // The easy, normal and hard tables share one shape: six entries climbing one level
            // each, then a final entry with different arguments. Normal shifts every level up by
            // one and hard by two.
            List<BurstAuDifficultyRound> result = new List<BurstAuDifficultyRound>();

            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level3, 2, 8, false, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level4, 2, 8, false, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level5, 2, 8, false, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level6, 2, 8, true, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level7, 2, 8, true, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level8, 2, 8, true, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level9, 1, 32, true, true));

            return result;
        }

        /// <summary>
        /// 创建普通难度的小节
        /// </summary>
        /// <returns></returns>
        public static List<BurstAuDifficultyRound> CreateNormalDifficultyRound()
        {
            List<BurstAuDifficultyRound> result = new List<BurstAuDifficultyRound>();

            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level4, 2, 8, false, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level5, 2, 8, false, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level6, 2, 8, false, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level7, 2, 8, true, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level8, 2, 8, true, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level9, 2, 8, true, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level10, 1, 32, true, true));

            return result;
        }

        /// <summary>
        /// 创建困难难度的小节
        /// </summary>
        /// <returns></returns>
        public static List<BurstAuDifficultyRound> CreateHardDifficultyRound()
        {
            List<BurstAuDifficultyRound> result = new List<BurstAuDifficultyRound>();

            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level5, 2, 8, false, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level6, 2, 8, false, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level7, 2, 8, false, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level8, 2, 8, true, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level9, 2, 8, true, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level10, 2, 8, true, false));
            result.Add(new BurstAuDifficultyRound(AuditionLevelState.Level11, 1, 32, true, true));

            return result;
        }

        #endregion
    }
}
