using UnityEngine;

public class HorizontalScrollSnap : MonoBehaviour
{
    //The container of the pages, one page per tab side by side
    public RectTransform Content;
    public float SlideTime = 0.2f;

    private const int NumberOfPages = 5;
    private const int StartingPage = 3;

    private TabController Tabs;
    private float PageWidth;
    private float StartX;
    private float TargetX;
    private float SlideTimer;
    private bool Sliding;

    void Start()
    {
        Tabs = FindObjectOfType<TabController>();
        PageWidth = GetComponent<RectTransform>().rect.size.x;

        //Show the home page first
        Content.anchoredPosition = new Vector2(PagePosition(StartingPage), Content.anchoredPosition.y);
    }

    public void SlideScroll(int Page)
    {
        StartX = Content.anchoredPosition.x;
        TargetX = PagePosition(Page);
        SlideTimer = 0;
        Sliding = true;
    }

    void Update()
    {
        if (!Sliding)
            return;

        SlideTimer += Time.deltaTime;
        bool Stopped = SlideTimer >= SlideTime;
        float X = Stopped ? TargetX : Mathf.Lerp(StartX, TargetX, SlideTimer / SlideTime);
        Content.anchoredPosition = new Vector2(X, Content.anchoredPosition.y);

        //Tell the tabs where we are, 0 on the first page and 1 on the last
        Tabs.UpdateSelectedBackgroundFromScroll(-X / (PageWidth * (NumberOfPages - 1)));

        if (Stopped)
        {
            Sliding = false;
            Tabs.SaveLastPosition();
        }
    }

    private float PagePosition(int Page)
    {
        return -(Page - 1) * PageWidth;
    }
}
