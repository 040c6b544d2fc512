// Stand-in for Unity's UnityEngine.Debug: writes to standard error and hands each message to Application's log
// handlers.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            // A null message logs an empty line here, where Unity logs "Null".
            Write(Convert.ToString(message), LogType.Log);
        }

        public static void LogError(object message)
        {
            Write(Convert.ToString(message), LogType.Error);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(string.Format(format, args), LogType.Log);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(string.Format(format, args), LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Write(Convert.ToString(exception), LogType.Exception);
        }

        private static void Write(string text, LogType type)
        {
            var prefix = type == LogType.Error ? "Error: " : type == LogType.Exception ? "Exception: " : "";
            Console.Error.WriteLine(prefix + text);
            Application.RaiseLogMessage(text, type);
        }
    }
}
