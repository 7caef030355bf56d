namespace Game.Tests;

/// Job 9: the two-player battle in Google Play Games' real-time room, whose stand-in opponent sends back as its own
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

	[Fact]
	public void TwoPlayerMeetsTheOpponentChatsBetsReadiesAndCountsDownToTheWar ()
	{
		Assert.Contains (CastleSave.Won, save.Output);
		string output = save.Copy ().Run (TwoPlayer + "type " + Chat + "TextInput hello there\nclick " + Chat + "sendButton\nwait 1\n"
			+ "click R_Battle2P/PlayerPanel/Bidding/CheckboxButton\nwait 1\nshow\n"
			+ "click R_Battle2P/PlayerPanel/PlayerA/ReadyCheckbox/CheckboxButton\nwait 3\nshow\nwait 12\nshow\n"
			+ Alert + "InfoAlert(Clone)/CloseButton\nwait 3\n" + string.Concat (Enumerable.Repeat (HostRunner.Swaps (1, afterRow: Summon) + "show\n", 6)) + "quit\n");
		var parts = output.Split ("room: ");
		Assert.Contains ("Play Games: room connected with Player and Opponent", parts[0]);
		Assert.StartsWith ("R_Battle2P", parts[1]);
		Assert.Contains ("Naito^cffff: Player enter..\n^cf00fNaito^cffff: You enter..", parts[1]);
		Assert.Contains ("PlayerB/PlayerNameB: Player\n", parts[1]);
		Assert.Contains ("PlayerB/StatusText: Not Ready\n", parts[1]);
		// The line goes out and the opponent sends it back; the bet is the smaller of both players' coins.
		Assert.Contains ("TextArea: ^c0f0fPlayer^cffff: hello there\n^c0f0fPlayer^cffff: hello there\n", parts[2]);
		Assert.Matches ("Bidding/Description: Bets: [1-9][0-9]*\n", parts[2]);
		Assert.Contains ("PlayerB/StatusText: Ready!\n", parts[3]);
		Assert.Contains ("Naito^cffff: 3\n^cf00fNaito^cffff: 4\n^cf00fNaito^cffff: 5\n", parts[3]);
		// The war of two castles; each Swordman the player summons, the opponent summons too, on the other side.
		string war = parts[^1];
		Assert.Contains ("InfoAlert(Clone)/TextMessage: Destroy the other castle", war);
		Assert.Contains ("War - EnemyHealthCastle/textMesh: 1000/1000", war);
		Assert.Contains ("WarGame/Foreground/HeroSpawner/Swordman_", war);
		Assert.Contains ("WarGame/Foreground/EnemySpawner/Swordman_", war);
		Assert.DoesNotContain ("Exception", output);
	}

	[Fact]
	public void LeavingTheLobbyBringsTheOpponentsInvitationNoDeclinesItAndYesJoins ()
	{
		const string Leave = "click R_Battle2P/AbortButton\nwait 3\nshow\n";
		string output = save.Copy ().Run (TwoPlayer + Leave + Alert + "ConfirmAlert(Clone)/NoButton\nwait 2\nshow\n"
			+ TwoPlayer + Leave + Alert + "ConfirmAlert(Clone)/YesButton\nwait 4\nshow\nquit\n");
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
		Assert.DoesNotContain ("Exception", output);
	}
}
