/*
 * Fires a creature's skill item and plays its visual effect. Setup fetches the item prefab for the
 * owner's ItemType. Attack builds item data from this component, creates the item and sends it at
 * the locked enemy. ShowSkillEffect plays an attached animator and spawns a pooled particle
 * effect.
 */
using UnityEngine;
using PathologicalGames;

public class SkillController : MonoBehaviour {
		
	#region Property
	private AbstractItems prefabItem;
	
	private SpriteController spriteParent;
	/// <summary>
	/// Looks up the SpriteController on the same GameObject on first use and caches it.
	/// </summary>
	public SpriteController SpriteControllerParent{
		get {			
			if (spriteParent == null) {
				spriteParent = GetComponent<SpriteController>();
			}
			return spriteParent;
		}
	}
	
	#endregion
	
	#region  General Method
	
	private int sortOrder;	
	private AbstractItemData itemData;	
	
	/// <summary>
	/// Must run before Attack, which hands prefabItem to CreateItem.
	/// </summary>
	public void Setup(){
		prefabItem = ZenvirixNaitoManager.Instance.warManager.getSkill(SpriteControllerParent.AttributesChild.ObjectParameter.ItemType);
	}
	
	private tk2dSpriteAttachPoint attachPoint;
	public GameObject effectHitThisSprite;
	public GameObject effectSkill;
	public Transform effectPositionSkill;
	public Vector3 effectRotationSkill;
	
	public void Attack()
	{
		// Does nothing while no enemy is locked.
		if(SpriteControllerParent.CollidersChild.EnemyAndGroundCheckChild.LockedEnemy != null)
		{			
			itemData = AbstractItemData.GetDataFromSkillController(this);

			AbstractItems instantItem = ZenvirixNaitoManager.Instance.warManager.CreateItem(prefabItem, sortOrder, itemData);			
			instantItem.Attack(SpriteControllerParent.CollidersChild.EnemyAndGroundCheckChild.LockedEnemy.transform);
		}
	}	
	
	public void ShowSkillEffect()
	{
		if(effectSkill != null)
		{
			// Plays the animator on the effect position object if it has one, before spawning the
			// particles.
			if(effectPositionSkill.GetComponent<tk2dSpriteAnimator>() != null)
			{
				effectPositionSkill.GetComponent<tk2dSpriteAnimator>().Play();
			}
			
			var poolEffect = PoolManager.Pools["WarPooling"];
			
			// Spawned at effectPositionSkill with the prefab's rotation, then turned to
			// effectRotationSkill as Euler angles. The spawned object needs a ParticleSystem,
			// since ps is used directly.
			GameObject ObjectEffect = poolEffect.Spawn(effectSkill,effectPositionSkill.position,effectSkill.transform.rotation).gameObject;
			
			ParticleSystem ps = ObjectEffect.GetComponent<ParticleSystem>();	
			
			ps.transform.position = effectPositionSkill.position;
			
			ps.transform.rotation = Quaternion.Euler(effectRotationSkill);
			
			ps.Play();
		}
	}
	#endregion
}
