/*
 * Raises onMonthChanged, then fills the grid: day i goes to cell i - 1 plus the weekday of the
 * 1st, so a Tuesday start puts day 1 in cell 2; days through today get their saved Day, and later
 * days get only their number.
 */
using System;
using UnityEngine;

public class CalendarController : MonoBehaviour {
	public DayController[] days;

	public delegate void MonthChanged();
	public static event MonthChanged onMonthChanged;

	void Start () {
		MonthChangedEvent();
		DailyLevelManager manager = DailyLevelManager.instance;
		Month month = manager.currentMonth;
		int firstColumn = (int)new DateTime(manager.currentYear.number, month.number, 1).DayOfWeek;
		for (int i = 1; i <= month.days.Count; i++) {
			if (i <= manager.now.Day) {
				days[firstColumn + i - 1].Prepare(month.days[i]);
			} else {
				days[firstColumn + i - 1].Prepare(i);
			}
		}
	}

	private void MonthChangedEvent() {
		if (onMonthChanged != null) {
			onMonthChanged();
		}
	}
}
