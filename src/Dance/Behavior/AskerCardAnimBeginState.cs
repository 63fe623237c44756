/*
 * Plays the asker's opening card clip, loads the card's prop when the config names one, and when
 * the clip is nearly done picks the next state from the card's settings. Enter sets the finish
 * time. Update polls that time each frame and hands control to a walk, idle or asker-idle state,
 * or to the back callback. Exit releases the card links and prop held on PlayerCtrl for one-shot
 * cards.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class AskerCardAnimBeginState : CharacterCardAnimState
    {
        /// <summary>
        /// Time.time at which the clip counts as finished; it is only set when base.Enter produced
        /// an AnimState.
        /// </summary>
        private float endTime;

        /// <summary>
        /// Optional hand-off used instead of walking away for a one-shot double card; it is cleared
        /// after its single call so it cannot fire twice.
        /// </summary>
        public System.Action back;
        private float fadeLength = 0.2f;


        public AskerCardAnimBeginState() : base(eCharState.AskerCardAnimBegin)
        {
        }

        public override void Enter()
        {
            base.Enter();
            if (AnimState != null)
            {
                // Ends fadeLength early so the next state's crossfade overlaps the clip's tail;
                // e.g. a 2.0 s clip entered at t=10 finishes at 11.8.
                endTime = Time.time + AnimState.length - fadeLength;
                if(!string.IsNullOrEmpty(Card.CardConfig.f_load_item))
                    PlayerCtrl.LoadCardAnimationItem(this.Card.cardItemAsset1.Prefab, this.Card.cardItemAsset1.Name);
            }
        }

        public override void Update()
        {
            base.Update();
            if (null != AnimState && Time.time >= endTime)
            {
                if (Card.AnimType == eCardAnimType.Once)
                {
                    if (Card.IsDoubleAnim && Card.CardType != eAnimationCardType.Baby &&
                        Card.CardType != eAnimationCardType.Child)
                    {
                        if (back == null)
                        {
                            // Steps the character 0.8 units to its own left (minus
                            // transform.right).
                            var newState =
                                CharacterStateFactory.GetWalkState(PlayerCtrl.transform.position -
                                                                   PlayerCtrl.transform.right * 0.8f);
                            PlayerCtrl.stateController.ChangeState(newState);
                        }
                        else
                        {
                            this.back.Invoke();
                            this.back = null;
                        }
                    }
                    else
                    {
                        var newState = CharacterStateFactory.GetIdleState();
                        PlayerCtrl.stateController.ChangeState(newState);
                    }
                }
                else
                {
                    // Looping cards go on to the asker idle loop for the same card instead of
                    // leaving card play.
                    var newState = CharacterStateFactory.GetAskerCardAnimIdleState(Card);
                    PlayerCtrl.stateController.ChangeState(newState);
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            // Looping cards keep PlayingCard, partner and baby links for the states that follow;
            // only one-shot cards tear them down here.
            if (Card.AnimType == eCardAnimType.Once)
            {
                if (Card.CardType == eAnimationCardType.LoversAnim)
                {
                    if (null != PlayerCtrl)
                    {
                        PlayerCtrl.ResetModelScale();
                    }

                    if (null != PlayerCtrl.PlayingCardPartner)
                    {
                        PlayerCtrl.PlayingCardPartner.ResetModelScale();
                    }
                }

                PlayerCtrl.PlayingCard = null;
                PlayerCtrl.PlayingCardPartner = null;
                PlayerCtrl.PlayingCardBaby = null;
                if(!string.IsNullOrEmpty(this.Card.CardConfig.f_load_item))
                    PlayerCtrl.DestroyCardAnimationItem();
            }
        }

        protected override string AnimName => Card.AnimName_AskerBegin;
    }
}
