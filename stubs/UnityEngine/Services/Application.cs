// Stand-in for UnityEngine.Application: paths, version and language come from settings of this machine.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public const string DataPathVariable = "GAME_DATA_PATH";
        public const string LanguageVariable = "GAME_LANGUAGE";

        public static string version { get { return "1.0.0"; } }
        public static string identifier { get { return "com.goalkeeper.game"; } }

        // The environment variable GAME_DATA_PATH names the folder; by default ./data under the current directory.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataPathVariable);
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "data");
                path = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // GAME_LANGUAGE names a SystemLanguage (English when unset, Unknown when not recognised).
        public static SystemLanguage systemLanguage
        {
            get
            {
                string value = Environment.GetEnvironmentVariable(LanguageVariable);
                if (string.IsNullOrEmpty(value)) return SystemLanguage.English;
                SystemLanguage language;
                return Enum.TryParse(value, true, out language) ? language : SystemLanguage.Unknown;
            }
        }

        public static string lastOpenedUrl { get; private set; }

        public static void OpenURL(string url)
        {
            lastOpenedUrl = url;
            Console.WriteLine("OpenURL: " + url);
        }
    }
}
