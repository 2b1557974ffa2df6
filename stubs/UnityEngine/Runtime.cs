// Stand-in for the Unity engine: time, screen, input, scenes, logging and the application.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The unscaled length of every frame; the host sets it.</summary>
        public static float captureDeltaTime = 0.02f;

        public static float timeScale = 1f;

        /// <summary>Game time: the sum of the scaled frame lengths.</summary>
        public static float time { get; internal set; }

        public static float deltaTime
        {
            get { return captureDeltaTime * timeScale; }
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;

        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            float value;
            return Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>For the host: the value GetAxis reads until it is set again.</summary>
        public static void SetAxis(string axisName, float value)
        {
            Axes[axisName] = value;
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        public static bool isEditor
        {
            get { return false; }
        }

        public static string loadedLevelName
        {
            get { return Engine.ActiveScene; }
        }

        public static void LoadLevel(string name)
        {
            Engine.LoadScene(name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The scene is replaced at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.ActiveScene };
        }
    }
}
