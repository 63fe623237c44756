/*
 * On Windows editor and player builds, ends a scroll-view drag once the mouse leaves every NGUI
 * collider. OnPress records whether this object is held, and while it is, Update raycasts under
 * the mouse each frame and, on a miss, releases the attached UIDragScrollView's scroll view.
 */
using UnityEngine;

/// <summary>
///PC/MAC端拖动UIScrollView时，鼠标拖出区域时不会停止当前UIScrollView对象的Update(),该脚本用于拖动超出UIScrollView区域的停止拖动    
/// </summary>
public class CheckIsDragOverUI : MonoBehaviour
{
    #region  
    private UIDragScrollView dragSV;
    private bool isPressing = false;
    void Start()
    {
        if (null == dragSV)
        {
            // The component is looked up once, and if none exists Update does nothing.
            dragSV = this.gameObject.GetComponent<UIDragScrollView>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (RuntimePlatform.WindowsEditor == Application.platform ||
            RuntimePlatform.WindowsPlayer == Application.platform)
        {
            if (isPressing)
            {
                if (null != dragSV && null != dragSV.scrollView)
                {
                    // UICamera.Raycast returns false when no collider is under the mouse, leaving
                    // goHit null.
                    GameObject goHit = UICamera.Raycast(Input.mousePosition) ? UICamera.lastHit.collider.gameObject : null;
                    if (null == goHit)
                    {
                        // The flag is cleared first, so Press(false) is sent once per press.
                        isPressing = false;
                        dragSV.scrollView.Press(false);
                    }
                }
            }
        }

    }

    /// <summary>
    /// 手动拖动UIScrollView时会响应该方法
    /// </summary>
    /// <param name="pressed">If set to <c>true</c> is press.</param>
    void OnPress(bool pressed)
    {
        isPressing = pressed;
    }
    #endregion
}
