// One test for each thing the game offers, through the example's scenes: tap as a player would, run the loop, check what comes back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Most tests tap from the home scene as a first run leaves it, and check totals against the 300
/// coins and 20 lives that HomeStartsOnFirstRun asserts; for example, buying one life takes 300 to
/// 250.
/// </summary>
public class FeatureTests : GameTest
{
    /// <summary>
    /// The persistent data folder is where downloaded packs, daily maps and pack lists are
    /// expected, and where zips must be gone after unpacking.
    /// </summary>
    static readonly string Data = Application.persistentDataPath;

    [Fact]
    public void HomeStartsOnFirstRun()
    {
        // The first-run defaults are 300 coins and 20 lives, and both show as text on the home
        // buttons.
        Assert.Equal((300, "300", "20"), (Coins, Text("Canvas/CoinButton/CoinButtonText"), Text("Canvas/LifeButton/LivesText")));
        // Music starts off (0) and sound starts on (1); Settings expects the same pair on its
        // toggles.
        Assert.Equal((0, 1), (Saved("Music"), Saved("Sound")));
        // The genius chest fills at 2 stars and the crown chest at 50 crowns, and both start
        // empty.
        Assert.Equal(("0/2", "0/50"), (Text("Canvas/GeniusChest/Progress/Text"), Text("Canvas/BossChest/Progress/Text")));
        // Each fixed text of the home scene's panels is checked path by path.
        foreach ((string Path, string Value) in new[] { ("Canvas/TermsCondition", "Privacy Policy"), ("Canvas/PanelStore/Panel/Title", "MORE COINS"),
            ("Canvas/PanelStore/Panel/ButtonBuyCoin5/Price", "$19.99"), ("Canvas/PanelDailyReward/Panel/Title", "DAILY REWARDS"),
            ("Canvas/PanelWelcome/Panel/Title", "WELCOME"), ("Canvas/PanelRateUs/Panel/Title", "RATE US"), ("Canvas/PanelSettings/Panel/Title", "SETTINGS"),
            ("Canvas/PanelEarnCoins/Panel/TextTitle", "CONGRATULATIONS!"), ("Canvas/PanelPack/TitleImage/Text", "Choose a Pack"),
            ("Canvas/DailyLevelPanel/Title/Text", "Daily Challenge"), ("Canvas/PanelDownloading/Panel/Title", "Downloading...") })
            Assert.Equal(Value, Text(Path));
        // Daily levels 1 to 15 are unpacked on a first run and their zip is deleted;
        // DailyPlayDownloadsTheNextLevels covers 16 onward.
        Assert.All(Enumerable.Range(1, 15), i => Assert.True(File.Exists(Data + "/Daily/" + i + "/map.txt")));
        Assert.False(File.Exists(Data + "/Daily.zip"));
        // There are seven packs, counting Christmas, whose button exists but is inactive (see
        // PackList).
        Assert.Equal(7, Get(Packs.TrimEnd('/')).childCount);
    }

    [Fact]
    public void PackList()
    {
        // Pivot x picks the column (0, 0.5 or 1) and anchored y the row, 310 units per row going
        // down. Christmas (inactive) and Animals (not downloaded) have no progress to check.
        var Expected = new (string Name, float Column, float Row, string Progress)[] { ("Intro", 0.5f, 0, "1/5"), ("Icons", 0, -310, "1/3"),
            ("Emojis", 1, -310, "1/2"), ("Pictograms", 0, -620, "1/2"), ("Pictures", 0.5f, -620, "1/2"), ("Christmas", 1, -620, null), ("Animals", 0.5f, -930, null) };
        // The child order of the pack list must match the order above.
        Assert.Equal(Expected.Select(E => E.Name), Get(Packs.TrimEnd('/')).Cast<Transform>().Select(T => T.name));
        foreach (var E in Expected)
        {
            RectTransform Button = Get(Packs + E.Name).GetComponent<RectTransform>();
            Assert.Equal((E.Column, E.Row), (Button.pivot.x, Button.anchoredPosition.y));
            // On a first run only Intro is unlocked.
            Assert.Equal(E.Name != "Intro", Get(Packs + E.Name + "/Lock").gameObject.activeSelf);
            if (E.Progress != null)
                Assert.Equal(E.Progress, Text(Packs + E.Name + "/Progress/Progress"));
        }
        Assert.False(Active(Packs + "Christmas"));
        // Animals must be downloaded first, so its lock button stays up until then (see
        // DownloadAPack).
        Assert.True(Active(Packs + "Animals/ButtonLock"));
        Assert.False(Active(Packs + "Intro/ButtonLock"));
    }

    [Fact]
    public void PlayAPack()
    {
        // Level 2 of Intro starts with DOG, and the pack is saved for the home screen's Last
        // Played and Instant Play.
        Play("Intro", 2);
        Assert.Equal(("scene", "2", "DOG"), (Scene, Text("Canvas/LevelText"), Letters()));
        Assert.Equal("Intro", PlayerPrefs.GetString("LastPlayedPack"));
        Tap("Canvas: ButtonHome");
        Run(1);
        Assert.Equal("Last Played: Intro", Text("Canvas/ButtonPlay/LastPlayed"));
        // Instant Play returns to the same level, so its word is DOG again.
        Tap("Canvas: ButtonInstantPlay");
        Run(1);
        Assert.Equal(("scene", "DOG"), (Scene, Letters()));

        Load("home");
        // Intro has 5 levels (its progress reads 1/5), so asking for level 6 stays home and shows
        // the no-more-levels panel.
        Play("Intro", 6);
        Assert.Equal("home", Scene);
        Assert.True(Active("Canvas/PanelNoMoreLevels"));
        Assert.Equal("No More Levels\nleft, Please\ncheck for update", Text("Canvas/PanelNoMoreLevels/Panel/Text"));
    }

    [Fact]
    public void PlayALevel()
    {
        Play("Intro");
        // The first Intro level opens with the how-to-play tutorial, which is stopped before the
        // letters are checked.
        Assert.True(Active("Canvas/PanelTutHowToPlay"));
        Tap("Canvas/PanelTutHowToPlay: StopTutorial");
        Assert.Equal("CAT", Letters());
        List<Vector2> Places = Get("Canvas/Hexagon").GetComponent<Hexagon>().Hex3AnchorPos;
        // Each of the three letters of CAT must sit on one of the hexagon's three-letter anchor
        // positions.
        Assert.All(Enumerable.Range(1, 3), i => Assert.Contains((Vector2)Get("Canvas/Hexagon/Letter" + i).position, Places));
        // Spelling CAT moves on to SUN and scores 1.
        Spell();
        Assert.Equal("SUN", Letters());
        Assert.Equal("Score: 1", Text("Canvas/Score"));
        Win();
        // After the win the score reads 3, and INTROCurrentLevel advances to 2, the next level to
        // play.
        Assert.Equal(3, GameController.obj.Score);
        Assert.Equal(2, Saved("INTROCurrentLevel"));
        Assert.True(Active("Canvas/PanelLevelCompleted"));
    }

    [Fact]
    public void LevelCompletedOpensTheGeniusChestAtTwoStars()
    {
        // Three saved stars plus this level's star give 4 against a chest size of 2, so the chest
        // opens twice: 4 to 2 to 0.
        PlayerPrefs.SetInt("GeniusStarCounter", 3);
        Play("Intro", 2);
        Win();
        Assert.Equal("4/2", Text("Canvas/PanelLevelCompleted/Image/GeniusChestPanel/Counter"));
        Assert.True(Active("Canvas/PanelLevelCompleted/Image/GeniusChestPanel/ButtonOpen"));
        int Before = Coins;
        // After 5 s the reward panel shows without tapping Open. Coin and hint rewards are random
        // picks from the ConstVariables lists, so only membership is checked.
        Run(5);
        Assert.True(Active("Canvas/PanelGeniusChestReward/ButtonCollect"));
        Assert.Contains(Coins - Before, ConstVariables.PredefinedCoinRewardForGeniusChest);
        Assert.Contains(Saved("NumberOfHints"), ConstVariables.PredefinedHintRewardForGeniusChest);
        Tap("Canvas/PanelGeniusChestReward: INPUT_CollectGeniusReward");
        // Collecting takes 2 stars off (4 to 2), and the counter text follows.
        Assert.Equal((2, "2/2"), (Saved("GeniusStarCounter"), Text("Canvas/PanelLevelCompleted/Image/GeniusChestPanel/Counter")));
        Assert.False(Active("Canvas/PanelGeniusChestReward"));
        // Two stars are left: the chest opens again once its panel has hidden.
        Before = Coins;
        Run(5);
        Assert.True(Active("Canvas/PanelGeniusChestReward/ButtonCollect"));
        Assert.Contains(Coins - Before, ConstVariables.PredefinedCoinRewardForGeniusChest);
        Tap("Canvas/PanelGeniusChestReward: INPUT_CollectGeniusReward");
        // The second collect takes the counter from 2 to 0.
        Assert.Equal((0, "0/2"), (Saved("GeniusStarCounter"), Text("Canvas/PanelLevelCompleted/Image/GeniusChestPanel/Counter")));
        Run(2);
        Assert.False(Active("Canvas/PanelGeniusChestReward"));
    }

    [Fact]
    public void ChapterCompletedGivesCoinsAndCrownsAndOpensTheCrownChestAt50()
    {
        // The level is Intro's last (5). The 40 crowns set here plus what completing it gives must
        // reach the crown chest's 50.
        PlayerPrefs.SetInt("BossCrownChestCounter", 40);
        Play("Intro", 5);
        Spell();
        Assert.Equal("CAT", Letters());
        // Tapping the fall word's Next button brings the word DOG.
        Tap("Canvas/WordAnchor/FallWord(Clone)/ButtonNext: OnMouseUpAsButton");
        Assert.Equal("DOG", Letters());
        Win();
        // Winning a pack's last level shows the chapter panel instead of level completed, and adds
        // no genius star.
        Assert.True(Active("Canvas/PanelChapterCompleted"));
        Assert.False(Active("Canvas/PanelLevelCompleted"));
        Assert.Equal(0, PlayerPrefs.GetInt("GeniusStarCounter"));
        Run(3);
        // The counter still shows 40 before the gift is opened.
        Assert.Equal("40/50", Text("Canvas/PanelChapterCompleted/CrownChestPanel/Counter"));
        int Before = Coins;
        Tap("Canvas/PanelChapterCompleted: OpenGift");
        Run(3);
        // Opening the gift pays 200 coins and saves the crowns, taking the counter from 40 to 50.
        Assert.Equal((Before + 200, 50), (Coins, Saved("BossCrownChestCounter")));
        Run(8);
        Assert.True(Active("Canvas/PanelBossCrownChestReward/ButtonCollect"));
        // The chest's random coins come on top of the 200.
        Assert.Contains(Coins - Before - 200, ConstVariables.PredefinedCoinRewardForBossCrownChest);
        Assert.Contains(Saved("NumberOfHints"), ConstVariables.PredefinedHintRewardForBossCrownChest);
        Tap("Canvas/PanelBossCrownChestReward: INPUT_CollectCrownChestReward");
        // Collecting empties the crown chest, from 50 to 0.
        Assert.Equal((0, "0/50"), (Saved("BossCrownChestCounter"), Text("Canvas/PanelChapterCompleted/CrownChestPanel/Counter")));
    }

    [Fact]
    public void IntroPackFinishedUnlocksThePacks()
    {
        Play("Intro", 5);
        Win();
        // Winning Intro's last level marks the pack as cleared.
        Assert.Equal(1, Saved("IntroPackCleared"));
        Tap("Canvas: ButtonNextLevel");
        Run(1);
        Assert.Equal("home", Scene);
        // Next Level on the cleared pack goes home with tab 4 selected.
        Assert.Equal(4, UnityEngine.Object.FindObjectOfType<TabController>().SelectedTabIndex);
        Assert.True(Get(Packs + "Icons/Lock").gameObject.activeSelf);
        Run(9);
        // Once the unlock has played out, the pages sit on the fourth page, 3 × 1080 = 3240 units
        // left. Tab n sits at -(n-1)·1080, as Tabs also shows.
        Assert.Equal(-3 * 1080, Get("Canvas/Pages/Content").GetComponent<RectTransform>().anchoredPosition.x);
        // Every pack except Intro and the hidden Christmas is now unlocked.
        Assert.All(new[] { "Icons", "Emojis", "Pictograms", "Pictures", "Animals" }, P => Assert.False(Get(Packs + P + "/Lock").gameObject.activeSelf));
        Assert.True(Active("Canvas/PanelPack/PanelDailyPop"));
        // IsIntroPackFinished is false again once the unlock has run.
        Assert.False(ConstVariables.IsIntroPackFinished);
    }

    [Fact]
    public void DownloadAPack()
    {
        // Animals is not downloaded, so its lock button asks before downloading, and No closes the
        // prompt without downloading.
        Tap(Packs + "Animals: ButtonLock");
        Assert.Equal("Download\nAnimals\nPack", Text("Canvas/PanelDownload/Panel/Description"));
        Tap("Canvas: ButtonDownloadPackNo");
        Assert.False(Active("Canvas/PanelDownload"));
        Tap(Packs + "Animals: ButtonLock");
        Assert.True(Active("Canvas/PanelDownload"));
        Tap("Canvas: ButtonDownloadPackYes");
        // Progress reads 0% as the download begins, and 100% a second later, when the panel has
        // closed.
        Assert.Equal("0%", Text("Canvas/PanelDownloading/Panel/Progress"));
        Assert.False(Active("Canvas/PanelDownload"));
        Run(1);
        Assert.Equal("100%", Text("Canvas/PanelDownloading/Panel/Progress"));
        Assert.False(Active("Canvas/PanelDownloading"));
        // The zip unpacks to three maps under the upper-case pack name, matching Animals' 1/3, and
        // is then deleted. The download is saved per pack as PackDownloaded plus that name.
        Assert.Equal(3, Directory.GetFiles(Data + "/Packs/ANIMALS/Maps", "*.txt").Length);
        Assert.False(File.Exists(Data + "/ANIMALS.zip"));
        Assert.Equal(1, Saved("PackDownloadedANIMALS"));
        Assert.False(Active(Packs + "Animals/ButtonLock"));
        Assert.Equal("1/3", Text(Packs + "Animals/Progress/Progress"));
        // The first Animals level starts with HORSE.
        Play("Animals");
        Assert.Equal("HORSE", Letters());
    }

    [Fact]
    public void DailyReward()
    {
        // The day check of TimeDisplay's start (it lives through the whole process, so it started once): the last wheel was yesterday.
        PlayerPrefs.SetInt("TodayNumber", 1);
        // Setting the wheel date to yesterday lets the check count a new day, moving TodayNumber
        // from 1 to 2.
        PlayerPrefs.SetString("WheelDate", DateTime.Today.AddDays(-1).ToString());
        Tap("TimeDisplay: CheckForWheel");
        // Running just over a second lets the panel appear after the check.
        Run(1.1f);
        Assert.True(Active("Canvas/PanelDailyReward"));
        Assert.Equal(2, PlayerPrefs.GetInt("TodayNumber"));
        // Day 2's reward is 50 coins, and its slot is tinted blue (70, 124, 226 out of 255).
        Assert.Equal("50", Text("Canvas/PanelDailyReward/Panel/BaseContainer/User2/Number"));
        Assert.Equal(new Color(70f / 255f, 124f / 255f, 226f / 255f, 1), Get("Canvas/PanelDailyReward/Panel/BaseContainer/User2").GetComponent<Image>().color);
        Tap("Canvas: ButtonClaimDailyReward");
        Run(4);
        // Claiming pays the 50, taking coins from 300 to 350.
        Assert.Equal(350, Coins);
        Assert.False(Active("Canvas/PanelDailyReward"));
        Tap("TimeDisplay: CheckForWheel");
        Run(1.1f);
        // A second check on the same day shows nothing and leaves TodayNumber at 2.
        Assert.False(Active("Canvas/PanelDailyReward"));
        Assert.Equal(2, PlayerPrefs.GetInt("TodayNumber"));
    }

    [Fact]
    public void LivesComeBackAndTheRefillIsNotified()
    {
        // TimeDisplay counts on the real clock (DateTime.Now): time passing is its lost-life time stamp moving back.
        TimeDisplay Clock = UnityEngine.Object.FindObjectOfType<TimeDisplay>();
        // The timer shows FULL at 20 lives; spending one makes the count 19 and starts the timer.
        Assert.Equal("FULL", Text("Canvas/LifeButton/NewLifeTimerText"));
        ConstVariables.SpendLife();
        Run(0.1f);
        Assert.Equal("19", Text("Canvas/LifeButton/LivesText"));
        // The timer starts in the fifties of seconds and moving 20 s back brings it to the
        // thirties, so one life takes about a minute.
        Assert.Matches(@"^00 : 5\d$", Text("Canvas/LifeButton/NewLifeTimerText"));
        Clock.lostLifeTimeStamp -= TimeSpan.FromSeconds(20);
        Run(0.1f);
        Assert.Matches(@"^00 : 3\d$", Text("Canvas/LifeButton/NewLifeTimerText"));
        // Pausing schedules a refill notification for the seconds that are left, and resuming
        // cancels that one notification.
        Assert.Matches(@"notification scheduled in 3\d s: Pic Fall", Log(() => Tap("TimeDisplay: OnApplicationPause true")));
        Assert.Contains("notifications cancelled: 1", Log(() => Tap("TimeDisplay: OnApplicationPause false")));
        // Another 40 s, 60 in all, completes the refill: 20 lives, FULL, and 20 saved as
        // GlobleLifes.
        Clock.lostLifeTimeStamp -= TimeSpan.FromSeconds(40);
        Run(0.1f);
        Assert.Equal(("20", "FULL"), (Text("Canvas/LifeButton/LivesText"), Text("Canvas/LifeButton/NewLifeTimerText")));
        Assert.Equal(20, Saved("GlobleLifes"));
    }

    [Fact]
    public void BuyLivesWithCoins()
    {
        // With all 20 lives spent, playing stays home and opens the buy-life panel.
        for (int i = 0; i < 20; i++)
            ConstVariables.SpendLife();
        Play("Intro");
        Assert.Equal("home", Scene);
        Assert.True(Active("Canvas/PanelBuyLife"));
        Tap("Canvas: BuyOneLifeWithCoins");
        // One life costs 50 coins: coins go from 300 to 250 and lives from 0 to 1.
        Assert.Equal((250, 1), (Coins, ConstVariables.Lifes));
        // The panel closes a moment after the purchase.
        Run(0.1f);
        Assert.False(Active("Canvas/PanelBuyLife"));
        Tap("Canvas: BuyThreeLifeWithCoins");
        // Three lives cost 120: coins go from 250 to 130 and lives from 1 to 4, and the saved
        // prefs match at once.
        Assert.Equal((130, 4, 130), (Coins, Saved("GlobleLifes"), Saved("Coins")));
    }

    [Fact]
    public void StoreAnswersUnpaid()
    {
        // Opening the store logs an analytics design event.
        Assert.Contains("design event Button:Store", Log(() => Tap("Canvas: ButtonStore")));
        Assert.True(Active("Canvas/PanelStore"));
        for (int i = 0; i < 5; i++)
        {
            // Each of the five coin buttons shows the ConstVariables price and coin count at the
            // same index.
            Assert.Equal(ConstVariables.IAPValues[i], Text("Canvas/PanelStore/Panel/ButtonBuyCoin" + (i + 1) + "/Price"));
            Assert.Equal(ConstVariables.IAPReturnCoins[i].ToString(), Text("Canvas/PanelStore/Panel/ButtonBuyCoin" + (i + 1) + "/Text/NumberOfCoins"));
        }
        Assert.Equal("$1.99", Text("Canvas/PanelStore/Panel/ButtonNoAds/Price"));
        // The purchase fails as payment declined, and the restore logs that it continues, yet
        // coins stay 300 and AdRemoved is never set.
        string Bought = Log(() => { Tap("Canvas: BuyCoins 1"); Run(0.1f); });
        Assert.Contains("OnPurchaseFailed: Product: 'com.example.wordboss.coins720', PurchaseFailureReason: PaymentDeclined", Bought);
        Assert.Contains("RestorePurchases continuing: True", Log(() => { Tap("Canvas: RestorePurchase"); Run(0.1f); }));
        Assert.Equal(300, Coins);
        Assert.False(PlayerPrefs.HasKey("AdRemoved"));
    }

    [Fact]
    public void FreeCoinsByVideo()
    {
        // The reward video plays through Tapdaq and is logged for analytics, and 0.2 s later the
        // earn-coins panel offers 15 coins.
        string Shown = Log(() => { Tap("Canvas: ButtonGetFreeCoinFromVideo"); Run(0.2f); });
        Assert.Contains("Tapdaq: playing REWARD_AD", Shown);
        Assert.Contains("design event Button:WatchVideo", Shown);
        Assert.True(Active("Canvas/PanelEarnCoins"));
        Assert.Equal("15", Text("Canvas/PanelEarnCoins/Panel/TextDesc_Image/Text"));
        Tap("Canvas: ButtonCollectCoins");
        // Collecting saves 300 + 15 = 315.
        Assert.Equal(315, Saved("Coins"));
        Assert.False(Active("Canvas/PanelEarnCoins"));
    }

    [Fact]
    public void Settings()
    {
        Tap("Canvas: ButtonSettings");
        Toggle Music = Get("Canvas/PanelSettings/Panel/ToggleMusic").GetComponent<Toggle>();
        Toggle Sound = Get("Canvas/PanelSettings/Panel/ToggleSound").GetComponent<Toggle>();
        // The toggles show the first-run prefs: music off, sound on.
        Assert.Equal((false, true), (Music.isOn, Sound.isOn));
        AudioSource Background = Get("BackgroundMusic").GetComponent<AudioSource>();
        Assert.Equal(0f, Background.volume);
        Tap("Canvas/PanelSettings/Panel/ToggleMusic: OnPointerClick");
        // Turning music on saves 1 and raises the background volume from 0 to 0.1.
        Assert.Equal((1, 0.1f), (Saved("Music"), Background.volume));
        int Sources = UnityEngine.Object.FindObjectsOfType<AudioSource>().Length;
        Tap("Canvas/PanelSettings/Panel/ToggleSound: OnPointerClick");
        Assert.Equal(0, Saved("Sound"));
        Tap("Canvas: ButtonCloseSettings");
        // Closing settings neither adds nor removes audio sources.
        Assert.Equal(Sources, UnityEngine.Object.FindObjectsOfType<AudioSource>().Length);
        Assert.False(Active("Canvas/PanelSettings"));
        Tap("Canvas: ButtonSettings");
        // Reopening settings shows both prefs flipped.
        Assert.Equal((true, false), (Music.isOn, Sound.isOn));
    }

    [Fact]
    public void Rating()
    {
        Tap("Canvas: ButtonRate");
        Button Submit = Get("Canvas/PanelYourRating/Panel/ButtonSubmit").GetComponent<Button>();
        Assert.True(Active("Canvas/PanelYourRating"));
        // Submit stays disabled and opens nothing until a rating is picked.
        Assert.False(Submit.interactable);
        Assert.DoesNotContain("OpenURL", Log(() => Tap("Canvas/PanelYourRating/Panel/ButtonSubmit: OnPointerClick")));
        // A 2-star rating enables Submit, which opens a feedback mail and closes both rating
        // panels.
        Tap("Canvas: ButtonApplyRatting 2");
        Assert.True(Submit.interactable);
        Assert.Contains("OpenURL mailto:feedback@studio.example?subject=", Log(() => Tap("Canvas/PanelYourRating/Panel/ButtonSubmit: OnPointerClick")));
        Assert.False(Active("Canvas/PanelYourRating") || Active("Canvas/PanelRateUs"));
        Tap("Canvas: ButtonRate");
        // A 4-star rating opens no link on submit, but leads to the rate-us panel, whose Yes opens
        // the store page.
        Tap("Canvas: ButtonApplyRatting 4");
        Assert.DoesNotContain("OpenURL", Log(() => Tap("Canvas: ButtonYourRateSubmit")));
        Assert.True(Active("Canvas/PanelRateUs"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.wordboss", Log(() => Tap("Canvas: ButtonRateUsYes")));
        Assert.False(Active("Canvas/PanelRateUs"));
    }

    [Fact]
    public void ShareAndReferralRewards()
    {
        // The finally block puts the credits back to 0 even when an assertion fails, so later
        // tests see no referral credits.
        try
        {
            // A first start (no prefs, referral session not loaded yet) with odd credits: the welcome reward.
            Branch.SetCreditsForTest(1);
            PlayerPrefs.DeleteAll();
            ConstVariables.IsBranchLoaded = false;
            Load("home");
            Assert.True(Active("Canvas/PanelWelcome"));
            // The welcome pays 100, taking coins from 300 to 400.
            Assert.Equal((400, "100"), (Coins, Text("Canvas/PanelWelcome/Panel/CoinContainer/CoinButtonText")));
            Tap("Canvas: ButtonRewardCoinsOK");
            // Two friends joined since: a later start shows them and claiming pays 50 + 100.
            Branch.SetCreditsForTest(5);
            ConstVariables.IsBranchLoaded = false;
            Load("home");
            Assert.True(Active("Canvas/PanelRewardedCoins"));
            Tap("Canvas: ButtonClaim");
            Run(5);
            // 300 + 100 + 150 = 550, and 2 rewards are recorded in MyGetReward.
            Assert.Equal((550, 2), (Coins, PlayerPrefs.GetInt("MyGetReward")));
            Assert.True(Active("Canvas/PanelRewardedCoins/Panel/ButtonSend"));
        }
        finally { Branch.SetCreditsForTest(0); }
        Tap("Canvas: ButtonShare");
        Assert.True(Active("Canvas/PanelShareAndGetFreeCoin"));
        Assert.Equal("200", Text("Canvas/PanelShareAndGetFreeCoin/Panel/BaseContainer/User7/Number"));
        // With two rewards claimed, User1 is tinted while User3 stays white.
        Assert.Equal(Color.white, Get("Canvas/PanelShareAndGetFreeCoin/Panel/BaseContainer/User3").GetComponent<Image>().color);
        Assert.NotEqual(Color.white, Get("Canvas/PanelShareAndGetFreeCoin/Panel/BaseContainer/User1").GetComponent<Image>().color);
        // Sharing from home builds a Branch invite link and logs a design event naming the source.
        string Shared = Log(() => { Tap("Canvas: INPUT_Share Home"); Run(0.1f); });
        Assert.Contains("Branch.shareLink: https://share.example/?feature=invite&channel=Twitter", Shared);
        Assert.Contains("design event SendTheGame:Home:Home", Shared);
    }

    [Fact]
    public void DailyChallenge()
    {
        DailyLevelManager Daily = DailyLevelManager.instance;
        // These are this month's day numbers around today. Before is 0 on the 1st and After passes
        // the month's end on its last day; the checks below skip both cases.
        int Today = Daily.now.Day, Before = Today - 1, After = Today + 1;
        // The weekday of the 1st (Sunday is 0) is the calendar's offset. If the 1st is a Wednesday
        // (3), day 1 is Day4 and day 10 is Day13.
        int First = (int)new DateTime(Daily.now.Year, Daily.now.Month, 1).DayOfWeek;
        Tap("Canvas: ButtonDailyCalendar");
        Run(1);
        // The calendar button selects tab 5, the daily page.
        Assert.Equal(5, UnityEngine.Object.FindObjectOfType<TabController>().SelectedTabIndex);
        DayController Day(int N) => Get("Canvas/DailyLevelPanel/Calendar/Day" + (First + N)).GetComponent<DayController>();
        // Today shows its number in nowColor, with its image fully opaque.
        Assert.Equal((Today.ToString(), Day(Today).nowColor, 1f), (Day(Today).myText.text, Day(Today).myText.color, Day(Today).myImage.color.a));
        if (Before >= 1)
            Assert.Equal(Day(Before).pastColor, Day(Before).myText.color);
        if (After <= DateTime.DaysInMonth(Daily.now.Year, Daily.now.Month))
            Assert.Equal((After.ToString(), Day(After).futureColor), (Day(After).myText.text, Day(After).myText.color));

        Tap("Canvas/DailyLevelPanel/ButtonPlay: OnPointerClick");
        Run(1);
        Assert.Equal(("scene", "ANT"), (Scene, Letters()));
        Tap("LevelCompletePanel/ButtonContinue: OnPointerClick"); // off until the level complete panel has shown
        Run(1);
        Assert.Equal("1", Text("Canvas/LevelText"));
        Win();
        Run(1.5f);
        // One won daily level gives today 1 completed level and 1 star, counted in the month as
        // well. The daily counter moves to 2 and the genius counter stays 0.
        Assert.Equal((1, 1, 1), (Daily.currentDay.lastCompletedLevel, Daily.currentDay.totalStars, Daily.currentMonth.totalStars));
        Assert.Equal((2, 0), (Saved("DailyLevelCounter"), PlayerPrefs.GetInt("GeniusStarCounter")));
        Assert.Equal(1f, Get("LevelCompletePanel").GetComponent<CanvasGroup>().alpha);
        // The showcase names the month and today's day.
        Assert.Equal(Daily.now.ToString("MMMM") + " " + Today, Text("LevelCompletePanel/LevelShowcase/Day"));
        Tap("LevelCompletePanel/ButtonContinue: OnPointerClick");
        Run(1);
        // Continue plays the next daily level, whose word is BAT.
        Assert.Equal(("scene", "BAT"), (Scene, Letters()));
        Tap("Canvas: ButtonHome");
        Run(2);
        Assert.Equal(5, UnityEngine.Object.FindObjectOfType<TabController>().SelectedTabIndex);
        // Back home on the daily tab, today's cell hides its number and shows its star.
        Assert.Equal((0f, 1f), (Day(Today).myText.color.a, Day(Today).starImage.color.a));
    }

    [Fact]
    public void DailyPlayDownloadsTheNextLevels()
    {
        // Counter 16 is past the 15 levels unpacked on a first run, so playing asks to download
        // first.
        PlayerPrefs.SetInt("DailyLevelCounter", 16);
        Tap("Canvas/DailyLevelPanel: OnClickPlay");
        Assert.True(Active("Canvas/PanelDownload/Panel/Description_Daily_Image"));
        Tap("Canvas: ButtonDownloadPackYes");
        Run(1);
        Assert.False(Active("Canvas/PanelDownloading"));
        // Levels 16 to 30 (15 levels from 16) are now unpacked.
        Assert.All(Enumerable.Range(16, 15), i => Assert.True(File.Exists(Data + "/Daily/" + i + "/map.txt")));
        Tap("Canvas/DailyLevelPanel: OnClickPlay");
        Run(1);
        Assert.Equal("scene", Scene);
        // The second play opens level 16, whose word is the trimmed first line of its map.
        Assert.Equal(File.ReadAllLines(Data + "/Daily/16/map.txt")[0].Trim(), Letters());
    }

    [Fact]
    public void Tabs()
    {
        // OnTabClicked counts tabs from 1, so tab 1 takes the first name in
        // LanguageTexts.TabNames.
        Tap("Canvas/TabBar: OnTabClicked 1");
        Run(0.5f);
        Assert.Equal(LanguageTexts.TabNames[0], Text("Canvas/TabBar/Tab1/Name"));
        // The selected tab widens to 4% of 1080 (43.2), scales its icon to 1.4 and shows its name
        // image. An unselected tab keeps width 0, scale 1 and a clear name image.
        Assert.Equal((1080 * 0.04f, 0f), (Get("Canvas/TabBar/Tab1").GetComponent<LayoutElement>().preferredWidth, Get("Canvas/TabBar/Tab3").GetComponent<LayoutElement>().preferredWidth));
        Assert.Equal((1.4f, 1f), (Get("Canvas/TabBar/Tab1/Icon").localScale.x, Get("Canvas/TabBar/Tab3/Icon").localScale.x));
        Assert.Equal((1f, 0f), (Get("Canvas/TabBar/Tab1/Name_Image").GetComponent<Image>().color.a, Get("Canvas/TabBar/Tab3/Name_Image").GetComponent<Image>().color.a));
        Assert.Equal(0f, Get("Canvas/Pages/Content").GetComponent<RectTransform>().anchoredPosition.x);
        Tap("Canvas/TabBar: OnTabClicked 5");
        Run(0.5f);
        // Tab 5 moves the pages 4 × 1080 units left.
        Assert.Equal(-4 * 1080f, Get("Canvas/Pages/Content").GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(1.4f, Get("Canvas/TabBar/Tab5/Icon").localScale.x);
    }

    [Fact]
    public void LevelSelectorPlaysTheTappedMaps()
    {
        Load("menu");
        LevelSelector[] Maps = UnityEngine.Object.FindObjectsOfType<LevelSelector>();
        string[] Files = Directory.GetFiles(Application.streamingAssetsPath + "/Maps/Icons", "*.txt");
        // There is one selector per map file in StreamingAssets Maps/Icons. Both lists are sorted,
        // since FindObjectsOfType gives no set order.
        Assert.Equal(Files.Select(F => Path.GetFileNameWithoutExtension(F)).OrderBy(N => N), Maps.Select(M => M.txt.text).OrderBy(N => N));
        // The first map of the list, won: Next Level plays the list's second map.
        string First = File.ReadAllLines(Get("Canvas/Scroll/Content/MapButton(Clone)").GetComponent<LevelSelector>().MapFilePath)[0];
        string Second = File.ReadAllLines(Get("Canvas/Scroll/Content/MapButton(Clone)#2").GetComponent<LevelSelector>().MapFilePath)[0];
        Tap("Canvas/Scroll/Content/MapButton(Clone): INPUT_OnClick");
        Run(1);
        // A menu map's first line is the word the level starts with.
        Assert.Equal(("scene", First), (Scene, Letters()));
        Win();
        Tap("Canvas: ButtonNextLevel");
        Run(1);
        Assert.Equal(("scene", Second), (Scene, Letters()));
        Tap("Canvas: ButtonHome");
        Run(2);
        // Back home, Intro still starts with CAT, so playing menu maps did not move the pack's
        // level.
        Play("Intro");
        Assert.Equal("CAT", Letters());
    }

    [Fact]
    public void PackListUpdate()
    {
        // A remote pack list version of 2.0 makes the game fetch the new list. That list adds
        // Sports with its icon and title, and the version is saved.
        Host.SetRemoteSetting("PackJSONVersionNumber", "2.0");
        WithStoragePackList(() =>
        {
            Assert.Contains("\"SPORTS\"", File.ReadAllText(Data + "/PackData/PackDataJSON.txt"));
            Assert.True(File.Exists(Data + "/PackData/Icons/SPORTS.png") && File.Exists(Data + "/PackData/Titles/Sports.png"));
            Assert.Equal("2.0", PlayerPrefs.GetString("PackJSONVersionNumber"));
            Assert.Equal(new[] { "Intro", "Icons", "Emojis", "Pictograms", "Pictures", "Christmas", "Animals", "Sports" },
                Get(Packs.TrimEnd('/')).Cast<Transform>().Select(T => T.name));
            // Sports arrives locked, as a pack to download.
            Assert.True(Active(Packs + "Sports/ButtonLock"));
        });
    }

    [Fact]
    public void AdsAnalyticsNotifications()
    {
        // Opening the first pack logs a 1stPackOpened design event.
        Assert.Contains("GameAnalytics: design event 1stPackOpened:INTRO", Log(() => Play("Intro")));
        Load("home");
        // The pack panel shows a top banner and hides it on Back.
        string Pack = Log(() => { Tap("Canvas: ButtonPlay"); Tap("Canvas: ButtonBackFromPack"); });
        Assert.Contains("Tapdaq: banner shown at Top", Pack);
        Assert.Contains("Tapdaq: banner hidden", Pack);
        PlayerPrefs.SetInt("AdRemoved", 1);
        PlayerPrefs.SetInt("LikeNotification", 2);
        // With ads removed no banner shows at all, and LikeNotification set to 2 makes the restart
        // start OneSignal.
        string Start = Log(() => { Load("home"); Tap("Canvas: ButtonPlay"); Tap("Canvas: ButtonBackFromPack"); });
        Assert.Contains("OneSignal: started for app", Start);
        Assert.DoesNotContain("banner", Start);
    }

    [Fact]
    public void CreditsAndPrivacy()
    {
        Tap("Canvas: ButtonCredits");
        Assert.True(Active("Canvas/PanelCredits"));
        Tap("Canvas: ButtonCreditsClose");
        Assert.False(Active("Canvas/PanelCredits"));
        // The terms button opens the privacy policy page.
        Assert.Contains("OpenURL https://privacy.example/privacy-policy/", Log(() => Tap("Canvas: TermsCondition")));
    }
}

/// <summary>
/// IsLast tests the final element, and RemoveLast and RemoveAt give new arrays without the last
/// item or the given index, index 0 included.
/// </summary>
public class ListHelperTests
{
    [Fact]
    public void ListHelpers()
    {
        List<string> Names = new List<string> { "a", "b", "c" };
        Assert.True(Names.IsLast("c"));
        Assert.False(Names.IsLast("b"));
        Assert.Equal(new[] { 1, 2 }, new[] { 1, 2, 3 }.RemoveLast());
        Assert.Equal(new[] { 1, 3 }, MyExtensions.RemoveAt(new[] { 1, 2, 3 }, 1));
        Assert.Equal(new[] { 2, 3 }, MyExtensions.RemoveAt(new[] { 1, 2, 3 }, 0));
    }
}
