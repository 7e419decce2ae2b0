/*
 * Shows the level panel when the daily panel raises onPlayClicked. Done increments the current
 * day's completed-level count, hides the panel and raises onDoneClicked. Back hides the panel and
 * raises onBackClicked, which DailyLevelPanelController handles with Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPanelController : MonoBehaviour
{
	VisibilityController myVisibilityController;

	public delegate void BackClicked();
	public static event BackClicked onBackClicked;

	public delegate void DoneClicked();
	public static event DoneClicked onDoneClicked;

	void Awake() {
		DailyLevelPanelController.onPlayClicked += Show;
		myVisibilityController = GetComponent<VisibilityController>();
	}
	
	void OnDisable() {
		DailyLevelPanelController.onPlayClicked -= Show;
	}

	void Start () {
		
	}
	
	void Update () {
	}

	private void BackClickedEvent() {
		if (onBackClicked != null) {
			onBackClicked();
		}
	}

	private void DoneClickedEvent() {
		if (onDoneClicked != null) {
			onDoneClicked();
		}
	}

	private void Show() {
		myVisibilityController.StartShowing();
	}

	private void Hide() {

	}

	public void OnClickDone() {
		// The count is incremented before onDoneClicked is raised, so listeners see the new value.
		DailyLevelManager.instance.IncreaseCurrentDayLastCompletedLevel();
		myVisibilityController.StartHiding();
		DoneClickedEvent();
	}
	
	public void OnClickBack() {
		myVisibilityController.StartHiding();
		BackClickedEvent();
	}
}
