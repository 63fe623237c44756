/*
 * Seats the character on a moving copter. Enter saves its pose, snaps it to sitDownPos and starts
 * the seated clip and the copter clip partway through. Update counts elapsed time and plays idle
 * once the rest of the copter clip has run. LateUpdate keeps the character on sitDownPos. Exit
 * restores the saved pose and, for the local player, reverts the follow target and leaves the
 * action state.
 */
using ClientData;
using UnityEngine;

namespace Dance.Behavior
{
    public class SitDownCopterState : CharacterState
    {
        public Transform sitDownPos;
        public Animation copterAnim;
        public bool isSelf;
        public float flyTime;

        private string playerAnimName = "youlun_feiji_01";
        private AnimationState copterAnimState;
        private Vector3 beginPos;
        private Quaternion beginQua;
        private float endTime;
        private float nowTime;

        public SitDownCopterState() : base(eCharState.SitDownCopter)
        {

        }

        public override void Enter()
        {
            base.Enter();
            beginPos = PlayerCtrl.transform.position;
            beginQua = PlayerCtrl.transform.rotation;
            PlayerCtrl.transform.SetPositionAndRotation(sitDownPos.position, sitDownPos.rotation);
            PlayerCtrl.PrepareAnim(playerAnimName, () =>
            {
                if (IsEnter)
                {
                    PlayerCtrl.CharacterCrossAnim(playerAnimName,0);
                }
            });
            copterAnim.Stop();
            copterAnimState = copterAnim["Take 001"];
            // Times are seconds of playback. A 10 s clip at speed 2 lasts 5 s. With flyTime 1,
            // playback starts at clip time 2 and endTime is 4 s, the remaining playback.
            float animLength = copterAnimState.length / copterAnimState.speed;
            endTime = animLength - flyTime;
            nowTime = 0;
            copterAnim.CrossFade(copterAnim.clip.name);
            copterAnimState.time = flyTime * copterAnimState.speed;
            PlayerCtrl.IsSitDownIng = true;
            if (PlayerCtrl.PlayerSex == ClientData.Sex_Type.Boy)
            {
                PlayerCtrl.transform.localScale = Vector3.one;
            }
            if (PlayerCtrl.ShadowObj != null)
            {
                PlayerCtrl.ShadowObj.SetActive(false);
            }
            if(isSelf == true)
            {
                JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.SendEnterCurActionStateForSingle(eActionRefuseState.PartyFlying);
                Common.Messenger.Messenger<bool>.Broadcast("ChangeFollowTargetBone", true);
            }
        }

        public override void Update()
        {
            nowTime += Time.deltaTime;
            if (nowTime > endTime)
            {
                PlayerCtrl.PlayIdleAnim();
            }
        }

        /// <summary>
        /// Re-snaps each frame after Update, so the character follows sitDownPos as the copter
        /// moves.
        /// </summary>
        public override void LateUpdate()
        {
            if(IsEnter == true)
            {
                PlayerCtrl.transform.SetPositionAndRotation(sitDownPos.position, sitDownPos.rotation);
            }
        }

        public override void Exit()
        {
            base.Exit();
            PlayerCtrl.IsSitDownIng = false;
            PlayerCtrl.ResetModelScale();
            // Returns the character to its pose before boarding, not to the copter's current
            // position.
            PlayerCtrl.transform.SetPositionAndRotation(beginPos, beginQua);
            if(isSelf == true)
            {
                Common.Messenger.Messenger<bool>.Broadcast("ChangeFollowTargetBone", false);
                JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.SendExitCurActionStateForSingle();
            }
            if (PlayerCtrl.ShadowObj != null)
            {
                PlayerCtrl.ShadowObj.SetActive(true);
            }
        }
    }
}
