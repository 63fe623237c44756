/*
 * Animates a slider toward a target percentage that only moves forward. SetPercent takes a value
 * from 0 to 100 and, on the first call after the last finish, resets the bar to zero. It then
 * picks a start speed from the target's band and a deceleration step. Update eases the slider from
 * its current value toward the target each frame and calls onFinish once the slider reaches
 * exactly 1.
 */
using UnityEngine;

public class UI_ProgressBar : MonoBehaviour {

    [HideInInspector]
    public delegate void OnFinished();
    public OnFinished onFinish;

    /// <summary>
    /// instance slider;
    /// </summary>
    [SerializeField]
    public UISlider m_Slider;

    public bool m_UseSmooth = true;

    private const float MaxPercent = 100f;

    private float m_TargetPercent;

    //value gradually up to the value
    private float m_BeginPercent;

    private float m_Factor;

    private float step = 1;

    private float tempSpeed;

    private bool m_WasPlay;

    private const float miniSpeed = 0.011f;

    void Awake()
    {
        if (null == m_Slider)
        {
            m_Slider = GetComponent<UISlider>();
        }
    }

    public void ResetPercent()
    {
        m_Slider.value = 0;
        m_TargetPercent = 0;
        m_BeginPercent = 0;
        m_Factor = 0;
        m_WasPlay = false;
    }

    //percentValue: [0, 100]
    public void SetPercent(float percentValue)
    {
        if (!m_WasPlay)
        {
            ResetPercent();
            m_WasPlay = true;
        }
        if (percentValue > MaxPercent)
        {
            percentValue = MaxPercent;
        }
        // Values are stored in the range 0 to 1; a value at or below the current target is
        // ignored, so the bar never moves back.
        percentValue /= MaxPercent;
        //do't reverse scrollbar
        if (percentValue > m_TargetPercent && m_WasPlay)
        {
            m_TargetPercent = percentValue;
            m_BeginPercent = m_Slider.value;
            m_Factor = 0;	   

            if (m_TargetPercent >= 1)
            {
                 tempSpeed = 1f;
            }
            else if (m_TargetPercent >= 0.9)
            {
                tempSpeed = 0.9f;
            }
            else if (m_TargetPercent >= 0.8)
            {
                tempSpeed = 0.8f;
            }
            else if (m_TargetPercent >= 0.7)
            {
                tempSpeed = 0.7f;
            }else
            {
                tempSpeed = 0.5f;
            }

            // The deceleration grows as the remaining gap shrinks: going from 0 to 0.5 gives (1 -
            // 0.5) / 3, about 0.167 per second.
            step = (1f - (percentValue - m_Slider.value))/3;
        }
    }

    private float time = 0f;
    void Update()
    {
        if (!m_WasPlay)
        {
            return;
        }

        // m_BeginPercent is replaced by the new slider value every frame, so each Lerp starts
        // where the last one ended; once m_Factor passes 1, Lerp returns the target exactly.
        m_Factor += UnityEngine.Time.deltaTime * tempSpeed;

        // The speed falls by step per second but never below 0.011, so m_Factor keeps growing and
        // the target is still reached.
        if (tempSpeed < miniSpeed)
        {
            tempSpeed = miniSpeed;
        }
        else
        {
            tempSpeed -= UnityEngine.Time.deltaTime * step;
        }
        m_Slider.value = Mathf.Lerp(m_BeginPercent, m_TargetPercent, m_Factor);
        m_BeginPercent = m_Slider.value;
        // A target below 1 leaves the bar running at that value without calling onFinish.
        if (m_Slider.value == 1)
        {
            m_WasPlay = false;
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
}
