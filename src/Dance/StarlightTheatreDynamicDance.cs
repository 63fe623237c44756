/*
 * Plays the starlight theatre dynamic-arrow mode. The foot-effect load is skipped. Loading shows
 * the dynamic UI and then the stage window with song config, players and music data. BeginGame
 * waits for the dance window, runs the base start and builds a dynamic arrow controller on the BGM
 * source. Update ticks it and calls OnDanceEnd once it ends, and "AuditionHitMiss" triggers the
 * player's miss animation. The settlement combo total comes from the controller.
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

namespace Dance
{
	public class StarlightTheatreDynamicDance : StarlightTheatreDance
	{
		DynamicArrowsController m_arrowsCtrl;

		public StarlightTheatreDynamicDance() : base(eDanceGameMode.StarlightTheatreDynamic) { }

		protected override uint TotalComboCount
		{
			get
			{
				// Needs the controller to exist: it is created only in AsynBeginGame and cleared
				// by Dispose.
				return (uint)m_arrowsCtrl.TotalComboCount;
			}
		}

		/// <summary>
		/// Keeps OnDanceEnd to a single call per run.
		/// </summary>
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
		/// 装载脚底踩踏点特效
		/// </summary>
		protected override void LoadFootEff()
		{
			// Dynamic just pass the following 装载脚底踩踏点特效 step.
			isLoadFootEffect = true;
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
			var ie = UIManager.ShowUIAsync(UIFlag.ui_dance_dynamic);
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
			// coroutine builds it.
			GameDefine.Mono.StartCoroutine(AsynBeginGame());
		}

		IEnumerator AsynBeginGame()
		{
			// Suspends until the dance window is fully shown, before the base start runs.
			yield return GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));

			base.BeginGame();

			m_arrowsCtrl = new DynamicArrowsController();
			m_arrowsCtrl.Init(AudioManager.GetAudioSource(eAudioChannel.BGM), musicData, Difficulty, this.starBossCtrl);
		}

		#region Ipt
		public override void Update()
		{
			base.Update();

			if (m_arrowsCtrl != null)
			{
				m_arrowsCtrl.Update();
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
			// Here the base cleanup runs before the controller is stopped, unlike the audition and
			// bubble modes.
			base.Dispose();

			if (m_arrowsCtrl != null)
			{
				m_arrowsCtrl.Stop();
				m_arrowsCtrl = null;
			}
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
