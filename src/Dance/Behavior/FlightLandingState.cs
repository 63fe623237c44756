/*
 * Moves a flying player in a straight line to landingPos at fly_speed units per second while the
 * "down_idle_fly" clip plays. On arrival it clears IsInFlight, switches to idle and plays
 * "down_fly" once.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class FlightLandingState : CharacterState
    {
        AnimationState landingAnim;
        public float fly_speed = 6.0f;
        public uint roleID;
        public Vector3 landingPos;
        public FlightLandingState() :
            base(eCharState.FlightLanding)
        {

        }

        public override void Enter()
        {
            base.Enter();
            PlayerCtrl.PrepareAnim("down_idle_fly", () =>
            {
                if (IsEnter)
                {
                    landingAnim = PlayerCtrl.CharacterCrossAnim("down_idle_fly");
                }
            });
            //播放降落动画
        }

        public override void Update()
        {
            // Update does not call base.Update. At 6 units/s and 60 frames per second each step is
            // 0.1 units, which matches the arrival distance.
            if (Vector3.Distance(landingPos, PlayerCtrl.transform.position) > 0.1f)
            {
                PlayerCtrl.transform.position = Vector3.MoveTowards(PlayerCtrl.transform.position, landingPos, fly_speed * Time.deltaTime);
            }
            else
            {
                PlayerCtrl.IsInFlight = false;
                PlayerCtrl.ChangeIdleState();
                PlayerCtrl.PlayOnceAnim("down_fly");
                if (roleID != 0)
                {
                    Common.Messenger.Messenger<uint>.Broadcast("OnPlayerLandingOver", roleID);
                    // Zeroing roleID means "OnPlayerLandingOver" is sent only once, even if Update
                    // runs again after arrival.
                    roleID = 0;
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            landingAnim = null;
        }
    }
}
