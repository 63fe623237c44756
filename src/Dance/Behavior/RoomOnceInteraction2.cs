/*
 * Plays a one-shot interaction from the prop's "BreakPoint" child: it starts config.f_StartAction
 * and, if given, loads a prop item onto the character. When the clip nears its end, Update moves
 * the character to "MovePoint" and plays idle. Exit removes the item, clears the references and
 * shows the shadow again.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public class RoomOnceInteraction2 : CharacterState
    {
        public Transform chairTrans;
        public Item_t_scene_interaction config;
        public GameObject prefabItemObj;

        private AnimationState animState;
        private Transform breakPointTrans;
        private Transform movePointTrans;
        private float fadeLength = 0.05f;
        private float endTime;

        public RoomOnceInteraction2() : base(eCharState.OnceInteraction2)
        {

        }

        public override void Enter()
        {
            base.Enter();
            breakPointTrans = chairTrans.Find("BreakPoint");
            movePointTrans = chairTrans.Find("MovePoint");
            if (breakPointTrans != null)
            {
                PlayerCtrl.transform.SetPositionAndRotation(breakPointTrans.position, breakPointTrans.rotation);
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
                    // Ends 0.05 s early. Entering at 4 s with a 2 s clip ends at 5.95 s.
                    endTime = Time.time + animState.length - fadeLength;
                }
            });
            if (prefabItemObj != null)
            {
                PlayerCtrl.LoadCardAnimationItem(prefabItemObj, prefabItemObj.name);
            }
        }

        public override void Update()
        {
            if (null != animState)
            {
                // Repeats the move and idle call on each Update past endTime, since animState is
                // only cleared in Exit.
                if (Time.time >= endTime)
                {
                    if (movePointTrans != null)
                    {
                        PlayerCtrl.transform.position = movePointTrans.position;
                    }
                    PlayerCtrl.PlayIdleAnim();
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            animState = null;
            breakPointTrans = null;
            movePointTrans = null;
            PlayerCtrl.DestroyCardAnimationItem();
            // Cleared, so a reused instance needs a new item before its next Enter.
            prefabItemObj = null;
            if (PlayerCtrl.ShadowObj != null)
            {
                PlayerCtrl.ShadowObj.SetActive(true);
            }
        }
    }
}
