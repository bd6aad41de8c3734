// Stand-in for the Unity engine (UnityEngine): log, time, application and remote settings.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Time
	{
		/// <summary>
		/// The length of a frame the host runs, 1/60 s unless it sets another.
		/// </summary>
		public static float frameTime = 1.0f / 60.0f;
		public static float deltaTime = 1.0f / 60.0f;
		public static float fixedDeltaTime = 1.0f / 60.0f;
	}

	public static class Application
	{
		public static bool isEditor = false;
		/// <summary>
		/// Where saved data goes; the host may point it elsewhere.
		/// </summary>
		public static string persistentDataPath = Path.Combine(Environment.CurrentDirectory, "SaveData");
	}

	/// <summary>
	/// No remote keys are served, so every value is its default.
	/// </summary>
	public static class RemoteSettings
	{
		public static int GetInt(string key, int defaultValue) { return defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return defaultValue; }
	}
}

namespace UnityEngine
{
	/// <summary>
	/// The engine's random numbers; InitState makes a run repeatable.
	/// </summary>
	public static class Random
	{
		private static System.Random _random = new System.Random();

		public static void InitState(int seed)
		{
			_random = new System.Random(seed);
		}

		public static float Range(float min, float max)
		{
			return min + (float)_random.NextDouble() * (max - min);
		}

		/// <summary>
		/// From min up to, not including, max.
		/// </summary>
		public static int Range(int min, int max)
		{
			return _random.Next(min, max);
		}
	}
}
