// Stand-in for Unity's Screen and SystemInfo (UnityEngine), see README.
namespace UnityEngine
{
	// A fixed landscape phone screen; Camera maps it to the world (see Camera).
	public static class Screen
	{
		public static bool fullScreen { get; set; } = true;
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class SystemInfo
	{
		static string id;

		// A per-install id kept beside the player prefs, so it stays the same between runs on one data folder.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id != null) return id;
				string file = System.IO.Path.Combine(Application.persistentDataPath, "deviceid.txt");
				if (System.IO.File.Exists(file)) id = System.IO.File.ReadAllText(file).Trim();
				if (string.IsNullOrEmpty(id))
				{
					id = System.Guid.NewGuid().ToString("N");
					System.IO.File.WriteAllText(file, id);
				}
				return id;
			}
		}
	}
}
