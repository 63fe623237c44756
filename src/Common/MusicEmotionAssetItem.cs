using Dance.MusicTool;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// Loads one song's emotion config from the GameMusic package; the bundle name is the song name
    /// plus "_emotion_asset" under DanceEmotion/.
    /// </summary>
    public class MusicEmotionAssetItem : LoadingBundle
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

        public DanceEmotionConfig AssetData;
        /// <summary>
        /// 完整磁盘路径
        /// </summary>
        public override string FullPath => string.Format("{0}{1}{2}" ,SOAssetHelp.AssetAbsPath,SubFolder,Name);
        protected override UYooAsset.PackageType packageType => UYooAsset.PackageType.GameMusic;

        public MusicEmotionAssetItem(string musicName)
        {
            SubFolder = "DanceEmotion/";
            // MusicName here carries the "_emotion" suffix, unlike the track, galsavan and dance ball
            // items, which keep the bare song name.
            MusicName = musicName + "_emotion";
            Name = musicName + "_emotion_asset";
        }
        protected override void OnLoadedComplete(YooAsset.AssetHandle req)
        {
            // The cast yields null if the loaded object is not a DanceEmotionConfig, so callers
            // must null-check AssetData.
            AssetData = req.AssetObject as DanceEmotionConfig;
        }

        protected override void Dispose()
        {
            AssetData = null;
        }
    }
}
