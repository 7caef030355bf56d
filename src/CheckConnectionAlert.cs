/*
 * Panel that checks network reachability before running a caller's action. ShowConnectionAlert
 * stores the target and method, shows the connecting state and starts RunCommand. RunCommand waits
 * 1.5 seconds and asks the event manager for a connection check; on success it sends the stored
 * message and starts a 10-second timeout that switches to the failed state. Retry repeats the same
 * run, and hiding stops the coroutine, the pending timeout and the animation.
 */
using System.Collections;
using UnityEngine;

public class CheckConnectionAlert : AbstractAlertMessage 
{
	CheckConnection checkConnection;
	GameObject closeButton;
	GameObject connecting;
	GameObject connectingFailed;
	public tk2dTextMesh messageError;
	public tk2dSpriteAnimator wirelessAnimation;

	GameObject messageTarget;
	string actionTargetEvent;

	public override Alert_MessageType MessageType {
		get {
			return Alert_MessageType.CHECKCONNECTION;
		}
	}
	
	protected override void SetupAlert()
	{
		closeButton = transform.FindChild ("CloseButton").gameObject;
		AddCloseEventToObject (closeButton.GetComponent<tk2dUIItem> ());
		checkConnection = GetComponent<CheckConnection>();
		connecting = transform.FindChild("Connecting").gameObject;
		connectingFailed = transform.FindChild("ConnectionFailed").gameObject;
	}
	


	private void OnRetryClick()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		checkConnection.ResetMe();
		StartCoroutine(RunCommand(messageTarget, actionTargetEvent));
	}
	
	public void ShowConnectionAlert(GameObject target, string actionEvent, string eventCancel = null)
	{
		if (!IsShow) {
				// A non-empty cancel event routes the close button to the caller; otherwise the
				// button just hides this panel.
				if (eventCancel != null && eventCancel != string.Empty) {
						closeButton.GetComponent<tk2dUIItem>().sendMessageTarget = target;
						closeButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = eventCancel;
				} else {
						AddCloseEventToObject (closeButton.GetComponent<tk2dUIItem> ());
				}
				// Close stays hidden until RunCommand has requested the check, so the panel cannot
				// be dismissed during the initial delay.
				closeButton.gameObject.SetActive(false);
				messageTarget = target;
				actionTargetEvent = actionEvent;
				this.ShowMe ();
				StartCoroutine (RunCommand (target, actionEvent));
		}
	}

	public void ShowErrorConnection(string message)
	{
		if (!IsShow) {
				messageError.text = message;
				this.setStatus (false);
				this.ShowMe ();
		}
	}
	private IEnumerator RunCommand(GameObject target, string actionEvent)
	{
		this.setStatus (true);
		yield return new WaitForSeconds(1.5f);
		// Close is enabled once the check has been requested, regardless of when the callback
		// reports.
		ZenvirixNaitoManager.Instance.eventManager.CheckConnections ("http://google.com", delegate(bool status) {
			if (status) {
				target.SendMessage(actionEvent);
				// TimeOut is cancelled only in OnPostHideAlert, so if the action does not hide
				// this panel within 10 seconds, the failed state appears.
				this.Invoke("TimeOut",10.0f);
			}
			else {
					this.setStatus (false);
			}
		});
		closeButton.gameObject.SetActive(true);
		yield return null;

	}

	private void TimeOut()
	{
		setStatus (false);
	}
	/// <summary>
	/// Switches the connecting and failed child objects as an exclusive pair.
	/// </summary>
	private void setStatus(bool isLoading) {
		if (isLoading) {
			connecting.SetActive (true);
		connectingFailed.SetActive (false);
		} else {
			connecting.SetActive (false);
			connectingFailed.SetActive (true);
		}
	}
	protected override void OnPostShowAlert()
	{
		wirelessAnimation.Play();
	}
	protected override void OnPostHideAlert()
	{
		StopAllCoroutines ();
		CancelInvoke ("TimeOut");
		wirelessAnimation.Stop ();
	}
}
