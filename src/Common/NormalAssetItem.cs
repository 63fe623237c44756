using UYooAsset;

namespace Common
{
    /// <summary>
    /// Loads one object of the main package by its path with extension, e.g. the config table
    /// "data/t_bgm.u"; the extension is dropped from the address.
    /// </summary>
    public class NormalAssetItem : LoadingBundle
    {
        private string m_path;
        public UnityEngine.Object AssetObj;

        public override string FullPath
        {
            get
            {
                int dot = m_path.LastIndexOf('.');
                int slash = m_path.LastIndexOf('/');
                return dot > slash ? m_path.Substring(0, dot) : m_path;
            }
        }

        protected override PackageType packageType
        {
            get { return PackageType.ConfigAsset; }
        }

        public NormalAssetItem(string path)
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
