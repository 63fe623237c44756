/*
 * Plays the card's receive-begin clip as the couple idle pose, with no timer or cleanup of its
 * own, so it lasts until another state takes over.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class ReceiveCoupleAnimIdleState: CharacterCardAnimState
    {
        public ReceiveCoupleAnimIdleState() : base(eCharState.ReceiveCoupleAnimIdle)
        {

        }

        protected override string AnimName => Card.AnimName_ReceiveBegin;
    }
}
