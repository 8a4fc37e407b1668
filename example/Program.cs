// The start: a console host that does the engine's part for the two scenes. It reads a player's
// input a line at a time and prints what the player would see after each line.
using System;
using System.Globalization;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Each frame passes 1/60 s of unscaled time. Engine.Frame multiplies it by Time.timeScale, so
    /// at time scale 0 frames still run but scaled time stands still.
    /// </summary>
    const float FrameTime = 1f / 60f;

    public static void Main()
    {
        bool quit = false;
        // Application.Quit only raises quitting, so this flag is what ends the input loop before
        // the next line is read.
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene(0);
        // LoadScene only marks the scene as pending. The first frame builds it at its end, and the
        // second runs Start and one Update for its behaviours, so the first Show sees a started
        // scene.
        Engine.Frame(FrameTime);
        Engine.Frame(FrameTime);
        Show();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Extra spaces give no empty words, and a blank line is skipped with no echo, no frame
            // and no Show.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            Run(words);
            // One more frame, so that a scene that has just loaded has started
            Engine.Frame(FrameTime);
            Show();
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // The frame count is the seconds over FrameTime, rounded: 'wait 0.5' gives 0.5 /
                // (1/60) = 30 frames, and 'wait 0.001' rounds to none.
                for (int i = 0; i < Math.Round(Number(words[1]) / FrameTime); i++)
                {
                    Engine.Frame(FrameTime);
                }
                return;
            case "press":
                // Enum.TryParse takes the KeyCode names None and Escape, or a number such as 27.
                // The key is down only during the one frame below.
                if (Enum.TryParse(words[1], out KeyCode key))
                {
                    Engine.Frame(FrameTime, key);
                }
                else
                {
                    Console.WriteLine($"No key named {words[1]}");
                }
                return;
            case "gizmos":
                Engine.DrawGizmos();
                return;
        }
        GameObject target = Engine.Find(words.ElementAtOrDefault(1));
        if (target == null)
        {
            Console.WriteLine($"No object named '{words.ElementAtOrDefault(1)}'");
            return;
        }
        switch (words[0])
        {
            case "click": Engine.Click(target); break;
            case "hover": Engine.Hover(target); break;
            // The slider's setter calls its listeners only when the new number differs from the
            // current value.
            case "slide": target.GetComponent<Slider>().value = Number(words[2]); break;
            case "move": target.transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4])); break;
            case "push": PushModeManager.EnterPushMode(target); break;
            case "release": PushModeManager.ExitPushMode(target); break;
            case "respawn": Console.WriteLine($"respawn {target.name} at {Object.FindObjectsOfType<Map>()[0].GetRespawnPoint(target)}"); break;
            default: Console.WriteLine($"No command '{words[0]}'"); break;
        }
        // A command on an object runs this frame and then the one in Main, so it advances two
        // frames before Show.
        Engine.Frame(FrameTime);
    }

    static void Show()
    {
        Console.Write($"[{SceneManager.GetActiveScene().name}] ");
        // A MainMenuFunctions in the scene marks the menu. Otherwise the game scene's Timer,
        // camera and boulder are each looked up at index 0.
        MainMenuFunctions menu = Object.FindObjectsOfType<MainMenuFunctions>().FirstOrDefault();
        if (menu != null)
        {
            GameObject[] pages = { menu.mainMenuPage, menu.settingsPage, menu.instructionPage, menu.descriptionPage, menu.creditsPage };
            Console.WriteLine($"page {string.Join(", ", pages.Where(page => page.activeSelf).Select(page => page.name))}"
                + $" | P1 {Device(menu.controllerImageP1)}, P2 {Device(menu.controllerImageP2)}"
                + $" | {string.Join(", ", Object.FindObjectsOfType<Slider>(true).Select(slider => Invariant($"{slider.gameObject.name} {slider.value:0.00}")))}");
            return;
        }
        Timer timer = Object.FindObjectsOfType<Timer>()[0];
        MultipleTargetCamera targetCamera = Object.FindObjectsOfType<MultipleTargetCamera>()[0];
        // Invariant keeps a dot as the decimal sign whatever the machine's culture.
        Console.WriteLine(Invariant($"{(PauseMenuHandler.GameIsPaused ? "paused" : "playing")}, time scale {Time.timeScale}, game over: {(timer.isGameOver ? "yes" : "no")}")
            + Invariant($" | boulder top y {Object.FindObjectsOfType<BoulderMovement>()[0].HighestPosition.y:0.00}")
            + $" | segments {Object.FindObjectsOfType<PlayerSpawnPoint>().Length}, fog layers {Object.FindObjectsOfType<MeshRenderer>().Length}"
            + Invariant($" | camera {targetCamera.transform.position}, zoom offset {targetCamera.offset.z:0.00}")
            + $" | pusher {Name(PushModeManager.GetCurrentPusher())}, last {Name(PushModeManager.LastPusher)}");
    }

    static string Device(GameObject controllerImage) => controllerImage.activeSelf ? "controller" : "keyboard";

    static string Name(GameObject player) => player != null ? player.name : "none";

    /// <summary>
    /// The invariant culture reads '0.5' the same on every machine; text that is not a number
    /// throws FormatException.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static string Invariant(FormattableString text) => FormattableString.Invariant(text);
}
