/*
 * Presents a UIModel through a camera configured from this component's serialized settings and
 * shows its render texture in a UITexture, with pinch, scroll and drag to zoom, raise the camera
 * and rotate the model. Assigning TargetModel runs Init, which passes every camera setting to the
 * model and then sizes the texture to the configured width and height. The input handlers adjust
 * 0–1 zoom and height ratios, which RePosition clamps and turns into a camera position. This
 * component also ends the model's lifetime, because destroying it destroys the target model.
 */
using UnityEngine;
using NewPlayer;

[RequireComponent(typeof(UITexture))]
public class UIModelTextureCtrl : MonoBehaviour
{
    public UITexture ui_Tx;

    [SerializeField]
    private bool m_CanScale = true;
    [SerializeField]
    private bool m_CanMove = true;        //是否能上下移动
    [SerializeField]
    private bool m_CanRot = true;

    private float m_xDistance;       //X轴移动比例
    private float m_yDistance;       //Y轴移动比例

    private float m_Vertical = 600f;        //用于规范缩放数字的参数
    private float m_Rotation;                //旋转量
    private float m_DragLimit = 0.5f;       //防止在旋转方向，拉动上下而产生镜头闪烁 旋转量

    private float m_MultiTouchDistance;        //多指触屏距离

    //--------------摄像机参数----------------
    [Space(10)]
    [SerializeField]
    private Color m_CameraBgColor = Color.clear;
    [SerializeField]
    private LayerMask m_CameraLayer = 1 << (int)Common.CameraLayer.Character | 1 << (int)Common.CameraLayer.UIModel | 1 << (int)Common.CameraLayer.Default;
    [SerializeField]
    private CameraClearFlags m_CamerFlags = CameraClearFlags.SolidColor;
    [SerializeField]
    private float m_CameraDepth = -2;
    [SerializeField]
    private float m_CameraNear = 1;
    [SerializeField]
    private float m_CameraFar = 14;
    [SerializeField]
    private float m_CameraFieldOfView = 50;
    /// <summary>
    /// The width and height go to the model's camera setup and also become ui_Tx's size in Init.
    /// </summary>
    [SerializeField]
    private int m_CameraWidth = 1080;
    [SerializeField]
    private int m_CameraHeight = 720;
    [SerializeField]
    private Vector3 m_CameraPos = new Vector3(0, 0, -10);
    [SerializeField]
    private Vector3 m_CameraRot = Vector3.zero;

    //近远分割距离
    [SerializeField]
    private Vector3 m_Near = new Vector3(0, 0.45f, 4);
    [SerializeField]
    private Vector3 m_Far = new Vector3(0, 1.2f, 10);

    //高度分割距离
    [SerializeField]
    private Vector3 m_Top = new Vector3(0, 1.5f, 4);
    [SerializeField]
    private Vector3 m_Bottom = new Vector3(0, 0.4f, 4);

    private UIModel targetModel;

    public UIModel TargetModel
    {
        get { return targetModel; }
        set
        {
            targetModel = value;
            Init();
        }
    }

    private Camera m_Ca;

    public void Init()
    {
        if (targetModel != null)
        {
            // The camera settings are applied before the camera, its position and its target
            // texture are read below.
            targetModel.SetCameraSetting(m_CameraLayer, m_CameraDepth, m_CameraNear, m_CameraFar, m_CameraFieldOfView, m_CameraWidth, m_CameraHeight, m_CameraPos, m_CameraRot, m_CameraBgColor, m_CamerFlags);

            m_Ca = targetModel.uiPlayerCa;

            m_xDistance = Vector3.Distance(m_Near, m_Ca.transform.localPosition) / Vector3.Distance(m_Near, m_Far);
            // With the defaults, the starting height ratio is 0.05 / 1.1, about 0.045.
            m_yDistance = Vector3.Distance(m_Bottom, m_Near) / Vector3.Distance(m_Bottom, m_Top);

            ui_Tx.enabled = true;
            ui_Tx.width = m_CameraWidth;
            ui_Tx.height = m_CameraHeight;
            ui_Tx.mainTexture = m_Ca.targetTexture;
        }
        else
        {
            m_Ca = null;
            m_xDistance = 0;
            m_yDistance = 0;
            ui_Tx.enabled = false;
            ui_Tx.mainTexture = null;
        }
        m_Rotation = 0;
        m_MultiTouchDistance = 0;
    }

    public void SetScale(float scale)
    {
        // The two-argument Vector3 sets the z scale to 0; only x and y take the value.
        transform.localScale = new Vector3(scale, scale);
    }

    public void SetCanRot(bool value)
    {
        // Can be changed at runtime; OnDrag reads it on every horizontal drag.
        m_CanRot = value;
    }

    private void OnPress(bool bPress)
    {
        if (targetModel != null && bPress)
        {
            if (Input.touchCount > 1)   //如果是多指触屏
            {
                touches = Input.touches;  //判断任意两个手指
                m_MultiTouchDistance = Vector2.Distance(touches[0].position, touches[1].position);
            }
        }
    }

    private Touch[] touches;

    private void OnDrag(Vector2 delta)
    {
        if (targetModel != null)
        {
            // Cleared first so that a pinch or vertical drag does not apply the previous rotation
            // again.
            m_Rotation = 0;
            if (Input.touchCount > 1)  //如果是多指触屏 缩放大小
            {
                if (m_CanScale)
                {
                    touches = Input.touches;
                    float len1 = Vector2.Distance(touches[0].position, touches[1].position);
                    // A finger spread growing by 60 pixels lowers the zoom ratio by 0.1, moving
                    // toward m_Near.
                    m_xDistance += (m_MultiTouchDistance - len1) / m_Vertical;
                    m_MultiTouchDistance = len1;
                }
            }
            else //左右移动，旋转模型
            {
                // With rotation off, horizontal drags fall into the vertical branch and move the
                // height by delta.y instead of being ignored.
                if (m_CanRot && (Mathf.Abs(delta.x)) > (Mathf.Abs(delta.y)))   //保留水平方向
                {
                    m_Rotation = delta.x * m_DragLimit;
                }
                else //保留竖直方向 上下移动
                {
                    if (m_CanMove)
                    {
                        float updownDistance = delta.y;

                        m_yDistance -= updownDistance / m_Vertical;
                    }
                    else
                        m_yDistance = 0;

                }
            }

            RePosition();
        }
    }

    private void OnScroll(float delta)
    {
        if (targetModel == null)
            return;

        if (m_CanScale)  //缩放
        {
            // Fixed factor of 10: a scroll delta of 0.1 adds about 0.0017 to the zoom ratio.
            m_xDistance += (float)(10 * delta) / m_Vertical;
            m_MultiTouchDistance = 10; //有松开动作则 将多点触屏距离和旋转角度归0
        }

        m_Rotation = 0;
        RePosition();
    }

    //设置镜头位置
    private void RePosition()
    {
        // Both ratios are clamped, then the camera is placed between the zoom-adjusted bottom and
        // top points.
        m_xDistance = Mathf.Clamp(m_xDistance, 0, 1);
        m_yDistance = Mathf.Clamp(m_yDistance, 0, 1);

        Vector3 newTop = Vector3.Lerp(m_Top, m_Far, m_xDistance);
        Vector3 newmBottom = Vector3.Lerp(m_Bottom, m_Far, m_xDistance);

        if (m_CanMove)
            m_Ca.transform.localPosition = Vector3.Lerp(newmBottom, newTop, m_yDistance);

        targetModel.ModelTrans.Rotate(Vector3.up, -m_Rotation);
    }

    void OnDestroy()
    {
        if (targetModel != null)
        {
            // The target model is destroyed together with this component, so it should not be
            // handed to another owner.
            targetModel.Destroy();
        }
    }
}
