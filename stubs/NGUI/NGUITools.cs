// Stands in for NGUI: NGUITools, NGUIMath, RealTime and BetterList<T> (helpers; nothing is drawn).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class NGUITools
{
    public static float soundVolume = 1f;
    /// <summary>
    /// Always true here; NGUI reports false on platforms without file access.
    /// </summary>
    public static bool fileAccess => true;
    public static string clipboard { get; set; }
    public static Vector2 screenSize => new Vector2(Screen.width, Screen.height);

    // Stand-in helper: the component if present, without the placeholder's create-on-demand.
    internal static T Peek<T>(GameObject go) where T : class => go != null && go.TryGetComponent(out T c) ? c : null;

    /// <summary>
    /// These play nothing and return null, unlike NGUI, which plays the clip through an AudioSource
    /// and returns that source.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip) => null;
    public static AudioSource PlaySound(AudioClip clip, float volume) => null;
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) => null;

    public static GameObject AddChild(this GameObject parent) => AddChild(parent, true);
    /// <summary>
    /// undo is ignored; in the editor NGUI registers the new child with the undo system.
    /// </summary>
    public static GameObject AddChild(this GameObject parent, bool undo)
    {
        var go = new GameObject();
        Attach(parent, go);
        return go;
    }
    public static GameObject AddChild(this GameObject parent, GameObject prefab)
    {
        if (prefab == null) return null;
        var go = Object.Instantiate(prefab);
        go.name = prefab.name;
        Attach(parent, go);
        return go;
    }
    public static GameObject AddChild(this GameObject parent, GameObject prefab, int layer)
    {
        var go = AddChild(parent, prefab);
        if (go != null && layer != -1) SetLayer(go, layer);
        return go;
    }
    public static T AddChild<T>(this GameObject parent) where T : Component
    {
        var go = AddChild(parent);
        // Names the child with the plain type name, such as "UISprite", while NGUI names it with
        // GetTypeName, which drops the leading "UI".
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }
    public static T AddChild<T>(this GameObject parent, bool undo) where T : Component => AddChild<T>(parent);
    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static T AddWidget<T>(GameObject go) where T : UIWidget => AddWidget<T>(go, CalculateNextDepth(go));
    public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
    {
        var w = AddChild<T>(go);
        w.width = 100; w.height = 100; w.depth = depth;
        return w;
    }
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        var s = AddWidget<UISprite>(go);
        s.atlas = atlas; s.spriteName = spriteName;
        return s;
    }
    public static int CalculateNextDepth(GameObject go)
    {
        if (go == null) return 0;
        int depth = -1;
        foreach (var w in go.GetComponentsInChildren<UIWidget>(true)) depth = Math.Max(depth, w.depth);
        return depth + 1;
    }
    /// <summary>
    /// ignoreChildrenWithColliders is ignored; NGUI skips widgets that carry a collider when it is
    /// set.
    /// </summary>
    public static int CalculateNextDepth(GameObject go, bool ignoreChildrenWithColliders) => CalculateNextDepth(go);
    public static int CalculateRaycastDepth(GameObject go)
    {
        // Reads only a widget on go itself; NGUI falls back to the smallest raycast depth among
        // enabled child widgets.
        var w = go != null ? Peek<UIWidget>(go) : null;
        return w != null ? w.depth : 0;
    }
    public static int AdjustDepth(GameObject go, int adjustment)
    {
        if (go == null) return 0;
        foreach (var w in go.GetComponentsInChildren<UIWidget>(true)) w.depth += adjustment;
        return 1;
    }
    /// <summary>
    /// These do nothing here. In NGUI they renumber widget and panel depths, move objects forward
    /// or back, notify changed parents, build draw calls, or mark objects dirty in the editor.
    /// </summary>
    public static void NormalizeDepths() { }
    public static void NormalizeWidgetDepths() { }
    public static void NormalizePanelDepths() { }
    public static void BringForward(GameObject go) { }
    public static void PushBack(GameObject go) { }
    public static void MarkParentAsChanged(GameObject go) { }
    public static void ImmediatelyCreateDrawCalls(GameObject root) { }
    public static void SetDirty(Object obj) { }

    public static void AddWidgetCollider(GameObject go) => AddWidgetCollider(go, false);
    public static void AddWidgetCollider(GameObject go, bool considerInactive)
    {
        if (go == null) return;
        var box = go.GetComponent<BoxCollider>();
        if (box == null) box = go.AddComponent<BoxCollider>();
        UpdateWidgetCollider(go, considerInactive);
    }
    public static void UpdateWidgetCollider(GameObject go) => UpdateWidgetCollider(go, false);
    public static void UpdateWidgetCollider(GameObject go, bool considerInactive)
    {
        var box = go != null ? Peek<BoxCollider>(go) : null;
        var w = go != null ? Peek<UIWidget>(go) : null;
        if (box == null || w == null) return;
        Vector4 r = w.drawingDimensions;
        box.center = new Vector3((r.x + r.z) * 0.5f, (r.y + r.w) * 0.5f, 0f);
        box.size = new Vector3(r.z - r.x, r.w - r.y, 0f);
    }

    public static bool GetActive(Behaviour mb) => mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    public static bool GetActive(GameObject go) => go != null && go.activeInHierarchy;
    public static void SetActive(GameObject go, bool state) => SetActive(go, state, true);
    /// <summary>
    /// compatibilityMode is ignored and only go.SetActive is called; NGUI's activation also walks
    /// the children.
    /// </summary>
    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go == null) return;
        go.SetActive(state);
    }
    public static void SetActiveSelf(GameObject go, bool state) { if (go != null) go.SetActive(state); }
    public static void SetActiveChildren(GameObject go, bool state)
    {
        if (go == null) return;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i) t.GetChild(i).gameObject.SetActive(state);
    }
    public static void SetLayer(this GameObject go, int layer)
    {
        if (go == null) return;
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
    }
    public static void SetChildLayer(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        Camera cam = Camera.main;
        if (cam != null && (cam.cullingMask & mask) != 0) return cam;
        foreach (var c in Object.FindObjectsOfType<Camera>())
            if (c.enabled && (c.cullingMask & mask) != 0) return c;
        return null;
    }

    public static GameObject GetRoot(GameObject go)
    {
        if (go == null) return null;
        Transform t = go.transform;
        while (t.parent != null) t = t.parent;
        return t.gameObject;
    }
    public static T FindInParents<T>(GameObject go) where T : Component => go == null ? null : FindInParents<T>(go.transform);
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = Peek<T>(t.gameObject);
            if (comp != null) return comp;
        }
        return null;
    }
    public static T FindActive<T>() where T : Component => Object.FindObjectOfType<T>();
    public static bool IsChild(Transform parent, Transform child)
    {
        for (Transform t = child; t != null; t = t.parent) if (t == parent) return true;
        return false;
    }
    public static string GetHierarchy(GameObject obj)
    {
        if (obj == null) return "";
        string path = obj.name;
        for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.name + "\\" + path;
        return path;
    }
    /// <summary>
    /// Returns the plain type name; NGUI strips a leading "UI", so UISprite becomes "Sprite".
    /// </summary>
    public static string GetTypeName<T>() => typeof(T).Name;
    public static string GetTypeName(Object obj) => obj == null ? "Null" : obj.GetType().Name;

    public static void DestroyChildren(this Transform t)
    {
        if (t == null) return;
        for (int i = t.childCount - 1; i >= 0; --i) Destroy(t.GetChild(i).gameObject);
    }
    /// <summary>
    /// Always uses Object.Destroy, even outside play mode, where NGUI calls DestroyImmediate
    /// instead.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        if (obj is GameObject go) go.transform.parent = null;
        Object.Destroy(obj);
    }
    public static void DestroyImmediate(Object obj) { if (obj != null) Object.DestroyImmediate(obj); }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }
    /// <summary>
    /// Nothing is sent here; NGUI calls SendMessage with funcName on every GameObject.
    /// </summary>
    public static void Broadcast(string funcName) { }
    public static void Broadcast(string funcName, object param) { }
    public static string EncodeColor(Color c) => NGUIText.EncodeColor24(c);
    public static Color ParseColor(string text, int offset) => NGUIText.ParseColor24(text, offset);
    public static string StripSymbols(string text) => NGUIText.StripSymbols(text);
    public static Vector3[] GetSides(Camera cam) => GetSides(cam, 0f, null);
    public static Vector3[] GetSides(Camera cam, Transform relativeTo) => GetSides(cam, 0f, relativeTo);
    /// <summary>
    /// cam and relativeTo are ignored here, and NGUI projects the camera's frustum at depth
    /// instead. The sides are the midpoints of a screen-sized rectangle centred on the origin, in
    /// left, top, right, bottom order; for 800x600 that is (-400,0), (0,300), (400,0), (0,-300).
    /// </summary>
    public static Vector3[] GetSides(Camera cam, float depth, Transform relativeTo)
    {
        float hw = Screen.width * 0.5f, hh = Screen.height * 0.5f;
        return new[] { new Vector3(-hw, 0, depth), new Vector3(0, hh, depth), new Vector3(hw, 0, depth), new Vector3(0, -hh, depth) };
    }
    public static Vector3[] GetWorldCorners(Camera cam) => GetWorldCorners(cam, 0f, null);
    /// <summary>
    /// Uses the same screen rectangle with no camera projection; the corners run bottom-left,
    /// top-left, top-right, bottom-right.
    /// </summary>
    public static Vector3[] GetWorldCorners(Camera cam, float depth, Transform relativeTo)
    {
        float hw = Screen.width * 0.5f, hh = Screen.height * 0.5f;
        return new[] { new Vector3(-hw, -hh, depth), new Vector3(-hw, hh, depth), new Vector3(hw, hh, depth), new Vector3(hw, -hh, depth) };
    }
}

public static class NGUIMath
{
    public static float Lerp(float from, float to, float factor) => from * (1f - factor) + to * factor;
    public static int ClampIndex(int val, int max) => val < 0 ? 0 : (val < max ? val : max - 1);
    public static int RepeatIndex(int val, int max)
    {
        if (max < 1) return 0;
        while (val < 0) val += max;
        while (val >= max) val -= max;
        return val;
    }
    public static float WrapAngle(float angle)
    {
        while (angle > 180f) angle -= 360f;
        while (angle < -180f) angle += 360f;
        return angle;
    }
    public static float Wrap01(float val) => val - Mathf.FloorToInt(val);
    public static int HexToDecimal(char ch) => Uri.IsHexDigit(ch) ? Convert.ToInt32(ch.ToString(), 16) : 0xF;
    public static char DecimalToHexChar(int num) => "0123456789ABCDEF"[Mathf.Clamp(num, 0, 15)];
    public static string DecimalToHex8(int num) => (num & 0xFF).ToString("X2");
    public static string DecimalToHex24(int num) => (num & 0xFFFFFF).ToString("X6");
    public static string DecimalToHex32(int num) => num.ToString("X8");
    public static int ColorToInt(Color c)
    {
        int r = Mathf.RoundToInt(c.r * 255f), g = Mathf.RoundToInt(c.g * 255f), b = Mathf.RoundToInt(c.b * 255f), a = Mathf.RoundToInt(c.a * 255f);
        return (r << 24) | (g << 16) | (b << 8) | a;
    }
    public static Color IntToColor(int val)
    {
        float inv = 1f / 255f;
        return new Color(((val >> 24) & 0xFF) * inv, ((val >> 16) & 0xFF) * inv, ((val >> 8) & 0xFF) * inv, (val & 0xFF) * inv);
    }
    public static Color HexToColor(uint val) => IntToColor((int)val);
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }
    public static UIWidget.Pivot GetPivot(Vector2 offset)
    {
        int x = offset.x < 1f / 3f ? 0 : (offset.x < 2f / 3f ? 1 : 2);
        int y = offset.y < 1f / 3f ? 2 : (offset.y < 2f / 3f ? 1 : 0);
        return (UIWidget.Pivot)(y * 3 + x);
    }

    // Fraction of the way a spring moves towards its target in deltaTime (NGUI's millisecond-stepped spring).
    public static float SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
    {
        float f = SpringLerp(strength, deltaTime);
        Vector3 offset = velocity * f;
        velocity -= offset;
        return f;
    }
    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float step = Mathf.Clamp01(0.001f * strength);
        return 1f - Mathf.Pow(1f - step, ms);
    }
    public static float SpringLerp(float from, float to, float strength, float deltaTime) => Mathf.Lerp(from, to, SpringLerp(strength, deltaTime));
    public static Vector2 SpringLerp(Vector2 from, Vector2 to, float strength, float deltaTime) => Vector2.Lerp(from, to, SpringLerp(strength, deltaTime));
    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime) => Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    public static Quaternion SpringLerp(Quaternion from, Quaternion to, float strength, float deltaTime) => Quaternion.Slerp(from, to, SpringLerp(strength, deltaTime));
    public static float RotateTowards(float from, float to, float maxAngle)
    {
        float diff = WrapAngle(to - from);
        if (Mathf.Abs(diff) > maxAngle) diff = maxAngle * Mathf.Sign(diff);
        return from + diff;
    }

    // Bounds of the widgets under content, expressed in relativeTo's local space.
    public static Bounds CalculateRelativeWidgetBounds(Transform trans) => CalculateRelativeWidgetBounds(trans, trans, false);
    public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive) => CalculateRelativeWidgetBounds(trans, trans, considerInactive);
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) => CalculateRelativeWidgetBounds(relativeTo, content, false);
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren = true)
    {
        if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
        var widgets = considerChildren ? content.GetComponentsInChildren<UIWidget>(considerInactive) : content.GetComponents<UIWidget>();
        foreach (var w in widgets)
        {
            if (!considerInactive && !w.enabled) continue;
            foreach (var wc in w.worldCorners)
            {
                Vector3 v = relativeTo.InverseTransformPoint(wc);
                min = Vector3.Min(min, v); max = Vector3.Max(max, v);
                any = true;
            }
        }
        if (!any) return new Bounds(Vector3.zero, Vector3.zero);
        var b = new Bounds(min, Vector3.zero);
        b.Encapsulate(max);
        return b;
    }
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        if (trans == null) return new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        var b = new Bounds(trans.position, Vector3.zero);
        foreach (var w in trans.GetComponentsInChildren<UIWidget>())
            foreach (var wc in w.worldCorners)
            {
                if (!any) { b = new Bounds(wc, Vector3.zero); any = true; } else b.Encapsulate(wc);
            }
        return b;
    }
    public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime, bool unused) { SpringDampen(ref velocity, strength, deltaTime); return velocity; }
    public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
    {
        Vector2 offset = Vector2.zero;
        float contentX = maxRect.x - minRect.x, contentY = maxRect.y - minRect.y;
        float areaX = maxArea.x - minArea.x, areaY = maxArea.y - minArea.y;
        if (contentX > areaX) { float diff = contentX - areaX; minArea.x -= diff; maxArea.x += diff; }
        if (contentY > areaY) { float diff = contentY - areaY; minArea.y -= diff; maxArea.y += diff; }
        if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
        if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
        if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
        if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
        return offset;
    }
    public static Vector2 ScreenToPixels(Vector2 pos, Transform relativeTo) => relativeTo.InverseTransformPoint(new Vector3(pos.x - Screen.width * 0.5f, pos.y - Screen.height * 0.5f, 0f));
    public static Vector2 ScreenToParentPixels(Vector2 pos, Transform relativeTo) => relativeTo.parent != null ? ScreenToPixels(pos, relativeTo.parent) : pos;
    /// <summary>
    /// The cameras are ignored here: the point maps straight into relativeTo's space and
    /// OverlayPosition copies the world position. NGUI projects through worldCam into uiCam's view.
    /// </summary>
    public static Vector3 WorldToLocalPoint(Vector3 worldPos, Camera worldCam, Camera uiCam, Transform relativeTo) => relativeTo.InverseTransformPoint(worldPos);
    public static void OverlayPosition(Transform trans, Vector3 worldPos, Camera worldCam, Camera myCam) { trans.position = worldPos; }
    public static void OverlayPosition(Transform trans, Vector3 worldPos, Camera worldCam) { trans.position = worldPos; }
    public static void OverlayPosition(Transform trans, Transform target) { trans.position = target.position; }
    /// <summary>
    /// Only rounds; NGUI scales the height by the screen's DPI.
    /// </summary>
    public static int AdjustByDPI(float height) => Mathf.RoundToInt(height);
    public static Rect ConvertToTexCoords(Rect rect, int width, int height)
    {
        if (width == 0 || height == 0) return rect;
        return new Rect(rect.xMin / width, 1f - rect.yMax / height, rect.width / width, rect.height / height);
    }
    /// <summary>
    /// round is ignored; NGUI rounds the pixel rectangle when it is set.
    /// </summary>
    public static Rect ConvertToPixels(Rect rect, int width, int height, bool round) => new Rect(rect.xMin * width, (1f - rect.yMax) * height, rect.width * width, rect.height * height);
    /// <summary>
    /// Returns the rect unchanged; NGUI rounds its edges to whole pixels.
    /// </summary>
    public static Rect MakePixelPerfect(Rect rect) => rect;
    public static Vector3[] CalculateWidgetCorners(UIWidget w) => w.worldCorners;
}

public static class RealTime
{
    public static float time => Time.unscaledTime;
    public static float deltaTime => Time.unscaledDeltaTime;
}

public class BetterList<T> : IEnumerable<T>
{
    public T[] buffer;
    public int size = 0;
    public delegate int CompareFunc(T left, T right);

    public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; ++i) yield return buffer[i]; }
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    public T this[int i] { get => buffer[i]; set => buffer[i] = value; }
    void Grow()
    {
        var next = new T[buffer == null ? 32 : Math.Max(buffer.Length << 1, 32)];
        if (buffer != null && size > 0) Array.Copy(buffer, next, size);
        buffer = next;
    }
    public void Clear() { size = 0; }
    public void Release() { size = 0; buffer = null; }
    public void Add(T item) { if (buffer == null || size == buffer.Length) Grow(); buffer[size++] = item; }
    public void Insert(int index, T item)
    {
        if (buffer == null || size == buffer.Length) Grow();
        if (index > -1 && index < size)
        {
            for (int i = size; i > index; --i) buffer[i] = buffer[i - 1];
            buffer[index] = item; ++size;
        }
        else Add(item);
    }
    public bool Contains(T item) => IndexOf(item) >= 0;
    public int IndexOf(T item)
    {
        if (buffer == null) return -1;
        for (int i = 0; i < size; ++i) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i;
        return -1;
    }
    public bool Remove(T item)
    {
        int i = IndexOf(item);
        if (i < 0) return false;
        RemoveAt(i);
        return true;
    }
    public void RemoveAt(int index)
    {
        if (buffer == null || index < 0 || index >= size) return;
        --size;
        buffer[index] = default(T);
        for (int b = index; b < size; ++b) buffer[b] = buffer[b + 1];
        buffer[size] = default(T);
    }
    public T Pop()
    {
        if (buffer == null || size == 0) return default(T);
        T val = buffer[--size];
        buffer[size] = default(T);
        return val;
    }
    public T[] ToArray() { var arr = new T[size]; if (size > 0) Array.Copy(buffer, arr, size); return arr; }
    public void Sort(CompareFunc comparer)
    {
        for (int i = 1; i < size; ++i)
        {
            T item = buffer[i];
            int j = i - 1;
            for (; j >= 0 && comparer(buffer[j], item) > 0; --j) buffer[j + 1] = buffer[j];
            buffer[j + 1] = item;
        }
    }
}
