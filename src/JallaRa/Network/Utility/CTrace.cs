namespace JallaRa.Network.Utility
{
    public enum ETracerLevel
    {
        Debug,
        Warn,
        Error,
    }

    /// <summary>
    /// The network trace: formats a message (string.Format style) and writes it to the Unity log
    /// at its level.
    /// </summary>
    public class CTrace : CSingleton<CTrace>
    {
        public void debug(string format, params object[] args)
        {
            UnityEngine.Debug.Log(Format(ETracerLevel.Debug, format, args));
        }

        public void warn(string format, params object[] args)
        {
            UnityEngine.Debug.LogWarning(Format(ETracerLevel.Warn, format, args));
        }

        public void error(string format, params object[] args)
        {
            UnityEngine.Debug.LogError(Format(ETracerLevel.Error, format, args));
        }

        private static string Format(ETracerLevel level, string format, object[] args)
        {
            string text = (args == null || args.Length == 0) ? format : string.Format(format, args);
            return "[" + level.ToString() + "] " + text;
        }
    }
}
