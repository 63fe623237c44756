/*
 * Holds the looping middle segment of a card animation. It has no end timer of its own, so it
 * lasts until another state is set. Only card 5037 loads a "_daiji" item on Enter and unloads it
 * on Exit.
 */
namespace Baby.Behavior
{
    public sealed class BabyCardAnimIdleState : BabyCardAnimState
    {
        public BabyCardAnimIdleState() : base(eBabyState.CardIdle)
        {

        }
        public override void Enter()
        {
            base.Enter();
            if (Card.CardID == 5037 && !string.IsNullOrEmpty(Card.CardConfig.f_load_item_passive))
            {
                BabyMode.LoadCardAnimationItem(Card.CardConfig.f_load_item_passive + "_daiji", null);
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
                        return Card.AnimName_ReceiveIdle + "_gai";
                    }
                }
                return Card.AnimName_ReceiveIdle;
            }
        }

        public override void Exit()
        {
            base.Exit();
            if (Card.CardID == 5037 && !string.IsNullOrEmpty(Card.CardConfig.f_load_item_passive))
            {
                BabyMode.DestroyCardAnimationItem();
            }
        }
    }
}
