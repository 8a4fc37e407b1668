using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;
    [SerializeField] private AudioSource musicSource;

    /// <summary>
    /// The first instance wins. Later instances stay alive but never replace it.
    /// </summary>
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

    }

    public void Start()
    {
        if (musicSource != null && musicSource.clip != null)
        {
            musicSource.volume = 1f;
            musicSource.Play();
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // Update the Music volume level based on slider change
        if (musicSource != null)
        {
            musicSource.volume = applyMusicVolume(1f);
        }
    }
    /// <summary>
    /// The base volume is multiplied by the saved slider value, for example 1 × 0.5 = 0.5. It is
    /// re-read every frame, so slider moves in the pause menu take effect live.
    /// </summary>
    private float applyMusicVolume(float volume)
    {
        // Fetch the Music Volume from PlayerPrefs if available
        if (PlayerPrefs.HasKey("MusicVolume"))
        {
            return volume * PlayerPrefs.GetFloat("MusicVolume");  // Apply saved volume
        }
        return volume;  // Default volume (for normal gameplay music)
    }
}
