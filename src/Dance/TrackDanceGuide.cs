/*
 * Runs the guided track mode. Loading shows the track window with its guide, then the novice guide
 * window. BeginDance defers into a coroutine that shows the track window and waits for the note
 * controller to load its assets. It then waits for the crit ball to set up on the player's bones
 * and the window's bounce curve, and only then runs the base BeginDance and broadcasts that the
 * track UI root is active. Update ticks the note controller once its assets are ready; at the end
 * it hides the track window and calls OnDanceEnd once.
 */
using Modules.UI;
using UnityEngine;
using System.Collections.Generic;
using JallaRa;
using UIAnimation;
using Modules;
using System.Collections;
using ClientData;
using Common.Messenger;
using Dance.MusicTool;
using Common;

namespace Dance
{
	public class TrackDanceGuide : DanceGuide
	{
		TrackNoteController noteController;
		BubbleCritBallController critBallCtrl;
		/// <summary>
		/// Set by the asset-load callback; Update checks it so the controller is not ticked before
		/// its assets are in.
		/// </summary>
		private bool isInitController;

		public TrackDanceGuide() : base(eDanceGameMode.TrackGuide) { }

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
			var ie = UIManager.ShowUIAsync(UIFlag.ui_dance_track, UIFlag.ui_dance_track_guide, UIFlag.none, false);
			while (ie.MoveNext())
			{
				yield return null;
			}
			ie = UIManager.ShowUIAsync(UIFlag.ui_novice_guide, UIFlag.ui_track_dance_guide, UIFlag.none, false);
			while (ie.MoveNext())
			{
				yield return null;
			}

			isLoadUI = true;
		}

		/// <summary>
		/// 开始跳舞
		/// </summary>
		protected override void BeginDance()
		{
			// The base BeginDance runs only at the end of the coroutine, after all loading.
			GameDefine.Mono.StartCoroutine(AsynBeginGame());
		}

		private IEnumerator AsynBeginGame()
		{
			var ie = UIManager.ShowUIAsync(UIFlag.ui_dance_track);
			while (ie.MoveNext())
			{
				yield return null;
			}
			// Cleared before the new controller loads, so Update waits for this load.
			isInitController = false;
			noteController = new TrackNoteController(musicData, Difficulty, this.starBossCtrl);
			noteController.LoadAsset(() => isInitController = true);

			while (!isInitController)
			{
				yield return null;
			}
			var isLoadCritBall = false;
			critBallCtrl = new BubbleCritBallController();
			UI_DanceTrack ui_dance_track = (UI_DanceTrack)UIManager.GetUIWnd(UIFlag.ui_dance_track);
			// The cast requires the track window shown above to be a UI_DanceTrack.
			critBallCtrl.Init(Player.BoneFoot, Player.BoneRoot, ui_dance_track.ballBounceCurve, () => isLoadCritBall = true);
			while (!isLoadCritBall)
			{
				yield return null;
			}
			base.BeginDance();
			Messenger<bool>.Broadcast("OnChangeTrackUIRootActive", true);
			// Cleared once the dance starts, so this run's end can be reported.
			m_broadcastedDanceEnd = false;
		}

		private bool m_broadcastedDanceEnd = false;

		#region Ipt
		public override void Update()
		{
			base.Update();

			if (noteController != null && this.isInitController)
			{
				noteController.Update();

				if (noteController.IsEnd && !m_broadcastedDanceEnd)
				{
					// The window is hidden before the end is handled; this step is skipped if the
					// window is not found.
					UIWndBase ui_dance_track = UIManager.GetUIWnd(UIFlag.ui_dance_track);
					if (ui_dance_track != null)
					{
						ui_dance_track.SetActiveByRoot(false);
					}

					OnDanceEnd();
					m_broadcastedDanceEnd = true;
				}

			}
		}

		/// <summary>
		/// 处理游戏结束时的收尾
		/// </summary>
		public override void Dispose()
		{
			// The note controller and crit ball are destroyed before the base cleanup.
			if (noteController != null)
			{
				noteController.Destroy();
				noteController = null;
			}
			if (critBallCtrl != null)
			{
				critBallCtrl.Destroy();
				critBallCtrl = null;
			}

			base.Dispose();
		}
		#endregion
	}
}
