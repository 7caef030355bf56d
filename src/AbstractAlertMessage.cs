/*
 * Base behaviour for alert panels that slide in from an edge or grow from a point. Init parents
 * the panel, records where it should rest and where it hides, then parks it 100 units left of its
 * show pose. Subclasses implement SetupAlert to find their child widgets and call ShowMe from
 * their own show methods. ShowMe enables the shared AlertMasking collider, registers the alert
 * with the event manager and tweens the panel in; HideMe, or a close button wired by
 * AddCloseEventToObject, tweens it back, restores navigator marking and cameras, and parks it
 * again. The isShow flag guards both paths, so a repeated call does nothing, and four virtual
 * hooks bracket each tween.
 */
using UnityEngine;

public abstract class AbstractAlertMessage : MonoBehaviour
{
	public float durationTime = 1.0f;
	public Directions direction;
	public LeanTweenType leanAnimation;
	/// <summary>
	/// Set true at the start of ShowAlert and false at the start of HideAlert, before any tween
	/// finishes, so IsShow reports the requested state rather than the visible one.
	/// </summary>
	private bool isShow=false;
	/// <summary>
	/// Local off-screen coordinates for the hidden start point: for UP the panel starts at y = 22.5
	/// - 5 = 17.5, and for RIGHT at x = 15 - 5 = 10.
	/// </summary>
	private float marginX = 15.0f;
	private float marginY = 22.5f;
	private float offset = 5.0f;

	private BoxCollider2D masking;
	/// <summary>
	/// Hidden coordinate on the sliding axis, the value HideAlert tweens back to; CENTER does not
	/// set it.
	/// </summary>
	private float initPoint;

	public Vector3 fromPositionCenter = Vector3.zero;
	protected Vector3 toPositionCenter;
	protected Vector3 initPositionShow;
	
	/// <summary>
	/// Resting coordinate on the sliding axis, read from the prefab's placed local position before
	/// Init moves the panel off screen.
	/// </summary>
	private float target;
	public bool useBlur = true;
	public bool maskingCameraOff = true;

	
	/// <summary>
	/// Key the event manager stores this alert under in ShowMe; subclasses override it.
	/// </summary>
	public virtual Alert_MessageType MessageType
	{
		get{ return Alert_MessageType.NONE;}
	}

	public bool IsShow
	{
		get{ return isShow;}
	}

	protected abstract void SetupAlert();
	public GameObject[] staticNavigators;


	private GameObject AnimsCamera;
	private GameObject WarAnimsCamera;
	/** Initial The Data **/
	public void Init(Transform relateObject)
	{
		gameObject.SetActive(true);
		isShow = false;
		// Takes x and y from the world position but applies them as the local position after
		// reparenting, with z fixed at -0.1.
		Vector3 pos = new Vector3 (transform.position.x, transform.position.y,  -0.1f);
		transform.parent = relateObject;
		transform.localPosition = pos;
		// Every alert of this class looks up the same named scene object, which must carry a
		// BoxCollider2D; the collider is enabled only while an alert is shown.
		masking = GameObject.Find ("AlertMasking").GetComponent<BoxCollider2D> ();

		// Each sliding direction stores the placed coordinate as target and moves the panel to a
		// fixed edge value stored as initPoint; for example, DOWN with a placed y of 0 gives
		// target 0 and initPoint -22.5.
		if (direction == Directions.UP) {
			target= transform.localPosition.y;
			transform.localPosition = new Vector3(transform.localPosition.x,marginY-offset,-0.1f);
			initPoint = transform.localPosition.y;
		}

		else if (direction == Directions.DOWN) {
			target = transform.localPosition.y;
			transform.localPosition = new Vector3(transform.localPosition.x,-marginY,-0.1f);
			initPoint = transform.localPosition.y;
		}

		else if (direction == Directions.LEFT) {
			target = transform.localPosition.x;
			transform.localPosition = new Vector3(-marginX,transform.localPosition.y,-0.1f);
			initPoint = transform.localPosition.x;
		}
		
		else if (direction == Directions.RIGHT) {
			target = transform.localPosition.x;
			transform.localPosition = new Vector3(marginX-offset,transform.localPosition.y,-0.1f);
			initPoint = transform.localPosition.x;
		}
		else if (direction == Directions.CENTER) {
			// CENTER does not slide: it keeps the world and local placement and collapses the
			// scale to zero, so ShowAlert can grow the panel from fromPositionCenter.
			fromPositionCenter = transform.position;
			toPositionCenter = transform.localPosition;
			transform.localScale = new Vector3(0,0,-0.1f);
		}

		// Runs after the direction setup, so subclasses find the panel already parented and
		// positioned.
		SetupAlert();
		masking.enabled = false;
		AnimsCamera = GameObject.Find ("AnimsCamera");
		WarAnimsCamera = GameObject.Find("WarAnimsCamera");
		// initPositionShow is the start pose the show tween begins from; parking at x - 100 keeps
		// the idle panel out of view until ShowAlert restores it.
		initPositionShow = transform.localPosition;
		transform.localPosition = new Vector3(initPositionShow.x-100,initPositionShow.y,initPositionShow.z);
	}
	
	protected void ShowMe()
	{
		if (!isShow) {
			// Only on iPhone and Android players is a HideAnnouncement notification posted before
			// showing.
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				NotificationCenter.DefaultCenter().PostNotification(this.gameObject,"HideAnnouncement");
			}

			masking.enabled = true;
			// Registers this alert as active for its MessageType before the tween starts.
			ZenvirixNaitoManager.Instance.eventManager.SetActiveData(MessageType,this);
			ShowAlert();
		}
	}

	/// <summary>
	/// Target of close buttons wired by AddCloseEventToObject, reached by name through tk2d
	/// SendMessage. When the active Fungus room is R_LevelStage and its command queue is empty, it
	/// queues EnableSwipeAlert on that room before hiding.
	/// </summary>
	private void HideMeDisableScroll()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		if (Fungus.Game.GetInstance () != null && Fungus.Game.GetInstance().activeRoom != null && Fungus.Game.GetInstance().activeRoom.name == "R_LevelStage" && Fungus.Game.GetInstance().commandQueue.CommandSize == 0) {
			Fungus.Game.GetInstance().commandQueue.CallCommandMethod(Fungus.Game.GetInstance().activeRoom.gameObject,"EnableSwipeAlert");
				}
		HideMe ();
	}

	public void HideMe()
	{
		if (isShow) {
			masking.enabled = false;
			HideAlert();
		}
	}
	protected void ShowBlur(bool status)
	{
		// Blur is the renderer of the tk2dSlicedSprite on the masking object, separate from the
		// collider that ShowMe and HideMe toggle.
		masking.GetComponent<tk2dSlicedSprite>().GetComponent<Renderer>().enabled = status;
	}
	private void ShowAlert()
	{
		if (!isShow) {
				// Restores the start pose from the parked position before tweening.
				transform.localPosition = initPositionShow;
				isShow = true;
				OnPreShowAlert ();
				if (useBlur) {
						ShowBlur (true);
				}
				// Sliding directions tween one local axis to target. CENTER moves to the stored
				// local position in half the duration while scaling to 1 over the full duration,
				// and only the scale tween calls OnPostShowAlert. Estimated time keeps the tweens
				// independent of Time.timeScale.
				if (direction == Directions.UP || direction == Directions.DOWN) {
						LeanTween.moveLocalY (gameObject, target, durationTime).setEase (leanAnimation).setUseEstimatedTime (true).setOnComplete (OnPostShowAlert);
				} else if (direction == Directions.LEFT || direction == Directions.RIGHT) {
						LeanTween.moveLocalX (gameObject, target, durationTime).setEase (leanAnimation).setUseEstimatedTime (true).setOnComplete (OnPostShowAlert);
				} else if (direction == Directions.CENTER) {
						transform.position = fromPositionCenter;
						LeanTween.moveLocal (gameObject, toPositionCenter, durationTime / 2).setEase (leanAnimation).setUseEstimatedTime (true);
						LeanTween.scale (gameObject, new Vector3 (1, 1, 0.1f), durationTime).setEase (leanAnimation).setUseEstimatedTime (true).setOnComplete (OnPostShowAlert);
				}

				// Hands navigation to this panel's static navigators and deactivates the active
				// room's navigator marking; HideAlert reverses both.
				GetComponent<NavigatorButtonMarking>().setNavigators(staticNavigators).Activated();
				if (Fungus.Game.GetInstance () != null && Fungus.Game.GetInstance ().activeRoom != null) {
						NavigatorButtonMarking nbm = Fungus.Game.GetInstance ().activeRoom.gameObject.GetComponent<NavigatorButtonMarking> ();
						if (nbm != null) {
								nbm.Deactivated ();
						}
				}

				// The animation cameras are switched off only when maskingCameraOff is set, while
				// HideAlert re-enables them either way.
				if (maskingCameraOff) {
						if (AnimsCamera != null) {
								AnimsCamera.GetComponent<Camera> ().enabled = false;
						}
			if(WarAnimsCamera != null)
			{
				WarAnimsCamera.GetComponent<Camera> ().enabled = false;
			}
				}
		}
	}

	private void HideAlert()
	{
		if (isShow) {
				isShow = false;
				OnPreHideAlert ();
				// Blur is cleared on every hide, whatever useBlur is set to.
				ShowBlur(false);

				GetComponent<NavigatorButtonMarking>().Deactivated();

				if (Fungus.Game.GetInstance () != null && Fungus.Game.GetInstance().activeRoom != null) {
						NavigatorButtonMarking nbm = Fungus.Game.GetInstance ().activeRoom.gameObject.GetComponent<NavigatorButtonMarking> ();
						if (nbm != null) {
								nbm.Activated ();
						}
				}

				if (AnimsCamera != null) {
						AnimsCamera.GetComponent<Camera> ().enabled = true;
				}
		if(WarAnimsCamera != null)
		{
			WarAnimsCamera.GetComponent<Camera> ().enabled = true;
		}


				// Each hide tween parks the panel 100 units left of its show pose when it
				// completes, then calls OnPostHideAlert. CENTER moves in world space back to
				// fromPositionCenter while shrinking over half the duration.
				if (direction == Directions.UP || direction == Directions.DOWN) {
						LeanTween.moveLocalY (gameObject, initPoint, durationTime).setEase (leanAnimation).setUseEstimatedTime (true).setOnComplete (delegate {
								transform.localPosition = new Vector3 (initPositionShow.x - 100, initPositionShow.y, initPositionShow.z);
								OnPostHideAlert ();
						});
				} else if (direction == Directions.LEFT || direction == Directions.RIGHT) {
						LeanTween.moveLocalX (gameObject, initPoint, durationTime).setEase (leanAnimation).setUseEstimatedTime (true).setOnComplete (delegate {
								transform.localPosition = new Vector3 (initPositionShow.x - 100, initPositionShow.y, initPositionShow.z);
								OnPostHideAlert ();
						});
				} else if (direction == Directions.CENTER) {
						LeanTween.move (gameObject, fromPositionCenter, durationTime / 2).setEase (leanAnimation).setUseEstimatedTime (true);	
						LeanTween.scale (gameObject, new Vector3 (0, 0, 0), durationTime / 2).setEase (leanAnimation).setUseEstimatedTime (true).setOnComplete (delegate {
								transform.localPosition = new Vector3 (initPositionShow.x - 100, initPositionShow.y, initPositionShow.z);
								OnPostHideAlert ();
						});
				}
		}
	}


	/// <summary>
	/// Routes a tk2d button's click to HideMeDisableScroll on this object; a later assignment of
	/// another target or method replaces this routing.
	/// </summary>
	protected void AddCloseEventToObject(tk2dUIItem itemObj)
	{
		itemObj.sendMessageTarget = gameObject;
		itemObj.SendMessageOnClickMethodName = "HideMeDisableScroll";
	}
	
	/// <summary>
	/// The pre-show hook runs after isShow is set and before the tweens. Post-show runs when the
	/// last show tween completes, pre-hide runs before navigators and cameras are restored, and
	/// post-hide runs after the panel is parked.
	/// </summary>
	protected virtual void OnPreShowAlert()
	{
	}
	protected virtual void OnPostShowAlert()
	{
	}

	protected virtual void OnPreHideAlert()
	{
	}
	protected virtual void OnPostHideAlert()
	{
	}
}
