/*
 * Runs a scripted tutorial for the dynamic dance mode. InitWndOnStart wires the dialog and click
 * handlers and loads four effects, keeping each asset in m_effectAssets so OnDestroy can release
 * them. Each show resets state and restarts GuideEtor on the shared GameDefine.Mono. The coroutine
 * runs the metronome and arrow animations in timed slices, pauses them, shows a hint and waits for
 * a click before the next slice. After the last dialog it broadcasts str_EndGuideDance_New. When
 * NoviceGuide_EndDance arrives, a closing dialog appears, and the next dialog click calls
 * FinishDance.
 */
using Common;
using Common.Messenger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
	/// <summary>
	/// 动感模式新手引导
	/// </summary>
	public class UI_DynamicDanceGuideWnd : UI_AutoSortDepthWnd
	{
		[SerializeField]
		private UI_DanceGuideWidget m_guideWidget;
		[SerializeField]
		private GameObject m_objRoot;
		[SerializeField]
		private UIAnimation.Actions.ActionRunner m_animMetronome;
		[SerializeField]
		private UIAnimation.Actions.ActionRunner m_animArrow;

		[SerializeField]
		private GameObject m_butonLeftUp;
		[SerializeField]
		private GameObject m_butonLeftDown;
		[SerializeField]
		private GameObject m_butonRightUp;
		[SerializeField]
		private GameObject m_butonRightDown;
		[SerializeField]
		private Transform m_effectPos;
		[SerializeField]
		private Transform m_lightPos1;
		[SerializeField]
		private Transform m_lightPos2;
		[SerializeField]
		private GameObject[] m_objArrows;
		[SerializeField]
		private BoxCollider m_colliderArrows;
		[SerializeField]
		private BoxCollider m_colliderLight1;

		/// <summary>
		/// Every effect asset loaded in InitWndOnStart; OnDestroy releases them together.
		/// </summary>
		private List<EffectAssetItem> m_effectAssets = new List<EffectAssetItem>();

		protected override UIFlag UIFlag
		{
			get { return UIFlag.ui_dance_dynamic_guide; }
		}

		/// <summary>
		/// Step handshake with GuideEtor. The coroutine sets this to the current step and waits
		/// while it stays unchanged, and each click handler increments it so the coroutine moves
		/// on. A click while no step is waiting still increments it, and the next step overwrites
		/// the value.
		/// </summary>
		private int m_index;
		/// <summary>
		/// Set by OnDanceEnd; it turns the next dialog click into a FinishDance call.
		/// </summary>
		private bool m_danceEnd;
		/// <summary>
		/// Handle of the running GuideEtor, so it can be stopped on hide, reshow and destroy.
		/// </summary>
		private Coroutine m_guideCoroutine;

		private GameObject m_effectPerfect;
		private GameObject m_effectArrowLeftUp;
		private GameObject m_effectArrowLeftDown;
		private GameObject m_effectArrowRightUp;
		private GameObject m_effectArrowRightDown;
		private GameObject m_effectButtonLeftUp;
		private GameObject m_effectButtonLeftDown;
		private GameObject m_effectButtonRightUp;
		private GameObject m_effectButtonRightDown;

		public override void InitWndOnStart()
		{
			base.InitWndOnStart();

			// The dialog click and all six click targets below do m_index++, which is the only way
			// a guide step ends.
			m_guideWidget.OnClickDialogEvent = OnClickDialog;

			UIEventListener.Get(m_butonLeftUp).onClick = OnClickButtonLeftUp;
			UIEventListener.Get(m_butonLeftDown).onClick = OnClickButtonLeftDown;
			UIEventListener.Get(m_butonRightUp).onClick = OnClickButtonRightUp;
			UIEventListener.Get(m_butonRightDown).onClick = OnClickButtonRightDown;

			UIEventListener.Get(m_colliderArrows.gameObject).onClick = OnClickButton;
			UIEventListener.Get(m_colliderLight1.gameObject).onClick = OnClickButton;

			EffectAssetItem perfectEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Perfect");
			perfectEffectAsset.Load(() => {
				GameObject perfectEffect = GameObject.Instantiate(perfectEffectAsset.Prefab) as GameObject;
				perfectEffect.SetActive(false);
				perfectEffect.transform.parent = m_effectPos;
				// The Perfect effect starts hidden and is shown by the last guide step, which
				// relies on this callback having already run.
				perfectEffect.transform.localPosition = new Vector3(0, 100);
				perfectEffect.transform.localScale = Vector3.one;

				m_effectPerfect = perfectEffect;
			});
			m_effectAssets.Add(perfectEffectAsset);

			// Two copies of the light effect, one under each light anchor, stay active for the
			// whole guide.
			EffectAssetItem lightEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_DG_Light");
			lightEffectAsset.Load(() => {
				GameObject lightEffect = GameObject.Instantiate(lightEffectAsset.Prefab) as GameObject;
				lightEffect.transform.parent = m_lightPos1;
				lightEffect.transform.localPosition = Vector3.zero;
				lightEffect.transform.localScale = Vector3.one;
				lightEffect.transform.localRotation = Quaternion.identity;
				lightEffect.SetActive(true);

				GameObject light2Play = GameObject.Instantiate(lightEffectAsset.Prefab) as GameObject;
				light2Play.transform.parent = m_lightPos2;
				light2Play.transform.localPosition = Vector3.zero;
				light2Play.transform.localScale = Vector3.one;
				light2Play.transform.localRotation = Quaternion.identity;
				light2Play.SetActive(true);
			});
			m_effectAssets.Add(lightEffectAsset);

			EffectAssetItem arrowEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_DG_Arrow");
			arrowEffectAsset.Load(() => {
				GameObject arrowEffect = GameObject.Instantiate(arrowEffectAsset.Prefab) as GameObject;
				arrowEffect.transform.parent = m_effectPos;
				arrowEffect.transform.localPosition = Vector3.zero;
				arrowEffect.transform.localScale = Vector3.one;
				arrowEffect.SetActive(true);
				m_effectArrowLeftUp = arrowEffect.transform.Find("UIFX_DG_LeftUp").gameObject;
				m_effectArrowLeftDown = arrowEffect.transform.Find("UIFX_DG_LeftDown").gameObject;
				m_effectArrowRightUp = arrowEffect.transform.Find("UIFX_DG_RightUp").gameObject;
				m_effectArrowRightDown = arrowEffect.transform.Find("UIFX_DG_RightDown").gameObject;
				// The arrow effects are moved onto m_objArrows in this order: index 0 right-down,
				// 1 left-up, 2 left-down, 3 right-up.
				m_effectArrowRightDown.transform.position = m_objArrows[0].transform.position;
				m_effectArrowLeftUp.transform.position = m_objArrows[1].transform.position;
				m_effectArrowLeftDown.transform.position = m_objArrows[2].transform.position;
				m_effectArrowRightUp.transform.position = m_objArrows[3].transform.position;
				m_effectArrowLeftUp.SetActive(false);
				m_effectArrowLeftDown.SetActive(false);
				m_effectArrowRightUp.SetActive(false);
				m_effectArrowRightDown.SetActive(false);
			});
			m_effectAssets.Add(arrowEffectAsset);

			EffectAssetItem buttonEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_DG_BtnArrow");
			buttonEffectAsset.Load(() => {
				GameObject buttonEffect = GameObject.Instantiate(buttonEffectAsset.Prefab) as GameObject;
				buttonEffect.transform.parent = m_effectPos;
				buttonEffect.transform.localPosition = Vector3.zero;
				buttonEffect.transform.localScale = Vector3.one;
				buttonEffect.SetActive(true);
				// Child names map to directions as 1 left-up, 3 left-down, 4 right-up, 2
				// right-down.
				m_effectButtonLeftUp = buttonEffect.transform.Find("UIFX_DG_BtnArrow1").gameObject;
				m_effectButtonLeftDown = buttonEffect.transform.Find("UIFX_DG_BtnArrow3").gameObject;
				m_effectButtonRightUp = buttonEffect.transform.Find("UIFX_DG_BtnArrow4").gameObject;
				m_effectButtonRightDown = buttonEffect.transform.Find("UIFX_DG_BtnArrow2").gameObject;
				m_effectButtonLeftUp.SetActive(false);
				m_effectButtonLeftDown.SetActive(false);
				m_effectButtonRightUp.SetActive(false);
				m_effectButtonRightDown.SetActive(false);
			});
			m_effectAssets.Add(buttonEffectAsset);
		}

		void OnClickDialog()
		{
			m_index++;

			if (m_danceEnd)
			{
				AppInterface.DanceModule.FinishDance();
			}
		}

		void OnClickButtonLeftUp(GameObject obj)
		{
			OnClickArrowButton(m_effectArrowLeftUp, m_effectButtonLeftUp);
		}

		void OnClickButtonLeftDown(GameObject obj)
		{
			OnClickArrowButton(m_effectArrowLeftDown, m_effectButtonLeftDown);
		}

		void OnClickButtonRightUp(GameObject obj)
		{
			OnClickArrowButton(m_effectArrowRightUp, m_effectButtonRightUp);
		}

		void OnClickButtonRightDown(GameObject obj)
		{
			OnClickArrowButton(m_effectArrowRightDown, m_effectButtonRightDown);
		}

		/// <summary>
		/// Ends the current step like any other click, then shows that direction's arrow and button
		/// effects and plays the hit sound. Each object is turned off and then on, so it is
		/// activated again even if it is already showing.
		/// </summary>
		private void OnClickArrowButton(GameObject effectArrow, GameObject effectButton)
		{
			m_index++;

			m_guideWidget.HideTextAndFinger();

			effectArrow.SetActive(false);
			effectArrow.SetActive(true);
			effectButton.SetActive(false);
			effectButton.SetActive(true);

			AudioManager.PlayAudio("au_hit", eAudioChannel.Sound_Effect);
		}

		void OnClickButton(GameObject obj)
		{
			m_index++;
			m_guideWidget.HideTextAndFinger();
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);

			Messenger.AddListener("NoviceGuide_EndDance", OnDanceEnd);

			StartGuide();
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();

			Messenger.RemoveListener("NoviceGuide_EndDance", OnDanceEnd);

			StopGuide();
		}

		private void StopGuide()
		{
			// The guide runs on GameDefine.Mono, not on this window, so it has to be stopped here
			// explicitly. The Mono check skips the call when that shared object is gone.
			if (m_guideCoroutine != null && GameDefine.Mono != null)
			{
				GameDefine.Mono.StopCoroutine(m_guideCoroutine);
			}
			m_guideCoroutine = null;
		}

		void OnDestroy()
		{
			StopGuide();

			// Destroys every loaded effect asset; the list is then cleared.
			for (int i = 0; i < m_effectAssets.Count; ++i)
			{
				m_effectAssets[i].Destroy();
			}

			m_effectAssets.Clear();
		}

		#region 引导步骤

		void StartGuide()
		{
			// Resetting m_index and m_danceEnd and hiding both animations lets a reshow start the
			// guide from the first step.
			m_index = 0;
			m_danceEnd = false;

			m_animMetronome.gameObject.SetActive(false);
			m_animArrow.gameObject.SetActive(false);

			// Stops any guide left over from an earlier show, so that run no longer reacts to
			// m_index.
			StopGuide();
			m_guideCoroutine = GameDefine.Mono.StartCoroutine(GuideEtor());
		}

		IEnumerator GuideEtor()
		{
			// Each block below follows the same pattern: advance step, run the animations for a
			// fixed time, pause them, set m_index to step, show a hint, then wait until a click
			// changes m_index.
			yield return new WaitForSeconds(1.5f);

			m_guideWidget.ActiveGreyBackground = true;

			int step = 0;

			m_index = step;
			m_guideWidget.ShowDialog(Localization.Get("欢迎来到动感模式，此模式有点复杂，请认真听讲！"), GuiderData.ActionType.MaiMeng, null);

			while (m_index == step)
				yield return null;

			step++;
			yield return new WaitForSeconds(1f);

			m_animMetronome.gameObject.SetActive(true);
			m_animMetronome.Run();

			// The slice lengths (2.1, 1.5 + 0.2, 0.8, 1.25, 1.28, 1.28 s) decide where the
			// animations freeze for each hint; changing them moves the frozen frame.
			yield return new WaitForSeconds(2.1f);

			m_animMetronome.Pause();

			m_animArrow.gameObject.SetActive(true);
			m_index = step;
			m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.RightClick, m_colliderArrows.gameObject, Localization.Get("当节拍器走到倒数2时，音符组出现"), NoviceGuideConfig.ContentPos.Top);

			while (m_index == step)
				yield return null;

			step++;
			m_animMetronome.Run();
			yield return new WaitForSeconds(1.5f);

			m_animArrow.Run();
			yield return new WaitForSeconds(0.2f);

			m_animMetronome.Pause();
			m_animArrow.Pause();

			m_index = step;
			m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.RightClick, m_colliderLight1.gameObject, Localization.Get("当节拍器走到倒数1时，光带出现"), NoviceGuideConfig.ContentPos.Top);

			while (m_index == step)
				yield return null;

			step++;
			m_animMetronome.Run();
			m_animArrow.Run();
			yield return new WaitForSeconds(0.8f);

			m_animArrow.Pause();

			m_index = step;
			// The four direction hints come in the order right-down, left-up, left-down, right-up.
			// Each ends on that direction's button or on any other counted click.
			m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.RightClick, m_butonRightDown, Localization.Get("光带顶端与判定线重合时，是最佳点击时机"), NoviceGuideConfig.ContentPos.Left);

			while (m_index == step)
				yield return null;

			step++;
			m_animArrow.Run();
			yield return new WaitForSeconds(1.25f);

			m_animArrow.Pause();

			m_index = step;
			m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.LeftClick, m_butonLeftUp, Localization.Get("光带顶端与判定线重合时，是最佳点击时机"), NoviceGuideConfig.ContentPos.Right);

			while (m_index == step)
				yield return null;

			step++;
			m_animArrow.Run();
			yield return new WaitForSeconds(1.28f);

			m_animArrow.Pause();

			m_index = step;
			m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.LeftClick, m_butonLeftDown, Localization.Get("光带顶端与判定线重合时，是最佳点击时机"), NoviceGuideConfig.ContentPos.Right);

			while (m_index == step)
				yield return null;

			step++;
			m_animArrow.Run();
			yield return new WaitForSeconds(1.28f);

			m_animArrow.Pause();

			m_index = step;
			m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.RightClick, m_butonRightUp, Localization.Get("光带顶端与判定线重合时，是最佳点击时机"), NoviceGuideConfig.ContentPos.Left);

			while (m_index == step)
				yield return null;

			step++;
			// After the fourth press this shows the Perfect effect and sound, then hides the grey
			// background and m_objRoot before the final dialog.
			m_effectPerfect.SetActive(true);
			AudioManager.PlayAudio("au_perfect4", eAudioChannel.Sound_UI);
			m_animArrow.Run();
			yield return new WaitForSeconds(1f);

			m_guideWidget.ActiveGreyBackground = false;
			m_objRoot.SetActive(false);

			m_index = step;
			m_guideWidget.ShowDialog(Localization.Get("太棒了，你已经完全学会了，现在开始练习吧"), GuiderData.ActionType.Happy, null);

			while (m_index == step)
				yield return null;

			step++;
			// Sent after the final dialog is clicked.
			Messenger.Broadcast(ClientData.ClientRoom.str_EndGuideDance_New);
		}

		void OnDanceEnd()
		{
			// Once this is set, the next click on this dialog makes OnClickDialog call
			// FinishDance.
			m_danceEnd = true;

			m_guideWidget.ShowDialog(Localization.Get("真棒！顺利出师。"), GuiderData.ActionType.Surprise, null);
		}

		#endregion
	}
}
