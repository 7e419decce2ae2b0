/*
 * Keeps one language holder alive across scene loads and returns the language field, which is set
 * to Hindi at its declaration.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
    public static LanguageManager instance = null;
    private static bool created = false;
    private Language SelectedLanguageInEditor = Language.Hindi;

    private void Awake()
    {
        // The first instance to wake persists and becomes instance; any later copy destroys
        // itself.
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
            instance = this;
        }
        else
            Destroy(this.gameObject);
    }

    public Language SelectedLanguage
    {
        get
        {
            return SelectedLanguageInEditor;
        }
    }
}
