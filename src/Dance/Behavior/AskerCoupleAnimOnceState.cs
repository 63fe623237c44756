/*
 * Plays the asker's begin clip for a couple card with the card's prop loaded, and reports the
 * clip's end through callback. Update fires callback once the clip stops or comes within 0.1 s of
 * its end. Exit clears the card links and the prop.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class AskerCoupleAnimOnceState : CharacterCardAnimState
    {
        private float endTime;
        public System.Action callback;
        private float fadeLength = 0.1f;

        public AskerCoupleAnimOnceState() : base(eCharState.AskerCoupleAnimOnce)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // Ends 0.1 s before the clip's length; e.g. a 3 s clip entered at t=5 reaches its end
            // time at 7.9.
            endTime = Time.time + AnimState.length - fadeLength;
            if(!string.IsNullOrEmpty(Card.CardConfig.f_load_item))
                PlayerCtrl.LoadCardAnimationItem(this.Card.cardItemAsset1.Prefab, this.Card.cardItemAsset1.Name);
        }

        public override void Update()
        {
            base.Update();
            if (AnimState != null)
            {
                if (!PlayerCtrl.CharacterAim.isPlaying || Time.time >= endTime)
                {
                    // callback stays set, so it is invoked on each later frame while this state
                    // remains active.
                    if (callback != null) callback();
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            PlayerCtrl.PlayingCard = null;
            PlayerCtrl.PlayingCardPartner = null;
            if(!string.IsNullOrEmpty(this.Card.CardConfig.f_load_item))
                PlayerCtrl.DestroyCardAnimationItem();
        }

        protected override string AnimName => Card.AnimName_AskerBegin;
    }
}
