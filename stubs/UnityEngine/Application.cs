// Stand-in for Unity's Application (UnityEngine), see README.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string dataPath;

		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int loadedLevel { get { return Engine.sceneNames.IndexOf(Engine.loadedScene); } }
		public static string loadedLevelName { get { return Engine.loadedScene ?? ""; } }

		// The level loads at the end of the current frame: everything not kept by DontDestroyOnLoad goes, then the host's builder runs.
		public static void LoadLevel(string name) { Engine.pendingScene = name; }

		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < Engine.sceneNames.Count) LoadLevel(Engine.sceneNames[index]);
			else Debug.LogError("Level index " + index + " is not registered");
		}

		public static void Quit() { PlayerPrefs.Save(); EngineHost.QuitRequested = true; }

		// GAME_DATA_PATH, default <current dir>/gamedata; created when missing.
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
				p = Path.GetFullPath(p);
				if (p != dataPath) { Directory.CreateDirectory(p); dataPath = p; }
				return p;
			}
		}

		public static string streamingAssetsPath { get { return Path.Combine(persistentDataPath, "StreamingAssets"); } }
	}
}
