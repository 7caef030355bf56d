// Stand-in for 2D Toolkit's tk2dUITweenItem, see README.
using UnityEngine;

// Holds a button's press-scale settings (the game runs the press tween itself).
public class tk2dUITweenItem : MonoBehaviour
{
	public bool canButtonBeHeldDown = true;
	public Vector3 InitSize = Vector3.one;
	public Vector3 onDownScale = new Vector3(0.9f, 0.9f, 0.9f);
	public float tweenDuration = 0.1f;
}
