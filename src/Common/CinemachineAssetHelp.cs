/*
 * Path constants for timeline assets and their camera subfolder.
 */
using UYooAsset;
using YooAsset;

namespace Common
{
    public class CinemachineAssetHelp
    {
        public static string AssetAbsPath = "timeline/";
        public static string SubFolder_camera = "cinemachine/";
    }
}
