/*
 * Runs the track-dance tutorial as a coroutine while this window is shown. The coroutine and the
 * widget's dialog clicks communicate through m_index: each click increments it, and the coroutine
 * waits while it still equals the local step. Between the two dialogs, the coroutine watches the
 * track controller's IsPlaying flag and CurrentBeatIndex to show and hide finger hints.
 * OnDanceEnd, triggered by a messenger event, shows one more dialog, and clicking it finishes the
 * dance.
 */
using Common;
using Common.Messenger;
using Modules.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_TrackDanceGuideWnd : UI_AutoSortDepthWnd
{
	[SerializeField]
	UI_DanceGuideWidget m_guideWidget;
	[SerializeField]
	GameObject m_buttonLeft;      // 播放器左侧按钮
	[SerializeField]
	GameObject m_buttonRight;     // 播放器右侧按钮
	private int m_index;
	private bool m_danceEnd;      // 舞蹈是否结束
	private Coroutine m_guideCoroutine;
	private UI_DanceTrackGuide m_trackCtrlWnd;

	protected override UIFlag UIFlag { get { return UIFlag.ui_track_dance_guide; } }
	/// <summary>
	/// Looked up from UIManager on first use and cached once found.
	/// </summary>
	public UI_DanceTrackGuide TrackCtrlWnd
	{
		get
		{
			if (m_trackCtrlWnd == null)
			{
				m_trackCtrlWnd = UIManager.GetUIWnd(UIFlag.ui_dance_track_guide) as UI_DanceTrackGuide;
			}

			return m_trackCtrlWnd;
		}
	}

	public override void InitWndOnStart()
	{
		base.InitWndOnStart();
		m_guideWidget.OnClickDialogEvent = this.OnClickDialog;
	}

	/// <summary>
	/// After OnDanceEnd has set m_danceEnd, the next dialog click ends the dance through
	/// DanceModule.
	/// </summary>
	private void OnClickDialog()
	{
		++m_index;
		if(m_danceEnd)
		{
			AppInterface.DanceModule.FinishDance();
		}
	}
	/// <summary>
	/// Subscribes before starting the guide so an end event during it is caught; OnHideWnd removes
	/// the listener and stops the coroutine.
	/// </summary>
	public override void OnShowWnd(UIWndData wndData)
	{
		base.OnShowWnd(wndData);
		Messenger.AddListener("NoviceGuide_EndDance", OnDanceEnd);
		this.StartGuide();
	}
	public override void OnHideWnd()
	{
		base.OnHideWnd();
		Messenger.RemoveListener("NoviceGuide_EndDance", OnDanceEnd);
		if (m_guideCoroutine != null)
			GameDefine.Mono.StopCoroutine(m_guideCoroutine);
	}

	/// <summary>
	/// Resets both fields so that reopening the window restarts the guide from the first dialog.
	/// </summary>
	void StartGuide()
	{
		m_index = 0;
		m_danceEnd = false;
		// Runs on the shared game MonoBehaviour, so OnHideWnd stops it by its handle.
		m_guideCoroutine = GameDefine.Mono.StartCoroutine(GuideEtor());
	}

	System.Collections.IEnumerator GuideEtor()
	{
		yield return new WaitForSeconds(1.5f);

		m_guideWidget.ActiveGreyBackground = true;




		int step = 0;
		m_guideWidget.ShowDialog(Localization.Get("欢迎来到轨迹教学，接下来我们便来学习这种轻松有趣的游戏模式吧！"), GuiderData.ActionType.MaiMeng);

		// Waits until a dialog click has moved m_index past step.
		while (m_index == step)
		{
			yield return null;
		}

		++step;

		yield return new WaitForSeconds(1f);
		// Starts the track. Each following block waits for playback to stop, shows a hint, and
		// hides it once playback resumes.
		this.TrackCtrlWnd.TrackCtrl.IsPlaying = true;
		yield return new WaitForEndOfFrame();
		while (this.TrackCtrlWnd.TrackCtrl.IsPlaying)
			yield return null;

		m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.LeftClick, m_buttonLeft, Localization.Get("当节拍器与蓝色音符重合时，点击屏幕左侧"), NoviceGuideConfig.ContentPos.TopRight, true);
		while (!TrackCtrlWnd.TrackCtrl.IsPlaying)
			yield return null;
		m_guideWidget.HideTextAndFinger();

		while (TrackCtrlWnd.TrackCtrl.IsPlaying)
			yield return null;
		m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.RightClick, m_buttonRight, Localization.Get("当节拍器与红色音符重合时，点击屏幕右侧"), NoviceGuideConfig.ContentPos.TopLeft, true);
		while (!TrackCtrlWnd.TrackCtrl.IsPlaying)
			yield return null;
		m_guideWidget.HideTextAndFinger();

		while (TrackCtrlWnd.TrackCtrl.IsPlaying)
			yield return null;
		m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.LeftClick, m_buttonLeft, Localization.Get("当节拍器与黄色音符重合时，同时点击屏幕左、右两侧"), NoviceGuideConfig.ContentPos.TopRight, true);
		// The second finger uses frame 2, so both sides are framed; HideTextAndFinger clears both.
		m_guideWidget.ShowFinger(UI_DanceGuideWidget.FingerType.RightClick, m_buttonRight, false);
		while (!TrackCtrlWnd.TrackCtrl.IsPlaying)
			yield return null;
		m_guideWidget.HideTextAndFinger();



		while (TrackCtrlWnd.TrackCtrl.IsPlaying)
			yield return null;
		m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.LeftHandUpSlide, m_buttonLeft, Localization.Get("当节拍器与绿色音符重合时，在屏幕的任意位置，沿着箭头方向滑动"), NoviceGuideConfig.ContentPos.TopRight, true);
		while (!TrackCtrlWnd.TrackCtrl.IsPlaying)
			yield return null;
		m_guideWidget.HideTextAndFinger();






		while (TrackCtrlWnd.TrackCtrl.IsPlaying)
			yield return null;
		m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.LeftPress, m_buttonLeft, Localization.Get("当节拍器与蓝色音符的头部重合时，按住屏幕左侧"), NoviceGuideConfig.ContentPos.TopRight, true);
		// From here on, the press hints stay up until the beat index reaches a threshold (18, 24,
		// 30, then 36 before closing) rather than only until playback resumes.
		while (!TrackCtrlWnd.TrackCtrl.IsPlaying || TrackCtrlWnd.TrackCtrl.CurrentBeatIndex < 18f)
			yield return null;
		m_guideWidget.HideTextAndFinger();

		while (TrackCtrlWnd.TrackCtrl.IsPlaying)
			yield return null;
		m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.RightPress, m_buttonRight, Localization.Get("当节拍器与红色音符的头部重合时，按住屏幕右侧"), NoviceGuideConfig.ContentPos.TopLeft, true);
		while (TrackCtrlWnd.TrackCtrl.CurrentBeatIndex < 24f)
			yield return null;
		m_guideWidget.HideTextAndFinger();

		while (TrackCtrlWnd.TrackCtrl.IsPlaying)
			yield return null;
		m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.LeftPress, m_buttonLeft, Localization.Get("当节拍器与黄色音符的头部重合时，同时按住屏幕左、右两侧"), NoviceGuideConfig.ContentPos.TopRight, true);
		m_guideWidget.ShowFinger(UI_DanceGuideWidget.FingerType.RightPress, m_buttonRight, false);
		while (TrackCtrlWnd.TrackCtrl.CurrentBeatIndex < 30f)
			yield return null;
		m_guideWidget.HideTextAndFinger();



		while (TrackCtrlWnd.TrackCtrl.CurrentBeatIndex < 36f)
			yield return null;

		// Closes the track window before the final dialog; the broadcast that follows that
		// dialog's click ends the guide.
		TrackCtrlWnd.Close();

		m_guideWidget.ShowDialog(Localization.Get("太棒了，你已经完全学会了，现在开始练习吧"), GuiderData.ActionType.Happy);
		while (m_index == step)
		{
			yield return null;
		}

		++step;

		m_guideWidget.ActiveGreyBackground = false;



		Messenger.Broadcast(ClientData.ClientRoom.str_EndGuideDance_New);
	}

	void OnDanceEnd()
	{
		m_danceEnd = true;
		m_guideWidget.ShowDialog(Localization.Get("真棒！顺利出师。"), GuiderData.ActionType.Surprise);
	}


}
