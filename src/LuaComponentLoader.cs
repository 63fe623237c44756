using UnityEngine;
using XLua;

/// <summary>
/// Hosts a UI part written in Lua: ComponentName names the Lua module (the windows' names contain
/// "wnd", which the depth sorting of the C# windows looks for). On Start the module's table is
/// taken from XLuaManager (the module loads on first use).
/// </summary>
public class LuaComponentLoader : MonoBehaviour
{
    public string ComponentName;

    public LuaTable LuaTable { get; private set; }

    private void Start()
    {
        if (!string.IsNullOrEmpty(ComponentName))
        {
            LuaTable = XLuaManager.Singleton.GetLuaTable(ComponentName);
        }
    }
}
