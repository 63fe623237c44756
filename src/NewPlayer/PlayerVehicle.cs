/*
 * Manages a rideable vehicle costume. It loads the model and places the instance beside the owner
 * under the same parent. It moves the owner and an optional passenger through ride and passenger
 * states built by the Dance.Behavior state factory. MoveTo and Stop switch both riders between
 * moving and idle, while the Play and Get animation methods drive the vehicle's Animation
 * component and restart its DelayEnable effects. Optional put-on and move sounds come from a
 * VehicleEffectAudio component added to the instance. PutOff returns the owner and passenger to
 * idle before dropping references, and Destroy also frees the loaded asset.
 */
using UnityEngine;
using ClientData;
using Common;
using NewPlayer;
using Dance;
using Dance.Behavior;

namespace NewPlayer
{
    public class PlayerVehicle : PlayerCostumeBase
    {
        private ModelAssetItem itemAsset;
        public bool NeedPutOn { get; private set; }

        private Animation itemAnim;
        /// <summary>
        /// DelayEnable children of the instance, restarted when a move or idle animation begins.
        /// </summary>
        private DelayEnable[] effectObj;

        /// <summary>
        /// The rider other than the owner; null means nobody is aboard, as HasPassenger reports.
        /// </summary>
        public Player passenger;

        public const string anim_move = "move";
        public const string anim_idle = "idle";
        public const string anim_take = "Take 001";
        private VehicleEffectAudio effectAudio;
        public PlayerVehicle(uint _itemID, Sex_Type _sexType) : base(_itemID, _sexType)
        {
            CostumeType = eCostumeType.Vehicle;
        }



        protected override void Load()
        {
            // A repeat call re-fires the callback at once if loading is done; while still loading
            // it waits for the first load's callback.
            if (itemAsset == null)
            {
                itemAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Equip, equipConfig.f_Model);
                itemAsset.Load(loadComplete);
            }
            else
            {
                if (IsLoadComplete)
                    loadComplete();
            }
        }

        private void loadComplete()
        {
            IsLoadComplete = true;
            if (loadCallback != null)
                loadCallback();
        }

        public override void PutOn(ICharacterCostumeFun player)
        {
            // Nothing happens until Load has created the asset item. A PutOn made while loading is
            // still running sets the owner but leaves CostumeObj null.
            if (itemAsset != null)
            {
                if (!IsPutOn)
                    this.owner = player;

                if (CostumeObj == null)
                {
                    if (IsLoadComplete)
                        CreateModel();
                }

                // Enters ride idle unless the owner is already riding idle or moving, so a repeat
                // PutOn does not interrupt a ride.
                if (player.stateController.CurrState.State != eCharState.RideIdle && player.stateController.CurrState.State != eCharState.RideMove)
                {
                    RideIdleState state = CharacterStateFactory.GetRideIdleState(this);
                    player.stateController.ChangeState(state);
                }
            }
        }

        public override void PutOff()
        {
            if (IsPutOn)
            {
                if (CostumeObj != null)
                {
                    GameObject.Destroy(CostumeObj);
                    CostumeObj = null;
                }
                IdleState idleState = CharacterStateFactory.GetIdleState();
                owner.stateController.ChangeState(idleState);
                owner = null;
                // owner is already null at this point, so PassengerDown only returns the passenger
                // to idle and skips its ride-idle branch.
                PassengerDown();
            }
            // Clearing the Animation makes the Play and Get animation methods return null.
            // Emptying the effect array makes their effect loops do nothing instead of touching
            // destroyed objects.
            itemAnim = null;
            effectObj = new DelayEnable[0];
        }

        public override void Destroy()
        {
            PutOff();
            if (itemAsset != null)
            {
                itemAsset.Destroy();
                itemAsset = null;
            }
        }

        public void CreateModel()
        {
            // No instance is made while the asset or its prefab is missing.
            if (itemAsset == null || itemAsset.Prefab == null)
                return;

            CostumeObj = GameObject.Instantiate(itemAsset.Prefab) as GameObject;

            // Takes the config model name instead of keeping Unity's clone suffix.
            CostumeObj.name = equipConfig.f_Model;
            itemAnim = CostumeObj.GetComponent<Animation>();
            // Stopped so nothing plays until a ride state calls PlayIdleAnim or PlayMoveAnim.
            itemAnim.Stop();
            effectObj = CostumeObj.transform.GetComponentsInChildren<DelayEnable>();

            if (owner != null)
            {
                // Copies the owner's layer only when it is not Default and differs from the
                // instance's layer; otherwise the Character layer is used.
                if (owner.gameObject.layer != (int)CameraLayer.Default && owner.gameObject.layer != CostumeObj.gameObject.layer)
                {
                    CommonFunc.SetLayer(CostumeObj, owner.gameObject.layer);
                }
                else
                {
                    CommonFunc.SetLayer(CostumeObj, (int)CameraLayer.Character);
                }

                SkinnedMeshRenderer[] renders = CostumeObj.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < renders.Length; i++)
                {
                    renders[i].receiveShadows = false;
                    renders[i].updateWhenOffscreen = true;
                }
                // Sharing the owner's parent and local transform puts the vehicle exactly where
                // the owner stands; ResetPos repeats this copy later.
                CostumeObj.transform.parent = owner.transform.parent;
                CostumeObj.transform.localScale = owner.transform.localScale;
                CostumeObj.transform.localRotation = owner.transform.localRotation;
                CostumeObj.transform.localPosition = owner.transform.localPosition;

                if (owner.IsPlayVehicleEffect)
                {
                    this.InitEffectSound();
                    this.PlayPutonEffectSound();
                }
            }
        }

        public void ResetPos()
        {
            if (IsPutOn && CostumeObj != null)
            {
                CostumeObj.transform.localScale = owner.transform.localScale;
                CostumeObj.transform.localRotation = owner.transform.localRotation;
                CostumeObj.transform.localPosition = owner.transform.localPosition;
            }
        }

        // 车子对应的方法
        public bool HasPassenger
        {
            get { return passenger != null; }
        }
        // 上车
        public void PassengerOn(Player _passenger)
        {
            passenger = _passenger;
            Dance.Behavior.PassengerIdleState state = Dance.Behavior.CharacterStateFactory.GetPassengerIdleState(this);
            passenger.stateController.ChangeState(state);

            // When f_RidePosition is 1, the owner re-enters a fresh ride idle state after the
            // passenger boards.
            if (EquipConfig.f_RidePosition == 1)
            {
                RideIdleState idle = CharacterStateFactory.GetRideIdleState(this);
                this.owner.stateController.ChangeState(idle);
            }
        }
        // 下车
        public void PassengerDown()
        {
            if (passenger != null)
            {
                Dance.Behavior.IdleState state = Dance.Behavior.CharacterStateFactory.GetIdleState();
                passenger.stateController.ChangeState(state);
                passenger = null;
            }
            // Runs even when nobody was aboard. With f_RidePosition 1 and an owner present, the
            // owner goes back into a fresh ride idle state.
            if (EquipConfig.f_RidePosition == 1 && owner != null)
            {
                Dance.Behavior.RideIdleState state = Dance.Behavior.CharacterStateFactory.GetRideIdleState(this);
                this.owner.stateController.ChangeState(state);
            }
        }

        public void MoveTo(Vector3 pos)
        {
            if (!IsPutOn)
                return;

            // An existing RideMove state is retargeted rather than replaced, and only this branch
            // starts the move sound.
            if (owner.stateController.CurrState.State == eCharState.RideMove)
            {
                this.PlayVehicleMoveEffectSound();
                (owner.stateController.CurrState as Dance.Behavior.RideMoveState).ResetTargetPos(pos);
            }
            else
            {
                Dance.Behavior.RideMoveState state = Dance.Behavior.CharacterStateFactory.GetRideMoveState(this, pos);
                owner.stateController.ChangeState(state);
            }

            if (passenger != null)
            {
                // The passenger gets a move state following the owner's transform only when it is
                // not already moving. Repeated MoveTo calls therefore keep its current state.
                if (passenger.stateController.CurrState.State != eCharState.PassengerMove)
                {
                    Dance.Behavior.PassengerMoveState p = Dance.Behavior.CharacterStateFactory.GetPassengerMoveState(this, owner.transform, pos);
                    passenger.stateController.ChangeState(p);
                }
            }
        }

        public void Stop()
        {
            if (!IsPutOn)
                return;

            this.StopVehicleMoveEffectSound();
            RideIdleState state = CharacterStateFactory.GetRideIdleState(this);
            owner.stateController.ChangeState(state);

            if (passenger != null)
            {
                PassengerIdleState p = CharacterStateFactory.GetPassengerIdleState(this);
                passenger.stateController.ChangeState(p);
            }
        }

        public AnimationState PlayIdleAnim()
        {
            if (itemAnim != null)
            {
                // Effects restart only when idle is not already playing, so repeated calls while
                // idling do not retrigger them.
                if (!itemAnim.IsPlaying(anim_idle))
                {
                    for (int i = 0, max = this.effectObj.Length; i < max; i++)
                    {
                        // Toggling off then on restarts each DelayEnable object.
                        this.effectObj[i].gameObject.SetActive(false);
                        this.effectObj[i].gameObject.SetActive(true);
                    }
                }
                itemAnim.CrossFade(anim_idle);
                return itemAnim[anim_idle];
            }
            return null;
        }

        public AnimationState PlayMoveAnim()
        {
            if (itemAnim != null)
            {
                // A vehicle without a move clip falls back to the idle animation and its effect
                // handling.
                if (itemAnim[anim_move] == null)
                    return PlayIdleAnim();

                // Unlike PlayIdleAnim, every call here restarts the effects.
                for (int i = 0, max = this.effectObj.Length; i < max; i++)
                {
                    this.effectObj[i].gameObject.SetActive(false);
                    this.effectObj[i].gameObject.SetActive(true);
                }

                itemAnim.CrossFade(anim_move);
                return itemAnim[anim_move];
            }
            return null;
        }

        public AnimationState GetIdleAnimState()
        {
            if (itemAnim != null)
            {
                return itemAnim[anim_idle];
            }
            return null;
        }

        public AnimationState GetMoveAnimState()
        {
            if (itemAnim != null)
            {
                // Same fallback as PlayMoveAnim: the idle state is returned when no move clip
                // exists.
                if (itemAnim[anim_move] == null)
                    return itemAnim[anim_idle];
                else
                    return itemAnim[anim_move];
            }
            return null;
        }

        public void InitEffectSound()
        {
            // Adds the audio component at most once per instance, and only when the config names a
            // put-on or move sound.
            if (this.effectAudio == null && this.CostumeObj != null && this.EquipConfig != null)
            {
                if (!string.IsNullOrEmpty(this.EquipConfig.f_PutonEffAudio)
                    || !string.IsNullOrEmpty(this.EquipConfig.f_MoveEffAudio))
                {
                    this.effectAudio = this.CostumeObj.AddComponent<VehicleEffectAudio>();
                    this.effectAudio.Init(this.EquipConfig);
                }
            }
        }

        /// <summary>
        /// 放上坐骑，播放特效声音
        /// </summary>
        private void PlayPutonEffectSound()
        {
            // Unity's object-to-bool conversion is false for a missing or destroyed component, so
            // without configured sounds this does nothing.
            if (this.effectAudio)
            {
                this.effectAudio.PlayPutonEffectAudio();
            }
        }

        /// <summary>
        /// 开始坐骑移动
        /// </summary>
        private void PlayVehicleMoveEffectSound()
        {
            if (this.effectAudio)
            {
                this.effectAudio.PlayMoveEffectAudio();
            }
        }

        /// <summary>
        /// 结束坐骑移动
        /// </summary>
        private void StopVehicleMoveEffectSound()
        {
            if (this.effectAudio)
            {
                this.effectAudio.StopMoveEffectAudio();
            }
        }
    }
}
