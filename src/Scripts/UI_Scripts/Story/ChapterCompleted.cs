/*
 * Drives the chapter-completed screen, from its entry animation through the coin reward, the
 * crown-chest counter and an optional rewarded-video bonus. ShowChapterCompleted caches the child
 * RectTransforms and counter text, then StartAnimation slides the head, title and gift icon in and
 * shows the crown panel. Tapping the gift runs CreateCoins, which spawns coins, credits them
 * through CoinsIncrement, tweens the crown counter, opens the chest when it is full and slides in
 * the share and next buttons. iTween tweens report each step back to the Update* methods by name,
 * so those method names must stay in step with the strings passed in the hashes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ChapterCompleted : MonoBehaviour {
    /// <summary>
    /// Cached by ShowChapterCompleted and null until it runs, so the animation coroutines and tween
    /// callbacks depend on that call coming first.
    /// </summary>
    private RectTransform RectHead, RectTitle, RectGiftIcon, RectButtonShare, RectButtonNext;
    private Text TextCrownChestCounter;
    /// <summary>
    /// Number of crowns added to the saved BossCrownChestCounter once the coin reward has played.
    /// </summary>
    public int CrownToIncrease;

    void Start () {
        // Passing zero hides the missed-words button on the first showing.
        ShowChapterCompleted (0);
    }

    public void OpenGift () {
        // Removing the Button stops the gift from being tapped again while or after the coins are
        // handed out.
        Destroy (transform.Find ("Scorepanel/GiftIcon").GetComponent <Button> ());
        transform.Find ("Scorepanel/Text").gameObject.SetActive (false);
        StartCoroutine (CreateCoins ());
    }

    private IEnumerator CreateCoins () {
        // BossReward is set before CoinsIncrement starts because that coroutine reads it to pace
        // the coin increments.
        GameController.obj.BossReward = 200;
        int Coins = ConstVariables.CoinsToInstantiateOnChapterCompleted;
        Vector3 Pos = GetComponent<RectTransform> ().anchoredPosition;
        float WaitTime = ConstVariables.TotalTimeToInstantiateCoinsInChapterCompleted / Coins;
        // The gift image fades in equal steps so that it is almost fully transparent after the
        // last coin; with 10 coins each step removes 0.1 alpha.
        float AlphaCut = 1.0f / Coins;
        float ActualAlpha = 1.0f;
        Image GiftImage = transform.Find ("Scorepanel/GiftIcon").GetComponent<Image> ();
        StartCoroutine (CoinsIncrement ());
        for (int i = 0; i < Coins; i++) {
            GameController.obj.CreateChapterCompletedCoins (Pos);
            ActualAlpha -= AlphaCut;
            GiftImage.color = new Color (1, 1, 1, ActualAlpha);
            yield return new WaitForSeconds (WaitTime);
        }
        yield return new WaitForSeconds (0.5f);
        // UpdateTextCrownChestCounter receives each intermediate value and saves it, so the stored
        // counter rises together with the displayed one.
        iTween.ValueTo (TextCrownChestCounter.gameObject, iTween.Hash ("from", PlayerPrefs.GetInt ("BossCrownChestCounter"), "to", PlayerPrefs.GetInt ("BossCrownChestCounter") + CrownToIncrease, "time", 1, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "UpdateTextCrownChestCounter"));
        // The two-second wait outlasts the one-second counter tween, so the saved counter already
        // includes CrownToIncrease when the threshold is checked.
        yield return new WaitForSeconds (2);
        // The chest is full once the counter reaches the per-chest crown count, which differs for
        // the second boss level type.
        if (PlayerPrefs.GetInt ("BossCrownChestCounter") >= (GameController.obj.IsBossLevelType2 ? ConstVariables.NumberOfCrownPerChestForBossType2 : ConstVariables.NumberOfCrownPerChest)) {            
            transform.Find ("CrownChestPanel/ButtonOpen/Text").GetComponent <Text> ().text = "OPEN";
            transform.Find ("CrownChestPanel/ButtonOpen/Text").gameObject.SetActive (false);
            transform.Find ("CrownChestPanel/ButtonOpen/Text_Image").gameObject.SetActive (true);
            transform.Find ("CrownChestPanel/ButtonOpen").gameObject.SetActive (true);
            SoundController.Instance.PlaySound (16);
            // The chest opening is started by name after a short delay, once the Open button and
            // the sound are shown.
            Invoke ("OpenCrownChestAutomatic", 0.2f);
        }

        // Each button's laid-out position is kept as the tween target, then the button is moved
        // far up and slid back down into place.
        Vector2 TargetPos = RectButtonShare.anchoredPosition;
        RectButtonShare.anchoredPosition = new Vector2 (0, 2600);
        RectButtonShare.gameObject.SetActive (true);
        iTween.ValueTo (RectButtonShare.gameObject, iTween.Hash ("from", RectButtonShare.anchoredPosition, "to", TargetPos, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "UpdateRectButtonShare"));
        yield return new WaitForSeconds (0.5f);

        TargetPos = RectButtonNext.anchoredPosition;
        RectButtonNext.anchoredPosition = new Vector2 (0, 2210);
        RectButtonNext.gameObject.SetActive (true);        
        iTween.ValueTo (RectButtonNext.gameObject, iTween.Hash ("from", RectButtonNext.anchoredPosition, "to", TargetPos, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "UpdateRectButtonNext"));
        yield return new WaitForSeconds (0.5f);

        print (transform.Find ("Scorepanel/Text").GetComponent<Text> ().text);
        print ("Tap Gift to get coin reward");
        // ShowChapterCompleted sets this prompt, so this branch decides whether to offer the video
        // bonus after the first reward.
        if (transform.Find ("Scorepanel/Text").GetComponent <Text> ().text == "Tap Gift to get coin reward") {
            transform.Find ("Scorepanel/Text").gameObject.SetActive (false);
            transform.Find ("Scorepanel/Text_Image").gameObject.SetActive (false);
            // The bonus button appears only when ad placement 3 is cached, the same placement
            // ShowRewardedVideoToGetReward later shows.
            if (AdvertiseController.Instance.IsCached (3)) {
                yield return new WaitForSeconds (1);
                transform.Find ("Scorepanel/Text").GetComponent <Text> ().text = string.Format ("Watch video to {0}x coins",ConstVariables.CoinMultiplierOnBossLevelCompleted);
                transform.Find ("Scorepanel/Text").gameObject.SetActive (true);
                transform.Find ("Scorepanel/Text2_Image/Text").GetComponent <Text> ().text = ConstVariables.CoinMultiplierOnBossLevelCompleted.ToString ();
                transform.Find ("Scorepanel/Text2_Image").gameObject.SetActive (true);
                transform.Find ("Scorepanel/Text").gameObject.SetActive (false);
                transform.Find ("ButtonGetFreeCoin").gameObject.SetActive (true);
			}
        }
    }

	public void ShowRewardedVideoToGetReward () {
        // Destroying the Button keeps the video bonus from being requested twice.
        Destroy (transform.Find ("ButtonGetFreeCoin").GetComponent <Button> ());
        transform.Find ("Scorepanel/Text").gameObject.SetActive (false);
        AdvertiseController.Instance.ShowAd (3);
	}

    public void RewardedVideoFinished () {
        // Starts a second round of coins that fades the bonus button instead of the gift icon.
        StartCoroutine (CreateCoins (1));
    }

    /// <summary>
    /// Works like the first CreateCoins, with the reward scaled by mul, but ends after the coins
    /// and does no crown-counter, chest or button steps.
    /// </summary>
    private IEnumerator CreateCoins (int mul) {
        GameController.obj.BossReward = 200 * mul;
        int Coins = ConstVariables.CoinsToInstantiateOnChapterCompleted;
        Vector3 Pos = GetComponent<RectTransform> ().anchoredPosition;
        float WaitTime = ConstVariables.TotalTimeToInstantiateCoinsInChapterCompleted / Coins;
        float AlphaCut = 1.0f / Coins;
        float ActualAlpha = 1.0f;
        Image GiftImage = transform.Find ("ButtonGetFreeCoin").GetComponent<Image> ();
        StartCoroutine (CoinsIncrement ());
        for (int i = 0; i < Coins; i++) {
            GameController.obj.CreateChapterCompletedCoins (Pos);
            ActualAlpha -= AlphaCut;
            GiftImage.color = new Color (1, 1, 1, ActualAlpha);
            yield return new WaitForSeconds (WaitTime);
        }
    }

    /// <summary>
    /// Adds coins to the saved total in steps of 5 over about 1.5 seconds. With BossReward 200 the
    /// wait is 1.5 / 200 * 5 = 0.0375 seconds, giving about 40 steps and about 200 coins in total.
    /// </summary>
    private IEnumerator CoinsIncrement() {
        float TotalTime = 1.5f;
        float WaitTime = TotalTime / GameController.obj.BossReward * 5;
        // The running total is read once and written back on each step, and it is saved to disk
        // only after the loop.
        int C = PlayerPrefs.GetInt ("Coins");
        while(TotalTime > 0) {
            yield return new WaitForSeconds (WaitTime);
            C += 5;
            PlayerPrefs.SetInt ("Coins", C);
            TotalTime -= WaitTime;
        }
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// Public entry point: sets up the missed-words button, resets the score prompt, caches the
    /// animated elements, activates the screen and starts the entry animation.
    /// </summary>
    public void ShowChapterCompleted (int CountMissed) {
        if (CountMissed > 0) {
            transform.Find ("ButtonShowMissedWords/Text").GetComponent <Text> ().text = string.Format ("Show {0} missed words", CountMissed);
            transform.Find ("ButtonShowMissedWords").gameObject.SetActive (true);
        } else {
            transform.Find ("ButtonShowMissedWords").gameObject.SetActive (false);
        }
		// CreateCoins later compares against this exact string to decide whether to offer the
		// video bonus.
		transform.Find ("Scorepanel/Text").GetComponent <Text> ().text = "Tap Gift to get coin reward";
        RectHead = transform.Find ("Head").GetComponent<RectTransform> ();
        RectTitle = transform.Find ("Title").GetComponent<RectTransform> ();
        RectGiftIcon = transform.Find ("Scorepanel/GiftIcon").GetComponent<RectTransform> ();
        RectButtonShare = transform.Find ("ButtonShare").GetComponent<RectTransform> ();
        RectButtonNext = transform.Find ("ButtonNext").GetComponent<RectTransform> ();
        TextCrownChestCounter = transform.Find ("CrownChestPanel/Counter").GetComponent<Text> ();
        // The object is activated before StartCoroutine because Unity will not start a coroutine
        // on an inactive GameObject.
        gameObject.SetActive (true);
        StartCoroutine (StartAnimation());
    }

    /// <summary>
    /// Reveals the elements one after another, with half-second waits matching each tween's length
    /// so the slides do not overlap.
    /// </summary>
    private IEnumerator StartAnimation () {
        yield return new WaitForSeconds (0.5f);
        Vector2 TargetPos = RectHead.anchoredPosition;
        RectHead.anchoredPosition = new Vector2 (0, 970);
        RectHead.gameObject.SetActive (true);
        iTween.ValueTo (RectHead.gameObject, iTween.Hash ("from", RectHead.anchoredPosition, "to", TargetPos, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "UpdateRectHead"));
        yield return new WaitForSeconds (0.5f);
        TargetPos = RectTitle.anchoredPosition;
        RectTitle.anchoredPosition = new Vector2 (0, 795);
        RectTitle.gameObject.SetActive (true);
        iTween.ValueTo (RectTitle.gameObject, iTween.Hash ("from", RectTitle.anchoredPosition, "to", TargetPos, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "UpdateRectTitle"));
        yield return new WaitForSeconds (0.5f);
        transform.Find ("Stars").gameObject.SetActive (true);
        yield return new WaitForSeconds (1f);
        TargetPos = RectGiftIcon.anchoredPosition;
        RectGiftIcon.anchoredPosition = new Vector2 (0, 1500);
        RectGiftIcon.gameObject.SetActive (true);
        iTween.ValueTo (RectGiftIcon.gameObject, iTween.Hash ("from", RectGiftIcon.anchoredPosition, "to", TargetPos, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "UpdateRectGiftIcon"));
        yield return new WaitForSeconds (0.5f);
		transform.Find ("Scorepanel/Text").gameObject.SetActive (false);
		transform.Find ("Scorepanel/Text_Image").gameObject.SetActive (true);
        RectGiftIcon.GetComponent<Animation> ().Play ();
        // Creates the crown counter at zero on first use, so the display and later increments
        // start from a defined value.
        if (!PlayerPrefs.HasKey ("BossCrownChestCounter")) {
            PlayerPrefs.SetInt ("BossCrownChestCounter", 0);
            PlayerPrefs.Save ();
        }
        TextCrownChestCounter.text = string.Format ("{0}/{1}", PlayerPrefs.GetInt ("BossCrownChestCounter"), GameController.obj.IsBossLevelType2 ? ConstVariables.NumberOfCrownPerChestForBossType2 : ConstVariables.NumberOfCrownPerChest);
        // The Open button stays hidden until CreateCoins finds the chest full.
        transform.Find ("CrownChestPanel/ButtonOpen").gameObject.SetActive (false);
        transform.Find ("CrownChestPanel").gameObject.SetActive (true);
    }

    /// <summary>
    /// Tween callbacks named in the iTween hashes; each one writes the interpolated position onto
    /// its cached RectTransform.
    /// </summary>
    public void UpdateRectHead (Vector2 Pos) {
        RectHead.anchoredPosition = Pos;
    }
    public void UpdateRectTitle (Vector2 Pos) {
        RectTitle.anchoredPosition = Pos;
    }
    public void UpdateRectGiftIcon (Vector2 Pos) {
        RectGiftIcon.anchoredPosition = Pos;
    }
    public void UpdateRectButtonShare (Vector2 Pos) {
        RectButtonShare.anchoredPosition = Pos;
    }
    public void UpdateRectButtonNext (Vector2 Pos) {
        RectButtonNext.anchoredPosition = Pos;
    }

    private void OpenCrownChestAutomatic () {
        StartCoroutine (OpenCrownChest ());
    }
    /// <summary>
    /// Plays the automatic chest opening: dims the screen through PanelBlock, lifts and enlarges
    /// the chest panel, presses its Open button in code, then returns everything to where it was.
    /// </summary>
    private IEnumerator OpenCrownChest () {
        yield return new WaitForSeconds (0.5f);
        transform.Find ("PanelBlock").gameObject.SetActive (true);
        Vector2 CurPos = transform.Find ("CrownChestPanel").GetComponent<RectTransform> ().anchoredPosition;
        // Half the height of this screen's rect is used as the vertical point the chest panel
        // moves to while it opens.
        Vector2 TargetPos = new Vector2 (0, GetComponent<RectTransform> ().rect.height / 2);        
        iTween.ValueTo (transform.Find ("PanelBlock").gameObject, iTween.Hash ("from", 0 , "to", 1, "time", 0.3f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "UpdateCanvasGroupAlpha"));
        iTween.ValueTo (transform.Find ("CrownChestPanel").gameObject, iTween.Hash ("from", CurPos, "to", TargetPos, "time", 1f, "easetype", iTween.EaseType.easeOutBack, "onupdatetarget", gameObject, "onupdate", "UpdateRectCrownChestPanel"));
        iTween.ScaleTo (transform.Find ("CrownChestPanel").gameObject, Vector3.one * 1.5f, 1.0f);
        yield return new WaitForSeconds (1.5f);
        // Invoking onClick runs whatever listeners the Open button has, as a player tap would.
        transform.Find ("CrownChestPanel/ButtonOpen").GetComponent <Button> ().onClick.Invoke ();
        yield return new WaitForSeconds (0.5f);
        // The chest goes back to the position it had before, saved in CurPos at the start.
        iTween.ValueTo (transform.Find ("CrownChestPanel").gameObject, iTween.Hash ("from", TargetPos, "to", CurPos, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "onupdatetarget", gameObject, "onupdate", "UpdateRectCrownChestPanel"));
        iTween.ScaleTo (transform.Find ("CrownChestPanel").gameObject, Vector3.one, 0.5f);
        iTween.ValueTo (transform.Find ("PanelBlock").gameObject, iTween.Hash ("from", 1, "to", 0, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "UpdateCanvasGroupAlpha"));
        yield return new WaitForSeconds (0.5f);
        // PanelBlock is turned off only after its fade-out, so it stays visible until the alpha
        // reaches zero.
        transform.Find ("PanelBlock").gameObject.SetActive (false);
    }
    private void UpdateCanvasGroupAlpha (float Value) {
        transform.Find ("PanelBlock").GetComponent<CanvasGroup> ().alpha = Value;
    }
    public void UpdateRectCrownChestPanel (Vector2 Pos) {
        transform.Find ("CrownChestPanel").GetComponent<RectTransform> ().anchoredPosition = Pos;
    }

    /// <summary>
    /// Each tween step updates the "current/needed" label and saves the value right away.
    /// </summary>
    public void UpdateTextCrownChestCounter (int Value) {
        TextCrownChestCounter.text = string.Format ("{0}/{1}", Value, GameController.obj.IsBossLevelType2 ? ConstVariables.NumberOfCrownPerChestForBossType2 : ConstVariables.NumberOfCrownPerChest);
        PlayerPrefs.SetInt ("BossCrownChestCounter", Value);
        PlayerPrefs.Save ();
    }
	/// <summary>
	/// Resets the crown-chest reward panel under Canvas to its unopened state: the Open button
	/// shown as an image, Collect hidden, and each reward row hidden with "- 0" before the panel is
	/// shown.
	/// </summary>
	public void INPUT_OpenCrownChestWindow () {
        Transform T = GameObject.Find ("Canvas").transform.Find ("PanelBossCrownChestReward");
		T.Find ("ButtonCollect/Text").GetComponent <Text >().text = "COLLECT";
		T.Find ("ButtonOpen/Text").GetComponent <Text> ().text = "OPEN";
		ShowImageOfText (T, "ButtonOpen/Text");
		ShowImageOfText (T, "ButtonCollect/Text");
		T.Find ("ButtonCollect").gameObject.SetActive (false);
		T.Find ("ButtonOpen").gameObject.SetActive (true);
		T.Find ("Coin").gameObject.SetActive (false);
		T.Find ("Coin/Reward").GetComponent <Text> ().text = "- 0";
		T.Find ("Power1").gameObject.SetActive (false);
		T.Find ("Power1/Reward").GetComponent <Text> ().text = "- 0";
		T.Find ("Power2").gameObject.SetActive (false);
		T.Find ("Power2/Reward").GetComponent <Text> ().text = "- 0";
        T.gameObject.SetActive(true);
	}
	/// <summary>
	/// Swaps a text label for the image sibling at the same path with "_Image" appended, which must
	/// exist next to the text.
	/// </summary>
	private void ShowImageOfText (Transform T, string TextPath) {
		T.Find (TextPath).gameObject.SetActive (false);
		T.Find (TextPath + "_Image").gameObject.SetActive (true);
	}
}
