/*
 * Plays one named clip once, then leaves: if the baby is following it restores the follow state,
 * otherwise it switches to a pooled idle state. animState and endTime are only set by
 * PrepareAnim's callback while the state is entered, so Update waits until then.
 */
using UnityEngine;

namespace Baby.Behavior
{
    public class BabyOnceAnimState : BabyState
    {
        /// <summary>
        /// 播放的动画名
        /// </summary>
        public string OnceAnimName = string.Empty;

        private AnimationState animState;
        private float endTime;
        
        public BabyOnceAnimState() : base(eBabyState.OnceAnim)
        {
            
        }

        public override void Enter() 
        {
            base.Enter();

            BabyMode.PrepareAnim(OnceAnimName, () =>
            {
                if(IsEnter)
                {
                    animState = BabyMode.AnimCrossFade(OnceAnimName);
                    endTime = Time.time + animState.length;
                }
            });
        }

        public override void Update() 
        {
            base.Update();
            if(animState != null && Time.time >= endTime) 
            {
                if (BabyMode.IsFollowState)
                {
                    BabyMode.ResetFollowState();
                }
                else
                {
                    BabyIdleState idleState = BabyStateFactory.GetIdleState();
                    BabyMode.StateController.ChangeState(idleState);
                }
            }
        }

        public override void Exit() 
        {
            // Clearing animState keeps a reused pooled instance from ending at its old endTime
            // before its new callback runs.
            animState = null;
            base.Exit();
        }
    }
}
