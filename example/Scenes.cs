// The two scenes in build order, built in code as the editor would have saved them, with blank
// placeholders for art and sound. The tests build their scenes with the same code.
using System.Collections.Generic;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Hands the engine one builder per scene, and each builder makes bare game objects, adds the
/// game's components and wires them as the inspector would: public fields are assigned directly,
/// serialized private fields go through Set by reflection, and buttons get menu or pause methods as
/// click listeners. Both builders end with AddManagers, so each scene gets its own sound effects
/// and music managers. Where one component's Start or Update must run before another's, the order
/// of the Make and AddComponent calls carries that.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These names must match what SceneManager.LoadScene(string) searches for with FindIndex,
        // since a misspelled name there gives a pending scene of -1.
        Engine.AddScene("MainMenu", BuildMainMenu);
        Engine.AddScene("Game", BuildGame);
    }

    // The inspector's part: a serialized field, public or private, set by name
    public static void Set(object component, string field, object value)
    {
        // GetField returns null when no instance field has this name, so SetValue then throws a
        // NullReferenceException; renaming a serialized field therefore breaks the scene only when
        // it is built. A value of the wrong type makes SetValue throw an ArgumentException
        // instead.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }

    static void BuildMainMenu()
    {
        GameObject canvas = Make("Canvas");
        // Added before the menu, so its Start gives sounds to the buttons of every page before
        // the menu's Start hides them
        HoverSoundManager hoverSounds = canvas.AddComponent<HoverSoundManager>();
        Set(hoverSounds, "hoverSoundEffect", Clip("hover", 0.2f));
        Set(hoverSounds, "clickSoundEffect", Clip("click", 0.3f));

        MainMenuFunctions menu = canvas.AddComponent<MainMenuFunctions>();
        menu.mainMenuPage = Make("MainMenuPage", canvas);
        menu.settingsPage = Make("SettingsPage", canvas);
        menu.instructionPage = Make("InstructionPage", canvas);
        menu.descriptionPage = Make("DescriptionPage", canvas);
        menu.creditsPage = Make("CreditsPage", canvas);
        AddButton(menu.mainMenuPage, "Play", menu.PlayGame);
        AddButton(menu.mainMenuPage, "Settings", menu.OpenSettingsPage);
        AddButton(menu.mainMenuPage, "Instructions", menu.OpenInstructionPage);
        AddButton(menu.mainMenuPage, "Description", menu.OpenDescriptionPage);
        AddButton(menu.mainMenuPage, "Credits", menu.OpenCreditsPage);
        AddButton(menu.mainMenuPage, "Quit", menu.Quit);
        // Each of the four subpages gets its own Back button, all wired to the one OpenMainMenu.
        foreach (GameObject page in new[] { menu.settingsPage, menu.instructionPage, menu.descriptionPage, menu.creditsPage })
        {
            AddButton(page, "Back", menu.OpenMainMenu);
        }

        GameObject settings = menu.settingsPage;
        menu.controllerImageP1 = Make("ControllerImageP1", settings);
        menu.keyboardImageP1 = Make("KeyboardImageP1", settings);
        menu.controllerImageP2 = Make("ControllerImageP2", settings);
        menu.keyboardImageP2 = Make("KeyboardImageP2", settings);
        AddButton(settings, "ControllerP1", menu.SetControllerInputP1);
        AddButton(settings, "KeyboardP1", menu.SetKeyboardInputP1);
        AddButton(settings, "ControllerP2", menu.SetControllerInputP2);
        AddButton(settings, "KeyboardP2", menu.SetKeyboardInputP2);
        Set(menu, "soundFXVolumeSlider", AddSlider(settings, "SoundFXSlider"));
        Set(menu, "musicVolumeSlider", AddSlider(settings, "MusicSlider"));
        AddManagers();
    }

    static void BuildGame()
    {
        // Made first, so that its Update raises its highest point before Map's Update reads it
        GameObject boulder = Make("Boulder", null, new Vector3(0f, 1f, 0f));
        boulder.tag = "Boulder";
        boulder.AddComponent<BoulderMovement>();
        GameObject player1 = MakePlayer("Player1", -2f);
        GameObject player2 = MakePlayer("Player2", 2f);

        Map map = Make("Map").AddComponent<Map>();
        // The two segments mirror each other in x: SegmentA puts its player spawn at (3, 0, 0) and
        // its powerup spawn at (-3, 0, -10), and SegmentB swaps those x values.
        map.mapSegments = new[] { MakeSegment("SegmentA", 3f), MakeSegment("SegmentB", -3f) };
        map.fog = Engine.Prefab("Fog");
        map.fog.AddComponent<MeshRenderer>();
        map.fogLayerCount = 3;
        map.startArea = Make("StartArea");

        // Behind the targets, looking up the mountain (along -z)
        GameObject cameraObject = Make("Main Camera", null, new Vector3(0f, 6f, 21f));
        cameraObject.transform.forward = new Vector3(0f, 0f, -1f);
        MultipleTargetCamera targetCamera = cameraObject.AddComponent<MultipleTargetCamera>();
        targetCamera.targets = new List<Transform> { player1.transform, player2.transform, boulder.transform };
        targetCamera.offset = new Vector3(0f, 5f, 20f);

        PauseMenuHandler pauseMenu = Make("PauseMenu").AddComponent<PauseMenuHandler>();
        GameObject inGameMenu = Make("InGameMenu", pauseMenu.gameObject);
        pauseMenu.InGameMenu = inGameMenu;
        AddButton(inGameMenu, "Resume", pauseMenu.Resume);
        AddButton(inGameMenu, "Restart", pauseMenu.RestartGame);
        AddButton(inGameMenu, "Home", pauseMenu.GoHome);
        Set(pauseMenu, "soundFXVolumeSlider", AddSlider(inGameMenu, "SoundFXSlider"));
        Set(pauseMenu, "musicVolumeSlider", AddSlider(inGameMenu, "MusicSlider"));
        inGameMenu.SetActive(false);
        GameObject timerObject = Make("Timer");
        // Ten seconds replace the 180-second default, so a round ends after 600 frames of 1/60
        // second in scaled time, not counting paused frames.
        Set(timerObject.AddComponent<Timer>(), "time", 10f);
        Set(pauseMenu, "TimerObject", timerObject);
        AddManagers();
    }

    // The sound effects and the music, in both scenes
    static void AddManagers()
    {
        GameObject soundFXObject = Engine.Prefab("SoundFXObject");
        // The manager is given the AudioSource on the prefab, not the prefab's GameObject.
        Set(Make("SoundFXManager").AddComponent<SoundFXManager>(), "soundFXObject", soundFXObject.AddComponent<AudioSource>());
        GameObject music = Make("MusicManager");
        AudioSource musicSource = music.AddComponent<AudioSource>();
        // Five seconds at 44100 Hz gives a mono clip of 220500 samples.
        musicSource.clip = Clip("music", 5f);
        Set(music.AddComponent<MusicManager>(), "musicSource", musicSource);
    }

    // A segment prefab with a spawn point of each kind, set apart by x and z
    static GameObject MakeSegment(string name, float x)
    {
        // Spawn points are children of the prefab, so the positions below are relative to a
        // segment at the origin: for x = 3 the player spawn is at (3, 0, 0), the boulder spawn at
        // (0, 0, -5) and the powerup spawn at (-3, 0, -10).
        GameObject segment = Engine.Prefab(name);
        Make("PlayerSpawnPoint", segment, new Vector3(x, 0f, 0f)).AddComponent<PlayerSpawnPoint>();
        Make("BoulderSpawnPoint", segment, new Vector3(0f, 0f, -5f)).AddComponent<BoulderSpawnPoint>();
        PowerupSpawnPoint powerupSpawnPoint = Make("PowerupSpawnPoint", segment, new Vector3(-x, 0f, -10f)).AddComponent<PowerupSpawnPoint>();
        powerupSpawnPoint.powerups = new[] { Engine.Prefab("SpeedPowerup"), Engine.Prefab("StrengthPowerup") };
        return segment;
    }

    static GameObject MakePlayer(string name, float x)
    {
        GameObject player = Make(name, null, new Vector3(x, 1f, 2f));
        player.tag = "Player";
        player.AddComponent<PlayerMovementController>();
        return player;
    }

    static void AddButton(GameObject parent, string name, UnityAction onClick)
    {
        Make(name, parent).AddComponent<Button>().onClick.AddListener(onClick);
    }

    static Slider AddSlider(GameObject parent, string name)
    {
        Slider slider = Make(name, parent).AddComponent<Slider>();
        // A new Slider holds 0, so this change to 1 calls onValueChanged, but no listener has been
        // added yet, so nothing hears it. A listener added later is called only when the value
        // moves away from 1.
        slider.value = 1f;
        return slider;
    }

    // Every parent here sits at the origin, so the position is the local one too
    static GameObject Make(string name, GameObject parent = null, Vector3 position = default)
    {
        GameObject go = new GameObject(name);
        // A null parent gives a null transform, which leaves the object at the scene root.
        go.transform.parent = parent?.transform;
        go.transform.position = position;
        return go;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // The sample count is truncated by the cast: 0.2 seconds gives 8820 samples, at one
        // channel, 44100 Hz and not streamed.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
