/*
 * Runs the main menu: it shows one page at a time, shows which input device each of two players
 * has picked, and loads or quits the game. Start hides the sub pages, restores each player's
 * device choice from PlayerPrefs, opens the main page, then loads the volume sliders. Each device
 * change writes both players' choices back to PlayerPrefs. Each slider move writes its volume
 * under the keys that MusicManager and SoundFXManager read.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MainMenuFunctions : MonoBehaviour
{
    public GameObject mainMenuPage;
    public GameObject settingsPage;
    public GameObject instructionPage;
    public GameObject descriptionPage;
    public GameObject creditsPage;

    /// <summary>
    /// The page now shown; SwitchPage hides it before showing the next one, so only one page is
    /// active at a time.
    /// </summary>
    private GameObject currentPage;

    public GameObject controllerImageP1;
    public GameObject keyboardImageP1;
    public GameObject controllerImageP2;
    public GameObject keyboardImageP2;

    /// <summary>
    /// The device image now shown for each player, so that a switch hides only that image.
    /// </summary>
    private GameObject currentInputDeviceP1;
    private GameObject currentInputDeviceP2;

    /// <summary>
    /// These strings are stored under "Player1InputDevice" and "Player2InputDevice" and hold
    /// controllerKey or keyboardKey.
    /// </summary>
    private string savedInputDeviceP1;
    private string savedInputDeviceP2;
    private string controllerKey = "controllerKey";
    private string keyboardKey = "keyboardKey";

    [SerializeField] private Slider soundFXVolumeSlider;
    [SerializeField] private Slider musicVolumeSlider;

    private void Start()
    {
        // The main page is not hidden here because OpenMainMenu activates it below; currentPage is
        // still null then, so no other page is hidden.
        settingsPage.SetActive(false);
        instructionPage.SetActive(false);
        descriptionPage.SetActive(false);
        creditsPage.SetActive(false);
        HandleInputDevices();
        OpenMainMenu();
        HandleVolume();
    }

    private void HandleVolume()
    {
        // A missing slider is skipped. The saved value is applied before the listener is added, so
        // loading it does not write it back.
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

    public void OpenMainMenu()
    {
        SwitchPage(mainMenuPage);
    }

    public void OpenSettingsPage()
    {
        SwitchPage(settingsPage);
    }

    public void OpenInstructionPage()
    {
        SwitchPage(instructionPage);
    }

    public void OpenDescriptionPage()
    {
        SwitchPage(descriptionPage);
    }

    public void OpenCreditsPage()
    {
        SwitchPage(creditsPage);
    }

    /// <summary>
    /// A player with no saved choice defaults to keyboard. That default stays in memory and is
    /// written to PlayerPrefs only after some device switch.
    /// </summary>
    private void HandleInputDevices()
    {
        // Player 1's input device handling
        if (PlayerPrefs.HasKey("Player1InputDevice"))
        {
            savedInputDeviceP1 = PlayerPrefs.GetString("Player1InputDevice");
            // Any saved string other than controllerKey, including keyboardKey, shows the keyboard
            // image.
            SetInitialInputDevice(savedInputDeviceP1 == controllerKey, isPlayer1: true);
        }
        else
        {
            savedInputDeviceP1 = keyboardKey;
            SetInitialInputDevice(isController: false, isPlayer1: true);
        }

        // Player 2's input device handling
        if (PlayerPrefs.HasKey("Player2InputDevice"))
        {
            savedInputDeviceP2 = PlayerPrefs.GetString("Player2InputDevice");
            SetInitialInputDevice(savedInputDeviceP2 == controllerKey, isPlayer1: false);
        }
        else
        {
            savedInputDeviceP2 = keyboardKey;
            SetInitialInputDevice(isController: false, isPlayer1: false);
        }
    }

    /// <summary>
    /// Shows one image of the player's pair, hides the other and records the shown one as current.
    /// For example, isController true for player 1 shows controllerImageP1 and hides
    /// keyboardImageP1.
    /// </summary>
    private void SetInitialInputDevice(bool isController, bool isPlayer1)
    {
        if (isPlayer1)
        {
            controllerImageP1.SetActive(isController);
            keyboardImageP1.SetActive(!isController);
            currentInputDeviceP1 = isController ? controllerImageP1 : keyboardImageP1;
        }
        else
        {
            controllerImageP2.SetActive(isController);
            keyboardImageP2.SetActive(!isController);
            currentInputDeviceP2 = isController ? controllerImageP2 : keyboardImageP2;
        }
    }

    /// <summary>
    /// Each of these four setters updates the saved string first, because SwitchInputDevice saves
    /// both players' strings right after it swaps the image.
    /// </summary>
    public void SetControllerInputP1()
    {
        savedInputDeviceP1 = controllerKey;
        SwitchInputDevice(controllerImageP1, isPlayer1: true);
    }

    public void SetKeyboardInputP1()
    {
        savedInputDeviceP1 = keyboardKey;
        SwitchInputDevice(keyboardImageP1, isPlayer1: true);
    }

    public void SetControllerInputP2()
    {
        savedInputDeviceP2 = controllerKey;
        SwitchInputDevice(controllerImageP2, isPlayer1: false);
    }

    public void SetKeyboardInputP2()
    {
        savedInputDeviceP2 = keyboardKey;
        SwitchInputDevice(keyboardImageP2, isPlayer1: false);
    }

    /// <summary>
    /// Hides only the image recorded as current, not the player's other image, so it relies on
    /// SetInitialInputDevice having set currentInputDevice in Start.
    /// </summary>
    private void SwitchInputDevice(GameObject inputDevice, bool isPlayer1)
    {
        if (isPlayer1)
        {
            if (currentInputDeviceP1 != null)
            {
                currentInputDeviceP1.SetActive(false);
            }
            currentInputDeviceP1 = inputDevice;
            currentInputDeviceP1.SetActive(true);
        }
        else
        {
            if (currentInputDeviceP2 != null)
            {
                currentInputDeviceP2.SetActive(false);
            }
            currentInputDeviceP2 = inputDevice;
            currentInputDeviceP2.SetActive(true);
        }

        // Writes both players' strings, so the other player's in-memory default is saved here as
        // well.
        SaveInputDevices();
    }

    private void SwitchPage(GameObject newPage)
    {
        if (currentPage != null)
        {
            currentPage.SetActive(false);
        }

        currentPage = newPage;
        currentPage.SetActive(true);
    }

    public void PlayGame()
    {
        // Loads the scene that follows the active one in build order; for example, build index 0
        // loads index 1.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void Quit()
    {
        Application.Quit();
    }

    private void SaveInputDevices()
    {
        PlayerPrefs.SetString("Player1InputDevice", savedInputDeviceP1);
        PlayerPrefs.SetString("Player2InputDevice", savedInputDeviceP2);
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
