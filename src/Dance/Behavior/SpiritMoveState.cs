/*
 * Walks the spirit straight toward DestPosition without navigation. Each Update turns it to face
 * the target and steps forward, and once it is closer than 0.1 units the controller switches it to
 * a pooled idle state.
 */
using NewPlayer;
using UnityEngine;
using UnityEngine.AI;

namespace Dance.Behavior
{
    public class SpiritMoveState : SpiritState
    {
        float walk_speed = 1.5f;

        public Vector3 DestPosition;

        public SpiritMoveState() : base(eSpiritState.SpiritMove)
        {
        }

        public override void Enter()
        {
            base.Enter();
            SpiritAnim.CrossFade("move");

            Spirit.SpiritObject.transform.LookAt(DestPosition);
        }

        public override void Exit()
        {
            base.Exit();
        }

        public override void Update()
        {
            base.Update();
            Spirit.SpiritObject.transform.LookAt(DestPosition);
            // Translate uses local space, so the step follows the facing LookAt just set; at 1.5
            // units per second and 60 fps, each step is 0.025 units.
            Spirit.SpiritObject.transform.Translate(Vector3.forward * walk_speed * Time.deltaTime);
            if(Vector3.Distance(Spirit.SpiritObject.transform.position, DestPosition) < 0.1f)
            {
                var enterState = SpiritStateFactory.GetIdleState();
                Spirit.spiritStateCtrl.ChangeState(enterState);
            }

        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
