/*
 * Builds the pack selection screen from a JSON file. The first Awake keeps one instance across
 * scenes. Each Awake copies the bundled JSON to a stored path if it is missing, parses every pack
 * into PackData sorted by row then column, and publishes the packs that are not remotely locked to
 * LanguageTexts. GeneratePacks then instantiates one button per pack under the home panel's scroll
 * content and places it by row, column and row size. Downloaded JSON overwrites the stored file
 * and reruns parsing and, when the home scene is active, the layout. RemoveLocks plays the unlock
 * and title animations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleJSON;

public class PackScreenGenerator : MonoBehaviour
{
    
    [SerializeField]
    private GameObject ObjectType1, ObjectType2, ObjectType3;

    [SerializeField]
    private Transform PackButtonParent;

    [SerializeField]
    private TextAsset PackJSONFile;

    [SerializeField]
    List<PackData> PackDataList;

    /// <summary>
    /// Buttons from the last GeneratePacks, in the same order as PackDataList; RemoveLocks pairs
    /// the two lists by index.
    /// </summary>
    List<GameObject> PackButtons;

    public static PackScreenGenerator instance = null;
    /// <summary>
    /// Static flag so that only the first instance survives scene loads; later copies destroy
    /// themselves.
    /// </summary>
    static bool created = false;

    // Independent
    [SerializeField]
    List<string> PredefinedPacks;

    public void GeneratePacks()
    {
        // CurY is the top edge of the current row; it steps down each time the last column of a
        // row is placed.
        float CurY = 0;
        // Destroying the old buttons keeps repeated calls from piling up duplicates.
        if (PackButtons != null)
            foreach (GameObject Button in PackButtons)
                Destroy(Button);
        PackButtons = new List<GameObject>();
        for(int i = 0; i < PackDataList.Count; i++)
        {
            RectTransform RT = GameObject.Instantiate(GetSelectedObject(PackDataList[i].PackType).gameObject, HomeScreenController.Instance.PanelPack.Find("Scroll View/Viewport/Content")).GetComponent<RectTransform>();

            // Counts the packs in this pack's row to choose the horizontal anchor. For example, a
            // row with packs in columns 1 and 2 gives 2, so column 1 anchors left (0) and column 2
            // anchors right (1).
            int CurrentRowCounter = 0;
            for (int p = 0; p < PackDataList.Count; p++)
                if (PackDataList[p].PackRowIndex == PackDataList[i].PackRowIndex)
                    CurrentRowCounter++;

            // Anchors and pivot share the same x, so the button sits at the left edge, the centre
            // or the right edge; y=1 pins it to the top, and anchoredPosition.y counts downward
            // from there.
            RT.anchorMax = RT.anchorMin = RT.pivot = new Vector2(GetPivotX(CurrentRowCounter, PackDataList[i].PackColumnIndex), 1);
            RT.anchoredPosition = new Vector2(0, CurY);

            // Only the last column of a row advances CurY, by the button height plus 10. This
            // needs columns numbered 1 to n, where n is the row's pack count, and the list sorted
            // by row.
            if (CurrentRowCounter == PackDataList[i].PackColumnIndex)
            {
                CurY = CurY - (RT.sizeDelta.y + 10);
            }

            RT.name = PackDataList[i].PackDisplayName;
            RT.GetComponent<Image>().color = PackDataList[i].PackBackgroundColor;
            RT.transform.Find("IconBox").GetComponent<Image>().color = PackDataList[i].PackBoxBGColor;
            RT.transform.Find("Icon").GetComponent<Image>().sprite = PackDataList[i].IconSprite;
            RT.GetComponent<PackButton>().DisplayName = PackDataList[i].PackDisplayName;
            RT.transform.Find("Title").GetComponent<Shadow>().effectColor = PackDataList[i].PackDisplayNameShadow;
            RT.GetComponent<PackButton>().PackName = PackDataList[i].PackBoxIconFileName;
            print(RT.GetComponent<PackButton>().PackName);
            RT.transform.Find("Lock").gameObject.SetActive(PackDataList[i].PackDefaultLock);
            RT.transform.Find("ButtonLock").gameObject.SetActive(false);
            RT.transform.Find("Progress/ProgressText").GetComponent<Text>().text = string.Format("{0} -", "Progress");
            RT.transform.Find("TitleImage/Image").GetComponent<Image>().sprite = PackDataList[i].PackDisplayImage;
            RT.transform.Find("TitleImage").gameObject.SetActive(true);
            RT.transform.Find("Title").gameObject.SetActive(false);

            // Sizes the progress sprite to 20 units tall while keeping its aspect ratio; for
            // example, bounds of 2 by 0.5 give a width of 2*20/0.5 = 80.
            Vector2 Size = RT.transform.Find("Progress/ProgressImage").GetComponent<Image>().sprite.bounds.size;
            float FinalWidth = (Size.x * 20) / Size.y;
            RT.transform.Find("Progress/ProgressImage").GetComponent<RectTransform>().sizeDelta = new Vector2(FinalWidth, 20);

            Size = RT.transform.Find("Progress/AllClear").GetComponent<Image>().sprite.bounds.size;
            FinalWidth = (Size.x * 20) / Size.y;
            RT.transform.Find("Progress/AllClear").GetComponent<RectTransform>().sizeDelta = new Vector2(FinalWidth, 20);

            RT.GetComponent<PackButton>().Setup();
            PackButtons.Add(RT.gameObject);
        }

        // Content height is the stacked height minus the last row's trailing gap. With one row of
        // 100-high buttons, CurY ends at -110, giving |-110+10| = 100.
        HomeScreenController.Instance.PanelPack.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, Mathf.Abs(CurY + 10));
    }

    private float GetPivotX(int CurrentRowCounter, int ColumnIndex)
    {
        // Pivot x is chosen by row size and 1-based column; any other combination falls through to
        // 0, the left edge.
        if(CurrentRowCounter == 1)
        {
            // A row holds one, two or three items
            return 0.5f;
        }
        else if(CurrentRowCounter == 2)
        {
            if(ColumnIndex == 1)
            {
                // First Column
                return 0;
            }
            else if(ColumnIndex == 2)
            {
                // Second Column
                return 1f;
            }
        }
        else if(CurrentRowCounter == 3)
        {
            if(ColumnIndex == 1)
            {
                // First Column
                return 0f;
            }
            else if(ColumnIndex == 2)
            {
                // Second Column
                return 0.5f;
            }
            else if(ColumnIndex == 3)
            {
                // Third Column
                return 1f;
            }
        }
        return 0f;
    }

    /// <summary>
    /// Maps PackType to its prefab; any other value gives null.
    /// </summary>
    private GameObject GetSelectedObject(int Index)
    {
        if(Index == 1)
        {
            return ObjectType1;
        }
        else if(Index == 2)
        {
            return ObjectType2;
        }
        else if(Index == 3)
        {
            return ObjectType3;
        }

        return null;
    }

    // Use this for initialization
    private void Awake()
    {
        // ProcessPackJSON runs on both branches, including for a duplicate that is being
        // destroyed.
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        ProcessPackJSON();
    }

    void CheckDirectory(string DirectoryPath)
    {
        if (!Directory.Exists(DirectoryPath))
        {
            Directory.CreateDirectory(DirectoryPath);
        }
    }

    void ProcessPackJSON()
    {
        // Creates each directory if it is missing; CreateDirectory also creates any missing parent
        // directories.
        CheckDirectory(ConstVariables.PackDataJSONDir);
        CheckDirectory(ConstVariables.PackDataIconFileDir);
        CheckDirectory(ConstVariables.PackDataTitleFileDir);
        // The bundled TextAsset is copied only when no stored file exists, so JSON downloaded
        // later is kept across launches.
        if (!File.Exists(ConstVariables.PackDataJSONPath))
        {
            File.WriteAllText(ConstVariables.PackDataJSONPath, PackJSONFile.text);
        }

        // Expects a top-level Packs array; each colour is a four-element array of 0-255 integers,
        // converted by ColorFromRGBA.
        var N = JSON.Parse(File.ReadAllText(ConstVariables.PackDataJSONPath))["Packs"];
        PackDataList = new List<PackData>();
        PredefinedPacks = new List<string>();
        for (int i=0;i<N.Count;i++)
        {
            PackDataList.Add(new PackData(N[i]["PackType"].AsInt, N[i]["PackRowIndex"].AsInt, N[i]["PackColumnIndex"].AsInt,
                ColorFromRGBA(N[i]["PackBackgroundColor"][0].AsInt, N[i]["PackBackgroundColor"][1].AsInt, N[i]["PackBackgroundColor"][2].AsInt, N[i]["PackBackgroundColor"][3].AsInt),
                ColorFromRGBA(N[i]["PackBoxBGColor"][0].AsInt, N[i]["PackBoxBGColor"][1].AsInt, N[i]["PackBoxBGColor"][2].AsInt, N[i]["PackBoxBGColor"][3].AsInt),
                N[i]["PackBoxIconFileName"],
                N[i]["PackDisplayName"],
                ColorFromRGBA(N[i]["PackDisplayNameShadow"][0].AsInt, N[i]["PackDisplayNameShadow"][1].AsInt, N[i]["PackDisplayNameShadow"][2].AsInt, N[i]["PackDisplayNameShadow"][3].AsInt),
                N[i]["PackDisplayImageFileName"],
                N[i]["PackDefaultLock"].AsBool, N[i]["PackFirebaseLock"].AsBool));
            // Packs without PackFirebaseLock count as predefined, and their icon file names are
            // collected.
            if(N[i]["PackFirebaseLock"].AsBool == false)
            {
                PredefinedPacks.Add(N[i]["PackBoxIconFileName"]);
            }
        }

        // Sorting by row then column gives GeneratePacks the order its CurY stepping depends on.
        PackDataList = PackDataList.OrderBy(First => First.PackRowIndex).ThenBy(Second => Second.PackColumnIndex).ToList();
        LanguageTexts.PredefinedPacks = PredefinedPacks.ToArray();
    }

    Color ColorFromRGBA(int R, int G, int B, int A)
    {
        // Maps 0-255 channels to the range 0-1; for example, 255,128,0,255 becomes 1, about 0.502,
        // 0, 1.
        return new Color(R / 255f, G / 255f, B / 255f, A / 255f);
    }

    public void UnlockPackesAfterIntroPack()
    {
        StartCoroutine(RemoveLocks());
    }

    /// <summary>
    /// Unlocks the default-locked buttons one at a time, half a second each. On each button iTween
    /// sends RemoveLock with values from 1 down to 0, then sends HideLock at the end.
    /// </summary>
    System.Collections.IEnumerator RemoveLocks()
    {
        for (int i = 0; i < PackButtons.Count; i++)
        {
            if (PackDataList[i].PackDefaultLock)
            {
                iTween.ValueTo(PackButtons[i], iTween.Hash("from", 1, "to", 0, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdatetarget", PackButtons[i], "onupdate", "RemoveLock", "oncompletetarget", PackButtons[i], "oncomplete", "HideLock"));
                yield return new WaitForSeconds(0.5f);
            }
        }

        // Next, PanelBlock fades in over 0.3 seconds. TitleImage moves to anchored zero and scales
        // to 1.5 over 1 second, holds, then returns over 1 second. The block then fades out and is
        // hidden, and PanelDailyPop fades in.
        yield return new WaitForSeconds(0.5f);

        // Change Title from Top
        HomeScreenController.Instance.PanelPack.Find("PanelBlock").gameObject.SetActive(true);
        iTween.ValueTo(HomeScreenController.Instance.PanelPack.Find("PanelBlock").gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "easetype", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "UpdateCanvasGroupAlpha"));
        Vector2 CurPos = HomeScreenController.Instance.PanelPack.Find("TitleImage").GetComponent<RectTransform>().anchoredPosition;
        iTween.ValueTo(HomeScreenController.Instance.PanelPack.Find("TitleImage").gameObject, iTween.Hash("from", CurPos, "to", Vector2.zero, "time", 1f, "easetype", iTween.EaseType.easeOutBack, "onupdatetarget", this.gameObject, "onupdate", "UpdateRectButtonShare"));
        iTween.ScaleTo(HomeScreenController.Instance.PanelPack.Find("TitleImage").gameObject, Vector3.one * 1.5f, 1f);
        yield return new WaitForSeconds(2f);
        iTween.ValueTo(HomeScreenController.Instance.PanelPack.Find("TitleImage").gameObject, iTween.Hash("from", Vector2.zero, "to", CurPos, "time", 1f, "easetype", iTween.EaseType.easeOutCubic, "onupdatetarget", this.gameObject, "onupdate", "UpdateRectButtonShare"));
        iTween.ScaleTo(HomeScreenController.Instance.PanelPack.Find("TitleImage").gameObject, Vector3.one, 1f);
        yield return new WaitForSeconds(1f);
        iTween.ValueTo(HomeScreenController.Instance.PanelPack.Find("PanelBlock").gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.2f, "easetype", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "UpdateCanvasGroupAlpha"));
        yield return new WaitForSeconds(0.3f);
        HomeScreenController.Instance.PanelPack.Find("PanelBlock").gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        HomeScreenController.Instance.PanelPack.Find("PanelDailyPop").gameObject.SetActive(true);
        iTween.ValueTo(HomeScreenController.Instance.PanelPack.Find("PanelDailyPop").gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "UpdatePanelDailyPop"));

        // Cleared only when the whole sequence completes; if the object is deactivated partway
        // through, the coroutine stops and the flag keeps its value.
        ConstVariables.IsIntroPackFinished = false;
    }

    /// <summary>
    /// iTween onupdate callbacks; each one finds its target by path on every update.
    /// </summary>
    void UpdatePanelDailyPop(float Value)
    {
        HomeScreenController.Instance.PanelPack.Find("PanelDailyPop").GetComponent<CanvasGroup>().alpha = Value;
    }

    void UpdateCanvasGroupAlpha(float Value)
    {
        HomeScreenController.Instance.PanelPack.Find("PanelBlock").GetComponent<CanvasGroup>().alpha = Value;
    }

    public void UpdateRectButtonShare(Vector2 Pos)
    {
        HomeScreenController.Instance.PanelPack.Find("TitleImage").GetComponent<RectTransform>().anchoredPosition = Pos;
    }

    public void UpdateJSONFromFireBase()
    {
        FireBaseHolder.instance.DownloadPackJSON();
    }

    /// <summary>
    /// Writes the JSON, stores the remote version under PackJSONVersionNumber, and parses again.
    /// Buttons are rebuilt only in the home scene, because GeneratePacks uses
    /// HomeScreenController's pack panel.
    /// </summary>
    public void UpdateDownloadedJSON(string JSONText)
    {
        File.WriteAllText(ConstVariables.PackDataJSONPath, JSONText);
        PlayerPrefs.SetString("PackJSONVersionNumber", RemoteSettings.GetString("PackJSONVersionNumber"));
        PlayerPrefs.Save();
        ProcessPackJSON();
        if(SceneManager.GetActiveScene().name == "home")
        {
            GeneratePacks();
        }
    }

}
