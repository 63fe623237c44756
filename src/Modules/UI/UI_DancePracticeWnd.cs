/*
 * Plays the opening of a dance practice session and then counts down the song time left. OnShowWnd
 * stores the Content from the window data and starts ShowAsync on the shared GameDefine.Mono.
 * ShowAsync fills the song labels, plays an opening effect with a five-second countdown, shows a
 * stage model and the song info, broadcasts NoviceGuide_BeginDance and then turns timing on. After
 * that, Update refreshes the remaining-time label about once a second from the BGM channel.
 * NoviceGuide_EndDance and hiding the window both hide the progress bar.
 */
using Common.Messenger;
using System.Text;
using UnityEngine;
using System.Collections;
using Common;
using Dance;

namespace Modules.UI
{
	/// <summary>
	/// 舞蹈练习开场界面
	/// </summary>
	public class UI_DancePracticeWnd : UI_AutoSortDepthWnd
	{
		[SerializeField]
		private BackAndForthWindow m_animTimes;
		[SerializeField]
		private UILabel m_labelTimes;
		[SerializeField]
		private BackAndForthWindow m_animSongInfo;
		[SerializeField]
		private UILabel m_labelSongName;
		[SerializeField]
		private UILabel m_labelSinger;
		[SerializeField]
		private UILabel m_labelMode;
		[SerializeField]
		private UILabel m_labelLevel;
		[SerializeField]
		private UILabel m_labelStarCount;
		[SerializeField]
		private BackAndForthWindow m_animProcess;
		[SerializeField]
		private Transform m_effectParent;
		[SerializeField]
		private UILabel m_labelTime;
		[SerializeField]
		private UILabel m_labelSong;

		public class Content
		{
			public eDanceGameMode DanceMode;
			public DanceParameter Param;
		}

		private Content m_content;

		private EffectAssetItem m_effectItem;

		protected override UIFlag UIFlag
		{
			get { return UIFlag.ui_dance_practice; }
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			// ExData must be a Content. It is stored before the coroutine starts because ShowAsync
			// and ResetSongInfo read its Param and DanceMode.
			m_content = (Content)wndData.ExData;

			base.OnShowWnd(wndData);

			Messenger.AddListener("NoviceGuide_EndDance", OnDanceEnd);

			GameDefine.Mono.StartCoroutine(ShowAsync());
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();

			Messenger.RemoveListener("NoviceGuide_EndDance", OnDanceEnd);

			// Destroying and clearing the UIFX_Yinjie effect here makes ResetSongInfo load it
			// again on the next show.
			if (m_effectItem != null)
			{
				m_effectItem.Destroy();
				m_effectItem = null;
			}

			m_animProcess.Hide();
		}

		void OnDanceEnd()
		{
			m_animProcess.Hide();
		}

		/// <summary>
		/// One buffer reused for the time label; Update clears it before each format.
		/// </summary>
		private StringBuilder m_sb = new StringBuilder();

		/// <summary>
		/// ShowAsync sets this once the opening finishes; Update does nothing while it is false.
		/// </summary>
		private bool m_beginTiming;
		private float m_timer;

		private ModelAssetItem m_stageAsset;

		IEnumerator ShowAsync()
		{
			m_beginTiming = false;

			ResetSongInfo();

			//显示开场特效
			effectItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_OPEN");
			effectItem.Load();
			int totalTime = 5;
			while (effectItem.IsLoadComplete == false)
			{
				yield return 0;
			}

			effectObj = GameObject.Instantiate(effectItem.Prefab) as GameObject;
			effectObj.transform.parent = transform;
			effectObj.transform.localPosition = Vector3.zero;
			effectObj.transform.localScale = new Vector3(1, 1, 1);

			WaitForSeconds oneSeconds = new WaitForSeconds(1f);
			// Five one-second ticks: the first four play countdown_1, and the last, when totalTime
			// is 1, plays countdown_2.
			while (totalTime > 0)
			{
				yield return oneSeconds;

				if (totalTime == 1)
					AudioManager.PlayAudio("countdown_2", eAudioChannel.Sound_UI);
				else
					AudioManager.PlayAudio("countdown_1", eAudioChannel.Sound_UI);

				totalTime--;
			}

			effectObj.SetActive(false);

			//显示舞台
			m_stageAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Stage, "uifx_ruchang2");
			bool stageLoadComplete = false;
			m_stageAsset.Load(() =>
			{
				stageLoadComplete = true;
			});

			while (stageLoadComplete == false)
			{
				yield return null;
			}

			GameObject stageObj = GameObject.Instantiate(m_stageAsset.Prefab) as GameObject;
			stageObj.transform.parent = transform;
			stageObj.transform.localScale = new Vector3(1, 1, 1);
			stageObj.transform.localPosition = new Vector3(0, 0, 0);


			// After the stage appears, the sequence waits 1 s, shows the song info for 2 s and
			// waits 1 s more, so about four seconds pass before the dance is announced.
			yield return new WaitForSeconds(1f);

			//进度条和歌曲信息
			m_animProcess.Show();
			m_animSongInfo.Show();

			yield return new WaitForSeconds(2f);

			m_animSongInfo.Hide();

			yield return new WaitForSeconds(1f);

			stageObj.SetActive(false);

			//通知发歌
			Messenger.Broadcast("NoviceGuide_BeginDance");

			// Timing starts only after the begin message, so the label stays at 00:00 until the
			// song is under way.
			m_beginTiming = true;
		}

		//歌曲信息
		void ResetSongInfo()
		{
			//音界特效
			if (m_effectItem == null)
			{
				// Loaded only while m_effectItem is null. The callback parents the effect under
				// m_effectParent with a fixed offset and scale.
				m_effectItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Yinjie");
				m_effectItem.Load(() =>
				{
					GameObject effectObj = GameObject.Instantiate(m_effectItem.Prefab) as GameObject;
					effectObj.transform.parent = m_effectParent.transform;
					effectObj.transform.localPosition = new Vector3(774f, -63f, 0f);
					effectObj.transform.localScale = new Vector3(120f, 120f, 1f);
					effectObj.SetActive(true);
				});
			}

			var songInfo = Config_t_music.Singleton.GetConfigById(m_content.Param.MusicID);
			m_labelSong.text = songInfo.f_Name_old;

			m_labelTime.text = string.Format("{0:D2}:{1:D2}", 0, 0);

			m_labelSongName.text = songInfo.f_Name_old;
			m_labelSinger.text = songInfo.f_Singer_old;
			m_labelMode.text = ClientData.ClientRoom.Singleton.GetModeNameByMode(m_content.DanceMode);

			// Used when difficulty is not 1, 2 or 3; in that case the level label keeps its
			// previous text.
			string rank = "3|3|3";
			switch (m_content.Param.difficulty)
			{
				case 1:
					m_labelLevel.text = Localization.Get("Music_Level_Easy");
					rank = songInfo.f_Star1;
					break;
				case 2:
					m_labelLevel.text = Localization.Get("Music_Level_Normal");
					rank = songInfo.f_Star2;
					break;
				case 3:
					m_labelLevel.text = Localization.Get("Music_Level_Hard");
					rank = songInfo.f_Star3;
					break;
			}

			// Each mode takes one '|'-separated field by position: Bubble 0, Audition 1, Dynamic
			// 2, Track 3, BurstAu 4. For example, "2|3|4|5|3" in Audition shows 3. Other modes
			// leave the label unchanged.
			string[] stars = rank.Split('|');
			switch (this.m_content.DanceMode)
			{
				case eDanceGameMode.Bubble:
					m_labelStarCount.text = stars[0];
					break;
				case eDanceGameMode.Audition:
					m_labelStarCount.text = stars[1];
					break;
				case eDanceGameMode.Dynamic:
					m_labelStarCount.text = stars[2];
					break;
				case eDanceGameMode.Track:
					m_labelStarCount.text = stars[3];
					break;
				case eDanceGameMode.BurstAu:
					m_labelStarCount.text = stars[4];
					break;
			}
		}

		void Update()
		{
			if (m_beginTiming)
			{
				m_timer += Time.deltaTime;

				// A refresh is tried once a full second has built up. If no clip is playing yet,
				// the timer keeps growing and the check repeats every frame.
				if (Mathf.Floor(m_timer) >= 1)
				{
					if (bgmAudio == null)
					{
						bgmAudio = AudioManager.GetAudioSource(eAudioChannel.BGM);
					}

					if (bgmAudio.clip != null)
					{
						m_timer = 0f;

						// Time left is clip length minus playback position, floored at zero. For
						// example, 185.4 − 60.2 = 125.2 s gives 125 / 60 = 2 and 125 % 60 = 5,
						// shown as 02:05.
						float time = bgmAudio.clip.length - AudioManager.GetAudioTime(eAudioChannel.BGM);
						if (time < 0f)
							time = 0f;

						m_sb.Remove(0, m_sb.Length);
						m_sb.AppendFormat("{0:D2}:{1:D2}", (int)time / 60, (int)time % 60);
						m_labelTime.text = m_sb.ToString() ;
					}
				}
			}
		}

		void OnDestroy()
		{
			if (m_stageAsset != null)
			{
				m_stageAsset.Destroy();
				m_stageAsset = null;
			}
		}

		private EffectAssetItem effectItem;
		private GameObject effectObj;

		private AudioSource bgmAudio;
	}
}
