/*
 * After this object is clicked, slides a camera's local x toward a target for a fixed time window.
 * It first cancels the other followers so that only one tracks at a time.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public float smoothTime=8;
	public Transform targetPosition;
	public Camera selectedCamera;
	public CameraFollow[] otherCameras;
	
	private bool isTracking = false;
	private float timeScrolling = 0;
	
	void OnMouseDown()
	{
		if(!isTracking){
			foreach(CameraFollow follower in otherCameras)
			{
				follower.CancelMove();
			}
			
			isTracking = true;
			timeScrolling = 0;
		}
	}
	
	public void CancelMove()
	{
		if(isTracking)
		{
			isTracking = false;
			timeScrolling = 0;
		}
	}

	void LateUpdate()
	{
		if(isTracking)
		{
			// smoothTime is both the tracking duration and the lerp rate: 8 gives about 8 s of
			// tracking, and each frame closes 8 × deltaTime of the gap, about 13% at 60 fps.
			if(timeScrolling <= smoothTime){
				TrackPlayer();
				timeScrolling += Time.deltaTime;
			}else{
				timeScrolling = 0;
				isTracking = false;
			}
		}
	}

	void TrackPlayer(){
		var targetX=selectedCamera.transform.localPosition.x;
		var targetX1=targetPosition.transform.localPosition.x;
		float targetY=selectedCamera.transform.localPosition.y;

		targetX1= Mathf.Lerp(targetX,targetX1,smoothTime * Time.deltaTime);
		selectedCamera.transform.localPosition=new Vector3(targetX1,targetY,selectedCamera.transform.localPosition.z);       

	}
}
