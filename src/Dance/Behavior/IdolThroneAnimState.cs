/*
 * Plays random throne idle clips for the seat given by CurrOrder, at random intervals of 10 to 20
 * seconds of unscaled time.
 */
using System;
using ClientData;
using UnityEngine;

namespace Dance.Behavior
{
    /// <summary>
    /// 王座动画
    /// </summary>
    public class IdolThroneAnimState : CharacterState
    {
        private float timeInterval;

        private float timePass;

        public UInt32 CurrOrder;
        public IdolThroneAnimState(UInt32 order) : base(eCharState.IdolThroneCharacterState)
        {
            this.CurrOrder = order;
        }

        public override void Enter()
        {
            base.Enter();

            // ResetTime draws the interval and zeroes timePass, which the next line overrides:
            // with 12 s drawn, the first clip plays 0.6 s after entering.
            ResetTime();
            //make sure idle anim start right away after entering state
            timePass = timeInterval - 0.6f;
        }

        public override void Update()
        {
            base.Update();

            timePass += Time.unscaledDeltaTime;

            if (timePass >= timeInterval)
            {
                RangePlayModelAnim();
            }
        }

        private void RangePlayModelAnim()
        {
            // The integer bounds exclude 3, so the index is 1 or 2; order 3 with index 2 gives
            // "wangzuo_03_idle_02".
            int randIndex = UnityEngine.Random.Range(1, 3);

            string anim = string.Format("wangzuo_0{0}_idle_0{1}", CurrOrder, randIndex);

            if (!String.IsNullOrEmpty(anim))
            {
                PlayerCtrl.PlayCommonAnim(anim);
            }

            ResetTime();
        }

        private void ResetTime()
        {
            timeInterval = UnityEngine.Random.Range(10f, 20f);

            timePass = 0;
        }
    }
}
