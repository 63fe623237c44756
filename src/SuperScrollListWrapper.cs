using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scroll list of one row prefab: SpawnNewList makes one row per data item under this object
/// (stacked by itemSize along the list's direction) and fills each through the refresh callback
/// with its data index; Resize changes the number of rows and RefreshAllItems fills them again.
/// </summary>
public class SuperScrollListWrapper : MonoBehaviour
{
    public bool isVertical = true;
    public float itemSize = 100f;

    private readonly List<GameObject> items = new List<GameObject>();
    private Action<GameObject, int> refreshCallback;
    private GameObject prefab;
    private int startIndex;

    public void SetRefreshCallback(Action<GameObject, int> callback)
    {
        refreshCallback = callback;
    }

    /// <summary>
    /// Drops the old rows and makes count new ones from the prefab; startIndex is the first
    /// data index shown.
    /// </summary>
    public void SpawnNewList(GameObject itemPrefab, int count, int startIndex = 0)
    {
        Clear();
        prefab = itemPrefab;
        this.startIndex = Mathf.Max(0, startIndex);
        Resize(count);
    }

    public void Resize(int count)
    {
        count = Mathf.Max(0, count - startIndex);
        while (items.Count > count)
        {
            GameObject last = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            if (last != null)
            {
                Destroy(last);
            }
        }
        while (items.Count < count && prefab != null)
        {
            GameObject go = Instantiate(prefab, transform);
            go.SetActive(true);
            items.Add(go);
        }
        RefreshAllItems();
    }

    public void RefreshAllItems()
    {
        for (int i = 0; i < items.Count; i++)
        {
            GameObject go = items[i];
            if (go == null)
            {
                continue;
            }
            float offset = i * itemSize;
            go.transform.localPosition = isVertical ? new Vector3(0f, -offset, 0f) : new Vector3(offset, 0f, 0f);
            if (refreshCallback != null)
            {
                refreshCallback(go, startIndex + i);
            }
        }
    }

    private void Clear()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                Destroy(items[i]);
            }
        }
        items.Clear();
    }
}
