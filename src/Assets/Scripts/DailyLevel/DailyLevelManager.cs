/*
 * Keeps daily-level progress for the current calendar month in one persistent object. The first
 * instance survives scene loads and reads the month's stars and medals, and each day's last
 * completed level, stars and completion, from PlayerPrefs; later copies destroy themselves.
 * Callers pick a day with SetCurrentDay, then use the Increase methods or SetCurrentDayCompleted.
 * Each of those changes the day or month in memory and at once writes the current day and month
 * back.
 */
using System;
using UnityEngine;

public class DailyLevelManager : MonoBehaviour {
	public static DailyLevelManager instance = null;
	static bool created = false;

	public int[] starLevels = { 1, 3, 5 };
	public Medal[] medals = { new Medal(20, 50), new Medal(45, 100), new Medal(80, 200) };

	public DateTime now;
	[HideInInspector]
	public Year currentYear;
	[HideInInspector]
	public Month currentMonth;
	[HideInInspector]
	public Day currentDay;

	void Awake () {
		if (!created) {
			DontDestroyOnLoad(this.gameObject);
			created = true;
			instance = this;
			Load();
		} else {
			Destroy(this.gameObject);
		}
	}

	void Load() {
		now = DateTime.Now;
		currentYear = new Year(0, now.Year);
		currentMonth = new Month(now.Month);
		currentYear.months[now.Month] = currentMonth;
		currentMonth.totalStars = PlayerPrefs.GetInt(MonthKey("TotalStars"));
		currentMonth.achievedMedals = PlayerPrefs.GetInt(MonthKey("Medals"));
		for (int i = 1; i <= DateTime.DaysInMonth(now.Year, now.Month); i++) {
			Day day = new Day(i);
			day.lastCompletedLevel = PlayerPrefs.GetInt(DayKey(day, "LastCompletedLevel"));
			day.totalStars = PlayerPrefs.GetInt(DayKey(day, "TotalStars"));
			// A day counts as completed either by its saved flag or once its last completed level
			// reaches 5.
			day.isCompleted = PlayerPrefs.GetInt(DayKey(day, "Completed")) == 1 || day.lastCompletedLevel >= 5;
			currentMonth.days[i] = day;
		}
		// The current day starts as today and is changed only by SetCurrentDay.
		currentDay = currentMonth.days[now.Day];
	}

	void Save() {
		PlayerPrefs.SetInt(DayKey(currentDay, "LastCompletedLevel"), currentDay.lastCompletedLevel);
		PlayerPrefs.SetInt(DayKey(currentDay, "TotalStars"), currentDay.totalStars);
		PlayerPrefs.SetInt(DayKey(currentDay, "Completed"), currentDay.isCompleted ? 1 : 0);
		PlayerPrefs.SetInt(MonthKey("TotalStars"), currentMonth.totalStars);
		PlayerPrefs.SetInt(MonthKey("Medals"), currentMonth.achievedMedals);
		PlayerPrefs.Save();
	}

	string MonthKey(string name) {
		// Keys carry year and month, so each month starts from zeros: day 7 of month 3 in year Y
		// with TotalStars gives Daily_Y_3_7_TotalStars.
		return string.Format("Daily_{0}_{1}_{2}", currentYear.number, currentMonth.number, name);
	}

	string DayKey(Day day, string name) {
		return MonthKey(day.number + "_" + name);
	}

	public void SetCurrentDay(int dayNumber) {
		currentDay = currentMonth.days[dayNumber];
	}

	public int LevelNumberCounterForBackground() {
		return PlayerPrefs.GetInt("DailyLevelCounter", 1);
	}

	public void IncreaseCurrentDayLastCompletedLevel() {
		currentDay.lastCompletedLevel++;
		// DailyLevelCounter is one running count across all days, starting at 1 when unset;
		// GameController names the daily map folder after it.
		PlayerPrefs.SetInt("DailyLevelCounter", LevelNumberCounterForBackground() + 1);
		Save();
	}

	public void IncreaseCurrentDayTotalStars() {
		currentDay.totalStars++;
		Save();
	}

	public void IncreaseCurrentMonthTotalStars() {
		currentMonth.totalStars++;
		Save();
	}

	public void IncreaseCurrentMonthMedals() {
		currentMonth.achievedMedals++;
		Save();
	}

	public void SetCurrentDayCompleted() {
		currentDay.isCompleted = true;
		Save();
	}
}
