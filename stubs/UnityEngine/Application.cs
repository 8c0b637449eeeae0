// Stand-in for the Unity engine (UnityEngine.Application, SystemInfo, SystemLanguage): a headless player.
using System;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		English = 10,
		French = 14,
		German = 15,
		Japanese = 22,
		Korean = 23,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42,
	}

	public static class Application
	{
		// Raised by Quit(); the host reads it and stops.
		public static bool quitRequested { get; internal set; }

		// PERSISTENT_DATA_PATH when set, else <game folder>/PersistentData; made on demand.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static int targetFrameRate { get; set; } = -1;

		public static void Quit()
		{
			if (quitRequested)
				return;
			quitRequested = true;
			EngineLoop.Broadcast("OnApplicationQuit");
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Open URL: " + url);
		}
	}

	public static class SystemInfo
	{
		static string s_Id;

		// Made once, kept in persistentDataPath.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_Id == null)
				{
					string file = Path.Combine(Application.persistentDataPath, "deviceUniqueIdentifier");
					if (!File.Exists(file))
						File.WriteAllText(file, Guid.NewGuid().ToString("N"));
					s_Id = File.ReadAllText(file).Trim();
				}
				return s_Id;
			}
		}
	}
}
