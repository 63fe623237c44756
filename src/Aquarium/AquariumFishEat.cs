/*
 * Eating state for the fish state machine. It only forwards to the base hooks and starts no
 * animation, while its eat tag returns it to the factory's eat pool.
 */
namespace Aquarium
{
    using UnityEngine;

    public class AquariumFishEat : AquariumFishState
    {
        public AquariumFishEat() : base(eAquariumFishState.eat)
        {

        }

        // 进入状态
        public override void OnEnter()
        {
            base.OnEnter();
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
