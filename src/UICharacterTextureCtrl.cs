/*
 * Shows a UIPlayer's camera render texture in an NGUI UITexture and turns pinch, scroll and drag
 * input into camera moves and model rotation. Assigning TargetPlayer runs Init, which takes the
 * player's camera, resets the model rotation and derives two 0–1 ratios: m_xDistance for
 * near-to-far zoom and m_yDistance for bottom-to-top height. NGUI's OnPress, OnDrag and OnScroll
 * messages change these ratios or a rotation amount, and RePosition clamps the ratios and places
 * the camera. A messenger listener, added in Awake and removed in OnDestroy, recomputes the ratios
 * through ResetData when the target player's field of view changes.
 */
using UnityEngine;
using Common.Messenger;
using NewPlayer;

[RequireComponent(typeof(UITexture))]
public class UICharacterTextureCtrl : MonoBehaviour
{
    public UITexture ui_Tx;

    public bool m_CanScale = true;
    public bool m_CanMove = true;        //是否能上下移动
    public bool m_CanRotate = true;      //是否能旋转贴图

    public int speed = 200;

    private float m_xDistance;       //X轴移动比例
    private float m_yDistance;       //Y轴移动比例

    /// <summary>
    /// Divisor that turns pixel deltas into ratio changes: a 60-pixel drag shifts a ratio by 0.1.
    /// </summary>
    private float m_Vertical = 600f;        //用于规范缩放数字的参数
    private float m_Rotation;                //旋转量
    /// <summary>
    /// Scales horizontal drag pixels into degrees of model rotation: a 20-pixel drag turns the
    /// model 10 degrees.
    /// </summary>
    private float m_DragLimit = 0.5f;       //防止在旋转方向，拉动上下而产生镜头闪烁 旋转量

    private float m_MultiTouchDistance;        //多指触屏距离

    //近远分割距离
    private Vector3 m_Near = new Vector3(0, 0.45f, 4);
    private Vector3 m_Far = new Vector3(0, 1.825f, 15);

    //高度分割距离
    private Vector3 m_Top = new Vector3(0, 2f, 4);
    private Vector3 m_Bottom = new Vector3(0, 0f, 4);

    private UIPlayer targetPlayer;

    public UIPlayer TargetPlayer
    {
        get { return targetPlayer; }
        set
        {
            targetPlayer = value;
            Init();
        }
    }

    public Camera m_Ca;

    public void Init()
    {
        if (targetPlayer != null)
        {
            m_Ca = targetPlayer.playerCamer.GetComponent<Camera>();
            targetPlayer.PlayerModelTrans.localRotation = Quaternion.identity;
            m_xDistance = Vector3.Distance(m_Near, m_Ca.transform.localPosition) / Vector3.Distance(m_Near, m_Far);
            // The height ratio comes only from fixed points and not from the camera. With the
            // defaults it is 0.45 / 2 = 0.225.
            m_yDistance = Vector3.Distance(m_Bottom, m_Near) / Vector3.Distance(m_Bottom, m_Top);

            // The texture is optional here; without it, only the ratios are reset.
            if (ui_Tx != null)
            {
                ui_Tx.enabled = true;
                ui_Tx.mainTexture = m_Ca.targetTexture;
            }
        }
        else
        {
            m_Ca = null;
            m_xDistance = 0;
            m_yDistance = 0;
            if (ui_Tx != null)
            {
                ui_Tx.enabled = false;
                ui_Tx.mainTexture = null;
            }
        }
        m_Rotation = 0;
        m_MultiTouchDistance = 0;
    }

    /// <summary>
    /// 刷新镜头比例大小
    /// </summary>
    public void ResetData()
    {
        // Nothing is done until Init has found a camera.
        if (m_Ca != null)
        {
            m_Far = new Vector3(0, 1.825f, 15f);
            // Zoom is measured along z only. For example, a camera at z 9.5 gives |4 - 9.5| / |4 -
            // 15| = 0.5.
            m_xDistance = System.Math.Abs(m_Near.z - m_Ca.transform.localPosition.z) / System.Math.Abs(m_Near.z - m_Far.z);
            m_xDistance = Mathf.Clamp(m_xDistance, 0, 1);
            // At full zoom-out, top and bottom both collapse onto m_Far, so their distance would
            // be zero. The height ratio is set to 1 directly instead of being divided by that
            // distance.
            if (m_xDistance == 1)
            {
                m_yDistance = 1f;
                return;
            }

            Vector3 newTop = Vector3.Lerp(m_Top, m_Far, m_xDistance);
            Vector3 newmBottom = Vector3.Lerp(m_Bottom, m_Far, m_xDistance);
            m_yDistance = Vector3.Distance(newmBottom, m_Ca.transform.localPosition) / Vector3.Distance(newmBottom, newTop);
        }
    }

    private void OnPress(bool bPress)
    {
        if (targetPlayer != null && bPress)
        {
            if (Input.touchCount > 1)   //如果是多指触屏
            {
                touches = Input.touches;  //判断任意两个手指
                // Records the starting finger spread so that the first pinch drag measures its
                // change from this value.
                m_MultiTouchDistance = Vector2.Distance(touches[0].position, touches[1].position);
            }
        }
    }

    private Touch[] touches;

    private void OnDrag(Vector2 delta)
    {
        if (targetPlayer != null)
        {
            // Cleared at the start so that a pinch or vertical drag does not apply the previous
            // rotation again.
            m_Rotation = 0;
            if (Input.touchCount > 1)  //如果是多指触屏 缩放大小
            {
                if (m_CanScale)
                {
                    touches = Input.touches;
                    float len1 = Vector2.Distance(touches[0].position, touches[1].position);
                    // Fingers moving apart lower the ratio and zoom toward m_Near. For example, a
                    // spread growing from 300 to 360 pixels subtracts 0.1.
                    m_xDistance += (m_MultiTouchDistance - len1) / m_Vertical;
                    m_MultiTouchDistance = len1;
                }
            }
            else //左右移动，旋转模型
            {
                if ((Mathf.Abs(delta.x)) > (Mathf.Abs(delta.y)))   //保留水平方向
                {
                    if (!m_CanRotate)
                        return;
                    m_Rotation = delta.x * m_DragLimit;
                }
                else //保留竖直方向 上下移动
                {
                    if (m_CanMove)
                    {
                        float updownDistance = delta.y;

                        // Dragging up lowers the height ratio.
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
        if (targetPlayer == null)
            return;
        if (m_CanScale)  //缩放
        {
            // With speed 200 and a scroll delta of 0.1, this adds about 0.033; a positive scroll
            // zooms out toward m_Far.
            m_xDistance += (float)(speed * delta) / m_Vertical;
            m_MultiTouchDistance = 10; //有松开动作则 将多点触屏距离和旋转角度归0
        }

        m_Rotation = 0;
        RePosition();
    }

    //设置镜头位置
    private void RePosition()
    {
        // Clamping keeps both ratios in 0–1 no matter how many deltas pile up between calls.
        m_xDistance = Mathf.Clamp(m_xDistance, 0, 1);
        m_yDistance = Mathf.Clamp(m_yDistance, 0, 1);

        Vector3 newTop = Vector3.Lerp(m_Top, m_Far, m_xDistance);
        Vector3 newmBottom = Vector3.Lerp(m_Bottom, m_Far, m_xDistance);

        if (m_CanMove)
            m_Ca.transform.localPosition = Vector3.Lerp(newmBottom, newTop, m_yDistance);

        // Rotate is relative to the current orientation, so each drag event adds to the model's
        // angle.
        targetPlayer.PlayerModelTrans.Rotate(Vector3.up, -m_Rotation);
    }

    void Awake()
    {
        Messenger<UIPlayer>.AddListener(MessengerEventDef.OnCameraFOVValueChange, OnCameraFOVValueChange);
    }

    void OnCameraFOVValueChange(UIPlayer player)
    {
        if (player == targetPlayer)
        {
            ResetData();
        }
    }

    void OnDestroy()
    {
        Messenger<UIPlayer>.RemoveListener(MessengerEventDef.OnCameraFOVValueChange, OnCameraFOVValueChange);
    }
}
