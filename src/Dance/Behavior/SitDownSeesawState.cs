/*
 * Seats the character at sitPos with its agent off, and splits the seated clip into load and play.
 * LoadAnim prepares a clip and reports through loadAnimCallback, and PlayerAnim crosses it in only
 * once it is loaded. Exit stands the character at standUpPos, re-enables the agent and clears the
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace Dance.Behavior
{
    public class SitDownSeesawState : CharacterState
    {
        public Transform sitPos;
        public Transform standUpPos;
        public Action loadAnimCallback;

        public bool isLoadAnim { get; private set; }
        private NavMeshAgent agent;
        private string animName;

        public SitDownSeesawState() : base(eCharState.SitDownSeesaw)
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
            Quaternion quaternion = Quaternion.LookRotation(sitPos.forward);
            PlayerCtrl.transform.SetPositionAndRotation(pos, quaternion);
            isLoadAnim = false;
            PlayerCtrl.IsSitDownIng = true;
            if (PlayerCtrl.PlayerSex == ClientData.Sex_Type.Boy)
            {
                PlayerCtrl.transform.localScale = Vector3.one;
            }
        }

        public void LoadAnim(string name)
        {
            isLoadAnim = false;
            animName = name;
            PlayerCtrl.PrepareAnim(animName, () =>
            {
                // The name check drops a stale load. LoadAnim("a") then LoadAnim("b") before "a"
                // loads leaves animName as "b", so the callback for "a" is ignored. With no
                // loadAnimCallback set, isLoadAnim stays false and PlayerAnim does nothing.
                if (animName.Equals(name) && IsEnter && loadAnimCallback != null)
                {
                    isLoadAnim = true;
                    loadAnimCallback();
                }
            });
        }

        public void PlayerAnim()
        {
            if (isLoadAnim)
            {
                PlayerCtrl.CharacterCrossAnim(animName, 0);
            }
        }

        public override void Exit()
        {
            base.Exit();
            isLoadAnim = false;
            loadAnimCallback = null;
            PlayerCtrl.transform.position = standUpPos.position;
            if (agent != null)
            {
                agent.enabled = true;
            }
            PlayerCtrl.IsSitDownIng = false;
            PlayerCtrl.ResetModelScale();
        }
    }
}
