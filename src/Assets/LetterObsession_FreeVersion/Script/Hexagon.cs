/*
 * Rotates a ring of letter tiles and lays them out. The two-argument SetUp copies the letter list
 * and then starts a coroutine. That coroutine pulls every active tile to its parent's position and
 * waits 0.2 seconds. It then picks the anchor table whose size matches the letter count, shuffles
 * a copy of it, and sends tile i to entry i. Tiles beyond the letter count are hidden. The
 * rotation speed is read from GameController.obj each frame, and Cover and Uncover switch the
 * cover image, the controller's uncover button and IsCovered together.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class Hexagon : MonoBehaviour {
    public List<HoverOverImage> Images;
    
    /// <summary>
    /// Anchor tables chosen by letter count; each needs at least as many entries as there are
    /// letters, because tile i takes shuffled entry i.
    /// </summary>
    public List<Vector2> Hex7AnchorPos;
    public List<Vector2> Hex6AnchorPos;
    public List<Vector2> Hex5AnchorPos;
    public List<Vector2> Hex4AnchorPos;
    public List<Vector2> Hex3AnchorPos;

    public RectTransform rt;
    public Image HexagonCoverImg;
    
    public bool IsCovered;
    public float UncoverTimer;

    public FallWord LettersOfThis;

    List<Letter> AlphabetList;

    void Start () {
        rt = GetComponent<RectTransform>();
        HexagonCoverImg.gameObject.SetActive(false);
    }
    
    void Update () {
            // The threshold skips Rotate when the speed is effectively zero; the speed is in
            // degrees per second, scaled by frame time.
            if (Mathf.Abs(GameController.obj.PolygonRotationSpeed) > 0.001f) {
                rt.Rotate(0,0,GameController.obj.PolygonRotationSpeed * Time.deltaTime);
            }
    }

    public void SetUp(List<Letter> alphabet, FallWord FW)
	{
        AlphabetList = new List<Letter>(alphabet);
        LettersOfThis = FW;
		SetupCircle();
	}

	/// <summary>
	/// Lays the tiles out again using the letter list kept from the last two-argument SetUp, so
	/// that call has to come first.
	/// </summary>
	public void SetUp()
	{
        SetupCircle();
    }
    
    public void Uncover()
    {
        HexagonCoverImg.gameObject.SetActive(false);
        GameController.obj.UncoverHexagonButton.gameObject.SetActive(false);
        IsCovered = false;
    }

	public void Cover()
    {
        HexagonCoverImg.gameObject.SetActive(true);
        GameController.obj.UncoverHexagonButton.gameObject.SetActive(true);
        IsCovered = true;
    }

    public void SetupCircle() {
        StartCoroutine(AnimateLetters());
    }

    IEnumerator AnimateLetters()
    {
        for(int i=0;i<Images.Count;i++)
        {
            if(Images[i].gameObject.activeInHierarchy)
            {
                Images[i].AnimateMeIn();
            }
        }

        // The 0.2 second wait matches the gather animation's length, so the tiles scatter from the
        // gathered spot.
        yield return new WaitForSeconds(0.2f);

        List<Vector2> V2 = new List<Vector2>();

        switch (AlphabetList.Count)
        {
            // Copying keeps Shuffle from reordering the serialized anchor lists themselves.
            case 7: V2 = new List<Vector2>(Hex7AnchorPos); break;
            case 6: V2 = new List<Vector2>(Hex6AnchorPos); break;
            case 5: V2 = new List<Vector2>(Hex5AnchorPos); break;
            case 4: V2 = new List<Vector2>(Hex4AnchorPos); break;
            case 3: V2 = new List<Vector2>(Hex3AnchorPos); break;
            default: break;
        }

        V2 = Shuffle(V2);
        
        for(int i=0;i<Images.Count;i++)
        {
            if(i >= AlphabetList.Count)
            {
                Images[i].gameObject.SetActive(false);
                continue;
            }
            Images[i].gameObject.SetActive(true);
            Letter L = AlphabetList[i];
            Images[i].SetUp(L);

            Images[i].AnimateMeOut(V2[i]);
        }
    }

    /// <summary>
    /// Shuffles in place: slot i swaps with a random index in [i, Count), since integer
    /// Random.Range excludes the upper bound. With three entries, slot 0 may swap with 0 to 2, slot
    /// 1 with 1 to 2, and slot 2 only with itself.
    /// </summary>
    List<Vector2> Shuffle(List<Vector2> list)
    {
        for (var i = 0; i < list.Count; i++)
        {
            var temp = list[i];
            var randomIndex = Random.Range(i, list.Count);
            list[i] = list[randomIndex];
            list[randomIndex] = temp;
        }

        return list;
    }

}
