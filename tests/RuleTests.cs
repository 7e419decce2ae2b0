// The rules, branches and error paths the game's features rest on.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Each fact starts from the home scene with the empty persistent folder and PlayerPrefs that
/// GameTest's constructor leaves, and must write nothing to standard error before it ends.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void LivesAreCappedAt20AndComeBackOnePerInterval()
    {
        // The clock's lostLifeTimeStamp is pushed back instead of waiting real minutes, so each
        // refill shows up within a 0.1 s frame.
        TimeDisplay Clock = UnityEngine.Object.FindObjectOfType<TimeDisplay>();
        for (int i = 0; i < 3; i++)
            ConstVariables.SpendLife();
        // Three lives spent from the cap leave 17; 60 seconds back returns one, giving 18, and the
        // countdown to the next must then read from 00 : 50 to 00 : 59.
        Clock.lostLifeTimeStamp -= TimeSpan.FromSeconds(60);
        Run(0.1f);
        Assert.Equal(18, ConstVariables.Lifes);
        Assert.Matches(@"^00 : 5\d$", Text("Canvas/LifeButton/NewLifeTimerText"));
        // Ten more minutes would cover more than the two missing lives, yet the count stops at 20,
        // and both the saved value and the FULL label follow it.
        Clock.lostLifeTimeStamp -= TimeSpan.FromMinutes(10);
        Run(0.1f);
        Assert.Equal((20, 20, "FULL"), (ConstVariables.Lifes, Saved("GlobleLifes"), Text("Canvas/LifeButton/NewLifeTimerText")));
        // At the cap, buying a life changes neither the lives nor the 250 coins.
        Tap("Canvas: BuyOneLifeWithCoins");
        Assert.Equal((20, 250), (ConstVariables.Lifes, Coins));
    }

    [Fact]
    public void BuyingLivesWithoutEnoughCoinsOpensTheStore()
    {
        ConstVariables.SpendLife();
        // 49 is one coin under the 50 that a single life is shown to cost below; with too few
        // coins no life is bought and the store opens instead.
        PlayerPrefs.SetInt("Coins", 119);
        // The shortfall is logged as an analytics design event naming the screen and the purchase.
        Assert.Contains("design event NotEnoughCoins:Home:BuyThreeLife", Log(() => Tap("Canvas: BuyThreeLifeWithCoins")));
        Assert.True(Active("Canvas/PanelStore"));
        Tap("Canvas: ButtonCloseStore");
        PlayerPrefs.SetInt("Coins", 49);
        Assert.Contains("design event NotEnoughCoins:Home:BuyOneLife", Log(() => Tap("Canvas: BuyOneLifeWithCoins")));
        Assert.True(Active("Canvas/PanelStore"));
        // The failed buys spent nothing: the one life spent above still leaves 19.
        Assert.Equal((49, 19), (Coins, ConstVariables.Lifes));
        PlayerPrefs.SetInt("Coins", 50);
        // Exactly 50 coins buy the life, leaving 0 coins and 20 lives.
        Tap("Canvas: BuyOneLifeWithCoins");
        Assert.Equal((0, 20), (Coins, ConstVariables.Lifes));
    }

    [Fact]
    public void AWrongWordShakesTheLettersAndClearsThem()
    {
        Play("Intro", 2);
        Spell(Backwards: true);
        Run(0.1f);
        // A nonzero z rotation 0.1 s after a wrong word shows the letters shaking; the drawn lines
        // are gone and nothing is scored.
        Assert.NotEqual(0f, Get("Canvas/Hexagon/Letter1").eulerAngles.z);
        Assert.Equal(0, Get("Canvas/Line").GetComponent<Line>().NumOfActiveLines);
        Assert.Equal(0, GameController.obj.Score);
        // The same word stays after a wrong try; spelling it right scores 1 and brings the next
        // word, MOON.
        Assert.Equal("DOG", Letters());
        Spell();
        Assert.Equal((1, "MOON"), (GameController.obj.Score, Letters()));
    }

    [Fact]
    public void AWordReachingTheBottomLosesTheLevelAndALife()
    {
        // Without taps the falling word reaches the bottom between 8.5 and 9.5 seconds.
        Play("Intro", 2);
        Run(8.5f);
        Assert.False(Active("Canvas/PanelLevelFailed"));
        Run(1);
        Assert.True(Active("Canvas/PanelLevelFailed"));
        // The loss costs one saved life, and the pack's level stays at 2 so the same level is
        // played again.
        Assert.Equal((19, 19), (ConstVariables.Lifes, Saved("GlobleLifes")));
        Assert.Equal(2, PlayerPrefs.GetInt("INTROCurrentLevel"));
        // After the loss the falling word no longer moves.
        float Stopped = Get("Canvas/WordAnchor/FallWord(Clone)").localPosition.y;
        Run(1);
        Assert.Equal(Stopped, Get("Canvas/WordAnchor/FallWord(Clone)").localPosition.y);
        Tap("Canvas: ButtonNextLevel");
        Run(1);
        Assert.Equal(("scene", "DOG"), (Scene, Letters()));
    }

    [Fact]
    public void ABossLevelLostCostsTwoLivesAndAVideoReplaysItSlower()
    {
        // Intro level 5 fails into the boss panel, not the ordinary one, costs two lives and
        // records one try under INTROTries5.
        Play("Intro", 5);
        Run(10);
        Assert.True(Active("Canvas/PanelBossLevelFailed"));
        Assert.False(Active("Canvas/PanelLevelFailed"));
        Assert.Equal((18, 1), (ConstVariables.Lifes, Saved("INTROTries5")));
        // The reward video closes both panels and restarts the level at drop speed 70 with score 0
        // and a single falling word.
        Assert.Contains("Tapdaq: playing REWARD_AD", Log(() => { Tap("Canvas/PanelBossLevelFailed/ButtonVideo: OnPointerClick"); Run(0.2f); }));
        Assert.False(Active("Canvas/PanelBossLevelFailed") || Active("Canvas/PanelEarnCoins"));
        Assert.Equal((70f, 0), (GameController.obj.DropSpeed, GameController.obj.Score));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<FallWord>());
        Assert.Equal("LION", Letters());
        Run(13);
        Assert.False(Active("Canvas/PanelBossLevelFailed"));
    }

    [Fact]
    public void TheChristmasPackShowsUntilItsLastDate()
    {
        // ChristmasPackLastDate is static, so the finally puts it back for the tests that follow.
        DateTime Last = ConstVariables.ChristmasPackLastDate;
        try
        {
            // A last date of today still shows the pack, yesterday hides it; home is loaded again
            // after each change so the pack list is built from the new date.
            ConstVariables.ChristmasPackLastDate = DateTime.Today;
            Load("home");
            Assert.True(Active(Packs + "Christmas"));
            Assert.Equal("1/2", Text(Packs + "Christmas/Progress/Progress"));
            ConstVariables.ChristmasPackLastDate = DateTime.Today.AddDays(-1);
            Load("home");
            Assert.False(Active(Packs + "Christmas"));
        }
        finally { ConstVariables.ChristmasPackLastDate = Last; }
    }

    [Fact]
    public void DownloadsMissingFromStorageFail()
    {
        WithStoragePackList(() =>
        {
            Tap(Packs + "Sports: ButtonLock");
            Tap("Canvas: ButtonDownloadPackYes");
            // A failed download hides the downloading panel, keeps the lock and writes neither the
            // downloaded flag nor a pack folder.
            Assert.Contains("Download of SPORTS failed", Log(() => Run(1)));
            Assert.False(Active("Canvas/PanelDownloading"));
            Assert.True(Active(Packs + "Sports/ButtonLock"));
            Assert.False(PlayerPrefs.HasKey("PackDownloadedSPORTS"));
            Assert.False(Directory.Exists(ConstVariables.PackStoragePath + "SPORTS"));
        });
        // Daily counter 31 asks for the 31to45 download, which the storage also lacks; its failure
        // vibrates and the game stays home.
        PlayerPrefs.SetInt("DailyLevelCounter", 31);
        Tap("Canvas/DailyLevelPanel: OnClickPlay");
        Tap("Canvas: ButtonDownloadPackYes");
        string Failed = Log(() => Run(1));
        Assert.Contains("Download of 31to45 failed", Failed);
        Assert.Contains("Vibrate", Failed);
        Assert.False(Active("Canvas/PanelDownloading"));
        Assert.Equal("home", Scene);
    }

    [Fact]
    public void APaidPurchaseAddsCoinsAndRemovesAds()
    {
        try
        {
            // TestAnswersPaid makes the store answer every purchase as paid; it is reset in
            // finally so other tests buy nothing.
            UnityPurchasing.TestAnswersPaid = true;
            Tap("Canvas: BuyCoins 1");
            Run(0.1f);
            Assert.Equal(1020, Saved("Coins"));
            Tap("Canvas: BuyCoins 5");
            Run(0.1f);
            // Product 5 removes ads without adding coins, so the count stays at 1020.
            Assert.Equal((1, 1020), (Saved("AdRemoved"), Coins));
        }
        finally { UnityPurchasing.TestAnswersPaid = false; }
        // With ads removed, going to the pack screen and back shows no banner.
        Assert.DoesNotContain("banner", Log(() => { Tap("Canvas: ButtonPlay"); Tap("Canvas: ButtonBackFromPack"); }));
    }

    [Fact]
    public void DailyStarsAtLevels135AndAMedalAt20StarsCompleteTheDay()
    {
        DailyLevelManager Daily = DailyLevelManager.instance;
        // Day stars go 1, 1, 2, 2, 3: a star at levels 1, 3 and 5, so the month reaches 17 + 3 =
        // 20 only at level 5, which also earns the medal.
        Daily.currentMonth.totalStars = 17; // earlier days of the month won 17 stars

        Tap("Canvas/DailyLevelPanel: OnClickPlay");
        Run(1);
        int[] Stars = { 1, 1, 2, 2, 3 };
        for (int Level = 1; Level <= 5; Level++)
        {
            Win();
            Run(1.5f);
            Assert.Equal((Level, Stars[Level - 1], 17 + Stars[Level - 1]), (Daily.currentDay.lastCompletedLevel, Daily.currentDay.totalStars, Daily.currentMonth.totalStars));
            Assert.Equal(Level == 5 ? 1 : 0, Daily.currentMonth.achievedMedals);
            Tap("LevelCompletePanel: OnClickContinue");
            Run(1);
        }
        // Continue after the fifth level goes home with the day completed and its medal, stars and
        // completion saved.
        Assert.Equal("home", Scene);
        Assert.True(Daily.currentDay.isCompleted);
        Assert.Equal((1, 20), (Saved(string.Format("Daily_{0}_{1}_Medals", Daily.now.Year, Daily.now.Month)), Saved(string.Format("Daily_{0}_{1}_TotalStars", Daily.now.Year, Daily.now.Month))));
        Assert.Equal(1, Saved(string.Format("Daily_{0}_{1}_{2}_Completed", Daily.now.Year, Daily.now.Month, Daily.now.Day)));
        Run(1);
        // A second later the day's play button is no longer interactable.
        Assert.False(Get("Canvas/DailyLevelPanel/ButtonPlay").GetComponent<UnityEngine.UI.Button>().interactable);
    }

    [Fact]
    public void DailyLevelsPastTheDownloadedOnesGoHomeAndADayWithFiveLevelsWonStaysClosed()
    {
        DailyLevelManager Daily = DailyLevelManager.instance;
        // From counter 15, the level after the one won is past the downloaded ones, so continue
        // goes home and play then asks to download.
        PlayerPrefs.SetInt("DailyLevelCounter", 15);
        Tap("Canvas/DailyLevelPanel/ButtonPlay: OnPointerClick");
        Run(1);
        Win();
        Run(2);
        Tap("LevelCompletePanel/ButtonContinue: OnPointerClick");
        Run(2);
        Assert.Equal("home", Scene);
        Tap("Canvas/DailyLevelPanel/ButtonPlay: OnPointerClick");
        Assert.True(Active("Canvas/PanelDownload"));

        // Five levels won, the game closed on the level complete panel: at the next start the day is completed.
        PlayerPrefs.SetInt("DailyLevelCounter", 1);
        // The saved last level 5 and the Load message stand in for a restart; the day then counts
        // as completed and play leads straight back home.
        PlayerPrefs.SetInt(string.Format("Daily_{0}_{1}_{2}_LastCompletedLevel", Daily.now.Year, Daily.now.Month, Daily.now.Day), 5);
        Daily.SendMessage("Load");
        Load("home");
        Tap("Canvas: ButtonDailyCalendar");
        Run(1);
        Tap("Canvas/DailyLevelPanel/ButtonPlay: OnPointerClick");
        Run(1);
        Assert.Equal("home", Scene);
    }

    [Fact]
    public void OnlyTheIntroPacksLastLevelUnlocksThePacks()
    {
        Play("Intro", 4);
        Win();
        // Winning level 4 neither saves IntroPackCleared nor sets IsIntroPackFinished; the next
        // level, LION, still loads.
        Assert.False(PlayerPrefs.HasKey("IntroPackCleared") || ConstVariables.IsIntroPackFinished);
        Assert.Contains("banner hidden", Log(() => Tap("Canvas: ButtonNextLevel")));
        Run(2);
        Assert.Equal(("scene", "LION"), (Scene, Letters()));
        Load("home");
        Run(1);
        Assert.True(Get(Packs + "Icons/Lock").gameObject.activeSelf);
        // A later start, once the intro was cleared: the packs show unlocked at once, without the daily pop-up.
        PlayerPrefs.SetInt("IntroPackCleared", 1);
        Load("home");
        Run(1);
        Assert.All(new[] { "Icons", "Emojis", "Pictograms", "Pictures", "Animals" }, P => Assert.False(Get(Packs + P + "/Lock").gameObject.activeSelf));
        Assert.False(Active("Canvas/PanelPack/PanelDailyPop"));
        Assert.Equal(3, UnityEngine.Object.FindObjectOfType<TabController>().SelectedTabIndex);
    }
}
