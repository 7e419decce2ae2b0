/*
 * Plays looping background music and short effects, each effect on a temporary AudioSource
 * destroyed after three seconds.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController Instance;
    public AudioClip[] SoundClips;
    public AudioClip BackgroundMusic;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        AudioSource AS = new GameObject().AddComponent<AudioSource>();
        AS.gameObject.name = "BackgroundMusic";
        AS.volume = ConstVariables.BackgroundMusicVolume;
        AS.clip = BackgroundMusic;
        AS.loop = true;
        AS.Play();
        // Volume is zeroed after Play, so the music keeps running silently when the Music
        // preference is 0 or was never saved.
        if (PlayerPrefs.GetInt("Music") == 0)
            AS.volume = 0;
    }

    public void PlaySound(int id)
    {
        // Effects are skipped when Sound is 0 or unset.
        if (PlayerPrefs.GetInt("Sound") == 0)
            return;
        StartCoroutine(SoundObject(SoundClips[id]));
    }

    //delete after 3 sec
    System.Collections.IEnumerator SoundObject(AudioClip AC)
    {
        AudioSource AS = new GameObject().AddComponent<AudioSource>();
        AS.volume = 0.5f;
        AS.PlayOneShot(AC);
        yield return new WaitForSeconds(3);
        Destroy(AS.gameObject);
    }
}
