/*
 * Mirrors the owner's movement in the baby's animation on the main screen. Update watches the
 * owner's character state: when the owner walks, runs or flies it plays the move clip, and when
 * the owner is idle or hovering it plays idle. isMove records which clip was last set, so each
 * switch happens once per transition and other owner states leave the clip unchanged. On starting
 * to move it also sets the owner's NavMeshAgent speed to the baby's move speed.
 */
using UnityEngine;
using UnityEngine.AI;
using Common;
using NewPlayer;

namespace Baby.Behavior
{
    /// <summary>
    /// 主界面，玩家主角宝宝的状态
    /// </summary>
    public class BabyViewState:BabyState
    {
        private bool isMove;

        private NavMeshAgent ownerAgent;
        public Player Owner;

        public BabyViewState():base(eBabyState.BabyView) {
        }

        public override void Enter() 
        {
            base.Enter();
            isMove=false;
            ownerAgent=Owner.gameObject.GetComponent<NavMeshAgent>();
            BabyMode.PlayIdleAnim();
        }

        public override void Update() 
        {
            
            if(isMove)
            {
                if(Owner.stateController .CurrState .State==Dance .Behavior.eCharState .Idle||
                    Owner.stateController.CurrState .State==Dance .Behavior.eCharState .Hover)
                {
                    BabyMode.PlayIdleAnim();
                    isMove=false;
                }
            }
            else
            {
                if(Owner.stateController.CurrState .State==Dance .Behavior.eCharState .Walk||
                   Owner.stateController.CurrState .State==Dance .Behavior.eCharState .Run||
                   Owner.stateController.CurrState .State==Dance .Behavior.eCharState .Fly)
                {
                    ownerAgent.speed=BabyMode.GetMoveSpeed;
                    BabyMode.PlayMoveAnim();
                    isMove=true;
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            // Owner is cleared here, and the factory sets it again on reuse.
            Owner=null;
        }
    }
}
