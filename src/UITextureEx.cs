/*
 * Shows a texture loaded asynchronously by folder and name. Each load unloads the previous asset
 * first, and mainTexture is set when the load completes. The folder, PNG and localize properties
 * only store settings. Setting texName starts a load that uses them, so they must be set before
 * it. OnDestroy and UnloadAsset release the current asset and clear the texture.
 */
using Common;
using UnityEngine;

public class UITextureEx : UITextureExAot
{
    MainImageAssetItem m_BgAsset;
    string m_SubFolder = "";
    string m_TexName = "";
    bool m_IsPng = true;
    bool m_NeedLocalize;

    public void SetMainTexture(string subFolder, string name, bool ispng = true, bool needLocalize = false, bool needLoadCommon = false)
    {
        UnloadAsset();
        // Both checks put the shared common background in place while the real texture loads.
        if (needLoadCommon)
        {
            mainTexture = GameDefineAot.commonUIBg;
        }

        if (subFolder == "UI_BG/")
        {
            mainTexture = GameDefineAot.commonUIBg;
        }

        m_BgAsset = new MainImageAssetItem(subFolder, name, ispng, needLocalize);
        m_BgAsset.Load(() =>
        {
            // Replaces whatever is shown once the asset has loaded.
            mainTexture = m_BgAsset.TexObject;
        });
    }

    public void SetIconTexture(uint itemID)
    {
        // Loads the icon named in the item's config entry from the ItemIcon folder.
        Item_t_item config = Config_t_item.Singleton.GetConfig(itemID);
        SetMainTexture("ItemIcon/", config.f_IconName, true, false, false);
    }

    public string texIcon
    {
        get { return m_TexName; }
        // Loads from ItemIcon without storing the name, so the getter returns whatever texName
        // last stored.
        set { SetMainTexture("ItemIcon/", value, true, false, false); }
    }

    public string texFolderName
    {
        get { return m_SubFolder; }
        set { m_SubFolder = value; }
    }

    public bool texIsPng
    {
        get { return m_IsPng; }
        set { m_IsPng = value; }
    }

    public bool texNeedLocalize
    {
        get { return m_NeedLocalize; }
        set { m_NeedLocalize = value; }
    }

    public string texName
    {
        get { return m_TexName; }
        set
        {
            m_TexName = value;
            SetMainTexture(m_SubFolder, m_TexName, m_IsPng, m_NeedLocalize, false);
        }
    }

    /// <summary>
    /// Null before any load and after unloading. It can also be null while a load is still running.
    /// </summary>
    public Texture2D Tex2D
    {
        get
        {
            if (m_BgAsset == null)
            {
                return null;
            }
            return m_BgAsset.TexObject;
        }
    }

    public void OnDestroy()
    {
        UnloadAsset();
    }

    /// <summary>
    /// mainTexture is cleared only when an asset was held, so a texture assigned by other code
    /// stays.
    /// </summary>
    public void UnloadAsset()
    {
        if (m_BgAsset != null)
        {
            m_BgAsset.Destroy();
            m_BgAsset = null;
            mainTexture = null;
        }
    }
}
