/*
 * Per-fish state machine. It gives each new state the fish's controller and Animation, exits the
 * current state and enters the new one. An exited state is kept as lastState and pooled on the
 * change after that.
 */
namespace Aquarium
{
    using UnityEngine;

    public class AquariumFishStateCtrl
    {
        // 当前状态
        private AquariumFishState currentState;
        private AquariumFishState lastState;

        // 骨骼动画组件
        private Animation anim;
        private AquariumFishCtrl fishCtrl;

        // 初始化方法
        // 传入状态机的拥有者，状态的拥有者调用此方法传入自身
        public void InitState(AquariumFishCtrl _ctrl)
        {
            fishCtrl = _ctrl;
            // The reference is copied once, so fishCtrl.anim must already be set.
            anim = fishCtrl.anim;       // 获得骨骼动画组件引用
        }

        // 获取当前状态
        public AquariumFishState GetCurrentState { get { return currentState; } }

        // 获得上一个状态
        public AquariumFishState GetLastState { get { return lastState; } }

        // 在update中调用此方法
        public void Update()
        {
            if (currentState != null)
                currentState.OnUpdate();
        }

        // 切换状态
        public void ChangeState(AquariumFishState state)
        {
            if (state == null)
            {
                Debug.LogError("State Not Exist");
                return;
            }

            // 传递
            state.fishCtrl = fishCtrl;
            state.anim = anim;

            // Pooling lags one change: the state exited two changes ago goes back to the factory
            // now, while the one just exited stays readable through GetLastState.
            if (currentState != null)
            {
                //在切换之前先clear上一个动画
                currentState.OnExit();
                if (lastState != null)
                {
                    lastState.Dispose();
                }

                // 记录上一个动画
                lastState = currentState;
            }

            // 当前状态切换，并调用进入方法
            currentState = state;
            currentState.OnEnter();

        }
    }
}
