/*
 * Runs the home screen of a Unity word game. On Start it seeds default PlayerPrefs, swaps many
 * text labels for their image versions, and starts analytics and the Branch referral session. It
 * can also start OneSignal notifications, extracts the bundled daily-level archive once, and
 * schedules follow-up work with Invoke. Button handlers toggle panel GameObjects, change the
 * "Coins" PlayerPrefs value, and hand work to singletons such as SoundController,
 * AdvertiseController, PackScreenGenerator, FireBaseHolder and DailyLevelManager. The referral and
 * daily reward popups share one protocol: slots are tinted green (already paid), blue (pending) or
 * white, and the claim coroutines later pay out only the slots whose green channel is below 0.5,
 * which is only the blue tint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
public class HomeScreenController : MonoBehaviour
{
    /// <summary>
    /// Panels are opened and closed by toggling their GameObjects. Every string path passed to Find
    /// below must match the panel's child hierarchy. If it does not, Find returns null and the
    /// chained GetComponent throws a NullReferenceException.
    /// </summary>
    public Transform PanelPack, PanelBuyLife, PanelEarnCoins, PanelDailyReward, PanelStore, PanelBoosters, PanelRateUs, PanelYourRating, PanelWatchVideo, PanelNoMoreLevels, PanelRewardedCoins, PanelShareAndGetFreeCoin, PanelSettings, PanelWelcome, PanelDownload, PanelDownloading, PanelCredits;
    /// <summary>
    /// PF_Coin is instantiated by both claim coroutines and must carry a RectTransform and a
    /// FallCoin. DailyLevelPanel must carry a DailyLevelPanelController and a "Title/Text" child
    /// with a "Title/Text_Image" sibling.
    /// </summary>
    [SerializeField]
    GameObject PF_Coin, DailyCalendarButton, DailyLevelPanel;
    private char[] Letters = { 'W', 'o', 'r', 'd', ' ', 'C', 'o', 'o', 'k', 'i', 'e', 's' };
    Text Title;
    /// <summary>
    /// Assigned in Awake, so it is set before any Start runs. If several controllers exist, the one
    /// whose Awake runs last is kept.
    /// </summary>
    public static HomeScreenController Instance;
    public int R;
    /// <summary>
    /// ButtonSettings sets these toggles from the stored Music and Sound values before the settings
    /// panel is shown.
    /// </summary>
    [SerializeField]
    Toggle ToggleMusic, ToggleSound;
    /// <summary>
    /// UnzipDaily writes these raw bytes to disk as a zip archive and extracts them into
    /// persistentDataPath.
    /// </summary>
    [SerializeField]
    TextAsset Daily;
    /// <summary>
    /// Filled and empty star sprites, shared by the "your rating" and "rate us" panels.
    /// </summary>
    [SerializeField]
    Sprite StartOn, StarOff;
    /// <summary>
    /// Last star count chosen in ButtonApplyRatting. 0 means no choice and leaves Submit disabled;
    /// ButtonYourRateSubmit reads the value.
    /// </summary>
    int StarRating;
    public delegate void BackClicked();
    /// <summary>
    /// Raised only by ShowCalendarAfterGameScene. A C# event is null when it has no subscribers,
    /// which is why it is checked before being called.
    /// </summary>
    public static event BackClicked onBackClicked;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The speed is set before Play so the falling animation runs at the configured rate from
        // its first frame.
        GetComponent<Animation>()["HomeScreenFalling"].speed = ConstVariables.HomeScreenFallingIconSpeed;
        GetComponent<Animation>().Play("HomeScreenFalling");
        // The label is found by name under a root object called "Canvas", so that object must
        // exist in the loaded scene.
        GameObject.Find("Canvas").transform.Find("BuildNumber").GetComponent<Text>().text = ConstVariables.CurrentBuildNumber;

        // Each default is written only when its key is missing, so values saved in earlier
        // sessions are never overwritten.
        if (!PlayerPrefs.HasKey("Coins"))
            PlayerPrefs.SetInt("Coins", ConstVariables.CoinsOnStart);

        // 1 is the default; InitNotification runs further down only when this key holds 2.
        if (!PlayerPrefs.HasKey("LikeNotification"))
            PlayerPrefs.SetInt("LikeNotification", 1);

        // Music and Sound are seeded together but only Music is checked, so Sound is written on
        // the same launch that first writes Music.
        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Music", ConstVariables.DefaultMusic);
            PlayerPrefs.SetInt("Sound", ConstVariables.DefaultSound);
        }

        if (!PlayerPrefs.HasKey("BossCrownChestCounter"))
        {
            PlayerPrefs.SetInt("BossCrownChestCounter", 0);
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("GeniusStarCounter"))
        {
            PlayerPrefs.SetInt("GeniusStarCounter", 0);
            PlayerPrefs.Save();
        }

        // Flushes Coins, LikeNotification, Music and Sound, which their own blocks set without
        // saving.
        PlayerPrefs.Save();

        Resources.UnloadUnusedAssets();
        // Runs before anything else reads the panels, so each label already shows its image
        // version when a panel first opens.
        ApplyLanguageTexts();
        GameAnalytics.Initialize();

        if (PlayerPrefs.GetInt("LikeNotification") == 2)
            InitNotification();

        // The static flag survives scene reloads, so the session is opened at most once per app
        // run. The flag becomes true only in the success callback, so a failed start is retried
        // the next time Start runs.
        if (!ConstVariables.IsBranchLoaded)
        {
            Branch.initSession((universalObject, linkProperties, error) =>
            {
                CallbackWithBranchUniversalObject(universalObject, linkProperties, error);
            });
        }

        // Extracts the daily levels before the delayed calendar calls below can touch the Daily
        // folder.
        UnzipDaily();

        // Set when coming back from a daily calendar level. After 0.5 s ShowCalendarAfterGameScene
        // raises the back event, and 0.5 s after that it opens the calendar tab.
        if (ConstVariables.IsDailyCalenderLevel)
            Invoke("ShowCalendarAfterGameScene", 0.5f);

        // Deletes daily level folders that are no longer needed. The 3 s delay keeps the work out
        // of the first frames.
        Invoke("DeleteUsedLevelsForDailyCalendar", 3f);

        // Packs are generated here, before the delayed ButtonPlay opens the pack tab.
        PackScreenGenerator.instance.GeneratePacks();
        // Both the saved "IntroPackCleared" key and the static run-time flag are required.
        // ButtonPlay fires at 0.1 s and the pack unlock at 1 s.
        if (PlayerPrefs.HasKey("IntroPackCleared") && ConstVariables.IsIntroPackFinished)
        {
            Invoke("ButtonPlay", 0.1f);
            Invoke("UnlockPackesAfterIntroPack", 1);
        }

        UpdateChest();
    }

    private void CheckPackJSONUpdate()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable && (PlayerPrefs.GetString("PackJSONVersionNumber", "1.0") != RemoteSettings.GetString("PackJSONVersionNumber", "1.0")))
            PackScreenGenerator.instance.UpdateJSONFromFireBase();
    }

    /// <summary>
    /// Shows chest progress as "current/goal". For example, 3 saved stars with a goal of 10 reads
    /// "3/10".
    /// </summary>
    private void UpdateChest()
    {
        transform.Find("GeniusChest/Progress/Text").GetComponent<Text>().text = string.Format("{0}/{1}", PlayerPrefs.GetInt("GeniusStarCounter"), ConstVariables.NumberOfStarPerChest);
        transform.Find("BossChest/Progress/Text").GetComponent<Text>().text = string.Format("{0}/{1}", PlayerPrefs.GetInt("BossCrownChestCounter"), ConstVariables.NumberOfCrownPerChest);
    }

    /// <summary>
    /// Guarded by "DailyCalendarOn", so extraction happens once per install. The archive is written
    /// to a temporary file, unzipped next to it, and then deleted. If any step throws, the key is
    /// never set and the next Start tries again.
    /// </summary>
    private void UnzipDaily()
    {
        if (!PlayerPrefs.HasKey("DailyCalendarOn"))
        {
            File.WriteAllBytes(Application.persistentDataPath + "/Daily.zip", Daily.bytes);
            ZipUtil.Unzip(Application.persistentDataPath + "/Daily.zip", Application.persistentDataPath);
            File.Delete(Application.persistentDataPath + "/Daily.zip");

            PlayerPrefs.SetInt("DailyCalendarOn", 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Removes daily folders 1 through LastIndex - 1, each recursively, and keeps the current one.
    /// For example, LastIndex 5 deletes Daily/1 to Daily/4 and keeps Daily/5. A LastIndex of 1 or
    /// less deletes nothing, and folders that are already gone are skipped.
    /// </summary>
    private void DeleteUsedLevelsForDailyCalendar()
    {
        int LastIndex = DailyLevelManager.instance.LevelNumberCounterForBackground();
        for (int i = 1; i < LastIndex; ++i)
        {
            string LevelDirectory = string.Format("{0}/Daily/{1}", Application.persistentDataPath, i);
            if (Directory.Exists(LevelDirectory))
            {
                Directory.Delete(LevelDirectory, true);
            }
        }
    }

    /// <summary>
    /// First writes the English strings into every Text component. The region at the end then hides
    /// most of those texts and shows a sibling named with the suffix "_Image". Each listed path
    /// therefore needs both objects.
    /// </summary>
    void ApplyLanguageTexts()
    {
        transform.Find("TermsCondition").GetComponent<Text>().text = "Privacy Policy";
        if (PlayerPrefs.HasKey("LastPlayedPack"))
        {
            transform.Find("ButtonPlay/LastPlayed").GetComponent<Text>().text = string.Format("Last Played: {0}", PlayerPrefs.GetString("LastPlayedPack"));
            // Resources.Load returns null when no sprite matches the saved pack name, which leaves
            // the image empty.
            transform.Find("ButtonPlay/LastPlayed_Image/Pack").GetComponent<Image>().sprite = Resources.Load<Sprite>(string.Format("PackData/Titles/{0}", PlayerPrefs.GetString("LastPlayedPack")));
            // Only runs when a last-played pack exists, so the plain "LastPlayed" text stays
            // visible on a fresh install.
            ShowImageOfText(transform, "ButtonPlay/LastPlayed");
        }

        transform.Find("GeniusChest/Title").GetComponent<Text>().text = "GENIUS\nCHEST";
        transform.Find("BossChest/Title").GetComponent<Text>().text = "BOSS\nCHEST";

        transform.Find("CreditButton/Text").GetComponent<Text>().text = "CREDITS";
        transform.Find("ButtonShare/Text").GetComponent<Text>().text = "SHARE";

        PanelStore.Find("Panel/Title").GetComponent<Text>().text = "MORE COINS";
        PanelStore.Find("Panel/ButtonBuyCoin3/Discount").GetComponent<Text>().text = "11% FREE";
        PanelStore.Find("Panel/ButtonBuyCoin4/Discount").GetComponent<Text>().text = "22% FREE";
        PanelStore.Find("Panel/ButtonBuyCoin5/Discount").GetComponent<Text>().text = "30% FREE";
        PanelStore.Find("Panel/ButtonBuyCoin4/Badge/Text").GetComponent<Text>().text = "BEST SELLER!";
        PanelStore.Find("Panel/ButtonBuyCoin5/Badge/Text").GetComponent<Text>().text = "BEST VALUE!";
        PanelStore.Find("Panel/ButtonNoAds/Text").GetComponent<Text>().text = "Remove Ads";
        PanelStore.Find("Panel/ButtonRestorePurchase/Text").GetComponent<Text>().text = "Restore Purchase";
        PanelStore.Find("Panel/ButtonNoAds/Price").GetComponent<Text>().text = ConstVariables.RemoveAdsValue;
        //Selling coins in PanelStore
        for (int i = 0; i < ConstVariables.IAPReturnCoins.Length; i++)
        {
            Transform panel = PanelStore.Find("Panel/ButtonBuyCoin" + (i + 1));
            panel.Find("Text/NumberOfCoins").GetComponent<Text>().text = ConstVariables.IAPReturnCoins[i].ToString();
            panel.Find("Text/Text").GetComponent<Text>().text = "COINS";
            panel.Find("Price").GetComponent<Text>().text = ConstVariables.IAPValues[i];
            ShowImageOfText(panel, "Text/Text");
        }

        PanelBoosters.Find("Title").GetComponent<Text>().text = "Boosters";

        PanelPack.Find("PanelDailyPop/Panel/Description").GetComponent<Text>().text = "You have unlocked Daily Puzzle";
        PanelPack.Find("PanelDailyPop/Panel/Image/Text").GetComponent<Text>().text = "DAILY";
        DailyLevelPanel.transform.Find("Title/Text").GetComponent<Text>().text = "Daily Challenge";

        PanelDailyReward.Find("Panel/Title").GetComponent<Text>().text = "DAILY REWARDS";
        PanelDailyReward.Find("Panel/Text1").GetComponent<Text>().text = "Don't forget to\nclaim your rewards\nfor 7 days!";
        PanelDailyReward.Find("Panel/ButtonCollect/Text").GetComponent<Text>().text = "CLAIM";
        //Texts for days
        for (int i = 1; i <= 7; i++)
            PanelDailyReward.Find("Panel/BaseContainer/User" + i + "/Base/Text").GetComponent<Text>().text = LanguageTexts.PanelDailyReward_Panel_BaseContainer_User_Base_Text[i - 1];

        PanelWelcome.Find("Panel/Title").GetComponent<Text>().text = "WELCOME";
        PanelWelcome.Find("Panel/Text1").GetComponent<Text>().text = "Welcome to the game.\nYou get bonus coins.";
        PanelWelcome.Find("Panel/ButtonCollect/Text").GetComponent<Text>().text = "CLAIM COINS";
        PanelWelcome.Find("Panel/ButtonSend/Text").GetComponent<Text>().text = "SEND THE GAME";

        PanelRewardedCoins.Find("Panel/Title").GetComponent<Text>().text = "CONGRATS!";
        PanelRewardedCoins.Find("Panel/Text1").GetComponent<Text>().text = "Send the game to yours\nand for every friend who starts\nplaying get free:";
        PanelRewardedCoins.Find("Panel/ButtonCollect/Text").GetComponent<Text>().text = "CLAIM";

        PanelPack.Find("Info").GetComponent<Text>().text = "Emojis provided by EmojiOne";
        PanelPack.Find("MorePack/Text").GetComponent<Text>().text = "More Packs Coming Soon";
        PanelPack.Find("TitleImage/Text").GetComponent<Text>().text = "Choose a Pack";

        PanelRateUs.Find("Panel/Title").GetComponent<Text>().text = "RATE US";
        PanelRateUs.Find("Panel/Description").GetComponent<Text>().text = "Please support our game by rating us. It will help us work on future updates.";
        PanelRateUs.Find("Panel/ButtonSubmit/Text").GetComponent<Text>().text = "Rate Now";
        PanelRateUs.Find("Panel/YourRating").GetComponent<Text>().text = "Your Rating";

        PanelYourRating.Find("Panel/Title").GetComponent<Text>().text = "HAVING FUN?";
        PanelYourRating.Find("Panel/Description").GetComponent<Text>().text = "Your rating helps us making the best game possible!";
        PanelYourRating.Find("Panel/ButtonSubmit/Text").GetComponent<Text>().text = "Submit";

        PanelShareAndGetFreeCoin.Find("Panel/Title").GetComponent<Text>().text = "SPREAD THE WORD!";
        PanelShareAndGetFreeCoin.Find("Panel/Text1").GetComponent<Text>().text = "Each time you refer the game,\nyou are rewarded when your friend\ninstalls it! Start sharing, the reward\nincreases with each referral!";
        PanelShareAndGetFreeCoin.Find("Panel/ButtonSend/Text").GetComponent<Text>().text = "SEND THE GAME";

        PanelWatchVideo.Find("Panel/Text").GetComponent<Text>().text = "Free Coins!";
        PanelWatchVideo.Find("Panel/Back/WatchAdvertise").GetComponent<Text>().text = "Watch video to get free coins";
        PanelWatchVideo.Find("Panel/Back/ButtonVideo/Text").GetComponent<Text>().text = "FREE COIN";
        PanelWatchVideo.Find("Panel/ButtonSend/Text").GetComponent<Text>().text = "SEND THE GAME";

        PanelSettings.Find("Panel/Title").GetComponent<Text>().text = "SETTINGS";
        PanelSettings.Find("Panel/ToggleMusic/Label").GetComponent<Text>().text = "MUSIC";
        PanelSettings.Find("Panel/ToggleSound/Label").GetComponent<Text>().text = "SOUND";

        PanelDownloading.Find("Panel/Title").GetComponent<Text>().text = "Downloading...";

        PanelEarnCoins.Find("Panel/ButtonCollect/Text").GetComponent<Text>().text = "Collect";
        PanelEarnCoins.Find("Panel/TextTitle").GetComponent<Text>().text = "CONGRATULATIONS!";

        #region Using Images instead Text

        //Bottom Button Panel
        ShowImageOfText(transform, "TermsCondition");
        ShowImageOfText(transform, "GeniusChest/Title");
        ShowImageOfText(transform, "BossChest/Title");
        ShowImageOfText(transform, "CreditButton/Text");
        ShowImageOfText(transform, "ButtonShare/Text");

        //PanelPack
        ShowImageOfText(PanelPack, "Info");
        ShowImageOfText(PanelPack, "TitleImage/Text");
        ShowImageOfText(PanelPack, "PanelDailyPop/Panel/Description");
        ShowImageOfText(PanelPack, "PanelDailyPop/Panel/Image/Text");
        ShowImageOfText(PanelPack, "MorePack/Text");

        //PanelStore
        ShowImageOfText(PanelStore, "Panel/Title");
        ShowImageOfText(PanelStore, "Panel/ButtonNoAds/Text");
        ShowImageOfText(PanelStore, "Panel/ButtonBuyCoin3/Discount");
        ShowImageOfText(PanelStore, "Panel/ButtonBuyCoin4/Discount");
        ShowImageOfText(PanelStore, "Panel/ButtonBuyCoin5/Discount");
        ShowImageOfText(PanelStore, "Panel/ButtonBuyCoin4/Badge/Text");
        ShowImageOfText(PanelStore, "Panel/ButtonBuyCoin5/Badge/Text");
        ShowImageOfText(PanelStore, "Panel/ButtonNoAds/Text");
        ShowImageOfText(PanelStore, "Panel/ButtonRestorePurchase/Text");

        //PanelBoosters
        ShowImageOfText(PanelBoosters, "Title");

        //DailyCalendar
        ShowImageOfText(DailyLevelPanel.transform, "Title/Text");

        //PanelDailyReward
        ShowImageOfText(PanelDailyReward, "Panel/Title");

        for (int i = 1; i <= 7; i++)
            ShowImageOfText(PanelDailyReward, "Panel/BaseContainer/User" + i + "/Base/Text");
        ShowImageOfText(PanelDailyReward, "Panel/ButtonCollect/Text");
        ShowImageOfText(PanelDailyReward, "Panel/Text1");

        //PanelRewardedCoins
        ShowImageOfText(PanelRewardedCoins, "Panel/Title");
        ShowImageOfText(PanelRewardedCoins, "Panel/Text1");
        ShowImageOfText(PanelRewardedCoins, "Panel/ButtonCollect/Text");

        //PanelDownloading
        ShowImageOfText(PanelDownloading, "Panel/Title");

        //PanelRateUs
        ShowImageOfText(PanelRateUs, "Panel/Title");
        ShowImageOfText(PanelRateUs, "Panel/Description");
        ShowImageOfText(PanelRateUs, "Panel/ButtonSubmit/Text");
        ShowImageOfText(PanelRateUs, "Panel/YourRating");

        //PanelYourRating
        ShowImageOfText(PanelYourRating, "Panel/Title");
        ShowImageOfText(PanelYourRating, "Panel/Description");
        ShowImageOfText(PanelYourRating, "Panel/ButtonSubmit/Text");

        //PanelWatchVideo
        ShowImageOfText(PanelWatchVideo, "Panel/Text");
        ShowImageOfText(PanelWatchVideo, "Panel/Back/WatchAdvertise");
        ShowImageOfText(PanelWatchVideo, "Panel/Back/ButtonVideo/Text");
        ShowImageOfText(PanelWatchVideo, "Panel/ButtonSend/Text");

        //PanelShareAndGetFreeCoin
        ShowImageOfText(PanelShareAndGetFreeCoin, "Panel/Title");
        ShowImageOfText(PanelShareAndGetFreeCoin, "Panel/Text1");
        ShowImageOfText(PanelShareAndGetFreeCoin, "Panel/ButtonSend/Text");

        //PanelSettings
        ShowImageOfText(PanelSettings, "Panel/Title");
        ShowImageOfText(PanelSettings, "Panel/ToggleMusic/Label");
        ShowImageOfText(PanelSettings, "Panel/ToggleSound/Label");

        //PanelWelcome
        ShowImageOfText(PanelWelcome, "Panel/Title");
        ShowImageOfText(PanelWelcome, "Panel/Text1");
        ShowImageOfText(PanelWelcome, "Panel/ButtonCollect/Text");
        ShowImageOfText(PanelWelcome, "Panel/ButtonSend/Text");

        //PanelEarnCoins
        ShowImageOfText(PanelEarnCoins, "Panel/TextTitle");
        ShowImageOfText(PanelEarnCoins, "Panel/ButtonCollect/Text");
        #endregion
    }

    /// <summary>
    /// Hides the Text at TextPath and activates its sibling at TextPath + "_Image". Both paths are
    /// resolved relative to T.
    /// </summary>
    void ShowImageOfText(Transform T, string TextPath)
    {
        T.Find(TextPath).gameObject.SetActive(false);
        T.Find(TextPath + "_Image").gameObject.SetActive(true);
    }

    /// <summary>
    /// Callback for Branch.initSession. On error it returns before setting IsBranchLoaded, which
    /// lets a later Start try again. On success it logs the link data and requests the reward
    /// balance.
    /// </summary>
    public void CallbackWithBranchUniversalObject(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error)
    {
        if (error != null)
        {
            return;
        }
        ConstVariables.IsBranchLoaded = true;
        Debug.Log("Branch initialization completed: ");
        Debug.Log("Universal Object: " + universalObject.ToJsonString());
        Debug.Log("Link Properties: " + linkProperties.ToJsonString());

        GetReward();
    }

    IEnumerator CheckReward()
    {
        yield return new WaitForSeconds(5);
        if (ConstVariables.IsBranchLoaded)
            GetReward();
    }

    /// <summary>
    /// Stores the number of referrals already shown. Credits are read as one odd unit plus two per
    /// referral; SetupRewardUI treats the odd unit as this user having arrived by referral. The odd
    /// unit is dropped and the rest halved, so 7 credits become 6 and store 3, and 6 credits also
    /// store 3.
    /// </summary>
    void SaveReward()
    {
        //store my last available rewards so that we don't show the popup again next time
        int MyCredits = Branch.getCredits();
        //Make odd credits even
        if (MyCredits % 2 == 1) MyCredits--;
        PlayerPrefs.SetInt("MyGetReward", MyCredits / 2);
        PlayerPrefs.Save();
    }

    #region Daily Reward

    /// <summary>
    /// Every call moves "TodayNumber" forward by one and saves it, so the counter depends on how
    /// often the caller shows this popup. With Today = 3, days 1 and 2 turn green, day 3 turns blue
    /// and days 4 to 7 stay white.
    /// </summary>
    public void ShowDailyReward()
    {
        int Today = PlayerPrefs.HasKey("TodayNumber") ? PlayerPrefs.GetInt("TodayNumber") : 0;
        Today++;

        for (int i = 1; i <= 7; i++)
        {
            if (i < Today)
                PanelDailyReward.Find("Panel/BaseContainer/User" + i).GetComponent<Image>().color = new Color(80f / 255f, 226f / 255f, 68f / 255f, 1);
            else if (i == Today)
                PanelDailyReward.Find("Panel/BaseContainer/User" + i).GetComponent<Image>().color = new Color(70f / 255f, 124f / 255f, 226f / 255f, 1);
            else
                PanelDailyReward.Find("Panel/BaseContainer/User" + i).GetComponent<Image>().color = Color.white;

            // Amounts come from FreeDailyRewardCoins entries 0 to 6. The eighth slot reuses entry
            // 6.
            PanelDailyReward.Find("Panel/BaseContainer/User" + i + "/Number").GetComponent<Text>().text = ConstVariables.FreeDailyRewardCoins[i - 1] + string.Empty;
            PanelDailyReward.Find("Panel/BaseContainer/User" + i + "/Number").GetComponent<Text>().color = new Color(ConstVariables.ColorCodeForCoinsPopup_R / 255f, ConstVariables.ColorCodeForCoinsPopup_G / 255f, ConstVariables.ColorCodeForCoinsPopup_B / 255f, 1);
        }

        // Past day 7 the overflow slot becomes the pending blue slot and is labelled with the
        // actual day, for example "Day 9". Otherwise it stays white with a "Day 7+" caption.
        if (Today > 7)
        {
            PanelDailyReward.Find("Panel/BaseContainer/User8").GetComponent<Image>().color = new Color(70f / 255f, 124f / 255f, 226f / 255f, 1);
            PanelDailyReward.Find("Panel/BaseContainer/User8/Text").GetComponent<Text>().text = "Day " + Today + "     " + ConstVariables.FreeDailyRewardCoins[6];
        }
        else
        {
            PanelDailyReward.Find("Panel/BaseContainer/User8").GetComponent<Image>().color = Color.white;
            PanelDailyReward.Find("Panel/BaseContainer/User8/Text").GetComponent<Text>().text = "Day 7+    " + ConstVariables.FreeDailyRewardCoins[6];
        }

        PlayerPrefs.SetInt("TodayNumber", Today);
        PlayerPrefs.Save();

        PanelDailyReward.gameObject.SetActive(true);
    }

    public void ButtonClaimDailyReward()
    {
        StartCoroutine(ClaimCoinAnimationDailyReward());
    }

    /// <summary>
    /// Scans slots 1 to 8 and pays only those whose green channel is below 0.5. The green tint is
    /// about 0.89 and white is 1, so only the blue slot qualifies. Each paid slot spawns five coins
    /// that each carry a fifth of its reward, with integer division. A reward of 52 gives 10 per
    /// coin, 50 in total.
    /// </summary>
    IEnumerator ClaimCoinAnimationDailyReward()
    {
        for (int i = 1; i <= 8; i++)
        {
            if (PanelDailyReward.Find("Panel/BaseContainer/User" + i).GetComponent<Image>().color.g < 0.5f)
            {
                Vector2 position = PanelDailyReward.Find("Panel/BaseContainer/User" + i).GetComponent<RectTransform>().anchoredPosition;

                int NumberOfCoins = i < 8 ? ConstVariables.FreeDailyRewardCoins[i - 1] / 5 : ConstVariables.FreeDailyRewardCoins[6] / 5;
                for (int index = 0; index < 5; index++)
                {
                    GameObject go = Instantiate(PF_Coin);
                    RectTransform rt = go.GetComponent<RectTransform>();
                    // The coin is parented to the panel before its anchoredPosition is set, so the
                    // slot's position is applied in the panel's space.
                    rt.SetParent(PanelDailyReward);
                    rt.localScale = Vector2.one * 0.3f;
                    rt.rotation = Quaternion.identity;

                    FallCoin fallCoin = go.GetComponent<FallCoin>();

                    rt.anchoredPosition = position;
                    fallCoin.NumberOfCoins = NumberOfCoins;
                    // SendMessage calls the named method on the coin's components. If no component
                    // has that method, Unity logs an error instead of animating.
                    fallCoin.SendMessage("StartCoroutineAnimateCoinForClaim");
                    // Coins are spaced 0.2 s apart and slots a further 0.5 s, so one slot takes
                    // about 1.5 s.
                    yield return new WaitForSeconds(0.2f);
                }
                // Turning the slot green stops it from being paid again if the coroutine is
                // started a second time.
                PanelDailyReward.Find("Panel/BaseContainer/User" + i).GetComponent<Image>().color = new Color(80f / 255f, 226f / 255f, 68f / 255f, 1);
                yield return new WaitForSeconds(0.5f);
            }
        }
        PanelDailyReward.GetComponent<Animation>().Play("HomePopGoOut");
        // Waits for the exit animation to play before the panel is deactivated, since the
        // Animation would stop with its GameObject.
        yield return new WaitForSeconds(1);
        PanelDailyReward.gameObject.SetActive(false);
    }
    #endregion

    #region Welcome Reward
    /// <summary>
    /// Branch.loadRewards runs asynchronously. The popup is rebuilt only when the balance changed.
    /// "LoadedFirstReward" is written after SetupRewardUI, so the first successful change goes
    /// through its first-time branch.
    /// </summary>
    void GetReward()
    {
        Branch.loadRewards((bool changed, string error) =>
        {
            if (error != null)
            {
                Debug.LogError("Branch.loadRewards failed: " + error);
            }
            else
            {
                Debug.Log("Branch.loadRewards changed: " + changed);
                if (changed)
                {
                    SetupRewardUI();
                }
                PlayerPrefs.SetInt("LoadedFirstReward", 1);
                PlayerPrefs.Save();
            }
        });
    }

    /// <summary>
    /// On the first load, an odd balance means this user was referred: the welcome panel shows
    /// ReferredUserReward, those coins go straight into "Coins", and the referral count is saved.
    /// An even first balance shows nothing. Later loads fill the seven referral slots from the
    /// difference between the current count and the stored count.
    /// </summary>
    void SetupRewardUI()
    {

        int MyCredits = Branch.getCredits();
        if (!PlayerPrefs.HasKey("LoadedFirstReward"))
        {
            if (MyCredits % 2 == 1)
            {
                PanelWelcome.Find("Panel/CoinContainer/CoinButtonText").GetComponent<Text>().text = ConstVariables.ReferredUserReward.ToString();
                PanelWelcome.gameObject.SetActive(true);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + ConstVariables.ReferredUserReward);
                SaveReward();
            }
        }
        else
        {
            //Make odd referred users even so than we can count correctly
            if (MyCredits % 2 == 1) MyCredits--;
            print(PlayerPrefs.HasKey("MyGetReward"));
            int MyLastCredits = PlayerPrefs.HasKey("MyGetReward") ? PlayerPrefs.GetInt("MyGetReward") : 0;
            int NewCredits = (MyCredits / 2) - MyLastCredits;
            print(NewCredits + "\t" + MyCredits + "\t" + MyLastCredits);
            // Each blue slot uses up one new referral. Any left over after slot 7 is shown in the
            // eighth slot. For example, 10 referrals with 2 stored gives 8 new: slots 3 to 7 use
            // 5, and 3 remain.
            for (int i = 0; i < 7; i++)
            {
                if (MyLastCredits > i)
                    PanelRewardedCoins.Find("Panel/BaseContainer/User" + (i + 1)).GetComponent<Image>().color = new Color(80f / 255f, 226f / 255f, 68f / 255f, 1);
                else if (NewCredits > 0)
                {
                    PanelRewardedCoins.Find("Panel/BaseContainer/User" + (i + 1)).GetComponent<Image>().color = new Color(70f / 255f, 124f / 255f, 226f / 255f, 1);
                    NewCredits--;
                }
                else
                    PanelRewardedCoins.Find("Panel/BaseContainer/User" + (i + 1)).GetComponent<Image>().color = Color.white;

                PanelRewardedCoins.Find("Panel/BaseContainer/User" + (i + 1) + "/Number").GetComponent<Text>().text = ConstVariables.FreeCoinsByNumberOfUsers[i] + string.Empty;
                PanelRewardedCoins.Find("Panel/BaseContainer/User" + (i + 1) + "/Number").GetComponent<Text>().color = new Color(ConstVariables.ColorCodeForCoinsPopup_R / 255f, ConstVariables.ColorCodeForCoinsPopup_G / 255f, ConstVariables.ColorCodeForCoinsPopup_B / 255f, 1);
            }

            // The leftover referrals fill the overflow slot. Its "Coins" text holds leftover ×
            // FreeCoinsByNumberOfUsers[6], and ClaimCoinAnimation later parses that text to pay
            // out.
            if (NewCredits > 0)
            {
                PanelRewardedCoins.Find("Panel/BaseContainer/User8").GetComponent<Image>().color = new Color(70f / 255f, 124f / 255f, 226f / 255f, 1);
                PanelRewardedCoins.Find("Panel/BaseContainer/User8/Text").GetComponent<Text>().text = NewCredits + "  <color=#008000ff>X</color>  " + ConstVariables.FreeCoinsByNumberOfUsers[6];
                PanelRewardedCoins.Find("Panel/BaseContainer/User8/Coins").GetComponent<Text>().text = (NewCredits * ConstVariables.FreeCoinsByNumberOfUsers[6]).ToString();
            }
            else
            {
                PanelRewardedCoins.Find("Panel/BaseContainer/User8").GetComponent<Image>().color = Color.white;
                // With nothing left over, the overflow caption shows the stored count when it is
                // above 7, or "7" otherwise, followed by the per-referral reward.
                PanelRewardedCoins.Find("Panel/BaseContainer/User8/Text").GetComponent<Text>().text = (MyLastCredits > 7 ? MyLastCredits + string.Empty : "7") + "+  <color=#008000ff>X</color>  " + ConstVariables.FreeCoinsByNumberOfUsers[6];
            }

            PanelRewardedCoins.gameObject.SetActive(true);

            // Saves the current referral count so the same referrals appear green, not blue, next
            // time.
            SaveReward();
        }
        PlayerPrefs.SetInt("MyLastCredits", MyCredits);
        PlayerPrefs.SetInt("LoadedFirstReward", 1);
        PlayerPrefs.Save();
    }

    public void ButtonClaim()
    {
        StartCoroutine(ClaimCoinAnimation());
    }

    /// <summary>
    /// Pays each blue slot among 1 to 7 as five coins, each carrying a fifth of
    /// FreeCoinsByNumberOfUsers for that slot. Then it handles the overflow slot, and finally swaps
    /// the Collect button for the Send and Close buttons.
    /// </summary>
    IEnumerator ClaimCoinAnimation()
    {
        for (int i = 1; i <= 7; i++)
        {
            if (PanelRewardedCoins.Find("Panel/BaseContainer/User" + i).GetComponent<Image>().color.g < 0.5f)
            {
                Vector2 position = PanelRewardedCoins.Find("Panel/BaseContainer/User" + i).GetComponent<RectTransform>().anchoredPosition;

                int NumberOfCoins = ConstVariables.FreeCoinsByNumberOfUsers[i - 1] / 5;
                for (int index = 0; index < 5; index++)
                {
                    GameObject go = Instantiate(PF_Coin);
                    RectTransform rt = go.GetComponent<RectTransform>();
                    rt.SetParent(PanelRewardedCoins);
                    rt.localScale = Vector2.one * 0.3f;
                    rt.rotation = Quaternion.identity;

                    FallCoin fallCoin = go.GetComponent<FallCoin>();

                    rt.anchoredPosition = position;
                    fallCoin.NumberOfCoins = NumberOfCoins;
                    fallCoin.SendMessage("StartCoroutineAnimateCoinForClaim");
                    yield return new WaitForSeconds(0.2f);
                }
                PanelRewardedCoins.Find("Panel/BaseContainer/User" + i).GetComponent<Image>().color = new Color(80f / 255f, 226f / 255f, 68f / 255f, 1);
                yield return new WaitForSeconds(0.5f);
            }
        }

        // The overflow slot is blue only when SetupRewardUI has written its "Coins" text. The
        // color check therefore guards the int.Parse, which throws a FormatException on
        // non-numeric text.
        if (PanelRewardedCoins.Find("Panel/BaseContainer/User8").GetComponent<Image>().color.g < 0.5f)
        {
            Vector2 position = PanelRewardedCoins.Find("Panel/BaseContainer/User8").GetComponent<RectTransform>().anchoredPosition;

            int NumberOfCoins = int.Parse(PanelRewardedCoins.Find("Panel/BaseContainer/User8/Coins").GetComponent<Text>().text) / 5;
            for (int i = 0; i < 5; i++)
            {
                GameObject go = Instantiate(PF_Coin);
                RectTransform rt = go.GetComponent<RectTransform>();
                rt.SetParent(PanelRewardedCoins);
                rt.localScale = Vector2.one * 0.3f;
                rt.rotation = Quaternion.identity;

                FallCoin fallCoin = go.GetComponent<FallCoin>();

                rt.anchoredPosition = position;
                fallCoin.NumberOfCoins = NumberOfCoins;
                fallCoin.SendMessage("StartCoroutineAnimateCoinForClaim");
                yield return new WaitForSeconds(0.2f);
            }
            PanelRewardedCoins.Find("Panel/BaseContainer/User8").GetComponent<Image>().color = new Color(80f / 255f, 226f / 255f, 68f / 255f, 1);
        }

        PanelRewardedCoins.Find("Panel/ButtonCollect").gameObject.SetActive(false);
        PanelRewardedCoins.Find("Panel/ButtonSend").gameObject.SetActive(true);
        PanelRewardedCoins.Find("Panel/ButtonClose").gameObject.SetActive(true);
    }

    #endregion

    void CheckRefferedUser()
    {
    }

    #region Notification

    /// <summary>
    /// Starts OneSignal with ConstVariables.ReceiveNotification as the handler for opened
    /// notifications. Notifications that arrive while the app is in the foreground are shown as
    /// system notifications.
    /// </summary>
    public void InitNotification()
    {
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", null).HandleNotificationOpened(ConstVariables.ReceiveNotification).EndInit();
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    #endregion

    public void TermsCondition()
    {
        Application.OpenURL(ConstVariables.TermsAndCondition);
    }

    public void ButtonRateUsYes()
    {
        SoundController.Instance.PlaySound(0);
        PanelRateUs.gameObject.SetActive(false);

        // The analytics event is logged before the store link opens the external app.
        AnalyticEvent("Home:Button:RateUs:Yes");
        Application.OpenURL(ConstVariables.AndroidRateUsLink);
    }

    public void ButtonRateUsNo()
    {
        SoundController.Instance.PlaySound(0);
        PanelRateUs.gameObject.SetActive(false);
        AnalyticEvent("Home:Button:RateUs:No");
    }

    public void ButtonWatchVideoNo()
    {
        SoundController.Instance.PlaySound(0);
        PanelWatchVideo.gameObject.SetActive(false);
    }
    //Calling the Last Played Pack
    public void ButtonInstantPlay()
    {
        print(PlayerPrefs.HasKey("LastPlayedPack"));
        if (PlayerPrefs.HasKey("LastPlayedPack"))
        {
            PackButton[] AllPacks = PanelPack.Find("Scroll View/Viewport/Content").GetComponentsInChildren<PackButton>(true);
            string Name = PlayerPrefs.GetString("LastPlayedPack");
            foreach (PackButton item in AllPacks)
            {
                if (item.DisplayName == Name)
                {
                    item.ButtonPlay();
                    break;
                }
            }
        }

        else
            ButtonPlay();
    }

    /// <summary>
    /// Opens tab 4 through the first TabController found in the scene. The banner is shown only
    /// when ConstVariables allows it on the pack screen.
    /// </summary>
    public void ButtonPlay()
    {

        SoundController.Instance.PlaySound(0);
        FindObjectOfType<TabController>().OnTabClicked(4);
        if (ConstVariables.ShowBannerOnPackScreen)
            AdvertiseController.Instance.ShowBanner();
    }

    void UnlockPackesAfterIntroPack()
    {
        PackScreenGenerator.instance.UnlockPackesAfterIntroPack();
    }

    /// <summary>
    /// Does nothing beyond the click sound when no lives remain. If the current daily level's
    /// folder is missing, it sets up FireBaseHolder for a ranged download and opens the download
    /// prompt. Otherwise it marks the next level as a daily calendar level and loads the game
    /// scene.
    /// </summary>
    public void ButtonPlayOnDailyCalendar()
    {
        SoundController.Instance.PlaySound(0);

        if (ConstVariables.Lifes > 0)
        {
            int Index = DailyLevelManager.instance.LevelNumberCounterForBackground();

            if (!Directory.Exists(string.Format("{0}/Daily/{1}", Application.persistentDataPath, Index)))
            {
                // The range covers DownloadNumberOfLevelsForDailyCalendar levels starting at
                // Index. For example, Index 12 with 5 levels gives "12to16".
                FireBaseHolder.instance.Packname = string.Format("{0}to{1}", Index, Index + ConstVariables.DownloadNumberOfLevelsForDailyCalendar - 1);
                FireBaseHolder.instance.HomeScreenObject = this;
                FireBaseHolder.instance.ReturnObject = null;

                PanelDownload.Find("Panel/Title").GetComponent<Text>().text = "Download";
                PanelDownload.Find("Panel/Detail").GetComponent<Text>().text = "Downloaded pics will be cleared once you clear a Level";
                PanelDownload.Find("Panel/Description").GetComponent<Text>().text = "Download next levels to play Daily Calendar";
                PanelDownload.gameObject.SetActive(true);

                ShowImageOfText(PanelDownload, "Panel/Title");
                // Both generic description variants are hidden and the daily-specific image is
                // shown. The plain description text set above therefore stays unseen.
                PanelDownload.Find("Panel/Description").gameObject.SetActive(false);
                PanelDownload.Find("Panel/Description_Image").gameObject.SetActive(false);
                PanelDownload.Find("Panel/Description_Daily_Image").gameObject.SetActive(true);
                ShowImageOfText(PanelDownload, "Panel/Detail");
            }
            else
            {
                ConstVariables.IsDailyCalenderLevel = true;
                // Resumes after the last completed level, so a day with 2 completed levels starts
                // at level 3.
                ConstVariables.DailyCalendarCurrentLevel = DailyLevelManager.instance.currentDay.lastCompletedLevel + 1;
                SceneManager.LoadScene("scene");
            }
        }
    }

    /// <summary>
    /// Hides the progress popup and vibrates the device. DownloadFinished does exactly the same.
    /// </summary>
    public void DownloadFailed()
    {
        PanelDownloading.gameObject.SetActive(false);
        Handheld.Vibrate();
    }

    public void DownloadFinished()
    {
        PanelDownloading.gameObject.SetActive(false);
        Handheld.Vibrate();
    }

    public void ButtonBackFromPack()
    {
        SoundController.Instance.PlaySound(0);
        PanelPack.gameObject.SetActive(false);
        AdvertiseController.Instance.HideBanner();
    }

    /// <summary>
    /// Resets the stars to zero, which also disables Submit, before showing the rating panel.
    /// </summary>
    public void ButtonRate()
    {
        SoundController.Instance.PlaySound(0);
        ButtonApplyRatting(0);
        PanelYourRating.gameObject.SetActive(true);

        AnalyticEvent("Home:Button:RateUs");
    }

    /// <summary>
    /// Colours the seven share slots from the saved referral count. A count of 3 turns slots 1 to 3
    /// green and leaves the rest white. The overflow caption shows the count when it is above 7, or
    /// "7" otherwise.
    /// </summary>
    public void ButtonShare()
    {
        int MyLastCredits = PlayerPrefs.HasKey("MyGetReward") ? PlayerPrefs.GetInt("MyGetReward") : 0;

        for (int i = 0; i < 7; i++)
        {
            PanelShareAndGetFreeCoin.Find("Panel/BaseContainer/User" + (i + 1)).GetComponent<Image>().color = MyLastCredits > i ? new Color(80f / 255f, 226f / 255f, 68f / 255f, 1) : Color.white;
            PanelShareAndGetFreeCoin.Find("Panel/BaseContainer/User" + (i + 1) + "/Number").GetComponent<Text>().text = ConstVariables.FreeCoinsByNumberOfUsers[i] + string.Empty;
            PanelShareAndGetFreeCoin.Find("Panel/BaseContainer/User" + (i + 1) + "/Number").GetComponent<Text>().color = new Color(ConstVariables.ColorCodeForCoinsPopup_R / 255f, ConstVariables.ColorCodeForCoinsPopup_G / 255f, ConstVariables.ColorCodeForCoinsPopup_B / 255f, 1);
        }
        PanelShareAndGetFreeCoin.Find("Panel/BaseContainer/User8/Text").GetComponent<Text>().text = (MyLastCredits > 7 ? MyLastCredits + string.Empty : "7") + "+  <color=#008000ff>X</color>  " + ConstVariables.FreeCoinsByNumberOfUsers[6];

        PanelShareAndGetFreeCoin.gameObject.SetActive(true);
    }

    #region Store
    public void ButtonStore()
    {
        SoundController.Instance.PlaySound(0);
        PanelStore.gameObject.SetActive(true);

        AnalyticEvent("Button:Store");
    }
    #endregion

    #region Credits

    public void ButtonCredits()
    {
        SoundController.Instance.PlaySound(0);
        PanelCredits.gameObject.SetActive(true);
    }

    public void ButtonCreditsClose()
    {
        SoundController.Instance.PlaySound(0);
        PanelCredits.gameObject.SetActive(false);
    }

    #endregion

    /// <summary>
    /// The ID is passed unchanged to the first IAPController found, which handles the purchase.
    /// </summary>
    public void BuyCoins(int ID)
    {
        SoundController.Instance.PlaySound(0);
        FindObjectOfType<IAPController>().BuyNonConsumable(ID);
    }

    public void ButtonCloseShareAndGet()
    {
        SoundController.Instance.PlaySound(0);
        PanelShareAndGetFreeCoin.gameObject.SetActive(false);
    }

    public void ButtonCloseRewardedCoins()
    {
        SoundController.Instance.PlaySound(0);
        PanelRewardedCoins.gameObject.SetActive(false);
    }

    public void ButtonCloseStore()
    {
        PanelStore.gameObject.SetActive(false);
    }

    public void ButtonGetFreeCoinFromVideo()
    {
        SoundController.Instance.PlaySound(0);

        AnalyticEvent("Button:WatchVideo");
        // Requests ad type 3 from AdvertiseController.
        AdvertiseController.Instance.ShowAd(3);
    }

    /// <summary>
    /// Writes the reward amount into both the plain text and the image version, then shows only the
    /// image version.
    /// </summary>
    public void ShowEarnCoinPopup()
    {
        PanelEarnCoins.Find("Panel/TextDesc").GetComponent<Text>().text = "Number of coins earned - " + ConstVariables.FreeRewardedVideoCoins;
        PanelEarnCoins.Find("Panel/TextDesc_Image/Text").GetComponent<Text>().text = ConstVariables.FreeRewardedVideoCoins.ToString();
        PanelEarnCoins.Find("Panel/TextDesc_Image").gameObject.SetActive(true);
        PanelEarnCoins.Find("Panel/TextDesc").gameObject.SetActive(false);
        PanelEarnCoins.gameObject.SetActive(true);
    }

    /// <summary>
    /// Adds FreeRewardedVideoCoins to the saved coin total and saves it before closing the popup.
    /// </summary>
    public void ButtonCollectCoins()
    {
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + ConstVariables.FreeRewardedVideoCoins);
        PlayerPrefs.Save();

        PanelEarnCoins.gameObject.SetActive(false);
    }

    public void ButtonNoMoreLevelsOK()
    {
        SoundController.Instance.PlaySound(0);
        PanelNoMoreLevels.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes both the referral popup and the welcome popup, whichever is open.
    /// </summary>
    public void ButtonRewardCoinsOK()
    {
        SoundController.Instance.PlaySound(0);
        PanelRewardedCoins.gameObject.SetActive(false);
        PanelWelcome.gameObject.SetActive(false);
    }

    #region Setting

    public void ButtonSettings()
    {
        SoundController.Instance.PlaySound(0);

        // Assigning isOn raises the Toggle's onValueChanged whenever the value actually changes.
        ToggleMusic.isOn = PlayerPrefs.GetInt("Music") == 1;
        ToggleSound.isOn = PlayerPrefs.GetInt("Sound") == 1;
        PanelSettings.gameObject.SetActive(true);
    }

    public void ButtonSound(Toggle change)
    {
        // Stores 1 for on and 0 for off and saves the value before the click sound is played.
        PlayerPrefs.SetInt("Sound", change.isOn ? 1 : 0);
        PlayerPrefs.Save();
        SoundController.Instance.PlaySound(0);
    }

    public void ButtonMusic(Toggle change)
    {
        PlayerPrefs.SetInt("Music", change.isOn ? 1 : 0);
        // Volume changes at once on the AudioSource of an object found by the name
        // "BackgroundMusic": the configured volume when on, 0 when off.
        GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume = change.isOn ? ConstVariables.BackgroundMusicVolume : 0f;
        PlayerPrefs.Save();
        SoundController.Instance.PlaySound(0);
    }

    public void ButtonCloseSettings()
    {
        SoundController.Instance.PlaySound(0);
        PanelSettings.gameObject.SetActive(false);
    }

    public void RestorePurchase()
    {
        SoundController.Instance.PlaySound(0);
        FindObjectOfType<IAPController>().RestorePurchases();
    }

    #endregion

    #region Buy Lives With Coins
    /// <summary>
    /// Coins are deducted only when the balance covers the price, and the life is added after the
    /// save. If coins fall short, the event is logged and the store opens instead.
    /// BuyThreeLifeWithCoins follows the same pattern.
    /// </summary>
    public void BuyOneLifeWithCoins()
    {
        SoundController.Instance.PlaySound(0);
        if (PlayerPrefs.GetInt("Coins") >= ConstVariables.OneLifeCoins)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - ConstVariables.OneLifeCoins);
            PlayerPrefs.Save();
            ConstVariables.AddLife(1);
        }
        else
        {
            AnalyticEvent("NotEnoughCoins:Home:BuyOneLife");
            PanelStore.gameObject.SetActive(true);
        }
    }
    public void BuyThreeLifeWithCoins()
    {
        SoundController.Instance.PlaySound(0);
        if (PlayerPrefs.GetInt("Coins") >= ConstVariables.ThreeLifeCoins)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - ConstVariables.ThreeLifeCoins);
            PlayerPrefs.Save();
            ConstVariables.AddLife(3);
        }
        else
        {
            AnalyticEvent("NotEnoughCoins:Home:BuyThreeLife");
            PanelStore.gameObject.SetActive(true);
        }
    }

    public void ButtonCoin()
    {
        AnalyticEvent("OpenScreen:Home:StoreScreen");
        PanelStore.gameObject.SetActive(true);
    }

    #endregion

    /// <summary>
    /// Resets progress to "0%" and swaps the prompt for the progress popup before starting the
    /// download. The daily calendar flow reaches this method too, after setting Packname.
    /// </summary>
    public void ButtonDownloadPackYes()
    {
        SoundController.Instance.PlaySound(0);

        PanelDownloading.Find("Panel/Progress").GetComponent<Text>().text = "0%";
        PanelDownloading.gameObject.SetActive(true);
        PanelDownload.gameObject.SetActive(false);
        FireBaseHolder.instance.DownloadLockedPack();
    }

    public void ButtonDownloadPackNo()
    {
        SoundController.Instance.PlaySound(0);
        PanelDownload.gameObject.SetActive(false);
    }

    #region Rating
    /// <summary>
    /// Star i is filled when i ≤ StarIndex. With StarIndex 3, stars 1 to 3 are filled and stars 4
    /// and 5 are empty. Submit stays disabled while StarIndex is 0.
    /// </summary>
    public void ButtonApplyRatting(int StarIndex)
    {
        for (int i = 1; i <= 5; i++)
        {
            PanelYourRating.Find("Panel/StartContainer/Star" + i).GetComponent<Image>().sprite = StarIndex >= i ? StartOn : StarOff;
        }
        StarRating = StarIndex;
        PanelYourRating.Find("Panel/ButtonSubmit").GetComponent<Button>().interactable = StarIndex > 0;
    }

    /// <summary>
    /// Copies the chosen stars onto the "rate us" panel. Fewer than 3 stars opens a feedback mail
    /// draft; 3 or more opens the "rate us" panel. Either way the rating panel closes and the star
    /// count is logged.
    /// </summary>
    public void ButtonYourRateSubmit()
    {
        SoundController.Instance.PlaySound(0);

        for (int i = 1; i <= 5; i++)
            PanelRateUs.Find("Panel/StartContainer/Star" + i).GetComponent<Image>().sprite = StarRating >= i ? StartOn : StarOff;

        if (StarRating < 3)
        {
            string email = "feedback@studio.example";
            string subject = WWW.EscapeURL("Please tell us what is wrong. #wordboss").Replace("+", "%20");
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=");
        }
        else
            PanelRateUs.gameObject.SetActive(true);

        PanelYourRating.gameObject.SetActive(false);
        AnalyticEvent("Home:Button:YourRate:" + StarRating);
    }

    public void ButtonYourRateClose()
    {
        SoundController.Instance.PlaySound(0);
        PanelYourRating.gameObject.SetActive(false);

        AnalyticEvent("Home:Button:YourRate:No");
    }

    #endregion

    /// <summary>
    /// Opens tab 5, hides the daily unlock popup inside the pack panel, and starts the calendar's
    /// unlock animation.
    /// </summary>
    public void ButtonDailyCalendar()
    {
        SoundController.Instance.PlaySound(0);
        FindObjectOfType<TabController>().OnTabClicked(5);
        PanelPack.Find("PanelDailyPop").gameObject.SetActive(false);
        DailyLevelPanel.GetComponent<DailyLevelPanelController>().StartUnlockAnimation();
    }

    IEnumerator Show(GameObject panel)
    {
        float currentTime = 0.0f;
        float perc = 0f;
        CanvasGroup myPanel = panel.GetComponent<CanvasGroup>();
        bool isShowing = true;

        myPanel.blocksRaycasts = true;
        float time = 0.1f;
        if (time != 0.0f)
        {
            while (perc != 1.0f)
            {
                if (!isShowing)
                {
                    yield break;
                }
                currentTime += Time.deltaTime;
                if (currentTime > time)
                {
                    currentTime = time;
                }
                perc = currentTime / time;
                myPanel.alpha = Mathf.Lerp(0.0f, 1.0f, perc);
                yield return null;
            }
        }
        else
        {
            myPanel.alpha = 1.0f;
        }
    }

    /// <summary>
    /// The share object and its link properties are created once and kept in static ConstVariables
    /// fields, so later shares reuse them. The page is keyed by the device's unique identifier.
    /// Share errors are only logged, and any exception is caught so the analytics event is still
    /// sent.
    /// </summary>
    public void INPUT_Share(string Location)
    {
        SoundController.Instance.PlaySound(0);
        try
        {
            if (ConstVariables.universalObject == null)
            {
                //Create a unique page for Share
                ConstVariables.universalObject = new BranchUniversalObject();
                ConstVariables.universalObject.canonicalIdentifier = SystemInfo.deviceUniqueIdentifier;
                ConstVariables.universalObject.canonicalUrl = string.Empty;
                ConstVariables.universalObject.title = "Picfall - Word & Picture Game";
                ConstVariables.universalObject.contentDescription = "This is a unique Picture Clue based Word Game";
                ConstVariables.universalObject.imageUrl = "https://lh3.googleusercontent.com/mPHePloOxUf_NfV2YAvIv2czAhceiQGyJ2zX2EvUb977PJhFv-bCwQZqVR5SN0RMgxNr=w300-rw";
                ConstVariables.universalObject.metadata.Add("foo", "bar");
                Branch.registerView(ConstVariables.universalObject);
            }
            if (ConstVariables.linkProperties == null)
            {
                //Broadcast the page on Social Media
                ConstVariables.linkProperties = new BranchLinkProperties();
                ConstVariables.linkProperties.tags.Add("tag1");
                ConstVariables.linkProperties.tags.Add("tag2");
                ConstVariables.linkProperties.feature = "invite";
                ConstVariables.linkProperties.channel = "Twitter";
                ConstVariables.linkProperties.stage = "2";
                ConstVariables.linkProperties.controlParams.Add("$desktop_url", "http://example.com");
            }
            // shareLink runs asynchronously. The callback only logs the shared link and channel,
            // or the error.
            Branch.shareLink(ConstVariables.universalObject, ConstVariables.linkProperties, "Get Picfall game at this link.", (sharedParameters, error) =>
            {
                if (error != null)
                {
                    Debug.LogError("Branch.shareLink failed: " + error);
                }
                else if (sharedParameters != null)
                {
                    Debug.Log("Branch.shareLink: " + sharedParameters["sharedLink"].ToString() + " " + sharedParameters["sharedChannel"].ToString());
                }
            });
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }

        AnalyticEvent("SendTheGame:Home:" + Location);

    }

    public void AnalyticEvent(string EventString)
    {
        // Every analytics call in this controller goes through this method as a GameAnalytics
        // design event.
        GameAnalytics.NewDesignEvent(EventString);
    }

    /// <summary>
    /// Raises the back event so listeners can leave their current screen, then opens the daily
    /// calendar 0.5 s later.
    /// </summary>
    void ShowCalendarAfterGameScene()
    {
        if (onBackClicked != null)
            onBackClicked();

        Invoke("ButtonDailyCalendar", 0.5f);
    }
}
