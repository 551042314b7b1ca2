// Stand-in for Unity's UI images, scene manager and ad service (which prints the placement it would show).
using System;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Button : Component { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int index) => Engine.load = index;
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool ready;
        public static void Initialize(string gameId) => ready = true;
        public static bool IsReady() => ready;
        public static void Show(string placement) => Console.WriteLine("ad: " + placement);
    }
}
