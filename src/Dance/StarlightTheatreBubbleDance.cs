/*
 * Plays the starlight theatre bubble mode. One loading coroutine shows the bubble UI and the stage
 * window, then loads four note prefabs one at a time. It then fills a note pool with those prefabs
 * and sets up a crit-ball controller on the player's foot and root bones. isLoadUI is set only
 * after every step. BeginGame waits for the dance window, then builds a note controller on that
 * pool and the BGM source; Update ticks it and reports the end once. Dispose tears down the
 * controller, pool, crit ball and asset items before the base cleanup.
 */
using Common;
using Common.Messenger;
using ClientData;
using Dance.MusicTool;
using Modules.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Modules;

namespace Dance
{
	public class StarlightTheatreBubbleDance : StarlightTheatreDance
	{
		BubbleNoteController m_noteCtrl;
		BubbleNoteUIPool m_notePool;
		BubbleCritBallController m_critBallCtrl;
        UnityEngine.Object m_prefabSingle;
        UnityEngine.Object m_prefabSlide;
        UnityEngine.Object m_prefabDouble;
        UnityEngine.Object m_prefabLong;
		/// <summary>
		/// Every asset item created while loading, kept so Dispose can destroy each one.
		/// </summary>
		List<NGUIAssetItem> m_assets;
		public StarlightTheatreBubbleDance() : base(eDanceGameMode.StarlightTheatreBubble)
		{
			m_isSendEndRoom = false;
		}

		protected override uint TotalComboCount
		{
			get
			{
				return m_noteCtrl.TotalComboNum;
			}
		}

		/// <summary>
		/// Guards OnDanceEnd so the end is sent once; the constructor also clears it.
		/// </summary>
		bool m_isSendEndRoom;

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
			var ie = UIManager.ShowUIAsync(UIFlag.ui_dance_bubble);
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

			m_assets = new List<NGUIAssetItem>();
			var nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_single_note");
			m_assets.Add(nguiAsset);
			// The callback captures the variable nguiAsset, which is reassigned for the next
			// prefab. Waiting here until the prefab is set makes each callback read its own item.
			// The wait uses Unity's object truth test, so it continues while the prefab is unset.
			nguiAsset.Load(() => m_prefabSingle = nguiAsset.Prefab);
			while (!m_prefabSingle) yield return null ;
			nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_slide_note");
			m_assets.Add(nguiAsset);
			nguiAsset.Load(() => m_prefabSlide = nguiAsset.Prefab);
			while (!m_prefabSlide) yield return null;
			nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_double_note");
			m_assets.Add(nguiAsset);
			nguiAsset.Load(() => m_prefabDouble = nguiAsset.Prefab);
			while (!m_prefabDouble) yield return null;
			nguiAsset = new NGUIAssetItem("ui_dance_bubble", "ui_long_note");
			m_assets.Add(nguiAsset);
			nguiAsset.Load(() => m_prefabLong = nguiAsset.Prefab);
			while (!m_prefabLong) yield return null;

			// The pool's effects load asynchronously; prefabs are handed over and the pool notes
			// built only after that finishes.
			bool isInitNotePool = false;
			m_notePool = new BubbleNoteUIPool();
			m_notePool.LoadEffects(() => isInitNotePool = true);
			while (!isInitNotePool)
			{
				yield return null;
			}

			// Argument order is single, double, long, slide, which differs from the load order.
			m_notePool.SetUIPrefab(m_prefabSingle, m_prefabDouble, m_prefabLong, m_prefabSlide);
			m_notePool.InitPoolNote();
			var isLoadCritBall = false;
			m_critBallCtrl = new BubbleCritBallController();

			// The cast requires the bubble window shown at the start of this coroutine; its bounce
			// curve drives the crit ball.
			UI_DanceBubble ui_dance_bubble = (UI_DanceBubble)UIManager.GetUIWnd(UIFlag.ui_dance_bubble);
			m_critBallCtrl.Init(Player.BoneFoot, Player.BoneRoot, ui_dance_bubble.ballBounceCurve, () => isLoadCritBall = true);

			while (!isLoadCritBall)
			{
				yield return null;
			}

			isLoadUI = true;
		}

		/// <summary>
		/// 开始跳舞
		/// </summary>
		protected override void BeginGame()
		{
			GameDefine.Mono.StartCoroutine(AsynBeginGame());
		}

		IEnumerator AsynBeginGame()
		{
			yield return GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));
			
			base.BeginGame();

			m_noteCtrl = new BubbleNoteController();
			// The note controller is attached to the dance window's GameObject, which the yield
			// above waited for.
			m_noteCtrl.Init(UIManager.GetUIWnd(UIFlag.ui_dance).gameObject,
				 AudioManager.GetAudioSource(eAudioChannel.BGM),
				 musicData, Difficulty, m_notePool, this.starBossCtrl);
		}

		#region Ipt
		public override void Update()
		{
			base.Update();

			if (m_noteCtrl != null)
			{
				m_noteCtrl.Update();
				if (!m_isSendEndRoom && m_noteCtrl.IsEnd)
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
			// The controller is stopped before the pool it was given is destroyed.
			if (m_noteCtrl != null)
			{
				m_noteCtrl.Stop();
				m_noteCtrl = null;
			}
			if (m_notePool != null)
			{
				m_notePool.Destroy();
				m_notePool = null;
			}
			if (m_critBallCtrl != null)
			{
				m_critBallCtrl.Destroy();
				m_critBallCtrl = null;
			}
			m_prefabDouble = null;
			m_prefabLong =	null;
			m_prefabSingle = null;
			m_prefabSlide = null;
			// Each loaded asset item is destroyed after the prefab references are dropped; a null
			// list means loading never reached that point.
			if (m_assets != null)
			{
				for (int i = 0; i < m_assets.Count; i++)
				{
					m_assets[i].Destroy();
				}
				m_assets = null;
			}

			base.Dispose();
		}
		#endregion
	}
}
