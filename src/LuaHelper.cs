using System;
using XLua;

/// <summary>
/// Calls from C# into the Lua part of the client: opening an activity window by id (the Lua
/// XLuaGUIManager.OpenActivity) and the clipboard-copy hook Lua scripts use.
/// </summary>
public static class LuaHelper
{
    private static Action<string> copyStringListener;

    public static void SetCopyStringListen(Action<string> listener)
    {
        copyStringListener = listener;
    }

    /// <summary>
    /// Copies text through the hook set by SetCopyStringListen (the SDK's clipboard).
    /// </summary>
    public static void CopyString(string text)
    {
        if (copyStringListener != null)
        {
            copyStringListener(text);
        }
    }

    public static void OpenActivity(int activityId)
    {
        if (!GameDefine.IsOpenLua)
        {
            return;
        }
        LuaTable table = XLuaManager.Singleton.GetLuaTable("XLuaGUIManager");
        Action<int> open = table != null ? table.Get<Action<int>>("OpenActivity") : null;
        if (open != null)
        {
            open(activityId);
        }
    }
}
