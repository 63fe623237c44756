/*
 * Loads a mini-game prefab from the main package under ModelAssetHelp's mini-game folder and keeps
 * it as a GameObject.
 */
using UnityEngine;
using UYooAsset;

namespace Common
{
    public class MiniGameModelAssetItem : LoadingBundle
    {
        public string SubFolder;
        public string Name;
        public UnityEngine.Object Prefab;
        public override string FullPath
        {
            get
            {
                // SubFolder_MiniGame has no "Model/" root and none is added here, so subfolder
                // "a/" and name "b" give "Stage/minigame/a/b".
                return string.Format("{0}{1}{2}", ModelAssetHelp.SubFolder_MiniGame, SubFolder, Name);
            }
        }
        protected override PackageType packageType
        {
            get { return PackageType.MainAsset; }
        }

        public MiniGameModelAssetItem(string subFolder, string name)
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
        }
    }
}
