// Stands in for NGUI: UIInput, UIToggle, UICheckBox (the game's NGUI checkbox), UIButtonColor, UIButton,
// UIButtonScale, UIProgressBar, UISlider, UIScrollBar, UIPopupList and UIToggledObjects.
// Values and handlers behave; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name, Filename }
    public enum KeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }
    public enum OnReturnKey { Default, Submit, NewLine }
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public OnReturnKey onReturnKey = OnReturnKey.Default;
    public KeyboardType keyboardType = KeyboardType.Default;
    public bool hideInput = false;
    public bool selectAllTextOnFocus = true;
    public Validation validation = Validation.None;
    public int characterLimit = 0;
    public string savedAs;
    public GameObject selectOnTab;
    public Color activeTextColor = Color.white;
    public Color caretColor = new Color(1f, 1f, 1f, 0.8f);
    public Color selectionColor = new Color(1f, 223f / 255f, 141f / 255f, 0.5f);
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnValidate onValidate;

    [SerializeField] protected string mValue = "";
    [NonSerialized] protected string mDefaultText = "";
    [NonSerialized] protected Color mDefaultColor = Color.white;
    [NonSerialized] bool mDoInit = true;
    [NonSerialized] int mCursor = 0;

    public string defaultText { get { if (mDoInit) Init(); return mDefaultText; } set { if (mDoInit) Init(); mDefaultText = value; UpdateLabel(); } }
    public Color defaultColor { get { if (mDoInit) Init(); return mDefaultColor; } set { mDefaultColor = value; UpdateLabel(); } }
    public bool inputShouldBeHidden => hideInput && label != null && !label.multiLine && inputType != InputType.Password;
    public string text { get => value; set => this.value = value; }
    public string value
    {
        get { if (mDoInit) Init(); return mValue ?? ""; }
        set => Set(value);
    }
    public bool selected { get => isSelected; set => isSelected = value; }
    public bool isSelected
    {
        get => selection == this;
        set
        {
            if (!value) { if (isSelected) { UICamera.selectedObject = null; if (selection == this) { selection = null; UpdateLabel(); } } }
            else { UICamera.selectedObject = gameObject; if (selection != this) { selection = this; UpdateLabel(); } }
        }
    }
    public int cursorPosition { get => isSelected ? mCursor : value.Length; set { mCursor = Mathf.Clamp(value, 0, this.value.Length); } }
    /// <summary>
    /// Both selection ends map to the single cursor here, so no range can be selected; NGUI keeps a
    /// separate start and end.
    /// </summary>
    public int selectionStart { get => cursorPosition; set => cursorPosition = value; }
    public int selectionEnd { get => cursorPosition; set => cursorPosition = value; }
    public UITexture caret => null;

    public void Set(string value, bool notify = true)
    {
        if (mDoInit) Init();
        value = Validate(value ?? "");
        if (mValue == value) return;
        mValue = value;
        mCursor = value.Length;
        UpdateLabel();
        if (notify) ExecuteOnChange();
    }
    protected void ExecuteOnChange()
    {
        if (current == null && EventDelegate.IsValid(onChange))
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
    public string Validate(string val)
    {
        if (string.IsNullOrEmpty(val)) return "";
        var sb = new StringBuilder(val.Length);
        foreach (char ch in val)
        {
            char c = ch;
            if (onValidate != null) c = onValidate(sb.ToString(), sb.Length, c);
            else if (validation != Validation.None) c = Validate(sb.ToString(), sb.Length, c);
            if (c != 0) sb.Append(c);
        }
        if (characterLimit > 0 && sb.Length > characterLimit) return sb.ToString(0, characterLimit);
        return sb.ToString();
    }
    protected char Validate(string text, int pos, char ch)
    {
        switch (validation)
        {
            case Validation.Integer:
                if (ch >= '0' && ch <= '9') return ch;
                return ch == '-' && pos == 0 && !text.Contains("-") ? ch : (char)0;
            case Validation.Float:
                if (ch >= '0' && ch <= '9') return ch;
                if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                return ch == '.' && !text.Contains(".") ? ch : (char)0;
            case Validation.Alphanumeric:
                return char.IsLetterOrDigit(ch) && ch < 128 ? ch : (char)0;
            case Validation.Username:
                if (ch >= 'A' && ch <= 'Z') return (char)(ch - 'A' + 'a');
                return (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9') ? ch : (char)0;
            case Validation.Name:
                if (char.IsLetter(ch)) return pos == 0 || text[pos - 1] == ' ' ? char.ToUpperInvariant(ch) : char.ToLowerInvariant(ch);
                if (ch == ' ' && pos > 0 && text[pos - 1] != ' ') return ch;
                return ch == '\'' && pos > 0 && !text.Contains("'") ? ch : (char)0;
            case Validation.Filename:
                return "\\/:*?\"<>|\t\n".IndexOf(ch) >= 0 ? (char)0 : ch;
        }
        return ch;
    }
    // As NGUI's: the selected input submits on Return (or the keypad's Enter) unless Return makes a new line.
    protected virtual void Update()
    {
        if (isSelected && onReturnKey != OnReturnKey.NewLine && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)))
        {
            Submit();
            UICamera.Notify(gameObject, "OnSubmit", null);
        }
    }
    public void Submit()
    {
        if (!NGUITools.GetActive(this)) return;
        if (current == null)
        {
            current = this;
            EventDelegate.Execute(onSubmit);
            current = null;
        }
        SaveToPlayerPrefs(mValue);
    }
    public void UpdateLabel()
    {
        if (label == null) return;
        if (mDoInit) Init();
        string full = mValue ?? "";
        if (string.IsNullOrEmpty(full)) label.text = isSelected ? "" : mDefaultText;
        else label.text = inputType == InputType.Password ? new string('*', full.Length) : full;
    }
    public void RemoveFocus() => isSelected = false;
    public void SaveValue() => SaveToPlayerPrefs(mValue);
    public void LoadValue()
    {
        if (string.IsNullOrEmpty(savedAs) || !PlayerPrefs.HasKey(savedAs)) return;
        value = PlayerPrefs.GetString(savedAs);
    }
    protected void SaveToPlayerPrefs(string val)
    {
        if (string.IsNullOrEmpty(savedAs)) return;
        if (string.IsNullOrEmpty(val)) PlayerPrefs.DeleteKey(savedAs); else PlayerPrefs.SetString(savedAs, val);
    }
    protected void Init()
    {
        if (!mDoInit || label == null) return;
        mDoInit = false;
        mDefaultText = label.text;
        mDefaultColor = label.color;
        label.supportEncoding = false;
        UpdateLabel();
    }
    protected virtual void Start()
    {
        if (mDoInit) Init();
        if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs)) LoadValue();
        else UpdateLabel();
    }
    protected virtual void OnSelect(bool isSelected)
    {
        if (isSelected) selection = this;
        else if (selection == this) selection = null;
        UpdateLabel();
    }
    protected virtual void OnDisable() { if (selection == this) selection = null; }
}

public class UIToggle : UIWidgetContainer
{
    public delegate bool Validate(bool choice);
    public static BetterList<UIToggle> list = new BetterList<UIToggle>();
    public static UIToggle current;

    public int group = 0;
    public UIWidget activeSprite;
    public bool invertSpriteState = false;
    public Animation activeAnimation;
    public Animator animator;
    public bool startsActive = false;
    public bool instantTween = false;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public Validate validator;
    [SerializeField] GameObject eventReceiver;
    [SerializeField] string functionName = "OnActivate";
    [NonSerialized] bool mIsActive = true;
    [NonSerialized] bool mStarted = false;

    public bool value
    {
        get => mStarted ? mIsActive : startsActive;
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone || !mStarted) Set(value);
        }
    }
    /// <summary>
    /// Always true in this stub; NGUI checks that the toggle's collider is enabled.
    /// </summary>
    public bool isColliderEnabled => true;
    public bool isChecked { get => value; set => this.value = value; }

    public static UIToggle GetActiveToggle(int group)
    {
        for (int i = 0; i < list.size; ++i)
        {
            UIToggle t = list[i];
            if (t != null && t.group == group && t.mIsActive) return t;
        }
        return null;
    }

    protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    protected virtual void OnDisable() { list.Remove(this); }
    public void Start()
    {
        if (mStarted) return;
        if (activeSprite != null) activeSprite.alpha = invertSpriteState ? 1f : 0f;
        mIsActive = !startsActive;
        mStarted = true;
        bool instant = instantTween;
        instantTween = true;
        Set(startsActive);
        instantTween = instant;
    }
    protected virtual void OnClick()
    {
        if (enabled && isColliderEnabled && UICamera.currentTouchID != -2) value = !value;
    }
    public void Set(bool state, bool notify = true)
    {
        if (validator != null && !validator(state)) return;
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            if (activeSprite != null) activeSprite.alpha = (state != invertSpriteState) ? 1f : 0f;
            return;
        }
        if (mIsActive == state) return;
        if (group != 0 && state)
        {
            for (int i = 0, imax = list.size; i < imax;)
            {
                UIToggle cb = list[i];
                if (cb != this && cb.group == group) cb.Set(false);
                if (list.size != imax) { imax = list.size; i = 0; } else ++i;
            }
        }
        mIsActive = state;
        // The alpha is set at once here; NGUI fades the sprite over time unless instantTween is
        // set, and also plays activeAnimation and animator, which this stub never touches.
        if (activeSprite != null) activeSprite.alpha = (state != invertSpriteState) ? 1f : 0f;
        if (notify && current == null)
        {
            UIToggle tog = current;
            current = this;
            if (EventDelegate.IsValid(onChange)) EventDelegate.Execute(onChange);
            else if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) NGUIInput.Send(eventReceiver, functionName, mIsActive);
            current = tog;
        }
    }
}

// The game's NGUI checkbox (the older UICheckbox with the game's additions: a change delegate that
// gets the box, mIndex and labelChild). Groups work as UIToggle's: turning one on turns the others off.
public class UICheckBox : UIWidgetContainer
{
    public delegate void OnChange(UICheckBox box);
    public static BetterList<UICheckBox> list = new BetterList<UICheckBox>();
    public static UICheckBox current;

    public int group = 0;
    public int mIndex = 0;
    public UILabel labelChild;
    public UIWidget checkSprite;
    public UIWidget activeSprite { get => checkSprite; set => checkSprite = value; }
    public Animation checkAnimation;
    public bool startsActive = false;
    public bool startsChecked { get => startsActive; set => startsActive = value; }
    public bool instantTween = false;
    public bool optionCanBeNone = false;
    public Transform radioButtonRoot;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public OnChange onChange;
    public OnChange onStateChange { get => onChange; set => onChange = value; }
    [NonSerialized] bool mIsActive = true;
    [NonSerialized] bool mStarted = false;

    public bool value
    {
        get => mStarted ? mIsActive : startsActive;
        set
        {
            if (!mStarted) startsActive = value;
            else if ((group == 0 && radioButtonRoot == null) || value || optionCanBeNone) Set(value);
        }
    }
    public bool isChecked { get => value; set => this.value = value; }

    protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    protected virtual void OnDisable() { list.Remove(this); }
    public void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }
    protected virtual void OnClick()
    {
        if (enabled && UICamera.currentTouchID != -2) value = !value;
    }
    bool SameGroup(UICheckBox cb)
    {
        if (cb == this) return false;
        if (radioButtonRoot != null) return cb.radioButtonRoot == radioButtonRoot || (cb.transform.parent == radioButtonRoot);
        return group != 0 && cb.group == group;
    }
    public void Set(bool value) => Set(value, true);
    public void Set(bool state, bool notify)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mIsActive == state) return;
        if (state && (group != 0 || radioButtonRoot != null))
        {
            for (int i = 0, imax = list.size; i < imax;)
            {
                UICheckBox cb = list[i];
                if (SameGroup(cb)) cb.Set(false, notify);
                if (list.size != imax) { imax = list.size; i = 0; } else ++i;
            }
        }
        mIsActive = state;
        if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
        if (notify)
        {
            UICheckBox before = current;
            current = this;
            if (onChange != null) onChange(this);
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) NGUIInput.Send(eventReceiver, functionName, mIsActive);
            current = before;
        }
    }
}

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }
    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;
    [NonSerialized] protected Color mStartingColor = Color.white;
    [NonSerialized] protected Color mDefaultColor = Color.white;
    [NonSerialized] protected bool mInitDone = false;
    [NonSerialized] protected State mState = State.Normal;

    public State state { get => mState; set => SetState(value, false); }
    public Color defaultColor { get { if (!mInitDone) OnInit(); return mDefaultColor; } set { if (!mInitDone) OnInit(); mDefaultColor = value; } }
    public virtual bool isEnabled { get => enabled; set => enabled = value; }
    public void ResetDefaultColor() => defaultColor = mStartingColor;
    public void CacheDefaultColor() { if (!mInitDone) OnInit(); }
    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        var w = NGUITools.Peek<UIWidget>(tweenTarget);
        if (w != null) mDefaultColor = w.color;
        mStartingColor = mDefaultColor;
    }
    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        if (mState == state) return;
        mState = state;
        UpdateColor(instant);
    }
    /// <summary>
    /// The instant argument and duration are ignored: the widget takes the state's color at once,
    /// while NGUI tweens the color over duration unless told to be instant.
    /// </summary>
    public void UpdateColor(bool instant)
    {
        var w = tweenTarget != null ? NGUITools.Peek<UIWidget>(tweenTarget) : null;
        if (w == null) return;
        w.color = mState == State.Hover ? hover : mState == State.Pressed ? pressed : mState == State.Disabled ? disabledColor : mDefaultColor;
    }
    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        SetState(isPressed ? State.Pressed : State.Normal, false);
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public bool dragHighlight = false;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public Sprite hoverSprite2D;
    public Sprite pressedSprite2D;
    public Sprite disabledSprite2D;
    public bool pixelSnap = false;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [NonSerialized] bool mEnabled = true;
    [NonSerialized] string mNormalSprite;

    // Enabled when the component is, and (as with NGUI's collider check) not switched off by isEnabled = false.
    public override bool isEnabled
    {
        get
        {
            if (!enabled || !mEnabled) return false;
            var col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            mEnabled = value;
            var col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            if (value && !enabled) enabled = true;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }
    public string normalSprite
    {
        get { if (!mInitDone) OnInit(); return mNormalSprite; }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            var sp = tweenTarget != null ? NGUITools.Peek<UISprite>(tweenTarget) : null;
            if (sp != null && mState == State.Normal) sp.spriteName = value;
        }
    }
    /// <summary>
    /// A plain auto-property here, and the 2D sprite fields are never applied by SetState; NGUI
    /// swaps the sprite on a 2D sprite target as it does for atlas sprites.
    /// </summary>
    public Sprite normalSprite2D { get; set; }
    protected override void OnInit()
    {
        base.OnInit();
        var sp = tweenTarget != null ? NGUITools.Peek<UISprite>(tweenTarget) : null;
        if (sp != null) mNormalSprite = sp.spriteName;
    }
    public override void SetState(State state, bool immediate)
    {
        base.SetState(state, immediate);
        var sp = tweenTarget != null ? NGUITools.Peek<UISprite>(tweenTarget) : null;
        if (sp == null) return;
        string name = state == State.Hover ? hoverSprite : state == State.Pressed ? pressedSprite : state == State.Disabled ? disabledSprite : mNormalSprite;
        if (!string.IsNullOrEmpty(name)) sp.spriteName = name;
        else if (!string.IsNullOrEmpty(mNormalSprite)) sp.spriteName = mNormalSprite;
    }
    protected virtual void OnClick()
    {
        if (current == null && isEnabled && UICamera.currentTouchID != -2 && UICamera.currentTouchID != -3)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}

/// <summary>
/// Only data in this stub: nothing scales on hover or press, where NGUI tweens tweenTarget to these
/// scales over duration.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;
}



public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
    public delegate void OnDragFinished();
    public static UIProgressBar current;

    public OnDragFinished onDragFinished;
    public Transform thumb;
    [SerializeField] protected UIWidget mBG;
    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;
    [SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;
    public int numberOfSteps = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public Transform cachedTransform => transform;
    public Camera cachedCamera => UICamera.mainCamera;
    public UIWidget foregroundWidget { get => mFG; set => mFG = value; }
    public UIWidget backgroundWidget { get => mBG; set => mBG = value; }
    public FillDirection fillDirection { get => mFill; set { mFill = value; ForceUpdate(); } }
    public bool isHorizontal => mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft;
    public bool isInverted => mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom;
    public float value
    {
        get => numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue;
        set => Set(value);
    }
    public float alpha
    {
        get => mFG != null ? mFG.alpha : (mBG != null ? mBG.alpha : 1f);
        set { if (mFG != null) mFG.alpha = value; if (mBG != null) mBG.alpha = value; }
    }
    protected void Set(float input, bool notify = true)
    {
        float val = Mathf.Clamp01(input);
        if (mValue == val) return;
        float before = value;
        mValue = val;
        if (before != value) ForceUpdate();
        if (notify && current == null && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
    /// <summary>
    /// Only a Filled foreground sprite is updated here; NGUI also resizes a foreground that is not
    /// filled and moves the thumb to match the value.
    /// </summary>
    public virtual void ForceUpdate()
    {
        if (mFG is UIBasicSprite sp && sp.type == UIBasicSprite.Type.Filled) sp.fillAmount = isInverted ? 1f - value : value;
    }
    public virtual void OnPan(Vector2 delta) { }
    // NGUI runs onChange once at Start, so what it sets shows the first value.
    protected virtual void Start()
    {
        if (current == null)
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
        ForceUpdate();
    }
}

public class UISlider : UIProgressBar
{
    public float sliderValue { get => value; set => this.value = value; }
    public float rawValue { get => mValue; set => Set(value); }
}

public class UIScrollBar : UISlider
{
    [SerializeField] protected float mSize = 1f;
    public float scrollValue { get => value; set => this.value = value; }
    public float barSize
    {
        get => mSize;
        // The new size is stored but ForceUpdate never reads it, so the foreground does not change
        // size; NGUI sizes the bar's foreground by barSize.
        set { float v = Mathf.Clamp01(value); if (mSize != v) { mSize = v; ForceUpdate(); } }
    }
}

public class UIPopupList : UIWidgetContainer
{
    public enum Position { Auto, Above, Below }
    public enum Selection { OnPress, OnClick }
    public enum OpenOn { ClickOrTap, RightClick, DoubleClick, Manual }
    public delegate void LegacyEvent(string val);

    public static UIPopupList current;
    public UIAtlas atlas;
    public UIFont bitmapFont;
    public Font trueTypeFont;
    public int fontSize = 16;
    public FontStyle fontStyle = FontStyle.Normal;
    public string backgroundSprite;
    public string highlightSprite;
    public Position position = Position.Auto;
    public Selection selection = Selection.OnPress;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Left;
    public OpenOn openOn = OpenOn.ClickOrTap;
    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public Vector2 padding = new Vector3(4f, 4f);
    public Color textColor = Color.white;
    public Color backgroundColor = Color.white;
    public Color highlightColor = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public bool isAnimated = true;
    public bool isLocalized = false;
    public UILabel textLabel;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] string mSelectedItem;
    bool mOpen;

    public bool isOpen => mOpen;
    public bool isValid => items.Count > 0;
    public string value { get => mSelectedItem; set => Set(value); }
    public object data { get { int i = items.IndexOf(mSelectedItem); return i > -1 && i < itemData.Count ? itemData[i] : null; } }
    public bool isColliderEnabled => true;
    public void Set(string value, bool notify = true)
    {
        if (mSelectedItem == value) return;
        mSelectedItem = value;
        if (textLabel != null) textLabel.text = value;
        if (notify && current == null)
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
    public void Clear() { items.Clear(); itemData.Clear(); }
    public void AddItem(string text) { items.Add(text); itemData.Add(null); }
    public void AddItem(string text, object data) { items.Add(text); itemData.Add(data); }
    public void RemoveItem(string text) { int i = items.IndexOf(text); if (i >= 0) { items.RemoveAt(i); if (i < itemData.Count) itemData.RemoveAt(i); } }
    public void RemoveItemByData(object data) { int i = itemData.IndexOf(data); if (i >= 0) { itemData.RemoveAt(i); if (i < items.Count) items.RemoveAt(i); } }
    /// <summary>
    /// Only the open flag changes in this stub, with no dropdown built or closed; NGUI creates the
    /// list of items on screen and lets the user pick one.
    /// </summary>
    public void Show() { mOpen = true; }
    public void Close() { mOpen = false; }
    protected virtual void OnClick() { if (enabled && openOn == OpenOn.ClickOrTap) mOpen = !mOpen; }
}

public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();
    public List<GameObject> deactivate = new List<GameObject>();
    void Awake()
    {
        var toggle = NGUITools.Peek<UIToggle>(gameObject);
        if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
    }
    // The game's addition: toggles by this object's own UIToggle rather than UIToggle.current.
    public void ToggleBySelfValue()
    {
        var toggle = NGUITools.Peek<UIToggle>(gameObject);
        bool val = toggle != null ? toggle.value : true;
        foreach (var go in activate) if (go != null) go.SetActive(val);
        foreach (var go in deactivate) if (go != null) go.SetActive(!val);
    }
    public void Toggle()
    {
        bool val = UIToggle.current != null ? UIToggle.current.value : true;
        if (!enabled) return;
        foreach (var go in activate) if (go != null) go.SetActive(val);
        foreach (var go in deactivate) if (go != null) go.SetActive(!val);
    }
}




