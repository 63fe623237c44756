// Stands in for Final IK (RootMotion.FinalIK): AimIK and FullBodyBipedIK components with their solvers; they store targets and weights and pose no bones.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public enum FullBodyBipedEffector { Body, LeftShoulder, RightShoulder, LeftThigh, RightThigh, LeftHand, RightHand, LeftFoot, RightFoot }

    public class IKEffector
    {
        public Vector3 position;
        public float positionWeight;
    }

    public abstract class IKSolver
    {
        public float IKPositionWeight = 1f;
        public void Update() { }
    }

    public class IKSolverAim : IKSolver
    {
        public Transform transform;
        public Transform target;
        public Vector3 axis = Vector3.forward;
        public Transform[] bones = new Transform[0];

        /// <summary>Takes the bone chain and the root it hangs from.</summary>
        public bool SetChain(Transform[] hierarchy, Transform root)
        {
            bones = hierarchy ?? new Transform[0];
            return true;
        }
    }

    public class IKSolverFullBodyBiped : IKSolver
    {
        public IKEffector[] effectors = NewEffectors();

        public IKEffector GetEffector(FullBodyBipedEffector effector) => effectors[(int)effector];

        private static IKEffector[] NewEffectors()
        {
            var all = new IKEffector[9];
            for (int i = 0; i < all.Length; i++) all[i] = new IKEffector();
            return all;
        }
    }

    public abstract class IK : MonoBehaviour { }

    public class AimIK : IK
    {
        public IKSolverAim solver = new IKSolverAim();
    }

    public class FullBodyBipedIK : IK
    {
        public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();
    }
}
