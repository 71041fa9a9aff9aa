// Stand-in for UnityEngine's Debug and LogType (Unity is not available here): messages go to the log callback; warnings and errors are also written to Console.Error.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        static bool inCallback;

        public static void Log(object message)
        {
            Write(LogType.Log, ToText(message), CallerStackTrace());
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, ToText(message), CallerStackTrace());
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, ToText(message), CallerStackTrace());
        }

        public static void LogException(Exception exception)
        {
            // The full text holds the inner exceptions with their messages, as Unity's log shows them.
            Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.ToString());
        }

        /// <summary>Pauses the loop: EngineLoop.RunFrames stops after the current frame.</summary>
        public static void Break()
        {
            EngineLoop.Paused = true;
        }

        static string ToText(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        static string CallerStackTrace()
        {
            return new StackTrace(2, true).ToString();
        }

        static void Write(LogType type, string condition, string stackTrace)
        {
            switch (type)
            {
                case LogType.Warning:
                    Console.Error.WriteLine("[Warning] " + condition);
                    break;
                case LogType.Error:
                case LogType.Assert:
                    Console.Error.WriteLine("[Error] " + condition);
                    break;
                case LogType.Exception:
                    // The stack trace is the exception's full text, which begins with the condition.
                    Console.Error.WriteLine("[Exception] " + stackTrace);
                    break;
            }
            Application.LogCallback callback = Application.logCallback;
            if (callback == null || inCallback)
            {
                return;
            }
            inCallback = true;
            try
            {
                callback(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[Exception] in the log callback: " + e);
            }
            finally
            {
                inCallback = false;
            }
        }
    }
}
