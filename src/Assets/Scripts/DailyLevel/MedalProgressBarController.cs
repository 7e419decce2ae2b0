/*
 * Draws the month's medal progress bar. Marks, medals and slider segments are placed along the
 * bar's width by star count. The scale is set so medals[2].medalStarCount fills the full width,
 * which means at least three medals are needed. The layout runs once, 0.02 s after Awake. Later,
 * returning home resizes the active slider segment. Each completed level checks whether the next
 * medal threshold has been reached. Medal data and star totals come from DailyLevelManager; this
 * class only counts medals through IncreaseCurrentMonthMedals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Medal
{
    public int medalStarCount;
    public int medalCoinReward;

    public Medal(int medalStarCount, int medalCoinReward)
    {
        this.medalStarCount = medalStarCount;
        this.medalCoinReward = medalCoinReward;
    }
}

public class MedalProgressBarController : MonoBehaviour
{
	public Transform slidersParent;
	public Transform medalsParent;
	public Transform marksParent;
	RectTransform myRectTransform;
	/// <summary>
	/// Ordered by rising medalStarCount, going by the segment logic in SetCurrentSliderWidth.
	/// </summary>
	Medal[] medals;
	/// <summary>
	/// Filled in SetMedalsPosition, so SetCurrentSliderWidth needs that to have run first.
	/// </summary>
	List<RectTransform> slidersList = new List<RectTransform>();

	public delegate void MedalAchieved();
	public static event MedalAchieved onMedalAchieved;

	void Awake() {
		HomeScreenController.onBackClicked += SetCurrentSliderWidth;
		LevelCompletePanelController.onLevelCompleted += CheckAnyMedalIsAchieved;
        onMedalAchieved += PrintMedalType;
		myRectTransform = GetComponent<RectTransform>();
        medals = DailyLevelManager.instance.medals;
		// Deferred, so the rect width is read after layout rather than during Awake.
		Invoke("SetMedalsPosition", 0.02f);
	}

	/// <summary>
	/// Each position is stars × (width / medals[2].medalStarCount). With a width of 600 and 30
	/// stars for the top medal, that is 20 px per star, so a 10-star medal sits at 200.
	/// </summary>
	void SetMedalsPosition() {
		float distance = 0f;
		int counter = 0;

        // Mark k is placed at medal k-1's position, and mark 0 at 0. The counter stops advancing
        // at the last mark, so no index past the mark count is used.
        foreach (Transform marksChild in marksParent) {
			SetMarksNumber(marksChild, counter);
			SetItemsPosition(marksChild, distance);
			if (counter < marksParent.childCount-1) {
                distance = medals[counter].medalStarCount * (myRectTransform.rect.size.x / medals[2].medalStarCount);
				counter++;
			}
		}

		distance = 0f;
		counter = 0;
        foreach (Transform medalsChild in medalsParent) {
            distance = medals[counter].medalStarCount * (myRectTransform.rect.size.x / medals[2].medalStarCount);
			SetItemsPosition(medalsChild, distance);
			counter++;
		}

		distance = 0f;
		counter = 0;
		// Segment i starts where medal i-1 sits, or at 0. It is positioned before distance moves
		// on to medal i.
		foreach (Transform slidersChild in slidersParent) {
			RectTransform slidersChildRect = slidersChild.GetComponent<RectTransform>();
			slidersList.Add(slidersChildRect);
			SetItemsPosition(slidersChild, distance);
			SetSliderWidth(slidersChildRect, distance);
            distance = medals[counter].medalStarCount * (myRectTransform.rect.size.x / medals[2].medalStarCount);
			counter++;
		}

	}

	void OnDisable() {
        HomeScreenController.onBackClicked -= SetCurrentSliderWidth;
        LevelCompletePanelController.onLevelCompleted -= CheckAnyMedalIsAchieved;
        onMedalAchieved -= PrintMedalType;
	}

	void Start () {
		
	}
	
	void Update () {
		
	}

	private void MedalAchievedEvent() {
		if(onMedalAchieved != null) {
			onMedalAchieved();
		}
	}

	void SetMarksNumber(Transform obj, int counter) {
        if (counter > 0) {
            obj.GetChild(1).GetComponent<Text>().text = medals[counter - 1].medalStarCount.ToString();
        } else {
            obj.GetChild(1).GetComponent<Text>().text = "0";
        }
	}

	void SetItemsPosition(Transform obj, float distance) {
		obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(distance, 0f);
	}

	void SetSliderWidth(RectTransform obj, float distance) {
        int totalStarsOfMonth = DailyLevelManager.instance.currentMonth.totalStars;
        // The fill runs from the segment start to the current star total and is clamped at 0. With
        // 20 px per star, 15 stars and a start at 200, the width is 100; a segment starting at 400
        // gets 0.
        float sizeX = totalStarsOfMonth * (myRectTransform.rect.size.x / medals[2].medalStarCount) - distance >= 0f ? totalStarsOfMonth * (myRectTransform.rect.size.x / medals[2].medalStarCount) - distance : 0f;
		obj.sizeDelta = new Vector2(sizeX, obj.sizeDelta.y);
	}

	/// <summary>
	/// Only resizes the segment whose range holds the current total, and does not clamp. For
	/// example, with 15 stars against thresholds 10, 20 and 30, only slidersList[1] changes.
	/// </summary>
	void SetCurrentSliderWidth() {
		int currentTotalStar = DailyLevelManager.instance.currentMonth.totalStars;
        if (currentTotalStar <= medals[0].medalStarCount) {
			slidersList[0].sizeDelta = new Vector2(currentTotalStar * (myRectTransform.rect.size.x / medals[2].medalStarCount) - slidersList[0].anchoredPosition.x, slidersList[0].sizeDelta.y);
        } else if (currentTotalStar <= medals[1].medalStarCount) {
			slidersList[1].sizeDelta = new Vector2(currentTotalStar * (myRectTransform.rect.size.x / medals[2].medalStarCount) - slidersList[1].anchoredPosition.x, slidersList[1].sizeDelta.y);
		} else {
			slidersList[2].sizeDelta = new Vector2(currentTotalStar * (myRectTransform.rect.size.x / medals[2].medalStarCount) - slidersList[2].anchoredPosition.x, slidersList[2].sizeDelta.y);
		}
	}

	/// <summary>
	/// achievedMedals indexes the next medal. At most one medal is granted per call, and the bound
	/// check stops it at medals.Length.
	/// </summary>
	public void CheckAnyMedalIsAchieved() {
		Month currentMonth = DailyLevelManager.instance.currentMonth;
        if (currentMonth.achievedMedals < medals.Length && currentMonth.totalStars >= medals[currentMonth.achievedMedals].medalStarCount) {
			DailyLevelManager.instance.IncreaseCurrentMonthMedals();
			MedalAchievedEvent();
		}
	}

	void PrintMedalType() {
		switch (DailyLevelManager.instance.currentMonth.achievedMedals) {
			case 1:
				print("Bronze medal is achieved");
				break;
			case 2:
				print("Silver medal is achieved");
				break;
			case 3:
				print("Gold medal is achieved");
				break;
		}
	}
}
