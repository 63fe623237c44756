/*
 * Names a stage prefab under the model root in the main package and keeps it as a GameObject once
 * loaded.
 */
using UnityEngine;
using UYooAsset;

namespace Common
{
    public class StageAssetItem : LoadingBundle
    {
        public string SubFolder;
        public string Name;

        public UnityEngine.Object Prefab;
        public TextAsset ConfigAsset;

        public override string FullPath
        {
            get
            {
                // Subfolder "Stage/" and name "BaBanHua" give "Model/Stage/BaBanHua".
                return string.Format("{0}{1}{2}", ModelAssetHelp.AssetAbsPath, SubFolder, Name);
            }
        }
        protected override PackageType packageType
        {
            get { return PackageType.MainAsset; }
        }
        public StageAssetItem(string subFolder, string name)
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
