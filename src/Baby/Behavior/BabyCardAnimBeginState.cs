/*
 * Plays the first segment of a card animation on a baby and decides where to go when it ends.
 * Enter records when to leave, 0.2 seconds before the clip ends, and loads the passive item.
 * Update then switches to Idle, to the follow state or to the card's idle state. Exit unloads the
 * item only for single-segment cards, so multi-segment cards keep it through their later states.
 */
using System.Collections;
using UnityEngine;

namespace Baby.Behavior
{
    public sealed class BabyCardAnimBeginState : BabyCardAnimState
    {
        private float endTime;
        private float fadeLength = 0.2f;

        public BabyCardAnimBeginState() : base(eBabyState.CardBegin)
        {

        }
        public override void Enter()
        {
            base.Enter();
            // For example, a 1.5 second clip entered at time 10 gives an end time of 11.3, which
            // leaves the last 0.2 seconds for the next state to blend.
            endTime = Time.time + AnimState.length - fadeLength;

            if (!string.IsNullOrEmpty(Card.CardConfig.f_load_item_passive))
            {
                if(Card.CardID == 5037)//泡泡机加载问题特殊处理一下
                {
                    // Card 5037 loads the "_qishi" variant of the item and returns, skipping the
                    // plain item.
                    BabyMode.LoadCardAnimationItem(Card.CardConfig.f_load_item_passive + "_qishi", null);
                    return;
                }
                BabyMode.LoadCardAnimationItem(Card.CardConfig.f_load_item_passive, null);
            }
        }

        public override void Update()
        {
            base.Update();

            if (AnimState != null)
            {
                if (Time.time >= endTime)
                {
                    if (Card.AnimType == Dance.eCardAnimType.Once)//如果是单次动画，则从骑乘状态切换回Idle状态
                    {
                        if (Card.IsDoubleAnim)
                        {
                            // Double-animation cards snap the baby's position to its bone position
                            // before leaving the ride state.
                            BabyMode.ResetPosByBonePos();
                        }
                        BabyMode.ChangeRideState(true);
                        if (BabyMode.IsFollowState)//如果是跟随状态则重置跟随动画
                        {
                            BabyMode.ResetFollowState();
                        }
                        else
                        {
                            // For cards 5038 and 5039, the large endTime stops this branch from
                            // firing again. Exit then runs, and Again calls Enter one second
                            // later, which replays the animation and resets endTime, so these
                            // cards repeat instead of going to Idle.
                            if(Card.CardID == 5039 || Card.CardID == 5038)
                            {
                                endTime = 1000000;
                                Exit();
                                Modules.UI.UICoroutine.uiCoroutine.StartCoroutine(Again());
                                return;
                            }
                            BabyIdleState idleState = BabyStateFactory.GetIdleState();
                            BabyMode.StateController.ChangeState(idleState);
                        }
                    }
                    else//如果为twice动画则切换为二段Idle动画状态
                    {
                        BabyCardAnimIdleState idle = BabyStateFactory.GetBabyCardIdleState(Card);
                        BabyMode.StateController.ChangeState(idle);
                    }
                }
            }
        }

        IEnumerator Again()
        {
            yield return new WaitForSeconds(1);
            Enter();
        }

        /// <summary>
        /// Multi-segment cards keep the loaded item here; BabyCardAnimEndState's Exit unloads it.
        /// </summary>
        public override void Exit()
        {
            base.Exit();
            if (Card.AnimType == Dance.eCardAnimType.Once && !string.IsNullOrEmpty(Card.CardConfig.f_load_item_passive))//第一段动作执行完且播放的是单次动画，则需要卸载掉加载的特效预制体
            {
                BabyMode.DestroyCardAnimationItem();
            }

        }

        protected override string AnimName
        {
            get
            {
                // Female-only variant: when f_OtherAction is 1 and the playing sex is female, the
                // clip name gets the "_gai" suffix. The other card states follow the same rule.
                if (Card.CardConfig.f_OtherAction == 1)
                {
                    if (BabyMode.PlayingCardSexType == ClientData.Sex_Type.Sex_Female)
                    {
                        return Card.AnimName_ReceiveBegin + "_gai";
                    }
                }
                return Card.AnimName_ReceiveBegin;
            }
        }
    }
}
