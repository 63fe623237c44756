// Stands in for the Unity engine (UnityEngine): Physics/Physics2D queries, colliders, rigidbodies, hits and collisions. There is no physics world: queries hit nothing, bodies store their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }
    public enum PhysicMaterialCombine { Average = 0, Minimum = 2, Multiply = 1, Maximum = 3 }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Vector3 barycentricCoordinate { get; set; }
        public float distance { get; set; }
        public int triangleIndex { get { return -1; } }
        public Vector2 textureCoord { get { return Vector2.zero; } }
        public Vector2 textureCoord2 { get { return Vector2.zero; } }
        public Vector2 lightmapCoord { get { return Vector2.zero; } }
        public Collider collider { get; set; }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct RaycastHit2D
    {
        public Vector2 centroid { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody { get { return null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Collider thisCollider { get; set; }
        public Collider otherCollider { get; set; }
        public float separation { get; set; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; set; }
        public Vector3 impulse { get; set; }
        public Collider collider { get; set; }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public int contactCount { get { return contacts.Length; } }
        public ContactPoint GetContact(int index) { return contacts[index]; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
        public Rigidbody2D rigidbody { get { return null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Vector2 relativeVelocity { get; set; }
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
    }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f, staticFriction = 0.6f, bounciness;
        public PhysicMaterialCombine frictionCombine, bounceCombine;
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }
    public class PhysicsMaterial2D : Object { public float friction = 0.4f, bounciness; }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float contactOffset = 0.01f;
        public PhysicMaterial material;
        public PhysicMaterial sharedMaterial;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Vector3 ClosestPoint(Vector3 position) { return position; }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
        public bool inflateMesh;
        public float skinWidth = 0.01f;
        public MeshColliderCookingOptions cookingOptions;
    }
    [Flags] public enum MeshColliderCookingOptions { None = 0, InflateConvexMesh = 1, CookForFasterSimulation = 2, EnableMeshCleaning = 4, WeldColocatedVertices = 8 }

    public class TerrainCollider : Collider { }
    public class WheelCollider : Collider { public float radius = 0.5f, motorTorque, brakeTorque, steerAngle; }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2f, slopeLimit = 45f, stepOffset = 0.3f, skinWidth = 0.08f, minMoveDistance = 0.001f;
        public Vector3 center;
        public bool detectCollisions = true;
        public bool enableOverlapRecovery = true;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; } = true;
        public CollisionFlags collisionFlags { get; private set; }
        public CollisionFlags Move(Vector3 motion) { transform.position = transform.position + motion; velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero; return CollisionFlags.None; }
        public bool SimpleMove(Vector3 speed) { transform.position = transform.position + speed * Time.deltaTime; velocity = speed; return true; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public bool detectCollisions = true;
        public float maxAngularVelocity = 7f;
        public float maxDepenetrationVelocity = 1e32f;
        public float sleepThreshold = 0.005f;
        public int solverIterations = 6;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;
        public Vector3 centerOfMass;
        public Vector3 inertiaTensor = Vector3.one;
        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        bool m_Sleeping;
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { if (mode == ForceMode.Impulse) velocity += force / (mass <= 0 ? 1 : mass); else if (mode == ForceMode.VelocityChange) velocity += force; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddRelativeForce(Vector3 force) { }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { }
        public void AddTorque(Vector3 torque) { }
        public void AddTorque(Vector3 torque, ForceMode mode) { }
        public void AddRelativeTorque(Vector3 torque) { }
        public void AddForceAtPosition(Vector3 force, Vector3 position) { }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) { }
        public void Sleep() { m_Sleeping = true; }
        public void WakeUp() { m_Sleeping = false; }
        public bool IsSleeping() { return m_Sleeping; }
        public void ResetCenterOfMass() { centerOfMass = Vector3.zero; }
        public void ResetInertiaTensor() { }
        public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity; }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return position; }
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
    }

    public class Joint : Component { public Rigidbody connectedBody; public Vector3 anchor, axis = Vector3.right, connectedAnchor; public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity; }
    public class HingeJoint : Joint { public bool useSpring, useMotor, useLimits; public float angle { get { return 0; } } }
    public class FixedJoint : Joint { }
    public class SpringJoint : Joint { public float spring = 10f, damper = 0.2f, minDistance, maxDistance; }
    public class CharacterJoint : Joint { }
    public class ConstantForce : Behaviour { public Vector3 force, relativeForce, torque, relativeTorque; }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static float defaultContactOffset = 0.01f;
        public static float bounceThreshold = 2f;
        public static float sleepThreshold = 0.005f;
        public static int defaultSolverIterations = 6;
        public static int defaultSolverVelocityIterations = 1;
        public static bool queriesHitTriggers = true;
        public static bool queriesHitBackfaces;
        public static bool autoSimulation = true;
        public static bool autoSyncTransforms;
        static readonly HashSet<long> s_Ignored = new HashSet<long>();

        public static bool Raycast(Vector3 origin, Vector3 direction) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray) { return false; }
        public static bool Raycast(Ray ray, float maxDistance) { return false; }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return false; }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction q) { return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q) { hitInfo = new RaycastHit(); return false; }
        public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction q) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return new RaycastHit[0]; }
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results) { return 0; }
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance) { return 0; }
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask) { return 0; }
        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask) { return 0; }
        public static bool Linecast(Vector3 start, Vector3 end) { return false; }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return false; }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance) { return new RaycastHit[0]; }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask) { return new RaycastHit[0]; }
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction q) { return new Collider[0]; }
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results) { return 0; }
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask) { return 0; }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) { return new Collider[0]; }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation) { return new Collider[0]; }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) { return new Collider[0]; }
        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius) { return new Collider[0]; }
        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask) { return new Collider[0]; }
        public static bool CheckSphere(Vector3 position, float radius) { return false; }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return false; }
        public static bool CheckBox(Vector3 center, Vector3 halfExtents) { return false; }
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius) { return false; }
        public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }
        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { long k = Math.Min(layer1, layer2) * 64L + Math.Max(layer1, layer2); if (ignore) s_Ignored.Add(k); else s_Ignored.Remove(k); }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_Ignored.Contains(Math.Min(layer1, layer2) * 64L + Math.Max(layer1, layer2)); }
        public static void Simulate(float step) { }
        public static void SyncTransforms() { }
        public static bool ComputePenetration(Collider colliderA, Vector3 positionA, Quaternion rotationA, Collider colliderB, Vector3 positionB, Quaternion rotationB, out Vector3 direction, out float distance) { direction = Vector3.zero; distance = 0; return false; }
        public static Vector3 ClosestPoint(Vector3 point, Collider collider, Vector3 position, Quaternion rotation) { return point; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public bool usedByEffector;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public bool OverlapPoint(Vector2 point) { return false; }
    }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; public float edgeRadius; }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class PolygonCollider2D : Collider2D { public Vector2[] points = new Vector2[0]; public int pathCount = 1; }
    public class EdgeCollider2D : Collider2D { public Vector2[] points = new Vector2[0]; }
    public class CapsuleCollider2D : Collider2D { public Vector2 size = Vector2.one; }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float drag, angularDrag = 0.05f;
        public float gravityScale = 1f;
        public bool isKinematic;
        public bool freezeRotation;
        public bool simulated = true;
        public RigidbodyType2D bodyType;
        public Vector2 position { get { Vector3 p = transform.position; return new Vector2(p.x, p.y); } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation;
        public void MovePosition(Vector2 position) { this.position = position; }
        public void MoveRotation(float angle) { rotation = angle; }
        public void AddForce(Vector2 force) { }
        public void AddForce(Vector2 force, ForceMode2D mode) { if (mode == ForceMode2D.Impulse) velocity += force / (mass <= 0 ? 1 : mass); }
        public void AddTorque(float torque) { }
        public void Sleep() { }
        public void WakeUp() { }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers = true;
        public static bool queriesStartInColliders = true;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return new RaycastHit2D(); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return new RaycastHit2D(); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth) { return new RaycastHit2D(); }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return new RaycastHit2D[0]; }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return new RaycastHit2D[0]; }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) { return new RaycastHit2D[0]; }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) { return new RaycastHit2D(); }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) { return new RaycastHit2D(); }
        public static RaycastHit2D GetRayIntersection(Ray ray) { return new RaycastHit2D(); }
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance) { return new RaycastHit2D(); }
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask) { return new RaycastHit2D(); }
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray) { return new RaycastHit2D[0]; }
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance) { return new RaycastHit2D[0]; }
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance, int layerMask) { return new RaycastHit2D[0]; }
        public static Collider2D OverlapPoint(Vector2 point) { return null; }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) { return null; }
        public static Collider2D[] OverlapPointAll(Vector2 point) { return new Collider2D[0]; }
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) { return new Collider2D[0]; }
        public static Collider2D OverlapCircle(Vector2 point, float radius) { return null; }
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) { return null; }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return new Collider2D[0]; }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) { return new Collider2D[0]; }
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB) { return null; }
        public static void IgnoreCollision(Collider2D a, Collider2D b) { }
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore) { }
        public static void IgnoreLayerCollision(int layer1, int layer2) { }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
    }
}
