/*
 * Escape pauses and resumes play by showing or hiding the in-game menu and setting Time.timeScale
 * to 0 or 1, unless the Timer reports the game is over. The volume sliders load and save the same
 * PlayerPrefs keys as the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenuHandler : MonoBehaviour
{
    /// <summary>
    /// Static, so the value outlives a scene load and can be read without a reference to this
    /// component.
    /// </summary>
    public static bool GameIsPaused;
    public GameObject InGameMenu;
    [SerializeField] private Slider soundFXVolumeSlider;
    [SerializeField] private Slider musicVolumeSlider;
    [SerializeField] private GameObject TimerObject;

    /// <summary>
    /// Set in Start; Update reads isGameOver from it every frame, so TimerObject must carry a
    /// Timer.
    /// </summary>
    private Timer timer;

    void Start()
    {
        HandleVolume();
        timer = TimerObject.GetComponent<Timer>();
    }

    void Update()
    {
        // Prevent pausing when the game is over
        if (Input.GetKeyDown(KeyCode.Escape) && !timer.isGameOver)
        {
            if (GameIsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    public void Resume()
    {
        InGameMenu.SetActive(false);
        Time.timeScale = 1f;
        GameIsPaused = false;
    }

    private void Pause()
    {
        InGameMenu.SetActive(true);
        Time.timeScale = 0f;
        GameIsPaused = true;
    }

    /// <summary>
    /// Resume runs after the load request because Time.timeScale and GameIsPaused are global and
    /// would otherwise stay paused in the reloaded scene.
    /// </summary>
    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Resume();
    }

    public void GoHome()
    {
        // Loads the scene before the active one in build order, for example index 1 back to 0,
        // then unpauses for the same reason as RestartGame.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
        Resume();
    }

    private void HandleVolume()
    {
        if (soundFXVolumeSlider != null)
        {
            if (PlayerPrefs.HasKey("SoundFXVolume"))
            {
                soundFXVolumeSlider.value = PlayerPrefs.GetFloat("SoundFXVolume");
            }
            soundFXVolumeSlider.onValueChanged.AddListener(OnSoundFXSliderValueChanged);
        }

        if (musicVolumeSlider != null)
        {
            // Load the saved Music Volume if there is one
            if (PlayerPrefs.HasKey("MusicVolume"))
            {
                musicVolumeSlider.value = PlayerPrefs.GetFloat("MusicVolume");
            }
            musicVolumeSlider.onValueChanged.AddListener(OnMusicSliderValueChanged);
        }
    }

    private void OnSoundFXSliderValueChanged(float value)
    {
        SaveSoundFXVolume(value);  // Save Sound FX volume
    }

    private void OnMusicSliderValueChanged(float value)
    {
        SaveMusicVolume(value);  // Save Music volume
    }

    private void SaveSoundFXVolume(float volume)
    {
        PlayerPrefs.SetFloat("SoundFXVolume", volume);  // Save using PlayerPrefs
    }

    private void SaveMusicVolume(float volume)
    {
        PlayerPrefs.SetFloat("MusicVolume", volume);  // Save using PlayerPrefs
    }
}
