// Stand-in for the Unity engine's Debug: messages go to standard output/error and to the registered log handler.
using System;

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
        static readonly object writeLock = new object();
        [ThreadStatic]
        static bool inHandler;

        public static void Log(object message)
        {
            Write(LogType.Log, message, null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace);
        }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Application.LogCallback handler;
            lock (writeLock)
            {
                switch (type)
                {
                    case LogType.Log:
                        Console.Out.WriteLine(text);
                        break;
                    case LogType.Warning:
                        Console.Out.WriteLine("Warning: " + text);
                        break;
                    default:
                        Console.Error.WriteLine(type + ": " + text + (stackTrace != null ? Environment.NewLine + stackTrace : string.Empty));
                        break;
                }
                handler = Application.logHandler;
            }
            // As in the engine, the registered handler hears only messages of the main thread.
            if (handler != null && !inHandler && Environment.CurrentManagedThreadId == Engine.mainThreadId)
            {
                inHandler = true;
                try
                {
                    // Log and warning messages reach the handler with an empty stack trace. Errors
                    // that carry no trace get Environment.StackTrace instead, which is in the .NET
                    // format and includes this logging code, unlike the engine's script traces.
                    handler(text, stackTrace ?? (type == LogType.Error ? Environment.StackTrace : string.Empty), type);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Exception in the log handler: " + e);
                }
                finally
                {
                    inHandler = false;
                }
            }
        }
    }
}
