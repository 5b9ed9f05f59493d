// Stand-in for UnityEngine.Application and UnityEngine.Debug: the player's process state, set by the host.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string version { get; set; } = "";

        public static string persistentDataPath { get; set; } = Path.GetFullPath("data");

        // Set by Quit instead of ending the process; the host ends its loop on it and may reset it.
        public static bool QuitRequested { get; set; }

        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru", StringComparison.OrdinalIgnoreCase)
                ? SystemLanguage.Russian : SystemLanguage.English;

        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);

        public static void Quit() => QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }
}
