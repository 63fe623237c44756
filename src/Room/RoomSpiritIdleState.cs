/*
 * Idle state for a room spirit. On Enter it crossfades to the "idle" animation, and every other
 * override simply calls the RoomSpiritState version.
 */
using ClientData;
using Common;
using UnityEngine;

namespace Room
{
    public class RoomSpiritIdleState : RoomSpiritState
    {
        public RoomSpiritIdleState() : base(eRoomSpiritState.SpiritIdle)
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
