using UnityEngine;

/// <summary>
/// The room cards of one lobby page, laid out in rows that overlap by `overlap`: InitGrid
/// starts the given page (cards laid out again, first row at the top), ShowGrid makes the grid
/// visible and RefreshCell lays the current cards out again.
/// </summary>
public class UIOverlappedGrid : MonoBehaviour
{
    public int maxPerLine = 2;
    public float cellWidth = 300f;
    public float cellHeight = 120f;
    public float overlap = 0f;

    private int page;

    public int Page
    {
        get { return page; }
    }

    public void InitGrid(int page)
    {
        this.page = page;
        RefreshCell();
    }

    public void ShowGrid()
    {
        gameObject.SetActive(true);
        RefreshCell();
    }

    public void RefreshCell()
    {
        Transform trans = transform;
        int perLine = Mathf.Max(1, maxPerLine);
        int index = 0;
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform child = trans.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            int x = index % perLine;
            int y = index / perLine;
            child.localPosition = new Vector3(x * cellWidth, -y * (cellHeight - overlap), 0f);
            index++;
        }
    }
}
