/*
 * Runs the guided dynamic-arrow dance mode. Loading shows the novice guide window and then the
 * dynamic dance window, one after the other. When the dance begins, an arrow controller is built
 * on the BGM audio source, music data and difficulty, and it is ticked every frame. The end
 * handler runs once, on the first frame the controller reports it has ended. While listeners are
 * registered, an "AuditionHitMiss" message makes the player character play its miss animation.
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
	public class DynamicDanceGuide : DanceGuide
	{
		DynamicArrowsController m_arrowsCtrl;

		public DynamicDanceGuide() : base(eDanceGameMode.DynamicGuide) { }

		/// <summary>
		/// Set once the end has been reported, so OnDanceEnd runs only on the first frame IsEnd is
		/// true.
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
			var ie = UIManager.ShowUIAsync(
				UIFlag.ui_novice_guide, UIFlag.ui_dance_dynamic_guide, UIFlag.none, false);
			// Steps the async UI load by hand, one frame per step, so the second window is
			// requested only after the first has finished.
			while (ie.MoveNext())
			{
				yield return null;
			}

			ie = UIManager.ShowUIAsync(UIFlag.ui_dance_dynamic, null);
			while (ie.MoveNext())
			{
				yield return null;
			}

			// Marks UI loading done only after both windows have been shown.
			isLoadUI = true;
		}

		/// <summary>
		/// 开始跳舞
		/// </summary>
		protected override void BeginDance()
		{
			base.BeginDance();

			m_arrowsCtrl = new DynamicArrowsController();
			m_arrowsCtrl.Init(AudioManager.GetAudioSource(eAudioChannel.BGM), musicData, Difficulty, starBossCtrl);
		}

		#region Ipt
		public override void Update()
		{
			base.Update();

			// The controller is null until BeginDance and after Dispose, so arrows are not ticked
			// in those phases.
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
