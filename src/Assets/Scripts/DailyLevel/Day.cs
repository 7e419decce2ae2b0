/// <summary>
/// Holds one day's daily-level progress, which DailyLevelManager loads and saves.
/// </summary>
[System.Serializable]
public class Day
{
	public int number;
	public int lastCompletedLevel;
	public int totalStars;
	public bool isCompleted;

	public Day(int number) {
		this.number = number;
	}
}
