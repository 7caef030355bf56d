/*
 * Drives the heads-up display. Setup looks up each panel, text mesh, button and lock overlay by
 * child name, caches them in fields and parks the panels off-screen, so it must run before any
 * other method. Show and hide calls slide the status panel, navigator bar, setting button and
 * Facebook button between paired positions with LeanTween, and use a separate set of positions
 * when the screen ratio is 0.75. Refresh methods copy hearts, coins, gems and stars from the data
 * manager into the text meshes, and restyle the navigator buttons for the active room and their
 * lock state while rebuilding the list of selectable buttons. Click handlers play a sound and then
 * either punch a lock overlay or forward to the event manager; the reward methods write reward
 * data into the settings collections and update the display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fungus;
using System;

public class HUDCamera : MonoBehaviour
{
    /// <summary>
    /// Parent of the heart, coin, gem and star counters. It is scaled to 1.15 with the 0.75 ratio
    /// and slid vertically as one unit.
    /// </summary>
    private GameObject naitoStatusLayoutPanel;
    /// <summary>
    /// Parent of the five navigator buttons. It is slid vertically between the navigator show and
    /// hide heights.
    /// </summary>
    private GameObject navigatorLayoutPanel;

    private tk2dTextMesh heartQuantity;
    private tk2dTextMesh heartTimer;
    private tk2dTextMesh coinQuantity;
    private tk2dTextMesh gemsQuantity;
    private tk2dTextMesh starQuantity;

    private tk2dUIItem defenderButton;
    private tk2dUIItem heroButton;
    private tk2dUIItem itemButton;
    private tk2dUIItem levelSelectButton;
    private tk2dUIItem generalButton;

    /// <summary>
    /// Lock overlays, each a child named Locked under its navigator button. An overlay is shown
    /// while its section is locked and punched when that locked button is clicked.
    /// </summary>
    private GameObject defenderLock;
    private GameObject heroLock;
    private GameObject itemLock;
    private GameObject levelLock;
    private GameObject generalLock;

    private GameObject settingButton;
    private GameObject facebookLoginButton;
    private GameObject confirmPanel;
    private tk2dSprite naitopediaButton;
    private tk2dSprite homeButton;
    private tk2dSprite facebookMissionButton;

    private tk2dUIItem agreeButton;
    private tk2dSprite currentItemIcon;

    /// <summary>
    /// Look of the highlighted navigator button: full white at scale 6. Unselected and locked
    /// buttons get grey 200 of 255 at scale 6.5.
    /// </summary>
    private Color colorSelect = Color.white;
    private Color32 colorUnselect = new Color32(200, 200, 200, 255);
    private Vector3 fixSelectScale = new Vector3(6f, 6f, 0.1f);
    private Vector3 fixUnSelectScale = new Vector3(6.5f, 6.5f, 0.1f);

    /// <summary>
    /// One guard per lockable button. While a one-second punch on a lock overlay is running, its
    /// guard stops another click from starting a second punch on the same overlay.
    /// </summary>
    private bool isAnimateItemLock = false;
    private bool isAnimateAttackerLock = false;
    private bool isAnimateDefenderLock = false;
    private bool isAnimateGeneralLock = false;

    /// <summary>
    /// Collider on the AlertMasking object; EnableMasking and DisableMasking only toggle it.
    /// </summary>
    private BoxCollider2D masking;

    //Animation status layout position
    public float animationTime = 0.8f;
	/// <summary>
	/// Groups thousands with no decimals, so 1234567 shows as 1,234,567, with the separator taken
	/// from the current culture. Used for coins, gems and stars.
	/// </summary>
	private string formatString = "{0:#,##0}";

	/// <summary>
	/// Show and hide targets for the setting button; only the x component is animated. The IpadTall
	/// pair replaces them when currentAspectRatio is exactly 0.75.
	/// </summary>
	private Vector3 positionStatusSettingsShow = new Vector3(-4.75f, 0.15f, 0f);
	private Vector3 positionStatusSettingsHide = new Vector3(-5.85f, 1.25f, 0f);
    private Vector3 positionStatusSettingsHideIpadTall = new Vector3(-6.65f, 1.25f, 0f);
    private Vector3 positionStatusSettingsShowIpadTall = new Vector3(-5.25f, 0.15f, 0f);

    /// <summary>
    /// Facebook login button targets. Only x is animated, sliding the button from 6 to 3.65 on
    /// show.
    /// </summary>
    private Vector3 positionStatusGooglePlusShow = new Vector3(3.65f, 1.25f, 0f);
	private Vector3 positionStatusGooglePlusHide = new Vector3(6f, 1.25f, 0f);

	/// <summary>
	/// Status panel heights: hidden at 0.85, shown at -0.5, and only y is animated. The IpadTall
	/// pair holds the same values.
	/// </summary>
	private Vector3 positionStatusLayoutHide = new Vector3(0f, 0.85f, 0f);
	private Vector3 positionStatusLayoutShow = new Vector3(0f, -0.5f, 0f);
    
    private Vector3 positionStatusLayoutHideIpadTall = new Vector3(0f, 0.85f, 0f);
    private Vector3 positionStatusLayoutShowIpadTall = new Vector3(0f, -0.5f, 0f);

	/// <summary>
	/// Navigator panel heights: hidden at 5.5, shown at 8.5, or at 9.85 with the 0.75 ratio. Only y
	/// is animated.
	/// </summary>
	private Vector3 positionNavigatorLayoutHide = new Vector3(0f, 5.5f, 0f);
	private Vector3 positionNavigatorLayoutsShow = new Vector3(0f, 8.5f, 0f);

    private Vector3 positionNavigatorLayoutHideIpadTall = new Vector3(0f, 5.5f, 0f);
    private Vector3 positionNavigatorLayoutsShowIpadTall= new Vector3(0f, 9.85f, 0f);

	/// <summary>
	/// Confirm panel heights: hidden at -1.5, shown at 0.5.
	/// </summary>
	private Vector3 positionConfirmPanelHide = new Vector3(0f, -1.5f, 0f);
	private Vector3 positionConfirmPanelShow = new Vector3(0f, 0.5f, 0f);

    /// <summary>
    /// Width-to-height ratio cut to two decimals, set in Setup. Every layout branch compares it
    /// with exactly 0.75.
    /// </summary>
    public float currentAspectRatio;

    /// <summary>
    /// Navigator buttons that are unlocked and not selected. The list is rebuilt on each navigator
    /// refresh in the order level, item, hero, defender, general, and is null until the first
    /// refresh.
    /// </summary>
    private List<GameObject> listButtonNavigator;
    public List<GameObject> ListButtonNavigator
    {
        get { return listButtonNavigator; }
    }

	#region Setup

	/// <summary>
	/// Must run before any other member. Every field is found here by fixed child names, so
	/// renaming a child in the scene breaks the lookup.
	/// </summary>
	public void Setup()
	{
		Screen.fullScreen = true;
        // Integer division truncates before the divide by 100f. For 768x1024, 76800/1024 = 75, so
        // the ratio is 0.75; for 720x1280, 72000/1280 = 56, so it is 0.56.
        currentAspectRatio = (Screen.width*100 / Screen.height)/100f;

		//Status Layout Position = Left
		naitoStatusLayoutPanel = transform.FindChild("SlotTop").FindChild("StatusPanel").gameObject;
        // Only the exact ratio 0.75 gets the larger 1.15 scale; any other ratio keeps the scale
        // set in the scene.
        if(currentAspectRatio == 0.75f)
        {
            naitoStatusLayoutPanel.transform.localScale = new Vector3(1.15f, 1.15f, 1f);
        }

		//Navigator Layout Position = Center
		navigatorLayoutPanel = transform.FindChild("SlotBottom").FindChild("NavigatorPanel").gameObject;
        if (currentAspectRatio == 0.75f)
        {
            navigatorLayoutPanel.transform.localScale = new Vector3(1.15f, 1.15f, 1f);
        }

		heartQuantity = naitoStatusLayoutPanel.transform.FindChild("Heart").FindChild("HeartQty").GetComponent<tk2dTextMesh>();
		heartTimer = naitoStatusLayoutPanel.transform.FindChild("Heart").FindChild("HeartTimer").GetComponent<tk2dTextMesh>();

		coinQuantity = naitoStatusLayoutPanel.transform.FindChild("Coin").FindChild("CoinQty").GetComponent<tk2dTextMesh>();
		gemsQuantity = naitoStatusLayoutPanel.transform.FindChild("Gems").FindChild("GemsQty").GetComponent<tk2dTextMesh>();
		starQuantity = naitoStatusLayoutPanel.transform.FindChild("Star").FindChild("StarQty").GetComponent<tk2dTextMesh>();

		defenderButton = navigatorLayoutPanel.transform.FindChild("DefenderButton").GetComponent<tk2dUIItem>();
		defenderLock = defenderButton.transform.FindChild("Locked").gameObject;

		heroButton = navigatorLayoutPanel.transform.FindChild("HeroButton").GetComponent<tk2dUIItem>();
		heroLock = heroButton.transform.FindChild("Locked").gameObject;

		itemButton = navigatorLayoutPanel.transform.FindChild("ItemButton").GetComponent<tk2dUIItem>();
		itemLock = itemButton.transform.FindChild("Locked").gameObject;

		levelSelectButton = navigatorLayoutPanel.transform.FindChild("LevelSelectButton").GetComponent<tk2dUIItem>();
		levelLock = levelSelectButton.transform.FindChild("Locked").gameObject;

        generalButton = navigatorLayoutPanel.transform.FindChild("GeneralButton").GetComponent<tk2dUIItem>();
        generalLock = generalButton.transform.FindChild("Locked").gameObject;

		settingButton = transform.FindChild("SlotBottom").FindChild("SettingButton").gameObject;

		facebookLoginButton = transform.FindChild("SlotBottom").FindChild("FacebookButton").gameObject;

		confirmPanel = transform.FindChild("SlotBottom").FindChild("ConfirmMenuItem").gameObject;
        currentItemIcon = confirmPanel.transform.FindChild("Panel").FindChild("ItemIcon").GetComponent<tk2dSprite>();
		agreeButton = confirmPanel.transform.FindChild("AgreeButton").GetComponent<tk2dUIItem>();

		naitopediaButton = transform.FindChild("SlotBottomLeft").FindChild("NaitopediaButton").GetComponent<tk2dSprite>();
		homeButton = transform.FindChild("TopRightAnchor").FindChild("HomeButton").GetComponent<tk2dSprite>();
		facebookMissionButton = transform.FindChild("TopLeftAnchor").FindChild("FacebookMissionButton").GetComponent<tk2dSprite>();

		// Found by name across the whole scene, not under this transform. GameObject.Find returns
		// only active objects, so AlertMasking must be active when Setup runs.
		masking = GameObject.Find("AlertMasking").GetComponent<BoxCollider2D>();

		// Parks the setting button and both panels at their hidden positions, so the first Show
		// slides them in from there.
		HiddenALL ();
	}

	#endregion

	#region Counter Timer

	/// <summary>
	/// Starts a new countdown on each call. CounterTimer ends itself once hearts are full, so this
	/// must be called again after hearts drop below five.
	/// </summary>
	public void SetupCounterTime()
	{
		StartCoroutine(CounterTimer());
	}

	#endregion

	#region Masking

	public void EnableMasking()
	{
		masking.enabled = true;
	}

	public void DisableMasking()
	{
		masking.enabled = false;
	}

	#endregion

	#region Counter

	/// <summary>
	/// Each pass measures the seconds since NaitoLastLogin, read as DateTime ticks, and lets the
	/// data manager add hearts from that. It then writes the countdown and the heart count, and
	/// waits one second, scaled by Time.timeScale, before the next pass. At five or more hearts it
	/// shows FULL and leaves the loop for good.
	/// </summary>
	public IEnumerator CounterTimer()
	{
		while(true)
		{
			int totalSeconds = 0;

			DateTime prevLogin = new DateTime(ZenvirixNaitoManager.Instance.dataManager.NaitoLastLogin);
			DateTime now = DateTime.Now;
			TimeSpan remainingTime = now.Subtract(prevLogin);

			totalSeconds = (int)remainingTime.TotalSeconds;

			if(ZenvirixNaitoManager.Instance.dataManager.CurrentHearts < 5)
			{
				ZenvirixNaitoManager.Instance.dataManager.CalculateHearts(totalSeconds);
				// A refill restarts the count from now, so the time is read again.
				totalSeconds = (int)DateTime.Now.Subtract(new DateTime(ZenvirixNaitoManager.Instance.dataManager.NaitoLastLogin)).TotalSeconds;

				// The countdown is measured against a 10-second base. With totalSeconds = 3 this
				// shows 00:07.
				int minutes = (10-totalSeconds) / 60;
				int seconds = (10-totalSeconds) % 60;

				heartTimer.text = addZeroPrefix(minutes) +":"+ addZeroPrefix(seconds);
				// ForceBuild commits the new count to the text mesh right away.
				heartQuantity.text = ZenvirixNaitoManager.Instance.dataManager.CurrentHearts.ToString();
				heartQuantity.ForceBuild();
			}
			else
			{
				heartTimer.text = "FULL";
				break;
			}

			heartTimer.ForceBuild();

			yield return new WaitForSeconds(1f);
		}

		yield return null;
	}

	private string addZeroPrefix(int value)
	{
		// Pads single digits to two, for example 7 becomes "07".
		if(value < 10)
		{
			return "0" + value;
		}
		return value.ToString();
	}

	#endregion

	#region All Layout

	/// <summary>
	/// Hides the setting button and both panels. The Facebook button, the shortcut buttons and the
	/// confirm panel are left where they are.
	/// </summary>
	public void HiddenALL()
	{
		HideStatusSetting();
		HideStatusLayout();
		HideNavigatorLayout();
	}

	/// <summary>
	/// Slides the setting button and both panels in, then refreshes their data. Each Show call also
	/// refreshes its own panel first.
	/// </summary>
	public void ShowALL()
	{
		ShowStatusSetting();
		ShowStatusLayout();
		ShowNavigatorLayout();
		
		refreshDataStatusPanel();
		refreshNavigatorPanel();
	}

	#endregion

	#region Status Setting

    /// <summary>
    /// Animate status Setting
    /// </summary>
	public void ShowStatusSetting()
	{
		// Cancelling any running tween first stops a half-finished hide from moving the button
		// after this show starts.
		if(LeanTween.isTweening(settingButton.gameObject)) { LeanTween.cancel(settingButton.gameObject); }

        if (currentAspectRatio == 0.75f)
        {
            // The 0.75 ratio uses a farther-left x, -5.25 instead of -4.75. setUseEstimatedTime
            // makes LeanTween time the move without Time.timeScale, so the button still moves when
            // the time scale is zero.
            LeanTween.moveLocalX(settingButton.gameObject, positionStatusSettingsShowIpadTall.x, animationTime).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
        }
        else
        {
            LeanTween.moveLocalX(settingButton.gameObject, positionStatusSettingsShow.x, animationTime).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
        }
	}

	/// <summary>
	/// Hides in half of animationTime, which is 0.4 seconds at the default 0.8. It cancels before
	/// moving, in the same order as the show.
	/// </summary>
	public void HideStatusSetting()
	{

		if(LeanTween.isTweening(settingButton.gameObject)) { LeanTween.cancel(settingButton.gameObject); }

        if (currentAspectRatio == 0.75f)
        {
            LeanTween.moveLocalX(settingButton.gameObject, positionStatusSettingsHideIpadTall.x, (animationTime / 2.0f)).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
        }
        else
        {
            LeanTween.moveLocalX(settingButton.gameObject, positionStatusSettingsHide.x, (animationTime / 2.0f)).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
        }
	}

	#endregion

	#region Facebook Login Button

	public void ShowFacebookLoginButton()
	{
		// Slides in only when the Facebook wrapper has initialised and no user is logged in;
		// otherwise the button stays where it is.
		if ( NaitoSocialFacebook.getInstance().IsInit && !FB.IsLoggedIn)
		{
			if(LeanTween.isTweening(facebookLoginButton.gameObject)) { LeanTween.cancel(facebookLoginButton.gameObject); }

			LeanTween.moveLocalX(facebookLoginButton.gameObject, positionStatusGooglePlusShow.x, animationTime).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
		}
	}

	public void HideFacebookLoginButton()
	{
		if(LeanTween.isTweening(facebookLoginButton.gameObject)) { LeanTween.cancel(facebookLoginButton.gameObject); }

		// Hiding has no login check, so it always slides the button out to x 6.
		LeanTween.moveLocalX(facebookLoginButton.gameObject, positionStatusGooglePlusHide.x, animationTime/2).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
	}

	#endregion

	#region Status Layout

    /// <summary>
    /// Show HUD data.
    /// </summary>
	public void ShowStatusLayout()
	{
		// Counters are refreshed before the slide, so the panel shows current numbers on its way
		// in.
		if(LeanTween.isTweening(naitoStatusLayoutPanel.gameObject)) { LeanTween.cancel(naitoStatusLayoutPanel.gameObject); }

		refreshDataStatusPanel();

        if (currentAspectRatio == 0.75f){
            // With the 0.75 ratio the target is the same -0.5, because both pairs hold equal
            // values.
            LeanTween.moveLocalY(naitoStatusLayoutPanel.gameObject, positionStatusLayoutShowIpadTall.y, animationTime).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
        }
        else
        {
            LeanTween.moveLocalY(naitoStatusLayoutPanel.gameObject, positionStatusLayoutShow.y, animationTime).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
        }

	}

	public void HideStatusLayout()
	{
		// Hides to y 0.85 in half the time. Cancelling first lets a hide interrupt a show that is
		// still in progress.
		if(LeanTween.isTweening(naitoStatusLayoutPanel.gameObject)) { LeanTween.cancel(naitoStatusLayoutPanel.gameObject); }

        if (currentAspectRatio == 0.75f)
        {
            LeanTween.moveLocalY(naitoStatusLayoutPanel.gameObject, positionStatusLayoutHideIpadTall.y, (animationTime / 2.0f)).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
        }
        else
        {
            LeanTween.moveLocalY(naitoStatusLayoutPanel.gameObject, positionStatusLayoutHide.y, (animationTime / 2.0f)).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
        }
	}

	#endregion

	#region Naitopedia Layout

	/// <summary>
	/// Activates each shortcut button before the helper transitions it over 2 seconds. The Facebook
	/// mission button appears only for a logged-in user and is deactivated otherwise.
	/// </summary>
	public void ShowNaitopediaButton()
	{
		naitopediaButton.gameObject.SetActive(true);
		StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(naitopediaButton,2f,false,Color.white,null));

		homeButton.gameObject.SetActive(true);
		StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(homeButton,2f,false,Color.white,null));

        if (FB.IsLoggedIn)
        {
            facebookMissionButton.gameObject.SetActive(true);
            StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(facebookMissionButton, 2f, false, Color.white, null));
        }
        else
        {
            facebookMissionButton.gameObject.SetActive(false);
        }
	}

	public void HideNaitopediaButton()
	{
		// Deactivation happens in the helper's callback, not at once, so each button stays active
		// until its 0.5-second transition ends.
		StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(naitopediaButton,0.5f,true,Color.white, delegate 
		                                                  {
			naitopediaButton.gameObject.SetActive(false);
		}));

		StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(homeButton,0.5f,true,Color.white, delegate 
		                                                  {
			homeButton.gameObject.SetActive(false);
		}));

		StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(facebookMissionButton,0.5f,true,Color.white, delegate 
		                                                  {
			facebookMissionButton.gameObject.SetActive(false);
		}));
	}

	#endregion

	#region Navigator Layout

	public void ShowNavigatorLayout()
	{
		// Restyles the buttons for the current room, then slides the bar up to 8.5, or to 9.85
		// with the 0.75 ratio.
		if(LeanTween.isTweening(navigatorLayoutPanel.gameObject)) { LeanTween.cancel(navigatorLayoutPanel.gameObject); }

		refreshNavigatorPanel();

        if (currentAspectRatio == 0.75f)
        {
            LeanTween.moveLocalY(navigatorLayoutPanel.gameObject, positionNavigatorLayoutsShowIpadTall.y, animationTime).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
        }
        else
        {
		    LeanTween.moveLocalY(navigatorLayoutPanel.gameObject, positionNavigatorLayoutsShow.y,animationTime).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
        }
	}

	public void HideNavigatorLayout()
	{
		// Cancels any running tween, then slides the bar down to 5.5 in half of animationTime.
		if(LeanTween.isTweening(navigatorLayoutPanel.gameObject)) { LeanTween.cancel(navigatorLayoutPanel.gameObject); }

        if (currentAspectRatio == 0.75f)
        {
            LeanTween.moveLocalY(navigatorLayoutPanel.gameObject, positionNavigatorLayoutHideIpadTall.y, (animationTime / 2)).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
        }
        else
        {
		    LeanTween.moveLocalY(navigatorLayoutPanel.gameObject, positionNavigatorLayoutHide.y, (animationTime/2)).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
        }
	}

	#endregion

	#region Confirm Message

	/// <summary>
	/// Points the agree button at target, so a click sends the message named eventClick to it.
	/// avatar is the sprite name for the item icon. The panel slides up over a fixed 0.5 seconds.
	/// </summary>
	public void ShowConfirmPanel(GameObject target, string eventClick, string avatar)
	{
		agreeButton.sendMessageTarget = target;
		agreeButton.SendMessageOnClickMethodName = eventClick;
        // The flag stays set until HideConfirmPanel clears it.
        SceneProperties.IsConfirmPanelItem = true;

        currentItemIcon.SetSprite(avatar);
        currentItemIcon.Build();

        LeanTween.moveLocalY(confirmPanel, positionConfirmPanelShow.y, 0.5f)
            					.setEase(LeanTweenType.easeInOutQuart)
            					.setUseEstimatedTime(true);
	}

	/// <summary>
	/// Clears the confirm flag, drops any board selection, slides the panel out in 0.2 seconds and
	/// shows the puzzle goal panel again.
	/// </summary>
	public void HideConfirmPanel()
	{
        SceneProperties.IsConfirmPanelItem = false;
        JMFRelay.UnselectBoard();

        LeanTween.moveLocalY(confirmPanel, positionConfirmPanelHide.y, 0.2f)
		    				.setEase(LeanTweenType.easeInOutQuart)
		    				.setUseEstimatedTime(true);

        ZenvirixNaitoManager.Instance.puzzleManager.SetVisibleGoalPanel(true, null);
	}

	#endregion

	/// <summary>
	/// Hearts use plain ToString. Coins, gems and stars go through formatString, so 25000 coins
	/// show as 25,000.
	/// </summary>
	public void refreshDataStatusPanel()
	{
		heartQuantity.text = ZenvirixNaitoManager.Instance.dataManager.CurrentHearts.ToString();
		coinQuantity.text = string.Format(formatString, ZenvirixNaitoManager.Instance.dataManager.CurrentCoins);
		gemsQuantity.text = string.Format(formatString, ZenvirixNaitoManager.Instance.dataManager.CurrentGems);
		starQuantity.text = string.Format(formatString, ZenvirixNaitoManager.Instance.dataManager.CurrentStar);
	}

	/// <summary>
	/// Maps the active room name to the highlighted button. Any other room highlights level select,
	/// the same as R_LevelStage. The argument order is general, item, hero, level, defender, so
	/// R_HeroCustom sets the third argument.
	/// </summary>
	public void refreshNavigatorPanel()
	{
		if(Game.GetInstance().activeRoom.name == "R_DefenderCustom")
		{
            setEnableNavigatorButton(false, false, false, false, true);
		}
		else if(Game.GetInstance().activeRoom.name == "R_HeroCustom")
		{
            setEnableNavigatorButton(false, false, true, false, false);
		}
		else if(Game.GetInstance().activeRoom.name == "R_ItemCustom")
		{
            setEnableNavigatorButton(false, true, false, false, false);
		}
		else if(Game.GetInstance().activeRoom.name == "R_LevelStage")
		{
            setEnableNavigatorButton(false, false, false, true, false);
		}
        else if(Game.GetInstance().activeRoom.name == "R_GeneralCustom")
        {
            setEnableNavigatorButton(true, false, false, false, false);
        }
        else
		{
            setEnableNavigatorButton(false, false, false, true, false);
		}
	}

    /// <summary>
    /// Clears and refills listButtonNavigator through setEnableButton. Each button's unlock state
    /// comes from NavigatorLocked, inverted so that true means open.
    /// </summary>
    void setEnableNavigatorButton(bool isMainMenuSelected, bool isItemSelected, bool isHeroSelected, bool isLevelSelected, bool isDefenderSelected)
	{
        if(listButtonNavigator == null){
            listButtonNavigator = new List<GameObject>();
        }else{
            listButtonNavigator.Clear();
        }

		// The order of these calls fixes the order of listButtonNavigator.
		setEnableButton(levelSelectButton, isLevelSelected, levelLock,!ZenvirixNaitoManager.Instance.dataManager.NavigatorLocked(Navigator_Type.LEVEL));
		setEnableButton(itemButton, isItemSelected, itemLock, !ZenvirixNaitoManager.Instance.dataManager.NavigatorLocked(Navigator_Type.ITEM));
		setEnableButton(heroButton, isHeroSelected, heroLock, !ZenvirixNaitoManager.Instance.dataManager.NavigatorLocked(Navigator_Type.ATTACKER));
		setEnableButton(defenderButton, isDefenderSelected, defenderLock, !ZenvirixNaitoManager.Instance.dataManager.NavigatorLocked(Navigator_Type.DEFENDER));
        setEnableButton(generalButton, isMainMenuSelected, generalLock, !ZenvirixNaitoManager.Instance.dataManager.NavigatorLocked(Navigator_Type.GENERAL));
	}

	/// <summary>
	/// Keeps the same selection and lock rules as setEnableButton but never swaps the sprite, and
	/// makes the button clickable only when it is unlocked and unselected. It also adds the lock
	/// overlay of a locked, unselected button to the list.
	/// </summary>
	void setEnableButtonByColor(tk2dUIItem item, bool status, GameObject lockObject, bool statusLock)
	{
		// statusLock true means unlocked, so the overlay shows only for a locked section.
		lockObject.SetActive(!statusLock);
		item.enabled = !status && statusLock;

		tk2dSprite sp = item.gameObject.GetComponent<tk2dSprite>();

		if(status)
		{
			sp.color = colorSelect;
			sp.scale = fixSelectScale;
		}
		else
		{
			sp.color = colorUnselect;
			sp.scale = fixUnSelectScale;
		}

		if(!statusLock)
		{
			sp.color = colorUnselect;
			sp.scale = fixUnSelectScale;
		}

        if (statusLock && !status)
        {
            listButtonNavigator.Add(item.gameObject);
        }
        else if (!statusLock && !status)
        {
            listButtonNavigator.Add(lockObject);
        }

		sp.Build();
	}

	/// <summary>
	/// Sets one button's look and whether it can be clicked. Locked buttons stay clickable so their
	/// handler can punch the lock; only the selected button is disabled. Example: a selected but
	/// locked button gets its overlay on, clicks off, the hover tween off, the unselected look and
	/// no list entry.
	/// </summary>
	void setEnableButton(tk2dUIItem item, bool status, GameObject lockObject, bool statusLock)
	{
		lockObject.SetActive(!statusLock);
		item.enabled = !status;
		// The hover tween runs only on an unlocked, unselected button.
		item.GetComponent<tk2dUITweenItem>().enabled = !status && statusLock;
		
		tk2dSprite sp = item.gameObject.GetComponent<tk2dSprite>();

		if(status)
		{
			sp.color = colorSelect;
			sp.SetSprite("General-BTN-PanelActivated");
			sp.scale = fixSelectScale;
		}
		else
		{
			sp.color = colorUnselect;
			sp.SetSprite("General-BTN-Panel");
			sp.scale = fixUnSelectScale;
		}

		// A lock overrides selection: the unselected sprite, colour and scale are applied even
		// when status is true.
		if(!statusLock)
		{
			sp.color = colorUnselect;
			sp.SetSprite("General-BTN-Panel");
			sp.scale = fixUnSelectScale;
		}

        // Only open, unselected buttons go into the list; locked ones are left out.
        if (statusLock && !status)
        {
            listButtonNavigator.Add(item.gameObject);
        }

		sp.Build();
	}

	#region Navigator Handler

	/// <summary>
	/// A locked hero section plays the lock sound and punches its overlay. An open one plays a
	/// click and asks the event manager to run OnNavigator_HeroCustomClick. The item, defender and
	/// general handlers follow the same pattern.
	/// </summary>
	private void OnClickHeroButton()
	{
		if(ZenvirixNaitoManager.Instance.dataManager.NavigatorLocked(Navigator_Type.ATTACKER))
		{
			if(!isAnimateAttackerLock)
			{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.LOCK_CLICK);

				isAnimateAttackerLock = true;
				// The flag is cleared in the completion callback, so clicks during the one-second
				// punch do nothing.
				LeanTween.scale(heroLock.gameObject,(Vector2)new Vector2(0.3f,0.3f),1f).setEase(LeanTweenType.punch).setOnComplete(delegate 
				{
					isAnimateAttackerLock = false;
				});
			}
		}
		else
		{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			ZenvirixNaitoManager.Instance.eventManager.CallMethod("OnNavigator_HeroCustomClick");
		}
	}

	private void OnClickItemButton()
	{
		if(ZenvirixNaitoManager.Instance.dataManager.NavigatorLocked(Navigator_Type.ITEM))
		{
			if(!isAnimateItemLock)
			{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.LOCK_CLICK);

				isAnimateItemLock = true;
				LeanTween.scale(itemLock.gameObject,(Vector2)new Vector2(0.3f,0.3f),1f).setEase(LeanTweenType.punch).setOnComplete(delegate 
				{
					isAnimateItemLock = false;
				});
			}
		}
		else
		{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			ZenvirixNaitoManager.Instance.eventManager.CallMethod("OnNavigator_ItemCustomClick");
		}
	}

	private void OnClickDefenderButton()
	{
		if(ZenvirixNaitoManager.Instance.dataManager.NavigatorLocked(Navigator_Type.DEFENDER))
		{
			if(!isAnimateDefenderLock)
			{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.LOCK_CLICK);

				isAnimateDefenderLock = true;
				LeanTween.scale(defenderLock.gameObject,(Vector2)new Vector2(0.3f,0.3f),1f).setEase(LeanTweenType.punch).setOnComplete(delegate 
				{
					isAnimateDefenderLock = false;
				});
			}
		}
		else
		{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			ZenvirixNaitoManager.Instance.eventManager.CallMethod("OnNavigator_DefenderCustomClick");
		}
	}

	/// <summary>
	/// Level select has no lock check and always forwards the click.
	/// </summary>
	private void OnClickLevelSelectButton()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.eventManager.CallMethod("OnNavigator_LevelSelectClick");
	}
	
	#endregion

	#region Trigger Click

	/// <summary>
	/// Open alerts are hidden first, then the Naitopedia window is opened with empty strings and no
	/// callback.
	/// </summary>
	void OnClickNaitopediaButton()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);

		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
		ZenvirixNaitoManager.Instance.eventManager.NaitopediaAlert.ShowNaitopediaWindow(true,null,string.Empty,string.Empty);
	}

	/// <summary>
	/// Hides alerts, then hands the move to the title screen to the event manager by method name.
	/// </summary>
	void OnClickHomeButton()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);

		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
		ZenvirixNaitoManager.Instance.eventManager.CallMethod("OnR_Other_MoveToTitle");
	}

	void OnClickFacebookMissionButton()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);

		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
		ZenvirixNaitoManager.Instance.eventManager.MissionFacebookListAlert.ShowMissionFacebookList();
	}

	// General Button
	void OnClickGeneralButton()
	{
		// Same lock-or-forward pattern as the hero button, guarded by isAnimateGeneralLock.
		if(ZenvirixNaitoManager.Instance.dataManager.NavigatorLocked(Navigator_Type.GENERAL))
		{
			if(!isAnimateGeneralLock)
			{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.LOCK_CLICK);

				isAnimateGeneralLock = true;
				LeanTween.scale(generalLock.gameObject,(Vector2)new Vector2(0.3f,0.3f),1f).setEase(LeanTweenType.punch).setOnComplete(delegate 
				{
					isAnimateGeneralLock = false;
				});
			}
		}
		else
		{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			ZenvirixNaitoManager.Instance.eventManager.CallMethod("OnNavigator_GeneralCustomClick");
		}
	}
    
	void OnClickSettingButton()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.eventManager.SettingAlert.ShowSettingsWindow(true);
	}

	/// <summary>
	/// Only a logged-out user triggers the hide and the login; alerts are hidden in either case.
	/// </summary>
	void OnClickFacebookLoginButton()
	{
		if ( !FB.IsLoggedIn )
		{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);

			ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideFacebookLoginButton();
			NaitoSocialFacebook.getInstance().LoginFacebook();
		}
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
	}
    
    /// <summary>
    /// Opens a buy warning in gems with no target or callback names.
    /// </summary>
    void OnLivePlusClick()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);

        ZenvirixNaitoManager.Instance.eventManager.BuyWarningAlert.ShowBuyWarning(null,Currency.Gems,string.Empty,null,string.Empty);
	}

	/// <summary>
	/// The connection alert gets this object and the name BuyCoins, the method below that opens the
	/// coin list.
	/// </summary>
	void OnCoinPlusClick()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);

		ZenvirixNaitoManager.Instance.eventManager.CheckConnectionAlert.ShowConnectionAlert(this.gameObject,"BuyCoins",null);
	}

	/// <summary>
	/// With payment ready, the gem list opens at once. Otherwise the connection alert gets
	/// SetupPayment on this object as its follow-up.
	/// </summary>
	void OnGemsPlusClick()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);

		if(SceneProperties.isInitPayment && !SceneProperties.isErrorPayment)
		{
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
			ZenvirixNaitoManager.Instance.eventManager.BuyListAlert.ShowBuyList(BuyList_Type.BUYGEMS,null,string.Empty);
		}
		else
		{
			ZenvirixNaitoManager.Instance.eventManager.CheckConnectionAlert.ShowConnectionAlert(this.gameObject,"SetupPayment",null);
		}
	}

	private void BuyCoins()
	{
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
		ZenvirixNaitoManager.Instance.eventManager.BuyListAlert.ShowBuyList(BuyList_Type.BUYCOINS,null,string.Empty);
	}
    
    /// <summary>
    /// Runs payment setup as a coroutine with BuyGems as the callback, which checks the payment
    /// flags again.
    /// </summary>
    private void SetupPayment()
	{
		StartCoroutine(ZenvirixNaitoManager.Instance.paymentManager.SetupPayment(BuyGems));
	}

	/// <summary>
	/// Rechecks the same flags as OnGemsPlusClick. If setup left payment uninitialised or in error,
	/// an error alert is shown instead of the list.
	/// </summary>
	private void BuyGems()
	{
		if(SceneProperties.isInitPayment && !SceneProperties.isErrorPayment)
		{
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
			ZenvirixNaitoManager.Instance.eventManager.BuyListAlert.ShowBuyList(BuyList_Type.BUYGEMS,null,string.Empty);
		}
		else
		{
			ZenvirixNaitoManager.Instance.eventManager.CheckConnectionAlert.ShowErrorConnection("Error Connecting to Payment Google Play");
		}
	}

	#endregion

    #region Reward Level Specific

	/// <summary>
	/// forDisplay chooses between applying a reward and showing it. Item, hero, defender, general,
	/// slot, coin and gem rewards are applied when forDisplay is false or reward.Show is false.
	/// When both are true they are skipped, and coins or gems only refresh the counters. Stages are
	/// handled only when forDisplay is true, and types not listed do nothing.
	/// </summary>
	public void ProcessRewardSpecific(RewardData reward,bool forDisplay)
	{
		General_Type type = reward.Type;
        switch(type)
		{
			case General_Type.ITEM:
			case General_Type.HERO:
			case General_Type.DEFENDER:
            case General_Type.GENERAL:
			if(!forDisplay || !reward.Show){ProcessAttributeReward(reward);}
			break;

			case General_Type.SLOT_HERO:
			case General_Type.SLOT_DEFENDER:
			case General_Type.SLOT_ITEM:
			if(!forDisplay || !reward.Show){ProcessUnlockSlot(reward);}
			break;

			case General_Type.COINS:
			case General_Type.GEMS:
				if(!forDisplay || !reward.Show){
					ProcessCoinGems(reward);
				}else{
					refreshDataStatusPanel();
            	}
			break;

            case General_Type.HIDDENSTAGE:
            if(forDisplay){ProcessHiddenStage(reward);}
            break;

            case General_Type.STAGE:
            if(forDisplay){ProcessStage(reward);}
            break;

            // The room unlock is applied on every call; the button punch is added only for
            // display.
            case General_Type.UNLOCKROOM:

            	ZenvirixNaitoManager.Instance.dataManager.UnlockNavigator(reward.Id);

            	if(forDisplay)
            	{
                	ProcessUnlockRoom(reward);
                }
            break;
		}
	}

	/// <summary>
	/// Items add to the stored quantity. General, hero and defender rewards are written only when
	/// none is owned yet, at level Value1 rounded by Mathf.RoundToInt. Heroes also need evolve == 1
	/// in their buy data.
	/// </summary>
	public void ProcessAttributeReward(RewardData data)
	{
		if(data.Type == General_Type.ITEM)
		{
			CurrentDataItem currentItem = SettingCollections.getInstance().getCurrentItem(""+data.Id);

            int itemAmount = 0;
            // A completed level gives ValuePerfectComplete. Otherwise, including when there is no
            // level result, the amount is ValuePerfectUncomplete. Example: 3 owned plus 2 stores
            // 5.
            if(SceneProperties.currentLevelResult != null && SceneProperties.currentLevelResult.HasCompleted)
            {
                itemAmount = data.ValuePerfectComplete;
            }
            else
            {
                itemAmount = data.ValuePerfectUncomplete;
            }

            if(currentItem != null)
            {
                currentItem = new CurrentDataItem(data.Id.ToString(), currentItem.Quantity + itemAmount);
                // Items are keyed by the bare id, while the other types use a General_, Hero_ or
                // Defender_ prefix.
                SettingCollections.getInstance().AddResultData<CurrentDataItem>(""+data.Id,currentItem,null);
            }
            else
            {
                currentItem = new CurrentDataItem(data.Id.ToString(), itemAmount);
                SettingCollections.getInstance().AddResultData<CurrentDataItem>(""+data.Id,currentItem,null);
            }
		}
		else if(data.Type == General_Type.GENERAL)
		{
            CurrentDataGeneral currentGeneral = SettingCollections.getInstance().getCurrentGeneral(""+data.Id);

            if(currentGeneral == null)
            {
                // RoundToInt rounds halves to even, so a Value1 of 2.5 gives level 2.
                currentGeneral = new CurrentDataGeneral(data.Id.ToString(),Mathf.RoundToInt(data.Value1));
                SettingCollections.getInstance().AddResultData<CurrentDataGeneral>("General_"+data.Id,currentGeneral,null);
            }
		}
		else if(data.Type == General_Type.HERO)
		{
			HeroBuyData heroBuyData = DataBuyCollections.getInstance().getHeroBuyDataByRefId(""+data.Id);
			CurrentDataHero currentHero =  SettingCollections.getInstance().getCurrentHero(""+data.Id);

			if(currentHero == null && heroBuyData.evolve == 1)
			{
				currentHero = new CurrentDataHero(data.Id.ToString(),Mathf.RoundToInt(data.Value1));
				SettingCollections.getInstance().AddResultData<CurrentDataHero>("Hero_"+data.Id,currentHero,null);
			}
		}
		else if(data.Type == General_Type.DEFENDER)
		{
			CurrentDataDefender currentDefender = SettingCollections.getInstance().getCurrentDefender(""+data.Id);
			
			if(currentDefender == null)
			{
				currentDefender = new CurrentDataDefender(data.Id.ToString(),Mathf.RoundToInt(data.Value1));
				SettingCollections.getInstance().AddResultData<CurrentDataDefender>("Defender_"+data.Id,currentDefender,null);
			}
		}
	}

	/// <summary>
	/// data.Id is a one-based slot number, so Id 3 reads index 2. A locked slot is unlocked,
	/// written back and passed to IncrementSlotGeneral; a slot that is already open is left alone.
	/// Each slot type then uses its fixed id string for that call and for the general record below.
	/// </summary>
	public void ProcessUnlockSlot(RewardData data)
	{
		string currentId = string.Empty;

		if(data.Type == General_Type.SLOT_HERO)
		{
			// Attacker slots are rebuilt as a new empty slot at the same index. Defender and item
			// slots keep their object and only drop BuyData.
			SlotAttackerData slot = ZenvirixNaitoManager.Instance.dataManager.AllAttackerDataSettings[data.Id-1];

			if(slot.SlotLocked)
			{
				slot = new SlotAttackerData(Slot_TilesType.None,false,(data.Id-1),null);
				slot.SlotLocked = false;
				
				ZenvirixNaitoManager.Instance.dataManager.ReplaceData((data.Id-1),slot);
				ZenvirixNaitoManager.Instance.dataManager.IncrementSlotGeneral(int.Parse("12"));
			}

			currentId = "12";
		}
		else if(data.Type == General_Type.SLOT_DEFENDER)
		{
			SlotDefenderData slot = ZenvirixNaitoManager.Instance.dataManager.AllDefenderDataSettings[data.Id-1];
			
		  	if(slot.SlotLocked)
		   	{
				slot = ZenvirixNaitoManager.Instance.dataManager.AllDefenderDataSettings[data.Id-1];
				slot.BuyData = null;
				slot.SlotLocked = false;
				
				ZenvirixNaitoManager.Instance.dataManager.ReplaceData((data.Id-1),slot);
				ZenvirixNaitoManager.Instance.dataManager.IncrementSlotGeneral(int.Parse("99"));
			}

			currentId = "99";
		}
		else if(data.Type == General_Type.SLOT_ITEM)
		{
		   	SlotItemData slot = ZenvirixNaitoManager.Instance.dataManager.AllItemDataSettings[data.Id-1];
		  	
			if(slot.SlotLocked)
		   	{
				slot = ZenvirixNaitoManager.Instance.dataManager.AllItemDataSettings[data.Id-1];
				slot.BuyData = null;
				slot.SlotLocked = false;
				
				ZenvirixNaitoManager.Instance.dataManager.ReplaceData((data.Id-1),slot);
				ZenvirixNaitoManager.Instance.dataManager.IncrementSlotGeneral(int.Parse("11"));
		   	}

			currentId = "11";
		}

		// An existing record for that id is moved to level data.Id when the two differ; for
		// example, Id 3 with a stored level of 2 writes level 3. If no record exists, nothing is
		// written.
		CurrentDataGeneral currentSlot = SettingCollections.getInstance().getCurrentGeneral(currentId);
		
		if(currentSlot != null)
		{
			if(currentSlot.CurrentLevel != data.Id)
			{
				currentSlot = new CurrentDataGeneral(currentId,data.Id);
				SettingCollections.getInstance().AddResultData<CurrentDataGeneral>("General_"+currentId,currentSlot,null);
			}
		}
	}

	/// <summary>
	/// Coin rewards add the coin-fever bonus once and clear the toggle, so the next reward gets no
	/// bonus. Either currency is posted as a TransactionPurchase notification with the current
	/// time, and its counter is punched for one second.
	/// </summary>
	public void ProcessCoinGems(RewardData data)
	{
		if(data.Type == General_Type.COINS)
		{
			int coins = ZenvirixTools.CalculateCoinRewards(data);
			
			if(SceneProperties.isCoinFeverToggle)
			{
				coins += SceneProperties.CoinFeverAdded;
				SceneProperties.isCoinFeverToggle = false;
			}

			NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "TransactionPurchase", new CurrentDataTransactions(Currency.Coins,false,coins,System.DateTime.Now));
           
            LeanTween.scale(coinQuantity.gameObject, new Vector2(0.2f,0.2f), 1.0f).setEase(LeanTweenType.punch).setUseEstimatedTime(true);
		}
		else if(data.Type == General_Type.GEMS)
		{
			NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "TransactionPurchase", new CurrentDataTransactions(Currency.Gems,false,ZenvirixTools.CalculateGemRewards(data),System.DateTime.Now));
			LeanTween.scale(gemsQuantity.gameObject, new Vector2(0.2f,0.2f), 1.0f).setEase(LeanTweenType.punch).setUseEstimatedTime(true);
		}

		// When Show is true, the counter refresh is left to the forDisplay branch of
		// ProcessRewardSpecific.
		if(!data.Show){refreshDataStatusPanel();}
	}

    /// <summary>
    /// Stores a new hidden-level record, built with a zero and every flag false, under LevelHidden
    /// plus the level, then initialises the matching LevelHidden button. LevelSelectPanel must be
    /// an active scene object, since GameObject.Find skips inactive ones.
    /// </summary>
    public void ProcessHiddenStage(RewardData data)
    {
        PuzzleLevelData puzzleLevelData = LevelDataCollections.getInstance().getLevelData(data.Id, Level_Type.HIDDEN);
        CurrentDataLevel currentHiddenLevel = new CurrentDataLevel(puzzleLevelData.level.ToString(),
                puzzleLevelData.type, puzzleLevelData.levelType, 0, false,
                false, false, false, false,false);   
        SettingCollections.getInstance().AddResultData<CurrentDataLevel>("LevelHidden" + puzzleLevelData.level, currentHiddenLevel, null);

        GameObject LevelSelectPanelObj = GameObject.Find("LevelSelectPanel");
        LevelSelect selectLevel = LevelSelectPanelObj.transform.FindChild("LevelPlanet").FindChild("LevelHidden" + data.Id).GetComponent<LevelSelect>();
        selectLevel.Init(puzzleLevelData);

    }

    /// <summary>
    /// Missing level data becomes a locked placeholder for that id; found data is marked unlocked.
    /// In both cases the button named Level plus that id under LevelPlanet is initialised with it.
    /// </summary>
    public void ProcessStage(RewardData data)
    {
        PuzzleLevelData puzzleLevelData = LevelDataCollections.getInstance().getLevelData(data.Id, Level_Type.NORMAL);

        if (puzzleLevelData == null)
        {
            puzzleLevelData = new PuzzleLevelData();
            puzzleLevelData.level = data.Id;
            puzzleLevelData.levelType = Level_Type.NORMAL;
            puzzleLevelData.isLocked = true;
        }
        else
        {
            puzzleLevelData.isLocked = false;
        }

        GameObject LevelSelectPanelObj = GameObject.Find("LevelSelectPanel");
        LevelSelect selectLevel = LevelSelectPanelObj.transform.FindChild("LevelPlanet").FindChild("Level" + data.Id).GetComponent<LevelSelect>();
        selectLevel.Init(puzzleLevelData);
    }

	/// <summary>
	/// Punches the navigator button for the room id over five seconds: 1 is level select, 2 item, 3
	/// hero, 4 defender and 5 general. Any other id skips the punch.
	/// </summary>
	public void ProcessUnlockRoom(RewardData data)
	{
		int id = data.Id;

		if(id == 3)
		{
			LeanTween.scale(heroButton.gameObject, new Vector2(0.2f,0.2f), 5.0f).setEase(LeanTweenType.punch).setUseEstimatedTime(true);
		}
		else if(id == 4)
		{
			LeanTween.scale(defenderButton.gameObject, new Vector2(0.2f,0.2f), 5.0f).setEase(LeanTweenType.punch).setUseEstimatedTime(true);
		}
        else if(id == 5)
        {
            LeanTween.scale(generalButton.gameObject, new Vector2(0.2f,0.2f), 5.0f).setEase(LeanTweenType.punch).setUseEstimatedTime(true);
        }
		else if(id == 2)
		{
			LeanTween.scale(itemButton.gameObject, new Vector2(0.2f,0.2f), 5.0f).setEase(LeanTweenType.punch).setUseEstimatedTime(true);
		}
		else if(id == 1)
		{
			LeanTween.scale(levelSelectButton.gameObject, new Vector2(0.2f,0.2f), 5.0f).setEase(LeanTweenType.punch).setUseEstimatedTime(true);
		}

		// Refreshing rereads NavigatorLocked for every button after the earlier UnlockNavigator
		// call in ProcessRewardSpecific.
		refreshNavigatorPanel();
	}

	#endregion
}
