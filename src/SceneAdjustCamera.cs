/*
 * Keeps a scene camera from cropping sideways on screens narrower than a reference aspect (800x480
 * by default). Start records the camera's initial field of view and orthographic size as
 * baselines. Every frame, the 3D mode's field of view or the 2D mode's orthographic size is
 * recomputed from those baselines, scaled up when the screen is relatively taller.
 */
using UnityEngine;
//根据场景摄像机设置，摄像机投影模式，color Rect，FOV或者轴向fov和Rect的屏幕长宽比

public class SceneAdjustCamera : MonoBehaviour
{
    enum ViewType
    {
        _2D,
        _3D
    }
    [SerializeField]
    float m_AspectWidth = 800;
    [SerializeField]
    float m_AspectHeight = 480;
    [SerializeField]
    ViewType m_CameraMode = ViewType._3D;
    Camera m_Camera;
    float m_fOrthFov = 0;
    float m_fOrthSize = 0;
    // Use this for initialization
    void Start()
    {
        m_Camera = gameObject.GetComponent<Camera>();
        m_fOrthSize = m_Camera.orthographicSize;
        m_fOrthFov = m_Camera.fieldOfView;
        AdjustOrthographicSize();
    }

    void AdjustOrthographicSize()
    {
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        float widthRatio = screenWidth / m_AspectWidth;//当前屏幕和定义屏幕的宽度比
        float heightRatio = screenHeight / m_AspectHeight;//当前屏幕和定义屏幕的高度比

        // On a 1080x1920 screen, widthRatio is 1.35 and heightRatio is 4.0, so the baseline is
        // multiplied by about 2.96. Screens at least as wide as the reference keep the baseline
        // unchanged.
        if (widthRatio < heightRatio)
        {
            if (m_CameraMode == ViewType._3D)
                m_Camera.fieldOfView = m_fOrthFov * (heightRatio / widthRatio);
            else
                m_Camera.orthographicSize = m_fOrthSize * (heightRatio / widthRatio);
        }
        else
        {
            if (m_CameraMode == ViewType._3D)
                m_Camera.fieldOfView = m_fOrthFov;
            else
                m_Camera.orthographicSize = m_fOrthSize;
        }
    }

    void Update()
    {
        AdjustOrthographicSize();
    }
}
