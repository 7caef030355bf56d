/*
 * Drives the level-select map each time the room is entered. It fills the LevelSelect nodes from
 * saved progress and settles any pending level result and its rewards. It then decides whether the
 * newest level is being opened on this entry or was already open. That choice (isOpen) picks one
 * of two paths. The reveal path moves the avatar, pans the camera, runs the node icon through
 * firstAnimation, secondAnimation and thirdAnimation, plays a story conversation and then
 * tutorials. The plain path loops the highlight and starts swiping. Most UI steps are queued
 * through the Fungus GameController, so each Call lambda runs in order after the Say, Wait and
 * view commands queued before it.
 */
using UnityEngine;
using System.Collections.Generic;
using Fungus;

public class R_LevelStage : Room {
	/// <summary>
	/// Node initialised first, straight from puzzle data by its own Level and levelType, before the
	/// saved-progress loop runs, so it gets data even when nothing has been saved yet.
	/// </summary>
	public LevelSelect firstLevel;

	// page for dialog
	public Page lunaSpeakPage;
	public Page bubASpeakPage;

	// icon speak
	public tk2dSprite lunaSpeakIcon;
	public tk2dSprite bubaSpeakIcon;
	public GameObject avatarIcon;

	// view
	public View viewFrom;
	public View viewTo;

	// animation star
	public OpenStarAnimation starAnimation;
	/// <summary>
	/// True only on a visit with visitCount 0 and no saved record for normal level "1". It selects
	/// the full tutorial set and the short dialog wait, and it controls whether the avatar slides
	/// and the star burst plays.
	/// </summary>
	private bool isFirst = false;
	
	/// <summary>
	/// Vertical offset that places the avatar above a node: a node at local y 2.0 puts the avatar
	/// at y 2.85.
	/// </summary>
	private float marginAvatarIcon = 0.85F;

	/// <summary>
	/// False when this entry creates the saved record for LastLevel, meaning the level is opened
	/// now; true when the record already existed. It chooses between the reveal path and the plain
	/// path at the end of OnEnter.
	/// </summary>
	private bool isOpen = false;

	// variable level before
	LevelSelect levelBefore;

	/// <summary>
	/// Portrait collections. ShowLunaIconAvatar and ShowBubAIconAvatar pick one of these by the
	/// AvatarIcon name string, then pick a sprite named by a prefix plus the Avatar emotion string.
	/// </summary>
	public tk2dSpriteCollectionData lunaSpriteAvatar, bubaSpriteAvatar, archerSpriteAvatar, swordmanSpriteAvatar, wizardSpriteAvatar, 
									carpenterSpriteAvatar, octopusSpriteAvatar, moleSpriteAvatar, pirateSpriteAvatar, 
									bubaTankSpriteAvatar, bubaKingSpriteAvatar;

	/// <summary>
	/// Scene objects that always go into the navigation schedule, ahead of the HUD's own navigator
	/// buttons.
	/// </summary>
	public GameObject[] staticNavigators;

	// First Initialize Game
	void Awake () {
		// Registers for the ChangeAvatar notification, so the map avatar can be refreshed while
		// the room is live and not only at the end of OnEnter.
		NotificationCenter.DefaultCenter().AddObserver(this.gameObject, "ChangeAvatar");
	}

	void OnEnter()
	{
		SceneProperties.isBattleConnected = false;
	ZenvirixNaitoManager.Instance.admobManager.HideBannerALL();
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.Setup();

		PuzzleLevelData firstLevelData = ZenvirixNaitoManager.Instance.puzzleManager.getLevelData(firstLevel.Level, firstLevel.levelType);
		firstLevel.Init ( firstLevelData );

		if (visitCount == 0 && SettingCollections.getInstance().getCurrentLevel("1",Level_Type.NORMAL) == null ) isFirst = true;


		// Each NORMAL record fills the node LevelPlanet/Level<Id> and each HIDDEN record fills
		// LevelPlanet/LevelHidden<Id>, both under LevelSelectPanel. When that panel cannot be
		// found, the record is skipped.
		foreach(CurrentDataLevel result in SettingCollections.getInstance().ListCurrentLevel("%",Level_Type.NONE)) {
			GameObject levelPlanet = GameObject.Find("LevelSelectPanel");
			if(levelPlanet!=null) {
				if(result.GroupType==Level_Type.NORMAL) {
					LevelSelect levelSelect = levelPlanet.transform.FindChild("LevelPlanet").FindChild("Level" + result.Id).GetComponent<LevelSelect>();
					PuzzleLevelData levelNormal = ZenvirixNaitoManager.Instance.puzzleManager.getLevelData(int.Parse(result.Id),Level_Type.NORMAL);
					// A saved normal level with no puzzle data still gets a locked placeholder, so
					// its node can be initialised.
					if(levelNormal==null) {
						levelNormal = new PuzzleLevelData();
						levelNormal.level = int.Parse(result.Id);
						levelNormal.levelType = Level_Type.NORMAL;
						levelNormal.isLocked = true;
					}
					levelSelect.Init ( levelNormal );

					// LastLevel tracks the highest normal level seen, and BeforeLevel the one it
					// replaced; ties go to the later record because of <=. Example starting from
					// null: records 3 then 5 leave LastLevel 5 and BeforeLevel 3, and a later
					// record 4 changes nothing.
					if(SceneProperties.LastLevel==null) {
						SceneProperties.BeforeLevel = SceneProperties.LastLevel;
						SceneProperties.LastLevel = levelSelect;
					} else {
						if(SceneProperties.LastLevel.Level <= int.Parse(result.Id)) {
							SceneProperties.BeforeLevel = SceneProperties.LastLevel;
							SceneProperties.LastLevel = levelSelect;
						}
					}

					// Any normal node that has a saved record gets its icon tinted white.
					levelSelect.Icon.color = Color.white;
				} else if(result.GroupType==Level_Type.HIDDEN) {
					LevelSelect levelSelect = levelPlanet.transform.FindChild("LevelPlanet").FindChild("LevelHidden" + result.Id).GetComponent<LevelSelect>();
					PuzzleLevelData levelHidden = ZenvirixNaitoManager.Instance.puzzleManager.getLevelData(int.Parse(result.Id),Level_Type.HIDDEN);
					levelSelect.Init ( levelHidden );
				}
			}
		}

		int lastLevel = ZenvirixNaitoManager.Instance.dataManager.LastLevel;
		
		Level_Type levelType = ZenvirixNaitoManager.Instance.dataManager.LastLevelType;
		// A lastLevel of -1 means there is no finished level to settle. Otherwise each reward of
		// that level goes through ProcessRewardSpecific, SetRewardsTemp(-1, Level_Type.NONE) is
		// called, and data is saved. currentLevelResult is set for this span and cleared to null
		// at the end.
		if(lastLevel!=-1) {
			PuzzleLevelData resultData = LevelDataCollections.getInstance().getLevelData(lastLevel,levelType);
			CurrentDataLevel clevel = SettingCollections.getInstance().getCurrentLevel(resultData.level+"",resultData.levelType);
			SceneProperties.currentLevelResult = clevel;

			RewardData[] reward = resultData.Rewards;
							
			foreach(RewardData data in reward) {
				ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ProcessRewardSpecific(data, true);
			}

			ZenvirixNaitoManager.Instance.dataManager.SetRewardsTemp(-1, Level_Type.NONE);

			// Android saves the whole data set here, while other platforms save only the property
			// and tutorial parts. SaveData still runs at the end of OnEnter on every platform.
			if(Application.platform==RuntimePlatform.Android) {
				ZenvirixNaitoManager.Instance.dataManager.SaveData();
			} else {
				ZenvirixNaitoManager.Instance.dataManager.SaveNaitoDataProperty();
				ZenvirixNaitoManager.Instance.dataManager.SaveNaitoDataTutorials();
			}
			SceneProperties.currentLevelResult = null;
		}

		if(FB.IsLoggedIn) {
			// The score request carries the LastLevel number, so it must follow the node loop that
			// sets LastLevel.
			ZenvirixNaitoManager.Instance.eventManager.GetScore(@"http://scores.example/NaitoBattleClash/GetScore.php?currentLevel=" + SceneProperties.LastLevel.Level );
		}

		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.EnableMasking();

		// A visitCount of 0 or 1 counts as a first entry. Later entries only set the view on
		// LastLevel and start its looping highlight.
		if(visitCount<=1) { // first enter
			if(SceneProperties.LastLevel.Level==1) {
				// If level 1 has no saved record, one is added, isOpen stays false and the camera
				// pans to the node over 2 s; the avatar slides there in 1 s only when isFirst. If
				// the record exists, the avatar and the view jump straight to the node.
				if(SettingCollections.getInstance().getCurrentLevel(""+SceneProperties.LastLevel.Level, SceneProperties.LastLevel.levelType)==null) {

					PuzzleLevelData resultData = LevelDataCollections.getInstance().getLevelData(SceneProperties.LastLevel.Level, SceneProperties.LastLevel.levelType);
					CurrentDataLevel currentLevel = new CurrentDataLevel(resultData.level+"",resultData.type,resultData.levelType,0,false,false,false,false,true,false);
					SettingCollections.getInstance().AddResultData<CurrentDataLevel>(""+SceneProperties.LastLevel.Level, currentLevel);

					isOpen = false;
					if(isFirst) {
						LeanTween.moveLocal(avatarIcon, new Vector3(SceneProperties.LastLevel.transform.localPosition.x, SceneProperties.LastLevel.transform.localPosition.y + marginAvatarIcon), 1F);
					}
					GameController.PanToView( SceneProperties.LastLevel.GetComponent<View>() , 2F);
				} else {
					isOpen = true;
					avatarIcon.transform.localPosition = new Vector3(SceneProperties.LastLevel.transform.localPosition.x, SceneProperties.LastLevel.transform.localPosition.y + marginAvatarIcon);
					GameController.SetView( SceneProperties.LastLevel.GetComponent<View>() );
				}

				// A level opened now runs the full icon chain, which ends in thirdAnimation; an
				// already open level goes straight to the looping highlight.
				if(!isOpen) {
					firstAnimation();
				} else {
					thirdAnimation();
				}
			} else {
				if(SettingCollections.getInstance().getCurrentLevel(""+SceneProperties.LastLevel.Level, SceneProperties.LastLevel.levelType)==null) {
					PuzzleLevelData resultData = LevelDataCollections.getInstance().getLevelData(SceneProperties.LastLevel.Level, Level_Type.NORMAL);
					// Without puzzle data, a record with Sys_LevelType.NONE is stored and nothing
					// else happens in this branch. isOpen keeps its earlier value, and no view or
					// animation is set.
					if(resultData==null) {
						CurrentDataLevel currentLevel = new CurrentDataLevel(SceneProperties.LastLevel.Level+"",Sys_LevelType.NONE,Level_Type.NORMAL
							,0,false,false,false,false,false,false);
						SettingCollections.getInstance().AddResultData<CurrentDataLevel>(""+SceneProperties.LastLevel.Level, currentLevel);
					} else {
						CurrentDataLevel currentLevel = new CurrentDataLevel(resultData.level+"",resultData.type,resultData.levelType,0,false,false,false,false,true,false);
						SettingCollections.getInstance().AddResultData<CurrentDataLevel>(""+SceneProperties.LastLevel.Level, currentLevel);

						isOpen = false;
						LevelSelect levelBefore = SceneProperties.BeforeLevel;
						// The avatar starts on BeforeLevel and keeps its own z. It then slides to
						// LastLevel in 1 s while the camera pans over from BeforeLevel's view.
						avatarIcon.transform.localPosition = new Vector3(levelBefore.transform.localPosition.x, levelBefore.transform.localPosition.y + marginAvatarIcon, avatarIcon.transform.localPosition.z);
						if(!isFirst && !isOpen) {

							CurrentDataLevel levelBeforeData = SettingCollections.getInstance().getCurrentLevel(levelBefore.Level.ToString(),levelBefore.levelType);
							// create star animation
							OpenStarAnimation starAnim = Instantiate(starAnimation) as OpenStarAnimation;
							starAnim.transform.position = levelBefore.transform.position;
							// Star count is the number of met mini-goals on the previous level:
							// goals 1 and 3 met gives ShowStar(2).
							int x = 0;
							if(levelBeforeData.MiniGoal1Success) x += 1;
							if(levelBeforeData.MiniGoal2Success) x += 1;
							if(levelBeforeData.MiniGoal3Success) x += 1;
							starAnim.ShowStar( x );
						}
						// SetView before PanToView makes the pan start from the previous level,
						// not from wherever the camera was.
						GameController.SetView( levelBefore.GetComponent<View>() );
						GameController.PanToView( SceneProperties.LastLevel.GetComponent<View>() , 1F);

						if(!isFirst) LeanTween.moveLocal(avatarIcon, new Vector3(SceneProperties.LastLevel.transform.localPosition.x, SceneProperties.LastLevel.transform.localPosition.y + marginAvatarIcon),1F);

						firstAnimation();
					}
				} else {
					isOpen = true;
					avatarIcon.transform.localPosition = new Vector3(SceneProperties.LastLevel.transform.localPosition.x, SceneProperties.LastLevel.transform.localPosition.y + marginAvatarIcon);
					GameController.SetView( SceneProperties.LastLevel.GetComponent<View>() );

					thirdAnimation();
				}


			}
		} else {
			GameController.SetView( SceneProperties.LastLevel.GetComponent<View>() );

			thirdAnimation();
		}

		// Reveal path: the HUD is hidden, any story for LastLevel plays, then tutorials follow.
		// Plain path: swiping starts and masking is turned off, both queued.
		if(!isOpen) {
			GameController.Call(()=>{ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HiddenALL();});

			Stories stories = StoryConversationCollections.getInstance().getStory( SceneProperties.LastLevel.Level );
			if(stories != null && stories.conversations!=null) {
				GameController.Call(()=>{ZenvirixNaitoManager.Instance.eventManager.HUDCamera.EnableMasking();});
				// The wait is 5 s unless isFirst, in which case it is 1 s; either way it is queued
				// after the pans above.
				if(!isFirst) GameController.Wait(5);
				else GameController.Wait(1);

				int i = 0;
				foreach(SpeakConversation conv in stories.conversations) {
					// The four enemy speaker types use the bubA page and portrait, and every other
					// type uses the Luna page. SetString must come before the queued Show call,
					// because that call reads "Avatar" and "AvatarIcon" when it runs.
					if(conv.speakType == SpeakIcon_Type.BUBA || conv.speakType == SpeakIcon_Type.OCTOPUS || conv.speakType == SpeakIcon_Type.BUTANK  || conv.speakType == SpeakIcon_Type.BUBAKING) {
						GameController.Call(()=>{HideLunaIconAvatar();});
						GameController.SetString("Avatar",conv.emotionType.ToString());
						GameController.SetString("AvatarIcon",ZenvirixTools.GetName(conv.speakType));
						GameController.Call(()=>{ShowBubAIconAvatar();});
						GameController.SetPage(bubASpeakPage, PageController.Layout.FullSize);
					} else {
						GameController.Call(()=>{HideBubAIconAvatar();});
						GameController.SetString("Avatar",conv.emotionType.ToString());
						GameController.SetString("AvatarIcon",ZenvirixTools.GetName(conv.speakType));
						GameController.Call(()=>{ShowLunaIconAvatar();});	
						GameController.SetPage(lunaSpeakPage, PageController.Layout.FullSize);
					}	
					GameController.Say(conv.say);
					i++;
				}	
					// After the last line, both portraits are faded out.
					GameController.Call(()=>{HideLunaIconAvatar();});	
					GameController.Call(()=>{HideBubAIconAvatar();});	
			}
			// Queued after the conversation, so tutorials appear only when the dialog has
			// finished.
			GameController.Call(()=>{ShowProgressTutorial();});
		} else {
			GameController.Call(()=>{EnableSwipe();});
			GameController.Call(()=>{ZenvirixNaitoManager.Instance.eventManager.HUDCamera.DisableMasking();});
		}

		GameController.Call(()=>{ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowNaitopediaButton();});
		GameController.Call(()=>{ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideFacebookLoginButton();});

		// Called directly, so the avatar refresh happens at once rather than through the queue.
		ChangeAvatar(null);

		// Saves every time, also on entries that settled no result.
		ZenvirixNaitoManager.Instance.dataManager.SaveData();
	}

	/// <summary>
	/// Rebuilds the schedule from staticNavigators followed by the HUD's current navigator buttons;
	/// it is queued after each ShowALL in this class.
	/// </summary>
	void RefreshNavigator() {
		List<GameObject> listGameObject = new List<GameObject>();
		listGameObject.AddRange(staticNavigators);
		listGameObject.AddRange(ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ListButtonNavigator);
		ZenvirixNaitoManager.Instance.eventManager.NavigateSchedule(listGameObject.ToArray());
	}


	/// <summary>
	/// The stored profile texture is used only when it exists and NaitoSocial reports
	/// authentication, drawn at scale 0.165. Every other case clears the texture and sets the
	/// default icon sprite at scale 0.6.
	/// </summary>
	void ChangeAvatar(Notification data)
	{
		if(SceneProperties.imageAvatarFacebook != null) {
			if(NaitoSocial.getInstance().IsAuthenticated()) {
				GameObject icon = avatarIcon.transform.FindChild("AvatarIcon").gameObject;
				icon.GetComponent<tk2dSpriteFromTexture>().texture = SceneProperties.imageAvatarFacebook;
				icon.GetComponent<tk2dSprite>().scale = new Vector3(0.165F,0.165F,0.1F);
				icon.GetComponent<tk2dSprite>().Build();
				icon.GetComponent<tk2dSpriteFromTexture>().ForceBuild();
			} else {
				GameObject icon = avatarIcon.transform.FindChild("AvatarIcon").gameObject;
				icon.GetComponent<tk2dSpriteFromTexture>().texture = null;
				icon.GetComponent<tk2dSprite>().SetSprite(ZenvirixNaitoManager.Instance.eventManager.iconAvatar, "ICON-Avatar-default");
				icon.GetComponent<tk2dSprite>().scale = new Vector3(0.6F,0.6F,0.1F);
				icon.GetComponent<tk2dSprite>().Build();
			}
		} else {
				GameObject icon = avatarIcon.transform.FindChild("AvatarIcon").gameObject;
				icon.GetComponent<tk2dSpriteFromTexture>().texture = null;
				icon.GetComponent<tk2dSprite>().SetSprite(ZenvirixNaitoManager.Instance.eventManager.iconAvatar, "ICON-Avatar-default");
				icon.GetComponent<tk2dSprite>().scale = new Vector3(0.6F,0.6F,0.1F);
				icon.GetComponent<tk2dSprite>().Build();
		}
	}

	void ShowProgressTutorial() {
		// The first visit gets tutorials 1 to 8. Later entries get one tutorial for each unlocked
		// navigator type, in the order ITEM, ATTACKER, DEFENDER, GENERAL.
		if(isFirst) {
			GameController.Call(()=>{ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowALL();});
			GameController.Call(()=>{RefreshNavigator();});
			ShowTutorial(new string[]{"Tutorial1","Tutorial2","Tutorial3","Tutorial4","Tutorial5","Tutorial6","Tutorial7","Tutorial8"});
		} else {
			List<string> listTutorial = new List<string>();
			if(!ZenvirixNaitoManager.Instance.dataManager.NavigatorLocked(Navigator_Type.ITEM)) listTutorial.Add("Tutorial9");
			if(!ZenvirixNaitoManager.Instance.dataManager.NavigatorLocked(Navigator_Type.ATTACKER)) listTutorial.Add("Tutorial10");
			if(!ZenvirixNaitoManager.Instance.dataManager.NavigatorLocked(Navigator_Type.DEFENDER)) listTutorial.Add("Tutorial11");
			if(!ZenvirixNaitoManager.Instance.dataManager.NavigatorLocked(Navigator_Type.GENERAL)) listTutorial.Add("Tutorial12");

			// When the list is empty, nothing is queued here, not even ShowALL.
			if(listTutorial.Count>0) {
				GameController.Call(()=>{ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowALL();});
				GameController.Call(()=>{RefreshNavigator();});
				ShowTutorial(listTutorial.ToArray());
			}
		}
	}

	/// <summary>
	/// Resolves the ids in the given order and hands the whole list to the tutorial window in one
	/// call.
	/// </summary>
	void ShowTutorial(string[] tutorial) {
		List<TutorialData> listTutorial = new List<TutorialData>();
		foreach(string tutor in tutorial) {
			listTutorial.Add( ZenvirixNaitoManager.Instance.dataManager.getTutorialData(tutor) );
		}
		ZenvirixNaitoManager.Instance.eventManager.TutorialWindow.ShowTutorial(listTutorial, false);
	}

	/// <summary>
	/// The icon name picks the collection and the sprite prefix, and Luna is the fallback for any
	/// name not matched. Example: the ARCHER name with emotion string E gives sprite "Archer_E".
	/// The portrait fades in over 0.5 s.
	/// </summary>
	void ShowLunaIconAvatar() {
		string avatar = GameController.GetString("Avatar");
		string avatarIcon = GameController.GetString("AvatarIcon");

		lunaSpeakIcon.gameObject.SetActive(true);
		lunaSpeakIcon.enabled = true;
		// Only one portrait is active at a time; the bubA one is switched off at once, with no
		// fade.
		bubaSpeakIcon.gameObject.SetActive(false);
		bubaSpeakIcon.enabled = false;

		if(avatarIcon == ZenvirixTools.GetName( SpeakIcon_Type.SWORDMAN ) ) {
			lunaSpeakIcon.Collection = swordmanSpriteAvatar;
			lunaSpeakIcon.SetSprite("Swordman_" + avatar);
		} else if(avatarIcon == ZenvirixTools.GetName( SpeakIcon_Type.ARCHER ) ) {
			lunaSpeakIcon.Collection = archerSpriteAvatar;
			lunaSpeakIcon.SetSprite("Archer_" + avatar);
		} else if(avatarIcon == ZenvirixTools.GetName( SpeakIcon_Type.WIZARD ) ) {
			lunaSpeakIcon.Collection = wizardSpriteAvatar;
			lunaSpeakIcon.SetSprite("Wizard_" + avatar);
		} else if(avatarIcon == ZenvirixTools.GetName( SpeakIcon_Type.CARPENTER ) ) {
			lunaSpeakIcon.Collection = carpenterSpriteAvatar;
			lunaSpeakIcon.SetSprite("Carpenter_" + avatar);
		} else if(avatarIcon == ZenvirixTools.GetName( SpeakIcon_Type.MOLE ) ) {
			lunaSpeakIcon.Collection = moleSpriteAvatar;
			lunaSpeakIcon.SetSprite("Mole_" + avatar);
		} else if(avatarIcon == ZenvirixTools.GetName( SpeakIcon_Type.PIRATE ) ) {
			lunaSpeakIcon.Collection = pirateSpriteAvatar;
			lunaSpeakIcon.SetSprite("Pirate_" + avatar);
		} else {
			lunaSpeakIcon.Collection = lunaSpriteAvatar;
			lunaSpeakIcon.SetSprite("LUNA_" + avatar);
		}

		lunaSpeakIcon.Build();

		StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(lunaSpeakIcon, 0.5F, false, Color.white));
	}

	void ShowBubAIconAvatar() {
		string avatar = GameController.GetString("Avatar");
		string avatarIcon = GameController.GetString("AvatarIcon");

		lunaSpeakIcon.gameObject.SetActive(false);
		lunaSpeakIcon.enabled = false;
		bubaSpeakIcon.gameObject.SetActive(true);
		bubaSpeakIcon.enabled = true;

		// BUBA and BUBAKING both use the "bubAKing_" prefix but different collections. A name not
		// matched here leaves the previous collection and sprite in place, and they are still
		// rebuilt and faded in.
		if(avatarIcon == ZenvirixTools.GetName( SpeakIcon_Type.BUBA ) ) {
			bubaSpeakIcon.Collection = bubaSpriteAvatar;
			bubaSpeakIcon.SetSprite("bubAKing_" + avatar);
		} else if(avatarIcon == ZenvirixTools.GetName( SpeakIcon_Type.OCTOPUS ) ) {
			bubaSpeakIcon.Collection = octopusSpriteAvatar;
			bubaSpeakIcon.SetSprite("bUbA_Octopus_" + avatar);
		} else if(avatarIcon == ZenvirixTools.GetName( SpeakIcon_Type.BUTANK ) ) {
			bubaSpeakIcon.Collection = bubaTankSpriteAvatar;
			bubaSpeakIcon.SetSprite("bUbA_Tank_" + avatar);
		} else if(avatarIcon == ZenvirixTools.GetName( SpeakIcon_Type.BUBAKING ) ) {
			bubaSpeakIcon.Collection = bubaKingSpriteAvatar;
			bubaSpeakIcon.SetSprite("bubAKing_" + avatar);
		}
	
		bubaSpeakIcon.Build();

		StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(bubaSpeakIcon, 0.5F, false, Color.white));
	}

	void HideLunaIconAvatar() {
		// Fades out over 0.25 s and disables the portrait only in the completion callback, so it
		// stays visible during the fade.
		StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(lunaSpeakIcon, 0.25F, true , Color.white, ()=>{
			lunaSpeakIcon.enabled = false;
			lunaSpeakIcon.gameObject.SetActive(false);
		}));
	}

	void HideBubAIconAvatar() {
		StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(bubaSpeakIcon, 0.25F, true , Color.white, ()=>{
			bubaSpeakIcon.enabled = false;
			bubaSpeakIcon.gameObject.SetActive(false);
		}));
	}

	// Active swipe screen, return from other room
	void EnableSwipe() {
		// The view reset and the 1 s swipe pan between viewFrom and viewTo happen only while this
		// room is active. The HUD show and the navigator refresh are queued either way.
		if(Game.GetInstance().activeRoom.name == this.name) {
				GameController.SetView( SceneProperties.LastLevel.GetComponent<View>() );
				GameController.StartSwipePan( viewFrom, viewTo, 1F);
		}
		GameController.Call(()=>{ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowALL();});
		GameController.Call(()=>{RefreshNavigator();});
	}

	void EnableSwipeAlert() {
		if(Game.GetInstance().activeRoom.name == this.name) {
			GameController.SetView( SceneProperties.LastLevel.GetComponent<View>() );
			// Same as EnableSwipe, except the swipe-pan argument is 0 s.
			GameController.StartSwipePan( viewFrom, viewTo, 0F);
		}
		GameController.Call(()=>{ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowALL();});
		GameController.Call(()=>{RefreshNavigator();});
	}

	void DisableSwipe() {
		if(Game.GetInstance().activeRoom.name == this.name) {
			// Stopping is queued, so it takes effect after the commands already waiting, and only
			// while this room is active.
			GameController.Call(()=>{GameController.StopSwipePan();});
		}
	}

	void firstAnimation() {
		// Resets the icon to scale 1 and grows it to 1.1 over 1.5 s, then hands over to
		// secondAnimation.
		SceneProperties.LastLevel.Icon.transform.localScale = new Vector3(1F,1F,0.1F);
		LeanTween.scale( SceneProperties.LastLevel.Icon.gameObject, (Vector2) new Vector2(1.1F,1.1F) , 1.5F).setEase( LeanTweenType.easeOutQuad ).setOnComplete(secondAnimation);
	}

	void secondAnimation() {
		// Punch-eased scale toward 0.2 over 2 s while the icon switches to the green panel sprite,
		// ending in thirdAnimation.
		LeanTween.scale( SceneProperties.LastLevel.Icon.gameObject, (Vector2) new Vector2(0.2F,0.2F) , 2F).setEase( LeanTweenType.punch ).setOnComplete(thirdAnimation);
		SceneProperties.LastLevel.Icon.SetSprite("BG_StagePanel_GREEN");
		SceneProperties.LastLevel.Icon.Build();
	}

	void thirdAnimation() {
		// Both paths end here. A locked level is left still; an unlocked one ping-pongs toward
		// scale 1.1 and shows the green sprite.
		if(!SceneProperties.LastLevel.IsLocked) {
			LeanTween.scale( SceneProperties.LastLevel.Icon.gameObject, new Vector3(1.1F,1.1F,1F) , 1F).setEase( LeanTweenType.easeOutQuad ).setLoopPingPong();
			SceneProperties.LastLevel.Icon.SetSprite("BG_StagePanel_GREEN");
			SceneProperties.LastLevel.Icon.Build();
		}
	}

	void OnAvatarClick() {
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		// Opens achievements only when signed in; otherwise it just logs.
		if(NaitoSocial.getInstance().IsAuthenticated()) { 
			NaitoSocial.getInstance().ShowAchievement();
		} else {
			Debug.Log("Not signing");
		}
	}
}
