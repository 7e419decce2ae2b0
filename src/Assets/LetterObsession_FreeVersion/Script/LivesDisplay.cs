using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;

public class LivesDisplay : MonoBehaviour {

	public Text t;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
			// The text is rebuilt every frame, so it follows ConstVariables.Lifes with no change
			// notification.
			t.text = "Lives: " + ConstVariables.Lifes.ToString ();
	}
}
