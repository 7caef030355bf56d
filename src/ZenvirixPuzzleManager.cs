/*
 * Drives the match scene of a puzzle level. On enable it looks up the board, camera and HUD
 * objects by name, picks the background from the level's typeBackground, and caches either the war
 * UI or the normal-level UI. A "ShowMissionGoal" notification starts the intro, which parks the
 * camera, animates the ready and goal panels, shows the goal alert and pauses the event manager.
 * When the goal panel tween ends, ReadyShowGame sets canShowGame; ShowPuzzleBoard goes ahead only
 * then, clears the flag and resumes play. SetupPuzzleData copies the level's rows into the
 * BoardLayout arrays, and "ChangeSpirit" notifications swap the avatar sprite and tooltip.
 */
using System;
using UnityEngine;
using SYTATEC.Templates.Games;

// <summary>
// Zenvirix puzzle manager.
// Control en los items y en disparar los eventos del Match según el LevelDataCollection
// </summary>
public class ZenvirixPuzzleManager : AbstractZenvirixManager
{
	/// <summary>
	/// Assigned in OnEnableManager and again in SetupPuzzleData; it is null before either runs,
	/// which WinningCondition checks for.
	/// </summary>
	private GameManager boardPanel = null;
	private Transform panelsManager = null;
	private Transform piecesManager = null;
	/// <summary>
	/// Moved along x between -40 and 0 by ShowMissionGoal and SetVisiblePuzzleBoard; y and z stay
	/// at the values captured on enable.
	/// </summary>
	private Camera matchCamera = null;
    /// <summary>
    /// Slid to local y 2.5 to show it and to -5 to hide it by SetVisibleGoalPanel, and scaled by
    /// 1.15 on screens whose truncated aspect is 0.75.
    /// </summary>
    private GameObject slotGoalPanel;
    private GameObject naitoMenu;

	/// <summary>
	/// War-only objects, looked up only when the current level is a war level; they stay null
	/// otherwise, and ShowMissionGoal tweens them only on war levels.
	/// </summary>
	private GameObject warPlayerHealthCastle;
	private GameObject warEnemyHealthCastle;

	private GameObject scrollMiniMap;
	private GameObject backgroundMiniMap;
	
	private GameObject enemyCastleIconMiniMap;
	private GameObject playerCastleIconMiniMap;

	/// <summary>
	/// Animated during the intro; ShowPuzzleBoard turns the text to GO! and DestroyText removes the
	/// whole panel five seconds later.
	/// </summary>
	private GameObject readyPanel;
	private tk2dTextMesh readyText;
	private tk2dTextMesh tapAnywhereText;

	/// <summary>
	/// Public, but OnEnableManager overwrites this and the treasure and tooltip fields by scene
	/// lookup on every non-war level.
	/// </summary>
	public GameObject avatarSpiritLuna;

	public GameObject treasure1Panel;
	public GameObject treasure2Panel;
	public GameObject treasure3Panel;
	public GameObject othertreasurePanel;

    public GameObject tooltipPanel;
    public GameObject tooltipRoot;
    public tk2dTextMesh tooltipText;
    public tk2dSpriteFromTexture matchBackground;
	/// <summary>
	/// Indexed 0 to 4 by the level's typeBackground values 1 to 5, so it needs at least five
	/// entries for those values.
	/// </summary>
	public Texture2D[] backgroundList;

	/**	Set when the puzzle board may be shown	*/
	private bool canShowGame = false;

	/**
	 * 	Public variable for test no animation sprites (sprintings)
	 */	
	public tk2dSprite DestinationPrefab;
	public tk2dSpriteCollectionData starCollections = null;
	public tk2dSpriteCollectionData tileNoAnimationCollections = null;
	public Material[] textureTiles = null;

	public ParticleSystem[] particleFillSlots = null;
    public DoubleTimeFeature doubleTimeFeature;
    public FeverCoinTimer feverCoinTimer;

	private Vector3 initPositionCamera;

	// Dynamic vars.
	private int maxHeight;
	/// <summary>
	/// Both sizes are filled by SetupPuzzleData and stay 0 until it runs.
	/// </summary>
	private int maxWidth;


	/// <summary>
	/// Only this observer is registered as early as Awake; ChangeSpirit is added later, in
	/// OnEnableManager.
	/// </summary>
	private void Awake()
	{
		NotificationCenter.DefaultCenter().AddObserver(this.gameObject, "ShowMissionGoal");
	}

	// Get the Panel Manager transform
	public GameManager BoardPanel
	{
		get { return boardPanel; }
	}
	public Transform PanelsManager
	{
		get { return panelsManager; }
	}

	public Transform PiecesManager
	{
		get { return piecesManager; }
	}

	/// <summary>
	/// Returns null while boardPanel is unset; otherwise whatever WinningConditions component the
	/// board object carries.
	/// </summary>
	public WinningConditions WinningCondition
	{
		get 
		{
			if( boardPanel != null )
				return boardPanel.GetComponent<WinningConditions>();
			else
				return null;
		}
	}

	/// <summary>
	/// Pure pass-through to the LevelDataCollections singleton; no state is kept here.
	/// </summary>
	public PuzzleLevelData getLevelData( int level, Level_Type type )
	{
		return LevelDataCollections.getInstance().getLevelData( level, type );
	}
	
	/**	<summary>
	 * 	Awake when space scene manager is enabled.
	 */
	protected override void OnEnableManager ()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.Setup();
		// Every lookup is by scene object name, so renaming any of these objects in the scene
		// makes enable fail with a null reference.
		boardPanel					= GameObject.Find("GameManagerPanel").GetComponent<GameManager>();
		panelsManager				= boardPanel.transform.FindChild("PanelsManager");
		piecesManager				= boardPanel.transform.FindChild("PiecesManager");
		matchCamera					= GameObject.Find("MatchCamera").GetComponent<Camera>();
		initPositionCamera 			= matchCamera.transform.position;
		
		// Integer division truncates the ratio to two decimals before it becomes a float, so the
		// exact compare below can match: 768 by 1024 gives 76800/1024 = 75, then 0.75; 640 by 960
		// gives 66, then 0.66, so no scaling.
		float aspectRation			=  (Screen.width * 100 / Screen.height) / 100f;
        slotGoalPanel				= GameObject.Find("SlotGoalPanel");
        naitoMenu					= GameObject.Find("NaitoMenu").gameObject;
		
		if (aspectRation == 0.75f)
		{
			slotGoalPanel.transform.localScale	= new Vector3(1.15f,1.15f,1);
			naitoMenu.transform.localScale		= new Vector3(1.15f,1.15f,1);
		}
			
		matchBackground = GameObject.Find("MatchBackground").GetComponent<tk2dSpriteFromTexture>();

		// In DUMMY mode level 3 of the normal set is forced, so the scene can run without a level
		// chosen beforehand.
		if(NaitoGlobalSettings.DUMMY)
		{
			SceneProperties.CurrentLevel = LevelDataCollections.getInstance().getLevelData( 3, Level_Type.NORMAL );
		}

		// typeBackground 1 to 5 selects backgroundList[0] to [4]; any other value, including 0,
		// falls back to the first texture.
		if(SceneProperties.CurrentLevel.typeBackground == 1)
		{
			matchBackground.texture = backgroundList[0];
		}
		else if(SceneProperties.CurrentLevel.typeBackground == 2)
		{
			matchBackground.texture = backgroundList[1];
		}
		else if(SceneProperties.CurrentLevel.typeBackground == 3) 
		{
			matchBackground.texture = backgroundList[2];
		}
		else if(SceneProperties.CurrentLevel.typeBackground == 4)
		{
			matchBackground.texture = backgroundList[3];
		}
		else if(SceneProperties.CurrentLevel.typeBackground == 5)
		{
			matchBackground.texture = backgroundList[4];
		}
		else
		{
			matchBackground.texture = backgroundList[0];
		}

		// Rebuilds the sprite so the newly assigned texture is shown.
		matchBackground.ForceBuild();

		if (SceneProperties.CurrentLevel.type == Sys_LevelType.WAR)
		{
			warPlayerHealthCastle		= GameObject.Find("War - PlayerHealthCastle");
			warEnemyHealthCastle		= GameObject.Find("War - EnemyHealthCastle");

			scrollMiniMap				= GameObject.Find("CameraIconMap");

			backgroundMiniMap			= GameObject.Find("BackgroundMiniMap");

            // Needs warManager to have its castles assigned before this manager is enabled.
            enemyCastleIconMiniMap		= ZenvirixNaitoManager.Instance.warManager.EnemyCastle.transform.FindChild("IconMiniMap").gameObject;
			playerCastleIconMiniMap		= ZenvirixNaitoManager.Instance.warManager.HeroCastle.transform.FindChild("IconMiniMap").gameObject;
		}
		else
		{
			avatarSpiritLuna			= GameObject.Find("LunaSpiritIcon");
			
			treasure1Panel				= GameObject.Find("PanelTreasures1");
			
			othertreasurePanel			= GameObject.Find("OtherPanelTreasures");
			
			treasure2Panel				= GameObject.Find("PanelTreasures2");

			treasure3Panel				= GameObject.Find("PanelTreasures3");
			
            // Tooltip parts are children of the avatar found by name, and they start hidden until
            // ChangeSpirit shows them.
            tooltipPanel				= avatarSpiritLuna.transform.FindChild("BalloonTips").gameObject;
			
            tooltipRoot					= avatarSpiritLuna.transform.FindChild("FootBalloonTips").gameObject;
			tooltipText					= avatarSpiritLuna.transform.FindChild("TextBalloon").GetComponent<tk2dTextMesh>();
			            
            tooltipRoot.SetActive(false);
            tooltipText.gameObject.SetActive(false);
            tooltipPanel.SetActive(false);
		}

		// Default wait to undo max limit
		SceneProperties.isMaxSummon					= false;

		// Setup panel ready
		readyPanel									= GameObject.Find("ReadyPanel").gameObject;
		readyText									= GameObject.Find("ReadyText").GetComponent<tk2dTextMesh>();
		tapAnywhereText								= GameObject.Find("TapAnywhere").GetComponent<tk2dTextMesh>();

        // ChangeSpirit is observed only from enable onward, so spirit messages posted before it
        // are not handled here.
        NotificationCenter.DefaultCenter().AddObserver(this.gameObject, "ChangeSpirit");
	}
	
    /// <summary>
    /// Handles a ChangeSpirit notification whose data must be an AvatarSpiritData, or the cast
    /// throws; it does nothing when avatarSpiritLuna is null.
    /// </summary>
    private void ChangeSpirit(Notification data)
    {
        if (avatarSpiritLuna != null)
        {
            AvatarSpiritData paramSpirit    = (AvatarSpiritData)data.data;
            SpeakEmotion_Type param         = paramSpirit.EmotionType;
            tk2dSprite lunaIconSprite       = avatarSpiritLuna.GetComponent<tk2dSprite>();
                       
            // The message text is replaced on every call, even when the sprite already shows the
            // same emotion.
            tooltipText.text = paramSpirit.Message;

            // Sprite names are LUNA_ plus the enum name, so a value named Grin would give
            // LUNA_Grin, the sprite ChangeDefaultAvatar restores; on a match, no animation or
            // tooltip change runs.
            if (lunaIconSprite.CurrentSprite.name != "LUNA_" + param.ToString())
            {
                // Chain: a 0.2 second OpaqueScreenSprite step, then the sprite swap and tooltip
                // show, then a second step lasting the message's Duration, then
                // ChangeDefaultAvatar one second later.
                StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(lunaIconSprite, 0.2f, true, Color.white, 
                delegate {
                    lunaIconSprite.SetSprite("LUNA_" + param.ToString());
                    lunaIconSprite.Build();

                    tooltipRoot.SetActive(true);
                    tooltipText.gameObject.SetActive(true);
                    tooltipPanel.SetActive(true);

                    StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(lunaIconSprite, paramSpirit.Duration, false, Color.white, delegate {
                        // Invoked by its method name as a string, so renaming ChangeDefaultAvatar
                        // breaks this without a compile error.
                        Invoke("ChangeDefaultAvatar", 1.0f);
                    }));}));
            }       
        }
    }

    /// <summary>
    /// Restores LUNA_Grin and hides the tooltip, with 0.2 second OpaqueScreenSprite steps around
    /// the swap; it relies on avatarSpiritLuna being set, which ChangeSpirit checked before
    /// scheduling it.
    /// </summary>
    private void ChangeDefaultAvatar()
    {
        tk2dSprite lunaIconSprite = avatarSpiritLuna.GetComponent<tk2dSprite>();

        StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(lunaIconSprite, 0.2f, true, Color.white, 
        delegate {
            lunaIconSprite.SetSprite("LUNA_Grin");
            lunaIconSprite.Build();

            tooltipRoot.SetActive(false);
            tooltipText.gameObject.SetActive(false);
            tooltipPanel.SetActive(false);

            StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(lunaIconSprite, 0.2f, false, Color.white, null));}));
    }

	/// <summary>
	/// Uses matchCamera, readyPanel and readyText, so the notification must arrive after
	/// OnEnableManager has run.
	/// </summary>
	private void ShowMissionGoal()
	{
		/** BEGIN EVERYPLAY RECORDING LEVEL */
		if(Everyplay.IsSupported() && Everyplay.IsRecordingSupported() && SceneProperties.useEveryplayRecord)
			if(!Everyplay.IsRecording())
				Everyplay.StartRecording();
		/** END EVERYPLAY RECORDING LEVEL */

        if(Application.platform == RuntimePlatform.IPhonePlayer)
			ZenvirixNaitoManager.Instance.admobManager.ShowBannerLoadingScreen();
		else
			ZenvirixNaitoManager.Instance.admobManager.HideBannerALL();

		// The camera starts off to the side at x -40, so the board stays hidden behind the intro.
		matchCamera.transform.position = new Vector3(-40,initPositionCamera.y,initPositionCamera.z);

		// Each intro tween uses estimated (real) time, so it keeps running regardless of
		// Time.timeScale.
		LeanTween.moveLocalY(readyPanel.gameObject, -4.086311f, 2).setEase( LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
		
		// The text tilts 10 degrees down and then back up, 0.35 seconds each; then it plays the
		// ready sound and switches to a shake that setRepeat(-1) loops until ShowPuzzleBoard
		// cancels it.
		LeanTween.rotateAround(this.readyText.gameObject, Vector3.down, 10, 0.35f).setUseEstimatedTime(true).setOnComplete(delegate{
			LeanTween.rotateAround(this.readyText.gameObject, Vector3.up, 10, 0.35f).setUseEstimatedTime(true).setOnComplete( delegate{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.PLAY_READY_FX);

				// Cancelling first keeps the finished tilt tweens from overlapping the looping
				// shake.
				LeanTween.cancel(this.readyText.gameObject);
				LeanTween.rotateAround(this.readyText.gameObject, Vector3.up, 10, 1).setEase( LeanTweenType.easeShake).setLoopClamp().setUseEstimatedTime(true).setRepeat(-1);
			});
		});

		// Default units of Castle
		SceneProperties.indexCastle			= 0;
		SceneProperties.indexCreature		= 0;
		SceneProperties.indexDefender		= 0;

        // Only this call passes an action; a non-null action makes the goal panel's completion
        // call ReadyShowGame, which arms ShowPuzzleBoard about 1.5 seconds in.
        this.SetVisibleGoalPanel(true, new System.Action(this.ReadyShowGame));
		
		if (SceneProperties.CurrentLevel.type == Sys_LevelType.WAR)
		{
			LeanTween.moveLocalX(warPlayerHealthCastle, 1, 2).setEase( LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
			LeanTween.moveLocalX(warEnemyHealthCastle, -1.2f, 2).setEase( LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
			
			LeanTween.moveLocalY(scrollMiniMap, 14, 2).setEase( LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
			LeanTween.moveLocalY(backgroundMiniMap, 2.764501f, 2).setEase( LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
			LeanTween.moveLocalY(enemyCastleIconMiniMap, -11.64829f, 2).setEase( LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
			LeanTween.moveLocalY(playerCastleIconMiniMap, -11.64829f, 2).setEase( LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
		}
		else
		{
			ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowStatusLayout();
		}

		// Shows only the first main goal, so mainGoals needs at least one entry; the alert is
		// handed this GameObject and the name ShowPuzzleBoard.
		ZenvirixNaitoManager.Instance.eventManager.InfoAlert.ShowInfoWindow( SceneProperties.CurrentLevel.puzzleData.mainGoals[0].description, SceneProperties.CurrentLevel.puzzleData.mainGoals[0].mode, false, this.gameObject, "ShowPuzzleBoard");
		// Pause comes last, after every intro tween has been started.
		ZenvirixNaitoManager.Instance.eventManager.Pause();
	}

	/// <summary>
	/// Arms ShowPuzzleBoard; in a connected battle it also sends command K with value 1.
	/// </summary>
	private void ReadyShowGame()
	{
		this.canShowGame = true;
		if(SceneProperties.isBattleConnected){
			NaitoSocial.getInstance().SendCommand( 'K', "1" );
		}
	}

    /// <summary>
    /// Status true slides the panel to y 2.5 over 1.5 seconds, and any non-null action makes the
    /// completion call ReadyShowGame; status false slides it to y -5 over one second.
    /// </summary>
    public void SetVisibleGoalPanel(bool status, System.Action action = null)
    {
        if (status)
        {
            if(action != null)
                LeanTween.moveLocalY(slotGoalPanel, 2.5f, 1.5f).setEase( LeanTweenType.easeInOutQuart).setUseEstimatedTime(true).setOnComplete(this.ReadyShowGame);
            else
                LeanTween.moveLocalY(slotGoalPanel, 2.5f, 1.5f).setEase( LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
        }
        else
            LeanTween.moveLocalY(slotGoalPanel, -5f, 1).setEase( LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
    }

    /// <summary>
    /// Tweens the camera to x 0 when showing and -40 when hiding, over one second; the action runs
    /// on completion and may be null.
    /// </summary>
    public void SetVisiblePuzzleBoard(bool status, System.Action action = null)
    {
        // A call made during a move replaces that move, so its action always runs.
        LeanTween.cancel(matchCamera.gameObject);
        LeanTween.moveX(matchCamera.gameObject, status ? 0 : -40, 1).setEase( LeanTweenType.easeInOutQuart).setUseEstimatedTime(true).setOnComplete(action);
    }

	/// <summary>
	/// Gated twice: a connected battle must have entered the room, and canShowGame must be set by
	/// ReadyShowGame, so calls made before the goal panel finishes do nothing.
	/// </summary>
	public void ShowPuzzleBoard()
	{
		if (SceneProperties.isBattleConnected && !SceneProperties.enterRoom ) {
			return;
		}
		if( this.canShowGame ) {
			if(Everyplay.IsSupported() && Everyplay.IsRecordingSupported() && SceneProperties.useEveryplayRecord)
				if(Everyplay.IsRecording())
					Everyplay.TakeThumbnail();
			
			if( SceneProperties.isBattleConnected ) {
				NaitoSocial.getInstance().SendCommand( 'C', "1" );
			}
			
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.PLAY_GO_FX);
			
			// Cleared at once so that another call cannot replay the start sequence until
			// ReadyShowGame runs again.
			this.canShowGame = false;

			if( Application.platform == RuntimePlatform.IPhonePlayer )
				ZenvirixNaitoManager.Instance.admobManager.HideBannerALL();
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
            
            this.SetVisiblePuzzleBoard(true);
            			
			LeanTween.moveLocalX(naitoMenu, -6.8f, 1).setEase( LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
            
			// Stops the intro tweens, the endless shake included, before the GO! animation starts.
			LeanTween.cancel(this.readyPanel.gameObject);
			
			LeanTween.cancel(this.readyText.gameObject);

			this.readyText.text = "GO!";
			this.tapAnywhereText.text = string.Empty;
							
			LeanTween.scale(readyText.gameObject, new Vector2(20,20), 1).setEase( LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);

			StartCoroutine(ZenvirixScreenTools.OpaqueScreenText(this.readyText, 0.5f, true, Color.white, null));


			// Only NORMAL levels touch the HUD, treasure panels and avatar; level types other than
			// NORMAL and WAR skip both this block and the war block.
			if (SceneProperties.CurrentLevel.type == Sys_LevelType.NORMAL)
			{			
				ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideStatusLayout();
				
				// The treasure panel drops in for treasure games, and so does the opponent's in a
				// connected battle; clear-type games drop treasure2Panel over 2.2 seconds instead
				// of 2.
				if (JMFUtils.wc.IsTreasureGame) 
				{
					LeanTween.moveLocalY(treasure1Panel, 23.5f, 2).setEase(LeanTweenType.easeOutBounce).setUseEstimatedTime(true);
					if(SceneProperties.isBattleConnected)
						LeanTween.moveLocalY(othertreasurePanel, 23.5f, 2).setEase(LeanTweenType.easeOutBounce).setUseEstimatedTime(true);
						
				}
				if(JMFUtils.wc.IsClearCageGame || JMFUtils.wc.IsClearCaveGame || JMFUtils.wc.IsClearRockGame || JMFUtils.wc.IsClearLockedGame || JMFUtils.wc.IsClearFrostGame)
				{
					LeanTween.moveLocalY(treasure2Panel, 23.5f, 2.2f).setEase(LeanTweenType.easeOutBounce).setUseEstimatedTime(true);
				}

				StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(this.avatarSpiritLuna.GetComponent<tk2dSprite>(), 1f, false, Color.white, null));
			}

			// Resume and the StartValidationRule notification follow once the visuals have
			// started.
			ZenvirixNaitoManager.Instance.eventManager.Resume();
			NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "StartValidationRule");
			DestroyText();
			
			// Check war levels
			if ( SceneProperties.CurrentLevel.type == Sys_LevelType.WAR )
			{
				// Started on warManager by string name, so the coroutine methods there must keep
				// these exact names.
				ZenvirixNaitoManager.Instance.warManager.StartCoroutine("WarRoutines");
				ZenvirixNaitoManager.Instance.warManager.StartCoroutine("WarRoutinesDay");

				// Each defender's schedule runs only if its object is active at this moment.
				if(ZenvirixNaitoManager.Instance.warManager.arrowDefender.gameObject.activeSelf){
					ZenvirixNaitoManager.Instance.warManager.arrowDefender.RunSchedule();
				}

				if(ZenvirixNaitoManager.Instance.warManager.mageDefender.gameObject.activeSelf){
					ZenvirixNaitoManager.Instance.warManager.mageDefender.RunSchedule();
				}

				if(ZenvirixNaitoManager.Instance.warManager.mecanicDefender.gameObject.activeSelf){
					ZenvirixNaitoManager.Instance.warManager.mecanicDefender.RunSchedule();
				}
			}
		}
	}

	/// <summary>
	/// The five second delay leaves the one second GO! animations time to play before the panel is
	/// destroyed.
	/// </summary>
	private void DestroyText(){
		Destroy( this.readyPanel.gameObject, 5f );
	}

	/// <summary>
	/// Largest clamped row count, 0 until SetupPuzzleData runs.
	/// </summary>
	public int MaxHeight{
		get{
			return maxHeight;
		}
	}

	public int MaxWidth{
		get{
			return maxWidth;
		}
	}

	/**
	 * Setup initial panels according to global settings.
	 */
	public void SetupPuzzleData() 
	{
        // Looks the board up again, so this method does not depend on OnEnableManager having run
        // first.
        boardPanel = GameObject.Find("GameManagerPanel").GetComponent<GameManager>();
        panelsManager = boardPanel.transform.FindChild("PanelsManager");
        piecesManager = boardPanel.transform.FindChild("PiecesManager");
		
		// DUMMY mode also enables the data manager before forcing level 3 of the normal set.
		if (NaitoGlobalSettings.DUMMY)
        {
			ZenvirixNaitoManager.Instance.dataManager.EnableMe();
			// Mandatorio para la pantalla en BUILD
			SceneProperties.CurrentLevel = LevelDataCollections.getInstance().getLevelData( 3, Level_Type.NORMAL );

			// Init the current data level to save persistence
			SceneProperties.currentLevelResult = new CurrentDataLevel( SceneProperties.CurrentLevel.level.ToString(), SceneProperties.CurrentLevel.type, SceneProperties.CurrentLevel.levelType, 0, false, false, false, false, false, false );
        }
		else
		{		
			// Init the current data level to save persistence
			SceneProperties.currentLevelResult = new CurrentDataLevel( SceneProperties.CurrentLevel.level.ToString(), SceneProperties.CurrentLevel.type, SceneProperties.CurrentLevel.levelType, 0, false, false, false, false, false, false );
		}
				
		// Board size is the largest clamped row and column count of this level; rows are capped at 8
		// for war levels and 9 otherwise, columns at 9. Example: 10 rows of 7 columns in a normal
		// level gives a 9 by 7 board.
		maxHeight = maxWidth = 0;
		// pieceIndex walks the flat arrays in row-major order and is advanced only in the second
		// loop.
		int pieceIndex = 0;
		GameManager puzzleBoard = boardPanel;
		PuzzleData currentPuzzleData = SceneProperties.CurrentLevel.puzzleData;
		for(int i = 0; i < currentPuzzleData.list.Length; i++) 
		{
			int _height = 0;
			int _width = 0;

			if (SceneProperties.CurrentLevel.type == Sys_LevelType.WAR)
			{
				// Height is clamped from the total row count, so it is the same on every pass;
				// only the width depends on row i.
				_height = Mathf.Min(currentPuzzleData.list.Length, 8);
			}
			else
			{
				_height = Mathf.Min(currentPuzzleData.list.Length, 9);
			}
			maxHeight = Mathf.Max(maxHeight, _height);
			
			PuzzleRowData row = currentPuzzleData.list[i];
			_width = Mathf.Min( row.list.Length, 9 );
			maxWidth = Mathf.Max(maxWidth, _width);
		}

		// These sizes give numberOfPanels, the length used for every layout array below.
		puzzleBoard.boardHeight = maxHeight;
		puzzleBoard.boardWidth = maxWidth;

		int numberOfPanels = puzzleBoard.boardHeight * puzzleBoard.boardWidth;
        BoardLayout l = boardPanel.GetComponent<BoardLayout>();
		// init the array size
		l.initMe();
		l.panelArray = new int[numberOfPanels];
        l.pStrength = new int[numberOfPanels];
        l.pieceArray = new int[numberOfPanels];
        l.colorArray = new int[numberOfPanels];
        l.paramValues = new int[numberOfPanels];

        for (int i = 0; i < currentPuzzleData.list.Length; i++)
        {
            PuzzleRowData row = currentPuzzleData.list[i];
            for (int j = 0; j < row.list.Length; j++)
            {
                PuzzleColumnData col = row.list[j];
                l.panelArray[pieceIndex] = col.panelType;
                l.pStrength[pieceIndex] = col.strength;
                l.pieceArray[pieceIndex] = col.tileType;
                l.paramValues[pieceIndex] = col.paramValue;

                // tileId 0 means no tile and stores color -1 whatever the tileType; any other id
                // is looked up and its Index stored.
                if (col.tileId != 0)
                {
                    PuzzleTile tile = ItemPuzzleCollections.getInstance().getTile(col.tileId);
                    l.colorArray[pieceIndex] = tile.Index;
                }
                else
                {
                    l.colorArray[pieceIndex] = -1;
                }
                pieceIndex++;
            }
        }
        
	}
	
	/// <summary>
	/// Nothing is torn down on disable; observers added in Awake and OnEnableManager stay
	/// registered.
	/// </summary>
	protected override void OnDisableManager()
	{
	}
}
