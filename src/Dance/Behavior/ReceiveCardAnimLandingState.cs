/*
 * Moves a character in a straight line to landingPos at 6 units per second while a fixed landing
 * clip plays, with the NavMeshAgent switched off so only this state positions it. Landing
 * completes when the character is within 0.1 units of the target or when the state exits,
 * whichever comes first. DoStop does its work once per entry: it ends flight, stops the card
 * animation, broadcasts the landing message for a non-zero roleID and clears the playing card and
 * partner.
 */
using UnityEngine;
using UnityEngine.AI;


namespace Dance.Behavior
{
    public class ReceiveCardAnimLandingState: CharacterCardAnimState
    {
        public Vector3 landingPos;
        public uint roleID;

        /// <summary>
        /// 落地速度
        /// </summary>
        private float landingSpeed = 6f;
        /// <summary>
        /// 是否已经落地
        /// </summary>
        private bool isStop = false;

        public ReceiveCardAnimLandingState() : base(eCharState.ReceiveCardAnimLanding)
        {

        }

		public override void Enter()
		{
			base.Enter();
            // Reset on each entry; without it, a later entry on the same instance would skip
            // DoStop's work.
            isStop = false;

            NavMeshAgent agent = PlayerCtrl.gameObject.GetComponent<NavMeshAgent>();
            if (agent != null)
            {
                agent.enabled = false;
            }
        }

		public override void Update()
		{
            float distance = Vector3.Distance(landingPos, PlayerCtrl.transform.position);
            if (distance > 0.1f)
            {
                // MoveTowards never overshoots; at 60 fps each step is 0.1 units, so from 1 unit
                // away the target is reached in about 10 frames.
                PlayerCtrl.transform.position = Vector3.MoveTowards(PlayerCtrl.transform.position, landingPos, landingSpeed * Time.deltaTime);
            }
            else
            {
                DoStop();
            }

        }

		public override void Exit()
		{
            base.Exit();
            // Finishes the landing even if the state is left before arrival; isStop keeps the work
            // from running twice.
            DoStop();
        }


        private void DoStop()
        {
            if (!isStop)
            {
                isStop = true;
                PlayerCtrl.IsInFlight = false;
                PlayerCtrl.StopCardAnimation();
                if (roleID != 0)
                {
                    // roleID is cleared before the broadcast, so each assigned roleID is announced
                    // at most once.
                    uint _roleID = roleID;
                    roleID = 0;
                    Common.Messenger.Messenger<uint>.Broadcast("OnPlayCardAnimLandingOver", _roleID);
                }
                PlayerCtrl.PlayingCard = null;
                PlayerCtrl.PlayingCardPartner = null;
            }
        }
        protected override string AnimName => "flight_jieshu2_02";
    }
}
