/*
 * Holds the character in the card's receive-idle animation; it adds no timer of its own, so it
 * lasts until another state is chosen.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class ReceiveCardAnimIdleState : CharacterCardAnimState
    {
        public ReceiveCardAnimIdleState() : base(eCharState.ReceiveCardAnimIdle)
        {

        }

        protected override string AnimName => Card.AnimName_ReceiveIdle;
    }
}
