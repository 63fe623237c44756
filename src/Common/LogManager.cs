/*
 * Logging calls shaped like Unity's Debug.Log, LogError and LogWarning, each with context and
 * format overloads, plus a text writer that takes a folder name. Every method body is empty, so
 * calls print and write nothing, though callers still build their arguments.
 */
using System;
using System.Text;
using UnityEngine;

namespace Common
{
	public static class LogManager
	{
		private static string _folderName = "";
		static StringBuilder builder = null;
		private static string _path;
		public static void DebugLog(object message)
		{
		}
		public static void DebugLog(object message, UnityEngine.Object context)
		{
		}
		public static void DebugLogFormat(string format, params object[] args)
		{
		}
		public static void DebugLogFormat(UnityEngine.Object context, string format, params object[] args)
		{
		}

		public static void DebugError(object message)
		{
		}
		public static void DebugError(object message, UnityEngine.Object context)
		{
		}
		public static void DebugErrorFormat(string format, params object[] args)
		{
		}
		public static void DebugErrorFormat(UnityEngine.Object context, string format, params object[] args)
		{
		}


		public static void DebugWarning(object message)
		{
		}
		public static void DebugWarning(object message, UnityEngine.Object context)
		{
		}
		public static void DebugWarningFormat(string format, params object[] args)
		{
		}
		public static void DebugWarningFormat(UnityEngine.Object context, string format, params object[] args)
		{
		}
		/// <summary>
		/// Takes a folder name and text but, like the other methods, has no effect.
		/// </summary>
		public static void DebugWriteText(string folderName, string context)
		{
		}
	}
}
