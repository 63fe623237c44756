/*
 * Defines the baby state identifiers and the base state. Each state holds the Baby it drives, its
 * identifier, and an IsEnter flag set by Enter and cleared by Exit, which prepare callbacks check.
 * Dispose returns the instance to the factory pool.
 */
using UnityEngine;

namespace Baby.Behavior
{
    public enum eBabyState
    {
        Idle,
        OnceAnim,
        CardBegin,
        CardMove,
        CardIdle,
        CardEnd,
        BabyFollow,
        DanceAnim,
        DanceIdle,
        DanceMiss,
        BabyView,
        DanceIntervalAnim
    }

    public class BabyState
    {
        public Baby BabyMode;
        public eBabyState State;
        protected bool IsEnter;

        public BabyState(eBabyState state) { State = state; }
        public virtual void Enter() { IsEnter = true; }
        public virtual void Update() { }
        public virtual void LateUpdate() { }
        public virtual void Exit() { IsEnter = false; }
        /// <summary>
        /// The pool is chosen by State, so State must match the concrete class for the factory's
        /// cast.
        /// </summary>
        public virtual void Dispose() 
        {
            BabyMode = null;
            BabyStateFactory.DisposeState(State, this);
        }
    }
}
