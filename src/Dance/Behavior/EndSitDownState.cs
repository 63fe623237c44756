/*
 * Ends a sit-down at an interactive item. Enter plays config.f_EndAction once it is prepared.
 * Update waits until 0.4 s before the clip ends, then flies if isFly is set and the player can
 * fly, or otherwise returns to idle. Exit clears the sitting flag, moves the player to the chair's
 * "MovePoint" child if there is one, and broadcasts "EndSitDownState" with the role id.
 */
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;

namespace Dance.Behavior
{
    public class EndSitDownState : CharacterState
    {
        public Transform chairTrans;
        public Item_t_scene_interaction config;
        public bool isFly = false;
        AnimationState animState;
        float fadeLength = 0.4f;
        float endTime;

        public EndSitDownState()
            : base(eCharState.EndSitDown)
        {
        }

        public override void Enter()
        {
            base.Enter();

            // The player is nudged 0.3 units forward only in the room whose scene id is 100004,
            // and only if the chair has a "BreakPoint" child. chairTrans must be set on this path.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo != null && CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId == 100004)
            {
                Transform breakPoint = chairTrans.Find("BreakPoint");
                if (null != breakPoint)
                {
                    PlayerCtrl.transform.localPosition = PlayerCtrl.transform.localPosition + PlayerCtrl.transform.forward * .3f;
                }
            }

            PlayerCtrl.PrepareAnim(this.config.f_EndAction, () =>
            {
                if (IsEnter)
                {
                    animState = this.PlayerCtrl.CharacterCrossAnim(this.config.f_EndAction);
                    endTime = Time.time + animState.length - fadeLength;
                }
            });
            // Listeners of "SwingEndSitted" are notified only when f_Animate is 1.
            if (config != null && 1u == config.f_Animate)
            {
                Common.Messenger.Messenger<Item_t_scene_interaction>.Broadcast("SwingEndSitted", config);
            }
        }

        public override void Exit()
        {
            base.Exit();
            animState = null;
            this.PlayerCtrl.IsSitDownIng = false;
            if (null != chairTrans)
            {
                Transform pos = chairTrans.Find("MovePoint");
                if (pos)
                {
                    this.PlayerCtrl.transform.position = pos.position;
                }
            }
            Common.Messenger.Messenger<uint>.Broadcast("EndSitDownState", this.PlayerCtrl.RoleId);
        }

        public override void Update()
        {
            base.Update();
            if (null != animState && Time.time >= endTime)
            {
                // On this branch the idle change is skipped and PlayerCtrl.Fly is called instead.
                if (isFly && PlayerCtrl.IsCanFly)
                {
                    this.PlayerCtrl.Fly();
                    return;
                }
                var state = CharacterStateFactory.GetIdleState();
                this.PlayerCtrl.stateController.ChangeState(state);
            }
        }
    }
}
