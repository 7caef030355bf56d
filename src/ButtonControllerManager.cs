/*
 * Drives a pull-down menu. A press on this object pushes every MenuScrollButton down and turns an
 * arrow toward rotateTo. A second press, or a release over a CheckEvent item, raises the buttons,
 * updates the selection mark and starts a scroll. The eventMenu coroutine starts when the
 * StartMenuPanel notification arrives while a war manager exists, and it runs once per frame until
 * the game is over. Each frame it eases the arrow's rotation and, while scrollFlag is set, lerps
 * the scroll area toward scrollPercentage. isToggle, scrollFlag, scrollPercentage and
 * timeScrolling are shared by the input handlers and the coroutine, and enable is cleared during a
 * scroll so presses are ignored.
 */
using UnityEngine;
using System.Collections;

public class ButtonControllerManager : MonoBehaviour
{
	public float positionOpen = 5f;
	public MenuScrollButton[] buttons;
	public float turnSpeed;
	public bool enable = true;
	/// <summary>
	/// Set only by OnMouseExit while the opened menu is being dragged, and cleared in CloseMenu;
	/// CheckEvent items read it through CanSelected to decide whether hover and release count.
	/// </summary>
	private bool canSelected = false;
	public Transform selectedMenu;
	
	public Transform arrowMarking;
	public tk2dSprite markSelectedMenu;
	private float positionClose;
	private Quaternion initRotate;
	private bool dragging =false;
	
	private float currentPercentage;
	
	public tk2dUIScrollableArea scrollArea;
	
	private Vector3 moveDirection;
	
	/// <summary>
	/// A value of -1 means no scroll target: the coroutine only lerps while this is at least 0, and
	/// it resets the value to -1 when a scroll ends.
	/// </summary>
	private float scrollPercentage;
	/// <summary>
	/// Seconds spent on the current scroll; once it passes 1, the scroll is finished.
	/// </summary>
	private float timeScrolling;
	
	private bool isToggle = false;
	private bool scrollFlag = false;
	
	public Transform rotateTo;
	
	public Transform defaultSelectedMenu;
	
	public AbstractSlotPanel[] menuPanels;

	/// <summary>
	/// realtimeSinceStartup gives the coroutine its own frame delta, which keeps advancing whatever
	/// Time.timeScale is.
	/// </summary>
	private float _timeAtLastFrame;
	private float _timeAtCurrentFrame;
	private float deltaTime;

	public float ScrollPercentage
	{
		get{ return currentPercentage;}
		// Both fields are written, so the getter returns the new value and the coroutine also
		// takes it as its scroll target.
		set {currentPercentage= value ; scrollPercentage = value;}
	}
	
	public float TimeScrolling
	{
		set { timeScrolling = value; }
	}
	
	void Awake()
	{
		//init 
		initRotate = arrowMarking.rotation;
		scrollPercentage = -1;
		timeScrolling = 0;
		// The closed height is the object's starting world y, captured before any tween moves it.
		positionClose = transform.position.y;
	}
	
	void ShowAllPanel()
	{
		foreach(AbstractSlotPanel panel in menuPanels){
			panel.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Panels are matched to the selection by GameObject name: the matching one is enabled and all
	/// others are disabled.
	/// </summary>
	void ShowSpecificPanel()
	{
		if(selectedMenu.name != "")
			foreach(AbstractSlotPanel panel in menuPanels){
				if(panel.name == selectedMenu.name){
					panel.gameObject.SetActive(true);
				}else{
					panel.gameObject.SetActive(false);
				}
			}
	}
	
	void StartMenuPanel ()
	{
		if (ZenvirixNaitoManager.Instance.warManager != null) {
			StartCoroutine("eventMenu");
		}
	}
	
	void Start()
	{
		SelectedMenu = defaultSelectedMenu;

		foreach(AbstractSlotPanel panel in menuPanels){

			// When the game is neither move-limited nor timed, each panel moves one unit right and
			// gets a slot spacing of 4.6, and this happens before Init runs.
			if(!JMFUtils.wc.IsMaxMovesGame && !JMFUtils.wc.IsTimerGame){
				panel.transform.localPosition = new Vector3 ( panel.transform.localPosition.x + 1f , panel.transform.localPosition.y , panel.transform.localPosition.z);
				panel.spaceSlot = 4.6f;
			}

			panel.Init();
		}

		//subscribed notification
		NotificationCenter.DefaultCenter().AddObserver( this.gameObject, "StartMenuPanel" );
		NotificationCenter.DefaultCenter().PostNotification( this.gameObject, "StartMenuPanel" );

		ShowSpecificPanel();

	}
	
	IEnumerator eventMenu()
	{
		_timeAtLastFrame = Time.realtimeSinceStartup;
		do{
			_timeAtCurrentFrame = Time.realtimeSinceStartup;
			deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
			_timeAtLastFrame = _timeAtCurrentFrame;
			
			
			if(isToggle)
			{
				Vector3 currentPosition = arrowMarking.position;
				Vector3 moveToward = rotateTo.transform.position;
				moveDirection= moveToward - currentPosition;
				moveDirection.z = 0f;
				moveDirection.Normalize();
				float targetAngle = Mathf.Atan2(moveDirection.y, moveDirection.x) * Mathf.Rad2Deg;
				// Slerp by turnSpeed * deltaTime eases rather than snaps; with turnSpeed 5 and a
				// 0.02 s frame, each step covers 10% of the remaining angle.
				arrowMarking.transform.rotation = Quaternion.Slerp(arrowMarking.transform.rotation, Quaternion.Euler(0, 0, targetAngle), turnSpeed * deltaTime);
			}
			else if(arrowMarking.rotation != initRotate)
				arrowMarking.transform.rotation = Quaternion.Slerp (arrowMarking.transform.rotation,Quaternion.Euler (0, 0, initRotate.z), turnSpeed * deltaTime);
			
			
			if(scrollFlag){
				// The scroll continues while a target exists and at most one second has passed.
				// Otherwise, including a request made with no target (-1), it ends at once: it
				// shows only the selected panel and re-enables input.
				if(scrollPercentage>=0 && timeScrolling <= 1){
					enable = false;
					timeScrolling += deltaTime;
					scrollArea.SetScrollPercentWithoutEvent(Mathf.Lerp(scrollArea.Value,scrollPercentage,turnSpeed * deltaTime));
				}else{
					ShowSpecificPanel();
					timeScrolling = 0;
					enable = true;
					scrollPercentage=-1;
					scrollFlag = false;
				}
			}	
			
			yield return null;
		}while(!ZenvirixNaitoManager.Instance.warManager.IsGameOver);
	}
	
	public Transform SelectedMenu
	{
		get {
			return selectedMenu;
		}
		set {
			selectedMenu = value;
		}
	}
	
	public bool CanSelected
	{
		get {return canSelected;}
	}
	
	/// <summary>
	/// All panels stay visible while the area slides; ShowSpecificPanel hides the unselected ones
	/// when the coroutine ends the scroll.
	/// </summary>
	public void ScrollNow()
	{
		ShowAllPanel();
		scrollFlag = true;
	}
	
	public void ToggleActive()
	{
		isToggle = true;
	}
	
	/// <summary>
	/// The buttons are raised in every case, but the selection, the mark update and the scroll
	/// happen only if the menu was open.
	/// </summary>
	public void CloseMenu()
	{
		foreach(MenuScrollButton button in buttons)
		{
			button.ButtonUp();
		}
		
		if(isToggle)
		{
			canSelected = false;
			dragging = false;
			isToggle = false;
			
			if(selectedMenu != null) {
				// The sprite name is the menu's name with "MenuPanel" removed, in lower case; for
				// example, "ShopMenuPanel" becomes "shop". A pause menu leaves the mark alone, and
				// the punch tween plays only when the sprite actually changes.
				string markingString = selectedMenu.transform.name.Replace("MenuPanel",string.Empty).ToLower();
				if(markingString != "pause" && markSelectedMenu.GetComponent<tk2dSprite>().CurrentSprite.name != markingString){
					markSelectedMenu.SetSprite(markingString);
					LeanTween.scale(markSelectedMenu.gameObject, new Vector3(.5f,.5f,0), 1).setEase(LeanTweenType.punch);
				}
			}

			ScrollNow();
			TimeScrolling = 0;
		}
	}
	
	public void OpenMenu()
	{
		foreach(MenuScrollButton button in buttons)
		{
			button.ButtonDown();
		}

		dragging = true;
		isToggle = true;
	}
	
	/// <summary>
	/// Any running tween is cancelled first so two moves don't compete. The method then tweens y to
	/// positionOpen when the menu is closed, or back to the starting y when it is open; it reads
	/// isToggle but never changes it.
	/// </summary>
	public void moveLocation()
	{
		if(LeanTween.isTweening(this.gameObject)){
			LeanTween.cancel(this.gameObject);
		}
		
		if(!isToggle)
		{
			LeanTween.moveY(this.gameObject, positionOpen, 0.5f);
		}
		else
		{
			LeanTween.moveY(this.gameObject, positionClose, 0.5f);
		}
	}
	
	void OnMouseDown()
	{
		if(enable && !ZenvirixNaitoManager.Instance.eventManager.IsAlertMessageShow){

			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			
			if(!isToggle)
				OpenMenu();
			else
				CloseMenu();
		}
	}
	
	/// <summary>
	/// Selection is armed only when the pointer leaves this object while dragging the opened menu,
	/// so it must exit the toggle before a CheckEvent item can be picked.
	/// </summary>
	void OnMouseExit()
	{
		if(enable && !ZenvirixNaitoManager.Instance.eventManager.IsPause && dragging)
			canSelected = true;
	}
}
