using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace Game.Tests;

/// Runs the host (the game's start) in its own process on a script, as a person would.
public sealed class HostRunner
{
	public string DataPath { get; } = Directory.CreateTempSubdirectory ("naito-test-").FullName;

	/// The settings (environment variables) the host runs with, beside the data path.
	public Dictionary<string, string> Settings { get; } = new ();

	/// How long the last Run took on the wall clock.
	public TimeSpan LastRun { get; private set; }

	public string Run (string script, int timeoutSeconds = 120)
	{
		var clock = Stopwatch.StartNew ();
		var start = new ProcessStartInfo ("dotnet", Path.Combine (AppContext.BaseDirectory, "Host.dll")) {
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = DataPath,
		};
		start.Environment ["GAME_DATA_PATH"] = DataPath;
		start.Environment.Remove ("GAME_SERVER_URL");
		foreach (var setting in Settings)
			start.Environment [setting.Key] = setting.Value;
		using var process = Process.Start (start);
		var output = process.StandardOutput.ReadToEndAsync ();
		var errors = process.StandardError.ReadToEndAsync ();
		process.StandardInput.Write (script);
		process.StandardInput.Close ();
		if (!process.WaitForExit (timeoutSeconds * 1000)) {
			process.Kill (true);
			throw new TimeoutException ("host did not end:\n" + output.Result);
		}
		LastRun = clock.Elapsed;
		return output.Result + errors.Result;
	}

	/// The HUD's heart count in the text's last show, asserted to be `expected` or more only as far as the wall clock
	/// allows: the game gives a heart back every 10 s of the device's clock (up to 5), and a loaded machine may take
	/// that long for the last run.
	public int AssertHearts (int expected, string shown)
	{
		int hearts = int.Parse (Regex.Matches (shown, "/HeartQty: ([0-9]+)\n")[^1].Groups[1].Value);
		Assert.InRange (hearts, expected, Math.Max (expected, Math.Min (5, expected + (int)LastRun.TotalSeconds / 10)));
		return hearts;
	}

	/// The room that the last `show` printed.
	public static string LastRoom (string output)
	{
		var rooms = output.Split ('\n').Where (l => l.StartsWith ("room: ")).ToList ();
		return rooms.Count == 0 ? null : rooms [^1].Substring (6).Trim ();
	}

	// Script builders shared by the tests; their numbers are the seconds a step waits.

	const string Alert = "click HUDCamera/AlertMessage/";

	static string Repeat (string commands, int times) => string.Concat (Enumerable.Repeat (commands, times));

	// A first start up to the title: the loading screen (onLoading runs there), the story tapped through, its Skip; slow waits longer.
	public static string FirstRunToTitle (bool slow = false, string onLoading = "")
	{
		var (load, tap, story, title) = slow ? (8, 3, 5, 3) : (5, 2, 6, 4);
		return $"wait {load}\n{onLoading}" + Repeat ($"tap\nwait {tap}\n", 11) + $"wait {story}\nclick R_Story/SkipButton\nwait {title}\n";
	}

	// The title's Start, then the map's dialogue tapped through; the map's tutorial is then up.
	public static string TitleToMap (int wait = 10, int taps = 4, int tapWait = 2)
	{
		return $"click R_TitleScreen/StartButton\nwait {wait}\n" + Repeat ($"tap\nwait {tapWait}\n", taps);
	}

	// Skips the tutorial window's pages.
	public static string SkipTutorial (int wait = 3) => $"click HUDCamera/TutorialWindow/SkipButton\nwait {wait}\n";

	// A new game at the slower pace, on the map with its tutorial skipped.
	public static string NewGame () => FirstRunToTitle (slow: true) + TitleToMap (8, 3) + SkipTutorial (2);

	// A room from the HUD's navigator, its first tutorial skipped (skipWait 0: its tutorial was seen before, none comes).
	public static string Room (string button, int skipWait = 2)
	{
		return "click HUDCamera/SlotBottom/NavigatorPanel/" + button + "\nwait 3\n" + (skipWait > 0 ? SkipTutorial (skipWait) : "");
	}

	// Redeems a code of the game server's vouchers in the settings and takes each of its rewards.
	public static string Voucher (string code, int rewards = 1)
	{
		return "click HUDCamera/SlotBottom/SettingButton\nwait 1\n" + Alert + "SettingAlert(Clone)/RestorePurchaseButton\nwait 1\n"
			+ "type HUDCamera/AlertMessage/VoucherAlert(Clone)/TextInput " + code + "\n" + Alert + "VoucherAlert(Clone)/SubmitButton\nwait 3\n"
			+ Repeat (Alert + "RewardAlert(Clone)/OkButton\nwait 2\n", rewards) + Alert + "SettingAlert(Clone)/CloseButton\nwait 1\n";
	}

	// From the map into a level: its panel, the item the game may offer closed (when offerWait > 0), the briefing's OK, the goal's alert closed.
	public static string OpenLevel (int level, int panelWait = 3, int okWait = 8, int infoWait = 4, int offerWait = 0)
	{
		return $"click LevelSelectPanel/LevelPlanet/Level{level}/Panel\nwait {panelWait}\n"
			+ (offerWait > 0 ? $"{Alert}BuyWarningAlert(Clone)/CloseButton\nwait {offerWait}\n" : "")
			+ $"{Alert}ShowMissionAlert(Clone)/PanelButton/OkButton\nwait {okWait}\n{Alert}InfoAlert(Clone)/CloseButton\nwait {infoWait}\n";
	}

	// Every neighbouring swap of a w x h board, row after row (afterRow after each row), pass after pass: a player trying moves.
	public static string Swaps (int passes, int w = 7, int h = 7, string afterRow = "")
	{
		var script = new StringBuilder ();
		for (int pass = 0; pass < passes; pass++)
			for (int y = 0; y < h; y++) {
				for (int x = 0; x < w; x++)
					script.Append (x < w - 1 ? $"swap {x} {y} {x + 1} {y}\n" : "").Append (y < h - 1 ? $"swap {x} {y} {x} {y + 1}\n" : "");
				script.Append (afterRow);
			}
		return script.ToString ();
	}

	// From a level's result Home to the map, past the next level's dialogue and the tutorial.
	public static string HomeToMap (int wait = 10, int taps = 3, int skipWait = 2)
	{
		return $"{Alert}ShowMissionAlert(Clone)/PanelButton/CancelButton\nwait {wait}\n" + Repeat ("tap\nwait 2\n", taps) + SkipTutorial (skipWait);
	}

	// Wins a puzzle level of the map by sweeping its board, 40 passes, then goes Home.
	public static string WinLevel (int level) => "wait 2\n" + OpenLevel (level, 2, 10, 3) + Swaps (40) + "wait 3\n" + HomeToMap ();
}

/// The host driven a command at a time, each output read before the next move is chosen, as a player looks before moving.
sealed class Player : IDisposable
{
	readonly Process process;

	public Player (HostRunner host)
	{
		var start = new ProcessStartInfo ("dotnet", Path.Combine (AppContext.BaseDirectory, "Host.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = host.DataPath,
		};
		start.Environment ["GAME_DATA_PATH"] = host.DataPath;
		start.Environment.Remove ("GAME_SERVER_URL");
		process = Process.Start (start);
	}

	// Runs the commands; a click on a missing object marks where their output ends.
	public string Do (string commands)
	{
		process.StandardInput.Write (commands + "\nclick end-of-commands\n");
		process.StandardInput.Flush ();
		var output = new StringBuilder ();
		for (string line; (line = process.StandardOutput.ReadLine ()) != "error: no object end-of-commands"; )
			output.Append (line ?? throw new InvalidOperationException ("host ended:\n" + output)).Append ('\n');
		return output.ToString ();
	}

	public void Dispose ()
	{
		process.StandardInput.Write ("quit\n");
		process.StandardInput.Close ();
		process.StandardOutput.ReadToEnd ();
		if (!process.WaitForExit (30000))
			process.Kill (true);
		process.Dispose ();
	}
}
