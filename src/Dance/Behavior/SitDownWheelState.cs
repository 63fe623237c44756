/*
 * Seats a character in a wheel seat. Enter disables navigation, places and orients the character
 * on sitPos, hides its shadow, sets the sitting flag and plays a clip chosen by sex and side.
 * LateUpdate pins the character's position to sitPos every frame, so it follows a moving seat.
 * Exit restores standUpPos, re-enables the agent and shadow and clears the flag. sitPos must be
 * set before Enter.
 */
using Common;
using NewPlayer;
using UnityEngine;
using UnityEngine.AI;

namespace Dance.Behavior
{
    public class SitDownWheelState : CharacterState
    {
        public Transform sitPos = null;

        /// <summary>
        /// Exit applies this as localPosition, so it is relative to the character's parent
        /// transform.
        /// </summary>
        public Vector3 standUpPos = default(Vector3);

        public bool isLeft = false;

        /// <summary>
        /// Kept from Enter so Exit can re-enable the same agent.
        /// </summary>
        private NavMeshAgent agent = null;

        private string animName;

        private const string RightBoyName = "motianlun_b_01";
        private const string LeftBoyName = "motianlun_b_02";
        private const string RightGirlName = "motianlun_g_01";
        private const string LeftGirlName = "motianlun_g_02";

        public SitDownWheelState() : base(eCharState.SitDownWheel)
        {
        }

        public override void Enter()
        {
            base.Enter();
            agent = PlayerCtrl.gameObject.GetComponent<NavMeshAgent>();
            if(agent != null)
            {
                agent.enabled = false;
            }
            Vector3 pos = sitPos.position;
            Quaternion rotation = Quaternion.LookRotation(sitPos.forward);
            PlayerCtrl.transform.SetPositionAndRotation(pos, rotation);

            if(PlayerCtrl.ShadowObj != null)
            {
                PlayerCtrl.ShadowObj.SetActive(false);
            }

            animName = GetAnimName();
            PlayerCtrl.IsSitDownIng = true;
            PlayerCtrl.PrepareAnim(animName, () =>
            {
                if (IsEnter)
                {
                    PlayerCtrl.CharacterCrossAnim(animName);
                }
            });
        }

        public override void LateUpdate()
        {
            // Only position is copied each frame; the rotation stays as Enter set it.
            if(IsEnter)
            {
                PlayerCtrl.transform.position = sitPos.position;
            }
        }

        public override void Exit()
        {
            base.Exit();
            PlayerCtrl.transform.localPosition = standUpPos;
            if(agent != null)
            {
                agent.enabled = true;
            }
            PlayerCtrl.IsSitDownIng = false;

            if(PlayerCtrl.ShadowObj != null)
            {
                PlayerCtrl.ShadowObj.SetActive(true);
            }
        }

        /// <summary>
        /// Boy gets the boy clips and any other sex the girl clips; isLeft false picks the _01
        /// clip, true picks _02.
        /// </summary>
        public string GetAnimName()
        {
            if (PlayerCtrl.PlayerSex == ClientData.Sex_Type.Boy)
            {
                if (!isLeft)
                    return RightBoyName;
                else
                    return LeftBoyName;
            }
            else
            {
                if (!isLeft)
                    return RightGirlName;
                else
                    return LeftGirlName;
            }
        }
    }
}
