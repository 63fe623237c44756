/*
 * Puts the character on a chair's BreakPoint child, plays the interaction's start clip, and
 * switches to the sit-down state for the same config when the clip nearly ends. Enter also
 * broadcasts SwingStartSitted when config.f_Animate is 1. Exit clears animState so the switch
 * check in Update stops.
 */
using Common.Messenger;
using UnityEngine;

namespace Dance.Behavior
{
    public class BeginSitDownState : CharacterState
    {
        public Transform chairTrans;
        public Item_t_scene_interaction config;
        private AnimationState animState;

        private float endTime;
        private float fadeLength = 0.2f;

        public BeginSitDownState() : base(eCharState.BeginSitDown)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // chairTrans must be set before Enter; without a BreakPoint child the character stays
            // where it is.
            Transform temp = chairTrans.Find("BreakPoint");

            if (null != temp)
            {
                Vector3 tempPos = temp.position;

                PlayerCtrl.transform.position = tempPos;
            }

            PlayerCtrl.PrepareAnim(config.f_StartAction, () =>
            {
                // The clip is only played if the state is still active when PrepareAnim calls
                // back.
                if (IsEnter)
                {
                    animState = PlayerCtrl.CharacterCrossAnim(config.f_StartAction);
                    // Ends 0.2 s early so the seated clip can crossfade in; e.g. a 1.5 s clip
                    // entered at t=4 switches after 5.3.
                    endTime = Time.time + animState.length - fadeLength;
                }
            });

            if (null != config && 1 == config.f_Animate)
            {
                Messenger<Item_t_scene_interaction>.Broadcast("SwingStartSitted", config);
            }
        }

        public override void Exit()
        {
            base.Exit();
            animState = null;
        }

        public override void Update()
        {
            base.Update();

            // animState guards against reading endTime before the clip has started.
            if (null != animState && Time.time > endTime)
            {
                var newState = CharacterStateFactory.GetSitDownState(config);
                PlayerCtrl.stateController.ChangeState(newState);
            }
        }
    }
}
