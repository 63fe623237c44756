/*
 * Dance bubble window: it shows the ordeal target panel only in spirit ordeal games and plays an
 * "ultimate challenge" effect on request. The effect prefab is loaded once, reused on later
 * requests, hidden two seconds after each showing, and released when the window hides.
 */
using System;
using Common.Messenger;
using UnityEngine;
using Common;


namespace Modules.UI
{
	public sealed class UI_DanceBubble : UIWndBase
	{
		public Transform effectsRoot;
		public UI_BubbleTarget targetUI;
		public AnimationCurve ballBounceCurve;

		private EffectAssetItem challengeAsset;
		private GameObject challengeObj;

		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_dance_bubble;
		}

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
		}

		public override void InitWndOnStart()
		{
			base.InitWndOnStart();
		}

		public override void RegisterMessage()
		{
			base.RegisterMessage();
			Messenger.AddListener("ShowDanceChallengeEffect", OnShowUltimateChallengeEffect);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger.RemoveListener("ShowDanceChallengeEffect", OnShowUltimateChallengeEffect);
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			// Every other game type hides the panel, which also drops its listeners.
			if (Common.AppInterface.DanceModule.DanceLogic.Type == Dance.eDanceGameType.SpiritOrdeal)
			{
				targetUI.Show();
			}
			else
			{
				targetUI.Hide();
			}
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
			targetUI.Hide();

			// The instance and its asset are released together, so the next request loads the
			// effect again.
			if (challengeAsset != null)
			{
				Destroy(challengeObj);
				challengeAsset.Destroy();
				challengeAsset = null;
			}
		}

		private void OnShowUltimateChallengeEffect()
		{
			// Couple dances skip both the sound and the effect.
			if (Common.AppInterface.DanceModule.DanceLogic.IsCoupleDance)
			{
				return;
			}
			AudioManager.PlayAudio("ultimatechallenge");
			// The first request loads the effect asynchronously. A request made while that load is
			// pending finds challengeObj null and shows nothing.
			if (challengeAsset == null)
			{
				challengeAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_UltimateChallenge");
				challengeAsset.Load(() =>
				{
					challengeObj = Instantiate(challengeAsset.Prefab) as GameObject;
					challengeObj.transform.parent = effectsRoot;
					challengeObj.transform.localPosition = Vector3.zero;
					challengeObj.transform.localRotation = Quaternion.identity;
					challengeObj.transform.localScale = Vector3.one;
					challengeObj.SetActive(true);
					NGUITools.SetLayer(challengeObj, (int)CameraLayer.NGUI);
					// Invoke works by method name, so this string must match InvokHideChallenge.
					Invoke("InvokHideChallenge", 2f);
				});
			}
			else
			{
				if (challengeObj != null)
				{
					challengeObj.SetActive(true);
					Invoke("InvokHideChallenge", 2f);
				}
			}
		}

		private void InvokHideChallenge()
		{
			if (challengeObj != null)
			{
				challengeObj.SetActive(false);
			}
		}
	}
}
