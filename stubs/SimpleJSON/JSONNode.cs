// Stands in for SimpleJSON (SimpleJSON, the JSONClass-era version): the node classes. src/SimpleJSON holds the
// JSON entry class and JSONBinaryTag; these are the nodes it returns. Values are kept as text, as that version does:
// ToString() gives JSON text (strings quoted), Value the bare text, AsInt/AsFloat/... parse it. A missing key or
// index reads as a node that equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
    public class JSONNode : IEnumerable
    {
        public virtual JSONNode this[string aKey] { get { return null; } set { } }
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count => 0;

        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual void Add(JSONNode aItem) { Add("", aItem); }
        public virtual JSONNode Remove(string aKey) => null;
        public virtual JSONNode Remove(int aIndex) => null;
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
        public virtual IEnumerator GetEnumerator() { yield break; }

        public virtual int AsInt
        {
            // Text that is not an integer falls back to AsDouble and is truncated, so "3.7" gives
            // 3 and "abc" gives 0; SimpleJSON's AsInt returns 0 for any text that fails integer
            // parsing.
            get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (int)AsDouble; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public virtual long AsLong
        {
            get { long v; return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (long)AsDouble; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public virtual float AsFloat
        {
            get { return (float)AsDouble; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public virtual double AsDouble
        {
            get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public virtual bool AsBool
        {
            // Here "0" and empty text read as false, and any other text that isn't true or false
            // reads as true; SimpleJSON treats all non-empty unparsable text, "0" included, as
            // true.
            get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value) && Value != "0"; }
            set { Value = value ? "true" : "false"; }
        }
        public virtual JSONArray AsArray => this as JSONArray;
        public virtual JSONClass AsObject => this as JSONClass;

        public static implicit operator JSONNode(string s) => new JSONData(s);
        public static implicit operator string(JSONNode d) => d == null ? null : d.Value;

        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null && a is JSONLazyCreator) return true;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object obj) => this == obj;
        public override int GetHashCode() => base.GetHashCode();

        internal static string Escape(string aText)
        {
            var sb = new StringBuilder();
            foreach (char c in aText ?? "")
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>Reads JSON text; a bare (unquoted) token is kept as its text; empty text gives null.</summary>
        public static JSONNode Parse(string aJSON)
        {
            var stack = new Stack<JSONNode>();
            JSONNode ctx = null;
            int i = 0;
            var token = new StringBuilder();
            string tokenName = "";
            bool quoteMode = false;
            bool tokenQuoted = false;
            while (i < aJSON.Length)
            {
                char c = aJSON[i];
                if (quoteMode && c != '"' && c != '\\') { token.Append(c); i++; continue; }
                switch (c)
                {
                    case '{':
                    case '[':
                        JSONNode node = c == '{' ? new JSONClass() : new JSONArray();
                        stack.Push(node);
                        if (ctx != null) ctx.Add(tokenName.Trim(), node);
                        tokenName = "";
                        token.Length = 0;
                        tokenQuoted = false;
                        ctx = node;
                        break;
                    case '}':
                    case ']':
                        if (stack.Count == 0) throw new Exception("JSON Parse: Too many closing brackets");
                        stack.Pop();
                        AddToken(ctx, tokenName, token, tokenQuoted);
                        tokenName = "";
                        token.Length = 0;
                        tokenQuoted = false;
                        if (stack.Count > 0) ctx = stack.Peek();
                        break;
                    case ':':
                        tokenName = token.ToString();
                        token.Length = 0;
                        tokenQuoted = false;
                        break;
                    case '"':
                        quoteMode ^= true;
                        tokenQuoted = true;
                        break;
                    case ',':
                        AddToken(ctx, tokenName, token, tokenQuoted);
                        tokenName = "";
                        token.Length = 0;
                        tokenQuoted = false;
                        break;
                    case '\r':
                    case '\n':
                    case ' ':
                    case '\t':
                        break;
                    case '\\':
                        i++;
                        if (quoteMode && i < aJSON.Length)
                        {
                            char e = aJSON[i];
                            switch (e)
                            {
                                case 't': token.Append('\t'); break;
                                case 'r': token.Append('\r'); break;
                                case 'n': token.Append('\n'); break;
                                case 'b': token.Append('\b'); break;
                                case 'f': token.Append('\f'); break;
                                case 'u':
                                    token.Append((char)int.Parse(aJSON.Substring(i + 1, 4), NumberStyles.AllowHexSpecifier));
                                    i += 4;
                                    break;
                                default: token.Append(e); break;
                            }
                        }
                        break;
                    default:
                        token.Append(c);
                        break;
                }
                i++;
            }
            if (quoteMode) throw new Exception("JSON Parse: Quotation marks seems to be messed up.");
            // A bare top-level token or quoted string comes back as a JSONData here, e.g. "42"
            // gives a node whose Value is "42"; SimpleJSON returns null when the text holds no
            // object or array.
            if (ctx == null) return token.Length > 0 || tokenQuoted ? new JSONData(token.ToString()) : null;
            return ctx;
        }

        private static void AddToken(JSONNode ctx, string tokenName, StringBuilder token, bool quoted)
        {
            if (ctx == null || (token.Length == 0 && !quoted)) return;
            ctx.Add(tokenName.Trim(), new JSONData(token.ToString()));
        }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get { return aIndex < 0 || aIndex >= m_List.Count ? new JSONLazyCreator(this) : m_List[aIndex]; }
            set { if (aIndex < 0 || aIndex >= m_List.Count) m_List.Add(value); else m_List[aIndex] = value; }
        }
        public override JSONNode this[string aKey] { get { return new JSONLazyCreator(this); } set { m_List.Add(value); } }
        public override int Count => m_List.Count;
        public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem); }
        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count) return null;
            var tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }
        public override IEnumerable<JSONNode> Childs => m_List;
        public override IEnumerator GetEnumerator() => m_List.GetEnumerator();
        public override string ToString() => "[" + string.Join(", ", m_List.Select(n => n.ToString())) + "]";
    }

    public class JSONClass : JSONNode
    {
        private readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get { JSONNode n; return m_Dict.TryGetValue(aKey, out n) ? n : new JSONLazyCreator(this, aKey); }
            set { m_Dict[aKey] = value; }
        }
        public override JSONNode this[int aIndex]
        {
            get { return aIndex < 0 || aIndex >= m_Dict.Count ? null : m_Dict.ElementAt(aIndex).Value; }
            set { if (aIndex >= 0 && aIndex < m_Dict.Count) m_Dict[m_Dict.ElementAt(aIndex).Key] = value; }
        }
        public override int Count => m_Dict.Count;
        public override void Add(string aKey, JSONNode aItem)
        {
            if (!string.IsNullOrEmpty(aKey)) m_Dict[aKey] = aItem;
            else m_Dict[Guid.NewGuid().ToString()] = aItem;
        }
        public override JSONNode Remove(string aKey)
        {
            JSONNode n;
            if (!m_Dict.TryGetValue(aKey, out n)) return null;
            m_Dict.Remove(aKey);
            return n;
        }
        public override IEnumerable<JSONNode> Childs => m_Dict.Values;
        public override IEnumerator GetEnumerator() => m_Dict.GetEnumerator();
        public override string ToString()
            => "{" + string.Join(", ", m_Dict.Select(p => "\"" + Escape(p.Key) + "\":" + p.Value.ToString())) + "}";
    }

    public class JSONData : JSONNode
    {
        private string m_Data;
        public JSONData(string aData) { m_Data = aData; }
        public JSONData(float aData) { AsFloat = aData; }
        public JSONData(double aData) { AsDouble = aData; }
        public JSONData(bool aData) { AsBool = aData; }
        public JSONData(int aData) { AsInt = aData; }
        public override string Value { get { return m_Data; } set { m_Data = value; } }
        public override string ToString() => "\"" + Escape(m_Data) + "\"";
    }

    /// <summary>What a missing key or index reads as: equals null; assigning to it adds it to its parent.</summary>
    internal class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;
        private readonly string m_Key;

        public JSONLazyCreator(JSONNode aNode) { m_Node = aNode; }
        public JSONLazyCreator(JSONNode aNode, string aKey) { m_Node = aNode; m_Key = aKey; }

        private void Set(JSONNode aVal)
        {
            if (m_Key == null) m_Node.Add(aVal); else m_Node.Add(m_Key, aVal);
            m_Node = null;
        }
        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set { var tmp = new JSONArray(); tmp.Add(value); Set(tmp); }
        }
        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { var tmp = new JSONClass(); tmp.Add(aKey, value); Set(tmp); }
        }
        public override void Add(JSONNode aItem) { var tmp = new JSONArray(); tmp.Add(aItem); Set(tmp); }
        public override void Add(string aKey, JSONNode aItem) { var tmp = new JSONClass(); tmp.Add(aKey, aItem); Set(tmp); }
        /// <summary>
        /// Reading AsInt, AsFloat, AsDouble or AsBool on this node just parses the empty Value and
        /// leaves the parent untouched; SimpleJSON's lazy node also stores that default value into
        /// the parent under the missing key.
        /// </summary>
        public override string ToString() => "";
    }
}
