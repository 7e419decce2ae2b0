/*
 * Builds a vertical list of level buttons on Start, one for each .txt file in the chapter folder
 * under streaming assets. Each button is parented to the list, placed by its index and given its
 * level name and file path through LevelSelector.SetUp, and the list's height is then set to fit
 * all buttons.
 */
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public RectTransform MapButtonListRT;
    public GameObject PF_MapButton;

    public const float MAP_BUTTON_PADDING_VERTICAL = 10;
    public const float MAP_BUTTON_PADDING_SIDES = 10;
    public const float MAP_BUTTON_HEIGHT = 150;

    string SelectedChapterName = "Icons";

    // Use this for initialization
    void Start()
    {
        LoadMapFiles();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LoadMapFiles()
    {
        //load map files. This depends on your device storage implementation.
        string MapsFolder = Application.streamingAssetsPath + "/Maps/" + SelectedChapterName;
        // Directory.GetFiles throws if the folder is missing.
        string[] MapFiles = Directory.GetFiles(MapsFolder, "*.txt");

        for(int i = 0; i < MapFiles.Length; i++)
        {
            string strPath = MapFiles[i];
            string Levelname = Path.GetFileName(strPath).Replace(".txt", string.Empty);

            GameObject newButton = Instantiate(PF_MapButton);
            RectTransform buttonRT = newButton.GetComponent<RectTransform>();
            LevelSelector levelSelectorScript = newButton.GetComponent<LevelSelector>();
            buttonRT.SetParent(MapButtonListRT);
            // SetParent keeps the world transform by default, so scale and rotation are reset to
            // match the list.
            buttonRT.localScale = Vector3.one;
            buttonRT.rotation = Quaternion.identity;
            // Buttons stack downward 160 units apart: i=0 sits at y=-10, i=1 at -(20+150)=-170,
            // i=2 at -330.
            buttonRT.anchoredPosition = new Vector2(0, -(MAP_BUTTON_PADDING_VERTICAL * (i+1)) - (MAP_BUTTON_HEIGHT) * i);
            buttonRT.sizeDelta = new Vector2(-MAP_BUTTON_PADDING_VERTICAL, MAP_BUTTON_HEIGHT);

            //setup button
            levelSelectorScript.SetUp(Levelname, strPath);
        }

        //adjust content size
        MapButtonListRT.sizeDelta = new Vector2(0, MapFiles.Length * (MAP_BUTTON_PADDING_VERTICAL + MAP_BUTTON_HEIGHT) + MAP_BUTTON_PADDING_VERTICAL);

    }

}
