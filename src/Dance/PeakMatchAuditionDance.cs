/*
 * Runs a peak-match dance in audition mode, with the arrows handled by an AuditionArrowsController
 * that exists only after the dance UI is open. LoadUI loads the audition UI, then the theatre and
 * peak-match UI in turn, before setting isLoadUI. BeginGame waits for the dance UI, runs the base
 * begin, then starts the controller on the BGM source. Update drives the controller and ends the
 * dance once when it reports IsEnd, and a miss message sends the player into its miss reaction.
 */
using Common;
using ClientData;
using Modules;
using System.Collections;
using UnityEngine;
using Common.Messenger;
using Modules.UI;
using static GameDefine;
using JallaRa;

namespace Dance
{
	public class PeakMatchAuditionDance : PeakMatchDance
	{
		public PeakMatchAuditionDance():base(eDanceGameMode.PeakMatchAudition)
		{
		}

		public override void RegisterMessenger()
		{
			base.RegisterMessenger();
			Messenger.AddListener(MessengerEventDef.AuditionHitMiss, OnPlayMissAnim);
		}

		public override void RemoveMessenger()
		{
			base.RemoveMessenger();
			Messenger.RemoveListener(MessengerEventDef.AuditionHitMiss, OnPlayMissAnim);
		}
		protected override void LoadUI()
		{
			base.LoadUI();
			loadUICoroutine = Mono.StartCoroutine(loadUIAssets());
		}
		private IEnumerator loadUIAssets()
		{
            var itor = UIManager.ShowUIAsync(UIFlag.ui_dance_audition);
			while (itor.MoveNext())
			{
				yield return null;
			}
            itor = UIManager.ShowUIAsync(UIFlag.ui_starlight_theatre, UIFlag.ui_peakmatch_dance);
			while (itor.MoveNext())
			{
				yield return null;
			}
			isLoadUI = true;
		}

		protected override void BeginGame()
		{
			Mono.StartCoroutine(AsynBeginGame());
		}
		private IEnumerator AsynBeginGame()
		{
			// The dance UI must be open before base.BeginGame runs and the arrows controller
			// starts.
			yield return Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, danceType, UIFlag.ui_dress_select));
			base.BeginGame();
			m_arrowsCtrl = new AuditionArrowsController();
			m_arrowsCtrl.Init(AudioManager.GetAudioSource(eAudioChannel.BGM), musicData, Difficulty, starBossCtrl);
		}
		/// <summary>
		/// Null until AsynBeginGame finishes and again after Dispose; Update skips it while null.
		/// </summary>
		private AuditionArrowsController m_arrowsCtrl;
		/// <summary>
		/// Makes OnDanceEnd run only once, even though IsEnd stays true on later frames.
		/// </summary>
		private bool m_isSendEndRoom;

		protected override uint TotalComboCount
		{
			get { return (uint)m_arrowsCtrl.TotalComboCount; }
		}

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
		public override void Dispose()
		{
			if (m_arrowsCtrl != null)
			{
				// The controller is stopped and dropped before the base cleanup runs.
				m_arrowsCtrl.Stop();
				m_arrowsCtrl = null;
			}
			base.Dispose();
		}

		private void OnPlayMissAnim()
		{
			Player.SuspendToDanceMiss();
		}
	}
}
