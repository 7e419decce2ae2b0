/*
 * Spreads a fixed number of grid cells evenly across the panel's width by setting
 * GridLayoutGroup's horizontal spacing. This is done once, shortly after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSizeController : MonoBehaviour
{
    public int numberOfItems = 7;
	public int padding;

	RectTransform myRectTransform;
	GridLayoutGroup myGridLayoutGroup;

	void Awake () {
		myRectTransform = GetComponent<RectTransform> ();
		myGridLayoutGroup = GetComponent<GridLayoutGroup> ();
	}

	void Start () {
		Invoke ("SetCalendarPanelSize", 0.01f);
	}
	
	void Update () {
		
	}

	void SetCalendarPanelSize() {
		// For example, a width of 700 with 7 cells of 80 and padding 10 gives (700 - 560 - 20) / 6
		// = 20.
		float freeSpace = (myRectTransform.rect.size.x - myGridLayoutGroup.cellSize.x*numberOfItems - 2*padding) / (numberOfItems-1);
		myGridLayoutGroup.spacing = new Vector2 (freeSpace, myGridLayoutGroup.spacing.y);
	}
}
