// Stands in for the Unity engine (UnityEngine.AI): NavMesh, NavMeshAgent, NavMeshPath, NavMeshObstacle, NavMeshBuilder. No navigation mesh: paths are the straight line, agents store their settings and destination, walk there at their speed and stop on an enabled NavMeshLink that their way crosses.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }
    public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }
    public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }
    public enum NavMeshBuildSourceShape { Mesh = 0, Terrain = 1, Box = 2, Sphere = 3, Capsule = 4, ModifierBox = 5 }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
        public int GetCornersNonAlloc(Vector3[] results) { int n = Math.Min(results.Length, m_Corners.Length); Array.Copy(m_Corners, results, n); return n; }
        public void ClearCorners() { m_Corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }


    public struct NavMeshBuildSettings
    {
        public int agentTypeID { get; set; }
        public float agentRadius { get; set; }
        public float agentHeight { get; set; }
        public float agentSlope { get; set; }
        public float agentClimb { get; set; }
        public float minRegionArea { get; set; }
        public bool overrideVoxelSize { get; set; }
        public float voxelSize { get; set; }
        public bool overrideTileSize { get; set; }
        public int tileSize { get; set; }
    }

    public struct NavMeshBuildSource
    {
        public Matrix4x4 transform { get; set; }
        public Vector3 size { get; set; }
        public NavMeshBuildSourceShape shape { get; set; }
        public int area { get; set; }
        public Object sourceObject { get; set; }
        public Component component { get; set; }
    }


    public sealed class NavMeshData : Object
    {
        public Bounds sourceBounds { get; internal set; }
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public NavMeshData() { }
        public NavMeshData(int agentTypeID) { }
    }

    public struct NavMeshDataInstance
    {
        internal int id;
        public bool valid { get { return id != 0 && NavMesh.s_Data.ContainsKey(id); } }
        public Object owner { get; set; }
        public void Remove() { NavMesh.s_Data.Remove(id); }
    }

    public static class NavMeshBuilder
    {
        /// <summary>
        /// Ignores the settings, sources and bounds and returns data with no mesh in it, whereas
        /// Unity builds a walkable mesh from the sources.
        /// </summary>
        public static NavMeshData BuildNavMeshData(NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources, Bounds localBounds, Vector3 position, Quaternion rotation) { return new NavMeshData { position = position, rotation = rotation }; }
        public static bool UpdateNavMeshData(NavMeshData data, NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources, Bounds localBounds) { if (data != null) data.sourceBounds = localBounds; return data != null; }
        /// <summary>
        /// Does the whole update at once before returning, whereas Unity runs the build in the
        /// background.
        /// </summary>
        public static AsyncOperation UpdateNavMeshDataAsync(NavMeshData data, NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources, Bounds localBounds) { UpdateNavMeshData(data, buildSettings, sources, localBounds); return new AsyncOperation(); }
        public static void Cancel(NavMeshData data) { }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static float avoidancePredictionTime = 2f;
        public static int pathfindingIterationsPerFrame = 100;
        internal static readonly Dictionary<int, NavMeshData> s_Data = new Dictionary<int, NavMeshData>();
        static int s_NextId = 1;

        // With no baked mesh every point is walkable and the path is the straight segment.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            if (path == null) return false;
            path.m_Corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // Always reports a hit at the source point itself, at distance 0, ignoring maxDistance
            // and areaMask; Unity returns false when no mesh lies within maxDistance.
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0, mask = 1, hit = true };
            return true;
        }
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            // Always reports that nothing blocks the way and returns false; Unity returns true,
            // with the hit point, when the ray meets a mesh edge.
            hit = new NavMeshHit { position = targetPosition, normal = Vector3.zero, distance = Vector3.Distance(sourcePosition, targetPosition), mask = 1, hit = false };
            return false;
        }
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask) { hit = new NavMeshHit { position = sourcePosition }; return false; }
        public static int GetAreaFromName(string areaName) { return areaName == "Walkable" ? 0 : areaName == "Not Walkable" ? 1 : areaName == "Jump" ? 2 : -1; }
        /// <summary>
        /// Every area costs 1 here, and SetAreaCost stores nothing, while Unity keeps a cost per
        /// area and uses it in path search.
        /// </summary>
        public static float GetAreaCost(int areaIndex) { return 1f; }
        public static void SetAreaCost(int areaIndex, float cost) { }
        public static NavMeshBuildSettings GetSettingsByID(int agentTypeID) { return new NavMeshBuildSettings { agentTypeID = agentTypeID, agentRadius = 0.5f, agentHeight = 2f, agentSlope = 45f, agentClimb = 0.4f, minRegionArea = 2f }; }
        public static NavMeshBuildSettings GetSettingsByIndex(int index) { return GetSettingsByID(index); }
        public static int GetSettingsCount() { return 1; }
        public static NavMeshBuildSettings CreateSettings() { return GetSettingsByID(0); }
        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData) { int id = s_NextId++; s_Data[id] = navMeshData; return new NavMeshDataInstance { id = id }; }
        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData, Vector3 position, Quaternion rotation) { return AddNavMeshData(navMeshData); }
        public static void RemoveNavMeshData(NavMeshDataInstance handle) { s_Data.Remove(handle.id); }
        public static void RemoveAllNavMeshData() { s_Data.Clear(); }
    }

    public struct OffMeshLinkData
    {
        public bool valid { get; internal set; }
        public bool activated { get; internal set; }
        public Vector3 startPos { get; internal set; }
        public Vector3 endPos { get; internal set; }
    }


    public class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        NavMeshPath m_Path = new NavMeshPath();
        bool m_HasPath;
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public bool autoBraking = true;
        public bool autoRepath = true;
        public bool autoTraverseOffMeshLink = true;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public bool updateUpAxis = true;
        public float radius = 0.5f;
        public float height = 2f;
        public float baseOffset;
        public int areaMask = -1;
        public int agentTypeID;
        public int avoidancePriority = 50;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public bool isStopped;
        /// <summary>
        /// A plain field that the agent's own walking never changes, unlike Unity, which reports
        /// the agent's current velocity.
        /// </summary>
        public Vector3 velocity;
        /// <summary>
        /// Setting nextPosition does nothing here, whereas Unity moves the simulated agent to it.
        /// </summary>
        public Vector3 nextPosition { get { return transform.position; } set { } }
        public Vector3 desiredVelocity { get { return velocity; } }
        /// <summary>
        /// Always false, because paths here are ready at once; in Unity a path can still be
        /// computing.
        /// </summary>
        public bool pathPending { get { return false; } }
        public bool hasPath { get { Arrive(); return m_HasPath; } }
        public bool isPathStale { get { return false; } }
        /// <summary>
        /// True whenever the agent is enabled and active, while Unity needs the agent to be placed
        /// on a baked mesh.
        /// </summary>
        public bool isOnNavMesh { get { return enabled && gameObject.activeInHierarchy; } }
        public bool isOnOffMeshLink { get { Arrive(); return m_OnLink; } }
        public OffMeshLinkData currentOffMeshLinkData { get { return isOnOffMeshLink ? m_Link : new OffMeshLinkData(); } }
        public OffMeshLinkData nextOffMeshLinkData { get { return m_HasPath && !m_OnLink ? m_Link : new OffMeshLinkData(); } }
        public NavMeshPathStatus pathStatus { get { return m_Path.status; } }
        public Vector3 pathEndPosition { get { return m_HasPath ? m_Destination : transform.position; } }
        public Vector3 steeringTarget { get { return m_HasPath ? m_Destination : transform.position; } }
        public Vector3 destination { get { return m_HasPath ? m_Destination : transform.position; } set { SetDestination(value); } }
        public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }
        public NavMeshPath path { get { return m_Path; } set { SetPath(value); } }
        public Object navMeshOwner { get { return null; } }

        // Enabling the agent puts it back on the mesh, moving; disabling it drops its path.
        public new bool enabled
        {
            get { return base.enabled; }
            set { if (value && !base.enabled) isStopped = false; if (!value) ResetPath(); base.enabled = value; }
        }

        // The agent walks at its speed: once the way from where it set out is covered, it stands at
        // the destination and its path ends. A way that uses a link and an agent that does not
        // cross links itself: it stands at the link's start, on the link, until the link is
        // completed, or it is warped or given another way.
        Vector3 m_From;
        float m_Since;
        OffMeshLinkData m_Link;
        bool m_OnLink;
        void Arrive()
        {
            bool toLink = m_Link.valid && !autoTraverseOffMeshLink;
            Vector3 to = toLink ? m_Link.startPos : m_Destination;
            // The agent does not move along the way. It stays where it set out until the covered
            // distance reaches the target and is then placed there at once, while Unity moves it a
            // step each frame.
            if (m_HasPath && !m_OnLink && enabled && !isStopped && (Time.time - m_Since) * speed >= Vector3.Distance(m_From, to))
            {
                transform.position = to;
                if (toLink) m_OnLink = true; else m_HasPath = false;
            }
        }

        // The way from one point to another uses an enabled link that it comes within the link's
        // half width (at least the agent's radius) of, heading on past the link's near end
        // (either end of a two-way link): the one whose near end is closest.
        void FindLink(Vector3 from, Vector3 to)
        {
            m_Link = new OffMeshLinkData(); m_OnLink = false;
            float nearest = float.MaxValue;
            foreach (var link in Unity.AI.Navigation.NavMeshLink.s_Enabled)
            {
                Vector3 a = link.worldStart, b = link.worldEnd;
                if (link.bidirectional && Ground(from, b, b) < Ground(from, a, a)) { Vector3 t = a; a = b; b = t; }
                float ax = b.x - a.x, az = b.z - a.z;
                if (!link.activated || (to.x - a.x) * ax + (to.z - a.z) * az <= 0 || Ground(from, a, a) >= nearest) continue;
                float Cross(Vector3 o, Vector3 u, Vector3 v) { return (u.x - o.x) * (v.z - o.z) - (u.z - o.z) * (v.x - o.x); }
                bool crossing = Cross(from, to, a) * Cross(from, to, b) < 0 && Cross(a, b, from) * Cross(a, b, to) < 0;
                if (!crossing && Mathf.Min(Mathf.Min(Ground(from, a, b), Ground(to, a, b)), Mathf.Min(Ground(a, from, to), Ground(b, from, to))) > Mathf.Max(link.width * 0.5f, radius)) continue;
                nearest = Ground(from, a, a);
                m_Link = new OffMeshLinkData { valid = true, activated = true, startPos = a, endPos = b };
            }
        }
        // The distance on the ground (x, z) from a point to the segment a-b.
        static float Ground(Vector3 p, Vector3 a, Vector3 b)
        {
            float dx = b.x - a.x, dz = b.z - a.z, len = dx * dx + dz * dz;
            float t = len > 0 ? Mathf.Clamp01(((p.x - a.x) * dx + (p.z - a.z) * dz) / len) : 0;
            float ex = a.x + t * dx - p.x, ez = a.z + t * dz - p.z;
            return Mathf.Sqrt(ex * ex + ez * ez);
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target; m_HasPath = true; m_From = transform.position; m_Since = Time.time;
            NavMesh.CalculatePath(transform.position, target, areaMask, m_Path);
            FindLink(m_From, target);
            return true;
        }
        public bool SetPath(NavMeshPath path)
        {
            if (path == null || path.m_Corners.Length == 0) { ResetPath(); return false; }
            m_Path = path; m_Destination = path.m_Corners[path.m_Corners.Length - 1]; m_HasPath = true; m_From = transform.position; m_Since = Time.time;
            FindLink(path.m_Corners[0], m_Destination);
            return true;
        }
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { return NavMesh.CalculatePath(transform.position, targetPosition, areaMask, path); }
        public void ResetPath() { m_HasPath = false; m_Path.ClearCorners(); m_Link = new OffMeshLinkData(); m_OnLink = false; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }
        /// <summary>
        /// Moves the transform straight by the offset with nothing to keep it on a mesh, unlike
        /// Unity, which keeps the agent on the mesh.
        /// </summary>
        public void Move(Vector3 offset) { transform.position = transform.position + offset; }
        public void Stop() { isStopped = true; }
        public void Stop(bool stopUpdates) { isStopped = true; }
        public void Resume() { isStopped = false; }
        public void CompleteOffMeshLink() { if (!isOnOffMeshLink) return; transform.position = m_Link.endPos; m_From = m_Link.endPos; m_Since = Time.time; m_Link = new OffMeshLinkData(); m_OnLink = false; }
        public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit) { hit = new NavMeshHit { position = transform.position }; return false; }
        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit) { return NavMesh.Raycast(transform.position, targetPosition, out hit, areaMask); }
        public bool FindClosestEdge(out NavMeshHit hit) { return NavMesh.FindClosestEdge(transform.position, out hit, areaMask); }
        public float GetAreaCost(int areaIndex) { return 1f; }
        public void SetAreaCost(int areaIndex, float areaCost) { }
    }

    public class NavMeshObstacle : Behaviour
    {
        public NavMeshObstacleShape shape = NavMeshObstacleShape.Box;
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public float radius = 0.5f;
        public float height = 2f;
        public Vector3 velocity;
        public bool carving;
        public bool carveOnlyStationary = true;
        public float carvingMoveThreshold = 0.1f;
        public float carvingTimeToStationary = 0.5f;
    }

}
