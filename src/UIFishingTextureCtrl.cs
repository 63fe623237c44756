/*
 * Shows a UIFishing camera's render texture in a UITexture and lets pinch, scroll and drag zoom
 * the camera, raise it and spin the fishing model. Setting TargetFishing runs Init, which resets
 * the model rotation and derives 0–1 zoom and height ratios from fixed reference points. The NGUI
 * input handlers adjust those ratios. RePosition clamps the ratios, interpolates the camera's
 * local position and applies any pending rotation. There is no rotation switch, so horizontal
 * drags always turn the model.
 */
using UnityEngine;
using NewPlayer;

[RequireComponent(typeof(UITexture))]
public class UIFishingTextureCtrl : MonoBehaviour
{
    public UITexture ui_Tx;

    public bool m_CanScale = true;
    public bool m_CanMove = true;        //是否能上下移动

    private float m_xDistance;       //X轴移动比例
    private float m_yDistance;       //Y轴移动比例

    private float m_Vertical = 600f;        //用于规范缩放数字的参数
    private float m_Rotation;                //旋转量
    private float m_DragLimit = 0.5f;       //防止在旋转方向，拉动上下而产生镜头闪烁 旋转量

    private float m_MultiTouchDistance;        //多指触屏距离

    //近远分割距离
    private Vector3 m_Near = new Vector3(0, 0.45f, 4);
    /// <summary>
    /// With these points, zoom runs from z 4 to z 10, and at closest zoom the height spans y 0.4 to
    /// 1.5.
    /// </summary>
    private Vector3 m_Far = new Vector3(0, 1.2f, 10);

    //高度分割距离
    private Vector3 m_Top = new Vector3(0, 1.5f, 4);
    private Vector3 m_Bottom = new Vector3(0, 0.4f, 4);


    private UIFishing targetFishing;

    public UIFishing TargetFishing
    {
        get { return targetFishing; }
        set
        {
            targetFishing = value;
            Init();
        }
    }

    private Camera m_Ca;

    public void Init()
    {
        if (targetFishing != null)
        {
            m_Ca = targetFishing.fishingCamer.GetComponent<Camera>();
            targetFishing.FishingModelTrans.localRotation = Quaternion.identity;
            m_xDistance = Vector3.Distance(m_Near, m_Ca.transform.localPosition) / Vector3.Distance(m_Near, m_Far);
            // With the defaults this gives 0.05 / 1.1, about 0.045, regardless of the camera's
            // current height.
            m_yDistance = Vector3.Distance(m_Bottom, m_Near) / Vector3.Distance(m_Bottom, m_Top);

            ui_Tx.enabled = true;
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
    
    private void OnPress(bool bPress)
    {
        if (targetFishing != null && bPress)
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
        if (targetFishing != null)
        {
            if (Input.touchCount > 1)  //如果是多指触屏 缩放大小
            {
                if (m_CanScale)
                {
                    touches = Input.touches;
                    float len1 = Vector2.Distance(touches[0].position, touches[1].position);
                    // Pinch: a growing finger spread lowers the zoom ratio; a spread growing by 60
                    // pixels subtracts 0.1.
                    m_xDistance += (m_MultiTouchDistance - len1) / m_Vertical;
                    m_MultiTouchDistance = len1;
                }
            }
            else //左右移动，旋转模型
            {
                if ((Mathf.Abs(delta.x)) > (Mathf.Abs(delta.y)))   //保留水平方向
                {
                    m_Rotation = delta.x * m_DragLimit;
                }
                else //保留竖直方向 上下移动
                {
                    if (m_CanMove)
                    {
                        float updownDistance = delta.y;
                        // Dragging up lowers the height ratio by the pixel delta divided by 600.
                        m_yDistance -= updownDistance / m_Vertical;
                    }
                    else
                        m_yDistance = 0;

                }
            }

            RePosition();
            // The rotation is cleared after RePosition, so each horizontal drag applies once and
            // later scrolls or drags do not repeat it.
            m_Rotation = 0;
        }
    }

    private void OnScroll(float delta)
    {
        if (targetFishing == null)
            return;
        if (m_CanScale)  //缩放
        {
            // Scrolling uses a fixed factor of 10, so a delta of 0.1 adds about 0.0017 to the zoom
            // ratio.
            m_xDistance += (float)(10 * delta) / m_Vertical;
            m_MultiTouchDistance = 10; //有松开动作则 将多点触屏距离和旋转角度归0
        }

        m_Rotation = 0;
        RePosition();
    }

    /// <summary>
    /// 设置镜头位置
    /// </summary>
    private void RePosition()
    {
        // Both ratios are clamped to 0–1. The bottom and top are slid toward m_Far by the zoom
        // ratio, and the camera is placed between them by the height ratio.
        m_xDistance = Mathf.Clamp(m_xDistance, 0, 1);
        m_yDistance = Mathf.Clamp(m_yDistance, 0, 1);

        Vector3 newTop = Vector3.Lerp(m_Top, m_Far, m_xDistance);
        Vector3 newmBottom = Vector3.Lerp(m_Bottom, m_Far, m_xDistance);

        if (m_CanMove)
            m_Ca.transform.localPosition = Vector3.Lerp(newmBottom, newTop, m_yDistance);

        // The rotation is incremental and relative to the model's current angle.
        targetFishing.FishingModelTrans.Rotate(Vector3.up, -m_Rotation);
    }
}
