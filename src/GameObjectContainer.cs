/*
 * Looks up GameObjects and strings by key from two lists of key/value pairs that are serialized in
 * the inspector. Each list is turned into a dictionary on the first lookup and cached, so later
 * changes to the lists are not seen. The typed getters all read the string through GetNormalValue
 * and parse it. They fall back to the type's default (0, false or a zero vector) when the key is
 * missing or the text does not parse.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;

public class GameObjectContainer : MonoBehaviour
{
    /// <summary>
    /// Never returns null: an unassigned serialized list is replaced by an empty one.
    /// </summary>
    private List<Node> Nodes { get { return m_nodes == null ? m_nodes = new List<Node>() : m_nodes; } }
    private Dictionary<string, Node> DicNodes
    {
        get
        {
            // Built once: null or empty keys are skipped, and a repeated key keeps the last entry
            // in list order.
            if (m_dicNodes == null)
            {
                m_dicNodes = new Dictionary<string, Node>();
                for (int i = 0; i < Nodes.Count; i++)
                {
                    Node node = Nodes[i];
                    string key = node.Key;
                    if(!string.IsNullOrEmpty(key)) m_dicNodes[key] = node;
                }
            }
            return m_dicNodes;
        }
    }

    private List<NormalValue> NormalValues { get { return m_normalValues == null ? m_normalValues = new List<NormalValue>() : m_normalValues; } }

    private Dictionary<string, NormalValue> DicNormalValues
    {
        get
        {
            // Same caching and duplicate rule as DicNodes: empty keys are skipped and the last
            // entry with a key wins.
            if (m_dicNormalValues == null)
            {
                m_dicNormalValues = new Dictionary<string, NormalValue>();
                for (int i = 0; i < NormalValues.Count; i++)
                {
                    NormalValue value = NormalValues[i];
                    string key = value.Key;
                    if (!string.IsNullOrEmpty(key)) m_dicNormalValues[key] = value;
                }
            }
            return m_dicNormalValues;
        }
    }

    /// <summary>
    /// 解析成 Vector3 兼容单值
    /// </summary>
    /// <param name="strV3"></param>
    /// <returns></returns>
    private static Vector3 ParseV3(string strV3)
    {
        Vector3 value = Vector3.zero;
        if (!string.IsNullOrEmpty(strV3))
        {
            // Brackets and commas all act as separators and empty pieces are dropped, so "[1.5, 2,
            // 3]" gives (1.5, 2, 3) and "4" gives (4, 0, 0). A piece that does not parse leaves
            // its component at 0, and pieces past the third are ignored.
            string[] v3s = strV3.Split(new char[] { '[', ']', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (v3s.Length > 0) { float.TryParse(v3s[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value.x); }
            if (v3s.Length > 1) { float.TryParse(v3s[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value.y); }
            if (v3s.Length > 2) { float.TryParse(v3s[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value.z); }
        }
        return value;
    }

    /// <summary>
    /// 解析成 Vector2 兼容单值
    /// </summary>
    /// <param name="strV2"></param>
    /// <returns></returns>
    private static Vector2 ParseV2(string strV2)
    {
        Vector2 value = Vector2.zero;
        if (!string.IsNullOrEmpty(strV2))
        {
            // Split the same way as in ParseV3, but only the first two pieces are read, so
            // "[1,2,3]" gives (1, 2).
            string[] v2s = strV2.Split(new char[] { '[', ']', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (v2s.Length > 0) { float.TryParse(v2s[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value.x); }
            if (v2s.Length > 1) { float.TryParse(v2s[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value.y); }
        }
        return value;
    }

    /// <summary>
    /// 获取GameObject
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public GameObject GetGameObj(string key)
    {
        Node item;
        // A null key makes TryGetValue throw ArgumentNullException. A missing key, or an entry
        // with no GameObject assigned, returns null.
        if (DicNodes.TryGetValue(key, out item) && item != null) return item.Value;
        return null;
    }

    /// <summary>
    /// 获取GameObject组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <returns></returns>
    public T GetComponent<T>(string key) where T : MonoBehaviour
    {
        Node item;
        // Unity's null check on Value also rejects a destroyed GameObject. A missing component
        // gives null as well.
        if (DicNodes.TryGetValue(key, out item) && item != null && item.Value !=null) return item.Value.GetComponent<T>();
        return null;
    }

    /// <summary>
    /// 获取普通值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string GetNormalValue(string key)
    {
        NormalValue item;
        // Returns the raw string, or null for a missing key; the typed getters then fail to parse
        // that null and return their default.
        if (DicNormalValues.TryGetValue(key, out item) && item != null) return item.Value;
        return null;
    }

    /// <summary>
    /// 获取普通Bool值
    /// </summary>
    /// <returns></returns>
    public bool GetNormalValue_Boolean(string key)
    {
        bool _value;
        // bool.TryParse accepts only "True" or "False" in any case, with surrounding spaces
        // allowed; anything else, including "1", gives false.
        bool.TryParse(GetNormalValue(key), out _value);
        return _value;
    }

    /// <summary>
    /// 获取普通Float值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public float GetNormalValue_Single(string key)
    {
        float _value;
        // Parsed with the invariant culture, so "1,234.5" reads as 1234.5 on every device; the
        // integer getters below use the current culture instead.
        float.TryParse(GetNormalValue(key), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _value);
        return _value;
    }

    /// <summary>
    /// 获取普通byte 值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public byte GetNormalValue_Byte(string key)
    {
        byte _value;
        // Out-of-range text such as "300" or "-1" fails to parse and gives 0.
        byte.TryParse(GetNormalValue(key), out _value);
        return _value;
    }

    /// <summary>
    /// 获取普通 UInt32 值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public uint GetNormalValue_UInt32(string key)
    {
        uint _value;
        uint.TryParse(GetNormalValue(key), out _value);
        return _value;
    }

    /// <summary>
    /// 获取普通 Int32 值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public int GetNormalValue_Int32(string key)
    {
        int _value;
        int.TryParse(GetNormalValue(key), out _value);
        return _value;
    }

    /// <summary>
    /// 获取Vector3
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public Vector3 GetNormalValue_Vector3(string key)
    {
        string v = GetNormalValue(key);
        if (!string.IsNullOrEmpty(v)) return ParseV3(v);
        return Vector3.zero;
    }

    /// <summary>
    /// 获取Vector2
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public Vector2 GetNormalValue_Vector2(string key)
    {
        string v = GetNormalValue(key);
        if (!string.IsNullOrEmpty(v)) return ParseV2(v);
        return Vector2.zero;
    }

    /// <summary>
    /// 获取枚举值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public int GetNormalValue_Enum(string key)
    {
        // Returns the stored integer for the caller to cast to its enum. The text must be the
        // numeric value, since a name such as "Left" parses to 0.
        return GetNormalValue_Int32(key);
    }

    /// <summary>
    /// One inspector entry that pairs a lookup key with a GameObject.
    /// </summary>
    [Serializable]
    public class Node
    {
        public string Key;
        public GameObject Value;
        public Node(string key, GameObject value)
        {
            Key = key;
            Value = value;
        }
    }

    /// <summary>
    /// One inspector entry that pairs a lookup key with a string for the typed getters to parse.
    /// </summary>
    [Serializable]
    public class NormalValue
    {
        public string Key;
        public string Value;
        public NormalValue(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }

    [SerializeField]
    private List<Node> m_nodes;
    [SerializeField]
    private List<NormalValue> m_normalValues;

    /// <summary>
    /// Run-time caches, left null until the first lookup builds them and never rebuilt after that.
    /// </summary>
    private Dictionary<string, Node> m_dicNodes;
    private Dictionary<string, NormalValue> m_dicNormalValues;

    
}
