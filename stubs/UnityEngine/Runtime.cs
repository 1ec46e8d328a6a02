// Stand-in for Unity's runtime services (UnityEngine): Time, Debug, Application, Screen, LayerMask and the yield instructions.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float maximumDeltaTime { get; set; } = 1 / 3f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public enum LogType { Error, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message, Object context = null) => Write(LogType.Log, message);
		public static void LogWarning(object message, Object context = null) => Write(LogType.Warning, message);
		public static void LogError(object message, Object context = null) => Write(LogType.Error, message);
		public static void LogException(Exception exception) => Write(LogType.Exception, exception);

		static void Write(LogType type, object message)
		{
			Console.WriteLine("[" + type + "] " + message);
			Application.RaiseLog(message?.ToString(), type);
		}
	}

	public enum ThreadPriority { Low = 0, Normal = 2 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// The stack trace is always empty here, unlike Unity, which passes the logged message's
		/// stack trace.
		/// </summary>
		internal static void RaiseLog(string message, LogType type) => logMessageReceived?.Invoke(message, string.Empty, type);

		/// <summary>
		/// Fixed at true, where Unity reports false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying => true;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
		public static string persistentDataPath { get; internal set; } = ".";
	}

	/// <summary>The device's screen; the host sets its figures through Engine.SetScreen.</summary>
	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static float dpi { get; internal set; } = 320;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
		public static int NameToLayer(string layerName) => Array.IndexOf(Engine.LayerNames, layerName);
	}

	public sealed class WaitForSeconds
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }
}
