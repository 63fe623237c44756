// Stands in for NGUI: UITweener and its tweens (values move over Time in Update), AnimationOrTween
// and TypewriterEffect.
using System;
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Trigger
    {
        OnClick, OnHover, OnPress, OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse, OnActivate,
        OnActivateTrue, OnActivateFalse, OnDoubleClick, OnSelect, OnSelectTrue, OnSelectFalse, None = 100,
    }
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
    public enum EnableCondition { DoNothing = 0, EnableThenPlay, IgnoreDisabledState }
    public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;
    /// <summary>
    /// Every tweener starts with this one shared curve instance, and Sample treats it as linear by
    /// reference, so keys edited in place on a default curve are ignored and seen by all tweeners;
    /// NGUI gives each tweener its own curve.
    /// </summary>
    static readonly AnimationCurve sLinear = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

    [HideInInspector] public Method method = Method.Linear;
    [HideInInspector] public Style style = Style.Once;
    [HideInInspector] public AnimationCurve animationCurve = sLinear;
    [HideInInspector] public bool ignoreTimeScale = true;
    [HideInInspector] public float delay = 0f;
    [HideInInspector] public float duration = 1f;
    [HideInInspector] public bool steeperCurves = false;
    [HideInInspector] public int tweenGroup = 0;
    [HideInInspector] public bool useFixedUpdate = false;
    [HideInInspector] public List<EventDelegate> onFinished = new List<EventDelegate>();
    [HideInInspector] public GameObject eventReceiver;
    [HideInInspector] public string callWhenFinished;
    [NonSerialized] public float timeScale = 1f;

    bool mStarted = false;
    float mStartTime = 0f;
    float mDuration = 0f;
    float mAmountPerDelta = 1000f;
    float mFactor = 0f;
    List<EventDelegate> mTemp = null;

    public float amountPerDelta
    {
        get
        {
            if (duration == 0f) return 1000f;
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(1f / duration) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }
    public float tweenFactor { get => mFactor; set => mFactor = Mathf.Clamp01(value); }
    public Direction direction => amountPerDelta < 0f ? Direction.Reverse : Direction.Forward;

    protected virtual void Start() { DoUpdate(); }
    /// <summary>
    /// Update always advances the tween and there is no FixedUpdate, so useFixedUpdate is ignored
    /// here; in NGUI, setting it moves the work from Update to FixedUpdate.
    /// </summary>
    protected virtual void Update() { DoUpdate(); }

    // Advances the factor by the elapsed time and samples the tween; finishing runs onFinished.
    protected void DoUpdate()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (!mStarted)
        {
            delta = 0;
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;
        mFactor += duration == 0f ? 1f : amountPerDelta * delta * timeScale;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current != this)
            {
                UITweener before = current;
                current = this;
                if (onFinished != null)
                {
                    mTemp = onFinished;
                    onFinished = new List<EventDelegate>();
                    EventDelegate.Execute(mTemp);
                    foreach (var ed in mTemp)
                        if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed, ed.oneShot);
                    mTemp = null;
                }
                if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) NGUIInput.Send(eventReceiver, callWhenFinished, this);
                current = before;
            }
        }
        else Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del) => EventDelegate.Set(onFinished, del);
    public void SetOnFinished(EventDelegate del) => EventDelegate.Set(onFinished, del);
    public void AddOnFinished(EventDelegate.Callback del) => EventDelegate.Add(onFinished, del);
    public void AddOnFinished(EventDelegate del) => EventDelegate.Add(onFinished, del);
    public void RemoveOnFinished(EventDelegate del)
    {
        if (onFinished != null) onFinished.Remove(del);
        if (mTemp != null) mTemp.Remove(del);
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
            if (steeperCurves) val *= val;
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
            if (steeperCurves) { val = 1f - val; val = 1f - val * val; }
        }
        else if (method == Method.EaseInOut)
        {
            const float pi2 = Mathf.PI * 2f;
            val = val - Mathf.Sin(val * pi2) / pi2;
            if (steeperCurves)
            {
                val = val * 2f - 1f;
                float sign = Mathf.Sign(val);
                val = 1f - Mathf.Abs(val);
                val = 1f - val * val;
                val = sign * val * 0.5f + 0.5f;
            }
        }
        else if (method == Method.BounceIn) val = BounceLogic(val);
        else if (method == Method.BounceOut) val = 1f - BounceLogic(1f - val);
        bool linear = animationCurve == null || ReferenceEquals(animationCurve, sLinear) || animationCurve.length == 0;
        OnUpdate(linear ? val : animationCurve.Evaluate(val), isFinished);
    }
    static float BounceLogic(float val)
    {
        if (val < 0.363636f) return 7.5685f * val * val;
        if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
        if (val < 0.909090f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
        val -= 0.9545454f;
        return 7.5625f * val * val + 0.984375f;
    }

    public void Play() => Play(true);
    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);
    public virtual void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        DoUpdate();
    }
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }
    public void Toggle()
    {
        if (mFactor > 0f) mAmountPerDelta = -amountPerDelta;
        else mAmountPerDelta = Mathf.Abs(amountPerDelta);
        enabled = true;
    }
    public void Finish()
    {
        mFactor = amountPerDelta < 0f ? 0f : 1f;
        Sample(mFactor, true);
        enabled = false;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp != null && comp.tweenGroup != 0)
        {
            comp = null;
            foreach (var c in go.GetComponents<T>()) if (c != null && c.tweenGroup == 0) { comp = c; break; }
        }
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.duration = duration;
        comp.mDuration = duration;
        comp.delay = delay;
        comp.mAmountPerDelta = duration > 0f ? Mathf.Abs(1f / duration) : 1000f;
        comp.style = Style.Once;
        comp.animationCurve = sLinear;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.onFinished.Clear();
        if (comp.mTemp != null) comp.mTemp.Clear();
        comp.enabled = true;
        return comp;
    }

    public virtual void SetStartToCurrentValue() { }
    public virtual void SetEndToCurrentValue() { }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    [HideInInspector] public bool worldSpace = false;
    Transform mTrans;
    UIRect mRect;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
    public Vector3 position { get => value; set => this.value = value; }
    /// <summary>
    /// Always writes the transform, unlike NGUI, where a local-space tween on an anchored UIRect
    /// moves the rect through its anchors.
    /// </summary>
    public Vector3 value
    {
        get => worldSpace ? cachedTransform.position : cachedTransform.localPosition;
        set { if (worldSpace) cachedTransform.position = value; else cachedTransform.localPosition = value; }
    }
    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) => Begin(go, duration, pos, false);
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.worldSpace = worldSpace;
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public bool updateTable = false;
    Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
    public Vector3 value { get => cachedTransform.localScale; set => cachedTransform.localScale = value; }
    public Vector3 scale { get => value; set => this.value = value; }
    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
        if (updateTable)
        {
            UITable table = NGUITools.FindInParents<UITable>(gameObject);
            if (table != null) table.repositionNow = true;
        }
    }
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool quaternionLerp = false;
    Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
    public Quaternion value { get => cachedTransform.localRotation; set => cachedTransform.localRotation = value; }
    public Quaternion rotation { get => value; set => this.value = value; }
    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = quaternionLerp
            ? Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor)
            : Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
    }
    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.value.eulerAngles;
        comp.to = rot.eulerAngles;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
    public override void SetStartToCurrentValue() { from = value.eulerAngles; }
    public override void SetEndToCurrentValue() { to = value.eulerAngles; }
}

public class TweenAlpha : UITweener
{
    [Range(0f, 1f)] public float from = 1f;
    [Range(0f, 1f)] public float to = 1f;
    public string colorProperty;
    bool mCached = false;
    UIRect mRect;
    float mAlpha = 1f;

    /// <summary>
    /// Only a UIRect is driven; without one, the alpha is just stored in mAlpha and colorProperty
    /// is ignored. In NGUI, the tween also falls back to a SpriteRenderer or the renderer's
    /// material.
    /// </summary>
    void Cache()
    {
        mCached = true;
        mRect = GetComponent<UIRect>();
    }
    public float alpha { get => value; set => this.value = value; }
    public float value
    {
        get { if (!mCached) Cache(); return mRect != null ? mRect.alpha : mAlpha; }
        set { if (!mCached) Cache(); if (mRect != null) mRect.alpha = value; else mAlpha = value; }
    }
    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration, delay);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;
    bool mCached = false;
    UIWidget mWidget;
    Color mColor = Color.white;

    /// <summary>
    /// Only a UIWidget is driven; without one, the colour is just stored in mColor. NGUI also tints
    /// a Light, a SpriteRenderer or the renderer's material.
    /// </summary>
    void Cache() { mCached = true; mWidget = NGUITools.Peek<UIWidget>(gameObject); }
    public Color color { get => value; set => this.value = value; }
    public Color value
    {
        get { if (!mCached) Cache(); return mWidget != null ? mWidget.color : mColor; }
        set { if (!mCached) Cache(); if (mWidget != null) mWidget.color = value; else mColor = value; }
    }
    protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;
    public bool updateTable = false;
    UIWidget mWidget;

    public UIWidget cachedWidget { get { if (mWidget == null) mWidget = NGUITools.Peek<UIWidget>(gameObject); return mWidget; } }
    public int value { get => cachedWidget != null ? cachedWidget.width : 0; set { if (cachedWidget != null) cachedWidget.width = value; } }
    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
        if (updateTable) { var t = NGUITools.FindInParents<UITable>(gameObject); if (t != null) t.repositionNow = true; }
    }
    public static TweenWidth Begin(UIWidget widget, float duration, int width)
    {
        TweenWidth comp = Begin<TweenWidth>(widget.gameObject, duration);
        comp.from = widget.width;
        comp.to = width;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;
    public bool updateTable = false;
    UIWidget mWidget;

    public UIWidget cachedWidget { get { if (mWidget == null) mWidget = NGUITools.Peek<UIWidget>(gameObject); return mWidget; } }
    public int value { get => cachedWidget != null ? cachedWidget.height : 0; set { if (cachedWidget != null) cachedWidget.height = value; } }
    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
        if (updateTable) { var t = NGUITools.FindInParents<UITable>(gameObject); if (t != null) t.repositionNow = true; }
    }
    public static TweenHeight Begin(UIWidget widget, float duration, int height)
    {
        TweenHeight comp = Begin<TweenHeight>(widget.gameObject, duration);
        comp.from = widget.height;
        comp.to = height;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenSliderValue : UITweener
{
    public float from = 0f;
    public float to = 1f;
    UIProgressBar mSlider;

    public UIProgressBar cachedSlider { get { if (mSlider == null) mSlider = GetComponent<UIProgressBar>(); return mSlider; } }
    public float value { get => cachedSlider != null ? cachedSlider.value : 0f; set { if (cachedSlider != null) cachedSlider.value = value; } }
    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
    public static TweenSliderValue Begin(GameObject go, float duration, float value)
    {
        TweenSliderValue comp = Begin<TweenSliderValue>(go, duration);
        comp.from = comp.value;
        comp.to = value;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenFOV : UITweener
{
    public float from = 45f;
    public float to = 45f;
    Camera mCam;

    public Camera cachedCamera { get { if (mCam == null) mCam = NGUITools.Peek<Camera>(gameObject); return mCam; } }
    public float value { get => cachedCamera != null ? cachedCamera.fieldOfView : 0f; set { if (cachedCamera != null) cachedCamera.fieldOfView = value; } }
    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
    public static TweenFOV Begin(GameObject go, float duration, float to)
    {
        TweenFOV comp = Begin<TweenFOV>(go, duration);
        comp.from = comp.value;
        comp.to = to;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;
    public bool parentWhenFinished = false;
    Transform mTrans;
    Vector3 mPos, mScale;
    Quaternion mRot;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null) return;
        if (mTrans == null)
        {
            mTrans = transform;
            mPos = mTrans.position; mRot = mTrans.rotation; mScale = mTrans.localScale;
        }
        if (from != null)
        {
            mTrans.position = from.position * (1f - factor) + to.position * factor;
            mTrans.localScale = from.localScale * (1f - factor) + to.localScale * factor;
            mTrans.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
        }
        else
        {
            mTrans.position = mPos * (1f - factor) + to.position * factor;
            mTrans.localScale = mScale * (1f - factor) + to.localScale * factor;
            mTrans.rotation = Quaternion.Slerp(mRot, to.rotation, factor);
        }
        if (parentWhenFinished && isFinished) mTrans.parent = to;
    }
    public static TweenTransform Begin(GameObject go, float duration, Transform to) => Begin(go, duration, null, to);
    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        TweenTransform comp = Begin<TweenTransform>(go, duration);
        comp.from = from;
        comp.to = to;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}





public class TypewriterEffect : MonoBehaviour
{
    public static TypewriterEffect current;
    public int charsPerSecond = 20;
    /// <summary>
    /// fadeInTime, scrollView and keepFullDimensions are never read in this stub. Characters appear
    /// at once with no fade, no scroll view is updated, and the label is not held at its full size,
    /// as NGUI's TypewriterEffect does.
    /// </summary>
    public float fadeInTime = 0f;
    public float delayOnPeriod = 0f;
    public float delayOnNewLine = 0f;
    public UIScrollView scrollView;
    public bool keepFullDimensions = false;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    UILabel mLabel;
    string mFullText = "";
    int mCurrentOffset = 0;
    float mNextChar = 0f;
    bool mReset = true;
    bool mActive = false;

    public bool isActive => mActive;
    public void ResetToBeginning()
    {
        Finish();
        mReset = true;
        mActive = true;
        mNextChar = 0f;
        mCurrentOffset = 0;
        Update();
    }
    // Shows the whole text at once and runs onFinished.
    public void Finish()
    {
        if (!mActive) return;
        mActive = false;
        if (!mReset)
        {
            mCurrentOffset = mFullText.Length;
            if (mLabel != null) mLabel.text = mFullText;
        }
        current = this;
        EventDelegate.Execute(onFinished);
        current = null;
    }
    void OnEnable() { mReset = true; mActive = true; }
    void OnDisable() => Finish();
    void Update()
    {
        if (!mActive) return;
        if (mReset)
        {
            mCurrentOffset = 0;
            mReset = false;
            mLabel = GetComponent<UILabel>();
            mFullText = mLabel != null ? mLabel.processedText : "";
            mNextChar = 0f;
        }
        if (mLabel == null) { Finish(); return; }
        while (mCurrentOffset < mFullText.Length && mNextChar <= RealTime.time)
        {
            int tag = NGUIText.TagLength(mFullText, mCurrentOffset);
            mCurrentOffset += tag > 0 ? tag : 1;
            char last = mFullText[mCurrentOffset - 1];
            float delay = charsPerSecond > 0 ? 1f / charsPerSecond : 0f;
            if (last == '\n') delay = Mathf.Max(delay, delayOnNewLine);
            else if (last == '.' || last == '!' || last == '?') delay = Mathf.Max(delay, delayOnPeriod);
            mNextChar = (mNextChar == 0f ? RealTime.time : mNextChar) + delay;
        }
        mLabel.text = mFullText.Substring(0, Mathf.Min(mCurrentOffset, mFullText.Length));
        if (mCurrentOffset >= mFullText.Length) { mLabel.text = mFullText; mReset = true; Finish(); }
    }
}
