/*
 * Holds a spirit's current and previous state and forwards Update to the current one. ChangeState
 * gives the new state the spirit and its Animation, exits the current state, disposes the older
 * previous state and keeps the current one as previous, so at most two state objects are held.
 */
using UnityEngine;

namespace Room
{
    public class RoomSpiritStateController
    {

        private RoomSpiritState currState;
        private RoomSpiritState lastState;
        private RoomSpirit Spirit;

        private Animation anim;
        public RoomSpiritStateController(RoomSpirit spirit)
        {
            Spirit = spirit;
            anim = spirit.SpiritObject.GetComponent<Animation>();
        }

        public RoomSpiritState CurrState
        {
            get { return currState; }
        }

        public RoomSpiritState LastState
        {
            get { return lastState; }
        }


        public void Update()
        {
            if (currState != null)
            {
                currState.Update();
            }
        }

        public void ChangeState(RoomSpiritState newState)
        {
            // A null state is logged and ignored, leaving the current state running.
            if (newState == null)
            {
                Debug.LogError("State Not Exist");
                return;
            }
            newState.Spirit = Spirit;
            newState.SpiritAnim = anim;
            if (currState != null)
            {
                currState.Exit();
                if (lastState != null)
                {  //上一个状态
                    lastState.Dispose();
                }
                lastState = currState;
            }
            currState = newState;
            currState.Enter();
        }

    }
}
