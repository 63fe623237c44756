/*
 * Root folder prepended by the music and dance animation data loaders.
 */
namespace Common
{
    public class SOAssetHelp
    {
        public static string AssetAbsPath = "AssetData/";
    }
}
