/*
 * Holds the asker in the card's looping idle clip; entry, IK and timing all come from the base
 * card state.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class AskerCardAnimIdleState : CharacterCardAnimState
    {
        public AskerCardAnimIdleState() : base(eCharState.AskerCardAnimIdle)
        {
        }

        protected override string AnimName => Card.AnimName_AskerIdle;
    }
}
