// Stand-in for Unity's UnityEngine.Debug: writes to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.Error.WriteLine(format, args);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Console.Error.WriteLine("Error: " + format, args);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }
}
