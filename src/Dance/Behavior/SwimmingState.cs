/*
 * Moves a character through water toward DestPosition without navigation. Enter disables the
 * NavMeshAgent and, when a costume move animation is in use, takes that clip and the current
 * animation move speed. Otherwise it uses the default swim clip at 3 units per second. Update
 * steps toward the target and turns to face it, and within 0.1 units it requests idle instead.
 * ResetTargetPos changes the target while the state runs.
 */
using NewPlayer;
using UnityEngine;

namespace Dance.Behavior
{
    /// <summary>
    /// 游蛋状态
    /// </summary>
    public class SwimmingState : CharacterState
    {
        public Vector3 DestPosition;
        float moveSpeed = 3f;
        Quaternion rotate;
        string animName;
        private Vector3 nextPoints = Vector3.zero;
        public SwimmingState()
                : base(eCharState.Swimming)
        {
        }

        public override void Enter()
        {
            base.Enter();

            UnityEngine.AI.NavMeshAgent agent = PlayerCtrl.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
            if (agent != null)
            {
                agent.enabled = false;
                agent = null;
            }

            // The costume clip is used only when the isUseRenYu flag is set and a costume move
            // animation is active; otherwise moveSpeed is reset to 3 so a value from an earlier
            // costume does not carry over.
            if (PlayerCtrl.isUseRenYu && PlayerCtrl.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Move))
            {
                animName = PlayerCtrl.GetUsingCostumesAnimName(eCostumesAnimType.CostumeAnim_Move, "zoulu");
                moveSpeed = PlayerCtrl.CurrentAnimMoveSpeed; ;
            }
            else
            {
                animName = "xiaweiyi_youyong_zoulu";
                moveSpeed = 3f;
            }
            PlayerCtrl.PrepareAnim(animName, () =>
            {
                if (IsEnter)
                {
                    PlayerCtrl.CharacterCrossAnim(animName);
                }
            });
        }

        public void ResetTargetPos(Vector3 pos)
        {
            DestPosition = pos;
        }

        public override void Update()
        {
            if (Vector3.Distance(DestPosition, PlayerCtrl.transform.position) > 0.1f)
            {
                // MoveTowards never overshoots; at 3 units per second and 60 fps, each step is
                // 0.05 units.
                PlayerCtrl.transform.position = Vector3.MoveTowards(PlayerCtrl.transform.position, DestPosition, moveSpeed * Time.deltaTime);

                Vector3 targetPos = DestPosition;
                targetPos.y = PlayerCtrl.transform.position.y;

                // Rotation is skipped when the character is on the target's horizontal spot,
                // because LookRotation of a zero vector is not valid.
                if (targetPos - PlayerCtrl.transform.position != Vector3.zero)
                {
                    rotate = Quaternion.LookRotation(targetPos - PlayerCtrl.transform.position, Vector3.up);
                    // 70% of the current rotation is kept each frame, so the turn eases in.
                    PlayerCtrl.transform.rotation = Quaternion.Slerp(rotate, PlayerCtrl.transform.rotation, 0.7f);
                }
            }
            else
            {
                // While the state lasts, idle is requested on every Update spent at the target.
                PlayerCtrl.PlayIdleAnim();
            }
        }

        public override void Exit()
        {
            base.Exit();
        }
    }
}
