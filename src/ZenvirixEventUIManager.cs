/*
 * Acts as the scene's UI hub. It finds room screens, the alert window, the HUD camera and the
 * tutorial window by GameObject name and exposes them through accessors, and it turns button and
 * notification events into room moves, alerts and web requests. LoadRelationObject fills the
 * cached references during OnEnableManager, and again whenever a lazy accessor finds its field
 * null. Several private handlers are reached only by their names, through CallMethod, Invoke or
 * alert callbacks, so renaming one breaks that link. Web work runs as coroutines and returns
 * results through callbacks, SceneProperties fields or posted notifications.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OnePF;

/// <summary>
/// Unity adds AudioPlayer and VisualizedGrid whenever this component is attached, which is what
/// lets AudioScript get its AudioPlayer with a plain GetComponent call.
/// </summary>
[RequireComponent(typeof(AudioPlayer), typeof(VisualizedGrid))]
public class ZenvirixEventUIManager : AbstractZenvirixManager
{    
    /// <summary>
    /// Set only by Pause and Resume, always together with Time.timeScale, so this flag and the time
    /// scale stay in step.
    /// </summary>
    private bool isPause = false;
    private R_LevelStage levelStageRoom;
    private R_GeneralCustom generalCustomRoom;
    private R_HeroCustom heroCustomRoom;
    private R_DefenderCustom defenderCustomRoom;
    private R_ItemCustom itemCustomRoom;
    private R_TitleScreen titleStage;
    private R_LoadingScreen loadingScreen;
    private R_StoryScreen storyScreen;
    private R_BattleScreen battleScreen;
    private NaitoAlertMessage alertMessage;
    private HUDCamera hudCamera;
    
    /// <summary>
    /// Offset added to the war camera panel position when a pooled notification is placed, so the
    /// text appears 18 units above the panel.
    /// </summary>
    private Vector3 fixNotificationPosition = new Vector3(0f, 18f, 0f);
    
    public bool isStartupLoadRoom = false;
    public bool showAttackerMenu = false;
    public bool showItemMenu = false;
    public bool showPauseMenu = false;
    public tk2dSpriteCollectionData iconAvatar;
    
    public NotificationMessage messageNotification;
    public NaitoEveryplay naitoEveryplay;
    public MenuButtonCustom menuPanel;
    
    private TutorialWindow tutorialWindow;
    private AudioPlayer audioScript;

    public GameObject leaderboardFacebook;

    #region Audio Variables
    /// <summary>
    /// Fetched once and then cached. RequireComponent keeps the AudioPlayer present on this object.
    /// </summary>
    public AudioPlayer AudioScript
    {
        get {
            if(audioScript == null)
                audioScript = this.GetComponent<AudioPlayer>();
            return audioScript;
        }
    }
    #endregion

    public bool IsPause
    {
        get { return isPause; }
    }
    
    /// <summary>
    /// Reads the field directly instead of going through the lazy AlertMessage accessor, so it
    /// depends on LoadRelationObject having already run. OnEnableManager runs it.
    /// </summary>
    public bool IsAlertMessageShow
    { 
        get { return alertMessage.IsShow; }
    }

    /// <summary>
    /// Lazy accessor: a null field triggers a full LoadRelationObject pass, which refreshes every
    /// cached reference and not just this one.
    /// </summary>
    private NaitoAlertMessage AlertMessage
    {
        get
        {
            if (alertMessage == null)
            {
                LoadRelationObject();
            }
            return alertMessage;
        }
    }
    
    public bool AlertShowFlag
    {
        get
        {
            return AlertMessage.IsShow;
        }
    }
    
    /// <summary>
    /// Reloads the currently loaded scene by its index. Every object in the scene is rebuilt, so
    /// all cached references here are found again.
    /// </summary>
    public void RestartApplication()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void SetActiveData(Alert_MessageType pType, AbstractAlertMessage pAlert)
    {
        AlertMessage.SetActiveData(pType, pAlert);
    }
    
    public void HideAllAlert()
    {
        AlertMessage.HideWindow();
    }

    #region Alert Accessor
    /// <summary>
    /// Each typed alert accessor asks the shared alert window for the panel that matches its
    /// Alert_MessageType. Going through AlertMessage means that the first use can trigger
    /// LoadRelationObject.
    /// </summary>
    public ConfirmationAlert ConfirmAlert
    {
        get
        {
            return AlertMessage.AlertMessage<ConfirmationAlert>(Alert_MessageType.CONFIRMATION);
        }
    }

    public RedeemVoucherAlert VoucherAlert
    {
        get
        {
            return AlertMessage.AlertMessage<RedeemVoucherAlert>(Alert_MessageType.REDEEMVOUCHER);
        }
    }
    
    public GeneralSettingAlert GeneralSettingAlert
    {
        get
        {
            return AlertMessage.AlertMessage<GeneralSettingAlert>(Alert_MessageType.GENERALSETTINGS);
        }
    }
    
    public RewardAlert RewardAlert
    {
        get
        {
            return AlertMessage.AlertMessage<RewardAlert>(Alert_MessageType.REWARD);
        }
    }
    
    public ShowMissionAlert ShowMissionAlert
    {
        get
        {
            return AlertMessage.AlertMessage<ShowMissionAlert>(Alert_MessageType.SHOWMISSION);
        }
    }
    
    public MissionFacebookAlert MissionFacebookAlert
    {
        get
        {
            return AlertMessage.AlertMessage<MissionFacebookAlert>(Alert_MessageType.MISSIONFACEBOOOK);
        }
    }
    
    public MissionFacebookListAlert MissionFacebookListAlert
    {
        get
        {
            return AlertMessage.AlertMessage<MissionFacebookListAlert>(Alert_MessageType.MISSIONFACEBOOOKLIST);
        }
    }
    
    public HelpSettingAlert HelpSettingAlert
    {
        get
        {
            return AlertMessage.AlertMessage<HelpSettingAlert>(Alert_MessageType.HELPSETTINGS);
        }
    }
    
    public CheckConnectionAlert CheckConnectionAlert
    {
        get
        {
            return AlertMessage.AlertMessage<CheckConnectionAlert>(Alert_MessageType.CHECKCONNECTION);
        }
    }
    
    public BuyListAlert BuyListAlert
    {
        get
        {
            return AlertMessage.AlertMessage<BuyListAlert>(Alert_MessageType.BUYLIST);
        }
    }
    
    public SelectSlotAlert SelectSlotAlert
    {
        get
        {
            return AlertMessage.AlertMessage<SelectSlotAlert>(Alert_MessageType.SELECTSLOT);
        }
    }
    
    public UpgradeAlert UpgradeAlert
    {
        get
        {
            return AlertMessage.AlertMessage<UpgradeAlert>(Alert_MessageType.UPGRADE);
        }
    }
    
    public NaitopediaAlert NaitopediaAlert
    {
        get
        {
            return AlertMessage.AlertMessage<NaitopediaAlert>(Alert_MessageType.NAITOPEDIA);
        }
    }
    
    public HelpAlert HelpAlert
    {
        get
        {
            return AlertMessage.AlertMessage<HelpAlert>(Alert_MessageType.HOWTO);
        }
    }
    
    public InfoAlert InfoAlert
    {
        get
        {
            return AlertMessage.AlertMessage<InfoAlert>(Alert_MessageType.INFO);
        }
    }
    
    public NotEnoughAlert NotEnoughAlert
    {
        get
        {
            return AlertMessage.AlertMessage<NotEnoughAlert>(Alert_MessageType.NOTENOUGH);
        }
    }
    
    public BuyWarningAlert BuyWarningAlert
    {
        get
        {
            return AlertMessage.AlertMessage<BuyWarningAlert>(Alert_MessageType.BUYWARNING);
        }
    }
    
    public DailyRewardAlert DailyRewardAlert
    {
        get
        {
            return AlertMessage.AlertMessage<DailyRewardAlert>(Alert_MessageType.DAILYREWARD);
        }
    }
    
    public SettingAlert SettingAlert
    {
        get
        {
            return AlertMessage.AlertMessage<SettingAlert>(Alert_MessageType.SETTINGS);
        }
    }
    #endregion

    #region Screen Accessor
    /// <summary>
    /// Same lazy pattern as AlertMessage. The tutorial window is found as a child of the HUD
    /// camera, so it stays null until a HUDCamera object exists.
    /// </summary>
    public TutorialWindow TutorialWindow
    {
        get
        {
            if (tutorialWindow == null)
            {
                LoadRelationObject();
            }
            return tutorialWindow;
        }
    }
    
    public R_LoadingScreen LoadingScreen
    {
        get
        {
            if (loadingScreen == null)
            {
                LoadRelationObject();
            }
            return loadingScreen;
        }
    }
    
    public HUDCamera HUDCamera
    {
        get
        {
            if (hudCamera == null)
            {
                LoadRelationObject();
            }
            return hudCamera;
        }
    }
    
    /// <summary>
    /// Unlike the lazy accessors above, these room getters never reload. They return null if the
    /// named object was missing at the last LoadRelationObject pass.
    /// </summary>
    public R_LevelStage LevelStageRoom
    {
        get { return levelStageRoom; }
    }
    
    public R_BattleScreen BattleStageRoom
    {
        get { return battleScreen; }
    }
    
    public R_StoryScreen StoryRoom
    {
        get { return storyScreen; }
    }
    
    public R_HeroCustom HeroCustomRoom
    {
        get { return heroCustomRoom; }
    }
    
    public R_ItemCustom ItemCustomRoom
    {
        get { return itemCustomRoom; }
    }
    
    public R_TitleScreen TitleStage
    {
        get { return titleStage; }
    }
    #endregion

    /// <summary>
    /// A time scale of 0 stops time-scaled updates, and Invoke delays also stop, so timed calls
    /// such as enableClickLuna wait until Resume. Listeners get PauseGameRoutine to pause their own
    /// work.
    /// </summary>
    public void Pause()
    {
        isPause = true;
        Time.timeScale = 0;
        NotificationCenter.DefaultCenter().PostNotification(gameObject, "PauseGameRoutine");
    }

    public void Resume()
    {
        isPause = false;
        Time.timeScale = 1;
        NotificationCenter.DefaultCenter().PostNotification(gameObject, "ResumeGameRoutine");
    }

    /// <summary>
    /// Registers for the two notifications that the same-named methods below handle. This is done
    /// in Awake so they are in place before any other object posts them.
    /// </summary>
    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(gameObject, "ShowQuitGameAlert");
        NotificationCenter.DefaultCenter().AddObserver(gameObject, "ShowNotificationValidation");
    }

    /// <summary>
    /// Runs on enable in this order: clear the boost flag, start social services, cache scene
    /// objects, set up audio, then report loading progress. LoadRelationObject must come before
    /// anything that reads the cached fields.
    /// </summary>
    protected override void OnEnableManager()
    {
        SceneProperties.isBoostTime = false;
        NaitoSocial.getInstance().InitSocial();
        LoadRelationObject();
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.Setup();
        
        // Reports the first loading step as 0.1 on a 0 to 1 progress scale.
        NotificationCenter.DefaultCenter().PostNotification(gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load State..", 0.1f));
    }

    protected override void OnDisableManager()
    {
        NaitoSocial.getInstance().DestroySocial();
    }

    /// <summary>
    /// The notification payload must be a string, because the cast fails on any other type. On the
    /// war screen the text is shown as a floating pooled label. On other screens it goes to the
    /// avatar speech bubble.
    /// </summary>
    void ShowNotificationValidation(Notification data)
    {
        string message = (string)data.data;
        if (ZenvirixNaitoManager.Instance.CurrentScreen == Sys_ActiveScreen.WAR)
        {
            // The spawn comes from the pool named WarPooling, and the null check skips display
            // when no instance is returned.
            Transform notifInstance = PathologicalGames.PoolManager.Pools["WarPooling"].Spawn("NotificationText");
            if (notifInstance != null)
            {
                NotificationMessage notification = notifInstance.GetComponent<NotificationMessage>();
                Vector3 tmpCameraPanelPosition = ZenvirixNaitoManager.Instance.warManager.WarCameraPanel.position;
                // The position is the camera panel position plus the fixed offset. For example, a
                // panel at (5, 2, -10) puts the label at (5, 20, -10).
                notification.transform.position = new Vector3(tmpCameraPanelPosition.x + fixNotificationPosition.x, tmpCameraPanelPosition.y + fixNotificationPosition.y, tmpCameraPanelPosition.z + fixNotificationPosition.z);
                notification.ShowNotification(message);
            }
        }
        else
        {
            // Outside the war screen the message is spoken by the avatar with a Confused
            // expression.
            NotificationCenter.DefaultCenter().PostNotification(gameObject, "ChangeSpirit", new AvatarSpiritData(message, SpeakEmotion_Type.Confused));
        }
    }

    #region Remover, Ads
    /// <summary>
    /// Quit handler called back by the confirmation alert. It stops any recording, fades sound,
    /// unpauses and returns to the menu scene.
    /// </summary>
    void OnExitPlayGame()
    {
        // Recording is stopped only when the platform supports Everyplay and recording, the record
        // setting is on, and a recording is actually running.
        if (Everyplay.IsSupported() && Everyplay.IsRecordingSupported() && SceneProperties.useEveryplayRecord)
        {
            if (Everyplay.IsRecording())
            {
                Everyplay.StopRecording();
            }
        }

        StartCoroutine(ZenvirixNaitoManager.Instance.eventManager.AudioScript.RemoveSound(2f));
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        // Resume puts Time.timeScale back to 1 before the scene change. Time.timeScale carries
        // over across scene loads, so the menu would otherwise load frozen.
        this.Resume();
        SceneProperties.IsGamePlay = true;
        // In a connected battle the social session is cleaned up and the gameplay flag is cleared
        // again, so it ends up false instead of true.
        if(SceneProperties.isBattleConnected)
        {
            NaitoSocial.getInstance().CleanUp();
            SceneProperties.IsGamePlay = false;
        }

        Application.LoadLevel("MenuScreen");
    }
    
    /// <summary>
    /// Shows a quit confirmation that calls OnExitPlayGame on this object by name when the player
    /// confirms.
    /// </summary>
    void ShowQuitGameAlert()
    {
        ZenvirixNaitoManager.Instance.eventManager.ConfirmAlert.ShowConfirmationWindow(Confirmation_Type.Quit, gameObject, "OnExitPlayGame", "You will lose one of your life", false);
    }
    #endregion

    /// <summary>
    /// Looks up each scene object by its exact GameObject name. When a name is not found, the
    /// matching field keeps its previous value rather than being cleared. Each lookup runs
    /// GameObject.Find twice, once to test and once to fetch.
    /// </summary>
    private void LoadRelationObject()
    {
        if (GameObject.Find("R_TitleScreen") != null)
        {
            titleStage = GameObject.Find("R_TitleScreen").GetComponent<R_TitleScreen>();
        }
        
        if (GameObject.Find("R_LevelStage") != null)
        {
            levelStageRoom = GameObject.Find("R_LevelStage").GetComponent<R_LevelStage>();
        }
        
        if (GameObject.Find("R_GeneralCustom") != null)
        {
            generalCustomRoom = GameObject.Find("R_GeneralCustom").GetComponent<R_GeneralCustom>();
        }
        
        if (GameObject.Find("R_HeroCustom") != null)
        {
            heroCustomRoom = GameObject.Find("R_HeroCustom").GetComponent<R_HeroCustom>();
        }

        if (GameObject.Find("R_DefenderCustom") != null)
        {
            defenderCustomRoom = GameObject.Find("R_DefenderCustom").GetComponent<R_DefenderCustom>();
        }
        
        if (GameObject.Find("R_ItemCustom") != null)
        {
            itemCustomRoom = GameObject.Find("R_ItemCustom").GetComponent<R_ItemCustom>();
        }
        
        if (GameObject.Find("R_LoadingScreen") != null)
        {
            loadingScreen = GameObject.Find("R_LoadingScreen").GetComponent<R_LoadingScreen>();
        }
        
        if (GameObject.Find("R_Story") != null)
        {
            storyScreen = GameObject.Find("R_Story").GetComponent<R_StoryScreen>();
        }
        
        if (GameObject.Find("R_Battle2P") != null)
        {
            battleScreen = GameObject.Find("R_Battle2P").GetComponent<R_BattleScreen>();
        }
        
        if (GameObject.Find("AlertMessage") != null)
        {
            alertMessage = GameObject.Find("AlertMessage").GetComponent<NaitoAlertMessage>();
        }
        
        // The HUD camera branch sets up the camera, then its TutorialWindow child, then moves the
        // alert window under the camera. For this to work, a child named TutorialWindow and the
        // AlertMessage object must exist.
        if (GameObject.Find("HUDCamera") != null)
        {
            hudCamera = GameObject.Find("HUDCamera").GetComponent<HUDCamera>();
            hudCamera.Setup();

            tutorialWindow = hudCamera.transform.FindChild("TutorialWindow").GetComponent<TutorialWindow>();
            tutorialWindow.Setup();
            alertMessage.transform.parent = hudCamera.transform;
        }

        // The Everyplay panel is set up only when SceneProperties.naitoRecording is still null.
        if (SceneProperties.naitoRecording == null && GameObject.Find("EveryplayPanel") != null)
        {
            naitoEveryplay = GameObject.Find("EveryplayPanel").GetComponent<NaitoEveryplay>();
            naitoEveryplay.Setup();
        }
    }

    #region Title Stage
    /// <summary>
    /// The isBattle flag set here decides which room OnNavigator_LevelSelectClick opens later.
    /// </summary>
    private void OnR_TitleScreen_ClickStart()
    {
        SceneProperties.isBattle = false;
        Fungus.GameController.MoveToRoom(levelStageRoom);
    }
    
    private void OnR_TitleScreen_ClickBattle2P()
    {
        SceneProperties.isBattle = true;
        Fungus.GameController.MoveToRoom(battleScreen);
    }
    
    private void OnR_TitleScreen_ClickConnect()
    {
        Fungus.GameController.Say("Under Maintenance");
    }
    
    private void OnR_TitleScreen_ClickQuit()
    {
        ConfirmAlert.ShowConfirmationWindow(Confirmation_Type.Quit, this.gameObject, "ApplicationQuit", "Exit Game", false);
    }

    /// <summary>
    /// Closes the database connection before the application quits. This is reached by name from
    /// the quit confirmation.
    /// </summary>
    private void ApplicationQuit()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        DBAccess.CloseConnection();
        Application.Quit();
    }
    #endregion

    #region Avatar
    /// <summary>
    /// Starts the avatar download coroutine. The result arrives later through SceneProperties and a
    /// posted notification, not as a return value.
    /// </summary>
    public void LoadImageAvatar(string userId, bool isPlayer)
    {
        StartCoroutine(LoadAvatar(userId, isPlayer));
    }
    #endregion

    #region Suggestion Buy & Prefer Shopping
    /// <summary>
    /// State shared between ShowSuggestionBuyItem and the two later callbacks. A new suggestion
    /// overwrites the values from the previous one.
    /// </summary>
    private ItemBuyData currentSuggestionItemDataShow;
    private GameObject targetCloseSuggestion;
    private string eventCloseSuggestion;

    /// <summary>
    /// May show a discounted buy suggestion before the caller's event runs. Every path that does
    /// not show the suggestion sends eventAction to target at once, so the caller's flow always
    /// goes on.
    /// </summary>
    public void ShowSuggestionBuyItem(GameObject target, string eventAction, Sys_LevelType levelScreen)
    {
        // Gets the player's current items. With none held, the suggestion is skipped.
        List<CurrentDataItem> currentDataItem = SettingCollections.getInstance().ListCurrentItem("%", null);
        if(currentDataItem.Count > 0)
        {
            // Random.Range with integers excludes the upper bound, so the value is 0 to 9. Values
            // above 1 skip the suggestion, which means it is offered in about 2 of 10 calls.
            int isConfirm = UnityEngine.Random.Range(0, 10);
            if(isConfirm > 1)
            {
                target.SendMessage(eventAction);
                return;
            }

            List<ItemBuyData> listItems = new List<ItemBuyData>();
            int totalPrefer = 0;
            foreach(ItemBuyData item in DataBuyCollections.getInstance().getListItemsByGroup("ALL"))
            {
                foreach(CurrentDataItem currentData in currentDataItem)
                {
                    // On the war level every owned item can be suggested. Elsewhere only items in
                    // the MATCH group qualify.
                    if(levelScreen == Sys_LevelType.WAR)
                    {
                        if(item.Id == currentData.Id)
                        {
                            totalPrefer = UnityEngine.Random.Range(1, 10);
                            ItemBuyData objData = (ItemBuyData)item.Clone();
                            // The discount is a random 1 to 9 percent, taken off a clone so the
                            // catalogue price is not changed. For example, price 300 at 7 percent
                            // gives 300 * 7 * 0.01 = 21, so the new price is 279.
                            objData.BuyPrice = objData.BuyPrice - Mathf.RoundToInt((objData.BuyPrice * totalPrefer) * 0.01f);
                            listItems.Add(objData);
                        }
                    }
                    else
                    {
                        if(item.Group == "MATCH" && item.Id == currentData.Id)
                        {
                            totalPrefer = UnityEngine.Random.Range(1, 10);
                            ItemBuyData objData = (ItemBuyData)item.Clone();
                            objData.BuyPrice = objData.BuyPrice - Mathf.RoundToInt((objData.BuyPrice * totalPrefer) * 0.01f);
                            listItems.Add(objData);
                        }
                    }
                }
            }

            if(listItems.Count == 0)
            {
                target.SendMessage(eventAction);
                return;
            }
            
            // Random.Range(0, count) gives an index from 0 to count - 1, so the Min call keeps it
            // in range.
            int totalItems = Mathf.Min(UnityEngine.Random.Range(0, listItems.Count), listItems.Count -1);
            currentSuggestionItemDataShow = listItems[totalItems];
            targetCloseSuggestion = target;
            this.eventCloseSuggestion = eventAction;
            // Passes this object and BuyItemSuggestion as the buy handler, and also passes the
            // caller's target and eventAction to the alert.
            ZenvirixNaitoManager.Instance.eventManager.BuyWarningAlert.ShowBuySuggestionsWarning(currentSuggestionItemDataShow, Currency.Coins, "Maybe this item can help you", "Disc " + totalPrefer + "%", this.gameObject, "BuyItemSuggestion", target, eventAction);
        }
        else
        {
            target.SendMessage(eventAction);
        }
        
    }
    
    /// <summary>
    /// Buy handler for the suggestion alert. With too few coins it shows the not-enough alert with
    /// the caller's target and event attached. Otherwise it charges the discounted price, adds one
    /// to the item and resumes the caller's event.
    /// </summary>
    private void BuyItemSuggestion()
    {
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        if(ZenvirixNaitoManager.Instance.dataManager.CurrentCoins < currentSuggestionItemDataShow.BuyPrice)
        {
            ZenvirixNaitoManager.Instance.eventManager.NotEnoughAlert.ShowAlertNotEnough(Attribute_Type.COINS, targetCloseSuggestion, eventCloseSuggestion);
        }
        else
        {
            ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.BUY_SUCCESS);
            // Posts a coin transaction for the discounted price. Listeners to TransactionPurchase
            // carry out the actual charge.
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "TransactionPurchase", new CurrentDataTransactions(Currency.Coins, true, currentSuggestionItemDataShow.BuyPrice, DateTime.Now));
            
            // Builds a new record with the quantity raised by one, starting at 1 when the item was
            // not owned. It then unlocks the record and stores it under the key "Item_" plus the
            // item id.
            CurrentDataItem currentItem = SettingCollections.getInstance().getCurrentItem(currentSuggestionItemDataShow.Id);
            if (currentItem == null)
            {
                currentItem = new CurrentDataItem(currentSuggestionItemDataShow.Id, 1);
            }
            else
            {
                currentItem = new CurrentDataItem(currentSuggestionItemDataShow.Id, currentItem.Quantity + 1);
            }
            currentItem.IsLocked = false;
            
            SettingCollections.getInstance().AddResultData<CurrentDataItem>("Item_" + currentSuggestionItemDataShow.Id, currentItem);
            currentSuggestionItemDataShow.CurrentItem = currentItem;
            ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
            
            // Waits half a second of scaled time before sending the caller's event.
            Invoke("NextEventSuggestion", 0.5f);
        }
    }

    /// <summary>
    /// Sends the event saved by ShowSuggestionBuyItem to the target saved there.
    /// </summary>
    private void NextEventSuggestion()
    {
        targetCloseSuggestion.SendMessage(eventCloseSuggestion);
    }
    #endregion

    #region Request Score
    /// <summary>
    /// Sends the score fields as a form post to the fixed score endpoint. The level type goes as
    /// its name through ZenvirixTools.GetName.
    /// </summary>
    public void PostScore(string userId, string userName, string imageURL, string levelId, Level_Type levelType, string score, Action<bool, string> delegateAction)
    {
        WWWForm form = new WWWForm();
        form.AddField("userId", userId);
        form.AddField("userName", userName);
        form.AddField("imageURL", imageURL);
        form.AddField("levelId", levelId);
        form.AddField("levelType", ZenvirixTools.GetName(levelType));
        form.AddField("score", score);

        StartCoroutine(postScore("http://game-backend.example/NaitoBattleClash/PostScore.php", form, delegateAction));
    }

    /// <summary>
    /// Fetches the leaderboard JSON from the given URL. On a network error it returns silently, so
    /// no leaderboard notification is posted.
    /// </summary>
    public void GetScore(string checkPathUrl)
    {
        StartCoroutine(GetHtmlFromUri(checkPathUrl, (WWW data) =>
        {
            if (!string.IsNullOrEmpty(data.error))
            {
                return;
            }
            
            JSON jsonRequest = new JSON(data.text);
            // Expects a "data" array. The field keys mix cases ("userid", "levelID", "imageURL")
            // and must match the server response exactly.
            JSON[] listJSON = jsonRequest.ToArray<JSON>("data");
            List<LeaderboardScore> listLeaderboardScore = new List<LeaderboardScore>();
            foreach (JSON val in listJSON)
            {
                LeaderboardScore tmpLeaderboard = new LeaderboardScore();
                tmpLeaderboard.userId = val.ToString("userid");
                tmpLeaderboard.userName = val.ToString("username");
                tmpLeaderboard.imageURL = val.ToString("imageURL");
                tmpLeaderboard.levelId = val.ToInt("levelID");
                tmpLeaderboard.levelType = ZenvirixTools.ConvertStringToLevelType(val.ToString("levelType"));
                tmpLeaderboard.score = val.ToInt("score");

                listLeaderboardScore.Add(tmpLeaderboard);
            }

            // Starts the image caching step, which publishes the finished leaderboard when it
            // completes.
            StartCoroutine(LoadImageFacebook(listLeaderboardScore.ToArray()));
        }));
    }

    /// <summary>
    /// Caches each entry's avatar as &lt;userId&gt;.png under the persistent data folder. Downloads
    /// run one at a time, and a file that already exists is not fetched again.
    /// </summary>
    IEnumerator LoadImageFacebook(LeaderboardScore[] leaderboardParams)
    {
        string directoryImagePath = Path.Combine(Application.persistentDataPath, "FacebookImages");
        if(!Directory.Exists(directoryImagePath))
        {
            Directory.CreateDirectory(directoryImagePath);
        }

        foreach(LeaderboardScore lbTmp in leaderboardParams)
        {
            string fileimage = Path.Combine(directoryImagePath, lbTmp.userId + ".png");
            // Skips an entry whose userId would resolve to a path outside the image folder. For
            // example, a userId of "../x" resolves to the parent folder and is skipped.
            if(!IsInsideFolder(directoryImagePath, fileimage))
            {
                continue;
            }
            if(!File.Exists(fileimage))
            {
                WWW wwwImage = new WWW(WWW.UnEscapeURL(lbTmp.imageURL));
                yield return wwwImage;
            
                byte[] imagedata = wwwImage.texture.EncodeToPNG();
                File.WriteAllBytes(fileimage, imagedata);
            }
        }

        // The whole array is published, including entries whose image was skipped. The
        // notification is posted only after every download has finished.
        SceneProperties.facebookLeaderboards = leaderboardParams;
        NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "LoadLeaderboardFacebook");

        yield return null;
    }

    /// <summary>
    /// Decides if path resolves inside baseFolder. The root gets a trailing separator, so a sibling
    /// such as "FacebookImagesX/a.png" does not pass the prefix test for "FacebookImages".
    /// </summary>
    private static bool IsInsideFolder(string baseFolder, string path)
    {
        // Trims trailing separators before adding one, so a base given with or without a final
        // slash gives the same root. The comparison is ordinal and case-sensitive.
        string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }

    /// <summary>
    /// On success the delegate gets the status that ZenvirixTools.getStatusResult reads from the
    /// body, plus the raw body. On a network error it gets false and an empty string.
    /// </summary>
    IEnumerator postScore(string urlString, WWWForm form, Action<bool, string> delegateAction)
    {
        WWW www = new WWW(urlString, form.data);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            delegateAction(ZenvirixTools.getStatusResult(www.text), www.text);
        }
        else
        {
            delegateAction(false, string.Empty);
        }
    }
    #endregion

    /// <summary>
    /// Makes two requests in a row: the profile JSON for userId, then the image URL read from its
    /// "image" field. isPlayer picks battle slot 1 or slot 2.
    /// </summary>
    IEnumerator LoadAvatar(string userId, bool isPlayer)
    {
        string urlApiGet = "https://www.googleapis.com/plus/v1/people/" + userId + "?fields=image%2Cname&key=YOUR_GOOGLE_API_KEY";
        WWW www = new WWW(urlApiGet);
        yield return www;

        JSON json = new JSON(www.text);
        JSON nameJson = json.ToJSON("name");
        JSON imageJson = json.ToJSON("image");
        string urlImage = imageJson.ToString("url");

        WWW wwwImage = new WWW(urlImage);
        yield return wwwImage;

        // The texture and given name go into the slot 1 or slot 2 SceneProperties fields. The
        // posted notification carries the requested userId.
        if (isPlayer)
        {
            SceneProperties.imageAvatarBattle1 = wwwImage.texture;
            SceneProperties.userIdBattle1 = nameJson.ToString("givenName");
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeAvatarPlayer", userId);
        }
        else
        {
            SceneProperties.imageAvatarBattle2 = wwwImage.texture;
            SceneProperties.userIdBattle2 = nameJson.ToString("givenName");
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeAvatarEnemy", userId);
        }

        yield return null;
    }
    
    /// <summary>
    /// Accepts through the social layer, then opens the two-player room through CallMethod. That
    /// means the move is dropped when the Fungus command queue is busy.
    /// </summary>
    private void AcceptInvitation()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        NaitoSocial.getInstance().AcceptInvitation();
        CallMethod("OnR_TitleScreen_ClickBattle2P");
    }

    /// <summary>
    /// Declines the invitation and closes every open alert.
    /// </summary>
    private void RejectInvitation()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        NaitoSocial.getInstance().RejectInvitation();
        HideAllAlert();
    }

    #region Fungus Event
    private void OnR_Other_MoveToTitle()
    {
        Fungus.GameController.MoveToRoom(titleStage);
    }
    
    private void OnR_LoadingScreen_Transition()
    {
        Fungus.GameController.MoveToRoom(loadingScreen);
    }
    
    private void OnNavigator_HeroCustomClick()
    {
        Fungus.GameController.MoveToRoom(heroCustomRoom);
    }
    
    private void OnNavigator_ItemCustomClick()
    {
        Fungus.GameController.MoveToRoom(itemCustomRoom);
    }

    private void OnNavigator_DefenderCustomClick()
    {
        Fungus.GameController.MoveToRoom(defenderCustomRoom);
    }
    
    /// <summary>
    /// Opens the battle room or the level stage room according to the isBattle flag set by the
    /// title screen handlers.
    /// </summary>
    private void OnNavigator_LevelSelectClick()
    {
        if(SceneProperties.isBattle)
            Fungus.GameController.MoveToRoom(battleScreen);
        else
            Fungus.GameController.MoveToRoom(levelStageRoom);
    }
    
    private void OnNavigator_GeneralCustomClick()
    {
        Fungus.GameController.MoveToRoom(generalCustomRoom);
    }
    
    private void OnStory_SkipClick()
    {
        Fungus.GameController.MoveToRoom(titleStage);
    }

    /// <summary>
    /// Calls the named method on this object through the Fungus command queue, but only when the
    /// queue is empty. A call made while commands are pending is dropped, not queued. Any open
    /// alert is hidden first.
    /// </summary>
    public void CallMethod(string eventButton)
    {
        if (Fungus.Game.GetInstance().commandQueue.CommandSize == 0)
        {
            if (IsAlertMessageShow)
            {
                alertMessage.HideWindow();
            }
            
            Fungus.Game.GetInstance().commandQueue.CallCommandMethod(this.gameObject, eventButton);
        }
    }

    /// <summary>
    /// Moves the navigator highlight: the marker on SceneProperties.LastRoom is switched off, and
    /// the Fungus active room's marker gets the navigator list and is switched on.
    /// </summary>
    public void NavigateSchedule(GameObject[] navigators)
    {
        //last room
        if(SceneProperties.LastRoom != null)
        {
            // A last room without a NavigatorButtonMarking component is skipped.
            NavigatorButtonMarking lastRoom = SceneProperties.LastRoom.gameObject.GetComponent<NavigatorButtonMarking>();
            if(lastRoom != null)
                lastRoom.Deactivated();
        }
        
        //active room
        if(Fungus.Game.GetInstance() != null)
        {
            NavigatorButtonMarking newRoom = Fungus.Game.GetInstance().activeRoom.gameObject.GetComponent<NavigatorButtonMarking>();
            newRoom.setNavigators(navigators);
            newRoom.Activated();
        }
    }
    #endregion

    #region Web Request
    /// <summary>
    /// Fetches the version table once and keeps it in SceneProperties.checkVersionAll. Later calls
    /// invoke the callback at once with the cached JSON. Calls made before the first reply arrives
    /// each send their own request.
    /// </summary>
    public void getAllVersion(Action<JSON> callback)
    {
        if(SceneProperties.checkVersionAll == null)
        {
            // The device's unique identifier is sent as the imei query parameter.
            string imei = SystemInfo.deviceUniqueIdentifier;
            string urlRedirect = "http://game-backend.example/NaitoBattleClash/checkAllVersion.php?imei=" + imei;
            StartCoroutine(GetHtmlFromUri(urlRedirect, (WWW data) =>
            {
                if (!string.IsNullOrEmpty(data.error))
                {
                    // On a network error the defaults from ZenvirixTools are cached instead. The
                    // callback always receives a table.
                    SceneProperties.checkVersionAll = ZenvirixTools.getAllVersionDefault();
                }
                else
                {
                    SceneProperties.checkVersionAll = new JSON(data.text);
                }
                
                callback(SceneProperties.checkVersionAll);
            }));
        }
        else
        {
            callback(SceneProperties.checkVersionAll);
        }
    }

    /// <summary>
    /// Redeems a voucher code for this device. The callback gets true with the rewards, or false
    /// with a network error text or the server's error text, and a null reward array.
    /// </summary>
    public void CheckVoucher(string voucherNo, Action<bool, string, RewardData[]> callback)
    {
        string imei = SystemInfo.deviceUniqueIdentifier;
        string urlRedirect = "http://game-backend.example/NaitoBattleClash/checkVoucher.php?imei=" + imei + "&voucher=" + voucherNo;
        StartCoroutine(GetHtmlFromUri(urlRedirect, (WWW data) =>
        {
            if (!string.IsNullOrEmpty(data.error))
            {
                callback(false, data.error, null);
            }
            else
            {
                XmlDocument doc = new XmlDocument();
                // A null XmlResolver stops XmlDocument from resolving external resources while
                // parsing the reply.
                doc.XmlResolver = null;
                doc.LoadXml(data.text);
                
                XmlElement root = doc.DocumentElement;

                // The root's text is hex-encoded XML. It is decoded and put back as the root's
                // inner markup, so the code below reads the decoded document.
                string decoded = ZenvirixTools.ConvertHexToString(root.InnerText);
                root.InnerXml = decoded;

                // A decoded "error" element marks a rejected voucher. Without one, the whole
                // document is deserialized as a RewardVoucher.
                if (root.SelectSingleNode("error") == null)
                {
                    var serializer = new XmlSerializer(typeof(RewardVoucher));
                    RewardVoucher voucher = serializer.Deserialize(new StringReader(doc.InnerXml)) as RewardVoucher;

                    for (int i = 0; i < voucher.Rewards.Length; i++)
                    {
                        RewardData tmpReward = voucher.Rewards[i];
                        // For coin rewards the value is copied from ValuePerfectUncomplete into
                        // GotCoin. Writing the entry back into the array keeps the change whether
                        // RewardData is a struct or a class.
                        if (tmpReward.Type == General_Type.COINS)
                        {
                            tmpReward.GotCoin = tmpReward.ValuePerfectUncomplete;
                            voucher.Rewards[i] = tmpReward;
                        }
                    }

                    // data.error is empty on this path, so the success message argument carries no
                    // text.
                    callback(true, data.error, voucher.Rewards);
                }
                else
                {
                    callback(false, root.SelectSingleNode("error").InnerText, null);
                }
            }
        }));
    }

    /// <summary>
    /// Reports true only when the request succeeds and the body contains the "schema.org/WebPage"
    /// marker. A response without the marker counts as no connection.
    /// </summary>
    public void CheckConnections(string url, Action<bool> callback)
    {
        StartCoroutine(GetHtmlFromUri(url, (WWW data) =>
        {
            bool success = false;
            if (!string.IsNullOrEmpty(data.error))
            {
                success = false;
            }
            else
            {
                if (!data.text.Contains("schema.org/WebPage"))
                {
                    success = false;
                }
                else
                {
                    success = true;
                }
            }

            callback(success);
        }));
    }

    /// <summary>
    /// Reads the integer stored in the version table under the enum member's name. It takes the
    /// cached or fetched table from getAllVersion.
    /// </summary>
    public void getVersion(XML_Type type, Action<int> callback)
    {
        getAllVersion((JSON data) => {
            callback(data.ToInt(type.ToString()));
        });
    }

    /// <summary>
    /// Downloads XML and deserializes it as T. The callback gets null after a network error or
    /// after any exception thrown inside the try block.
    /// </summary>
    public void LoadObjectFromURL<T>(string url, Action<T> callback) where T : NaitoDataCollections
    {
        StartCoroutine(GetHtmlFromUri(url, (WWW www) =>
        {
            if (string.IsNullOrEmpty(www.error))
            {
                try
                {
                    // The memory stream is disposed by the using block once deserialization and
                    // the callback have run.
                    Stream stream = new MemoryStream(www.bytes);
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    using (Stream reader = stream)
                    {
                        T temp = serializer.Deserialize(reader) as T;
                        callback(temp);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.Message);
                    callback(null);
                }
                
            }
            else
            {
                callback(null);
            }
        }));
    }
    
    /// <summary>
    /// Waits for the request, then hands the finished WWW to the callback even when it failed. Each
    /// caller checks data.error itself.
    /// </summary>
    IEnumerator GetHtmlFromUri(string url, Action<WWW> callback)
    {
        WWW www = new WWW(url);
        yield return www;

        callback(www);
    }
    #endregion

    #region SUGGERSTION
    /// <summary>
    /// Guard flag that blocks repeated taps. OnLunaClick clears it and enableClickLuna sets it
    /// again.
    /// </summary>
    private bool isLunaEnableClick = true;
    void enableClickLuna()
    {
        isLunaEnableClick = true;
    }

    /// <summary>
    /// Shows one random avatar line per accepted tap, then ignores taps for 3 seconds of scaled
    /// time through the delayed enableClickLuna call.
    /// </summary>
    public void OnLunaClick()
    {
        if(isLunaEnableClick)
        {
            isLunaEnableClick = false;
            SpeakEmotion_Type randTalk = SpeakEmotion_Type.Confused;
            float tTime = 0.5f;
            
            // The integer range excludes 14, so cases 0 to 13 are the possible results, each about
            // equally likely.
            int tmpIndexRand = UnityEngine.Random.Range(0, 14);
            switch( tmpIndexRand )
            {
            case 0:
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData("Q: What happens to a frog's car when it breaks down? It gets toad away.", randTalk, tTime));
                break;
            case 1:
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData("Q: Why was six scared of seven? \nA: Because seven \"ate\" nine.", SpeakEmotion_Type.Grin, tTime));
                break;
            case 2:
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData("What is the difference between snowmen and snowwomen? ", randTalk, tTime));
                break;
            case 3:
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData("Q: What did the duck say when he bought lipstick? \nA: \"Put it on my bill.\"", randTalk, tTime));
                break;
            case 4:
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData("Q: How do you count cows? \nA: With a cowculator.", randTalk, tTime));
                break;
            case 5:
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData("Hueeee..", SpeakEmotion_Type.Cry, tTime));
                break;
            case 6:
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData("Don't touch me.!!!", SpeakEmotion_Type.Furious, tTime));
                break;
            case 7:
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData("Q: Why does Humpty Dumpty love autumn? \nA: Because Humpty Dumpty had a great fall.", randTalk, tTime));
                break;
            case 8:
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData("Q: Did you hear about the kidnapping at school? \nA: It's okay. He woke up.", randTalk, tTime));
                break;
            case 9:
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData("Q: What do computers eat for a snack? \nA: Microchips!", randTalk, tTime));
                break;
            case 10:
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData("Q: What did the blanket say when it fell of the bed? \nA: \"Oh sheet!\"", SpeakEmotion_Type.Happy, tTime));
                break;
            case 11:
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData("Q: What nails do carpenters hate to hit? \nA: Fingernails.", SpeakEmotion_Type.Happy, tTime));
                break;
            case 12:
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData("Q: What did Obi-Wan say to Luke at the breakfast table? \nA: \"Use the fork, Luke.\"", SpeakEmotion_Type.Happy, tTime));
                break;
            case 13:
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData("Q: What did the banana say to the doctor? \nA: \"I'm not peeling well.\"", SpeakEmotion_Type.Happy, tTime));
                break;
            default:
                break;
            }
            // Invoke follows scaled time, so while the game is paused the guard is not set again
            // until Resume.
            Invoke("enableClickLuna", 3f);
        }
    }
    #endregion
}
