/*
 * Plays the starlight theatre audition mode. Loading shows the audition UI, then the theatre stage
 * window filled with the song config, players and music data. BeginGame defers into a coroutine
 * that waits for the dance window, runs the base start and builds an audition arrow controller on
 * the BGM source. Update ticks that controller and calls OnDanceEnd once it ends. The settlement
 * combo total is read from the same controller.
 */
using Common;
using Common.Messenger;
using ClientData;
using Dance.MusicTool;
using Modules.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Modules;
using JallaRa.Network.Utility;

namespace Dance
{
	public class StarlightTheatreAuditionDance : StarlightTheatreDance
	{
		AuditionArrowsController m_arrowsCtrl;

		public StarlightTheatreAuditionDance() : base(eDanceGameMode.StarlightTheatreAudition) { }

		protected override uint TotalComboCount
		{
			get
			{
				// Needs the controller to exist: it is created only in AsynBeginGame and cleared
				// by Dispose.
				return (uint)m_arrowsCtrl.TotalComboCount;
			}
		}

		bool m_isSendEndRoom = false;

		public override void RegisterMessenger()
		{
			base.RegisterMessenger();
			Messenger.AddListener("AuditionHitMiss", OnPlayMissAnim);
		}

		public override void RemoveMessenger()
		{
			base.RemoveMessenger();
			Messenger.RemoveListener("AuditionHitMiss", OnPlayMissAnim);
		}

		/// <summary>
		/// 异步装载UI资源等
		/// </summary>
		protected override void LoadUI()
		{
			base.LoadUI();

			loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
		}

		IEnumerator loadUIAssets()
		{
			var ie = UIManager.ShowUIAsync(UIFlag.ui_dance_audition);
			while (ie.MoveNext())
			{
				yield return null;
			}

			//加载4*3星舞台上的场景UI
			var uiArg = new UI_StarlightTheatreDanceWnd.Content
			{
				ConfigMusic = SongInfoContent.Config,
				Players = danceParam.DancePlayerDataList,
				MusicData = musicData
			};
			ie = UIManager.ShowUIAsync(UIFlag.ui_starlight_theatre, UIFlag.ui_starlight_theatre_dance, UIFlag.none, false, uiArg);
			while (ie.MoveNext()) yield return null;

			isLoadUI = true;
		}

		/// <summary>
		/// 开始跳舞
		/// </summary>
		protected override void BeginGame()
		{
			// BeginGame returns before the controller exists; Update skips arrow ticking until the
			// coroutine has built it.
			GameDefine.Mono.StartCoroutine(AsynBeginGame());
		}

		IEnumerator AsynBeginGame()
		{
			// Yielding the started coroutine suspends here until the dance window is fully shown,
			// so the base start sees it ready.
			yield return GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));

			base.BeginGame();

			m_arrowsCtrl = new AuditionArrowsController();
			m_arrowsCtrl.Init(AudioManager.GetAudioSource(eAudioChannel.BGM), musicData, Difficulty, this.starBossCtrl);
		}

		#region Ipt
		public override void Update()
		{
			base.Update();

			if (m_arrowsCtrl != null)
			{
				m_arrowsCtrl.Update();
				// The flag keeps OnDanceEnd, which sends the wait-to-end request, to a single call
				// per run.
				if (!m_isSendEndRoom && m_arrowsCtrl.IsEnd)
				{
					OnDanceEnd();
					m_isSendEndRoom = true;
				}
			}
		}

		/// <summary>
		/// 处理游戏结束时的收尾
		/// </summary>
		public override void Dispose()
		{
			// The controller is stopped before the base cleanup runs.
			if (m_arrowsCtrl != null)
			{
				m_arrowsCtrl.Stop();
				m_arrowsCtrl = null;
			}

			base.Dispose();
		}
		#endregion

		#region Notify

		/// <summary>
		/// 通知玩家角色播放失误动画
		/// </summary>
		void OnPlayMissAnim()
		{
			Player.SuspendToDanceMiss();
		}
		#endregion
	}
}
