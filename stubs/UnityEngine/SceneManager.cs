// The stand-in's scene loading and UI text (see UnityEngine.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // What builds each scene's objects, as its scene file would; the host fills it.
        public static readonly Dictionary<string, Action> scenes = new();
        public static string loadedScene { get; internal set; }
        internal static string pending;

        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
