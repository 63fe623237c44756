/*
 * Loads one song's track line data from the GameMusic package. The constructor names the asset as
 * the song plus _track_asset under trackdata/, and FullPath joins it to SOAssetHelp.AssetAbsPath.
 * OnLoadedComplete keeps the result as TrackDanceEditorData, or null for any other type, until
 * Dispose clears it.
 */
using Dance.MusicTool;
using UnityEngine;

namespace Common
{
    public class TrackLineAssetItem : LoadingBundle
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

        public TrackDanceEditorData AssetData;
        /// <summary>
        /// 完整磁盘路径
        /// </summary>
        public override string FullPath => string.Format("{0}{1}{2}" ,SOAssetHelp.AssetAbsPath,SubFolder,Name);
        protected override UYooAsset.PackageType packageType => UYooAsset.PackageType.GameMusic;

        public TrackLineAssetItem(string musicName)
        {
            // For a song named Demo this gives SOAssetHelp.AssetAbsPath followed by
            // trackdata/Demo_track_asset.
            SubFolder = "trackdata/";
            MusicName = musicName;
            Name = musicName + "_track_asset";
        }
        protected override void OnLoadedComplete(YooAsset.AssetHandle req)
        {
            AssetData = req.AssetObject as TrackDanceEditorData;
        }

        protected override void Dispose()
        {
            AssetData = null;
        }
    }
}
