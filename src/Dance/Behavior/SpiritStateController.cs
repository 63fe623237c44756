/*
 * Runs one spirit's state machine. ChangeState hands the new state its owner, spirit and
 * Animation, exits the current state and keeps it as lastState, then enters the new state. Update
 * forwards to whichever state is current.
 */
using NewPlayer;
using UnityEngine;

namespace Dance.Behavior {

    public class SpiritStateController
    {
        SpiritState currState;
        SpiritState lastState;

        Player Owner;
        CharacterSpirit Spirit;
        Animation anim;

        public SpiritState CurrState
        {
            get { return currState; }
        }

        public SpiritState LastState
        {
            get { return lastState; }
        }

        public SpiritStateController(Player owner, CharacterSpirit spirit)
        {
            Owner = owner;
            Spirit = spirit;
            anim = spirit.SpiritObject.GetComponent<Animation>();
        }

        public void Update()
        {
            if (currState != null)
            {
                currState.Update();
            }
        }

        public void ChangeState(SpiritState newState)
        {
            // A null state is logged and ignored, so the current state keeps running.
            if (newState == null)
            {
                UnityEngine.Debug.LogError("State Not Exist");
                return;
            }

            newState.Owner = Owner;
            newState.Spirit = Spirit;
            newState.SpiritAnim = anim;

            if (currState != null)
            {
                currState.Exit();
                // Only the state from two changes back is disposed and pooled. The state just
                // exited stays readable as LastState, which SpiritOnceAnimState checks.
                if (lastState != null)
                {
                    lastState.Dispose();
                }
                lastState = currState;
            }

            currState = newState;
            currState.Enter();
        }

    }

}
