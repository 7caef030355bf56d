/*
 * Intro story room. OnEnter queues a fixed Fungus script of narration, fades and pans across six
 * views, ending in a swipe pan between view3a and view3b. Commands run in queue order, so the
 * navigator refresh happens only after the swipe pan is set up. The skip button hands off to the
 * event manager by method name.
 */
using UnityEngine;

using Fungus;

public class R_StoryScreen : Room {
	public GameObject storyPage;

	// view reference
	public View view1a;
	public View view2a;
	public View view2b;
	public View view3;
	public View view3a;
	public View view3b;

	public GameObject[] staticNavigators;

	void OnEnter() {
		ZenvirixNaitoManager.Instance.admobManager.HideBannerALL();
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideNaitopediaButton();
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideFacebookLoginButton();

		ZenvirixNaitoManager.Instance.eventManager.AudioScript.Setup();
		// Set after Setup(), so this volume is the value left in place for the story.
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.player.volume = 0.55F;


		GameController.SetView(view1a);
		GameController.Wait(1F);

		GameController.Say("...");
		GameController.Say("Once upon a time, in a starry day.....\nin a far away galaxy at another dimension, NAITO World live a peaceful day " +
			"where Princess Luna ruled Naito Kingdom.");
		
		GameController.Say("Luna : \nAnother beautiful starry day, wish this peaceful day will always befall upon this country for-");

		GameController.FadeToView(view2a, 1F);

		GameController.Say("*RUMBLE* *RUMBLE*");
		GameController.Say("Luna : \nWhat is that sound..?");
		GameController.FadeToView(view2b, 1F);
		GameController.Say("BubA : \nMWAHAHAHAHAHAHA! Your peaceful days will end in our hands! Darkness will invade this land, in the name of bUbA!");
		GameController.FadeToView(view2a, 0.5F);
		GameController.Say("Luna : \nWhat?! bUbA, our eternal enemy, you supposed to be banished century ago!");
		GameController.FadeToView(view2b, 1F);
		GameController.Say("BubA : \nThat was century ago, we're coming back to take what were ours!");
		GameController.Say("BubA : \n*Grin* \nGet them, minnions!");
		GameController.FadeToView(view3, 1F);
		GameController.Say("The bUbAs sends their minnions all over the land, capturing NAITO people to turn them into their slaves");
		GameController.PanToView(view3a, 2F);
		GameController.Say("BubA : \nBow before bUbA clans, mongrels. You can't go anywhere! Mwahahahahaha!");
		// The 6 s pan ends on view3b, and then the swipe pan between view3a and view3b takes over
		// with a 0 s argument.
		GameController.PanToView(view3b, 6F);
		GameController.StartSwipePan( view3a, view3b, 0F);
		GameController.Call(()=>{RefreshNavigator();});
	}

	void RefreshNavigator() {
		// Unlike the level map, only this room's static navigators are scheduled.
		ZenvirixNaitoManager.Instance.eventManager.NavigateSchedule(staticNavigators);
	}

	void OnClickSkip() {
		ZenvirixNaitoManager.Instance.eventManager.CallMethod("OnStory_SkipClick");
	}
}
