/*
 * Forwards pointer drag movement and drag end from this EventTrigger to an EnhanceScrollView set
 * through SetScrollView; until a view is set, drags reach only the base handlers.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UDragEnhanceView : EventTrigger
{
    private EnhanceScrollView enhanceScrollView;

    public void SetScrollView(EnhanceScrollView view)
    {
        enhanceScrollView = view;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
    }
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        if (enhanceScrollView != null)
        {
            // eventData.delta is the pointer movement since the previous drag event, not since the
            // drag began.
            enhanceScrollView.OnDragEnhanceViewMove(eventData.delta);
        }
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        if (enhanceScrollView != null)
        {
            enhanceScrollView.OnDragEnhanceViewEnd();
        }
    }
}
