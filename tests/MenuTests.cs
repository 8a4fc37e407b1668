/*
 * Exercises the main menu scene: each page shown alone, the saved input device images and the
 * saving of both players' choices, volume sliders read from and written to PlayerPrefs and picked
 * up by the game scene and the music, the Quit and Play buttons, and button sounds. Most tests
 * load scene 0 through the base's Load; one steps its frames by hand to change the menu between
 * building and starting.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : SceneTest
{
    /// <summary>
    /// The pages are listed in this order, so button i in the loop below maps to index i + 1.
    /// </summary>
    static bool[] Shown(MainMenuFunctions menu)
        => new[] { menu.mainMenuPage, menu.settingsPage, menu.instructionPage, menu.descriptionPage, menu.creditsPage }.Select(page => page.activeSelf).ToArray();

    [Fact]
    public void EachPageShowsAlone()
    {
        Load(0);
        MainMenuFunctions menu = Find<MainMenuFunctions>();
        Assert.Equal(new[] { true, false, false, false, false }, Shown(menu));
        string[] buttons = { "Settings", "Instructions", "Description", "Credits" };
        for (int i = 0; i < buttons.Length; i++)
        {
            Click(buttons[i]);
            // For "Credits", i is 3 and only index 4 is true.
            Assert.Equal(Enumerable.Range(0, 5).Select(page => page == i + 1), Shown(menu));
            Click("Back");
            Assert.Equal(new[] { true, false, false, false, false }, Shown(menu));
        }
    }

    [Fact]
    public void SavedDevicesShowAndAChoiceSavesBothPlayers()
    {
        // Only Player 1 is saved, as a controller; Player 2's unsaved device shows as keyboard.
        PlayerPrefs.SetString("Player1InputDevice", "controllerKey");
        Load(0);
        MainMenuFunctions menu = Find<MainMenuFunctions>();
        Assert.True(menu.controllerImageP1.activeSelf && !menu.keyboardImageP1.activeSelf);
        Assert.True(menu.keyboardImageP2.activeSelf && !menu.controllerImageP2.activeSelf);

        // Choosing for Player 1 saves keys for both players, so Player 2 also becomes
        // "keyboardKey".
        Click("KeyboardP1");
        Assert.True(menu.keyboardImageP1.activeSelf && !menu.controllerImageP1.activeSelf);
        Assert.Equal("keyboardKey", PlayerPrefs.GetString("Player1InputDevice"));
        Assert.Equal("keyboardKey", PlayerPrefs.GetString("Player2InputDevice"));
        Click("ControllerP2");
        Assert.True(menu.controllerImageP2.activeSelf && !menu.keyboardImageP2.activeSelf);
        Assert.Equal("controllerKey", PlayerPrefs.GetString("Player2InputDevice"));
    }

    [Fact]
    public void SlidersLoadAndSaveTheVolumesThatBothMenusAndTheMusicRead()
    {
        PlayerPrefs.SetFloat("SoundFXVolume", 0.3f);
        Load(0);
        Assert.Equal(0.3f, Find<Slider>("SoundFXSlider").value);
        // Moving a slider saves its value at once.
        Find<Slider>("MusicSlider").value = 0.4f;
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicVolume"));

        // The game scene's sliders load the same saved values, the music follows the music volume,
        // and the game's slider saves too.
        Click("Play");
        Frames(1);
        Assert.Equal(0.3f, Find<Slider>("SoundFXSlider").value);
        Assert.Equal(0.4f, Find<Slider>("MusicSlider").value);
        Assert.Equal(0.4f, Find<AudioSource>("MusicManager").volume);
        Find<Slider>("SoundFXSlider").value = 0.6f;
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("SoundFXVolume"));
    }

    [Fact]
    public void MenuSkipsAMissingSliderAndShowsAnyOtherDeviceAsKeyboard()
    {
        // "gamepad" is neither saved key, so Player 1 is shown with the keyboard image.
        PlayerPrefs.SetString("Player1InputDevice", "gamepad");
        // Frames are stepped by hand so the slider field can be cleared after the scene is built
        // and before the menu starts.
        SceneManager.LoadScene(0);
        Engine.Frame(FrameTime);
        MainMenuFunctions menu = Find<MainMenuFunctions>();
        Scenes.Set(menu, "soundFXVolumeSlider", null);
        Engine.Frame(FrameTime);
        Assert.True(menu.keyboardImageP1.activeSelf && !menu.controllerImageP1.activeSelf);
        // Nothing saved: the slider keeps its own value, and still saves when moved
        Assert.Equal(1f, Find<Slider>("MusicSlider").value);
        Find<Slider>("MusicSlider").value = 0.5f;
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicVolume"));
    }

    [Fact]
    public void QuitQuitsAndPlayLoadsTheGame()
    {
        Load(0);
        bool quit = false;
        // Quitting is detected through the Application.quitting event.
        Application.quitting += () => quit = true;
        Click("Quit");
        Assert.True(quit);
        Click("Play");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EveryButtonHasHoverAndClickSounds()
    {
        Load(0);
        // Inactive buttons are included, so hidden pages are checked as well.
        Assert.All(Object.FindObjectsOfType<Button>(true), button => Assert.NotNull(button.GetComponent<HoverAndClickSound>()));
        Engine.Hover(Engine.Find("Credits"));
        Engine.Click(Engine.Find("Credits"));
        // Hover and click each leave one sound object, at volume 0.2 and 0.8, in that order.
        Assert.Equal(new[] { ("hover", 0.2f), ("click", 0.8f) }, SoundFX().Select(source => (source.clip.name, source.volume)));
    }
}
