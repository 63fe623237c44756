/*
 * Base for the starlight theatre dance modes; each subclass supplies its total combo count. Static
 * helpers turn a settlement grade into a score: the music's mode picks a per-star total score
 * table and a config percent for that grade. Start clears team colours and takes the song info
 * from the parameter's extra data. A listener stores the end-of-dance results, and settlement
 * shows the theatre window with the combo count. Going back reloads the world UI, reopens the
 * album's song list, may announce that the next album unlocked, and then requests fresh album
 * info.
 */
using Common; using GameHelper = JallaRa.GameHelper;
using Dance.MusicTool;
using ClientData;
using Modules;
using Modules.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dance
{
	/// <summary>
	/// 	星舞台的舞蹈，包括了泡泡、动态、试音等模式。
	/// </summary>
	public abstract class StarlightTheatreDance : BaseDance
	{
		/// <summary>
		/// Song info taken from DanceParameter.ExtraData in Start; its Config and Data feed the
		/// stage window, the settlement and the unlock check.
		/// </summary>
		UI_StarlightTheatreSongInfoWidget.Content m_songInfoContent;
		#region Property
		/// <summary>
		/// 模式对应的总计Combo数
		/// </summary>
		protected abstract uint TotalComboCount { get; }

		protected UI_StarlightTheatreSongInfoWidget.Content SongInfoContent { get { return m_songInfoContent; } }

		/// <summary>
		/// Results from the end-of-dance notification; while null or empty, BackToSongWnd skips the
		/// unlock check.
		/// </summary>
		List<JallaRa.DancingResult> m_listResult;
		/// <summary>
		/// Copy of musicData taken when settlement opens, for use after the dance in BackToSongWnd.
		/// </summary>
		MusicData m_musicData;
		#endregion

		/// <summary>
		/// f_MusicMode picks the table and percent source: 1 bubble, 2 audition, 3 dynamic, 4
		/// track; any other value throws. The table is indexed by f_MusicStar minus one. E.g. star
		/// 3, table[2] = 200000, percent 60 gives 200000 * 60 / 100 = 120000.
		/// </summary>
		public static int GetLevelScore(eSettlementLevel level, Item_t_perform_music performMusic, MusicData musicData)
		{
			var threshold = performMusic.f_MusicStar;
			int[] totalScores;
			int percent;
			switch (performMusic.f_MusicMode)
			{
				case 1:
					totalScores = musicData.TotalScoreBubble;
					percent = GetBubbleScoreLevelPercent(level);
					break;

				case 2:
					totalScores = musicData.TotalScoreAudition;
					percent = GetAuditionScoreLevelPercent(level);
					break;

				case 3:
					totalScores = musicData.TotalScoreDynamic;
					percent = GetDynamicScoreLevelPercent(level);
					break;

				case 4:
					totalScores = musicData.TotalScoreTrack;
					percent = GetTrackScoreLevelPercent(level);
					break;

				default:
					throw new InvalidOperationException("Unknown music mode: " + performMusic.f_MusicMode);
			}
			// Multiplying before the integer division keeps precision, but the product must fit in
			// an int; f_MusicStar must point inside the table.
			return totalScores[threshold - 1] * percent / 100;
		}

		/// <summary>
		/// Reads the bubble-mode entry for grades S to D from the settlement coefficient config;
		/// None, Max and any other value throw.
		/// </summary>
		public static int GetBubbleScoreLevelPercent(eSettlementLevel level)
		{
			string entry;
			switch (level)
			{
				case eSettlementLevel.S: entry = Config_t_settlement_coefficient.Singleton.Config.f_SEvaluateSection; break;
				case eSettlementLevel.A: entry = Config_t_settlement_coefficient.Singleton.Config.f_AEvaluateSection; break;
				case eSettlementLevel.B: entry = Config_t_settlement_coefficient.Singleton.Config.f_BEvaluateSection; break;
				case eSettlementLevel.C: entry = Config_t_settlement_coefficient.Singleton.Config.f_CEvaluateSection; break;
				case eSettlementLevel.D: entry = Config_t_settlement_coefficient.Singleton.Config.f_DEvaluateSection; break;
				case eSettlementLevel.None:
				case eSettlementLevel.Max:
					throw new InvalidOperationException("Unexpected eSettlementLevel: " + level);
				default:
					throw new InvalidOperationException("Unknown eSettlementLevel: " + level);
			}

			return DecodePercent(entry);
		}

		/// <summary>
		/// Same as the bubble lookup but reads the track-mode entries.
		/// </summary>
		public static int GetTrackScoreLevelPercent(eSettlementLevel level)
		{
			string entry;
			switch (level)
			{
				case eSettlementLevel.S: entry = Config_t_settlement_coefficient.Singleton.Config.f_TrajectorySEvaluateSection; break;
				case eSettlementLevel.A: entry = Config_t_settlement_coefficient.Singleton.Config.f_TrajectoryAEvaluateSection; break;
				case eSettlementLevel.B: entry = Config_t_settlement_coefficient.Singleton.Config.f_TrajectoryBEvaluateSection; break;
				case eSettlementLevel.C: entry = Config_t_settlement_coefficient.Singleton.Config.f_TrajectoryCEvaluateSection; break;
				case eSettlementLevel.D: entry = Config_t_settlement_coefficient.Singleton.Config.f_TrajectoryDEvaluateSection; break;
				case eSettlementLevel.None:
				case eSettlementLevel.Max:
					throw new InvalidOperationException("Unexpected eSettlementLevel: " + level);
				default:
					throw new InvalidOperationException("Unknown eSettlementLevel: " + level);
			}

			return DecodePercent(entry);
		}

		/// <summary>
		/// Same lookup for audition mode.
		/// </summary>
		public static int GetAuditionScoreLevelPercent(eSettlementLevel level)
		{
			string entry;
			switch (level)
			{
				case eSettlementLevel.S: entry = Config_t_settlement_coefficient.Singleton.Config.f_AUSEvaluateSection; break;
				case eSettlementLevel.A: entry = Config_t_settlement_coefficient.Singleton.Config.f_AUAEvaluateSection; break;
				case eSettlementLevel.B: entry = Config_t_settlement_coefficient.Singleton.Config.f_AUBEvaluateSection; break;
				case eSettlementLevel.C: entry = Config_t_settlement_coefficient.Singleton.Config.f_AUCEvaluateSection; break;
				case eSettlementLevel.D: entry = Config_t_settlement_coefficient.Singleton.Config.f_AUDEvaluateSection; break;
				case eSettlementLevel.None:
				case eSettlementLevel.Max:
					throw new InvalidOperationException("Unexpected eSettlementLevel: " + level);
				default:
					throw new InvalidOperationException("Unknown eSettlementLevel: " + level);
			}

			return DecodePercent(entry);
		}

		/// <summary>
		/// Same lookup for dynamic mode.
		/// </summary>
		public static int GetDynamicScoreLevelPercent(eSettlementLevel level)
		{
			string entry;
			switch (level)
			{
				case eSettlementLevel.S: entry = Config_t_settlement_coefficient.Singleton.Config.f_DynamicSEvaluateSection; break;
				case eSettlementLevel.A: entry = Config_t_settlement_coefficient.Singleton.Config.f_DynamicAEvaluateSection; break;
				case eSettlementLevel.B: entry = Config_t_settlement_coefficient.Singleton.Config.f_DynamicBEvaluateSection; break;
				case eSettlementLevel.C: entry = Config_t_settlement_coefficient.Singleton.Config.f_DynamicCEvaluateSection; break;
				case eSettlementLevel.D: entry = Config_t_settlement_coefficient.Singleton.Config.f_DynamicDEvaluateSection; break;
				case eSettlementLevel.None:
				case eSettlementLevel.Max:
					throw new InvalidOperationException("Unexpected eSettlementLevel: " + level);
				default:
					throw new InvalidOperationException("Unknown eSettlementLevel: " + level);
			}

			return DecodePercent(entry);
		}

		private static int DecodePercent(string str)
		{
			// Only the first number of the parsed entry is used; any later numbers are ignored.
			return GameHelper.ParseIntArray(str)[0];
		}

		public StarlightTheatreDance(eDanceGameMode danceMode) : base(danceMode) { }

		/// <summary>
		/// 开始游戏前的准备工作
		/// </summary>
		public override void Start(DanceParameter param)
		{
			// The null checks cover only this loop; the ExtraData read below still needs a
			// non-null param.
			if (param != null && param.DancePlayerDataList != null)
			{
				for (int i = 0; i < param.DancePlayerDataList.Count; i++)
				{
					param.DancePlayerDataList[i].TeamColor = JallaRa.ERoomTeamColor.ERoomTeamColor_None;
				}
			}
			base.Start(param);
			// Set after the base start, so it overrides whatever dance type that assigned.
			this.danceType = eDanceGameType.None;
			// The cast requires ExtraData to be song-info content; any other type throws
			// InvalidCastException.
			m_songInfoContent = (UI_StarlightTheatreSongInfoWidget.Content)param.ExtraData;
		}

		public override void RegisterMessenger()
		{
			base.RegisterMessenger();
			// Removed with the same key and handler in RemoveMessenger.
			Common.Messenger.Messenger<List<JallaRa.DancingResult>>.AddListener(ClientData.ClientRoom.str_NotifyEndDancing, NotifyEndDancing);
		}
		void NotifyEndDancing(List<JallaRa.DancingResult> listResult)
		{
			m_listResult = listResult;
		}

		/// <summary>
		/// 生成并打开结算界面
		/// </summary>
		protected override void OpenSettlementWnd(SettlementInfo info)
		{
			// Stored here because BackToSongWnd runs later, after the world UI reload.
			m_musicData = musicData;
			var arg = new UI_StarlightTheatreSettlementWnd.Content
			{
				Players = danceParam.DancePlayerDataList,
				SettlementInfo = info,
				TotalComboCount = TotalComboCount,
				SongInfoContent = SongInfoContent,
				MusicData = musicData,
			};
			UIManager.ShowUISync(UIFlag.ui_settlement, UIFlag.ui_starlight_theatre_settlement, UIFlag.none, true, arg);
		}

		public override void RemoveMessenger()
		{
			base.RemoveMessenger();
			Common.Messenger.Messenger<List<JallaRa.DancingResult>>.RemoveListener(ClientData.ClientRoom.str_NotifyEndDancing, NotifyEndDancing);
		}

		/// <summary>
		/// 加载资源阶段通知，0到1的小数值
		/// </summary>
		protected override void SendPreparingProgress(float rate, bool autoClose = true)
		{
			// autoClose is ignored; the loading window is always shown with its flag set to true.
			UIMessageMgr.ShowLoadingWnd(rate, true);
		}

		protected void OnDanceEnd()
		{
			// Asks the room to wait for the end; results come back later through NotifyEndDancing.
			JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgWaitToEnd();
		}

		protected override void GoBack()
		{
			// BackToSongWnd runs as the callback once the world UI has loaded.
			JallaRa.Network.Utility.CSingleton<GameLogic>.Singleton.LoadWorldUIFromDance(true, BackToSongWnd);
		}
		void BackToSongWnd()
		{
			var arg = Config_t_perform_album.Singleton.GetById((int)m_songInfoContent.Config.f_AlbumID);
			UIManager.ShowUISync(UIFlag.ui_starlight_theatre, UIFlag.ui_starlight_theatre_song, UIFlag.none, true, arg);

			// The unlock message needs four things: the first result's mark reaches the C-grade
			// score, the stored best did not, the song is the album's last, and no theme ends with
			// this album. E.g. threshold 120000, mark 130000, best 100000 qualifies; a missing
			// Data counts as best 0.
			if (m_listResult != null && m_listResult.Count > 0)
			{
				int ss = GetLevelScore(eSettlementLevel.C, m_songInfoContent.Config, m_musicData);
				bool isUpdate = m_listResult[0].m_nMark >= ss;
				bool isPlayed = (m_songInfoContent.Data != null ? m_songInfoContent.Data.m_nMaxScore : 0) >= ss;
				if (isUpdate && !isPlayed)
				{
					var musicList = Config_t_perform_music.Singleton.GetMusicsByAlbum((int)m_songInfoContent.Config.f_AlbumID);
					// Compares references with the last config in the album's music list.
					if (musicList[musicList.Count - 1] == m_songInfoContent.Config)
					{
						var playedTheme = false;
						// Any theme whose album list ends with this album suppresses the message.
						for (int a = 0; a < Config_t_perform_theme.Singleton.Array.Length; a++)
						{
							var albumList = GameHelper.ParseUIntArray(Config_t_perform_theme.Singleton.Array[a].f_AlbumList);
							if (albumList[albumList.Length - 1] == m_songInfoContent.Config.f_AlbumID)
							{
								playedTheme = true;
								break;
							}
						}
						if (!playedTheme)
						{
							UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("下一个专辑解锁了。"));
						}
					}
				}
			}

			// Requested whatever the unlock check decided.
			JallaRa.Network.Utility.CSingleton<ClientData.ClientStarlightTheatre>.Singleton.RequestAlbumInfo(m_songInfoContent.Config.f_AlbumID);
		}
	}
}
