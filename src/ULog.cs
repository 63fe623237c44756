/*
 * Static wrapper over Unity's Debug logging, plus WebLog, which queues the message on WebQueue as
 * a Log entry.
 */
using UnityEngine;
using JallaRa.Network.Utility;

public class ULog
{
    public static void Log(string message )
    {
        Debug.Log(message);
    }

    public static void LogWarning(string message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }

    public static void WebLog(string message)
    {
        CSingleton<WebQueue>.Singleton.Add(message, WebQueue.SendType.Log);
    }
}
