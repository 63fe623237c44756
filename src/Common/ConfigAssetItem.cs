/*
 * Loads one object from the config package by a path given with a file extension, and exposes the
 * loaded object without a type cast.
 */
using UnityEngine;
using UYooAsset;

namespace Common
{
    public class ConfigAssetItem : LoadingBundle
    {
        private string m_path;
        public UnityEngine.Object AssetObj;

        public override string FullPath
        {
            get 
            {
                // Cuts from the last dot onward, so "cfg/item.bytes" becomes "cfg/item"; with no
                // dot, LastIndexOf returns -1 and Substring throws.
                return m_path.Substring(0, m_path.LastIndexOf("."));
            }
        }
        protected override PackageType packageType
        {
            get { return PackageType.ConfigAsset; }
        }
        public ConfigAssetItem(string path)
        {
            m_path = path;
        }

		protected override void OnLoadedComplete(YooAsset.AssetHandle req)
		{
            AssetObj = req.AssetObject;
        }

        protected override void Dispose()
        {
            AssetObj = null;
        }
    }
}
