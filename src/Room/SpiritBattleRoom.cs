/*
 * Runs a spirit battle scene of one or two players against a boss. Loading goes through the
 * RoomBase hooks. The stage supplies the camera pose and marker positions. Players are placed once
 * a countdown of their model loads reaches zero. The boss and the skill-effect preload form a
 * second countdown of two. Each finished phase sets its IsLoad flag. Once in the room, calls
 * switch the players' and boss's state machines, play skill effects and scale animation speed.
 * Dispose releases the models, effects, sounds and camera component it created.
 */
using ClientData;
using Common;
using Dance.Behavior;
using Modules.UI;
using NewPlayer;
using SpriteBattle;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Room
{
	public class SpiritBattleRoom : RoomBase
	{
		/// <summary>
		/// Local position of the stage's skillfx_001 marker, used as the anchor for skills whose
		/// company value is 2.
		/// </summary>
		public Vector3 skillfxLocPos;
		private Camera camera;
		private UI_Spirit_Battle_HpBuff myBillBoard;
		public BattlePlayer character;
		public BattlePlayer otherCharacter;
		private Vector3 player1Pos;
		private Vector3 player2Pos;
		private Vector3 bossPos;
		private EffectAssetItem startBattleEffect;
		private MainImageAssetItem startBattleImage;
		public GameObject startBattleGo;
		/// <summary>
		/// Animation names passed to every BattlePlayer this room creates.
		/// </summary>
		private List<string> defaultAnims = new List<string>
		{
			"daiji",
			"paobu",
			"zoulu"
		};
		public BossCtrl bossCtrl { get; set; }

		public BattleSound battleSound { get; set; }

		public ShakeCamera shakeCamera { get; set; }

		public BattleEffectCtrl battleEffectCtrl { get; set; }

		public SpiritBattleRoom() : base(eRoomModel.SpiritBattleRoom)
		{
		}

		public SpiritBattleRoom(eRoomModel model) : base(model)
		{
		}

		public override void Start(RoomParam param)
		{
			RoomParam = param;
			// LoadOther and Dispose both use battleEffectCtrl, and this is the only place it is
			// assigned.
			battleEffectCtrl = new BattleEffectCtrl();
			base.Start(param);
		}

		public override void Update()
		{
			// These are null-checked because they are assigned only during loading, and
			// otherCharacter may be absent or destroyed.
			if (character != null)
			{
				character.Update();
			}
			if (otherCharacter != null)
			{
				otherCharacter.Update();
			}
			if (bossCtrl != null)
			{
				bossCtrl.Update();
			}
		}

		protected override void LoadStage()
		{
			StageAsset = new StageAssetItem(ModelAssetHelp.SubFolder_SpiritBattle, RoomParam.m_StageName);
			// The stage ID is recorded on the current room info before the asynchronous stage load
			// starts.
			CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId = (int)RoomParam.m_StageID;
			StageAsset.Load(LoadStageComplete);
		}

		protected override void LoadStageComplete()
		{
			base.LoadStageComplete();
			LightObject = AppInterface.RoomModule.GetRoomLight(RoomRoot, 0.8f);
			StageObject = (UnityEngine.Object.Instantiate(StageAsset.Prefab, Vector3.zero, Quaternion.identity) as GameObject);
			StageObject.transform.parent = RoomRoot;
			StageObject.transform.localScale = Vector3.one;
			StageObject.transform.localPosition = Vector3.zero;
			camera = AppInterface.RoomModule.RoomCamera;
			// The room camera copies the pose and field of view of the stage's Main Camera marker.
			// That marker is then hidden.
			Transform transform = StageObject.transform.Find("Main Camera");
			camera.transform.position = transform.position;
			camera.transform.rotation = transform.rotation;
			camera.fieldOfView = transform.GetComponent<Camera>().fieldOfView;
			shakeCamera = camera.gameObject.AddComponent<ShakeCamera>();
			// On screens wider than 2:1, the field of view shrinks by 20 degrees per unit of extra
			// aspect. At 2400x1080 the aspect is about 2.22, so it drops by about 4.4 degrees.
			float aspect = (float)Screen.width / (float)Screen.height;
			if (aspect > 2f)
			{
				float extraRatio = aspect - 2f;
				camera.fieldOfView -= extraRatio * 20f;
			}
			transform.gameObject.SetActive(false);
			// Player and boss spots are stored as world positions. The skill anchor is stored as a
			// local position, like the other effect positions computed against StageRoot.
			player1Pos = StageObject.transform.Find("player_001").transform.position;
			player2Pos = StageObject.transform.Find("player_002").transform.position;
			bossPos = StageObject.transform.Find("boss_001").transform.position;
			skillfxLocPos = StageObject.transform.Find("skillfx_001").transform.localPosition;
		}

		protected override bool CheckIsInRoom()
		{
			return true;
		}

		private int totalLoadCharacerCount;

		private bool myPosLeft;

		protected override void LoadCharacter()
		{
			SpriteTeamInfo spriteTeamInfo = CSingleton<ClientSpirit>.Singleton.spriteTeamInfo;
			// The countdown starts at the number of listed players. LoadCharacterComplete
			// decrements it once per finished model.
			totalLoadCharacerCount = spriteTeamInfo.m_listPlayer.Count;
			int playerIndex = 0;
			foreach (SpritePlayerInfo spritePlayerInfo in spriteTeamInfo.m_listPlayer)
			{
				// myPosLeft is set only when the first listed player is the local role. Otherwise
				// the local player takes the second spot.
				if (playerIndex++ == 0 && spritePlayerInfo.m_PlayerBaseInfo.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
				{
					myPosLeft = true;
				}
				// The local role gets character, and any other player becomes otherCharacter.
				if (spritePlayerInfo.m_PlayerBaseInfo.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
				{
					character = new BattlePlayer(spritePlayerInfo.m_nModelID, defaultAnims, this);
					character.RoleId = spritePlayerInfo.m_PlayerBaseInfo.m_nRoleID;
					character.LoadModel(delegate
					{
						LoadCharacterComplete();
					}, spritePlayerInfo.m_mapClothes, false, null);
				}
				else
				{
					otherCharacter = new BattlePlayer(spritePlayerInfo.m_nModelID, defaultAnims, this);
					otherCharacter.RoleId = spritePlayerInfo.m_PlayerBaseInfo.m_nRoleID;
					otherCharacter.LoadModel(delegate
					{
						LoadCharacterComplete();
					}, spritePlayerInfo.m_mapClothes, false, null);
				}
			}
		}

		protected override void LoadCharacterComplete()
		{
			int remaining = totalLoadCharacerCount - 1;
			totalLoadCharacerCount = remaining;
			if (remaining == 0)
			{
				// With myPosLeft, the local player goes to player_001 and the other to player_002;
				// otherwise the two spots are swapped. Nothing is placed until every model has
				// loaded.
				character.gameObject.transform.position = (myPosLeft ? player1Pos : player2Pos);
				character.transform.parent = RoomRoot;
				if (otherCharacter != null)
				{
					otherCharacter.transform.parent = RoomRoot;
					otherCharacter.gameObject.transform.position = (myPosLeft ? player2Pos : player1Pos);
				}
				IsLoadCharacterComplete = true;
			}
		}

		private int totalOtherCount;

		protected override void LoadOther()
		{
			Item_t_spirit_fight_chapter chapterConfig = Config_t_spirit_fight_chapter.Singleton.GetConfig(CSingleton<ClientSpirit>.Singleton.spriteTeamInfo.m_set.m_nChapterID);
			Item_t_spirit_fight_monster monsterConfig = Config_t_spirit_fight_monster.Singleton.GetConfig(chapterConfig.f_SpiritID);
			// Two completions are expected: the boss model and the effect preload, each calling
			// LoadOtherComplete once.
			totalOtherCount = 2;
			bossCtrl = new BossCtrl(monsterConfig.f_SpiritModel);
			bossCtrl.BeginLoad(delegate
			{
				LoadOtherComplete();
			}, new Vector3(201.21f, 4.7f, -7.75f));
			List<uint> skillIds = new List<uint>();
			// Collects effect-list IDs for every war-team skill of every player, then for the
			// boss's skill and show-time skill, keeping each ID once.
			foreach (SpritePlayerInfo spritePlayerInfo in CSingleton<ClientSpirit>.Singleton.spriteTeamInfo.m_listPlayer)
			{
				foreach (SpriteWarTeamInfo spriteWarTeamInfo in spritePlayerInfo.m_spriteRole.spriteWarTeamInfo)
				{
					foreach (Config_t_spirit_skill.EffectGroup effectGroup in Config_t_spirit_skill.Singleton.GetEffectGroup(spriteWarTeamInfo.m_nSkillID))
					{
						if (!skillIds.Contains(effectGroup.skillId))
						{
							skillIds.Add(effectGroup.skillId);
						}
					}
				}
			}
			uint[] bossSkillIds = new uint[]
			{
				monsterConfig.f_SpiritSkill,
				monsterConfig.f_SpiritShowTime
			};
			foreach (uint skillid in bossSkillIds)
			{
				foreach (Config_t_spirit_skill.EffectGroup bossEffectGroup in Config_t_spirit_skill.Singleton.GetEffectGroup(skillid))
				{
					if (!skillIds.Contains(bossEffectGroup.skillId))
					{
						skillIds.Add(bossEffectGroup.skillId);
					}
				}
			}
			battleSound = new BattleSound();
			List<string> effectNames = new List<string>();
			foreach (uint skillEffectID in skillIds)
			{
				Item_t_spirit_skill_effectlist effectConfig = Config_t_spirit_skill_effectlist.Singleton.GetConfig(skillEffectID);
				// IDs without an effect-list entry are skipped. Each effect name is kept once, and
				// a sound is preloaded only when one is named.
				if (effectConfig != null)
				{
					if (!effectNames.Contains(effectConfig.f_Skilleffect))
					{
						effectNames.Add(effectConfig.f_Skilleffect);
					}
					if (!string.IsNullOrEmpty(effectConfig.f_SkillSound))
					{
						battleSound.PreLoad(effectConfig.f_SkillSound);
					}
				}
			}
			// Effect names are deduplicated in effectNames, but PreLoad may still see the same sound
			// name more than once.
			battleEffectCtrl.Init(effectNames, new Action(LoadOtherComplete));
		}

		protected override void InitCharacterRoomStatus()
		{
		}

		protected override void LoadOtherComplete()
		{
			int remaining = totalOtherCount - 1;
			totalOtherCount = remaining;
			if (remaining == 0)
			{
				bossCtrl.gameObject.transform.parent = RoomRoot;
				bossCtrl.gameObject.transform.position = bossPos;
				IsLoadOtherComplete = true;
			}
		}

		protected override bool PlayEnterRoomAction(RoomPlayer player)
		{
			// An enter costume animation plays only for an idle player who is not using an anim
			// card and whose costume has an enter animation. True means it was played.
			if (player.player.stateController.CurrState.State != eCharState.Idle)
			{
				return false;
			}
			if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.IsUseAnimCard(player.roleId))
			{
				return false;
			}
			if (player.player.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Enter))
			{
				player.player.PlayEnterCostumesAnim();
				return true;
			}
			return false;
		}

		protected override void LoadUI()
		{
			GameDefine.Mono.StartCoroutine(LoadUIAssets());
		}

		private System.Collections.IEnumerator LoadUIAssets()
		{
			// Each UI request is an enumerator stepped by hand once per frame. The world and chat
			// bubble UI therefore finish before the spirit fight UI is requested.
			System.Collections.IEnumerator itor = UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_chat_bubble, UIFlag.none, false, ChatBubbleType.BattleTeam, UIFlag.none);
			while (itor.MoveNext())
			{
				yield return null;
			}
			itor = UIManager.ShowUIAsync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_fight_main, UIFlag.none, false, null, UIFlag.none);
			while (itor.MoveNext())
			{
				yield return null;
			}
			bool loadEffect = false;
			if (startBattleEffect == null)
			{
				startBattleEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_battlebegins");
				startBattleEffect.Load(delegate
				{
					// The start-of-battle effect is parented to the fight main window, which the
					// two loops above have already requested, and it is left inactive.
					UIWndBase uiwnd = UIManager.GetUIWnd(UIFlag.ui_spirit_fight_main);
					startBattleGo = (GameObject.Instantiate(startBattleEffect.Prefab as GameObject) as GameObject);
					startBattleGo.transform.parent = uiwnd.transform;
					startBattleGo.transform.position = Vector3.zero;
					startBattleGo.transform.localScale = Vector3.one;
					startBattleGo.SetActive(false);
					loadEffect = true;
				});
			}
			// The coroutine waits each frame for the effect callback, since it needs the instance
			// before it can look up the child mesh.
			while (!loadEffect)
			{
				yield return null;
			}
			Transform transform = startBattleGo.transform.Find("hezi_001/Plane (3)");
			// Renderer.material returns this renderer's own material instance, so swapping the
			// texture affects only this effect.
			Material effectMat = transform.GetComponent<MeshRenderer>().material;
			bool loadImage = false;
			if (startBattleImage == null)
			{
				startBattleImage = new MainImageAssetItem(EffectAssetHelp.AssetAbsPath, "battlebegins", true, true);
				startBattleImage.Load(delegate
				{
					// The texture is applied only if the shader has _MainTex. loadImage is set
					// either way, so the coroutine can finish.
					if (effectMat.HasProperty("_MainTex"))
					{
						effectMat.SetTexture("_MainTex", startBattleImage.TexObject);
					}
					loadImage = true;
				});
			}
			while (!loadImage)
			{
				yield return null;
			}
			// UI loading counts as complete only after both UIs, the effect and its image are
			// ready.
			IsLoadUIComplete = true;
			yield break;
		}

		protected override void BeginEnterRoom()
		{
			base.BeginEnterRoom();
			// After the base entry step, the server is told that this client is waiting for the
			// battle to start.
			CSingleton<ClientSpirit>.Singleton.SendPVPSpriteWaitToStart();
		}

		public void BattleStartRes()
		{
			character.ChangeStateMachine(BattlePlayer.EStateMachine.SingleAtk, 0u);
			if (otherCharacter != null)
			{
				otherCharacter.ChangeStateMachine(BattlePlayer.EStateMachine.SingleAtk, 0u);
			}
		}

		public void OnClickSkill(Item_t_spirit_skill skill, byte pos)
		{
			// Sends the team ID, local role ID, chosen skill and slot byte to the server. Nothing
			// is played locally here.
			CSingleton<ClientSpirit>.Singleton.PVPSpriteSkillAct(CSingleton<ClientSpirit>.Singleton.spriteTeamInfo.m_nID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, skill.f_SkillID, pos);
		}

		public void BossShowTime()
		{
			bossCtrl.SetBossState(BossCtrl.BossState.SkillAtk, -1f);
		}

		public void BossShowTimeEnd()
		{
			bossCtrl.SetBossState(BossCtrl.BossState.SimpleAtk, -1f);
		}

		public void Speed(float speed)
		{
			if (character != null)
			{
				character.Speed(speed);
			}
			if (bossCtrl != null)
			{
				bossCtrl.Speed(speed);
			}
			if (otherCharacter != null)
			{
				otherCharacter.Speed(speed);
			}
		}

		public void SelfCharachterUseSkill(uint skillId)
		{
			character.ChangeStateMachine(BattlePlayer.EStateMachine.SkillAtkStart, skillId);
		}

		public void OtherCharachterUseSkill(uint skillId)
		{
			if (otherCharacter != null)
			{
				otherCharacter.ChangeStateMachine(BattlePlayer.EStateMachine.SkillAtkStart, skillId);
			}
		}

		public void PlaySkillEffect(uint skillID, Vector3 targetPos)
		{
			GameDefine.Mono.StartCoroutine(SkillAtkEffect(skillID, targetPos));
		}

		private System.Collections.IEnumerator SkillAtkEffect(uint skillId, Vector3 targetPos)
		{
			// Effect groups play in order, waiting group.time seconds after each one. A time of
			// zero starts the next group in the same frame.
			List<Config_t_spirit_skill.EffectGroup> groups = Config_t_spirit_skill.Singleton.GetEffectGroup(skillId);
			foreach (Config_t_spirit_skill.EffectGroup group in groups)
			{
				Item_t_spirit_skill_effectlist config = Config_t_spirit_skill_effectlist.Singleton.GetConfig(group.skillId);
				if (!string.IsNullOrEmpty(config.f_SkillSound))
				{
					AudioManager.PlayAudio(config.f_SkillSound, eAudioChannel.Sound_Effect, null, -1f);
				}
				// Shock values from config are in milliseconds and are divided by 1000 for the
				// camera, so a shock time of 500 gives 0.5 seconds.
				if (config.f_Shock == 1U)
				{
					shakeCamera.shakeLevel = (float)config.f_Shock_level;
					shakeCamera.setShakeTime = (float)config.f_Shock_Time / 1000f;
					shakeCamera.Shake((float)config.f_ShockDelay / 1000f);
				}
				// f_EffectPositon holds three comma-separated numbers parsed with the invariant
				// culture. For example, 0,1.5,0 gives an offset of (0, 1.5, 0) on any locale.
				string[] posParts = config.f_EffectPositon.Split(new char[]
				{
					','
				});
				Vector3 offset = new Vector3(float.Parse(posParts[0], CultureInfo.InvariantCulture), float.Parse(posParts[1], CultureInfo.InvariantCulture), float.Parse(posParts[2], CultureInfo.InvariantCulture));
				// Company 0 anchors the effect on the players and also plays a copy on
				// otherCharacter when present. Company 2 uses the stage's skillfx marker, and any
				// other value uses the boss's local position.
				if (config.f_SkillCompany == 0U)
				{
					targetPos = character.ToTargerLocal(StageRoot);
					if (otherCharacter != null)
					{
						battleEffectCtrl.PlayEffect(config.f_Skilleffect, StageRoot, otherCharacter.ToTargerLocal(StageRoot) + offset, null, 6f);
					}
				}
				else if (config.f_SkillCompany == 2U)
				{
					targetPos = skillfxLocPos;
				}
				else
				{
					targetPos = bossCtrl.gameObject.transform.localPosition;
				}
				battleEffectCtrl.PlayEffect(config.f_Skilleffect, StageRoot, targetPos + offset, null, 6f);
				if (group.time != 0f)
				{
					yield return new WaitForSeconds(group.time);
				}
			}
			yield break;
		}

		public void DestroyOtherCharacter()
		{
			if (otherCharacter != null)
			{
				otherCharacter.Destroy();
				otherCharacter = null;
			}
		}

		public override void Dispose()
		{
			base.Dispose();
			if (bossCtrl != null)
			{
				bossCtrl.Dispose();
			}
			if (character != null)
			{
				character.Destroy();
				character = null;
			}
			if (otherCharacter != null)
			{
				otherCharacter.Destroy();
				otherCharacter = null;
			}
			if (battleEffectCtrl != null)
			{
				battleEffectCtrl.DestroyAllAssets();
			}
			// If the room is disposed before loading finished, battleSound or the start assets
			// may still be null, so each is checked first.
			UnityEngine.Object.Destroy(shakeCamera);
			if (battleSound != null)
			{
				battleSound.Dispose();
			}
			if (startBattleEffect != null)
			{
				startBattleEffect.Destroy();
			}
			startBattleEffect = null;
			if (startBattleImage != null)
			{
				startBattleImage.Destroy();
			}
			startBattleImage = null;
		}

		/// <summary>
		/// The start-of-battle instance is destroyed here, separately from Dispose, which releases
		/// only its asset.
		/// </summary>
		public void DestroyGameobject()
		{
			UnityEngine.Object.Destroy(startBattleGo);
		}

		public void OnClickClose()
		{
		}
	}
}
