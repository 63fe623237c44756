using UnityEngine;
using UYooAsset;
using YooAsset;

namespace Common
{
    /// <summary>
    /// Where the art package keeps images: "Texture/&lt;sub folder&gt;/&lt;name&gt;".
    /// </summary>
    public static class ImageAssetHelp
    {
        public static string AssetAbsPath = "Texture/";

        public const string Subfolder_Socks = "Socks";
        public const string Subfolder_Furniture = "Furniture";
        public const string Subfolder_BabyFace = "BabyFace";
    }

    /// <summary>
    /// Loads a texture of the art package from ImageAssetHelp.AssetAbsPath + subFolder/name, or
    /// from the per-language folder when asked for localised art and the language is not
    /// Chinese.
    /// </summary>
    public class ImageAssetItem : LoadingBundle
    {
        public string SubFolder;
        public string Name;
        public Texture2D TexObject;

        private bool m_needLocalize;
        private bool m_ispng;

        protected override PackageType packageType
        {
            get { return PackageType.Texture; }
        }

        public override string FullPath
        {
            get
            {
                if (m_needLocalize && LanguageSetting.CurrentLanguage != LanguageSetting.SystemLanguage.Chinese)
                    return string.Format("Localize/Texture/{0}/{1}/{2}", LanguageSetting.CurrentLanguage, SubFolder, Name);
                return string.Format("{0}{1}/{2}", ImageAssetHelp.AssetAbsPath, SubFolder, Name);
            }
        }

        public ImageAssetItem(string subFolder, string name, bool ispng = true, bool needLocalize = false)
        {
            SubFolder = subFolder.TrimEnd('/');
            Name = name;
            m_ispng = ispng;
            m_needLocalize = needLocalize;
        }

        protected override void OnLoadedComplete(AssetHandle req)
        {
            TexObject = req.AssetObject as Texture2D;
        }

        protected override void Dispose()
        {
            TexObject = null;
        }
    }
}
