/*
 * Repeats a click callback while the object is held down, and the repeats speed up the longer it
 * is held. OnPressEvent resets the timing and counters on each press and forwards the press state
 * to onPress. Once a press has lasted past the threshold, Update sends a click each time the
 * interval elapses and shrinks the interval toward its minimum. A normal click from the listener
 * is forwarded only when no repeat started during the last press.
 */
using UnityEngine;
using System;

/// <summary>
/// 支持长按多次点击
/// </summary>
public class UIContinuousClick : MonoBehaviour {

    /// <summary>
    /// 阈值
    /// </summary>
    private float thresholdValue = 0.8f;

    /// <summary>
    /// 点击时间间隔
    /// </summary>
	private float interval = 0.2f;

    /// <summary>
    /// 最小时间间隔
    /// </summary>
	private float minInterval = 0.05f;


    public Action onClick;

    public Action<bool> onPress;

    private UIEventListener eventListener;

    private bool isPressed;

    private bool isBegin;

    private float beginPressedTime;

    private int clickCount;

    private float curTime;

    

    public void Start()
    {
        eventListener = UIEventListener.Get(gameObject);
        eventListener.onClick = OnClickEvnent;
        eventListener.onPress = OnPressEvent;
    }

    void Update()
    {
        if (isPressed)
        {
            curTime = RealTime.time;
            if (!isBegin && (curTime - beginPressedTime) > thresholdValue)
            {
                isBegin = true;
            }
            // beginPressedTime moves to each repeat, so the interval is measured between repeats;
            // the first repeat fires in the same frame that isBegin is set, because 0.8 s already
            // exceeds the 0.2 s interval.
            if (isBegin && (curTime - beginPressedTime) > interval)
            {
                // Each repeat takes one frame's time off the interval: at about 60 frames per
                // second the interval drops by roughly 0.017 s, so it reaches the 0.05 s floor
                // after about nine repeats.
                if(interval > minInterval)
                {
					interval -= RealTime.deltaTime;
					if(interval < minInterval)
					{
                        interval = minInterval;
					}
                }
                beginPressedTime = curTime;
                clickCount++;
                SendOnClick();
            }
        }
    }

    private void OnClickEvnent(GameObject go)
    {
        if (!isBegin)
        {
            SendOnClick();
        }
    }

    private void OnPressEvent(GameObject go, bool isPressed)
    {
        this.isPressed = isPressed;
        if (isPressed)
        {                    
            beginPressedTime = RealTime.time;
            isBegin = false;
            clickCount = 0;
            // Restores the starting interval that the repeats of the previous press shortened.
            interval = 0.2f;
        }
        if (onPress != null)
        {
            onPress(isPressed);
        }
    }

    private void SendOnClick()
    {
        if (onClick != null)
        {
            onClick();
        }
    }

    /// <summary>
    /// Stops the repeats without waiting for a release; isBegin keeps its value until the next
    /// press.
    /// </summary>
    public void EndOnPressed()
    {
        isPressed = false;
    }

    public static UIContinuousClick Get(GameObject go)
    {
        UIContinuousClick listener = go.GetComponent<UIContinuousClick>();
        if (listener == null)
            listener = go.AddComponent<UIContinuousClick>();
        return listener;
    }
	
}
