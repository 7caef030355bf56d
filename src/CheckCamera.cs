/*
 * Hides the war marking's hint whenever its check position falls inside this object's 2D box
 * collider. While SceneProperties.IsConfirmPanelItem is set, a tap's world position is passed to
 * the item panel.
 */
using UnityEngine;

public class CheckCamera : MonoBehaviour {
	public Transform marking;
	public WarMarking warMarking;
	private Camera warCamera;
	private BoxCollider2D coll;
	public ItemMenuPanel itemPanel;

	public Transform touchMarking;
	void Start(){
		coll = GetComponent<BoxCollider2D>();
		warCamera =GetComponent<Camera>();
	}
	public bool IsOverlap
	{
		get { return coll.OverlapPoint(new Vector2(warMarking.checkPosition.x , warMarking.checkPosition.y));}
	}
	void OnMouseDown(){
		if(SceneProperties.IsConfirmPanelItem){
			touchMarking.position = warCamera.ScreenToWorldPoint(Input.mousePosition);
			itemPanel.SendMessage("executeActionFromTouch",touchMarking,SendMessageOptions.RequireReceiver);
		}
	}
	void LateUpdate () {
		if(IsOverlap)
		{
			warMarking.HideHint();
		}
	}
}
