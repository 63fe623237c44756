/*
 * Holds, in public fields with no logic, the inputs for merging meshes: texture size, UV and
 * vertex counts, material, face renderer, and lists of combine instances, textures, UVs and bones.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dance
{
    public class CombineMeshData 
    {
        public string shaderName;
        public int width;
        public int height;
        public int uvCount;
        public Material mainMat;
        public SkinnedMeshRenderer faceSmr;
        public int faceBeginVertex;
        public int allVertexCount;
        public List<CombineInstance> combineInstances = new List<CombineInstance>();
        public List<Texture2D> textures = new List<Texture2D>();
        public List<Vector2[]> uvList = new List<Vector2[]>();
        public List<Transform> bonesList = new List<Transform>();
    }
}
