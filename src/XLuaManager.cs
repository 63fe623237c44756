using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// The client's Lua runtime. Initialize makes the Lua environment (scripts are loaded from the
/// "lua/" text assets, module "a.b" from "lua/a/b"); LoadLuaTable runs a script module and keeps
/// the global table it defines under that name; GetLuaTable gives such a table (loading the
/// module on first use, an empty table if it defines none); Update ticks the Lua GC once a frame.
/// </summary>
public class XLuaManager
{
    private static XLuaManager singleton;

    public static XLuaManager Singleton
    {
        get
        {
            if (singleton == null)
            {
                singleton = new XLuaManager();
            }
            return singleton;
        }
    }

    private LuaEnv luaEnv;
    private readonly Dictionary<string, LuaTable> tables = new Dictionary<string, LuaTable>();

    public LuaEnv Env
    {
        get { return luaEnv; }
    }

    public void Initialize(Action onFinish)
    {
        if (luaEnv == null)
        {
            luaEnv = new LuaEnv();
            luaEnv.AddLoader(LoadScript);
        }
        if (onFinish != null)
        {
            onFinish();
        }
    }

    public LuaTable LoadLuaTable(string name)
    {
        if (luaEnv == null)
        {
            Initialize(null);
        }
        luaEnv.DoString(string.Format("require '{0}'", name), name);
        LuaTable table = luaEnv.Global.Get<LuaTable>(name) ?? luaEnv.NewTable();
        tables[name] = table;
        return table;
    }

    public LuaTable GetLuaTable(string name)
    {
        LuaTable table;
        if (tables.TryGetValue(name, out table) && table != null)
        {
            return table;
        }
        return LoadLuaTable(name);
    }

    public void Update()
    {
        if (luaEnv != null)
        {
            luaEnv.Tick();
        }
    }

    public void Dispose()
    {
        tables.Clear();
        if (luaEnv != null)
        {
            luaEnv.Dispose();
            luaEnv = null;
        }
    }

    private static byte[] LoadScript(ref string filepath)
    {
        TextAsset asset = Resources.Load<TextAsset>("lua/" + filepath.Replace('.', '/'));
        return asset != null ? asset.bytes : null;
    }
}
