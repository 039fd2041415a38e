using System;

/// <summary>
/// Time conversions and the clock strings the menus show.
/// </summary>
public static class TimeUtil
{
	/// <summary>
	/// None marks an unset month; the others are the month numbers.
	/// </summary>
	public enum Month
	{
		None = 0,
		January, February, March, April, May, June, July, August, September, October, November, December
	}

	static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Whole minutes, rounded up, so any part of a minute counts as one.
	/// </summary>
	public static int ConvertSecsToMins(float seconds)
	{
		return (int)Math.Ceiling(seconds / 60f);
	}

	public static double DateTimeToUnixSeconds(DateTime dateTime)
	{
		return (dateTime.ToUniversalTime() - UnixEpoch).TotalSeconds;
	}

	/// <summary>
	/// Reads the date as local time, whatever its Kind says.
	/// </summary>
	public static double DateTimeLocalToUnixSeconds(DateTime dateTime)
	{
		return DateTimeToUnixSeconds(DateTime.SpecifyKind(dateTime, DateTimeKind.Local));
	}

	/// <summary>
	/// "1h 2m 5s"; hours and minutes are left out while they are zero, seconds only when asked.
	/// </summary>
	public static string GetPrettyHoursMinsSecs(float seconds, bool showSeconds)
	{
		TimeSpan t = TimeSpan.FromSeconds(Math.Max(0f, seconds));
		string s = "";
		int hours = (int)t.TotalHours;
		if (hours > 0) s += hours + "h ";
		if (hours > 0 || t.Minutes > 0) s += t.Minutes + "m ";
		if (showSeconds || s.Length == 0) s += t.Seconds + "s";
		return s.Trim();
	}

	/// <summary>
	/// "h:mm:ss", or "mm:ss" without hours; showHours keeps the hours when they are zero.
	/// </summary>
	public static string SecondsToNiceClockString(float seconds, bool showHours, bool showMillis)
	{
		TimeSpan t = TimeSpan.FromSeconds(Math.Max(0f, seconds));
		int hours = (int)t.TotalHours;
		string s = showHours || hours > 0 ? string.Format("{0}:{1:00}:{2:00}", hours, t.Minutes, t.Seconds) : string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
		if (showMillis) s += string.Format(".{0:000}", t.Milliseconds);
		return s;
	}
}
