using NewPlayer;

namespace Dance.Behavior
{
    /// <summary>
    /// The states an avatar's CharacterStateController can be in; each names one CharacterState
    /// subclass, and CharacterStateFactory pools the states by this value.
    /// </summary>
    public enum eCharState
    {
        Idle,
        OnceAnim,
        LoopAnim,
        CostumesAnim,
        OptionalAnim,
        DanceAnim,
        DanceIdle,
        DanceMiss,
        Walk,
        HotSpringMove,
        RideIdle,
        RideMove,
        PassengerIdle,
        PassengerMove,
        Hover,
        Fly,
        AskerCardAnimBegin,
        AskerCardAnimIdle,
        AskerCardAnimMove,
        AskerCardAnimEnd,
        ReceiveCardAnimBegin,
        ReceiveCardAnimIdle,
        ReceiveCardAnimMove,
        ReceiveCardAnimEnd,
        Run,
        BattleShowTimeDaiJi,
        BattleShowTimeQiShou,
        BattleShowTimeJieShu,
        BattleIdle,
        BattleNormalAtk,
        BattleSkillAtkstart,
        BattleSkillAtk,
        BattleSkillAtkEnd,
        BattleShowTime,
        BattleFaild,
        BattleFaildIdle,
        Rotate,
        BeginSitDown,
        SitDownIng,
        EndSitDown,
        AskerCoupleAnimIdle,
        ReceiveCoupleAnimIdle,
        AskerCoupleAnimOnce,
        ReceiveCoupleAnimOnce,
        IdolThroneCharacterState,
        DanceOnceAnim,
        DanceIntervalAnim,
        FlightHover,
        FlightLanding,
        FlightMove,
        VehicleLanding,
        AskerCardAnimLanding,
        ReceiveCardAnimLanding,
        OnceInteraction,
        OnceInteraction2,
        Swimming,
        SitDownWheel,
        SitDownSeesaw,
        SitDownMuwu,
        SitDownCopter,
        UseMagicWand,
        PlantBoZhong,
        PlantShiFei,
        PlantChanChu,
        PlantJiaoShui,
        PlantShouHuo,
        FishingIdle,
        FishingSwing,
        FishingComplete,
        FumoPet,
        WeishiPet,
        Begging,
        Drink,
    }

    /// <summary>
    /// Base of the avatar states. CharacterStateController.ChangeState fills PlayerCtrl and
    /// Controller before Enter; IsEnter lets async load callbacks ignore a state that has
    /// already exited.
    /// </summary>
    public class CharacterState
    {
        public Player PlayerCtrl;
        public CharacterStateController Controller;
        public eCharState State;
        /// <summary>
        /// Seconds the state's clip should take (0: its own length); animSpeed, when above 0,
        /// is the clip speed instead. Set by Player when it starts a battle state.
        /// </summary>
        public float animTime;
        public float animSpeed;
        protected bool IsEnter;

        public CharacterState(eCharState state) { State = state; }
        public virtual void Enter() { IsEnter = true; }
        public virtual void Update() { }
        public virtual void LateUpdate() { }
        public virtual void Exit() { IsEnter = false; }

        /// <summary>
        /// Returns this object to its type's pool; after this it must not be used by the caller.
        /// </summary>
        public virtual void Dispose()
        {
            IsEnter = false;
            animTime = 0f;
            animSpeed = 0f;
            PlayerCtrl = null;
            Controller = null;
            CharacterStateFactory.DisposeState(State, this);
        }
    }
}
