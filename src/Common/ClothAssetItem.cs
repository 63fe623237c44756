/*
 * Loads a cloth prefab from the main package, then bulk-loads every SkinnedInfo asset and the
 * ClothConfigData asset through LoadAllSync on the same item. It also declares the serializable
 * types those assets hold: bone name lists, effect placements and dynamic bone settings.
 * OnLoadedComplete fills the prefab, the name-keyed skinned info map and the config in that order,
 * and releases each bulk handle once it has been read.
 */
using System.Collections.Generic;
using UnityEngine;
using UYooAsset;

namespace Common
{
    public class ClothAssetItem : LoadingBundle
    {
        public string SubFolder;
        public string Name;
        public Object Prefab;
        public ClothConfigData ClothConfig;
        public override string FullPath
        {
            get
            {
                // Name is used as both folder and file, so subfolder "Cloth/" and name "c01" give
                // "Model/Cloth/c01/c01".
                return string.Format("{0}{1}{2}/{2}", ModelAssetHelp.AssetAbsPath, SubFolder, Name);
            }
        }
        protected override PackageType packageType
        {
            get { return PackageType.MainAsset; }
        }
        /// <summary>
        /// Keyed by asset object name; filled only in OnLoadedComplete and not cleared by Dispose.
        /// </summary>
        public Dictionary<string, SkinnedInfo> SkinnedInfoDics = new Dictionary<string, SkinnedInfo>();
        public ClothAssetItem(string subFolder, string name)
        {
            this.SubFolder = subFolder;
            this.Name = name;
        }

        protected override void OnLoadedComplete(YooAsset.AssetHandle req)
        {
            Prefab = req.AssetObject as GameObject;
            var assets = LoadAllSync<SkinnedInfo>();
            for (int i = 0; i < assets.AllAssetObjects.Length; i++)
            {
                SkinnedInfo va = assets.AllAssetObjects[i] as SkinnedInfo;
                // When two SkinnedInfo assets share a name, the first one kept wins and later ones
                // are skipped.
                if (!SkinnedInfoDics.ContainsKey(va.name))
                {
                    SkinnedInfoDics[va.name] = va;
                }
            }
            assets.Release();
            var cfg = LoadAllSync<ClothConfigData>();
            // Only the first ClothConfigData is used; if the bulk load returns no objects,
            // indexing 0 throws.
            ClothConfig = cfg.AllAssetObjects[0] as ClothConfigData;
            cfg.Release();
        }

        protected override void Dispose()
        {
            Prefab = null;
        }
    }
    /// <summary>
    /// Holds a list of bone names and a root bone name; the cloth and socks loaders index these
    /// assets by their object name.
    /// </summary>
    public class SkinnedInfo: ScriptableObject
    {
        public string[] BoneNames;
        public string RootBone;
         
    }

    public class ClothConfigData : ScriptableObject
    {
        public EffectElement[] Effects;
        public DynamicBoneElement[] DynamicBones;
    }

    /// <summary>
    /// Serialized placement of a named effect relative to a named root, as a local offset and Euler
    /// rotation; the three NonSerialized fields hold runtime objects and are not saved with the
    /// asset.
    /// </summary>
    [System.Serializable]
    public class EffectElement
    {
        public string EffectName;
        public string RootName;
        public Vector3 LocalOffset;
        public Vector3 LocalEuler;
        [System.NonSerialized]
        public GameObject effectObj;
        [System.NonSerialized]
        public GameObject rootObj;
        [System.NonSerialized]
        public Object Prefab;
    }

    /// <summary>
    /// Settings for one chain that starts at RootBone, with per-bone pose data in Bones and the
    /// five tuning values beside it.
    /// </summary>
    [System.Serializable]
    public class DynamicBoneElement
    {
        public string RootBone;
        public List<BoneInfo> Bones;
        public float m_Radius;
        public float m_Damping;
        public float m_Elasticity;
        public float m_Stiffness;
        public float m_Inert;
         
    }

    /// <summary>
    /// Local position and rotation of a named bone under RootName, plus the names of its children.
    /// </summary>
    [System.Serializable]
    public class BoneInfo
    {
        public string BoneName;
        public string RootName;
        public Vector3 LocalPos;
        public Vector3 LocalEuler;
        public List<string> ChildList;
    }
}
