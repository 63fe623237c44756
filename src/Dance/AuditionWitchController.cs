/*
 * Runs a witch-duel rhythm round in time with the background music. Init first builds a timed
 * queue of arrow groups from the song's beat data and the chosen difficulty. It then pre-rolls one
 * random witch result for each group and loads the HP, attack, defence, heal and crit tables from
 * system config. Update polls the audio clock each frame, shows and hides each group in turn and
 * scores it when it closes. CheckHitRoundLevel turns the player's and the witch's results into HP
 * changes and broadcasts them. The round ends when either side reaches 0 HP or the music runs out.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using UnityEngine.UI;
using UnityEngine;
using static Config_t_system_config;
using Common.Messenger;
using Dance.MusicTool;
using ClientData;
using UnityEngine.EventSystems;
using JallaRa.Network.Utility;

namespace Dance
{
	/// <summary>
	/// Holds all timing, queue and HP state for one round. Init must be called before Update, and
	/// Stop drops the group data.
	/// </summary>
	public class AuditionWitchController
	{
		/// <summary>
		/// Groups in play order, including a leading Wait group that is never judged. Update
		/// dequeues from it one group at a time.
		/// </summary>
		private Queue<AuditionWitchGroup> groupQueue = new Queue<AuditionWitchGroup>();
		/// <summary>
		/// Only the judged groups, in creation order, so each group's groupIndex equals its
		/// position here. witchGroupList is built from this list in the same order.
		/// </summary>
		private List<AuditionWitchGroup> totalGroup = new List<AuditionWitchGroup>();
		private MusicData musicData;
		private AudioSource playSource;
		private Config_t_system_config.BubbleComboRatio[] comboRatios;
		private AuditionWitchGroup currGroup;

		/// <summary>
		/// All times are in seconds on the BGM clock read by Update.
		/// </summary>
		private float musicBeginTime;
		private float musicEndTime;
		private float oneBeatTime;
		private float leadDisplayTime;
		private float sourceTime;
		public bool IsEnd;

		private ushort perfectComboNum;//当前perfect连击数
		private ushort witchPerfectNum;//当前巫婆连击数

		private Dictionary<eNoteJudgeLevel, uint> judgeLevelRatioDic = new Dictionary<eNoteJudgeLevel, uint>(DanceCommonDefine.NoteJudgeLevelEnumComparer);

		//--计算击中气泡的攻防--
		int MaxHp = 100;
		/// <summary>
		/// These values are read from system config in InitWitchData. Ratios are percentages, so
		/// 100 is a neutral multiplier.
		/// </summary>
		int BaseATK;
		int BaseDEF;
		int BaseHPS;
		int CritRatio;
		int[] RatioATK;//击中气泡的攻击倍率
		int[] RatioDEF;//击中气泡的防御倍率
		int[] RatioHPS;//击中气泡的治疗倍率
		int[] PerfectRatioATK;//击中气泡的连击攻击倍率
		int[] PerfectRatioDEF;//击中气泡的连击防御倍率
		int[] PerfectRatioHPS;//击中气泡的连击治疗倍率
		List<int> ListCritWeight;//暴击权重表
		int CurrentSelfHp;
		int CurrentWitchHp;
		//---------------
		private List<AuditionWitchGroup> witchGroupList = new List<AuditionWitchGroup>();//巫婆预制位置的数据表

		/// <summary>
		/// Init calls CreateGroupData before InitWitchData because the witch table is built from
		/// totalGroup. judgeLevelRatioDic is filled with Add, which throws on a key that is already
		/// present, so one instance takes one Init.
		/// </summary>
		public void Init(AudioSource _playSource, MusicData _musicData,int difficulty)
		{
			AudioManager.InitAndroidAudio(eDanceGameMode.Audition);
			playSource = _playSource;
			musicData = _musicData;
			currGroup = null;
			// musicData times are in milliseconds and are turned into seconds here.
			musicEndTime = musicData.LastBeatTime / 1000f;
			musicBeginTime = (musicData.AuFirstBeatTime + ClientSetting.Singleton.BubbleOffsetTime) / 1000f;
			oneBeatTime = 60f / musicData.BPM;
			// The lead is four beats. At 120 BPM, oneBeatTime is 0.5 s and the lead is 2 s.
			leadDisplayTime = 4 * oneBeatTime;
			// A start earlier than the lead is pushed to one beat past it, so the Wait group's
			// show time (start minus four beats) stays positive. At 120 BPM a 1.2 s start becomes
			// 2.5 s, and the Wait group shows at 0.5 s.
			if(musicBeginTime < leadDisplayTime)
				musicBeginTime = leadDisplayTime + oneBeatTime;
			comboRatios = Config_t_system_config.Singleton.AuPerfectComboRank;
			judgeLevelRatioDic.Add(Dance.MusicTool.eNoteJudgeLevel.Miss, 0);
			judgeLevelRatioDic.Add(Dance.MusicTool.eNoteJudgeLevel.Bad, Config_t_system_config.Singleton.AuBadRatio);
			judgeLevelRatioDic.Add(Dance.MusicTool.eNoteJudgeLevel.Cool, Config_t_system_config.Singleton.AuCoolRatio);
			judgeLevelRatioDic.Add(Dance.MusicTool.eNoteJudgeLevel.Great, Config_t_system_config.Singleton.AuCreateRatio);
			judgeLevelRatioDic.Add(Dance.MusicTool.eNoteJudgeLevel.Perfect, Config_t_system_config.Singleton.AuPerfectRatio);
			// Dequeuing here makes the Wait group the first current group whenever groups were
			// created.
			CreateGroupData(difficulty);
			if(groupQueue.Count > 0)
			{
				currGroup = groupQueue.Dequeue();
			}
			InitWitchData();
		}

		void InitWitchData()
		{
			#region 巫婆预制数据表
			List<int> ListLevelWeight = new List<int>();
			List<int> ListAttackWeight = new List<int>();
			// Each config value is a '|'-separated list of integer weights or ratios, and
			// int.Parse throws on any entry that is not a number.
			string[] vs = Config_t_system_config.Singleton.GetConfig(97).f_value.Split('|');
			for(int i = 0, length = vs.Length; i < length; i++)
			{
				ListLevelWeight.Add(int.Parse(vs[i]));
			}
			vs = Config_t_system_config.Singleton.GetConfig(98).f_value.Split('|');
			for(int i = 0, length = vs.Length; i < length; i++)
			{
				ListAttackWeight.Add(int.Parse(vs[i]));
			}
			// Wait groups are skipped, so witchGroupList[i] lines up with totalGroup[i] and with
			// groupIndex i.
			for(int i = 0, length = totalGroup.Count; i < length; i++)
			{
				if(totalGroup[i].levelState != AuditionLevelState.Wait)
				{
					int indexLevelWeight = GetRandomIndex(ref ListLevelWeight);
					AuditionWitchGroup group = new AuditionWitchGroup();
					group.levelState = totalGroup[i].levelState;
					// Weight index i becomes the enum value |i − 4|, so index 0 gives value 4 and
					// index 4 gives value 0. GetRatioATK and its siblings reverse this with 4 −
					// value, so a ratio table is read at the same index as the weight that picked
					// it.
					group.judgeLevel = (eNoteJudgeLevel)Mathf.Abs(indexLevelWeight - 4);
					int indexAttackWeight = GetRandomIndex(ref ListAttackWeight);
					// A witch Miss is given no attack type, so a missed witch turn neither deals
					// damage nor heals.
					if(group.judgeLevel == eNoteJudgeLevel.Miss)
						group.attackType = eChallengeWitchAttType.None;
					else
						group.attackType = (eChallengeWitchAttType)Mathf.Abs(indexAttackWeight);
					witchGroupList.Add(group);
				}
			}
			#endregion

			// Both sides start at full HP, and the broadcasts at the end show those starting
			// values.
			MaxHp = int.Parse(Config_t_system_config.Singleton.GetConfig(85).f_value);
			CurrentSelfHp = MaxHp;
			CurrentWitchHp = MaxHp;
			BaseATK = int.Parse(Config_t_system_config.Singleton.GetConfig(86).f_value);
			BaseDEF = int.Parse(Config_t_system_config.Singleton.GetConfig(87).f_value);
			BaseHPS = int.Parse(Config_t_system_config.Singleton.GetConfig(88).f_value);
			CritRatio = int.Parse(Config_t_system_config.Singleton.GetConfig(95).f_value);
			vs = Config_t_system_config.Singleton.GetConfig(96).f_value.Split('|');
			ListCritWeight = new List<int>();
			for(int i = 0, length = vs.Length; i < length; i++)
			{
				ListCritWeight.Add(int.Parse(vs[i]));
			}
			vs = Config_t_system_config.Singleton.GetConfig(89).f_value.Split('|');
			RatioATK = new int[vs.Length];
			for(int i = 0, length = vs.Length; i < length; i++)
			{
				RatioATK[i] = int.Parse(vs[i]);
			}
			vs = Config_t_system_config.Singleton.GetConfig(90).f_value.Split('|');
			RatioDEF = new int[vs.Length];
			for(int i = 0, length = vs.Length; i < length; i++)
			{
				RatioDEF[i] = int.Parse(vs[i]);
			}
			vs = Config_t_system_config.Singleton.GetConfig(91).f_value.Split('|');
			RatioHPS = new int[vs.Length];
			for(int i = 0, length = vs.Length; i < length; i++)
			{
				RatioHPS[i] = int.Parse(vs[i]);
			}
			vs = Config_t_system_config.Singleton.GetConfig(92).f_value.Split('|');
			PerfectRatioATK = new int[vs.Length];
			for(int i = 0, length = vs.Length; i < length; i++)
			{
				PerfectRatioATK[i] = int.Parse(vs[i]);
			}
			vs = Config_t_system_config.Singleton.GetConfig(93).f_value.Split('|');
			PerfectRatioDEF = new int[vs.Length];
			for(int i = 0, length = vs.Length; i < length; i++)
			{
				PerfectRatioDEF[i] = int.Parse(vs[i]);
			}
			vs = Config_t_system_config.Singleton.GetConfig(94).f_value.Split('|');
			PerfectRatioHPS = new int[vs.Length];
			for(int i = 0, length = vs.Length; i < length; i++)
			{
				PerfectRatioHPS[i] = int.Parse(vs[i]);
			}
			Messenger<int, int>.Broadcast("ChallengeWitchRefreshSelfHp", CurrentSelfHp, MaxHp);
			Messenger<int, int>.Broadcast("ChallengeWitchRefreshWitchHp", CurrentWitchHp, MaxHp);
		}

		/// <summary>
		/// Makes a weighted random pick. With weights {1,3}, the total is 4 and Random.Range(0,4)
		/// gives 0..3. A 0 picks index 0, and 1..3 pick index 1.
		/// </summary>
		int GetRandomIndex(ref List<int> list)
		{
			int count = 0;
			for(int i = 0, length = list.Count; i < length; i++)
			{
				count += list[i];
			}
			int random = UnityEngine.Random.Range(0, count);
			for(int i = 0, length = list.Count; i < length; i++)
			{
				random -= list[i];
				if(random < 0)
				{
					return i;
				}
			}
			// This is reached only when no weight absorbs the roll, for example when the list is
			// empty or all its weights are zero.
			return -1;
		}

		void CreateGroupData(int difficulty)
		{
			//计算数据
			float musicEndTime = (musicData.LastBeatTime - musicData.AuFirstBeatTime) / 1000f;
			// tempTime is the start of the next group, counted in seconds from the first beat. The
			// local musicEndTime above measures the song from that same point.
			float tempTime = 0;
			List<AuditionDifficultyRound> difficultyRounds = null;
			// Any difficulty other than 1 or 2 falls through to the hard set.
			if(difficulty == 1)
			{
				difficultyRounds = CreateEasyDifficultyRound();
			}
			else if(difficulty == 2)
			{
				difficultyRounds = CreateNormalDifficultyRound();
			}
			else
			{
				difficultyRounds = CreateHardDifficultyRound();
			}
			float[] timeRange = Config_t_system_config.Singleton.AuJudgeRange;
			
			float showArrowsTime = 0;
			// The Wait group is queued before any judged group, so it plays first. It goes only
			// into groupQueue, not totalGroup.
			AddFirstWaitGroup();
			AuditionDifficultyRound data = null;
			bool isFinish = false;
			int index = 0;
			// The round list repeats from the top until the next group would run past the song's
			// end.
			while(!isFinish)
			{
				for(int j = 0, jLength = difficultyRounds.Count; j < jLength; j++)
				{
					if(isFinish)
						break;
					data = difficultyRounds[j];
					for(int i = 0, length = data.count; i < length; i++)
					{
						// A group is added only if all data.beat beats of it fit before the end of
						// the music.
						if(tempTime + oneBeatTime * data.beat > musicEndTime)
						{
							isFinish = true;
							break;
						}
						AuditionWitchGroup group = new AuditionWitchGroup();
						group.levelState = data.level;
						group.beat = data.beat;
						group.isShowTime = data.isShowTime;
						// The numeric value of the level is used as the arrow count for every
						// arrow list in the group.
						for(int k = 0, kLength = group.arrowsList.Length; k < kLength; k++)
						{
							group.arrowsList[k] = new List<AuditionArrows>();
							GetRandomArrows((byte)data.level, ref group.arrowsList[k]);
						}
						group.rangeList = new List<NoteJudgeRange>();
						// AuJudgeRange needs at least eight boundaries. The seven windows between
						// them grade Bad, Cool, Great, Perfect, Great, Cool, Bad from one edge to
						// the other, so Perfect sits in the middle.
						group.rangeList.Add(new NoteJudgeRange(timeRange[0], timeRange[1], eNoteJudgeLevel.Bad));
						group.rangeList.Add(new NoteJudgeRange(timeRange[1], timeRange[2], eNoteJudgeLevel.Cool));
						group.rangeList.Add(new NoteJudgeRange(timeRange[2], timeRange[3], eNoteJudgeLevel.Great));
						group.rangeList.Add(new NoteJudgeRange(timeRange[3], timeRange[4], eNoteJudgeLevel.Perfect));
						group.rangeList.Add(new NoteJudgeRange(timeRange[4], timeRange[5], eNoteJudgeLevel.Great));
						group.rangeList.Add(new NoteJudgeRange(timeRange[5], timeRange[6], eNoteJudgeLevel.Cool));
						group.rangeList.Add(new NoteJudgeRange(timeRange[6], timeRange[7], eNoteJudgeLevel.Bad));
						// The last judge boundary is measured in beats, so a value of 2 at 0.5 s
						// per beat keeps the arrows up for 1 s more.
						showArrowsTime = timeRange[timeRange.Length - 1] * oneBeatTime;
						// A group appears one beat before its slot and never before time 0. For
						// example, with a 2.5 s start, tempTime 4 s and 0.5 s beats, it shows at
						// 6.0 s.
						group.displayTime = musicBeginTime + tempTime - oneBeatTime;
						group.displayTime = Mathf.Max(0, group.displayTime);
						// Continuing that example with a 2 s lead and 1 s of arrows, the group
						// hides at 9.0 s unless it is hit first.
						group.hideTime = group.displayTime + leadDisplayTime + showArrowsTime;
						// groupIndex counts only judged groups, so it indexes totalGroup and
						// witchGroupList directly.
						group.groupIndex = index++;
						groupQueue.Enqueue(group);
						totalGroup.Add(group);
						tempTime += oneBeatTime * data.beat;
					}
				}
			}
		}

		void AddFirstWaitGroup()
		{
			//开始前提示
			AuditionWitchGroup witchgroup = new AuditionWitchGroup();
			witchgroup.levelState = AuditionLevelState.Wait;
			witchgroup.beat = 4;
			// The Wait group shows four beats before the first judged slot.
			witchgroup.displayTime = musicBeginTime - oneBeatTime * witchgroup.beat;
			groupQueue.Enqueue(witchgroup);
		}

		/// <summary>
		/// Fills the list with num arrows. Random.Range excludes its upper bound for ints, so each
		/// direction value is from 1 to 4.
		/// </summary>
		void GetRandomArrows(int num,ref List<AuditionArrows> result)
		{
			result.Clear();
			for(int i = 0; i < num; i++)
			{
				AuditionArrows arrow = new AuditionArrows();
				arrow.arrowsDir = (AuditionArrowsDirection)(byte)UnityEngine.Random.Range(1, 5);
				result.Add(arrow);
			}
		}

		public List<AuditionDifficultyRound> CreateEasyDifficultyRound()
		{
			List<AuditionDifficultyRound> rounds = new List<AuditionDifficultyRound>(); 
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level1, 1, 8,false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level2, 1, 8, false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level3, 1, 8, false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level4, 3, 8, false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level5, 3, 8, false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level6, 3, 8, false));
			return rounds;
		}

		public List<AuditionDifficultyRound> CreateNormalDifficultyRound()
		{
			List<AuditionDifficultyRound> rounds = new List<AuditionDifficultyRound>();
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level2, 1, 8, false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level3, 1, 8, false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level4, 1, 8, false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level5, 3, 8, false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level6, 3, 8, false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level7, 3, 8, false));
			return rounds;
		}

		public List<AuditionDifficultyRound> CreateHardDifficultyRound()
		{
			List<AuditionDifficultyRound> rounds = new List<AuditionDifficultyRound>();
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level3, 1, 8, false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level4, 1, 8, false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level5, 1, 8, false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level6, 3, 8, false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level7, 3, 8, false));
			rounds.Add(new AuditionDifficultyRound(AuditionLevelState.Level8, 3, 8, false));
			return rounds;
		}

		/// <summary>
		/// This clears the queues but leaves IsEnd and HP as they are. With currGroup null, a later
		/// Update can still reach the end check.
		/// </summary>
		public void Stop()
		{
			groupQueue.Clear();
			totalGroup.Clear();
			witchGroupList.Clear();
			currGroup = null;
		}

		/// <summary>
		/// Update is driven by the BGM playback time rather than frame time, so groups stay in step
		/// with the audio.
		/// </summary>
		public void Update()
		{
			if(IsEnd)
				return;
			sourceTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
			if(currGroup != null)
			{
				// Each group goes through two stages across frames. It is first shown at
				// displayTime, then closed and judged when hit or at hideTime.
				if(sourceTime >= currGroup.displayTime)
				{
					if(!currGroup.isShow)
					{
						currGroup.isShow = true;
						// The Wait group is not judged. The next group is taken as soon as the
						// Wait group is shown, and the intro UI is told when the first slot
						// begins.
						if(currGroup.levelState == AuditionLevelState.Wait)
						{
							if(groupQueue.Count > 0)
								currGroup = groupQueue.Dequeue();
							else
								currGroup = null;
							//巫婆下一个技能弹出的位置有个bug，这里重新触发一下
							ShowWitchNextSkill();
							//提示显示
							Messenger<float,float>.Broadcast("AuditionDisplayUI", leadDisplayTime, musicBeginTime - leadDisplayTime);
						}
						else
						{
							// The shown group is broadcast, and it is judged in a later frame.
							Messenger<AuditionWitchGroup, float>.Broadcast("AuditionDisplayArrowsByWitch", currGroup, oneBeatTime);
						}
					}
					else if(currGroup.isHitBeat || sourceTime >= currGroup.hideTime)
					{
						//箭头隐藏
						Messenger.Broadcast("AuditionHideArrows");
						// This class never sets isHitBeat or the player's judgeLevel. Both are
						// read as found on the group when it closes.
						CheckHitRoundLevel(currGroup);
						//切换下一个组的数据
						if(groupQueue.Count > 0)
							currGroup = groupQueue.Dequeue();
						else
							currGroup = null;
					}
				}
			}
			else if(sourceTime >= musicEndTime || sourceTime == 0)
			{
				// The end check runs only after the last group has closed. An audio time of
				// exactly 0 also ends the round.
				IsEnd = true;
				Messenger.Broadcast("AuditionHideUI");
				// A tie on HP counts as a player win.
				SendResult(CurrentSelfHp >= CurrentWitchHp);
			}
		}

		bool isSendResult = false;
		/// <summary>
		/// Only the first result is broadcast. If an HP knock-out has already sent a result, the
		/// later end-of-music call does nothing.
		/// </summary>
		void SendResult(bool isWin)
		{
			if(!isSendResult)
			{
				isSendResult = true;
				Messenger<bool>.Broadcast("OnChallengeWitchResult", isWin);
			}
		}

		//处理游戏结果
		void CheckHitRoundLevel(AuditionWitchGroup group)
		{
			// Wait groups do not change combos or HP.
			if(group.levelState == AuditionLevelState.Wait)
				return;
			if(group.judgeLevel == eNoteJudgeLevel.Perfect)
			{
				perfectComboNum++;
			}
			else
			{
				//Perfect以下的判定会中断连段数
				if(group.judgeLevel == eNoteJudgeLevel.Miss)
				{
					// A player Miss clears the attack type, so that turn neither attacks nor heals
					// and breaks the Perfect combo.
					group.attackType = eChallengeWitchAttType.None;
					if(!currGroup.isShowTime)
						Messenger.Broadcast("AuditionHitMiss");
				}
				if(perfectComboNum != 0)
				{
					Messenger<uint>.Broadcast("HideCharacterFootEff", ClientPlayer.Singleton.RoleInfo.RoleID);
				}
				perfectComboNum = 0;
			}
			Messenger<eNoteJudgeLevel, ushort>.Broadcast("AuditionShowJudgeLevel", group.judgeLevel, perfectComboNum);

			// This is the witch's pre-rolled result for the same slot, and it keeps its own
			// Perfect combo.
			AuditionWitchGroup witchGroup = witchGroupList[group.groupIndex];
			if(witchGroup.judgeLevel == eNoteJudgeLevel.Perfect)
			{
				witchPerfectNum++;
			}
			else
			{
				witchPerfectNum = 0;
			}
			//计算气泡更改值
			int changeSelfHp = 0;
			int changeWitchHp = 0;
			bool isCrit = false;
			bool isWitchCrit = false;
			//玩家
			if(group.judgeLevel != eNoteJudgeLevel.Miss)
			{
				if(group.attackType == eChallengeWitchAttType.Attack)
				{
					// Each multiplier is a percentage, so the product is divided by 100³. For
					// example, BaseATK 10 with ratio 100, no combo (100) and no crit (100) gives
					// 10. Integer division truncates.
					int valueAtk = BaseATK * GetRatioATK(group.judgeLevel) * GetPerfectRatioATK(perfectComboNum) * GetCritRatio(ref isCrit) / (100 * 100 * 100);
					// 100³ stands for full damage when the witch is not defending.
					int valueDef = (100 * 100 * 100);
					if(witchGroup.attackType == eChallengeWitchAttType.Defense && witchGroup.judgeLevel != eNoteJudgeLevel.Miss)
					{
						valueDef = BaseDEF * GetRatioDEF(witchGroup.judgeLevel) * GetPerfectRatioDEF(witchPerfectNum);
					}
					// A defence roll scales the damage by BaseDEF × ratio × combo / 100³. For
					// example, BaseDEF 50 with neutral ratios gives 500,000, which halves 10
					// damage to 5.
					valueAtk = valueAtk * valueDef / (100 * 100 * 100);
					CurrentWitchHp -= valueAtk;
					changeWitchHp = -valueAtk;
					if(CurrentWitchHp < 0)
						CurrentWitchHp = 0;
					Messenger<int, int>.Broadcast("ChallengeWitchRefreshWitchHp", CurrentWitchHp, MaxHp);
					// The player's attack is resolved before the witch's. If it knocks out the
					// witch, the win is sent first, and any loss reported after it is ignored.
					if(CurrentWitchHp <= 0)
						SendResult(true);
				}
				else if(group.attackType == eChallengeWitchAttType.Remedy)
				{
					// A heal uses two percentage multipliers, so the product is divided by 100².
					// HP is then capped at MaxHp.
					int value = BaseHPS * GetRatioHPS(group.judgeLevel) * GetPerfectRatioHPS(perfectComboNum) / (100 * 100);
					CurrentSelfHp += value;
					changeSelfHp = value;
					if(CurrentSelfHp > MaxHp)
						CurrentSelfHp = MaxHp;
					Messenger<int, int>.Broadcast("ChallengeWitchRefreshSelfHp", CurrentSelfHp, MaxHp);
				}
			}
			//巫婆
			if(witchGroup.judgeLevel != eNoteJudgeLevel.Miss)
			{
				if(witchGroup.attackType == eChallengeWitchAttType.Attack)
				{
					// This mirrors the player's attack, with the roles swapped. The witch's own
					// combo and crit roll are used, and the player's Defense turn reduces the
					// damage.
					int valueAtk = BaseATK * GetRatioATK(witchGroup.judgeLevel) * GetPerfectRatioATK(witchPerfectNum) * GetCritRatio(ref isWitchCrit) / (100 * 100 * 100);
					int valueDef = (100 * 100 * 100);
					if(group.attackType == eChallengeWitchAttType.Defense && group.judgeLevel != eNoteJudgeLevel.Miss)
					{
						valueDef = BaseDEF * GetRatioDEF(group.judgeLevel) * GetPerfectRatioDEF(perfectComboNum);
					}
					valueAtk = valueAtk * valueDef / (100 * 100 * 100);
					CurrentSelfHp -= valueAtk;
					changeSelfHp = -valueAtk;
					if(CurrentSelfHp < 0)
						CurrentSelfHp = 0;
					Messenger<int, int>.Broadcast("ChallengeWitchRefreshSelfHp", CurrentSelfHp, MaxHp);
					// A loss is sent only if no result has already gone out.
					if(CurrentSelfHp <= 0)
						SendResult(false);
				}
				else if(witchGroup.attackType == eChallengeWitchAttType.Remedy)
				{
					int value = BaseHPS * GetRatioHPS(witchGroup.judgeLevel) * GetPerfectRatioHPS(witchPerfectNum) / (100 * 100);
					CurrentWitchHp += value;
					changeWitchHp = value;
					if(CurrentWitchHp > MaxHp)
						CurrentWitchHp = MaxHp;
					Messenger<int, int>.Broadcast("ChallengeWitchRefreshWitchHp", CurrentWitchHp, MaxHp);
				}
			}
			ShowWitchNextSkill();
			// The crit flag goes to the side that took the hit: the witch's crit is shown with the
			// player's HP change, and the player's crit with the witch's.
			Messenger<int, bool>.Broadcast("OnShowSelfChangeHp", changeSelfHp, isWitchCrit);
			Messenger<int, bool>.Broadcast("OnShowWitchChangeHp", changeWitchHp, isCrit);
			Messenger<eChallengeWitchAttType, eChallengeWitchAttType>.Broadcast("OnShowChallengeWitchAttackType", group.attackType, witchGroup.attackType);
		}

		/// <summary>
		/// 巫婆下一节技能
		/// </summary>
		public void ShowWitchNextSkill()
		{
			// This uses currGroup. After the Wait group it is the first judged group, and during
			// judging it is the group just closed, so it shows the witch's skill for the slot that
			// comes next.
			eChallengeWitchAttType attType = eChallengeWitchAttType.None;
			// Past the last slot, None is shown.
			if(currGroup.groupIndex + 1 < witchGroupList.Count)
			{
				attType = witchGroupList[currGroup.groupIndex + 1].attackType;
			}
			Messenger<eChallengeWitchAttType>.Broadcast("OnShowWitchNextSkillType", attType);
		}

		/// <summary>
		/// Crit happens only when weight index 0 is drawn. A crit returns CritRatio, and a normal
		/// hit returns 100, which leaves damage unchanged.
		/// </summary>
		public int GetCritRatio(ref bool isCrit)
		{
			bool random = GetRandomIndex(ref ListCritWeight) == 0;
			isCrit = random;
			return random ? CritRatio : 100;
		}

		public int GetRatioATK(eNoteJudgeLevel level)
		{
			// This reverses the |i − 4| mapping used when the witch rolls. A level value above 4
			// gives a negative index, and a level past the end of the table gives a ratio of 0.
			int index = 4 - (int)level;
			if(index < RatioATK.Length)
				return RatioATK[index];
			else
				return 0;
		}

		public int GetRatioDEF(eNoteJudgeLevel level)
		{
			int index = 4 - (int)level;
			if(index < RatioDEF.Length)
				return RatioDEF[index];
			else
				return 0;
		}

		public int GetRatioHPS(eNoteJudgeLevel level)
		{
			int index = 4 - (int)level;
			if(index < RatioHPS.Length)
				return RatioHPS[index];
			else
				return 0;
		}

		/// <summary>
		/// A combo count of n reads entry n − 1 of the table, and the last entry is used for every
		/// longer combo. With a three-entry table, a combo of 5 reads entry 2.
		/// </summary>
		public int GetPerfectRatioATK(int perfectCount)
		{
			// With no combo the multiplier is the neutral 100.
			if(perfectCount > 0)
			{
				if((perfectCount - 1) < PerfectRatioATK.Length)
					return PerfectRatioATK[perfectCount - 1];
				else
					return PerfectRatioATK[PerfectRatioATK.Length - 1];
			}
			else return 100;
		}

		public int GetPerfectRatioDEF(int perfectCount)
		{
			if(perfectCount > 0)
			{
				if((perfectCount - 1) < PerfectRatioDEF.Length)
					return PerfectRatioDEF[perfectCount - 1];
				else
					return PerfectRatioDEF[PerfectRatioDEF.Length - 1];
			}
			else return 100;
		}

		public int GetPerfectRatioHPS(int perfectCount)
		{
			if(perfectCount > 0)
			{
				if((perfectCount - 1) < PerfectRatioHPS.Length)
					return PerfectRatioHPS[perfectCount - 1];
				else
					return PerfectRatioHPS[PerfectRatioHPS.Length - 1];
			}
			else return 100;
		}
	}
}
