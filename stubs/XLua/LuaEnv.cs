// Stands in for xLua (XLua): the Lua environment, tables and functions. No Lua runs here: scripts are accepted and
// do nothing, and a lookup in a table finds nothing (default value); a function asked for as a delegate is one that
// does nothing and returns the default value, as an empty Lua function would, unless it would return an object: no
// Lua defines it, so the table has none (null) and the caller takes its own way for a missing function.
using System;
using System.Collections.Generic;

namespace XLua
{
    public abstract class LuaBase : IDisposable
    {
        public virtual void Dispose() { }
    }

    public class LuaTable : LuaBase
    {
        private readonly Dictionary<object, object> values = new Dictionary<object, object>();

        public T Get<T>(string key) => Get<string, T>(key);

        public TValue Get<TKey, TValue>(TKey key)
        {
            if (values.TryGetValue(key, out var value) && value is TValue typed) return typed;
            if (!typeof(Delegate).IsAssignableFrom(typeof(TValue)) || typeof(TValue).IsAbstract) return default(TValue);
            var invoke = typeof(TValue).GetMethod("Invoke");
            if (!invoke.ReturnType.IsValueType && invoke.ReturnType != typeof(void)) return default(TValue);
            var args = Array.ConvertAll(invoke.GetParameters(), p => System.Linq.Expressions.Expression.Parameter(p.ParameterType, p.Name));
            System.Linq.Expressions.Expression body = System.Linq.Expressions.Expression.Default(invoke.ReturnType);
            return System.Linq.Expressions.Expression.Lambda<TValue>(body, args).Compile();
        }

        public void Set<TKey, TValue>(TKey key, TValue value) { values[key] = value; }
    }

    public class LuaFunction : LuaBase
    {
        public object[] Call(params object[] args) => new object[0];
        public T Cast<T>() => default(T);
    }

    public class LuaEnv : IDisposable
    {
        public delegate byte[] CustomLoader(ref string filepath);

        public LuaTable Global { get; } = new LuaTable();
        public LuaTable NewTable() => new LuaTable();
        public void AddLoader(CustomLoader loader) { }
        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null) => new object[0];
        public object[] DoString(byte[] chunk, string chunkName = "chunk", LuaTable env = null) => new object[0];
        public void Tick() { }
        public void FullGc() { }
        public void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class LuaCallCSharpAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class CSharpCallLuaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class HotfixAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class BlackListAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class ReflectionUseAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class GCOptimizeAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class DoNotGenAttribute : Attribute { }
}
