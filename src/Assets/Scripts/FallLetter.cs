/*
 * Holds the Letter a falling tile shows; SetUp caches the required LayoutElement and Image and
 * stores that letter.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LayoutElement))]
[RequireComponent(typeof(Image))]
public class FallLetter : MonoBehaviour
{

    private LayoutElement LayoutEl;
    private Image LetterImg;
    public Letter Letter;

    void Start()
    {

    }

    public void SetUp(Letter letter)
    {
        LayoutEl = GetComponent<LayoutElement>();
        LetterImg = GetComponent<Image>();
        Letter = letter;
    }
}
