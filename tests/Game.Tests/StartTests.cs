/*
 * Drives the game through HostRunner scripts and checks what each show prints. A second Run on the
 * same host starts from what the first run left, so the story plays only once and later starts
 * land on the title.
 */
namespace Game.Tests;

/// The loading screen, the first-run story, the title and quitting.
public class StartTests
{
	[Fact]
	public void FirstRunPlaysTheStoryThenTheTitleAndLaterRunsGoStraightToTheTitle ()
	{
		var host = new HostRunner ();
		string first = host.Run (HostRunner.FirstRunToTitle (onLoading: "show\n") + "show\nquit\n");
		Assert.Contains ("text R_TitleSplashScreen/LoadingText: Loading", first);
		Assert.Contains ("room: R_Story", first);
		Assert.Contains ("Say: Once upon a time", first);
		Assert.Equal ("R_TitleScreen", HostRunner.LastRoom (first));

		// Same host, so the story is skipped and the title comes straight up.
		string second = host.Run ("wait 5\nshow\nquit\n");
		Assert.DoesNotContain ("Say:", second);
		Assert.Contains ("room: R_TitleScreen", second);
	}

	[Fact]
	public void EscapeOnTheTitleAsksAndYesQuits ()
	{
		var host = new HostRunner ();
		host.Run (HostRunner.FirstRunToTitle (onLoading: "show\n") + "show\nquit\n");
		string output = host.Run ("wait 5\nkey Escape\nwait 2\nshow\nclick HUDCamera/AlertMessage/ConfirmAlert(Clone)/NoButton\nwait 2\nshow\n"
			+ "key Escape\nwait 2\nclick HUDCamera/AlertMessage/ConfirmAlert(Clone)/YesButton\nwait 2\nshow\n");
		// parts[1] is the show after Escape and parts[2] the show after No. The show after Yes
		// prints no title room, which leaves exactly three parts.
		var parts = output.Split ("room: R_TitleScreen");
		Assert.Contains ("alert: ConfirmAlert(Clone)", parts[1]);
		Assert.Contains ("Exit Game", parts[1]);
		Assert.DoesNotContain ("alert:", parts[2]);
		Assert.Equal (3, parts.Length);
		// After Yes the game quits before the final show, so the output ends with quit.
		Assert.EndsWith ("quit", output.TrimEnd ());
	}
}
