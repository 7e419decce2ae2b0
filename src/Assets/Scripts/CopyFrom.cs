using UnityEngine;
using UnityEngine.UI;

public class CopyFrom : MonoBehaviour {

    public Text CopyText;

    Text MyText;

	// Use this for initialization
	void Start () {
        MyText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        // Copied every frame, so later changes to CopyText appear immediately.
        MyText.text = CopyText.text;
	}
}
