/*
 * Adds a kiss pose on top of the position-offset correction. OnBegin waits DelaySeconds, then
 * applies the base offsets and builds an AimIK chain that turns this character's mouth point
 * toward the partner's at a fixed weight. TryGetMouth finds or creates the mouth point for both
 * this patch and IKCoupleAnimPatch. OnExit undoes the base correction, then disables the aim.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using Dance.Behavior;
using RootMotion.FinalIK;
using UnityEngine;

/// <summary>
/// 热吻
/// </summary>
public class IKKissPatch : IKPositionOffsetPatch
{
    private AimIK m_aimIk;
    private IKKissPatchConfig m_config;

    protected override void OnInitialize()
    {
        base.OnInitialize();
        m_config = (IKKissPatchConfig)Config;
    }

    protected override void OnBegin()
    {
        // Invoke calls RealBegin by name after the delay, so renaming that method breaks the
        // start. Until it fires, base OnBegin has not run and no effectors are set.
        Invoke("RealBegin", m_config.DelaySeconds);
    }

    private void RealBegin()
    {
        base.OnBegin();

        // 确定嘴边
        var mouth = TryGetMouth(Self.transform, m_config.MouthParent, m_config.MouthLocalPos, m_config.MouthRotateEuler);
        // 嘴边平行
        AimIk.solver.transform = mouth;
        AimIk.solver.axis = m_config.AimAxis;
        // The aim weight is fixed from the config, 1 by default, for the whole action rather than
        // following a curve.
        AimIk.solver.IKPositionWeight = m_config.Weight;

        // 对应的骨骼-IK骨骼点
        var bones = new List<Transform>();
        GameHelper.FindChildrenRecursive(Self.transform, m_config.Bones, ref bones);
        AimIk.solver.SetChain(bones.ToArray(), mouth);

        // 确定对齐位置
        var tarMouth = TryGetMouth(Target.transform, m_config.MouthParent, m_config.MouthLocalPos, m_config.MouthRotateEuler);
        AimIk.solver.target = tarMouth;

        AimIk.enabled = true;
    }

    /// <summary>
    /// A child named IKBoneMouth is searched for anywhere under root first, so once created it is
    /// reused and later calls never move it. Otherwise one is made under the named parent bone, or
    /// under root with an error log if that bone is missing. It gets the given local position and
    /// rotation and unit scale.
    /// </summary>
    public static Transform TryGetMouth(Transform root, string parentName, Vector3 localPos, Vector3 rotateEuler)
    {
        Transform iKBoneMouth = null;
        var neckName = "IKBoneMouth";

        GameHelper.FindChildRecursive(root, neckName, ref iKBoneMouth);
        if (!iKBoneMouth)
        {
            Transform parent = null;
            GameHelper.FindChildRecursive(root, parentName, ref parent);
            if (!parent)
            {
                Debug.LogError("No mouth parent: " + parentName);
                parent = root;
            }
            var go = new GameObject(neckName);
            iKBoneMouth = go.transform;
            iKBoneMouth.parent = parent;
            iKBoneMouth.localPosition = localPos;
            iKBoneMouth.localRotation = Quaternion.Euler(rotateEuler);
            iKBoneMouth.localScale = Vector3.one;
        }
        return iKBoneMouth;
    }

    /// <summary>
    /// base.OnExit disables the full-body IK and zeroes the effector weights. The aim is disabled
    /// only if an AimIK was fetched.
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();
        if (m_aimIk)
        {
            m_aimIk.enabled = false;
            m_aimIk.solver.target = null;
        }
    }

    private AimIK AimIk
    {
        get
        {
            if (!m_aimIk && Self)
            {
                m_aimIk = Self.GetComponent<AimIK>();
                if (!m_aimIk)
                {
                    m_aimIk = Self.AddComponent<AimIK>();
                }
            }
            return this.m_aimIk;
        }
    }

    public override IKPatchType Type
    {
        get
        {
            return IKPatchType.Kiss;
        }
    }
}
