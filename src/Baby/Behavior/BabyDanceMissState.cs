/*
 * Plays the fixed miss clip once, then returns the dance controller to its dance animation. Enter
 * asks PrepareAnim for the clip with a callback, and only if the state is still entered when the
 * callback runs does it record the start time and clip length. Update hands back once that length
 * has elapsed.
 */
using UnityEngine;
using Common;
using Dance.DanceAnim;

namespace Baby.Behavior
{
    /// <summary>
    /// 宝宝跳舞失败的状态
    /// </summary>
    public class BabyDanceMissState : BabyState
    {
        public DanceAnimController AnimController;

        private float startTime;
        private float animLength;
        private bool missEnd;

        public BabyDanceMissState() : base(eBabyState.DanceMiss)
        {
        }

        public override void Enter()
        {
            base.Enter();
            missEnd = true;

            BabyMode.PrepareAnim("Child_xiuxian_02", ()=> {
                if(IsEnter)
                {
                    startTime = Time.time;
                    animLength = BabyMode.BabyAnim["Child_xiuxian_02"].length;
                    missEnd = false;
                }
            });
        }
        public override void Update() 
        {
            base.Update();

            // Until the callback runs, missEnd stays true, so the check waits for startTime and
            // animLength to be set.
            if(!missEnd && (Time.time - startTime >= animLength)) 
            {
                // Set before the handoff so it fires only once.
                missEnd = true;
                
                AnimController.ReturnToDanceAnim();
            }
        }
    }
}
