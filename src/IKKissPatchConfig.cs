/*
 * Kiss settings layered over the position-offset settings: mouth-point placement, aim axis, chain
 * bone names, a fixed aim weight and a start delay.
 */
using RootMotion.FinalIK;
using UnityEngine;

/// <summary>
/// 热吻
/// </summary>
public class IKKissPatchConfig : IKPositionOffsetPatchConfig
{
    public string MouthParent;
    public Vector3 MouthLocalPos;
    public Vector3 MouthRotateEuler;
    public Vector3 AimAxis;
    public float Weight = 1;

    public string[] Bones;

    public float DelaySeconds;

    public override IKActionPatch GetOrCreate(GameObject obj)
    {
        return GetOrCreate(obj, IKPatchType.Kiss);
    }
}
