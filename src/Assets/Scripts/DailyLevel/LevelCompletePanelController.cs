/*
 * Runs the panel shown when a daily level ends and sends the player on. Showing raises
 * onLevelCompleted and keeps both buttons disabled until EnableButton is called.
 * LevelShowcaseWithBonusController calls it after its reveal wait. Continue sets isSkipped, which
 * that coroutine polls to cut its wait short. After the fifth level of the day, both buttons mark
 * the day completed and load the home scene. Otherwise Continue moves to the next level and
 * reloads the active scene.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class LevelCompletePanelController : MonoBehaviour {
	private VisibilityController myVisibilityController;

	[HideInInspector]
	public bool isSkipped = false;

	[SerializeField]
	private Button ButtonContinue;
	[SerializeField]
	private Button ButtonHome;

	public delegate void ContinueClicked();
	public static event ContinueClicked onContinueClicked;

	public delegate void DailyCompleted();
	public static event DailyCompleted onDailyCompleted;
	
	public delegate void LevelCompleted();
	public static event LevelCompleted onLevelCompleted;

	void Awake() {
		myVisibilityController = GetComponent<VisibilityController>();
	}

	void Start () {
		
	}
	
	void Update () {
		
	}

	private void ContinueClickedEvent() {
		if(onContinueClicked != null) {
			onContinueClicked();
		}
	}

	private void DailyCompletedEvent() {
		if (onDailyCompleted != null) {
			onDailyCompleted();
		}
	}

	private void LevelCompletedEvent() {
		if (onLevelCompleted != null) {
			onLevelCompleted();
		}
	}

	private void SkipLevelCompletedPanel()
	{
		isSkipped = true;
	}

	public void Showing() {
		myVisibilityController.StartShowing();
		LevelCompletedEvent();
		ButtonContinue.interactable = false;
		ButtonHome.interactable = false;
    }

	public void EnableButton() {
		ButtonContinue.interactable = true;
		ButtonHome.interactable = true;
	}
	
	public void OnClickContinue() {
		myVisibilityController.StartHiding();
		SkipLevelCompletedPanel();
		SoundController.Instance.PlaySound(0);
		AdvertiseController.Instance.HideBanner();
		// A value of 5 means the last of the day's five levels is done.
		if (DailyLevelManager.instance.currentDay.lastCompletedLevel == 5) {
			DailyLevelManager.instance.SetCurrentDayCompleted();
			SceneManager.LoadScene("home");
		} else {
			// Advances the level index and reloads the same scene to play the next level.
			ConstVariables.DailyCalendarCurrentLevel++;
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
	}

	public void OnClickHome() {
		SoundController.Instance.PlaySound(0);
		AdvertiseController.Instance.HideBanner();
		if (DailyLevelManager.instance.currentDay.lastCompletedLevel == 5) {
			DailyLevelManager.instance.SetCurrentDayCompleted();
		}
		SceneManager.LoadScene("home");
	}
}
