/*
 * Scripts the game host through clicks, typed text and waits to exercise its online features:
 * voucher codes, Play Games sign-in and leaderboard, ad banners, Everyplay buttons, the
 * announcement web view, the forced data update and Facebook missions. Each test joins shared
 * command constants and HostRunner helpers into one script, runs it, then splits the output on
 * "room: " so that each "show" starts a numbered section, with index 0 holding whatever came
 * before the first show. Several tests run the same host twice, so state saved by the first run is
 * read back by the second. The Facebook tests set player and clock variables around each run and
 * restore them afterwards, which is why their collection runs alone.
 */
using System.Text.RegularExpressions;

namespace Game.Tests;

/// The online jobs: vouchers, Facebook, Google Play, ads, Everyplay, announcements and the data update; the game server is the one the host starts.
public class OnlineJobsTests
{
	/// <summary>
	/// Shared with the Facebook tests as the prefix for any click inside an open alert.
	/// </summary>
	internal const string Alert = "click HUDCamera/AlertMessage/";
	/// <summary>
	/// Reaches the voucher alert through the settings alert's restore-purchase button; the settings
	/// alert stays underneath, which is why it comes back once the last reward is acknowledged.
	/// </summary>
	const string Voucher = "click HUDCamera/SlotBottom/SettingButton\nwait 1\n" + Alert + "SettingAlert(Clone)/RestorePurchaseButton\nwait 1\n";
	/// <summary>
	/// Shows right after submitting, so each Submit adds exactly one section to the split output.
	/// </summary>
	const string Submit = Alert + "VoucherAlert(Clone)/SubmitButton\nwait 3\nshow\n";
	/// <summary>
	/// Acknowledges one reward; a voucher granting two rewards needs two of these, as STARTERPACK
	/// does.
	/// </summary>
	const string Ok = Alert + "RewardAlert(Clone)/OkButton\nwait 2\nshow\n";
	/// <summary>
	/// The same button toggles: in the announcement test, three clicks give pause, resume, pause.
	/// </summary>
	const string Pause = "click PauseButton/Button\nwait 2\n";

	/// <summary>
	/// The code is appended unquoted and ends the command line, so it must not contain a newline.
	/// </summary>
	static string Code (string code)
	{
		return "type HUDCamera/AlertMessage/VoucherAlert(Clone)/TextInput " + code + "\n";
	}

	// Level 1 from the map: every neighbouring swap, pass after pass, until it is won; the result is then up.
	internal static string WinLevel1 (string beforeSwaps = "") => HostRunner.OpenLevel (1) + beforeSwaps + HostRunner.Swaps (15) + "wait 3\nshow\n";

	[Fact]
	public void AVoucherTheServerKnowsShowsEachRewardAndOkGrantsIt ()
	{
		var host = new HostRunner ();
		// Sections: 1 is the empty voucher alert, 2 is after the STARTERPACK submit (coins), 3
		// after the first Ok (coins granted, gems not yet), 4 after the second Ok, 5 after the
		// GALEPACK submit and 6 after its Ok.
		string first = host.Run (HostRunner.FirstRunToTitle () + Voucher + "show\n" + Code ("STARTERPACK") + Submit + Ok + Ok
			+ Voucher + Code ("GALEPACK") + Submit + Ok + "quit\n");
		var shows = first.Split ("room: ");
		Assert.Contains ("alert: VoucherAlert(Clone)", shows[1]);
		Assert.Contains ("RewardAlert(Clone)/Message: You got ^c0f0f1,000 ^cffffcoins.", shows[2]);
		Assert.Contains ("RewardAlert(Clone)/Message: You got ^c0f0f5 ^cffffgems", shows[3]);
		Assert.Contains ("CoinQty: 1,000\n", shows[3]);
		Assert.Contains ("GemsQty: 0\n", shows[3]);
		// After the last reward the settings come back.
		Assert.Contains ("alert: SettingAlert(Clone)", shows[4]);
		Assert.Contains ("GemsQty: 5\n", shows[4]);
		// An item, with no level played in this run: shown, and OK grants it (the settings come back).
		Assert.Contains ("RewardAlert(Clone)/Message: You got ^c0f0f2 gale ^cffffitem", shows[5]);
		Assert.Contains ("alert: SettingAlert(Clone)", shows[6]);

		// A fresh start on the same host must still hold the coins and gems granted above, so both
		// rewards were saved.
		string second = host.Run ("wait 5\n" + HostRunner.TitleToMap () + HostRunner.SkipTutorial () + "show\nquit\n");
		Assert.Contains ("CoinQty: 1,000\n", second);
		Assert.Contains ("GemsQty: 5\n", second);
	}

	[Fact]
	public void AnEmptyAnUnknownAndAnUsedCodeAreRefusedInTheValidationText ()
	{
		var host = new HostRunner ();
		// Sections: 1 is the empty submit, 2 the unknown code, 3 WELCOME500 accepted, 4 after its
		// Ok, 5 the same code submitted again and refused while the 500 coins from section 3 are
		// kept.
		string output = host.Run (HostRunner.FirstRunToTitle () + Voucher + Submit + Code ("NOSUCHCODE") + Submit
			+ Code ("WELCOME500") + Submit + Ok + Voucher + Code ("WELCOME500") + Submit + "quit\n");
		var shows = output.Split ("room: ");
		Assert.Contains ("VoucherAlert(Clone)/ValidationText: You must input voucher number!", shows[1]);
		Assert.DoesNotContain ("CheckConnectionAlert", shows[1]);
		Assert.Contains ("VoucherAlert(Clone)/ValidationText: Invalid voucher code", shows[2]);
		Assert.Contains ("alert: RewardAlert(Clone)", shows[3]);
		Assert.Contains ("VoucherAlert(Clone)/ValidationText: This voucher has already been used", shows[5]);
		Assert.Contains ("alert: VoucherAlert(Clone)", shows[5]);
		Assert.Contains ("CoinQty: 500\n", shows[5]);
	}

	[Fact]
	public void GooglePlaySignsInFromTheTitleAndKeepsTheLevelScoreAndTheAchievements ()
	{
		var host = new HostRunner ();
		// Order: sign in from the title avatar, redeem coins, win level 1, open its leaderboard,
		// upgrade Swordman in the hero room, return to the title and open the avatar again.
		string output = host.Run (HostRunner.FirstRunToTitle () + "click R_TitleScreen/AvatarButton\nwait 1\nclick R_TitleScreen/ConnectButton\nwait 3\nshow\n"
			+ Voucher + Code ("WELCOME500") + Submit + Ok + Alert + "SettingAlert(Clone)/CloseButton\nwait 1\n" + HostRunner.TitleToMap () + HostRunner.SkipTutorial ()
			+ WinLevel1 () + Alert + "ShowMissionAlert(Clone)/GPGLeaderboard\nwait 1\n" + HostRunner.HomeToMap (skipWait: 3) + HostRunner.Room ("HeroButton", 3)
			+ "click R_HeroCustom/CenterAnchor/ItemList/ScrollableArea/Content/Swordman/PanelButton/Buy\nwait 1\n"
			+ Alert + "UpgradeAlert(Clone)/ButtonPanel/UpgradeButton\nwait 2\nclick HUDCamera/TopRightAnchor/HomeButton\nwait 4\n"
			+ "click R_TitleScreen/AvatarButton\nwait 1\nquit\n");
		// The text before the first sign-in message must hold the refusal printed before the
		// connect button was pressed.
		Assert.Contains ("Not signing", output.Split ("Play Games: signed in as Player")[0]);
		// The connection alert closes once signed in.
		Assert.DoesNotContain ("alert:", output.Split ("room: ")[1]);
		// The win screen prints the score as bare digits, and the leaderboard line must carry the
		// same digits.
		string score = Regex.Match (output, "Yourscore/LastScore: (\\d+)").Groups[1].Value;
		Assert.Contains ("Play Games leaderboard YOUR_LEADERBOARD_ID_LEVEL_1: Player " + score + "\n", output);
		// The upgraded hero (Swordman, 1101) counts for its achievement.
		Assert.EndsWith ("Play Games achievements: YOUR_ACHIEVEMENT_ID_20 5%\nquit", output.TrimEnd ());
	}

	[Fact]
	public void TheBannersAndTheInterstitialShowAndHideOnTheAdStandIn ()
	{
		var host = new HostRunner ();
		string output = host.Run (HostRunner.FirstRunToTitle () + HostRunner.TitleToMap () + HostRunner.SkipTutorial ()
			+ WinLevel1 (Pause + "show\n" + Pause) + "quit\n");
		// Keeping only AdMob lines, in order, lets the assert check the sequence of show and hide
		// as well as their count.
		var lines = output.Split ('\n').Where (l => l.StartsWith ("AdMob: ")).ToArray ();
		Assert.Equal (new[] {
			"AdMob: banner LoadingScreenBanner shown (nothing drawn)", "AdMob: banner LoadingScreenBanner hidden",
			"AdMob: banner PlayScreenBanner shown (nothing drawn)", "AdMob: banner PlayScreenBanner hidden",
			"AdMob: interstitial FinishGameInterstitial shown (nothing drawn)" }, lines);
		Assert.Contains ("StatusIcon: YOU WIN!", output);
	}

	[Fact]
	public void TheEveryplayButtonsRunOnTheStandInWithoutHarmAcrossScenes ()
	{
		var host = new HostRunner ();
		// The same six buttons are clicked twice, once on the title and once inside level 1.
		string buttons = "";
		foreach (string b in new[] { "Everyplay", "Record", "ResumePause", "WatchReplay", "Screenshot", "Sharing" })
			buttons += "click EveryplayPanel/" + b + "Button\nwait 1\n";
		string output = host.Run (HostRunner.FirstRunToTitle () + buttons + HostRunner.TitleToMap () + HostRunner.SkipTutorial ()
			+ HostRunner.OpenLevel (1) + buttons + "show\nquit\n");
		// Across both rounds the output must hold exactly two "no recording" lines.
		Assert.Equal (2, Regex.Matches (output, "Everyplay: no recording\n").Count);
		Assert.Contains ("GameManagerPanel/PiecesManager: Score 0", output);
		Assert.DoesNotContain ("Exception", output);
		Assert.DoesNotContain ("error:", output);
	}

	[Fact]
	public void TheAnnouncementLoadsWhilePausedAndHidesWhenAnAlertOpens ()
	{
		var host = new HostRunner ();
		// Pause, resume, pause, then Escape: the announcement shows and hides twice, the second
		// hide coming from the alert Escape opens.
		string output = host.Run (HostRunner.FirstRunToTitle () + HostRunner.TitleToMap () + HostRunner.SkipTutorial ()
			+ HostRunner.OpenLevel (1) + Pause + Pause + Pause + "key Escape\nwait 2\nshow\nquit\n");
		const string page = "Announcement/Announcement.html ";
		var lines = output.Split ('\n').Where (l => l.StartsWith ("UniWebView: "))
			.Select (l => Regex.Replace (Regex.Replace (l, "^UniWebView: http://game-host\\.example/[^/]+/", ""), "\\(\\d+ characters", "(N characters")).ToArray ();
		Assert.Equal (new[] { page + "shown (N characters, nothing drawn)", page + "hidden", page + "shown (N characters, nothing drawn)", page + "hidden" }, lines);
		// Index 2 is the text after the second hide, where the confirm alert must appear.
		Assert.Contains ("alert: ConfirmAlert(Clone)", output.Split (page + "hidden")[2]);
		Assert.DoesNotContain ("Something wrong in webview loading", output);
	}

	// SyncDatabase's job: Clear Cache ("Force update data") restarts with the data update (see MenuScreen.Build). The game
	// server offers a newer level data set (GAME_SERVER_DATA) whose level 1 asks for 12 cloud tiles: the download is kept.
	[Fact]
	public void ClearCacheDownloadsTheNewerLevelDataAndLaterStartsKeepPlayingOnIt ()
	{
		var host = new HostRunner ();
		// The directory the host's game server serves data from, set through GAME_SERVER_DATA
		// below.
		string server = Directory.CreateTempSubdirectory ("naito-server-").FullName;
		// Copies the bundled level file with its version raised from 1 to 2 and one goal raised
		// from 10 to 12 cloud tiles; the asserts on 12 tell the downloaded copy from the bundled
		// one.
		File.WriteAllText (Path.Combine (server, "levels.xml"), File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "Resources", "levels.xml"))
			.Replace ("<LevelDataCollections version=\"1\">", "<LevelDataCollections version=\"2\">")
			.Replace ("value=\"10\" validate=\"0\">Match 10 cloud tiles<", "value=\"12\" validate=\"0\">Match 12 cloud tiles<"));
		host.Settings["GAME_SERVER_DATA"] = server;
		string output = host.Run (HostRunner.FirstRunToTitle () + MenuJobsTests.Settings + MenuJobsTests.General
			+ "click HUDCamera/AlertMessage/GeneralSettingAlert(Clone)/ListButton/ClearCachePanel/ButtonNext\nwait 2\n" + MenuJobsTests.Yes
			+ MenuJobsTests.InfoClose + HostRunner.TitleToMap () + "show\n" + HostRunner.SkipTutorial () + MenuJobsTests.PlayLevel1 + "quit\n");
		// Index 1 is everything after the restart prompt, covering the update and the first level
		// played on it.
		var update = output.Split ("Tap to restart and update data.")[1];
		foreach (string data in new[] { "StoryConversationCollections", "ItemPuzzleCollections", "ParseXMLCollections BUILDING",
			"ParseXMLCollections CREATURE", "ParseXMLCollections DEFENDER", "DataBuyCollections", "LevelDataCollections" })
			Assert.Contains ("Latest " + data + " is exist\n", update);
		Assert.Contains ("Say: Welcome, hero!", update);
		Assert.Contains ("InfoAlert(Clone)/TextMessage: Match 12 cloud tiles\n", update);
		Assert.Contains ("PiecesManager: Score 0  Time 60  Goal 12\n", update);
		Assert.DoesNotContain ("Exception", output);

		// A later start prints no "Latest" lines yet still asks for 12 tiles, so the downloaded
		// data was kept rather than fetched again or replaced by the bundled copy.
		string later = host.Run ("wait 8\n" + HostRunner.TitleToMap () + MenuJobsTests.PlayLevel1 + "quit\n");
		Assert.DoesNotContain ("Latest ", later);
		Assert.Contains ("InfoAlert(Clone)/TextMessage: Match 12 cloud tiles\n", later);
		Assert.Contains ("PiecesManager: Score 0  Time 60  Goal 12\n", later);
	}
}

/// Facebook: each start signs in the player its settings name (GAME_PLAYER_NAME, GAME_PLAYER_ID, GAME_FRIENDS),
/// and a day later is the device clock moving on (TZ, as in MenuJobsClockTests); these are set for the host process, so the
/// tests of this collection run alone.
[CollectionDefinition ("Players", DisableParallelization = true)]
public class PlayersCollection
{
}

[Collection ("Players")]
public class OnlineJobsFacebookTests
{
	/// <summary>
	/// Path prefix of the mission list's panels; Open appends the panel name.
	/// </summary>
	const string List = "HUDCamera/AlertMessage/MissionFacebookListAlert(Clone)/ListButton/";
	/// <summary>
	/// Path prefix of the single mission alert that a list panel opens.
	/// </summary>
	const string Mission = "HUDCamera/AlertMessage/MissionFacebookAlert(Clone)/";
	/// <summary>
	/// Opens the mission list from the map's HUD.
	/// </summary>
	const string Missions = "click HUDCamera/TopLeftAnchor/FacebookMissionButton\nwait 2\n";

	/// <summary>
	/// Sets the five variables for one host run and restores the previous values in finally, even
	/// when the run throws; a variable that was unset before is removed again, because setting a
	/// null value deletes it.
	/// </summary>
	static string Run (HostRunner host, string timeZone, string name, string id, string friends, string likes, string script)
	{
		var settings = new Dictionary<string, string> { { "TZ", timeZone }, { "GAME_PLAYER_NAME", name }, { "GAME_PLAYER_ID", id }, { "GAME_FRIENDS", friends }, { "GAME_FB_LIKES", likes } };
		// Reads the current value of each key before anything is overwritten.
		var old = settings.Keys.ToDictionary (k => k, Environment.GetEnvironmentVariable);
		foreach (var s in settings)
			Environment.SetEnvironmentVariable (s.Key, s.Value);
		try {
			return host.Run (script);
		} finally {
			foreach (var s in old)
				Environment.SetEnvironmentVariable (s.Key, s.Value);
		}
	}

	static string Open (string panel)
	{
		// Opens one mission from the list and shows the result, adding one section.
		return "click " + List + panel + "/ButtonNext\nwait 2\nshow\n";
	}

	[Fact]
	public void MissionsPayOnceInviteDailyAndAFriendsScoreShowsOnTheMapAndInTheBriefing ()
	{
		var host = new HostRunner ();
		// Alice signs in at UTC-12 with no page like, so the like claim later pays nothing.
		string first = Run (host, "Etc/GMT+12", "Alice", "2001", "Bob:2002,Carol:2003,Dave:2004", "", HostRunner.FirstRunToTitle ()
			+ "click R_TitleScreen/FacebookButton\nwait 2\n" + HostRunner.TitleToMap () + HostRunner.SkipTutorial ()
			+ Missions + Open ("FeedPagePanel") + "click " + Mission + "ConnectImage\nwait 2\n"
			+ OnlineJobsTests.Alert + "RewardAlert(Clone)/OkButton\nwait 3\n" + Open ("FeedPagePanel")
			+ Open ("LikePanel") + "click " + Mission + "ConnectImage\nwait 2\nshow\nclick " + Mission + "CloseButton\nwait 2\n"
			+ Open ("InvitePanel") + "click " + Mission + "ConnectImage\nwait 2\n" + OnlineJobsTests.Alert + "RewardAlert(Clone)/OkButton\nwait 3\n"
			+ Open ("InvitePanel") + "click HUDCamera/AlertMessage/MissionFacebookListAlert(Clone)/CloseButton\nwait 2\n" + OnlineJobsTests.WinLevel1 () + "quit\n");
		Assert.Contains ("Facebook: logged in as Alice", first);
		var shows = first.Split ("room: ");
		Assert.Contains ("MissionFacebookAlert(Clone)/TitleImage: Share Naito", shows[1]);
		Assert.Contains ("Facebook: Alice shares", shows[1]);
		// Shared once: the list offers it no more; 500 coins.
		Assert.Contains ("alert: MissionFacebookListAlert(Clone)", shows[2]);
		Assert.DoesNotContain ("alert: MissionFacebookAlert(Clone)", shows[2]);
		Assert.Contains ("CoinQty: 500\n", shows[2]);
		// Not liked on Facebook: the claim pays nothing and stays open.
		Assert.Contains ("ConnectImage/Text: Claim", shows[4]);
		Assert.DoesNotContain ("RewardAlert", shows[4]);
		Assert.Contains ("CoinQty: 500\n", shows[4]);
		Assert.Contains ("InviteFriendsPanel/Friend3/Name: ", shows[5]);
		Assert.Contains ("Facebook: Alice invites ", shows[5]);
		Assert.DoesNotContain ("alert: MissionFacebookAlert(Clone)", shows[6]);
		Assert.Contains ("CoinQty: 600\n", shows[6]);
		// The level's result (the level scene has no room to print).
		Assert.Contains ("StatusIcon: YOU WIN!", shows[6]);
		// The map and briefing print scores with group separators, so the bare digits from the win
		// screen are reformatted to match, for example 12345 becomes "12,345" under a culture
		// using commas.
		string score = string.Format ("{0:#,##0}", int.Parse (Regex.Match (shows[6], "Yourscore/LastScore: (\\d+)").Groups[1].Value));

		// A day later Bob, a friend of Alice who likes the game's page, signs in on the same phone from the HUD: her score on
		// level 1 and in its briefing; his like pays 200 coins once; the phone's share is done, its invite open again.
		string second = Run (host, "Etc/GMT-14", "Bob", "2002", "Alice:2001,Carol:2003,Dave:2004", "YOUR_FACEBOOK_PAGE_ID", "wait 5\nclick HUDCamera/AlertMessage/DailyRewardAlert(Clone)/CloseButton\nwait 2\n"
			+ "click HUDCamera/SlotBottom/FacebookButton\nwait 2\nclick R_TitleScreen/StartButton\nwait 10\nshow\ntap\nwait 2\ntap\nwait 2\ntap\nwait 2\n"
			+ HostRunner.SkipTutorial () + "click LevelSelectPanel/LevelPlanet/Level1/Panel\nwait 3\nshow\n"
			+ OnlineJobsTests.Alert + "ShowMissionAlert(Clone)/CloseButton\nwait 2\n" + Missions + Open ("LikePanel") + "click " + Mission + "ConnectImage\nwait 2\n"
			+ OnlineJobsTests.Alert + "RewardAlert(Clone)/OkButton\nwait 3\n" + Open ("LikePanel") + Open ("FeedPagePanel") + Open ("InvitePanel") + "quit\n");
		// Bob's start at UTC+14 falls on a later day, which is why a daily reward alert is closed
		// first.
		Assert.Contains ("Facebook: logged in as Bob", second);
		shows = second.Split ("room: ");
		// Section 1 is the map after Bob's start, showing Alice's level 1 score; section 2 is the
		// level 1 briefing.
		Assert.Contains ("Level1/LeaderboardFacebook/Name: Alice\n", shows[1]);
		Assert.Contains ("Level1/LeaderboardFacebook/Score: " + score + "\n", shows[1]);
		Assert.Contains ("LeaderBoard/PanelAvatar/LeaderboardFacebook0/Name: Alice\n", shows[2]);
		Assert.Contains ("LeaderBoard/PanelAvatar/LeaderboardFacebook0/Score: " + score + "\n", shows[2]);
		Assert.DoesNotContain ("alert: MissionFacebookAlert(Clone)", shows[4]);
		// Sections 3 and 4 are the like mission before and after Bob's claim; the claim must add
		// exactly 200 coins.
		Assert.Equal (ShopJobsTests.Count (shows[3], "Coin") + 200, ShopJobsTests.Count (shows[4], "Coin"));
		Assert.Contains ("alert: MissionFacebookListAlert(Clone)", shows[5]);
		// The invite mission opens again for Bob, unlike the share, which stays done on this
		// phone.
		Assert.Contains ("MissionFacebookAlert(Clone)/TitleImage: Invite Friends", shows[6]);
		Assert.Contains ("InviteFriendsPanel/Friend3/Name: ", shows[6]);
	}
}
