// Stand-ins for UnityEngine's Time, Screen, SystemInfo, AudioListener, Application and Debug
// (engine): values the host or a test sets; time advances by 1/30 s times timeScale each frame;
// Debug writes its lines to standard output.
using System;

namespace UnityEngine
{
    public class Time
    {
        public const float FRAME = 1f / 30f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return frameCount * FRAME; } }

        static Time()
        {
            Reset();
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }

        internal static void BeginFrame()
        {
            frameCount++;
            deltaTime = FRAME * timeScale;
            time += deltaTime;
        }
    }

    public class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }

        static Screen()
        {
            width = 800;
            height = 480;
        }
    }

    public class SystemInfo
    {
        public static string deviceModel { get; set; }
        public static bool supportsGyroscope { get; set; }

        static SystemInfo()
        {
            deviceModel = "Android Device";
        }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>What the host or a test says the network is; reachable unless set.</summary>
        public static NetworkReachability internetReachability { get; set; }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>Always the game running, never the editor.</summary>
        public static bool isPlaying { get { return true; } }

        /// <summary>Loads the scene at the end of this frame through the host's scene table.</summary>
        public static void LoadLevel(string name)
        {
            Engine.RequestLevel(name);
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        WindowsPlayer,
        WindowsWebPlayer,
        Android
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Log(message);
        }

        public static void LogError(object message)
        {
            Log(message);
        }

        public static void LogError(object message, Object context)
        {
            Log(message);
        }
    }
}
