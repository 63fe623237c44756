/*
 * Pools spirit state objects in one static queue per type, shared by every spirit. Each getter
 * hands out a queued instance when one exists and creates a new one otherwise; DisposeState puts a
 * finished state back into the queue matching its type tag.
 */
using System.Collections.Generic;

namespace Room
{
    public class RoomSpiritStateFactory
    {
        private static Queue<RoomSpiritIdleState> IdleQueue = new Queue<RoomSpiritIdleState>();
        private static Queue<RoomSpiritMoveState> MoveQueue = new Queue<RoomSpiritMoveState>();
        private static Queue<RoomSpiritOnceAnimState> OnceAnimQueue = new Queue<RoomSpiritOnceAnimState>();
        private static Queue<RoomSpiritRangeIdleState> RangeIdleQueue = new Queue<RoomSpiritRangeIdleState>();

        public static RoomSpiritIdleState GetIdleState()
        {
            if (IdleQueue.Count > 0)
            {
                return IdleQueue.Dequeue();
            }
            else
            {
                return new RoomSpiritIdleState();
            }
        }
        public static RoomSpiritMoveState GetMoveState(UnityEngine.Vector3 pos)
        {
            if (MoveQueue.Count > 0)
            {
                RoomSpiritMoveState state = MoveQueue.Dequeue();
                // A reused move state keeps its old fields, so its destination is overwritten
                // here; the idle getters return reused instances without any reset.
                state.DestPosition = pos;
                return state;
            }
            else
            {
                return new RoomSpiritMoveState() { DestPosition = pos };
            }
        }
        public static RoomSpiritOnceAnimState GetOnceAnimState(string animName)
        {
            if (OnceAnimQueue.Count > 0)
            {
                RoomSpiritOnceAnimState state = OnceAnimQueue.Dequeue();
                // The animation name of a reused instance is overwritten the same way.
                state.AnimName = animName;
                return state;
            }
            else
            {
                return new RoomSpiritOnceAnimState() { AnimName = animName };
            }
        }
        public static RoomSpiritRangeIdleState GetRangeIdleState()
        {
            if (RangeIdleQueue.Count > 0)
            {
                return RangeIdleQueue.Dequeue();
            }
            else
            {
                return new RoomSpiritRangeIdleState();
            }
        }

        public static void DisposeState(eRoomSpiritState type, RoomSpiritState state)
        {
            // The cast throws if the object does not match the type tag; tags not listed here
            // leave the state out of every pool.
            switch (type)
            {
                case eRoomSpiritState.SpiritIdle:
                    IdleQueue.Enqueue((RoomSpiritIdleState)state);
                    break;
                case eRoomSpiritState.SpiritMove:
                    MoveQueue.Enqueue((RoomSpiritMoveState)state);
                    break;
                case eRoomSpiritState.SpiritOnceAnim:
                    OnceAnimQueue.Enqueue((RoomSpiritOnceAnimState)state);
                    break;
                case eRoomSpiritState.SpiritRangeIdle:
                    RangeIdleQueue.Enqueue((RoomSpiritRangeIdleState)state);
                    break;
            }
        }
    }
}
