// Stands in for NGUI: UICamera (the event system's state and notifications; touches come from NGUIInput).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme { Mouse, Touch, Controller }
    public enum ClickNotification { None, Always, BasedOnDelta }
    public enum EventType { World_3D, UI_3D, World_2D, UI_2D }
    public enum ProcessEventsIn { Update, LateUpdate }

    public class MouseOrTouch
    {
        public KeyCode key = KeyCode.None;
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public Camera pressedCam;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float pressTime = 0f;
        public float clickTime = 0f;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool touchBegan = true;
        public bool pressStarted = false;
        public bool dragStarted = false;
        public int ignoreDelta = 0;
        public float deltaTime => RealTime.time - pressTime;
        public bool isOverUI => current != null;
    }

    public delegate void OnScreenResize();
    public delegate bool GetKeyStateFunc(KeyCode key);
    public delegate float GetAxisFunc(string name);
    public delegate bool GetAnyKeyFunc();
    public delegate void OnCustomInput();
    public delegate void OnSchemeChange();
    public delegate void MoveDelegate(Vector2 delta);
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

    public static BetterList<UICamera> list = new BetterList<UICamera>();
    public static UICamera current;
    public static Camera currentCamera;
    public static ControlScheme currentScheme = ControlScheme.Mouse;
    public static int currentTouchID = -100;
    public static KeyCode currentKey = KeyCode.None;
    public static MouseOrTouch currentTouch;
    public static bool inputHasFocus = false;
    public static GameObject fallThrough;
    public static GameObject genericEventHandler;
    public static RaycastHit lastHit;
    public static Vector2 lastEventPosition;
    public static Vector2 lastTouchPosition;
    public static Vector3 lastWorldPosition;
    public static bool isDragging = false;
    public static GameObject hoveredObject;
    public static GameObject controllerNavigationObject;
    public static bool disableController = false;
    public static bool ignoreAllEvents = false;
    public static bool ignoreControllerInput = false;
    public static OnCustomInput onCustomInput;
    public static OnSchemeChange onSchemeChange;
    public static OnScreenResize onScreenResize;
    public static VoidDelegate onClick, onDoubleClick, onDragStart, onDragOver, onDragOut, onDragEnd, onSubmit;
    public static BoolDelegate onHover, onPress, onSelect, onTooltip;
    public static FloatDelegate onScroll;
    public static VectorDelegate onDrag;
    public static ObjectDelegate onDrop;
    public static KeyCodeDelegate onKey;
    public static MoveDelegate onMouseMove;
    public static VoidDelegate onNavigate;
    public static VoidDelegate onPan;
    static GameObject mSelected;

    public EventType eventType = EventType.UI_3D;
    public bool eventsGoToColliders = false;
    public LayerMask eventReceiverMask = -1;
    public ProcessEventsIn processEventsIn = ProcessEventsIn.Update;
    public bool debug = false;
    public bool useMouse = true;
    public bool useTouch = true;
    public bool allowMultiTouch = true;
    public bool useKeyboard = true;
    public bool useController = true;
    public bool stickyTooltip = true;
    public float tooltipDelay = 1f;
    public bool longPressTooltip = false;
    public float mouseDragThreshold = 4f;
    public float mouseClickThreshold = 10f;
    public float touchDragThreshold = 40f;
    public float touchClickThreshold = 40f;
    public float rangeDistance = -1f;
    public string horizontalAxisName = "Horizontal";
    public string verticalAxisName = "Vertical";
    public string horizontalPanAxisName = null;
    public string verticalPanAxisName = null;
    public string scrollAxisName = "Mouse ScrollWheel";
    public bool commandClick = true;
    public KeyCode submitKey0 = KeyCode.Return;
    public KeyCode submitKey1 = KeyCode.JoystickButton0;
    public KeyCode cancelKey0 = KeyCode.Escape;
    public KeyCode cancelKey1 = KeyCode.JoystickButton1;
    public bool autoHideCursor = true;
    Camera mCam;

    public static UICamera first => list.size > 0 ? list[0] : null;
    public static Camera mainCamera { get { var c = first; return c != null ? c.cachedCamera : null; } }
    public static UICamera eventHandler => first;
    /// <summary>
    /// Counts at most one touch, the current one while something is pressed, as dragCount counts at
    /// most one drag; NGUI counts all active touches.
    /// </summary>
    public static int touchCount => currentTouch != null && currentTouch.pressed != null ? 1 : 0;
    public static int dragCount => isDragging ? 1 : 0;
    public static bool isOverUI => hoveredObject != null;
    public static Vector3 mousePosition => new Vector3(lastEventPosition.x, lastEventPosition.y, 0f);
    public static GameObject selectedObject
    {
        get => mSelected;
        set
        {
            if (mSelected == value) return;
            GameObject before = mSelected;
            mSelected = value;
            if (before != null) { Notify(before, "OnSelect", false); if (onSelect != null) onSelect(before, false); }
            if (value != null) { Notify(value, "OnSelect", true); if (onSelect != null) onSelect(value, true); }
        }
    }
    public static GameObject currentTouchObject => currentTouch != null ? currentTouch.current : null;

    public Camera cachedCamera { get { if (mCam == null) mCam = NGUITools.Peek<Camera>(gameObject); return mCam; } }
    public bool usesTouchpad => false;

    public static bool IsPressed(GameObject go) => currentTouch != null && currentTouch.pressed == go && go != null;
    public static bool IsHighlighted(GameObject go) => hoveredObject == go;
    /// <summary>
    /// In this stub every id gives the one shared currentTouch (null when none is set), and the
    /// createIfMissing overload ignores both arguments; NGUI keeps a separate touch for each id and
    /// can create one on request.
    /// </summary>
    public static MouseOrTouch GetTouch(int id) => currentTouch;
    public static MouseOrTouch GetTouch(int id, bool createIfMissing) => currentTouch;
    /// <summary>
    /// Empty in this stub; NGUI removes the touch with that id from its active touches.
    /// </summary>
    public static void RemoveTouch(int id) { }
    public static MouseOrTouch GetMouse(int button) => currentTouch;
    /// <summary>
    /// Nothing is shown or hidden in this stub; NGUI opens and closes the tooltip for the object.
    /// </summary>
    public static void ShowTooltip(GameObject go) { }
    public static void HideTooltip() { }
    /// <summary>
    /// Every Raycast overload here finds nothing and returns false, where NGUI casts into the scene
    /// and records what it hit.
    /// </summary>
    public static bool Raycast(Vector3 inPos) { lastHit = default(RaycastHit); return false; }
    public static bool Raycast(Vector3 inPos, out RaycastHit hit) { hit = default(RaycastHit); lastHit = hit; return false; }
    public static bool Raycast(MouseOrTouch touch) => false;
    public static bool IsVisible(Vector3 worldPoint) => true;

    public static UICamera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        for (int i = 0; i < list.size; ++i)
        {
            UICamera cam = list[i];
            Camera uc = cam.cachedCamera;
            if (uc != null && (uc.cullingMask & mask) != 0) return cam;
        }
        return null;
    }

    // Sends funcName to every MonoBehaviour on go, as GameObject.SendMessage does.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        NGUIInput.Send(go, funcName, obj);
        if (genericEventHandler != null && genericEventHandler != go) NGUIInput.Send(genericEventHandler, funcName, obj);
    }

    /// <summary>
    /// NGUI also sorts the list here so the camera with the highest depth comes first; this stub
    /// keeps the order in which Awake ran, so first is the earliest registered camera.
    /// </summary>
    void Awake() { if (!list.Contains(this)) list.Add(this); }
    void OnDestroy() { list.Remove(this); }
}
