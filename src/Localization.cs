using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of the current language. A key is the text as written in the code; the table
/// (text asset "localization": lines "key,zh,tw,en,..." in the order of the Language enum, the
/// first line naming the columns) gives its translation. A key with no translation shows as
/// written.
/// </summary>
public static class Localization
{
    /// <summary>
    /// Cleared to make the next Get read the table again (after the language or the resources
    /// changed).
    /// </summary>
    public static bool localizationHasBeenSet = false;

    private static Dictionary<string, string> s_Texts = new Dictionary<string, string>();

    /// <summary>
    /// The text of key in the current language, or key itself when the table has none.
    /// warnIfMissing is kept for the callers that pass it: with no table loaded every key is
    /// "missing", so nothing is logged.
    /// </summary>
    public static string Get(string key, bool warnIfMissing = true)
    {
        if (key == null)
            return string.Empty;
        if (!localizationHasBeenSet)
            Load();
        string value;
        if (s_Texts.TryGetValue(key, out value) && !string.IsNullOrEmpty(value))
            return value;
        return key;
    }

    /// <summary>
    /// The width in pixels of text in a label of fontSize: a full width for each CJK character,
    /// half for any other.
    /// </summary>
    public static int GetLblLength(string text, int fontSize)
    {
        if (string.IsNullOrEmpty(text))
            return 0;
        int width = 0;
        foreach (char c in text)
            width += c >= 0x2E80 ? fontSize : (fontSize + 1) / 2;
        return width;
    }

    private static void Load()
    {
        localizationHasBeenSet = true;
        s_Texts.Clear();
        TextAsset table = Resources.Load<TextAsset>("localization");
        if (table == null || string.IsNullOrEmpty(table.text))
            return;
        int column = 1 + (int)LanguageSetting.CurrentLanguage;
        string[] lines = table.text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].TrimEnd('\r').Split(',');
            if (cells.Length > column && cells[0].Length > 0)
                s_Texts[cells[0]] = cells[column].Replace("\\n", "\n");
        }
    }
}
