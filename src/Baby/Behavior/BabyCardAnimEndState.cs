/*
 * Plays the closing segment of a card animation. Enter sets the end time 0.2 seconds before the
 * clip ends, and for card 5037 loads the "_jieshu" item. At that time Update snaps the baby to its
 * bone position, restores the ride state and moves to the follow state or to Idle. Exit unloads
 * any passive item.
 */
using UnityEngine;

namespace Baby.Behavior
{
    public sealed class BabyCardAnimEndState : BabyCardAnimState
    {
        private float endTime;
        private float fadeLength = 0.2f;

        public BabyCardAnimEndState() : base(eBabyState.CardEnd)
        {

        }
        public override void Enter()
        {
            base.Enter();
            endTime = Time.time + AnimState.length - fadeLength;
            if (Card.CardID == 5037 && !string.IsNullOrEmpty(Card.CardConfig.f_load_item_passive))
            {
                BabyMode.LoadCardAnimationItem(Card.CardConfig.f_load_item_passive + "_jieshu", null);
            }
        }

        public override void Update()
        {
            base.Update();

            if (AnimState != null)
            {
                if (Time.time >= endTime)
                {
                    // The position is reset from the bones before the ride state changes, so the
                    // baby stays where the animation left it.
                    BabyMode.ResetPosByBonePos();
                    BabyMode.ChangeRideState(true);
                    if (BabyMode.IsFollowState)
                    {
                        BabyMode.ResetFollowState();
                    }
                    else
                    {
                        BabyIdleState idleState = BabyStateFactory.GetIdleState();
                        BabyMode.StateController.ChangeState(idleState);
                    }
                }
            }
        }

        public override void Exit()
        {
            base.Exit();

            if (!string.IsNullOrEmpty(Card.CardConfig.f_load_item_passive))
            {
                BabyMode.DestroyCardAnimationItem();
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
                        return Card.AnimName_ReceiveEnd + "_gai";
                    }
                }
                return Card.AnimName_ReceiveEnd;
            }
        }
    }
}
