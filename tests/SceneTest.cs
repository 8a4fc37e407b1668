// The base of the tests: each starts clean, with the example's scenes registered. The stand-in's
// state and the game's statics are static, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected const float FrameTime = 1f / 60f;

    protected SceneTest()
    {
        Engine.Reset();
        PauseMenuHandler.GameIsPaused = false;
        Scenes.Register();
    }

    // Built at the end of the first frame, started in the second
    protected static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Frames(2);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    protected static void Click(string name)
    {
        Engine.Click(Engine.Find(name));
        Engine.Frame(FrameTime);
    }

    protected static void Escape() => Engine.Frame(FrameTime, KeyCode.Escape);

    protected static T Find<T>() where T : Object => Object.FindObjectsOfType<T>(true)[0];

    protected static T Find<T>(string name) => Engine.Find(name).GetComponent<T>();

    // The sound effects' objects alive now, the music's left out
    protected static AudioSource[] SoundFX() => Object.FindObjectsOfType<AudioSource>().Where(source => source.GetComponent<MusicManager>() == null).ToArray();

    protected static void Near(Vector3 expected, Vector3 actual) => Assert.Equal(expected.ToString(), actual.ToString());

    // What the scripts print while the action runs
    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
