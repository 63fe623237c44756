/*
 * Drives the rhythm-game window for the witch challenge, where the player copies arrow sequences
 * on three tracks and then times a beat key against a moving cursor. OnShowWnd builds 3×10 arrow
 * cells and starts LoadUIEff, which loads twelve effect assets, waits on the counter bumped by
 * OnLoadUIEff, then instantiates the judge, button and hit-burst effects before setting ReadyShow.
 * Messenger events push beat timing, arrow groups, judge results and HP changes into the window,
 * and the handlers registered in RegisterMessage must mirror those removed in RemoveMessage.
 * Update moves the cursor every frame and stores moveRate, which OnDrumDown passes to
 * JudgeBeatRound when the beat key is pressed. OnHideWnd destroys every instantiated effect and
 * asset so the next show can add the same dictionary keys again.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Messenger;
using Dance; using MusicTool = Dance.MusicTool;
using ClientData;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	/// <summary>
	/// Receives key presses through IAuditionDrumDown.OnDrumDown, and everything else through
	/// Messenger events while the window is shown.
	/// </summary>
	public class UI_DanceAuditionChallengeWitch : UIWndBase, IAuditionDrumDown
	{
		[SerializeField]
		private GameObject prefabArrows;
		[SerializeField]
		private GameObject hideRoot;
		[SerializeField]
		private UICenterGrid[] arrowGrid;
		[SerializeField]
		private TweenAlpha taBeatBG;
		[SerializeField]
		private Transform beginCursor;
		[SerializeField]
		private Transform endCursor;
		[SerializeField]
		private Transform effRoot;
		[SerializeField]
		private Transform transCursor;
		[SerializeField]
		private UISprite sp_ShowTime;
		[SerializeField]
		private UILabel lbl_Level;
		[SerializeField]
		private UILabel lbl_LevelValue;
		[SerializeField]
		private UILabel lbl_PerfectCount;
		[SerializeField]
		private TweenAlpha ta_Perfect;
		[SerializeField]
		private UI_AuditionDrumBeat[] arryDrumBeat;

		[SerializeField]
		private UITexture txSelfIcon;
		[SerializeField]
		private UITexture txWitchIcon;
		[SerializeField]
		private UILabel lblSelfName;
		[SerializeField]
		private UILabel lblWitchName;
		[SerializeField]
		private UILabel lblSelfHp;
		[SerializeField]
		private UILabel lblWitchHp;
		[SerializeField]
		private TweenSliderValue ts_Self;
		[SerializeField]
		private TweenSliderValue ts_Witch;
		[SerializeField]
		private UISprite sp_NextSkil;
		[SerializeField]
		private UILabel lbl_SelfChangeHp;
		[SerializeField]
		private UILabel lbl_WitchChangeHp;

		// 箭头组
		private UI_AuditionArrows[][] arrowsArray = new UI_AuditionArrows[3][];
		// 过关等级特效资源字典
		private Dictionary<Dance.MusicTool.eNoteJudgeLevel, EffectAssetItem> rankAssetDic = new Dictionary<MusicTool.eNoteJudgeLevel, EffectAssetItem>(DanceCommonDefine.NoteJudgeLevelEnumComparer);
		// 过关等级特效物体字典
		private Dictionary<Dance.MusicTool.eNoteJudgeLevel, GameObject> rankObjDic = new Dictionary<MusicTool.eNoteJudgeLevel, GameObject>(DanceCommonDefine.NoteJudgeLevelEnumComparer);
		// 按钮特效资源字典
		private Dictionary<AuditionBeatType, EffectAssetItem> arrowBtnAssetDic = new Dictionary<AuditionBeatType, EffectAssetItem>(DanceCommonDefine.AuditionBeatTypeEnumComparer);
		// 按钮特效物体字典
		private Dictionary<AuditionBeatType, GameObject> arrowBtnObjDic = new Dictionary<AuditionBeatType, GameObject>(DanceCommonDefine.AuditionBeatTypeEnumComparer);
		// 打击特效池
		private EffectAssetItem boomBlueAsset, boomYellowAsset;
		/// <summary>
		/// Hit-burst pools with one list per track and one object per arrow cell, indexed the same
		/// way as arrowsArray; the lists stay null until LoadUIEff has finished loading.
		/// </summary>
		private List<GameObject>[] boomBlueObjList = new List<GameObject>[3];
		private List<GameObject>[] boomYellowObjList = new List<GameObject>[3];

		// 背景轨道音效
		private AudioSource bgmAudio;
		/// <summary>
		/// Group currently on screen; it is null between groups, and OnDrumDown then ignores arrow
		/// and beat input.
		/// </summary>
		private AuditionWitchGroup curGroup;
		/// <summary>
		/// Per-group beat length from OnDisplayArrows; half of it is the background pulse duration,
		/// and it is added to the group's displayTime to get openClickBeatTime.
		/// </summary>
		private float oneBeatTime;
		/// <summary>
		/// BGM time after which the Beat key counts for the current group; a Beat press before this
		/// time does nothing.
		/// </summary>
		private float openClickBeatTime;

		private MainImageAssetItem witchIconAsset;
		/// <summary>
		/// Music time at which the cursor sweep starts at beginCursor; UpdateCursor measures the
		/// phase from this point.
		/// </summary>
		private float musicBeginTime;
		private AudioSource musicAudio;
		/// <summary>
		/// Length of one full cursor sweep in seconds. OnDisplayUI sets it before activating
		/// hideRoot, and only then does UpdateCursor divide by it.
		/// </summary>
		private float fourBeatTime;
		/// <summary>
		/// Number of effect-asset loads completed, compared in OnLoadUIEff against the total number
		/// requested.
		/// </summary>
		private int loadUICount;

		/// <summary>
		/// Polled each frame by LoadUIEff; only OnLoadUIEff sets it to true.
		/// </summary>
		private bool isLoadFinished;
		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_dance_audition_witch;
		}

		protected override void Awake()
		{
			base.Awake();
			// The floating HP-change labels start invisible and appear only when their TweenAlpha
			// is replayed from alpha 1 in OnShowSelfChangeHp or OnShowWitchChangeHp.
			lbl_SelfChangeHp.alpha = 0;
			lbl_WitchChangeHp.alpha = 0;
		}

		public override void RegisterMessage()
		{
			base.RegisterMessage();
			Messenger<float, float>.AddListener(MessengerEventDef.AuditionDisplayUI, OnDisplayUI);
			Messenger.AddListener(MessengerEventDef.AuditionHideUI, OnHideUI);
			Messenger<AuditionWitchGroup, float>.AddListener(MessengerEventDef.AuditionDisplayArrowsByWitch, OnDisplayArrows);
			Messenger.AddListener(MessengerEventDef.AuditionHideArrows, OnHideArrows);
			Messenger<MusicTool.eNoteJudgeLevel, ushort>.AddListener(MessengerEventDef.AuditionShowJudgeLevel, OnShowJudgeLevel);

			Messenger<int, int>.AddListener(MessengerEventDef.ChallengeWitchRefreshSelfHp, OnRefreshSelfHp);
			Messenger<int, int>.AddListener(MessengerEventDef.ChallengeWitchRefreshWitchHp, OnRefreshWitchHp);
			Messenger<bool>.AddListener(MessengerEventDef.OnChallengeWitchResult, OnChallengeWitchResult);
			Messenger<int, bool>.AddListener(MessengerEventDef.OnShowWitchChangeHp, OnShowWitchChangeHp);
			Messenger<int, bool>.AddListener(MessengerEventDef.OnShowSelfChangeHp, OnShowSelfChangeHp);
			Messenger<Dance.eChallengeWitchAttType>.AddListener(MessengerEventDef.OnShowWitchNextSkillType, OnChangeWitchNextSkillType);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
			// Each removal must use the same generic arguments and handler as in RegisterMessage,
			// or the delegate stays registered on the messenger.
			Messenger<float, float>.RemoveListener(MessengerEventDef.AuditionDisplayUI, OnDisplayUI);
			Messenger.RemoveListener(MessengerEventDef.AuditionHideUI, OnHideUI);
			Messenger<AuditionWitchGroup, float>.RemoveListener(MessengerEventDef.AuditionDisplayArrowsByWitch, OnDisplayArrows);
			Messenger.RemoveListener(MessengerEventDef.AuditionHideArrows, OnHideArrows);
			Messenger<MusicTool.eNoteJudgeLevel, ushort>.RemoveListener(MessengerEventDef.AuditionShowJudgeLevel, OnShowJudgeLevel);

			Messenger<int, int>.RemoveListener(MessengerEventDef.ChallengeWitchRefreshSelfHp, OnRefreshSelfHp);
			Messenger<int, int>.RemoveListener(MessengerEventDef.ChallengeWitchRefreshWitchHp, OnRefreshWitchHp);
			Messenger<bool>.RemoveListener(MessengerEventDef.OnChallengeWitchResult, OnChallengeWitchResult);
			Messenger<int, bool>.RemoveListener(MessengerEventDef.OnShowWitchChangeHp, OnShowWitchChangeHp);
			Messenger<int, bool>.RemoveListener(MessengerEventDef.OnShowSelfChangeHp, OnShowSelfChangeHp);
			Messenger<Dance.eChallengeWitchAttType>.RemoveListener(MessengerEventDef.OnShowWitchNextSkillType, OnChangeWitchNextSkillType);
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			// Builds 3 tracks of 10 cells. CreateArrowsCell indexes arrowsArray[i][j] straight
			// from the group, so a group can use at most 10 arrows per track and 3 tracks.
			for (int i = 0; i < arrowsArray.Length; i++)
			{
				arrowsArray[i] = new UI_AuditionArrows[10];
				for (int j = 0; j < 10; j++)
				{
					var obj = NGUITools.AddChild(arrowGrid[i].cachedGameObject, prefabArrows);
					var script = obj.GetComponent<UI_AuditionArrows>();
					arrowsArray[i][j] = script;
				}
				// With hideInactive, Reposition lays out only the cells activated for the current
				// group. Sorting by name keeps them in order because CreateArrowsCell names them
				// "0" to "9", where string order equals numeric order.
				arrowGrid[i].hideInactive = true;
				arrowGrid[i].isSortByName = true;
				arrowGrid[i].cachedGameObject.SetActive(false);
			}

			taBeatBG.enabled = false;
			// PingPong makes the background pulse back and forth; ResetPlayBeatBgAnim sets the
			// duration per group.
			taBeatBG.style = UITweener.Style.PingPong;

			hideRoot.SetActive(false);
			lbl_Level.alpha = 0;
			sp_ShowTime.alpha = 0;

			lbl_PerfectCount.cachedGameObject.SetActive(false);
			ta_Perfect.duration = 1.2f;

			// The BGM channel source is fetched here and again for musicAudio below, so both
			// fields refer to the same channel.
			bgmAudio = AudioManager.GetAudioSource(eAudioChannel.BGM);
			// The player's head photo loads asynchronously, and the texture is assigned only when
			// the callback fires.
			PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex, (_data) =>
			{
				txSelfIcon.mainTexture = _data.texture;
			});

			// The witch icon uses a fixed asset that OnHideWnd destroys and clears.
			witchIconAsset = new MainImageAssetItem("RoleIcon/", "default_1");
			witchIconAsset.Load(() =>
			{
				txWitchIcon.mainTexture = witchIconAsset.TexObject;
			});

			lblSelfName.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
			lblSelfName.color = FriendCommonDef.GetColorBySex(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex);

			lblWitchName.text = Localization.Get("魔女");
			lblWitchName.color = FriendCommonDef.GetColorBySex(Sex_Type.Girl);

			ts_Self.value = 1;
			ts_Witch.value = 1;
			// Runs on the shared UI coroutine runner, not on this component. The coroutine runs
			// synchronously up to its first yield, so the assets and dictionary entries exist as
			// soon as this call returns.
			UICoroutine.uiCoroutine.StartCoroutine(LoadUIEff());

			musicAudio = AudioManager.GetAudioSource(eAudioChannel.BGM);
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();

			txSelfIcon.mainTexture = null;
			if (witchIconAsset != null)
			{
				txWitchIcon.mainTexture = null;
				witchIconAsset.Destroy();
				witchIconAsset = null;
			}
			curGroup = null;

			bgmAudio = null;

			// Instantiated effect objects are destroyed before their source assets, and both
			// dictionaries are cleared so LoadUIEff can add the same keys on the next show.
			foreach (var item in rankObjDic)
			{
				Destroy(item.Value);
			}
			rankObjDic.Clear();
			foreach (var item in rankAssetDic)
			{
				item.Value.Destroy();
			}
			rankAssetDic.Clear();

			foreach (var item in arrowBtnObjDic)
			{
				Destroy(item.Value);
			}
			arrowBtnObjDic.Clear();
			foreach (var item in arrowBtnAssetDic)
			{
				item.Value.Destroy();
			}
			arrowBtnAssetDic.Clear();

			for (int i = 0, imax = boomBlueObjList.Length; i < imax; i++)
			{
				// The pools are made only once LoadUIEff has finished loading; a hide before that
				// finds them null.
				if (boomBlueObjList[i] == null)
				{
					continue;
				}
				for (int j = 0, jmax = boomBlueObjList[i].Count; j < jmax; j++)
				{
					Destroy(boomBlueObjList[i][j]);
					Destroy(boomYellowObjList[i][j]);
				}
				boomBlueObjList[i].Clear();
				boomYellowObjList[i].Clear();
			}
			// The burst assets are assigned in LoadUIEff before its first yield, so they are set
			// whenever OnShowWnd has run.
			boomBlueAsset.Destroy();
			boomBlueAsset = null;
			boomYellowAsset.Destroy();
			boomYellowAsset = null;
		}

		IEnumerator LoadUIEff()
		{
			// ReadyShow stays false until every effect object and pool below has been
			// instantiated.
			ReadyShow = false;
			isLoadFinished = false;

			// Dictionary.Add throws on a duplicate key, so this relies on OnHideWnd having cleared
			// the dictionaries since the last show.
			rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Miss, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Miss"));
			rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Bad, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Bad"));
			rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Cool, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Cool"));
			rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Great, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Great"));
			rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Perfect, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Perfect"));
			foreach (var item in rankAssetDic)
			{
				// Every Load callback goes to OnLoadUIEff, which counts the completions across all
				// three groups of assets.
				item.Value.Load(OnLoadUIEff);
			}

			arrowBtnAssetDic.Add(AuditionBeatType.Up, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Up"));
			arrowBtnAssetDic.Add(AuditionBeatType.Down, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Down"));
			arrowBtnAssetDic.Add(AuditionBeatType.Left, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Left"));
			arrowBtnAssetDic.Add(AuditionBeatType.Right, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Right"));
			arrowBtnAssetDic.Add(AuditionBeatType.Beat, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Beat"));
			foreach (var item in arrowBtnAssetDic)
			{
				item.Value.Load(OnLoadUIEff);
			}
			boomBlueAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Note_Boom_Blue");
			boomYellowAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Note_Boom_Yellow");
			boomBlueAsset.Load(OnLoadUIEff);
			boomYellowAsset.Load(OnLoadUIEff);

			// Polls once per frame until all twelve loads have reported in; Prefab is read only
			// after this point.
			while (!isLoadFinished)
			{
				yield return null;
			}

			foreach (var item in rankAssetDic)
			{
				GameObject rankObj = Instantiate(item.Value.Prefab) as GameObject;
				rankObj.transform.parent = effRoot;
				rankObj.transform.localPosition = Vector3.zero;
				rankObj.transform.localScale = Vector3.one;
				rankObj.SetActive(false);
				rankObjDic.Add(item.Key, rankObj);
			}
			// The perfect-combo counter is reparented under a child of the Perfect effect so it
			// shows and animates with it. That child path must exist in the prefab, because Find
			// returns null otherwise.
			lbl_PerfectCount.cachedTransform.parent = rankObjDic[MusicTool.eNoteJudgeLevel.Perfect].transform.Find("Note_Perfect/size/au_perfect");
			lbl_PerfectCount.cachedTransform.localPosition = new Vector3(-1.84f, 0.143f, 0);

			foreach (var item in arrowBtnAssetDic)
			{
				GameObject arrowBtnObj = Instantiate(item.Value.Prefab) as GameObject;
				arrowBtnObj.transform.parent = effRoot;
				arrowBtnObj.transform.localScale = Vector3.one;
				arrowBtnObj.SetActive(false);
				arrowBtnObjDic.Add(item.Key, arrowBtnObj);
			}

			// Places each button effect over its drum button. Every BeatType used in arryDrumBeat
			// must be one of the five keys added above, or the indexer throws.
			for (int i = 0, imax = arryDrumBeat.Length; i < imax; i++)
			{
				arrowBtnObjDic[arryDrumBeat[i].BeatType].transform.position = arryDrumBeat[i].transform.position;
			}

			// Creates one blue and one yellow burst per arrow cell at its current position;
			// CreateArrowsCell moves them again once the grid has been laid out.
			for (int i = 0, imax = arrowsArray.Length; i < imax; i++)
			{
				boomBlueObjList[i] = new List<GameObject>();
				boomYellowObjList[i] = new List<GameObject>();
				for (int j = 0, jmax = arrowsArray[i].Length; j < jmax; j++)
				{
					GameObject boomBlueObj = Instantiate(boomBlueAsset.Prefab) as GameObject;
					boomBlueObj.transform.parent = effRoot;
					boomBlueObj.transform.position = arrowsArray[i][j].transform.position;
					boomBlueObj.SetActive(false);
					boomBlueObjList[i].Add(boomBlueObj);

					GameObject boomYellowObj = Instantiate(boomYellowAsset.Prefab) as GameObject;
					boomYellowObj.transform.parent = effRoot;
					boomYellowObj.transform.position = arrowsArray[i][j].transform.position;
					boomYellowObj.SetActive(false);
					boomYellowObjList[i].Add(boomYellowObj);
				}
			}

			ReadyShow = true;
		}

		private void OnLoadUIEff()
		{
			loadUICount++;
			// Five judge effects plus five button effects plus the two burst assets makes 12
			// completions before loading counts as done.
			if (loadUICount == rankAssetDic.Count + arrowBtnAssetDic.Count + 2)
			{
				isLoadFinished = true;
			}
		}

		/// <summary>
		/// Stores the sweep timing for UpdateCursor and shows the root, but keeps the arrow grids
		/// and any leftover judge effects hidden until a group arrives.
		/// </summary>
		private void OnDisplayUI(float beatTime, float beginTime)
		{
			fourBeatTime = beatTime;
			musicBeginTime = beginTime;
			hideRoot.SetActive(true);

			for (int i = 0; i < arrowGrid.Length; i++)
			{
				arrowGrid[i].cachedGameObject.SetActive(false);
			}

			foreach (var item in rankObjDic)
			{
				if (item.Value.activeSelf)
				{
					item.Value.SetActive(false);
				}
			}
		}

		private void OnHideUI()
		{
			hideRoot.SetActive(false);
			curGroup = null;
		}

		private void OnShowJudgeLevel(MusicTool.eNoteJudgeLevel level, ushort perfectComboNum)
		{
			// Turning the object off and on fires OnEnable again, so the effect replays even when
			// the same level was already showing.
			rankObjDic[level].SetActive(false);
			rankObjDic[level].SetActive(true);

			if (level == MusicTool.eNoteJudgeLevel.Miss)
			{
				AudioManager.PlayAudio("au_miss", eAudioChannel.Sound_UI);
			}
			else if (level == MusicTool.eNoteJudgeLevel.Bad)
			{
				AudioManager.PlayAudio("au_bad", eAudioChannel.Sound_UI);
			}
			else if (level == MusicTool.eNoteJudgeLevel.Cool)
			{
				AudioManager.PlayAudio("au_cool", eAudioChannel.Sound_UI);
			}
			else if (level == MusicTool.eNoteJudgeLevel.Great)
			{
				AudioManager.PlayAudio("au_great", eAudioChannel.Sound_UI);
			}
			else if (level == MusicTool.eNoteJudgeLevel.Perfect)
			{
				lbl_PerfectCount.text = perfectComboNum.ToString();
				lbl_PerfectCount.cachedGameObject.SetActive(true);
				ta_Perfect.ResetToBeginning();
				ta_Perfect.PlayForward();

				// perfectLevel counts the configured combo thresholds reached before the first one
				// that is missed. With hypothetical thresholds 5, 10, 20 and a combo of 12, it
				// becomes 1, then 2, then stops at 20, so au_perfect2 plays. A combo below the
				// first threshold leaves 0 and plays au_perfect1.
				var perfectLevel = 0;
				for (int i = 0, imax = Config_t_system_config.Singleton.AuPerfectComboRank.Length; i < imax; i++)
				{
					if (perfectComboNum < Config_t_system_config.Singleton.AuPerfectComboRank[i].combo)
					{
						break;
					}
					perfectLevel = i + 1;
				}
				if (perfectLevel >= 5)
				{
					AudioManager.PlayAudio("au_perfect5", eAudioChannel.Sound_UI);
				}
				else if (perfectLevel == 4)
				{
					AudioManager.PlayAudio("au_perfect4", eAudioChannel.Sound_UI);
				}
				else if (perfectLevel == 3)
				{
					AudioManager.PlayAudio("au_perfect3", eAudioChannel.Sound_UI);
				}
				else if (perfectLevel == 2)
				{
					AudioManager.PlayAudio("au_perfect2", eAudioChannel.Sound_UI);
				}
				else
				{
					AudioManager.PlayAudio("au_perfect1", eAudioChannel.Sound_UI);
				}
			}
		}

		private void OnDisplayArrows(AuditionWitchGroup group, float oneBeatTime)
		{
			this.oneBeatTime = oneBeatTime;
			curGroup = group;
			CreateArrowsCell(curGroup);
			ResetPlayBeatBgAnim();
			// A show-time group shows the show-time sprite instead of the level label; otherwise
			// levelState is cast to byte and shown as a number.
			if (group.isShowTime)
			{
				sp_ShowTime.alpha = 1;
				lbl_Level.alpha = 0;
			}
			else
			{
				sp_ShowTime.alpha = 0;
				lbl_LevelValue.text = ((byte)group.levelState).ToString();
				lbl_Level.alpha = 1;
			}
		}

		private void ResetPlayBeatBgAnim()
		{
			taBeatBG.value = taBeatBG.from;
			// A PingPong run of half a beat each way gives one full pulse per beat; for example,
			// oneBeatTime 0.5 gives a 0.25 s duration.
			taBeatBG.duration = oneBeatTime / 2;
			taBeatBG.ResetToBeginning();
			taBeatBG.PlayForward();
		}

		private void CreateArrowsCell(AuditionWitchGroup group)
		{
			// All 30 cells are reset first, so cells left over from a longer previous group do not
			// stay visible.
			ResetAllArrows();
			for (int i = 0, imax = group.arrowsList.Length; i < imax; i++)
			{
				for (int j = 0, jmax = group.arrowsList[i].Count; j < jmax; j++)
				{
					arrowsArray[i][j].arrowDir = (byte)group.arrowsList[i][j].arrowsDir;
					arrowsArray[i][j].arrowType = group.arrowsList[i][j].arrowType;
					arrowsArray[i][j].SetState(false, false);
					arrowsArray[i][j].cachedGameObject.name = j.ToString();
					arrowsArray[i][j].cachedGameObject.SetActive(true);       
				}
			}
			// The grids must be active and repositioned before the burst positions are copied
			// below, because cells get their final positions only from Reposition.
			for (int i = 0; i < arrowGrid.Length; i++)
			{
				arrowGrid[i].cachedGameObject.SetActive(true);
				arrowGrid[i].Reposition();
			}
			for (int i = 0, imax = group.arrowsList.Length; i < imax; i++)
			{
				for (int j = 0, jmax = group.arrowsList[i].Count; j < jmax; j++)
				{
					boomBlueObjList[i][j].transform.position = arrowsArray[i][j].cachedTransform.position;
					boomYellowObjList[i][j].transform.position = arrowsArray[i][j].cachedTransform.position;
				}
			}

			// For example, displayTime 10.0 and oneBeatTime 0.5 open the beat input at BGM time
			// 10.5; a negative sum is floored to 0.
			openClickBeatTime = group.displayTime + oneBeatTime;
			openClickBeatTime = Mathf.Max(0, openClickBeatTime);

			// Converts beat ranges into the cursor's 0–1 sweep fraction, the same unit as
			// moveRate: each beat is a quarter of the sweep, offset by 0.75. For example,
			// StartBeat 0 and EndBeat 0.5 become 0.75 to 0.875.
			float beatTime = 0.25f;
			float oneBeatPos = 0.75f;
			for (int j = 0, jmax = group.rangeList.Count; j < jmax; j++)
			{
				group.rangeList[j].StartTime = oneBeatPos + group.rangeList[j].StartBeat * beatTime;
				group.rangeList[j].EndTime = oneBeatPos + group.rangeList[j].EndBeat * beatTime;
			}
		}

		private void ResetAllArrows()
		{
			for (int i = 0, imax = arrowsArray.Length; i < imax; i++)
			{
				for (int j = 0, jmax = arrowsArray[i].Length; j < jmax; j++)
				{
					arrowsArray[i][j].Reset();
				}
			}
		}

		private void OnHideArrows()
		{
			curGroup = null;
			for (int i = 0; i < arrowGrid.Length; i++)
			{
				arrowGrid[i].cachedGameObject.SetActive(false);
			}
			lbl_Level.alpha = 0;
			sp_ShowTime.alpha = 0;
		}

		public void OnDrumDown(AuditionBeatType beatType)
		{
			// The button effect replays on every press of a known key, whether or not a group is
			// active.
			if (arrowBtnObjDic.ContainsKey(beatType))
			{
				arrowBtnObjDic[beatType].SetActive(false);
				arrowBtnObjDic[beatType].SetActive(true);
			}


			// Only grid 0 is checked, because all grids are activated and deactivated together.
			if (arrowGrid[0].cachedGameObject.activeSelf && curGroup != null)
			{
				if (beatType == AuditionBeatType.Beat)
				{
					// After the opening time, the Beat key always sets isHitBeat and returns. The
					// bursts and attackType are set only when every arrow is hit and the cursor
					// phase from the last Update falls inside a judge range.
					if (AudioManager.GetAudioTime(eAudioChannel.BGM) >= openClickBeatTime)
					{
						if (curGroup.IsAllHit() && JudgeBeatRound(moveRate))
						{
							for (int i = 0, imax = curGroup.arrowsList.Length; i < imax; i++)
							{
								for (int j = 0, jmax = curGroup.arrowsList[i].Count; j < jmax; j++)
								{
									boomYellowObjList[i][j].SetActive(false);
									boomYellowObjList[i][j].SetActive(true);
								}
							}
							for (int i = 0, imax = curGroup.arrowsList.Length; i < imax; i++)
							{
								if (curGroup.IsAllHit(i))
								{
									// The attack type is the index of the first fully hit track,
									// cast to the enum.
									curGroup.attackType = (Dance.eChallengeWitchAttType)i;//只固定了轨道
									break;
								}
							}
						}
						curGroup.isHitBeat = true;
						return;
					}
				}
				else
				{
					// Each track is checked on its own against the same key, whose value is cast
					// straight to AuditionArrowsDirection. After a successful check,
					// curArrowIndex[i] - 1 is read as the cell just hit.
					for (int i = 0, imax = curGroup.arrowsList.Length; i < imax; i++)
					{
						if (curGroup.CheckNextHit((AuditionArrowsDirection)beatType, i))
						{
							arrowsArray[i][curGroup.curArrowIndex[i] - 1].SetState(true, false);

							boomBlueObjList[i][curGroup.curArrowIndex[i] - 1].SetActive(false);
							boomBlueObjList[i][curGroup.curArrowIndex[i] - 1].SetActive(true);

							AudioManager.PlayAndroidAudio("au_hit", eAudioChannel.Sound_Effect);
						}
						else
						{
							if (!curGroup.IsAllHit(i))
							{
								// A wrong key on an unfinished track clears that track's progress
								// and unlights all ten of its cells; tracks that are already
								// complete keep their state.
								curGroup.ResetArrowsHit(i);
								for (int j = 0, jmax = arrowsArray[i].Length; j < jmax; j++)
								{
									arrowsArray[i][j].SetState(false, false);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 判断节拍的位置
		/// </summary>
		/// <param name="judgeTime">判定时间</param>
		/// <returns></returns>
		private bool JudgeBeatRound(float judgeTime)
		{
			// The first range containing judgeTime wins, and its rank is written to the group. If
			// no range matches, this returns false and leaves judgeLevel unchanged.
			bool rst = false;

			for (int i = 0; i < curGroup.rangeList.Count; i++)
			{
				if (curGroup.rangeList[i].IsInRange(judgeTime))
				{
					rst = true;
					curGroup.judgeLevel = curGroup.rangeList[i].RangeRank;
					break;
				}
			}

			return rst;
		}

		private void OnRefreshSelfHp(int nowHp, int MaxHp)
		{
			lblSelfHp.text = string.Format("{0}/{1}", nowHp, MaxHp);
			// The bar tweens from where it is now shown to the new ratio; for example, 30/120
			// tweens to 0.25.
			ts_Self.SetStartToCurrentValue();
			ts_Self.to = Mathf.Clamp01(nowHp * 1f / MaxHp);
			ts_Self.ResetToBeginning();
			ts_Self.PlayForward();
		}

		private void OnRefreshWitchHp(int nowHp, int MaxHp)
		{
			lblWitchHp.text = string.Format("{0}/{1}", nowHp, MaxHp);
			ts_Witch.SetStartToCurrentValue();
			ts_Witch.to = Mathf.Clamp01(nowHp * 1f / MaxHp);
			ts_Witch.ResetToBeginning();
			ts_Witch.PlayForward();
		}

		private void OnChallengeWitchResult(bool isWin)
		{

		}

		private void OnShowSelfChangeHp(int hp, bool isCrit)
		{
			// A zero change shows nothing. A positive change is green with a plus sign; a negative
			// one is red and keeps its own minus sign.
			if (hp == 0)
			{
				return;
			}

			if (hp > 0)
			{
				// The colour's alpha is 0, and the TweenAlpha replayed below sets how visible the
				// label is.
				lbl_SelfChangeHp.color = new Color32(4, 227, 40, 0);
				lbl_SelfChangeHp.text = string.Format("+{0}", hp);
			}
			else
			{
				lbl_SelfChangeHp.color = new Color32(255, 54, 54, 0);
				if (isCrit)
				{
					// The critical-hit format string is localized and then filled in with the
					// signed HP value.
					lbl_SelfChangeHp.text = string.Format(Localization.Get(Localization.Get("暴击{0}")), hp);
				}
				else
				{
					lbl_SelfChangeHp.text = hp.ToString();
				}
			}

			TweenAlpha ta = lbl_SelfChangeHp.cachedGameObject.GetComponent<TweenAlpha>();
			ta.value = 1;
			ta.ResetToBeginning();
			ta.PlayForward();

			//坐标转换
			BaseDance logic = AppInterface.DanceModule.DanceLogic;
			// Projects the head bone of dancer 0 through the dance camera to the screen, then into
			// the UI camera's world space; z is zeroed to keep the label on the UI plane.
			Vector3 trans = logic.DanceCamera.WorldToScreenPoint(logic.DancersCtrl[0].BoneHead.position);
			Vector3 view = UICamera.first.cachedCamera.ScreenToWorldPoint(trans);
			view.z = 0;
			lbl_SelfChangeHp.cachedTransform.position = view;

			TweenPosition tp = lbl_SelfChangeHp.cachedGameObject.GetComponent<TweenPosition>();
			// The rise tween starts at the new local position and moves 40 units upward from
			// there.
			tp.value = lbl_SelfChangeHp.cachedTransform.localPosition;
			tp.from = lbl_SelfChangeHp.cachedTransform.localPosition;
			tp.to = tp.from + new Vector3(0, 40, 0);
			tp.ResetToBeginning();
			tp.PlayForward();

		}

		private void OnShowWitchChangeHp(int hp, bool isCrit)
		{
			if (hp == 0)
			{
				return;
			}

			if (hp > 0)
			{
				lbl_WitchChangeHp.color = new Color32(4, 227, 40, 0);
				lbl_WitchChangeHp.text = string.Format("+{0}", hp);
			}
			else
			{
				lbl_WitchChangeHp.color = new Color32(255, 54, 54, 0);
				if (isCrit)
				{
					lbl_WitchChangeHp.text = string.Format(Localization.Get(Localization.Get("暴击{0}")), hp);
				}
				else
				{
					lbl_WitchChangeHp.text = hp.ToString();
				}
			}
			
			TweenAlpha ta = lbl_WitchChangeHp.cachedGameObject.GetComponent<TweenAlpha>();
			ta.value = 1;
			ta.ResetToBeginning();
			ta.PlayForward();


			BaseDance logic = AppInterface.DanceModule.DanceLogic;
			// Same projection as for the player, but it uses dancer 1 for the witch.
			Vector3 trans = logic.DanceCamera.WorldToScreenPoint(logic.DancersCtrl[1].BoneHead.position);
			Vector3 view = UICamera.first.cachedCamera.ScreenToWorldPoint(trans);
			view.z = 0;
			lbl_WitchChangeHp.cachedTransform.position = view;

			TweenPosition tp = lbl_WitchChangeHp.cachedGameObject.GetComponent<TweenPosition>();
			tp.value = lbl_WitchChangeHp.cachedTransform.localPosition;
			tp.from = lbl_WitchChangeHp.cachedTransform.localPosition;
			tp.to = tp.from + new Vector3(0, 40, 0);
			tp.ResetToBeginning();
			tp.PlayForward();
		}

		private void OnChangeWitchNextSkillType(Dance.eChallengeWitchAttType type)
		{
			// The sprite name is built from the enum value plus one and is set even for None, but
			// in that case the sprite is hidden.
			sp_NextSkil.spriteName = "witch/skill_" + ((int)type + 1);
			if (type == Dance.eChallengeWitchAttType.None)
			{
				if (sp_NextSkil.cachedGameObject.activeSelf)
				{
					sp_NextSkil.cachedGameObject.SetActive(false);
				}
			}
			else
			{
				if (!sp_NextSkil.cachedGameObject.activeSelf)
				{
					sp_NextSkil.cachedGameObject.SetActive(true);
				}
			}
		}

		void Update()
		{
			UpdateCursor();
		}

		/// <summary>
		/// Cursor clock state shared between UpdateCursor frames.
		/// </summary>
		float audioTime;
		float lastAudioTime;
		float centerAudioTime;
		/// <summary>
		/// Sweep phase from the latest Update. OnDrumDown judges with it, so a press is timed at
		/// the last frame rather than at the exact audio time.
		/// </summary>
		float moveRate;
		Vector3 nowPos;
		void UpdateCursor()
		{
			if (hideRoot.activeSelf)
			{
				audioTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
				// When the BGM clock does not pass its last accepted nonzero reading, time is
				// extrapolated with deltaTime. For example, readings stuck at 3.20 with a
				// deltaTime of 0.016 give 3.216, then 3.232, until a reading above 3.20 is used
				// directly; a reading of 0 is taken as it is.
				if (audioTime <= lastAudioTime && audioTime != 0)
				{
					audioTime = centerAudioTime + Time.deltaTime;
					centerAudioTime = audioTime;
				}
				else
				{
					lastAudioTime = audioTime;
					centerAudioTime = audioTime;
				}
				// Phase within the current sweep. For example, musicBeginTime 2.0, fourBeatTime
				// 2.0 and audioTime 5.0 give 3.0 % 2.0 / 2.0 = 0.5, so the cursor sits halfway.
				// Before musicBeginTime the remainder is negative, and Lerp clamps the cursor to
				// beginCursor.
				moveRate = (audioTime - musicBeginTime) % fourBeatTime / fourBeatTime;
				nowPos = Vector3.Lerp(beginCursor.position, endCursor.position, moveRate);
				transCursor.position = nowPos;
			}
		}
	}
}
