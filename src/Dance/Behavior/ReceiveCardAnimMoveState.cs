/*
 * Makes a character follow a target transform while the card's receive-move animation plays. On
 * entry it copies the target's rotation and turns off the NavMeshAgent, and every LateUpdate then
 * snaps position and rotation onto TargetTrans. TargetTrans must be set before Enter, which reads
 * it immediately.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Dance.Behavior
{
    public class ReceiveCardAnimMoveState : CharacterCardAnimState
    {
        public Transform TargetTrans;
        public Transform ownerTrans;

        public ReceiveCardAnimMoveState() : base(eCharState.ReceiveCardAnimMove)
        {

        }

        protected override string AnimName => Card.AnimName_ReceiveMove;

        public override void Enter()
        {
            base.Enter();
            ownerTrans = PlayerCtrl.gameObject.transform;
            ownerTrans.rotation = TargetTrans.rotation;

            NavMeshAgent agent = PlayerCtrl.gameObject.GetComponent<NavMeshAgent>();
            if (agent != null) agent.enabled = false;
        }

        public override void LateUpdate()
        {
            // ownerTrans is null until the first Enter, so before then this does nothing.
            if (ownerTrans != null)
            {
                ownerTrans.SetPositionAndRotation(TargetTrans.position, TargetTrans.rotation);
            }
        }
    }
}
