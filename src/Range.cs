/*
 * Projectile item. It either flies from its owner to the locked target's collider centre, turning
 * as it goes, or deals damage at once when placed manually. When removed, it fades out first if
 * removeTween is set.
 */
using UnityEngine;
using System.Collections;

public class Range : AbstractItems {

	public bool rotation;
	public bool rotationBasedOnTarget;
	public float moveSpeed;
	public float offsetRotate;
	public bool removeTween;
	#region implemented abstract members of AbstractItems

	protected override void SpecificSetup ()
	{
	}

	/// <summary>
	/// removeTween fades the sprite for 0.5 seconds before destroying; otherwise the object is
	/// destroyed at once.
	/// </summary>
	protected override void SpecificDestroy ()
	{
			if(removeTween)
				StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(WeaponSprite, 0.5f, true, Color.white, delegate { Destroy(gameObject); }));
			else
			Destroy(gameObject);
			
	}

	/// <summary>
	/// A manually positioned item hits immediately; otherwise it flies for 0.5 seconds before
	/// hitting.
	/// </summary>
	protected override void ExecuteAction (Transform body)
	{
		
		if(!PositionManual)
			StartCoroutine(MoveToTarget(0.5f));
		else 
			TakeDamage(lockedEnemy);
		
	}	
	#endregion

	/// <summary>
	/// Starts at the owner's position raised by yMargin and aims at the target body plus its
	/// collider offset. The target is captured once, so damage goes to this body even if the lock
	/// changes during the flight.
	/// </summary>
	IEnumerator MoveToTarget(float aTime){

		transform.position = new Vector3(Data.ParentPosition.x,Data.ParentPosition.y + yMargin ,Data.ParentPosition.z);

		BodyCheckController targetBody = lockedEnemy;
		
		Vector3 currentPosition = transform.position; 
	
		Vector3 targetPositionA = targetBody.transform.position;

		
		Vector3 targetPositionB;
		if(targetBody.ColliderControllerParent.SpriteControllerParent.AttributesChild.ObjectType == Char_ObjectCharacterType.Building){
			
			targetPositionB = targetBody.GetComponent<BoxCollider2D>().offset;
		}
		else {
			
			targetPositionB = targetBody.GetComponent<BoxCollider2D>().offset;
		}
		
		Vector3 moveDirection = new Vector3(targetPositionA.x + targetPositionB.x, targetPositionA.y + targetPositionB.y , targetPositionA.z) - currentPosition;
		
		Vector3 target = moveDirection + currentPosition;

		// Heading in degrees from the x axis; a direction of (1, 1) gives 45 degrees.
		float targetAngle = Mathf.Atan2(moveDirection.y,moveDirection.x) * Mathf.Rad2Deg;

		float t = 0f;
		while(t<1f){

			t+= tk2dUITime.deltaTime/aTime;
			// The loop ends when t reaches 1 after aTime seconds, but moveSpeed scales progress.
			// With moveSpeed 2 the item reaches the target halfway through and Lerp then holds it
			// there.
			transform.position = Vector3.Lerp(currentPosition, target, t * moveSpeed); 

			// Either spins moveSpeed degrees per frame, turns toward the heading plus
			// offsetRotate, or keeps a fixed offsetRotate angle.
			if(rotation){

				if(rotationBasedOnTarget){
				transform.Rotate(Vector3.back, moveSpeed);
				}
				else
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler (0f, 0f, targetAngle + offsetRotate),aTime  * t * 2f);	

			}
			else 
				transform.rotation = Quaternion.Euler (0f, 0f, offsetRotate);

			// Once the item's own collider covers the target point, it waits one more frame and
			// then stops flying early.
			if(Collider2d.OverlapPoint(target)){

				yield return null;
				break;
			}	
			yield return null;
		}

		TakeDamage (targetBody);
		yield return null;

	}
}
