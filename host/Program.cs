// The start: plays Unity's part for the game's scripts (see README).
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Prepares the data folder and server address, registers the three scenes, loads the menu and
	/// runs one frame. Then reads one command per line, from the file named by the first argument
	/// or from standard input.
	/// </summary>
	public static int Main (string[] args)
	{
		// An unset or empty GAME_DATA_PATH falls back to a gamedata folder under the current
		// directory.
		if (string.IsNullOrEmpty (Environment.GetEnvironmentVariable ("GAME_DATA_PATH")))
			Environment.SetEnvironmentVariable ("GAME_DATA_PATH", Path.Combine (Directory.GetCurrentDirectory (), "gamedata"));
		string dataDir = Environment.GetEnvironmentVariable ("GAME_DATA_PATH");
		Directory.CreateDirectory (dataDir);
		// A game server is started only when GAME_SERVER_URL is not given; the URL it returns is
		// stored in the same variable.
		if (string.IsNullOrEmpty (Environment.GetEnvironmentVariable ("GAME_SERVER_URL")))
			Environment.SetEnvironmentVariable ("GAME_SERVER_URL", GameServer.Start (dataDir));

		EngineHost.RegisterScene ("MenuScreen", MenuScreen.Build);
		EngineHost.RegisterScene ("NaitoPuzzle", PuzzleScene.Build);
		EngineHost.RegisterScene ("NaitoWar", WarScene.Build);
		EngineHost.LoadScene ("MenuScreen");
		Step (1);

		TextReader input = args.Length > 0 ? new StreamReader (args[0]) : Console.In;
		string line;
		// The loop ends on quit, at end of input, or as soon as the game asks to quit.
		while (!EngineHost.QuitRequested && (line = input.ReadLine ()) != null) {
			line = line.Trim ();
			if (line.Length == 0 || line.StartsWith ("#"))
				continue;
			// A command that throws, for example through a missing argument, is reported, and the
			// next line still runs.
			try {
				if (!Run (line))
					break;
			} catch (Exception e) {
				Report (e);
			}
		}
		Console.WriteLine ("quit");
		return 0;
	}

	// One command; false ends the run.
	static bool Run (string line)
	{
		string[] p = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (p[0]) {
		case "quit":
			return false;
		case "wait":
			// The argument is seconds at 0.02 per frame, so wait 1 runs 50 frames. wait 0.01 gives
			// 0.5, which Math.Round takes to the even 0, so no frame runs.
			Step ((int)Math.Round (float.Parse (p[1], System.Globalization.CultureInfo.InvariantCulture) / 0.02f));
			return true;
		case "show":
			Show ();
			return true;
		case "click":
			// The path is everything after "click ". An item is clicked through tk2dUIItem; any
			// other object gets OnMouseDown then OnMouseUp.
			GameObject go = Find (line.Substring (6).Trim ());
			if (go != null && !Active (go)) {
				Console.WriteLine ("error: hidden object " + line.Substring (6).Trim ());
			} else if (go != null) {
				tk2dUIItem item = go.GetComponent<tk2dUIItem> ();
				if (item != null) {
					item.SimulateClick ();
				} else {
					go.SendMessage ("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
					go.SendMessage ("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
				}
			}
			// Commands that break here run one more frame below. wait, show and unknown commands
			// return without it.
			break;
		case "tap":
			Fungus.Game.Tap ();
			break;
		case "key":
			EngineHost.PressKey (Enum.Parse<KeyCode> (p[1]));
			break;
		case "type":
			GameObject box = Find (p[1]);
			if (box != null)
				box.GetComponent<tk2dUITextInput> ().Text = line.Substring (line.IndexOf (p[1]) + p[1].Length).Trim ();
			break;
		case "swap":
			GameManager gm = (GameManager)UnityEngine.Object.FindObjectOfType (typeof(GameManager));
			if (gm == null)
				Console.WriteLine ("error: no board");
			else if (!gm.SwapPieces (int.Parse (p[1]), int.Parse (p[2]), int.Parse (p[3]), int.Parse (p[4])))
				Console.WriteLine ("error: swap refused");
			break;
		case "touch":
			EngineHost.Touch (float.Parse (p[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse (p[2], System.Globalization.CultureInfo.InvariantCulture));
			break;
		default:
			Console.WriteLine ("error: unknown command " + p[0]);
			return true;
		}
		Step (1);
		return true;
	}

	static GameObject Find (string path)
	{
		GameObject go = EngineHost.FindPath (path);
		if (go == null)
			Console.WriteLine ("error: no object " + path);
		return go;
	}

	// Runs frames; stops early when the game quits.
	static void Step (int frames)
	{
		// An exception in one frame is reported, and the remaining frames still run.
		for (int i = 0; i < frames && !EngineHost.QuitRequested; i++) {
			try {
				EngineHost.Frame ();
			} catch (Exception e) {
				Report (e);
			}
		}
	}

	static void Report (Exception e)
	{
		// Errors raised inside reflection-invoked handlers arrive wrapped, so the inner exception
		// is reported instead. Only the first three stack lines are printed.
		if (e is System.Reflection.TargetInvocationException && e.InnerException != null)
			e = e.InnerException;
		Console.WriteLine (e.GetType ().Name + ": " + e.Message);
		foreach (string s in (e.StackTrace ?? "").Split ('\n').Take (3))
			Console.WriteLine (s.TrimEnd ());
	}

	// Active in the hierarchy and not inside an alert that is hidden (hidden alerts stay active, parked off screen).
	static bool Active (GameObject go)
	{
		// Checking activeSelf on the object and each ancestor gives the same result as
		// activeInHierarchy. The same walk also catches hidden alerts.
		for (Transform t = go.transform; t != null; t = t.parent) {
			AbstractAlertMessage alert = t.GetComponent<AbstractAlertMessage> ();
			if (!t.gameObject.activeSelf || (alert != null && !alert.IsShow))
				return false;
		}
		return true;
	}

	static void Show ()
	{
		Fungus.Game game = Fungus.Game.GetInstance ();
		if (game != null && game.activeRoom != null)
			Console.WriteLine ("room: " + game.activeRoom.name);
		if (Fungus.Game.SayText != null)
			Console.WriteLine ("say: " + Fungus.Game.SayText);
		foreach (AbstractAlertMessage a in UnityEngine.Object.FindObjectsOfType<AbstractAlertMessage> ())
			if (Active (a.gameObject))
				Console.WriteLine ("alert: " + a.name);
		foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType<AudioSource> ().Where (a => a.clip != null))
			Console.WriteLine ("music: " + a.clip.name + (a.isPlaying ? " playing" : " paused"));
		if (EngineHost.Sounds.Count > 0)
			Console.WriteLine ("sounds: " + string.Join (" ", EngineHost.Sounds));
		// Sounds are cleared after each show, so the next show lists only sounds played since this
		// one.
		EngineHost.Sounds.Clear ();
		// Texts and non-empty sliced sprites are sorted ordinally by their printed lines, so the
		// output does not depend on the order FindObjectsOfType returns.
		foreach (string s in UnityEngine.Object.FindObjectsOfType<tk2dTextMesh> ().Where (t => Active (t.gameObject)).Select (t => "text " + EngineHost.PathOf (t.gameObject) + ": " + t.text)
			.Concat (UnityEngine.Object.FindObjectsOfType<tk2dSlicedSprite> ().Where (t => Active (t.gameObject) && t.CurrentSprite.name != "").Select (t => "sprite " + EngineHost.PathOf (t.gameObject) + ": " + t.CurrentSprite.name)).OrderBy (s => s, StringComparer.Ordinal))
			Console.WriteLine (s);
	}
}
