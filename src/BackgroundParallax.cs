using UnityEngine;

public class BackgroundParallax : MonoBehaviour
{
	public Transform[] backgrounds;			// Array of all the back and foregrounds to be parallaxed.
	public float parallaxScale;				// The proportion of the camera's movement to move the backgrounds by.
	public float parallaxReductionFactor;	// How much less each successive layer should parallax.
	public float smoothing;					// How smooth the parallax effect should be.
	public Transform cam;					// Reference to the main camera's transform.
	
	private Vector3 previousCamPos;		// The postion of the camera in the previous frame.
	
	
	void Start ()
	{
		// The 'previous frame' had the current frame's camera position.
		previousCamPos = cam.position;
	}
	
	void Update ()
	{
		// The parallax is the opposite of the camera movement since the previous frame multiplied by the scale.
		float parallax = (previousCamPos.x - cam.position.x) * parallaxScale;
		
		// For each background...
		for(int i = 0; i < backgrounds.Length; i++)
		{
			// ... set a target x position which is their current position plus the parallax multiplied by the reduction.
			float backgroundTargetPosX = backgrounds[i].position.x + parallax * (i*parallaxReductionFactor + 1);
			
			var newPosition = new Vector3(backgroundTargetPosX, backgrounds[i].position.y, backgrounds[i].position.z);
			
			// Fade between current position and the target position using lerp.
			backgrounds[i].position = Vector3.Lerp (backgrounds[i].position, newPosition, smoothing * Time.deltaTime);
		}
		
		// Set the previousCamPos to the camera's position at the end of the frame.
		previousCamPos = cam.position;
		
	}
}
