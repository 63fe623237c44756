/*
 * Pools spirit state objects, with one static queue per kind shared by every spirit. Each Get
 * method reuses a pooled instance or creates a new one, writing the destination or clip name when
 * it takes one. DisposeState, called from SpiritState.Dispose, puts an instance back by its kind.
 */
using Dance.Behavior;
using NewPlayer;
using System.Collections.Generic;
using UnityEngine;

namespace Dance.Behavior
{

    public class SpiritStateFactory
    {
        /// <summary>
        /// Queues start empty and fill only through DisposeState.
        /// </summary>
        static Queue<SpiritIdleState> IdleQueue = new Queue<SpiritIdleState>();
        static Queue<SpiritMoveState> MoveQueue = new Queue<SpiritMoveState>();
        static Queue<SpiritFollowState> FollowQueue = new Queue<SpiritFollowState>();
        static Queue<SpiritOnceAnimState> OnceAnimQueue = new Queue<SpiritOnceAnimState>();

        public static SpiritIdleState GetIdleState()
        {
            if (IdleQueue.Count > 0)
            {
                return IdleQueue.Dequeue();
            }
            return new SpiritIdleState();
        }

        public static SpiritMoveState GetMoveState(Vector3 pos)
        {
            if (MoveQueue.Count > 0)
            {
                var state = MoveQueue.Dequeue();
                // A reused instance still holds its old field values, so the argument is written
                // on every reuse.
                state.DestPosition = pos;
                return state;
            }
            return new SpiritMoveState() { DestPosition = pos };
        }

        public static SpiritFollowState GetFollowState()
        {
            if (FollowQueue.Count > 0)
            {
                return FollowQueue.Dequeue();
            }
            return new SpiritFollowState();
        }

        public static SpiritOnceAnimState GetOnceAnimState(string animName)
        {
            if (OnceAnimQueue.Count > 0)
            {
                var state = OnceAnimQueue.Dequeue();
                state.AnimName = animName;
                return state;
            }
            return new SpiritOnceAnimState() { AnimName = animName };
        }

        /// <summary>
        /// Each cast assumes the object matches the given kind; if it does not, an
        /// InvalidCastException is thrown. Kinds not listed here are not pooled.
        /// </summary>
        public static void DisposeState(eSpiritState type, SpiritState state)
        {
            switch (type)
            {
                case eSpiritState.SpiritIdle:
                    IdleQueue.Enqueue((SpiritIdleState)state);
                    break;
                case eSpiritState.SpiritMove:
                    MoveQueue.Enqueue((SpiritMoveState)state);
                    break;
                case eSpiritState.SpiritFollow:
                    FollowQueue.Enqueue((SpiritFollowState)state);
                    break;
                case eSpiritState.SpiritOnceAnim:
                    OnceAnimQueue.Enqueue((SpiritOnceAnimState)state);
                    break;
                default:
                    break;
            }
        }
    }
}
