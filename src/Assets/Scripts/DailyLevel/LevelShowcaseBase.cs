/*
 * Builds the day's five level cells and the star row, then repaints them from DailyLevelManager.
 * Init must run before any Update method, because those methods index the lists it fills. The
 * lists run parallel: index i is level i + 1. starLevels holds 1-based level numbers that award a
 * star, and the code reads its first three entries. The repaint runs on return to home and on day
 * change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelShowcaseBase : MonoBehaviour
{
	public Transform levelPrefab;
	public Transform levelsParent;
	public Transform starsParent;
	public Text dayOfMonthText;
	public Sprite star;
	public Sprite noStar;
	public Sprite completed;
	public Sprite InCompleted;
	public Sprite tick;
	public Color textIncompletedColor = Color.white;
	/// <summary>
	/// Filled by Init from each level prefab. Child 0 is the star image, child 1 is the number
	/// text, and the root Image shows the completed or incomplete state.
	/// </summary>
	protected List<Image> levelsStarImageList = new List<Image>();
	protected List<Image> levelsCompletedImageList = new List<Image>();
	protected List<Text> levelsCompletedTextList = new List<Text>();
	/// <summary>
	/// One Image per child of starsParent, in hierarchy order.
	/// </summary>
	protected List<Image> starsImageList = new List<Image>();

	void Awake () {
		HomeScreenController.onBackClicked += UpdateEntirely;
		DayController.onDayChanged += UpdateEntirely;
		Init();
	}

	void OnDisable() {
		HomeScreenController.onBackClicked -= UpdateEntirely;
		DayController.onDayChanged -= UpdateEntirely;
	}

	protected void Init() {
		for (int i = 0; i < 5; i++) {
			Transform levelItem = Instantiate(levelPrefab, levelsParent);
			levelsCompletedImageList.Add(levelItem.GetComponent<Image>());
			levelsStarImageList.Add(levelItem.GetChild(0).GetComponent<Image>());
			levelItem.GetChild(1).GetComponent<Text>().text = (i + 1).ToString();
			levelsCompletedTextList.Add(levelItem.GetChild(1).GetComponent<Text>());
		}
		foreach (Transform starItem in starsParent) {
			starsImageList.Add(starItem.GetComponent<Image>());
		}
	}

	protected void UpdateEntirely() {
		// The month name comes from DailyLevelManager.now, and the day number from the selected
		// day.
		dayOfMonthText.text = string.Format("{0} {1}", DailyLevelManager.instance.now.ToString("MMMM"), DailyLevelManager.instance.currentDay.number);
		UpdateActiveStarLevelsEntirely();
		UpdateCompletedLevelsEntirely(0);
		UpdateAchievedStarsEntirely();
	}

	/// <summary>
	/// Entry 3 in starLevels marks cell index 2. The cell shows a star until that level is passed,
	/// and a tick once lastCompletedLevel reaches it.
	/// </summary>
	protected void UpdateActiveStarLevelsEntirely() {
        int[] starLevels = DailyLevelManager.instance.starLevels;
		for (int i = 0; i < starLevels.Length; i++) {
			Color colorTemp = levelsStarImageList[starLevels[i]-1].color;
			levelsStarImageList[starLevels[i] - 1].color = new Color(colorTemp.r, colorTemp.g, colorTemp.b, 1f);
            if (starLevels[i] > DailyLevelManager.instance.currentDay.lastCompletedLevel) {
				levelsStarImageList[starLevels[i] - 1].sprite = star;
			} else {
				levelsStarImageList[starLevels[i] - 1].sprite = tick;
			}
		}
	}

    /// <summary>
    /// Cells below lastCompletedLevel - Minus are drawn completed. With 3 completed levels and
    /// Minus 1, only cells 0 and 1 are filled.
    /// </summary>
    protected void UpdateCompletedLevelsEntirely(int Minus = 0) {
        int lastCompletedLevel = DailyLevelManager.instance.currentDay.lastCompletedLevel - Minus;
		for (int i = 0; i < 5; i++) {
			if (i < lastCompletedLevel) {
				levelsCompletedTextList[i].color = Color.white;
                levelsCompletedImageList[i].sprite = completed;
			} else {
				levelsCompletedTextList[i].color = textIncompletedColor;
				levelsCompletedImageList[i].sprite = InCompleted;
			}
		}
	}

	/// <summary>
	/// Star i is lit once lastCompletedLevel has reached starLevels[i].
	/// </summary>
	protected void UpdateAchievedStarsEntirely() {
		for (int i = 0; i < 3; i++) {
			if (DailyLevelManager.instance.starLevels[i] <= DailyLevelManager.instance.currentDay.lastCompletedLevel) {
				starsImageList[i].sprite = star;
			} else {
				starsImageList[i].sprite = noStar;
			}
		}
	}
}
