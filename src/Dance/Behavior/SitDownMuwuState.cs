/*
 * Seats the character at sitPos with its NavMeshAgent off, and on Exit stands it at standUpPos
 * with the agent back on. Callers choose the seated clip through PlayAnim, which crosses it in
 * once loaded if the state is still entered.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Dance.Behavior
{
    public class SitDownMuwuState : CharacterState
    {
        public Transform sitPos;
        public Transform standUpPos;

        private NavMeshAgent agent;
        private string animName;

        public SitDownMuwuState() : base(eCharState.SitDownMuwu)
        {
        }
        public override void Enter()
        {
            base.Enter();
            agent = PlayerCtrl.gameObject.GetComponent<NavMeshAgent>();
            if (agent != null)
            {
                agent.enabled = false;
            }

            Vector3 pos = sitPos.position;
            // LookRotation keeps only sitPos's forward with world up, so any roll of the seat is
            // dropped.
            Quaternion quaternion = Quaternion.LookRotation(sitPos.forward);
            PlayerCtrl.transform.SetPositionAndRotation(pos, quaternion);
            PlayerCtrl.IsSitDownIng = true;
            if (PlayerCtrl.PlayerSex == ClientData.Sex_Type.Boy)
            {
                PlayerCtrl.transform.localScale = Vector3.one;
            }
        }

        public void PlayAnim(string name)
        {
            animName = name;
            PlayerCtrl.PrepareAnim(animName, () =>
            {
                if (IsEnter)
                {
                    PlayerCtrl.CharacterCrossAnim(animName, 0);
                }
            });
        }

        public override void Exit()
        {
            base.Exit();
            PlayerCtrl.transform.position = standUpPos.position;
            if (agent != null)
            {
                // The agent is enabled here even if it was off before Enter.
                agent.enabled = true;
            }
            PlayerCtrl.IsSitDownIng = false;
            PlayerCtrl.ResetModelScale();
        }
    }
}
