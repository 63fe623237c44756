/*
 * Pools character state objects so that a state which has finished can be handed out again instead
 * of being allocated anew. Each state type has its own static Queue: a Get method dequeues an
 * instance when that queue is not empty, writes the caller's arguments into it and returns it, and
 * otherwise builds a new instance carrying the same values. DisposeState is the way back in. The
 * caller names the state kind with an eCharState value, and the instance is cast to the matching
 * type and enqueued. All queues are shared static state with no locking, so Get and DisposeState
 * calls need to come from one thread at a time.
 */
using UnityEngine;
using Dance.DanceAnim;
using NewPlayer;
using System;
using System.Collections.Generic;

namespace Dance.Behavior
{
    //角色状态工厂-管理角色状态，减少GC，几乎没有角色会同时执行多个状态(自身状态，技能状态)
    public class CharacterStateFactory
    {
        #region 状态队列
        
        /// <summary>
        /// Each pool holds instances that came back through DisposeState and have not been taken
        /// again. It starts empty, so the first Get for a type constructs a new object. It grows by
        /// one per dispose, shrinks by one per reuse and is never trimmed in this class.
        /// </summary>
        static Queue<PlantBoZhongState> plantBoZhongQueue = new Queue<PlantBoZhongState>();
        static Queue<PlantChanChuState> plantChanChuQueue = new Queue<PlantChanChuState>();
        static Queue<PlantShouHuoState> plantShouHuoQueue = new Queue<PlantShouHuoState>();
        static Queue<PlantJiaoShuiState> plantJiaoShuiQueue = new Queue<PlantJiaoShuiState>();
        static Queue<PlantShiFeiState> plantShiFeiQueue = new Queue<PlantShiFeiState>();
        /// <summary>
        /// Holds BattleShowTimeDaiJiState even though the field says Idle. DisposeState fills it
        /// from the eCharState.BattleShowTimeDaiJi case, so search by the type or the enum value
        /// when tracing it.
        /// </summary>
        static Queue<BattleShowTimeDaiJiState> battleShowTimeIdleQueue = new Queue<BattleShowTimeDaiJiState>();
        static Queue<BattleShowTimeQiShouState> battleShowTimeQiShouQueue = new Queue<BattleShowTimeQiShouState>();
        static Queue<BattleShowTimeJieShuState> battleShowTimeJieShuQueue = new Queue<BattleShowTimeJieShuState>();
        static Queue<BattleIdleState> battleIdleQueue = new Queue<BattleIdleState>();
        static Queue<BattleNormalAtkState> battleNormalAtkQueue = new Queue<BattleNormalAtkState>();
        /// <summary>
        /// The main skill phase has its own pool, separate from the start and end phases on the
        /// next two lines. An instance taken from one of these is never returned to another,
        /// because DisposeState casts to the exact type.
        /// </summary>
        static Queue<BattleSkillAtkState> battleSkillAtkQueue = new Queue<BattleSkillAtkState>();
        /// <summary>
        /// Filled by the eCharState.BattleSkillAtkstart case. That enum spelling differs in letter
        /// case from the type name, which matters when searching for it.
        /// </summary>
        static Queue<BattleSkillAtkStartState> battleSkillAtkStartQueue = new Queue<BattleSkillAtkStartState>();
        static Queue<BattleSkillAtkEndState> battleSkillAtkEndQueue = new Queue<BattleSkillAtkEndState>();
        static Queue<BattleShowTimeState> battleShowTimeQueue = new Queue<BattleShowTimeState>();
        /// <summary>
        /// The type and its eCharState value are both spelled Faild. Use that spelling when looking
        /// either of them up.
        /// </summary>
        static Queue<BattleFaildState> battleFaildQueue = new Queue<BattleFaildState>();
        static Queue<BattleFaildIdleState> battleFaildIdleQueue = new Queue<BattleFaildIdleState>();

        //钓鱼
        static Queue<FishingIdleAnimState> FishingIdleQueue = new Queue<FishingIdleAnimState>();
        /// <summary>
        /// Like the other pools, this is filled only through the matching DisposeState case and
        /// emptied only through its Get method.
        /// </summary>
        static Queue<FishingSwingAnimState> FishingSwingQueue = new Queue<FishingSwingAnimState>();
        static Queue<FishingCompleteAnimState> FishingCompleteQueue = new Queue<FishingCompleteAnimState>();

        //公共动作队列
        static Queue<IdleState> IdleQueue = new Queue<IdleState>();
        static Queue<OnceAnimState> OnceAnimQueue = new Queue<OnceAnimState>();
        /// <summary>
        /// OnceAnimState, OptionalAnimState and CostumesAnimState each store the caller's clip
        /// under a member named OnceAnimName. Their getters are alike apart from the queue and the
        /// type.
        /// </summary>
        static Queue<OptionalAnimState> OptionalAnimQueue = new Queue<OptionalAnimState>();
        static Queue<CostumesAnimState> CostumesAnimQueue = new Queue<CostumesAnimState>();
        static Queue<LoopAnimState> LoopAnimQueue = new Queue<LoopAnimState>();

        //舞蹈动作特殊动作队列
        static Queue<DanceAnimState> DanceAnimQueue = new Queue<DanceAnimState>();
        /// <summary>
        /// DanceIdleState carries no per-use arguments, so its getter returns a pooled instance
        /// without touching it.
        /// </summary>
        static Queue<DanceIdleState> DanceIdleQueue = new Queue<DanceIdleState>();
        static Queue<DanceOnceAnimState> DanceOnceAnimQueue = new Queue<DanceOnceAnimState>();
        /// <summary>
        /// Each DanceMissState gets its controller from GetDanceMissState on every reuse, so the
        /// controller it carried on its previous run is replaced.
        /// </summary>
        static Queue<DanceMissState> DanceMissQueue = new Queue<DanceMissState>();

        //行走状态
        static Queue<WalkState> WalkQueue = new Queue<WalkState>();

        //温泉移动
        static Queue<HotSpringMoveState> HotSpringMoveQueue = new Queue<HotSpringMoveState>();

        // 奔跑状态(指自动寻路或者战斗警觉)
        static Queue<RunState> RunQueue = new Queue<RunState>();

        //交通工具主人-Idle状态
        static Queue<RideIdleState> RideIdleQueue = new Queue<RideIdleState>();
        //交通工具主人-移动状态
        static Queue<RideMoveState> RideMoveQueue = new Queue<RideMoveState>();

        //交通工具乘客-Idle状态
        static Queue<PassengerIdleState> PassengerIdleQueue = new Queue<PassengerIdleState>();
        //交通工具乘客-移动状态
        static Queue<PassengerMoveState> PassengerMoveQueue = new Queue<PassengerMoveState>();

        //飞行悬停状态
        static Queue<HoverState> HoverQueue = new Queue<HoverState>();

        //飞行移动状态
        static Queue<FlyState> FlyQueue = new Queue<FlyState>();

        //提问方卡片动画-开始
        static Queue<AskerCardAnimBeginState> AskerCardAnimBeginQueue = new Queue<AskerCardAnimBeginState>();

        //提问方卡片动画-待机
        static Queue<AskerCardAnimIdleState> AskerCardAnimIdleQueue = new Queue<AskerCardAnimIdleState>();

        //提问方卡片动画-移动
        static Queue<AskerCardAnimMoveState> AskerCardAnimMoveQueue = new Queue<AskerCardAnimMoveState>();

        //提问方卡片动画-结束
        static Queue<AskerCardAnimEndState> AskerCardAnimEndQueue = new Queue<AskerCardAnimEndState>();

        //回复方卡片动画-开始
        static Queue<ReceiveCardAnimBeginState> ReceiveCardAnimBeginQueue = new Queue<ReceiveCardAnimBeginState>();

        //回复方卡片动画-待机
        static Queue<ReceiveCardAnimIdleState> ReceiveCardAnimIdleQueue = new Queue<ReceiveCardAnimIdleState>();

        //回复方卡片动画-移动
        static Queue<ReceiveCardAnimMoveState> ReceiveCardAnimMoveQueue = new Queue<ReceiveCardAnimMoveState>();

        //回复方卡片动画-结束
        static Queue<ReceiveCardAnimEndState> ReceiveCardAnimEndQueue = new Queue<ReceiveCardAnimEndState>();

        //提问方情侣间的待机动作
        static Queue<AskerCoupleAnimIdleState> AskCoupleAnimIdleQueue = new Queue<AskerCoupleAnimIdleState>();

        //回复方情侣间的待机动作
        static Queue<ReceiveCoupleAnimIdleState> ReceiveCoupleAnimIdleQueue = new Queue<ReceiveCoupleAnimIdleState>();

        //情侣邀请小花束动作
        static Queue<AskerCoupleAnimOnceState> AskCoupleAnimOnceQueue = new Queue<AskerCoupleAnimOnceState>();

        //情侣接受小花束动作
        static Queue<ReceiveCoupleAnimOnceState> ReceiveCoupleAnimOnceQueue = new Queue<ReceiveCoupleAnimOnceState>();

        //座椅类- 旋转状态
        static Queue<RotateState> RotateStateQueue = new Queue<RotateState>();
        //座椅座下对象状态-从站立开始坐下,到坐下动画完成的过程
        static Queue<BeginSitDownState> BeginSitDownStateQueue = new Queue<BeginSitDownState>();
        //座椅座下对象状态-坐下对象Idle
        static Queue<SitDownState> SitDownStateQueue = new Queue<SitDownState>();
        //座椅座下对象状态-从坐下状态立开始结束坐下,到达站立状态
        public static Queue<EndSitDownState> EndSitDownStateQueue = new Queue<EndSitDownState>();
        //座椅座下对象状态-原地交互类
        public static Queue<RoomOnceInteraction> OnceInteractionStateQueue = new Queue<RoomOnceInteraction>();

        //偶像王座动作-区分左右实位
        public static Queue<IdolThroneAnimState> IdolThroneStateQueue = new Queue<IdolThroneAnimState>();

        //上下空降机的动画
        public static Queue<DanceIntervalAnimState> DanceIntervalAnimStateQueue = new Queue<DanceIntervalAnimState>();

        //飞机落地动作
        public static Queue<FlightLandingState> FlightLandingStateQueue = new Queue<FlightLandingState>();
        //交通载具移动落地
        public static Queue<VehicleLandingState> VehicleLandingStateQueue = new Queue<VehicleLandingState>();

        //情侣提问动作

        //提问方卡片动画-落地
        static Queue<AskerCardAnimLandingState> AskerCardAnimLandingQueue = new Queue<AskerCardAnimLandingState>();

        //回复方卡片动画-落地
        static Queue<ReceiveCardAnimLandingState> ReceiveCardAnimLandingQueue = new Queue<ReceiveCardAnimLandingState>();

        //游泳移动状态
        static Queue<SwimmingState> SwimmingQueue = new Queue<SwimmingState>();

        //摩天楼的摩天轮状态
        static Queue<SitDownWheelState> WheelQueue = new Queue<SitDownWheelState>();

        //摩天楼的翘翘板状态
        static Queue<SitDownSeesawState> SeesawQueue = new Queue<SitDownSeesawState>();

        //摩天楼滑滑梯状态
        static Queue<SitDownMuwuState> MuwuQueue = new Queue<SitDownMuwuState>();

        /// <summary>
        /// This queue and the one below are public. Code outside the factory can therefore enqueue
        /// or dequeue instances directly, skipping the field setup that GetOnceInteraction2State
        /// and GetSitDownCopterState perform.
        /// </summary>
        public static Queue<RoomOnceInteraction2> OnceInteraction2StateQueue = new Queue<RoomOnceInteraction2>();
        /// <summary>
        /// SitDownCopterState needs four values from its getter; an instance taken straight from
        /// this public queue keeps the values of its last use.
        /// </summary>
        public static Queue<SitDownCopterState> CopterStateQueue = new Queue<SitDownCopterState>();

        //魔棒姿态状态
        static Queue<MagicWandState> MagicWandQueue = new Queue<MagicWandState>();

        //符玛宠物动作状态
        static Queue<FumoPetAnimState> FumoPetQueue = new Queue<FumoPetAnimState>();

        //微识宠物动作状态
        static Queue<WeishiPetAnimState> WeishiPetQueue = new Queue<WeishiPetAnimState>();

        //乞讨动作状态
        static Queue<BeggingState> BeggingQueue = new Queue<BeggingState>();
        //嘉年华通用状态
        static Queue<DrinkState> DrinkQueue = new Queue<DrinkState>();

        #endregion

        #region 获取状态

        /// <summary>
        /// Returns a PlantBoZhongState set to play animName. Queue is first-in first-out, so the
        /// instance disposed longest ago is reused first. The plant and battle getters that follow
        /// have this same shape and differ only in their queue and type.
        /// </summary>
        public static PlantBoZhongState GetPlantBoZhongState(string animName)
        {
            // Count is checked first because Queue.Dequeue throws InvalidOperationException on an
            // empty queue. An empty pool therefore falls through to construction.
            if (plantBoZhongQueue.Count > 0)
            {
                var state = plantBoZhongQueue.Dequeue();
                // Only animName is rewritten on reuse. Every other member keeps whatever its
                // previous run left in it.
                state.animName = animName;
                return state;
            }
            else
            {
                // A newly built instance is not recorded anywhere. It joins the pool only if the
                // caller later passes it to DisposeState with eCharState.PlantBoZhong.
                return new PlantBoZhongState { animName = animName };
            }
        }
        /// <summary>
        /// Same dequeue-or-construct path for PlantChanChuState. DisposeState puts it back under
        /// eCharState.PlantChanChu.
        /// </summary>
        public static PlantChanChuState GetPlantChanChuState(string animName)
        {
            if (plantChanChuQueue.Count > 0)
            {
                var state = plantChanChuQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new PlantChanChuState { animName = animName };
            }
        }
        /// <summary>
        /// Reuses or builds a PlantShouHuoState with the given animName. It is recycled through the
        /// eCharState.PlantShouHuo case.
        /// </summary>
        public static PlantShouHuoState GetPlantShouHuoState(string animName)
        {
            if (plantShouHuoQueue.Count > 0)
            {
                var state = plantShouHuoQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new PlantShouHuoState { animName = animName };
            }
        }
        /// <summary>
        /// PlantJiaoShuiState follows the same pattern. Its enum value in DisposeState is
        /// eCharState.PlantJiaoShui.
        /// </summary>
        public static PlantJiaoShuiState GetPlantJiaoShuiState(string animName)
        {
            if (plantJiaoShuiQueue.Count > 0)
            {
                var state = plantJiaoShuiQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new PlantJiaoShuiState { animName = animName };
            }
        }
        /// <summary>
        /// PlantShiFeiState follows the same pattern and is returned under eCharState.PlantShiFei.
        /// </summary>
        public static PlantShiFeiState GetPlantShiFeiState(string animName)
        {
            if (plantShiFeiQueue.Count > 0)
            {
                var state = plantShiFeiQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new PlantShiFeiState { animName = animName };
            }
        }
        /// <summary>
        /// Hands out a BattleShowTimeDaiJiState from battleShowTimeIdleQueue. The method and the
        /// queue say Idle, while the type and the eCharState value that DisposeState expects say
        /// DaiJi.
        /// </summary>
        public static BattleShowTimeDaiJiState GetBattleShowTimeIdleState(string animName)
        {
            if (battleShowTimeIdleQueue.Count > 0)
            {
                var state = battleShowTimeIdleQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new BattleShowTimeDaiJiState { animName = animName };
            }
        }
        /// <summary>
        /// BattleShowTimeQiShouState comes from its own queue and returns to it through
        /// eCharState.BattleShowTimeQiShou.
        /// </summary>
        public static BattleShowTimeQiShouState GetBattleShowTimeQiShouState(string animName)
        {
            if (battleShowTimeQiShouQueue.Count > 0)
            {
                var state = battleShowTimeQiShouQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new BattleShowTimeQiShouState { animName = animName };
            }
        }
        /// <summary>
        /// BattleShowTimeJieShuState is recycled through eCharState.BattleShowTimeJieShu.
        /// </summary>
        public static BattleShowTimeJieShuState GetBattleShowTimeJieShuState(string animName)
        {
            if (battleShowTimeJieShuQueue.Count > 0)
            {
                var state = battleShowTimeJieShuQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new BattleShowTimeJieShuState { animName = animName };
            }
        }
        /// <summary>
        /// Reuses or builds a BattleIdleState with the given animName. Only animName is reset, as
        /// in the other battle getters.
        /// </summary>
        public static BattleIdleState GetBattleIdleState(string animName)
        {
            if (battleIdleQueue.Count > 0)
            {
                var state = battleIdleQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new BattleIdleState { animName = animName };
            }
        }
        /// <summary>
        /// BattleNormalAtkState follows the same pattern and returns to its pool under
        /// eCharState.BattleNormalAtk.
        /// </summary>
        public static BattleNormalAtkState GetBattleNormalAtkState(string animName)
        {
            if (battleNormalAtkQueue.Count > 0)
            {
                var state = battleNormalAtkQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new BattleNormalAtkState { animName = animName };
            }
        }
        /// <summary>
        /// Draws from battleSkillAtkQueue. The start and end phase types below have separate pools,
        /// so each phase of a skill takes its own instance.
        /// </summary>
        public static BattleSkillAtkState GetBattleSkillState(string animName)
        {
            if (battleSkillAtkQueue.Count > 0)
            {
                var state = battleSkillAtkQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new BattleSkillAtkState { animName = animName };
            }
        }
        /// <summary>
        /// The matching DisposeState case is eCharState.BattleSkillAtkstart, with a lower-case s.
        /// </summary>
        public static BattleSkillAtkStartState GetBattleSkillStartState(string animName)
        {
            if (battleSkillAtkStartQueue.Count > 0)
            {
                var state = battleSkillAtkStartQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new BattleSkillAtkStartState { animName = animName };
            }
        }
        /// <summary>
        /// BattleSkillAtkEndState is recycled through eCharState.BattleSkillAtkEnd.
        /// </summary>
        public static BattleSkillAtkEndState GetBattleSkillEndState(string animName)
        {
            if (battleSkillAtkEndQueue.Count > 0)
            {
                var state = battleSkillAtkEndQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new BattleSkillAtkEndState { animName = animName };
            }
        }
        /// <summary>
        /// BattleShowTimeState has a pool separate from the three BattleShowTime phase types above,
        /// and its case is eCharState.BattleShowTime.
        /// </summary>
        public static BattleShowTimeState GetBattleShowTimeState(string animName)
        {
            if (battleShowTimeQueue.Count > 0)
            {
                var state = battleShowTimeQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new BattleShowTimeState { animName = animName };
            }
        }
        /// <summary>
        /// Returns a BattleFaildState. DisposeState takes it back under eCharState.BattleFaild.
        /// </summary>
        public static BattleFaildState GetBattleFaildState(string animName)
        {
            if (battleFaildQueue.Count > 0)
            {
                var state = battleFaildQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new BattleFaildState { animName = animName };
            }
        }
        /// <summary>
        /// BattleFaildIdleState follows the same pattern, with eCharState.BattleFaildIdle as its
        /// dispose key.
        /// </summary>
        public static BattleFaildIdleState GetBattleFaildIdleState(string animName)
        {
            if (battleFaildIdleQueue.Count > 0)
            {
                var state = battleFaildIdleQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new BattleFaildIdleState { animName = animName };
            }
        }
        /// <summary>
        /// Reuses or builds a FishingIdleAnimState and sets its animName. Like the plant getters,
        /// it changes nothing else on a reused instance.
        /// </summary>
        public static FishingIdleAnimState GetFishingIdle(string animName)
        {
            if (FishingIdleQueue.Count > 0)
            {
                var state = FishingIdleQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new FishingIdleAnimState { animName = animName };
            }
        }

        /// <summary>
        /// Same pattern for FishingSwingAnimState, setting only animName.
        /// </summary>
        public static FishingSwingAnimState GetFishingSwing(string animName)
        {
            if (FishingSwingQueue.Count > 0)
            {
                var state = FishingSwingQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new FishingSwingAnimState { animName = animName };
            }
        }

        /// <summary>
        /// This getter writes the name into m_animName rather than into an animName member. Both
        /// the reuse branch and the construction branch set that same member.
        /// </summary>
        public static FishingCompleteAnimState GetFishingComplete(string animName)
        {
            if (FishingCompleteQueue.Count > 0)
            {
                var state = FishingCompleteQueue.Dequeue();
                state.m_animName = animName;
                return state;
            }
            else
            {
                return new FishingCompleteAnimState { m_animName = animName };
            }
        }

        /// <summary>
        /// Takes no arguments and sets nothing, so a pooled IdleState comes back exactly as
        /// DisposeState received it; this method performs no reset.
        /// </summary>
        public static IdleState GetIdleState()
        {
            if (IdleQueue.Count > 0)
            {
                return IdleQueue.Dequeue();
            }
            else
            {
                return new IdleState();
            }
        }


        /// <summary>
        /// Reuses or builds a OnceAnimState and stores the clip name in OnceAnimName. The instance
        /// returns to its pool through the eCharState.OnceAnim case.
        /// </summary>
        public static OnceAnimState GetOnceAnimState(string animName)
        {
            if (OnceAnimQueue.Count > 0)
            {
                var state = OnceAnimQueue.Dequeue();
                state.OnceAnimName = animName;
                return state;
            }
            else
            {
                return new OnceAnimState { OnceAnimName = animName };
            }
        }

        /// <summary>
        /// OptionalAnimState uses the same OnceAnimName member as OnceAnimState. The two types
        /// still have separate pools and cannot be swapped.
        /// </summary>
        public static OptionalAnimState GetOptionalAnimState(string animName)
        {
            if (OptionalAnimQueue.Count > 0)
            {
                var state = OptionalAnimQueue.Dequeue();
                state.OnceAnimName = animName;
                return state;
            }
            else
            {
                return new OptionalAnimState { OnceAnimName = animName };
            }
        }

        /// <summary>
        /// CostumesAnimState also stores its clip in OnceAnimName and is drawn from
        /// CostumesAnimQueue.
        /// </summary>
        public static CostumesAnimState GetCostumesAnimState(string animName)
        {
            if (CostumesAnimQueue.Count > 0)
            {
                var state = CostumesAnimQueue.Dequeue();
                state.OnceAnimName = animName;
                return state;
            }
            else
            {
                return new CostumesAnimState { OnceAnimName = animName };
            }
        }

        /// <summary>
        /// Like GetIdleState, this takes no arguments and returns a pooled LoopAnimState unchanged.
        /// </summary>
        public static LoopAnimState GetLoopAnimState()
        {
            if (LoopAnimQueue.Count > 0)
            {
                return LoopAnimQueue.Dequeue();
            }
            else
            {
                return new LoopAnimState();
            }
        }

        /// <summary>
        /// Fills all five dance members on both branches. For example, calling it with animTime 2.5
        /// and bpm 120 on a reused instance leaves DanceTime at 2.5 and MusicBPM at 120 whatever it
        /// held when disposed, and replaces the previous AudioSource and controller.
        /// </summary>
        public static DanceAnimState GetDanceAnimState(DanceAnimData animConfig, float animTime, float bpm, AudioSource source, DanceAnimController animCtrl)
        {
            if (DanceAnimQueue.Count > 0)
            {
                var state = DanceAnimQueue.Dequeue();
                state.DanceTime = animTime;
                state.AnimationConfig = animConfig;
                state.MusicBPM = bpm;
                state.MusicSource = source;
                state.AnimCtrl = animCtrl;
                return state;
            }
            else
            {
                // The construction branch sets the same five members as the reuse branch, so a new
                // instance and a pooled one start with the same inputs.
                return new DanceAnimState { DanceTime = animTime, AnimationConfig = animConfig, MusicBPM = bpm, MusicSource = source, AnimCtrl = animCtrl };
            }
        }

        /// <summary>
        /// DanceIdleState is reused with no arguments and no reset, and is returned through
        /// eCharState.DanceIdle.
        /// </summary>
        public static DanceIdleState GetDanceIdleState()
        {
            if (DanceIdleQueue.Count > 0)
            {
                return DanceIdleQueue.Dequeue();
            }
            else
            {
                return new DanceIdleState();
            }
        }
        /// <summary>
        /// Reuses or builds a DanceOnceAnimState with OnceAnimName set. Its pool is separate from
        /// the general OnceAnimState pool.
        /// </summary>
        public static DanceOnceAnimState GetDanceOnceAnimState(string animName)
        {
            if (DanceOnceAnimQueue.Count > 0)
            {
                var state = DanceOnceAnimQueue.Dequeue();
                state.OnceAnimName = animName;
                return state;
            }
            else
            {
                return new DanceOnceAnimState { OnceAnimName = animName };
            }
        }
        /// <summary>
        /// Sets AnimController from the argument on both branches. A null animCtrl is stored as
        /// given.
        /// </summary>
        public static DanceMissState GetDanceMissState(DanceAnimController animCtrl)
        {
            if (DanceMissQueue.Count > 0)
            {
                var state = DanceMissQueue.Dequeue();
                state.AnimController = animCtrl;
                return state;
            }
            else
            {
                return new DanceMissState { AnimController = animCtrl };
            }
        }

        /// <summary>
        /// finishMove defaults to null and is always written. For example, GetWalkState(pos) on a
        /// reused instance clears any callback left from an earlier walk instead of carrying it
        /// over.
        /// </summary>
        public static WalkState GetWalkState(Vector3 destPos, Action finishMove = null)
        {
            if (WalkQueue.Count > 0)
            {
                var state = WalkQueue.Dequeue();
                state.DestPosition = destPos;
                state.finishMove = finishMove;
                return state;
            }
            else
            {
                return new WalkState { DestPosition = destPos, finishMove = finishMove };
            }
        }
        
        /// <summary>
        /// Only DestPosition is written, since HotSpringMoveState takes no completion callback from
        /// this factory.
        /// </summary>
        public static HotSpringMoveState GetHotSpringMoveState(Vector3 destPos)
        {
            if (HotSpringMoveQueue.Count > 0)
            {
                var state = HotSpringMoveQueue.Dequeue();
                state.DestPosition = destPos;
                return state;
            }
            else
            {
                return new HotSpringMoveState { DestPosition = destPos };
            }
        }

        /// <summary>
        /// Unlike GetWalkState, finishMove has no default and must be passed. Passing null stores
        /// null and clears any earlier callback.
        /// </summary>
        public static RunState GetRunState(Vector3 destPos, Action finishMove)
        {
            if (RunQueue.Count > 0)
            {
                var state = RunQueue.Dequeue();
                state.DestPosition = destPos;
                state.finishMove = finishMove;
                return state;
            }
            else
            {
                 return new RunState { DestPosition = destPos, finishMove = finishMove };
            }
        }
        /// <summary>
        /// Stores the vehicle reference on the state. A pooled RideIdleState keeps pointing at its
        /// last vehicle until this getter overwrites it.
        /// </summary>
        public static RideIdleState GetRideIdleState(PlayerVehicle vehicle)
        {
            if (RideIdleQueue.Count > 0)
            {
                var state = RideIdleQueue.Dequeue();
                state.Vehicle = vehicle;
                return state;
            }
            else
            {
                return new RideIdleState { Vehicle = vehicle };
            }
        }
        /// <summary>
        /// Writes both the vehicle and the destination, so a reused RideMoveState never moves
        /// toward a previous target.
        /// </summary>
        public static RideMoveState GetRideMoveState(PlayerVehicle vehicle, Vector3 destPos)
        {
            if (RideMoveQueue.Count > 0)
            {
                var state = RideMoveQueue.Dequeue();
                state.Vehicle = vehicle;
                state.DestPosition = destPos;
                return state;
            }
            else
            {
                return new RideMoveState { Vehicle = vehicle, DestPosition = destPos };
            }
        }

        /// <summary>
        /// PassengerIdleState receives only the vehicle and is recycled through
        /// eCharState.PassengerIdle.
        /// </summary>
        public static PassengerIdleState GetPassengerIdleState(PlayerVehicle vehicle)
        {
            if (PassengerIdleQueue.Count > 0)
            {
                var state = PassengerIdleQueue.Dequeue();
                state.Vehicle = vehicle;
                return state;
            }
            else
            {
                return new PassengerIdleState { Vehicle = vehicle };
            }
        }
        /// <summary>
        /// Sets three members: the vehicle, the owner's Transform and the destination. All three
        /// are overwritten on reuse.
        /// </summary>
        public static PassengerMoveState GetPassengerMoveState(PlayerVehicle vehicle, Transform ownerTrans, Vector3 dest)
        {
            if (PassengerMoveQueue.Count > 0)
            {
                var state = PassengerMoveQueue.Dequeue();
                state.Vehicle = vehicle;
                state.OwnerTrans = ownerTrans;
                state.DestPosition = dest;
                return state;
            }
            else
            {
                return new PassengerMoveState { Vehicle = vehicle, OwnerTrans = ownerTrans, DestPosition = dest };
            }
        }

        /// <summary>
        /// Takes no arguments and returns a pooled HoverState as it was disposed.
        /// </summary>
        public static HoverState GetHoverState()
        {
            if (HoverQueue.Count > 0)
            {
                return HoverQueue.Dequeue(); ;
            }
            else
            {
                return new HoverState();
            }
        }

        /// <summary>
        /// Writes the destination, flySpeed into fly_speed, and finishMove, which defaults to null.
        /// Omitting the callback on reuse therefore clears the previous one.
        /// </summary>
        public static FlyState GetFlyState(Vector3 pos, float flySpeed, Action finishMove = null)
        {
            if (FlyQueue.Count > 0)
            {
                var state = FlyQueue.Dequeue();
                state.DestPosition = pos;
                state.fly_speed = flySpeed;
                state.finishMove = finishMove;
                return state;
            }
            else
            {
                return new FlyState { DestPosition = pos, fly_speed = flySpeed, finishMove = finishMove };
            }
        }
        
        /// <summary>
        /// The card-animation getters below store the AnimationCard in Card on both branches. Their
        /// begin, idle and end variants take nothing else.
        /// </summary>
        public static AskerCardAnimBeginState GetAskerCardAnimBeginState(AnimationCard card)
        {
            if (AskerCardAnimBeginQueue.Count > 0)
            {
                var state = AskerCardAnimBeginQueue.Dequeue();
                state.Card = card;
                return state;
            }
            else
            {
                return new AskerCardAnimBeginState { Card = card };
            }
        }

        /// <summary>
        /// AskerCardAnimIdleState takes only the card and is recycled through
        /// eCharState.AskerCardAnimIdle.
        /// </summary>
        public static AskerCardAnimIdleState GetAskerCardAnimIdleState(AnimationCard card)
        {
            if (AskerCardAnimIdleQueue.Count > 0)
            {
                var state = AskerCardAnimIdleQueue.Dequeue();
                state.Card = card;
                return state;
            }
            else
            {
                return new AskerCardAnimIdleState { Card = card };
            }
        }

        /// <summary>
        /// The asker's move state gets a fixed Vector3 destination, while the receiver's move state
        /// further down gets a Transform.
        /// </summary>
        public static AskerCardAnimMoveState GetAskerCardAnimMoveState(AnimationCard card, Vector3 dest)
        {
            if (AskerCardAnimMoveQueue.Count > 0)
            {
                var state = AskerCardAnimMoveQueue.Dequeue();
                state.Card = card;
                state.DestPosition = dest;
                return state;
            }
            else
            {
                return new AskerCardAnimMoveState { Card = card, DestPosition = dest };
            }
        }

        /// <summary>
        /// AskerCardAnimEndState receives the card only and returns under
        /// eCharState.AskerCardAnimEnd.
        /// </summary>
        public static AskerCardAnimEndState GetAskerCardAnimEndState(AnimationCard card)
        {
            if (AskerCardAnimEndQueue.Count > 0)
            {
                var state = AskerCardAnimEndQueue.Dequeue();
                state.Card = card;
                return state;
            }
            else
            {
                return new AskerCardAnimEndState { Card = card };
            }
        }

        /// <summary>
        /// Builds or reuses the receiver-side begin state. Asker and receiver types each have their
        /// own queues.
        /// </summary>
        public static ReceiveCardAnimBeginState GetReceiveCardAnimBeginState(AnimationCard card)
        {
            if (ReceiveCardAnimBeginQueue.Count > 0)
            {
                var state = ReceiveCardAnimBeginQueue.Dequeue();
                state.Card = card;
                return state;
            }
            else
            {
                return new ReceiveCardAnimBeginState { Card = card };
            }
        }

        /// <summary>
        /// ReceiveCardAnimIdleState follows the same card-only pattern, with
        /// eCharState.ReceiveCardAnimIdle as its dispose key.
        /// </summary>
        public static ReceiveCardAnimIdleState GetReceiveCardAnimIdleState(AnimationCard card)
        {
            if (ReceiveCardAnimIdleQueue.Count > 0)
            {
                var state = ReceiveCardAnimIdleQueue.Dequeue();
                state.Card = card;
                return state;
            }
            else
            {
                return new ReceiveCardAnimIdleState { Card = card };
            }
        }

        /// <summary>
        /// Stores a Transform in TargetTrans rather than a Vector3, unlike
        /// GetAskerCardAnimMoveState.
        /// </summary>
        public static ReceiveCardAnimMoveState GetReceiveCardAnimMoveState(AnimationCard card, Transform target)
        {
            if (ReceiveCardAnimMoveQueue.Count > 0)
            {
                var state = ReceiveCardAnimMoveQueue.Dequeue();
                state.Card = card;
                state.TargetTrans = target;
                return state;
            }
            else
            {
                return new ReceiveCardAnimMoveState { Card = card, TargetTrans = target };
            }
        }

        /// <summary>
        /// ReceiveCardAnimEndState takes the card only and is recycled through
        /// eCharState.ReceiveCardAnimEnd.
        /// </summary>
        public static ReceiveCardAnimEndState GetReceiveCardAnimEndState(AnimationCard card)
        {
            if (ReceiveCardAnimEndQueue.Count > 0)
            {
                var state = ReceiveCardAnimEndQueue.Dequeue();
                state.Card = card;
                return state;
            }
            else
            {
                return new ReceiveCardAnimEndState { Card = card };
            }
        }

        /// <summary>
        /// The method says Ask while the type says Asker. DisposeState returns it under
        /// eCharState.AskerCoupleAnimIdle.
        /// </summary>
        public static AskerCoupleAnimIdleState GetAskCoupleAnimIdleState(AnimationCard card)
        {
            if (AskCoupleAnimIdleQueue.Count > 0)
            {
                var state = AskCoupleAnimIdleQueue.Dequeue();
                state.Card = card;
                return state;
            }
            else
            {
                return new AskerCoupleAnimIdleState { Card = card };
            }
        }

        /// <summary>
        /// ReceiveCoupleAnimIdleState receives only the card.
        /// </summary>
        public static ReceiveCoupleAnimIdleState GetReceiveCoupleAnimIdleState(AnimationCard card)
        {
            if (ReceiveCoupleAnimIdleQueue.Count > 0)
            {
                var state = ReceiveCoupleAnimIdleQueue.Dequeue();
                state.Card = card;
                return state;
            }
            else
            {
                return new ReceiveCoupleAnimIdleState { Card = card };
            }
        }

        /// <summary>
        /// Also stores callback. Reuse overwrites it, so a pooled instance does not fire a delegate
        /// from its previous use unless the caller passes the same one.
        /// </summary>
        public static AskerCoupleAnimOnceState GetAskCoupleAnimOnceState(AnimationCard card, Action callback)
        {
            if (AskCoupleAnimOnceQueue.Count > 0)
            {
                var state = AskCoupleAnimOnceQueue.Dequeue();
                state.Card = card;
                state.callback = callback;
                return state;
            }
            else
            {
                return new AskerCoupleAnimOnceState {Card = card, callback = callback};
            }
        }

        /// <summary>
        /// The receiving side of the couple once-animation takes only the card and no callback.
        /// </summary>
        public static ReceiveCoupleAnimOnceState GetReceiveCoupleAnimOnceState(AnimationCard card)
        {
            if (ReceiveCoupleAnimOnceQueue.Count > 0)
            {
                var state = ReceiveCoupleAnimOnceQueue.Dequeue();
                state.Card = card;
                return state;
            }
            else
            {
                return new ReceiveCoupleAnimOnceState { Card = card };
            }
        }
        /// <summary>
        /// Stores the chair Transform and its Item_t_scene_interaction row. Both are replaced on
        /// reuse.
        /// </summary>
        public static RotateState GetRotateState(Transform chairTrans, Item_t_scene_interaction config)
        {
            if (RotateStateQueue.Count > 0)
            {
                var state = RotateStateQueue.Dequeue();
                state.chairTrans = chairTrans;
                state.config = config;
                return state;
            }
            else
            {
                return new RotateState { chairTrans = chairTrans, config = config };
            }
        }
        /// <summary>
        /// Same two inputs as GetRotateState, in the same order, but with a separate pool keyed by
        /// eCharState.BeginSitDown.
        /// </summary>
        public static BeginSitDownState GetBeginSitDownState(Transform chairTrans, Item_t_scene_interaction config)
        {
            if (BeginSitDownStateQueue.Count > 0)
            {
                var state = BeginSitDownStateQueue.Dequeue();
                state.chairTrans = chairTrans;
                state.config = config;
                return state;
            }
            else
            {
                return new BeginSitDownState { chairTrans = chairTrans, config = config };
            }
        }

        /// <summary>
        /// The parameter order is swapped here: config first, with chairTrans optional and stored
        /// in chairTransform. For example, GetSitDownState(cfg) on a reused instance sets
        /// chairTransform to null.
        /// </summary>
        public static SitDownState GetSitDownState(Item_t_scene_interaction config, Transform chairTrans = null)
        {
            if (SitDownStateQueue.Count > 0)
            {
                var state = SitDownStateQueue.Dequeue();
                state.chairTransform = chairTrans;
                state.config = config;
                return state;
            }
            else
            {
                 return new SitDownState { chairTransform = chairTrans, config = config };
            }
        }

        /// <summary>
        /// isFly sits between chairTrans and config in the parameter list, though the body sets it
        /// last. Callers must match that order.
        /// </summary>
        public static EndSitDownState GetEndSitDownState(Transform chairTrans, bool isFly, Item_t_scene_interaction config)
        {
            if (EndSitDownStateQueue.Count > 0)
            {
                var state = EndSitDownStateQueue.Dequeue();
                state.chairTrans = chairTrans;
                state.config = config;
                state.isFly = isFly;
                return state;
            }
            else
            {
                 return new EndSitDownState { chairTrans = chairTrans, config = config, isFly = isFly };
            }
        }

        /// <summary>
        /// isSelf comes first here. endEffect is a GameObject reference held by the state until the
        /// next reuse overwrites it.
        /// </summary>
        public static RoomOnceInteraction GetOnceInteractionState(bool isSelf, Transform chairTrans, GameObject endEffect, Item_t_scene_interaction config)
        {
            if (OnceInteractionStateQueue.Count > 0)
            {
                var state = OnceInteractionStateQueue.Dequeue();
                state.chairTrans = chairTrans;
                state.config = config;
                state.isSelf = isSelf;
                state.endEffect = endEffect;
                return state;
            }
            else
            {
                return new RoomOnceInteraction { chairTrans = chairTrans, config = config, isSelf = isSelf, endEffect = endEffect };
            }
        }

        /// <summary>
        /// A reused instance gets the requested order, as a new one gets it from the constructor.
        /// </summary>
        public static IdolThroneAnimState GetIdolThroneState(uint order)
        {
            if(IdolThroneStateQueue.Count > 0)
            {
                var state = IdolThroneStateQueue.Dequeue();
                state.CurrOrder = order;
                return state;
            }
            else
            {
                return new IdolThroneAnimState(order);
            }
        }

        /// <summary>
        /// intervalTime defaults to 10. For example, GetDanceIntervalAnimState("x") yields
        /// OnceAnimName "x" and IntervalTime 10 on both the reuse and construction branches.
        /// </summary>
        public static DanceIntervalAnimState GetDanceIntervalAnimState(string animName, float intervalTime = 10f)
        {
            if (DanceIntervalAnimStateQueue.Count > 0)
            {
                var state = DanceIntervalAnimStateQueue.Dequeue();
                state.OnceAnimName = animName;
                state.IntervalTime = intervalTime;
                return state;
            }
            else
            {
                return new DanceIntervalAnimState { OnceAnimName = animName, IntervalTime = intervalTime };
            }
        }
        /// <summary>
        /// Only landingPos is set. FlightLandingStateQueue is public, so instances put there
        /// directly bypass this setup.
        /// </summary>
        public static FlightLandingState GetFlightLandingAnimState(Vector3 landingPos)
        {
            if (FlightLandingStateQueue.Count > 0)
            {
                var state = FlightLandingStateQueue.Dequeue();
                state.landingPos = landingPos;
                return state;
            }
            else
            {
                return new FlightLandingState { landingPos = landingPos };
            }
        }
        /// <summary>
        /// Writes the vehicle and the landing position. The pool is public, like the flight landing
        /// pool.
        /// </summary>
        public static VehicleLandingState GetVehicleLandingAnimState(PlayerVehicle vehicle, Vector3 landingPos)
        {
            if (VehicleLandingStateQueue.Count > 0)
            {
                var state = VehicleLandingStateQueue.Dequeue();
                state.Vehicle = vehicle;
                state.landingPos = landingPos;
                return state;
            }
            else
            {
                return new VehicleLandingState { Vehicle = vehicle, landingPos = landingPos };
            }
        }
        /// <summary>
        /// Stores the card, the landing position and roleID, all three on either branch.
        /// </summary>
        public static AskerCardAnimLandingState GetAskerCardAnimLandingState(AnimationCard card, Vector3 landingPos, uint roleID)
        {
            if (AskerCardAnimLandingQueue.Count > 0)
            {
                var state = AskerCardAnimLandingQueue.Dequeue();
                state.Card = card;
                state.landingPos = landingPos;
                state.roleID = roleID;
                return state;
            }
            else
            {
                return new AskerCardAnimLandingState { Card = card, landingPos = landingPos, roleID = roleID };
            }
        }

        /// <summary>
        /// Same three members as the asker landing state. The position parameter here is named pos
        /// but lands in landingPos.
        /// </summary>
        public static ReceiveCardAnimLandingState GetReceiveCardAnimLandingState(AnimationCard card, Vector3 pos, uint roleID)
        {
            if (ReceiveCardAnimLandingQueue.Count > 0)
            {
                var state = ReceiveCardAnimLandingQueue.Dequeue();
                state.Card = card;
                state.landingPos = pos;
                state.roleID = roleID;
                return state;
            }
            else
            {
                return new ReceiveCardAnimLandingState { Card = card, landingPos = pos, roleID = roleID };
            }
        }

        /// <summary>
        /// targetPos is stored as DestPosition. The instance is recycled through
        /// eCharState.Swimming.
        /// </summary>
        public static SwimmingState GetSwimmingState(Vector3 targetPos)
        {
            if (SwimmingQueue.Count > 0)
            {
                var state = SwimmingQueue.Dequeue();
                state.DestPosition = targetPos;
                return state;
            }
            else
            {
                return new SwimmingState { DestPosition = targetPos };
            }
        }

        /// <summary>
        /// Named SkyWheel, but the type is SitDownWheelState, the queue is WheelQueue and the
        /// dispose key is eCharState.SitDownWheel. Its standUpPos is a Vector3, whereas the seesaw
        /// and Muwu states take a Transform.
        /// </summary>
        public static SitDownWheelState GetSkyWheelState(Transform sitPos, Vector3 standUpPos)
        {
            if (WheelQueue.Count > 0)
            {
                var state = WheelQueue.Dequeue();
                state.sitPos = sitPos;
                state.standUpPos = standUpPos;
                return state;
            }
            else
            {
                return new SitDownWheelState { sitPos = sitPos, standUpPos = standUpPos };
            }
        }
        /// <summary>
        /// Both inputs are Transforms and are overwritten on reuse.
        /// </summary>
        public static SitDownSeesawState GetSeesawState(Transform sitPos, Transform standUpPos)
        {
            if (SeesawQueue.Count > 0)
            {
                var state = SeesawQueue.Dequeue();
                state.sitPos = sitPos;
                state.standUpPos = standUpPos;
                return state;
            }
            else
            {
                return new SitDownSeesawState { sitPos = sitPos, standUpPos = standUpPos };
            }
        }
        /// <summary>
        /// Same member layout as SitDownSeesawState, but a distinct type and pool.
        /// </summary>
        public static SitDownMuwuState GetMuwuState(Transform sitPos, Transform standUpPos)
        {
            if (MuwuQueue.Count > 0)
            {
                var state = MuwuQueue.Dequeue();
                state.sitPos = sitPos;
                state.standUpPos = standUpPos;
                return state;
            }
            else
            {
                return new SitDownMuwuState { sitPos = sitPos, standUpPos = standUpPos };
            }
        }
        /// <summary>
        /// prefabItem is stored as prefabItemObj, alongside the chair Transform and config.
        /// </summary>
        public static RoomOnceInteraction2 GetOnceInteraction2State(Transform chairTrans, Item_t_scene_interaction config, GameObject prefabItem)
        {
            if (OnceInteraction2StateQueue.Count > 0)
            {
                var state = OnceInteraction2StateQueue.Dequeue();
                state.chairTrans = chairTrans;
                state.config = config;
                state.prefabItemObj = prefabItem;
                return state;
            }
            else
            {
                return new RoomOnceInteraction2 { chairTrans = chairTrans, config = config ,prefabItemObj = prefabItem};
            }
        }
        /// <summary>
        /// Sets four members: the seat Transform, the Animation component, isSelf and flyTime. Each
        /// is rewritten on reuse.
        /// </summary>
        public static SitDownCopterState GetSitDownCopterState(Transform sitDownPos, Animation copterAnim, bool isSelf,float flyTime)
        {
            if (CopterStateQueue.Count > 0)
            {
                var state = CopterStateQueue.Dequeue();
                state.sitDownPos = sitDownPos;
                state.copterAnim = copterAnim;
                state.isSelf = isSelf;
                state.flyTime = flyTime;
                return state;
            }
            else
            {
                return new SitDownCopterState { sitDownPos = sitDownPos, copterAnim = copterAnim, isSelf = isSelf,flyTime = flyTime };
            }
        }
        /// <summary>
        /// The byte Id goes into groupId, so it ranges from 0 to 255. The state returns through
        /// eCharState.UseMagicWand.
        /// </summary>
        public static MagicWandState GetMagicWandState(string animName,byte Id)
        {
            if (MagicWandQueue.Count > 0)
            {
                var state = MagicWandQueue.Dequeue();
                state.animName = animName;
                state.groupId = Id;
                return state;
            }
            else
            {
                return new MagicWandState { animName = animName,groupId = Id };
            }
        }

        /// <summary>
        /// FumoPetAnimState receives only animName and is recycled through eCharState.FumoPet.
        /// </summary>
        public static FumoPetAnimState GetFumoPetState(string animName)
        {
            if (FumoPetQueue.Count > 0)
            {
                var state = FumoPetQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new FumoPetAnimState { animName = animName };
            }
        }
        /// <summary>
        /// Same pattern for WeishiPetAnimState, with eCharState.WeishiPet as its dispose key.
        /// </summary>
        public static WeishiPetAnimState GetWeishiPetState(string animName)
        {
            if (WeishiPetQueue.Count > 0)
            {
                var state = WeishiPetQueue.Dequeue();
                state.animName = animName;
                return state;
            }
            else
            {
                return new WeishiPetAnimState { animName = animName };
            }
        }

        /// <summary>
        /// Takes no arguments and does no reset, like GetIdleState.
        /// </summary>
        public static BeggingState GetBeggingState()
        {
            if (BeggingQueue.Count > 0)
            {
                 return BeggingQueue.Dequeue();
            }
            else
            {
                return new BeggingState();
            }
        }
        /// <summary>
        /// Stores the config row and the Action&lt;UInt32&gt; callback in drinkBack. Both are
        /// replaced on reuse, so an old callback is not kept.
        /// </summary>
        public static DrinkState GetDrinkState(Item_t_scene_interaction config, Action<UInt32> back)
        {
            if (DrinkQueue.Count > 0)
            {
                var state = DrinkQueue.Dequeue();
                state.config = config;
                state.drinkBack = back;
                return state;
            }
            else
            {
                return new DrinkState { config = config, drinkBack = back };
            }
        }
        #endregion

        #region 回收状态
        /// <summary>
        /// Returns a state to its pool according to type. The switch has no default, so an
        /// eCharState value with no case does nothing. Nothing checks for duplicates: disposing the
        /// same instance twice lets two later Get calls return one shared object. A null state
        /// passes the cast and is queued, and the matching Get would then hand back null or throw
        /// when writing its members.
        /// </summary>
        public static void DisposeState(eCharState type, CharacterState state)
        {
            // The eCharState value chooses the queue, not the runtime type of state. The caller
            // must pass a matching pair.
            switch (type)
            {
                case eCharState.Idle:
                    // An explicit cast throws InvalidCastException when state is some other type.
                    // That happens before Enqueue, so a mismatched pair leaves the pool unchanged.
                    IdleQueue.Enqueue((IdleState)state);
                    break;
                case eCharState.OnceAnim:
                    // The instance is queued with its OnceAnimName still set. The next
                    // GetOnceAnimState overwrites it.
                    OnceAnimQueue.Enqueue((OnceAnimState)state);
                    break;
                case eCharState.LoopAnim:
                    break;
                case eCharState.CostumesAnim:
                    break;
                case eCharState.OptionalAnim:
                    break;
                case eCharState.DanceAnim:
                    // A queued DanceAnimState keeps its AudioSource and controller references
                    // until the next GetDanceAnimState overwrites them.
                    DanceAnimQueue.Enqueue((DanceAnimState)state);
                    break;
                case eCharState.DanceIdle:
                    DanceIdleQueue.Enqueue((DanceIdleState)state);
                    break;
                case eCharState.DanceMiss:
                    DanceMissQueue.Enqueue((DanceMissState)state);
                    break;
                case eCharState.Walk:
                    // A queued WalkState still holds its finishMove delegate until GetWalkState
                    // writes over it.
                    WalkQueue.Enqueue((WalkState)state);
                    break;
                case eCharState.HotSpringMove:
                    break;
                case eCharState.RideIdle:
                    // Vehicle references stay on pooled ride and passenger states until their
                    // getters replace them.
                    RideIdleQueue.Enqueue((RideIdleState)state);
                    break;
                case eCharState.RideMove:
                    RideMoveQueue.Enqueue((RideMoveState)state);
                    break;
                case eCharState.PassengerIdle:
                    PassengerIdleQueue.Enqueue((PassengerIdleState)state);
                    break;
                case eCharState.PassengerMove:
                    PassengerMoveQueue.Enqueue((PassengerMoveState)state);
                    break;
                case eCharState.Hover:
                    HoverQueue.Enqueue((HoverState)state);
                    break;
                case eCharState.Fly:
                    // A pooled FlyState keeps its speed and callback until GetFlyState rewrites
                    // them.
                    FlyQueue.Enqueue((FlyState)state);
                    break;
                case eCharState.AskerCardAnimBegin:
                    // The card-animation cases from here on pair each eCharState value with the
                    // queue of the same name.
                    AskerCardAnimBeginQueue.Enqueue((AskerCardAnimBeginState)state);
                    break;
                case eCharState.AskerCardAnimIdle:
                    AskerCardAnimIdleQueue.Enqueue((AskerCardAnimIdleState)state);
                    break;
                case eCharState.AskerCardAnimMove:
                    AskerCardAnimMoveQueue.Enqueue((AskerCardAnimMoveState)state);
                    break;
                case eCharState.AskerCardAnimEnd:
                    AskerCardAnimEndQueue.Enqueue((AskerCardAnimEndState)state);
                    break;
                case eCharState.ReceiveCardAnimBegin:
                    ReceiveCardAnimBeginQueue.Enqueue((ReceiveCardAnimBeginState)state);
                    break;
                case eCharState.ReceiveCardAnimIdle:
                    ReceiveCardAnimIdleQueue.Enqueue((ReceiveCardAnimIdleState)state);
                    break;
                case eCharState.ReceiveCardAnimMove:
                    ReceiveCardAnimMoveQueue.Enqueue((ReceiveCardAnimMoveState)state);
                    break;
                case eCharState.ReceiveCardAnimEnd:
                    ReceiveCardAnimEndQueue.Enqueue((ReceiveCardAnimEndState)state);
                    break;
                case eCharState.Run:
                    // RunState goes back to RunQueue, and GetRunState overwrites its callback on
                    // reuse.
                    RunQueue.Enqueue((RunState)state);
                    break;
                case eCharState.BattleShowTimeDaiJi:
                    // eCharState.BattleShowTimeDaiJi maps to battleShowTimeIdleQueue, the pool
                    // that GetBattleShowTimeIdleState draws from.
                    battleShowTimeIdleQueue.Enqueue((BattleShowTimeDaiJiState)state);
                    break;
                case eCharState.BattleShowTimeQiShou:
                    battleShowTimeQiShouQueue.Enqueue((BattleShowTimeQiShouState)state);
                    break;
                case eCharState.BattleShowTimeJieShu:
                    battleShowTimeJieShuQueue.Enqueue((BattleShowTimeJieShuState)state);
                    break;
                case eCharState.BattleIdle:
                    battleIdleQueue.Enqueue((BattleIdleState)state);
                    break;
                case eCharState.BattleNormalAtk:
                    battleNormalAtkQueue.Enqueue((BattleNormalAtkState)state);
                    break;
                case eCharState.BattleSkillAtkstart:
                    // The lower-case BattleSkillAtkstart value is the one that feeds the skill
                    // start pool.
                    battleSkillAtkStartQueue.Enqueue((BattleSkillAtkStartState)state);
                    break;
                case eCharState.BattleSkillAtk:
                    battleSkillAtkQueue.Enqueue((BattleSkillAtkState)state);
                    break;
                case eCharState.BattleSkillAtkEnd:
                    battleSkillAtkEndQueue.Enqueue((BattleSkillAtkEndState)state);
                    break;
                case eCharState.BattleShowTime:
                    battleShowTimeQueue.Enqueue((BattleShowTimeState)state);
                    break;
                case eCharState.BattleFaild:
                    battleFaildQueue.Enqueue((BattleFaildState)state);
                    break;
                case eCharState.BattleFaildIdle:
                    battleFaildIdleQueue.Enqueue((BattleFaildIdleState)state);
                    break;
                case eCharState.Rotate:
                    RotateStateQueue.Enqueue((RotateState)state);
                    break;
                case eCharState.BeginSitDown:
                    BeginSitDownStateQueue.Enqueue((BeginSitDownState)state);
                    break;
                case eCharState.SitDownIng:
                    // eCharState.SitDownIng feeds SitDownStateQueue, which GetSitDownState draws
                    // from.
                    SitDownStateQueue.Enqueue((SitDownState)state);
                    break;
                case eCharState.EndSitDown:
                    // EndSitDownStateQueue is public, but this case is the route within the
                    // factory that fills it.
                    EndSitDownStateQueue.Enqueue((EndSitDownState)state);
                    break;
                case eCharState.AskerCoupleAnimIdle:
                    AskCoupleAnimIdleQueue.Enqueue((AskerCoupleAnimIdleState)state);
                    break;
                case eCharState.ReceiveCoupleAnimIdle:
                    ReceiveCoupleAnimIdleQueue.Enqueue((ReceiveCoupleAnimIdleState)state);
                    break;
                case eCharState.AskerCoupleAnimOnce:
                    AskCoupleAnimOnceQueue.Enqueue((AskerCoupleAnimOnceState)state);
                    break;
                case eCharState.ReceiveCoupleAnimOnce:
                    ReceiveCoupleAnimOnceQueue.Enqueue((ReceiveCoupleAnimOnceState)state);
                    break;
                // An IdolThroneAnimState goes back into the pool with its last order; GetIdolThroneState
                // sets the requested order on reuse.
                case eCharState.IdolThroneCharacterState:
                    IdolThroneStateQueue.Enqueue((IdolThroneAnimState)state);
                    break;
                case eCharState.DanceOnceAnim:
                    DanceOnceAnimQueue.Enqueue((DanceOnceAnimState)state);
                    break;
                case eCharState.DanceIntervalAnim:
                    // DanceIntervalAnimState is queued with its last IntervalTime.
                    // GetDanceIntervalAnimState resets that value, to 10 when none is given.
                    DanceIntervalAnimStateQueue.Enqueue((DanceIntervalAnimState)state);
                    break;
                case eCharState.FlightHover:
                    break;
                case eCharState.FlightLanding:
                    // Both landing states go back to their public queues here.
                    FlightLandingStateQueue.Enqueue((FlightLandingState)state);
                    break;
                case eCharState.FlightMove:
                    break;
                case eCharState.VehicleLanding:
                    VehicleLandingStateQueue.Enqueue((VehicleLandingState)state);
                    break;
                case eCharState.AskerCardAnimLanding:
                    AskerCardAnimLandingQueue.Enqueue((AskerCardAnimLandingState)state);
                    break;
                case eCharState.ReceiveCardAnimLanding:
                    ReceiveCardAnimLandingQueue.Enqueue((ReceiveCardAnimLandingState)state);
                    break;
                case eCharState.OnceInteraction:
                    break;
                case eCharState.OnceInteraction2:
                    break;
                case eCharState.Swimming:
                    // SwimmingState is recycled under eCharState.Swimming and gets a new
                    // DestPosition on reuse.
                    SwimmingQueue.Enqueue((SwimmingState)state);
                    break;
                case eCharState.SitDownWheel:
                    // The wheel, seesaw and Muwu states each return to their own queue under their
                    // SitDown enum values.
                    WheelQueue.Enqueue((SitDownWheelState)state);
                    break;
                case eCharState.SitDownSeesaw:
                    SeesawQueue.Enqueue((SitDownSeesawState)state);
                    break;
                case eCharState.SitDownMuwu:
                    MuwuQueue.Enqueue((SitDownMuwuState)state);
                    break;
                case eCharState.SitDownCopter:
                    break;
                case eCharState.UseMagicWand:
                    // eCharState.UseMagicWand feeds MagicWandQueue, the pool behind
                    // GetMagicWandState.
                    MagicWandQueue.Enqueue((MagicWandState)state);
                    break;
                case eCharState.PlantBoZhong:
                    // The plant cases are listed in a different order from their queue fields.
                    // Each still maps to the queue of the same type.
                    plantBoZhongQueue.Enqueue((PlantBoZhongState)state);
                    break;
                case eCharState.PlantShiFei:
                    plantShiFeiQueue.Enqueue((PlantShiFeiState)state);
                    break;
                case eCharState.PlantChanChu:
                    plantChanChuQueue.Enqueue((PlantChanChuState)state);
                    break;
                case eCharState.PlantJiaoShui:
                    plantJiaoShuiQueue.Enqueue((PlantJiaoShuiState)state);
                    break;
                case eCharState.PlantShouHuo:
                    plantShouHuoQueue.Enqueue((PlantShouHuoState)state);
                    break;
                case eCharState.FishingIdle:
                    break;
                case eCharState.FishingSwing:
                    break;
                case eCharState.FishingComplete:
                    break;
                case eCharState.FumoPet:
                    // The pet states are recycled by eCharState.FumoPet and eCharState.WeishiPet.
                    FumoPetQueue.Enqueue((FumoPetAnimState)state);
                    break;
                case eCharState.WeishiPet:
                    WeishiPetQueue.Enqueue((WeishiPetAnimState)state);
                    break;
                case eCharState.Begging:
                    BeggingQueue.Enqueue((BeggingState)state);
                    break;
                case eCharState.Drink:
                    // DrinkState is queued with its drinkBack delegate still attached until
                    // GetDrinkState replaces it.
                    DrinkQueue.Enqueue((DrinkState)state);
                    break;
            }
        }
        #endregion

    }
}
