/*
 * Shows a countdown in the label on this object. Show sets the format and an end time on the fixed
 * game clock. FixedUpdate redraws the text about once per second of real time, or every half
 * second when a speed above one has doubled Time.timeScale. When the fixed clock reaches the end
 * time, the countdown stops, restores normal speed and calls onFinished. The format receives
 * two-digit strings: minutes and seconds, or hours, minutes and seconds when showHour is set.
 */
using UnityEngine;
using System.Text;
using System;

public class UI_LabelCountDown : MonoBehaviour {

    public delegate void OnFinished();
    public OnFinished onFinished;

    private UILabel m_Label;
    private string m_ContentFormat = "";
    private bool m_IsBegin;
    private float leftInterval;
    private float endTime;
    private bool isShowHour = false;
    private bool isAddDayTime= false;
    private int speed = 1;
    private StringBuilder sbTime = new StringBuilder();

    private float speedTime;

    /// <summary>
    /// 倒计时剩余的时间，倒计时为0，则停止倒计时；
    /// </summary>
    private float leftTime;

    public float LeftTime
    {
        get
        {
            return leftTime;
        }
    }

    /// <summary>
    /// 回调
    /// </summary>
    private System.Action<float> cutDownLeftTime;


    private GameObject m_Obj;

    public GameObject cachedGameObject
    {
        get
        {
            if (m_Obj == null)
            {
                m_Obj = gameObject;
            }
            return m_Obj;
        }
    }

    public UILabel label
    {
        get { return m_Label; }
    }
    void Awake()
    {
        m_Label = GetComponent<UILabel>();
        if (m_Label == null)
            enabled = false;
    }

    void FixedUpdate()
    {
        if (m_IsBegin)
        {
            leftInterval += UnityEngine.Time.fixedUnscaledDeltaTime;
            // Ticks are timed in unscaled time while the end check uses scaled fixedTime; at speed
            // 2 the tick shortens to 0.5 s, so each tick still covers one game second.
            speedTime = speed > 1 ? 0.5f : 1;
            if (leftInterval >= speedTime)
            {
                leftInterval -= speedTime;
                CountDown();
            }
            // When the end is reached in the same step as a tick, that tick's text is drawn before
            // onFinished runs.
            if (Time.fixedTime >= endTime)
            {
                Stop();
                if (onFinished != null)
                    onFinished();
            }           
        }
    }

    /// <summary>
    /// 开始倒计时;时间单位(秒)
    /// </summary>
    public void Show(string strContentFormat, int countTime, bool showHour = false, bool addDayTime = false, int speed = 1, Action<float> cutDownLeftTime = null)
    {
        // A disabled component (no UILabel found in Awake) or a count under one second hides the
        // object instead of starting.
        if (!enabled || countTime < 1)
        {
            cachedGameObject.SetActive(false);
            return;
        }
        cachedGameObject.SetActive(true);
        this.isShowHour = showHour;
        this.isAddDayTime = addDayTime;
        m_ContentFormat = strContentFormat;
        leftInterval = 0;
        endTime = Time.fixedTime + countTime;
        this.cutDownLeftTime = cutDownLeftTime;
        m_IsBegin = true;
        SetSpeed(speed);
        // Draws the first value at once instead of waiting for the first tick.
        CountDown();
    }

    //speed 
    // 1-》正常速度
    public void SetSpeed(int speed)
    {
        // Time.timeScale is global, so any speed above one doubles time for the whole game, not
        // only for this countdown; it is written only when the speed changes.
        if (this.speed != speed)
        {
            Time.timeScale = speed > 1 ? 2 : 1;
        }
        this.speed = speed;
    }

    private void CountDown()
    {
        if (m_Label != null)
        {
            leftTime = endTime - Time.fixedTime;
            if (cutDownLeftTime != null)
            {
                cutDownLeftTime(leftTime);
            }
            // Seconds are rounded, so 59.6 s left becomes 60 s and shows minutes 01 and seconds
            // 00.
            TimeSpan ts = new System.TimeSpan(0, 0, Mathf.RoundToInt(leftTime));
            sbTime.Remove(0, sbTime.Length);
            if (!isShowHour)
            {
                // Hours are folded into minutes: 3725 s is 1 h 2 min 5 s and shows 62 and 05.
                string sHour = ts.Hours > 0 ? (ts.Hours * 60 + ts.Minutes).ToString("D2") : ts.Minutes.ToString("D2");
                m_Label.text = sbTime.AppendFormat(m_ContentFormat, sHour, ts.Seconds.ToString("D2")).ToString();
            }
            else
            {
                if (isAddDayTime)
                {
                    // Days are folded into hours: 90000 s is 1 day 1 h and shows 25, 00, 00.
                    m_Label.text = sbTime.AppendFormat(m_ContentFormat, (ts.Days*24+ts.Hours).ToString("D2"), ts.Minutes.ToString("D2"), ts.Seconds.ToString("D2")).ToString();
                }
                else
                {
                    m_Label.text = sbTime.AppendFormat(m_ContentFormat, ts.Hours.ToString("D2"), ts.Minutes.ToString("D2"), ts.Seconds.ToString("D2")).ToString();
                }
            }
        }
    }

    /// <summary>
    /// Resetting the speed to 1 also puts Time.timeScale back to 1 if this countdown had changed
    /// it.
    /// </summary>
    public void Stop()
    {
        m_IsBegin = false;
        SetSpeed(1);
    }

    public void Hide()
    {
        Stop();
        cachedGameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // Stopping here restores the global time scale if the object is destroyed in the middle of
        // a countdown.
        Stop();
    }
}
