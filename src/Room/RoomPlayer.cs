/*
 * Wraps one player's scene model (Player) in a room together with that player's server data
 * (RoomPlayerData), and gives the room one object to drive for movement, sitting and other
 * interactions, vehicles, flight, spirits, costumes and the billboard UI above the head. Most
 * methods forward to Player or to its state controller. Sit-down and blessing requests go out
 * through the ClientRoom singleton, but only after a move finishes: the target is stored in a
 * field and then read back in the move's completion callback. ShowTopUI creates characterTopUI,
 * and head-UI methods quietly do nothing until it has run. Dispose destroys the model and recycles
 * the UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using NewPlayer;
using System.Linq;
using JallaRa.Network.Utility;
using ClientData;
using Modules.UI;
using Common;
using Common.Messenger;
using Dance;
using Dance.Behavior;

namespace Room
{
	/// <summary>
	/// 房间里的玩家对象
	/// </summary>
	public class RoomPlayer
	{
		//是否在换装
		public bool IsChangeInTheCloth { get; private set; }
		//是否需要换装
		public bool IsNeedChangeCloth { get; set; }

		/// <summary>
		/// The scene model that nearly every method forwards to. Dispose destroys it and sets it to
		/// null; the methods that check for null skip their work after that.
		/// </summary>
		public Player player;

		//MOL_UFPS自动寻路
		public NavMeshAgent agent;

		//玩家服务器数据
		public RoomPlayerData roomPlayer;

		//用于隐藏披挂装备类型的列表
		public List<ItemCloth_3rdType> HideClothTypes;

		//绑在东西上的子节点
		private List<GameObject> childs;

		//记录当前的动作卡id和对方的ID
		public uint currActionCardId;

        /// <summary>
        /// Copied from the server data at construction. Used to find this player's baby, to pick
        /// the dance-ball head UI, to ask whether an animation card is in use and when landing.
        /// </summary>
        public uint roleId;

		//出生点位置和朝向
		public Vector3 spawnPosition;
		/// <summary>
		/// Copied once from the server data in the constructor and never recomputed here.
		/// </summary>
		public Vector3 spwanRotation;

		//是否跑动状态
		protected bool isRun;

		//sitdownID
		protected uint sitDownChairID;
		//客户端限制的位置ID号
		protected byte playerIndex;

		//GameProjects
		private GameObject currTargetObj;
		//用于位置判断，服务器使用，关联物体id
		protected Item_t_scene_interaction CurrinteractedConfig;

		/// <summary>
		/// 正在游泳
		/// </summary>
		public bool IsSwimming { get; set; }

		public bool IsInChangeBabyView { get; set; }

		/// <summary>
		/// 隐藏或显示玩家模型
		/// </summary>
		/// <param name="show">隐藏显示的状态描述</param>
		public void SetPlayerAndBabyActive(bool show)
		{
			if (null == player.transform)
			{
				return;
			}
			else
			{
				// The guard above skips this call while the player's transform reference is null.
				player.SetActiveOutName(show);
			}
		}

		/// <summary>
		/// Requires a current room from AppInterface.RoomModule, because the initial run flag is
		/// read from it. Both cloth flags start false.
		/// </summary>
		public RoomPlayer(Player _player, RoomPlayerData playerData)
		{
			player = _player;
			player.RoleId = playerData.roleId;
			if (player != null)
			{
				//通过客户端设置数据，是否开启模型优化
				player.IsOpenOptimize = JallaRa.Network.Utility.CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize;
			}
			roomPlayer = playerData;
			roleId = roomPlayer.roleId;
			spawnPosition = roomPlayer.spwanPosition;
			spwanRotation = roomPlayer.spwanRotation;
			// Set straight from the room's CanRun, so the IsMotionOpen and isIgnoreMoveType rules
			// in SetPlayerRun are not applied to this first value.
			isRun = AppInterface.RoomModule.GetRoom().CanRun;
			IsChangeInTheCloth = false;
			IsNeedChangeCloth = false;
		}

		//设置玩家脚步类型（跑步或走一步进一尺）
		public void SetPlayerRun(bool isrun)
		{
			// With motion disabled the call does nothing and isRun keeps its previous value.
			if (!GameDefine.IsMotionOpen)
			{
				return;
			}
			// A room that ignores move type forces walking, so SetPlayerRun(true) still stores
			// false.
			if (AppInterface.RoomModule.GetRoom().isIgnoreMoveType)
			{
				isrun = false;
			}
			this.isRun = isrun;
		}

		/// <summary>
		/// 移动到指定位置
		/// </summary>
		/// <param name="pos"></param>
		public virtual bool MoveTo(Vector3 pos)
		{
			// Both overloads use the current isRun and pass on whatever bool player.MoveTo
			// returns.
			return player.MoveTo(pos, isRun, null);
		}

		//移动到指定位置，完成后回调
		public virtual bool MoveTo(Vector3 pos, Action finished)
		{
			return player.MoveTo(pos, isRun, finished);
		}
		
		//停止移动
		public void StopMove()
		{
		}

		public uint SitDownChairID { get { return sitDownChairID; } }

		//移动到指定位置坐下
		public virtual bool MoveToAndSitDown(Vector3 pos, uint chairId, byte playerIndex = 0)
		{
			// Stored before the move starts because OnFinishMoveAndSitDown reads them when the
			// move completes. A later call overwrites them, so only the latest target gets sent.
			sitDownChairID = chairId;
			this.playerIndex = playerIndex;
			return player.MoveTo(pos, isRun, OnFinishMoveAndSitDown);
		}

		//移动完成并发送消息
		protected virtual void OnFinishMoveAndSitDown()
		{
			// A chair id of 0 means no sit request is sent when the move ends.
			if (sitDownChairID != 0)
				SendMsgSitDown(sitDownChairID, playerIndex);
		}

		public bool IsSitDownIng { get { return roomPlayer.isSitDown; } }

		//允许坐下
		public virtual void SendMsgSitDown(uint index, byte playerIndex = 0)
		{
			// The true flag makes this a sit request; SendMsgStandUp sends the same message with
			// false.
			CSingleton<ClientRoom>.Singleton.SendMsgObjectInterection(index, true, playerIndex);
		}
		//起立
		public virtual void SendMsgStandUp()
		{
			// Sent only while the server data says the player is seated. It uses the server's
			// chairIndex, but the playerIndex left by the last MoveToAndSitDown (0 by default).
			if (roomPlayer.isSitDown)
				CSingleton<ClientRoom>.Singleton.SendMsgObjectInterection(roomPlayer.chairIndex, false, playerIndex);
		}

		/// <summary>
		/// Holds its start value until MoveToAndBless stores a real position. OnFinishMoveAndBless
		/// sends only when CheckPosIsRight accepts the stored value.
		/// </summary>
		private byte currBlessPos = 25;//在哪个祝福台

		/// <summary>
		/// 移动并膜拜庄周
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="blessPos"></param>
		public virtual bool MoveToAndBless(Vector3 pos, byte blessPos)
		{
			currBlessPos = blessPos;
			return player.MoveTo(pos, isRun, OnFinishMoveAndBless);
		}

		//停止跑动并发送消息
		protected virtual void OnFinishMoveAndBless()
		{
			// The join message is sent only after the move completes and only for a position the
			// config accepts.
			if (Config_t_god_constant.Singleton.CheckPosIsRight(currBlessPos))
				CSingleton<ClientRoom>.Singleton.SendMsgGodBlessJoin(currBlessPos);
		}

		public void GoToPlant(eCourtyardPlantAction state, Action action)
		{
			// Runs the plant-action loading as a coroutine on GameDefine.Mono and returns at once;
			// action is passed through to it.
			GameDefine.Mono.StartCoroutine(player.LoadPlantActionMode(state, player, action));
		}

		/// <summary>
		/// Does not move the player. It stores the target, broadcasts two UI messages, starts the
		/// rod-loading coroutine and always returns true.
		/// </summary>
		public virtual bool MoveToAndFish(Vector3 pos, GameObject targetObj)
		{
			currTargetObj = targetObj;
			Messenger<bool>.Broadcast("IsShowGodBlessUI", true);
			Messenger.Broadcast("LocalPlayerGoToFishSuc");
			GameDefine.Mono.StartCoroutine(player.LoadFishingRod("yugan", player, currTargetObj));
			return true;
		}

		public Item_t_scene_interaction CurrInteractedConfig { get { return CurrinteractedConfig; } }

		public virtual void SetCurrinteractedConfig(uint chairIndex)
		{
			// A chairIndex of 0 leaves the previous config in place. Otherwise it takes the first
			// entry matching the current room's scene id and that furniture index, or null if none
			// matches.
			if (chairIndex > 0)
				CurrinteractedConfig = Config_t_scene_interaction.Singleton.Array.FirstOrDefault(s => CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId == s.f_SceneID && s.f_FurnitureIndex == chairIndex);
		}

		//交互物响应动作
		public virtual void ResObjectInterection(Transform chairTrans, Item_t_scene_interaction config)
		{
			// A null chair leaves the config and the pose unchanged.
			if (null != chairTrans)
			{
				CurrinteractedConfig = config;
				// Branches on the server's isSitDown flag, so roomPlayer must already hold the new
				// state when the response is handled. True begins sitting; false ends it.
				if (IsSitDownIng)
					BeginSitDown(chairTrans, config);
				else
					EndSitDown(chairTrans, config);
			}
		}

		/// <summary>
		/// 开始坐下触发
		/// </summary>
		/// <param name="chairTrans">座椅</param>
		/// <param name="config">场景互动表</param>
		public virtual void BeginSitDown(Transform chairTrans, Item_t_scene_interaction config)
		{
			player.BeginSitDown(chairTrans, config);
		}

		/// <summary>
		/// 保持坐下触发
		/// </summary>
		/// <param name="chairTrans">座椅</param>
		/// <param name="config">场景互动表</param>
		public virtual void KeepSitDown(Transform chairTrans, Item_t_scene_interaction config)
		{
			player.KeepSitDown(chairTrans, config);
		}
		/// <summary>
		/// 结束坐下触发
		/// </summary>
		/// <param name="chairTrans">座椅</param>
		/// <param name="config">场景互动表</param>
		public virtual void EndSitDown(Transform chairTrans, Item_t_scene_interaction config)
		{
			// Tells the model whether the server's move type is Fly, so getting up can return it
			// to the right movement mode.
			player.EndSitDown(chairTrans, roomPlayer.moveType == RoomRoleMoveType.Fly,config);
		}

		/// <summary>
		/// 一次性播放动作
		/// </summary>
		/// <param name="chairTrans"></param>
		/// <param name="endEffect"></param>
		/// <param name="config"></param>
		public virtual void PlayRoomInterection(Transform chairTrans, GameObject endEffect, Item_t_scene_interaction config)
		{
			if (null != chairTrans)
			{
				CurrinteractedConfig = config;
				// Stores the config first, because CurrInteractedConfig and Dispose's broadcast
				// read it later.
				player.PlayRoomInterection(false,chairTrans, endEffect, config);
			}
		}

		//玩家使用道具，这里先写神笔创作
		public virtual void PlayRoomInterection2(Transform chairTrans, Item_t_scene_interaction config, GameObject prefabItem)
		{
			if (null != chairTrans)
			{
				CurrinteractedConfig = config;
				// The factory-built state replaces whatever state the controller currently runs.
				RoomOnceInteraction2 state = CharacterStateFactory.GetOnceInteraction2State(chairTrans, config, prefabItem);
				player.stateController.ChangeState(state);
			}
		}

		//坐上摩天轮
		public virtual void SitDownWheel(Transform sitDownPos, Transform caPos, bool isLeft)
		{
			// The state is built from the seat and the server spawn position. isLeft is set before
			// ChangeState so it is in place when the state takes over.
			SitDownWheelState state = CharacterStateFactory.GetSkyWheelState(sitDownPos, roomPlayer.spwanPosition);
			state.isLeft = isLeft;
			player.stateController.ChangeState(state);
		}

		//离开摩天轮
		public virtual void StandUpWheel()
		{
			player.PlayIdleAnim();
		}

		//坐上跷跷板
		public virtual SitDownSeesawState SitDownSeesaw(Transform sitDownPos, Transform standUpPos, Action loadCallback)
		{
			SitDownSeesawState state = CharacterStateFactory.GetSeesawState(sitDownPos, standUpPos);
			// The load callback is attached before ChangeState, and the state is returned so the
			// caller can drive it later.
			state.loadAnimCallback = loadCallback;
			player.stateController.ChangeState(state);
			return state;
		}

		//坐进木屋
		public virtual SitDownMuwuState SitDownMuwu(Transform sitDownPos, Transform standUpPos)
		{
			// Returned so the caller can keep a handle to the running state.
			SitDownMuwuState state = CharacterStateFactory.GetMuwuState(sitDownPos, standUpPos);
			player.stateController.ChangeState(state);
			return state;
		}

		//坐上直升机
		public virtual void SitDownCopter(Transform sitDownPos, Animation copterAnim, float flyTime)
		{
			// The state is built with the factory flag false and the given flight time.
			SitDownCopterState state = CharacterStateFactory.GetSitDownCopterState(sitDownPos, copterAnim, false, flyTime);
			player.stateController.ChangeState(state);
		}

		//进入或离开乞讨状态
		public void GetBeggingState(bool isEnter)
		{
			// Leaving begging simply switches the model back to idle.
			if (isEnter)
				player.BeginBegging();
			else
				player.ChangeIdleState();
		}

		/// <summary>
		/// Update and LateUpdate call player directly, so the owner must stop calling them once
		/// Dispose has cleared player.
		/// </summary>
		public virtual void Update()
		{
			player.Update();
		}

		public virtual void LateUpdate()
		{
			player.LateUpdate();
		}

		/// <summary>
		/// 销毁玩家对象
		/// </summary>
		public virtual void Dispose()
		{
			childs = null;
			// Broadcast first, while CurrinteractedConfig still holds the last interaction (it may
			// be null). Listeners get it before the model goes away.
			Messenger<Item_t_scene_interaction>.Broadcast("SwingEndSitted", CurrinteractedConfig);
			if (player != null)
			{
				player.Destroy();
				player = null;
			}
			// The head UI goes back to the billboard pool after the model is destroyed.
			DestroyTopUI();
		}

		/// <summary>
		/// 刷新换装和装备
		/// </summary>
		public virtual void RefreshClothAndEquip()
		{
			// Does nothing without server data or a model.
			if (roomPlayer == null || player == null)
				return;

			// In baby view the costume is left untouched.
			if (roomPlayer.IsBabyView)
				return;

			// costumeList keeps one item per cloth slot, so a later item of the same slot
			// overwrites an earlier one, while list keeps every non-hidden item. With two hats
			// equipped, both are in list and only the second is in costumeList.
			Dictionary<ItemCloth_3rdType, uint> costumeList = new Dictionary<ItemCloth_3rdType, uint>(ItemCommonDef.ClothEnumComparer);
			List<uint> list = new List<uint>();
			for (int i = 0; i < roomPlayer.equipIdList.Count; i++)
			{
				Item_t_item tempConfig = Config_t_item.Singleton.GetConfig(roomPlayer.equipIdList[i]);
				if (tempConfig != null)
				{
					// A null HideClothTypes hides nothing; listed slots are left out of both
					// collections.
					if (HideClothTypes == null || !HideClothTypes.Contains((ItemCloth_3rdType)tempConfig.f_Type2))
					{
						costumeList[(ItemCloth_3rdType)tempConfig.f_Type2] = tempConfig.f_ItemID;
						list.Add(tempConfig.f_ItemID);
					}
				}
			}

			// An active spirit skill may replace the costume built above.
			ClientSpiritData sprite = roomPlayer.leadingSpirit;
			if (sprite != null && sprite.isUseSkill)
			{
				if (sprite.IsUseSkillByType(eSpiritSkillType.Zoarium))
				{
					//移除衣饰
					list.Clear();
					// With the Zoarium skill, the outfit is rebuilt from the spirit's male or
					// female cloth array, and costumeTypes records which slots the spirit covers.
					uint[] costumeArray = player.PlayerSex == Sex_Type.Boy ? sprite.Config.ClothArrayM : sprite.Config.ClothArrayF;
					Dictionary<ItemCloth_3rdType, bool> costumeTypes = new Dictionary<ItemCloth_3rdType, bool>(ItemCommonDef.ClothEnumComparer);
					for (int i = 0; i < costumeArray.Length; i++)
					{
						Item_t_item tempConfig = Config_t_item.Singleton.GetConfig(costumeArray[i]);
						if (tempConfig != null)
						{
							costumeTypes[(ItemCloth_3rdType)tempConfig.f_Type2] = true;
							list.Add(tempConfig.f_ItemID);
						}
					}
					//有的类型未被精灵装备覆盖的情况下还是继续穿以前的衣服
					foreach (var item in costumeList)
					{
						// The player's hair, coat, pants, shoes and whole-body or upper-body items
						// are never kept. Any other slot is kept only when the spirit does not
						// cover it. Example: player hat and hair, spirit coat → spirit coat plus
						// player hat.
						if (item.Key == ItemCloth_3rdType.Hair ||
							item.Key == ItemCloth_3rdType.Coat ||
							item.Key == ItemCloth_3rdType.Pants ||
							item.Key == ItemCloth_3rdType.Shoes ||
							item.Key == ItemCloth_3rdType.All ||
							item.Key == ItemCloth_3rdType.UpBody ||
							item.Key == ItemCloth_3rdType.AllBody)
						{
							continue;
						}


						if (!costumeTypes.ContainsKey(item.Key))
						{
							list.Add(item.Value);
						}
					}
				}
				else if (sprite.IsUseSkillByType(eSpiritSkillType.Avatar))
				{
					//不处理
					return;
				}
				else if (sprite.IsUseSkillByType(eSpiritSkillType.SpiritMount))
				{
					// With a mount skill, the equipped vehicle (the last one in costumeList) is
					// removed from list and the spirit's ride item is added in its place.
					if (costumeList.ContainsKey(ItemCloth_3rdType.Vehicle))
					{
						list.Remove(costumeList[ItemCloth_3rdType.Vehicle]);
					}
					list.Add(sprite.Config.f_RideItemID);
				}
			}

			// Each item is paired with its dye data. TryGetValue leaves discolor at its default
			// when no entry exists.
			List<DiscolorCustomData> customDatas = new List<DiscolorCustomData>();
			foreach (uint clothId in list)
			{
				DiscolorCustomData design = new DiscolorCustomData();
				design.itemId = clothId;
				roomPlayer.equipDiscolors.TryGetValue(clothId, out design.discolor);
				customDatas.Add(design);
			}
			// The whole built list replaces the model's current costume.
			player.ChangeAllCostumeWithDiscolor(customDatas);
		}

        public virtual void RideOnPrivilegeVehicle(uint itemID)
        {
            // The costume is loaded before riding starts so the vehicle model exists to ride.
            this.player.LoadAndPutOnCostume(new List<uint> { itemID });
            player.RideOnVehicle();
        }

        public virtual void RideDownPrivilegeVehicle()
        {
            player.RideDownVehicle();
            // After dismounting, the vehicle slot is cleared and any vehicle from the server's
            // equip list is put back on, restoring the player's own mount look.
            player.PutOffOneCostume(ItemCloth_3rdType.Vehicle, 0);
            //如果在坐骑上，还原坐骑样式
            uint currVehImgId = 0;
            if (GetCurrentVehicle(ref currVehImgId))
            {
                this.player.LoadAndPutOnCostume(new List<uint> { currVehImgId });
            }
        }

        public virtual void RideOnSpiritVehicle(uint spiritId)
        {
            Item_t_spirit config = Config_t_spirit.Singleton.GetConfigById(spiritId);
            // The ride item comes from the spirit's config entry; the spirit is then rested after
            // mounting.
            this.player.LoadAndPutOnCostume(new List<uint> { config.f_RideItemID });
            player.RideOnVehicle();
            //防御型骑乘，骑在地面背上
            player.SpiritRest();
        }

        public virtual void RideDownSpiritVehicle()
        {
            player.RideDownVehicle();
            player.PutOffOneCostume(ItemCloth_3rdType.Vehicle, 0);
            //如果在坐骑上，还原坐骑样式
            uint currVehImgId = 0;
            if (GetCurrentVehicle(ref currVehImgId))
            {
                this.player.LoadAndPutOnCostume(new List<uint> { currVehImgId });
            }
        }

        public virtual bool GetCurrentVehicle(ref uint itemID)
        {
            // Compares each equipped item's f_Type2 with this fixed value. The first match is
            // written to itemID and true is returned. When nothing matches, itemID is left
            // unchanged and the result is false.
            ushort vehicleType = 25;
            for (int i = 0; i < roomPlayer.equipIdList.Count; i++)
            {
                Item_t_item item = Config_t_item.Singleton.GetConfig(roomPlayer.equipIdList[i]);
                if (item != null && item.f_Type2 == vehicleType)
                {
                    itemID = roomPlayer.equipIdList[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 切换渲染优化
        /// </summary>
        /// <param name="isOpenOptimize">是否打开渲染优化</param>
        public virtual void SwitchOptimize(bool isOpenOptimize) 
		{
			// Model and head UI are switched independently, each only if present.
			if (player != null)
			{
				player.SwitchOptimize(isOpenOptimize);
			}
			if (characterTopUI != null)
			{
				characterTopUI.SwithOptimize(isOpenOptimize);
			}
		}

		//名字和爱心
		protected UI_Billboard_CharacterTop characterTopUI;
		private UI_Billboard_CharacterTop topUI;
		/// <summary>
		/// 显示顶上UI
		/// </summary>
		public virtual void ShowTopUI(Camera ca, ushort ringId, bool isWaitRoom)
		{
			if (null != player)
			{
				// The only place characterTopUI is created: taken from the billboard pool,
				// following the head bone for the given camera.
				characterTopUI = AppInterface.GUIModule.BillboardUI.GetCharacterTopUI(player.BipHead, ca);
				characterTopUI.ShowRing(isWaitRoom, ringId);
			}
		}
		/// <summary>
		/// 刷新戒指
		/// </summary>
		/// <param name="ringId"></param>
		public virtual void ShowTopUI(ushort ringId, bool isWaitRoom)
		{
			// Refreshes the ring only after the first overload has created the UI.
			if (null != player && null != characterTopUI)
				characterTopUI.ShowRing(isWaitRoom, ringId);
		}

		/// <summary>
		/// 刷新顶上UI
		/// </summary>
		public virtual void RefreshTopUI()
		{
		}

		/// <summary>
		/// 刷新舞团信息
		/// </summary>
		/// <param name="danceGroupName"></param>
		public virtual void RefreshTopUIDanceGroupName(string danceGroupName)
		{
			if (null != characterTopUI)
			{
				characterTopUI.ShowDanceGroupName(danceGroupName);
			}
		}

		/// <summary>
		/// 销毁顶上UI
		/// </summary>
		public virtual void DestroyTopUI()
		{
			if (characterTopUI != null)
			{
				// Clearing the field makes later head-UI calls no-ops until ShowTopUI runs again.
				AppInterface.GUIModule.BillboardUI.RecycleCharacterUI(characterTopUI);
				characterTopUI = null;
			}
		}

		/// <summary>
		/// 修改顶上UI的跟随对象
		/// </summary>
		/// <param name="target"></param>
		public virtual void ChangeTopUIFollowTrans(Transform target)
		{
			if (characterTopUI != null)
			{
				characterTopUI.FollowPos.targetTrans = target;
			}
		}

		/// <summary>
		/// 隐藏顶上UI
		/// </summary>
		public virtual void ChangeTopUIState(bool active)
		{
			if (characterTopUI != null)
			{
				// Toggles every direct child rather than the root, unlike ChangeTopUIRootState,
				// which calls SetRootShow.
				foreach (Transform item in characterTopUI.transform)
				{
					item.gameObject.SetActive(active);
				}
			}
		}

		/// <summary>
		/// 改变头上UI根节点显示状态
		/// </summary>
		/// <param name="active"></param>
		public virtual void ChangeTopUIRootState(bool active)
		{
			if (characterTopUI != null)
			{
				characterTopUI.SetRootShow(active);
			}
		}

		/// <summary>
		/// 设置显示Troy猫跳跳效果
		/// </summary>
		/// <param name="isShow">是否显示</param>
		public void ShowCatchEffect(bool isShow)
		{
			if(characterTopUI!=null)
            {
				if(isShow)
					characterTopUI.ShowCatchEffect();
				else
					characterTopUI.HideCatchEffect();
			}
		}

		/// <summary>
		/// 切换头上的UI
		/// </summary>
		/// <param name="roomModel">房间模式</param>
		/// <param name="show">显示隐藏标识</param>
		public void ShowHeadEx(eRoomModel roomModel, bool show)
		{
			if (null == player)
			{
				return;
			}
			if (null == characterTopUI)
			{
				return;
			}
			switch (roomModel)
			{
				case eRoomModel.DanceBallRoom:
					// In the dance-ball room the local player's own head is skipped. On the dream
					// island every player is shown; other room models change nothing.
					if (roleId != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
						characterTopUI.ShowDanceBall(show, roleId);
					break;
				case eRoomModel.DreamIsLand:
					characterTopUI.ShowDreamIsLand(show, roleId);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// 切换头上的状态
		/// </summary>
		/// <param name="state">正在干什么？  参考Common::eInteractionType</param>
		public void ShowHeadState(byte state)
		{
			if (null == player)
			{
				return;
			}
			if (null == characterTopUI)
			{
				return;
			}
			// The state byte is passed through unchanged.
			characterTopUI.ShowState(state);
		}

		/// <summary>
		/// 切换头上的状态 ，仅限派对通知小手
		/// </summary>
		/// <param name="state">false关闭</param>
		public void ShowHeadHand(bool pullHand)
		{
			if (null == player)
			{
				return;
			}
			if (null == characterTopUI)
			{
				return;
			}
			characterTopUI.RefreshPullHand(pullHand);
		}

		/// <summary>
		/// 切换头上的状态 
		/// </summary>
		/// <param name="state">关闭和音量大小</param>
		public void ShowSpeakEffect(bool isOpen, bool voice)
		{
			if (null == player)
			{
				return;
			}

			if (null == characterTopUI)
			{
				return;
			}
			characterTopUI.SpeakEffect(isOpen, voice);
		}

		public void ShowHeadGift(bool show, byte title)
		{
			if (null == player)
			{
				return;
			}
			if (null == characterTopUI)
			{
				return;
			}
			characterTopUI.ShowHeadGift(show, title);
		}

		/// <summary>
		/// 设置头顶UI显示，隐藏，梦岛用
		/// </summary>
		/// <param name="isShow"></param>
		public void SetDILTopUI(bool isShow)
		{
			// Relies on ShowTopUI having created characterTopUI first.
			characterTopUI.SetDILTopUI(isShow);
		}

		/// <summary>
		/// 切换玩家显、隐
		/// </summary>
		/// <param name="value">显为true、隐为false</param>
		public void SetPlayerActive(bool value)
		{
			// Hides or shows the head UI children, model, nav agent, spirit, vehicle object, and
			// this role's baby with its head UI.
			ChangeTopUIState(value);
			player.gameObject.SetActive(value);
			if (null != agent)
			{
				agent.enabled = value;
			}
			if (null != player.CurrSpirit)
			{
				player.CurrSpirit.SetActive(value);
			}
			if (null != player.CurrentVehicle)
			{
				if (player.CurrentVehicle.CostumeObj)
				{
					player.CurrentVehicle.CostumeObj.SetActive(value);
				}
			}
			// The baby is found by roleId in the current room's baby control; no baby means
			// nothing more to toggle.
			RoomBabyInfo info = AppInterface.RoomModule.GetRoom().BabyControl.GetRoomBabyInfo(roleId);
			if (null != info)
			{
				info.baby.gameObject.SetActive(value);
				info.babyTopUI.gameObject.SetActive(value);
			}
		}

		/// <summary>
		/// 设置玩家自己和其他玩家显影
		/// </summary>
		/// <param name="_player"></param>
		/// <param name="_others"></param>
		public void SetPlayerShow(bool _player, bool _others = false)
		{
			ChangeTopUIState(_player);
			// Only the head UI and the model are switched here; agent, spirit and baby are left
			// alone.
			player.SetPlayerShow(_player, _others);
		}

        /// <summary>
        /// Set only by ChangePartyGameWishState; ChangePartyGameScore reads it.
        /// </summary>
        public bool IsGameWish { get; private set; }


        #region 动作卡 ActionCard

        //播放动作
        public virtual void PlayCardAnimation(AnimationCard card, RoomPlayer partner)
		{
			//落地
			player.Land();
			//骑行下来
			player.RideDownVehicle();
			//伙伴也要落地
			if (partner != null)
			{
				// The partner is also grounded and dismounted, and records the same card id, so
				// both sides know which card they share.
				partner.player.Land();
				partner.player.RideDownVehicle();
				partner.currActionCardId = card.CardID;
				player.PlayCardAnimation(card, partner.player);
			}
			else
			{
				player.PlayCardAnimation(card, null);
			}
			currActionCardId = card.CardID;
		}

		public virtual void PlayCardAnimation(AnimationCard card, Baby.Baby partner)
		{
			//落地
			player.Land();
			//骑行下来
			player.RideDownVehicle();
			// Baby cards use a separate Player call, after the same landing and dismount.
			player.PlayBabyCardAnimation(card, partner);
			currActionCardId = card.CardID;
		}

        #endregion

		/// <summary>
		/// 改变玩家的移动方式
		/// </summary>
		/// <param name="moveType"></param>
		public virtual void ChangeMoveType(RoomRoleMoveType moveType, Vector3 pos)
		{
			// The model change runs first. Walk and Run then also update isRun when motion is on;
			// other types leave isRun as it was.
			ChangeMoveType(moveType);

			if (GameDefine.IsMotionOpen)
			{
				if (moveType == RoomRoleMoveType.Walk
				   || moveType == RoomRoleMoveType.Run)
				{
					SetPlayerRun(moveType == RoomRoleMoveType.Run);
				}
			}
		}

		/// <summary>
		/// 改变玩家的移动方式
		/// </summary>
		/// <param name="moveType"></param>
		public virtual void ChangeMoveType(RoomRoleMoveType moveType)
		{
			// During an animation card or while riding as a passenger, move-type changes are
			// ignored.
			if (player.IsPlayingAnimCard || player.IsPassenger)
			{
				return;
			}
			if (moveType == RoomRoleMoveType.Walk
				|| moveType == RoomRoleMoveType.Run)
			{
				// Walk and Run do only one of these: dismount if riding, else land if flying.
				if (player.IsRideVehicle)
				{
					player.RideDownVehicle();
				}
				else if (player.IsFly)
				{
					player.Land();
				}
			}
			else if (moveType == RoomRoleMoveType.DriveCar)
			{
				// Driving lands first, then mounts. Fly dismounts first, then flies. Any other
				// type changes nothing.
				if (player.IsFly)
				{
					player.Land();
				}
				player.RideOnVehicle();
			}
			else if (moveType == RoomRoleMoveType.Fly)
			{
				if (player.IsRideVehicle)
				{
					player.RideDownVehicle();
				}
				player.Fly();
			}
		}

		//播放动作卡交互载具
		public virtual void PlayInviteCardVehicle(PlayerVehicle vehicle, uint cardId, bool isAsker)
		{
			// A null vehicle is ignored. The invited player becomes a passenger, and the asker
			// mounts unless already riding; both store the card id.
			if (null != vehicle)
			{
				//落地
				if (player.IsFly)
				{
					player.Land();
				}
				if (!isAsker)
				{
					player.PassengerOnVehicle(vehicle);
				}
				else
				{
					if (!player.IsRideVehicle)
					{
						player.RideOnVehicle();
					}
				}
				currActionCardId = cardId;
			}
		}

		//设置房间状态图标
		public virtual void SetRoomStateEffect(RoleRoomState state)
		{
			if (null != characterTopUI)
			{
				// Icon priority: audience first, then host, then the given state. A state other
				// than Ready, Wait or Busy leaves the icon unchanged.
				if (roomPlayer.roleRoomType == RoleRoomType.Audience)
				{
					characterTopUI.ShowRoomAudience();
				}
				else if (roomPlayer.isHost)
				{
					characterTopUI.ShowRoomStateOwner();
				}
				else
				{
					if (state == RoleRoomState.Ready)
					{
						characterTopUI.ShowRoomStateReady();
					}
					else if (state == RoleRoomState.Wait)
					{
						characterTopUI.ShowRoomStateUnReady();
					}
					else if (state == RoleRoomState.Busy)
					{
						characterTopUI.ShowRoomStateBusy();
					}
				}
				// 目的显示正确的索引位置
				UICoroutine.uiCoroutine.StartCoroutine(characterTopUI.RingPos(true));
			}
		}

		/// <summary>
		/// 刷新精灵
		/// </summary>
		public virtual void LeadingSpirit()
		{
			if (roomPlayer.leadingSpirit != null)
			{
				// While a spirit skill is active, the spirit model is left as it is.
				if (roomPlayer.leadingSpirit.isUseSkill) return;
				CharacterSpirit tempSprite = new CharacterSpirit(roomPlayer.leadingSpirit.ConfigID, true);
				// Loading is asynchronous, so the callback checks that the model still exists. If
				// Dispose ran in between, the loaded spirit is destroyed instead of attached.
				tempSprite.BeginLoad(delegate ()
				{
					if (player != null)
					{
						player.SpiritTakeOut(tempSprite);
						player.ChangeSpiritStateFollow();
						player.CurrSpirit.LoadShadow();
						player.CurrSpirit.ShowTopUI(roomPlayer.leadingSpirit.SpiritName, AppInterface.RoomModule.RoomCamera, player.isShowPlayerOthers);
					}
					else
					{
						tempSprite.Destroy();
					}
				});
			}
			else
			{
				// With no leading spirit in the server data, the current spirit is put to rest.
				player.SpiritRest();
			}
		}

		/// <summary>
		/// 换精灵
		/// </summary>
		/// <param name="isChangeSprite"></param>
		public virtual void ChangeLeadingSprite(bool isChangeSprite)
		{
			if (!isChangeSprite)
			{
				// Without a spirit change only the name is refreshed; both CurrSpirit and
				// leadingSpirit must exist.
				player.CurrSpirit.ChangeName(roomPlayer.leadingSpirit.SpiritName, player.isShowPlayerOthers);
			}
			else
			{
				LeadingSpirit();
			}
		}

		/// <summary>
		/// 切换是否进温泉暂时放在这里
		/// </summary>
		/// <param name="isEnter">是否进温泉</param>
		/// <param name="pos">随机点</param>
		public virtual void EnterHotSpring(bool isEnter, Vector3 pos)
		{
			// Acts only when a nav agent is assigned. Entering strips six hand and shoulder slots.
			// Leaving rebuilds the outfit with RefreshClothAndEquip, which puts them back from the
			// server data.
			if (null != agent)
			{
				player.transform.localPosition = pos;
				if (isEnter)
				{
					player.PutOffOneCostume(ItemCloth_3rdType.LeftShoulder, 0);
					player.PutOffOneCostume(ItemCloth_3rdType.RightShoulder, 0);
					player.PutOffOneCostume(ItemCloth_3rdType.LeftHand, 0);
					player.PutOffOneCostume(ItemCloth_3rdType.RightHand, 0);
					player.PutOffOneCostume(ItemCloth_3rdType.Sp_LeftHand, 0);
					player.PutOffOneCostume(ItemCloth_3rdType.Sp_RightHand, 0);
					player.IsInHotSpring = true;
					player.PlayIdleAnim();
				}
				else
				{
					RefreshClothAndEquip();
					player.IsInHotSpring = false;
					player.PlayIdleAnim();
				}
			}
		}

        /// <summary>
        /// 玩家进入或离开飞行状态
        /// </summary>
        /// <param name="isFlight"></param>
        /// <param name="landingPos">落地的位置</param>
        public virtual void ChangeFlightState(bool isFlight, Vector3 landingPos)
        {
            if (null != player)
            {
                if (isFlight)
                {
                    // Asks the room whether this role uses an animation card. Sprite and drive
                    // flight are passed as one flag to Flighting.
                    bool addActionCard = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.IsUseAnimCard(roleId);
                    player.Flighting(roomPlayer.moveType == RoomRoleMoveType.SpriteFlight || roomPlayer.moveType == RoomRoleMoveType.DriveFlight, addActionCard);
                }
                else
                {
                    player.LandingOnGround(landingPos, roleId);
                }
            }
        }

        //下降时判定是否可以降落，返回值代表是否可以降落
        public virtual bool CanLanding(out Vector3 landingPos)
        {
            // Casts from 0.2 above the player, down up to 100 units, on the Ground layer, and
            // rejects hits on an object named "Swim". Example: flying 30 units above ground gives
            // a hit point below; over a "Swim" object the result is false.
            landingPos = Vector3.zero;
            RaycastHit hit;
            if (player != null && Physics.Raycast(player.transform.position + new Vector3(0, 0.2f, 0), Vector3.down, out hit, 100f, 1 << (int)CameraLayer.Ground) && !hit.transform.name.Equals("Swim"))
            {
                NavMeshPath path = new NavMeshPath();
                landingPos = hit.point;
                // A path from the point to itself, over all areas, completes only when that point
                // lies on the NavMesh.
                if (NavMesh.CalculatePath(landingPos, landingPos, -1, path))
                {
                    if (path.status == NavMeshPathStatus.PathComplete)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        //降落到具体地面
        public virtual bool IsLand()
        {

            RaycastHit hit;
            // Same test as CanLanding but with a 0.5 ray from 0.2 above, so only ground within
            // about 0.3 below the feet counts as landed.
            if (player != null && Physics.Raycast(player.transform.position + new Vector3(0, 0.2f, 0), Vector3.down, out hit, 0.5f, 1 << (int)CameraLayer.Ground) && !hit.transform.name.Equals("Swim"))
            {
                NavMeshPath path = new NavMeshPath();
                if (NavMesh.CalculatePath(hit.point, hit.point, -1, path))
                {
                    if (path.status == NavMeshPathStatus.PathComplete)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #region PartyGame

        /// <summary>
        /// 玩家进出派对游戏事件
        /// </summary>
        /// <param name="isIn">true:进入</param>
        public virtual void ChangePartyGameWishState(bool isIn, bool isTarget)
        {
            // Acts only on a change, so repeated calls with the same value are ignored. Entering
            // as target sets speed ×1.5 and capsule radius 1. Leaving always resets them to 1 and
            // 0.41 and hides the score.
            if (IsGameWish != isIn)
            {
                IsGameWish = isIn;
                if (IsGameWish)
                {
                    if (isTarget)
                    {
                        player.ChangeMoveSpeedRatio(1.5f);

                        CapsuleCollider collider = player.gameObject.GetComponent<CapsuleCollider>();
                        if (collider != null)
                        {
                            collider.radius = 1f;
                        }
                    }
                    if (characterTopUI != null)
                    {
                        characterTopUI.ShowSelfPartyScore(0, true, isTarget);
                    }
                }
                else
                {
                    player.ChangeMoveSpeedRatio(1f);

                    CapsuleCollider collider = player.gameObject.GetComponent<CapsuleCollider>();
                    if (collider != null)
                    {
                        collider.radius = 0.41f;
                    }

                    if (characterTopUI != null)
                    {
                        characterTopUI.ShowSelfPartyScore(0, false, isTarget);
                    }
                }
            }
        }

        public virtual void ChangePartyGameScore(uint score)
        {
            // Shown only while in the party game and with a head UI; the target flag is passed as
            // false.
            if (IsGameWish && characterTopUI != null)
            {
                characterTopUI.ShowSelfPartyScore(score, true, false);
            }
        }

        #endregion
    }
}
