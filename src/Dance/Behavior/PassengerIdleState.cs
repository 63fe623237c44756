/*
 * Keeps a passenger posed on a vehicle. It plays the vehicle-specific passenger idle clip, aligns
 * its time once with the vehicle's idle clip, and copies the vehicle costume's transform onto the
 * character every LateUpdate. Exit clears the sync flag so the next Enter aligns again.
 */
using ClientData;
using NewPlayer;
using UnityEngine;

namespace Dance.Behavior
{
    public class PassengerIdleState : CharacterState
    {
        public PlayerVehicle Vehicle;

        private AnimationState mPlayerIdleState;

        private bool isPlayIdle = false;
         
        private string idle_anim = string.Empty;

        public PassengerIdleState() : base(eCharState.PassengerIdle)
        {

        }


        public override void Enter()
        {
            base.Enter();
            idle_anim = getIdleAnim();

            PlayerCtrl.PrepareAnim(idle_anim, () =>
            {
                if (IsEnter)
                { 
                    mPlayerIdleState = PlayerCtrl.CharacterCrossAnim(idle_anim);
                }
            });
        
        }

        public override void Update()
        {
            // Aligns only once, after the player clip has loaded and the vehicle reports its idle
            // state.
            if (!isPlayIdle && mPlayerIdleState != null && Vehicle.GetIdleAnimState() != null)
            {
                isPlayIdle = true; 
                mPlayerIdleState.time = Vehicle.GetIdleAnimState().time;               
            }            
        }

        public override void LateUpdate()
        {
            // Copies position and rotation from the costume object, so the passenger follows the
            // vehicle.
            if (PlayerCtrl.transform != null && Vehicle.CostumeObj != null)
            {
                PlayerCtrl.transform.SetPositionAndRotation(Vehicle.CostumeObj.transform.position, Vehicle.CostumeObj.transform.rotation);
            }
        }

        private string getIdleAnim()
        {
            // For ItemID 5 the clip is "ride_5_daiji_02".
            string _pose = "ride_" + Vehicle.ItemID.ToString() + "_daiji_02";
            return _pose;
        }

        public override void Exit()
        {
            base.Exit();

            isPlayIdle = false;

            mPlayerIdleState = null;
        }
    }
}
