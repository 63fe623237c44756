/*
 * Movement state for the fish state machine: on entry it cross-fades to the AquariumActionDef.move
 * clip, whose name is the same as eat's; the other hooks only forward to the base.
 */
namespace Aquarium
{
    using UnityEngine;

    public class AquariumFishMove : AquariumFishState
    {
        public AquariumFishMove() : base(eAquariumFishState.move)
        {

        }

        // 进入状态
        public override void OnEnter()
        {
            base.OnEnter();
            
            anim.CrossFade(AquariumActionDef.move);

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
