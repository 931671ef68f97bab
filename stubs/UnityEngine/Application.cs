// Stand-in for Unity's Application, PlayerPrefs, Debug and Time. PlayerPrefs live in one file
// under Application.persistentDataPath, so a second start reads what the first saved; Debug and
// the reports of every stand-in go to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }

		public static string streamingAssetsPath {
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		static NetworkReachability? reachability;

		/// <summary>
		/// This machine's network, read each time, unless a test has set it (Engine.NewGame
		/// clears what was set).
		/// </summary>
		public static NetworkReachability internetReachability {
			get {
				if (reachability.HasValue) {
					return reachability.Value;
				}
				return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			}
			set { reachability = value; }
		}

		internal static void ClearReachability()
		{
			reachability = null;
		}

		public static void LoadLevelAdditive(int index)
		{
			Engine.LoadLevel(index);
		}

		public static void UnloadLevel(int index)
		{
			Engine.UnloadLevel(index);
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("[Application] OpenURL " + url);
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			values.Clear();
			if (File.Exists(FilePath)) {
				foreach (string line in File.ReadAllLines(FilePath)) {
					string[] pair = line.Split('=');
					values[pair[0]] = int.Parse(pair[1]);
				}
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values) {
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}
}
