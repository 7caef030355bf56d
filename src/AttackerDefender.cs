/*
 * Fires at enemies inside a circular trigger at a fixed interval. Setup must run first: it sizes
 * the trigger to the attack range, and RunSchedule destroys the object without it. The trigger
 * callbacks keep lockEnemies listing the enemy bodies in range. A once-per-second coroutine calls
 * Attack when enough ticks have passed, and destroys the object at game over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttackerDefender : MonoBehaviour {
	public GameObject effectHit;

	public AbstractItems currentItemData;
	protected bool isAreaRange;
	protected List<BodyCheckController> lockEnemies;

	private bool isSetup;
	
	/// <summary>
	/// Whole one-second ticks between attacks; Setup truncates AttackSpeed, so 2.7 becomes 2.
	/// </summary>
	private int AttackInSeconds = 999;

	private NaitoObject objectParam;
	private int counter = 0;
	
	public string animationIdle;
	public string animationAttack;

	public PlayFx defenderSFX;

	public float yMargin;
	private tk2dSpriteAnimator animator;

	public void Setup (NaitoObject data) {
		// The list is created only here, so trigger events must not arrive before Setup.
		lockEnemies = new List<BodyCheckController>();
		objectParam = data;
		AttackInSeconds = (int)objectParam.AttackSpeed;
		GetComponent<CircleCollider2D>().radius = objectParam.RangeAttack;
		animator = GetComponent<tk2dSpriteAnimator>();
		isSetup = true;
	}

	public void RunSchedule()
	{
		if(isSetup){   
			StartCoroutine(AttackEnemyInArea());
		}else{
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == "Body")
	    {
			var target = col.gameObject.GetComponent<BodyCheckController>();
			// Each enter adds an entry, so a body that enters twice is listed twice and needs two
			// exits to leave.
			if(target != null && target.ColliderControllerParent.SpriteControllerParent.AttributesChild.ObjectParameter.Type == Char_PlayerType.Enemy){
				lockEnemies.Add(target);
				isAreaRange = true;
			}
	    }
	}
	
	void OnTriggerExit2D(Collider2D col)
	{
		if(col.gameObject.tag == "Body")
		{
			var target = col.gameObject.GetComponent<BodyCheckController>();
			if(target != null && target.ColliderControllerParent.SpriteControllerParent.AttributesChild.ObjectParameter.Type == Char_PlayerType.Enemy){
				lockEnemies.Remove(target);
				isAreaRange = lockEnemies.Count > 0;
			}
		}
	}
	
	private IEnumerator AttackEnemyInArea()
	{
		while(!JMFUtils.gm.isGameOver){
			
			counter++;
			if(isAreaRange && lockEnemies != null){
				// With an interval of 3, ticks 1 to 3 raise counter to 3 and fire if enemies are
				// locked. With none in range, counter is held at 3, so an enemy that enters is hit
				// on the next tick.
				if(counter >= AttackInSeconds){
					Attack();
					// The reset happens even when Attack returned early for a dead or missing
					// target, so the next try waits a full interval.
					counter = 0;
				}
			}
			//let me rest!
			if(counter >= AttackInSeconds){
				counter = AttackInSeconds;
			}			
			yield return new WaitForSeconds(1f);
		} 
		
		Destroy(gameObject);
	}
	
	protected virtual void Attack()
	{
		BodyCheckController target = null;
		List<int> forDestroyEnemies = new List<int>();
		for(int i=0;i<lockEnemies.Count;i++){
			// Destroyed enemies compare equal to null; only entries before the first live one are
			// recorded for removal.
			if(lockEnemies[i] != null){
				target = lockEnemies[i];
				break;
			}else{
				forDestroyEnemies.Add(i);
			}
		}
		if(target == null){
			return;
		}

		if(target.ColliderControllerParent.SpriteControllerParent.AttributesChild.Anim.Dead){
			return;
		}

		if(animator != null){
			animator.Play(animationAttack);		
		}
		
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(defenderSFX);
		var itemData = AbstractItemData.GetDataFromSkillController(objectParam, name, transform.position, effectHit, 99f);
		var newItem = ZenvirixNaitoManager.Instance.warManager.CreateItem(currentItemData, 99, itemData);
		newItem.yMargin = yMargin;
		newItem.Attack(target.transform);

		// Removing from the highest index down keeps the lower recorded indices valid, e.g.
		// indices 0 and 1 are removed as 1, then 0.
		for(int i = forDestroyEnemies.Count - 1; i >= 0; i--){
			var index = forDestroyEnemies[i];
			if(lockEnemies.Count > index){
				lockEnemies.RemoveAt(index);				
			}
		}

		if(lockEnemies.Count == 0){
			isAreaRange = false;
		}
	}
}
