// Stand-in for the Unity engine: assets loaded from the game's Assets/Resources folder, and the
// components that use them. Nothing is rendered or played; the state is kept for the host to read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The game's Assets/Resources folder, copied beside the program.</summary>
        public static string Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets", "Resources");

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>An asset named as the file at that path, whatever its extension; null when none is there.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var folder = Path.Combine(Folder, Path.GetDirectoryName(path));
            var name = Path.GetFileName(path);
            if (!Directory.Exists(folder) || !Directory.EnumerateFiles(folder, name + ".*").Any())
            {
                return null;
            }

            var asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
            asset.name = name;
            return asset;
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
        private readonly Color[,] _pixels;

        public Texture2D(int width, int height)
        {
            _pixels = new Color[width, height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            _pixels[x, y] = color;
        }

        public void Apply()
        {
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();

        public void SetVector(string name, Vector4 value)
        {
            _vectors[name] = value;
        }

        public Vector4 GetVector(string name)
        {
            Vector4 value;
            _vectors.TryGetValue(name, out value);
            return value;
        }
    }

    public static class Shader
    {
        private static readonly HashSet<string> Keywords = new HashSet<string>();

        public static void EnableKeyword(string keyword)
        {
            Keywords.Add(keyword);
        }

        public static void DisableKeyword(string keyword)
        {
            Keywords.Remove(keyword);
        }

        public static bool IsKeywordEnabled(string keyword)
        {
            return Keywords.Contains(keyword);
        }
    }

    public class Renderer : Component
    {
        public Renderer()
        {
            enabled = true;
        }

        public bool enabled { get; set; }

        public Material material { get; set; }
    }

    public class Camera : Behaviour
    {
        public Camera()
        {
            rect = new Rect(0, 0, 1, 1);
        }

        /// <summary>The viewport as fractions of the screen.</summary>
        public Rect rect { get; set; }
    }

    public class Collider : Component
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
