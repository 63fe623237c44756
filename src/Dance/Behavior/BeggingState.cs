/*
 * Puts the character into a fixed begging idle clip once that clip has been prepared.
 */
using UnityEngine;

namespace Dance.Behavior
{
    /// <summary>
    /// 乞讨状态，表明本角色是一个伸手讨要东西的状态
    /// </summary>
    public class BeggingState : CharacterState
    {
        private AnimationState animState;
        private string animName = string.Empty;

        public BeggingState() : base(eCharState.Begging)
        {
            
        }

        public override void Enter()
        {
            base.Enter();
            animName = "mhd_qitao_daiji_01";
            Controller.PrepareAnim(animName, () =>
            {
                // Guards the callback so a clip that becomes ready after this state was left does
                // not replace the newer state's animation.
                if (IsEnter)
                    animState = this.PlayerCtrl.CharacterCrossAnim(animName);
            });
        }
        public override void Exit()
        {
            base.Exit();
        }
    }
}
