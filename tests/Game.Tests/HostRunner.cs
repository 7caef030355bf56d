using System.Diagnostics;

namespace Game.Tests;

/// Runs the host (the game's start) in its own process on a script, as a person would.
public sealed class HostRunner
{
	public string DataPath { get; } = Directory.CreateTempSubdirectory ("naito-test-").FullName;

	public string Run (string script, int timeoutSeconds = 120)
	{
		var start = new ProcessStartInfo ("dotnet", Path.Combine (AppContext.BaseDirectory, "Host.dll")) {
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = DataPath,
		};
		start.Environment ["GAME_DATA_PATH"] = DataPath;
		start.Environment.Remove ("GAME_SERVER_URL");
		using var process = Process.Start (start);
		var output = process.StandardOutput.ReadToEndAsync ();
		var errors = process.StandardError.ReadToEndAsync ();
		process.StandardInput.Write (script);
		process.StandardInput.Close ();
		if (!process.WaitForExit (timeoutSeconds * 1000)) {
			process.Kill (true);
			throw new TimeoutException ("host did not end:\n" + output.Result);
		}
		return output.Result + errors.Result;
	}

	/// The room that the last `show` printed.
	public static string LastRoom (string output)
	{
		var rooms = output.Split ('\n').Where (l => l.StartsWith ("room: ")).ToList ();
		return rooms.Count == 0 ? null : rooms [^1].Substring (6).Trim ();
	}
}
