/*
 * Walks the spirit in a straight line toward DestPosition. Enter faces it toward the destination
 * and starts the "move" animation. Each Update then moves it forward at one unit per second and
 * switches to the range-idle state once it is within 0.1 units.
 */
using ClientData;
using Common;
using UnityEngine;

namespace Room
{
    public class RoomSpiritMoveState : RoomSpiritState
    {
        public Vector3 DestPosition;

        float walk_speed = 1f;

        public RoomSpiritMoveState() : base(eRoomSpiritState.SpiritMove)
        {
        }

        public override void Enter()
        {
            base.Enter();

            SpiritAnim.CrossFade("move");
            Spirit.SpiritObject.transform.LookAt(DestPosition);
        }

        public override void Exit()
        {
            base.Exit();
        }

        public override void Update()
        {
            base.Update();
            // Translate without a space argument moves along the spirit's own forward axis, which
            // LookAt aimed at the destination in Enter.
            Spirit.SpiritObject.transform.Translate(Vector3.forward * walk_speed * Time.deltaTime);

            if (Vector3.Distance(Spirit.SpiritObject.transform.position, DestPosition) < 0.1f)
            {
                RoomSpiritRangeIdleState state = RoomSpiritStateFactory.GetRangeIdleState();

                Spirit.spiritStateCtrl.ChangeState(state);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
