/*
 * Idle state for a room spirit. After a random wait of unscaled time it picks one of four equally
 * likely outcomes: wait again, play one of two one-shot animations, or move a short random
 * distance.
 */
using ClientData;
using Common;
using System;
using UnityEngine;

namespace Room
{
    public class RoomSpiritRangeIdleState : RoomSpiritState
    {
        private float elapseTime;

        private float timePoint;

        public RoomSpiritRangeIdleState() : base(eRoomSpiritState.SpiritRangeIdle)
        {
        }

        public override void Enter()
        {
            base.Enter();

            elapseTime = 0;

            // The int overload of Random.Range excludes the maximum, so the wait is a whole number
            // of seconds from 7 to 14.
            timePoint = UnityEngine.Random.Range(7, 15);

            SpiritAnim.CrossFade("idle");
        }

        public override void Exit()
        {
            base.Exit();
        }

        public override void Update()
        {
            base.Update();
            // Unscaled time keeps the wait counting even when the time scale is changed or set to
            // zero.
            elapseTime += Time.unscaledDeltaTime;
            if (elapseTime >= timePoint)
            {
                RangeState();
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        private void RangeState()
        {
            // The maximum is exclusive, so the number is 1 to 4, with one case for each.
            int number = UnityEngine.Random.Range(1, 5);
            switch (number)
            {
                case 1:
                    elapseTime = 0;
                    timePoint = UnityEngine.Random.Range(7, 15);
                    break;
                case 2:
                    RoomSpiritOnceAnimState state_2 = RoomSpiritStateFactory.GetOnceAnimState("action_1");

                    Spirit.spiritStateCtrl.ChangeState(state_2);
                    break;
                case 3:
                    RoomSpiritOnceAnimState state_3 = RoomSpiritStateFactory.GetOnceAnimState("action_2");

                    Spirit.spiritStateCtrl.ChangeState(state_3);
                    break;
                case 4:
                    // Picks a random horizontal direction by turning forward 0 to 359 degrees
                    // about the spirit's up axis, then a distance from 0 to 0.5 units.
                    Vector3 direction = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Spirit.PosTrans.up) * Spirit.PosTrans.forward;

                    RoomSpiritMoveState state_4 = RoomSpiritStateFactory.GetMoveState(Spirit.PosTrans.position + direction.normalized * UnityEngine.Random.Range(0, 0.5f));

                    Spirit.spiritStateCtrl.ChangeState(state_4);
                    break;
            }
        }
    }
}
