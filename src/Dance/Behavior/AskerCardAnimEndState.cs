/*
 * Plays the asker's closing card clip and, once it has nearly run out, either returns the
 * character to idle or walks it away. Enter fixes the end time and Update polls it. Exit then
 * clears the card links and the prop.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class AskerCardAnimEndState : CharacterCardAnimState
    {
        private float endTime;
        private float fadeLength = 0.2f;


        public AskerCardAnimEndState() : base(eCharState.AskerCardAnimEnd)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // Only when the clip played. Finishes 0.2 s early to leave room for the crossfade.
            if (null != AnimState)
                endTime = Time.time + AnimState.length - fadeLength;
        }

        public override void Update()
        {
            base.Update();

            if (null != AnimState && Time.time >= endTime)
            {
                // Child and baby cards, and characters in a hot spring, stay in place; every other
                // card steps 0.8 units to the character's left.
                if (Card.CardType == eAnimationCardType.Child || Card.CardType == eAnimationCardType.Baby
                                                              || PlayerCtrl.IsInHotSpring)
                {
                    var newState = CharacterStateFactory.GetIdleState();
                    PlayerCtrl.stateController.ChangeState(newState);
                }
                else
                {
                    var newState = CharacterStateFactory.GetWalkState(
                        PlayerCtrl.gameObject.transform.position - PlayerCtrl.gameObject.transform.right * 0.8f);
                    PlayerCtrl.stateController.ChangeState(newState);
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            // These links are cleared for every anim type here, whereas the begin state clears
            // them only for one-shot cards.
            PlayerCtrl.PlayingCard = null;
            PlayerCtrl.PlayingCardPartner = null;
            PlayerCtrl.PlayingCardBaby = null;
            if(!string.IsNullOrEmpty(this.Card.CardConfig.f_load_item))
                PlayerCtrl.DestroyCardAnimationItem();
        }

        protected override string AnimName => Card.AnimName_AskerEnd;
    }
}
