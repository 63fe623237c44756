/*
 * Keeps a UI element over a 3D target each LateUpdate. The target is projected to the screen by
 * targetCa, then back to world space by the first NGUI UICamera, and placed at z 0. This runs only
 * when the target, both cameras and the cached transform are set; a target behind targetCa parks
 * the element at local (3000, 0, 0). With isAutoScale, the scale shrinks linearly with distance
 * between two static limits shared by all instances.
 */
using UnityEngine;
public class UIFollow3DPosition : MonoBehaviour
{
    public Transform targetTrans;
    public Camera targetCa;

    public bool is2DOffset;//如果unity锚点移在人身上中间，则不需要2D offset，为 false
    /// <summary>
    /// Added to the target's world position before projection when is2DOffset is false, or to the
    /// UI world position after projection when it is true.
    /// </summary>
    public Vector3 offsetPos;

    #region MonsterCommonHeroView
    public static Vector3 MaxScale = Vector3.one;
    public static Vector3 MinScale = new Vector3(0.5f, 0.5f, 0.5f);
    public float dis;
    public float ratio;
    [HideInInspector]
    public bool isAutoScale;
    #endregion

    public const float FarDistance = 40f;
    public const float NearDistance = 6.5f;

    private Transform trans;
    private Camera uiCa;
    private Transform selfTrans;
    private GameObject selfObj;
    private Vector3 screenPos = Vector3.zero;
    private Vector3 curPos = Vector3.zero;
    private Vector3 backPos = new Vector3(3000, 0, 0);
    public Transform cachedTransform
    {
        get
        {
            if (trans == null)
                trans = transform;
            return trans;
        }
    }

    void Awake()
    {
        selfTrans = transform;
        selfObj = gameObject;
        GetCamera();
        // Positions the element at once so it does not appear at its old place on the first frame.
        QuickUpdate();
    }

    void GetCamera()
    {
        if (UICamera.first != null)
        {
            uiCa = UICamera.first.cachedCamera;
        }
    }

    void Start()
    {
        GetCamera();
    }

    public void QuickUpdate()
    {
        LateUpdate();
    }

    void LateUpdate()
    {
        if (uiCa == null)
            GetCamera();
        if (targetTrans != null && targetCa != null && uiCa != null && selfTrans != null)
        {
            if (is2DOffset)//如果unity锚点移在人身上中间，则不需要2D offset
                screenPos = targetCa.WorldToScreenPoint(targetTrans.position);
            else
                screenPos = targetCa.WorldToScreenPoint(targetTrans.position + offsetPos);
            // A negative z means the point is behind targetCa, where the projected position would
            // be mirrored.
            if (screenPos.z < 0)
            {
                selfTrans.localPosition = backPos;
            }
            else
            {
                curPos = uiCa.ScreenToWorldPoint(screenPos);
                curPos.z = 0;
                if (is2DOffset)//如果unity锚点移在人身上中间，则不需要2D offset
                    curPos = curPos + offsetPos;
                selfTrans.position = curPos;
            }
            if (isAutoScale)
            {
                dis = Vector3.Distance(targetTrans.position, targetCa.transform.position);
                // Example: at dis 23.25, ratio = (23.25 - 6.5) / 33.5 = 0.5 and the scale is 0.75;
                // at 6.5 or nearer it is MaxScale, and at 40 or farther it is MinScale.
                ratio = Mathf.Clamp01((dis - NearDistance) / (FarDistance - NearDistance));
                cachedTransform.localScale = Vector3.Lerp(MaxScale, MinScale, ratio);
            }
        }
    }
}
