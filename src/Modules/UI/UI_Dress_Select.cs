/*
 * Drives a dance-room window that reacts to messenger events. It shows up to four vote buttons,
 * one per room position, runs five-second countdowns, and then plays an intro panel with song
 * details. Messages registered in RegisterMessage feed showSelection, the two countdown
 * coroutines, RefreshVoteValue and the two song-info methods. Both countdowns wait on the effect
 * that OnShowWnd starts loading, and only the single-player countdown goes on to the song panel
 * itself. LoadRuchangEffect loads a stage model and runs the action runner, whose finish event
 * hides the panel and broadcasts DanceInfoPanelAnimOver; OnHideWnd releases the stage asset and
 * the effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using UnityEngine;
using UIAnimation.Actions;
using Common.Messenger;
using Dance;
using Utility = JallaRa.Network.Utility;

namespace Modules.UI
{
	public sealed class UI_Dress_Select : UIWndBase
	{

		[SerializeField]
		private GameObject m_goDressSelectNode;
		[SerializeField]
		private UIButton m_btnSelect_1;
		[SerializeField]
		private UIButton m_btnSelect_2;
		[SerializeField]
		private UIButton m_btnSelect_3;
		[SerializeField]
		private UIButton m_btnSelect_4;

		[SerializeField]
		private GameObject m_goSongInfoNode;
		[SerializeField]
		private UILabel m_lblSongName;
		[SerializeField]
		private UILabel m_lblSingerName;
		[SerializeField]
		private UILabel m_lblModeName;
		[SerializeField]
		private UILabel m_level;
		[SerializeField]
		private UILabel m_starCount;
		[SerializeField]
		private GameObject likeTimeGo;
		[SerializeField]
		private ActionRunner m_actionRunner;

		[SerializeField]
		private UITexture txFontWitch;

		[SerializeField]
		private GameObject m_gameobjectGrayRuchang;

		[SerializeField]
		private UISprite m_spriteTitle;


		/// <summary>
		/// Loaded in OnShowWnd and polled by both countdown coroutines; effectObj holds the
		/// instance a countdown creates from it, and each countdown run assigns a new instance.
		/// </summary>
		private EffectAssetItem effectItem;
		private GameObject effectObj;
		/// <summary>
		/// The vote button last clicked, kept so UnenableState can later disable and darken that
		/// button.
		/// </summary>
		private GameObject currClickGoBtn;

        /// <summary>
        /// Created in LoadRuchangEffect and destroyed in OnHideWnd.
        /// </summary>
        private ModelAssetItem stageAsset;

        protected override void SetWndFlag()
		{
			base.m_UIID = UIFlag.ui_dress_select;

			// All four buttons share one handler, which tells them apart by comparing the clicked
			// GameObject.
			UIEventListener.Get(m_btnSelect_1.gameObject).onClick = this.onClickSelect;
			UIEventListener.Get(m_btnSelect_2.gameObject).onClick = this.onClickSelect;
			UIEventListener.Get(m_btnSelect_3.gameObject).onClick = this.onClickSelect;
			UIEventListener.Get(m_btnSelect_4.gameObject).onClick = this.onClickSelect;
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);

			txFontWitch.cachedGameObject.SetActive(false);

			// Both panels and the like-time object start hidden until a message asks for them.
			HideDressSelectAndSongInfoPanel();

			// Loading starts here so the countdown coroutines can wait on IsLoadComplete before
			// instantiating the prefab.
			effectItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_OPEN");
			effectItem.Load();
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();

			if (stageAsset != null)
			{
				stageAsset.Destroy();
				stageAsset = null;
			}

			if (effectItem!=null)
            {
				effectItem.Destroy();
				effectItem = null;
				// The spawned instance is destroyed only inside this branch, together with the
				// asset item.
				UnityEngine.Object.Destroy(effectObj);
			}
		}

		public override void RegisterMessage()
		{
			base.RegisterMessage();

			Messenger<List<int>>.AddListener("ShowDressSelectButton", new Callback<List<int>>(this.showSelection));

			Messenger.AddListener("ShowSongInfoPanel", ShowSongInfoPanel);
			Messenger<uint, int>.AddListener("ShowSongInfoPanelByWitch", ShowSongInfoPanelByWitch);
			Messenger<int, int>.AddListener(ClientRoom.str_NotifyDancingVote, RefreshVoteValue);

			Messenger.AddListener("ShowDanceTimeCountDownSingle", ShowTimeCountDownBySingle);
			Messenger.AddListener("ShowDanceTimeCountDownVote", ShowTimeCountDownByVote);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();

			// A new Callback over the same method still matches the one added, because delegate
			// equality compares target and method.
			Messenger<List<int>>.RemoveListener("ShowDressSelectButton", new Callback<List<int>>(this.showSelection));

			Messenger.RemoveListener("ShowSongInfoPanel", ShowSongInfoPanel);
			Messenger<uint, int>.RemoveListener("ShowSongInfoPanelByWitch", ShowSongInfoPanelByWitch);
			Messenger<int, int>.RemoveListener(ClientRoom.str_NotifyDancingVote, RefreshVoteValue);

			Messenger.RemoveListener("ShowDanceTimeCountDownSingle", ShowTimeCountDownBySingle);
			Messenger.RemoveListener("ShowDanceTimeCountDownVote", ShowTimeCountDownByVote);
		}

		private void HideDressSelectAndSongInfoPanel()
		{
			likeTimeGo.SetActive(false);
			m_goDressSelectNode.SetActive(false);
			m_goSongInfoNode.SetActive(false);
		}

		/// <summary>
		/// posList holds room positions; only 0 to 3 map to a button, so other values neither show
		/// a button nor set a label. All buttons are hidden first so that only the listed positions
		/// appear. Each shown button keeps its y and z but moves to the world x of that dancer's
		/// screen point.
		/// </summary>
		private void showSelection(List<int> posList)
		{
			likeTimeGo.SetActive(true);
			m_goDressSelectNode.SetActive(true);
			this.m_btnSelect_1.gameObject.SetActive(false);
			this.m_btnSelect_2.gameObject.SetActive(false);
			this.m_btnSelect_3.gameObject.SetActive(false);
			this.m_btnSelect_4.gameObject.SetActive(false);

			// The camera that draws this UI layer, used to turn dancer screen points into world
			// space.
			UnityEngine.Camera camera = UICamera.FindCameraForLayer(gameObject.layer).cachedCamera;

			for (int i = 0; i < posList.Count; i++)
			{
				// The vote label is filled for the slot value posList[i]; a player with no entry
				// in DicVoteCount shows 0.
				RoomPlayerData playerData = Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerByPos(posList[i]);
				if (playerData!=null && Utility.CSingleton<ClientRoom>.Singleton.DicVoteCount.ContainsKey(playerData.roleId))
				{
					SetShowVoteLblVal(posList[i], Utility.CSingleton<ClientRoom>.Singleton.DicVoteCount[playerData.roleId]);
				}
				else
                {
					SetShowVoteLblVal(posList[i], 0);
				}

                if (posList[i] == 0)
				{
					this.m_btnSelect_1.gameObject.SetActive(true);
					Vector3 btnPos = m_btnSelect_1.transform.position;
					btnPos.x = camera.ScreenToWorldPoint(AppInterface.DanceModule.GetPlayerPosByScreenPoint(0)).x;
					m_btnSelect_1.transform.position = btnPos;
				}
				else if (posList[i] == 1)
				{
					this.m_btnSelect_2.gameObject.SetActive(true);
					Vector3 btnPos = m_btnSelect_2.transform.position;
					btnPos.x = camera.ScreenToWorldPoint(AppInterface.DanceModule.GetPlayerPosByScreenPoint(1)).x;
					m_btnSelect_2.transform.position = btnPos;
				}
				else if (posList[i] == 2)
				{
					this.m_btnSelect_3.gameObject.SetActive(true);
					Vector3 btnPos = m_btnSelect_3.transform.position;
					btnPos.x = camera.ScreenToWorldPoint(AppInterface.DanceModule.GetPlayerPosByScreenPoint(2)).x;
					m_btnSelect_3.transform.position = btnPos;
				}
				else if (posList[i] == 3)
				{
					this.m_btnSelect_4.gameObject.SetActive(true);
					Vector3 btnPos = m_btnSelect_4.transform.position;
					btnPos.x = camera.ScreenToWorldPoint(AppInterface.DanceModule.GetPlayerPosByScreenPoint(3)).x;
					m_btnSelect_4.transform.position = btnPos;
				}
			}

			// The local player's own position button is disabled, so that button cannot be
			// clicked.
			switch (Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.rolePos)
			{
			case 0:
				m_btnSelect_1.isEnabled = false;
				break;
			case 1:
				m_btnSelect_2.isEnabled = false;
				break;
			case 2:
				m_btnSelect_3.isEnabled = false;
				break;
			case 3:
				m_btnSelect_4.isEnabled = false;
				break;
			}
		}

		private void ShowTimeCountDownBySingle()
		{
			StartCoroutine(ShowSingleCountDown());
		}

		/// <summary>
		/// Hides the selection and song panels, waits frame by frame for the effect, and attaches
		/// its instance under the action runner. It then ticks once a second: at totalTime 5, 4, 3
		/// and 2 it plays countdown_1, and at 1 it plays countdown_2. After one extra second it
		/// opens the song panel, so the panel appears about six seconds after the effect is ready.
		/// </summary>
		IEnumerator ShowSingleCountDown()
		{
			likeTimeGo.SetActive(false);
			m_goDressSelectNode.SetActive(false);
			m_goSongInfoNode.SetActive(false);
			int totalTime = 5;

			while (!effectItem.IsLoadComplete)
            {
				// Yielding 0 resumes on the next frame.
				yield return 0;
            }

			effectObj = GameObject.Instantiate(effectItem.Prefab) as GameObject;
			effectObj.transform.parent = m_actionRunner.transform;
			effectObj.transform.localPosition = Vector3.zero;
			effectObj.transform.localScale = new Vector3(1, 1, 1);

			// One WaitForSeconds object is reused for every tick.
			WaitForSeconds oneSeconds = new WaitForSeconds(1);
			while (totalTime > 0)
			{
				yield return oneSeconds;
				if (totalTime == 1)
				{
					AudioManager.PlayAudio("countdown_2", eAudioChannel.Sound_UI);
				}
				else
				{
					AudioManager.PlayAudio("countdown_1", eAudioChannel.Sound_UI);
				}
				totalTime -= 1;
			}
			yield return oneSeconds;
			ShowSongInfoPanel();

		}

		private void ShowTimeCountDownByVote()
		{
			StartCoroutine(ShowVoteCountDown());
		}

		/// <summary>
		/// Same timing and sounds as the single-player countdown, but it leaves the panels as they
		/// are and ends by broadcasting DanceVoteTimeCountDownClose instead of opening the song
		/// panel.
		/// </summary>
		IEnumerator ShowVoteCountDown()
		{
			int totalTime = 5;

			while (!effectItem.IsLoadComplete)
			{
				yield return 0;
			}

			effectObj = GameObject.Instantiate(effectItem.Prefab) as GameObject;
			effectObj.transform.parent = m_actionRunner.transform;
			effectObj.transform.localPosition = Vector3.zero;
			effectObj.transform.localScale = new Vector3(1, 1, 1);

			WaitForSeconds oneSeconds = new WaitForSeconds(1);
			while (totalTime > 0)
			{
				yield return oneSeconds;
				if (totalTime == 1)
				{
					AudioManager.PlayAudio("countdown_2", eAudioChannel.Sound_UI);
				}
				else
				{
					AudioManager.PlayAudio("countdown_1", eAudioChannel.Sound_UI);
				}
				totalTime -= 1;
			}
			yield return oneSeconds;
			Messenger.Broadcast("DanceVoteTimeCountDownClose");
		}

		/// <summary>
		/// All four buttons are disabled before the vote is sent, so one showing yields at most one
		/// vote from this window. The clicked button maps to position 0 to 3 in order, and it is
		/// remembered for UnenableState.
		/// </summary>
		private void onClickSelect(GameObject go)
		{
			currClickGoBtn = go;
			this.m_btnSelect_1.isEnabled = false;
			this.m_btnSelect_2.isEnabled = false;
			this.m_btnSelect_3.isEnabled = false;
			this.m_btnSelect_4.isEnabled = false;
			if (go.Equals(this.m_btnSelect_1.gameObject))
			{
				Utility.CSingleton<ClientRoom>.Singleton.SendMsgDancingVote(0);
			}
			else if (go.Equals(this.m_btnSelect_2.gameObject))
			{
				Utility.CSingleton<ClientRoom>.Singleton.SendMsgDancingVote(1);
			}
			else if (go.Equals(this.m_btnSelect_3.gameObject))
			{
				Utility.CSingleton<ClientRoom>.Singleton.SendMsgDancingVote(2);
			}
			else if (go.Equals(this.m_btnSelect_4.gameObject))
			{
				Utility.CSingleton<ClientRoom>.Singleton.SendMsgDancingVote(3);
			}
			AudioManager.PlayAudio("like", eAudioChannel.Sound_UI);
		}

		/// <summary>
		/// Positions outside 0 to 3 leave clickGo null and change nothing; the count goes to the
		/// button's child named Label.
		/// </summary>
		private void SetShowVoteLblVal(int pos, int voteVal)
		{
			GameObject clickGo = null;
			if (pos == 0)
			{
				clickGo = this.m_btnSelect_1.gameObject;
			}
			else if (1 == pos)
			{
				clickGo = this.m_btnSelect_2.gameObject;
			}
			else if (2 == pos)
			{
				clickGo = this.m_btnSelect_3.gameObject;
			}
			else if(3==pos)
			{
				clickGo = this.m_btnSelect_4.gameObject;
			}

			if(null!=clickGo)
			{
				var lblTrans = clickGo.transform.Find("Label");
				UILabel voteLbl = lblTrans.GetComponent<UILabel>();
				if (null != voteLbl)
				{
					voteLbl.text = voteVal.ToString();
				}
			}
		}

		/// <summary>
		/// Acts only on the last clicked button and does nothing before any click: it turns off
		/// that button's BoxCollider and tints its child Sprite black.
		/// </summary>
		private void UnenableState()
		{
			if (null != currClickGoBtn)
			{
				var coll = currClickGoBtn.GetComponent<BoxCollider>();
				coll.enabled = false;
				var sprieBtn = currClickGoBtn.transform.Find("Sprite").gameObject;
				if (null != sprieBtn)
				{
					var spt = sprieBtn.GetComponent<UISprite>();
					spt.color = new Color(0, 0, 0, 1);
				}
			}
		}

		/// <summary>
		/// Counts of zero or less are ignored. For example, (2, 3) darkens the clicked button and
		/// sets the third button's label to 3.
		/// </summary>
		private void RefreshVoteValue(int pos, int voteVal)
		{
			if (voteVal > 0)
			{
				UnenableState();
				SetShowVoteLblVal(pos, voteVal);
			}
		}

		private void ShowSongInfoPanel()
		{
			likeTimeGo.SetActive(false);
			// The mode and song both come from the current room's chosen values.
			m_lblModeName.text = Utility.CSingleton<ClientRoom>.Singleton.GetModeNameByMode(Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameMode);
			var musicConfig = Config_t_music.Singleton.GetConfigById(Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSongId);
			LoadRuchangEffect(musicConfig);
		}

		/// <summary>
		/// Uses the song id passed in and the fixed SpiritChallengeWith mode label, and shows
		/// txFontWitch, which OnShowWnd hides.
		/// </summary>
		private void ShowSongInfoPanelByWitch(uint songID, int level)
		{
			txFontWitch.cachedGameObject.SetActive(true);
			m_lblModeName.text = Utility.CSingleton<ClientRoom>.Singleton.GetModeNameByMode(eDanceGameMode.SpiritChallengeWith);
			var musicConfig = Config_t_music.Singleton.GetConfigById(songID);
			LoadRuchangEffect(musicConfig);
		}

		/// <summary>
		/// Fills the song panel from the music config and the room info, shows it, loads the stage
		/// model asynchronously and starts the action runner. A chooseGameLevel other than Easy,
		/// Normal or Hard leaves the level label's previous text.
		/// </summary>
		void LoadRuchangEffect(Item_t_music config)
        {
			SetTitleSprite();
			m_gameobjectGrayRuchang.SetActive(true);
			AudioManager.PlayAudio("show_dance_panel", eAudioChannel.Sound_UI);
			m_goDressSelectNode.SetActive(false);
			m_lblSongName.text = config.f_Name_old;
			m_lblSingerName.text = config.f_Singer_old;
			m_starCount.text = string.Format("{0}", Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetMusicStar(config.f_MusicId) );
			switch (Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameLevel)
			{
				case SongLevel.Easy:
					this.m_level.text = Localization.Get("Music_Level_Easy");
					break;
				case SongLevel.Normal:
					this.m_level.text = Localization.Get("Music_Level_Normal");
					break;
				case SongLevel.Hard:
					this.m_level.text = Localization.Get("Music_Level_Hard");
					break;
			}
			m_goSongInfoNode.SetActive(true);
			// Kept in stageAsset so that OnHideWnd can destroy the model.
			stageAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Stage, "uifx_ruchang2");
			stageAsset.Load(() =>
				{
					GameObject stateModel = GameObject.Instantiate(stageAsset.Prefab) as GameObject;
					stateModel.transform.parent = transform;
					stateModel.transform.localScale = new Vector3(1, 1, 1);
					stateModel.transform.localPosition = new Vector3(0, 0, 0);

					Transform openingRoot = stateModel.transform.Find("GameObject");
					if (openingRoot)
					{
						// Random.Range with ints excludes the maximum, so showIndex falls in 1 to
						// childCount. With 3 children it is 1, 2 or 3, and among kaichang_01 to
						// kaichang_03 only the matching one stays active.
						int showIndex = UnityEngine.Random.Range(1, openingRoot.childCount + 1);
						for (int i = 1; i < openingRoot.childCount + 1; i++)
						{
							Transform opening = openingRoot.Find("kaichang_0" + i);
							if (opening)
							{
								// Every opening moves to z -1, and the second one also gets a
								// fixed x of -0.6.
								if (i == 2)
								{
									opening.localPosition = new Vector3(-0.6f, opening.localPosition.y, -1);
								}
								else
								{
									opening.localPosition = new Vector3(opening.localPosition.x, opening.localPosition.y, -1);
								}
								opening.gameObject.SetActive(i == showIndex);
							}
						}
					}
				});
			m_actionRunner.Run();
			// PlayReverseEndPanelAnim runs when the runner reports that all its actions have
			// finished.
			m_actionRunner.OnFinishedAllActionsEvent += PlayReverseEndPanelAnim;
		}

		void PlayReverseEndPanelAnim()
		{
			m_goSongInfoNode.SetActive(false);
			m_gameobjectGrayRuchang.SetActive(false);
			Messenger.Broadcast("DanceInfoPanelAnimOver");
		}

		/// <summary>
		/// The first matching case sets the title and returns. The checks run in order:
		/// SpiritOrdeal, SpiritChallengeWith, the four StarlightTheatre modes, then the IdolCompete
		/// or IdolPlayoff type. With no DanceLogic or no match, the default title is set and the
		/// gray object is shown.
		/// </summary>
		void SetTitleSprite()
        {
			if (AppInterface.DanceModule.DanceLogic != null)
			{
				if(AppInterface.DanceModule.DanceLogic.Mode == eDanceGameMode.SpiritOrdeal)
                {
					m_spriteTitle.spriteName = "new/title_sprite";
					return;
				}
				if (AppInterface.DanceModule.DanceLogic.Mode == eDanceGameMode.SpiritChallengeWith)
				{
					m_spriteTitle.spriteName = "new/title_challenge";
					return;
				}
				if (AppInterface.DanceModule.DanceLogic.Mode == eDanceGameMode.StarlightTheatreBubble ||
						 AppInterface.DanceModule.DanceLogic.Mode == eDanceGameMode.StarlightTheatreDynamic ||
						 AppInterface.DanceModule.DanceLogic.Mode == eDanceGameMode.StarlightTheatreAudition ||
						 AppInterface.DanceModule.DanceLogic.Mode == eDanceGameMode.StarlightTheatreTrack)
				{
					m_spriteTitle.spriteName = "new/title_star";
					return;
				}
				if (AppInterface.DanceModule.DanceLogic.Type == eDanceGameType.IdolCompete ||
							AppInterface.DanceModule.DanceLogic.Type == eDanceGameType.IdolPlayoff)
				{
					m_spriteTitle.spriteName = "new/title_idol";
					return;
				}
            }
			m_spriteTitle.spriteName = "new/title_default";
			m_gameobjectGrayRuchang.SetActive(true);
		}
	}
}
