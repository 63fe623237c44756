// Stands in for Dynamic Bone (global namespace): the spring-bone component and its colliders; they keep their settings and move no bones.
using System.Collections.Generic;
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
    public Transform m_Root;
    public float m_Damping = 0.1f;
    public float m_Elasticity = 0.1f;
    public float m_Stiffness = 0.1f;
    public float m_Inert;
    public float m_Radius;
    public List<DynamicBoneCollider> m_Colliders;
}

public class DynamicBoneCollider : MonoBehaviour
{
    public float m_Radius = 0.5f;
}
