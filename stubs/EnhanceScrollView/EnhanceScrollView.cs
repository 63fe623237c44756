// Stands in for EnhanceScrollView (NGUI carousel, global namespace): a carousel of items with one in the centre.
// Items are told their depth and whether they are the centred one; clicking an item centres it. No tweening of positions.
using System.Collections.Generic;
using UnityEngine;

public class EnhanceScrollView : MonoBehaviour
{
    public List<EnhanceItem> listEnhanceItems = new List<EnhanceItem>();
    public int startCenterIndex;
    public int depthFactor = 5;
    private EnhanceItem centerItem;

    public void StartShow()
    {
        foreach (var item in listEnhanceItems) if (item) item.scrollView = this;
        if (listEnhanceItems.Count == 0) return;
        int index = Mathf.Clamp(startCenterIndex, 0, listEnhanceItems.Count - 1);
        SetCenter(listEnhanceItems[index]);
    }

    private float dragDistance;

    /// <summary>Drags accumulate; at the end a drag of 20 px or more centres the neighbour on the side dragged from.</summary>
    public void OnDragEnhanceViewMove(Vector2 delta) { dragDistance += delta.x; }

    public void OnDragEnhanceViewEnd()
    {
        int index = listEnhanceItems.IndexOf(centerItem);
        if (index >= 0 && Mathf.Abs(dragDistance) >= 20f)
        {
            int next = Mathf.Clamp(index + (dragDistance < 0 ? 1 : -1), 0, listEnhanceItems.Count - 1);
            SetCenter(listEnhanceItems[next]);
        }
        dragDistance = 0f;
    }

    /// <summary>Centres the item; depths fall off with the distance from the centre.</summary>
    public void SetCenter(EnhanceItem center)
    {
        centerItem = center;
        int centerIndex = listEnhanceItems.IndexOf(center);
        int count = listEnhanceItems.Count;
        for (int i = 0; i < count; i++)
        {
            var item = listEnhanceItems[i];
            if (!item) continue;
            float depth = 1f - Mathf.Abs(i - centerIndex) / (float)Mathf.Max(1, count);
            item.UpdateItem(depth, depthFactor, count, item == center);
        }
    }
}

public class EnhanceItem : MonoBehaviour
{
    internal EnhanceScrollView scrollView;

    private void Awake() { OnAwake(); }

    protected virtual void OnAwake() { }

    protected virtual void SetItemDepth(float depthCurveValue, int depthFactor, float itemCount) { }

    public virtual void SetSelectState(bool isCenter) { }

    /// <summary>Clicking an item centres it in its carousel.</summary>
    protected virtual void OnClickEnhanceItem()
    {
        if (scrollView) scrollView.SetCenter(this);
    }

    internal void UpdateItem(float depthCurveValue, int depthFactor, float itemCount, bool isCenter)
    {
        SetItemDepth(depthCurveValue, depthFactor, itemCount);
        SetSelectState(isCenter);
    }
}
