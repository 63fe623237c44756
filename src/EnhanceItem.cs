using UnityEngine;

/// <summary>
/// One card of an EnhanceScrollView carousel. The view places it (SetItemDepth with its place on
/// the depth curve) and marks the front card (SetSelectState); clicking a card brings it to the
/// front.
/// </summary>
public class EnhanceItem : MonoBehaviour
{
    /// <summary>Position of the card in the view's list.</summary>
    public int RealIndex;

    private EnhanceScrollView mView;

    public EnhanceScrollView View
    {
        get
        {
            if (mView == null)
            {
                mView = GetComponentInParent<EnhanceScrollView>();
            }
            return mView;
        }
        set { mView = value; }
    }

    private void Awake()
    {
        OnAwake();
    }

    protected virtual void OnAwake()
    {
    }

    /// <summary>
    /// Moves the card to its place; depthCurveValue is 1 at the front and falls off to the sides.
    /// </summary>
    public void UpdateScrollViewItems(float xValue, float depthCurveValue, int depthFactor, float itemCount, float yValue, float scaleValue)
    {
        Transform trans = transform;
        trans.localPosition = new Vector3(xValue, yValue, 0f);
        trans.localScale = new Vector3(scaleValue, scaleValue, 1f);
        SetItemDepth(depthCurveValue, depthFactor, itemCount);
    }

    protected virtual void SetItemDepth(float depthCurveValue, int depthFactor, float itemCount)
    {
    }

    public virtual void SetSelectState(bool isCenter)
    {
    }

    protected virtual void OnClickEnhanceItem()
    {
        if (View != null)
        {
            View.SetCenterItem(this);
        }
    }
}
