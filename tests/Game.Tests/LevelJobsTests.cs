/*
 * Each test plays the host from the outside, through HostRunner scripts or a Player that reads
 * each output before the next move. Most tests first run a new game to the map and quit, so the
 * data path holds a save that a second Run starts from. Outputs are split on a marker such as
 * "room: " or the board's status prefix, so each piece holds what one `show` printed, in script
 * order. Text reads the newest value printed for a path, and Swaps reads a printed board to pick
 * swaps that match.
 */
using System.Text.RegularExpressions;

namespace Game.Tests;

/// Jobs 4, 5, 6, 8 and 25: the level map, choosing a level, playing a puzzle level, pausing it and Luna's jokes.
public class LevelJobsTests
{
	const string Mission = "HUDCamera/AlertMessage/ShowMissionAlert(Clone)/";
	/// <summary>
	/// A start from an existing save: no story to tap through, so the title comes within the first
	/// wait.
	/// </summary>
	const string Start = "wait 5\nclick R_TitleScreen/StartButton\nwait 5\n";
	const string Yes = "click HUDCamera/AlertMessage/ConfirmAlert(Clone)/YesButton\nwait 5\n";
	// From the map into level 1, past the briefing and the goal intro: the board is live (60 s to play).
	static readonly string PlayLevel1 = HostRunner.OpenLevel (1, 2, 5, 3);

	// A new game up to the map: the story, the title, Start, level 1's dialogue; the tutorial is shown and skipped.
	static string FirstRunToMap () => HostRunner.FirstRunToTitle () + "wait 5\n" + HostRunner.TitleToMap (5, 3, 1) + "show\n" + HostRunner.SkipTutorial (2);

	/// <summary>
	/// Takes the last matching line, so a later `show` wins; Substring skips "text " (5), the path
	/// and ": " (2). For example, "text A: 5" with path "A" skips 1 + 7 = 8 characters and gives
	/// "5". Last throws when no line matches.
	/// </summary>
	static string Text (string output, string path)
	{
		return output.Split ('\n').Last (l => l.StartsWith ("text " + path + ": ")).Substring (path.Length + 7);
	}

	[Fact]
	public void StartOpensTheMapWithLevelOneItsDialogueAndTheTutorialAndSavesIt ()
	{
		var host = new HostRunner ();
		string first = host.Run (FirstRunToMap () + "quit\n");
		Assert.Contains ("room: R_LevelStage", first);
		Assert.Contains ("Say: Welcome, hero!", first);
		Assert.Contains ("Say: Line up three tiles", first);
		Assert.Contains ("Caption: Tutorial - Heart Status", first);
		Assert.Contains ("text LevelSelectPanel/LevelPlanet/Level1: 1", first);
		Assert.DoesNotContain ("LevelPlanet/Level2", first);

		// The second start loads the save: no "Say:" line means the map's dialogue is not played
		// again.
		string second = host.Run (Start + "show\nquit\n");
		Assert.DoesNotContain ("Say:", second);
		Assert.Contains ("text LevelSelectPanel/LevelPlanet/Level1: 1", second);
	}

	[Fact]
	public void ChoosingLevelOneShowsItsBriefingThenSpendsAHeartAndLoadsThePuzzle ()
	{
		var host = new HostRunner ();
		host.Run (FirstRunToMap () + "quit\n");
		string output = host.Run (Start + "click LevelSelectPanel/LevelPlanet/Level1/Panel\nwait 2\nshow\nclick " + Mission + "PanelButton/OkButton\nwait 1\nshow\nwait 4\nshow\nquit\n");
		// steps[0] is the map and the briefing before the loading screen; steps[1] is the puzzle
		// after it.
		string[] steps = output.Split ("room: R_LoadingScreen");
		Assert.Contains ("alert: ShowMissionAlert(Clone)", steps[0]);
		Assert.Contains (Mission + "TitleImage: LEVEL 1", steps[0]);
		Assert.Contains (Mission + "GoalPanel/MainGoal/TextMessage: Match 10 cloud tiles", steps[0]);
		Assert.Contains ("HeartQty: 5", steps[0]);
		Assert.Contains ("Message: Swap two tiles side by side", steps[1]);
		// Cut at the goal's alert, so the heart count read is the one from after the level began.
		string puzzle = steps[1].Substring (steps[1].IndexOf ("alert: InfoAlert(Clone)"));
		Assert.Contains ("text GameManagerPanel/PiecesManager: Score 0  Time 60  Goal 10", puzzle);
		Assert.Contains ("text HUDCamera/AlertMessage/InfoAlert(Clone)/TextMessage: Match 10 cloud tiles", puzzle);
		host.AssertHearts (4, puzzle);
	}

	[Fact]
	public void SwapsThatMatchTheCloudsWinLevelOneAndHomeGrantsItsRewardsAndOpensLevelTwo ()
	{
		var host = new HostRunner ();
		host.Run (FirstRunToMap () + "quit\n");
		string end, map;
		// A Player is used so each move is chosen from the board shown just before it.
		using (var player = new Player (host)) {
			player.Do (Start + PlayLevel1);
			end = player.Do ("show");
			// Until the level ends (its 60 s clock ends it within 120 such moves). When no move seen is taken (the board
			// still settling, or only a wild piece's moves, which the look misses), every swap is tried.
			for (int moves = 0; moves < 150 && !end.Contains ("StatusIcon: YOU "); moves++) {
				// All stops at the first swap that is not refused, so only the swaps up to that
				// one are sent. It is also true when the list is empty, and then every swap of the
				// board is tried once.
				if (Swaps (end, 0).All (swap => player.Do ("swap " + swap).Contains ("swap refused")))
					player.Do (HostRunner.Swaps (1));
				end = player.Do ("wait 0.5\nshow");
			}
			map = player.Do ("click " + Mission + "PanelButton/CancelButton\nwait 10\nshow");
		}
		Assert.Contains (Mission + "StatusIcon: YOU WIN!", end);
		Assert.Contains ("Goal 0", end);
		// The result screen still shows 0 coins: level 1's coins are granted only after Home
		// reaches the map.
		Assert.Equal ("0", Text (end, "HUDCamera/SlotTop/StatusPanel/Coin/CoinQty"));
		string score = Text (end, Mission + "Yourscore/LastScore");

		// Home: the map grants level 1's coins, shows its stars and opens level 2 with its dialogue.
		Assert.Contains ("room: R_LevelStage", map);
		Assert.Contains ("say: So you beat my grunts.", map);
		Assert.Contains ("text LevelSelectPanel/LevelPlanet/Level2: 2", map);
		string coins = Text (map, "HUDCamera/SlotTop/StatusPanel/Coin/CoinQty"), stars = Text (map, "HUDCamera/SlotTop/StatusPanel/Star/StarQty");
		Assert.True (int.Parse (coins) > 0);

		// A later start: the same map, nothing granted twice, and level 1's best score kept.
		string later = host.Run (Start + "show\nclick LevelSelectPanel/LevelPlanet/Level1/Panel\nwait 2\nshow\nquit\n");
		Assert.DoesNotContain ("Say:", later);
		Assert.Contains ("text LevelSelectPanel/LevelPlanet/Level2: 2", later);
		Assert.Equal (coins, Text (later, "HUDCamera/SlotTop/StatusPanel/Coin/CoinQty"));
		Assert.Equal (stars, Text (later, "HUDCamera/SlotTop/StatusPanel/Star/StarQty"));
		Assert.Equal (score, Text (later, Mission + "LeaderBoard/FrameAvatarIcon/HighScoreValue"));
	}

	[Fact]
	public void WhenTheTimeRunsOutLevelOneIsLostRetryCostsAHeartAndHomeOpensNothing ()
	{
		var host = new HostRunner ();
		host.Run (FirstRunToMap () + "quit\n");
		string output = host.Run (Start + PlayLevel1 + "wait 58\nshow\nclick " + Mission + "PanelButton/OkButton\nwait 5\nshow\n"
			+ "click HUDCamera/AlertMessage/InfoAlert(Clone)/CloseButton\nwait 61\nclick " + Mission + "PanelButton/CancelButton\nwait 10\nshow\nquit\n");
		// shows[1] is the loss at the end of the clock; shows[2] follows Retry's OK, with the
		// clock back at 60 and one more heart spent.
		string[] shows = output.Split ("text GameManagerPanel/PiecesManager: ");
		Assert.Contains (Mission + "StatusIcon: YOU LOSE!", shows[1]);
		Assert.Contains (Mission + "PanelButton/OkButton/TextMessage: Retry", shows[1]);
		host.AssertHearts (4, shows[1]);
		Assert.StartsWith ("Score 0  Time 60  Goal 10", shows[2]);
		host.AssertHearts (3, shows[2]);
		// Only the map after Home is checked, so earlier parts of the output cannot satisfy the
		// assertions.
		string map = output.Split ("room: R_LevelStage").Last ();
		Assert.Contains ("text LevelSelectPanel/LevelPlanet/Level1: 1", map);
		Assert.DoesNotContain ("Level2", map);
		Assert.DoesNotContain ("Say:", map);
		Assert.Contains ("CoinQty: 0", map);
	}

	[Fact]
	public void PauseStopsTheClockResumesAndRetryOrQuitAskFirst ()
	{
		const string Slot = "click NaitoMenu/ScrollableArea/Content/PauseMenuPanel/SLOT_PAUSE_";
		var host = new HostRunner ();
		host.Run (FirstRunToMap () + "quit\n");
		// Pause while the board still slides in after "GO!", Help (the goals, only Close), then resume.
		string output = host.Run (Start + HostRunner.OpenLevel (1, 2, 5, 0) + "wait 0.3\nclick PauseButton/Button\nwait 2\n" + Slot + "HelpPause/Avatar\nwait 2\nshow\n"
			+ "click " + Mission + "PanelButton/CancelButton\nwait 2\nclick PauseButton/Button\nwait 3\nclick PauseButton/Button\nwait 2\nshow\nclick PauseButton/Button\nwait 2\nshow\n"
			+ "key Escape\nwait 2\n" + Slot + "RetryPause/Avatar\nwait 1\nshow\n" + Yes + "show\nclick HUDCamera/AlertMessage/InfoAlert(Clone)/CloseButton\nwait 3\n"
			+ "key Escape\nwait 2\n" + Slot + "QuitPause/Avatar\nwait 1\nshow\n" + Yes + "show\nquit\n");
		// The pieces are in order: 1 is Help while paused, 2 and 3 follow the two resumes, 4 is
		// Retry's confirm, 5 is after Yes, and 6 is Quit's confirm.
		string[] shows = output.Split ("text GameManagerPanel/PiecesManager: ");
		Assert.StartsWith ("Score 0  Time 60", shows[1]);
		Assert.Contains (Mission + "PanelButton/CancelButton/TextMessage: Close", shows[1]);
		Assert.DoesNotContain ("YOU LOSE", shows[1]);
		Assert.DoesNotContain ("AdMob: interstitial", output);
		// Only the 3 s between resume and the next pause count (60 to 57), then the next 2 s (57
		// to 55).
		Assert.StartsWith ("Score 0  Time 57", shows[2]);
		Assert.StartsWith ("Score 0  Time 55", shows[3]);
		Assert.Contains ("ConfirmAlert(Clone)/TextMessage: You will lose one of your life", shows[4]);
		Assert.StartsWith ("Score 0  Time 60", shows[5]);
		host.AssertHearts (3, shows[5]);
		Assert.Contains ("ConfirmAlert(Clone)/TextImage: DO YOU WANT TO QUIT?", shows[6]);
		string map = output.Split ("room: R_LevelStage").Last ();
		Assert.Contains ("text LevelSelectPanel/LevelPlanet/Level1: 1", map);
		host.AssertHearts (3, map);
	}

	[Fact]
	public void ABombTileFromTheItemMenuTurnsTheTouchedCellIntoABombAndIsUsedUp ()
	{
		const string Slot = "NaitoMenu/ScrollableArea/Content/ItemMenuPanel/SLOT_ITEM_MATCH_BOMB/";
		var host = new HostRunner ();
		// Level 2 rewards bomb tiles; they go on the item bar, then level 1 (it may first offer an item: closed).
		string output = host.Run (HostRunner.NewGame () + HostRunner.WinLevel (1) + HostRunner.WinLevel (2) + HostRunner.Room ("ItemButton")
			+ "click R_ItemCustom/CenterAnchor/ItemList/ScrollableArea/Content/MATCH_BOMB/PanelButton/Equip\nwait 1\n"
			+ "click HUDCamera/AlertMessage/SelectSlotAlert(Clone)/SlotItemPanel/None/Avatar\nwait 1\n" + HostRunner.Room ("LevelSelectButton")
			+ HostRunner.OpenLevel (1, 2, 5, 3, offerWait: 2) + "show\nclick " + Slot + "Avatar\nwait 1\n"
			+ "touch 568 288\nwait 1\nclick HUDCamera/SlotBottom/ConfirmMenuItem/AgreeButton\nwait 1\nshow\nquit\n");
		string[] shows = output.Split ("text GameManagerPanel/PiecesManager: ");
		// The touched cell (3, 3) keeps its colour and becomes a bomb; the bar holds one bomb less.
		string before = Regex.Match (shows[1], @"^3 \|(.*)$", RegexOptions.Multiline).Groups[1].Value.Substring (13, 2);
		// Cells are 4 characters wide and the colour is at x * 4 + 1, so offset 13 is column 3's
		// colour and the next character is its mark: '.' for a plain tile.
		Assert.Equal ('.', before[1]);
		Assert.Equal (before[0] + "b", Regex.Match (shows[2], @"^3 \|(.*)$", RegexOptions.Multiline).Groups[1].Value.Substring (13, 2));
		// The slot's avatar text holds the bomb count on the item bar.
		int count = int.Parse (Text (shows[1], Slot + "SlotTilePanel/SlotTileAvatar"));
		Assert.Equal (count - 1, int.Parse (Text (shows[2], Slot + "SlotTilePanel/SlotTileAvatar")));
	}

	[Fact]
	public void ClickingLunaShowsOneJokeAtMostOncePerCooldown ()
	{
		var host = new HostRunner ();
		host.Run (FirstRunToMap () + "quit\n");
		string output = host.Run (Start + PlayLevel1 + "show\nclick LunaSpiritIcon/LunaButton\nwait 0.5\nshow\nclick LunaSpiritIcon/LunaButton\nwait 0.5\nshow\nquit\n");
		string[] shows = output.Split ("text GameManagerPanel/PiecesManager: ");
		// The first piece comes before any click, so no balloon has been shown yet.
		Assert.DoesNotContain ("LunaSpiritIcon/TextBalloon", shows[1]);
		string joke = Text (shows[2], "LunaSpiritIcon/TextBalloon");
		Assert.NotEqual ("", joke.Trim ());
		// The second click falls within the cooldown, so the balloon still holds the same joke.
		Assert.Equal (joke, Text (shows[3], "LunaSpiritIcon/TextBalloon"));
	}

	// The swaps that line up three or more on the board `show` printed, those lining up the colour first.
	static IEnumerable<string> Swaps (string shown, int colour)
	{
		var rows = Regex.Matches (shown, @"^(\d+) \|(.*)$", RegexOptions.Multiline);
		// Each cell takes 4 characters of the row, so a 28-character row gives w = 7.
		int h = rows.Count, w = rows[0].Groups[2].Value.Length / 4;
		// A border of zeros one cell wide on every side stops Run at the board's edge without a
		// bounds check.
		var cell = new int[w + 2, h + 2];
		foreach (Match row in rows)
			for (int x = 0; x < w; x++)
				cell[x + 1, int.Parse (row.Groups[1].Value) + 1] = char.IsDigit (row.Groups[2].Value[x * 4 + 1]) ? row.Groups[2].Value[x * 4 + 1] - '0' + 1 : 0;
		// Counts the cells past (x, y) in one direction that have its colour.
		int Run (int x, int y, int dx, int dy)
		{
			int n = 0;
			for (int i = x + dx, j = y + dy; cell[i, j] == cell[x, y]; i += dx, j += dy)
				n++;
			return n;
		}
		bool Line (int x, int y)
		{
			// Two more of the same colour along a row or a column make a line of three. For
			// example, one neighbour on the left and one on the right give 1 + 1 = 2.
			return cell[x, y] > 0 && (Run (x, y, 1, 0) + Run (x, y, -1, 0) >= 2 || Run (x, y, 0, 1) + Run (x, y, 0, -1) >= 2);
		}
		var found = new List<(bool, string)> ();
		for (int x = 1; x <= w; x++)
			for (int y = 1; y <= h; y++)
				foreach (var (x2, y2) in new[] { (x + 1, y), (x, y + 1) }) {
					if (x2 > w || y2 > h || cell[x, y] == 0 || cell[x2, y2] == 0)
						continue;
					(cell[x, y], cell[x2, y2]) = (cell[x2, y2], cell[x, y]);
					bool a = Line (x, y), b = Line (x2, y2);
					if (a || b)
						found.Add (((a && cell[x, y] == colour + 1) || (b && cell[x2, y2] == colour + 1), $"{x - 1} {y - 1} {x2 - 1} {y2 - 1}"));
					(cell[x, y], cell[x2, y2]) = (cell[x2, y2], cell[x, y]);
				}
		// OrderBy is stable: flagged swaps come first, and each group keeps the board's scan
		// order.
		return found.OrderBy (f => !f.Item1).Select (f => f.Item2);
	}
}
