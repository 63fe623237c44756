/*
 * Keeps one static queue per baby state class and hands out pooled instances. Each getter dequeues
 * an instance if one is available and sets its parameters, or else constructs a new one with them.
 * DisposeState, called from BabyState.Dispose, enqueues by the eBabyState value. The queues are
 * static, so every baby shares them, and the getters reset only the fields they take.
 */
using System.Collections.Generic;   
using NewPlayer;
using Dance;
using Dance.DanceAnim;

namespace Baby.Behavior
{
    public class BabyStateFactory
    {
        /// <summary>
        /// The queues have no size limit and grow only through DisposeState.
        /// </summary>
        private static Queue<BabyIdleState> IdleQueue = new Queue<BabyIdleState>();
        private static Queue<BabyOnceAnimState> BabyOnceAnimQueue = new Queue<BabyOnceAnimState>();
        private static Queue<BabyFollowState> BabyFollowQueue = new Queue<BabyFollowState>();

        /// <summary>
        /// The four card-animation state pools; each getter sets Card, and the move state also sets
        /// TargetTrans.
        /// </summary>
        private static Queue<BabyCardAnimBeginState> BabyCardBeginQueue = new Queue<BabyCardAnimBeginState>();
        private static Queue<BabyCardAnimEndState> BabyCardEndQueue = new Queue<BabyCardAnimEndState>();
        private static Queue<BabyCardAnimIdleState> BabyCardIdleQueue = new Queue<BabyCardAnimIdleState>();
        private static Queue<BabyCardAnimMoveState> BabyCardMoveQueue = new Queue<BabyCardAnimMoveState>();

        /// <summary>
        /// The dance pools, including the interval state used during dances.
        /// </summary>
        private static Queue<BabyDanceAnimState> BabyDanceAnimQueue = new Queue<BabyDanceAnimState>();
        private static Queue<BabyDanceIdleState> BabyDanceIdleQueue = new Queue<BabyDanceIdleState>();
        private static Queue<BabyDanceMissState> BabyDanceMissQueue = new Queue<BabyDanceMissState>();
        private static Queue<BabyViewState> BabyViewQueue = new Queue<BabyViewState>();
        private static Queue<BabyDanceIntervalAnimState> DanceIntervalAnimStateQueue = new Queue<BabyDanceIntervalAnimState>();

        #region 宝宝在玩家界面的状态
        /// <summary>
        /// Takes no parameters, since the idle state picks its clip on Enter.
        /// </summary>
        public static BabyIdleState GetIdleState()
        {
            if (IdleQueue.Count > 0)
            {
                return IdleQueue.Dequeue();
            }
            return new BabyIdleState();
        }

        /// <summary>
        /// The clip name is overwritten on reuse; the state's own Exit clears its animState.
        /// </summary>
        public static BabyOnceAnimState GetOnceAnimState(string animName)
        {
            if (BabyOnceAnimQueue.Count > 0)
            {
                BabyOnceAnimState state = BabyOnceAnimQueue.Dequeue();
                state.OnceAnimName = animName;
                return state;
            }
            return new BabyOnceAnimState() { OnceAnimName = animName };
        }

        /// <summary>
        /// The owner's transform is read on Enter as the follow target.
        /// </summary>
        public static BabyFollowState GetBabyFollowState(Player owner)
        {
            if(BabyFollowQueue.Count > 0)
            {
                BabyFollowState state = BabyFollowQueue.Dequeue();
                state.Owner = owner;
                return state;
            }
            return new BabyFollowState() { Owner = owner };
        }
        #endregion

        #region 宝宝激活动画状态

        /// <summary>
        /// 宝宝激活动画：动画开始状态
        /// </summary>
        public static BabyCardAnimBeginState GetBabyCardBeginState(AnimationCard card)
        {
            // Only Card is set, both on reuse and on creation.
            if (BabyCardBeginQueue.Count > 0)
            {
                BabyCardAnimBeginState state = BabyCardBeginQueue.Dequeue();
                state.Card = card;
                return state;
            }
            return new BabyCardAnimBeginState() { Card = card };
        }

        /// <summary>
        /// 宝宝激活动画：动画结束状态
        /// </summary>
        public static BabyCardAnimEndState GetBabyCardEndState(AnimationCard card)
        {
            // Only Card is set, both on reuse and on creation.
            if (BabyCardEndQueue.Count > 0)
            {
                BabyCardAnimEndState state = BabyCardEndQueue.Dequeue();
                state.Card = card;
                return state;
            }
            return new BabyCardAnimEndState() { Card = card };
        }

        /// <summary>
        /// 宝宝激活动画：idle状态
        /// </summary>
        public static BabyCardAnimIdleState GetBabyCardIdleState(AnimationCard card)
        {
            // Only Card is set, both on reuse and on creation.
            if (BabyCardIdleQueue.Count > 0)
            {
                BabyCardAnimIdleState state = BabyCardIdleQueue.Dequeue();
                state.Card = card;
                return state;
            }
            return new BabyCardAnimIdleState() { Card = card };
        }

        /// <summary>
        /// 宝宝激活动画：移动状态
        /// </summary>
        /// <param name="card"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public static BabyCardAnimMoveState GetBabyCardMoveState(AnimationCard card, UnityEngine.Transform target)
        {
            // Both Card and TargetTrans are set, on reuse as well as on creation.
            if (BabyCardMoveQueue.Count > 0)
            {
                BabyCardAnimMoveState state = BabyCardMoveQueue.Dequeue();
                state.Card = card;
                state.TargetTrans = target;
                return state;
            }
            return new BabyCardAnimMoveState() { Card = card, TargetTrans = target };
        }
        #endregion

        #region 宝宝跳舞动画状态
        /// <summary>
        /// 宝宝跳舞动画状态
        /// </summary>
        /// <param name="animConfig"></param>
        /// <returns></returns>
        public static BabyDanceAnimState GetBabyDanceAnimState(DanceAnimData animConfig, float animTime, float bpm, UnityEngine.AudioSource source ,DanceAnimController animCtrl)
        {
            // All five dance parameters are overwritten on reuse. animTime becomes DanceTime, the
            // BGM time the segment is aligned to, and bpm converts beats to seconds.
            if(BabyDanceAnimQueue.Count > 0)
            {
                BabyDanceAnimState state = BabyDanceAnimQueue.Dequeue();
                state.DanceTime = animTime;
                state.AnimationConfig = animConfig;
                state.MusicBPM = bpm;
                state.MusicSource = source;
                state.AnimCtrl = animCtrl;
                return state;
            }
            return new BabyDanceAnimState() { 
                DanceTime =animTime,
                AnimationConfig = animConfig, 
                MusicBPM = bpm, 
                MusicSource=source,
                AnimCtrl = animCtrl};
        }
        
        /// <summary>
        /// 宝宝跳舞静待状态（跳舞静待只会有idle动作，一直播放idle动画）
        /// </summary>
        /// <returns></returns>
        public static BabyDanceIdleState GetBabyDanceIdleState()
        {
            // Takes no parameters; the state only crossfades to idle on Enter.
            if(BabyDanceIdleQueue.Count > 0)
            {
                return BabyDanceIdleQueue.Dequeue();
            }
            return new BabyDanceIdleState();
        }
        #endregion

        #region 宝宝跳舞失败状态
        /// <summary>
        /// 宝宝跳舞失败状态
        /// </summary>
        /// <returns></returns>
        public static BabyDanceMissState GetBabyDanceMissState(DanceAnimController animCtrl)
        {
            // The controller is what the miss state returns to once its clip ends.
            if(BabyDanceMissQueue.Count > 0)
            {
                BabyDanceMissState state = BabyDanceMissQueue.Dequeue();
                state.AnimController = animCtrl;
                return state;
            }

            return new BabyDanceMissState() { AnimController = animCtrl };
        }
        #endregion
        
        /// <summary>
        /// 状态池：主界面上，看其他玩家主角的宝宝的状态
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public static BabyViewState GetBabyViewState(Player owner){
            // The owner's character state drives the baby's idle or move clip.
            if(BabyViewQueue.Count>0){
                BabyViewState state =BabyViewQueue .Dequeue();
                state.Owner =owner;
                return state ;
            }
            return new BabyViewState() { Owner = owner };
        }

        /// <summary>
        /// 宝宝跳舞非固定间隔动画的状态
        /// </summary>
        /// <param name="animName">动画名称</param>
        /// <param name="intervalTime">播放间隔</param>
        /// <returns></returns>
        public static BabyDanceIntervalAnimState GetDanceIntervalAnimState(string animName,float intervalTime = 10)
        {
            // intervalTime defaults to 10 s, and both fields are overwritten on reuse.
            if(DanceIntervalAnimStateQueue.Count > 0)
            {
                BabyDanceIntervalAnimState state = DanceIntervalAnimStateQueue.Dequeue();
                state.OnceAnimName = animName;
                state.IntervalTime = intervalTime;
                return state;
            }
            return new BabyDanceIntervalAnimState() { OnceAnimName = animName, IntervalTime = intervalTime };
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        /// <param name="type"></param>
        /// <param name="state"></param>
        public static void DisposeState(eBabyState type, BabyState state) {
            // Every eBabyState value has a case here, and each cast to its class throws
            // InvalidCastException if the instance's class does not match.
            switch (type) {
                case eBabyState.Idle:
                    IdleQueue.Enqueue((BabyIdleState)state);
                break;
                case eBabyState.OnceAnim:
                    BabyOnceAnimQueue.Enqueue((BabyOnceAnimState)state);
                break;
                case eBabyState.BabyFollow:
                    BabyFollowQueue.Enqueue((BabyFollowState)state);
                break;
                case eBabyState.CardBegin:
                    BabyCardBeginQueue.Enqueue((BabyCardAnimBeginState)state);
                break;
                case eBabyState.CardEnd:
                    BabyCardEndQueue.Enqueue((BabyCardAnimEndState)state);
                break;
                case eBabyState.CardIdle:
                    BabyCardIdleQueue.Enqueue((BabyCardAnimIdleState)state);
                break;
                case eBabyState.CardMove:
                    BabyCardMoveQueue.Enqueue((BabyCardAnimMoveState)state);
                break;
                case eBabyState.DanceIdle:
                    BabyDanceIdleQueue.Enqueue((BabyDanceIdleState)state);
                break;
                case eBabyState.DanceMiss:
                    BabyDanceMissQueue.Enqueue((BabyDanceMissState)state);
                break;
                case eBabyState.DanceAnim:
                    BabyDanceAnimQueue.Enqueue((BabyDanceAnimState)state);
                break;
                case eBabyState.BabyView:
                    BabyViewQueue.Enqueue((BabyViewState)state);
                break;
                case eBabyState.DanceIntervalAnim:
                    DanceIntervalAnimStateQueue.Enqueue((BabyDanceIntervalAnimState)state);
                break;
            }
        }
    }
}
