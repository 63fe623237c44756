/*
 * Tracks a couple-mode love value for each dancer in the current room, kept separately for the
 * blue and red teams, and raises team love levels as those totals grow. InitData must run first.
 * It records the local player's id and team, seeds every dancer at zero, loads per-mode judge
 * values and level thresholds from system config, and subscribes to remote sync messages, which
 * Destroy later unsubscribes. During play, UpdateLoveCombo toggles the combo-love state,
 * CalculateSelfLoveValue adds points for the local player only while that state holds, and either
 * CalculateTotalLoveValue overload sets the maximum that team totals are measured against. Each
 * change reruns RefreshTeamLoveValueRatio, which broadcasts any level rise through Messenger.
 */
namespace Dance.MusicTool
{
	using System.Collections.Generic;
	using ClientData;
	using Common.Messenger;
	using JallaRa;

	public class CoupleDanceModeCtrl
	{
		/// <summary>
		/// Fixed at construction; InitData uses it to choose which config entries and thresholds to
		/// load.
		/// </summary>
		private eDanceGameMode danceMode;
		private bool isInComboLove;
		/// <summary>
		/// Combo count that must be exceeded to enter combo love. Only the Bubble and Track
		/// branches set it; in the other modes it stays 0, so any combo above 0 qualifies.
		/// </summary>
		private uint loveComboLvl;
		/// <summary>
		/// Ratio thresholds in team-total / MaxLoveValue units. Passing entry i lifts a team to
		/// level i + 1.
		/// </summary>
		private float[] LoveTrough;
		/// <summary>
		/// Love points per judge level for the current mode. A level with no entry or a zero value
		/// yields no points.
		/// </summary>
		private Dictionary<eNoteJudgeLevel, uint> judgeLoveValue = new Dictionary<eNoteJudgeLevel, uint>(DanceCommonDefine.NoteJudgeLevelEnumComparer);
		private ERoomTeamColor selfTeamColor;
		/// <summary>
		/// Keys are seeded only in InitData, so sync messages for roles not added there are
		/// ignored.
		/// </summary>
		private Dictionary<uint, uint> blueLoveValue = new Dictionary<uint, uint>();
		/// <summary>
		/// Highest level already broadcast for blue. It only ever increases, so a team's level
		/// never drops within a song.
		/// </summary>
		private int blueLoveLvl;
		private Dictionary<uint, uint> redLoveValue = new Dictionary<uint, uint>();
		private int redLovelvl;
		/// <summary>
		/// Role ids whose values are summed into the blue team total.
		/// </summary>
		private List<uint> blueIDList = new List<uint>();
		private List<uint> redIDList = new List<uint>();
		private uint selfID;
		/// <summary>
		/// Reused as the out target of TryGetValue in CalculateSelfLoveValue.
		/// </summary>
		private uint calValue;

		public CoupleDanceModeCtrl(eDanceGameMode mode)
		{
			this.danceMode = mode;
			this.SelfLoveValue = 0;
			this.MaxLoveValue = 0;
		}

		public uint MaxLoveValue { get; private set; }

		/// <summary>
		/// Reads and writes the local player's entry in their own team's dictionary. If the team is
		/// neither blue nor red, the getter returns 0 and the setter does nothing.
		/// </summary>
		public uint SelfLoveValue
		{
			get
			{
				if (this.selfTeamColor == ERoomTeamColor.ERoomTeamColor_Blue)
				{
					if (this.blueLoveValue.ContainsKey(this.selfID))
					{
						return this.blueLoveValue[this.selfID];
					}
				}
				else if (this.selfTeamColor == ERoomTeamColor.ERoomTeamColor_Red)
				{
					if (this.redLoveValue.ContainsKey(this.selfID))
					{
						return this.redLoveValue[this.selfID];
					}
				}

				return 0;
			}

			private set
			{
				if (this.selfTeamColor == ERoomTeamColor.ERoomTeamColor_Blue)
				{
					this.blueLoveValue[this.selfID] = value;
				}
				else if (this.selfTeamColor == ERoomTeamColor.ERoomTeamColor_Red)
				{
					this.redLoveValue[this.selfID] = value;
				}
			}
		}

		public bool IsInComboLove
		{
			get
			{
				return this.isInComboLove;
			}
		}

		/// <summary>
		/// Must run before scoring. The room's player list must already be filled, because only
		/// dancers listed at this moment are tracked.
		/// </summary>
		public void InitData()
		{
			if (ClientRoom.Singleton.CurrRoomInfo.meInfo != null)
			{
				this.selfID = ClientRoom.Singleton.CurrRoomInfo.meInfo.roleId;
				this.selfTeamColor = ClientRoom.Singleton.CurrRoomInfo.meInfo.TeamColor;
			}

			List<RoomPlayerData> list = ClientRoom.Singleton.CurrRoomInfo.AllPlayer;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].roleRoomType == RoleRoomType.Dancer)
				{
					if (list[i].TeamColor == ERoomTeamColor.ERoomTeamColor_Blue)
					{
						blueLoveValue[list[i].roleId] = 0;
						blueIDList.Add(list[i].roleId);
					}
					else if (list[i].TeamColor == ERoomTeamColor.ERoomTeamColor_Red)
					{
						redLoveValue[list[i].roleId] = 0;
						redIDList.Add(list[i].roleId);
					}
				}
			}

			// Each mode branch reads four config entries in the order Perfect, Great, Cool, Bad.
			// Only Bubble and Track also set loveComboLvl.
			if (this.danceMode == eDanceGameMode.Bubble)
			{
				this.loveComboLvl = Config_t_system_config.Singleton.CoupleBubbleComboLvl;
				this.LoveTrough = Config_t_system_config.Singleton.BubbleLoveTrough;
				judgeLoveValue.Clear();

				Item_t_system_config config_t_system_config = Config_t_system_config.Singleton.GetConfig(140u);
				uint curValue = 0;
				if (config_t_system_config != null)
				{
					// If the entry is not a valid uint, TryParse writes 0, so a missing or
					// malformed entry gives that judge level no love points.
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Perfect] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(141u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Great] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(142u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Cool] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(143u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Bad] = curValue;
			}
			else if (this.danceMode == eDanceGameMode.Audition)
			{
				this.LoveTrough = Config_t_system_config.Singleton.AuditionLoveTrough;
				judgeLoveValue.Clear();

				Item_t_system_config config_t_system_config = Config_t_system_config.Singleton.GetConfig(151u);
				uint curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Perfect] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(152u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Great] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(153u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Cool] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(154u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Bad] = curValue;
			}
			else if (this.danceMode == eDanceGameMode.Dynamic)
			{
				this.LoveTrough = Config_t_system_config.Singleton.DynamicLoveTrough;
				judgeLoveValue.Clear();

				Item_t_system_config config_t_system_config = Config_t_system_config.Singleton.GetConfig(156u);
				uint curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Perfect] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(157u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Great] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(158u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Cool] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(159u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Bad] = curValue;
			}
			else if (this.danceMode == eDanceGameMode.Track)
			{
				this.loveComboLvl = Config_t_system_config.Singleton.CoupleTrackComboLvl;
				this.LoveTrough = Config_t_system_config.Singleton.TrackLoveTrough;
				judgeLoveValue.Clear();

				Item_t_system_config config_t_system_config = Config_t_system_config.Singleton.GetConfig(146u);
				uint curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Perfect] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(147u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Great] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(148u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Cool] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(149u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Bad] = curValue;
			}
			else if (this.danceMode == eDanceGameMode.BurstAu)
			{
				this.LoveTrough = Config_t_system_config.Singleton.BurstAuLoveTrough;
				judgeLoveValue.Clear();

				Item_t_system_config config_t_system_config = Config_t_system_config.Singleton.GetConfig(187u);
				uint curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Perfect] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(188u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Great] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(189u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Cool] = curValue;

				config_t_system_config = Config_t_system_config.Singleton.GetConfig(190u);
				curValue = 0;
				if (config_t_system_config != null)
				{
					uint.TryParse(config_t_system_config.f_value, out curValue);
				}

				judgeLoveValue[eNoteJudgeLevel.Bad] = curValue;
			}

			// Remote updates arrive through this message; Destroy must remove the listener when
			// the controller is discarded.
			Messenger<int, int>.AddListener("SyncPlayersLoveValue", OnSyncPlayerLoveValue);
		}

		public void Destroy()
		{
			Messenger<int, int>.RemoveListener("SyncPlayersLoveValue", OnSyncPlayerLoveValue);
		}

		/// <summary>
		/// Applies a synced value for one role. The int is narrowed to 16 bits before use. Blue is
		/// checked before red, and nothing happens when the role is unknown or the value is
		/// unchanged. On a change it reruns the team level check and broadcasts the role, its value
		/// and the current maximum.
		/// </summary>
		private void OnSyncPlayerLoveValue(int _roleID, int _loveVal)
		{
			uint roleID = (uint)_roleID;
			ushort tempValue = (ushort)_loveVal;
			if (this.blueLoveValue.ContainsKey(roleID) && this.blueLoveValue[roleID] != tempValue)
			{
				this.blueLoveValue[roleID] = tempValue;
				this.RefreshTeamLoveValueRatio(ERoomTeamColor.ERoomTeamColor_Blue);
				Messenger<uint, uint, uint>.Broadcast("RefreshPlayersLoveValue", roleID, this.blueLoveValue[roleID], this.MaxLoveValue);
				return;
			}
			else if (this.redLoveValue.ContainsKey(roleID) && this.redLoveValue[roleID] != tempValue)
			{
				this.redLoveValue[roleID] = tempValue;
				this.RefreshTeamLoveValueRatio(ERoomTeamColor.ERoomTeamColor_Red);
				Messenger<uint, uint, uint>.Broadcast("RefreshPlayersLoveValue", roleID, this.redLoveValue[roleID], this.MaxLoveValue);
			}
		}

		/// <summary>
		/// Returns true only when the state flips. For example, with loveComboLvl 10, combo 11
		/// enters combo love and broadcasts ChangeCoupleComboLvl. A later combo of 10 or less
		/// leaves it and broadcasts BubbleModelChangeComboLvl with 0.
		/// </summary>
		public bool UpdateLoveCombo(uint combo)
		{
			if (!this.isInComboLove)
			{
				if (combo > this.loveComboLvl)
				{
					this.isInComboLove = true;
					Messenger.Broadcast("ChangeCoupleComboLvl");
					return true;
				}
			}
			else
			{
				if (combo <= this.loveComboLvl)
				{
					this.isInComboLove = false;
					Messenger<int>.Broadcast("BubbleModelChangeComboLvl", 0);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Adds points only during combo love. The return value is the per-note value, not
		/// multiplied by count. For example, with Perfect worth 5 and count 3, SelfLoveValue grows
		/// by 15 and 5 is returned. Outside combo love, or for a level worth 0, nothing changes.
		/// </summary>
		public uint CalculateSelfLoveValue(eNoteJudgeLevel lvl, byte count = 1)
		{
			if (this.isInComboLove)
			{
				this.calValue = 0;
				this.judgeLoveValue.TryGetValue(lvl, out this.calValue);

				if (calValue != 0)
				{
					SelfLoveValue += (this.calValue * count);
					RefreshTeamLoveValueRatio(selfTeamColor);
				}

				return calValue;
			}

			return 0;
		}

		/// <summary>
		/// True only when the level has a configured value greater than zero.
		/// </summary>
		public bool HasJudgeLoveValue(eNoteJudgeLevel lvl)
		{
			if (this.judgeLoveValue.ContainsKey(lvl) && this.judgeLoveValue[lvl] > 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Assumes every combo past the threshold is Perfect. For example, allCombo 110,
		/// loveComboLvl 10 and Perfect worth 5 give (110 - 10) * 5 = 500, doubled to 1000. Until
		/// this or the other overload runs, MaxLoveValue is 0 and team levels never change.
		/// </summary>
		public void CalculateTotalLoveValue(uint allCombo)
		{
			uint tempVal = 0;
			this.judgeLoveValue.TryGetValue(eNoteJudgeLevel.Perfect, out tempVal);

			//计算总共的心跳值
			if (allCombo > this.loveComboLvl)
			{
				MaxLoveValue = (allCombo - this.loveComboLvl) * tempVal;
			}
			else
			{
				MaxLoveValue = 0;
			}

			MaxLoveValue *= 2;
		}

		/// <summary>
		/// Treats each byte as a percentage of the Perfect value, using integer division per entry.
		/// For example, with Perfect worth 5 and entries 100 and 50: 500/100 = 5 and 250/100 = 2,
		/// total 7, doubled to 14.
		/// </summary>
		public void CalculateTotalLoveValue(byte[] lvlList)
		{
			uint perfectVal = 0;
			uint totalVal = 0;
			this.judgeLoveValue.TryGetValue(eNoteJudgeLevel.Perfect, out perfectVal);
			for (int i = 0; i < lvlList.Length; i++)
			{
				totalVal += lvlList[i] * perfectVal / 100;
			}

			MaxLoveValue = totalVal * 2;
		}
		
		/// <summary>
		/// Sums the team's stored values, divides by MaxLoveValue and finds the new level. It is
		/// skipped when no thresholds are loaded or the maximum is 0, which also avoids dividing by
		/// zero.
		/// </summary>
		private void RefreshTeamLoveValueRatio(ERoomTeamColor team)
		{
			if (team == ERoomTeamColor.ERoomTeamColor_Blue)
			{
				uint TeamTotalLove = 0;
				for (int i = 0; i < blueIDList.Count; i++)
				{
					if (blueLoveValue.ContainsKey(blueIDList[i]))
					{
						TeamTotalLove += blueLoveValue[blueIDList[i]];
					}
				}

				if (this.LoveTrough != null && this.MaxLoveValue > 0)
				{
					float ratio = TeamTotalLove * 1.0f / MaxLoveValue;
					int changeLvl = 0;
					for (int i = 0; i < this.LoveTrough.Length; i++)
					{
						// The loop does not stop at the first match, so the last threshold
						// exceeded sets the level. With thresholds [0.3, 0.6, 0.9] and total 700
						// of 1000, the ratio 0.7 gives level 2.
						if (ratio > this.LoveTrough[i])
						{
							changeLvl = i + 1;
						}
					}

					// Only a rise is stored and broadcast. A lower ratio leaves the previous level
					// in place.
					if (changeLvl > this.blueLoveLvl)
					{
						this.blueLoveLvl = changeLvl;
						Messenger<ERoomTeamColor, int>.Broadcast("ChangeCoupleLoveLevel", team, this.blueLoveLvl);
					}
				}
			}
			else if (team == ERoomTeamColor.ERoomTeamColor_Red)
			{
				uint TeamTotalLove = 0;
				for (int i = 0; i < redIDList.Count; i++)
				{
					if (redLoveValue.ContainsKey(redIDList[i]))
					{
						TeamTotalLove += redLoveValue[redIDList[i]];
					}
				}

				if (this.LoveTrough != null && this.MaxLoveValue > 0)
				{
					float ratio = TeamTotalLove * 1.0f / MaxLoveValue;
					int changeLvl = 0;
					for (int i = 0; i < this.LoveTrough.Length; i++)
					{
						if (ratio > this.LoveTrough[i])
						{
							changeLvl = i + 1;
						}
					}
					
					if (changeLvl > this.redLovelvl)
					{
						this.redLovelvl = changeLvl;
						Messenger<ERoomTeamColor, int>.Broadcast("ChangeCoupleLoveLevel", team, redLovelvl);
					}
				}
			}
		}
	}
}
