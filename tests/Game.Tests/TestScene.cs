using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The example's host setup for the tests, with fresh preferences in a temp file, and scenes built
/// from the example or from the test's own objects.
/// </summary>
internal static class TestScene
{
    static TestScene()
    {
        Program.Setup();
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt");
    }

    public static EyeXHost EyeX
    {
        get { return EyeXHost.GetInstance(); }
    }

    public static void Load(Action build)
    {
        Engine.RegisterScene("TestScene", build);
        Start("TestScene");
    }

    public static void Start(string scene)
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        Gaze(null);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Engine.LoadFirstScene(scene);
    }

    /// <summary>Gaze at a point of the game's viewport (GUI coordinates), or nowhere.</summary>
    public static void Gaze(Vector2? point)
    {
        EyeX.DisplayGazePoint = point + new Vector2(Program.WindowLeft, Program.WindowTop);
        EyeX.GazeTracking = point == null ? EyeXGazeTracking.GazeNotTracked : EyeXGazeTracking.GazeTracked;
    }

    public static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
        {
            Engine.RunFrame();
        }
    }
}
