/*
 * Base for room-spirit states. It holds the spirit, its Animation component and the state kind,
 * and subclasses override Enter, Update and Exit.
 */
using ClientData;
using Common;
using UnityEngine;

namespace Room
{
    public class RoomSpiritState
    {
        public RoomSpirit Spirit;

        public eRoomSpiritState State;

        public Animation SpiritAnim;

        public RoomSpiritState(eRoomSpiritState state)
        {
            State = state;
        }

        public virtual void Enter()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void Exit()
        {
        }

        public virtual void Dispose()
        {
            SpiritAnim = null;
            Spirit = null;
            // References are cleared before the instance is handed back to the factory under its
            // state kind.
            RoomSpiritStateFactory.DisposeState(State, this);
        }
    }
}
