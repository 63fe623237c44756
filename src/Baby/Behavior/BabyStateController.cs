/*
 * Owns the baby's current state, forwarding Update and LateUpdate to it and switching states on
 * request. ChangeState exits the current state and keeps it as lastState, disposing the previous
 * lastState into the factory pool, so an exited state stays alive through one more change.
 * NextState exposes the state being entered during a change and is cleared after each LateUpdate.
 */
using UnityEngine;

namespace Baby.Behavior
{
    public class BabyStateController
    {
        /// <summary>
        /// 宝宝对象的外联引用
        /// </summary>
        public Baby BabyCtrl;

        /// <summary>
        /// 当前状态行为
        /// </summary>
        private BabyState currState;

        /// <summary>
        /// 上一次状态行为，不释放
        /// </summary>
        private BabyState lastState;

        public BabyStateController(Baby baby)
        {
            BabyCtrl = baby;
        }

        /// <summary>
        /// 当前状态
        /// </summary>
        public BabyState CurrState
        {
            get
            {
                return currState;
            }
        }

        /// <summary>
        /// 上一个状态
        /// </summary>
        public BabyState LastState
        {
            get
            {
                return lastState;
            }
        }

        /// <summary>
        /// 下一个状态
        /// </summary>
        public BabyState NextState
        {
            get;
            private set;
        }

        /// <summary>
        /// 状态更新
        /// </summary>
        public void Update() 
        {
            if(currState != null)
            {
                currState.Update();
            }
        }

        public void LateUpdate()
        {
            if (currState != null)
            {
                currState.LateUpdate();
            }

            //状态更新完毕，置空下一个状态
            NextState = null;
        }
        
        /// <summary>
        /// 改变状态
        /// </summary>
        /// <param name="newState"></param>
        public void ChangeState(BabyState newState)
        {
            // A null state logs an error and leaves the current state running.
            if(newState == null)
            {
                UnityEngine.Debug.LogError("State Not Exist");
                return;
            }
            //记录下一个状态，用于状态内部逻辑
            NextState = newState;

            // BabyMode is assigned first so the new state's Enter can use it.
            newState.BabyMode = BabyCtrl;

            if (currState != null)
            {
                currState.Exit();
                // Example: for Idle, then Once, then Follow, the third change disposes Idle to the
                // pool and keeps Once as lastState.
                if(lastState != null)
                {
                    lastState.Dispose();
                }
                lastState = currState;
            }
            currState = newState;
            currState.Enter();
        }
    }
}
