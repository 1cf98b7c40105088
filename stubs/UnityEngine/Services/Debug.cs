// Stand-in for UnityEngine.Debug: log messages go to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            // Prints no stack trace, which Unity's console shows.
            Console.Error.WriteLine(exception.GetType().FullName + ": " + exception.Message);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
