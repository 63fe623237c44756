/*
 * NGUI tween that animates another tween's duration, blending linearly from 'from' to 'to' so the
 * target's speed changes over time; it disables itself without a target.
 */
using UnityEngine;

/// <summary>
/// Tween the duration of another tween.
/// </summary>

public class TweenDuration : UITweener
{
    public UITweener mTween;
    public float from = 1f;
    public float to = 1f;

    void Start ()
    {
        if (mTween == null)
        {
            enabled = false;
            return;
        }
    }

    public float value { get
    {
        return mTween.duration;

    } set
    {
        mTween.duration = value;
    }
    }

    protected override void OnUpdate (float factor, bool isFinished)
    {
        if (mTween == null)
        {
            enabled = false;
            return;
        }
        // Factor 0.5 between 1 and 3 sets the target's duration to 2.
        value = from * (1f - factor) + to * factor;
        
    }
}
