// Stand-in for Unity's UI and scene parts (UnityEngine.UI, UnityEngine.SceneManagement), part of the Unity stand-in:
// blank UI components that keep what the scripts set, and scene loading through the builder that the start registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Component
    {
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        // the start registers the code that builds each scene, where Unity would load it from its scene file
        public static void Register(int sceneBuildIndex, Action build) => builders[sceneBuildIndex] = build;

        // drops every object of the scene and builds the scene anew; PlayerPrefs stay
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            builders[sceneBuildIndex]();
        }
    }
}
