/*
 * Shows a UISpirit's camera render texture in a UITexture and, when m_CanRotate is set, spins the
 * spirit model with horizontal drags. Setting TargetSpirit runs Init. Init reads the spirit's
 * camera, which UISpirit creates only after loading; it also records the camera's starting
 * rotation and resets the model's rotation. OnDrag turns drag pixels into degrees, and RePosition
 * applies them.
 */
using UnityEngine;
using NewPlayer;

[RequireComponent(typeof(UITexture))]
public class UISpiritTextureCtrl : MonoBehaviour
{
    public UITexture ui_Tx;

    public bool m_CanRotate = false;

    private float m_Rotation = 0;               //旋转量
    /// <summary>
    /// A 20-pixel horizontal drag turns the model 10 degrees.
    /// </summary>
    private float m_DragLimit = 0.5f;           //等比例系数

    private UISpirit targetSpirit;
    public UISpirit TargetSpirit
    {
        get { return targetSpirit; }
        set
        {
            targetSpirit = value;
            Init();
        }
    }
    private Camera m_Ca;
    private Quaternion m_BeginRotation = new Quaternion(0, 0, 0, 0);

    public void Init()
    {
        if (targetSpirit != null)
        {
            m_Ca = targetSpirit.spiritCamera.GetComponent<Camera>();
            m_BeginRotation = m_Ca.transform.localRotation;
            targetSpirit.Root.localRotation = Quaternion.identity;

            ui_Tx.mainTexture = m_Ca.targetTexture;
        }
        else
        {
            m_Ca = null;
            m_BeginRotation = new Quaternion(0, 0, 0, 0);
            ui_Tx.mainTexture = null;
        }
        m_Rotation = 0;
    }

    //---------左右移动，旋转模型
    private void OnDrag(Vector2 delta)
    {
        if (targetSpirit != null && m_CanRotate)
        {
            m_Rotation = 0;
            // Drags that are mostly vertical leave the rotation at 0, so that call turns nothing.
            if ((Mathf.Abs(delta.x)) > (Mathf.Abs(delta.y)))   //保留水平方向
                m_Rotation = delta.x * m_DragLimit;

            RePosition();
        }
    }

    //设置镜头位置
    private void RePosition()
    {
        // The rotation is relative to the current angle, so drags add up.
        targetSpirit.Root.Rotate(Vector3.up, -m_Rotation);
    }
}
