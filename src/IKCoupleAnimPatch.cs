/*
 * Applies per-bone IK offsets plus an optional head-facing aim for a couple animation. OnBegin
 * picks a bone set by role and IsBoy, copies it, and binds each copy to this character's full-body
 * solver and to the partner's bones. When MouthParent is set, it also builds an AimIK chain that
 * turns this character's mouth point toward the partner's. Each Execute drives every bone's weight
 * from its own curve, updates the solver, and sets the aim weight from KissCurve. OnExit zeroes
 * the effector weights and disables both IK components.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using Dance.Behavior;
using RootMotion.FinalIK;
using UnityEngine;

/// <summary>
/// 情侣动画
/// </summary>
public class IKCoupleAnimPatch : IKActionPatch
{
    private FullBodyBipedIK m_ik;
    private AimIK m_aimIk;
    private IKCoupleBone[] m_bones;
    private IKCoupleAnimPatchConfig m_config;
    
    protected override void OnInitialize()
    {
        m_config = (IKCoupleAnimPatchConfig)Config;
    }

    /// <summary>
    /// 相对转头处理
    /// </summary>
    private void StartFaceToFace()
    {
        // 确定嘴边
        var mouth = IKKissPatch.TryGetMouth(Self.transform, m_config.MouthParent, m_config.MouthLocalPos, m_config.MouthRotateEuler);
        // 嘴边平行
        AimIk.solver.transform = mouth;
        // This character's mouth point is the aimed transform, and AimAxis is the direction to
        // align with the target. The weight starts at 0, so nothing turns until OnExecute raises
        // it through KissCurve.
        AimIk.solver.axis = m_config.AimAxis;
        AimIk.solver.IKPositionWeight = 0;

        // 对应的骨骼-IK骨骼点
        var bones = new List<Transform>();
        // Bone names from the config are searched under this character, and the bones found become
        // the AimIK chain together with the mouth point.
        GameHelper.FindChildrenRecursive(Self.transform, m_config.Bones, ref bones);
        AimIk.solver.SetChain(bones.ToArray(), mouth);

        // 确定对齐位置
        var tarMouth = IKKissPatch.TryGetMouth(Target.transform, m_config.MouthParent, m_config.MouthLocalPos, m_config.MouthRotateEuler);
        // The partner's mouth point, created on the partner if missing, is the aim target.
        AimIk.solver.target = tarMouth;

        AimIk.enabled = true;
    }

    /// <summary>
    /// Does nothing unless an AimIK was already fetched by StartFaceToFace or OnExecute.
    /// </summary>
    private void EndFaceToFace()
    {
        if (m_aimIk)
        {
            m_aimIk.enabled = false;
            m_aimIk.solver.target = null;
        }
    }

    /// <summary>
    /// Role and relative size together pick one of the four bone sets. Copies are made because
    /// Initialize stores solver and bone references in each bone, while the config's arrays are
    /// shared by every character using it. A missing or empty set leaves m_bones null and returns
    /// before any IK is enabled or the face-to-face aim is set up.
    /// </summary>
    protected override void OnBegin()
    {
        IKCoupleBone[] bones;
        if (IsAsker)
        {
            bones = IsBoy ? m_config.BoyAskerBones : m_config.GirlAskerBones;
        }
        else
        {
            bones = IsBoy ? m_config.BoyReceiverBones : m_config.GirlReceiverBones;
        }

        if (bones == null || bones.Length < 1)
        {
            m_bones = null;
            return;
        }

        m_bones = new IKCoupleBone[bones.Length];
        for (var i = 0; i < m_bones.Length; ++i)
        {
            m_bones[i] = bones[i].DeepCopy();
        }

        IK.enabled = true;
        for (var i = 0; i < m_bones.Length; ++i)
        {
            m_bones[i].Initialize(IK.solver, Target.transform);
        }

        if (!string.IsNullOrEmpty(m_config.MouthParent))
        {
            StartFaceToFace();
        }
    }

    /// <summary>
    /// Each bone's weight comes from its own curve at normalizedTime, so a curve reading 0.8 at 0.5
    /// gives that effector a position weight of 0.8. The aim weight is written on every call even
    /// when there are no bones or no face-to-face chain. Reading AimIk adds an AimIK to Self if
    /// none exists.
    /// </summary>
    protected override void OnExecute(eCharState state, float normalizedTime)
    {
        var isValid = m_bones != null && m_bones.Length > 0;

        if (isValid)
        {
            for (var i = 0; i < m_bones.Length; ++i)
            {
                m_bones[i].Update(normalizedTime);
            }
            IK.solver.Update();
        }

        var weight =  m_config.KissCurve.Evaluate(normalizedTime);
        AimIk.solver.IKPositionWeight = weight;
    }

    public override void OnExit()
    {
        if (m_ik)
        {
            m_ik.enabled = false;
        }
        if (m_bones != null && m_bones.Length > 0)
        {
            for (var i = 0; i < m_bones.Length; ++i)
            {
                m_bones[i].Clear();
            }
        }

        EndFaceToFace();
    }

    /// <summary>
    /// Finds or adds the full-body IK component on Self. Unity's null check also fetches it again
    /// if the cached one was destroyed.
    /// </summary>
    private FullBodyBipedIK IK
    {
        get
        {
            if (!m_ik)
            {
                m_ik = Self.GetComponent<FullBodyBipedIK>();
                if (!m_ik)
                {
                    m_ik = Self.AddComponent<FullBodyBipedIK>();
                }
            }
            return m_ik;
        }
    }

    /// <summary>
    /// Same find-or-add as IK, but returns null without adding anything when Self is missing.
    /// </summary>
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
            return IKPatchType.CoupleAnim;
        }
    }
}
