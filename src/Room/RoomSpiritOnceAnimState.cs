/*
 * Plays AnimName once on the spirit and returns to the range-idle state near the end of the clip.
 */
using UnityEngine;

namespace Room
{
    public class RoomSpiritOnceAnimState : RoomSpiritState
    {
        public string AnimName = "";

        private AnimationState animState;

        private float fadeLength = 0.2f;

        public RoomSpiritOnceAnimState() : base(eRoomSpiritState.SpiritOnceAnim)
        {
        }

        public override void Enter()
        {
            base.Enter();

            SpiritAnim.CrossFade(AnimName);
            animState = SpiritAnim[AnimName];
        }

        public override void Update()
        {
            base.Update();

            if (animState != null)
            {
                // The state ends 0.2 s before the clip length, so the idle crossfade overlaps the
                // tail. A time of 0 while the clip is not playing covers a clip that stopped or
                // never started. Example: a 2 s clip switches once its time passes 1.8 s.
                if (animState.time > animState.length - fadeLength || (animState.time == 0 && !SpiritAnim.IsPlaying(AnimName)))
                {
                    RoomSpiritRangeIdleState state = RoomSpiritStateFactory.GetRangeIdleState();

                    Spirit.spiritStateCtrl.ChangeState(state);
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
        }
    }
}
