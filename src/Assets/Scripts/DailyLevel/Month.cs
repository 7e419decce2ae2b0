/*
 * Holds a month's star and medal totals and its days, keyed by day number starting at 1.
 */
using System.Collections.Generic;

[System.Serializable]
public class Month
{
	public int number;
	public int totalStars;
	public int achievedMedals;
	public Dictionary<int, Day> days = new Dictionary<int, Day>();

	public Month(int number) {
		this.number = number;
	}
}
