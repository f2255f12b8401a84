// Stand-in for the engine's Application, Screen and Debug: scene loading by index or name,
// quitting (a flag the host reads), paths, platform and the system language.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, LinuxPlayer }

    public enum SystemLanguage
    {
        Chinese, Danish, English, French, German, Indonesian, Italian, Japanese, Korean, Polish, Portuguese,
        Russian, Spanish, Turkish, Unknown
    }

    public static class Application
    {
        public static int loadedLevel => Engine.LoadedScene;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// Always LinuxPlayer here, while Unity reports the platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "djmixer");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // The current culture's language, e.g. "English (United States)" gives English.
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out SystemLanguage l) ? l : SystemLanguage.Unknown;

        public static void LoadLevel(int index) => Engine.RequestScene(index);
        public static void LoadLevel(string name) => Engine.RequestScene(Engine.SceneIndex(name));

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// Only logs the address, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1920x1080, whereas Unity reports the current window or
        /// display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }
}
