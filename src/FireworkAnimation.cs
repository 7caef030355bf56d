/*
 * Plays a firework sprite clip that stops at a marked frame, flies to a random nearby point, then
 * resumes and removes itself. PlayAnimation sets the side and starts the clip. Start hooks the
 * frame-event and clip-complete callbacks. The "PrepareAnimation" event triggers the flight, after
 * which the clip resumes from frame 5. Any other frame event, or the end of the clip, destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

public class FireworkAnimation : MonoBehaviour 
{
	private tk2dSpriteAnimator anim;
	bool isLeft;

    public float offsetPosition = 0.1f;

	/// <summary>
	/// Looks up the animator lazily and caches it, so callers before Start still get the component.
	/// </summary>
	public tk2dSpriteAnimator Anim
	{
		get
		{
			if(anim == null)
			{
				anim = GetComponent<tk2dSpriteAnimator>();
			}
			return anim;
		}
	}

	/// <summary>
	/// Only a frame event named "PrepareAnimation" pauses the clip. Every other event destroys the
	/// firework at once.
	/// </summary>
	private void AnimationEventHandler(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNum) 
	{
		if (clip.GetFrame(frameNum).eventInfo == "PrepareAnimation") 
		{
			Anim.Stop();
            StartCoroutine(MoveRandomTarget(1));
		} 
		else 
		{
			Destroy(this.gameObject);
		}
	}
	
	private void EventCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
        Destroy(this.gameObject);
	}

	/// <summary>
	/// The target lies up to offsetPosition to the left when isLeft is set, otherwise to the right,
	/// and within plus or minus offsetPosition vertically. The object moves there linearly over
	/// aTime seconds.
	/// </summary>
	IEnumerator MoveRandomTarget(float aTime)
    {
        
        Vector3 currentPosition = transform.position;

        float positionRandomX = 0;
        float positionRandomY = 0;

        if (isLeft)
        {
            positionRandomX = Random.Range(currentPosition.x - offsetPosition, currentPosition.x);
            positionRandomY = Random.Range(currentPosition.y - offsetPosition, currentPosition.y + offsetPosition);
        }
        else
        {
            positionRandomX = Random.Range(currentPosition.x, currentPosition.x + offsetPosition);
            positionRandomY = Random.Range(currentPosition.y - offsetPosition, currentPosition.y + offsetPosition);
        }

        Vector3 targetPosition = new Vector3(positionRandomX, positionRandomY, transform.position.z);


        Vector3 moveDirection = targetPosition - currentPosition;
        moveDirection.z = 0;

        moveDirection.Normalize();
        
        // Subtracting 90 degrees turns the sprite so its local up axis points along the flight
        // direction, rather than its right axis.
        float targetAngle = Mathf.Atan2(moveDirection.y, moveDirection.x) * Mathf.Rad2Deg;

        float t = 0;
        while (t < 1f)
        {
            t += tk2dUITime.deltaTime / aTime;

            transform.position = Vector3.Lerp(currentPosition, targetPosition, t);
            // With aTime of 1 the slerp weight equals t, so the rotation reaches the target angle
            // by the end of the move.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(.0f, .0f, targetAngle - 90f), aTime * t);
           
            yield return null;
        }

        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.FIREWORKS_2);
        Anim.PlayFromFrame(5);
        yield return null;
    }

	void Start () 
	{
		Anim.AnimationEventTriggered += AnimationEventHandler;
		Anim.AnimationCompleted += EventCompleteDelegate;
	}

	public void PlayAnimation(bool pIsLeft)
	{
		isLeft = pIsLeft;

        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.FIREWORKS_1);

        Anim.Play();
	}



}
