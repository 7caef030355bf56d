/*
 * Spins rotateMe 359 degrees around the negative z axis over one second, ignoring calls while it
 * is still tweening.
 */
using UnityEngine;

public class AnimationTimer : MonoBehaviour {
	public GameObject rotateMe;

	public void Rotate () {
		if(!LeanTween.isTweening(rotateMe)){
			LeanTween.rotateAround(rotateMe, new Vector3(0f, 0f, -1f), 359, 1f);
		}
	}
}
