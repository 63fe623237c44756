/*
 * Turns UI press and click events on one object into either a plain click callback or a single
 * long-press callback. Start replaces the listener's onClick and onPress with this class's
 * handlers. OnPressEvent records the press state and start time, and Update then decides each
 * frame: a press held past the threshold fires onPress once, and a release before the threshold
 * fires onClick. Attach it through Get, because that is the only place obj is set, and obj is the
 * object that Update passes to the callbacks.
 */
using UnityEngine;
using System;

/// <summary>
/// 支持长按
/// </summary>
public class UIClickAndPress : MonoBehaviour {

    /// <summary>
    /// 点击回调
    /// </summary>
    public Action<GameObject> onClick;

    /// <summary>
    /// 长按回调
    /// </summary>
    public Action<GameObject, bool> onPress;

    private UIEventListener eventListener;

    //是否正在按压
    private bool isPressed;

    //是否验证按压
    private bool isBegin;

    /// <summary>
    /// 按下的开始时间
    /// </summary>
    private float beginPressedTime;

    /// <summary>
    /// 阈值
    /// </summary>
    private float thresholdValue = 0.5f;



    private GameObject obj;
    private float curTime;

    public void Start()
    {
        eventListener = UIEventListener.Get(gameObject);        
        eventListener.onClick = OnClickEvnent;
        eventListener.onPress = OnPressEvent;
    }

    void Update()
    {
        if(isPressed)
        {
            // isBegin marks a press that has not been resolved yet, and clearing it here limits
            // the long-press callback to once per press.
            if(isBegin)
            {
                curTime = RealTime.time;
                if (curTime - beginPressedTime > thresholdValue && onPress != null)
                {
                    isBegin = false;
                    onPress(obj, isPressed);
                }
            }
        }
        else
        {
            // A release that came before the threshold still has isBegin set, so it is reported
            // here as a click.
            if(isBegin)
            {
                isBegin = false;
                SendOnClick(obj);
            }
        }
    }

    private void OnClickEvnent(GameObject go)
    {
        // Forwards the listener's click only while no press is pending, so a short press resolved
        // in Update is not reported a second time.
        if(!isBegin)
        {
            SendOnClick(go);
        }
    }

    private void OnPressEvent(GameObject go, bool isPressed)
    {
        this.isPressed = isPressed;
        if(isPressed)
        {
            isBegin = true;
            beginPressedTime = RealTime.time;
        }
    }

    private void SendOnClick(GameObject go)
    {
        if (onClick != null)
        {
            onClick(go);
        }
    }

    public static UIClickAndPress Get(GameObject go)
    {
        UIClickAndPress listener = go.GetComponent<UIClickAndPress>();
        if (listener == null)
            listener = go.AddComponent<UIClickAndPress>();
        listener.obj = go;
        return listener;
    }
}
