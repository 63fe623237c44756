/*
 * Keeps the current looping clip and, when HoldTime is set, returns to idle once that many scaled
 * seconds have passed. A null HoldTime holds the state indefinitely.
 */
namespace Dance.Behavior
{
    /// <summary>
    /// 循环动画状态
    /// </summary>
    public class LoopAnimState : CharacterState
    {
        public float? HoldTime { get; set; }

        /// <summary>
        /// Accumulated scaled time, set to zero only in the constructor.
        /// </summary>
        private float m_timer;

        public LoopAnimState() : base(eCharState.LoopAnim)
        {
            this.m_timer = 0;
        }

        public override void Update()
        {
            base.Update();

            if (HoldTime != null)
            {
                if (m_timer < HoldTime)
                {
                    m_timer += UnityEngine.Time.deltaTime;
                }
                else
                {
                    IdleState state = CharacterStateFactory.GetIdleState();
                    PlayerCtrl.stateController.ChangeState(state);
                }
            }


        }

    }

}
