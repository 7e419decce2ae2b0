/*
 * Controls one calendar day cell: its number, colour, selection highlight and star badge.
 * CalendarController.onMonthChanged clears the cell through ResetValues. After that the calendar
 * fills it with one of the Prepare overloads. The int overload is used for a day without a Day
 * record, the Day overload for a playable day. Clicking a cell stores its day in
 * DailyLevelManager, highlights the cell and raises the static onDayChanged event. Every cell
 * listens to that event, so the previously selected cell drops its highlight.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class DayController : MonoBehaviour {
	public Color pastColor;
	public Color nowColor;
	public Color futureColor;

	public Sprite[] starSprites;

	public Text myText;
	public Button myButton;
	public CanvasGroup myCanvasGroup;
	public Image myImage;
	public Image starImage;

	public delegate void DayChanged();
	/// <summary>
	/// Static and shared by all cells, so one click notifies every DayController, as well as other
	/// panels.
	/// </summary>
	public static event DayChanged onDayChanged;

	Day day;
	/// <summary>
	/// True only after Prepare(Day); gates CheckWasSelected and SetStars, which need this.day.
	/// </summary>
	bool isExist = false;
	bool isSelected = false;

	void Awake () {
		ResetValues();
	}

	void OnEnable () {
		onDayChanged += CheckWasSelected;
		CalendarController.onMonthChanged += ResetValues;
		HomeScreenController.onBackClicked += SetStars;
	}

	void OnDisable () {
		onDayChanged -= CheckWasSelected;
		CalendarController.onMonthChanged -= ResetValues;
		HomeScreenController.onBackClicked -= SetStars;
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}

	public void DayChangedEvent() {
		if (onDayChanged != null) {
			onDayChanged();
		}
	}

	/// <summary>
	/// Shows a number with no Day behind it and adds no click listener. Dates before today get
	/// pastColor. A later day in the current month gets futureColor. Days in later months keep the
	/// gray set by ResetValues.
	/// </summary>
	public void Prepare(int dayNumber) {
		isExist = false;
		Year year = DailyLevelManager.instance.currentYear;
		Month month = DailyLevelManager.instance.currentMonth;
		myText.text = dayNumber.ToString();
		myCanvasGroup.blocksRaycasts = true;
		myCanvasGroup.alpha = 1f;

		if (year.number < DailyLevelManager.instance.now.Year ||
			year.number == DailyLevelManager.instance.now.Year && month.number < DailyLevelManager.instance.now.Month ||
			year.number == DailyLevelManager.instance.now.Year && month.number == DailyLevelManager.instance.now.Month && dayNumber < DailyLevelManager.instance.now.Day) {
			SetPastColor();
		} else if (year.number == DailyLevelManager.instance.now.Year &&
			month.number == DailyLevelManager.instance.now.Month &&
			dayNumber > DailyLevelManager.instance.now.Day) {
			SetFuturColor();
		}
	}

	/// <summary>
	/// Stores the day and adds the click listener; ResetValues removes listeners, so they do not
	/// pile up across month changes. The today cell calls OnClick itself, so opening a month that
	/// contains today selects today.
	/// </summary>
	public void Prepare(Day day) {

		this.day = day;
		isExist = true;
		Year year = DailyLevelManager.instance.currentYear;
		Month month = DailyLevelManager.instance.currentMonth;
		myText.text = day.number.ToString();
		myCanvasGroup.blocksRaycasts = true;
		myCanvasGroup.alpha = 1f;
		myButton.onClick.AddListener(delegate { OnClick(); });

		if (year.number == DailyLevelManager.instance.now.Year &&
			month.number == DailyLevelManager.instance.now.Month &&
			day.number == DailyLevelManager.instance.now.Day) {
			SetNowColor();
			OnClick();
		} else if (year.number < DailyLevelManager.instance.now.Year ||
			year.number == DailyLevelManager.instance.now.Year && month.number < DailyLevelManager.instance.now.Month ||
			year.number == DailyLevelManager.instance.now.Year && month.number == DailyLevelManager.instance.now.Month && day.number < DailyLevelManager.instance.now.Day) {
			SetPastColor();
		}

		InitStars();
	}

	/// <summary>
	/// Runs on every cell when any day changes. The clicked cell keeps its highlight because its
	/// number equals currentDay.number. Any other cell that was selected fades its background to
	/// alpha 0.
	/// </summary>
	void CheckWasSelected() {
		if (isExist && this.day.number != DailyLevelManager.instance.currentDay.number && isSelected) {
			isSelected = false;
			myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 0);
		}
	}

	public void Highlight() {
		isSelected = true;
		myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 1);
	}

	public void SetPastColor() {
		myText.color = pastColor;
	}

	public void SetNowColor() {
		myText.color = nowColor;
	}

	public void SetFuturColor() {
		myText.color = futureColor;
	}

	public void OnClick() {
		DailyLevelManager.instance.SetCurrentDay(this.day.number);
		Highlight();
		DayChangedEvent();
	}

	/// <summary>
	/// Hides the cell (alpha 0, no raycasts) until a Prepare call shows it again, and clears its
	/// highlight, listeners and star badge.
	/// </summary>
	void ResetValues() {
		if (isSelected) {

			isSelected = false;
			myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 0);
		}

		myCanvasGroup.blocksRaycasts = false;
		myCanvasGroup.alpha = 0f;
		myButton.onClick.RemoveAllListeners();
		myText.color = Color.gray;
		myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 1f);
		starImage.color = new Color(starImage.color.r, starImage.color.g, starImage.color.b, 0);
	}

	/// <summary>
	/// Replaces the number with a star badge once the day has earned stars; the sprite index is
	/// totalStars - 1, so 2 stars shows starSprites[1].
	/// </summary>
	private void InitStars() {
		if (this.day != null && this.day.totalStars != 0) {
			myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 0);
			starImage.color = new Color(starImage.color.r, starImage.color.g, starImage.color.b, 1);
			starImage.sprite = starSprites[this.day.totalStars-1];
		}
	}
	/// <summary>
	/// Refreshes the badge on the current day's cell only, after returning to the home screen.
	/// </summary>
	private void SetStars() {
		if (isExist) {
			Day currentDay = DailyLevelManager.instance.currentDay;
			if (day != null && this.day.number == currentDay.number && currentDay.totalStars != 0) {
				myText.color = new Color(starImage.color.r, starImage.color.g, starImage.color.b, 0);
				starImage.color = new Color(starImage.color.r, starImage.color.g, starImage.color.b, 1);
                starImage.sprite = starSprites[currentDay.totalStars - 1];
			}
		}
	}
}
