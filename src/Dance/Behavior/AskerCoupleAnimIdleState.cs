/*
 * Asker's idle state during a couple card: it plays the card's asker begin clip, and the base
 * EnterIK faces the partner in this state.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class AskerCoupleAnimIdleState : CharacterCardAnimState
    {
        public AskerCoupleAnimIdleState() : base(eCharState.AskerCoupleAnimIdle)
        {
        }

        protected override string AnimName => Card.AnimName_AskerBegin;
    }
}
