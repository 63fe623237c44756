/*
 * Turns and slides the character onto the chair's "BreakPoint" child, then hands over to the
 * sit-down state for the same chair and config. RotateDelta moves position and rotation by the
 * same fraction each frame, so both arrive together.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class RotateState : CharacterState
    {
        public Transform chairTrans;
        public Item_t_scene_interaction config;
        private bool isBeginRotate;
        private Vector3 targetPos;
        public Vector3 targetDirection = Vector3.zero;

        private float rotateSpeed = 360f;
        public RotateState() : base(eCharState.Rotate)
        {
            isBeginRotate = false;
        }

        public override void Enter()
        {
            base.Enter();
            isBeginRotate = true;
            // The chair must have a "BreakPoint" child.
            Transform transPos = chairTrans.Find("BreakPoint");
            targetDirection = transPos.forward;
            targetPos = transPos.position;
        }

        public override void Exit()
        {
            base.Exit();
            isBeginRotate = false;
            chairTrans = null;
            config = null;
        }

        public override void Update()
        {
            base.Update();
            if (!isBeginRotate)
            {
                return;
            }
            if (RotateDelta(targetDirection))
            {
                BeginSitDownState nextState = CharacterStateFactory.GetBeginSitDownState(chairTrans, config);
                PlayerCtrl.stateController.ChangeState(nextState);
            }
        }

        private bool RotateDelta(Vector3 direction)
        {
            if (direction == Vector3.zero)
            {
                return false;
            }
            Quaternion targetRotation = Quaternion.LookRotation(direction);

            float deltaAngle = Quaternion.Angle(targetRotation, PlayerCtrl.transform.rotation);
            // The fraction amounts to 360 degrees per second. A 90-degree gap at a 0.02 s frame
            // gives 7.2/90 = 0.08. Gaps of 7.2 degrees or less clamp to 1 and finish the turn, as
            // does a zero gap, where the division gives infinity.
            float slerp = Mathf.Clamp01(rotateSpeed * Time.deltaTime / deltaAngle);
            PlayerCtrl.transform.SetPositionAndRotation(
                Vector3.Lerp(PlayerCtrl.transform.position, targetPos, slerp), 
                Quaternion.Lerp(PlayerCtrl.transform.rotation, targetRotation, slerp)
            );
            return slerp == 1;
        }
    }
}
