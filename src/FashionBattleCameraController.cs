/*
 * Keeps the main scene camera orbiting a target object each LateUpdate. It smooths the yaw and
 * pitch toward MouseX and MouseY, and places the camera Distance away along the rotated back
 * vector. A raycast pulls the camera in front of anything in between. Messenger events switch the
 * target, restore the default view and record whether the UI is shown. Awake stores the camera's
 * original position, angles and field of view, and OnDestroy puts them back. The distance and
 * angle limits are static, so every instance shares them.
 */
using UnityEngine;
using UnityEngine.AI;
using Common.Messenger;
using NewPlayer;
using static Common.AppInterface;
using ClientData;

public class FashionBattleCameraController : MonoBehaviour
{

    /// <summary>
    /// Multiplied by Time.deltaTime to give the SmoothDamp smooth time; at 60 fps, 3 gives 0.05 s.
    /// </summary>
    public static float MouseSmoothingFactor = 3;
    /// <summary>
    /// The limits are static: SetDefaltDis and SetDis overwrite them, and DefaultCamera restores 16
    /// and 1.
    /// </summary>
    public static float MaxDistance = 16f;
    public static float MinDistance = 1f;
    public static float DefaultDistance = 6;
    /// <summary>
    /// Pitch limits in degrees, applied by the MouseY setter through ClampAngle.
    /// </summary>
    public static float MinAngleY = -30;
    public static float MaxAngleY = 60;
    public static float ScaleSpeed = 10f;//缩放速度
    public static float DragSpeed = 0.3f;//滑动速度
    private static Camera s_camera;
    [SerializeField]
    private GameObject m_targetGo;
    [SerializeField]
    private float m_distance;
    [SerializeField]
    private float m_offsetY;

    [SerializeField]
    private float m_mouseX;
    [SerializeField]
    private float m_mouseY;
    private float m_mouseXSmooth;
    private float m_mouseYSmooth;
    public static bool CanUsed = true;
    /// <summary>
    /// When true, a blocked position closer than MinDistance keeps the camera's previous X and Z
    /// and takes only the new height.
    /// </summary>
    public static bool CanUseMinDistanceCtrl = false;
    /// <summary>
    /// Captured in Awake before the field of view changes, and restored in OnDestroy.
    /// </summary>
    private Vector3 m_originalPos;
    private Vector3 m_originalAngle;
    private float m_originalView;
    /// <summary>
    /// The target that ChangeRoomCameraState returns to when it closes.
    /// </summary>
    private GameObject m_originTarget;

    private Vector2? m_oldTouch0;
    private Vector2? m_oldTouch1;
    private bool m_toAdjustDistance;
    /// <summary>
    /// The fraction of Distance the camera actually sits at; a ray hit lowers it and it eases back
    /// to 1 once the way is clear.
    /// </summary>
    private float coverDistance = 1;
    /// <summary>
    /// Layer mask passed to the occlusion raycast.
    /// </summary>
    private int mask = 3145729;
    /// <summary>
    /// Looks up "DanceRoot/Main Camera" only while the cache is null or destroyed; returns null if
    /// the object is not found.
    /// </summary>
    public static Camera MainCamera
    {
        get
        {
            if (!s_camera)
            {
                GameObject goCamera = GameObject.Find("DanceRoot/Main Camera");
                if (goCamera)
                {
                    s_camera = goCamera.GetComponent<Camera>();
                }
            }
            return s_camera;
        }
    }

    static GameObject m_DanceRoot;
    /// <summary>
    /// Cached lookup of the "DanceRoot" object, searched again while the cache is null or
    /// destroyed.
    /// </summary>
    public static GameObject DanceRoot
    {
        get
        {
            if (!m_DanceRoot)
            {
                GameObject showModelCamera = GameObject.Find("DanceRoot");
                if (showModelCamera)
                {
                    m_DanceRoot = showModelCamera;
                }
            }
            return m_DanceRoot;
        }
    }
    /// <summary>
    /// The setter clamps to the current limits: with 1 and 16, 20 becomes 16 and 0.5 becomes 1.
    /// Changing the limits later does not re-clamp the stored value.
    /// </summary>
    public float Distance
    {
        get { return m_distance; }
        set { m_distance = Mathf.Clamp(value, MinDistance, MaxDistance); }
    }
    float MouseX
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
    /// Steps the angle by 360 until it lies in [-360, 360], then clamps it. For example, 400
    /// becomes 40 and stays 40, and -380 becomes -20. An angle already in range is not wrapped, so
    /// 350 clamps to 60, not -10.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        while (angle < -360 || angle > 360)
        {
            if (angle < -360)
            {
                angle += 360;
            }
            if (angle > 360)
            {
                angle -= 360;
            }
        }
        return Mathf.Clamp(angle, min, max);
    }
    /// <summary>
    /// Runs after every Update, so the camera follows wherever the target moved this frame.
    /// </summary>
    private void LateUpdate()
    {
        if (CanUsed && m_targetGo)
        {
            ResetCamera();
        }
        else
        {
            if (skyWheelView)
            {
                SkyWheelResetCamera();
            }
        }
    }

    /// <summary>
    /// Pins the camera to skyWheelCaPos. It adds only this frame's change in the smoothed yaw (dx)
    /// and pitch (dy) to the current local rotation, not the absolute angles.
    /// </summary>
    void SkyWheelResetCamera()
    {
        MainCamera.transform.position = skyWheelCaPos.position;
        float xVelocity = 0f;
        float yVelocity = 0f;
        float mouseXSmooth = Mathf.SmoothDamp(m_mouseXSmooth, MouseX, ref xVelocity, MouseSmoothingFactor * Time.deltaTime);
        float mouseYSmooth = Mathf.SmoothDamp(m_mouseYSmooth, MouseY, ref yVelocity, MouseSmoothingFactor * Time.deltaTime);
        float dx = mouseXSmooth - m_mouseXSmooth;
        float dy = mouseYSmooth - m_mouseYSmooth;
        m_mouseXSmooth = mouseXSmooth;
        m_mouseYSmooth = mouseYSmooth;
        Vector3 euler = MainCamera.transform.localRotation.eulerAngles;
        euler.x += dy;
        euler.y += dx;
        MainCamera.transform.localRotation = Quaternion.Euler(euler);
    }

    void ResetCamera()
    {
        // The velocities start at zero on every call, so SmoothDamp carries no momentum between
        // frames.
        float xVelocity = 0f;
        float yVelocity = 0f;
        m_mouseXSmooth = Mathf.SmoothDamp(m_mouseXSmooth, MouseX, ref xVelocity, MouseSmoothingFactor * Time.deltaTime);
        m_mouseYSmooth = Mathf.SmoothDamp(m_mouseYSmooth, MouseY, ref yVelocity, MouseSmoothingFactor * Time.deltaTime);
        Quaternion rotation = Quaternion.Euler(m_mouseYSmooth, m_mouseXSmooth, 0);
        // With MouseX 180, MouseY 0 and Distance 6, the rotated offset is (0, 0, 6), which puts
        // the camera on the target's +Z side.
        Vector3 dir = new Vector3(0, 0, -Distance);
        dir = rotation * dir;
        Vector3 lookat = m_targetGo.transform.position + new Vector3(0, m_offsetY);
        RaycastHit hit;
        Vector3 pos;
        // The ray is cast from the look point toward the camera and is Distance long. Because dir
        // has length Distance, stepping back 0.05 × dir moves the hit point 5% of Distance toward
        // the target, which is 0.3 units at 6.
        if (Physics.Raycast(new Ray(lookat, dir), out hit, Distance, mask))
        {
            pos = hit.point - dir * 0.05f;
            if (CanUseMinDistanceCtrl)
            {
                if ((pos - lookat).magnitude <= MinDistance)
                {
                    pos = MainCamera.transform.position + new Vector3(0, pos.y - MainCamera.transform.position.y, 0);
                }
            }

            // For Distance 6 and a camera placed 3 units out, this is 0.5.
            coverDistance = Vector3.Distance(pos, lookat) / Distance;
        }
        else
        {
            // Eases back toward full distance; 0.5 with a deltaTime of 0.02 becomes 0.51.
            coverDistance = Mathf.Lerp(coverDistance, 1, Time.deltaTime);
            if (coverDistance > 1) coverDistance = 1;
            pos = lookat + dir * coverDistance;
        }
        MainCamera.transform.position = pos;
        MainCamera.transform.LookAt(lookat);
    }


    /// <summary>
    /// Compares the squared spread of the two point pairs on x and y only, ignoring z. It returns
    /// true when the new pair is further apart.
    /// </summary>
    bool IsEnlarge(Vector3 oldP1, Vector3 oldP2, Vector3 newP1, Vector3 newP2)
    {
        float oldDis = (oldP1.x - oldP2.x) * (oldP1.x - oldP2.x) + (oldP1.y - oldP2.y) * (oldP1.y - oldP2.y);
        float minntaDis = (newP1.x - newP2.x) * (newP1.x - newP2.x) + (newP1.y - newP2.y) * (newP1.y - newP2.y);
        return oldDis < minntaDis;
    }


    /// <summary>
    /// Handler for "ChangeRoomCameraState". Opening with a target sets the target and a clamped
    /// distance and leaves m_offsetY as it is. Anything else returns to the original target and the
    /// default view.
    /// </summary>
    void OnChangeCameraState(bool isOpen, GameObject target, float showDistance)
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

    void DefaultCamera()
    {
        // The limits go back to 1 and 16 before Distance is assigned, so the default distance is
        // clamped against the default limits; yaw 180 and pitch 10 are the default view.
        MaxDistance = 16f;
        MinDistance = 1f;
        Distance = DefaultDistance;
        MouseX = 180;
        MouseY = 10;
        // Recomputed for the current target; if that target is null, the offset is left unchanged.
        RefreshOffset();
    }
    /// <summary>
    /// Changes the limits only; they apply the next time Distance is assigned.
    /// </summary>
    public static void SetDefaltDis(float _min, float _max)
    {
        MinDistance = _min;
        MaxDistance = _max;
    }
    /// <summary>
    /// Uses 55% of the NavMeshAgent height, so a height of 2 gives 1.1, the same as the fallback.
    /// </summary>
    void RefreshOffset()
    {
        if (m_targetGo == null)
        {
            return;
        }
        NavMeshAgent navMeshAgent = m_targetGo.GetComponent<NavMeshAgent>();
        if (navMeshAgent)
        {
            m_offsetY = navMeshAgent.height * 0.55f;
        }
        else
        {
            m_offsetY = 1.1f;
        }
    }

    /// <summary>
    /// Expects "DanceRoot/Main Camera" to be found, because it reads the camera at once. The
    /// listeners added here are removed in OnDestroy.
    /// </summary>
    void Awake()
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

        MainCamera.fieldOfView = 30f;

        if (RoomModule.RoomPlayer != null && RoomModule.RoomPlayer.player != null)
        {
            m_targetGo = RoomModule.RoomPlayer.player.gameObject;
            m_originTarget = m_targetGo;
        }
        // ANDing with int.MaxValue clears bit 31, so layer 31 is no longer rendered.
        MainCamera.cullingMask = MainCamera.cullingMask & int.MaxValue;
        // Runs after the player is assigned, so the default offset is computed from the player's
        // agent height.
        DefaultCamera();
    }

    /// <summary>
    /// Switches between the player's Bip001 object and its root object.
    /// </summary>
    void FollowTargetBone(bool isFollow)
    {
        Player p = RoomModule.RoomPlayer.player;
        m_targetGo = isFollow ? p.Bip001.gameObject : p.gameObject;
    }


    void ChangeSkyWheelView(bool isIn, Transform caPos)
    {
    }

    /// <summary>
    /// The checks run in order. While adjusting distance or in editor mode the click is ignored.
    /// While the UI is hidden, the first click only shows the UI again. Otherwise a ray from the
    /// mouse position is broadcast as "RoomOnClickRay".
    /// </summary>
    void OnClick()
    {

        if (m_toAdjustDistance)
        {
            return;
        }
        if (m_IsEditor)
        {
            return;
        }
        if (!m_isDiplayUI)
        {
            Messenger<bool>.Broadcast("OnChangeUIDisplayState", true);
            return;
        }
        Vector3 pos = Input.mousePosition;
        Ray ray = MainCamera.ScreenPointToRay(pos);
        Messenger<Ray>.Broadcast("RoomOnClickRay", ray);
    }

    /// <summary>
    /// Broadcasts the given ray without the editor and UI checks that OnClick makes.
    /// </summary>
    public void AutoRay(Ray ray)
    {
        Messenger<Ray>.Broadcast("RoomOnClickRay", ray);
    }

    public void SetEditor(bool isEditor)
    {
        m_IsEditor = isEditor;
    }
    public void SetOffsetY(float value)
    {
        m_offsetY = value;
    }

    /// <summary>
    /// true fixes the look height at 3; false recomputes it from the target.
    /// </summary>
    public void SetOffsetY(bool value)
    {
        if (value)
        {
            m_offsetY = 3;
        }
        else
        {
            RefreshOffset();
        }
    }
    public void SetMouse(float x, float y)
    {
        MouseX = x;
        MouseY = y;
    }

    public void SetMouseX(float value)
    {
        MouseX = value;
    }
    public float GetMouseX()
    {
        return m_mouseX;
    }
    public void SetMouseY(float value)
    {
        MouseY = value;
    }
    public float GetMouseY()
    {
        return MouseY;
    }
    /// <summary>
    /// The limits are set before Distance, so the default is clamped against the new ones;
    /// SetDis(2, 10, 12) leaves Distance at 10.
    /// </summary>
    public void SetDis(float min, float max, float defaultDis)
    {
        MinDistance = min;
        MaxDistance = max;
        Distance = defaultDis;
    }
    void RecardCamState()
    {

    }

    /// <summary>
    /// Writes fixed values into ClientRoom.cam_X, cam_Y and cam_Z; the camera itself is not moved
    /// here.
    /// </summary>
    void ResetCamState()
    {
        ClientRoom.cam_X = 540;
        ClientRoom.cam_Y = -3;
        ClientRoom.cam_Z = -7f;
    }
    /// <summary>
    /// Besides restoring the original camera pose and field of view, it shows the UI again if it
    /// was hidden when this controller was destroyed.
    /// </summary>
    void OnDestroy()
    {
        Common.Messenger.Messenger.RemoveListener("RecardCamState", RecardCamState);
        Common.Messenger.Messenger.RemoveListener("ResetCamState", ResetCamState);

        Messenger<bool>.RemoveListener("ChangeFollowTargetBone", FollowTargetBone);
        Messenger<bool>.RemoveListener("OnChangeUIDisplayState", OnChangeUIDisplayState);
        Messenger<bool, GameObject, float>.RemoveListener("ChangeRoomCameraState", OnChangeCameraState);


        Messenger<bool, Transform>.RemoveListener("ChangeSkyWheelView", ChangeSkyWheelView);
        if (MainCamera)
        {
            MainCamera.transform.position = m_originalPos;
            MainCamera.transform.eulerAngles = m_originalAngle;
            MainCamera.fieldOfView = m_originalView;
        }
        if (!m_isDiplayUI)
        {
            Messenger<bool>.Broadcast("OnChangeUIDisplayState", true);
        }
    }
    /// <summary>
    /// Holds the latest "OnChangeUIDisplayState" value and starts as true.
    /// </summary>
    private bool m_isDiplayUI = true;

    void OnChangeUIDisplayState(bool isDisplay)
    {
        m_isDiplayUI = isDisplay;
    }

    private bool m_IsEditor;

    /// <summary>
    /// LateUpdate checks this only when the normal follow is off.
    /// </summary>
    private bool skyWheelView;
    private Transform skyWheelCaPos;

}
