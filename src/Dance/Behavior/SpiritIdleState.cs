/*
 * Plays the spirit's 'idle' clip on Enter through the Animation the controller assigned; the other
 * overrides only defer to SpiritState.
 */
using NewPlayer;
using UnityEngine;
using UnityEngine.AI;

namespace Dance.Behavior
{
    public class SpiritIdleState : SpiritState
    {
        public SpiritIdleState() : base(eSpiritState.SpiritIdle)
        {

        }

        public override void Enter()
        {
            base.Enter();
            SpiritAnim.CrossFade("idle");
        }

        public override void Exit()
        {
            base.Exit();
        }

        public override void Update()
        {
            base.Update();
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
