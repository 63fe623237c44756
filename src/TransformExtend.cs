using UnityEngine;

public static class TransformExtend
{
    // Returns the path of a transform in a scene.
    public static string GetTransformPathOfParent (this Transform t)
    {
        // For t under root R as R/A/B, the result is "A/B"; a root object returns only its own
        // name.
        string path = t.name;
        
        while (t.parent != null && t.parent.parent != null) // Don't include the parent object at the root.
        {
            t = t.parent;
            path = t.name + "/" + path;
        }
        
        return path;
    }
}
