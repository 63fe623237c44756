/*
 * Shares one common NGUI atlas among many sprites. Initialize loads the atlas prefab
 * asynchronously into a static field, keeps it inactive and preserves it across scene loads. Each
 * sprite with this component checks in Awake and then in every Update until that atlas exists. It
 * assigns the atlas only if the sprite has none, then lets a LocalizedAtlasLoader on the same
 * object switch to its language variant.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class CommonAtlasLoader : MonoBehaviour
{
    public const string CommonAtlasName = "atlas_common";
    static UIAtlas s_commonAtlas;


	UISprite m_sprite;
    LocalizedAtlasLoader m_localizer;

    static public void Initialize()
    {
        // Destroying the old instance first means s_commonAtlas stays null until the new load
        // callback runs.
        if (s_commonAtlas)
        {
            Object.Destroy(s_commonAtlas.gameObject);
            s_commonAtlas = null;
        }

        Common.NGUIAssetItem asset = new Common.NGUIAssetItem(CommonAtlasName, CommonAtlasName);
        asset.Load(() =>
            {
                GameObject go = Object.Instantiate(asset.Prefab) as GameObject;
                go.name = CommonAtlasName;
                go.SetActive(false);
                s_commonAtlas = go.GetComponent<UIAtlas>();
                Object.DontDestroyOnLoad(go);
            });
    }

    void Awake()
    {
        m_sprite = GetComponent<UISprite>();
        m_localizer = GetComponent<LocalizedAtlasLoader>();
        Load();
    }

    void Update()
    {
        Load();
    }

    void Load()
    {
        // Polled every frame, so sprites created before the atlas finishes loading pick it up
        // later.
        if (m_sprite != null && m_sprite.atlas == null && s_commonAtlas != null)
        {
            m_sprite.atlas = s_commonAtlas;
            if (m_localizer)
            {
                m_localizer.ApplyLanguage();
            }
        }
    }
}
