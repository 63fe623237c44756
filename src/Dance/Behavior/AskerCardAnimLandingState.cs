/*
 * Moves the character down to landingPos at a fixed speed while a fixed landing clip plays, then
 * ends the flight one time. DoStop runs on arrival or on Exit and is guarded by isStop. It reports
 * completion through a messenger broadcast that carries the stored roleID.
 */
using Common.Messenger;
using UnityEngine;

namespace Dance.Behavior
{
    public class AskerCardAnimLandingState : CharacterCardAnimState
    {
        /// <summary>
        /// Id to report when the landing ends; zero means no broadcast.
        /// </summary>
        public uint roleID;
        public Vector3 landingPos;
        private bool isStop;
        private float landingSpeed = 6.0f;

        public AskerCardAnimLandingState() : base(eCharState.AskerCardAnimLanding)
        {
        }

        public override void Enter()
        {
            base.Enter();
            isStop = false;
        }

        public override void Update()
        {
            base.Update();
            // Arrival tolerance is 0.1 units; at 6 units/s and 60 fps each frame moves the
            // character 0.1 units.
            if (Vector3.Distance(landingPos, PlayerCtrl.transform.position) > 0.1f)
            {
                PlayerCtrl.transform.position =
                    Vector3.MoveTowards(PlayerCtrl.transform.position, landingPos, landingSpeed * Time.deltaTime);
            }
            else
            {
                DoStop();
            }
        }

        public override void Exit()
        {
            base.Exit();
            // Handles leaving the state before arrival; isStop makes this call a no-op if Update
            // already stopped.
            DoStop();
        }

        private void DoStop()
        {
            if (isStop == false)
            {
                isStop = true;
                PlayerCtrl.IsInFlight = false;
                PlayerCtrl.StopCardAnimation();
                if (roleID != 0)
                {
                    // roleID is zeroed before broadcasting, so each id is reported at most once.
                    var roleid = roleID;
                    roleID = 0;
                    Messenger<uint>.Broadcast("OnPlayCardAnimLandingOver", roleid);
                }

                PlayerCtrl.PlayingCard = null;
                PlayerCtrl.PlayingCardPartner = null;
            }
        }

        protected override string AnimName => "flight_jieshu2_01";
    }
}
