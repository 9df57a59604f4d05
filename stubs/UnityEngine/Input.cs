// Stand-in for the Unity engine's input and application: the touches and the Back key come
// from the host (Engine), and the platform is a phone.
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began
    }

    public enum KeyCode
    {
        Escape
    }

    public enum RuntimePlatform
    {
        Android
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static Touch[] touches => Engine.touches;

        public static bool GetKeyUp(KeyCode key)
        {
            return key == KeyCode.Escape && Engine.backKeyUp;
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string persistentDataPath => Engine.DataPath;

        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }
    }
}
