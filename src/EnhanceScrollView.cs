using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A horizontal carousel of EnhanceItem cards. The owner fills listEnhanceItems, sets
/// startCenterIndex and calls StartShow; the card at the centre index is in front (largest, on
/// top, selected), the others are spread to both sides by cellWidth, smaller and further back.
/// Dragging moves the cards; when the drag ends the nearest card snaps to the front.
/// </summary>
public class EnhanceScrollView : MonoBehaviour
{
    public List<EnhanceItem> listEnhanceItems = new List<EnhanceItem>();
    public int startCenterIndex = 0;
    public float cellWidth = 200f;
    public float yFixedPositionValue = 0f;
    public int depthFactor = 5;
    public float sideScale = 0.8f;

    /// <summary>Drag distance that moves the carousel by one card.</summary>
    public float dragFactor = 200f;

    private float centerPos;
    private int centerIndex = -1;

    public EnhanceItem CenterItem
    {
        get { return centerIndex >= 0 && centerIndex < listEnhanceItems.Count ? listEnhanceItems[centerIndex] : null; }
    }

    public void StartShow()
    {
        for (int i = 0; i < listEnhanceItems.Count; i++)
        {
            listEnhanceItems[i].RealIndex = i;
            listEnhanceItems[i].View = this;
        }
        centerPos = Mathf.Clamp(startCenterIndex, 0, Mathf.Max(0, listEnhanceItems.Count - 1));
        centerIndex = -1;
        UpdateItems();
    }

    public void SetCenterItem(EnhanceItem item)
    {
        int index = listEnhanceItems.IndexOf(item);
        if (index >= 0)
        {
            centerPos = index;
            UpdateItems();
        }
    }

    public void OnDragEnhanceViewMove(Vector2 delta)
    {
        if (listEnhanceItems.Count == 0 || dragFactor <= 0f)
        {
            return;
        }
        centerPos = Mathf.Clamp(centerPos - delta.x / dragFactor, 0f, listEnhanceItems.Count - 1);
        UpdateItems();
    }

    public void OnDragEnhanceViewEnd()
    {
        centerPos = Mathf.Round(centerPos);
        UpdateItems();
    }

    private void UpdateItems()
    {
        int count = listEnhanceItems.Count;
        if (count == 0)
        {
            return;
        }
        for (int i = 0; i < count; i++)
        {
            float offset = i - centerPos;
            float depthCurve = 1f / (1f + Mathf.Abs(offset));
            float scale = Mathf.Lerp(sideScale, 1f, depthCurve);
            listEnhanceItems[i].UpdateScrollViewItems(offset * cellWidth, depthCurve, depthFactor * count, count, yFixedPositionValue, scale);
        }

        int newCenter = Mathf.Clamp(Mathf.RoundToInt(centerPos), 0, count - 1);
        if (newCenter != centerIndex)
        {
            centerIndex = newCenter;
            for (int i = 0; i < count; i++)
            {
                listEnhanceItems[i].SetSelectState(i == centerIndex);
            }
        }
    }
}
