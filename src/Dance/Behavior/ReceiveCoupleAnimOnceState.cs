/*
 * Plays the card's receive-begin clip for a couple animation and loads the passive card item on
 * entry when the config names one. It has no timer, so another state must replace it. On exit it
 * clears the playing card and partner, and it destroys the item when the config names one.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class ReceiveCoupleAnimOnceState: CharacterCardAnimState
    {
        public ReceiveCoupleAnimOnceState() : base(eCharState.ReceiveCoupleAnimOnce)
        {

        }
        public override void Enter()
        {
            base.Enter();
            if (!string.IsNullOrEmpty(Card.CardConfig.f_load_item_passive))
            {
                PlayerCtrl.LoadCardAnimationItem(Card.cardItemAsset2.Prefab, Card.cardItemAsset2.Name);
            }
        }
        protected override string AnimName => Card.AnimName_ReceiveBegin;

        public override void Exit()
        {
            base.Exit();
            //播放结束
            PlayerCtrl.PlayingCard = null;
            PlayerCtrl.PlayingCardPartner = null;
            // Repeats the check from Enter, so the destroy pairs with the load there.
            if (!string.IsNullOrEmpty(Card.CardConfig.f_load_item_passive))
            {
                PlayerCtrl.DestroyCardAnimationItem();
            }
        }
    }
}
