/*
 * Swaps a sprite's atlas for a per-language variant. Awake remembers the sprite's original atlas,
 * which is used for Chinese. For other languages, a path is built from the language and the
 * current atlas name. The atlas comes from a per-component cache or is loaded through YooAsset,
 * and the sprite stays disabled until that load callback runs. OnDestroy releases the last asset
 * handle and asks the bundle loader to drop each cached path.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class LocalizedAtlasLoader : MonoBehaviour
{
    UISprite m_sprite;
    UIAtlas m_oldAtlas;

    void Awake()
    {
        m_sprite = GetComponent<UISprite>();
        // Must be captured before ApplyLanguage runs, because later calls replace m_sprite.atlas.
        m_oldAtlas = m_sprite.atlas;
        ApplyLanguage();
    }

    /// <summary>
    /// Keyed by the lowercased asset path; it holds only atlases whose load actually produced a
    /// UIAtlas component.
    /// </summary>
    System.Collections.Generic.Dictionary<string, UIAtlas> m_cache = new System.Collections.Generic.Dictionary<string, UIAtlas>();

    public void ApplyLanguage()
    {
        if (LanguageSetting.CurrentLanguage == Language.CN)
        {
            if (m_oldAtlas)
            {
                m_sprite.atlas = m_oldAtlas;
                m_sprite.MakePixelPerfect();
            }
        }
        else
        {
            if (m_sprite && m_sprite.atlas)
            {
                string subFolder = LanguageSetting.CurrentLanguage.ToString().ToLowerInvariant();
                string atlasName = m_sprite.atlas.name;
                // For example, a language named Fr and an atlas named Hero give
                // localize/uiatlas/fr/hero.
                string atlasPath = string.Format("localize/uiatlas/{0}/{1}", subFolder, atlasName).ToLowerInvariant();
                if (m_cache.ContainsKey(atlasPath))
                {
                    m_sprite.atlas = m_cache[atlasPath];
                    m_sprite.MakePixelPerfect();
                }
                else
                {
                    m_sprite.enabled = false;
                    UYooAsset.YooAssetLoadAot.Single.LoadSync(atlasPath, UYooAsset.PackageType.HotFix, (ar) =>
                    {
                        if (m_sprite)
                        {
                            m_sprite.enabled = true;
                        }
                        var prefab = ar.AssetObject as GameObject;
                        // Only one handle is kept, so the previous one is released before the new
                        // result is stored.
                        if (m_Asset != null)
                        {
                            m_Asset.Release();
                            m_Asset = null;
                        }
                        m_Asset = ar;
                        UIAtlas atlas = null;
                        if (prefab)
                        {
                            atlas = prefab.GetComponent<UIAtlas>();
                        }
                        if (atlas)
                        {
                            // The sprite must still exist and still have an atlas before the
                            // variant is assigned; the cache entry is stored either way.
                            if (m_sprite && m_sprite.atlas)
                            {
                                m_sprite.atlas = atlas;
                                m_sprite.MakePixelPerfect();
                            }
                            m_cache[atlasPath] = atlas;
                        }
                        else
                            Debug.LogWarning("Cann't find UIAtlas: " + atlasPath, m_sprite);
                    }, false);
                }
            }
        }
    }

    YooAsset.AssetHandle m_Asset;
    void OnDestroy()
    {
        if (m_Asset != null)
        {
            m_Asset.Release();
            m_Asset = null;
        }
        foreach (var item in m_cache)
        {
            JallaRa.Network.Utility.CSingleton<Common.BundleLoader>.Singleton.DeleteAssetBundle(item.Key);
        }
    }
}
