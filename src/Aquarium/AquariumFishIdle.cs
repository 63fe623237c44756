/*
 * Idle state for the fish state machine: on entry it cross-fades to the idle clip named in
 * AquariumActionDef, using the Animation reference the state machine set before OnEnter.
 */
namespace Aquarium
{
    using UnityEngine;

    public class AquariumFishIdle : AquariumFishState
    {
        public AquariumFishIdle() : base(eAquariumFishState.idle)
        {

        }

        // 进入状态
        public override void OnEnter()
        {
            base.OnEnter();
            
            anim.CrossFade(AquariumActionDef.idle);

        }

        // 状态更新
        public override void OnUpdate()
        {
            base.OnUpdate();
        }

        // 离开状态
        public override void OnExit()
        {
            base.OnExit();
        }

        // 释放状态
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
