using UnityEngine;

/// <summary>
/// Tweens a whole number shown on the UILabel of its object from "from" to "to" (a counting-up
/// score). Value is the number shown; setting it writes the label at once.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class TweenLabelInteger : UITweener
{
    public int from;
    public int to;

    private UILabel mLabel;
    private int mValue;

    public UILabel cachedLabel
    {
        get
        {
            if (mLabel == null)
            {
                mLabel = GetComponent<UILabel>();
            }
            return mLabel;
        }
    }

    public int Value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            if (cachedLabel != null)
            {
                cachedLabel.text = mValue.ToString();
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Value = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
    }

    public override void SetStartToCurrentValue()
    {
        from = Value;
    }

    public override void SetEndToCurrentValue()
    {
        to = Value;
    }
}
