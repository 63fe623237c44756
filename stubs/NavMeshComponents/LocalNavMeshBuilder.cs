// Stands in for Unity's NavMeshComponents example scripts (global namespace): LocalNavMeshBuilder (the area to build
// around a tracked point) and NavMeshSourceTag (meshes that feed the build).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class LocalNavMeshBuilder : MonoBehaviour
{
    public Transform m_Tracked;
    public Vector3 m_Size = new Vector3(80.0f, 20.0f, 80.0f);
}

public class NavMeshSourceTag : MonoBehaviour
{
    private static readonly List<NavMeshSourceTag> tags = new List<NavMeshSourceTag>();

    private void OnEnable() { tags.Add(this); }
    private void OnDisable() { tags.Remove(this); }

    /// <summary>One source for each tagged object; there are no meshes to read, so each is a unit box at its place.</summary>
    public static void Collect(ref List<NavMeshBuildSource> sources)
    {
        sources.Clear();
        foreach (var tag in tags)
        {
            if (!tag) continue;
            var source = new NavMeshBuildSource();
            source.shape = NavMeshBuildSourceShape.Box;
            source.size = Vector3.one;
            source.transform = tag.transform.localToWorldMatrix;
            sources.Add(source);
        }
    }
}
