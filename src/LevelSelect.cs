/*
 * Builds and drives one level button on a level-select map. Init clones a panel prefab as the
 * clickable background, then either Locked or Unlock decorates it with an avatar panel, three
 * mini-goal stars and, while a hero reward is unearned, an animated hero sprite. Clicks reach this
 * component through tk2dUIItem send-message method names. A selected level passes through a chain
 * of named callbacks: OnLevelSelected, then AfterSuggestion, then the mission briefing, then
 * LoadLevel, then LoadPlayGame. Normal levels record themselves in SceneProperties.LastLevel, and
 * only that level pulses on press and release. A notification later adds the best friend score for
 * the level.
 */
using UnityEngine;
using System;
using System.IO;

public class LevelSelect : MonoBehaviour {

	/// <summary>
	/// Init overwrites this from the level data, so before Init the Level property parses the name
	/// using this inspector value.
	/// </summary>
	public Level_Type levelType = Level_Type.NORMAL;
	public GameObject panelItem;
	private bool isLocked;
	public GameObject IconGoal;

	private tk2dUIItem item;
	private tk2dSprite icon;
	private PuzzleLevelData levelData;
	private ZenvirixEventUIManager eventManager;

	//Icon Goals
	private GameObject iconPanel;
	private GameObject iconPanelAvatar;
	private GameObject IconGoal1;
	private GameObject IconGoal2;
	private GameObject IconGoal3;
	private GameObject rewardHero;

	/// <summary>
	/// The full and empty star scales are equal, so swapping a star's sprite never changes its
	/// size.
	/// </summary>
	private Vector3 fixScaleFull = new Vector3(1.2f,1.2f,0.1f);
	private Vector3 fixScaleEmpty = new Vector3(1.2f,1.2f,0.1f);
	private Vector3 fixScalePanel = new Vector3(0.8f,0.8f,0.1f);
	/// <summary>
	/// Makes Init run once, so a second call neither clones another panel nor registers the
	/// observer again.
	/// </summary>
	private bool init;
	/// <summary>
	/// True while the lock punch tween runs, so rapid clicks on a locked level don't stack tweens;
	/// the tween's completion clears it.
	/// </summary>
	private bool isAnimateLock = false;

	private tk2dTextMesh levelText;
	/// <summary>
	/// Group-separated integer format: a score of 12345 renders as 12,345 where the current
	/// culture's group separator is a comma.
	/// </summary>
	private string formatString = "{0:#,##0}";

	#region PROPERTIES
	public tk2dUIItem Item{
		get{
			return item;
		}
	}

	public tk2dSprite Icon{
		get{
			return icon;
		}
	}

	public bool IsLocked{
		get{
			return isLocked;
		}
	}

	/// <summary>
	/// Parses the number from the GameObject name, such as "Level12" giving 12 or "LevelHidden3"
	/// giving 3. Any other characters left after the prefix is removed make int.Parse throw a
	/// FormatException.
	/// </summary>
	public int Level{
		get{
			if(levelType == Level_Type.HIDDEN)
				return int.Parse(transform.name.Replace("LevelHidden",string.Empty));
			else
				return int.Parse(transform.name.Replace("Level",string.Empty));
		}
	}
	#endregion

	#region UNITY_DEVELOPMENT
	/// <summary>
	/// The order matters. The panel, item and icon must exist, and levelData and levelType must be
	/// set, before Locked or Unlock run, because both use them and Unlock also reads Level and the
	/// rewards.
	/// </summary>
	public void Init(PuzzleLevelData pLevelData){
		if(!init){
			
			gameObject.SetActive(true);

			iconPanel = createPanelIcon(panelItem,"Panel","BG_StagePanel_BLUE",transform,Vector3.zero,fixScalePanel);
			item = iconPanel.GetComponent<tk2dUIItem>();
			// The message names set in Locked and Unlock are looked up on this GameObject, which
			// is how clicks reach the private handlers below.
			item.sendMessageTarget = gameObject;
			icon = iconPanel.GetComponent<tk2dSprite>();

			eventManager = ZenvirixNaitoManager.Instance.eventManager;
			levelData = pLevelData;
			levelType = pLevelData.levelType;
			if(pLevelData.isLocked){
				Locked();
			}
			else{
				Unlock();
			}

			levelText = GetComponent<tk2dTextMesh>();
			if(levelType == Level_Type.NORMAL){
				// Each normal level shifts the previous LastLevel into BeforeLevel. After a map
				// initializes its normal levels in order, LastLevel is the last one initialized.
				SceneProperties.BeforeLevel = SceneProperties.LastLevel;
				SceneProperties.LastLevel = this;
				levelText.text = ""+levelData.level;
			}
			else{
				levelText.text = "^cf00fH"+levelData.level;
			}
			init = true;
			// The notification calls the private method of the same name on this object.
			NotificationCenter.DefaultCenter().AddObserver(gameObject,"LoadLeaderboardFacebook");
		}
	}

	/// <summary>
	/// Size comes from the sprite's scale. The transform is reset to unit scale after parenting, so
	/// the parent's scale does not shrink or grow the clone again.
	/// </summary>
	private GameObject createPanelIcon(GameObject template, string name, string sprite, Transform parent, Vector3 localPosition, Vector3 localScale){
		GameObject gameObj = Instantiate(template,Vector3.zero,Quaternion.identity) as GameObject;
		gameObj.GetComponent<tk2dSprite>().SetSprite(sprite);
		gameObj.GetComponent<tk2dSprite>().scale = localScale;
		gameObj.GetComponent<tk2dSprite>().Build();
		gameObj.transform.parent = parent;
		gameObj.transform.localPosition = localPosition;
		gameObj.transform.localScale = Vector3.one;
		gameObj.name = name;
		return gameObj;
	}

	/// <summary>
	/// Turns off the panel's press tween so it doesn't fight the punch on the lock avatar created
	/// in Locked.
	/// </summary>
	private void OnLevelLocked(){
		if(!isAnimateLock){
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.LOCK_CLICK);

			((tk2dUITweenItem)item.GetComponent<tk2dUITweenItem>()).enabled = false;
			isAnimateLock = true;
			LeanTween.scale(iconPanelAvatar.gameObject, new Vector2(0.3f,0.3f),1f)
				.setEase(LeanTweenType.punch).setOnComplete(()=>{
					isAnimateLock = false;
				});
		}
	}

	/// <summary>
	/// Acts only while the Fungus command queue is empty. The event manager calls AfterSuggestion
	/// back by name once the buy suggestion is done.
	/// </summary>
	private void OnLevelSelected(){
		if(Fungus.Game.GetInstance().commandQueue.CommandSize == 0){
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			ZenvirixNaitoManager.Instance.eventManager.ShowSuggestionBuyItem(gameObject,"AfterSuggestion",levelData.type);
		}
	}

	/// <summary>
	/// While any alert is still showing, this hides them and retries after 0.5 s. Once none remain,
	/// it opens the briefing from the tap point, converted through the HUD camera, with LoadLevel
	/// as the callback.
	/// </summary>
	private void AfterSuggestion(){
		if(ZenvirixNaitoManager.Instance.eventManager.IsAlertMessageShow){
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			Invoke("AfterSuggestion",0.5f);
		}
		else{
			Vector3 currentPosition = Input.mousePosition;
			Vector3 posGUI = eventManager.HUDCamera.GetComponent<Camera>().ScreenToWorldPoint(currentPosition);
			eventManager.ShowMissionAlert.fromPositionCenter = posGUI;
			eventManager.ShowMissionAlert.ShowMissionBriefing(levelData,gameObject,"LoadLevel");
		}
	}

	/// <summary>
	/// Checks for a heart but does not spend it here. LoadPlayGame spends it as the loading
	/// screen's delegate after the transition. CurrentLevel is set first so the next scene can read
	/// it. With zero hearts it shows the not-enough-lives alert instead.
	/// </summary>
	private void LoadLevel(){
		if(ZenvirixNaitoManager.Instance.dataManager.CurrentHearts > 0){
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK_ATTACK);
			StartCoroutine(ZenvirixNaitoManager.Instance.eventManager.AudioScript.RemoveSound(20f));
			eventManager.LoadingScreen.delegateEvent = LoadPlayGame;
			SceneProperties.CurrentLevel = levelData;
			eventManager.CallMethod("OnR_LoadingScreen_Transition");
			eventManager.HideAllAlert();
		}
		else{
			eventManager.HideAllAlert();
			eventManager.NotEnoughAlert.ShowAlertNotEnough(Attribute_Type.LIVES,null,string.Empty,string.Empty);
		}
	}

	/// <summary>
	/// PUZZLE levels load the "NaitoPuzzle" scene; every other type loads "NaitoWar".
	/// </summary>
	private void LoadPlayGame(){
		ZenvirixNaitoManager.Instance.dataManager.UseOneHeart();
		if(levelData.type == Sys_LevelType.PUZZLE){
			Application.LoadLevel("NaitoPuzzle");
		}
		else{
			Application.LoadLevel("NaitoWar");
		}
	}

	/// <summary>
	/// The avatar is a clone of the clickable panel. Its UI item, collider and tween are destroyed
	/// so only the parent panel takes clicks. Unlock does the same for its avatar.
	/// </summary>
	public void Locked(){
		iconPanelAvatar = createPanelIcon(panelItem,"AvatarPanel","SLOT_LOCKED",iconPanel.transform,new Vector3(0.002f, 0.035f, 0f),fixScalePanel);
		iconPanelAvatar.GetComponent<tk2dSprite>().SortingOrder = 0;
		Destroy(iconPanelAvatar.GetComponent<tk2dUIItem>());
		Destroy(iconPanelAvatar.GetComponent<CircleCollider2D>());
		Destroy(iconPanelAvatar.GetComponent<tk2dUITweenItem>());

		// Locked buttons get no down or release handlers, so they never pulse.
		item.SendMessageOnClickMethodName = "OnLevelLocked";
		
		isLocked = true;
		icon.SetSprite("BG_StagePanel_RED");
		icon.Build();
	}

	public void Unlock(){
		isLocked = false;
		item.enabled = true;
		item.SendMessageOnClickMethodName = "OnLevelSelected";

		item.SendMessageOnDownMethodName = "OnMouseDownStart";
		item.SendMessageOnReleaseMethodName = "OnMouseReleaseStart";

		// Every star starts empty. The progress check below hides the stars, or fills them one by
		// one.
		string iconSprite = "ICON_Goals_Result_star-empty";

		IconGoal1 = createPanelIcon(IconGoal,"Minigoal1",iconSprite,transform,new Vector3(-0.18f, 0.31f,0f),Vector3.one);
		IconGoal2 = createPanelIcon(IconGoal,"Minigoal2",iconSprite,transform,new Vector3(0f, 0.38f,0f),Vector3.one);
		IconGoal3 = createPanelIcon(IconGoal,"Minigoal3",iconSprite,transform,new Vector3(0.18f, 0.31f,0f),Vector3.one);

		if(levelData.type == Sys_LevelType.PUZZLE){
			iconPanelAvatar = createPanelIcon(panelItem,"AvatarPanel","BG_StagePanel_Puzzle",iconPanel.transform,new Vector3(0.002f, 0.035f, 0f),fixScalePanel);
		}
		else{
			iconPanelAvatar = createPanelIcon(panelItem,"AvatarPanel","BG_StagePanel_Battle",iconPanel.transform,new Vector3(0.002f, 0.035f, 0f),fixScalePanel);
		}
		iconPanelAvatar.GetComponent<tk2dSprite>().SortingOrder = 0;
		Destroy(iconPanelAvatar.GetComponent<tk2dUIItem>());
		Destroy(iconPanelAvatar.GetComponent<CircleCollider2D>());
		Destroy(iconPanelAvatar.GetComponent<tk2dUITweenItem>());

		// Progress is looked up by the level number as a string plus the level type. A null result
		// means the level has never been played.
		CurrentDataLevel data = SettingCollections.getInstance().getCurrentLevel(""+Level,levelType);

		// With no progress or a failed main goal, slot 0 is passed so any hero reward is shown,
		// whatever its Validate slot.
		if(data == null || !data.MainGoalSuccess){
			IconGoal1.SetActive(false);
			IconGoal2.SetActive(false);
			IconGoal3.SetActive(false);
			CreateRewardSprite(levelData.Rewards,false,0);
		}
		else{
			// Each unfinished mini-goal passes its own slot, with isSuccess always false here.
			// Only a hero reward whose Validate equals that slot is shown, and rewardHero keeps
			// the last sprite created.
			if(data.MiniGoal1Success){
				IconGoal1.GetComponent<tk2dSprite>().SetSprite("ICON_Goals_Result_star-full");
				IconGoal1.GetComponent<tk2dSprite>().scale = fixScaleFull;
			} 
			else{
				IconGoal1.GetComponent<tk2dSprite>().SetSprite("ICON_Goals_Result_star-empty");
				IconGoal1.GetComponent<tk2dSprite>().scale = fixScaleEmpty;
				CreateRewardSprite(levelData.Rewards,data.MiniGoal1Success,1);
			}

			if(data.MiniGoal2Success){
				IconGoal2.GetComponent<tk2dSprite>().SetSprite("ICON_Goals_Result_star-full");
				IconGoal2.GetComponent<tk2dSprite>().scale = fixScaleFull;
			}
			else{
				IconGoal2.GetComponent<tk2dSprite>().SetSprite("ICON_Goals_Result_star-empty");
				IconGoal2.GetComponent<tk2dSprite>().scale = fixScaleEmpty;
				CreateRewardSprite(levelData.Rewards,data.MiniGoal2Success,2);
			}

			if(data.MiniGoal3Success){
				IconGoal3.GetComponent<tk2dSprite>().SetSprite("ICON_Goals_Result_star-full");
				IconGoal3.GetComponent<tk2dSprite>().scale = fixScaleFull;
			}
			else{
				IconGoal3.GetComponent<tk2dSprite>().SetSprite("ICON_Goals_Result_star-empty");
				IconGoal3.GetComponent<tk2dSprite>().scale = fixScaleEmpty;
				CreateRewardSprite(levelData.Rewards,data.MiniGoal3Success,3);
			}

			IconGoal1.GetComponent<tk2dSprite>().Build();
			IconGoal2.GetComponent<tk2dSprite>().Build();
			IconGoal3.GetComponent<tk2dSprite>().Build();
		}

		// Hidden levels keep the same red background that Locked uses; normal ones turn blue.
		if(levelType == Level_Type.HIDDEN){
			icon.SetSprite("BG_StagePanel_RED");
		}
		else{
			icon.SetSprite("BG_StagePanel_BLUE");
		}

		icon.Build();
	}
		
	/// <summary>
	/// Takes the first HERO reward that matches, then breaks. For example, rewards holding one HERO
	/// with Validate 2 show nothing for slot 1, but show it for slot 2 or slot 0. A true isSuccess
	/// skips every reward.
	/// </summary>
	private void CreateRewardSprite(RewardData[] rewards,bool isSuccess,int slot){
		foreach ( RewardData reward in rewards){
			if(reward.Type == General_Type.HERO && !isSuccess){
				if(reward.Validate == slot || slot == 0){
					rewardHero = createPanelIcon(IconGoal,"RewardHero","ICON_Goals_Result_star-empty",transform,Vector3.zero,new Vector3(1.5f,1.5f,0.1f));
					rewardHero.GetComponent<tk2dSprite>().SortingOrder = 10;
					tk2dSpriteAnimator rewardAnimator = rewardHero.AddComponent<tk2dSpriteAnimator>();

					//Force building for autoload animation
					tk2dSprite reward2D = rewardHero.GetComponent<tk2dSprite>();
					reward2D.Build();

					//Find the hero blueprint for retrieving the right animation
					HeroBuyData heroData = DataBuyCollections.getInstance().getHeroBuyDataByRefId(""+reward.Id);

					//Find first hero in the scene
					SpriteController hueroRef = null;
					// Expects warManager.listHero to hold a hero whose name equals
					// heroData.Avatar. If none does, hueroRef stays null and the next lookup
					// throws.
					foreach(SpriteController herox in ZenvirixNaitoManager.Instance.warManager.listHero){
						if(herox.name == heroData.Avatar){
							hueroRef = herox;
							break;
						}
					}

					//Reuse the animation library of the hero's CreatureAnimatorModel
					CreatureAnimatorModel creature = hueroRef.AttributesChild.Anim.GetComponent<CreatureAnimatorModel>();
					rewardAnimator.Library = creature.Animator.Library;
					// For example, an Avatar of "Knight" plays the clip "Hero_Knight_Idle" from
					// the borrowed library.
					string animName =  "Hero_"+heroData.Avatar+"_Idle";
					rewardAnimator.Play(animName);

					break;
				}
			}
		}
	}

	/// <summary>
	/// Only the level matching LastLevel's number reacts: pressing stops its pulse.
	/// </summary>
	private void OnMouseDownStart(){
		if(SceneProperties.LastLevel.Level == Level){
			if(LeanTween.isTweening(iconPanel)){
				LeanTween.cancel(iconPanel);
			}
		}
	}

	/// <summary>
	/// Releasing resets the panel's scale, then restarts an endless ping-pong between scale 1 and
	/// 1.1, each leg taking 1 s, unless a tween is already running.
	/// </summary>
	private void OnMouseReleaseStart(){
		if(SceneProperties.LastLevel.Level == Level){
			iconPanel.transform.localScale = Vector3.one;
			if(!LeanTween.isTweening(iconPanel)){
				LeanTween.scale(iconPanel, new Vector2(1.1f, 1.1f),1f)
					.setEase(LeanTweenType.easeOutQuad).setLoopPingPong();
			}
		}
	}

	/// <summary>
	/// Picks the highest score for this level's id and type. The strict comparison keeps the first
	/// of equal scores, so the scores 300, 500, 500 select the first 500.
	/// </summary>
	private void LoadLeaderboardFacebook(){
		if(SceneProperties.facebookLeaderboards == null)
			return;

		LeaderboardScore myScore = null;
		foreach(LeaderboardScore score in SceneProperties.facebookLeaderboards){				
			if(score.levelId == levelData.level && score.levelType == levelData.levelType){
				if(myScore == null){
					myScore = score;
				}
				else{
					if(myScore.score < score.score){
						myScore = score;
					}
				}
			}
		}

		if(myScore != null){
			// Reuses a child named "LeaderboardFacebook" if one exists. Otherwise it creates the
			// event manager's prefab as a child placed 0.25 units to the left.
			Transform FriendFBPrefab = transform.FindChild("LeaderboardFacebook");
			GameObject FriendFB;
			if(FriendFBPrefab == null){
				FriendFB = Instantiate(ZenvirixNaitoManager.Instance.eventManager.leaderboardFacebook,transform.position,transform.rotation) as GameObject;
				FriendFB.transform.parent = transform;
				FriendFB.transform.localPosition = new Vector3(-0.25f, 0f, 0f);
				FriendFB.transform.localScale = Vector3.one;
			}
			else{
				FriendFB = FriendFBPrefab.gameObject;
			}
			FriendFB.gameObject.SetActive(true);
			tk2dSpriteFromTexture avatarBox = FriendFB.GetComponent<tk2dSpriteFromTexture>();

			// The tk2dSprite is added first, so the texture component has a sprite to build into.
			if(avatarBox == null){
				FriendFB.gameObject.AddComponent<tk2dSprite>();
				avatarBox = FriendFB.gameObject.AddComponent<tk2dSpriteFromTexture>();
			}
			// The avatar is read from FacebookImages/<userId>.png under persistentDataPath.
			// Without that file, the box is shown but its picture, name and score are left
			// unchanged.
			string persitenBaseFolderPath = Path.Combine(Application.persistentDataPath,"FacebookImages");
			string pathIfoFacebook = Path.Combine(persitenBaseFolderPath,myScore.userId+".png");
			if(File.Exists(pathIfoFacebook)){
				byte[] fileData = File.ReadAllBytes(pathIfoFacebook);
				// LoadImage resizes the texture to the decoded image, so 64x64 is only the initial
				// size.
				Texture2D newTexture = new Texture2D(64,64);
				newTexture.LoadImage(fileData);
				avatarBox.texture = newTexture;

				avatarBox.ForceBuild();
				avatarBox.GetComponent<tk2dSprite>().SortingOrder = 20;
				avatarBox.GetComponent<tk2dSprite>().scale = new Vector3(0.65f, 0.65f, 0.1f);

				tk2dTextMesh nameTxt = FriendFB.transform.FindChild("Name").GetComponent<tk2dTextMesh>();
				tk2dTextMesh scoreTxt =  FriendFB.transform.FindChild("Score").GetComponent<tk2dTextMesh>();
				nameTxt.text = myScore.userName;
				scoreTxt.text = string.Format(formatString,myScore.score);
			}
		}
	}
	#endregion
}
