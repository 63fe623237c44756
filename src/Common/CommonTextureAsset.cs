/*
 * Loads a common texture package with AsyncMode set to false. The path is common/ plus the given
 * name with its folder and extension removed, plus .u.
 */
using System.IO;
using UYooAsset;
using UnityEngine;
using YooAsset;

namespace Common
{
    public class CommonTextureAsset : LoadingBundle
    {

        private static GameObject s_nguiRoot;
        private string m_packageName;
        private UnityEngine.Object m_prefab;

        public override string FullPath { get { return string.Format("common/{0}.u", m_packageName); } }
        public UnityEngine.Object Prefab { get { return m_prefab; } }
        protected override bool AsyncMode { get { return false; } }

        protected override PackageType packageType => PackageType.Texture;

        public CommonTextureAsset(string packageName)
        {
            // Only the bare file name is kept, so a/b/x.png becomes x and the path becomes
            // common/x.u.
            m_packageName = Path.GetFileNameWithoutExtension(packageName);
        }

        protected override void OnLoadedComplete(AssetHandle req)
        {

        }

        protected override void Dispose()
        {
        }
    }
}
