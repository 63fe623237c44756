// Stands in for the Unity engine's AI Navigation package (Unity.AI.Navigation): NavMeshSurface, NavMeshLink, NavMeshModifier. They store their settings; no mesh is baked.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Unity.AI.Navigation
{
    public enum CollectObjects { All = 0, Volume = 1, Children = 2, MarkedWithModifier = 3 }

    public class NavMeshSurface : MonoBehaviour
    {
        public int agentTypeID;
        public CollectObjects collectObjects;
        public Vector3 size = new Vector3(10, 10, 10);
        public Vector3 center = new Vector3(0, 2, 0);
        public LayerMask layerMask = -1;
        public NavMeshCollectGeometry useGeometry;
        public int defaultArea;
        public bool ignoreNavMeshAgent = true;
        public bool ignoreNavMeshObstacle = true;
        public bool overrideTileSize, overrideVoxelSize, buildHeightMesh;
        public int tileSize = 256;
        public float voxelSize;
        public NavMeshData navMeshData;
        NavMeshDataInstance m_Instance;
        public static List<NavMeshSurface> activeSurfaces { get { return new List<NavMeshSurface>(FindObjectsOfType<NavMeshSurface>()); } }
        public NavMeshBuildSettings GetBuildSettings() { return NavMesh.GetSettingsByID(agentTypeID); }
        public void BuildNavMesh() { RemoveData(); navMeshData = new NavMeshData(agentTypeID); AddData(); }
        public AsyncOperation UpdateNavMesh(NavMeshData data) { return NavMeshBuilder.UpdateNavMeshDataAsync(data, GetBuildSettings(), new List<NavMeshBuildSource>(), new Bounds(center, size)); }
        public void AddData() { if (navMeshData != null && !m_Instance.valid) m_Instance = NavMesh.AddNavMeshData(navMeshData); }
        public void RemoveData() { m_Instance.Remove(); m_Instance = new NavMeshDataInstance(); }
    }

    public class NavMeshLink : MonoBehaviour
    {
        public int agentTypeID;
        public Vector3 startPoint = new Vector3(0, 0, -2.5f);
        public Vector3 endPoint = new Vector3(0, 0, 2.5f);
        public Transform startTransform, endTransform;
        public float width;
        public int costModifier = -1;
        public bool bidirectional = true;
        public bool autoUpdate;
        public int area;
        public bool activated = true;
        public bool occupied { get { return false; } }
        public void UpdateLink() { }
    }

    public class NavMeshModifier : MonoBehaviour
    {
        public bool overrideArea;
        public int area;
        public bool ignoreFromBuild;
        public bool AffectsAgentType(int agentTypeID) { return true; }
    }

    public class NavMeshModifierVolume : MonoBehaviour
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
        public int area;
        public bool AffectsAgentType(int agentTypeID) { return true; }
    }
}
