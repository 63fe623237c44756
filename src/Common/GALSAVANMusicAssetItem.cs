using Dance.MusicTool;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// Loads one song's vocal data from the GameMusic package, named song plus "_galsavan_asset" under
    /// vosdata/.
    /// </summary>
    public class GALSAVANMusicAssetItem : LoadingBundle
    {
        /// <summary>
        /// 下级目录 + / 
        /// </summary>
        public string SubFolder;
        /// <summary>
        /// ab包名称
        /// </summary>
        public string Name;

        /// <summary>
        /// 原始歌曲名字
        /// </summary>
        public string MusicName;

        public GALSAVANMusicData AssetData;
        /// <summary>
        /// 完整磁盘路径
        /// </summary>
        public override string FullPath => string.Format("{0}{1}{2}" ,SOAssetHelp.AssetAbsPath,SubFolder,Name);
        protected override UYooAsset.PackageType packageType => UYooAsset.PackageType.GameMusic;

        public GALSAVANMusicAssetItem(string musicName)
        {
            SubFolder = "vosdata/";
            MusicName = musicName;
            Name = musicName + "_galsavan_asset";
        }
        protected override void OnLoadedComplete(YooAsset.AssetHandle req)
        {
            // The cast yields null for a wrong asset type, so AssetData may be null after loading.
            AssetData = req.AssetObject as GALSAVANMusicData;
        }

        protected override void Dispose()
        {
            AssetData = null;
        }
    }
}
