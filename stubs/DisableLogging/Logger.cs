// Stand-in for the DisableLogging helper: forwards to UnityEngine.Debug.
using System;

namespace DisableLogging
{
    public static class Logger
    {
        public static void Log(object message) { UnityEngine.Debug.Log(message); }
        public static void LogWarning(object message) { UnityEngine.Debug.LogWarning(message); }
        public static void LogError(object message) { UnityEngine.Debug.LogError(message); }
        public static void LogException(Exception exception) { UnityEngine.Debug.LogException(exception); }
        public static void Log(object message, UnityEngine.Object context) { UnityEngine.Debug.Log(message); }
        public static void LogWarning(object message, UnityEngine.Object context) { UnityEngine.Debug.LogWarning(message); }
        public static void LogError(object message, UnityEngine.Object context) { UnityEngine.Debug.LogError(message); }
    }
}
