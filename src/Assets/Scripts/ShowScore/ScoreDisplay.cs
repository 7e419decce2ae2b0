/*
 * Rewrites its Text every frame as "Score: " plus GameController.obj.Score.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScoreDisplay : MonoBehaviour
{

    public Text t;

    void Start()
    {

    }

    void Update()
    {
        t.text = "Score: " + GameController.obj.Score;

    }


}
