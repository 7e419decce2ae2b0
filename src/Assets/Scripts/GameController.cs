/*
 * Runs one word-tracing level. Start picks the map (the daily map, a file chosen in the level
 * selector, or the chapter's current level) and splits it into one list of alternative words per
 * line; NextWord drops these one at a time. Dragging across tiles feeds BeginDrag and
 * AddNewPosition, and a full-length trace is checked, either rewarding a coin and the next word or
 * shaking the tiles. The last word wins the level, and a word reaching the bottom fails it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// The latest controller, set in Awake before any Start, so FallWord and TutorialScreen can
    /// reach it.
    /// </summary>
    public static GameController obj;
    /// <summary>
    /// Static, so it outlives scene loads: when set, the level reads this file instead of the
    /// chapter maps, NextMap advances it and GoHome clears it.
    /// </summary>
    public static string MapPath;

    public delegate void DoneClicked();
    public static event DoneClicked onDoneClicked;

    public float PolygonRotationSpeed;
    public Button UncoverHexagonButton;
    public bool IsGameOver, IsTapTut, IsCoin, IsBossLevelType2;
    public int CurrentLevel;
    public int Score;
    public float DropSpeed = 100f;
    public List<FallCoin> CoinsInLevel = new List<FallCoin>();
    public Transform TutorialPanel, WordAnchor;
    public int BossReward;

    [SerializeField]
    GameObject PF_FallWord, PF_Coin;
    [SerializeField]
    Hexagon Hexagon;
    [SerializeField]
    Line Line;

    List<string[]> Words;
    int WordIndex;
    FallWord CurrentWord;
    bool IsBossLevel;
    int Tries;
    List<Letter> ChosenLetters = new List<Letter>();
    List<HoverOverImage> ChosenImages = new List<HoverOverImage>();

    void Awake()
    {
        obj = this;
    }

    void Start()
    {
        string Pack = ConstVariables.SelectedChapterName;
        // A chapter level number comes from the pack's saved CurrentLevel, which is 0 if it was
        // never saved.
        CurrentLevel = ConstVariables.IsDailyCalenderLevel ? ConstVariables.DailyCalendarCurrentLevel : PlayerPrefs.GetInt(Pack + "CurrentLevel");
        // A daily level whose map is not on disk returns home before anything is built.
        if (ConstVariables.IsDailyCalenderLevel && !File.Exists(DailyMapPath()))
        {
            SceneManager.LoadScene("home");
            return;
        }
        // Example: "CAT\n\nDOG, GOD\n" gives {CAT} and {DOG, " GOD"}; blank lines are dropped and
        // each line is trimmed, but the pieces between commas are not.
        Words = ReadMap(Pack).Split('\n').Select(L => L.Trim()).Where(L => L.Length > 0).Select(L => L.Split(',')).ToList();

        // Boss levels are the chapter-final numbers in LastLevelForEachChapter; a daily level
        // never is one.
        IsBossLevel = !ConstVariables.IsDailyCalenderLevel && Array.IndexOf(ConstVariables.LastLevelForEachChapter, CurrentLevel) >= 0;
        if (IsBossLevel)
        {
            // Tries is raised and saved at every start, before play, so the first attempt already
            // counts as 1 when the crown reward is picked at a win.
            Tries = PlayerPrefs.GetInt(Pack + "Tries" + CurrentLevel) + 1;
            PlayerPrefs.SetInt(Pack + "Tries" + CurrentLevel, Tries);
            PlayerPrefs.Save();
        }

        // On the intro tutorial level play starts paused: IsGameOver holds the word still until
        // TutorialScreen clears it, though NextWord still spawns the word.
        if (Pack == "INTRO" && CurrentLevel == ConstVariables.DragAndMakeWordTutorialLevel && !ConstVariables.IsDailyCalenderLevel)
        {
            IsTapTut = true;
            IsGameOver = true;
            transform.Find("PanelTutHowToPlay").gameObject.SetActive(true);
        }

        NextWord();
    }

    /// <summary>
    /// Sources in order: the daily map, the selector's MapPath, a bundled
    /// Maps/&lt;pack&gt;/&lt;level&gt; asset, then the downloaded copy under PackStoragePath.
    /// </summary>
    string ReadMap(string Pack)
    {
        if (ConstVariables.IsDailyCalenderLevel)
            return File.ReadAllText(DailyMapPath());
        if (!string.IsNullOrEmpty(MapPath))
            return File.ReadAllText(MapPath);
        TextAsset Map = Resources.Load<TextAsset>(string.Format("Maps/{0}/{1}", Pack, CurrentLevel));
        if (Map != null)
            return Map.text;
        return File.ReadAllText(string.Format("{0}{1}/Maps/{2}.txt", ConstVariables.PackStoragePath, Pack, CurrentLevel));
    }

    string DailyMapPath()
    {
        return string.Format("{0}/Daily/{1}/map.txt", Application.persistentDataPath, DailyLevelManager.instance.LevelNumberCounterForBackground());
    }

    void NextWord()
    {
        if (WordIndex >= Words.Count)
        {
            LevelWon();
            return;
        }
        CurrentWord = Instantiate(PF_FallWord, WordAnchor).GetComponent<FallWord>();
        CurrentWord.SetUp(Words[WordIndex++]);
    }

    public void ShowLetters(FallWord FW)
    {
        ClearWord();
        // Each character of the shown alternative becomes one tile; any partial trace is dropped
        // first, since the tiles are rebuilt.
        Hexagon.SetUp(FW.Word.Select(C => new Letter(C.ToString())).ToList(), FW);
    }

    public void BeginDrag(Letter L, Vector3 Position, HoverOverImage Image)
    {
        ClearWord();
        AddNewPosition(Position, L, Image);
    }

    public void AddNewPosition(Vector3 Position, Letter L, HoverOverImage Image)
    {
        // A point already on the line is ignored, so no tile is picked twice in one trace.
        if (Line.Contains(Position))
            return;

        Line.SetVertexCount(ChosenLetters.Count + 1);
        Line.AddPoint(Position, ChosenLetters.Count);
        ChosenLetters.Add(L);
        ChosenImages.Add(Image);

        // Only a trace of the word's length is judged, and both outcomes clear it, so a trace
        // never grows past that length.
        if (ChosenLetters.Count == CurrentWord.Word.Length)
            CheckWord();
    }

    void CheckWord()
    {
        // Letters are joined in traced order, so the right tiles in the wrong order fail.
        if (string.Concat(ChosenLetters.Select(L => L.Name)) == CurrentWord.Word)
        {
            Score++;
            FallCoin Coin = Instantiate(PF_Coin, WordAnchor).GetComponent<FallCoin>();
            Coin.GetComponent<RectTransform>().anchoredPosition = CurrentWord.GetComponent<RectTransform>().anchoredPosition;
            Coin.NumberOfCoins = ConstVariables.NomberOfCoinsForCorrectWord;
            CoinsInLevel.Add(Coin);
            Destroy(CurrentWord.gameObject);
            ClearWord();
            NextWord();
        }
        else
        {
            foreach (HoverOverImage Image in ChosenImages)
                Image.ShakeMe();
            ClearWord();
        }
    }

    void ClearWord()
    {
        foreach (HoverOverImage Image in ChosenImages)
            Image.transform.localScale = Vector3.one;
        ChosenLetters.Clear();
        ChosenImages.Clear();
        Line.ResetPoint();
        Line.SetVertexCount(0);
    }

    public void LevelFailed()
    {
        IsGameOver = true;
        // A boss loss costs BossLifeCut lives, one SpendLife call each, instead of one.
        if (IsBossLevel)
        {
            for (int i = 0; i < ConstVariables.BossLifeCut; i++)
                ConstVariables.SpendLife();
            transform.Find("PanelBossLevelFailed").gameObject.SetActive(true);
        }
        else
        {
            ConstVariables.SpendLife();
            transform.Find("PanelLevelFailed").gameObject.SetActive(true);
        }
    }

    void LevelWon()
    {
        IsGameOver = true;
        if (ConstVariables.IsDailyCalenderLevel)
        {
            // A daily win advances only the daily counter and today's saved progress, not chapter
            // progress or genius stars. It then raises onDoneClicked if anyone has subscribed.
            PlayerPrefs.Save();
            DailyLevelManager.instance.IncreaseCurrentDayLastCompletedLevel();
            if (onDoneClicked != null)
                onDoneClicked();
            return;
        }

        string Pack = ConstVariables.SelectedChapterName;
        PlayerPrefs.SetInt(Pack + "CurrentLevel", CurrentLevel + 1);
        if (!IsBossLevel)
            PlayerPrefs.SetInt("GeniusStarCounter", PlayerPrefs.GetInt("GeniusStarCounter") + 1);
        if (Pack == "INTRO" && CurrentLevel == ConstVariables.TempVariableNumberOfLevels)
        {
            PlayerPrefs.SetInt("IntroPackCleared", 1);
            ConstVariables.IsIntroPackFinished = true;
        }
        PlayerPrefs.Save();

        if (IsBossLevel)
        {
            ChapterCompleted Chapter = transform.Find("PanelChapterCompleted").GetComponent<ChapterCompleted>();
            // Reward by attempt: with a three-entry table, Tries 1 takes entry 0 and Tries 5 is
            // capped to entry 2.
            Chapter.CrownToIncrease = ConstVariables.CrownRewardBasedOnAttempt[Mathf.Min(Tries, ConstVariables.CrownRewardBasedOnAttempt.Length) - 1];
            Chapter.gameObject.SetActive(true);
            return;
        }

        int Stars = PlayerPrefs.GetInt("GeniusStarCounter");
        Transform Panel = transform.Find("PanelLevelCompleted");
        Panel.Find("Image/GeniusChestPanel/Counter").GetComponent<Text>().text = string.Format("{0}/{1}", Stars, ConstVariables.NumberOfStarPerChest);
        // With NumberOfStarPerChest 10 and 10 stars, the counter reads 10/10, the open button
        // shows, and the reward panel opens by itself 1.5 s later with its collect button hidden.
        Panel.Find("Image/GeniusChestPanel/ButtonOpen").gameObject.SetActive(Stars >= ConstVariables.NumberOfStarPerChest);
        Panel.gameObject.SetActive(true);
        if (ConstVariables.ShowBannerOnLevelCompletedScreen)
            AdvertiseController.Instance.ShowBanner();
        if (Stars >= ConstVariables.NumberOfStarPerChest)
            Invoke("OpenGeniusChestAutomatic", 1f);
    }

    void OpenGeniusChestAutomatic()
    {
        Invoke("ShowGeniusChestReward", 0.5f);
    }

    void ShowGeniusChestReward()
    {
        Transform Panel = transform.Find("PanelGeniusChestReward");
        Panel.Find("ButtonCollect").gameObject.SetActive(false);
        Panel.gameObject.SetActive(true);
    }

    public void CreateChapterCompletedCoins(Vector3 Pos)
    {
        GameObject Coin = Instantiate(PF_Coin, transform);
        Coin.GetComponent<RectTransform>().anchoredPosition = Pos;
        Coin.SendMessage("StartCoroutineAnimateCoinForCompletedWindow");
    }

    public void UpdateButtons(bool Available)
    {
        transform.Find("PanelBossLevelFailed/ButtonVideo").GetComponent<Button>().interactable = Available;
    }

    public void VideoFinishedForReplayBoss()
    {
        transform.Find("PanelBossLevelFailed").gameObject.SetActive(false);
        // The slowdown compounds with each video: a speed of 100 with a decrease of 20 becomes 80,
        // then 64.
        DropSpeed = DropSpeed * (100 - ConstVariables.BossLevelFailVideoSpeedDecrease) / 100f;
        Destroy(CurrentWord.gameObject);
        WordIndex = 0;
        Score = 0;
        IsGameOver = false;
        NextWord();
    }

    public void ShowEarnCoinPopup(bool valid, bool showLowerPopup)
    {
        if (!showLowerPopup)
            return;
        Transform Panel = transform.Find("PanelEarnCoins");
        Panel.Find("Panel/TextDesc").GetComponent<Text>().text = valid ? "Number of coins earned - " + ConstVariables.FreeRewardedVideoCoins : "Watch the whole video to earn coins";
        Panel.gameObject.SetActive(true);
    }

    public void ButtonNextLevel()
    {
        SoundController.Instance.PlaySound(0);
        AdvertiseController.Instance.HideBanner();
        // With no selector map, a next level exists while the saved CurrentLevel is at most
        // TempVariableNumberOfLevels; with one, NextMap moves MapPath on. With no lives left, the
        // player goes home even if a level remains.
        bool HasLevel = string.IsNullOrEmpty(MapPath) ? PlayerPrefs.GetInt(ConstVariables.SelectedChapterName + "CurrentLevel") <= ConstVariables.TempVariableNumberOfLevels : NextMap();
        if (ConstVariables.Lifes > 0 && HasLevel)
            SceneManager.LoadScene("scene");
        else
            GoHome();
    }

    public void ButtonHome()
    {
        SoundController.Instance.PlaySound(0);
        AdvertiseController.Instance.HideBanner();
        GoHome();
    }

    // Chooses the level selector's next map, in the order that its list shows them; false after the last one.
    bool NextMap()
    {
        string[] Maps = Directory.GetFiles(Path.GetDirectoryName(MapPath), "*.txt");
        // If MapPath is not among the files, IndexOf gives -1 and the first file is chosen.
        int Next = Array.IndexOf(Maps, MapPath) + 1;
        MapPath = Next < Maps.Length ? Maps[Next] : null;
        return MapPath != null;
    }

    // The level scene goes home: the level selector's map is no longer chosen.
    void GoHome()
    {
        MapPath = null;
        SceneManager.LoadScene("home");
    }
}
