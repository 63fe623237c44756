/*
 * Drives a UISprite's fillAmount as a UITweener. SetStartToCurrentValue and SetEndToCurrentValue
 * copy the sprite's present fill into from or to.
 */
using UnityEngine;

/// <summary>
/// Tweens the fill amount of the UISprite on its object from "from" to "to" (a cooldown ring).
/// </summary>
[RequireComponent(typeof(UISprite))]
public class TweenSpritFill : UITweener
{
    [Range(0f, 1f)] public float from = 1f;
    [Range(0f, 1f)] public float to = 0f;

    private UISprite mSprite;

    public UISprite cachedSprite
    {
        get
        {
            // The sprite is looked up once. RequireComponent keeps a UISprite on the object.
            if (mSprite == null)
            {
                mSprite = GetComponent<UISprite>();
            }
            return mSprite;
        }
    }

    public float value
    {
        // Reads 0 and ignores writes when no sprite is found.
        get { return cachedSprite != null ? cachedSprite.fillAmount : 0f; }
        set
        {
            if (cachedSprite != null)
            {
                cachedSprite.fillAmount = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Mathf.Lerp clamps factor to 0 to 1. Example: from 1 and to 0 at factor 0.25 gives a fill
        // of 0.75.
        value = Mathf.Lerp(from, to, factor);
    }

    public override void SetStartToCurrentValue()
    {
        from = value;
    }

    public override void SetEndToCurrentValue()
    {
        to = value;
    }
}
