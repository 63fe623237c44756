/*
 * A tab cell with selected and unselected child objects. SetSelected toggles between them.
 * SetSelectedCountry writes a localized country name into every label child and an icon into
 * children named CountryIcon, in both states. SetThemeButton loads a theme texture onto the
 * selected object, holding the image in m_ThemeImage until CleanTheme releases it.
 */
using ClientData;
using Common;
using UnityEngine;

public class UI_Tag_Cell : MonoBehaviour
{
    public GameObject m_Selected;
    public GameObject m_Unselected;
    public GameObject m_ClickTag;

    private MainImageAssetItem m_ThemeImage = null;

    public void SetSelected(bool isSelected)
    {
        m_Selected.SetActive(isSelected);
        m_Unselected.SetActive(!isSelected);
    }

    public void SetSelectedCountry(string countryName, string countryIcon)
    {
        // Only direct children are searched, not deeper descendants.
        for (int i = 0; i < m_Selected.transform.childCount; ++i)
        {
            var lbName = m_Selected.transform.GetChild(i).GetComponent<UILabel>();
            if (lbName != null)
            {
                lbName.text = Localization.Get(countryName);
            }
        }
        for (int i = 0; i < m_Unselected.transform.childCount; ++i)
        {
            var lbName = m_Unselected.transform.GetChild(i).GetComponent<UILabel>();
            if (lbName != null)
            {
                lbName.text = Localization.Get(countryName);
            }
        }

        for (int i = 0; i < m_Selected.transform.childCount; ++i)
        {
            var spIcon = m_Selected.transform.GetChild(i).GetComponent<UISprite>();
            if (spIcon != null && spIcon.name == "CountryIcon")
            {
                spIcon.spriteName = countryIcon;
            }
        }
        for (int i = 0; i < m_Unselected.transform.childCount; ++i)
        {
            var spIcon = m_Unselected.transform.GetChild(i).GetComponent<UISprite>();
            if (spIcon != null && spIcon.name == "CountryIcon")
            {
                spIcon.spriteName = countryIcon;
            }
        }
    }

    public void SetThemeButton(uint themeID)
    {
        var m_TxTheme = m_Selected.GetComponent<UITexture>();
        if (m_TxTheme != null)
        {
            // Releasing the previous image clears m_ThemeImage, which lets a new load start below.
            CleanTheme(m_TxTheme);
        }
        // Theme ID 0 or the default theme ID uses the default button texture; other IDs append
        // "_Button" to the config's f_Resources, e.g. "spring" gives "spring_Button".
        bool isDefaultTheme = themeID == 0 || themeID == JallaRa.Network.Utility.CSingleton<ClientDressup>.Singleton.DefaultThemeId;
        var dressup = Config_t_Dressup.Singleton.GetConfig(themeID);
        string str = isDefaultTheme ? "default_theme_bg_button" : string.Format("{0}_Button", dressup.f_Resources);
        // A load starts only when no image is held, and the texture is assigned when the
        // asynchronous callback runs.
        if (m_ThemeImage == null)
        {
            m_ThemeImage = new MainImageAssetItem("Personal/Theme/", str, false);
            m_ThemeImage.Load(delegate
            {
                m_TxTheme.mainTexture = m_ThemeImage.TexObject;
            });
        }
    }

    public void CleanTheme(UITexture m_TxTheme)
    {
        if (m_TxTheme != null && m_ThemeImage != null)
        {
            m_ThemeImage.Destroy();
            m_ThemeImage = null;
            m_TxTheme.mainTexture = null;
        }
    }
}
