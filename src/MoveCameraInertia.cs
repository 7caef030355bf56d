/*
 * Mouse-driven camera control with inertia. Update records where a button was pressed and which
 * mode it holds: left rotates, right pans, middle zooms. FixedUpdate pushes a gravity-free
 * Rigidbody with acceleration proportional to the drag distance from that point. The drag values
 * make the motion coast and then stop after release.
 */
using UnityEngine;

public class MoveCameraInertia : MonoBehaviour {
	public float turnSpeed = 35.0f;
	public float panSpeed = 360.0f;
	public float zoomSpeed = 500.0f;

	public float turnDrag = 5.0f;
	public float panDrag = 3.5f;
	public float zoomDrag = 3.3f;
	
	private Vector3 mouseOrigin;
	private bool isPanning;
	private bool isRotating;
	private bool isZooming;
	
	void Awake() {
		gameObject.AddComponent<Rigidbody>();
		GetComponent<Rigidbody>().useGravity = false;
	}

	void Update ()
	{
		if(Input.GetMouseButtonDown(0)){
			mouseOrigin = Input.mousePosition;
			isRotating = true;
		}
		if(Input.GetMouseButtonDown(1)){
			mouseOrigin = Input.mousePosition;
			isPanning = true;
		}
		if(Input.GetMouseButtonDown(2)){
			mouseOrigin = Input.mousePosition;
			isZooming = true;
		}
		
		if(!Input.GetMouseButton(0)){
			isRotating = false;
		}
		if(!Input.GetMouseButton(1)){
			isPanning = false;
		}
		if(!Input.GetMouseButton(2)){
			isZooming = false;
		}
	}
	
	void FixedUpdate(){
		if (isRotating){
			// Converts the pixel offset to viewport units. Dragging half the screen width right
			// gives x near 0.5, which with turnSpeed 35 yields about 17.5 units of angular
			// acceleration around the local up axis.
			Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition - mouseOrigin);
			
			GetComponent<Rigidbody>().angularDrag = turnDrag;
			GetComponent<Rigidbody>().AddTorque(-pos.y * turnSpeed * transform.right, ForceMode.Acceleration);
			GetComponent<Rigidbody>().AddTorque(pos.x * turnSpeed * transform.up, ForceMode.Acceleration);
		}
		
		if(isPanning){
			Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition - mouseOrigin);
			
			Vector3 move = new Vector3(pos.x * panSpeed, pos.y * panSpeed, 0);
			
			Quaternion direction = Quaternion.LookRotation(transform.forward, transform.up);
			//Assuming you're facing the right direction to begin with.
			move = direction * move;
			
			GetComponent<Rigidbody>().drag = panDrag;
			GetComponent<Rigidbody>().AddForce(move, ForceMode.Acceleration);
		}
		
		if(isZooming){
			Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition - mouseOrigin);
			// Only vertical drag counts here, and dragging up moves along the facing direction.
			Vector3 move = pos.y * zoomSpeed * transform.forward;
			
			GetComponent<Rigidbody>().drag = zoomDrag;
			GetComponent<Rigidbody>().AddForce(move, ForceMode.Acceleration);
		}
	}
} //end class
