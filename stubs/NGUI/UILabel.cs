// Stands in for NGUI: UILabel (its text and settings; size is estimated by NGUIText's glyph model, nothing is drawn).
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public enum Crispness { Never, OnDesktop, Always }
    public enum Modifier { None, ToUppercase, ToLowercase, Custom = 255 }

    public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;
    [SerializeField] Font mTrueTypeFont;
    [SerializeField] UIFont mFont;
    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] FontStyle mFontStyle = FontStyle.Normal;
    [SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] bool mEncoding = true;
    [SerializeField] int mMaxLineCount = 0;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] NGUIText.SymbolStyle mSymbols = NGUIText.SymbolStyle.Normal;
    [SerializeField] Vector2 mEffectDistance = Vector2.one;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] bool mApplyGradient = false;
    [SerializeField] Color mGradientTop = Color.white;
    [SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
    [SerializeField] int mSpacingX = 0;
    [SerializeField] int mSpacingY = 0;
    [SerializeField] bool mUseFloatSpacing = false;
    [SerializeField] float mFloatSpacingX = 0;
    [SerializeField] float mFloatSpacingY = 0;
    [SerializeField] bool mOverflowEllipsis = false;
    [SerializeField] Modifier mModifier = Modifier.None;
    string mProcessedText;
    Vector2 mPrintedSize;
    bool mChanged = true;

    public delegate string ModifierFunc(string s);
    public ModifierFunc customModifier;

    public string text
    {
        get => mText;
        set
        {
            if (mText == value) return;
            mText = value ?? "";
            mChanged = true;
            ProcessText();
        }
    }
    public int fontSize { get => mFontSize; set { value = Mathf.Clamp(value, 0, 256); if (mFontSize != value) { mFontSize = value; mChanged = true; ProcessText(); } } }
    public int defaultFontSize => mFontSize;
    public FontStyle fontStyle { get => mFontStyle; set => mFontStyle = value; }
    public NGUIText.Alignment alignment { get => mAlignment; set => mAlignment = value; }
    public bool applyGradient { get => mApplyGradient; set => mApplyGradient = value; }
    public Color gradientTop { get => mGradientTop; set => mGradientTop = value; }
    public Color gradientBottom { get => mGradientBottom; set => mGradientBottom = value; }
    public int spacingX { get => mSpacingX; set { mSpacingX = value; mChanged = true; } }
    public int spacingY { get => mSpacingY; set { mSpacingY = value; mChanged = true; } }
    public bool useFloatSpacing { get => mUseFloatSpacing; set => mUseFloatSpacing = value; }
    public float floatSpacingX { get => mFloatSpacingX; set => mFloatSpacingX = value; }
    public float floatSpacingY { get => mFloatSpacingY; set => mFloatSpacingY = value; }
    public float effectiveSpacingY => mUseFloatSpacing ? mFloatSpacingY : mSpacingY;
    public float effectiveSpacingX => mUseFloatSpacing ? mFloatSpacingX : mSpacingX;
    public bool overflowEllipsis { get => mOverflowEllipsis; set => mOverflowEllipsis = value; }
    public bool supportEncoding { get => mEncoding; set { mEncoding = value; mChanged = true; } }
    public NGUIText.SymbolStyle symbolStyle { get => mSymbols; set => mSymbols = value; }
    public Overflow overflowMethod { get => mOverflow; set { if (mOverflow != value) { mOverflow = value; mChanged = true; ProcessText(); } } }
    public bool shrinkToFit { get => mOverflow == Overflow.ShrinkContent; set { if (value) overflowMethod = Overflow.ShrinkContent; } }
    public bool multiLine { get => mMaxLineCount != 1; set { mMaxLineCount = value ? 0 : 1; mChanged = true; } }
    public int maxLineCount { get => mMaxLineCount; set { mMaxLineCount = Mathf.Max(value, 0); mChanged = true; } }
    public Effect effectStyle { get => mEffectStyle; set => mEffectStyle = value; }
    public Color effectColor { get => mEffectColor; set => mEffectColor = value; }
    public Vector2 effectDistance { get => mEffectDistance; set => mEffectDistance = value; }
    public Modifier modifier { get => mModifier; set => mModifier = value; }
    public UIFont bitmapFont { get => mFont; set { mFont = value; if (value != null) mTrueTypeFont = null; } }
    public Font trueTypeFont { get => mTrueTypeFont != null ? mTrueTypeFont : (mFont != null ? mFont.dynamicFont : null); set { mTrueTypeFont = value; if (value != null) mFont = null; } }
    public Object ambigiousFont { get => mFont != null ? mFont : mTrueTypeFont; set { if (value is UIFont f) bitmapFont = f; else if (value is Font t) trueTypeFont = t; } }
    public UIFont font { get => bitmapFont; set => bitmapFont = value; }
    public int lineWidth { get => width; set => width = value; }
    public int lineHeight { get => height; set => height = value; }
    public override Material material { get => mFont != null ? mFont.material : base.material; set => base.material = value; }

    public string processedText { get { if (mChanged) ProcessText(); return mProcessedText ?? ""; } }
    public Vector2 printedSize { get { if (mChanged) ProcessText(); return mPrintedSize; } }

    string ModifiedText()
    {
        switch (mModifier)
        {
            case Modifier.ToUppercase: return mText.ToUpperInvariant();
            case Modifier.ToLowercase: return mText.ToLowerInvariant();
            case Modifier.Custom: return customModifier != null ? customModifier(mText) : mText;
        }
        return mText;
    }

    // Sets NGUIText's state from this label's settings.
    public void UpdateNGUIText()
    {
        NGUIText.fontSize = mFontSize;
        NGUIText.fontStyle = mFontStyle;
        NGUIText.fontScale = 1f;
        NGUIText.rectWidth = mWidth;
        NGUIText.rectHeight = mHeight;
        NGUIText.regionWidth = mOverflow == Overflow.ResizeFreely ? 1000000 : mWidth;
        NGUIText.regionHeight = (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ? 1000000 : mHeight;
        NGUIText.maxLines = mMaxLineCount;
        NGUIText.gradient = mApplyGradient;
        NGUIText.gradientTop = mGradientTop;
        NGUIText.gradientBottom = mGradientBottom;
        NGUIText.encoding = mEncoding;
        NGUIText.premultiply = false;
        NGUIText.symbolStyle = mSymbols;
        NGUIText.spacingX = effectiveSpacingX;
        NGUIText.spacingY = effectiveSpacingY;
        // Automatic alignment always becomes Left here, whereas NGUI's picks Left, Right or Center
        // from the label's pivot.
        NGUIText.alignment = mAlignment == NGUIText.Alignment.Automatic ? NGUIText.Alignment.Left : mAlignment;
        NGUIText.bitmapFont = mFont;
        NGUIText.dynamicFont = trueTypeFont;
        NGUIText.Update(false);
    }
    public void ProcessText() => ProcessText(false, true);
    public void ProcessText(bool legacyMode, bool full)
    {
        mChanged = false;
        UpdateNGUIText();
        string s = ModifiedText();
        // ShrinkContent is handled like ClampContent: the text is wrapped to the label's size but
        // the font is never made smaller. NGUI instead steps the size down until the text fits.
        if (mOverflow == Overflow.ResizeFreely)
        {
            mProcessedText = s;
            mPrintedSize = NGUIText.CalculatePrintedSize(mProcessedText);
            SetDimensions(Mathf.Max(minWidth, Mathf.RoundToInt(mPrintedSize.x)), Mathf.Max(minHeight, Mathf.RoundToInt(mPrintedSize.y)));
        }
        else
        {
            if (mOverflow == Overflow.ResizeHeight) NGUIText.regionHeight = 1000000;
            NGUIText.WrapText(s, out mProcessedText, false);
            mPrintedSize = NGUIText.CalculatePrintedSize(mProcessedText);
            if (mOverflow == Overflow.ResizeHeight) SetDimensions(mWidth, Mathf.Max(minHeight, Mathf.RoundToInt(mPrintedSize.y)));
        }
    }
    public void ProcessAndRequest() => ProcessText();
    /// <summary>
    /// Only flags the text for reprocessing, whereas NGUI's also marks the widget itself as
    /// changed.
    /// </summary>
    public override void MarkAsChanged() { mChanged = true; }
    /// <summary>
    /// Empty here, whereas NGUI's snaps the label's position, scale and size to its printed text.
    /// </summary>
    public override void MakePixelPerfect() { }
    public void AssumeNaturalSize() { ProcessText(); }
    public bool Wrap(string text, out string final) => Wrap(text, out final, 1000000);
    public bool Wrap(string text, out string final, int height)
    {
        UpdateNGUIText();
        NGUIText.regionHeight = height;
        return NGUIText.WrapText(text, out final);
    }
    // Shifts printed positions (from NGUIText.Print...) by this label's pivot; returns the shift.
    public Vector2 ApplyOffset(BetterList<Vector3> verts, int start)
    {
        Vector2 po = pivotOffset;
        float fx = Mathf.Round(Mathf.Lerp(0f, -mWidth, po.x));
        float fy = Mathf.Round(Mathf.Lerp(mHeight, 0f, po.y));
        for (int i = start; i < verts.size; ++i) { Vector3 v = verts.buffer[i]; v.x += fx; v.y += fy; verts.buffer[i] = v; }
        return new Vector2(fx, fy);
    }
    public Vector2 CalculatePrintedSize(string text) { UpdateNGUIText(); return NGUIText.CalculatePrintedSize(text); }
    /// <summary>
    /// Always 0 in this stub, wherever the point is, whereas NGUI's finds the character under it.
    /// </summary>
    public int GetCharacterIndexAtPosition(Vector3 worldPos, bool precise) => 0;
    public int GetCharacterIndexAtPosition(Vector2 localPos, bool precise) => 0;
    /// <summary>
    /// These word lookups, and the URL lookups by position below, always give null here. NGUI's
    /// return the word or link at that place.
    /// </summary>
    public string GetWordAtPosition(Vector3 worldPos) => null;
    public string GetWordAtPosition(Vector2 localPos) => null;
    public string GetWordAtCharacterIndex(int characterIndex) => null;
    public string GetUrlAtPosition(Vector3 worldPos) => null;
    public string GetUrlAtPosition(Vector2 localPos) => null;
    public string GetUrlAtCharacterIndex(int characterIndex)
    {
        string s = processedText;
        int start = s.LastIndexOf("[url=", Mathf.Clamp(characterIndex, 0, Math.Max(0, s.Length - 1)), StringComparison.Ordinal);
        if (start < 0) return null;
        start += 5;
        int end = s.IndexOf("]", start, StringComparison.Ordinal);
        return end < 0 ? null : s.Substring(start, end - start);
    }
    /// <summary>
    /// Returns the index unchanged for every key. NGUI's moves it up or down a line, or to a line's
    /// start or end, for the Up, Down, Home and End keys.
    /// </summary>
    public int GetCharacterIndex(int currentIndex, KeyCode key) => currentIndex;
    /// <summary>
    /// Empty, so the label's text is left as it is. NGUI's set it from the current progress bar's
    /// value or percentage, or from the current popup list's selection.
    /// </summary>
    public void SetCurrentProgress() { }
    public void SetCurrentPercent() { }
    public void SetCurrentSelection() { }
}
