/*
 * Describes one prefab in the timelines package whose path joins a helper root, a subfolder, an
 * optional parent folder and a name. When the base loader completes, it keeps the loaded object as
 * a GameObject and drops it on dispose.
 */
using UnityEngine;
using UYooAsset;


namespace Common
{
    public class CinemachineAssetItem : LoadingBundle
    {
        public string SubFolder;
        public string Name;
        public string ParentFolder;

        public GameObject prefab;

        public override string FullPath
        {
            get
            {
                // With no SetParentFolder call, ParentFolder is null and interpolates as empty, so
                // subfolder "a" and name "b" give root + "a/b".
                return $"{CinemachineAssetHelp.AssetAbsPath}{SubFolder}{ParentFolder}/{Name}";
            }
        }

        protected override PackageType packageType
        {
            get { return PackageType.TimelinesAsset; }
        }
        public CinemachineAssetItem(string subFolder,string name)
        {
            this.SubFolder = subFolder;
            this.Name = name;
        }

        /// <summary>
        /// Returns this so it can be chained onto the constructor; it must run before a load reads
        /// FullPath for the folder to take part.
        /// </summary>
        public CinemachineAssetItem SetParentFolder(string _data)
        {
            ParentFolder = _data;
            return this;
        }

        protected override void OnLoadedComplete(YooAsset.AssetHandle req)
        {
            prefab = req.AssetObject as GameObject;
        }

        protected override void Dispose()
        {
            prefab = null;
        }
    }
}
