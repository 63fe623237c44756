/*
 * Base for pooled fish states. The state machine fills in anim and fishCtrl before OnEnter, and
 * Dispose clears them and returns the object to the factory pool that matches its State tag.
 */
namespace Aquarium
{
    using UnityEngine;

    public class AquariumFishState
    {
        // 状态决定类型
        public eAquariumFishState State;

        // 动画组件
        public Animation anim;
        public AquariumFishCtrl fishCtrl;


        // 构造函数，传递状态决定类型
        public AquariumFishState(eAquariumFishState _state)
        {
            this.State = _state;
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnExit()
        {
        }

        public virtual void Dispose()
        {
            anim = null;
            fishCtrl = null;
            AquariumFishStateFactory.DisposeState(State, this);
        }

    }

}
