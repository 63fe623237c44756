/*
 * Shows one theme tile for the theatre: Reset fills its name and, by comparing the player's level
 * with the theme's unlock level, either its star rating or the required level. A click re-checks
 * the level and either opens the theme's albums in the theatre window or shows a message with the
 * required level.
 */
using Dance.MusicTool;
using Modules.UI;
using UnityEngine;
using JallaRa.Network;

public class UI_StarlightTheatreThemeWidget : UI_BaseWidget
{
    [SerializeField] private GameObject m_button;
    [SerializeField] private UISprite m_spriteIcon;
    [SerializeField] private UILabel m_labelName;
    [SerializeField] private UIToggle[] m_toggleStars;
    [SerializeField] private GameObject m_objStars;
    [SerializeField] private UILabel m_labelLevelLimit;
    [SerializeField] private UISprite m_spriteStarBG;
    [SerializeField] public int m_index;

    public UILabel LabelName { get { return m_labelName; } }
    public Item_t_perform_theme ConfigTheme
    {
        get
        {
            // Looks up the theme config by the serialized index on every access, so the index must
            // lie within the config array.
            return Config_t_perform_theme.Singleton.Array[m_index];
        }
    }

    public void Reset()
    {
        UIEventListener.Get(m_button).onClick = OnClickObj;
        m_labelName.text = Localization.Get(ConfigTheme.f_ThemeName);
        
        bool unlocked = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.Level >= ConfigTheme.f_UnlockLevel;

        m_objStars.SetActive(unlocked);
        m_labelLevelLimit.gameObject.SetActive(!unlocked);

        if (unlocked)
        {
            // Only three star toggles are driven; a theme with 2 stars turns on the first two and
            // clears the third.
            for (int i = 0; i < 3; i++)
            {
                m_toggleStars[i].value = (i < ConfigTheme.f_ThemeStar);
            }
        }
        else
        {
            m_labelLevelLimit.text = string.Format(Localization.Get("GuideGrowthOpenLv"), ConfigTheme.f_UnlockLevel);
        }

        m_spriteStarBG.color = unlocked ? new Color(0,0.8039216f,1,1) : Color.red;
    }

    void OnClickObj(GameObject obj)
    {
        // The level is checked again at click time, against the player's level at that moment
        // rather than the one seen in Reset.
        if (JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.Level >=
            ConfigTheme.f_UnlockLevel)
        {
            var wnd = UIManager.GetUIWnd(UIFlag.ui_starlight_theatre) as UI_StarlightTheatreWnd;
            if (wnd != null)
            {
                wnd.ShowAlbums(ConfigTheme);
            }
            return;
        }

        UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("需要玩家等级：{0}级"), ConfigTheme.f_UnlockLevel));
    }
}
