/*
 * Shows a live score during a peak-match dance. Opening the window resets the score to zero, each
 * "OnDanceScoreSyncToServer" message replaces the shown value, and "DanceEndResult" closes the
 * window. RegisterMessage and RemoveMessage must stay paired so both handlers are removed when the
 * window goes.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Messenger;

namespace Modules.UI
{
	public class UI_PeakMatchDanceWnd_jalmerel : UI_AutoSortDepthWnd
	{
		[SerializeField] private GameObject m_root;	// 根节点
		[SerializeField] private UILabel m_labelScore;      // 分数文字

		private int m_assistedScore;

		protected override UIFlag UIFlag
		{
			get { return UIFlag.ui_peakmatch_dance; }
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);

			m_assistedScore = 0;
			// Calling the handler with 0 also turns on m_root and writes the label, so a fresh
			// window shows a zero score before the first sync arrives.
			OnScoreChange(0);
		}

		#region 注册消息

		public override void RegisterMessage()
		{
			base.RegisterMessage();

			Messenger<int>.AddListener("OnDanceScoreSyncToServer", OnScoreChange);
			Messenger.AddListener("DanceEndResult", OnDanceEnd);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();

			Messenger<int>.RemoveListener("OnDanceScoreSyncToServer", OnScoreChange);
			Messenger.RemoveListener("DanceEndResult", OnDanceEnd);
		}

		#endregion

		private void OnDanceEnd()
		{
			Close();
		}

		private void OnScoreChange(int currentScore)
		{
			m_assistedScore = currentScore;
			m_root.SetActive(true);

			var tempString = Localization.Get("分数：");
			// The label is the localized prefix followed directly by the score.
			m_labelScore.text = string.Format("{0}{1}", tempString, m_assistedScore);
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
		}
	}
}
