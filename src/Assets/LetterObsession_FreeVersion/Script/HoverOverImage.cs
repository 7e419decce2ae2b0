/*
 * Drives one letter tile. SetUp stores the Letter, shows its sprite or else its name as text, and
 * rebuilds the tile's EventTrigger so that pointer-down and drag-start report the tile to
 * GameController.obj. Three coroutines move the tile: a gather toward the parent's position and a
 * scatter to a given point, each lasting 0.2 seconds, plus a 0.3 second rotation shake. Hexagon
 * calls the gather, waits, and then calls SetUp and the scatter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
public class HoverOverImage : MonoBehaviour
{
    public Text Txt;
    public Image Img;

    public RectTransform rt;

    public EventTrigger et;

    public Letter Letter;
    // Use this for initialization
    void Start()
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(ConstVariables.LetterAreaWidth, ConstVariables.LetterAreaHeight);
    }

    public void SetUp(Letter letter)
    {
        Letter = letter;
        Txt.text = Letter.Name;
        if (Letter.CharImage != null)
        {
            Img.sprite = Letter.CharImage;
            Img.enabled = true;
            Txt.enabled = false;


        }
        else
        {
            Img.enabled = false;
            Txt.enabled = true;
        }
        // Clearing first stops repeated SetUp calls from stacking duplicate entries, each of which
        // would call the controller again on one press.
        et.triggers.Clear();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((eventData) => {

            // A press only counts while mouse button 0 is held.
            if (Input.GetMouseButton(0))
            {
                // Input is accepted while the game runs, or during the tap tutorial even after
                // game over.
                if (GameController.obj.IsGameOver == false || GameController.obj.IsTapTut)
                {
                    GameController.obj.AddNewPosition(transform.position, Letter, this);
                    transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
                }
            }


        });
        et.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.BeginDrag;
        entry.callback.AddListener((eventData) => {

            if (GameController.obj.IsGameOver == false || GameController.obj.IsTapTut)
            {
                if (GameController.obj.IsTapTut == true)
                {
                    // Starting a drag during the tap tutorial stops the tutorial panel, which is
                    // found by its path under Canvas.
                    GameObject.Find("Canvas").transform.Find("PanelTutHowToPlay").GetComponent<TutorialScreen>().StopTutorial();
                }
                GameController.obj.BeginDrag(Letter, transform.position, this);
                transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
            }

        });
        et.triggers.Add(entry);

    }

    public void AnimateMeIn()
    {
        StartCoroutine(DoAnimationIn());
    }

    IEnumerator DoAnimationIn()
    {

        // The target is the parent's position with this tile's own z, although z is then written
        // as 0 each frame.
        Vector3 Pos = transform.parent.position;
        Pos.z = transform.position.z;

        // Two-key curves run from the current coordinate at t=0 to the target at t=0.2; evaluating
        // past 0.2 clamps to the last key, so the final frame lands on the target.
        AnimationCurve curveX = new AnimationCurve(new Keyframe(0, transform.position.x), new Keyframe(0.2f, Pos.x));
        AnimationCurve curveY = new AnimationCurve(new Keyframe(0, transform.position.y), new Keyframe(0.2f, Pos.y));


        float startTime = Time.time;
        float distCovered = 0;
        // distCovered holds elapsed seconds, not distance; the loop ends on the first frame where
        // it reaches 0.2, after that frame's position has been applied.
        while (distCovered < 0.2f)
        {

            distCovered = (Time.time - startTime);
            transform.position = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0.0f);
            yield return new WaitForEndOfFrame();
        }
    }


    public void AnimateMeOut(Vector2 AncPos)
    {
        StartCoroutine(DoAnimationOut(AncPos));
    }

    IEnumerator DoAnimationOut(Vector2 Pos)
    {

        // Pos is applied as a world position, the same as the gather target.
        AnimationCurve curveX = new AnimationCurve(new Keyframe(0, transform.position.x), new Keyframe(0.2f, Pos.x));
        AnimationCurve curveY = new AnimationCurve(new Keyframe(0, transform.position.y), new Keyframe(0.2f, Pos.y));


        float startTime = Time.time;
        float distCovered = 0;
        while (distCovered < 0.2f)
        {

            distCovered = (Time.time - startTime);
            transform.position = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0.0f);
            yield return new WaitForEndOfFrame();
        }
    }

    public void ShakeMe()
    {
        StartCoroutine(DoShake());
    }


    IEnumerator DoShake()
    {

        // The keys give z rotations of 0, -20, +20 and 0 degrees at 0, 0.1, 0.2 and 0.3 seconds;
        // eulerAngles overwrites the x and y rotation with 0 while the tile shakes.
        AnimationCurve curveZ = new AnimationCurve(new Keyframe(0, 0.0f), new Keyframe(0.1f, -20.0f), new Keyframe(0.2f, 20.0f), new Keyframe(0.3f, 0.0f));


        float startTime = Time.time;
        float distCovered = 0;
        while (distCovered < 0.3f)
        {

            distCovered = (Time.time - startTime);
            transform.eulerAngles = new Vector3(0.0f, 0.0f, curveZ.Evaluate(distCovered));
            yield return new WaitForEndOfFrame();

        }
    }
}
