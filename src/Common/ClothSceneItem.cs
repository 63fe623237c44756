/*
 * Names a cloth scene prefab in the main package and keeps it as a GameObject once loading
 * completes.
 */
using UnityEngine;
using UYooAsset;

namespace Common
{
    public class ClothSceneItem : LoadingBundle
    {
        public string SubFolder;
        public string Name;

        public UnityEngine.Object Prefab;
        public TextAsset ConfigAsset;

        public override string FullPath
        {
            get
            {
                // SubFolder_ClothScene already begins with "Model/", so no root is prepended;
                // subfolder "a/" and name "b" give "Model/clothscene/a/b".
                return string.Format("{0}{1}{2}", ModelAssetHelp.SubFolder_ClothScene, SubFolder, Name);
            }
        }
        protected override PackageType packageType
        {
            get { return PackageType.MainAsset; }
        }
        public ClothSceneItem(string subFolder, string name)
        {
            this.SubFolder = subFolder;
            this.Name = name;
        }

        protected override void OnLoadedComplete(YooAsset.AssetHandle req)
        {
            Prefab = req.AssetObject as GameObject;
        }

        protected override void Dispose()
        {
            Prefab = null;
            ConfigAsset = null;
        }
    }
}
