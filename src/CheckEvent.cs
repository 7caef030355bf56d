/*
 * One entry of the ButtonControllerManager menu. Hovering it while selection is allowed highlights
 * it, plays a click and sets the manager's selected menu and scroll target; releasing over it
 * closes the menu.
 */
using UnityEngine;

public class CheckEvent : MonoBehaviour {
	private ButtonControllerManager controller ;
	
	public Transform menuSelected;
	
	[Range (0, 1)]
	public float slidePosition;

	void Awake () {
		transform.parent.transform.localScale =  Vector3.one;
	}

	// Use this for initialization
	void Start () {
		if(controller == null)
		{
			// The manager is found four parents up, so this object has to stay at that depth in
			// the hierarchy.
			controller = transform.parent.parent.parent.parent.GetComponent<ButtonControllerManager>();
		}
	}
	
	void OnMouseEnter()
	{
		if(controller.CanSelected){
			GetComponent<Renderer>().enabled = true;
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			SwitchMe();
		}
	}
	
	void OnMouseUp()
	{
		if(controller.CanSelected)
			controller.CloseMenu();
	}
	
	void OnMouseExit()
	{
		GetComponent<Renderer>().enabled = false;
	}
	
	void SwitchMe()
	{
		controller.SelectedMenu = menuSelected;
		controller.ScrollPercentage = slidePosition;
	}
	
	/// <summary>
	/// Selects without pointer input: ToggleActive marks the menu open, so CloseMenu carries out
	/// the selection and the scroll.
	/// </summary>
	public void SelectMe()
	{
		SwitchMe();
		controller.ToggleActive();
		controller.CloseMenu();
	}
}
