/*
 * A UI coin that falls down the screen until it drops out of view or the player taps it. Start
 * caches the RectTransform and the scene's GameController, and Update moves the coin at a speed
 * tied to GC.DropSpeed. A tap, or one of the three Start… helpers, launches a half-second
 * coroutine. It sets MoveUp so Update stops, removes the coin from GC.CoinsInLevel where that list
 * is used, and flies the coin along curves to a coin label under Canvas. Two of the flights then
 * add NumberOfCoins to the saved "Coins" total; the third credits nothing. Every flight ends by
 * destroying the coin.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FallCoin : MonoBehaviour
{

    private GameController GC;
    private RectTransform rt;
    /// <summary>
    /// Anchored y at or below which the coin counts as off-screen: minus half its height, so a coin
    /// 100 units tall is removed at y &lt;= -50.
    /// </summary>
    private float DestroyLimit;
    /// <summary>
    /// Set by the fly-away coroutines so Update no longer moves the coin while the coroutine owns
    /// its position.
    /// </summary>
    private bool MoveUp;
    public int NumberOfCoins = 1;

    void Start()
    {

        rt = GetComponent<RectTransform>();
        GC = FindObjectOfType<GameController>();
        DestroyLimit = -rt.sizeDelta.y / 2;

    }

    void Update()
    {
        if (MoveUp)
        {
            return;
        }

        // While the game is over, coins freeze unless GC.IsCoin is set, which keeps them falling.
        if (GC.IsGameOver && !GC.IsCoin)
        {
            return;
        }

        // Falls at twice the level's drop speed, scaled by frame time so the speed does not depend
        // on frame rate.
        rt.Translate(0, -GC.DropSpeed * Time.deltaTime * 2, 0);
        if (rt.anchoredPosition.y <= DestroyLimit)
        {
            // Taken out of the level's list before destroying, so the list never holds a destroyed
            // coin.
            GC.CoinsInLevel.Remove(this);
            Destroy(this.gameObject);
        }
    }

    void OnMouseUpAsButton()
    {
        // A coin shown inside the tutorial panel resumes play when tapped: it moves to the word
        // anchor, hides the panel and clears IsGameOver and IsCoin, so the check below lets it be
        // collected.
        if (this.transform.parent == GC.TutorialPanel)
        {
            this.transform.SetParent(GC.WordAnchor);
            GC.TutorialPanel.gameObject.SetActive(false);
            GC.IsGameOver = false;
            GC.IsCoin = false;
        }
        if (GC.IsGameOver)
        {
            return;
        }
        StartCoroutineAnimateCoinToBar();
    }

    void StartCoroutineAnimateCoinToBar()
    {
        // GC and rt are filled lazily in case this runs before Start has cached them.
        if (GC == null)
        {
            GC = FindObjectOfType<GameController>();
        }
        if (rt == null)
        {
            rt = GetComponent<RectTransform>();
        }
        StartCoroutine(AnimateCoinToBar());
    }

    IEnumerator AnimateCoinToBar()
    {
        MoveUp = true;
        GC.CoinsInLevel.Remove(this);
        Vector3 targetPos = GameObject.Find("Canvas").transform.Find("TopBar/CoinButton/CoinButtonText").position;
        // Reparenting to the Canvas root and making it the last sibling draws the coin above the
        // other UI while it flies.
        this.transform.SetParent(GameObject.Find("Canvas").transform);
        rt.SetAsLastSibling();
        targetPos.z = 0;

        SoundController.Instance.PlaySound(6);

        AnimationCurve curveX = new AnimationCurve(
            new Keyframe(0f, this.transform.position.x),
            new Keyframe(0.5f, targetPos.x));

        // The y path dips 1 unit at 0.2 s before rising to the target at 0.5 s, so the coin
        // bounces down before flying up.
        AnimationCurve curveY = new AnimationCurve(
          new Keyframe(0f, this.transform.position.y),
          new Keyframe(0.2f, this.transform.position.y - 1f),
          new Keyframe(0.5f, targetPos.y));

        float startTime = Time.time;
        float distCovered = 0f;

        // Loops until 0.5 s have passed. On the last frame the elapsed time is past the final key,
        // and the curve returns that key's value, so the coin ends on the target. It spins 30
        // degrees each frame.
        while (distCovered < 0.5f)
        {
          
            distCovered = Time.time - startTime;
            this.transform.position = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0);
            this.transform.Rotate(Vector3.back * 30);
            yield return new WaitForEndOfFrame();
        }
        // Credits the coin's value to the saved total only after the flight finishes.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + NumberOfCoins);
        PlayerPrefs.Save();
        Destroy(this.gameObject);
    }

    void StartCoroutineAnimateCoinForCompletedWindow()
    {
        if (GC == null)
        {
            GC = FindObjectOfType<GameController>();
        }
        if (rt == null)
        {
            rt = GetComponent<RectTransform>();
        }
        StartCoroutine(AnimateCoinToCoinBar());
    }

    IEnumerator AnimateCoinToCoinBar()
    {
        MoveUp = true;
        GC.CoinsInLevel.Remove(this);
        Vector3 targetPos = GameObject.Find("Canvas").transform.Find("PanelChapterCompleted/CoinButton/CoinButtonText").position;
        this.transform.SetParent(GameObject.Find("Canvas").transform);
        rt.SetAsLastSibling();
        targetPos.z = 0;

        // Random offsets (sideways -1 to 1, down 0.5 to 1.5) spread a group of coins so their
        // paths differ. This flight credits no coins.
        AnimationCurve curveX = new AnimationCurve(
            new Keyframe(0f, this.transform.position.x),
            new Keyframe(0.2f, this.transform.position.x + UnityEngine.Random.Range(-1f,1f)),
            new Keyframe(0.5f, targetPos.x));

        AnimationCurve curveY = new AnimationCurve(
          new Keyframe(0f, this.transform.position.y),
           new Keyframe(0.2f, this.transform.position.y - UnityEngine.Random.Range(0.5f,1.5f)),
          new Keyframe(0.5f, targetPos.y));

        float startTime = Time.time;
        float distCovered = 0f;

        while (distCovered < 0.5f)
        {
            distCovered = Time.time - startTime;
            this.transform.position = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0);
            this.transform.Rotate(Vector3.back * 30);
            yield return new WaitForEndOfFrame();
        }
        Destroy(this.gameObject);
    }

    void StartCoroutineAnimateCoinForClaim()
    {
        if (rt == null)
        {
            rt = GetComponent<RectTransform>();
        }
        StartCoroutine(AnimateCoinToClaim());
    }

    /// <summary>
    /// Straight two-key path to the top-level CoinButton text. Unlike the other flights it does not
    /// touch GC, then credits NumberOfCoins.
    /// </summary>
    IEnumerator AnimateCoinToClaim()
    {
        MoveUp = true;
        Vector3 targetPos = GameObject.Find("Canvas").transform.Find("CoinButton/CoinButtonText").position;
        this.transform.SetParent(GameObject.Find("Canvas").transform);
        rt.SetAsLastSibling();
        targetPos.z = 0;

        AnimationCurve curveX = new AnimationCurve(
            new Keyframe(0f, this.transform.position.x),
            new Keyframe(0.5f, targetPos.x));

        AnimationCurve curveY = new AnimationCurve(
          new Keyframe(0f, this.transform.position.y),
          new Keyframe(0.5f, targetPos.y));

        float startTime = Time.time;
        float distCovered = 0f;

        while (distCovered < 0.5f)
        {
            distCovered = Time.time - startTime;
            this.transform.position = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0);
            this.transform.Rotate(Vector3.back * 30);
            yield return new WaitForEndOfFrame();
        }
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + NumberOfCoins);
        PlayerPrefs.Save();
        Destroy(this.gameObject);
    }

}
