/*
 * Second-by-second countdown shown on the attached UILabel. Begin adds or reuses the component,
 * and StartCountDown resets it. Update then decrements totalTime each time a second of frame time
 * has accumulated and redraws the label. When the count reaches zero, the component disables
 * itself, hides its GameObject and fires EvFinish. CustomTime splits a second count into days,
 * hours, minutes and seconds for the TimeFormat display.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class LabelTimer : MonoBehaviour
{
	public delegate void OnFinish();

	public int totalTime;

	public float interval;

	private ETimerType timerType;

	private UILabel mLabel;

	public event LabelTimer.OnFinish EvFinish;

	private void Start()
	{
		this.mLabel = base.GetComponent<UILabel>();
	}

	private void Update()
	{
		this.interval += Time.deltaTime;
		// interval resets to 0 rather than subtracting one second, so any excess over a second in
		// that frame is dropped.
		if (this.interval >= 1f)
		{
			this.totalTime--;
			this.ShowTime();
			this.interval = 0f;
		}
		// Checked every frame, so a countdown started at 0 or below finishes on the first Update.
		if (this.totalTime <= 0)
		{
			base.enabled = false;
			base.gameObject.SetActive(false);
			if (this.EvFinish != null)
			{
				this.EvFinish();
			}
		}
	}

	private void ShowTime()
	{
		if (this.timerType == ETimerType.CommonFormat)
		{
			this.mLabel.text = this.totalTime.ToString();
		}
		else if (this.timerType == ETimerType.TimeFormat)
		{
			CustomTime customTime = new CustomTime(this.totalTime);
			this.mLabel.text = customTime.GetTimeFormat();
		}
	}

	public void Stop()
	{
		base.gameObject.SetActive(false);
		this.totalTime = 0;
		// Clears every EvFinish subscriber, so a restarted timer fires only handlers added after
		// this call.
		this.EvFinish = null;
	}

	public bool TimeKeeping
	{
		get
		{
			return this.totalTime > 0;
		}
	}

	public void StartCountDown(int totalTime, ETimerType timerType)
	{
		this.timerType = timerType;
		// Start may not have run yet when Begin is called on a fresh component, so the label is
		// fetched here too.
		if (null == this.mLabel)
		{
			this.mLabel = base.GetComponent<UILabel>();
		}
		this.totalTime = totalTime;
		this.interval = 0f;
		base.enabled = true;
		this.ShowTime();
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
	}

	public static LabelTimer Begin(GameObject go, int totalTime, ETimerType timerType = ETimerType.CommonFormat)
	{
		LabelTimer labelTimer = go.GetComponent<LabelTimer>();
		if (null == labelTimer)
		{
			labelTimer = go.AddComponent<LabelTimer>();
		}
		labelTimer.StartCountDown(totalTime, timerType);
		return labelTimer;
	}
}

public class CustomTime
{
	public int Days;

	public int Hours;

	public int Minutes;

	public int Seconds;

	public CustomTime(int seconds)
	{
		// Example: 90061 seconds gives 1 day, 1 hour, 1 minute and 1 second.
		this.Days = seconds / 86400;
		seconds -= this.Days * 86400;
		this.Hours = seconds / 3600;
		seconds -= this.Hours * 3600;
		this.Minutes = seconds / 60;
		this.Seconds = seconds % 60;
	}

    public string GetTimeFormat()
	{
		string result = "";
		// Shows the largest non-zero unit and every unit below it; a total of zero gives an empty
		// string. For example, 125 seconds formats as 02:05. Only the pattern with days goes
		// through Localization.Get first.
		if (this.Days > 0)
		{
			result = string.Format(Localization.Get("{0}天{1}:{2}:{3}"), 
				this.Days.ToString(),
				this.Hours.ToString("D2"), 
				this.Minutes.ToString("D2"),
				this.Seconds.ToString("D2"));
		}
		else if (this.Hours > 0)
		{
			result = string.Format("{0}:{1}:{2}", 
				this.Hours.ToString("D2"),
				this.Minutes.ToString("D2"), 
				this.Seconds.ToString("D2"));
		}
		else if (this.Minutes > 0)
		{
			result = string.Format("{0}:{1}", this.Minutes.ToString("D2"), this.Seconds.ToString("D2"));
		}
		else if (this.Seconds > 0)
		{
			result = string.Format("{0}", this.Seconds.ToString("D2"));
		}
		return result;
	}
}
