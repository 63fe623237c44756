using System;
using Common;

/// <summary>
/// One activity row: its id and type, its name and detail text, the time text shown to the
/// player (f_StartTime) and its open window (f_BeginDate .. f_EndDate, date-time strings).
/// </summary>
[Serializable]
public class Item_t_activity
{
	public uint f_ID;
	public uint f_Type;
	public string f_Name;
	public string f_Detail;
	public string f_StartTime;
	public string f_BeginDate;
	public string f_EndDate;

	/// <summary>Start of the open window; DateTime.MinValue when none is set.</summary>
	public DateTime BeginTime
	{
		get { return ParseDate(f_BeginDate, DateTime.MinValue); }
	}

	/// <summary>End of the open window; DateTime.MaxValue when none is set.</summary>
	public DateTime EndTime
	{
		get { return ParseDate(f_EndDate, DateTime.MaxValue); }
	}

	/// <summary>
	/// True while now is inside [BeginTime, EndTime].
	/// </summary>
	public bool IsOpen(DateTime now)
	{
		return now >= BeginTime && now <= EndTime;
	}

	private static DateTime ParseDate(string s, DateTime fallback)
	{
		DateTime dt;
		if (!string.IsNullOrEmpty(s) && DateTime.TryParse(s, out dt))
		{
			return dt;
		}
		return fallback;
	}
}
