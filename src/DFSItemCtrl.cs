using ClientData;
using UnityEngine;

/// <summary>
/// One cell of a DynamicFlexibleSizeScrollView: a chat message whose height depends on its
/// text. SetData keeps the message and its index; GetContentHeight gives the cell's height.
/// </summary>
public class DFSItemCtrl : MonoBehaviour
{
    protected ChatInfo data;
    protected int dataIndex;
    private Transform mTrans;

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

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

    /// <summary>
    /// The cell's own widget (its size and visibility in the scroll view).
    /// </summary>
    protected UIWidget widget
    {
        get { return GetComponent<UIWidget>(); }
    }

    public ChatInfo Data
    {
        get { return data; }
    }

    public int DataIndex
    {
        get { return dataIndex; }
    }

    public virtual void SetData(ChatInfo data, int index)
    {
        this.data = data;
        this.dataIndex = index;
    }

    public virtual float GetContentHeight()
    {
        UIWidget widget = GetComponent<UIWidget>();
        return widget != null ? widget.height : 0f;
    }
}
