/*
 * Press-and-release button. In PANEL mode it slides its child "ListMenu" to moveY while held and
 * back to its starting height on release, fading all child tk2d sprites in on press and out on
 * release and at start. TOGGLE mode only tracks the pressed state. canPress blocks repeated
 * presses until Update sees no LeanTween running on this object.
 */
using UnityEngine;
using System.Collections;

public class MenuScrollButton : MonoBehaviour 
{
	public enum ButtonScrollType{
		TOGGLE,
		PANEL
	}
   
	public ButtonScrollType scrollType;
	
	public Vector3 scaleTween;
    public LeanTweenType tweenType;
    public float moveY = 10f;

    public float durationTime;
	
	private bool isToggle = false;

	private Transform panelMenu;
	private float initY;
	
	private float _timeAtLastFrame;
	private float _timeAtCurrentFrame;
	private float deltaTime;
	
    private bool canPress = true;

    void Awake() {
		panelMenu = this.transform.FindChild("ListMenu");

		if(scrollType == ButtonScrollType.PANEL) {
			// The starting height is read once here, and ButtonUp always returns the list to it.
			initY = panelMenu.position.y;
		}
    }

    void Start() {
        if(scrollType == ButtonScrollType.PANEL) {
			StopCoroutine("opaqueScreen");
			StartCoroutine(opaqueScreen(0.3f, true));
		}
    }

    void Update() {
        // Checks tweens on this object only, not on the ListMenu child that ButtonDown moves.
        if (!LeanTween.isTweening(this.gameObject)) {
            canPress = true;	
        }
    }
	

	/* =========================================================
	 * Button controller
	 * ========================================================= */
    public void ButtonDown() {
        if (canPress) {
            canPress = false;

            if(scrollType == ButtonScrollType.PANEL) {
				LeanTween.moveY(panelMenu.gameObject, moveY, durationTime).setEase(tweenType);
			}
			 
			isToggle = true;
			if(scrollType == ButtonScrollType.PANEL) {
				StopCoroutine("opaqueScreen");
				StartCoroutine(opaqueScreen(0.3f, false));
			}
        }
    }
	

	/* =========================================================
	 * Animation Opacity for Panel
	 * ========================================================= */
	protected IEnumerator opaqueScreen(float aTime, bool isRemove) {
	
		tk2dSprite[] tk2dSpriteColl = this.GetComponentsInChildren<tk2dSprite>();
		tk2dClippedSprite[] tk2dClipColl = this.GetComponentsInChildren<tk2dClippedSprite>();
		tk2dSlicedSprite[] tk2dSliceColl = this.GetComponentsInChildren<tk2dSlicedSprite>();
		
		float from = 0; float to = 0;
		if(!isRemove) {
			from = 0;
			to = 1;
		} else {
			from = 1;
			to = 0;
			
		}
		
		// Uses real time rather than Time.deltaTime, so the fade advances even when Time.timeScale
		// is zero.
		_timeAtLastFrame = Time.realtimeSinceStartup;
		float t = 0;
		while (t < 1)
		{
        	_timeAtCurrentFrame = Time.realtimeSinceStartup;
        	deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
        	_timeAtLastFrame = _timeAtCurrentFrame;
			
			t += deltaTime / aTime;
			
			// Alpha runs from 0 to 1 when showing and from 1 to 0 when removing, and with aTime
			// 0.3 the fade takes about 0.3 seconds. RGB is forced to white, replacing any tint on
			// the sprites.
			Color newColor = new Color(1.0f, 1.0f, 1.0f, Mathf.Lerp(from, to, t));
			if(tk2dSpriteColl != null && tk2dSpriteColl.Length > 0) {
				foreach(tk2dSprite sprite in tk2dSpriteColl) {
					sprite.color = newColor;
					}
				}
			
			if(tk2dClipColl != null && tk2dClipColl.Length > 0) {
				foreach(tk2dClippedSprite sprite in tk2dClipColl) {
					sprite.color = newColor;
				}
			}
			
			if(tk2dSliceColl != null && tk2dSliceColl.Length > 0) {
				foreach(tk2dSlicedSprite sprite in tk2dSliceColl) {
					sprite.color = newColor;
				}
			}
			yield return null;
		}
	}
	
	public void ButtonUp() {
        // Acts only after a matching ButtonDown has set isToggle.
        if (isToggle) {
            canPress = false;

			if(scrollType == ButtonScrollType.PANEL) {
				if(scrollType == ButtonScrollType.PANEL) {
				LeanTween.moveY(panelMenu.gameObject, initY, durationTime).setEase(tweenType).setUseEstimatedTime(true);
			}
			 
			isToggle = false;
			if(scrollType == ButtonScrollType.PANEL) {
				StopCoroutine("opaqueScreen");
				StartCoroutine(opaqueScreen(0.3f, true));
			}
			}
        }
    }
} //end class
