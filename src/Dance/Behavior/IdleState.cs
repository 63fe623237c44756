/*
 * Plays the character's standing idle clip, chosen by context, and in the ordinary case adds an
 * occasional rest clip at random intervals. Enter picks the clip and whether random rests run.
 * Update counts unscaled time and calls RangePlayModelAnimation, which plays a rest clip and
 * restarts the countdown. CheckCurrentUseAnim re-runs Enter when the equipped costume idle no
 * longer matches the playing clip.
 */
using ClientData;
using NewPlayer;
using UnityEngine;

namespace Dance.Behavior
{
    public class IdleState : CharacterState
    {
        /// <summary>
        /// Unscaled seconds since the last rest clip, compared against timePoint.
        /// </summary>
        private float elapseTime = 0f;

        private float timePoint = 0f;

        private string idleAnim;

        private bool isRandomAnim = false;



        public IdleState() : base(eCharState.Idle)
        {
        }
        public override void Enter()
        {

            base.Enter();
            // The IsShowAction check comes first, so the hot-spring idle is used only when
            // IsShowAction is true.
            if (!PlayerCtrl.IsShowAction)
            {
                isRandomAnim = false;
                idleAnim = "daiji";
                AniLoadAndPlay();
            }
            else if (PlayerCtrl.IsInHotSpring)
            {
                //如果是在温泉情况下播放温泉待机
                isRandomAnim = false;
                idleAnim = "wq_daiji";
                AniLoadAndPlay();
            }
            else
            {
                isRandomAnim = true;
                // The integer overload excludes the upper bound, so the first rest comes after 5
                // to 19 seconds.
                timePoint = Random.Range(5, 20);
                // Swimming in the sea without isUseRenYu uses a fixed swim idle and turns random
                // rests back off.
                if (PlayerCtrl.IsInSea && !PlayerCtrl.isUseRenYu)
                {
                    isRandomAnim = false;
                    idleAnim = "xiaweiyi_youyong_daiji";
                }
                else
                {
                    idleAnim = Controller.GetUsingCostumesAnimName(eCostumesAnimType.CostumeAnim_Idle, "daiji");
                }
                AniLoadAndPlay();
            }
        }

        void AniLoadAndPlay()
        {
            Controller.PrepareAnim(idleAnim, () =>
            {

                // The clip loads asynchronously; this check stops it from starting after the state
                // has already been left.
                if (IsEnter)
                {
                    Controller.CharacterCrossAnim(idleAnim);
                }

            });

        }

        public override void Update()
        {
            base.Update();
            if (isRandomAnim)
            {
                // Unscaled time keeps the rest interval independent of Time.timeScale.
                elapseTime += Time.unscaledDeltaTime;

                if (elapseTime >= timePoint)
                {
                    RangePlayModelAnimation();
                }
            } 
        }

        private void RangePlayModelAnimation()
        {
            // A costume rest clip takes priority. With a costume idle but no costume rest clip,
            // nothing plays, yet the countdown below still restarts.
            if (Controller.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Rest))
            {
                string _anim = Controller.GetUsingCostumesAnimName(eCostumesAnimType.CostumeAnim_Rest, "xiuxian");

                Controller.PrepareAnim(_anim, () =>
                {

                    if (IsEnter)
                    {
                        Controller.PlayOnceCostumesAnim( _anim);
                    }

                });
            }
            else if (!Controller.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Idle))
            {
                // Yields 1 to 4, so each value hits one of the four cases.
                int randomIndex = Random.Range(1, 5);

                string animName = "";
                switch (randomIndex)
                {
                    case 1:
                        animName = "xiuxian_01";
                        break;
                    case 2:
                        animName = "xiuxian_02";
                        break;
                    case 3:
                        animName = "xiuxian_03";
                        break;
                    case 4:
                        animName = "xiuxian_04";
                        break;
                    default:
                        break;
                }

                Controller.PrepareAnim(animName, () =>
                {

                    if (IsEnter)
                    {
                        Controller.PlayOnceOptionalAnimState(animName);
                    }
                });
            }

            elapseTime = 0;

            timePoint = Random.Range(5, 20);
        }

        public void CheckCurrentUseAnim()
        {
            if (IsEnter && !PlayerCtrl.IsInHotSpring)
            {
                // Re-entering rebuilds idleAnim and restarts playback; the hot-spring idle is left
                // alone.
                if (!Controller.GetUsingCostumesAnimName(eCostumesAnimType.CostumeAnim_Idle, "daiji").Equals(idleAnim))
                { 
                    Enter();
                } 
            } 
        }
    }
}
