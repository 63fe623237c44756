/*
 * Drives the room camera as an orbit around a target object. Each LateUpdate picks one of three
 * modes in priority order: orbiting, a timed glide to the orbit position, or the sky wheel view.
 * Drag input changes yaw and pitch, and two-finger pinches on Android and iOS change distance;
 * both are clamped through properties and smoothed per frame. The orbit camera raycasts toward its
 * wanted spot and pulls in when something blocks it. Other code steers it through Messenger events
 * registered in Awake and removed in OnDestroy, which also restores the pose and field of view
 * recorded in Awake.
 */
using UnityEngine;
using Common;
using Common.Messenger;
using UnityEngine.AI;

public class CameraOperationController : MonoBehaviour
{
    private static Camera s_camera;

    /// <summary>
    /// Found by path on first use and cached. Unity's null check on a destroyed camera makes the
    /// getter search again.
    /// </summary>
    public static Camera MainCamera
    {
        get
        {
            if (!s_camera)
            {
                GameObject go = GameObject.Find("DanceRoot/Main Camera");
                if (go)
                {
                    s_camera = go.GetComponent<Camera>();
                }
            }
            return s_camera;
        }
    }

    /// <summary>
    /// Multiplied by Time.deltaTime to form the SmoothDamp smooth time, so higher values make yaw
    /// and pitch follow input more slowly.
    /// </summary>
    public static float MouseSmoothingFactor = 3f;
    public static float MaxDistance = 16;
    public static float MinDistance = 1;
    [SerializeField]
    private GameObject m_targetGo;
    [SerializeField]
    private float m_distance;

    [SerializeField]
    private float m_offsetY;

    [SerializeField]
    private float m_mouseX = 0f;

    public static float DefaultDistance = 6f;
    [SerializeField]
    private float m_mouseY;
    public static float MinAngleY = -30;
    public static float MaxAngleY = 60f;

    private float m_mouseXSmooth = 0f;
    private float m_mouseYSmooth = 0f;
    private static GameObject m_DanceRoot;
    public static float ScaleSpeed = 10f;
    public static float DragSpeed = 0.3f;

    public static GameObject DanceRoot
    {
        get
        {
            if (!m_DanceRoot)
            {
                GameObject go = GameObject.Find("DanceRoot");
                if (go)
                {
                    m_DanceRoot = go;
                }
            }
            return m_DanceRoot;
        }
    }

    /// <summary>
    /// While true, LateUpdate orbits and Update handles pinches. A focus glide runs only while this
    /// is false, and the glide sets it back to true when it finishes.
    /// </summary>
    public static bool CanUsed = true;
    public static bool PlayAnim = false;
    private Vector3 targetPos;
    private Quaternion targetRotetion;
    private Vector3 startPos;
    private Quaternion startRotation;

    /// <summary>
    /// 镜头过度
    /// </summary>
    public static bool MoveToFocus = false;
    private bool moveFirstFrame = true;
    private float MoveTime = 0.6f;
    private bool m_isDiplayUI = true;
    private Vector3 m_originalPos;
    private Vector3 m_originalAngle;
    private float m_originalView;
    private GameObject m_originTarget;

    public static bool CanUseMinDistanceCtrl = false;

    //获取屏幕上的触摸点
    private Vector2? m_oldTouch0;
    private Vector2? m_oldTouch1;

    private bool m_toAdjustDistance = false;

    /// <summary>
    /// Every write is clamped to the current MinDistance and MaxDistance, so limits must be set
    /// before a distance is assigned for them to apply.
    /// </summary>
    private float Distance
    {
        get { return m_distance; }
        set { m_distance = Mathf.Clamp(value, MinDistance, MaxDistance); }
    }
    private float MouseX
    {
        get { return m_mouseX; }
        set { m_mouseX = value; }
    }
    private float MouseY
    {
        get { return m_mouseY; }
        set { m_mouseY = ClampAngle(value, MinAngleY, MaxAngleY); }
    }
    /// <summary>
    /// Values beyond ±360 are wrapped by whole turns before clamping. Example: 460 becomes 100 and
    /// is clamped to 60, and -400 becomes -40 and is clamped to -30.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        while (angle < -360 || angle > 360)
        {
            if (angle < -360)
                angle += 360;
            if (angle > 360)
                angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// 判断手指滑动后是放大还是缩小
    /// </summary>
    /// <param name="oldP1">手指在前一个移动点0的位置</param>
    /// <param name="oldP2">手指在前一个移动点1的位置</param>
    /// <param name="newP1">手指在当前移动点0的位置</param>
    /// <param name="newP2">手指在当前移动点1的位置</param>
    private bool IsEnlarge(Vector3 oldP1, Vector3 oldP2, Vector3 newP1, Vector3 newP2)
    {
        //求两点之间距离的平方
        float oldLeng = (oldP1.x - oldP2.x) * (oldP1.x - oldP2.x) + (oldP1.y - oldP2.y) * (oldP1.y - oldP2.y);
        // Comparing squared lengths gives the same order as real distances without a square root;
        // fingers moving apart return true.
        float newLeng = (newP1.x - newP2.x) * (newP1.x - newP2.x) + (newP1.y - newP2.y) * (newP1.y - newP2.y);
        return oldLeng < newLeng;
    }
    private int mask = 3145729;
    private float coverDistance = 1;
    /// <summary>
    /// Only one mode runs per frame, checked in this order, and each mode except the sky wheel view
    /// needs a target.
    /// </summary>
    private void LateUpdate()
    {
        if (CanUsed && m_targetGo)
        {
            ResetCamera();
        }
        else if (MoveToFocus && m_targetGo)
        {
            MoveCameraToFocus();
        }
        else if (skyWheelView)
        {
            SkyWheelResetCamera();
        }
    }

    private void SkyWheelResetCamera()
    {
        // Position is pinned to the given transform and only rotation follows input: the change in
        // smoothed yaw and pitch since the last frame is added to the current Euler angles.
        MainCamera.transform.position = skyWheelCaPos.position;
        float outSmoothYaw = 0;
        float outSmoothPitch = 0;
        float mouseXSmooth = Mathf.SmoothDamp(m_mouseXSmooth, MouseX, ref outSmoothYaw, MouseSmoothingFactor * Time.deltaTime);
        float mouseYSmooth = Mathf.SmoothDamp(m_mouseYSmooth, MouseY, ref outSmoothPitch, MouseSmoothingFactor * Time.deltaTime);

        float yawSmooth = mouseXSmooth - m_mouseXSmooth;
        float pitchSmooth = mouseYSmooth - m_mouseYSmooth;
        m_mouseXSmooth = mouseXSmooth;
        m_mouseYSmooth = mouseYSmooth;
        Vector3 angles = MainCamera.transform.localRotation.eulerAngles;

        angles.x += pitchSmooth;
        angles.y += yawSmooth;
        MainCamera.transform.localRotation = Quaternion.Euler(angles);
    }

    private void MoveCameraToFocus()
    {
        // The first frame only records the start and end poses. The end pose is the orbit position
        // for the current yaw, pitch and distance, looking at the raised target point.
        if (moveFirstFrame)
        {
            m_mouseXSmooth = MouseX;
            m_mouseYSmooth = MouseY;
            Quaternion quaternionTo = Quaternion.Euler(m_mouseYSmooth, m_mouseXSmooth, 0);
            Vector3 relativeTransitionPos = new Vector3(0, 0, -Distance);
            relativeTransitionPos = quaternionTo * relativeTransitionPos;

            Vector3 posTargetTemp = m_targetGo.transform.position + new Vector3(0, m_offsetY);

            targetPos = posTargetTemp + relativeTransitionPos;

            Matrix4x4 matrix = Matrix4x4.LookAt(targetPos, posTargetTemp, Vector3.up);
            targetRotetion = matrix.rotation;
            startPos = MainCamera.transform.position;
            startRotation = MainCamera.transform.rotation;
            moveFirstFrame = false;
        }
        else if (MoveTime > 0)
        {
            MoveTime -= Time.deltaTime;
            // As MoveTime counts down from 0.6, 1 - MoveTime rises from about 0.4 toward 1. Lerp
            // clamps t, so the glide ends exactly on the target pose.
            MainCamera.transform.position = Vector3.Lerp(startPos, targetPos, 1 - MoveTime);

            MainCamera.transform.rotation = Quaternion.Lerp(startRotation, targetRotetion, 1 - MoveTime);
        }
        else
        {
            // Resetting these lets a later glide start over, and CanUsed hands control back to the
            // orbit mode.
            MoveToFocus = false;
            moveFirstFrame = true;
            MoveTime = 0.6f;
            CanUsed = true;
        }
    }

    private void ResetCamera()
    {
        // These velocity locals start at zero each frame, so SmoothDamp carries no velocity
        // between frames.
        float outSmoothYaw = 0;
        float outSmoothPitch = 0;

        m_mouseXSmooth = Mathf.SmoothDamp(m_mouseXSmooth, MouseX, ref outSmoothYaw, MouseSmoothingFactor * Time.deltaTime);
        m_mouseYSmooth = Mathf.SmoothDamp(m_mouseYSmooth, MouseY, ref outSmoothPitch, MouseSmoothingFactor * Time.deltaTime);

        Quaternion quaternionA = Quaternion.Euler(m_mouseYSmooth, m_mouseXSmooth, 0);
        Vector3 relativeTransitionPos = new Vector3(0, 0, -Distance);
        // Rotating (0, 0, -Distance) by pitch and yaw gives the offset from the look point to the
        // camera, with length Distance.
        relativeTransitionPos = quaternionA * relativeTransitionPos;

        Vector3 posTargetTemp = m_targetGo.transform.position + new Vector3(0, m_offsetY);
        RaycastHit hit;
        Vector3 endPoint;
        // The ray runs from the look point toward the wanted camera spot, up to Distance, against
        // the layers in mask.
        if (Physics.Raycast(new Ray(posTargetTemp, relativeTransitionPos), out hit, Distance, mask))
        {
            // The camera is pulled in front of the hit by 5 percent of Distance. Example: Distance
            // 6 and a hit 3 units away place the camera 2.7 units out, so coverDistance becomes
            // 0.45.
            endPoint = hit.point - relativeTransitionPos * 0.05f;
            if (CanUseMinDistanceCtrl)
            {
                if((endPoint - posTargetTemp).magnitude <= MinDistance)
                {
                    // If the pulled-in point would be within MinDistance of the target, the camera
                    // keeps its current horizontal position and only takes the new height.
                    endPoint = MainCamera.transform.position + new Vector3(0, endPoint.y - MainCamera.transform.position.y, 0);
                }
            }
            coverDistance = Vector3.Distance(endPoint, posTargetTemp) / Distance;
        }
        else
        {
            // With nothing in the way, the shortened ratio eases back toward 1 each frame instead
            // of jumping, so the camera drifts back out.
            coverDistance = Mathf.Lerp(coverDistance, 1, Time.deltaTime);
            if (coverDistance > 1)
            {
                coverDistance = 1;
            }
            endPoint = posTargetTemp + relativeTransitionPos * coverDistance;
        }
        MainCamera.transform.position = endPoint;
        MainCamera.transform.LookAt(posTargetTemp);
    }

    private void OnDrag(Vector2 delta)
    {
        if (!m_toAdjustDistance && !PlayAnim)
        {
            MouseX += delta.x * DragSpeed;
            // Vertical drag is inverted and scaled to two thirds of the horizontal speed.
            MouseY -= delta.y * DragSpeed * 2 / 3;
        }
    }

    private void Update()
    {
        if (!CanUsed)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Pinching is ignored while the joystick is in use.
            m_toAdjustDistance = UnityEngine.Input.touchCount > 1 && !Modules.UI.JoyStick.isUsingJoyStick;
            if (m_toAdjustDistance)
            {
                //第一个触摸点
                Touch tempTouch0 = UnityEngine.Input.GetTouch(0);
                //第二个触摸点
                Touch tempTouch1 = UnityEngine.Input.GetTouch(1);
                //在触摸点移动的时候就计算该值
                if (tempTouch0.phase == TouchPhase.Moved || tempTouch1.phase == TouchPhase.Moved)
                {
                    Vector3 olg0 = tempTouch0.position;
                    Vector3 olg1 = tempTouch1.position;
                    // Distance changes by a fixed step per frame, however far the fingers moved;
                    // spreading them moves the camera closer.
                    float leng = ScaleSpeed * Time.deltaTime;
                    if (m_oldTouch0 != null && m_oldTouch1 != null)
                    {
                        if (IsEnlarge(m_oldTouch0.Value, m_oldTouch1.Value, olg0, olg1))
                            Distance -= leng;
                        else
                            Distance += leng;
                    }
                    //保持上一次触摸点的位置，由于在Update()中调用，这个值在每帧都会更新
                    m_oldTouch0 = olg0;
                    m_oldTouch1 = olg1;
                }
            }
            else
            {
                // Clearing the previous points means a new pinch is not compared with positions
                // from an earlier gesture.
                m_oldTouch0 = null;
                m_oldTouch1 = null;
            }
        }
    }

    /// <summary>
    /// Handler for ChangeRoomCameraState. Opening switches to the given target and distance under
    /// the current limits; anything else returns to the original player target with default
    /// settings.
    /// </summary>
    private void OnChangeCameraState(bool isOpen, GameObject target, float showDistance)
    {
        if (isOpen && target)
        {
            m_targetGo = target;
            Distance = showDistance;
        }
        else
        {
            m_targetGo = m_originTarget;
            DefaultCamera();
        }
    }

    /// <summary>
    /// 重置镜头参数到默认
    /// </summary>
    private void DefaultCamera()
    {
        // The limits are reset before Distance is assigned, so the default distance is clamped
        // against the default limits.
        MaxDistance = 16;
        MinDistance = 1;
        Distance = DefaultDistance;
        MouseX = 180;
        MouseY = 10;
        // RefreshOffset reads m_targetGo, so the target must be set before this runs.
        RefreshOffset();
    }

    /// <summary>
    /// 设置镜头最大和最小值
    /// </summary>
    public static void SetDefaltDis(float _min, float _max)
    {
        // The current Distance is not re-clamped here; the new limits apply from the next
        // assignment.
        MinDistance = _min;
        MaxDistance = _max;
    }

    private void RefreshOffset()
    {
        NavMeshAgent agent = m_targetGo.GetComponent<NavMeshAgent>();
        if (agent)
        {
            // The look point sits at 55 percent of the agent height. Example: a height of 2 gives
            // 1.1, the same as the fallback.
            m_offsetY = agent.height * 0.55f;
        }
        else
        {
            m_offsetY = 1.1f;
        }
    }

    private void Awake()
    {
        CanUsed = true;
        Messenger.AddListener("RecardCamState", RecardCamState);
        Messenger.AddListener("ResetCamState", ResetCamState);
        Messenger<bool>.AddListener("ChangeFollowTargetBone", FollowTargetBone);
        Messenger<bool>.AddListener("OnChangeUIDisplayState", OnChangeUIDisplayState);
        Messenger<bool, GameObject, float>.AddListener("ChangeRoomCameraState", OnChangeCameraState);
        Messenger<bool, Transform>.AddListener("ChangeSkyWheelView", ChangeSkyWheelView);

        m_originalPos = MainCamera.transform.position;
        m_originalAngle = MainCamera.transform.eulerAngles;
        m_originalView = MainCamera.fieldOfView;
        // The field of view is narrowed to 30 after the original value is saved for OnDestroy.
        MainCamera.fieldOfView = 30;

        // The room player is both the initial target and the one restored when a room camera state
        // closes.
        m_targetGo = AppInterface.RoomModule.RoomPlayer.player.gameObject;
        m_originTarget = m_targetGo;

        // Masking with int.MaxValue clears bit 31, so objects on layer 31 are not drawn by this
        // camera.
        MainCamera.cullingMask = MainCamera.cullingMask & int.MaxValue;


        DefaultCamera();
    }

    private void FollowTargetBone(bool isFollow)
    {
        var player = AppInterface.RoomModule.RoomPlayer.player;
        // Follows the room player's Bip001 bone when true, otherwise its root object.
        m_targetGo = isFollow ? player.Bip001.gameObject : player.gameObject;
    }
    private bool skyWheelView;
    private Transform skyWheelCaPos;
    private void ChangeSkyWheelView(bool isIn, Transform caPos)
    {

    }

    private bool m_IsEditor;
    private void OnClick()
    {
        if (m_toAdjustDistance)
        {
            return;
        }
        if (m_IsEditor)
        {
            return;
        }
        if (PlayAnim)
        {
            return;
        }
        // A click while the UI is hidden only shows it again. Otherwise the click becomes a ray
        // from the main camera, broadcast to listeners.
        if (!m_isDiplayUI)
        {
            Messenger<bool>.Broadcast("OnChangeUIDisplayState", true);
        }
        else
        {
            var mousePos = Input.mousePosition;
            Ray ray = MainCamera.ScreenPointToRay(mousePos);
            Messenger<Ray>.Broadcast("RoomOnClickRay", ray);
        }
    }

    public void AutoRay(Ray ray)
    {
        Messenger<Ray>.Broadcast("RoomOnClickRay", ray);
    }

    public void SetEditor(bool isEditor)
    {
        m_IsEditor = isEditor;
    }

    /// <summary>
    /// 拉大注视点
    /// </summary>
    public void SetOffsetY(bool value)
    {
        if (value)
        {
            // A fixed 3 raises the look point; false restores the agent-based height.
            m_offsetY = 3f;
        }
        else
        {
            RefreshOffset();
        }
    }

    /// <summary>
    /// 设置镜头的水平和竖直的旋转角度
    /// </summary>
    public void SetMouse(float x, float y)
    {
        MouseX = x;
        MouseY = y;
    }

    /// <summary>
    /// 设置镜头水平夹角
    /// </summary>
    public void SetMouseX(float value)
    {
        MouseX = value;
    }


    public float GetMouseX()
    {
        return m_mouseX;
    }

    public void SetOffsetYValue(float value)
    {
        m_offsetY = value;
    }

    public float GetOffsetYValue()
    {
        return m_offsetY;
    }


    /// <summary>
    /// 设置镜头垂直夹角
    /// </summary>
    public void SetMouseY(float value)
    {
        MouseY = value;
    }

    public float GetMouseY()
    {
        return MouseY;
    }

    public void SetDis(float min, float max, float defaultDis)
    {
        MinDistance = min;
        MaxDistance = max;
        // Limits are set first so the new distance is clamped against them.
        Distance = defaultDis;
    }

    /// <summary>
    /// 记录保存
    /// </summary>
    private void RecardCamState()
    {
    }

    private void ResetCamState()
    {
        ClientData.ClientRoom.cam_X = 540;
        ClientData.ClientRoom.cam_Y = -3;
        ClientData.ClientRoom.cam_Z = -7;
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("RecardCamState", RecardCamState);
        Messenger.RemoveListener("ResetCamState", ResetCamState);
        Messenger<bool>.RemoveListener("ChangeFollowTargetBone", FollowTargetBone);
        Messenger<bool>.RemoveListener("OnChangeUIDisplayState", OnChangeUIDisplayState);
        Messenger<bool, GameObject, float>.RemoveListener("ChangeRoomCameraState", OnChangeCameraState);
        Messenger<bool, Transform>.RemoveListener("ChangeSkyWheelView", ChangeSkyWheelView);
        if (MainCamera)
        {
            // Restores the pose and field of view recorded in Awake, if the camera still exists.
            MainCamera.transform.position = m_originalPos;
            MainCamera.transform.eulerAngles = m_originalAngle;
            MainCamera.fieldOfView = m_originalView;
        }

        // If the UI is still hidden when this component is destroyed, it is shown again.
        if (!m_isDiplayUI)
        {
            Messenger<bool>.Broadcast("OnChangeUIDisplayState", true);
        }
    }

    private void OnChangeUIDisplayState(bool isDisplay)
    {
        m_isDiplayUI = isDisplay;
    }
}
