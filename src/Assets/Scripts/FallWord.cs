/*
 * A falling word card that can offer several alternative words; the next and previous buttons
 * cycle through them and re-show the letters. SetUp must run before Update, since it fetches the
 * RectTransform. The card starts at the anchor's height and drops at DropSpeed per second;
 * reaching zero fails the level.
 */
using UnityEngine;

public class FallWord : MonoBehaviour
{
    public string[] Words;
    public int Index;
    RectTransform rt;

    public string Word
    {
        get { return Words[Index]; }
    }

    public void SetUp(string[] words)
    {
        Words = words;
        rt = GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(0, GameController.obj.WordAnchor.GetComponent<RectTransform>().sizeDelta.y);
        transform.Find("ButtonNext").gameObject.SetActive(words.Length > 1);
        transform.Find("ButtonPrevious").gameObject.SetActive(words.Length > 1);
        GameController.obj.ShowLetters(this);
    }

    void Update()
    {
        if (GameController.obj.IsGameOver)
            return;

        rt.Translate(0, -GameController.obj.DropSpeed * Time.deltaTime, 0);
        if (rt.anchoredPosition.y <= 0)
            GameController.obj.LevelFailed();
    }

    public void OnNextButtonClicked()
    {
        Index = (Index + 1) % Words.Length;
        GameController.obj.ShowLetters(this);
    }

    public void OnPreviousButtonClicked()
    {
        // Adding Words.Length before subtracting keeps the index from going negative: index 0 of 3
        // words goes to 2.
        Index = (Index + Words.Length - 1) % Words.Length;
        GameController.obj.ShowLetters(this);
    }
}
