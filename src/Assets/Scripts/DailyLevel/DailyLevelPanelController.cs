/*
 * Drives the daily-level panel's play button and its lock-opening animation. It listens to
 * calendar, day and level-panel events to keep the play button in step with the selected day and
 * the remaining lives. StartUnlockAnimation starts a chain of iTween value tweens. Each tween
 * calls back into this component by method name (UpdateScale, UpdateRotation, EndScale,
 * UpdatePosition, UpdateAlpha, HideLock), so those names must match the strings exactly.
 * VisibilityController does the showing and hiding; this class only decides when.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyLevelPanelController : MonoBehaviour
{
	public Button playButton;
	[SerializeField]
	private GameObject PanelUnlock;
	[SerializeField]
	private RectTransform Lock;
	[SerializeField]
	private RectTransform LockTop;
	[SerializeField]
	private ParticleSystem StarParticles;

	private VisibilityController myVisibilityController;

	public delegate void PlayClicked();
	public static event PlayClicked onPlayClicked;

	/// <summary>
	/// Subscriptions are made in Awake but removed in OnDisable, so re-enabling the object does not
	/// subscribe again.
	/// </summary>
	void Awake() {
		CalendarController.onMonthChanged += DisablePlayInteraction;
		DayController.onDayChanged += CheckPlayInteraction;
		LevelPanelController.onBackClicked += Show;
		PanelUnlock.SetActive(false);
		myVisibilityController = GetComponent<VisibilityController>();
	}

	void OnDisable() {
		CalendarController.onMonthChanged -= DisablePlayInteraction;
		DayController.onDayChanged -= CheckPlayInteraction;
		LevelPanelController.onBackClicked -= Show;
	}

	void Start () {
		// Deferred by 0.1 s instead of being called directly, so DailyLevelManager's current day
		// has had a chance to be chosen first, for example by the today cell's auto-click in
		// DayController.Prepare.
		Invoke("CheckPlayInteraction", 0.1f);
    }
	
	void Update () {
		
	}

	private void PlayClickedEvent() {
		if(onPlayClicked != null) {
			onPlayClicked();
		}
	}

	/// <summary>
	/// Starts from disabled and enables play only when every condition holds: the selected day is
	/// today, it is not completed, and at least one life remains. Selecting yesterday, or any day
	/// while lives are 0, leaves the button disabled.
	/// </summary>
	public void CheckPlayInteraction() {
		playButton.interactable = false;
        Day day = DailyLevelManager.instance.currentDay;
		if (!day.isCompleted && 
			DailyLevelManager.instance.currentYear.number == DailyLevelManager.instance.now.Year &&
			DailyLevelManager.instance.currentMonth.number == DailyLevelManager.instance.now.Month &&
			day.number == DailyLevelManager.instance.now.Day &&
			ConstVariables.Lifes > 0) {
			playButton.interactable = true;
		}
	}

	private void DisablePlayInteraction() {
		playButton.interactable = false;
	}

	/// <summary>
	/// Runs when the level panel's back button is pressed. This can only switch play off when lives
	/// are gone; it never switches it back on.
	/// </summary>
	private void Show() {
		myVisibilityController.StartShowing();

		if(ConstVariables.Lifes <= 0) {
			DisablePlayInteraction();
		}
	}

	public void OnClickClose() {
		myVisibilityController.StartHiding();
	}

	public void OnClickPlay() {
		HomeScreenController.Instance.ButtonPlayOnDailyCalendar();
    }

	public void StartUnlockAnimation() {
		PanelUnlock.SetActive(true);
		// Both lock tweens wait 1 s and then run for 0.5 s. EndScale runs when the scale tween
		// finishes, at about 1.5 s.
		iTween.ValueTo(
			Lock.gameObject,
			iTween.Hash(
				"from",1,
				"to", 1,
				"time", 0.5f,
				"delay", 1.0f,
				"easetype", iTween.EaseType.easeInOutBack,
				"onupdatetarget", this.gameObject,
				"onupdate", "UpdateScale",
				"oncompletetarget", this.gameObject,
				"oncomplete","EndScale"
				)
			);
		iTween.ValueTo(
			LockTop.gameObject,
			iTween.Hash(
				"from", 0,
				"to", 30,
				"time", 0.5f,
				"delay", 1.0f,
				"easetype", iTween.EaseType.linear,
				"onupdatetarget", this.gameObject,
				"onupdate", "UpdateRotation"
				)
		);

		// Fires at 1.1 s, while the lock tweens are still running.
		Invoke("EmitStars",1.6f-0.5f);
		
	}

	private void EmitStars() {
		StarParticles.Emit(25);
	}
	private void UpdateScale(float Value) {
		Lock.localScale = new Vector3(Value, Value, 1);
	}
	private void UpdateRotation(float Value) {
		LockTop.eulerAngles = new Vector3(0, 0, Value);
	}

	/// <summary>
	/// Second stage of the animation. Over 1 s, after a 0.3 s delay, the lock moves from wherever
	/// it is to (0, -400). Separately, after a 1.2 s delay, the overlay fades out over 0.3 s, and
	/// HideLock then deactivates it.
	/// </summary>
	private void EndScale() {
		iTween.ValueTo(
			Lock.gameObject,
			iTween.Hash(
				"from", Lock.anchoredPosition,
				"to", new Vector2(0, -400),
				"time", 1,
				"delay", 0.3f,
				"easetype", iTween.EaseType.easeInBack,
				"onupdatetarget", this.gameObject,
				"onupdate", "UpdatePosition"
				)
			);
		iTween.ValueTo(
			PanelUnlock.gameObject,
			iTween.Hash(
				"from", 1,
				"to", 0,
				"time", 0.3f,
				"delay", 1.2f,
				"easetype", iTween.EaseType.linear,
				"onupdatetarget", this.gameObject,
				"onupdate", "UpdateAlpha",
				"oncompletetarget", this.gameObject,
				"oncomplete", "HideLock"
				)
			);

	}

	private void UpdatePosition(Vector2 Value) {
		Lock.anchoredPosition = Value;
	}

	private void UpdateAlpha(float Value) {
		// Needs a CanvasGroup on PanelUnlock; the component is looked up on every tween step.
		PanelUnlock.GetComponent<CanvasGroup>().alpha = Value;
	}

	private void HideLock() {
		PanelUnlock.SetActive(false);
	}


}
