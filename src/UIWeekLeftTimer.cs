/*
 * Counts down the seconds from the server's current time to the next Monday 05:00 on a LabelTimer,
 * and deactivates its own object when the timer finishes. Each enable recomputes the gap,
 * subscribes the finish handler and restarts the timer.
 */
using UnityEngine;
using System;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

public class UIWeekLeftTimer : MonoBehaviour
{
	[SerializeField] LabelTimer timer;
	int perDaySeconds = 86400;
	int from_0500_PassSeconds = 18000;

	private void OnEnable()
	{		
		int leftTotalSeconds = 0;
		CalEndTimeSeconds(CSingleton<ClientPlayer>.Singleton.CurDtServerTime, DayOfWeek.Monday, "05:00:00", out leftTotalSeconds);
		timer.EvFinish += HideObj;		
		LabelTimer.Begin(timer.gameObject, leftTotalSeconds, ETimerType.TimeFormat);
	}
	//计算结束时间差 天-时 
	private void CalEndTimeSeconds(System.DateTime currDateTime, System.DayOfWeek dayWeek, string str_HourMinuteSecond, out int totalSeconds)
	{
		// If the time string fails to parse, the result stays 0 and the timer starts at zero.
		totalSeconds = 0;
		System.TimeSpan resultTimeSpan = new System.TimeSpan();
		if (System.TimeSpan.TryParse(str_HourMinuteSecond, out resultTimeSpan))
		{
			int target_PassSeconds = (int)resultTimeSpan.TotalSeconds;	//换算成秒
			int curr_PassSeconds = (int)currDateTime.TimeOfDay.TotalSeconds;  //当前秒
			// Seconds to the target time if today is the target day and it has not passed, else to
			// midnight; day gaps below add the rest.
			totalSeconds = currDateTime.DayOfWeek == dayWeek && curr_PassSeconds <= target_PassSeconds ? target_PassSeconds - curr_PassSeconds : perDaySeconds - curr_PassSeconds;
			// Tuesday to Saturday: the rest of today, then 7 - day whole days, then 05:00.
			// Wednesday 12:00 gives 43200 + 4 × 86400 + 18000 = 406800.
			if ((int)currDateTime.DayOfWeek > (int)dayWeek)
			{
                int addDay = 7 - (int)currDateTime.DayOfWeek;
                totalSeconds = totalSeconds + addDay * perDaySeconds;
                totalSeconds = totalSeconds + target_PassSeconds;
			}
			else if (currDateTime.DayOfWeek == dayWeek)
			{
                //判断是否过了当天凌晨5点
                if (curr_PassSeconds > from_0500_PassSeconds)
                {
                    // Monday after 05:00 waits a full week: Monday 10:00 gives 50400 + 6 × 86400 +
                    // 18000 = 586800. At or before 05:00 only the first difference is kept.
                    int addDay = 7 - (int)currDateTime.DayOfWeek;
                    totalSeconds = totalSeconds + addDay * perDaySeconds;
                    totalSeconds = totalSeconds + target_PassSeconds;
                }
			}
			else
			{
				// Only Sunday (0) reaches here, so addDay is 0 and the result is the rest of
				// Sunday plus 05:00.
				int addDay = (int)dayWeek - (int)currDateTime.DayOfWeek - 1;
				totalSeconds = totalSeconds + addDay * perDaySeconds;
				totalSeconds = totalSeconds + target_PassSeconds;
			}
		}
	}

	void HideObj()
	{
		// Removes the handler added in OnEnable, so the next enable does not leave a second
		// subscription.
		timer.EvFinish -= HideObj;
		gameObject.SetActive(false);
	}
}
