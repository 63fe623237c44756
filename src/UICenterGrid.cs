/*
 * Lays its children out in one horizontal row, spaced by cellWidth and centered on the parent's
 * origin. This runs once at Start and again whenever Reposition or the Execute context menu is
 * invoked.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICenterGrid : MonoBehaviour
{
    public float cellWidth = 50;
    public bool hideInactive = false;
    public bool isSortByName = false;

    GameObject m_Obj;

    /// <summary>
    /// Cache the gameobject and return it.
    /// </summary>
    public GameObject cachedGameObject { get { if (m_Obj == null) m_Obj = gameObject; return m_Obj; } }

    public List<Transform> GetChildList()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();

        for (int i = 0, imax = myTrans.childCount; i < imax; ++i)
        {
            Transform t = myTrans.GetChild(i);
            // With hideInactive set, children that are inactive themselves are skipped; otherwise
            // every child is laid out.
            if (!hideInactive || (t && t.gameObject.activeSelf))
                list.Add(t);
        }

        if (isSortByName)
        {
            list.Sort(UIGrid.SortByName);
        }
        return list;
    }

    protected virtual void Start()
    {
        Reposition();
        // Disabled after the first layout, so later changes need an explicit Reposition call.
        enabled = false;
    }

    [ContextMenu("Execute")]
    public virtual void Reposition()
    {
        List<Transform> list = GetChildList();
        ResetPosition(list);
    }

    protected virtual void ResetPosition (List<Transform> list)
    {
        int x = list.Count;
        // The first x is -(count-1)/2 × cellWidth, and y and z are reset to 0. For example, 3
        // children at width 50 land at -50, 0 and 50.
        float deltaX = 0.5f * (x - 1) * -cellWidth;
        for (int i = 0, imax = x; i < imax; ++i)
        {
            Transform t = list[i];
            t.localPosition = new Vector3(deltaX + i * cellWidth, 0, 0);
        }
    }
}
