/*
 * Plays a card's move clip while pinning the baby to a target transform. TargetTrans must be set
 * before Enter, which copies its rotation at once.
 */
using UnityEngine;

namespace Baby.Behavior
{
    public class BabyCardAnimMoveState : BabyCardAnimState
    {
        public Transform TargetTrans;

        public Transform ownerTrans;

        public BabyCardAnimMoveState() : base(eBabyState.CardMove)
        {

        }
        public override void Enter()
        {
            base.Enter();
            ownerTrans = BabyMode.transform;
            ownerTrans.rotation = TargetTrans.rotation;
        }

        /// <summary>
        /// Runs after animation each frame, so the target's position and rotation override any
        /// movement the clip applies.
        /// </summary>
        public override void LateUpdate()
        {
            if (ownerTrans != null)
            {
                ownerTrans.SetPositionAndRotation(TargetTrans.position, TargetTrans.rotation);
            }
        }

        protected override string AnimName
        {
            get
            {
                if (Card.CardConfig.f_OtherAction == 1)
                {
                    if (BabyMode.PlayingCardSexType == ClientData.Sex_Type.Sex_Female)
                    {
                        return Card.AnimName_ReceiveMove + "_gai";
                    }
                }
                return Card.AnimName_ReceiveMove;
            }
        }
    }
}
