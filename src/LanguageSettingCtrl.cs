/*
 * Shows a language picker: on start it builds one clickable row per available language from a
 * template, unless language selection is disabled or the world map view is absent, in which case
 * it deactivates itself. A click on a row flows from LanguageItemWidget.OnClick into
 * LanguageSettingCtrl, which applies the language, reloads the world UI, saves the choice and
 * closes the drop list. m_dropShowing mirrors whether the drop list is open, so the drop-down
 * button acts as a toggle.
 */
using System;
using UnityEngine;

public class LanguageItemWidget : UI_BaseWidget
{
    /// <summary>
    /// Assigned by LanguageSettingCtrl.Start right after Reset; receives the language this row was
    /// last reset with.
    /// </summary>
    public Action<Language> OnClick;
    [SerializeField]
    private UILabel m_labelName;
    [SerializeField]
    private GameObject m_objBG;

    private Language m_language;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = OnClickObj;
    }

    private void OnClickObj(GameObject go)
    {
        OnClick(m_language);
    }

    public void Reset(Language language)
    {
        m_language = language;
        m_labelName.text = LanguageSetting.GetName(m_language);
        // The highlight is computed only when Reset runs, so it reflects the current language at
        // that moment.
        m_objBG.SetActive(language == LanguageSetting.CurrentLanguage);        
    }
}

public class LanguageSettingCtrl : UI_BaseWidget
{    
    [SerializeField]
    private UILabel m_labelLanguage;
    [SerializeField]
    private GameObject m_btnDropDown;

    [SerializeField]
    private BackAndForthWindow m_dropList;
    [SerializeField]
    private LanguageItemWidget m_template;
    [SerializeField]
    private UIGrid m_grid;

    private bool m_dropShowing;

    static void SwtichLanguage(Language target)
    {
        // Picking the language already in use does nothing: no reload and no save.
        if (LanguageSetting.CurrentLanguage != target)
        {
            // Set before the reload so the rebuilt world UI reads the new language.
            LanguageSetting.CurrentLanguage = target;
            JallaRa.Network.Utility.CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
            PlayerPrefs.SetString("Dance520_Language", target.ToString());
            PlayerPrefs.Save();
        }
    }

    void Start()
    {
        if (LanguageSetting.ShowLanguageSelection == false)
        {
            gameObject.SetActive(false);
            return;
        }

        if (Common.AppInterface.GUIModule.WorldMapCtrl.View == null)
        {
            // hot fix提供开关入口
            gameObject.SetActive(false);
            return;
        }

        UIEventListener.Get(m_btnDropDown).onClick = OnClickDropDown;
        var languages = LanguageSetting.GetLanguages();
        for (int i = 0; i < languages.Count; i++)
        {
            Language l = languages[i];
            // Each clone is parented under the grid and activated explicitly, so the template's
            // own active state does not matter.
            LanguageItemWidget w = m_template.Instantiate<LanguageItemWidget>(m_grid.transform);
            w.gameObject.SetActive(true);
            w.Reset(l);
            w.OnClick = OnClickLanguage;
        }
        // Runs once after all rows exist so the grid lays them out together.
        m_grid.Reposition();
        m_labelLanguage.text = LanguageSetting.GetName(LanguageSetting.CurrentLanguage);
    }

    void OnClickLanguage(Language obj)
    {
        SwtichLanguage(obj);
        Hide();
    }

    private void OnClickDropDown(GameObject go)
    {
        if (m_dropShowing == false)
        {
            m_dropList.Show();
            m_dropShowing = true;
        }
        else
        {
            Hide();
        }        
    }

    void Hide()
    {
        m_dropList.Hide();
        m_dropShowing = false;
    }

    void OnDisable()
    {
        // Closing on disable clears m_dropShowing, so the next enable starts with the list shut.
        Hide();
    }
}
