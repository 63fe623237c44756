/*
 * Bends a scroll-list cell onto a circular arc by setting its local x from its current vertical
 * position. The cell's y is summed with the grid's and scroll view's y to get its height relative
 * to the arc, and x follows the circle equation around m_CenterPointX. Recalculation runs while
 * the scroll view is being dragged and for one second after enabling or ResetTime, so the layout
 * settles after the list moves.
 */
using Common;
using NewPlayer;
using System;
using UnityEngine;

/// <summary>
/// 滑动，只是为了做旋转
/// </summary>
public class UI_CellDrag : MonoBehaviour
{


    private float x;
    private float y;
    [Tooltip("半径")]
    [SerializeField]
    private float m_Radius = 350f;
    [Tooltip("中心点")]
    [SerializeField]
    private float m_CenterPointX = -380f;

    [Tooltip("中心点方向")]
    [SerializeField]
    private bool m_IsLeft;

    [SerializeField]
    private UIScrollView m_Scroll;

    [SerializeField]
    private UIGrid m_Grid;
    /// <summary>
    /// Seconds left before Update stops recomputing when no drag is active; counts down from 1.
    /// </summary>
    protected float m_LeftTime = 1f;
    private bool m_Begin;
    private float m_Sqrt;

    protected virtual void Start()
    {
        m_Scroll.onDragStarted += OnScrollDragStarted;
        // onStoppedMoving ends the drag state, so recomputing goes on through the scroll's
        // coasting motion and not only while a finger is down.
        m_Scroll.onStoppedMoving += OnScrollDragFinished;
    }

    protected virtual void OnDestroy()
    {
        m_Scroll.onDragStarted -= OnScrollDragStarted;
        m_Scroll.onStoppedMoving -= OnScrollDragFinished;
    }

    protected virtual void OnEnable()
    {
        m_LeftTime = 1;
    }

    void OnScrollDragStarted()
    {
        m_Begin = true;
    }

    void OnScrollDragFinished()
    {
        m_Begin = false;
    }

    void Update()
    {
        // The countdown only decreases inside this branch, so it continues below zero while
        // dragging, which does no harm since m_Begin alone keeps the branch active.
        if (m_Begin || m_LeftTime > 0)
        {
            m_LeftTime -= Time.deltaTime;
            // Sums the cell, grid and scroll offsets to get the cell's height in the space above
            // the scroll view.
            y = transform.localPosition.y + m_Grid.transform.localPosition.y + m_Scroll.transform.localPosition.y;
            // With m_IsLeft, x comes from sqrt(r² − y²). Example: r = 350 and y = 210 give
            // sqrt(122500 − 44100) = 280, then x = 280 − 380 − gridX. The other side uses sqrt(r²
            // + y²).
            m_Sqrt = m_IsLeft ? Mathf.Sqrt(m_Radius * m_Radius - y * y) : Mathf.Sqrt(m_Radius * m_Radius + y * y);
            x = m_Sqrt + m_CenterPointX - m_Grid.transform.localPosition.x;
            // When |y| > r on the left side the square root is NaN, and a tiny x is used in its
            // place so the position stays valid.
            if (Single.IsNaN(x))
            {
                x = 0.00001f;
            }
            transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
        }
    }

    /// <summary>
    /// 重置倒计时时间
    /// </summary>
    public void ResetTime()
    {
        m_LeftTime = 1f;
    }
}
