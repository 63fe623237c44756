/*
 * Binds one full-body IK effector to a point on the partner, namely the named target bone's
 * position plus PosOffset. Initialize stores the solver, resolves the effector and finds the
 * target bone under the partner. Update then moves the effector there with the given weight, and
 * Clear sets the weight back to 0. DeepCopy gives a fresh instance that carries only the
 * serialized settings.
 */
using System; using GameHelper = JallaRa.GameHelper;
using RootMotion.FinalIK;
using UnityEngine;

[Serializable]
public class IKPositionOffsetBone
{
    /// <summary>
    /// IK骨骼点
    /// </summary>
    public FullBodyBipedEffector Source;
    /// <summary>
    /// 动画骨骼点- 需要偏移IK时候的参考点
    /// </summary>
    public string TargetBone;
    /// <summary>
    /// IK偏移
    /// </summary>
    public Vector3 PosOffset;
    public bool TargetBoneCoordinate; // 是否以目标骨骼为坐标系方向偏移

    private IKSolverFullBodyBiped m_solver;
    private IKEffector m_srcBone;
    private Transform m_tarBone;
    private Transform m_coordinateNode;

    /// <summary>
    /// If the solver has no effectors yet, the effector lookup is left to Update. When
    /// TargetBoneCoordinate is false, the offset is rotated by the partner root's rotation instead
    /// of the bone's.
    /// </summary>
    public void Initialize(IKSolverFullBodyBiped solver, Transform target)
    {
        m_solver = solver;
        if (m_solver.effectors.Length > 0)
        {
            m_srcBone = m_solver.GetEffector(Source);
        }

        GameHelper.FindChildRecursive(target, TargetBone, ref m_tarBone);
        m_coordinateNode = TargetBoneCoordinate ? m_tarBone : target;
    }

    /// <summary>
    /// With the target bone at (0,1,0), the coordinate node rotated 90 degrees about y and
    /// PosOffset (0,0,1), the effector is placed at (1,1,0).
    /// </summary>
    public virtual void Update(float weight)
    {
        if (m_srcBone == null && m_solver.effectors.Length > 0)
        {
            m_srcBone = m_solver.GetEffector(Source);
        }
        if (m_srcBone != null)
        {
            m_srcBone.positionWeight = weight;
            m_srcBone.position = m_tarBone.position + m_coordinateNode.rotation * PosOffset;
        }
    }

    public void Clear()
    {
        if (m_srcBone != null)
        {
            m_srcBone.positionWeight = 0;
        }
    }

    public IKPositionOffsetBone DeepCopy()
    {
        return new IKPositionOffsetBone
        {
            Source = this.Source,
            TargetBone = this.TargetBone,
            PosOffset = this.PosOffset,
            TargetBoneCoordinate = this.TargetBoneCoordinate,
        };
    }
}
