using System.Text.RegularExpressions;

namespace Game.Tests;

/// The menu screen's jobs: settings and help, tutorials, Naitopedia.
public class MenuJobsTests : IClassFixture<BattleJobsTests.CastleSave>
{
	internal const string Settings = "click HUDCamera/SlotBottom/SettingButton\nwait 2\n";
	internal const string General = "click HUDCamera/AlertMessage/SettingAlert(Clone)/GeneralSettingsButton\nwait 2\n";
	internal const string Yes = "click HUDCamera/AlertMessage/ConfirmAlert(Clone)/YesButton\nwait 2\nshow\n";
	internal const string InfoClose = "click HUDCamera/AlertMessage/InfoAlert(Clone)/CloseButton\nwait 6\nshow\n";
	internal const string PlayLevel1 = "click LevelSelectPanel/LevelPlanet/Level1/Panel\nwait 3\n"
		+ "click HUDCamera/AlertMessage/ShowMissionAlert(Clone)/PanelButton/OkButton\nwait 6\nshow\n";

	readonly BattleJobsTests.CastleSave save;

	public MenuJobsTests (BattleJobsTests.CastleSave save)
	{
		this.save = save;
	}

	static string Help (string button, string paging)
	{
		return "click HUDCamera/AlertMessage/HelpSettingAlert(Clone)/" + button + "\nwait 3\nshow\n" + paging
			+ "click HUDCamera/AlertMessage/HelpAlert(Clone)/CloseButton\nwait 2\n";
	}

	[Fact]
	public void SettingsToggleNotificationsOffForTheNextStartAndHelpShowsItsPages ()
	{
		var host = new HostRunner ();
		const string text = "click HUDCamera/AlertMessage/HelpAlert(Clone)/TextPanel/ButtonPanel/BottomButton\nwait 1\n"
			+ "click HUDCamera/AlertMessage/HelpAlert(Clone)/TextPanel/ButtonPanel/TopButton\nwait 1\n";
		string first = host.Run (HostRunner.FirstRunToTitle () + Settings + General + "show\n"
			+ "click HUDCamera/AlertMessage/GeneralSettingAlert(Clone)/ListButton/NotificationPanel/ButtonNext\nwait 1\n"
			+ "click HUDCamera/AlertMessage/GeneralSettingAlert(Clone)/ListButton/MusicPanel/ButtonNext\nwait 1\n"
			+ "click HUDCamera/AlertMessage/GeneralSettingAlert(Clone)/CloseButton\nwait 2\n"
			+ "click HUDCamera/AlertMessage/SettingAlert(Clone)/HelpButton\nwait 2\n"
			+ Help ("HowToPlayButton", "click HUDCamera/AlertMessage/HelpAlert(Clone)/ImagePanel/ButtonPanel/RightButton\nwait 1\n"
				+ "click HUDCamera/AlertMessage/HelpAlert(Clone)/ImagePanel/ButtonPanel/LeftButton\nwait 1\n")
			+ Help ("FAQButton", text) + Help ("PrivacyPolicyButton", text) + Help ("TOSButton", text)
			+ "click HUDCamera/AlertMessage/HelpSettingAlert(Clone)/GeneralSettingsButton\nwait 2\nshow\nquit\n");
		Assert.Contains ("alert: GeneralSettingAlert(Clone)", first);
		Assert.Contains ("music: bgmMenuGame playing", first);
		Assert.Contains ("music: bgmMenuGame paused", first.Split ("room: ")[^1]);
		foreach (string title in new[] { "HOW TO PLAY", "FAQ", "PRIVACY POLICY", "TERM OF SERVICE" })
			Assert.Contains ("HelpAlert(Clone)/TitleImage: " + title + "\n", first);
		// The help menu's own general-settings button opens them too.
		Assert.Contains ("alert: GeneralSettingAlert(Clone)", first.Split ("room: ")[^1]);
		Assert.DoesNotContain ("Exception", first);

		// The second start reads the setting back: spending a heart schedules no notification.
		string second = host.Run ("wait 5\n" + HostRunner.TitleToMap () + HostRunner.SkipTutorial () + PlayLevel1 + "quit\n");
		host.AssertHearts (4, second);
		Assert.DoesNotContain ("Notification in", second);
	}

	[Fact]
	public void RestartProgressAsksThenWipesTheSaveAndRestarts ()
	{
		var host = new HostRunner ();
		string output = host.Run (HostRunner.FirstRunToTitle () + HostRunner.TitleToMap () + HostRunner.SkipTutorial () + "click HUDCamera/TopRightAnchor/HomeButton\nwait 4\n"
			+ Settings + General + "click HUDCamera/AlertMessage/GeneralSettingAlert(Clone)/ListButton/RestartPanel/ButtonNext\nwait 2\nshow\n"
			+ Yes + InfoClose + HostRunner.TitleToMap () + "show\nquit\n");
		var parts = output.Split ("room: ");
		Assert.Contains ("TextMessage: Your save data will be deleted", parts[1]);
		Assert.Contains ("TextMessage: Your data has been deleted.", parts[2]);
		Assert.StartsWith ("R_TitleScreen", parts[3]);
		// The deleted save starts over: the map's first dialogue and tutorial come again.
		Assert.Contains ("Caption: Tutorial - Heart Status", parts[4]);
		Assert.DoesNotContain ("Exception", output);
	}

	[Fact]
	public void EachTutorialPageShowsOnceAndStaysSeenAfterARestart ()
	{
		var host = new HostRunner ();
		string first = host.Run (HostRunner.FirstRunToTitle () + HostRunner.TitleToMap () + "show\nclick HUDCamera/TutorialWindow/NextButton\nwait 2\nshow\n"
			+ HostRunner.SkipTutorial () + "show\nquit\n");
		var parts = first.Split ("room: ");
		Assert.Contains ("TutorialWindow/Background/Caption: Tutorial - Heart Status", parts[1]);
		Assert.Contains ("TutorialWindow/Background/Caption: Tutorial - Coin Status", parts[2]);
		Assert.DoesNotContain ("TutorialWindow", parts[3]);

		string second = host.Run ("wait 5\nclick R_TitleScreen/StartButton\nwait 10\nshow\nquit\n");
		Assert.Contains ("room: R_LevelStage", second);
		Assert.DoesNotContain ("TutorialWindow", second);
	}

	// On the castle save: heroes 1101 and 1102 (page 1's first slots) and monsters 2001 and 2002 (page 2's third and fourth) are met.
	// Each page's slots alone take a touch: the last of two clicks is refused when it is on the other page.
	[Fact]
	public void TheHudButtonOpensTheNaitopediaAndItsPagingButtons ()
	{
		var host = save.Copy ();
		const string pedia = "click HUDCamera/AlertMessage/NaitopediaAlert(Clone)/Panel/BottomPanel/";
		string Slots (int first, int second) => $"{pedia}SlidePanel/@Panel{first}\nwait 1\n{pedia}SlidePanel/@Panel{second}\nwait 1\nshow\n";
		string output = host.Run ("wait 8\nclick R_TitleScreen/StartButton\nwait 10\nclick HUDCamera/SlotBottomLeft/NaitopediaButton\nwait 3\n"
			+ Slots (1, 8) + pedia + "ButtonNext\nwait 2\n" + Slots (8, 1) + pedia + "ButtonPrev\nwait 2\n" + Slots (2, 9)
			+ "click HUDCamera/AlertMessage/NaitopediaAlert(Clone)/CloseButton\nwait 2\nshow\nquit\n");
		var parts = output.Split ("room: ");
		const string title = "NaitopediaAlert(Clone)/Panel/TopPanel/MainPanel/DetailPanel/Title: ";
		Assert.Equal (50, Regex.Matches (parts[1], "SlidePanel/@Panel\\d+/Tag").Count);
		Assert.Contains (title + "Swordman\n", parts[1]);
		Assert.Contains (title + "Crab\n", parts[2]);
		Assert.Contains (title + "Archer\n", parts[3]);
		Assert.DoesNotContain ("alert:", parts[4]);
		Assert.DoesNotContain ("Exception", output);
	}
}

/// Jobs that hang on the wall clock: the daily reward and hearts. A later day or hour is the
/// device clock moving on: each start runs in its own time zone (TZ), read by the game's DateTime.Now. TZ is set
/// for the host processes, so these tests run alone.
[CollectionDefinition ("Clock", DisableParallelization = true)]
public class ClockCollection
{
}

[Collection ("Clock")]
public class MenuJobsClockTests
{
	static string Run (HostRunner host, string timeZone, string script)
	{
		string old = Environment.GetEnvironmentVariable ("TZ");
		Environment.SetEnvironmentVariable ("TZ", timeZone);
		try {
			return host.Run (script);
		} finally {
			Environment.SetEnvironmentVariable ("TZ", old);
		}
	}

	[Fact]
	public void ADayLaterTheTitleGrantsTheDailyRewardOnce ()
	{
		var host = new HostRunner ();
		// The first start saves on the map, at UTC-12; the next ones are a day later, at UTC+14.
		Run (host, "Etc/GMT+12", HostRunner.FirstRunToTitle () + HostRunner.TitleToMap () + "quit\n");

		string second = Run (host, "Etc/GMT-14", "wait 5\nshow\nclick HUDCamera/AlertMessage/DailyRewardAlert(Clone)/CloseButton\nwait 2\nshow\nquit\n");
		var parts = second.Split ("room: ");
		Assert.Contains ("alert: DailyRewardAlert(Clone)", parts[1]);
		Assert.Contains ("DailyPanel(Clone)/txtDay: Day 30\n", parts[1]);
		Assert.Contains ("CoinQty: 25\n", parts[1]);
		Assert.DoesNotContain ("alert:", parts[2]);

		string third = Run (host, "Etc/GMT-14", "wait 5\nclick R_TitleScreen/StartButton\nwait 5\nshow\nquit\n");
		Assert.DoesNotContain ("DailyRewardAlert", third);
		Assert.Contains ("CoinQty: 25\n", third);
	}

	[Fact]
	public void StartingALevelSpendsAHeartThatIsBackOnTheNextStart ()
	{
		var host = new HostRunner ();
		string first = Run (host, "Etc/GMT+1", HostRunner.FirstRunToTitle () + HostRunner.TitleToMap () + HostRunner.SkipTutorial ()
			+ MenuJobsTests.PlayLevel1 + "quit\n");
		Assert.Contains ("Notification in ", first);
		Assert.Contains ("Full Recover Energy", first);
		// The spent heart counts down on the device clock; a run as slow as 10 s has it back.
		Assert.Matches (host.AssertHearts (4, first) < 5 ? "HeartTimer: 00:\\d\\d\n" : "HeartTimer: FULL\n", first);

		// A second heart spent, then 11 s with no frames (the game in the background) while the board plays:
		// the next tick gives a heart back and counts the next one from then.
		string away, zone = Environment.GetEnvironmentVariable ("TZ");
		Environment.SetEnvironmentVariable ("TZ", "Etc/GMT+1");
		using (var player = new Player (host)) {
			Environment.SetEnvironmentVariable ("TZ", zone);
			player.Do ("wait 5\nclick R_TitleScreen/StartButton\nwait 5\n" + MenuJobsTests.PlayLevel1 + "click HUDCamera/AlertMessage/InfoAlert(Clone)/CloseButton\nwait 3\n");
			Thread.Sleep (11000);
			away = player.Do ("wait 1\nshow\n");
		}
		Assert.Matches ("HeartTimer: (00:10|FULL)\n", away);

		// Two hours later: the hearts are full again, capped at 5.
		string second = Run (host, "Etc/GMT-1", "wait 5\nclick R_TitleScreen/StartButton\nwait 5\nshow\nquit\n");
		Assert.Contains ("Toast: Your energy is full now", second);
		Assert.Contains ("HeartQty: 5\n", second);
		Assert.Contains ("HeartTimer: FULL", second);
	}
}
