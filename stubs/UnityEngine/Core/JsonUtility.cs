// Stands in for the Unity engine (UnityEngine): JsonUtility over serialized fields (public or [SerializeField], not
// [NonSerialized]), nested [Serializable] classes/structs, arrays and List<T>; enums as numbers; object references as {"instanceID":n}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj, prettyPrint, 0);
            return sb.ToString();
        }
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(MonoBehaviour).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            // Malformed text makes JsonNode.Parse throw System.Text.Json's JsonException in this
            // stub, unlike Unity, which reports a JSON parse error as an ArgumentException.
            var node = JsonNode.Parse(json, null, new System.Text.Json.JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = System.Text.Json.JsonCommentHandling.Skip });
            object o = NewInstance(type);
            if (node is JsonObject jo) ReadFields(jo, o);
            else throw new ArgumentException("JSON must represent an object type.");
            return o;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // A null objectToOverwrite is silently ignored in this stub, unlike Unity, which
            // throws ArgumentNullException for it.
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            var node = JsonNode.Parse(json, null, new System.Text.Json.JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = System.Text.Json.JsonCommentHandling.Skip });
            if (node is JsonObject jo) ReadFields(jo, objectToOverwrite);
        }

        static object NewInstance(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            try { return Activator.CreateInstance(t, true); } catch { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(Flags))
                    if (ObjectCloner.IsSerializedField(f) && IsSerializableType(f.FieldType)) yield return f;
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.IsGenericType && (t.Namespace ?? "").StartsWith("System")) return false;
            if ((t.Namespace ?? "").StartsWith("UnityEngine") && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }
        static bool IsElementType(Type t) => !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(t);

        // ---- writing ----
        static void WriteObject(StringBuilder sb, object obj, bool pretty, int indent)
        {
            sb.Append('{');
            bool first = true;
            foreach (var f in SerializedFields(obj.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                if (pretty) { sb.Append('\n'); sb.Append(' ', (indent + 1) * 4); }
                WriteString(sb, f.Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, f.GetValue(obj), f.FieldType, pretty, indent + 1);
            }
            if (pretty && !first) { sb.Append('\n'); sb.Append(' ', indent * 4); }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type t, bool pretty, int indent)
        {
            if (typeof(Object).IsAssignableFrom(t)) { var o = v as Object; sb.Append("{\"instanceID\":").Append(o ? o.GetInstanceID() : 0).Append('}'); return; }
            if (t == typeof(string)) { WriteString(sb, (string)v ?? ""); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t == typeof(float)) { sb.Append(FormatFloat((float)v)); return; }
            if (t == typeof(double)) { sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(char)) { sb.Append((int)(char)v); return; }
            if (t.IsPrimitive || t == typeof(decimal)) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            Type et = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (et != null)
            {
                sb.Append('[');
                bool first = true;
                if (v is IEnumerable e)
                    foreach (var item in e)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        if (pretty) { sb.Append('\n'); sb.Append(' ', (indent + 1) * 4); }
                        WriteValue(sb, item, et, pretty, indent + 1);
                    }
                if (pretty && !first) { sb.Append('\n'); sb.Append(' ', indent * 4); }
                sb.Append(']');
                return;
            }
            if (v == null) v = NewInstance(t);
            WriteObject(sb, v, pretty, indent);
        }

        static string FormatFloat(float f)
        {
            if (float.IsNaN(f)) return "NaN";
            if (float.IsInfinity(f)) return f > 0 ? "Infinity" : "-Infinity";
            return f.ToString("R", CultureInfo.InvariantCulture);
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // ---- reading ----
        static void ReadFields(JsonObject jo, object target)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (!jo.TryGetPropertyValue(f.Name, out var node)) continue;
                try
                {
                    object cur = f.GetValue(target);
                    object v = ReadValue(node, f.FieldType, cur);
                    f.SetValue(target, v);
                }
                catch (Exception e) { Debug.LogWarning("JsonUtility: field " + f.DeclaringType.Name + "." + f.Name + ": " + e.Message); }
            }
        }

        static object ReadValue(JsonNode node, Type t, object existing)
        {
            if (typeof(Object).IsAssignableFrom(t)) return existing;
            if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : (t == typeof(string) ? null : existing);
            if (t == typeof(string))
            {
                if (node is JsonValue sv) return sv.TryGetValue(out string s) ? s : sv.ToJsonString();
                return node.ToJsonString();
            }
            if (t.IsEnum)
            {
                if (node is JsonValue ev && ev.TryGetValue(out string es)) return Enum.Parse(t, es, true);
                return Enum.ToObject(t, Convert.ToInt64(Number(node), CultureInfo.InvariantCulture));
            }
            if (t == typeof(bool))
            {
                var bv = (JsonValue)node;
                if (bv.TryGetValue(out bool b)) return b;
                if (bv.TryGetValue(out string bs)) return bs == "true" || bs == "1";
                return Number(node) != 0;
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (t == typeof(char)) return (char)(int)Number(node);
                if (t == typeof(long) && node is JsonValue lv && lv.TryGetValue(out long lval)) return lval;
                if (t == typeof(ulong) && node is JsonValue uv && uv.TryGetValue(out ulong uval)) return uval;
                return Convert.ChangeType(Number(node), t, CultureInfo.InvariantCulture);
            }
            if (t.IsArray)
            {
                var et = t.GetElementType();
                if (!(node is JsonArray ja)) return Array.CreateInstance(et, 0);
                var a = Array.CreateInstance(et, ja.Count);
                for (int i = 0; i < ja.Count; i++) a.SetValue(ReadValue(ja[i], et, null), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.GetGenericArguments()[0];
                var l = (IList)Activator.CreateInstance(t);
                if (node is JsonArray ja) foreach (var item in ja) l.Add(ReadValue(item, et, null));
                return l;
            }
            if (node is JsonObject jo)
            {
                object o = t.IsValueType ? (existing ?? Activator.CreateInstance(t)) : (existing ?? NewInstance(t));
                ReadFields(jo, o);
                return o;
            }
            return existing ?? (t.IsValueType ? Activator.CreateInstance(t) : null);
        }

        static double Number(JsonNode node)
        {
            var v = (JsonValue)node;
            if (v.TryGetValue(out double d)) return d;
            if (v.TryGetValue(out long l)) return l;
            if (v.TryGetValue(out string s))
            {
                if (s == "NaN") return double.NaN;
                if (s == "Infinity") return double.PositiveInfinity;
                if (s == "-Infinity") return double.NegativeInfinity;
                return double.Parse(s, CultureInfo.InvariantCulture);
            }
            if (v.TryGetValue(out bool b)) return b ? 1 : 0;
            return 0;
        }
    }
}
