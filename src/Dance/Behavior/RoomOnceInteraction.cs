/*
 * Plays a one-shot interaction at a prop. Enter places the character at the prop's "beginPos"
 * child, hides its shadow and starts config.f_StartAction, deriving two times from the clip
 * length. Update fires the end effect shortly before the clip ends, then moves the character to
 * "endPos" and switches to idle. Exit reverts the follow-target, scale and shadow changes.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class RoomOnceInteraction : CharacterState
    {
        public Transform chairTrans;
        public Item_t_scene_interaction config;
        public bool isSelf;
        public GameObject endEffect;

        private AnimationState animState;
        private Transform beginTrans;
        private Transform endTrans;
        private float fadeLength = 0.05f;
        private float endTime;
        private float playEffectTime;
        private bool isPlayEndEffect;

        public RoomOnceInteraction() : base(eCharState.OnceInteraction)
        {

        }

        public override void Enter()
        {
            base.Enter();
            isPlayEndEffect = false;
            // Both children are optional. A missing "beginPos" leaves the character in place, and
            // a missing "endPos" skips the final move.
            beginTrans = chairTrans.Find("beginPos");
            endTrans = chairTrans.Find("endPos");
            if (beginTrans != null)
            {
                PlayerCtrl.transform.SetPositionAndRotation(beginTrans.position, beginTrans.rotation);
            }
            if (PlayerCtrl.PlayerSex == ClientData.Sex_Type.Boy)
            {
                PlayerCtrl.transform.localScale = Vector3.one;
            }
            if (isSelf == true)
            {
                // Only the local player's state changes the follow target and later broadcasts the
                // end.
                Common.Messenger.Messenger<bool>.Broadcast("ChangeFollowTargetBone", true);
            }
            if (PlayerCtrl.ShadowObj != null)
            {
                PlayerCtrl.ShadowObj.SetActive(false);
            }
            PlayerCtrl.PrepareAnim(config.f_StartAction, () =>
            {
                if (IsEnter)
                {
                    animState = PlayerCtrl.CharacterCrossAnim(config.f_StartAction, 0);
                    // Times are absolute. Entering at 10 s with a 3 s clip puts the effect at 12.5
                    // s and the end at 12.95 s, 0.05 s before the clip finishes.
                    endTime = Time.time + animState.length - fadeLength;
                    playEffectTime = Time.time + animState.length - 0.5f;
                }
            });

        }

        public override void Update()
        {
            // Nothing happens until the load callback has set animState and the two times.
            if (null != animState)
            {
                if(isPlayEndEffect == false && Time.time >= playEffectTime)
                {
                    isPlayEndEffect = true;
                    if(endEffect!=null)
                    {
                        // Deactivating first restarts an effect still active from a previous play.
                        if(endEffect.activeSelf)
                        {
                            endEffect.SetActive(false);
                        }
                        endEffect.SetActive(true);
                    }
                }
                if (Time.time >= endTime)
                {
                    if (endTrans != null)
                    {
                        PlayerCtrl.transform.position = endTrans.position;
                    }
                    IdleState nextState = CharacterStateFactory.GetIdleState();
                    PlayerCtrl.stateController.ChangeState(nextState);
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            if (isSelf == true)
            {
                Common.Messenger.Messenger<bool>.Broadcast("ChangeFollowTargetBone", false);
                Common.Messenger.Messenger.Broadcast("PlayOnceInteractionEnd");
            }
            animState = null;
            beginTrans = null;
            endTrans = null;
            // isSelf is reset, so it must be set again before a reused instance enters.
            isSelf = false;
            PlayerCtrl.ResetModelScale();
            if (PlayerCtrl.ShadowObj != null)
            {
                PlayerCtrl.ShadowObj.SetActive(true);
            }
        }
    }
}
