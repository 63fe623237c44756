/*
 * Brings a character down to landingPos at fly_speed units per second while its vehicle follows.
 * LateUpdate copies the character's position and rotation onto the vehicle's costume object each
 * frame. On arriving within 0.1 units, Update clears IsInFlight, stops the vehicle and, if roleID
 * is non-zero, broadcasts OnPlayerLandingOver with it.
 */
using Common;
using Common.Messenger;
using UnityEngine;
using NewPlayer;

namespace Dance.Behavior
{
    public class VehicleLandingState : CharacterState
    {
        public PlayerVehicle Vehicle;

        public uint roleID;

        public Vector3 landingPos;

        private Transform vehicleTrans = null;

        public float fly_speed = 6f; //飞行速度

        public VehicleLandingState() : base(eCharState.VehicleLanding)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // Vehicle must be set before Enter, because its costume object is read here.
            vehicleTrans = Vehicle.CostumeObj.transform;
        }


        public override void Update()
        {
            if (Vector3.Distance(landingPos, PlayerCtrl.transform.position) > 0.1f)
            {
                // MoveTowards does not overshoot; at 6 units per second and 60 fps, each step is
                // 0.1 units.
                PlayerCtrl.transform.position = Vector3.MoveTowards(PlayerCtrl.transform.position, landingPos, fly_speed * Time.deltaTime);
            }
            else
            {
                PlayerCtrl.IsInFlight = false;

                Vehicle.Stop();
                if (roleID != 0)
                {
                    Messenger<uint>.Broadcast("OnPlayerLandingOver", roleID);
                    // Zeroing roleID stops the broadcast from repeating on later Updates spent at
                    // the target.
                    roleID = 0;
                }

            }
        }

        public override void LateUpdate()
        {
            if (vehicleTrans != null)
            {
                vehicleTrans.SetPositionAndRotation(PlayerCtrl.transform.position, PlayerCtrl.transform.rotation);
            }
        }

        public override void Exit()
        {
            base.Exit();
            // Both references are dropped, so Vehicle must be assigned again before the state is
            // reused.
            vehicleTrans = null;
            Vehicle = null;
        }
    }
}
