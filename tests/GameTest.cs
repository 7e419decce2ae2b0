// The shared start of every test: one engine per process, so each test begins from an empty persistent folder and
// PlayerPrefs, with the game's static state put back where its own API allows, and loads "home" as the game does.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected const string Packs = "Canvas/PanelPack/Scroll View/Viewport/Content/";
    /// <summary>
    /// One folder per process, so test runs in parallel processes never share saved files; it is
    /// deleted when the process exits.
    /// </summary>
    static readonly string Folder = Path.Combine(Path.GetTempPath(), "wordgame-tests-" + Environment.ProcessId);
    readonly TextWriter Errors = new StringWriter(), Error = Console.Error;

    /// <summary>
    /// Runs once when the assembly loads, before any test constructor, so the folder is in place
    /// before the first read of Application.persistentDataPath.
    /// </summary>
    [ModuleInitializer]
    internal static void Init()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (Directory.Exists(Folder)) Directory.Delete(Folder, true); };
        Scenes.Register();
    }

    protected GameTest()
    {
        // The folder is emptied rather than removed, so the path itself stays valid for the game.
        // Subfolders go recursively.
        foreach (FileSystemInfo Entry in new DirectoryInfo(Application.persistentDataPath).GetFileSystemInfos())
            if (Entry is DirectoryInfo Dir) Dir.Delete(true); else Entry.Delete();
        PlayerPrefs.DeleteAll();
        ConstVariables.RestoreLifes();
        ConstVariables.IsDailyCalenderLevel = ConstVariables.IsIntroPackFinished = false;
        GameController.MapPath = null;
        if (DailyLevelManager.instance != null)
        {
            DailyLevelManager Daily = DailyLevelManager.instance;
            // The daily manager outlives scene loads, so a previous test's progress on today's
            // entry would carry over unless reset here.
            Daily.currentDay = Daily.currentMonth.days[Daily.now.Day];
            Daily.currentDay.lastCompletedLevel = Daily.currentDay.totalStars = Daily.currentMonth.totalStars = Daily.currentMonth.achievedMedals = 0;
            Daily.currentDay.isCompleted = false;
        }
        Load("home");
        Run(1); // past the first start's one-second checks (TimeDisplay's daily wheel)
        // Swapped in only after the setup load, so Dispose checks just what the test itself
        // triggers.
        Console.SetError(Errors);
    }

    // Every exception the game throws in a frame is caught by the engine and written to standard error: none may occur.
    public void Dispose()
    {
        // Restored before the assertion, so a failing test does not leave standard error
        // redirected for the next one.
        Console.SetError(Error);
        Assert.Equal("", Errors.ToString());
    }

    protected static void Load(string Scene)
    {
        SceneManager.LoadScene(Scene);
        Run(1);
    }

    protected static void Run(float Seconds) => Host.Run(Seconds);

    protected static int Coins => PlayerPrefs.GetInt("Coins");

    protected static string Scene => SceneManager.GetActiveScene().name;

    // A value as saved in the PlayerPrefs file (not only set in memory).
    protected static int Saved(string Key) => JsonDocument.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"))).RootElement.GetProperty("Ints").GetProperty(Key).GetInt32();

    // The object at that path (as the host names it), shown or not, without making it where it is missing.
    protected static Transform Get(string Path)
    {
        string[] Names = Path.Split('/');
        Transform T = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(R => R.parent == null && R.name == Names[0]);
        foreach (string Name in Names.Skip(1))
            T = T == null ? null : T.Cast<Transform>().FirstOrDefault(C => Program.Path(C).EndsWith("/" + Name));
        return T;
    }

    protected static bool Active(string Path) => Get(Path)?.gameObject.activeInHierarchy == true;

    protected static string Text(string Path) => Get(Path).GetComponent<Text>().text;

    protected static void Tap(string Line)
    {
        // The object path is the text before the last ": ", and the action follows it; a hidden
        // target fails here with a readable message.
        Assert.True(Active(Line.Substring(0, Line.LastIndexOf(": "))), "nothing shown at " + Line);
        Program.Tap(Line);
    }

    // What the game writes on standard output while the action runs (logs, analytics, URLs opened).
    protected static string Log(Action Action)
    {
        TextWriter Out = Console.Out;
        StringWriter Lines = new StringWriter();
        Console.SetOut(Lines);
        // The finally block restores the real output even when the action throws.
        try { Action(); }
        finally { Console.SetOut(Out); }
        return Lines.ToString();
    }

    // Taps a pack's ButtonPlay from the given level (its saved progress) and lets the level scene load.
    protected static void Play(string Pack, int Level = 0)
    {
        // Level 0 keeps the saved progress. The key is PackName + "CurrentLevel", e.g.
        // "INTROCurrentLevel" for the Intro pack.
        if (Level > 0)
            PlayerPrefs.SetInt(Get(Packs + Pack).GetComponent<PackButton>().PackName + "CurrentLevel", Level);
        Tap(Packs + Pack + ": ButtonPlay");
        Run(1);
    }

    // The letters the hexagon shows, Letter1..N, once they have moved to their places.
    protected static string Letters()
    {
        Run(0.5f);
        // Only shown letters count, read in index order.
        return string.Concat(Enumerable.Range(1, 7).Where(i => Active("Canvas/Hexagon/Letter" + i)).Select(i => Text("Canvas/Hexagon/Letter" + i + "/Text")));
    }

    // Taps the hexagon's letters in word order (or backwards, a wrong word).
    protected static void Spell(bool Backwards = false)
    {
        int Count = Letters().Length;
        // Backwards reverses the taps: with 3 letters it taps 3, 2, 1.
        foreach (int i in Enumerable.Range(1, Count).Select(i => Backwards ? Count + 1 - i : i))
            Tap("Canvas/Hexagon/Letter" + i + ": OnPointerDown");
    }

    // Spells the level's words until it is won.
    protected static void Win()
    {
        // At most 10 words, so a level that never ends cannot loop forever.
        for (int Word = 0; Word < 10 && !GameController.obj.IsGameOver; Word++)
            Spell();
        Run(0.5f);
    }

    // Fetches the pack list of the storage stand-in (it adds SPORTS, which has no zip there); the pack list lives in a
    // DontDestroyOnLoad object, so it is put back afterwards by the same call the update makes.
    protected static void WithStoragePackList(Action Test)
    {
        // The finally block restores the list even if the test fails, since it would otherwise
        // leak into later tests.
        try
        {
            Tap("FireBaseHolder: DownloadPackJSON");
            Run(1);
            Test();
        }
        finally { PackScreenGenerator.instance.UpdateDownloadedJSON(File.ReadAllText(Application.dataPath + "/Data/PackDataJSON.txt")); }
    }
}
