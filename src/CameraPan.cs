/*
 * Pans the war camera horizontally by dragging, then lets it coast after release. OnMouseDown
 * records the pointer's world point and the camera's position. OnMouseDrag moves the camera by the
 * pointer offset and clamps it to the boundaries, widened by offsetBoundary. OnMouseUp turns the
 * camera's total travel into a signed velocity, which LateUpdate applies while not panning. All of
 * this is suspended while the game is over or an alert is showing.
 */
using UnityEngine;

public class CameraPan : MonoBehaviour
{

	Vector3 startpoint ;
	Vector3 endpoint;
	bool panning ;
	public float moveSpeed=5;
	float velocity = 0;
	
	public Transform minBoundary;
	public Transform maxBoundary;
	
	private Vector3 targetPosition;
	
	public Camera warCamera;
	public float offsetBoundary = 10f;
	
	private Vector3 startPointTransform;
	private Vector3 endPointTransform;
	
	public CameraFollow[] cameraFollows;
	
	float inertiaTime = 0f;
	
	void LateUpdate()
	{
		///scroll inertia
		if(!ZenvirixNaitoManager.Instance.warManager.IsGameOver && !ZenvirixNaitoManager.Instance.eventManager.AlertShowFlag && inertiaTime < moveSpeed && !panning)
		{
			//decrease velocity gradually

			velocity = Mathf.Lerp (velocity, 0, moveSpeed * Time.fixedDeltaTime);
			// Velocity is lerped toward zero each frame, so the coast decays; it stops once
			// inertiaTime, advanced by fixedDeltaTime each frame, reaches moveSpeed.
			warCamera.transform.position += new Vector3(velocity,0,0);
			
			// While coasting, the camera is clamped to the exact boundaries, which pulls back a
			// drag that overshot into the offsetBoundary margin.
			if(warCamera.transform.position.x <= minBoundary.position.x)
			{
				warCamera.transform.position = new Vector3(minBoundary.position.x, warCamera.transform.position.y, warCamera.transform.position.z);
			}
			else if(warCamera.transform.position.x >= maxBoundary.position.x)
			{
				warCamera.transform.position = new Vector3(maxBoundary.position.x, warCamera.transform.position.y, warCamera.transform.position.z);
			}
			
			///count inertia time
			inertiaTime += Time.fixedDeltaTime;
		}
	}
	
	void OnMouseDown()
	{
		if(!ZenvirixNaitoManager.Instance.warManager.IsGameOver && !ZenvirixNaitoManager.Instance.eventManager.AlertShowFlag){
			foreach(CameraFollow follower in cameraFollows)
			{
				follower.CancelMove();
			}
			
			Ray lRay = Camera.main.ScreenPointToRay (Input.mousePosition); 
			// The point 10 units along the ray, with z zeroed, puts press and drag points in one
			// plane so their difference is a pure screen-plane offset.
			startpoint = lRay.GetPoint(10f);
			startpoint.z = 0;
			panning = true;
			velocity = 0;
			
			startPointTransform = warCamera.transform.position;
		}
	}
	
	void OnMouseDrag()
	{
		if(!ZenvirixNaitoManager.Instance.warManager.IsGameOver && !ZenvirixNaitoManager.Instance.eventManager.AlertShowFlag){
			if(panning)
			{
				//get direction
				Ray lRay = Camera.main.ScreenPointToRay (Input.mousePosition); 
				endpoint = lRay.GetPoint(10f);
				endpoint.z = 0;
				// startpoint is not updated during the drag, so each frame's offset is measured
				// from the original press point.
				targetPosition = startpoint - endpoint;
				warCamera.transform.position += new Vector3(targetPosition.x,0,0);
				
				if(warCamera.transform.position.x <= minBoundary.position.x - offsetBoundary)
				{
					warCamera.transform.position = new Vector3(minBoundary.position.x - offsetBoundary, warCamera.transform.position.y, warCamera.transform.position.z);
				}
				else if(warCamera.transform.position.x >= maxBoundary.position.x + offsetBoundary)
				{
					warCamera.transform.position = new Vector3(maxBoundary.position.x + offsetBoundary, warCamera.transform.position.y, warCamera.transform.position.z);
				}
			}
		}
	}
	
	void OnMouseUp()
	{
		if(!ZenvirixNaitoManager.Instance.warManager.IsGameOver && !ZenvirixNaitoManager.Instance.eventManager.AlertShowFlag){
			panning = false;
			inertiaTime = 0;
			
			//cameraScroll
			
			endPointTransform = warCamera.transform.position;
			
			if(startPointTransform.x > endPointTransform.x){
				// The sign follows the drag direction, and the size is the camera's travel divided
				// by moveSpeed; a 10-unit move right with moveSpeed 5 gives a velocity of 2.
				velocity = -Vector3.Distance(endPointTransform,startPointTransform);
			}else{
				velocity = Vector3.Distance(endPointTransform,startPointTransform);
			}
			velocity /= moveSpeed;
		}
	}
}
