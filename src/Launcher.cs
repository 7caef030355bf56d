/*
 * Item that drops straight down from where it is spawned until it touches a ground collider or is
 * deactivated, then damages its locked enemy.
 */
using UnityEngine;
using System.Collections;

public class Launcher : AbstractItems {

	public LayerMask destroyLayer;
	
	public float timeAnimation = 1;
	public float moveTo = 22.5f;

	#region implemented abstract members of AbstractItems

	protected override void SpecificSetup ()
	{
	}

	protected override void ExecuteAction (Transform body)
	{
		StartCoroutine(MoveThisParticle());
	}	

	void OnTriggerEnter2D(Collider2D col){

	}
	#endregion
	
	/// <summary>
	/// Over timeAnimation seconds it moves moveTo units downward. With the defaults of 1 second and
	/// 22.5, it goes from y 10 to y -12.5. Lerp clamps t at 1, so the item then waits at the
	/// destination until it is stopped.
	/// </summary>
	IEnumerator MoveThisParticle (){

		Vector3 localPosition = transform.position;
		float t = 0f;
		// Sorting order 99 keeps the falling item drawn above most sprites.
		GetComponent<tk2dSprite>().SortingOrder = 99;

		Vector3 destination = new Vector3(localPosition.x, localPosition.y - moveTo, localPosition.z);

		while(gameObject.activeSelf){
			
			t+= tk2dUITime.deltaTime/timeAnimation;
			
			transform.position = Vector3.Lerp(localPosition, destination, t); 


			
			// Probes a 0.2 radius circle on destroyLayer each frame; only a hit tagged "Ground"
			// ends the fall and triggers damage.
			Collider2D col2d = Physics2D.OverlapCircle(transform.position, 0.2f, destroyLayer);


			if(col2d != null && col2d.gameObject.tag == "Ground")
				break;
				
			yield return null;	
		}

		TakeDamage (lockedEnemy);
		yield return null;
	}	
}
