// Stands in for NGUI: the touch input that UICamera dispatches. NGUIInput is a stand-in-only helper that
// the Player and tests call in place of the touch screen and the keyboard.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class NGUIInput
{
    static readonly Dictionary<(Type, string), MethodInfo[]> sMethods = new Dictionary<(Type, string), MethodInfo[]>();

    // Clicks go like a touch: OnPress(true), selection, OnPress(false), OnClick. Every MonoBehaviour
    // on go gets the messages (UIEventListener, UIButton, UIToggle, UICheckBox, the game's own...).
    // Returns false when go is missing or inactive, its collider disabled, or every UICamera disabled.
    public static bool Click(GameObject go) => Click(go, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));

    // A click with the touch at a screen point (pixels), where the mouse (Input.mousePosition) then stays.
    public static bool Click(GameObject go, Vector2 at)
    {
        if (!Reached(go) || !BeginTouch(go, at)) return false;
        PlayerLoopDriver.SetMousePosition(at);
        try
        {
            Press(go, true);
            UICamera.selectedObject = go;
            Press(go, false);
            UICamera.Notify(go, "OnClick", null);
            if (UICamera.onClick != null) UICamera.onClick(go);
        }
        finally { EndTouch(); }
        return true;
    }

    // Sends OnPress(pressed) to go (a long press is Press(go,true), wait, Press(go,false)).
    public static bool Press(GameObject go, bool pressed)
    {
        bool own = UICamera.currentTouch == null;
        if (own && (pressed && !Reached(go) || !BeginTouch(go))) return false;
        try
        {
            UICamera.currentTouch.pressed = pressed ? go : null;
            UICamera.Notify(go, "OnPress", pressed);
            if (UICamera.onPress != null) UICamera.onPress(go, pressed);
        }
        finally { if (own) EndTouch(); }
        return true;
    }

    // Drags go by delta (screen pixels): OnDragStart, OnDrag(delta), OnDragEnd.
    public static bool Drag(GameObject go, Vector2 delta)
    {
        if (!Reached(go) || !BeginTouch(go)) return false;
        try
        {
            UICamera.isDragging = true;
            UICamera.currentTouch.dragged = go;
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnDragStart", null);
            UICamera.currentTouch.delta = delta;
            UICamera.currentTouch.totalDelta = delta;
            UICamera.currentTouch.pos += delta;
            UICamera.Notify(go, "OnDrag", delta);
            UICamera.Notify(go, "OnDragEnd", null);
            UICamera.isDragging = false;
            UICamera.Notify(go, "OnPress", false);
        }
        finally { UICamera.isDragging = false; EndTouch(); }
        return true;
    }

    // Sets the UIInput's value on go (or under it) and runs its onChange list.
    public static bool Type(GameObject go, string text)
    {
        UIInput input = FindInput(go);
        if (input == null) return false;
        input.value = text;
        return true;
    }

    // Submits the UIInput on go (its onSubmit list) and sends OnSubmit, as the Return key does.
    public static bool Submit(GameObject go)
    {
        UIInput input = FindInput(go);
        if (input == null || !go.activeInHierarchy) return false;
        input.Submit();
        UICamera.Notify(go, "OnSubmit", null);
        if (UICamera.onSubmit != null) UICamera.onSubmit(go);
        return true;
    }

    // Creates the scene's "UI Root" (UIRoot, UIPanel) with its "Camera" child (Camera, UICamera) if missing.
    public static GameObject CreateUIRoot(int manualHeight = 720, int layer = 5)
    {
        GameObject root = GameObject.Find("UI Root");
        if (root != null) return root;
        root = new GameObject("UI Root");
        root.layer = layer;
        var r = root.AddComponent<UIRoot>();
        r.manualHeight = manualHeight;
        root.AddComponent<UIPanel>();
        GameObject camGo = NGUITools.AddChild(root);
        camGo.name = "Camera";
        var cam = camGo.AddComponent<Camera>();
        cam.orthographic = true;
        cam.cullingMask = 1 << layer;
        camGo.AddComponent<UICamera>();
        return root;
    }

    static UIInput FindInput(GameObject go)
    {
        if (go == null) return null;
        var input = NGUITools.Peek<UIInput>(go);
        return input != null ? input : go.GetComponentInChildren<UIInput>(true);
    }

    // A touch reaches only an object whose collider is enabled (a release goes to the pressed object).
    static bool Reached(GameObject go)
    {
        Collider col = NGUITools.Peek<Collider>(go);
        return col == null || col.enabled;
    }

    static bool BeginTouch(GameObject go) => BeginTouch(go, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
    static bool BeginTouch(GameObject go, Vector2 center)
    {
        if (go == null || !go.activeInHierarchy) return false;
        UICamera cam = null;
        for (int i = 0; i < UICamera.list.size; ++i)
            if (UICamera.list[i] != null && UICamera.list[i].enabled) { cam = UICamera.list[i]; break; }
        if (cam == null && UICamera.list.size > 0) return false;
        UICamera.current = cam;
        UICamera.currentCamera = cam != null ? cam.cachedCamera : null;
        UICamera.currentTouchID = -1;
        UICamera.currentScheme = UICamera.ControlScheme.Mouse;
        UICamera.currentTouch = new UICamera.MouseOrTouch { pos = center, lastPos = center, current = go, last = go, pressTime = RealTime.time, clickTime = RealTime.time };
        UICamera.lastEventPosition = center;
        UICamera.lastTouchPosition = center;
        UICamera.hoveredObject = go;
        return true;
    }
    static void EndTouch()
    {
        UICamera.currentTouch = null;
        UICamera.currentTouchID = -100;
        UICamera.current = null;
    }

    // SendMessage to every MonoBehaviour on go: methods named funcName taking no argument or one
    // argument that accepts arg. Exceptions in receivers are logged, as Unity does.
    public static void Send(GameObject go, string funcName, object arg)
    {
        foreach (var mb in go.GetComponents<MonoBehaviour>())
        {
            if (mb == null) continue;
            foreach (var m in Methods(mb.GetType(), funcName))
            {
                var ps = m.GetParameters();
                object[] args;
                if (ps.Length == 0) args = null;
                else if (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)) args = new[] { arg };
                else continue;
                try { m.Invoke(mb, args); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
                break;
            }
        }
    }
    static MethodInfo[] Methods(Type type, string name)
    {
        if (sMethods.TryGetValue((type, name), out var found)) return found;
        var list = new List<MethodInfo>();
        const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var m in t.GetMethods(f))
                if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                    list.Add(m);
        found = list.ToArray();
        sMethods[(type, name)] = found;
        return found;
    }
}
