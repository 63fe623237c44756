/*
 * Plays the card's receive-begin animation for a character and loads the passive card item when
 * the card config names one. When the clip nears its end, control moves on: one-shot cards go back
 * to idle, and looping cards go to the receive-idle state. On exit, one-shot cards clear the
 * controller's playing card and partner and destroy the loaded item. Looping cards leave all three
 * in place for the idle state that follows.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class ReceiveCardAnimBeginState : CharacterCardAnimState
    {
        private float endTime;
        private float fadeLength=0.2f;
        public ReceiveCardAnimBeginState() : base(eCharState.ReceiveCardAnimBegin)
        {

        }

        protected override string AnimName => Card.AnimName_ReceiveBegin;

        public override void Enter()
        {
            base.Enter();
            // The switch fires fadeLength before the clip ends, so a 1.5 s clip hands over 1.3 s
            // after Enter.
            endTime = Time.time + AnimState.length-fadeLength;
            if (!string.IsNullOrEmpty(Card.CardConfig.f_load_item_passive))
            {
                PlayerCtrl.LoadCardAnimationItem(Card.cardItemAsset2.Prefab, Card.cardItemAsset2.Name);
            }
        }
        public override void Update()
        {
            base.Update();
            // If AnimState is null, no transition happens here and the state stays until something
            // else changes it.
            if (AnimState != null)
            {
                if (Time.time >= endTime)
                {
                    if (Card.AnimType == eCardAnimType.Once)
                    {
                       
                        //自动退出到IldeState状态
                        IdleState idleState = CharacterStateFactory.GetIdleState();
                        PlayerCtrl.stateController.ChangeState(idleState);
                    }
                    else
                    {
                        //开始动画循环
                        ReceiveCardAnimIdleState receiveCardAnimIdleState = CharacterStateFactory.GetReceiveCardAnimIdleState(Card);
                        PlayerCtrl.stateController.ChangeState(receiveCardAnimIdleState);
                    }
                }
            }
        }
        public override void Exit()
        {
            base.Exit();
            // Only one-shot cards end the performance here; for looping cards the card, partner
            // and item must survive into the idle state.
            if (Card.AnimType == eCardAnimType.Once)
            {
                //播放结束
                PlayerCtrl.PlayingCard = null;
                PlayerCtrl.PlayingCardPartner = null;
                if (!string.IsNullOrEmpty(Card.CardConfig.f_load_item_passive))
                {
                    PlayerCtrl.DestroyCardAnimationItem();
                }
            }
        }
    }
}
