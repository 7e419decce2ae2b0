/*
 * Extends the level showcase to animate the result of a finished level. Its Awake takes the place
 * of the base Awake, so it listens to GameController.onDoneClicked and onPlayClicked instead and
 * calls Init itself. On Done, a coroutine repaints the state with the newest level held back and
 * records any star earned. It opens LevelCompletePanelController, then waits. After that it
 * reveals the new completed cell and star and enables the panel's buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelShowcaseWithBonusController : LevelShowcaseBase
{
	LevelCompletePanelController levelCompletePanelController;

	void Awake() {
		GameController.onDoneClicked += StartUpdatingPanelInformation;
		DailyLevelPanelController.onPlayClicked += UpdateEntirely;
		// Needs an active object named LevelCompletePanel in the scene when Awake runs.
		levelCompletePanelController = GameObject.Find("LevelCompletePanel").GetComponent<LevelCompletePanelController>();
		Init();
    }

	void OnDisable() {
		GameController.onDoneClicked -= StartUpdatingPanelInformation;
		DailyLevelPanelController.onPlayClicked -= UpdateEntirely;
	}

	private void ShowCompletedLevel() {
        levelsCompletedTextList[DailyLevelManager.instance.currentDay.lastCompletedLevel - 1].color = Color.white;
		levelsCompletedImageList[DailyLevelManager.instance.currentDay.lastCompletedLevel - 1].sprite = completed;
	}

	/// <summary>
	/// totalStars indexes the next star not yet earned. For example, with starLevels {2, 4, 5} and
	/// 1 star, reaching level 4 adds a star to both the day and the month.
	/// </summary>
	private void CheckAchievedStar() {
		Day currentDay = DailyLevelManager.instance.currentDay;
		if (currentDay.lastCompletedLevel == DailyLevelManager.instance.starLevels[currentDay.totalStars]) {
			DailyLevelManager.instance.IncreaseCurrentDayTotalStars();
			DailyLevelManager.instance.IncreaseCurrentMonthTotalStars();
		}
	}

	private void DisableLevelStar() {
		Day currentDay = DailyLevelManager.instance.currentDay;
        Color colorTemp = levelsStarImageList[currentDay.lastCompletedLevel - 1].color;
		levelsStarImageList[currentDay.lastCompletedLevel - 1].color = new Color(colorTemp.r, colorTemp.g, colorTemp.b, 1f);
		levelsStarImageList[currentDay.lastCompletedLevel - 1].sprite = tick;
	}

	/// <summary>
	/// Runs after CheckAchievedStar, so totalStars - 1 points at a star just earned. The match
	/// succeeds only when that star was earned on this level.
	/// </summary>
	private void ShowStar() {
		Day currentDay = DailyLevelManager.instance.currentDay;
		if (currentDay.lastCompletedLevel == DailyLevelManager.instance.starLevels[currentDay.totalStars - 1]) {
			DisableLevelStar();
			starsImageList[currentDay.totalStars-1].sprite = star;
		}
	}

	private void StartUpdatingPanelInformation() {
		StartCoroutine(UpdatePanelInformation());
	}
	
	private IEnumerator UpdatePanelInformation() {
			
		dayOfMonthText.text = string.Format("{0} {1}", DailyLevelManager.instance.now.ToString("MMMM"), DailyLevelManager.instance.currentDay.number);
		UpdateActiveStarLevelsEntirely();
		// Minus 1 draws the newest completed level as incomplete, so ShowCompletedLevel can reveal
		// it after the wait.
		UpdateCompletedLevelsEntirely(1);
        UpdateAchievedStarsEntirely();
		
		CheckAchievedStar();
		
		levelCompletePanelController.Showing();

		// Waits up to 1 s of scaled time, or less if Continue sets isSkipped. The timer is clamped
		// to 0 so the != test can end the loop.
		float timer = 1f;
		levelCompletePanelController.isSkipped = false;
		while (timer != 0f && !levelCompletePanelController.isSkipped) {
			timer -= Time.deltaTime;
			if (timer < 0f) {
				timer = 0f;
			}
			yield return null;
		}

		if (DailyLevelManager.instance.currentDay.lastCompletedLevel <= 5) {
			ShowCompletedLevel();
			ShowStar();	
		}
		
		// Real time, so it is not affected by Time.timeScale.
		yield return new WaitForSecondsRealtime(0.2f);

		levelCompletePanelController.EnableButton();
	}
}
