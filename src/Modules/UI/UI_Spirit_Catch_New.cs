/*
 * Runs a timing mini-game for catching a spirit. A pointer swings between -90 and 90 degrees, and
 * the player presses catch to stop it inside a "perfect" or "great" band whose width is read from
 * config; the band hit is sent to the server. Create stores the mode and shows the window,
 * InitWndOnAwake wires buttons and loads the countdown effect, OnShowWnd reads config and builds
 * the bands, and OnReadShow starts the StartGame countdown that enables Update's sweep. The server
 * reply drives ShowCatchEffect, then either OnGameEnd or the paid-retry flow in CheckNeedReStart,
 * with the flags isGameing, isCuteDown, isClickCatch and isClickMiss carrying state between these
 * steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using Room;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UI_Spirit_Catch_New : UIWndBase
	{
		/// <summary>
		/// createGameMode is set after ShowUISync. It is read only when a message is sent after
		/// play has begun, which needs isGameing and so needs the countdown to finish first.
		/// </summary>
		public static void Create(SpiritGameExData ex, ECatchSpriteNewDoTestType catchMode)
		{
			UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_catch_new, UIFlag.ui_spirit, false, ex, UIFlag.none);
			UI_Spirit_Catch_New.createGameMode = catchMode;
			Messenger<bool, bool>.Broadcast("Str_SetSpriteMainUIShow", false, false);
		}

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			UIEventListener.Get(this.m_Btn_Return).onClick = new UIEventListener.VoidDelegate(this.ClickReturn);
			UIEventListener.Get(this.m_Btn_Catch).onClick = new UIEventListener.VoidDelegate(this.OnClickCatch);
			UIEventListener.Get(this.m_Obj_ResClick).onClick = new UIEventListener.VoidDelegate(this.OnClickRes);
			// The pointer starts at the upper limit with isRight set, so Update first moves it
			// toward smaller angles.
			this.m_Obj_Pointer.transform.localEulerAngles = new Vector3(0f, 0f, this.angleRange.y);
			this.Timer = 10f;
			this.isRight = true;
			this.m_Sprite_EndRes.gameObject.SetActive(false);
			this.m_Obj_Res.SetActive(false);
			this.room = (AppInterface.RoomModule.GetRoom() as SpiritCityRoom);
			this.effects = this.room.CatchEffectObjs;
			this.cuteDownEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_OPEN");
			// StartGame polls until cuteDownEffectObj is set, so the countdown cannot begin before
			// this callback has run.
			this.cuteDownEffect.Load(delegate
			{
				this.cuteDownEffectObj = UnityEngine.Object.Instantiate<GameObject>(this.cuteDownEffect.Prefab as GameObject);
				this.cuteDownEffectObj.transform.parent = this.m_TimerRoot.transform;
				this.cuteDownEffectObj.transform.localPosition = Vector3.zero;
				this.cuteDownEffectObj.transform.localScale = Vector3.one;
				this.cuteDownEffectObj.SetActive(false);
				this.ReSetCuteDownEffect();
			});
			// BGM state is sampled once here. SetBGMMusicPlay and the fade in OnHideWnd act only
			// if music was playing when the window woke.
			this.isHaveBgm = AudioManager.GetAudioSource(eAudioChannel.BGM).isPlaying;
		}

		/// <summary>
		/// The first two children are fully disabled. Each later child i gets DelayEnable.delayTime
		/// = i-2 and DelayDisabled.delayTime02 = i-1, so successive children are staggered one
		/// second apart; for example, child 4 gets 2 and 3.
		/// </summary>
		private void ReSetCuteDownEffect()
		{
			for (int i = 0; i < this.cuteDownEffectObj.transform.childCount; i++)
			{
				Transform child = this.cuteDownEffectObj.transform.GetChild(i);
				if (i < 2)
				{
					child.gameObject.SetActive(false);
					child.GetComponent<DelayEnable>().enabled = false;
					child.GetComponent<DelayDisabled>().enabled = false;
				}
				else
				{
					child.GetComponent<DelayEnable>().delayTime = (float)(i - 2);
					child.GetComponent<DelayDisabled>().delayTime02 = (float)(i - 1);
				}
			}
		}

		private void SetBGMMusicPlay(bool playBgm)
		{
			if (!this.isHaveBgm)
			{
				return;
			}
			if (playBgm)
			{
				AudioManager.RePlayBGM();
				return;
			}
			AudioManager.PauseBGM();
		}

		/// <summary>
		/// On play, the looping catch track is created once and then only resumed. On stop, looping
		/// is turned off, the source is stopped and the reference is dropped, so the next play
		/// creates a new source.
		/// </summary>
		private void SetChatchBgm(bool play)
		{
			if (play)
			{
				if (this.catchAudio == null)
				{
					this.catchAudio = AudioManager.PlayLoopEffAudio("spritecatchbgm", true, AudioManager.GetAudioVolume(eAudioChannel.BGM));
					return;
				}
				this.catchAudio.Play();
				return;
			}
			else
			{
				if (this.catchAudio == null)
				{
					return;
				}
				this.catchAudio.loop = false;
				this.catchAudio.Stop();
				this.catchAudio = null;
				return;
			}
		}

		/// <summary>
		/// Ramps the catch track in 0.1 steps every 0.1 s, for at most about one second. With
		/// isHigh false, val goes 0.9, 0.8, … down to about 0.3 and stops once it leaves [0.3, 1].
		/// With isHigh true, it climbs from 0.3 toward 1. The volume never exceeds the BGM channel
		/// volume.
		/// </summary>
		private IEnumerator ChangeCatchBgmVal(bool isHigh)
		{
			float val = isHigh ? 0.3f : 1f;
			WaitForSeconds wait = new WaitForSeconds(0.1f);
			float soundTime = 1f;
			float volume = AudioManager.GetAudioVolume(eAudioChannel.BGM);
			while (soundTime > 0f)
			{
				soundTime -= 0.1f;
				if (!isHigh)
				{
					val -= 0.1f;
				}
				else
				{
					val += 0.1f;
				}
				if (val < 0.3f || val > 1f)
				{
					yield break;
				}
				if (this.catchAudio == null)
				{
					yield break;
				}
				this.catchAudio.volume = Mathf.Min(volume, val);
				yield return wait;
			}
			yield break;
		}

		/// <summary>
		/// Polls each frame until the source and its clip exist, waits for the clip's length, then
		/// invokes onEnd.
		/// </summary>
		private IEnumerator PlayCatchResAudio(bool isWin, Action onEnd)
		{
			AudioSource src = AudioManager.PlayLoopEffAudio(isWin ? "catch_success" : "catch_failure", false, AudioManager.GetAudioVolume(eAudioChannel.BGM));
			while (src == null || src.clip == null)
			{
				yield return null;
			}
			yield return new WaitForSeconds(src.clip.length);
			if (onEnd != null)
			{
				onEnd();
			}
			yield break;
		}

		protected override void SetWndFlag()
		{
			this.m_UIID = UIFlag.ui_spirit_catch_new;
		}

		/// <summary>
		/// InitConfigData must run before InitGameCtrl, because it sets CatchModeDiff, speed and
		/// TimeMax. Timer is then reset from the freshly read TimeMax.
		/// </summary>
		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			UIWndBase uiwnd = UIManager.GetUIWnd(UIFlag.ui_world_up_button);
			if (uiwnd != null)
			{
				uiwnd.SetActiveByRoot(false);
			}
			this.gameData = (wndData.ExData as SpiritGameExData);
			this.InitConfigData(this.gameData.spiritID);
			this.InitGameCtrl();
			this.InitCamera();
			this.Timer = this.TimeMax;
			Messenger<bool>.Broadcast("IsShowGodBlessUI", true);
			Messenger<bool>.Broadcast("ShowWorldChatShowState", false);
			this.SetBGMMusicPlay(false);
			this.SetChatchBgm(true);
		}

		public override void OnReadShow()
		{
			base.OnReadShow();
			base.StartCoroutine(this.StartGame());
		}

		/// <summary>
		/// RemoveMessage unregisters the same four handlers, so the two lists must be kept in step.
		/// </summary>
		public override void RegisterMessage()
		{
			base.RegisterMessage();
			Messenger<GameMsg_S2C_Sprite_NewDoTestRes>.AddListener("Str_NewDoTestRes", new Callback<GameMsg_S2C_Sprite_NewDoTestRes>(this.OnNewDoTestRes));
			Messenger<GameMsg_S2C_Sprite_NewDoTestOpenBoxRes>.AddListener("Str_DoNewTestOpenBox", new Callback<GameMsg_S2C_Sprite_NewDoTestOpenBoxRes>(this.OnGetRewardRes));
			Messenger<int, int>.AddListener("OnRemoveSpriteCityPoint", new Callback<int, int>(this.OnRemoveOneSprite));
			Messenger.AddListener("ItemRewardWndClose", new Callback(this.OnCloseRewardWnd));
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger<GameMsg_S2C_Sprite_NewDoTestRes>.RemoveListener("Str_NewDoTestRes", new Callback<GameMsg_S2C_Sprite_NewDoTestRes>(this.OnNewDoTestRes));
			Messenger<GameMsg_S2C_Sprite_NewDoTestOpenBoxRes>.RemoveListener("Str_DoNewTestOpenBox", new Callback<GameMsg_S2C_Sprite_NewDoTestOpenBoxRes>(this.OnGetRewardRes));
			Messenger<int, int>.RemoveListener("OnRemoveSpriteCityPoint", new Callback<int, int>(this.OnRemoveOneSprite));
			Messenger.RemoveListener("ItemRewardWndClose", new Callback(this.OnCloseRewardWnd));
		}

		/// <summary>
		/// CatchModeDiff values 1, 2 and 3 select system config 222, 223 and 224. Any other value
		/// returns early and leaves both bands at their previous values. The config value must hold
		/// at least three '|'-separated integers, read as percentages of the 180-degree sweep; only
		/// the first two shape the bands.
		/// </summary>
		private void InitGameCtrl()
		{
			Item_t_system_config config;
			if (this.CatchModeDiff == 1U)
			{
				config = Config_t_system_config.Singleton.GetConfig(222U);
			}
			else if (this.CatchModeDiff == 2U)
			{
				config = Config_t_system_config.Singleton.GetConfig(223U);
			}
			else
			{
				if (this.CatchModeDiff != 3U)
				{
					return;
				}
				config = Config_t_system_config.Singleton.GetConfig(224U);
			}
			this.m_Sprite_PerSpr.SetMainTexture("SpiritImage/", string.Format("value_{0}", this.CatchModeDiff), true, false, false);
			string[] modeValues = config.f_value.Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < 3; i++)
			{
				this.m_ModePro[i] = int.Parse(modeValues[i]);
			}
			// Both bands are centred on -22.5 degrees, with x as the upper bound and y as the
			// lower. Example: a value of 10 gives a width of 18, so perfectRange becomes x =
			// -13.5, y = -31.5.
			float perfectWidth = (float)this.m_ModePro[0] * 0.01f * 180f;
			float greatWidth = (float)this.m_ModePro[1] * 0.01f * 180f;
			this.perfectRange.x = -22.5f + perfectWidth / 2f;
			this.perfectRange.y = -22.5f - perfectWidth / 2f;
			this.greateRange.x = -22.5f + greatWidth / 2f;
			this.greateRange.y = -22.5f - greatWidth / 2f;
		}

		private void InitCamera()
		{
			GameObject spiritObject = this.room.GetRoomSpiritObj(this.gameData.area, this.gameData.spiritPoint, this.gameData.spiritID).SpiritObject;
			if (spiritObject == null)
			{
				return;
			}
			this.room.EnterSpriteCatch(spiritObject, this.gameData);
		}

		/// <summary>
		/// Resets the same state as InitWndOnAwake, except that Timer comes from config rather than
		/// the default 10.
		/// </summary>
		private void ReStartGame()
		{
			this.m_Obj_Pointer.transform.localEulerAngles = new Vector3(0f, 0f, this.angleRange.y);
			this.Timer = this.TimeMax;
			this.isRight = true;
			this.m_Sprite_EndRes.gameObject.SetActive(false);
			this.m_Obj_Res.SetActive(false);
			base.StartCoroutine(this.StartGame());
		}

		/// <summary>
		/// The guard stops a second countdown from overlapping a running one, and does nothing once
		/// time has run out. After a one-second pause, three one-second ticks play, with
		/// "countdown_1" at 3 and 2 and "countdown_2" at 1. An empty mask stays up until play
		/// begins.
		/// </summary>
		private IEnumerator StartGame()
		{
			while (this.cuteDownEffectObj == null)
			{
				yield return null;
			}
			if (this.Timer <= 0f || this.isCuteDown)
			{
				yield break;
			}
			// The label shows the full TimeMax even when resuming after a cancelled return, while
			// Timer itself keeps the remaining time.
			this.m_Label_Time.text = string.Format("{0}：{1}s", Localization.Get("倒计时"), this.TimeMax);
			UIMessageMgr.ShowMsgEmptyMask(true, null);
			this.isCuteDown = true;
			this.isClickCatch = false;
			float seconds = 3f;
			WaitForSeconds addTime = new WaitForSeconds(1f);
			yield return addTime;
			while (seconds > 0f)
			{
				this.cuteDownEffectObj.SetActive(true);
				if (seconds == 1f)
				{
					AudioManager.PlayAudio("countdown_2", eAudioChannel.Sound_UI, null, -1f);
				}
				else
				{
					AudioManager.PlayAudio("countdown_1", eAudioChannel.Sound_UI, null, -1f);
				}
				yield return addTime;
				seconds -= 1f;
			}
			this.cuteDownEffectObj.SetActive(false);
			this.isGameing = true;
			this.isCuteDown = false;
			UIMessageMgr.ShowMsgEmptyMask(false, null);
			yield break;
		}

		/// <summary>
		/// Runs only while playing. When Timer reaches zero, a miss (area 0) is sent; isClickCatch
		/// stays false, so the server reply goes straight to CheckNeedReStart.
		/// </summary>
		private void Update()
		{
			if (!this.isGameing || this.Timer <= 0f)
			{
				return;
			}
			this.Timer -= Time.deltaTime;
			this.m_Label_Time.text = string.Format("{0}：{1}s", Localization.Get("倒计时"), ((int)this.Timer).ToString());
			if (this.Timer <= 0f)
			{
				this.isGameing = false;
				this.m_Sprite_EndRes.spriteName = "miss";
				GameMsg_C2S_Sprite_NewDoTest gameMsg_C2S_Sprite_NewDoTest = new GameMsg_C2S_Sprite_NewDoTest();
				gameMsg_C2S_Sprite_NewDoTest.m_nTestType = (byte)UI_Spirit_Catch_New.createGameMode;
				gameMsg_C2S_Sprite_NewDoTest.m_nDecideArea = 0;
				CSingleton<ClientSpirit>.Singleton.SendMsgDoNewTest(gameMsg_C2S_Sprite_NewDoTest);
			}
			// Unity reports z in [0, 360), so it is mapped to (-180, 180]; for example, 350
			// becomes -10. Angles between 90 and 180 are then folded back below 90.
			float angle = this.m_Obj_Pointer.transform.localEulerAngles.z;
			// speed is the number of seconds for one full 180-degree sweep. With speed 2, the
			// pointer moves 90 degrees per second.
			float step = 180f / this.speed * Time.deltaTime;
			if (angle > 180f)
			{
				angle -= 360f;
			}
			if (angle > 90f && angle < 180f)
			{
				angle = 180f - angle;
			}
			if (this.isRight)
			{
				angle -= step;
				// On overshoot the extra distance is reflected back from the limit. Example: x =
				// -90 and angle = -95 gives -85, and the direction flips.
				if (angle < this.angleRange.x)
				{
					angle = this.angleRange.x * 2f - angle;
					this.isRight = false;
				}
			}
			else
			{
				angle += step;
				if (angle > this.angleRange.y)
				{
					angle = this.angleRange.y * 2f - angle;
					this.isRight = true;
				}
			}
			this.m_Obj_Pointer.transform.localEulerAngles = new Vector3(0f, 0f, angle);
		}

		private void OnGameEnd(bool sc)
		{
			this.isWin = sc;
			this.m_Obj_Res.SetActive(true);
			string resName = sc ? "Catch_Success" : "Catch_Faild";
			this.m_Tex_Res.SetMainTexture("SpiritImage/", resName, true, true, true);
			base.StartCoroutine(this.ChangeCatchBgmVal(false));
			base.StartCoroutine(this.PlayCatchResAudio(this.isWin, delegate
			{
				base.StartCoroutine(this.ChangeCatchBgmVal(true));
			}));
		}

		/// <summary>
		/// Play stops at the first press. Both bands are inclusive, and perfect is tested first, so
		/// any angle inside both counts as perfect. Example: with perfectRange (-13.5, -31.5), an
		/// angle of -20 scores perfect.
		/// </summary>
		private void OnClickCatch(GameObject go)
		{
			if (this.Timer <= 0f)
			{
				return;
			}
			if (!this.isGameing)
			{
				return;
			}
			this.isClickCatch = true;
			this.isClickMiss = false;
			this.isGameing = false;
			this.m_Sprite_EndRes.gameObject.SetActive(true);
			ECatchSpriteDecideAreaType ecatchSpriteDecideAreaType = ECatchSpriteDecideAreaType.ECatchSpriteDecideAreaType_Miss;
			float angle = this.m_Obj_Pointer.transform.localEulerAngles.z;
			if (angle > 180f)
			{
				angle -= 360f;
			}
			if (angle > 90f && angle < 180f)
			{
				angle = 180f - angle;
			}
			if (angle >= this.perfectRange.y && angle <= this.perfectRange.x)
			{
				ecatchSpriteDecideAreaType = ECatchSpriteDecideAreaType.ECatchSpriteDecideAreaType_Perfect;
				this.m_Sprite_EndRes.spriteName = "perfect";
				AudioManager.PlayAudio("au_perfect1", eAudioChannel.Sound_UI, null, -1f);
			}
			else if (angle >= this.greateRange.y && angle <= this.greateRange.x)
			{
				ecatchSpriteDecideAreaType = ECatchSpriteDecideAreaType.ECatchSpriteDecideAreaType_Great;
				this.m_Sprite_EndRes.spriteName = "great";
				AudioManager.PlayAudio("au_great", eAudioChannel.Sound_UI, null, -1f);
			}
			else
			{
				this.isClickMiss = true;
				ecatchSpriteDecideAreaType = ECatchSpriteDecideAreaType.ECatchSpriteDecideAreaType_Miss;
				this.m_Sprite_EndRes.spriteName = "miss";
				AudioManager.PlayAudio("au_miss", eAudioChannel.Sound_UI, null, -1f);
			}
			GameMsg_C2S_Sprite_NewDoTest gameMsg_C2S_Sprite_NewDoTest = new GameMsg_C2S_Sprite_NewDoTest();
			gameMsg_C2S_Sprite_NewDoTest.m_nTestType = (byte)UI_Spirit_Catch_New.createGameMode;
			gameMsg_C2S_Sprite_NewDoTest.m_nDecideArea = (byte)ecatchSpriteDecideAreaType;
			CSingleton<ClientSpirit>.Singleton.SendMsgDoNewTest(gameMsg_C2S_Sprite_NewDoTest);
		}

		/// <summary>
		/// Clicking the result panel offers a paid retry after a loss, or requests the reward box
		/// after a win.
		/// </summary>
		private void OnClickRes(GameObject go)
		{
			if (!this.isWin)
			{
				this.CheckNeedReStart();
				return;
			}
			CSingleton<ClientSpirit>.Singleton.SendMsgDoNewTestOpenBox(UI_Spirit_Catch_New.createGameMode);
		}

		/// <summary>
		/// Clearing isGameing pauses the sweep while the dialog is open. On cancel, StartGame
		/// replays the countdown and play resumes with the remaining Timer.
		/// </summary>
		private void ClickReturn(GameObject go)
		{
			this.isGameing = false;
			UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("退出捕捉不会返还您已使用的道具，确定要退出吗"), delegate
			{
				CSingleton<ClientSpirit>.Singleton.SendMsgEndCatching();
				this.Close();
			}, delegate
			{
				base.StartCoroutine(this.StartGame());
			}, null);
		}

		/// <summary>
		/// Closes only when both area and point match the spirit being caught.
		/// </summary>
		private void OnRemoveOneSprite(int area, int point)
		{
			if (area == this.gameData.area)
			{
				if (point == this.gameData.spiritPoint)
				{
					this.isGameing = false;
					UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("精灵已刷新！"), delegate
					{
						CSingleton<ClientSpirit>.Singleton.SendMsgEndCatching();
						this.Close();
					}, null);
				}
			}
		}

		/// <summary>
		/// isClickCatch separates a player press from a timeout. A message code of 0 selects the
		/// success effect.
		/// </summary>
		private void OnNewDoTestRes(GameMsg_S2C_Sprite_NewDoTestRes msg)
		{
			if (this.isClickCatch)
			{
				base.StartCoroutine(this.ShowCatchEffect(msg.m_nMsgCode == 0U));
				return;
			}
			this.CheckNeedReStart();
		}

		/// <summary>
		/// On success with items, the reward window is shown; the registered ItemRewardWndClose
		/// handler then ends catching and closes this window. Success with an empty list does
		/// nothing. An error shows the localized code and ends catching, but leaves this window
		/// open.
		/// </summary>
		private void OnGetRewardRes(GameMsg_S2C_Sprite_NewDoTestOpenBoxRes res)
		{
			if (res.m_nMsgCode == 0U)
			{
				this.rewardItemElems = res.m_listItems;
				if (this.rewardItemElems.Count > 0)
				{
					UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_ordeal_reward, UIFlag.none, false, this.rewardItemElems, UIFlag.none);
					return;
				}
			}
			else
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
				CSingleton<ClientSpirit>.Singleton.SendMsgEndCatching();
			}
		}

		private void OnCloseRewardWnd()
		{
			CSingleton<ClientSpirit>.Singleton.SendMsgEndCatching();
			this.Close();
		}

		/// <summary>
		/// objs[0] starts at the spirit's local position shifted by the camera offset, 0.3 above
		/// the spirit. It moves flat toward the spirit over 2 s in 0.1 s steps, with its height set
		/// to aCure times 3. Then objs[1] (win) or objs[2] (loss) plays at the spirit's parent
		/// origin for 2 s. Without a spirit object, the animation is skipped and only the result
		/// handling runs.
		/// </summary>
		private IEnumerator ShowCatchEffect(bool isWin)
		{
			UIMessageMgr.ShowMsgEmptyMask(true, null);
			GameObject[] objs = this.room.CatchEffectObjs;
			GameObject spObj = null;
			RoomSpirit roomSpirit = this.room.GetRoomSpiritObj(this.gameData.area, this.gameData.spiritPoint, this.gameData.spiritID);
			if (roomSpirit != null && roomSpirit.SpiritObject != null)
			{
				spObj = roomSpirit.SpiritObject.gameObject;
			}
			if (spObj != null)
			{
				objs[0].transform.parent = spObj.transform.parent;
				Vector3 a = this.room.CurrentCamera.transform.position - spObj.transform.position;
				Vector3 v = spObj.transform.localPosition + a;
				objs[0].transform.localPosition = new Vector3(v.x, spObj.transform.localPosition.y + 0.3f, v.z);
				objs[0].SetActive(true);
				Vector3 oldPos = objs[0].transform.localPosition;
				float curTime = 0f;
				float maxTime = 2f;
				WaitForSeconds addTime = new WaitForSeconds(0.1f);
				while (curTime < maxTime)
				{
					Vector3 flatPos = Vector3.Lerp(oldPos, spObj.transform.localPosition, curTime / maxTime);
					float height = this.aCure.Evaluate(curTime / maxTime) * 3f;
					objs[0].transform.localPosition = new Vector3(flatPos.x, height, flatPos.z);
					yield return addTime;
					curTime += 0.1f;
				}
				objs[0].SetActive(false);
				GameObject effect = isWin ? objs[1] : objs[2];
				effect.transform.parent = spObj.transform.parent;
				effect.transform.localPosition = Vector3.zero;
				effect.SetActive(true);
				yield return new WaitForSeconds(2f);
				effect.SetActive(false);
			}
			UIMessageMgr.ShowMsgEmptyMask(false, null);
			// A press that landed outside both bands goes to the retry offer instead of the result
			// panel, whatever the server code was.
			if (this.isClickMiss)
			{
				this.CheckNeedReStart();
			}
			else
			{
				this.OnGameEnd(isWin);
			}
			yield break;
		}

		/// <summary>
		/// Sundry config 11 holds '|'-separated retry prices, indexed by DoTestCount-1 and clamped
		/// to the last entry. Example: with "10|20|50", a count of 2 costs 20 and a count of 5
		/// costs 50. Cancelling closes the window only when no catch-sprite ad is available.
		/// </summary>
		private void CheckNeedReStart()
		{
			if (CSingleton<ClientSpirit>.Singleton.LeftOrdealCount > 0)
			{
				int doTestCount = CSingleton<ClientSpirit>.Singleton.DoTestCount;
				Item_t_sundry config = Config_t_sundry.Singleton.GetConfig(11U);
				string[] array = config.f_Value.Split(new char[]
				{
					'|'
				});
				if (doTestCount - 1 >= array.Length)
				{
					this.againNeedPrices = uint.Parse(array[array.Length - 1]);
				}
				else
				{
					this.againNeedPrices = uint.Parse(array[doTestCount - 1]);
				}
				this.currencyType = (MallCurrencyType)config.f_CurrencyType;
				UI_AdWnd.m_Option = this.gameData.spiritID;
				Messenger<MsgBoxType, string, MallCurrencyType, Callback, Callback>.Broadcast("ShowMsgBoxAndCurrency", MsgBoxType.OKAndCancel, string.Format(Localization.Get("很遗憾，本次挑战失败，您还有[ff517a]{0}[-]次付费挑战的机会，是否支付[ff517a]{1}[-]####再次挑战！"), CSingleton<ClientSpirit>.Singleton.LeftOrdealCount, this.againNeedPrices), this.currencyType, new Callback(this.OnLoseMsgBoxOK), delegate()
				{
					if (!CSingleton<ClientActivity>.Singleton.ContainsAd(EADType.EADType_CatchSprite))
					{
						this.OnLoseMsgBoxCancel();
					}
				});
			}
			else
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("很遗憾，您的再挑战次数已用尽"));
				this.OnItemRewardWndClose();
			}
		}

		private void OnItemRewardWndClose()
		{
			this.OnLoseMsgBoxCancel();
		}

		/// <summary>
		/// If currency is short, a consume-tips window is offered. If that window is not created,
		/// the gem check runs directly.
		/// </summary>
		private void OnLoseMsgBoxOK()
		{
			if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(this.currencyType, this.againNeedPrices))
			{
				if (!UI_SpiritConsumeTipsWnd.CreateWnd(new Action(this.PtToGemTipsOkCallback), new Action(this.OnLoseMsgBoxCancel), this.againNeedPrices))
				{
					this.PtToGemTipsOkCallback();
				}
				return;
			}
			this.ReStartGame();
		}

		/// <summary>
		/// This path is reached after the currency check has failed, so the price exceeds the
		/// balance. The shortfall is converted at ten units per gem, rounded down; for example, a
		/// price of 50 with 23 held needs 2 gems.
		/// </summary>
		private void PtToGemTipsOkCallback()
		{
			uint currencyCount = CSingleton<ClientPlayer>.Singleton.GetCurrencyCount(this.currencyType);
			int num = Mathf.FloorToInt((float)(this.againNeedPrices - currencyCount) / 10f);
			if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyType_Gem, (uint)num))
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足!"), new Callback(this.OnLoseMsgBoxCancel), null);
				return;
			}
			this.ReStartGame();
		}

		private void OnLoseMsgBoxCancel()
		{
			this.Close();
			CSingleton<ClientSpirit>.Singleton.SendMsgEndCatching();
		}

		/// <summary>
		/// Undoes what OnShowWnd set up: it leaves catch mode in the room, restores the hidden UI,
		/// frees the loaded assets, resumes the original BGM and stops the catch track.
		/// </summary>
		public override void OnHideWnd()
		{
			base.OnHideWnd();
			this.room.ExitSpriteCatch();
			Messenger<bool, bool>.Broadcast("Str_SetSpriteMainUIShow", true, true);
			Messenger<bool>.Broadcast("IsShowGodBlessUI", false);
			Messenger<bool>.Broadcast("ShowWorldChatShowState", true);
			if (this.m_nguiAsset != null)
			{
				this.m_nguiAsset.Destroy();
				this.m_nguiAsset = null;
			}
			if (this.cuteDownEffect != null)
			{
				this.cuteDownEffect.Destroy();
			}
			this.SetBGMMusicPlay(true);
			this.SetChatchBgm(false);
			if (this.isHaveBgm)
			{
				AudioManager.FadeSetBGMVolume(false, 0.8f, 0f, 3f);
			}
		}

		/// <summary>
		/// It is special time when f_SpecialCatchTime is set and the server time matches it. With
		/// CoverageType 1 this means a configured weekday; otherwise the time must fall within
		/// [span start, span end). In both cases f_OpenTimePeriod must also match. Special time
		/// switches the speed and band mode to their special values.
		/// </summary>
		public void InitConfigData(uint id)
		{
			bool isSpecialTime = false;
			Item_t_spirit_catchgame config = Config_t_spirit_catchgame.Singleton.GetConfig(id);
			int savedServerTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
			if (string.IsNullOrEmpty(config.f_SpecialCatchTime))
			{
				isSpecialTime = false;
			}
			else if (config.f_CoverageType == 1)
			{
				if (CommonFunc.IsInConfigWeekDay(config.f_SpecialCatchTime, savedServerTime))
				{
					isSpecialTime = CommonFunc.IsInConfigTime(config.f_OpenTimePeriod, savedServerTime);
				}
			}
			else
			{
				int[] configTimeSpans = CommonFunc.GetConfigTimeSpans(config.f_SpecialCatchTime);
				if (savedServerTime >= configTimeSpans[0] && savedServerTime < configTimeSpans[1])
				{
					isSpecialTime = CommonFunc.IsInConfigTime(config.f_OpenTimePeriod, savedServerTime);
				}
			}
			this.speed = (float)(isSpecialTime ? config.f_SpecialCatchSpeed : config.f_Speed);
			this.CatchModeDiff = (isSpecialTime ? config.f_SpecialCatchRange : config.f_Range);
			this.TimeMax = (float)config.f_TimeLimit;
			this.m_Label_PerfectTip.text = string.Format("{0}{1}%", Localization.Get("成功率"), config.f_PerProb);
			this.m_Label_GreatTip.text = string.Format("{0}{1}%", Localization.Get("成功率"), config.f_GoodProb);
		}

		[SerializeField]
		private UILabel m_Label_Time;

		[SerializeField]
		private GameObject m_Btn_Return;

		[SerializeField]
		private GameObject m_Btn_Catch;

		[SerializeField]
		private GameObject m_Obj_Pointer;

		[SerializeField]
		private UISprite m_Sprite_EndRes;

		[SerializeField]
		private UITextureEx m_Sprite_PerSpr;

		[SerializeField]
		private GameObject m_TimerRoot;

		[SerializeField]
		private UILabel m_Label_PerfectTip;

		[SerializeField]
		private UILabel m_Label_GreatTip;

		[SerializeField]
		private GameObject m_Obj_Res;

		[SerializeField]
		private GameObject m_Obj_ResClick;

		[SerializeField]
		private UITextureEx m_Tex_Res;

		/// <summary>
		/// Height profile sampled over normalized flight time 0 to 1 and scaled by 3 in
		/// ShowCatchEffect.
		/// </summary>
		[SerializeField]
		private AnimationCurve aCure;

		private SpiritGameExData gameData;

		/// <summary>
		/// Static and shared by all instances. It becomes the test type in every catch and open-box
		/// message.
		/// </summary>
		public static ECatchSpriteNewDoTestType createGameMode;

		private float TimeMax;

		private SpiritCityRoom room;

		private Common.NGUIAssetItem m_nguiAsset;

		/// <summary>
		/// Band mode 1 to 3, from config, which selects the system config entry in InitGameCtrl.
		/// </summary>
		private uint CatchModeDiff = 1U;

		/// <summary>
		/// Perfect and great band widths, as percentages of 180 degrees.
		/// </summary>
		private int[] m_ModePro = new int[3];

		private GameObject[] effects;

		private EffectAssetItem cuteDownEffect;

		private GameObject cuteDownEffectObj;

		private bool isHaveBgm;

		private AudioSource catchAudio;

		/// <summary>
		/// Remaining play time in seconds. Reaching zero sends a miss.
		/// </summary>
		private float Timer = 10f;

		private float speed = 1f;

		/// <summary>
		/// x is the lower sweep limit and y the upper, in degrees.
		/// </summary>
		private Vector2 angleRange = new Vector2(-90f, 90f);

		/// <summary>
		/// x is the upper bound and y the lower, matching the checks in OnClickCatch.
		/// </summary>
		private Vector2 perfectRange;

		private Vector2 greateRange;

		/// <summary>
		/// True while the pointer angle is decreasing.
		/// </summary>
		private bool isRight = true;

		private bool isGameing;

		/// <summary>
		/// True while StartGame's countdown is running, which blocks a second countdown.
		/// </summary>
		private bool isCuteDown;

		private bool isWin;

		private bool isClickCatch;

		/// <summary>
		/// Set when the press hit neither band, so ShowCatchEffect routes to the retry offer.
		/// </summary>
		private bool isClickMiss;

		private List<RewardItemElem> rewardItemElems = new List<RewardItemElem>();

		/// <summary>
		/// Retry price chosen in CheckNeedReStart and checked against the balance in
		/// OnLoseMsgBoxOK.
		/// </summary>
		private uint againNeedPrices;

		private MallCurrencyType currencyType;
	}
}
