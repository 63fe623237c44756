/*
 * Idle state: Enter picks the baby's idle clip and crossfades to it when PrepareAnim's callback
 * runs while the state is still entered. It also arms a random 5 to 19 s timer, and
 * canPlayRandomAnim lets Update count unscaled time until Exit clears it. On expiry a random small
 * action plays and the timer re-arms.
 */
using UnityEngine;
using Common;

namespace Baby.Behavior
{
    public class BabyIdleState : BabyState
    {
        private float elapseTime;
        private float timePoint;
        private string idleAnim;
        private bool canPlayRandomAnim;
        public BabyIdleState() : base(eBabyState.Idle)
        {
        }
        public override void Enter() 
        {
            base.Enter();
            timePoint = Random.Range(5, 20);
            
            idleAnim = BabyMode.GetBabyIdleAnimName();
            BabyMode.PrepareAnim(idleAnim, () =>
            {
                if(IsEnter)
                {
                    BabyMode.AnimCrossFade(idleAnim);
                }
            });
            canPlayRandomAnim = true;
        }

        public override void Update()
        {
            if(canPlayRandomAnim)
            {
                elapseTime += Time.unscaledDeltaTime;
                if(elapseTime >= timePoint)
                {
                    RangePlayModelAnimation();
                }
            }
        }

        /// <summary>
        /// 宝宝静待的自主播放
        /// </summary>
        private void RangePlayModelAnimation()
        {
            
            // While riding or flying nothing is reset, so the check repeats on every Update until
            // neither holds.
            if(!BabyMode.IsRideOnVehicle && !BabyMode.IsFly)
            {
                BabyMode.PlayRandomPettyAction();
                elapseTime = 0;
                timePoint = Random.Range(5, 20);
            }
        }

        public override void Exit() 
        {
            base.Exit();
            canPlayRandomAnim = false;
        }
    } 
}
