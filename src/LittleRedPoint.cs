/*
 * Wraps a red-dot badge widget created under a parent and tied to a feature key, which is checked
 * with GameHelper.IsOpen. Instances built with a condition delegate are driven by that condition,
 * which Refresh evaluates while the parent is active. Instances built with a string key have no
 * condition, so EventShow is true for them. Those are shown or hidden from outside through Show.
 */
using System; using GameHelper = JallaRa.GameHelper;
using UnityEngine;

public class LittleRedPoint
{
    Func<bool> m_condition;
    LittleRedPointWidget m_ui;
    public string RedPointKey { get; private set; }

    eFuncOpenKey m_systemType;

    /// <summary>
    /// True only for key-based instances: every condition constructor rejects a null delegate, and
    /// the key constructors never set one.
    /// </summary>
    public bool EventShow => m_condition == null;
    /// <summary>
    /// Uses UnityEngine.Object's implicit bool conversion, so this turns false once the widget has
    /// been destroyed.
    /// </summary>
    public bool Exist => m_ui;

    public LittleRedPoint(eFuncOpenKey systemType, UIWidget parent, LittleRedPointWidget.Location location, UnityEngine.Vector3 offset, Func<bool> condition)
    {
        // Null is rejected here because Refresh invokes the delegate without checking it.
        if (condition == null)
        {
            throw new ArgumentNullException("condition");
        }
        m_systemType = systemType;
        m_condition = condition;
        m_ui = LittleRedPointWidget.Create(parent, location, offset);
    }

    public LittleRedPoint(eFuncOpenKey systemType, UIWidget parent, UnityEngine.Vector3 pos, Func<bool> condition)
    {
        if (condition == null)
        {
            throw new ArgumentNullException("condition");
        }
        m_systemType = systemType;
        m_condition = condition;
        m_ui = LittleRedPointWidget.Create(parent, pos);
    }

    public LittleRedPoint(eFuncOpenKey systemType, UIWidget parent, UnityEngine.Vector3 pos, string spriteName, Func<bool> condition)
    {
        if (condition == null)
        {
            throw new ArgumentNullException("condition");
        }
        m_systemType = systemType;
        m_condition = condition;
        m_ui = LittleRedPointWidget.Create(parent, pos, spriteName);
    }

    public LittleRedPoint(eFuncOpenKey systemType, Transform parent, int depth, Vector3 pos, Func<bool> condition)
    {
        if (condition == null)
        {
            throw new ArgumentNullException("condition");
        }
        m_systemType = systemType;
        m_condition = condition;
        m_ui = LittleRedPointWidget.Create(parent, depth, pos);
    }

    public void Refresh()
    {
        // Skips the update while the parent is inactive in the hierarchy, so the badge keeps its
        // previous Show value.
        if (m_ui.transform.parent.gameObject.activeInHierarchy)
        {
            // The condition runs only when the feature is open; a closed feature forces the badge
            // off without calling the delegate.
            bool isShow = GameHelper.IsOpen(m_systemType) ? m_condition() : false;
            m_ui.Show = isShow;
        }
    }

    public LittleRedPoint(eFuncOpenKey systemType, UIWidget parent, UnityEngine.Vector3 pos, string key)
    {
        m_systemType = systemType;
        RedPointKey = key;
        m_ui = LittleRedPointWidget.Create(parent, pos);
    }

    /// <summary>
    /// 在父节点下新建一个红点
    /// </summary>
    public LittleRedPoint(eFuncOpenKey systemType, Transform parent, int depth, Vector3 pos, string key)
    {
        m_systemType = systemType;
        RedPointKey = key;
        m_ui = LittleRedPointWidget.Create(parent, depth, pos);
    }

    /// <summary>
    /// 在父节点下新建一个红点
    /// </summary>
    public LittleRedPoint(eFuncOpenKey systemType, UIWidget parent, LittleRedPointWidget.Location location, UnityEngine.Vector3 offset, string key)
    {
        m_systemType = systemType;
        RedPointKey = key;
        m_ui = LittleRedPointWidget.Create(parent, location, offset);
    }

    public void Show(bool show)
    {
        // A request to show is turned into hide when the feature is not open; a request to hide
        // passes straight through.
        if (show)
        {
            show = GameHelper.IsOpen(m_systemType);
        }
        m_ui.Show = show;
    }
}
