// The stand-in for the Unity engine (see UnityEngine.cs): its types in namespaces of their own.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Scenes are built in code by the host, under their names.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static string activeScene;
        static string asked;

        public static void LoadScene(string sceneName) => asked = sceneName;

        internal static void LoadAsked()
        {
            if (asked == null) return;
            // Every object goes; unlike Unity, none can be kept.
            Engine.objects.ToList().ForEach(Engine.Kill);
            activeScene = asked;
            asked = null;
            builders[activeScene]();
        }
    }
}
