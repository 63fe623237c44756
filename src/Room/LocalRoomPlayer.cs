/*
 * Drives the local player's avatar in a room. It rebuilds the worn outfit from the client's
 * equipped clothes and the leading spirit's active skill, then picks a move type from vehicle,
 * flight and seated state, and sends every move-type change to the server through ClientRoom.
 * Update watches the navigation agent for off-mesh links, which act as hot-spring doors: reaching
 * one stops the player, stores the link's end point and asks whether to enter or leave. The
 * confirm callbacks check for blocking states before sending the request, and EnterHotSpring
 * records the new in/out flag that decides the next prompt. Other overrides reset the move type
 * after interactions, fill the top UI from the client's own role data and summon the leading
 * spirit.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using static Common.AppInterface;
using Common.Messenger;
using Dance.Behavior;
using Modules;
using Modules.UI;
using NewPlayer;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Room
{
    /// <summary>
    /// Local-player version of RoomPlayer; it reads the client singletons directly rather than the
    /// RoomPlayerData fields that RemoteRoomPlayer reads.
    /// </summary>
    public class LocalRoomPlayer : RoomPlayer
    {
        /// <summary>
        /// World-space end of the last off-mesh link the agent reached; written in Update and
        /// converted to room-local space whenever a hot-spring request is made.
        /// </summary>
        private Vector3 meshLinkEndPos = Vector3.zero;

        public LocalRoomPlayer(Player _player, RoomPlayerData _roomPlayer)
            : base(_player, _roomPlayer)
        {
            // Vehicle effects are turned on only when the base constructor left a player.
            if (this.player != null)
            {
                this.player.IsPlayVehicleEffect = true;
            }
        }

        /// <summary>
        /// Builds a list of item IDs from equipped clothes, adjusted by the spirit skill, and
        /// applies it as the whole costume. It then re-derives the move type from vehicle and
        /// flight state and broadcasts RefreshPlayerActionState.
        /// </summary>
        public override void RefreshClothAndEquip()
        {
            // In baby view the costume and move type are left exactly as they are.
            if (roomPlayer.IsBabyView)
            {
                return;
            }
            List<ClientItemData> equipedCloth =
                    CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();
            ClientItemData equipedVehicles = null;
            // needEquipItems is keyed by slot, so a later item in the same slot overwrites an
            // earlier one. removeItems still gets both IDs, and it is this list that becomes the
            // costume.
            var needEquipItems = new Dictionary<ItemCloth_3rdType, uint>(ItemCommonDef.ClothEnumComparer);
            var removeItems = new List<uint>();

            {
                for (int i = 0; i < equipedCloth.Count; i++)
                {
                    Item_t_item configInfo = Config_t_item.Singleton.GetConfig(equipedCloth[i].ItemID);
                    if (configInfo == null)
                        continue;
                    // Slots listed in HideClothTypes are skipped entirely, so they reach neither
                    // collection.
                    if (this.HideClothTypes != null && this.HideClothTypes.Contains((ItemCloth_3rdType)configInfo.f_Type2))
                        continue;

                    needEquipItems[(ItemCloth_3rdType)configInfo.f_Type2] = configInfo.f_ItemID;
                    removeItems.Add(configInfo.f_ItemID);

                    // If several vehicle items are equipped, the last one in the list is kept as
                    // equipedVehicles.
                    if (equipedCloth[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Vehicle))
                    {
                        equipedVehicles = equipedCloth[i];
                    }
                }
            }

            var spiritData = CSingleton<ClientSpirit>.Singleton.LeadingSpirit;

            if (spiritData != null && spiritData.isUseSkill)
            {
                // Zoarium replaces the outfit with the spirit's costume for the player's sex
                // (ClothArrayM for Boy, otherwise ClothArrayF). Equipped items come back only for
                // slots outside the body set below that the spirit costume does not already fill.
                if (spiritData.IsUseSkillByType(eSpiritSkillType.Zoarium))
                {
                    removeItems.Clear();
                    uint[] id = player.PlayerSex == (int)ClientData.Sex_Type.Boy ? spiritData.Config.ClothArrayM : spiritData.Config.ClothArrayF;

                    var temp = new Dictionary<ItemCloth_3rdType, bool>(ItemCommonDef.ClothEnumComparer);
                    for (int i = 0; i < id.Length; i++)
                    {
                        Item_t_item configInfo = Config_t_item.Singleton.GetConfig(id[i]);
                        if (configInfo == null) continue;
                        temp[(ItemCloth_3rdType)configInfo.f_Type2] = true;
                        removeItems.Add(configInfo.f_ItemID);
                    }

                    foreach (KeyValuePair<ItemCloth_3rdType, uint> kvp in needEquipItems)
                    {
                        // Body slots are always taken from the spirit costume; an equipped Hair or
                        // Coat item is dropped even when the spirit costume has no item for that
                        // slot.
                        if (kvp.Key == ItemCloth_3rdType.Hair ||
                            kvp.Key == ItemCloth_3rdType.Coat ||
                            kvp.Key == ItemCloth_3rdType.Pants ||
                            kvp.Key == ItemCloth_3rdType.Shoes ||
                            kvp.Key == ItemCloth_3rdType.All ||
                            kvp.Key == ItemCloth_3rdType.UpBody ||
                            kvp.Key == ItemCloth_3rdType.AllBody)
                        {
                            continue;
                        }
                        if (temp.ContainsKey(kvp.Key))
                        {
                            continue;
                        }
                        removeItems.Add(kvp.Value);
                    }
                }
                else if (spiritData.IsUseSkillByType(eSpiritSkillType.Avatar))
                {
                    // Avatar skill returns at once: no costume change, no move-type change and no
                    // broadcast.
                    return;
                }
                else if (spiritData.IsUseSkillByType(eSpiritSkillType.SpiritMount))
                {
                    // Spirit mount swaps the equipped vehicle's ID for the spirit's ride item and
                    // switches the move type to Sprite. Remove drops only the first matching ID.
                    if (equipedVehicles != null)
                    {
                        removeItems.Remove(equipedVehicles.ItemID);
                    }
                    removeItems.Add(spiritData.Config.f_RideItemID);


                    if (roomPlayer.moveType != RoomRoleMoveType.Sprite)
                    {
                        ChangeMoveType(RoomRoleMoveType.Sprite);
                    }
                }
            }


            // Flight state is captured before the costume changes, so it can be compared with
            // IsCanFly read after the new costume is applied.
            bool ifFly = player.IsFly;

            // ifReset decides whether the move type is re-derived from the equipped vehicle
            // further down.
            bool ifReset = true;
            // Riding a normal vehicle as driver when the equipped vehicle is gone or different
            // asks the server to stop the animation card and allows the reset. Riding as a
            // passenger, or on the same vehicle, keeps the current state.
            if (player.IsRideVehicle &&
                    !CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.SpiritMount))
            {
                if (player.IsPassenger == false && (equipedVehicles == null || equipedVehicles.ItemID != player.CurrentVehicle.ItemID))
                {
                    CSingleton<ClientRoom>.Singleton.ReqStopAniCard();
                }
                else
                {
                    ifReset = false;
                }
            }
            else if (player.IsPlayingAnimCard || roomPlayer.isSitDown)
            {
                ifReset = false;
            }

            if (ifReset)
            {
                // Not riding, but the current vehicle is already the equipped one, so there is
                // nothing to switch.
                if (player.IsRideVehicle == false && player.CurrentVehicle != null && equipedVehicles != null &&
                    player.CurrentVehicle.ItemID == equipedVehicles.ItemID)
                {
                    ifReset = false;
                }

                // Under spirit mount the Sprite move type set above must not be overwritten.
                if (CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.SpiritMount))
                {
                    ifReset = false;
                }
            }

            // Each ID is wrapped with only itemId set; duplicate IDs are passed through unchanged.
            var newDisColorData = new List<DiscolorCustomData>();
            foreach (var item in removeItems)
            {
                DiscolorCustomData upperData = new DiscolorCustomData();
                upperData.itemId = item;
                newDisColorData.Add(upperData);
            }
            player.ChangeAllCostumeWithDiscolor(newDisColorData);
            if (ifReset)
            {
                // An equipped vehicle means DriveCar. Losing the vehicle while in DriveCar falls
                // back to Walk with running turned off.
                if (equipedVehicles != null)
                {
                    ChangeMoveType(RoomRoleMoveType.DriveCar);
                }
                else if (equipedVehicles == null && roomPlayer.moveType == RoomRoleMoveType.DriveCar)
                {
                    ChangeMoveType(RoomRoleMoveType.Walk);
                    SetPlayerRun(false);
                }
            }
            // The flight checks run after the vehicle reset, so their ChangeMoveType call is the
            // last one made. Losing the ability to fly returns the player to Walk.
            if (ifFly && player.IsCanFly == false)
            {
                ChangeMoveType(RoomRoleMoveType.Walk);
                SetPlayerRun(false);
            }
            // Gaining the ability to fly while neither riding nor already flying switches to Fly.
            if (player.IsRideVehicle == false && ifFly == false && player.IsCanFly)
            {
                ChangeMoveType(RoomRoleMoveType.Fly);
                SetPlayerRun(false);
            }
           
            Messenger.Broadcast("RefreshPlayerActionState");
        }

        //改变行为状态
        public override void ChangeMoveType(ClientData.RoomRoleMoveType moveType, Vector3 pos)
        {
            // Every local move-type change is also sent to the server with the position; the base
            // call runs first.
            base.ChangeMoveType(moveType, pos);
            CSingleton<ClientRoom>.Singleton.SendMsgChangeRoleMoveType(moveType, pos);
        }
        public override void ChangeMoveType(ClientData.RoomRoleMoveType moveType)
        {
            base.ChangeMoveType(moveType);
            // With motion enabled, Walk and Run also set the run flag (true only for Run) before
            // the change is sent to the server.
            if (GameDefine.IsMotionOpen == true)
            {
                if (moveType == RoomRoleMoveType.Walk || moveType == RoomRoleMoveType.Run)
                {
                    SetPlayerRun(moveType == RoomRoleMoveType.Run);
                }
            }

            CSingleton<ClientRoom>.Singleton.SendMsgChangeRoleMoveType(moveType);
        }

        /// <summary>
        /// Fills the top UI from ClientPlayer, dance-group and honor singletons rather than from
        /// roomPlayer; the hide-VIP argument is always false for the local player.
        /// </summary>
        public override void ShowTopUI(Camera ca, ushort ringId, bool isWaitRoom)
        {
            base.ShowTopUI(ca, ringId, isWaitRoom);
            if (characterTopUI != null)
            {
                characterTopUI.Show(new CharacterTopParam(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID,
                                                          CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex,
                                                          CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName,
                                                          CSingleton<ClientPlayer>.Singleton.RoleInfo.Level,
                                                          CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel,
                                                          false,
                                                          CSingleton<ClientDanceRegiment>.Singleton.SelfDGID,
                                                          CSingleton<ClientDanceRegiment>.Singleton.SelfDGName,
                                                          CSingleton<ClientHonor>.Singleton.CurrTitleId,
                                                          CSingleton<ClientPlayer>.Singleton.RoleInfo.RingID,
                                                          CSingleton<ClientPlayer>.Singleton.RoleInfo.NameColorItemID));
            }
        }

        /// <summary>
        /// Same parameters as ShowTopUI, but without the base call.
        /// </summary>
        public override void RefreshTopUI()
        {
            if (characterTopUI != null)
            {
                characterTopUI.Show(new CharacterTopParam(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID,
                                                          CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex,
                                                          CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName,
                                                          CSingleton<ClientPlayer>.Singleton.RoleInfo.Level,
                                                          CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel,
                                                          false,
                                                          CSingleton<ClientDanceRegiment>.Singleton.SelfDGID,
                                                          CSingleton<ClientDanceRegiment>.Singleton.SelfDGName,
                                                          CSingleton<ClientHonor>.Singleton.CurrTitleId,
                                                          CSingleton<ClientPlayer>.Singleton.RoleInfo.RingID,
                                                          CSingleton<ClientPlayer>.Singleton.RoleInfo.NameColorItemID));
            }
        }

        /// <summary>
        /// Returns the first equipped vehicle item, while RefreshClothAndEquip keeps the last one.
        /// itemID is left untouched when false is returned.
        /// </summary>
        public override bool GetCurrentVehicle(ref uint itemID)
        {
            List<ClientItemData> equipedCloth = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();
            for (int i = 0; i < equipedCloth.Count; i++)
            {
                if ((equipedCloth[i] != null) && (equipedCloth[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Vehicle)))
                {
                    itemID = equipedCloth[i].ItemID;
                    return true;
                }
            }
            return false;
        }

        #region Door
        /// <summary>
        /// True while inside the hot spring; set only by EnterHotSpring, it chooses between the
        /// enter and exit prompts.
        /// </summary>
        bool isInHotSpring = false;
        public override void Update()
        {
            base.Update();
            // Fires while the agent is traversing an off-mesh link. The link end is stored first
            // so that either confirm callback can use it.
            if (this.agent != null && this.agent.isActiveAndEnabled && this.agent.isOnOffMeshLink && !this.agent.isStopped)
            {
                meshLinkEndPos = this.agent.currentOffMeshLinkData.endPos;
                this.player.StopMove();
                if (this.isInHotSpring)
                {
					AskIsExitPools();
                }
                else
                {
					AskIsEnterPools();
                }
            }
        }

        private void AskIsEnterPools()
        {
			// OK runs the enter callback; no cancel callback is passed.
			UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("是否进入温泉?"), OnAskEnterOKCallback, null, null);
        }

        /// <summary>
        /// Checks run in order: animation card, riding, spirit skill, baby view. The first one that
        /// fails shows its tip and sends nothing.
        /// </summary>
        private void OnAskEnterOKCallback()
        {
            if (this.player.IsPlayingAnimCard)
            {
				UIMessageMgr.ShowMessageTips(Localization.Get("请先解除动作状态再进入温泉！"));
                return;
            }
            if (this.player.IsRideVehicle)
            {
				UIMessageMgr.ShowMessageTips(Localization.Get("乘坐坐骑无法进入温泉，请先解除坐骑状态！"));
                return;
            }
            if (CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null && CSingleton<ClientSpirit>.Singleton.LeadingSpirit.isUseSkill)
            {
				UIMessageMgr.ShowMessageTips(Localization.Get("精灵技能使用中无法进入温泉，请先解除技能状态！"));
                return;
            }
			if (this.roomPlayer.IsBabyView) {
				UIMessageMgr.ShowMessageTips(Localization.Get("请先解除宝宝视角再进入温泉！"));
				return;
			}
            // The request carries the stored link end converted into the room root's local space.
            CSingleton<ClientRoom>.Singleton.EnterHotSpring(true, Common.AppInterface.RoomModule.GetRoom().RoomRoot.InverseTransformPoint(this.meshLinkEndPos));
        }

        private void AskIsExitPools()
        {
			UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("是否离开温泉?"), OnAskExitOKCallback, null, null);
        }

        /// <summary>
        /// Leaving is blocked only by an active animation card.
        /// </summary>
        private void OnAskExitOKCallback()
        {
            if (this.player.IsPlayingAnimCard)
            {
				UIMessageMgr.ShowMessageTips(Localization.Get("当前正处于动作状态中，请先解除动作才能出温泉！"));
                return;
            }
            CSingleton<ClientRoom>.Singleton.EnterHotSpring(false, Common.AppInterface.RoomModule.GetRoom().RoomRoot.InverseTransformPoint(this.meshLinkEndPos));
        }

        /// <summary>
        /// The base receives the stored link end point in room-local space rather than pos. Setting
        /// isInHotSpring here makes the next link reached ask the opposite question.
        /// </summary>
        public override void EnterHotSpring(bool isEnter, Vector3 pos)
        {
            this.isInHotSpring = isEnter;
            base.EnterHotSpring(isEnter, Common.AppInterface.RoomModule.GetRoom().RoomRoot.InverseTransformPoint(this.meshLinkEndPos));
        }

        #endregion

        #region Spirit

        /// <summary>
        /// Summons the leading spirit unless none exists or its skill is active, and takes nothing
        /// out while a skill is in use.
        /// </summary>
        public override void LeadingSpirit()
        {
            if (CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null)
            {
                if (CSingleton<ClientSpirit>.Singleton.LeadingSpirit.isUseSkill)
                {
                    return;
                }
                ClientSpiritData data = CSingleton<ClientSpirit>.Singleton.LeadingSpirit;

                Dance.CharacterSpirit tempSpirit = new Dance.CharacterSpirit(data.ConfigID, true);
                // Loading is asynchronous, so the player may be gone when it finishes; in that
                // case the spirit object is destroyed instead of attached.
                tempSpirit.BeginLoad(() =>
                    {
                        if (this.player == null)
                        {
                            tempSpirit.Destroy();
                            return;
                        }

                        this.player.SpiritTakeOut(tempSpirit);

                        this.player.ChangeSpiritStateFollow();
                        this.player.CurrSpirit.LoadShadow();
                        this.player.CurrSpirit.ShowTopUI(CSingleton<ClientSpirit>.Singleton.LeadingSpirit.SpiritName,
                                                         Common.AppInterface.RoomModule.RoomCamera, true);

                        // Bubble choice: a skill trigger shows the skill icon; otherwise low
                        // satiety (at or below the limit) shows a random food icon and raises
                        // OnRefreshUIBubble; otherwise the bubble is hidden.
                        if (CSingleton<ClientSpirit>.Singleton.IsSkillTrigger)
                        {
                            string iconName =
                                ClientData.SpiritCommonDef.GetSpiritTakeSkillIconName(CSingleton<ClientSpirit>.Singleton.LeadingSpirit.TakeSkillType);
                            Common.AppInterface.GUIModule.BillboardUI.ShowSpiritBubble(this.player.CurrSpirit.TopTrans,
                                                                   Common.AppInterface.RoomModule.RoomCamera, iconName, 0);
                        }
                        else if (CSingleton<ClientSpirit>.Singleton.LeadingSpirit.CurrentSatiety <= CSingleton<ClientSpirit>.Singleton.SatietyLowerLimit)
                        {
                            uint[] foods = Config_t_common.Singleton.GetSpiritFoods();
                            System.Random random = new System.Random();
                            // The index is drawn from 0 up to foods.Length minus one, so each
                            // configured food can be picked.
                            uint randomID = foods[random.Next(0, foods.Length)];
                            Item_t_item config = Config_t_item.Singleton.GetConfig(randomID);

                            Common.AppInterface.GUIModule.BillboardUI.ShowSpiritBubble(this.player.CurrSpirit.TopTrans,
                                                                   Common.AppInterface.RoomModule.RoomCamera, config.f_IconName, randomID);

                            CSingleton<ClientSpirit>.Singleton.OnRefreshUIBubble?.Invoke(true);
                        }
                        else
                        {
                            Common.AppInterface.GUIModule.BillboardUI.HideSpiritBubble();
                        }
                    });
            }

        }

        #endregion

        #region 互动物件

        //播放可互动的物件动作
        //chairTrans:物件模型容器    
        public override void PlayRoomInterection(Transform chairTrans, GameObject endEffect, Item_t_scene_interaction config)
        {
            // A null container does nothing; otherwise the config is recorded, the player plays
            // the interaction and the move type resets to Walk without running.
            if (null != chairTrans)
            {
                this.CurrinteractedConfig = config;
                player.PlayRoomInterection(true, chairTrans, endEffect, config);
                ChangeMoveType(RoomRoleMoveType.Walk);
				SetPlayerRun(false);
            }
        }
        public override void PlayRoomInterection2(Transform chairTrans, Item_t_scene_interaction config, GameObject prefabItem)
        {
            // Unlike the first variant, this one delegates to the base and changes only the move
            // type to Walk, without calling SetPlayerRun.
            base.PlayRoomInterection2(chairTrans, config, prefabItem);
            ChangeMoveType(RoomRoleMoveType.Walk);
        }
        #endregion

        #region SkyWheel

        public override void SitDownWheel(Transform sitDownPos, Transform caPos, bool isLeft)
        {
            // After the base seats the player, listeners switch the camera to caPos, and the move
            // type resets to Walk without running.
            base.SitDownWheel(sitDownPos, caPos, isLeft);
            Messenger<bool, Transform>.Broadcast("ChangeSkyWheelView", true, caPos);

            ChangeMoveType(RoomRoleMoveType.Walk);
            SetPlayerRun(false);
        }

        public override void StandUpWheel()
        {
            // Tells listeners to drop the wheel camera; null is passed because no target is
            // needed.
            base.StandUpWheel();
            Messenger<bool, Transform>.Broadcast("ChangeSkyWheelView", false, null);
        }

        #endregion
        #region copter
        public override void SitDownCopter(Transform sitDownPos, Animation copterAnim, float flyTime = 0)
        {
            
            // Does not call the base; it builds the copter sit state directly with true as the
            // third argument, then resets the move type to Walk without running.
            SitDownCopterState state = CharacterStateFactory.GetSitDownCopterState(sitDownPos, copterAnim, true, flyTime);
            player.stateController.ChangeState(state);
            ChangeMoveType(RoomRoleMoveType.Walk);

			SetPlayerRun(false);

        }
        #endregion

    }
}
