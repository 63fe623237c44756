/*
 * Pushes an NGUI element away from a screen notch in landscape. Awake records the element's
 * original horizontal anchor offsets (UIWidget, else anchored UIPanel, else UIAnchor) and measures
 * the notch inset once. OnAdaptation, run from Start and polled in Update, reacts only when
 * Screen.orientation changes: it decides whether the configured side faces the notch and calls
 * ChangeSafeArea to shift or restore the anchors. Start then moves and widens the listed child
 * sprites by half the applied offset, and GetSafeAreaOffset is a standalone helper returning the
 * raw inset.
 */
using System.Collections.Generic;
using UnityEngine;

public class SafeArea : MonoBehaviour
{
    [HideInInspector]
    public ESafeArea eSafeArea;             //想设置的安全方向
    [HideInInspector]
    public ESafeAreaOffset eOffset;         //偏移偏量
    [HideInInspector]
    public List<string> listAutoSetNodes;   //自动横向缩放子节点绝对路径
    [HideInInspector]
    public float w;                         //偏移量

    bool isInSafeArea;   //是否当前SafeArea朝向
    UIWidget widget;     //UIWidget组件
    UIPanel panel;       //UIPanel组件
    UIAnchor anchor;     //UIAnchor组件
    /// <summary>
    /// Inset in pixels minus a 10-pixel margin, measured once in Awake for the orientation at that
    /// moment; it stays 0 if Awake runs in portrait.
    /// </summary>
    float width;         //不加偏移量的偏移值
    /// <summary>
    /// These are the anchor offsets as found in Awake, which ChangeSafeArea writes back when the
    /// guarded side is away from the notch.
    /// </summary>
    int leftAbsolute;    //四角偏移量
    int rightAbsolute;
    /// <summary>
    /// The UIAnchor's original pixelOffset.x, restored the same way.
    /// </summary>
    float pixelOffsetX;  //xy偏移量
    /// <summary>
    /// When true, the opposite anchor moves by the same amount, shifting the element instead of
    /// narrowing it.
    /// </summary>
    bool isAllOffset;    //是否左右同时缩放
    /// <summary>
    /// 增加脚本
    /// </summary>
    /// <param name="trans">对象</param>
    /// <param name="eSafeArea">非安全区方向</param>
    /// <param name="listAutoSetNodes">自动设置左右宽度UISprite子节点绝对路径</param>
    /// <param name="IsAllOffset">是否左右同时缩放</param>
    public static void AddComponent(Transform trans, ESafeArea eSafeArea, List<string> listAutoSetNodes = null, bool IsAllOffset = false, ESafeAreaOffset offset = ESafeAreaOffset.All)
    {
        if (trans != null)
        {
            SafeArea safeArea = trans.gameObject.AddComponent<SafeArea>();
            safeArea.eSafeArea = eSafeArea;
            safeArea.eOffset = offset;
            safeArea.isAllOffset = IsAllOffset;
            safeArea.listAutoSetNodes = listAutoSetNodes;
        }
        else
        {
            Debug.Log("trans is Null");
        }
    }

    void Awake()
    {
        // Only one of widget, panel or anchor is set, in that priority; a panel counts only when
        // it is anchored, and the last branch expects a UIAnchor on the object.
        if (GetComponent<UIWidget>() != null)
        {
            widget = GetComponent<UIWidget>();
            leftAbsolute = widget.leftAnchor.absolute;
            rightAbsolute = widget.rightAnchor.absolute;
        }
        else if (GetComponent<UIPanel>() != null && GetComponent<UIPanel>().isAnchored)
        {
            panel = GetComponent<UIPanel>();
            leftAbsolute = panel.leftAnchor.absolute;
            rightAbsolute = panel.rightAnchor.absolute;
        }
        else
        {
            anchor = GetComponent<UIAnchor>();
            pixelOffsetX = anchor.pixelOffset.x;
        }

        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            // For example, a safeArea.x of 88 gives a width of 78.
            width = Screen.safeArea.x - 10;
        }
        else if (Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            // On the right, the inset is the gap between the safe area's right edge and the screen
            // width.
            width = NGUITools.screenSize.x - (Screen.safeArea.width + Screen.safeArea.x) - 10;
        }
    }

    void Start()
    {
        // OnAdaptation runs first so that w is computed before the child sprites are sized from
        // it.
        OnAdaptation();
        AutoChangeSizeAndPos();
    }

    /// <summary>
    /// 自动横向缩放左右对称UISprite子节点
    /// </summary>
    void AutoChangeSizeAndPos()
    {
        if (listAutoSetNodes != null)
        {
            string childTransPath = "";
            for (int i = 0; i < listAutoSetNodes.Count; i++)
            {
                childTransPath = listAutoSetNodes[i];
                if (!string.IsNullOrEmpty(childTransPath))
                {
                    Transform childTrans = transform.Find(childTransPath);
                    if (childTrans != null)
                    {
                        UISprite childSprite = childTrans.GetComponent<UISprite>();
                        if (childSprite != null)
                        {
                            // With w at 39, a listed sprite moves 19.5 units left and grows by 19
                            // (w / 2 truncated to int); other eSafeArea values change neither
                            // position nor width but still refresh colliders.
                            if (eSafeArea == ESafeArea.Left)
                            {
                                childTrans.localPosition = new Vector3(childTrans.localPosition.x - w / 2, childTrans.localPosition.y, childTrans.localPosition.z);
                                childSprite.width += (int)(w / 2);
                            }
                            else if (eSafeArea == ESafeArea.Right)
                            {
                                childTrans.localPosition = new Vector3(childTrans.localPosition.x + w / 2, childTrans.localPosition.y, childTrans.localPosition.z);
                                childSprite.width += (int)(w / 2);
                            }

                            if (childTrans.GetComponent<Collider>() || childTrans.GetComponent<Collider2D>())
                            {
                                // An existing 3D or 2D collider is resized to the new sprite width
                                // and then follows later size changes.
                                childSprite.autoResizeBoxCollider = true;
                                childSprite.ResizeCollider();
                            }
                        }
                    }
                }
            }
        }
    }

    void ChangeSafeArea()
    {
        // Insets of 10 pixels or less, or an Awake in portrait, leave width at 0 or below, so
        // nothing changes.
        if (width > 0)
        {
            w = width;
            // For example, width 78 with Half gives w 39; values outside these four cases keep w
            // equal to width.
            switch (eOffset)
            {
                case ESafeAreaOffset.All:
                    w = width;
                    break;
                case ESafeAreaOffset.Half:
                    w = width * (1f / 2f);
                    break;
                case ESafeAreaOffset.OneFourth:
                    w = width * (1f / 4f);
                    break;
                case ESafeAreaOffset.ThirdFourth:
                    w = width * (3f / 4f);
                    break;
            }

            if (Screen.orientation == ScreenOrientation.LandscapeLeft)
            {
                if (isInSafeArea)
                {
                    switch (eSafeArea)
                    {
                        case ESafeArea.None:
                            break;
                        // Raising the left anchor's absolute offset by w moves the left edge w
                        // pixels right, clear of the notch; isAllOffset moves the right edge too,
                        // keeping the width.
                        case ESafeArea.Left:
                            if (widget != null)
                            {
                                // Values are added to the current anchors rather than the recorded
                                // originals; only the restore branch resets them.
                                widget.leftAnchor.absolute += (int)w;
                                if (isAllOffset)
                                {
                                    widget.rightAnchor.absolute += (int)w;
                                }
                            }
                            else if (panel != null)
                            {
                                panel.leftAnchor.absolute += (int)w;
                            }
                            else
                            {
                                anchor.pixelOffset.x += w;
                            }
                            break;
                        case ESafeArea.Right:
                            if (widget != null)
                            {
                                widget.rightAnchor.absolute += (int)w;
                                if (isAllOffset)
                                {
                                    widget.leftAnchor.absolute += (int)w;
                                }
                            }
                            else if (panel != null)
                            {
                                panel.rightAnchor.absolute += (int)w;
                            }
                            else
                            {
                                anchor.pixelOffset.x += w;
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // When the guarded side is away from the notch in this orientation, the
                    // offsets recorded in Awake are put back.
                    if (widget != null)
                    {
                        widget.leftAnchor.absolute = leftAbsolute;
                        widget.rightAnchor.absolute = rightAbsolute;
                    }
                    else if (panel != null)
                    {
                        panel.leftAnchor.absolute = leftAbsolute;
                        panel.rightAnchor.absolute = rightAbsolute;
                    }
                    else
                    {
                        anchor.pixelOffset.x = pixelOffsetX;
                    }
                }
            }
            else if (Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                if (isInSafeArea)
                {
                    switch (eSafeArea)
                    {
                        case ESafeArea.None:
                            break;
                        case ESafeArea.Left:
                            if (widget != null)
                            {
                                widget.rightAnchor.absolute -= (int)w;
                                if (isAllOffset)
                                {
                                    widget.leftAnchor.absolute -= (int)w;
                                }
                            }
                            else if (panel != null)
                            {
                                panel.rightAnchor.absolute -= (int)w;
                            }
                            else
                            {
                                anchor.pixelOffset.x -= w;
                            }
                            break;
                        case ESafeArea.Right:
                            // In LandscapeRight, a Right-guarded element has w subtracted from its
                            // left anchor, and from the right one as well with isAllOffset; a
                            // panel or UIAnchor moves by minus w.
                            if (widget != null)
                            {
                                widget.leftAnchor.absolute -= (int)w;
                                if (isAllOffset)
                                {
                                    widget.rightAnchor.absolute -= (int)w;
                                }
                            }
                            else if (panel != null)
                            {
                                panel.leftAnchor.absolute -= (int)w;
                            }
                            else
                            {
                                anchor.pixelOffset.x -= w;
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    if (widget != null)
                    {
                        widget.leftAnchor.absolute = leftAbsolute;
                        widget.rightAnchor.absolute = rightAbsolute;
                    }
                    else if (panel != null)
                    {
                        panel.leftAnchor.absolute = leftAbsolute;
                        panel.rightAnchor.absolute = rightAbsolute;
                    }
                    else
                    {
                        anchor.pixelOffset.x = pixelOffsetX;
                    }
                }
            }

            // Anchor field edits take effect only after UpdateAnchors; for a UIAnchor, re-enabling
            // the component lets it run again with the new pixelOffset.
            if (widget != null)
            {
                widget.UpdateAnchors();
            }
            else if (panel != null)
            {
                panel.UpdateAnchors();
            }
            else
            {
                anchor.enabled = true;
            }
        }
    }

    void Update()
    {
        OnAdaptation();
    }

    /// <summary>
    /// This starts as Portrait, so an object that begins in portrait skips the first adaptation,
    /// while one that begins in landscape adapts on its first call.
    /// </summary>
    ScreenOrientation screenOrientation = ScreenOrientation.Portrait;

    public void OnAdaptation()
    {
        // Work is done only on an orientation change, so polling from Update costs a single
        // comparison per frame.
        if (screenOrientation != Screen.orientation)
        {
            switch (eSafeArea)
            {
                case ESafeArea.Left:
                    // Left counts as exposed in every orientation except LandscapeRight, and Right
                    // only in LandscapeRight.
                    isInSafeArea = Screen.orientation != ScreenOrientation.LandscapeRight;
                    break;
                case ESafeArea.Right:
                    isInSafeArea = Screen.orientation == ScreenOrientation.LandscapeRight;
                    break;
                case ESafeArea.None:
                    break;
            }
            ChangeSafeArea();
            screenOrientation = Screen.orientation;
        }
    }

    /// <summary>
    /// 获得非安全偏移值
    /// </summary>
    /// <returns></returns>
    public static float GetSafeAreaOffset(bool isAspectRatio = false)
    {
        float offset = 0;
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            offset = Screen.safeArea.x;
        }
        else if (Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            offset = NGUITools.screenSize.x - (Screen.safeArea.width + Screen.safeArea.x);
        }

        if (isAspectRatio && offset == 0)
        {
            // This is a fallback for wide screens that report no inset: 2340x1080 gives 2.167,
            // minus 16/9 is 0.389, times 10 truncates to 3 steps, so the offset is 120 pixels.
            float fAspectRatio = (float)Screen.width / Screen.height;
            if (fAspectRatio > 1.8f)
            {
                const float rate16_9 = 16f / 9;
                int nSpan = (int)((fAspectRatio - rate16_9) * 10);
                offset += (40 * nSpan);
            }
        }
        return offset;
    }
}
