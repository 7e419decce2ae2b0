/*
 * Next/previous button for a FallWord. Release over an object named ButtonNext calls the next
 * handler, any other name calls previous. Pressing scales to 1.2 and releasing resets to 1.
 */
using JetBrains.Annotations;
using UnityEngine;

public class BossImageNextWord : MonoBehaviour {

    [SerializeField]
    FallWord MyParent;

    void OnMouseUpAsButton()
    {
        if (this.name == "ButtonNext")
        {
            MyParent.OnNextButtonClicked();
        }
        else
        {
            MyParent.OnPreviousButtonClicked();
        }
    }

    private void OnMouseDown()
    {
        iTween.ScaleTo(this.gameObject, Vector3.one*1.2f, 0.05f);
    }

    private void OnMouseUp()
    {
        iTween.Stop(this.gameObject);
        iTween.ScaleTo(this.gameObject, Vector3.one, 0.05f);
    }
}
