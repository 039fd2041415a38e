/*
 * Requirement that is met only while the current time lies between an optional start and an
 * optional end moment.
 */
using UnityEngine;

public class DateRangeRequirement : RequirementSO {
    [System.Serializable]
    public class DateTime2 {
		public int year = 2017;

        public TimeUtil.Month month;

		public int day = 1;

		public int hour;

		public int minute; 

		public int second;
	}

	public DateTime2 start;
	public DateTime2 end;

	protected override string NiceNameInternal {
		get { return "Date Range"; }
	}

	protected override bool IsMetInternal() {
		int now = (int)CoreController.Instance().CurrentSeconds();

		// A month of None turns this bound off. For example, with start unset and end set, only
		// the end check can fail.
		if (start.month != TimeUtil.Month.None) {
			int startTime = ToUnixTime(start);

			if (startTime > now) {
				return false;
			}
		}

		if (end.month != TimeUtil.Month.None) {
			int endTime = ToUnixTime(end);

			if (endTime < now) {
				return false;
			}
		}

		return true;
	}

	System.DateTime ToDateTime(DateTime2 dt) {
		return new System.DateTime(dt.year, (int)dt.month, dt.day, dt.hour, dt.minute, dt.second);
	}

	/// <summary>
	/// Builds a DateTime from the fields, converts it through TimeUtil and truncates it to int
	/// seconds. Impossible fields, such as day 31 of a 30-day month, make the DateTime constructor
	/// throw.
	/// </summary>
	int ToUnixTime(DateTime2 dt) {
		return (int)TimeUtil.DateTimeLocalToUnixSeconds(ToDateTime(dt));
	}

	/// <summary>
	/// Runs both conversions while editing, so an impossible date throws in the editor.
	/// </summary>
	public void OnValidate() {
		if (start.month != TimeUtil.Month.None) {
			int startTime = ToUnixTime(start);
		}

		if (end.month != TimeUtil.Month.None) {
			int endTime = ToUnixTime(end);
		}
	}
}
