// Stands in for the Unity engine (UnityEngine): Physics queries, colliders, rigidbodies and hits. There is no physics world:
// queries hit nothing, bodies store their values; only a ray cast from a camera's screen point (Raycast(Ray, out hit,
// distance, layers), or its origin and direction) meets the nearest collider's bounds, as a tap on a model does, and
// RaycastAll(Ray) meets every collider's bounds on the ray.
// Triggers: once a frame, a trigger and a collider whose bounds overlap, one of them on a rigidbody, get OnTriggerEnter / OnTriggerExit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only the Raycast overloads taking an out hit, a distance and a layer mask, RaycastAll(Ray)
    /// and SimulateTriggers read the scene, and they work from each collider's world axis-aligned
    /// bounds. Every other query, and every force except impulses and velocity changes, returns a
    /// fixed answer or does nothing, unlike Unity.
    /// </summary>
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Vector3 barycentricCoordinate { get; set; }
        public float distance { get; set; }
        /// <summary>
        /// Always -1, and the coordinates below are always zero, even for a MeshCollider hit, where
        /// Unity gives the hit triangle and its UVs.
        /// </summary>
        public int triangleIndex { get { return -1; } }
        public Vector2 textureCoord { get { return Vector2.zero; } }
        public Vector2 textureCoord2 { get { return Vector2.zero; } }
        public Vector2 lightmapCoord { get { return Vector2.zero; } }
        public Collider collider { get; set; }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float contactOffset = 0.01f;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        /// <summary>
        /// Returns the point unchanged, while Unity returns the nearest point on the collider.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 position) { return position; }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
        /// <summary>
        /// Never hits, unlike Unity, which casts against this collider.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
        public override Bounds bounds { get { return Physics.WorldBounds(transform, center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(Vector3.one * 2 * radius, transform.lossyScale)); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        public override Bounds bounds { get { var e = new Vector3(2 * radius, 2 * radius, 2 * radius); e[direction] = Mathf.Max(height, 2 * radius); return Physics.WorldBounds(transform, center, e); } }
    }

    public class MeshCollider : Collider
    {
        /// <summary>
        /// It has no bounds override, so a mesh collider is a zero-size box at its transform's
        /// position and a ray meets it only at that point; Unity's bounds enclose the mesh.
        /// </summary>
        public Mesh sharedMesh;
        public bool convex;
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
        public Vector3 centerOfMass;
        public Vector3 inertiaTensor = Vector3.one;
        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        bool m_Sleeping;
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// Force and Acceleration leave velocity unchanged, where Unity applies them over the next
        /// physics step. Impulse divides by mass, or by 1 when mass is zero or negative: (0,10,0)
        /// on mass 2 adds (0,5,0).
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { if (mode == ForceMode.Impulse) velocity += force / (mass <= 0 ? 1 : mass); else if (mode == ForceMode.VelocityChange) velocity += force; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        /// <summary>
        /// The relative, torque, positioned and explosion forces do nothing here, unlike Unity.
        /// </summary>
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
        static readonly HashSet<long> s_Ignored = new HashSet<long>();

        /// <summary>
        /// Without both an out hit and a layer mask, these overloads never hit, whereas Unity's
        /// shorter forms cast with the default layers and unlimited distance.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Ray ray) { return false; }
        public static bool Raycast(Ray ray, float maxDistance) { return false; }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
        /// <summary>
        /// Tests each collider's axis-aligned bounds rather than its shape, and keeps triggers
        /// whatever queriesHitTriggers says. Among equal distances the first collider found wins.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (var go in PlayerLoopDriver.AllGameObjects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.GetComponents<Collider>())
                    if (c.enabled && c.bounds.IntersectRay(ray, out float d) && d <= maxDistance && d < best)
                    {
                        best = d;
                        hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                    }
            }
            return hitInfo.collider != null;
        }
        // Every collider whose bounds the ray meets (as a floor under the screen's centre).
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            // There is no distance limit and no layer mask, so the Ignore Raycast layer is
            // included; Unity's default mask leaves it out.
            var hits = new List<RaycastHit>();
            foreach (var go in PlayerLoopDriver.AllGameObjects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.GetComponents<Collider>())
                    if (c.enabled && c.bounds.IntersectRay(ray, out float d))
                        hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
            }
            return hits.ToArray();
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return new RaycastHit[0]; }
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
        /// <summary>
        /// The key does not depend on order: layers 8 and 3 give 3*64+8 = 200. Only
        /// GetIgnoreLayerCollision reads it, and IgnoreCollision records nothing, so ignored pairs
        /// still get trigger messages, unlike Unity.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { long k = Math.Min(layer1, layer2) * 64L + Math.Max(layer1, layer2); if (ignore) s_Ignored.Add(k); else s_Ignored.Remove(k); }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_Ignored.Contains(Math.Min(layer1, layer2) * 64L + Math.Max(layer1, layer2)); }
        public static void Simulate(float step) { }
        public static void SyncTransforms() { }
        public static bool ComputePenetration(Collider colliderA, Vector3 positionA, Quaternion rotationA, Collider colliderB, Vector3 positionB, Quaternion rotationB, out Vector3 direction, out float distance) { direction = Vector3.zero; distance = 0; return false; }
        public static Vector3 ClosestPoint(Vector3 point, Collider collider, Vector3 position, Quaternion rotation) { return point; }

        // The world axis-aligned box around a local box (center, size) of t.
        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 e = Vector3.Scale(size, t.lossyScale) * 0.5f;
            Quaternion r = t.rotation;
            Vector3 x = r * new Vector3(e.x, 0, 0), y = r * new Vector3(0, e.y, 0), z = r * new Vector3(0, 0, e.z);
            var ext = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
            return new Bounds(t.TransformPoint(center), ext * 2f);
        }

        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        /// <summary>Stand-in only (the host's frame): the trigger pairs that began or ended touching get OnTriggerEnter / OnTriggerExit, each object the other's collider.</summary>
        internal static void SimulateTriggers()
        {
            // Unlike Unity, no OnTriggerStay is sent, non-trigger pairs get no collision messages,
            // and overlap is judged on axis-aligned bounds rather than on collider shapes.
            var all = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in all)
            {
                var body = a.enabled ? a.attachedRigidbody : null;
                if (body == null) continue;
                foreach (var b in all)
                    if (b != a && b.enabled && (a.isTrigger || b.isTrigger) && b.attachedRigidbody != body
                        && (b.attachedRigidbody == null || a.GetInstanceID() < b.GetInstanceID()) && a.bounds.Intersects(b.bounds))
                        now.Add((a, b));
            }
            foreach (var (a, b) in now)
                if (!s_Touching.Contains((a, b))) { a.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver); b.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver); }
            foreach (var (a, b) in s_Touching)
                if (!now.Contains((a, b)) && a && b) { a.SendMessage("OnTriggerExit", b, SendMessageOptions.DontRequireReceiver); b.SendMessage("OnTriggerExit", a, SendMessageOptions.DontRequireReceiver); }
            s_Touching = now;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public bool OverlapPoint(Vector2 point) { return false; }
    }
}
