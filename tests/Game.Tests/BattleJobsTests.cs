using System.Text.RegularExpressions;

namespace Game.Tests;

/// The two-player battle in Google Play Games' real-time room, whose stand-in opponent sends back as its own
/// whatever the player sends. 2-Player opens with the general "Castle" (7): level 3's reward.
public class BattleJobsTests : IClassFixture<BattleJobsTests.CastleSave>
{
	const string Alert = "click HUDCamera/AlertMessage/";
	const string Chat = "R_Battle2P/ChatPanel/ChatArea/";
	const string Summon = "click NaitoMenu/ScrollableArea/Content/AttackerMenuPanel/SLOT_ATTACKER_Swordman/Avatar\n";
	const string TwoPlayer = "wait 8\nclick R_TitleScreen/MultiplayerButton\nwait 5\nshow\n";

	// Plays a level of the map, 60 passes of every swap of a 7 x 7 board until it is won (in a war the Swordman is summoned after
	// each row), then goes Home to the map and through its dialogue and tutorial. Before a war the game may offer an item: it is closed.
	static string Win (int level, string afterRow = "")
	{
		return HostRunner.OpenLevel (level, 3, 6, 3, offerWait: 2) + string.Concat (Enumerable.Repeat (HostRunner.Swaps (5, afterRow: afterRow) + "wait 1\n", 12))
			+ "wait 10\nshow\n" + HostRunner.HomeToMap (12, 4, 3);
	}

	// The castle's only way in: win levels 1 and 2, put the Swordman (level 1's reward) on the cloud tile in the hero room,
	// win the war of level 3; the map then grants the castle (and opens the general room, which also sells it).
	static string EarnTheCastle ()
	{
		return HostRunner.FirstRunToTitle () + HostRunner.TitleToMap () + HostRunner.SkipTutorial () + Win (1) + Win (2) + HostRunner.Room ("HeroButton", 3)
			+ "click R_HeroCustom/CenterAnchor/ItemList/ScrollableArea/Content/Swordman/PanelButton/Equip\nwait 2\n"
			+ Alert + "SelectSlotAlert(Clone)/SlotTilePanel/SLOT_ATTACKER_TILE_Cloud/Avatar\nwait 2\n"
			+ "click HUDCamera/SlotBottom/NavigatorPanel/LevelSelectButton\nwait 4\n" + Win (3, Summon) + "quit\n";
	}

	public sealed class CastleSave
	{
		// The save is good once the war of level 3 is won.
		public const string Won = "StatusIcon: YOU WIN!\ntext HUDCamera/AlertMessage/ShowMissionAlert(Clone)/TitleImage: LEVEL 3";
		readonly HostRunner host;
		public readonly string Output;

		// The war is now and then lost, or still on when the moves end: a new player then tries again, three times at most.
		public CastleSave ()
		{
			for (int i = 0; i < 3 && (Output == null || !Output.Contains (Won)); i++)
				Output = (host = new HostRunner ()).Run (EarnTheCastle ());
		}

		// A new start on a copy of the save.
		public HostRunner Copy ()
		{
			var copy = new HostRunner ();
			foreach (string file in Directory.GetFiles (host.DataPath))
				File.Copy (file, Path.Combine (copy.DataPath, Path.GetFileName (file)));
			return copy;
		}
	}

	readonly CastleSave save;

	public BattleJobsTests (CastleSave save)
	{
		this.save = save;
	}

	// A war left by Quit right after "GO!" keeps its day clock running until a puzzle level disables the war manager. The next
	// war, left alone until it is lost (about 50 s), then counts the day from where the first one left it: night comes after
	// some 80 s, not before the castle falls. The save has two hearts: 11 s of the device clock give the third back.
	[Fact]
	public void AWarLeftByQuitStopsItsDayClockWhenAPuzzleLevelStarts ()
	{
		const string Quit = "key Escape\nwait 2\nclick NaitoMenu/ScrollableArea/Content/PauseMenuPanel/SLOT_PAUSE_QuitPause/Avatar\nwait 1\n"
			+ Alert + "ConfirmAlert(Clone)/YesButton\nwait 10\n";
		using var player = new Player (save.Copy ());
		string left = player.Do ("wait 5\nclick R_TitleScreen/StartButton\nwait 8\n" + HostRunner.OpenLevel (3, offerWait: 3) + "wait 1\n" + Quit
			+ HostRunner.OpenLevel (1, offerWait: 3) + Quit);
		Thread.Sleep (11000);
		string next = player.Do ("wait 1\n" + HostRunner.OpenLevel (3, offerWait: 3) + "wait 70\nshow");
		Assert.Contains ("StatusIcon: YOU LOSE!", next);
		Assert.DoesNotContain ("nightFx", left + next);
	}

	// The lobby from the title: a bet of 40, Ready, the countdown, the war's goal closed.
	static string Lobby (string chat = "")
	{
		return "click R_TitleScreen/MultiplayerButton\nwait 5\nshow\n" + chat + "type " + Chat + "TextInput bet 40\nclick " + Chat + "sendButton\nwait 1\n"
			+ "click R_Battle2P/PlayerPanel/Bidding/CheckboxButton\nwait 1\nshow\n"
			+ "click R_Battle2P/PlayerPanel/PlayerA/ReadyCheckbox/CheckboxButton\nwait 3\nshow\nwait 12\nshow\n" + Alert + "InfoAlert(Clone)/CloseButton\nwait 3\n";
	}

	// The map's coins, then back to the title.
	const string Map = "click R_TitleScreen/StartButton\nwait 10\nshow\nclick HUDCamera/TopRightAnchor/HomeButton\nwait 4";

	// Two-player wars until one is won and one lost (which side wins is chance), each bet 40: the winner takes both stakes.
	[Fact]
	public void TwoPlayerMeetsTheOpponentChatsBetsReadiesAndTheWarsWinnerTakesTheBet ()
	{
		Assert.Contains (CastleSave.Won, save.Output);
		const string outcome = "StatusIcon: YOU ";
		using var player = new Player (save.Copy ());
		int coins = ShopJobsTests.Count (player.Do ("wait 8\n" + Map), "Coin");
		string lobby = player.Do (Lobby ("type " + Chat + "TextInput hello there\nclick " + Chat + "sendButton\nwait 1\ntype " + Chat + "TextInput bet -5\nclick " + Chat + "sendButton\nwait 1\n"));
		var parts = lobby.Split ("room: ");
		Assert.Contains ("Play Games: room connected with Player and Opponent", parts[0]);
		Assert.StartsWith ("R_Battle2P", parts[1]);
		Assert.Contains ("Naito^cffff: Player enter..\n^cf00fNaito^cffff: You enter..", parts[1]);
		Assert.Contains ("PlayerB/PlayerNameB: Player\n", parts[1]);
		Assert.Contains ("PlayerB/StatusText: Not Ready\n", parts[1]);
		// The line goes out and the opponent sends it back, as the bet (the newest line on top).
		Assert.Contains ("^c0f0fPlayer^cffff: hello there\n^c0f0fPlayer^cffff: hello there\n^cf00fNaito", parts[2]);
		// A negative bet is no bet: it stays plain chat, and the bet of 40 still goes.
		Assert.Contains ("^c0f0fPlayer^cffff: bet -5\n", parts[2]);
		Assert.DoesNotContain ("bet coin to : -5", lobby);
		Assert.Contains ("Bidding/Description: Bets: 40\n", parts[2]);
		Assert.Contains ("PlayerB/StatusText: Ready!\n", parts[3]);
		Assert.Contains ("Naito^cffff: 3\n^cf00fNaito^cffff: 4\n^cf00fNaito^cffff: 5\n", parts[3]);
		// The war scene (it has no room): its goal, and both castles whole.
		Assert.Contains ("InfoAlert(Clone)/TextMessage: Destroy the other castle", parts[3]);
		Assert.Contains ("War - EnemyHealthCastle/textMesh: 1000/1000\ntext War - PlayerHealthCastle/textMesh: 1000/1000", parts[3]);
		var results = new HashSet<string> ();
		for (int war = 0; war < 10 && results.Count < 2; war++) {
			if (war > 0)
				lobby = player.Do (Lobby ());
			// Each Swordman the player summons, the opponent summons too, on the other side.
			string end = "", fight = "";
			for (int pass = 0; pass < 150 && !end.Contains (outcome); pass++)
				fight += end = player.Do (HostRunner.Swaps (1, afterRow: Summon) + "show");
			Assert.Contains ("WarGame/Foreground/HeroSpawner/Swordman_", fight);
			Assert.Contains ("WarGame/Foreground/EnemySpawner/Swordman_", fight);
			// Only the loser's castle falls.
			Assert.Single (Regex.Matches (end, "HealthCastle/textMesh: 0/1000\n"));
			Assert.Equal (2, Regex.Matches (end, "HealthCastle/textMesh: ").Count);
			bool won = end.Contains (outcome + "WIN!");
			results.Add (won ? "won" : "lost");
			// Home, the opponent's invitations declined, out of the lobby to the map.
			string next = player.Do ("wait 2\n" + Alert + "ShowMissionAlert(Clone)/PanelButton/CancelButton\nwait 10\n" + Alert + "ConfirmAlert(Clone)/NoButton\nwait 3\n"
				+ "click R_Battle2P/AbortButton\nwait 3\n" + Alert + "ConfirmAlert(Clone)/NoButton\nwait 2\n" + Map);
			Assert.Equal (coins + (won ? 40 : -40), coins = ShopJobsTests.Count (next, "Coin"));
			Assert.DoesNotContain ("Exception", lobby + fight + next);
		}
		Assert.Equal (2, results.Count);
	}

	[Fact]
	public void LeavingTheLobbyBringsTheOpponentsInvitationNoDeclinesItAndYesJoins ()
	{
		const string Leave = "click R_Battle2P/AbortButton\nwait 3\nshow\n";
		// Last, a new opponent is asked for: until the next one is in (1.5 s), Ready is hidden.
		const string Request = "click R_Battle2P/PlayerPanel/PlayerB/RequestNewOpponentButton\nwait 0.5\nclick R_Battle2P/PlayerPanel/PlayerA/ReadyCheckbox/CheckboxButton\n"
			+ "wait 0.5\nshow\nwait 2\nshow\n";
		string output = save.Copy ().Run (TwoPlayer + Leave + Alert + "ConfirmAlert(Clone)/NoButton\nwait 2\nshow\n"
			+ TwoPlayer + Leave + Alert + "ConfirmAlert(Clone)/YesButton\nwait 4\nshow\n" + Request + "quit\n");
		var parts = output.Split ("room: ");
		Assert.StartsWith ("R_TitleScreen", parts[2]);
		Assert.Contains ("ConfirmAlert(Clone)/TextMessage: You are challenged by Opponent, Accept?", parts[2]);
		Assert.Contains ("Play Games: invitation i_1 declined", parts[2]);
		Assert.DoesNotContain ("alert:", parts[3]);
		Assert.StartsWith ("R_Battle2P", parts[4]);
		Assert.Contains ("You are challenged by Opponent, Accept?", parts[5]);
		Assert.StartsWith ("R_Battle2P", parts[6]);
		Assert.DoesNotContain ("alert:", parts[6]);
		Assert.Contains ("Naito^cffff: Player enter..\n^cf00fNaito^cffff: Player enter..\n^cf00fNaito^cffff: Player Leave..", parts[6]);
		Assert.Contains ("error: hidden object R_Battle2P/PlayerPanel/PlayerA/ReadyCheckbox/CheckboxButton", parts[6]);
		Assert.Contains ("PlayerB/PlayerNameB: [No Player]\n", parts[7]);
		Assert.Contains ("PlayerB/PlayerNameB: Player\n", parts[8]);
		Assert.DoesNotContain ("Exception", output);
	}
}
