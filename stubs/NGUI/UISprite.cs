// Stands in for NGUI: UIBasicSprite, UISprite, UITexture, UIAtlas, UIFont and UISpriteData
// (what a sprite shows is kept by name; nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum AdvancedType { Invisible, Sliced, Tiled }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert = false;
    [SerializeField] protected Flip mFlip = Flip.Nothing;
    [SerializeField] protected bool mApplyGradient = false;
    [SerializeField] protected Color mGradientTop = Color.white;
    [SerializeField] protected Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
    public AdvancedType centerType = AdvancedType.Sliced;
    public AdvancedType leftType = AdvancedType.Sliced;
    public AdvancedType rightType = AdvancedType.Sliced;
    public AdvancedType bottomType = AdvancedType.Sliced;
    public AdvancedType topType = AdvancedType.Sliced;

    public virtual Type type { get => mType; set => mType = value; }
    public Flip flip { get => mFlip; set => mFlip = value; }
    public FillDirection fillDirection { get => mFillDirection; set => mFillDirection = value; }
    public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }
    public bool invert { get => mInvert; set => mInvert = value; }
    public bool applyGradient { get => mApplyGradient; set => mApplyGradient = value; }
    public Color gradientTop { get => mGradientTop; set => mGradientTop = value; }
    public Color gradientBottom { get => mGradientBottom; set => mGradientBottom = value; }
    public bool hasBorder { get { Vector4 b = border; return b.x != 0f || b.y != 0f || b.z != 0f || b.w != 0f; } }
    public virtual bool premultipliedAlpha => false;
    public virtual float pixelSize => 1f;
}

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;
    [SerializeField] bool mFillCenter = true;
    UISpriteData mBlank;

    public UIAtlas atlas { get => mAtlas; set => mAtlas = value; }
    public string spriteName { get => mSpriteName; set => mSpriteName = value; }
    /// <summary>
    /// GetAtlasSprite never returns null in this stub, because a missing atlas or an unmatched name
    /// falls back to the blank sprite. So isValid is always true here, unlike NGUI, where a sprite
    /// with no atlas gives null and is not valid.
    /// </summary>
    public bool isValid => GetAtlasSprite() != null;
    public bool fillCenter { get => mFillCenter; set => mFillCenter = value; }
    public override Material material { get => mAtlas != null ? mAtlas.spriteMaterial : base.material; set => base.material = value; }
    public override Texture mainTexture { get { var m = material; return m != null ? m.mainTexture : null; } set { } }
    public override float pixelSize => mAtlas != null ? mAtlas.pixelSize : 1f;
    public override Vector4 border
    {
        get
        {
            UISpriteData sp = GetAtlasSprite();
            return sp == null ? base.border : new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
        }
        set { }
    }

    // The atlas's sprite data; with no atlas (placeholder art) a blank sprite of the widget's size.
    public UISpriteData GetAtlasSprite()
    {
        UISpriteData sp = mAtlas != null && !string.IsNullOrEmpty(mSpriteName) ? mAtlas.GetSprite(mSpriteName) : null;
        if (sp != null) return sp;
        if (mBlank == null) mBlank = new UISpriteData();
        mBlank.name = mSpriteName;
        mBlank.width = mWidth;
        mBlank.height = mHeight;
        return mBlank;
    }
    public UISpriteData sprite => GetAtlasSprite();
    public UISpriteData GetSprite(string spriteName) => mAtlas != null ? mAtlas.GetSprite(spriteName) : null;
    public void SetAtlasSprite(UISpriteData sp) { mSpriteName = sp != null ? sp.name : ""; }
    /// <summary>
    /// Does nothing in this stub, unlike NGUI, which resizes the widget to the sprite's pixel
    /// dimensions.
    /// </summary>
    public override void MakePixelPerfect() { }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
    [SerializeField] Texture mTexture;
    [SerializeField] Shader mShader;
    [SerializeField] Vector4 mBorder = Vector4.zero;
    [SerializeField] bool mFixedAspect = false;

    public override Texture mainTexture
    {
        get => mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null);
        set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } }
    }
    public override Material material { get => mMat; set => mMat = value; }
    public override Shader shader { get => mMat != null ? mMat.shader : mShader; set => mShader = value; }
    public override bool premultipliedAlpha => false;
    public override Vector4 border { get => mBorder; set => mBorder = value; }
    public Rect uvRect { get => mRect; set => mRect = value; }
    public bool fixedAspect { get => mFixedAspect; set => mFixedAspect = value; }
    /// <summary>
    /// Does nothing in this stub, unlike NGUI, which resizes the widget to the texture's pixel
    /// dimensions.
    /// </summary>
    public override void MakePixelPerfect() { }
}


[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x = 0, y = 0, width = 0, height = 0;
    public int borderLeft = 0, borderRight = 0, borderTop = 0, borderBottom = 0;
    public int paddingLeft = 0, paddingRight = 0, paddingTop = 0, paddingBottom = 0;
    public Vector4 padding => new Vector4(paddingLeft, paddingBottom, paddingRight, paddingTop);
    public Vector4 border => new Vector4(borderLeft, borderBottom, borderRight, borderTop);
    public bool hasBorder => (borderLeft | borderRight | borderTop | borderBottom) != 0;
    public bool hasPadding => (paddingLeft | paddingRight | paddingTop | paddingBottom) != 0;
    public void SetRect(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public void SetPadding(int left, int bottom, int right, int top) { paddingLeft = left; paddingBottom = bottom; paddingRight = right; paddingTop = top; }
    public void SetBorder(int left, int bottom, int right, int top) { borderLeft = left; borderBottom = bottom; borderRight = right; borderTop = top; }
    public void CopyFrom(UISpriteData sd)
    {
        name = sd.name; x = sd.x; y = sd.y; width = sd.width; height = sd.height;
        borderLeft = sd.borderLeft; borderRight = sd.borderRight; borderTop = sd.borderTop; borderBottom = sd.borderBottom;
        paddingLeft = sd.paddingLeft; paddingRight = sd.paddingRight; paddingTop = sd.paddingTop; paddingBottom = sd.paddingBottom;
    }
    public void CopyBorderFrom(UISpriteData sd) { borderLeft = sd.borderLeft; borderRight = sd.borderRight; borderTop = sd.borderTop; borderBottom = sd.borderBottom; }
}

public class UIAtlas : MonoBehaviour
{
    [SerializeField] Material material;
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
    [SerializeField] float mPixelSize = 1f;
    [SerializeField] UIAtlas mReplacement;

    public Material spriteMaterial { get => mReplacement != null ? mReplacement.spriteMaterial : material; set => material = value; }
    /// <summary>
    /// Always false in this stub, and so are the UIFont shader flags below, where NGUI derives them
    /// from the material's shader.
    /// </summary>
    public bool premultipliedAlpha => false;
    public List<UISpriteData> spriteList { get => mReplacement != null ? mReplacement.spriteList : mSprites; set => mSprites = value; }
    public Texture texture => spriteMaterial != null ? spriteMaterial.mainTexture : null;
    public float pixelSize { get => mPixelSize; set => mPixelSize = value; }
    public UIAtlas replacement { get => mReplacement; set => mReplacement = value != this ? value : null; }
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (var s in spriteList) if (s != null && s.name == name) return s;
        return null;
    }
    /// <summary>
    /// Always null in this stub, unlike NGUI, which returns a random sprite name that begins with
    /// the given text.
    /// </summary>
    public string GetRandomSprite(string startsWith) => null;
    /// <summary>
    /// This and MarkAsChanged do nothing in this stub, unlike NGUI, where they refresh the widgets
    /// drawn with the atlas.
    /// </summary>
    public void MarkSpriteListAsChanged() { }
    public void SortAlphabetically() => mSprites.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
    public BetterList<string> GetListOfSprites()
    {
        var list = new BetterList<string>();
        foreach (var s in spriteList) if (s != null && !string.IsNullOrEmpty(s.name)) list.Add(s.name);
        return list;
    }
    public BetterList<string> GetListOfSprites(string match)
    {
        var list = new BetterList<string>();
        foreach (var s in spriteList) if (s != null && s.name != null && (string.IsNullOrEmpty(match) || s.name.Contains(match))) list.Add(s.name);
        return list;
    }
    public void MarkAsChanged() { }
    public static bool CheckIfRelated(UIAtlas a, UIAtlas b) => a != null && b != null && (a == b || a.replacement == b || b.replacement == a);
}

public class UIFont : MonoBehaviour
{
    [SerializeField] Material mMat;
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] Font mDynamicFont;
    [SerializeField] int mDynamicFontSize = 16;
    [SerializeField] FontStyle mDynamicFontStyle = FontStyle.Normal;
    [SerializeField] UIFont mReplacement;

    public Material material { get => mAtlas != null ? mAtlas.spriteMaterial : mMat; set => mMat = value; }
    public UIAtlas atlas { get => mAtlas; set => mAtlas = value; }
    public Font dynamicFont { get => mDynamicFont; set => mDynamicFont = value; }
    public FontStyle dynamicFontStyle { get => mDynamicFontStyle; set => mDynamicFontStyle = value; }
    public bool isDynamic => mDynamicFont != null;
    public int defaultSize { get => mDynamicFontSize; set => mDynamicFontSize = value; }
    public UIFont replacement { get => mReplacement; set => mReplacement = value != this ? value : null; }
    public Texture2D texture => material != null ? material.mainTexture as Texture2D : null;
    public bool premultipliedAlphaShader => false;
    public bool packedFontShader => false;
    public string spriteName { get; set; }
    public void MarkAsChanged() { }
    public static bool CheckIfRelated(UIFont a, UIFont b) => a != null && b != null && (a == b || a.replacement == b || b.replacement == a);
}
