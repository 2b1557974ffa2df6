using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the tests: the game's window in the eye tracker's table, the screen, fresh
/// preferences, and a scene built from the test's objects.
/// </summary>
internal static class TestScene
{
    public const int WindowLeft = 100;
    public const int WindowTop = 50;

    static TestScene()
    {
        Screen.SetResolution(1280, 720, true);
        Window = Win32Helpers.AddWindow(Process.GetCurrentProcess().Id, WindowLeft, WindowTop, 1280, 720);
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt");
    }

    public static readonly IntPtr Window;

    public static EyeXHost EyeX
    {
        get { return EyeXHost.GetInstance(); }
    }

    public static void Load(Action build)
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        Gaze(null);
        Engine.RegisterScene("TestScene", build);
        Engine.LoadFirstScene("TestScene");
    }

    /// <summary>Gaze at a point of the game's viewport (GUI coordinates), or nowhere.</summary>
    public static void Gaze(Vector2? point)
    {
        EyeX.DisplayGazePoint = point + new Vector2(WindowLeft, WindowTop);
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
