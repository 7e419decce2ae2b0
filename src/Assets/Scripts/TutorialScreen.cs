/*
 * Hides the how-to-play panel and clears IsGameOver, so the waiting word starts falling.
 */
using UnityEngine;

public class TutorialScreen : MonoBehaviour
{
    public void StopTutorial()
    {
        GameController.obj.IsTapTut = false;
        GameController.obj.IsGameOver = false;
        gameObject.SetActive(false);
    }
}
