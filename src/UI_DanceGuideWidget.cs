/*
 * Runs a tutorial overlay with two parts: a dialog box with an animated guide character, and a
 * finger pointer with a framed highlight and a text bubble around a target UI object. ShowDialog
 * fills the dialog and keeps its continue button unusable until the guide animation starts;
 * OnClickDialog then hides the dialog and raises OnClickDialogEvent. ShowFinger finds the target's
 * position and size, places a finger and a frame there, and raises the target's widget depths.
 * ShowTextAndFinger places the text bubble against that frame, so ShowFinger must run first.
 * HideTextAndFinger undoes all of it.
 */
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_DanceGuideWidget : UI_BaseWidget
{
    public enum FingerType
    {
        LeftClick,
        RightClick,
        RightHandRightSlide,
        RightPress,
        LeftHandUpSlide,
        LeftPress,
    }
    /// <summary>
    /// Set by the owner; invoked only when OnClickDialog accepts a click, right after the dialog is
    /// hidden.
    /// </summary>
    public Action OnClickDialogEvent;
    [SerializeField]
    GameObject m_greyBackground;
    [SerializeField]
    GameObject m_fingerLeftClick;
    [SerializeField]
    GameObject m_fingerRightClick;
    [SerializeField]
    GameObject m_fingerRightPress;
    [SerializeField]
    GameObject m_fingerRightSlide;
    [SerializeField]
    GameObject m_fingerLeftPress;
    [SerializeField]
    GameObject m_fingerLeftHandUpSlide;
    [SerializeField]
    UISprite m_frameOfTarget1;
    [SerializeField]
    UISprite m_frameOfTarget2;

    [SerializeField]
    UISprite m_spriteNearButton;
    [SerializeField]
    UILabel m_labelNearButton;
    /// <summary>
    /// Arrow sprites on the text bubble, indexed by ShowTextAndFinger: 0 Bottom, 1 Top, 2
    /// Right/TopRight, 3 Left/TopLeft, so at least four entries are needed.
    /// </summary>
    [SerializeField]
    GameObject[] m_triangles;

    [SerializeField]
    BackAndForthWindow m_actionDialog;
    [SerializeField]
    UILabel m_labelDialog;
    [SerializeField]
    UILabel m_labelDialogAndGoods;
    [SerializeField]
    UIGrid m_gridGoods;
    [SerializeField]
    GameObject m_buttonDialog;

    [SerializeField]
    UITexture m_textureGuider;

    /// <summary>
    /// Taken from GuiderManager.Instance in Start; disposed and cleared in OnDestroy.
    /// </summary>
    GuiderManager m_guider;
    /// <summary>
    /// Remembered by ShowDialog for the delayed PlayGuiderAction call.
    /// </summary>
    GuiderData.ActionType m_nextGuiderAction;
    /// <summary>
    /// Its widgets carry a +1000 depth offset while set; the next ShowFinger or HideFinger removes
    /// it.
    /// </summary>
    GameObject m_target;               // 被高亮的对象
    Collider m_colliderBtnDialog;

    public bool ActiveGreyBackground
    {
        set { m_greyBackground.SetActive(value); }
    }

    /// <summary>
    /// ShowDialog uses m_guider and m_colliderBtnDialog, so it depends on Start having run first.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_buttonDialog).onClick = OnClickDialog;
        m_colliderBtnDialog = m_buttonDialog.GetComponent<Collider>();

        m_guider = GuiderManager.Instance;
        m_guider.SetStyle(GuiderManager.Style.OnlyDabai);
        m_textureGuider.mainTexture = m_guider.Texture;
    }

    void OnDestroy()
    {
        if (m_guider != null)
        {
            m_guider.Dispose();
            m_guider = null;
        }
    }

    #region 对话
    /// <summary>
    /// With goods, the text goes to m_labelDialogAndGoods and one item per reward is created in the
    /// grid at 0.7 scale; otherwise only m_labelDialog is shown. Old grid children are destroyed
    /// first so items from an earlier dialog do not remain.
    /// </summary>
    public void ShowDialog(string content, GuiderData.ActionType actionType, List<RewardItem> goods = null)
    {
        bool hasGoods = goods != null && goods.Count > 0;

        m_labelDialog.gameObject.SetActive(!hasGoods);
        if (m_labelDialogAndGoods)
        {
            m_labelDialogAndGoods.gameObject.SetActive(hasGoods);
        }
        if (m_gridGoods)
        {
            foreach (Transform child in m_gridGoods.transform)
            {
                Destroy(child.gameObject);
            }
        }

        if (hasGoods)
        {
            m_labelDialogAndGoods.text = content;

            for (int i = 0; i < goods.Count; ++i)
            {
                GoodsItemCtrl goodsItemCtrl = GoodsItemCtrl.Create(m_gridGoods.gameObject);
                goodsItemCtrl.Show(goods[i], false, false, true);
                goodsItemCtrl.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            }
            m_gridGoods.Reposition();
        }
        else
        {
            m_labelDialog.text = content;
        }

        // A click needs two things: the dialog's OnShow callback must re-enable the collider, and
        // PlayGuiderAction must show the button again 0.4 s later.
        m_colliderBtnDialog.enabled = false;
        m_actionDialog.Show();
        m_actionDialog.OnShow = () =>
        {
            m_colliderBtnDialog.enabled = true;
        };
        m_nextGuiderAction = actionType;
        m_buttonDialog.SetActive(false);
        // Invoke finds the method by its name string, so renaming PlayGuiderAction without
        // updating this string stops the delayed call.
        Invoke("PlayGuiderAction", 0.4f);
        m_guider.TryOpenLight();

    }

    void PlayGuiderAction()
    {
        m_guider.PlayDabaiAction(m_nextGuiderAction);
        m_guider.PlayXiaohuliAction(m_nextGuiderAction);
        m_buttonDialog.SetActive(true);
    }

    void HideDialog()
    {
        m_buttonDialog.SetActive(false);
        m_actionDialog.Hide();
    }
    /// <summary>
    /// Acts only while the m_labelDialog component itself is enabled.
    /// </summary>
    void OnClickDialog(GameObject obj)
    {
        if (m_labelDialog.enabled)
        {
            HideDialog();
            if (OnClickDialogEvent != null)
            {
                OnClickDialogEvent();
            }
        }
    }
    #endregion

    #region 外框和手指
    /// <summary>
    /// Places the bubble just outside the frame chosen by useFrame1, after ShowFinger has moved and
    /// sized that frame. Top and Bottom centre it horizontally above or below the frame. Left and
    /// Right centre it vertically beside the frame. TopLeft and TopRight put it beside the frame
    /// with the top edges aligned. Example for TopRight: a frame at (100,50) sized 200x120 and a
    /// 160x60 bubble give x = 100+100+80 = 280 and y = 50+60-30 = 80.
    /// </summary>
    public void ShowTextAndFinger(
        FingerType fingerType,
        GameObject target,
        string content,
        NoviceGuideConfig.ContentPos contentPos,
        bool useFrame1 = true)
    {
        UISprite frame = useFrame1 ? m_frameOfTarget1 : m_frameOfTarget2;
        this.ShowFinger(fingerType, target, useFrame1);
        m_spriteNearButton.gameObject.SetActive(true);

        m_labelNearButton.text = content;
        // Only the arrow that matches contentPos stays active.
        m_triangles[1].SetActive(contentPos == NoviceGuideConfig.ContentPos.Top);
        m_triangles[0].SetActive(contentPos == NoviceGuideConfig.ContentPos.Bottom);
        m_triangles[3].SetActive(contentPos == NoviceGuideConfig.ContentPos.Left || contentPos == NoviceGuideConfig.ContentPos.TopLeft);
        m_triangles[2].SetActive(contentPos == NoviceGuideConfig.ContentPos.Right || contentPos == NoviceGuideConfig.ContentPos.TopRight);

        float x;
        float y;

        Vector3 parentLocalPos = frame.transform.localPosition;
        Vector2 frameWH = new Vector2(frame.width, frame.height);
        switch (contentPos)
        {
            case NoviceGuideConfig.ContentPos.Top:
                x = parentLocalPos.x;

                y = parentLocalPos.y + frameWH.y / 2
                            + m_spriteNearButton.height / 2f;

                break;
            case NoviceGuideConfig.ContentPos.Bottom:
                x = parentLocalPos.x;
                y = parentLocalPos.y - frameWH.y / 2
                            - m_spriteNearButton.height / 2f;
                break;

            case NoviceGuideConfig.ContentPos.Left:
                x = parentLocalPos.x - frameWH.x / 2
                            - m_spriteNearButton.width / 2f;
                y = parentLocalPos.y;
                break;
            case NoviceGuideConfig.ContentPos.Right:
                x = parentLocalPos.x + frameWH.x / 2
                            + m_spriteNearButton.width / 2f;
                y = parentLocalPos.y;
                break;

            case NoviceGuideConfig.ContentPos.TopLeft:
                x = parentLocalPos.x - frameWH.x / 2
                            - m_spriteNearButton.width / 2f;
                y = parentLocalPos.y + frameWH.y / 2
                            - m_spriteNearButton.height / 2f;
                break;
            case NoviceGuideConfig.ContentPos.TopRight:
                x = parentLocalPos.x + frameWH.x / 2
                            + m_spriteNearButton.width / 2f;
                y = parentLocalPos.y + frameWH.y / 2
                            - m_spriteNearButton.height / 2f;
                break;
            default:
                // Any other ContentPos throws, but only after the finger, frame and arrows have
                // already been shown.
                throw new InvalidOperationException("Unknown content pos: " + contentPos);
        }
        m_spriteNearButton.transform.localPosition = new Vector3(x, y);
    }

    /// <summary>
    /// Converts the collider centre to world space through its parent and back into the frame's
    /// parent space, so the frame lines up even when the two have different parents. The frame is
    /// 40 larger on each axis, so an 80x40 collider gives a 120x80 frame.
    /// </summary>
    public void ShowFrame2(BoxCollider target)
    {
        UISprite frame = m_frameOfTarget2;

        var localPos = target.transform.localPosition + target.center;
        var worldPos = target.transform.parent.TransformPoint(localPos);
        localPos = frame.transform.parent.InverseTransformPoint(worldPos);

        frame.gameObject.SetActive(true);
        frame.transform.localPosition = localPos;
        frame.width = (int)target.size.x + 40;
        frame.height = (int)target.size.y + 40;
    }
    public void HideFrame2()
    {
        m_frameOfTarget2.gameObject.SetActive(false);
    }

    public void HideTextAndFinger()
    {
        HideFinger();
        m_spriteNearButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the first BoxCollider found in target or its children for position and size. Without
    /// one it falls back to the first UIWidget's local position and size, taken as they are with no
    /// space conversion. Any FingerType not listed throws.
    /// </summary>
    public void ShowFinger(FingerType fingerType, GameObject target, bool useFrame1)
    {
        UISprite frame = useFrame1 ? m_frameOfTarget1 : m_frameOfTarget2;

        // 指定手指类型
        GameObject finger;
        switch (fingerType)
        {
            case FingerType.LeftClick:
                finger = m_fingerLeftClick;
                break;
            case FingerType.RightClick:
                finger = m_fingerRightClick;
                break;
            case FingerType.RightHandRightSlide:
                finger = m_fingerRightSlide;
                break;
            case FingerType.RightPress:
                finger = m_fingerRightPress;
                break;
            case FingerType.LeftPress:
                finger = m_fingerLeftPress;
                break;
            case FingerType.LeftHandUpSlide:
                finger = m_fingerLeftHandUpSlide;
                break;
            default:
                throw new InvalidOperationException();
        }

        // 指定按钮的大小和位置
        var colliderBZ = target.GetComponentInChildren<BoxCollider>();
        Vector3 localPos;
        int width, height;
        if (colliderBZ)
        {
            localPos = colliderBZ.transform.localPosition + colliderBZ.center;
            var worldPos = colliderBZ.transform.parent.TransformPoint(localPos);
            localPos = finger.transform.parent.InverseTransformPoint(worldPos);
            width = (int)colliderBZ.size.x;
            height = (int)colliderBZ.size.y;
        }
        else
        {
            var widgetBZ = target.GetComponentInChildren<UIWidget>();
            localPos = widgetBZ.transform.localPosition;
            width = widgetBZ.width;
            height = widgetBZ.height;
        }

        // The finger and frame share one centre; adding 40 to each side length leaves a 20-unit
        // margin on every side.
        finger.transform.localPosition = localPos;
        finger.SetActive(true);

        frame.gameObject.SetActive(true);
        frame.transform.localPosition = localPos;
        frame.width = width + 40;
        frame.height = height + 40;

        // Puts the previous target back to its depth before raising the new one, so only one
        // target is raised at a time; in NGUI a higher depth draws on top.
        if (m_target)
        {
            OffsetDepth(m_target, -1000);
        }
        m_target = target;
        OffsetDepth(target, 1000);
    }

    /// <summary>
    /// Turns off every child under the finger parent, not only the finger last used, then hides
    /// both frames and removes the depth raise.
    /// </summary>
    void HideFinger()
    {
        foreach (Transform child in m_fingerLeftClick.transform.parent)
        {
            child.gameObject.SetActive(false);
        }

        m_frameOfTarget1.gameObject.SetActive(false);
        m_frameOfTarget2.gameObject.SetActive(false);

        if (m_target)
        {
            OffsetDepth(m_target, -1000);
            m_target = null;
        }
    }

    /// <summary>
    /// Recursively adds offset to the UIWidget on obj and on every descendant. Applying +1000 and
    /// later -1000 restores the original depths only if the hierarchy has not changed in between.
    /// </summary>
    void OffsetDepth(GameObject obj, int offset)
    {
        if (!obj)
        {
            return;
        }

        var widget = obj.GetComponent<UIWidget>();
        if (widget)
        {
            widget.depth += offset;
        }
        foreach (Transform child in obj.transform)
        {
            OffsetDepth(child.gameObject, offset);
        }
    }
    #endregion
}
