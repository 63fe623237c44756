/*
 * Names a material under the model root in the main package, keeps it as a Material once loading
 * completes, and clears it on dispose.
 */
using UnityEngine;
using UYooAsset;

namespace Common
{
    public class MaterialAssetItem : LoadingBundle
    {
        public string SubFolder;
        public string Name;
        public Material material;

        public override string FullPath
        {
            get
            {
                // Subfolder "Material/" and name "m1" give "Model/Material/m1"; the subfolder must
                // carry its trailing slash, since none is inserted.
                return string.Format("{0}{1}{2}", ModelAssetHelp.AssetAbsPath, SubFolder, Name);
            }
        }
        protected override PackageType packageType
        {
            get { return PackageType.MainAsset; }
        }
        public MaterialAssetItem(string subfolder, string name)
        {
            this.SubFolder = subfolder;
            this.Name = name;
        }

        protected override void OnLoadedComplete(YooAsset.AssetHandle req)
        {
            material = req.AssetObject as Material;
        }

        protected override void Dispose()
        {
            material = null;
        }
    }
}
