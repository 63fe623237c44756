/*
 * Loads a Texture2D by subfolder and name. When localization is requested and the current language
 * is not Chinese, it uses a per-language path under Localize/texture instead.
 */
using UYooAsset;
using UnityEngine;
using YooAsset;

namespace Common
{
    public class ArtImageAssetHelp : LoadingBundle
    {
        public string SubFolder;
        public string Name;
        public Texture2D TexObject;

        protected override PackageType packageType => PackageType.Texture;

        public override string FullPath
        {
            get
            {
                if (m_needLocalize && global::LanguageSetting.CurrentLanguage != global::Language.Chinese)
                {
                    return $"Localize/texture/{(global::LanguageSetting.CurrentLanguage)}/{SubFolder}/{Name}";
                }

                return string.Format("{0}{1}/{2}", ImageAssetHelp.AssetAbsPath, SubFolder, Name);
            }
        }

        bool m_needLocalize = false;
        private bool m_ispng = false;

        public ArtImageAssetHelp(string subFolder, string name, bool ispng = true, bool needLocalize = false)
        {
            // The trailing slash is trimmed because both path formats insert their own separator,
            // so subfolders Icon/ and Icon give the same path.
            SubFolder = subFolder.TrimEnd('/');
            Name = name;
            m_needLocalize = needLocalize;
            m_ispng = ispng;
        }

        protected override void OnLoadedComplete(AssetHandle req)
        {
            // Set to null when the asset is not a Texture2D.
            TexObject = req.AssetObject as Texture2D;
        }

        protected override void Dispose()
        {
            TexObject = null;
        }
    }
}
