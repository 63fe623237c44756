using UnityEngine;

/// <summary>
/// The settings of the game's fixed (AOT) part that the hot-update part (GameDefine) builds on:
/// the shared UI background shown while a window's own background loads, and whether the
/// player has finished logging in.
/// </summary>
public class GameDefineAot
{
    public const string CommonUIBgPath = "UI_BG/common_ui_bg";

    /// <summary>Set once the login has completed, cleared on logout.</summary>
    public static bool IsLogined = false;

    public static Texture commonUIBg;

    /// <summary>
    /// Loads the shared UI background (once).
    /// </summary>
    public static void Initial()
    {
        if (commonUIBg == null)
        {
            commonUIBg = Resources.Load<Texture>(CommonUIBgPath);
        }
    }
}
