using UnityEngine;
using UnityEngine.UI;

public class TabController : MonoBehaviour
{
    /// <summary>
    /// Tab indices are 1-based here and in TransferTab, hence the -1 on every array access. Start
    /// overwrites this with 3.
    /// </summary>
    public int SelectedTabIndex = 3;
    private float ExtraWidth = 0.04f;
    private float SelectedTabIconScale = 1.4f;

    [SerializeField]
    [HideInInspector]
    private HorizontalScrollSnap HorizontalScroller;

    [HideInInspector]
    public RectTransform SelectedBackgroundRect;
    [HideInInspector]
    public RectTransform BackgroundRectParent;
    [SerializeField]
    [HideInInspector]
    private RectTransform[] TabIconsRect;
    [SerializeField]
    [HideInInspector]
    private LayoutElement[] TabsLayout;
    [SerializeField]
    private Text[] TabNames;
    [SerializeField]
    private Image[] TabNamesImage;

    private float CanvasWidth;
    private int OldSelectedIndex;
    private int NewSelectedIndex;
    private bool TransferingTab;
    private float[] PredefinedSelectedTabPositions;
    private Vector3 LastLocalPosition;


    private void Awake()
    {
        // TabNamesImage and LanguageTexts.TabNames must be at least as long as TabNames. Names
        // show as images, with the text hidden.
        for(int i = 0; i < TabNames.Length; i++)
        {
            TabNames[i].text = LanguageTexts.TabNames[i];
            TabNames[i].gameObject.SetActive(false);
            TabNamesImage[i].gameObject.SetActive(true);
        }
    }

    void Start()
    {
        SelectedTabIndex = 3;

        //Get the size of canvas width
        CanvasWidth = GetComponent<RectTransform>().rect.size.x;

        //Defile the position of tabs the selected tab will be positioned when being pressed
        PredefinedSelectedTabPositions = new float[5];
        // Evenly spaced at 0.19 of the width. A 1000-wide canvas gives 120, 310, 500, 690, 880.
        PredefinedSelectedTabPositions[0] = CanvasWidth * (0.12f);
        PredefinedSelectedTabPositions[1] = CanvasWidth * (0.31f);
        PredefinedSelectedTabPositions[2] = CanvasWidth * (0.50f);
        PredefinedSelectedTabPositions[3] = CanvasWidth * (0.69f);
        PredefinedSelectedTabPositions[4] = CanvasWidth * (0.88f);

        //Set the base element for the selected tab properties
        BackgroundRectParent.anchoredPosition = Vector2.zero;
        // The parent spans 0.76 of the canvas, so fractional scroll values map onto 760 units at
        // width 1000.
        BackgroundRectParent.sizeDelta = new Vector2(CanvasWidth * 0.76f, 60);

        //Apply the extra width for the selected tab
        TabsLayout[SelectedTabIndex - 1].preferredWidth = CanvasWidth * ExtraWidth;

        //Change the RectTransform size of the selected background, so that it covers the entire selected tab
        SelectedBackgroundRect.sizeDelta = new Vector2(CanvasWidth * (ExtraWidth + 0.2f), GetComponent<RectTransform>().rect.size.y);

        //Get the position X of the tab selected
        UpdateSelectedBackgroundFromScroll(0.50f);

        //Apply the scale for the selected icon
        TabIconsRect[SelectedTabIndex - 1].localScale = new Vector3(SelectedTabIconScale, SelectedTabIconScale, 1f);
        // A selected icon sits at y -10 with scale 1.4. The transfer tweens move unselected icons
        // to -17 and scale 1.
        TabIconsRect[SelectedTabIndex - 1].anchoredPosition = new Vector2(0, -10);
        //Show and position the name of the selected tab
        TabNames[SelectedTabIndex - 1].color = Color.white;
        TabNamesImage[SelectedTabIndex - 1].color = Color.white;

        //Save the last position of the selected background
        SaveLastPosition();
    }

    public void OnTabClicked(int Index)
    {
        //block double tap
        if (SelectedTabIndex == Index)
            return;

        //Transfer the tab
        TransferTab(Index, 0.2f);

        //Move the Scroller to the tab clicked
        HorizontalScroller.SlideScroll(Index);

    }

    public void TransferTab(int Index, float Speed)
    {
        // Overlapping transfers are refused because the update callbacks read OldSelectedIndex and
        // NewSelectedIndex. Restarting mid-animation would redirect running tweens to other tabs.
        if (TransferingTab == true)
            return;

        //this.IndexSelect ya era igual al valor de index no hacemos nada
        if (SelectedTabIndex != Index )
        {
            //Asignamos el valor de transferencia de tab en true
            this.TransferingTab = true;
            //We save the index old tab selected and new
            this.OldSelectedIndex = SelectedTabIndex - 1;
            // These must stay unchanged until every tween below finishes, since each callback
            // looks them up on every update.
            this.NewSelectedIndex = Index - 1;

            //Makes changes in the LayoutElement of the old selected tab to make it smaller using an animation from the parameters passed
            iTween.ValueTo(this.TabsLayout[this.OldSelectedIndex].gameObject, iTween.Hash(new object[]{"from",CanvasWidth * ExtraWidth,
                    "to",0,"time",Speed,
                    "easetype",iTween.EaseType.linear,
                    "onupdatetarget",this.gameObject,
                    "onupdate","OldSelectedTabChanges"}));

            //Makes changes in the LayoutElement of the new tap selected making it more wide
            //using an animation from the passed parameters
            iTween.ValueTo(this.TabsLayout[this.NewSelectedIndex].gameObject, iTween.Hash(new object[]{"from",0,
                    "to",CanvasWidth * ExtraWidth,"time",Speed,
                    "easetype",iTween.EaseType.linear,
                    "onupdatetarget",this.gameObject,
                    "onupdate","NewSelectedTabChanges"}));

            //Change the scale for the previous tab icon using an animation from the parameters passed
            iTween.ValueTo(this.TabIconsRect[this.OldSelectedIndex].gameObject, iTween.Hash(new object[]{"from",this.SelectedTabIconScale,
                    "to",1,"time",Speed,
                    "easetype",iTween.EaseType.linear,
                    "onupdatetarget",this.gameObject,
                    "onupdate","OldSelectedIconScaleChanges"}));

            //Change the scale for the new tab icon with an animation from the parameters passed
            iTween.ValueTo(this.TabIconsRect[this.NewSelectedIndex].gameObject, iTween.Hash(new object[]{"from",1,
                    "to",this.SelectedTabIconScale,"time",Speed,
                    "easetype",iTween.EaseType.linear,
                    "onupdatetarget",this.gameObject,
                    "onupdate","NewSelectedIconScaleChanges"}));

            //Fade out the name image of the previous tab using an animation from the parameters passed
            iTween.ValueTo(this.TabNamesImage[this.OldSelectedIndex].gameObject, iTween.Hash(new object[]{"from",1,
                    "to", 0, "time",Speed,
                    "easetype",iTween.EaseType.linear,
                    "onupdatetarget",this.gameObject,
                    "onupdate","OldSelectedTextImageColorChanges"}));
            
            //Fade in the name image of the new tab selected using an animation from the passed parameters
            iTween.ValueTo(this.TabNamesImage[this.NewSelectedIndex].gameObject, iTween.Hash(new object[]{"from", 0,
                    "to", 1, "time",Speed,
                    "easetype",iTween.EaseType.linear,
                    "onupdatetarget",this.gameObject,
                    "onupdate","NewSelectedTextImageColorChanges"}));

            //Change the position of the icon of the previous tab using an animation from the parameters passed
            iTween.ValueTo(this.TabIconsRect[this.OldSelectedIndex].gameObject, iTween.Hash(new object[]{"from",-10f,
                    "to",-17,"time",Speed,
                    "easetype",iTween.EaseType.linear,
                    "onupdatetarget",this.gameObject,
                    "onupdate","OldSelectedIconPositionChanges"}));
            
            //Change the position of the icon of the new tab selected using an animation from the parameters passed
            iTween.ValueTo(this.TabIconsRect[this.NewSelectedIndex].gameObject, iTween.Hash(new object[]{"from",-17,
                    "to",-10f,"time",Speed,
                    "easetype",iTween.EaseType.linear,
                    "onupdatetarget",this.gameObject,
                    "onupdate","NewSelectedIconPositionChanges",
                    "oncompletetarget",this.gameObject,
                    "oncomplete","DesableTransferingTab"}));
            
            // Set immediately rather than on completion, so clicking the target tab again during
            // the animation is ignored by OnTabClicked.
            this.SelectedTabIndex = Index;
        }
    }

    /// <summary>
    /// iTween finds these callbacks by the name strings given in TransferTab. Renaming one stops
    /// its animation without any compile error.
    /// </summary>
    private void OldSelectedTabChanges(float PreferredWidth)
    {
        //Change the value of the selected tab to reduce size
        this.TabsLayout[this.OldSelectedIndex].preferredWidth = PreferredWidth;
    }

    private void NewSelectedTabChanges(float PreferredWidth)
    {
        //Change the value of the new tab selected to greatest tab size
        this.TabsLayout[this.NewSelectedIndex].preferredWidth = PreferredWidth;
    }

    private void OldSelectedIconScaleChanges(float Value)
    {
        //Change the scale of the icon of the previous tab
        this.TabIconsRect[this.OldSelectedIndex].localScale = new Vector3(Value,Value,1);
    }

    private void NewSelectedIconScaleChanges(float Value)
    {
        //Change the scale of the icon of the new selected tab
        this.TabIconsRect[this.NewSelectedIndex].localScale = new Vector3(Value,Value,1);
    }

    private void OldSelectedIconPositionChanges(float Value)
    {
        //Change the position of the icon of the previous tab
        this.TabIconsRect[this.OldSelectedIndex].anchoredPosition = new Vector2(0,Value);
    }

    private void NewSelectedIconPositionChanges(float Value)
    {
        //Change the position of the icon of the new selected tab
        this.TabIconsRect[this.NewSelectedIndex].anchoredPosition = new Vector2(0,Value);
    }

    private void OldSelectedTextColorChanges(float Value)
    {
        //Change the alpha of the name of the previous tab
        this.TabNames[this.OldSelectedIndex].color = new Color(1,1,1,Value);
    }

    private void OldSelectedTextImageColorChanges(float Value)
    {
        //Change the alpha of the name image of the previous tab
        this.TabNamesImage[this.OldSelectedIndex].color = new Color(1,1,1,Value);
    }

    private void NewSelectedTextColorChanges(float Value)
    {
        //Change the alpha of the name of the new tab selected
        this.TabNames[this.NewSelectedIndex].color = new Color(1,1,1,Value);
    }

    private void NewSelectedTextImageColorChanges(float Value)
    {
        //Change the alpha of the name image of the new tab selected
        this.TabNamesImage[this.NewSelectedIndex].color = new Color(1,1,1,Value);
    }

    private void UpdateSelectedBackgroundRect(float Value)
    {
        //Change the position of the selected background
        SelectedBackgroundRect.anchoredPosition = new Vector2(Value, 0);
    }

    /// <summary>
    /// Reached only through the oncomplete of the last tween in TransferTab. Until it runs, every
    /// further transfer is refused.
    /// </summary>
    private void DesableTransferingTab()
    {
        TransferingTab = false;
    }

    public void UpdateSelectedBackgroundFromScroll(float Value)
    {
        // Value is a fraction of the parent width: 0.5 at canvas width 1000 gives 0.76*1000*0.5 =
        // 380.
        this.SelectedBackgroundRect.anchoredPosition = new Vector2(this.BackgroundRectParent.sizeDelta.x * (Value),0);
    }

    public void SaveLastPosition()
    {
        // Stores localPosition, whereas the other methods set anchoredPosition.
        LastLocalPosition = SelectedBackgroundRect.localPosition;
    }
}
