using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;

public class LevelSelector : MonoBehaviour {
	// Store filename and displayed name for each map
	public string MapFilePath;
	public Text txt;

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// The path goes into a static field so it outlives the single-mode scene load that follows.
	/// </summary>
	public void INPUT_OnClick()
	{
		GameController.MapPath = MapFilePath;
		UnityEngine.SceneManagement.SceneManager.LoadScene("scene", UnityEngine.SceneManagement.LoadSceneMode.Single);
		
	}

    public void SetUp(string name,string path)
    {
        txt.text = name;
        MapFilePath = path;
    }


}
