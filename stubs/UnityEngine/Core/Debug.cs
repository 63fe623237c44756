// Stands in for the Unity engine (UnityEngine): Debug, the logger (ILogger/ILogHandler/Logger) and LogType. Logs go to the
// console: Log to stdout, warnings/errors/exceptions to stderr; Debug.unityLogger.logHandler may be replaced.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum LogOption { None = 0, NoStacktrace = 1 }
    public enum StackTraceLogType { None, ScriptOnly, Full }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }
    public interface ILogger : ILogHandler
    {
        ILogHandler logHandler { get; set; }
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        bool IsLogTypeAllowed(LogType logType);
        void Log(LogType logType, object message);
        void Log(LogType logType, object message, Object context);
        void Log(LogType logType, string tag, object message);
        void Log(LogType logType, string tag, object message, Object context);
        void Log(object message);
        void Log(string tag, object message);
        void Log(string tag, object message, Object context);
        void LogWarning(string tag, object message);
        void LogWarning(string tag, object message, Object context);
        void LogError(string tag, object message);
        void LogError(string tag, object message, Object context);
        void LogFormat(LogType logType, string format, params object[] args);
        void LogException(Exception exception);
    }

    internal sealed class ConsoleLogHandler : ILogHandler
    {
        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            string msg = args == null || args.Length == 0 ? format : string.Format(format, args);
            Application.RaiseLog(msg, "", logType);
            if (logType == LogType.Log) Console.Out.WriteLine(msg);
            else Console.Error.WriteLine((logType == LogType.Warning ? "Warning: " : logType == LogType.Assert ? "Assert: " : "Error: ") + msg);
        }
        public void LogException(Exception exception, Object context)
        {
            Application.RaiseLog(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler) { this.logHandler = logHandler; logEnabled = true; filterLogType = LogType.Log; }
        public ILogHandler logHandler { get; set; }
        public bool logEnabled { get; set; }
        public LogType filterLogType { get; set; }
        public bool IsLogTypeAllowed(LogType logType)
        {
            if (!logEnabled) return false;
            if (logType == LogType.Exception) return true;
            return filterLogType == LogType.Exception || logType <= filterLogType;
        }
        static string S(object o) => o == null ? "Null" : o is IFormattable f ? f.ToString(null, System.Globalization.CultureInfo.InvariantCulture) : o.ToString();
        void Emit(LogType t, Object ctx, string msg) { if (IsLogTypeAllowed(t)) logHandler?.LogFormat(t, ctx, "{0}", msg); }
        public void Log(LogType logType, object message) => Emit(logType, null, S(message));
        public void Log(LogType logType, object message, Object context) => Emit(logType, context, S(message));
        public void Log(LogType logType, string tag, object message) => Emit(logType, null, tag + ": " + S(message));
        public void Log(LogType logType, string tag, object message, Object context) => Emit(logType, context, tag + ": " + S(message));
        public void Log(object message) => Emit(LogType.Log, null, S(message));
        public void Log(string tag, object message) => Emit(LogType.Log, null, tag + ": " + S(message));
        public void Log(string tag, object message, Object context) => Emit(LogType.Log, context, tag + ": " + S(message));
        public void LogWarning(string tag, object message) => Emit(LogType.Warning, null, tag + ": " + S(message));
        public void LogWarning(string tag, object message, Object context) => Emit(LogType.Warning, context, tag + ": " + S(message));
        public void LogError(string tag, object message) => Emit(LogType.Error, null, tag + ": " + S(message));
        public void LogError(string tag, object message, Object context) => Emit(LogType.Error, context, tag + ": " + S(message));
        public void LogFormat(LogType logType, string format, params object[] args) { if (IsLogTypeAllowed(logType)) logHandler?.LogFormat(logType, null, format, args); }
        public void LogFormat(LogType logType, Object context, string format, params object[] args) { if (IsLogTypeAllowed(logType)) logHandler?.LogFormat(logType, context, format, args); }
        public void LogException(Exception exception) { if (logEnabled) logHandler?.LogException(exception, null); }
        public void LogException(Exception exception, Object context) { if (logEnabled) logHandler?.LogException(exception, context); }
    }

    public static class Debug
    {
        static readonly Logger s_Logger = new Logger(new ConsoleLogHandler());
        public static ILogger unityLogger => s_Logger;
        public static ILogger logger => s_Logger;
        /// <summary>
        /// This is always true here, whereas Unity returns false in non-development player builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static bool developerConsoleVisible { get; set; }

        public static void Log(object message) => s_Logger.Log(LogType.Log, message);
        public static void Log(object message, Object context) => s_Logger.Log(LogType.Log, message, context);
        public static void LogFormat(string format, params object[] args) => s_Logger.LogFormat(LogType.Log, format, args);
        public static void LogFormat(Object context, string format, params object[] args) => s_Logger.LogFormat(LogType.Log, context, format, args);
        /// <summary>
        /// logOptions is ignored; since ConsoleLogHandler never prints a stack trace for ordinary
        /// logs, NoStacktrace changes nothing in this stub.
        /// </summary>
        public static void LogFormat(LogType logType, LogOption logOptions, Object context, string format, params object[] args) => s_Logger.LogFormat(logType, context, format, args);
        public static void LogWarning(object message) => s_Logger.Log(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => s_Logger.Log(LogType.Warning, message, context);
        public static void LogWarningFormat(string format, params object[] args) => s_Logger.LogFormat(LogType.Warning, format, args);
        public static void LogWarningFormat(Object context, string format, params object[] args) => s_Logger.LogFormat(LogType.Warning, context, format, args);
        public static void LogError(object message) => s_Logger.Log(LogType.Error, message);
        public static void LogError(object message, Object context) => s_Logger.Log(LogType.Error, message, context);
        public static void LogErrorFormat(string format, params object[] args) => s_Logger.LogFormat(LogType.Error, format, args);
        public static void LogErrorFormat(Object context, string format, params object[] args) => s_Logger.LogFormat(LogType.Error, context, format, args);
        public static void LogException(Exception exception) => s_Logger.LogException(exception, null);
        public static void LogException(Exception exception, Object context) => s_Logger.LogException(exception, context);
        public static void LogAssertion(object message) => s_Logger.Log(LogType.Assert, message);
        public static void LogAssertion(object message, Object context) => s_Logger.Log(LogType.Assert, message, context);
        public static void LogAssertionFormat(string format, params object[] args) => s_Logger.LogFormat(LogType.Assert, format, args);
        [Conditional("UNITY_ASSERTIONS")] public static void Assert(bool condition) { if (!condition) s_Logger.Log(LogType.Assert, "Assertion failed"); }
        [Conditional("UNITY_ASSERTIONS")] public static void Assert(bool condition, object message) { if (!condition) s_Logger.Log(LogType.Assert, message); }
        [Conditional("UNITY_ASSERTIONS")] public static void Assert(bool condition, string message) { if (!condition) s_Logger.Log(LogType.Assert, message); }
        [Conditional("UNITY_ASSERTIONS")] public static void Assert(bool condition, object message, Object context) { if (!condition) s_Logger.Log(LogType.Assert, message, context); }
        [Conditional("UNITY_ASSERTIONS")] public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) s_Logger.LogFormat(LogType.Assert, format, args); }
        /// <summary>
        /// DrawLine and DrawRay draw nothing in this stub, whereas Unity draws the lines in the
        /// Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
        /// <summary>
        /// Break does nothing here, whereas Unity pauses the Editor.
        /// </summary>
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
    }
}
