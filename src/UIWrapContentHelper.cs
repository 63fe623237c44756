using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Recycled list rows on top of NGUI's wrap content. PrepareCell makes maxRows copies of one row
/// prefab under this object; SetItemRange gives the number of data items, laid out maxColumns to
/// a row. Each visible row is filled through onInitItem with its cell index (wrapIndex) and the
/// first and last data index it shows (minIndex, maxIndex); a row whose minIndex is past the data
/// is hidden; before any range is given, every row is filled (its row hides what lies past the data).
/// ScrollBarValue (0..1) picks which rows are visible.
/// </summary>
public class UIWrapContentHelper : MonoBehaviour
{
    public delegate void OnInitItem(GameObject go, int wrapIndex, int minIndex, int maxIndex);

    public OnInitItem onInitItem;

    /// <summary>Data items shown in one row.</summary>
    public int maxColumns = 1;
    /// <summary>Rows (cells) made by PrepareCell.</summary>
    public int maxRows = 6;
    public int cellWidth = 100;
    public int cellHeight = 100;

    [SerializeField]
    private GameObject scrollBar;

    private readonly List<GameObject> cells = new List<GameObject>();
    private int itemCount = -1;
    private float scrollBarValue;
    private Transform mTrans;

    public bool WasInitPrefab { get; set; }

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    public UIWrapContent WrapContent
    {
        get { return GetComponent<UIWrapContent>(); }
    }

    public float ScrollBarValue
    {
        get { return scrollBarValue; }
        set { SetScrollBarValue(value); }
    }

    private int RowCount
    {
        get
        {
            int columns = Mathf.Max(1, maxColumns);
            return (itemCount + columns - 1) / columns;
        }
    }

    /// <summary>
    /// Makes the row cells from the prefab (once; later calls return the same cells).
    /// </summary>
    public List<GameObject> PrepareCell(GameObject prefab)
    {
        if (!WasInitPrefab)
        {
            for (int i = 0; i < maxRows; i++)
            {
                GameObject go = Object.Instantiate(prefab, cachedTransform);
                go.name = i.ToString();
                go.SetActive(true);
                cells.Add(go);
            }
            WasInitPrefab = true;
            // The new rows stay as made: the caller lists them first, then its fill lays them out.
        }
        return new List<GameObject>(cells);
    }

    /// <summary>
    /// Sets how many data items the list holds.
    /// </summary>
    public void SetItemRange(int count)
    {
        itemCount = Mathf.Max(0, count);
        int maxFirst = Mathf.Max(0, RowCount - cells.Count);
        if (maxFirst == 0)
        {
            scrollBarValue = 0f;
        }
    }

    /// <summary>
    /// Back to the top, rows laid out again and filled.
    /// </summary>
    public void ResetPanelAndClildPos()
    {
        scrollBarValue = 0f;
        ResetChildPositions();
    }

    /// <summary>
    /// Lays the rows out one under the other and fills them for the current scroll position.
    /// </summary>
    public void ResetChildPositions()
    {
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i] != null)
            {
                cells[i].transform.localPosition = new Vector3(0f, -i * cellHeight, 0f);
            }
        }
        UpdateAllItem();
    }

    /// <summary>
    /// Fills every row again; with hideUnused, rows past the data are hidden.
    /// </summary>
    public void UpdateAllItem(bool hideUnused = true)
    {
        int columns = Mathf.Max(1, maxColumns);
        int firstRow = FirstRow();
        for (int i = 0; i < cells.Count; i++)
        {
            GameObject go = cells[i];
            if (go == null)
            {
                continue;
            }
            int minIndex = (firstRow + i) * columns;
            int maxIndex = minIndex + columns - 1;
            bool hasData = itemCount < 0 || minIndex < itemCount;
            if (hideUnused)
            {
                go.SetActive(hasData);
            }
            if (hasData && onInitItem != null)
            {
                onInitItem(go, i, minIndex, maxIndex);
            }
        }
    }

    public void SetScrollBarValue(float value)
    {
        // A scroll to where the list already is moves no row, so no row is filled again.
        if (Mathf.Clamp01(value) == scrollBarValue) return;
        scrollBarValue = Mathf.Clamp01(value);
        UpdateAllItem();
    }

    public void SetScrollBarIsShow(bool show)
    {
        if (scrollBar != null)
        {
            scrollBar.SetActive(show);
        }
    }

    private int FirstRow()
    {
        int maxFirst = Mathf.Max(0, RowCount - cells.Count);
        return Mathf.RoundToInt(scrollBarValue * maxFirst);
    }
}
