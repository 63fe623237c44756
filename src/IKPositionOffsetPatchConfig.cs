/*
 * Configures IKPositionOffsetPatch with four bone sets chosen by role and relative size, and three
 * weight curves for the phases of the action.
 */
using Dance.Behavior;
using UnityEngine;


public class IKPositionOffsetPatchConfig : IKActionPatchConfig
{
    /// <summary>
    /// 男-主动-启动表演者曲线
    /// </summary>
    public IKPositionOffsetBone[] BoyAskerBones;
    /// <summary>
    /// 女-被动-接受邀请者曲线
    /// </summary>
    public IKPositionOffsetBone[] GirlReceiverBones;
    /// <summary>
    /// 女-主动-启动表演者曲线
    /// </summary>
    public IKPositionOffsetBone[] GirlAskerBones;
    /// <summary>
    /// 男-被动-接受邀请者曲线
    /// </summary>
    public IKPositionOffsetBone[] BoyReceiverBones;
    /// <summary>
    /// Each curve gives the weight over action progress for one phase. The action state at each
    /// Execute decides which curve applies.
    /// </summary>
    public AnimationCurve WeightBegin;
    public AnimationCurve WeightMedium;
    public AnimationCurve WeightEnd;

    public override IKActionPatch GetOrCreate(GameObject obj)
    {
        return GetOrCreate(obj, IKPatchType.PositionOffset);
    }
}
