using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The current display language. It is kept in PlayerPrefs under "Dance520_Language" (the
/// language picker saves it there) and read back on first use; it defaults to Simplified Chinese.
/// </summary>
public static class LanguageSetting
{
    public const string PrefsKey = "Dance520_Language";

    /// <summary>
    /// Named values of Language that other code compares the current language with.
    /// </summary>
    public static class SystemLanguage
    {
        public const Language Chinese = Language.zh;
    }

    /// <summary>
    /// Whether the world map shows the language picker.
    /// </summary>
    public static bool ShowLanguageSelection = false;

    private static readonly List<Language> languages = new List<Language> { Language.zh, Language.tw, Language.en };

    private static bool loaded;
    private static Language currentLanguage = Language.zh;

    public static Language CurrentLanguage
    {
        get
        {
            if (!loaded)
            {
                InitializeResources();
            }
            return currentLanguage;
        }
        set
        {
            loaded = true;
            currentLanguage = value;
        }
    }

    /// <summary>
    /// Reads the saved language; an unknown or missing value keeps the default.
    /// </summary>
    public static void InitializeResources()
    {
        loaded = true;
        string saved = PlayerPrefs.GetString(PrefsKey, string.Empty);
        Language lang;
        if (!string.IsNullOrEmpty(saved) && Enum.TryParse(saved, out lang))
        {
            currentLanguage = lang;
        }
    }

    /// <summary>
    /// The languages the picker offers.
    /// </summary>
    public static List<Language> GetLanguages()
    {
        return languages;
    }

    /// <summary>
    /// The language's own name, as the picker shows it.
    /// </summary>
    public static string GetName(Language language)
    {
        switch (language)
        {
            case Language.zh: return "简体中文";
            case Language.tw: return "繁體中文";
            case Language.en: return "English";
            case Language.th: return "ภาษาไทย";
            case Language.vi: return "Tiếng Việt";
            case Language.id: return "Bahasa Indonesia";
            case Language.ko: return "한국어";
            case Language.de: return "Deutsch";
            case Language.es: return "Español";
            case Language.pt: return "Português";
            case Language.ru: return "Русский";
            case Language.tr: return "Türkçe";
            case Language.sg: return "English (SG)";
        }
        return language.ToString();
    }

    /// <summary>
    /// The language number the publisher SDK is given: the enum value.
    /// </summary>
    public static int GetIndexForSDK()
    {
        return (int)CurrentLanguage;
    }
}
