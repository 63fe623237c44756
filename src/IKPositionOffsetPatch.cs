/*
 * Corrects where limbs land during a two-person action by pulling full-body IK effectors toward
 * offsets on the partner's bones. OnBegin picks one of four configured bone sets by role and
 * IsBoy, copies it, and binds the copies to this character's solver. OnExecute picks a weight
 * curve from the current action state, applies it to every bone, then updates the solver. OnExit
 * disables the IK and zeroes the weights. IKKissPatch builds on these same steps.
 */
using System;
using Dance.Behavior;
using RootMotion.FinalIK;
using UnityEngine;

/// <summary>
/// 位移IK修正
/// </summary>
public class IKPositionOffsetPatch : IKActionPatch
{
    private FullBodyBipedIK m_ik;
    private IKPositionOffsetBone[] m_bones;
    private IKPositionOffsetPatchConfig m_config;

    protected override void OnInitialize()
    {
        m_config = (IKPositionOffsetPatchConfig)Config;
    }

    protected override void OnBegin()
    {
        //根据体型情况使用动作转换对应的差异配置
        IKPositionOffsetBone[] bones;
        if (IsAsker)
        {
            bones = IsBoy ? m_config.BoyAskerBones : m_config.GirlAskerBones;
        }
        else
        {
            bones = IsBoy ? m_config.BoyReceiverBones : m_config.GirlReceiverBones;
        }

        // With no bones for this role and size, nothing is enabled and every later Execute returns
        // at once.
        if (bones == null || bones.Length < 1)
        {
            m_bones = null;
            return;
        }

        // Copies keep each character's runtime references out of the config asset, which both
        // characters share.
        m_bones = new IKPositionOffsetBone[bones.Length];
        for (var i = 0; i < m_bones.Length; ++i)
        {
            m_bones[i] = bones[i].DeepCopy();
        }

        IK.enabled = true;
        for (var i = 0; i < m_bones.Length; ++i)
        {
            m_bones[i].Initialize(IK.solver, Target.transform);
        }
    }

    /// <summary>
    /// normalizedTime: 动作执行度[0-1]
    /// </summary>
    protected override void OnExecute(eCharState state, float normalizedTime)
    {
        if (m_bones == null || m_bones.Length < 1)
        {
            return;
        }

        //实时的动作状态，确定取值使用的权重配置
        float weight;
        // Begin states use WeightBegin, idle, move and ride states use WeightMedium, and end
        // states use WeightEnd. For example, AskerCardAnimEnd at 0.9 uses WeightEnd's value at
        // 0.9. Any other state applies the full weight of 1 and logs a warning on every call.
        switch (state)
        {
            case eCharState.AskerCardAnimBegin:
            case eCharState.ReceiveCardAnimBegin:
                weight = m_config.WeightBegin.Evaluate(normalizedTime);
                break;
            case eCharState.RideIdle:
            case eCharState.RideMove:
            case eCharState.AskerCardAnimIdle:
            case eCharState.AskerCardAnimMove:
            case eCharState.ReceiveCardAnimIdle:
            case eCharState.ReceiveCardAnimMove:
                weight = m_config.WeightMedium.Evaluate(normalizedTime);
                break;
            case eCharState.AskerCardAnimEnd:
            case eCharState.ReceiveCardAnimEnd:
                weight = m_config.WeightEnd.Evaluate(normalizedTime);
                break;

            default:
                weight = 1;
                Debug.LogWarning("Unknown state: " + state);
                break;
        }
        //动作融合
        for (var i = 0; i < m_bones.Length; ++i)
        {
            m_bones[i].Update(weight);
        }
        IK.solver.Update();
    }

    /// <summary>
    /// Zeroing the weights stops the effectors from pulling even if the solver runs again. m_ik is
    /// touched only if it was fetched.
    /// </summary>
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
    }

    /// <summary>
    /// Finds or adds the FullBodyBipedIK on Self on first use, and again whenever the cached
    /// component has been destroyed.
    /// </summary>
    private FullBodyBipedIK IK
    {
        get
        {
            //这里需要动态获取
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

    public override IKPatchType Type
    {
        get
        {
            return IKPatchType.PositionOffset;
        }
    }
}
