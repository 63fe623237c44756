/*
 * Configures IKCoupleAnimPatch with four bone sets by role and size, mouth-point placement and aim
 * settings for the face-to-face chain, and KissCurve for that chain's weight over the action.
 * IKCoupleBone extends the position-offset bone with a per-bone weight curve.
 */
using Dance.Behavior;
using RootMotion.FinalIK;
using UnityEngine;


public class IKCoupleAnimPatchConfig : IKActionPatchConfig
{
    /// <summary>
    /// 男-主动-启动表演者曲线
    /// </summary>
    public IKCoupleBone[] BoyAskerBones;
    /// <summary>
    /// 女-被动-接受邀请者曲线
    /// </summary>
    public IKCoupleBone[] GirlReceiverBones;
    /// <summary>
    /// 女-主动-启动表演者曲线
    /// </summary>
    public IKCoupleBone[] GirlAskerBones;
    /// <summary>
    /// 男-被动-接受邀请者曲线
    /// </summary>
    public IKCoupleBone[] BoyReceiverBones;
    /// <summary>
    /// Name of the bone the mouth point is created under. When left empty, no face-to-face aim is
    /// set up.
    /// </summary>
    public string MouthParent;
    public Vector3 MouthLocalPos;
    public Vector3 MouthRotateEuler;
    public Vector3 AimAxis;

    public string[] Bones;

    //控制骨骼权重
    public AnimationCurve KissCurve;

    public override IKActionPatch GetOrCreate(GameObject obj)
    {
        return GetOrCreate(obj, IKPatchType.CoupleAnim);
    }
}

[System.Serializable]
public class IKCoupleBone : IKPositionOffsetBone
{
    public AnimationCurve Weight;
    /// <summary>
    /// Maps action progress through Weight and passes the result on as the effector weight.
    /// Progress 0.25 with the curve at 0.6 gives a positionWeight of 0.6.
    /// </summary>
    public void Update(float normalizedTime)
    {
        var temp = Weight.Evaluate(normalizedTime);
        base.Update(temp);
    }

    /// <summary>
    /// Copies only the serialized settings. The curve object is shared, and runtime references stay
    /// empty until Initialize.
    /// </summary>
    public IKCoupleBone DeepCopy()
    {
        return new IKCoupleBone
        {
            Source = this.Source,
            TargetBone = this.TargetBone,
            PosOffset = this.PosOffset,
            TargetBoneCoordinate = this.TargetBoneCoordinate,
            Weight = this.Weight,
        };
    }
}
