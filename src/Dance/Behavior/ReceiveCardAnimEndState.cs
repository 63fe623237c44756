/*
 * Plays the card's receive-end animation and returns the character to idle about 0.2 s before the
 * clip finishes. Its exit always ends the performance by clearing the controller's playing card
 * and partner. It also destroys the card item when the config names a passive item.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class ReceiveCardAnimEndState : CharacterCardAnimState
    {
        private float endTime;
        private float fadeLength = 0.2f;
        public ReceiveCardAnimEndState() : base(eCharState.ReceiveCardAnimEnd)
        {

        }

        protected override string AnimName => Card.AnimName_ReceiveEnd;

        public override void Enter()
        {
            base.Enter();
            // With a 2.0 s clip, Update switches to idle once 1.8 s have passed since Enter.
            endTime = Time.time + AnimState.length - fadeLength;
        }
        public override void Update()
        {
            base.Update();
            if (AnimState != null)
            {
                if (Time.time >= endTime)
                {
                    IdleState idleState = CharacterStateFactory.GetIdleState();
                    PlayerCtrl.stateController.ChangeState(idleState);
                }
            }
        }
        public override void Exit()
        {
            base.Exit();
            //播放结束
            PlayerCtrl.PlayingCard = null;
            PlayerCtrl.PlayingCardPartner = null;
            // This is the same config check the begin states use before loading, so it pairs with
            // that load.
            if (!string.IsNullOrEmpty(Card.CardConfig.f_load_item_passive))
            {
                PlayerCtrl.DestroyCardAnimationItem();
            }
        }
    }
}
