/*
 * A panel that lets the player choose between a new-player and an old-player guide. Initialize
 * stores the two callbacks and loads one background image for each option. StartStep shows the
 * panel after a short delay, and a click on either option logs an analytics event, runs its
 * callback and tears the panel down. Initialize must run before any click, because the click
 * handlers invoke the stored callbacks.
 */
using Analysis;
using Common;
using System;
using UnityEngine;

namespace Modules.UI
{
	public class UI_NoviceGuideSelectWnd : MonoBehaviour
	{
		[SerializeField]
		private UIPanel m_Panel;

		[SerializeField]
		private GameObject m_BtnConfirmNewPlayer;

		[SerializeField]
		private GameObject m_BtnConfirmOldPlayer;

		[SerializeField]
		private UITexture m_TextureNewPlayer;

		[SerializeField]
		private UITexture m_TextureOldPlayer;

		[SerializeField]
		private GameObject m_BtnSelectNewPlayer;

		[SerializeField]
		private GameObject m_BtnSelectOldPlayer;

		[SerializeField]
		private GameObject m_GameObjSelectNewPlayer;

		[SerializeField]
		private GameObject m_GameObjSelectOldPlayer;

		private Action m_NewPlayer;

		private Action m_OldPlayer;

		private MainImageAssetItem m_AssetNewPlayer;

		private MainImageAssetItem m_AssetOldPlayer;

		private void Awake()
		{
			// The select buttons are bound directly to the confirm handlers, so a single click
			// both chooses and confirms.
			UIEventListener.Get(this.m_BtnSelectNewPlayer).onClick = new UIEventListener.VoidDelegate(this.ClickConfirmNewPlayer);
			UIEventListener.Get(this.m_BtnSelectOldPlayer).onClick = new UIEventListener.VoidDelegate(this.ClickConfirmOldPlayer);
		}

		/// <summary>
		/// Releases the loaded images, clears the textures that showed them, then destroys this
		/// GameObject. Both click handlers call it after running their callback.
		/// </summary>
		public void Destroy()
		{
			if (this.m_AssetNewPlayer != null)
			{
				this.m_AssetNewPlayer.Destroy();
				this.m_AssetNewPlayer = null;
				this.m_TextureNewPlayer.mainTexture = null;
			}
			if (this.m_AssetOldPlayer != null)
			{
				this.m_AssetOldPlayer.Destroy();
				this.m_AssetOldPlayer = null;
				this.m_TextureOldPlayer.mainTexture = null;
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}

		public void Initialize(Action newPlayer, Action oldPlayer)
		{
			this.m_NewPlayer = newPlayer;
			this.m_OldPlayer = oldPlayer;
			// Each image is loaded only once; later Initialize calls only replace the callbacks.
			if (this.m_AssetNewPlayer == null)
			{
				this.m_AssetNewPlayer = new MainImageAssetItem("UI_BG/", "guide_new_player", true, true);
				this.m_AssetNewPlayer.Load(delegate
				{
					this.m_TextureNewPlayer.mainTexture = this.m_AssetNewPlayer.TexObject;
				});
			}
			if (this.m_AssetOldPlayer == null)
			{
				this.m_AssetOldPlayer = new MainImageAssetItem("UI_BG/", "guide_old_player", true, true);
				this.m_AssetOldPlayer.Load(delegate
				{
					this.m_TextureOldPlayer.mainTexture = this.m_AssetOldPlayer.TexObject;
				});
			}
		}

		public void StartStep()
		{
			// Cancelling first means repeated calls restart the 0.4 s delay instead of queuing
			// several.
			base.CancelInvoke("StartStepDelay");
			base.Invoke("StartStepDelay", 0.4f);
		}

		private void StartStepDelay()
		{
			this.m_Panel.gameObject.SetActive(true);
		}

		private void ClickConfirmNewPlayer(GameObject go)
		{
			AnalysisManager.TrackCommonEvent(AnalysisEventType.CLICK_NEW_GUIDE, new object[0]);
			this.m_NewPlayer.Invoke();
			this.Destroy();
		}

		private void ClickConfirmOldPlayer(GameObject go)
		{
			AnalysisManager.TrackCommonEvent(AnalysisEventType.CLICK_OLD_GUIDE, new object[0]);
			this.m_OldPlayer.Invoke();
			this.Destroy();
		}

		private void ClickSelectNewPlayer(GameObject go)
		{
			this.Select(true);
		}

		private void ClickSelectOldPlayer(GameObject go)
		{
			this.Select(false);
		}

		private void Select(bool isNew)
		{
			this.m_GameObjSelectNewPlayer.SetActive(isNew);
			this.m_GameObjSelectOldPlayer.SetActive(!isNew);
		}
	}
}
