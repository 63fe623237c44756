/*
 * Dance idle state that crossfades the character to the "daiji" clip over 0.1 s on entry.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class DanceIdleState : CharacterState
    {
        public DanceIdleState()
            : base(eCharState.DanceIdle)
        {
        }

        public override void Enter()
        {
            base.Enter();
            PlayerCtrl.CharacterCrossAnim("daiji", 0.1f);
        } 
    }
}
