using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// A parsed JSON value: an object (JSONClass), an array (JSONArray) or a plain value
    /// (JSONData, kept as its text). Indexing a missing key or index gives null. ToString gives
    /// the value back as JSON text (strings in quotes); Value and the string conversion give a
    /// plain value's text without quotes.
    /// </summary>
    public class JSONNode : IEnumerable
    {
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }

        public virtual JSONNode this[string aKey] { get { return null; } set { } }

        public virtual string Value { get { return ""; } set { } }

        public virtual int Count { get { return 0; } }

        public virtual void Add(string aKey, JSONNode aItem) { }

        public virtual void Add(JSONNode aItem)
        {
            Add("", aItem);
        }

        public virtual JSONNode Remove(string aKey) { return null; }

        public virtual JSONNode Remove(int aIndex) { return null; }

        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }

        public virtual JSONBinaryTag Tag { get { return JSONBinaryTag.Value; } }

        public virtual int AsInt
        {
            get
            {
                int v;
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                {
                    return v;
                }
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual long AsLong
        {
            get
            {
                long v;
                return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0L;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual float AsFloat
        {
            get
            {
                float v;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual double AsDouble
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0d;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual bool AsBool
        {
            get
            {
                bool v;
                if (bool.TryParse(Value, out v))
                {
                    return v;
                }
                return !string.IsNullOrEmpty(Value) && Value != "0";
            }
            set { Value = value ? "true" : "false"; }
        }

        public virtual JSONArray AsArray { get { return this as JSONArray; } }

        public virtual JSONClass AsObject { get { return this as JSONClass; } }

        public IEnumerator GetEnumerator()
        {
            foreach (JSONNode n in Childs)
            {
                yield return n;
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            WriteTo(sb);
            return sb.ToString();
        }

        internal virtual void WriteTo(StringBuilder sb)
        {
            sb.Append("\"\"");
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s);
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            bool aNull = ReferenceEquals(a, null);
            bool bNull = b == null;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal static void Escape(StringBuilder sb, string s)
        {
            foreach (char c in s)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default: sb.Append(c); break;
                }
            }
        }

        /// <summary>
        /// Parses JSON text. Unquoted values (numbers, true, false, null) are kept as their text.
        /// Malformed text throws a FormatException.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null)
            {
                return null;
            }
            int pos = 0;
            JSONNode node = ParseValue(aJSON, ref pos);
            return node;
        }

        private static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos]))
            {
                pos++;
            }
        }

        private static JSONNode ParseValue(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            if (pos >= s.Length)
            {
                return null;
            }
            char c = s[pos];
            if (c == '{')
            {
                JSONClass obj = new JSONClass();
                pos++;
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == '}')
                {
                    pos++;
                    return obj;
                }
                while (pos < s.Length)
                {
                    SkipSpace(s, ref pos);
                    string key = ParseString(s, ref pos);
                    SkipSpace(s, ref pos);
                    Expect(s, ref pos, ':');
                    obj.Add(key, ParseValue(s, ref pos));
                    SkipSpace(s, ref pos);
                    if (pos < s.Length && s[pos] == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect(s, ref pos, '}');
                    return obj;
                }
                throw new FormatException("JSON: unterminated object");
            }
            if (c == '[')
            {
                JSONArray arr = new JSONArray();
                pos++;
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == ']')
                {
                    pos++;
                    return arr;
                }
                while (pos < s.Length)
                {
                    arr.Add(ParseValue(s, ref pos));
                    SkipSpace(s, ref pos);
                    if (pos < s.Length && s[pos] == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect(s, ref pos, ']');
                    return arr;
                }
                throw new FormatException("JSON: unterminated array");
            }
            if (c == '"' || c == '\'')
            {
                return new JSONData(ParseString(s, ref pos));
            }
            int start = pos;
            while (pos < s.Length && s[pos] != ',' && s[pos] != '}' && s[pos] != ']' && !char.IsWhiteSpace(s[pos]))
            {
                pos++;
            }
            string token = s.Substring(start, pos - start);
            JSONData data = new JSONData(token == "null" ? "" : token);
            data.IsQuoted = false;
            return data;
        }

        private static void Expect(string s, ref int pos, char c)
        {
            if (pos >= s.Length || s[pos] != c)
            {
                throw new FormatException("JSON: expected '" + c + "' at " + pos);
            }
            pos++;
        }

        private static string ParseString(string s, ref int pos)
        {
            char quote = s[pos];
            if (quote != '"' && quote != '\'')
            {
                throw new FormatException("JSON: expected a string at " + pos);
            }
            pos++;
            StringBuilder sb = new StringBuilder();
            while (pos < s.Length)
            {
                char c = s[pos++];
                if (c == quote)
                {
                    return sb.ToString();
                }
                if (c != '\\' || pos >= s.Length)
                {
                    sb.Append(c);
                    continue;
                }
                char e = s[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (pos + 4 <= s.Length)
                        {
                            sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber));
                            pos += 4;
                        }
                        break;
                    default: sb.Append(e); break;
                }
            }
            throw new FormatException("JSON: unterminated string");
        }
    }

    /// <summary>
    /// A JSON array; indexing past the end gives null, and setting index -1 or past the end adds.
    /// </summary>
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> m_List = new List<JSONNode>();

        public override JSONBinaryTag Tag { get { return JSONBinaryTag.Array; } }

        public override JSONNode this[int aIndex]
        {
            get { return aIndex < 0 || aIndex >= m_List.Count ? null : m_List[aIndex]; }
            set
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                {
                    m_List.Add(value);
                }
                else
                {
                    m_List[aIndex] = value;
                }
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return null; }
            set { m_List.Add(value); }
        }

        public override int Count { get { return m_List.Count; } }

        public override void Add(string aKey, JSONNode aItem)
        {
            m_List.Add(aItem);
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count)
            {
                return null;
            }
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (JSONNode n in m_List)
                {
                    yield return n;
                }
            }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                if (m_List[i] == null)
                {
                    sb.Append("null");
                }
                else
                {
                    m_List[i].WriteTo(sb);
                }
            }
            sb.Append(']');
        }
    }

    /// <summary>
    /// A JSON object keyed by name, in insertion order; a missing key gives null.
    /// </summary>
    public class JSONClass : JSONNode
    {
        private readonly List<KeyValuePair<string, JSONNode>> m_Items = new List<KeyValuePair<string, JSONNode>>();

        public override JSONBinaryTag Tag { get { return JSONBinaryTag.Class; } }

        public override JSONNode this[string aKey]
        {
            get
            {
                int i = IndexOf(aKey);
                return i < 0 ? null : m_Items[i].Value;
            }
            set { Add(aKey, value); }
        }

        public override JSONNode this[int aIndex]
        {
            get { return aIndex < 0 || aIndex >= m_Items.Count ? null : m_Items[aIndex].Value; }
            set
            {
                if (aIndex >= 0 && aIndex < m_Items.Count)
                {
                    m_Items[aIndex] = new KeyValuePair<string, JSONNode>(m_Items[aIndex].Key, value);
                }
            }
        }

        public override int Count { get { return m_Items.Count; } }

        public IEnumerable<string> Keys
        {
            get
            {
                foreach (KeyValuePair<string, JSONNode> kv in m_Items)
                {
                    yield return kv.Key;
                }
            }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            if (aKey == null)
            {
                aKey = "";
            }
            int i = IndexOf(aKey);
            if (i >= 0 && aKey.Length > 0)
            {
                m_Items[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
            }
            else
            {
                m_Items.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
            }
        }

        public override JSONNode Remove(string aKey)
        {
            int i = IndexOf(aKey);
            if (i < 0)
            {
                return null;
            }
            JSONNode tmp = m_Items[i].Value;
            m_Items.RemoveAt(i);
            return tmp;
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_Items.Count)
            {
                return null;
            }
            JSONNode tmp = m_Items[aIndex].Value;
            m_Items.RemoveAt(aIndex);
            return tmp;
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (KeyValuePair<string, JSONNode> kv in m_Items)
                {
                    yield return kv.Value;
                }
            }
        }

        private int IndexOf(string aKey)
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (m_Items[i].Key == aKey)
                {
                    return i;
                }
            }
            return -1;
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                sb.Append('"');
                Escape(sb, m_Items[i].Key);
                sb.Append("\":");
                if (m_Items[i].Value == null)
                {
                    sb.Append("null");
                }
                else
                {
                    m_Items[i].Value.WriteTo(sb);
                }
            }
            sb.Append('}');
        }
    }

    /// <summary>
    /// A plain JSON value kept as text; IsQuoted tells whether it was a string.
    /// </summary>
    public class JSONData : JSONNode
    {
        private string m_Data;

        public bool IsQuoted = true;

        public JSONData(string aData)
        {
            m_Data = aData ?? "";
        }

        public JSONData(float aData)
        {
            AsFloat = aData;
            IsQuoted = false;
        }

        public JSONData(double aData)
        {
            AsDouble = aData;
            IsQuoted = false;
        }

        public JSONData(bool aData)
        {
            AsBool = aData;
            IsQuoted = false;
        }

        public JSONData(int aData)
        {
            AsInt = aData;
            IsQuoted = false;
        }

        public override string Value
        {
            get { return m_Data; }
            set { m_Data = value ?? ""; }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            if (IsQuoted)
            {
                sb.Append('"');
                Escape(sb, m_Data);
                sb.Append('"');
            }
            else
            {
                sb.Append(m_Data.Length == 0 ? "null" : m_Data);
            }
        }
    }
}
