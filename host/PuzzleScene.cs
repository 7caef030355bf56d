// The start: builds in code what the "NaitoPuzzle" scene held (see README).
using System;
using UnityEngine;
using static Build;

public static class PuzzleScene
{
	/// <summary>
	/// Builds the non-war board, then a Luna icon and four root treasure panel objects.
	/// </summary>
	public static void Build ()
	{
		Board (false);
		GameObject luna = Obj ("LunaSpiritIcon");
		luna.AddComponent<tk2dSprite> ();
		// The Luna button is made only when managers survive from MenuScreen, because its click
		// goes to their event manager. Without them the icon has no button.
		if (Manager != null)
			Button ("LunaButton", luna, Manager.eventManager, "OnLunaClick");
		Obj ("PanelTreasures1");
		Obj ("PanelTreasures2");
		Obj ("PanelTreasures3");
		Obj ("OtherPanelTreasures");
	}

	// The lasting managers made in MenuScreen, if any.
	public static ZenvirixNaitoManager Manager {
		// Each read searches the scene again and gives null when no manager exists.
		get { return UnityEngine.Object.FindObjectOfType (typeof(ZenvirixNaitoManager)) as ZenvirixNaitoManager; }
	}

	// What both level scenes hold: the board, its camera and the level HUD; returns the in-game menu.
	public static ButtonControllerManager Board (bool war)
	{
		// Common comes first and reuses any surviving NotificationCenter. The board is placed at
		// (-4, -4, 0) and the camera at z = -10.
		MenuScreen.Common ();
		GameObject board = Obj ("GameManagerPanel");
		board.transform.position = new Vector3 (-4f, -4f, 0f);
		board.AddComponent<GameManager> ();
		board.AddComponent<BoardLayout> ();
		board.AddComponent<WinningConditions> ();
		Obj ("PanelsManager", board);
		Obj ("PiecesManager", board).AddComponent<tk2dTextMesh> ();
		GameObject camera = Obj ("MatchCamera");
		camera.AddComponent<Camera> ();
		camera.transform.position = new Vector3 (0f, 0f, -10f);
		Obj ("SlotGoalPanel");
		Obj ("MatchBackground").AddComponent<tk2dSpriteFromTexture> ();
		Obj ("ReadyPanel");
		Text ("ReadyText", null);
		Text ("TapAnywhere", null);
		Add<NaitoAnnouncement> ("NaitoAnnouncement");

		// The in-game menu: items (and heroes in war), pause; the switch button and the pause button.
		ButtonControllerManager menu = Add<ButtonControllerManager> ("NaitoMenu");
		GameObject m = menu.gameObject;
		tk2dUIScrollableArea area = Add<tk2dUIScrollableArea> ("ScrollableArea", m);
		GameObject content = Obj ("Content", area.gameObject);
		area.contentContainer = content;
		menu.scrollArea = area;
		// The item and pause panels are children of the scroll content and can be clicked.
		AbstractSlotPanel items = Add<ItemMenuPanel> ("ItemMenuPanel", content);
		AbstractSlotPanel pause = Add<PauseMenuPanel> ("PauseMenuPanel", content);
		items.canClick = pause.canClick = true;
		MenuButtonCustom switcher = Add<MenuButtonCustom> ("MenuButton", m);
		switcher.gameObject.AddComponent<BoxCollider2D> ();
		switcher.gameObject.AddComponent<tk2dClippedSprite> ();
		switcher.scrollArea = area;
		switcher.pauseMenuPanel = pause.gameObject;
		switcher.pausePosition = 1f;
		if (war) {
			// In war, the hero panel also serves as the GameManager's cooldown manager and is
			// selected by default.
			AttackerMenuPanel heroes = Add<AttackerMenuPanel> ("AttackerMenuPanel", content);
			heroes.canClick = true;
			board.GetComponent<GameManager> ().CooldownManager = heroes;
			// The controller lists the pause panel last. The switcher's list leaves the pause
			// panel out and keeps it separately as pauseMenuPanel.
			menu.menuPanels = new[] { heroes, items, pause };
			switcher.menuPanels = new[] { heroes.gameObject, items.gameObject };
			menu.defaultSelectedMenu = heroes.transform;
		} else {
			menu.menuPanels = new[] { items, pause };
			switcher.menuPanels = new[] { items.gameObject };
			menu.defaultSelectedMenu = items.transform;
		}
		// One selected event per switcher panel: 0 and 0.5 for heroes and items in war, and 0.5
		// for items alone otherwise.
		switcher.selectedEvents = war ? new[] { 0f, 0.5f } : new[] { 0.5f };
		menu.buttons = new MenuScrollButton[0];

		PauseButton pauseButton = Add<PauseButton> ("PauseButton");
		pauseButton.gameObject.AddComponent<BoxCollider2D> ();
		pauseButton.menuPanelCustom = switcher;
		pauseButton.durationTime = 0.5f;
		Button ("Button", pauseButton.gameObject, pauseButton, "PauseGame");

		StarPanel stars = Add<StarPanel> ("StarPanel");
		Button ("Button", stars.gameObject, stars, "OnShowMissionGoal");
		DoubleTimeFeature doubleTime = Add<DoubleTimeFeature> ("DoubleTimeFeature");
		FeverCoinTimer fever = Add<FeverCoinTimer> ("FeverCoinTimer");
		Button ("Button", fever.gameObject, fever, "ShowFeverTime");
		fever.timeText = Text ("Time", fever.gameObject);
		// The lasting puzzle manager (made in MenuScreen) gets this scene's HUD parts.
		if (Manager != null) {
			Manager.puzzleManager.doubleTimeFeature = doubleTime;
			Manager.puzzleManager.feverCoinTimer = fever;
		}
		return menu;
	}
}
