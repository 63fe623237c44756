/*
 * Base for the spirit's states. The controller fills Owner, Spirit and SpiritAnim before Enter,
 * and Dispose clears them and returns the object to SpiritStateFactory for reuse under its State
 * kind.
 */
using NewPlayer;
using UnityEngine;

namespace Dance.Behavior
{
    public class SpiritState 
    {
        public Player Owner;
        public CharacterSpirit Spirit;
        public eSpiritState State;
        public Animation SpiritAnim;

        public SpiritState(eSpiritState state)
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
            Owner = null;
            Spirit = null;
            // This runs last, after the references are cleared, so a pooled state keeps no scene
            // objects.
            SpiritStateFactory.DisposeState(State, this);
        }


    }
}
