/*
 * Drives one mission alert window that is reused for the pre-level briefing, the
 * continue-after-failure prompt and the end-of-level result. SetupAlert caches child objects by
 * name once. Each public Show method then rewires the OK and Cancel buttons through ShowButton,
 * toggles panels and hands off to Refresh, which fills the level, goal and score views and finally
 * calls ShowMe. Button clicks reach this object or a caller's target by method name, so Retry,
 * GoHome, CancelEvent and the other private handlers are entry points. The tile list built by
 * ShowTileAvatar is later read by checkSlotAttacker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShowMissionAlert : AbstractAlertMessage
{
	//Local Var
	private ShowMission_Type missionType;
	private tk2dSprite okButtonIcon;
	private tk2dSprite cancelButtonIcon;
	private tk2dSprite lunaIcon;
	private tk2dTextMesh statusIcon;
	private tk2dTextMesh levelText;
	private tk2dSlicedSprite okButtonSprite;
	private tk2dUIItem okButton;
	private tk2dTextMesh okButtonText;
	private tk2dUIItem cancelButton;
	private tk2dTextMesh cancelButtonText;
	
	private GameObject yourScorePanel;
	private tk2dTextMesh lastScore;
	private GameObject closeButton;
	private GameObject gpgLeaderboardButton;
	private ShowButton_Type buttonType;
	
	/// <summary>
	/// Local button slots: OK or Cancel shown alone sits in the middle, and a pair is split left
	/// and right by ShowButton.
	/// </summary>
	private Vector3 positionLeft 		= Vector3.zero;
	private Vector3 positionMiddle 		= new Vector3(1.75f, 0f, 0f);
	private Vector3 positionRight 		= new Vector3(3.9f, 0f, 0f);
	
	public PuzzleLevelData levelData;
	private GoalPanel[] goalPanels;
	private LeaderBoardPanel leaderboardPanel;
	public GameObject templateIconTile;
	
	private GameObject iconTilePanel;
	/// <summary>
	/// listTypeAll is the fixed set of six tile types. listType is its per-level copy minus tiles
	/// excluded by the puzzle rules, and checkSlotAttacker checks heroes against it.
	/// </summary>
	private List<Slot_TilesType> listTypeAll;
	private List<Slot_TilesType> listType;
	
	private tk2dTextMesh hiddenTitle;
	
	private tk2dTextMesh validationText;
	
	private tk2dUIToggleControl everyplayCheckbox;
	private GameObject everyplayPanel;
	
	public ShowMissionAlert ()
	{
	}
	
	//Get Property
	public override Alert_MessageType MessageType
	{
		get{ return Alert_MessageType.SHOWMISSION; }
	}
	
	/// <summary>
	/// Maps the current missionType to a sprite name; CONTINUE and any other value fall through to
	/// the stress face.
	/// </summary>
	private string AvatarLuna 
	{
		get 
		{
			if( missionType == ShowMission_Type.ATTACK )
			{
				return "LUNA_Attack";
			}
			else if( missionType == ShowMission_Type.SUCCESS )
			{
				return "LUNA_Happy";
			}
			else if( missionType == ShowMission_Type.FAILED )
			{
				return "LUNA_Cry";
			}
			else
			{
				return "LUNA_Stress";
			}
		}
	}
	
	/// <summary>
	/// Resolves every child by its fixed name, so a renamed child breaks the matching lookup chain
	/// here. Whether the GPG leaderboard button is visible is decided once, from the sign-in state
	/// at setup time.
	/// </summary>
	protected override void SetupAlert ()
	{
		lunaIcon 			= transform.FindChild( "LunaIcon" ).GetComponent<tk2dSprite>();
		statusIcon 			= transform.FindChild( "StatusIcon" ).GetComponent<tk2dTextMesh>();
		levelText 			= transform.FindChild( "TitleImage" ).GetComponent<tk2dTextMesh>();
		closeButton 		= transform.FindChild("CloseButton").gameObject;
		AddCloseEventToObject( closeButton.GetComponent<tk2dUIItem>() );
		
		okButton 			= transform.FindChild( "PanelButton" ).FindChild( "OkButton" ).GetComponent<tk2dUIItem>();
		okButtonSprite		= okButton.GetComponent<tk2dSlicedSprite>();	
		cancelButton 		= transform.FindChild( "PanelButton" ).FindChild( "CancelButton" ).GetComponent<tk2dUIItem>();	
		// OK Button
		okButtonText 		= okButton.transform.FindChild( "TextMessage" ).GetComponent<tk2dTextMesh>();	
		okButtonIcon 		= okButton.transform.FindChild( "ButtonIcon" ).GetComponent<tk2dSprite>();
		
		cancelButtonText 	= cancelButton.transform.FindChild( "TextMessage" ).GetComponent<tk2dTextMesh>();	
		cancelButtonIcon 	= cancelButton.transform.FindChild( "ButtonIcon" ).GetComponent<tk2dSprite>();
		
		yourScorePanel 		= transform.FindChild( "Yourscore").gameObject;
		lastScore 			= yourScorePanel.transform.FindChild( "LastScore" ).GetComponent<tk2dTextMesh>();
		
		iconTilePanel 		= transform.FindChild( "TilePanel").gameObject;
		
		hiddenTitle 		= transform.FindChild( "HiddenTitle" ).GetComponent<tk2dTextMesh>();
		
		everyplayCheckbox	= transform.FindChild( "EveryplayCheckbox" ).GetComponent<tk2dUIToggleControl>();
		everyplayPanel 		= transform.FindChild( "EveryplayPanel").gameObject;
		
		validationText 		= transform.FindChild( "validationText" ).GetComponent<tk2dTextMesh>();
		validationText.text = string.Empty;
		
		gpgLeaderboardButton = transform.FindChild("GPGLeaderboard").gameObject;
		
		if( NaitoSocial.getInstance().IsAuthenticated() == true )
		{
			gpgLeaderboardButton.SetActive(true);
		}else
		{
			gpgLeaderboardButton.SetActive(false);
		}
			
		listType 			= new List<Slot_TilesType>();
		listTypeAll 		= new List<Slot_TilesType>();
		listTypeAll.Add(Slot_TilesType.Cloud);
		listTypeAll.Add(Slot_TilesType.Meteorit);
		listTypeAll.Add(Slot_TilesType.Moon);
		listTypeAll.Add(Slot_TilesType.Planet);
		listTypeAll.Add(Slot_TilesType.Star);
		listTypeAll.Add(Slot_TilesType.Sun);
		
		// Slot 0 holds the main goal and slots 1 to 3 hold the mini goals, matching the indices
		// Refresh writes.
		goalPanels 			= new GoalPanel[ 4 ];
		var goalPanel 			= transform.FindChild( "GoalPanel" );
		goalPanels[ 0 ] 		= goalPanel.FindChild( "MainGoal" ).GetComponent< GoalPanel >();
		goalPanels[ 1 ] 		= goalPanel.FindChild( "MiniGoal1" ).GetComponent< GoalPanel >();
		goalPanels[ 2 ] 		= goalPanel.FindChild( "MiniGoal2" ).GetComponent< GoalPanel >();
		goalPanels[ 3 ] 		= goalPanel.FindChild( "MiniGoal3" ).GetComponent< GoalPanel >();
		
		leaderboardPanel    = transform.FindChild( "LeaderBoard" ).GetComponent< LeaderBoardPanel >();
		leaderboardPanel.Init();
		
	}
	
	/// <summary>
	/// Pre-level briefing; does nothing if the alert is already showing.
	/// </summary>
	public void ShowMissionBriefing( PuzzleLevelData levelData, GameObject target, string firstEvent )
	{
		if( !IsShow )
		{
			SceneProperties.LastLevelOpen = levelData;
			
			// For example, a HIDDEN level gives "HIDDEN STAGE" in red; every other type is shown
			// in green.
			var lvlTypeMenu 		= levelData.levelType.ToString().ToUpper() + " STAGE";
			hiddenTitle.gameObject.SetActive(true);
			hiddenTitle.text			= lvlTypeMenu;
			
			if(levelData.levelType == Level_Type.HIDDEN)
			{
				hiddenTitle.color = Color.red;
			}else
			{
				hiddenTitle.color = Color.green;
			}

			// Swipe is disabled only when the level-stage room is active and its command queue is
			// empty.
			if( Fungus.Game.GetInstance() != null && Fungus.Game.GetInstance().activeRoom.name == "R_LevelStage" 
			   && Fungus.Game.GetInstance().commandQueue.CommandSize == 0 )
			{
				Fungus.Game.GetInstance().commandQueue.CallCommandMethod(Fungus.Game.GetInstance().activeRoom.gameObject, "DisableSwipe");
			}
			
			yourScorePanel.SetActive( false );
			missionType 			= ShowMission_Type.ATTACK;
			ShowButton(ShowButton_Type.OK, target, firstEvent);
			statusIcon.gameObject.SetActive( false );
			closeButton.SetActive( true );
			okButton.gameObject.SetActive( true );
			okButtonIcon.gameObject.SetActive( false );
			cancelButtonIcon.gameObject.SetActive( false );
			everyplayPanel.SetActive(false);
			
			// The record flag starts from the checkbox's current state, and CheckboxTrigger keeps
			// it in step afterwards. Without recording support it is forced off.
			if(Everyplay.IsSupported () && Everyplay.IsRecordingSupported ())
			{
				everyplayCheckbox.gameObject.SetActive( true );
				SceneProperties.useEveryplayRecord = everyplayCheckbox.IsOn;
			}else
			{
				everyplayCheckbox.gameObject.SetActive( false );
				SceneProperties.useEveryplayRecord = false;
			}
			
			var resultData 			= SettingCollections.getInstance().getCurrentLevel( levelData.level.ToString(), levelData.levelType );
			leaderboardPanel.Refresh( levelData );
			Refresh( levelData, resultData );
			// ShowTileAvatar must run before WarValidation, because checkSlotAttacker compares
			// heroes against the listType it rebuilds.
			ShowTileAvatar( true, levelData, resultData );

			if( levelData.type == Sys_LevelType.WAR )
			{
				// WarValidation may repoint the OK button to gotoCustomRoom, replacing the target
				// and event set by ShowButton above.
				WarValidation();
			}
			else
			{
				validationText.text = string.Empty;
				okButtonText.text = "Play";
				okButtonSprite.scale = new Vector3(1.0f, 1.0f, 0.1f);
			}

			// Runs after the war check, so for hidden levels the star count decides whether OK is
			// visible. Example: validate 30 with 25 stars hides OK and shows "Need 30 Star".
			if(levelData.levelType == Level_Type.HIDDEN)
			{
				if(ZenvirixNaitoManager.Instance.dataManager.CurrentStar >= levelData.validate)
				{
					okButton.gameObject.SetActive(true);
					okButtonIcon.gameObject.SetActive(false);
				}else
				{
					okButton.gameObject.SetActive(false);
					okButtonIcon.gameObject.SetActive(false);
					validationText.text = "You don't have enough star (Need "+levelData.validate+" Star)";
				}	
			}else
			{
				okButton.gameObject.SetActive(true);
				okButtonIcon.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Shown after a failed attempt. Score data comes from SceneProperties.currentLevelResult, and
	/// ShowTileAvatar(false) leaves the tile icons from the briefing in place.
	/// </summary>
	public void ShowContinueWindow( PuzzleLevelData levelData, GameObject target = null, string firstEvent = "", string secondEvent = "" )
	{
		if( !IsShow )
		{	
			hiddenTitle.gameObject.SetActive(false);
			
			closeButton.SetActive( false );
			yourScorePanel.SetActive( true );
			ShowButton(ShowButton_Type.OK_CANCEL, target, firstEvent, secondEvent);
			missionType 			= ShowMission_Type.CONTINUE;
			statusIcon.gameObject.SetActive(true);
			statusIcon.text 			= "MISSION FAILED!";
			okButtonIcon.gameObject.SetActive(true);
			cancelButtonIcon.gameObject.SetActive(true);
			everyplayPanel.SetActive(false);
			everyplayCheckbox.gameObject.SetActive( false );
			okButtonText.text 		= "Continue";
			cancelButtonText.text 	= "Give Up";
			
			leaderboardPanel.Refresh( levelData );
			leaderboardPanel.ConnectButton.SetActive (false);
			
			var resultData 			= SceneProperties.currentLevelResult;
			Refresh( levelData, resultData );
			ShowTileAvatar( false );
		
		}
	}
	
	/// <summary>
	/// End-of-level result. With hasButton false, only a Close button wired to HideMe appears.
	/// Otherwise an interstitial is requested and the buttons depend on whether the main goal
	/// succeeded.
	/// </summary>
	public void ShowMissionStatus( CurrentDataLevel levelResult, bool hasButton = true, GameObject target = null, string firstEvent = "", string secondEvent = "" )
	{
		if( !IsShow )
		{
			hiddenTitle.gameObject.SetActive(false);
			
			if( hasButton )
			{
				ZenvirixNaitoManager.Instance.admobManager.ShowInterstitialBanner();
			}
			
			var levelData 			= SceneProperties.CurrentLevel;
			
			closeButton.SetActive( false );
			yourScorePanel.SetActive( true );
			
			leaderboardPanel.Refresh( levelData );
			leaderboardPanel.ConnectButton.SetActive (false);
			
			if(Everyplay.IsSupported () && Everyplay.IsRecordingSupported ())
			{
				// The replay panel shows only if recording was chosen in the briefing.
				everyplayPanel.SetActive(SceneProperties.useEveryplayRecord);
				everyplayCheckbox.gameObject.SetActive( false );
				
			}else
			{
				everyplayCheckbox.gameObject.SetActive( false );
				everyplayPanel.SetActive(false);
			}

			if( hasButton )
			{
				if( levelResult.MainGoalSuccess )
				{
					missionType = ShowMission_Type.SUCCESS;
					// On success, a caller's target is used only when both event names are given;
					// otherwise Retry and GoHome on this object handle the clicks.
					if( target != null && firstEvent != string.Empty &&  secondEvent != string.Empty )
					{
						ShowButton(ShowButton_Type.OK_CANCEL, target, firstEvent, secondEvent);
					}
					else
					{
						ShowButton(ShowButton_Type.OK_CANCEL, gameObject, "Retry", "GoHome");
					}

					statusIcon.text 		= "YOU WIN!";
					okButtonText.text 		= "Replay";
					cancelButtonText.text 	= "Home";
					
					// Until the level counts as completed, Replay is hidden and Home is centred.
					if( !levelResult.HasCompleted )
					{
						okButton.gameObject.SetActive( false );
						cancelButton.transform.localPosition = positionMiddle;
					}
				}
				else
				{
					missionType 			= ShowMission_Type.FAILED;
					// On failure, only the first event name is required to use the caller's
					// target.
					if( target != null  && firstEvent != string.Empty )
					{
						ShowButton(ShowButton_Type.OK_CANCEL, target, firstEvent, secondEvent);
					}
					else
					{
						ShowButton(ShowButton_Type.OK_CANCEL, gameObject, "Retry", "GoHome");
					}
					
					statusIcon.text			= "YOU LOSE!";
					okButtonText.text 		= "Retry";
					cancelButtonText.text 	= "Home";
					
					// In a connected battle Retry is hidden, leaving Home centred.
					if(SceneProperties.isBattleConnected)
					{
						okButton.gameObject.SetActive( false );
						cancelButton.transform.localPosition = positionMiddle;
					}	
				}
				
				statusIcon.gameObject.SetActive( true );
			}
			else
			{
				ShowButton(ShowButton_Type.CANCEL, gameObject, "HideMe", string.Empty);
				missionType 			= ShowMission_Type.ATTACK;
				closeButton.SetActive( false );
				statusIcon.gameObject.SetActive( false );
				cancelButtonText.text 	= "Close";
			}
			okButtonIcon.gameObject.SetActive( false );
			cancelButtonIcon.gameObject.SetActive( false );
			

			Refresh( levelData, levelResult );
			// Overwrites the score that Refresh wrote with the live game score, because Refresh
			// runs first.
			lastScore.text 			= JMFUtils.gm.score.ToString();
			ShowTileAvatar( false );
		}
	}
	
	/// <summary>
	/// Sets up the OK button for war levels. It reads Attack if a configured hero's tile is
	/// available; otherwise it becomes a larger Custom Hero button that opens hero customisation.
	/// </summary>
	private void WarValidation()
	{
		if( !checkSlotAttacker() )
		{
			okButtonText.text 		= "Custom Hero";
			okButton.sendMessageTarget = gameObject;
			okButton.SendMessageOnClickMethodName = "gotoCustomRoom";
			okButtonSprite.scale = new Vector3(1.2f, 1.2f, 0.1f);
		}
		else
		{
			okButtonText.text 		= "Attack";
			okButtonSprite.scale = new Vector3(1.0f, 1.0f, 0.1f);
		}
		
	}
	
	/// <summary>
	/// With status false, only the panel is activated and the existing icons stay. With status
	/// true, levelData must be non-null and all icons are rebuilt.
	/// </summary>
	private void ShowTileAvatar( bool status, PuzzleLevelData levelData = null, CurrentDataLevel resultData = null )
	{
		iconTilePanel.SetActive(true);
		
		if( status )
		{
			listType.Clear();
			listType.AddRange(listTypeAll);
			
			var puzzleData  = levelData.puzzleData;
			tk2dSprite[] icons =iconTilePanel.GetComponentsInChildren<tk2dSprite>();
			foreach( tk2dSprite icon in icons )
			{
				GameObject.Destroy( icon.gameObject );
			}
			
			// A MAXTILE rule with validate 0 removes that tile type from listType.
			foreach( PuzzleRule puzzleRule in puzzleData.rules )
			{
				if( puzzleRule.Type == Sys_RuleType.MAXTILE && puzzleRule.validate == 0 )
				{
					listType.Remove(ItemPuzzleCollections.getInstance().getTypeTileToSlotType( puzzleRule.tileId ) );
				}
			}
			
			// The first icon sits at x 2.0 and each next one 0.85 further along; six types give
			// 2.0, 2.85, 3.7, 4.55, 5.4 and 6.25.
			int index = 1;
			float posTile = 0f;
			
			foreach(Slot_TilesType type in listType )
			{
				var tileSize = templateIconTile;
				var newTile = GameObject.Instantiate(tileSize) as GameObject;
				newTile.transform.parent = iconTilePanel.transform;
				newTile.transform.localScale = Vector3.one;
				if( index == 1 )
				{
					posTile = 2.0f;
				}
				else
				{
					posTile += 0.85f;
				}
				newTile.transform.localPosition = new Vector3( posTile, 0f, 0f );
				if(type == Slot_TilesType.Cloud)
				{
					newTile.GetComponent< tk2dSprite >().SetSprite( "TilePiece_Cloud_Idle_00001" );
				}else if(type == Slot_TilesType.Meteorit)
				{
					newTile.GetComponent< tk2dSprite >().SetSprite( "TilePiece_Meteorite_Idle_00001" );
				}else if(type == Slot_TilesType.Moon)
				{
					newTile.GetComponent< tk2dSprite >().SetSprite( "TilePiece_Moon_Idle_00001" );
				}else if(type == Slot_TilesType.Planet)
				{
					newTile.GetComponent< tk2dSprite >().SetSprite( "TilePiece_Planet_Idle_00001" );
				}else if(type == Slot_TilesType.Star)
				{
					newTile.GetComponent< tk2dSprite >().SetSprite( "TilePiece_Star_Idle_00001" );
				}else if(type == Slot_TilesType.Sun)
				{
					newTile.GetComponent< tk2dSprite >().SetSprite( "TilePiece_Sun_Idle_00001" );
				}
				
				newTile.GetComponent<tk2dSprite>().Build();
				index++;
			}
		}
	}
	
	/// <summary>
	/// Click handler. With at least one heart, it spends one and reloads the current scene. With
	/// none, it closes all alerts and opens the not-enough-lives alert, whose callback is
	/// CancelEvent.
	/// </summary>
	private void Retry()
	{
		if( ZenvirixNaitoManager.Instance.dataManager.CurrentHearts > 0 )
		{
			StartCoroutine( ZenvirixNaitoManager.Instance.eventManager.AudioScript.RemoveSound( 2f ) );
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound( PlayFx.CLICK );
			ZenvirixNaitoManager.Instance.dataManager.UseOneHeart();
			Application.LoadLevel( Application.loadedLevel );
			
		}else
		{
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
			ZenvirixNaitoManager.Instance.eventManager.NotEnoughAlert.ShowAlertNotEnough( Attribute_Type.LIVES, gameObject, "CancelEvent" , string.Empty );
		}
	}
	
	/// <summary>
	/// Returns from the not-enough alert by hiding all alerts and reopening this one after one
	/// second.
	/// </summary>
	private void CancelEvent()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound( PlayFx.CLICK );
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
		Invoke( "ShowMe", 1f );
	}
	
	/// <summary>
	/// IsGamePlay is set only outside connected battles, before the menu scene loads.
	/// </summary>
	private void GoHome()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound( PlayFx.CLICK );
		if( !SceneProperties.isBattleConnected )
		{
			SceneProperties.IsGamePlay = true;
		}
		Application.LoadLevel( "MenuScreen" );
	}
	
	private void gotoCustomRoom()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound( PlayFx.CLICK );
		ZenvirixNaitoManager.Instance.eventManager.CallMethod( "OnNavigator_HeroCustomClick" );
	}
	
	/// <summary>
	/// Stores levelData, fills the title, avatar, goals and score, then shows the alert; every Show
	/// path ends here. A null resultData marks all goals incomplete and sets the score to 0.
	/// </summary>
	private void Refresh( PuzzleLevelData levelData, CurrentDataLevel resultData )
	{
		this.levelData = levelData;
		
		levelText.text 		= "LEVEL " + levelData.level.ToString();
		lunaIcon.SetSprite( AvatarLuna );
		// Only the first main goal flagged isMainGoals fills slot 0.
		foreach( PuzzleRule goal in levelData.puzzleData.mainGoals )
		{
			if( goal.isMainGoals )
			{
				goalPanels[0].ReloadData( goal, (resultData == null) ? false : resultData.MainGoalSuccess );
				break;
			}
		}
		
		if(!SceneProperties.isBattleConnected)
		{
			// Starts at 1 because slot 0 holds the main goal. Mini goals 1 to 3 take their success
			// flags from resultData in order.
			int index = 1;
			foreach( PuzzleRule goal in levelData.puzzleData.miniGoals )
			{
				bool completedGoal = false;
				
				if( index == 1 )
				{
					completedGoal = (resultData == null) ? false : resultData.MiniGoal1Success;
				}
				else if( index == 2 )
				{
					completedGoal = (resultData == null) ? false : resultData.MiniGoal2Success;
				}
				else if( index == 3 )
				{
					completedGoal = (resultData == null) ? false : resultData.MiniGoal3Success;
				}
				goalPanels[ index ].ReloadData( goal,  completedGoal );
				index++;
			}
		}else
		{
			goalPanels[1].gameObject.SetActive(false);
			goalPanels[2].gameObject.SetActive(false);
			goalPanels[3].gameObject.SetActive(false);
		}
		
		if( resultData == null )
		{
			lastScore.text = "0";
		}
		else
		{
			lastScore.text = resultData.YourScore.ToString();
		}
		ShowMe();
	}
	
	//Private Function
	private bool checkSlotAttacker()
	{
		bool heroExist = false;
		bool inTile = false;
		foreach( SlotAttackerData heroAttacker in ZenvirixNaitoManager.Instance.dataManager.AllAttackerDataSettings )
		{
			if( heroAttacker.SlotLocked == false && heroAttacker.BuyData != null 
			   && heroAttacker.BuyData.Avatar.IndexOf( "None" ) == -1
			   && heroAttacker.BuyData.Avatar != null
			   && heroAttacker.BuyData.Avatar != string.Empty )
			{
				heroExist = true;
				inTile = listType.Contains( heroAttacker.Tiles );
				
				if( !inTile )
				{
					validationText.text = "There is no tile in your hero configuration.!!";
					return false;
				}
			}
		}
		
		if( heroExist && inTile )
		{
			validationText.text = string.Empty;
			return true;
		}
		else if( !heroExist )
		{
			validationText.text = "You have to configure your hero first.!!";
		}
		else 
		{
			validationText.text = "There is no tile in your hero configuration.!!";
		}
		return false;
	}
	
	/// <summary>
	/// OK alone or Cancel alone takes firstEvent and the middle slot. OK_CANCEL gives OK firstEvent
	/// on the left and Cancel secondEvent on the right. Any other type hides both buttons.
	/// </summary>
	private void ShowButton(ShowButton_Type type, GameObject target, string firstEvent, string secondEvent = "")
	{
		if( ShowButton_Type.OK == type )
		{
			okButton.gameObject.SetActive( true );
			okButton.sendMessageTarget = target;
			okButton.SendMessageOnClickMethodName = firstEvent;
			okButton.transform.localPosition = positionMiddle;
			
			cancelButton.gameObject.SetActive( false );
		}
		else if( ShowButton_Type.CANCEL == type )
		{
			okButton.gameObject.SetActive( false );
			
			cancelButton.gameObject.SetActive( true );
			cancelButton.sendMessageTarget = target;
			cancelButton.SendMessageOnClickMethodName = firstEvent;
			cancelButton.transform.localPosition = positionMiddle;
		}
		else if( ShowButton_Type.OK_CANCEL == type )
		{
			okButton.gameObject.SetActive( true );
			okButton.sendMessageTarget = target;
			okButton.SendMessageOnClickMethodName = firstEvent;
			okButton.transform.localPosition = positionLeft;
			
			cancelButton.gameObject.SetActive( true );
			cancelButton.sendMessageTarget = target;
			cancelButton.SendMessageOnClickMethodName = secondEvent;
			cancelButton.transform.localPosition = positionRight;
		}
		else
		{
			okButton.gameObject.SetActive( false );
			cancelButton.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// Click handler for the briefing checkbox.
	/// </summary>
	private void CheckboxTrigger()
	{
		SceneProperties.useEveryplayRecord = everyplayCheckbox.IsOn;
	}
	
	/// <summary>
	/// Replays the last recording only when recording is supported and none is in progress.
	/// </summary>
	private void ShowReplayEveryplay()
	{
		if(Everyplay.IsSupported () && Everyplay.IsRecordingSupported () && !Everyplay.IsRecording())
		{
			Everyplay.PlayLastRecording();
		}
	}
	
	private void ShowOpenEveryplay()
	{
		if(Everyplay.IsSupported())
		{
			Everyplay.Show();
		}
	}
}
