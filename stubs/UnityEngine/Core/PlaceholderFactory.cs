// Stands in for the Unity engine (UnityEngine): blank placeholder assets. PlaceholderFactory is a stand-in-only helper
// (not Unity API): engine assets that are not written (prefabs, textures, ...) load as blank objects of the asked type.
// On a placeholder GameObject, Transform.Find and GetComponent create what they ask for, and the [SerializeField]
// references of the game's components on it are filled with blank objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class PlaceholderFactory
    {
        /// <summary>How many blank elements fill an empty serialized array/list of object references.</summary>
        public static int ArrayLength = 1;
        /// <summary>How deep blank children are made for serialized references (guards reference cycles).</summary>
        public static int MaxDepth = 4;

        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static Dictionary<string, string> s_PrefabList;
        static readonly Dictionary<string, string[]> s_PrefabChildren = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        /// <summary>A blank object of type t named name. GameObject/Component types: a placeholder prefab (an asset, not in the scene).</summary>
        public static Object Create(Type t, string name)
        {
            name = name ?? "";
            if (t == null || t == typeof(Object) || t == typeof(GameObject)) return CreatePrefab(name, null);
            if (t.IsInterface) return null;
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract) t = ConcreteOf(t);
                if (t == null) return null;
                var go = CreatePrefab(name, t);
                return go.GetComponent(t);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                if (t.IsAbstract) t = ConcreteOf(t);
                if (t == null) return null;
                var so = ScriptableObject.CreateInstance(t); so.name = name; return so;
            }
            if (t.IsAbstract) t = ConcreteOf(t);
            if (t == null) return null;
            Object o = null;
            // the simplest constructor, with blank arguments (e.g. Texture2D(2, 2)); else an uninitialized object
            foreach (var ctor in t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(c => c.GetParameters().Length))
            {
                try
                {
                    var args = ctor.GetParameters().Select(p => p.ParameterType == typeof(int) ? 2 : p.ParameterType == typeof(string) ? name
                        : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                    o = (Object)ctor.Invoke(args);
                    break;
                }
                catch { }
            }
            if (o == null)
            {
                o = (Object)RuntimeHelpers.GetUninitializedObject(t);
                o.EnsureId();
            }
            o.m_Name = name;
            PlayerLoopDriver.RegisterAsset(o);
            return o;
        }

        /// <summary>A blank prefab (asset) GameObject named name carrying componentType (may be null), its serialized references filled.</summary>
        public static GameObject CreatePrefab(string name, Type componentType) => CreatePrefab(name, componentType, 0);
        internal static GameObject CreatePrefab(string name, Type componentType, int layer)
        {
            var go = new GameObject(name, true, typeof(Transform)) { m_IsPlaceholder = true, layer = layer };
            if (componentType != null) Lifecycle.AddComponent(go, componentType, false);
            return go;
        }

        /// <summary>Marks a (scene) GameObject as a placeholder, so Find/GetComponent create on demand.</summary>
        public static void MakePlaceholder(GameObject go) { if (go != null) go.m_IsPlaceholder = true; }
        public static bool IsPlaceholder(GameObject go) => go != null && go.m_IsPlaceholder;

        /// <summary>
        /// Loads an asset by path: a file under AssetsRoot (`path`, or path with its extension replaced by .json/.txt/.bytes)
        /// for ScriptableObjects (JSON fields) and text assets; a window prefab named in `assets/ui_prefabs.txt`; else a blank
        /// placeholder of the asked type. The same object is returned for the same path and type.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            type = type ?? typeof(Object);
            string key = path.Replace('\\', '/').ToLowerInvariant() + "|" + type.FullName;
            if (s_Cache.TryGetValue(key, out var cached) && cached) return cached;
            var o = LoadUncached(path.Replace('\\', '/'), type);
            if (o != null) s_Cache[key] = o;
            return o;
        }

        static Object LoadUncached(string path, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            string file = FindFile(path);
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var so = ScriptableObject.CreateInstance(type);
                so.name = name;
                if (file != null && (file.EndsWith(".json") || file.EndsWith(".txt")))
                {
                    try { JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so); }
                    catch (Exception e) { Debug.LogError("Cannot read " + file + ": " + e.Message); }
                }
                return so;
            }
            if (file != null && !typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
            {
                Type t = type == typeof(Object) ? FindType("UnityEngine.TextAsset") : type;
                var ctor = t?.GetConstructor(new[] { typeof(string) });
                if (ctor != null && t.Name == "TextAsset")
                {
                    var o = (Object)ctor.Invoke(new object[] { File.ReadAllText(file) });
                    o.name = name;
                    return o;
                }
            }
            if (type == typeof(Object) || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
            {
                string cls = PrefabComponent(path);
                if (cls != null || type == typeof(GameObject) || type == typeof(Object))
                {
                    Type ct = cls != null ? FindType(cls) : null;
                    if (cls != null && ct == null) Debug.LogWarning("ui_prefabs.txt: unknown component class " + cls + " for " + path);
                    // A window prefab is authored on Unity's built-in "UI" layer (5), children included.
                    var go = CreatePrefab(name, ct, cls != null ? 5 : 0);
                    // A component of an outside library that a prefab names gets its references filled too
                    // (e.g. the dynamic font of a UIFont prefab).
                    if (ct != null && ct.Assembly == typeof(Object).Assembly) FillFields(go.GetComponent(ct), true);
                    // After the class, "+CHILD=CLASS": a child (none: the window) that carries that component; "-CHILD": a
                    // child that the prefab holds inactive; "~CHILD=PATH": a child that the prefab names and places at PATH;
                    // "^CHILD=X,Y,Z": a child (none: the prefab) that the prefab holds turned by those Euler angles;
                    // "#CHILD/FIELD=N" or "#CHILD/FIELD.NAME=V1,V2,...": a serialized list's elements (FillList); "@CHILD=X,Y,Z":
                    // a child that the prefab places at that local position; "&CHILD=N": a child (none: the prefab) on layer N;
                    // "*CHILD=TAG": a child (none: the prefab) that the prefab tags TAG;
                    // %20 in a CHILD for a space.
                    foreach (var child in s_PrefabChildren.TryGetValue(Norm(path), out var children) ? children : new string[0])
                    {
                        if (child[0] == '#') { FillList(go, child.Substring(1)); continue; }
                        string childPath = Uri.UnescapeDataString(child.Substring(1).Split('=')[0]);
                        var at = childPath.Length == 0 ? go : go.transform.Find(childPath).gameObject;
                        if (child[0] == '-') at.SetActive(false);
                        else if (child[0] == '@')
                        {
                            var v = child.Split('=')[1].Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                            at.transform.localPosition = new Vector3(v[0], v[1], v[2]);
                        }
                        else if (child[0] == '^')
                        {
                            var e = child.Split('=')[1].Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                            at.transform.localEulerAngles = new Vector3(e[0], e[1], e[2]);
                        }
                        else if (child[0] == '&') at.layer = int.Parse(child.Split('=')[1]);
                        else if (child[0] == '*') at.tag = child.Split('=')[1];
                        else if (child[0] == '~')
                        {
                            string to = child.Split('=')[1];
                            if (to.Contains('/')) at.transform.SetParent(CreateChildPath(go.transform, to.Substring(0, to.LastIndexOf('/'))), false);
                            at.name = to.Substring(to.LastIndexOf('/') + 1);
                        }
                        else at.GetComponent(FindType(child.Split('=')[1]));
                    }
                    if (type == typeof(GameObject) || type == typeof(Object)) return go;
                    return go.GetComponent(type);
                }
            }
            return Create(type, name);
        }

        // "#CHILD/FIELD=N" or "#CHILD/FIELD.NAME=V1,V2,..." (CHILD may be left out for the window itself): the serialized list or array FIELD of a
        // component on CHILD holds N elements, as a prefab's list does. An element of an object type is a blank child
        // FIELD+i; an element of a [Serializable] class gets its object fields as blank children FIELD+i.NAME. With values,
        // there is one element a value, and each element's field NAME takes its value (for a NAME that is an array
        // of objects: that many blank children FIELD+i.NAME+j). A FIELD that is one object
        // reference (a component of an outside library's, which placeholders leave empty) gets a blank child; "=0"
        // leaves such a reference empty, as a prefab does for a field that only the code sets. A FIELD that is one
        // bool, number, enum or string value (a widget's width, an advert button's type, a data element's field name) takes the value.
        internal static void FillList(GameObject root, string spec)
        {
            string path = spec.Split('=')[0], member = null;
            // "FIELD.NAME=V1,V2,...": one element a value, which goes to the element's field NAME.
            string[] values = null;
            int n;
            if (path.Substring(path.LastIndexOf('/') + 1).Contains('.'))
            {
                values = spec.Split('=')[1].Split(',');
                n = values.Length;
                member = path.Substring(path.LastIndexOf('.') + 1);
                path = path.Substring(0, path.LastIndexOf('.'));
            }
            // "FIELD=V" for a scalar field (bool, number, enum, string) is the prefab's value of that field.
            else int.TryParse(spec.Split('=')[1], out n);
            int slash = path.LastIndexOf('/');
            var at = slash < 0 ? root : root.transform.Find(path.Substring(0, slash)).gameObject;
            string field = path.Substring(slash + 1);
            foreach (var c in at.GetComponents<Component>())
                for (var t = c.GetType(); t != null; t = t.BaseType)
                {
                    var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    if (f == null) continue;
                    if (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string)) { f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, spec.Split('=')[1]) : Convert.ChangeType(spec.Split('=')[1], f.FieldType, System.Globalization.CultureInfo.InvariantCulture)); continue; }
                    // a single AnimationClip "FIELD.m_Name=NAME;LENGTH;TIME@FUNCTION[@PARAMETER];...": that clip with its length and events
                    // (an Animator's controller given so: that clip its default state's)
                    if (typeof(Object).IsAssignableFrom(f.FieldType)) { var o = n == 0 ? null : MakeFor(f.FieldType, field, at); if (o is AnimationClip clip && values != null) clip.SetFromLine(values[0]); if (o is RuntimeAnimatorController rc && values != null) { var dc = new AnimationClip(); dc.SetFromLine(values[0]); rc.m_Clips.Add(dc); } f.SetValue(c, o); continue; }
                    var et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                    for (int i = 0; i < n; i++)
                    {
                        object e;
                        if (typeof(Object).IsAssignableFrom(et)) e = MakeFor(et, field + i, at);
                        else
                        {
                            // as Unity's serializer, an element class without a parameterless constructor is made without one
                            e = et.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                                ? Activator.CreateInstance(et, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(et);
                            foreach (var ef in et.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                                if (ObjectCloner.IsSerializedField(ef) && typeof(Object).IsAssignableFrom(ef.FieldType)) ef.SetValue(e, MakeFor(ef.FieldType, field + i + "." + ef.Name, at));
                                // as Unity's serializer, an element's serialized array is never null
                                else if (ObjectCloner.IsSerializedField(ef) && ef.FieldType.IsArray) ef.SetValue(e, Array.CreateInstance(ef.FieldType.GetElementType(), 0));
                        }
                        FieldInfo mf = null;
                        for (var mt = et; member != null && mf == null && mt != null; mt = mt.BaseType)
                            mf = mt.GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                        // an element's array of objects NAME: V blank children FIELD+i.NAME+j
                        if (mf != null && mf.FieldType.IsArray && typeof(Object).IsAssignableFrom(mf.FieldType.GetElementType()))
                        {
                            var inner = Array.CreateInstance(mf.FieldType.GetElementType(), int.Parse(values[i]));
                            for (int j = 0; j < inner.Length; j++) inner.SetValue(MakeFor(inner.GetType().GetElementType(), field + i + "." + member + j, at), j);
                            mf.SetValue(e, inner);
                        }
                        else if (mf != null)
                            mf.SetValue(e, mf.FieldType.IsEnum ? Enum.Parse(mf.FieldType, values[i]) : Convert.ChangeType(values[i], mf.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                        list.Add(e);
                    }
                    if (!f.FieldType.IsArray) { f.SetValue(c, list); continue; }
                    var a = Array.CreateInstance(et, n); list.CopyTo(a, 0); f.SetValue(c, a);
                }
        }

        static string FindFile(string path)
        {
            string root = PlayerLoopDriver.AssetsRoot;
            if (root == null) return null;
            string full = Path.Combine(root, path);
            if (File.Exists(full)) return full;
            string noExt = Path.Combine(Path.GetDirectoryName(full) ?? root, Path.GetFileNameWithoutExtension(full));
            foreach (var ext in new[] { ".json", ".txt", ".bytes" })
                if (File.Exists(noExt + ext)) return noExt + ext;
            if (File.Exists(full + ".json")) return full + ".json";
            return null;
        }

        static string PrefabComponent(string path)
        {
            if (s_PrefabList == null)
            {
                s_PrefabList = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                string f = Path.Combine(PlayerLoopDriver.AssetsRoot ?? "", "ui_prefabs.txt");
                if (File.Exists(f))
                    foreach (var line in File.ReadAllLines(f))
                    {
                        var l = line.Trim();
                        if (l.Length == 0 || l.StartsWith("#")) continue;
                        var parts = l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length >= 2) s_PrefabList[Norm(parts[0])] = parts[1];
                        s_PrefabChildren[Norm(parts[0])] = parts.Skip(2).ToArray();
                    }
            }
            return s_PrefabList.TryGetValue(Norm(path), out var c) ? c : null;
        }
        static string Norm(string p)
        {
            p = p.Replace('\\', '/').TrimStart('/');
            if (p.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase)) p = p.Substring(0, p.Length - 7);
            return p;
        }

        internal static void ClearCache() { s_Cache.Clear(); s_PrefabList = null; }

        /// <summary>Finds a type by full name (or simple name) in every loaded assembly.</summary>
        public static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out var t)) return t;
                var asms = AppDomain.CurrentDomain.GetAssemblies();
                foreach (var a in asms) { t = a.GetType(name, false); if (t != null) break; }
                if (t == null)
                    foreach (var a in asms)
                    {
                        Type[] types;
                        try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                        t = types.FirstOrDefault(x => x.Name == name);
                        if (t != null) break;
                    }
                s_Types[name] = t;
                return t;
            }
        }

        static Type ConcreteOf(Type t)
        {
            Type[] types;
            try { types = t.Assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
            return types.FirstOrDefault(x => !x.IsAbstract && t.IsAssignableFrom(x) && !x.ContainsGenericParameters && x.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null);
        }

        // ---- on-demand creation on placeholders ----
        internal static Transform CreateChildPath(Transform t, string path)
        {
            Transform cur = t;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                var next = cur.FindNoCreate(part);
                if (next == null) next = CreateChild(cur.m_GameObject, part).m_Transform;
                cur = next;
            }
            return cur;
        }

        static GameObject CreateChild(GameObject owner, string name)
        {
            var go = new GameObject(name, owner.m_IsAsset, typeof(Transform)) { m_IsPlaceholder = true, m_PlaceholderDepth = owner.m_PlaceholderDepth + 1 };
            go.layer = owner.layer;
            go.m_Transform.SetParentRaw(owner.m_Transform);
            return go;
        }

        internal static void FillFields(Component c, bool outsideToo = false)
        {
            var stubs = typeof(Object).Assembly;
            if (c.GetType().Assembly == stubs && !outsideToo) return;
            var owner = c.m_GameObject;
            for (var t = c.GetType(); t != null && (t.Assembly != stubs || outsideToo) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!ObjectCloner.IsSerializedField(f)) continue;
                    var ft = f.FieldType;
                    try
                    {
                        if (typeof(Object).IsAssignableFrom(ft))
                        {
                            // A reference to the component's own type (e.g. a note's linked tail note) is a child of its own.
                            if (!(f.GetValue(c) as Object)) { var v = MakeFor(ft, f.Name, owner, ft.IsInstanceOfType(c)); if (v != null) f.SetValue(c, v); }
                        }
                        else if (ft.IsArray && ft.GetArrayRank() == 1 && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                        {
                            var cur = f.GetValue(c) as Array;
                            if (cur != null && cur.Length > 0) continue;
                            var et = ft.GetElementType();
                            var a = Array.CreateInstance(et, ArrayLength);
                            for (int i = 0; i < ArrayLength; i++) a.SetValue(MakeFor(et, f.Name + i, owner), i);
                            f.SetValue(c, a);
                        }
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]))
                        {
                            var cur = f.GetValue(c) as IList;
                            if (cur != null && cur.Count > 0) continue;
                            var et = ft.GetGenericArguments()[0];
                            var l = (IList)Activator.CreateInstance(ft);
                            for (int i = 0; i < ArrayLength; i++) l.Add(MakeFor(et, f.Name + i, owner));
                            f.SetValue(c, l);
                        }
                        // Unity's serializer never leaves a serialized array or list of plain data null.
                        else if (f.GetValue(c) == null && ft.IsArray && ft.GetArrayRank() == 1)
                            f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (f.GetValue(c) == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                            f.SetValue(c, Activator.CreateInstance(ft));
                        // Nor a serialized AnimationCurve (an empty curve).
                        else if (f.GetValue(c) == null && ft == typeof(AnimationCurve))
                            f.SetValue(c, new AnimationCurve());
                    }
                    catch (Exception e) { Debug.LogWarning("Placeholder: cannot fill " + t.Name + "." + f.Name + ": " + e.Message); }
                }
            }
        }

        static Object MakeFor(Type ft, string name, GameObject owner, bool ownType = false)
        {
            bool sceneType = ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft);
            if (sceneType)
            {
                if (owner.m_PlaceholderDepth >= MaxDepth) return null;
                if (ft.IsInterface) return null;
                if (ft.IsAbstract) { ft = ConcreteOf(ft); if (ft == null) return null; }
                // A game component that an object above holds is that one (e.g. a list cell's reference to its window).
                if (ft.Assembly != typeof(Object).Assembly && !ownType)
                    for (var up = owner.m_Transform.parent; up != null; up = up.parent)
                    {
                        var held = up.m_GameObject.GetComponentsNoCreate(ft).FirstOrDefault();
                        if (held != null) return held;
                    }
                var existing = owner.m_Transform.FindNoCreate(name);
                var child = existing != null ? existing.m_GameObject : CreateChild(owner, name);
                if (ft == typeof(GameObject)) return child;
                if (ft == typeof(Transform)) return child.m_Transform;
                return child.GetComponent(ft);
            }
            if (ft == typeof(Object)) return null;
            return Create(ft, name);
        }
    }
}
