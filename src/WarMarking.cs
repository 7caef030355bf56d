/*
 * Places a bouncing marker at the screen edge toward a tracked position. Tracking stores the
 * position and, unless the CheckCamera reports overlap or tracking is disabled, shows the marker.
 * It appears on the right when the target lies right of the camera and on the left otherwise.
 * HideHint cancels the tween and hides the marker.
 */
using UnityEngine;
public class WarMarking : MonoBehaviour
{
	public Transform leftMarkingPosition;

	public Transform rightMarkingPosition;

	public Transform centerMarkingPosition;

	public float rightMove;

	public float leftMove;

	public float durationTime;

	public Camera selectedCamera;

	private CheckCamera checkCamera;

	public tk2dSprite background;

	public tk2dSprite icon1;

	public tk2dSprite icon2;

	private bool isTracking;

	public Vector3 checkPosition;

	public float removeTime = 5f;

	/// <summary>
	/// Starts true so that the HideHint in Start actually hides the marker. The flag then makes
	/// show and hide each run once per change.
	/// </summary>
	private bool isShow = true;

	public bool enableTracking = true;

	private void Start()
	{
		HideHint();
	}

	public void SetVisibleMarking(bool status)
	{
		background.gameObject.SetActive(status);
		icon1.gameObject.SetActive(status);
		icon2.gameObject.SetActive(status);
	}

	private CheckCamera SelectedCheckCamera
	{
		get
		{
			if (checkCamera == null)
			{
				checkCamera = selectedCamera.GetComponent<CheckCamera>();
			}
			return checkCamera;
		}
	}

	public void HideHint()
	{
		if (isShow)
		{
			LeanTween.cancel(base.gameObject);
			isShow = false;
			isTracking = false;
			SetVisibleMarking(status: false);
		}
	}

	public bool IsTracking
	{
		get
		{
			return isTracking;
		}
	}

	public void Tracking(Vector3 lockingPosition, Vector3 checkParam)
	{
		centerMarkingPosition.position = lockingPosition;
		checkPosition = checkParam;
		if (!SelectedCheckCamera.IsOverlap && enableTracking)
		{
			isTracking = true;
			ShowHint();
		}
	}

	private void ShowHint()
	{
		// A marker that is already shown is left alone, so repeated Tracking calls neither restart
		// the tween nor switch sides until HideHint runs.
		if (isTracking && !isShow)
		{
			SetVisibleMarking(status: true);
			if (selectedCamera.transform.position.x < centerMarkingPosition.position.x)
			{
				if (LeanTween.isTweening(base.gameObject))
				{
					LeanTween.cancel(base.gameObject);
				}
				// Flips the marker horizontally to point right, then ping-pongs its world x
				// between the right anchor and rightMove.
				base.transform.localScale = new Vector3(-1f, 1f, 1f);
				base.transform.position = rightMarkingPosition.position;
				LeanTween.moveX(base.gameObject, rightMove, durationTime).setEase(LeanTweenType.pingPong).setLoopPingPong();
			}
			else
			{
				if (LeanTween.isTweening(base.gameObject))
				{
					LeanTween.cancel(base.gameObject);
				}
				base.transform.localScale = new Vector3(1f, 1f, 1f);
				base.transform.position = leftMarkingPosition.position;
				LeanTween.moveX(base.gameObject, leftMove, durationTime).setEase(LeanTweenType.pingPong).setLoopPingPong();
			}
			isShow = true;
		}
	}
}
