/*
 * Fades the CanvasGroup on this GameObject in or out over `time` seconds using coroutines. Showing
 * turns on raycast blocking at the start, and hiding turns it off at the start. Starting the
 * opposite fade flips the shared `isShowing` flag, so the running fade exits on its next frame.
 */
using UnityEngine;
using System.Collections;

public class VisibilityController : MonoBehaviour 
{
    /// <summary>
    /// Fade duration in seconds; zero sets alpha at once.
    /// </summary>
    public float time;
    [HideInInspector]public bool isShowing = false;

    public void StartShowing()
    {
        StartCoroutine(Show(this.gameObject));
    }

    public void StartHiding()
    {
       StartCoroutine(Hide(this.gameObject));
    }

    IEnumerator Show(GameObject panel)
    {
        float currentTime = 0.0f;
        float perc = 0.0f;
        
        CanvasGroup myPanel = panel.GetComponent<CanvasGroup>();

        // The fade starts from the current alpha, so a fade that interrupts another continues from
        // where that one stopped.
        float currentAlpha = myPanel.alpha;
        isShowing = true;
        myPanel.blocksRaycasts = true;
        


        if(time != 0)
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
                    // Clamping lets perc reach exactly 1.0, the loop's normal exit; with time 0.5
                    // and start alpha 0.2, alpha is 0.6 after 0.25 seconds.
                    currentTime = time;
                }        
                perc = currentTime / time;

                myPanel.alpha = Mathf.Lerp(currentAlpha, 1.0f, perc);
                yield return null;
            }
        }
        else
        {
            myPanel.alpha = 1.0f;
        }
    }
    
        IEnumerator Hide(GameObject panel)
    {
        float currentTime = 0.0f;
        float perc = 0.0f;
        
        CanvasGroup myPanel = panel.GetComponent<CanvasGroup>();

        float currentAlpha = myPanel.alpha;
        isShowing = false;
        // Input is blocked or released at once, not when the fade ends.
        myPanel.blocksRaycasts = false;


        if(time != 0)
        {
        while (perc != 1.0f)
            {
                if(isShowing)
                {
                    yield break;
                }

                currentTime += Time.deltaTime;

                if (currentTime > time)
                {
                    currentTime = time;
                }        
                perc = currentTime / time;

                myPanel.alpha = Mathf.Lerp(currentAlpha, 0.0f, perc);
                yield return null;
            }
        }
        else 
        {
            myPanel.alpha = 0.0f;
        }
    }
 
}
