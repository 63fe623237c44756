/*
 * Loads a socks prefab with its skinned info and cloth config the same way the cloth loader does,
 * and also captures two textures. The first is the main texture of the prefab's skinned mesh
 * material. The second is the first Texture2D found by a bulk load on the same item. All of these
 * lookups run synchronously inside OnLoadedComplete, after the prefab is stored.
 */
using System.Collections.Generic;
using UnityEngine;
using UYooAsset;

namespace Common
{
    public class SocksAssetItem: LoadingBundle
    {
        public string SubFolder;
        public string Name;
        public Object Prefab;
        public ClothConfigData ClothConfig;
        public Texture2D texture;
        public Texture2D texture_a;
        public override string FullPath
        {
            get
            {
                return string.Format("{0}{1}{2}/{2}", ModelAssetHelp.AssetAbsPath, SubFolder, Name);
            }
        }
        protected override PackageType packageType
        {
            get { return PackageType.MainAsset; }
        }
        public Dictionary<string, SkinnedInfo> SkinnedInfoDics = new Dictionary<string, SkinnedInfo>();
        public SocksAssetItem(string subFolder, string name)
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
                // When two SkinnedInfo assets share a name, the first one kept wins.
                if (!SkinnedInfoDics.ContainsKey(va.name))
                {
                    SkinnedInfoDics[va.name] = va;
                }
            }
            assets.Release();
            var cfg = LoadAllSync<ClothConfigData>();
            ClothConfig = cfg.AllAssetObjects[0] as ClothConfigData;
            cfg.Release();

            // Reads the renderer on the prefab's root object only; if the prefab isn't a
            // GameObject or lacks a SkinnedMeshRenderer there, this line throws.
            Material mat = (Prefab as GameObject).GetComponent<SkinnedMeshRenderer>().sharedMaterial;
            // Null when the material's main texture isn't a Texture2D.
            texture = mat.mainTexture as Texture2D;
            var tes = LoadAllSync<Texture2D>();
            var res = tes.AllAssetObjects;
            tes.Release();
            // An empty result leaves texture_a null; with several textures, only the first is
            // kept.
            if (res.Length > 0)
            {
                texture_a = res[0] as Texture2D;
            }
        }

        protected override void Dispose()
        {
            // Clears the prefab and both textures, but leaves ClothConfig and SkinnedInfoDics in
            // place.
            Prefab = null;
            texture = null;
            texture_a = null;
        }
    }
}
