/*
 * Arrow item thrown by a physics impulse toward a body, with a horizontal push scaled by distance,
 * and faded out before it is destroyed.
 */
using UnityEngine;

public class ManualArrowItems : AbstractItems {

	float distanceX;

	public float offsetRotate;

	public float scalaForceX = 10f;
	public float scalaForceY = 5f;

	public bool isRotate = true;

	#region implemented abstract members of AbstractItems
	
	/// <summary>
	/// Fades the weapon sprite over 0.5 seconds, then destroys the object from the completion
	/// callback.
	/// </summary>
	protected override void SpecificDestroy(){
		
		StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(WeaponSprite, 0.5f, true, Color.white, delegate { Destroy(gameObject); }));
	}

	/// <summary>
	/// Skipped when the object is inactive. forceX is the straight-line distance to the body,
	/// signed by which side it lies on. For a body 4 units to the right at the same height with
	/// scalaForceX 10, forceX is 40. forceY is scalaForceY plus the data's OffsetDistance.
	/// </summary>
	protected override void ExecuteAction (Transform body)
	{
		if(gameObject.activeSelf){

		float distance = body.position.x - transform.position.x;

		if(distance < 0){

			distanceX = - Vector3.Distance(body.position,transform.position);

		}
		else {

			distanceX = Vector3.Distance(body.position, transform.position);
		}

		float forceX = distanceX * scalaForceX;
		float forceY =scalaForceY + Data.OffsetDistance;
		Color tempColor = WeaponSprite.color;
		// Resets the sprite to fully opaque before launch, undoing any earlier fade.
		tempColor.a = 1f;
		WeaponSprite.color = tempColor;

			GetComponent<Rigidbody2D>().AddForce(new Vector2(forceX,forceY));

		}
	}
	#endregion	
}
