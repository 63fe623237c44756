/*
 * Enters hovering by playing the costume's special idle clip if one is equipped, or the common
 * flying idle otherwise. It also loads "down_fly" without a callback, so nothing plays that clip
 * here.
 */
using System;
using ClientData;
using NewPlayer;
using UnityEngine;

namespace Dance.Behavior
{
    public class HoverState : CharacterState
    {
        public HoverState() : base(eCharState.Hover)
        {
        }
        public override void Enter()
        {
            base.Enter();
            if (PlayerCtrl.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_SpecialIdle))
            {
                UInt32 animId = PlayerCtrl.GetUsingCostumesAnimID(eCostumesAnimType.CostumeAnim_SpecialIdle);
                // For an animation ID of 1203 the path is "fs_1203_daiji_s".
                var path = string.Format("fs_{0}_{1}", animId, "daiji_s");

                PlayerCtrl.PrepareAnim(path, () =>
                {
                    if (IsEnter)
                    {
                        PlayerCtrl.CharacterCrossAnim(path, 0);
                    }
                });
            }
            else
            {                
                PlayerCtrl.PlayCommonAnim("daiji_fly");
            }

            PlayerCtrl.PrepareAnim("down_fly", null);
        }
    }
}
