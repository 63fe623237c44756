/*
 * Base for the card animation states. Enter cross-fades to the subclass's AnimName with no fade
 * time and keeps the returned AnimationState, whose length the states use to time their end.
 */
using UnityEngine;

namespace Baby.Behavior
{
    public abstract class BabyCardAnimState : BabyState
    {
        protected abstract string AnimName { get; }

        public Dance.AnimationCard Card { get; set; }

        protected AnimationState AnimState { get; private set; }
        public BabyCardAnimState(eBabyState state) : base(state)
        {

        }

        public override void Enter()
        {
            base.Enter();
            AnimState = BabyMode.AnimCrossFade(AnimName, 0f);
        }

        public override void Exit()
        {
            base.Exit();
        }
    }
}
