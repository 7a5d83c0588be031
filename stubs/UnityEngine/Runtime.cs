// Stand-in for the Unity engine (UnityEngine): time, input, immediate GUI, screen, application, log and saved preferences.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Engine.frame * deltaTime; } }
		public static float deltaTime { get { return 0.02f; } }
	}

	public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, Menu }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysdown.Contains(key); }
		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? Engine.Axis : 0; }
		public static Vector3 acceleration { get { return new Vector3(0, Engine.Tilt, 0); } }
	}

	public static class GUI
	{
		/// <summary>Draws a button; true in the frame that the host clicks its label.</summary>
		public static bool Button(Rect position, string text)
		{
			Engine.Drawn.Add(text);
			return Engine.click == text;
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class Application
	{
		public static void Quit() { Engine.QuitCalled = true; }
	}

	// Logs go to the error stream, so they stay apart from what the host prints.
	public static class Debug
	{
		public static void Log(object message) { System.Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { System.Console.Error.WriteLine("warning: " + message); }
		public static void LogError(object message) { System.Console.Error.WriteLine("error: " + message); }
	}

	/// <summary>Kept in a file of key=value lines, so a second start sees what the first saved.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, int>();
			if (File.Exists(Engine.prefspath))
				foreach (string line in File.ReadAllLines(Engine.prefspath))
				{
					int at = line.IndexOf('=');
					int value;
					if (at > 0 && int.TryParse(line.Substring(at + 1), out value)) values[line.Substring(0, at)] = value;
				}
			return values;
		}

		static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(Engine.prefspath, lines);
		}

		internal static void Reload() { values = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int value; return Values().TryGetValue(key, out value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { Values()[key] = value; Save(); }
		public static void DeleteAll() { Values().Clear(); Save(); }
	}
}
