using UnityEngine;

/// <summary>
/// A plain grid that lays out the items added to it: AddItemToGrid parents the item to this
/// object and places it in the next cell (maxPerLine per row, cellWidth by cellHeight).
/// </summary>
public class UISimpleGrid : MonoBehaviour
{
    public int maxPerLine = 4;
    public float cellWidth = 100f;
    public float cellHeight = 100f;

    private int itemCount;

    public void AddItemToGrid(GameObject item)
    {
        if (item == null)
        {
            return;
        }
        Transform t = item.transform;
        t.parent = transform;
        t.localScale = Vector3.one;
        int perLine = Mathf.Max(1, maxPerLine);
        int x = itemCount % perLine;
        int y = itemCount / perLine;
        t.localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0f);
        itemCount++;
    }

    /// <summary>
    /// Lays the current children out again in order.
    /// </summary>
    public void Reposition()
    {
        itemCount = 0;
        Transform trans = transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            AddItemToGrid(trans.GetChild(i).gameObject);
        }
    }
}
