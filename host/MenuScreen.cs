// The start: builds in code what the "MenuScreen" scene held (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using static Build;

public static class MenuScreen
{
	/// <summary>
	/// One zero-length array is handed to every room and alert template built here that has no
	/// static navigators. They all share it rather than each getting a new empty array.
	/// </summary>
	static readonly GameObject[] none = new GameObject[0];

	/// <summary>
	/// Builds the menu scene in dependency order. The shared HUD pieces come first, then the
	/// managers (only when none survive from an earlier load), then the title and battle rooms that
	/// the splash room points at, and last the remaining rooms and the optional Everyplay and sync
	/// objects.
	/// </summary>
	public static void Build ()
	{
		// Common runs on every build, so the HUD, alert templates and sound objects are made again
		// each time this scene loads. Only its NotificationCenter is guarded against a second
		// copy.
		Common ();
		// The manager object outlasts scene loads, so on a return to this scene it is found and
		// Managers is skipped. Without this check a second set of managers would be made next to
		// the first.
		if (UnityEngine.Object.FindObjectOfType (typeof(ZenvirixNaitoManager)) == null)
			Managers ();

		// Title and Battle must exist before the splash room is made, because the splash room
		// stores both as its titleScreen and battleScreen.
		R_TitleScreen title = Title ();
		R_BattleScreen battle = Battle ();
		// Made with marking false, so the splash room gets no NavigatorButtonMarking, unlike the
		// title, story, stage and custom rooms.
		R_TitleSplashScreen splash = Room<R_TitleSplashScreen> ("R_TitleSplashScreen", false);
		splash.titleScreen = title;
		splash.battleScreen = battle;
		splash.textPercentage = Text ("LoadingText", splash.gameObject, "Loading");
		splash.starIcon = Obj ("StarIcon", splash.gameObject);
		// The Game object is created with the splash room as its active room, so play begins on
		// the splash.
		Add<Fungus.Game> ("Game").activeRoom = splash;

		// The story room keeps its six views in named fields. Its only static navigator is
		// SkipButton, which sends OnClickSkip to the room.
		R_StoryScreen story = Room<R_StoryScreen> ("R_Story");
		story.view1a = View ("view1a", story.gameObject);
		story.view2a = View ("view2a", story.gameObject);
		story.view2b = View ("view2b", story.gameObject);
		story.view3 = View ("view3", story.gameObject);
		story.view3a = View ("view3a", story.gameObject);
		story.view3b = View ("view3b", story.gameObject);
		story.staticNavigators = new[] { Button ("SkipButton", story.gameObject, story, "OnClickSkip").gameObject };

		LevelStage ();
		CustomRooms ();
		// The loading room is made without marking and no field keeps it. Its one built child
		// chain is Tooltip/Panel/Message, a text that starts empty.
		Text ("Message", Obj ("Panel", Obj ("Tooltip", Room<R_LoadingScreen> ("R_LoadingScreen", false).gameObject)));
		// The custom Naitopedia room is left bare: no marking and nothing under it but the View
		// that Room adds.
		Room<R_NaitopediaCustom> ("R_NaitopediaCustom", false);

		// The Everyplay panel (set up once, then kept), and the data update that Clear Cache asks for.
		if (SceneProperties.naitoRecording == null) {
			NaitoEveryplay every = Add<NaitoEveryplay> ("EveryplayPanel");
			// Each name yields a button and a handler by one pattern. For example, "Record" makes
			// RecordButton, which sends OnRecordClick to the panel.
			foreach (string b in new[] { "Everyplay", "Record", "ResumePause", "WatchReplay", "Screenshot", "Sharing" })
				Button (b + "Button", every.gameObject, every, "On" + b + "Click");
		}
		// SyncDatabase exists only when SceneProperties.IsForceUpdate is set at the moment the
		// scene is built.
		if (SceneProperties.IsForceUpdate)
			Add<SyncDatabase> ("SyncDatabase");
	}

	// What every scene with a HUD holds: HUDCamera, AlertMessage, AlertMasking, sound objects and a lasting NotificationCenter.
	public static void Common ()
	{
		// Other scenes call Common too (PuzzleScene.Board does), so the count check makes them
		// reuse a surviving NotificationCenter. Only a call that finds none creates one and marks
		// it to outlast scene loads.
		if (UnityEngine.Object.FindObjectsOfType<NotificationCenter> ().Length == 0)
			UnityEngine.Object.DontDestroyOnLoad (Add<NotificationCenter> ("NotificationCenter").gameObject);
		Hud ();
		NaitoAlertMessage alerts = Add<NaitoAlertMessage> ("AlertMessage");
		// The templates from Alerts live under the inactive Prefabs object. The AlertMessage only
		// receives them as an array, in the order Alerts made them.
		alerts.alertMessages = Alerts ();
		// The masking object gets a collider, a sliced sprite and AlertMessageMasking, but no
		// field here keeps a reference to it.
		GameObject masking = Obj ("AlertMasking");
		masking.AddComponent<BoxCollider2D> ();
		masking.AddComponent<tk2dSlicedSprite> ();
		masking.AddComponent<AlertMessageMasking> ();
		Add<FXToggle> ("Sound Buttons");
		Add<AudioSource> ("Option - AudioSource");
	}

	/// <summary>
	/// Builds the HUD under the HUDCamera object: a status bar, a bottom navigator panel, corner
	/// buttons and a hidden tutorial window. Every HUD button except the tutorial's sends its click
	/// to the HUDCamera component.
	/// </summary>
	static void Hud ()
	{
		HUDCamera hud = Add<HUDCamera> ("HUDCamera");
		GameObject h = hud.gameObject;
		h.AddComponent<Camera> ();
		GameObject status = Obj ("StatusPanel", Obj ("SlotTop", h));
		// All three plus buttons are named PlusButton. Only their Heart, Coin and Gems parents
		// tell them apart in a path such as HUDCamera/SlotTop/StatusPanel/Coin/PlusButton.
		Button ("PlusButton", Obj ("Heart", status), hud, "OnLivePlusClick");
		Button ("PlusButton", Obj ("Coin", status), hud, "OnCoinPlusClick");
		Button ("PlusButton", Obj ("Gems", status), hud, "OnGemsPlusClick");
		GameObject bottom = Obj ("SlotBottom", h);
		GameObject nav = Obj ("NavigatorPanel", bottom);
		NavButton ("DefenderButton", nav, hud, "OnClickDefenderButton");
		NavButton ("HeroButton", nav, hud, "OnClickHeroButton");
		NavButton ("ItemButton", nav, hud, "OnClickItemButton");
		NavButton ("LevelSelectButton", nav, hud, "OnClickLevelSelectButton");
		NavButton ("GeneralButton", nav, hud, "OnClickGeneralButton");
		// Settings and Facebook sit directly in SlotBottom as plain buttons, outside the navigator
		// panel, so they get no tween or Locked child.
		Button ("SettingButton", bottom, hud, "OnClickSettingButton");
		Button ("FacebookButton", bottom, hud, "OnClickFacebookLoginButton");
		Button ("NaitopediaButton", Obj ("SlotBottomLeft", h), hud, "OnClickNaitopediaButton").gameObject.AddComponent<tk2dSprite> ();
		Button ("HomeButton", Obj ("TopRightAnchor", h), hud, "OnClickHomeButton").gameObject.AddComponent<tk2dSprite> ();
		Button ("FacebookMissionButton", Obj ("TopLeftAnchor", h), hud, "OnClickFacebookMissionButton").gameObject.AddComponent<tk2dSprite> ();

		// The tutorial window has its own navigator marking. NextButton is its single static
		// navigator and closes it through OnCloseClick; SkipButton is not listed as a navigator.
		TutorialWindow tutorial = Add<TutorialWindow> ("TutorialWindow", h);
		tutorial.gameObject.AddComponent<NavigatorButtonMarking> ();
		tutorial.staticNavigators = new[] { Button ("NextButton", tutorial.gameObject, tutorial, "OnCloseClick").gameObject };
		Button ("SkipButton", tutorial.gameObject, tutorial, "OnSkipTutorialClick");
		GameObject back = Obj ("Background", tutorial.gameObject);
		Text ("Caption", back);
		Text ("Body Text", back);
		// The window is deactivated only after its children exist, so it starts hidden with its
		// contents in place. Program.Active then treats every button inside it as hidden until
		// something activates it.
		tutorial.gameObject.SetActive (false);
		GameObject luna = Obj ("Luna-Tutorial", h);
		luna.AddComponent<tk2dSprite> ();
		luna.AddComponent<tk2dSpriteAnimator> ();
	}

	/// <summary>
	/// A navigator button is a Button plus a sprite, a tween item, and an empty child named Locked.
	/// </summary>
	static void NavButton (string name, GameObject parent, Component target, string method)
	{
		GameObject b = Button (name, parent, target, method).gameObject;
		b.AddComponent<tk2dSprite> ();
		b.AddComponent<tk2dUITweenItem> ();
		Obj ("Locked", b);
	}

	// The six managers; they last across scene loads once SetupFirst has run.
	static void Managers ()
	{
		// Each sub manager is both a child object of the root manager and one of its fields. The
		// fields are filled as the sub managers are made.
		ZenvirixNaitoManager m = Add<ZenvirixNaitoManager> ("ZenvirixNaitoManager");
		GameObject root = m.gameObject;
		m.admobManager = Add<ZenvirixAdsManager> ("AdmobManager", root);
		ZenvirixDataManager data = Add<ZenvirixDataManager> ("DataManager", root);
		// The flags and the eight data assets are set during the build, before any frame runs.
		// Each asset is read through Build.Asset from the Resources folder beside the program, so
		// a missing file throws while the scene is being built.
		data.isHttp = false;
		data.loadStartUp = true;
		data.CreatureResourceXML = Asset (DataFiles.Creature);
		data.BuildingResourceXML = Asset (DataFiles.Building);
		data.DefenderResourceXML = Asset (DataFiles.Defender);
		data.ItemPuzzleDataResourceXML = Asset (DataFiles.ItemPuzzle);
		data.BuyDataResourceXML = Asset (DataFiles.BuyData);
		data.LevelDataResourceXML = Asset (DataFiles.LevelData);
		data.ConversationDataResourceXML = Asset (DataFiles.Conversation);
		data.DataSQL = Asset (DataFiles.Sql);
		m.dataManager = data;
		ZenvirixEventUIManager events = Add<ZenvirixEventUIManager> ("EventManager", root);
		events.gameObject.AddComponent<AudioPlayer> ();
		events.gameObject.AddComponent<VisualizedGrid> ();
		m.eventManager = events;
		m.paymentManager = Add<ZenvirixPaymentManager> ("PaymentManager", root);
		m.puzzleManager = Add<ZenvirixPuzzleManager> ("PuzzleManager", root);
		// The puzzle manager's background list gets five entries, each a new 1×1 texture.
		m.puzzleManager.backgroundList = new Texture2D[] { new Texture2D (1, 1), new Texture2D (1, 1), new Texture2D (1, 1), new Texture2D (1, 1), new Texture2D (1, 1) };
		m.warManager = Add<ZenvirixWarManager> ("WarManager", root);
		// WarScene.Assets receives the war manager here, and this code runs only on a build that
		// found no surviving managers.
		WarScene.Assets (m.warManager);
		// The ad unit ids set in the inspector.
		m.admobManager.adUnitIdPlayScreen = "PlayScreenBanner";
		m.admobManager.adUnitIdLoadingScreen = "LoadingScreenBanner";
		m.admobManager.adUnitIdInterstitialScreen = "FinishGameInterstitial";
	}

	static R_TitleScreen Title ()
	{
		// The title room's characters and logo are empty named objects kept in fields.
		R_TitleScreen t = Room<R_TitleScreen> ("R_TitleScreen");
		GameObject g = t.gameObject;
		t.naito1 = Obj ("Naito1", g);
		t.naito2 = Obj ("Naito2", g);
		t.luna = Obj ("Luna", g);
		t.buba1 = Obj ("Buba1", g);
		t.buba2 = Obj ("Buba2", g);
		t.titleGame = Obj ("TitleGame", g);
		t.clouds = new MovingCloud[2];
		// Both clouds start at x = -35, with smoothing speeds between 30 and 60.
		for (int i = 0; i < 2; i++) {
			t.clouds[i] = Add<MovingCloud> ("Cloud" + (i + 1), g);
			t.clouds[i].fromX = -35f;
			t.clouds[i].minSmoothSpeed = 30f;
			t.clouds[i].maxSmoothSpeed = 60f;
		}
		// The start and multiplayer buttons are kept in room fields and get sliced sprites. The
		// multiplayer one also holds a TextPlay text.
		t.startButton = Button ("StartButton", g, t, "OnClickStart").gameObject;
		t.startButton.AddComponent<tk2dSlicedSprite> ();
		t.multiplayerButton = Button ("MultiplayerButton", g, t, "OnClickBattle2P").gameObject;
		t.multiplayerButton.AddComponent<tk2dSlicedSprite> ();
		Text ("TextPlay", t.multiplayerButton);
		Button ("ConnectButton", g, t, "OnClickConnect");
		Button ("InboxButton", g, t, "OnClickInbox");
		Button ("AvatarButton", g, t, "OnAvatarClick");
		// StatusText is both a button and a text mesh: it displays the status, and a click on it
		// sends HideStatusText to the room.
		Button ("StatusText", g, t, "HideStatusText").gameObject.AddComponent<tk2dTextMesh> ();
		Button ("FacebookButton", g, t, "SignInFacebook");   // the title's Facebook login
		// Of the title room's buttons, only the start button is a static navigator.
		t.staticNavigators = new[] { t.startButton };
		return t;
	}

	static R_BattleScreen Battle ()
	{
		// The two-player room has no navigator marking. PlayerA and PlayerB each get a texture
		// sprite and a hero panel, but only PlayerB gets the new-opponent button and only PlayerA
		// gets the ready checkbox.
		R_BattleScreen b = Room<R_BattleScreen> ("R_Battle2P", false);
		GameObject panel = Obj ("PlayerPanel", b.gameObject);
		GameObject a = Obj ("PlayerA", panel), e = Obj ("PlayerB", panel);
		a.AddComponent<tk2dSpriteFromTexture> ();
		e.AddComponent<tk2dSpriteFromTexture> ();
		Add<BattleAttackerMenuPanel> ("HeroPanel", a);
		Add<BattleAttackerMenuPanel> ("HeroPanel", e);
		Button ("RequestNewOpponentButton", e, b, "RequestNewOpponent");
		// Each checkbox's clickable part is a CheckboxButton child of its toggle control. The
		// Ready and Bidding buttons share that name and differ only by parent path.
		Button ("CheckboxButton", Add<tk2dUIToggleControl> ("ReadyCheckbox", a).gameObject, b, "OnReadyClick");
		Button ("CheckboxButton", Add<tk2dUIToggleControl> ("Bidding", panel).gameObject, b, "OnBiddingClick");
		GameObject chat = Obj ("ChatArea", Obj ("ChatPanel", b.gameObject));
		Add<tk2dUITextInput> ("TextInput", chat);
		Button ("sendButton", chat, b, "sendMessageToFriends");
		Button ("AbortButton", b.gameObject, b, "AbortBattle");
		return b;
	}

	// The level map: the room and the LevelSelectPanel with one LevelSelect per level in the level data.
	static void LevelStage ()
	{
		// The star animation and its firework are built under Prefabs, so they start inactive and
		// outlast scene loads like the other templates.
		R_LevelStage stage = Room<R_LevelStage> ("R_LevelStage");
		GameObject g = stage.gameObject;
		stage.viewFrom = View ("ViewFrom", g);
		stage.viewTo = View ("ViewTo", g);
		stage.avatarIcon = Obj ("Avatar", g);
		Button ("AvatarButton", g, stage, "OnAvatarClick");
		stage.starAnimation = Add<OpenStarAnimation> ("OpenStarAnimation", Prefabs);
		// The map: the star burst and its fireworks when the next level opens.
		stage.starAnimation.gameObject.AddComponent<ParticleSystem> ();
		stage.starAnimation.animationFirework = Add<FireworkAnimation> ("Firework", Prefabs);
		stage.starAnimation.animationFirework.gameObject.AddComponent<tk2dSpriteAnimator> ();
		stage.staticNavigators = none;

		// One PanelItem template and one IconGoal template are shared by every LevelSelect made
		// below.
		GameObject panelItem = Prefab ("PanelItem");
		panelItem.AddComponent<tk2dSprite> ();
		panelItem.AddComponent<tk2dUIItem> ();
		panelItem.AddComponent<CircleCollider2D> ();
		panelItem.AddComponent<tk2dUITweenItem> ();
		GameObject iconGoal = Prefab ("IconGoal");
		iconGoal.AddComponent<tk2dSprite> ();

		// LevelSelectPanel is a root object, not a child of the stage room.
		GameObject planet = Obj ("LevelPlanet", Obj ("LevelSelectPanel"));
		var names = new HashSet<string> ();
		// The level file is scanned as text with regular expressions. Only the opening tags of
		// PuzzleLevelData elements are read.
		string xml = File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "Resources", DataFiles.LevelData));
		// The \b stops a longer tag name that begins with PuzzleLevelData from matching. The [^>]*
		// ends the match at the first >.
		foreach (Match level in Regex.Matches (xml, "<PuzzleLevelData\\b[^>]*>")) {
			string type = Regex.Match (level.Value, "LevelType=\"(\\w+)\"").Groups[1].Value;
			// Requiring whitespace before level= keeps a longer attribute name ending in "level"
			// from being read as the number. A tag without a level attribute gives an empty id.
			string id = Regex.Match (level.Value, "\\slevel=\"(\\d+)\"").Groups[1].Value;
			// A missing LevelType counts as normal, and any type other than NORMAL or HIDDEN is
			// skipped. For example, LevelType="HIDDEN" level="4" becomes LevelHidden4, and
			// level="7" with no type becomes Level7.
			if (type != "" && type != "NORMAL" && type != "HIDDEN")
				continue;
			string name = (type == "HIDDEN" ? "LevelHidden" : "Level") + id;
			// When two tags produce the same name, the first one wins, so no two LevelSelect
			// objects share a name.
			if (!names.Add (name))
				continue;
			LevelSelect select = Add<LevelSelect> (name, planet);
			select.levelType = type == "HIDDEN" ? Level_Type.HIDDEN : Level_Type.NORMAL;
			select.panelItem = panelItem;
			select.IconGoal = iconGoal;
			select.gameObject.AddComponent<tk2dTextMesh> ();
			select.gameObject.AddComponent<Fungus.View> ();
			// Each LevelSelect is created inactive, with a text mesh and a view on its own object.
			select.gameObject.SetActive (false);
			// firstLevel is set only if the file holds a normal or untyped level 1; otherwise the
			// field stays unset.
			if (name == "Level1")
				stage.firstLevel = select;
		}
	}

	static void CustomRooms ()
	{
		// area and row serve as out slots for all four List calls. Each room must copy them right
		// after its own call, before the next call overwrites them.
		tk2dUIScrollableArea area;
		tk2dUILayout row;
		// The hero and item rooms each get a slot panel, a list, three filter buttons and a help
		// button. The defender and general rooms below get only a list and a help button.
		R_HeroCustom hero = Room<R_HeroCustom> ("R_HeroCustom");
		hero.staticNavigators = none;
		hero.menuPanel = Add<AttackerMenuPanel> ("AttackerPanel", Obj ("PanelMenuActive", Obj ("BottomAnchor", hero.gameObject)));
		hero.itemList = List<AttackerListData, AttackerDataPanel> (hero.gameObject, out area, out row);
		hero.itemList.scrollableArea = area;
		hero.itemList.prefabItem = row;
		GameObject group = Obj ("PanelButtonGroup", Obj ("TopAnchor", hero.gameObject));
		FilterButton ("ALLButton", group, hero, "GroupALLButtonClick");
		FilterButton ("NormalButton", group, hero, "GroupNormalButtonClick");
		FilterButton ("RareButton", group, hero, "GroupRareButtonClick");
		Button ("HelpButton", hero.gameObject, hero, "HelpButtonClick");

		R_ItemCustom item = Room<R_ItemCustom> ("R_ItemCustom");
		item.staticNavigators = none;
		GameObject bottom = Obj ("BottomAnchor", item.gameObject);
		// The item room also keeps its bottom and top anchors as transforms, which the hero room
		// does not.
		item.bottomPanel = bottom.transform;
		item.menuPanel = Add<ItemMenuPanel> ("ItemPanel", Obj ("PanelMenuActive", bottom));
		item.itemList = List<ItemListData, ItemDataPanel> (item.gameObject, out area, out row);
		item.itemList.scrollableArea = area;
		item.itemList.prefabItem = row;
		GameObject top = Obj ("TopAnchor", item.gameObject);
		item.topPanel = top.transform;
		group = Obj ("PanelButtonGroup", top);
		FilterButton ("ALLButton", group, item, "GroupALLButtonClick");
		FilterButton ("MatchButton", group, item, "GroupMatchButtonClick");
		FilterButton ("BattleButton", group, item, "GroupBattleButtonClick");
		Button ("HelpButton", item.gameObject, item, "OnHelpButtonClick");

		R_DefenderCustom defender = Room<R_DefenderCustom> ("R_DefenderCustom");
		defender.staticNavigators = none;
		defender.defenderList = List<DefenderListData, DefenderDataPanel> (defender.gameObject, out area, out row);
		defender.defenderList.scrollableArea = area;
		defender.defenderList.prefabItem = row;
		Button ("HelpButton", defender.gameObject, defender, "HelpButtonClick");

		R_GeneralCustom general = Room<R_GeneralCustom> ("R_GeneralCustom");
		general.staticNavigators = none;
		general.generalList = List<GeneralListData, GeneralDataPanel> (general.gameObject, out area, out row);
		general.generalList.scrollableArea = area;
		general.generalList.prefabItem = row;
		Button ("HelpButton", general.gameObject, general, "HelpButtonClick");

		// Shops: the slot bars take taps, each row has its detail button, hero and defender rows read "Upgrade".
		hero.menuPanel.canClick = hero.menuPanel.useCollider2D = item.menuPanel.canClick = item.menuPanel.useCollider2D = true;
		// Each of the four row templates already carries the data panel that List added. Each gets
		// a DetailButton that sends ShowHelp to that panel.
		foreach (tk2dUILayout r in new[] { hero.itemList.prefabItem, item.itemList.prefabItem, defender.defenderList.prefabItem, general.generalList.prefabItem }) {
			AbstractDataPanel panel = r.GetComponent<AbstractDataPanel> ();
			Button ("DetailButton", r.gameObject, panel, "ShowHelp");
			// Attacker and defender rows are set to the Upgrade panel type; item and general rows
			// keep whatever their type starts with.
			if (panel is AttackerDataPanel || panel is DefenderDataPanel)
				panel.dataPanelType = Slot_DataPanelType.Upgrade;
		}
	}

	static void FilterButton (string name, GameObject parent, Component target, string method)
	{
		Button (name, parent, target, method).gameObject.AddComponent<tk2dSlicedSprite> ();
	}

	// room/CenterAnchor/ItemList/ScrollableArea/Content/<row>: a row's fifth parent is the room, as the data panels expect.
	static L List<L, P> (GameObject room, out tk2dUIScrollableArea area, out tk2dUILayout row) where L : AbstractListData where P : AbstractDataPanel
	{
		// The list sits under a CenterAnchor child of the room. Its ScrollableArea has a Content
		// child as the content container and a visible area length of 20.
		L list = Add<L> ("ItemList", Obj ("CenterAnchor", room));
		area = Add<tk2dUIScrollableArea> ("ScrollableArea", list.gameObject);
		area.contentContainer = Obj ("Content", area.gameObject);
		area.VisibleAreaLength = 20f;
		// The row template is built under Prefabs and named after the panel type, for example
		// AttackerDataPanel, so it starts inactive. The caller receives it through row.
		row = Add<tk2dUILayout> (typeof(P).Name, Prefabs);
		row.gameObject.AddComponent<P> ();
		GameObject buttons = Obj ("PanelButton", row.gameObject);
		// The Buy and Equip items get sprites but no send target here.
		Add<tk2dUIItem> ("Buy", buttons).gameObject.AddComponent<tk2dSlicedSprite> ();
		Add<tk2dUIItem> ("Equip", buttons).gameObject.AddComponent<tk2dSlicedSprite> ();
		return list;
	}

	// One template per alert class, as AlertMessage.alertMessages held them.
	static AbstractAlertMessage[] Alerts ()
	{
		// A appends each template to list as it is made, so the returned array follows the order
		// of the A calls below.
		var list = new List<AbstractAlertMessage> ();
		// A makes the template under Prefabs, gives it navigator marking and the shared empty
		// navigator array, and registers it. The caller then adds that alert's own buttons.
		T A<T> (string name) where T : AbstractAlertMessage
		{
			T alert = Add<T> (name, Prefabs);
			alert.gameObject.AddComponent<NavigatorButtonMarking> ();
			alert.staticNavigators = none;
			list.Add (alert);
			return alert;
		}
		A<ConfirmationAlert> ("ConfirmAlert");
		RedeemVoucherAlert voucher = A<RedeemVoucherAlert> ("VoucherAlert");
		Button ("SubmitButton", voucher.gameObject, voucher, "OnSubmitClick");
		Add<tk2dUITextInput> ("TextInput", voucher.gameObject);

		GeneralSettingAlert general = A<GeneralSettingAlert> ("GeneralSettingAlert");
		// Four settings rows have a ButtonNext that also carries a toggle button. The restart and
		// clear cache rows have plain ButtonNext buttons. All six rows share the ButtonNext name,
		// so only the row name tells them apart.
		GameObject rows = Obj ("ListButton", general.gameObject);
		Toggle ("SoundPanel", rows, general, "OnSoundSettingsClick");
		Toggle ("MusicPanel", rows, general, "OnMusicSettingsClick");
		Toggle ("NotificationPanel", rows, general, "OnNotificationSettingsClick");
		Toggle ("AnimationPanel", rows, general, "OnAnimationSettingsClick");
		Button ("ButtonNext", Obj ("RestartPanel", rows), general, "OnRestartProgressSettingsClick");
		Button ("ButtonNext", Obj ("ClearCachePanel", rows), general, "OnClearCacheClick");

		RewardAlert reward = A<RewardAlert> ("RewardAlert");
		Button ("OkButton", reward.gameObject, reward, "OnOkButtonClick");

		ShowMissionAlert mission = A<ShowMissionAlert> ("ShowMissionAlert");
		GameObject m = mission.gameObject;
		GameObject buttons = Obj ("PanelButton", m);
		// The mission alert's Ok and Cancel items get sprites but no send target.
		Add<tk2dUIItem> ("OkButton", buttons).gameObject.AddComponent<tk2dSlicedSprite> ();
		Add<tk2dUIItem> ("CancelButton", buttons).gameObject.AddComponent<tk2dSlicedSprite> ();
		GameObject goals = Obj ("GoalPanel", m);
		// One goal panel for the main goal and one for each of three mini goals.
		foreach (string g in new[] { "MainGoal", "MiniGoal1", "MiniGoal2", "MiniGoal3" })
			Add<GoalPanel> (g, goals);
		LeaderBoardPanel board = Add<LeaderBoardPanel> ("LeaderBoard", m);
		Button ("GPGLeaderboard", m, board, "ShowAllScore");   // the Google Play leaderboard of the level
		Button ("CheckboxButton", Add<tk2dUIToggleControl> ("EveryplayCheckbox", m).gameObject, mission, "CheckboxTrigger");
		GameObject every = Obj ("EveryplayPanel", m);
		Button ("ReplayButton", every, mission, "ShowReplayEveryplay");
		Button ("OpenButton", every, mission, "ShowOpenEveryplay");
		// The IconTile template made here is handed to the slot alert below as well, so both
		// alerts refer to this one object.
		mission.templateIconTile = Prefab ("IconTile");
		mission.templateIconTile.AddComponent<tk2dSprite> ();

		MissionFacebookAlert facebook = A<MissionFacebookAlert> ("MissionFacebookAlert");
		Button ("ConnectImage", facebook.gameObject, facebook, "OnSubmitClick");
		Add<NaitoLike> ("NaitoLikeView", Obj ("LikeViewPage", facebook.gameObject));

		MissionFacebookListAlert facebookList = A<MissionFacebookListAlert> ("MissionFacebookListAlert");
		rows = Obj ("ListButton", facebookList.gameObject);
		Button ("ButtonNext", Obj ("FeedPagePanel", rows), facebookList, "OnFeedPageClick");
		Button ("ButtonNext", Obj ("LikePanel", rows), facebookList, "OnLikeClick");
		Button ("ButtonNext", Obj ("InvitePanel", rows), facebookList, "OnInviteFriendsClick");

		HelpSettingAlert helpSetting = A<HelpSettingAlert> ("HelpSettingAlert");
		Button ("GeneralSettingsButton", helpSetting.gameObject, helpSetting, "OnGeneralSettingsClick");
		Button ("HowToPlayButton", helpSetting.gameObject, helpSetting, "OnHowToPlaySettingsClick");
		Button ("FAQButton", helpSetting.gameObject, helpSetting, "OnFAQSettingsClick");
		Button ("PrivacyPolicyButton", helpSetting.gameObject, helpSetting, "OnPrivacyPolicySettingsClick");
		Button ("TOSButton", helpSetting.gameObject, helpSetting, "OnTOSSettingsClick");

		CheckConnectionAlert connection = A<CheckConnectionAlert> ("CheckConnectionAlert");
		connection.gameObject.AddComponent<CheckConnection> ();
		Button ("RetryButton", Obj ("ConnectionFailed", connection.gameObject), connection, "OnRetryClick");

		BuyListAlert buyList = A<BuyListAlert> ("BuyListAlert");
		// Shops: one row per pack of a kind in buydata.xml (3 coin packs, 3 gem packs), each with its buy button.
		for (int i = 1; i <= 3; i++) {
			// Makes BuyList1 to BuyList3, each with a buy button that sends OnBuyClick to its own
			// row.
			BuyList pack = Add<BuyList> ("BuyList" + i, buyList.gameObject);
			Button ("BuyButton", pack.gameObject, pack, "OnBuyClick");
		}

		SelectSlotAlert slot = A<SelectSlotAlert> ("SelectSlotAlert");
		// Shops: the slot picker's panels take taps.
		foreach (AbstractSlotPanel p in new AbstractSlotPanel[] { Add<ItemMenuPanel> ("SlotItemPanel", slot.gameObject), Add<TileMenuPanel> ("SlotTilePanel", slot.gameObject), Add<AttackerMenuPanel> ("SlotAttackerPanel", slot.gameObject) })
			p.canClick = p.useCollider2D = true;
		// The slot alert's template is the same IconTile object the mission alert uses.
		slot.templateIconTile = mission.templateIconTile;

		UpgradeAlert upgrade = A<UpgradeAlert> ("UpgradeAlert");
		Button ("NaitopediaButton", Obj ("ButtonPanel", upgrade.gameObject), upgrade, "GotoNaitopedia");
		// Seven attribute rows, Attribute1 to Attribute7, fill the seven-slot array by index.
		upgrade.upgradeAttributes = new AttributeUpgrade[7];
		for (int i = 0; i < 7; i++)
			upgrade.upgradeAttributes[i] = Add<AttributeUpgrade> ("Attribute" + (i + 1), upgrade.gameObject);

		NaitopediaAlert naitopedia = A<NaitopediaAlert> ("NaitopediaAlert");
		GameObject bottom = Obj ("BottomPanel", Obj ("Panel", naitopedia.gameObject));
		Button ("ButtonNext", bottom, naitopedia, "OnNextClick").gameObject.AddComponent<tk2dSprite> ();
		Button ("ButtonPrev", bottom, naitopedia, "OnPrevClick").gameObject.AddComponent<tk2dSprite> ();
		naitopedia.slotNaitopediaPrefab = Add<SlotNaitopedia> ("SlotNaitopedia", Prefabs);
		// Naitopedia job: each slot is a button the scene sent to its own OnAvatarClick, with Avatar and Tag.
		GameObject pediaSlot = naitopedia.slotNaitopediaPrefab.gameObject;
		pediaSlot.AddComponent<BoxCollider2D> ();
		tk2dUIItem pediaClick = pediaSlot.AddComponent<tk2dUIItem> ();
		pediaClick.sendMessageTarget = pediaSlot;
		pediaClick.SendMessageOnClickMethodName = "OnAvatarClick";
		// Inside the slot, an Avatar sprite and a Tag text sit alongside the click item.
		Add<tk2dSprite> ("Avatar", pediaSlot);
		Text ("Tag", pediaSlot);

		HelpAlert help = A<HelpAlert> ("HelpAlert");
		// The help alert starts with no page images.
		help.pageImages = new tk2dSprite[0];
		// Two button panels: top and bottom buttons step through text pages, and left and right
		// buttons step through image pages.
		GameObject textButtons = Obj ("ButtonPanel", Obj ("TextPanel", help.gameObject));
		Button ("TopButton", textButtons, help, "OnPreviousTextPageClick").gameObject.AddComponent<tk2dSprite> ();
		Button ("BottomButton", textButtons, help, "OnNextTextPageClick").gameObject.AddComponent<tk2dSprite> ();
		GameObject imageButtons = Obj ("ButtonPanel", Obj ("ImagePanel", help.gameObject));
		Button ("LeftButton", imageButtons, help, "OnPreviousImagePageClick").gameObject.AddComponent<tk2dSprite> ();
		Button ("RightButton", imageButtons, help, "OnNextImagePageClick").gameObject.AddComponent<tk2dSprite> ();

		// These three alerts need no children beyond what A gives every template.
		A<InfoAlert> ("InfoAlert");
		A<NotEnoughAlert> ("NotEnoughAlert");
		A<BuyWarningAlert> ("BuyWarningAlert");

		DailyRewardAlert daily = A<DailyRewardAlert> ("DailyRewardAlert");
		// The daily reward grid is set to 5 rows by 6 columns, which is 30 cells, with a
		// DailyPanel template kept under Prefabs.
		daily.rows = 5;
		daily.columns = 6;
		daily.panelPrefab = Add<DailyPanel> ("DailyPanel", Prefabs);

		SettingAlert setting = A<SettingAlert> ("SettingAlert");
		Button ("GeneralSettingsButton", setting.gameObject, setting, "OnGeneralSettingsClick");
		Button ("RestorePurchaseButton", setting.gameObject, setting, "OnRestorePurchaseSettingsClick");
		Button ("HelpButton", setting.gameObject, setting, "OnHelpSettingsAlert");
		return list.ToArray ();
	}

	static void Toggle (string panel, GameObject parent, Component target, string method)
	{
		// Builds the row object, then a ButtonNext inside it that also carries a toggle button.
		Button ("ButtonNext", Obj (panel, parent), target, method).gameObject.AddComponent<tk2dUIToggleButton> ();
	}
}
