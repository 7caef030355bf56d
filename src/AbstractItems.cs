/*
 * Base behaviour for an attack item that is thrown or placed. Init stores its data, links
 * animation completion to teardown, and leaves the object disabled until Attack is called. Attack
 * plays the launch sound and enables the object and its collider. It records the locked target and
 * places the item, either clamped within attack range of the parent or offset by the parent
 * position. It then adjusts the animation speed and hands over to the subclass's ExecuteAction.
 * Hits reach targets through a DamageTaken message that carries the item itself. Teardown comes
 * from clip completion or, for items without an animator, from a ground or body collision or from
 * TakeDamage.
 */
using PathologicalGames;
using UnityEngine;

public abstract class AbstractItems : MonoBehaviour, IAttackable
{
	/// <summary>
	/// When set, Attack places the item through SetPositionManual instead of adding the parent
	/// position to its current position.
	/// </summary>
	public bool PositionManual;
	/// <summary>
	/// Vertical offset above the parent's y, used only by manual positioning.
	/// </summary>
	public float yMargin;
	
	private tk2dSprite weaponSprite;
	private BoxCollider2D coll2d;
	private tk2dSpriteAnimator spriteAnimator;
	public PlayFx LaunchItemFx;
	public PlayFx HitItemFx;
	
	/// <summary>
	/// Body controller of the target passed to Attack, kept for subclasses.
	/// </summary>
	protected BodyCheckController lockedEnemy;
	
	/// <summary>
	/// Stays empty for area items, because Attack fills it from the target's sprite controller only
	/// when Data.IsArea is false.
	/// </summary>
	protected string targetName = string.Empty;
	
	private AbstractItemData data;
	
	public GameObject effectHitOverride;
	
	/// <summary>
	/// Layer filter for the overlap query in TakeDamage.
	/// </summary>
	public LayerMask whatIsEnemy;
	
	protected AbstractItems()
	{
		
	}
	
	/// <summary>
	/// Must run before Attack, because the stat properties and the positioning read the data stored
	/// here. SpecificSetup runs last, after the object is disabled, so subclasses already see the
	/// data.
	/// </summary>
	public void Init(AbstractItemData objParam)
	{
		this.data = objParam;
		
		if (CanAnimate)
		{
			// Assigns the handler rather than adding it, so any earlier completion handler is
			// replaced, and finishing any clip destroys the item.
			SpriteAnimator.AnimationCompleted = EventCompleteDelegate;
		}
		
		Collider2d.enabled = false;
		this.gameObject.SetActive(false);
		
		SpecificSetup();
	}
	
	private void EventCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		DestroyWeapon();
	}
	
	/// <summary>
	/// Overwrites the data's parent position before attacking, so both kinds of positioning use
	/// this point.
	/// </summary>
	public void Attack(Transform targetBody, Vector3 parentPosition)
	{
		
		data.ParentPosition = parentPosition;
		Attack(targetBody);
	}
	
	public void Attack(Transform targetBody)
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(LaunchItemFx);
		
		this.gameObject.SetActive(true);
		gameObject.GetComponent<Collider2D>().enabled = true;
		
		lockedEnemy = targetBody.GetComponent<BodyCheckController>();
		
		if (!Data.IsArea)
		{
			targetName = lockedEnemy.ColliderControllerParent.SpriteControllerParent.name;
		}
		
		if (PositionManual)
		{
			SetPositionManual(targetBody);
		}
		else
		{
			// Default placement treats the item's current x and y as an offset from the parent.
			// For example, current (2, 1) with parent (10, 5, 3) ends at (12, 6, 3). The z comes
			// from the parent alone.
			transform.position = new UnityEngine.Vector3(transform.position.x + data.ParentPosition.x, transform.position.y + data.ParentPosition.y, data.ParentPosition.z);
		}
		
		if (CanAnimate)
		{
			// A speed of exactly 1 keeps the clip's own frame rate. Any other speed is turned into
			// a frame rate by the shared speed helper.
			if (AttackSpeed != 1)
			{
				float targetFps = ZenvirixTools.CalculateSpeed(AttackSpeed, 16, 10);
				SpriteAnimator.ClipFps = targetFps;
			}
			
			SpriteAnimator.Play();
		}
		
		//custom action
		ExecuteAction(targetBody);
	}

	/// <summary>
	/// Hook for subclass behaviour after launch and placement; the base version only prints a
	/// notice.
	/// </summary>
	protected virtual void ExecuteAction(Transform body)
	{
		print("Unimplemented Method");
	}
	
	protected virtual void SpecificSetup()
	{
		print("Unimplemented Method");
	}
	
	/// <summary>
	/// Reached only through DestroyWeapon and only while the object is active; subclasses can
	/// override it to tear down differently.
	/// </summary>
	protected virtual void SpecificDestroy()
	{
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Disables the collider first so no further contacts register during teardown. Inactive
	/// objects skip the subclass hook and are destroyed directly.
	/// </summary>
	public void DestroyWeapon()
	{
		GetComponent<Collider2D>().enabled = false;
		
		if (gameObject.activeSelf)
		{
			SpecificDestroy();
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
	
	private void OnCollisionEnter2D(Collision2D collision2d)
	{
		if (collision2d != null && collision2d.gameObject != null)
		{
			// Only Ground and Body tags count; contact with anything else does nothing.
			if (collision2d.gameObject.tag == "Ground" || collision2d.gameObject.tag == "Body")
			{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(HitItemFx);
				
				// Animated items live until their clip ends, so only non-animated ones are
				// destroyed on impact. The damage message below still goes out, because Destroy
				// takes effect at the end of the frame.
				if (!CanAnimate)
				{
					DestroyWeapon();
				}
				
				if (collision2d.gameObject.tag == "Body")
				{
					// DontRequireReceiver lets a body without a DamageTaken handler be hit without
					// an error.
					collision2d.gameObject.SendMessage("DamageTaken", this, SendMessageOptions.DontRequireReceiver);	
				}
			}
		}
		
	}
	
	/// <summary>
	/// Puts the item at the target's x, clamped into the attack range on the facing side, and
	/// mirrors the sprite and collider offset to match. Example: facing left with parent x 20 and
	/// range 8, a target at 5 gives 12, one at 15 stays at 15, and one at 25 gives 20.
	/// </summary>
	private void SetPositionManual(Transform targetBody)
	{
		
		float xPosition = 0;
		
		if (data.Direction == Directions.LEFT)
		{
			if (WeaponSprite != null)
			{
				WeaponSprite.FlipX = true;
			}
			
			// The offset is negated only when it points the wrong way, so repeated attacks in the
			// same direction don't flip it back.
			if (Collider2d.offset.x > 0)
			{
				Collider2d.offset = new Vector2(-Collider2d.offset.x, Collider2d.offset.y);
			}
			
			float minLeftPosition = data.ParentPosition.x - data.RangeAttack;
			xPosition = Mathf.Clamp(targetBody.transform.position.x, minLeftPosition, data.ParentPosition.x);
		}
		else
		{
			if (WeaponSprite != null)
			{
				WeaponSprite.FlipX = false;
			}
			
			if (Collider2d.offset.x < 0)
			{
				Collider2d.offset = new Vector2(-Collider2d.offset.x, Collider2d.offset.y);
			}
			
			float maxRightPosition = data.ParentPosition.x + data.RangeAttack;
			xPosition = Mathf.Clamp(targetBody.transform.position.x, data.ParentPosition.x, maxRightPosition);
		}
		
		// The target's y is not used; the height is the parent's y plus yMargin.
		float yPosition = data.ParentPosition.y + yMargin;
		transform.position = new Vector3(xPosition, yPosition, data.ParentPosition.z);
	}

	public int AttackPoint 
	{ 
		get
		{
			return data.AttackPoint;
		}
	}
	
	public float RangeAttack 
	{ 
		get
		{
			return data.RangeAttack;
		}
	}
	
	public float AttackSpeed 
	{ 
		get
		{
			return data.AttackSpeed;
		}
	}
	
	public AbstractItemData Data
	{
		get
		{
			return data;
		}
	}
	
	public string TargetName
	{
		get
		{
			return targetName;
		}
		
		set
		{
			targetName = value;
		}
	}
	
	/// <summary>
	/// Component lookups here and below are cached on first use, and the lookup runs again while
	/// the cached value is null.
	/// </summary>
	public tk2dSprite WeaponSprite
	{
		get
		{
			if (weaponSprite == null)
			{
				weaponSprite = GetComponent<tk2dSprite>();
			}
			
			return weaponSprite;
		}
	}
	
	public BoxCollider2D Collider2d
	{
		get
		{
			if (coll2d == null)
			{
				coll2d = GetComponent<BoxCollider2D>();
			}
			
			return coll2d;
		}
	}
	
	public tk2dSpriteAnimator SpriteAnimator
	{
		get
		{
			if (spriteAnimator == null)
			{
				spriteAnimator = transform.GetComponent<tk2dSpriteAnimator>();
			}
			
			return spriteAnimator;
		}
	}

	/// <summary>
	/// Decides the teardown path: items with an animator end on clip completion, and the others end
	/// on collision or in TakeDamage.
	/// </summary>
	public bool CanAnimate
	{
		get
		{
			if (SpriteAnimator != null)
			{
				return true;
			}
			
			return false;
		}
	}
	
	/// <summary>
	/// Area hit: collects every collider on the whatIsEnemy layers within a circle around the item
	/// and sends DamageTaken to each one tagged Body. A circle collider supplies its own radius.
	/// Otherwise the box collider is treated as a circle of half its width, so width 6 gives radius
	/// 3.
	/// </summary>
	protected void TakeDamage(BodyCheckController targetBody)
	{
		Collider2D[] col2d;
		
		if (GetComponent<CircleCollider2D>() != null)
		{
			CircleCollider2D currentCollider = GetComponent<CircleCollider2D>();
			Vector2 currentBodyCenter = new Vector2(transform.position.x + currentCollider.offset.x, transform.position.y + currentCollider.offset.y);
			
			col2d = Physics2D.OverlapCircleAll(currentBodyCenter, currentCollider.radius, whatIsEnemy);
		}
		else
		{
			BoxCollider2D currentCollider = GetComponent<BoxCollider2D>();
			Vector2 currentBodyCenter = new Vector2(transform.position.x + currentCollider.offset.x, transform.position.y + currentCollider.offset.y);
			
			col2d = Physics2D.OverlapCircleAll(currentBodyCenter, currentCollider.size.x / 2, whatIsEnemy);
		}
		
		int i = 0;
		foreach (Collider2D col2dItem in col2d)
		{
			if (col2dItem.gameObject.tag == "Body")
			{

				BodyCheckController bodyCCItem = col2dItem.GetComponent<BodyCheckController>();
				
				if (col2d.Length > 1 && bodyCCItem.ColliderControllerParent.SpriteControllerParent.AttributesChild.ObjectParameter.ObjectType == Char_ObjectCharacterType.Creature)
				{
					bodyCCItem.gameObject.SendMessage("DamageTaken", this, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					bodyCCItem.gameObject.SendMessage("DamageTaken", this, SendMessageOptions.DontRequireReceiver);
				}
				
				// For ItemPanel items other than Atomic and Wind, the hit effect and sound play
				// only at the first Body found. The counter i advances only on Body hits.
				if (i == 0 && data.Owner == "ItemPanel" && data.ItemType != Char_ItemType.Atomic && data.ItemType != Char_ItemType.Wind)
				{
					GameObject objSpawn = PoolManager.Pools["WarPooling"].Spawn(data.EffectHit, new Vector3(bodyCCItem.ColliderControllerParent.BodyColliderPosition.x, bodyCCItem.ColliderControllerParent.BodyColliderPosition.y, 12.5f), data.EffectHit.transform.rotation).GetComponent<ParticleSystem>().gameObject;
					
					ParticleSystem effectC = objSpawn.GetComponent<ParticleSystem>();
					effectC.Play();
					
					ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(HitItemFx);
				}
				
				i++;
			}
		}
		
		// Atomic and Wind ItemPanel items instead play one effect at the item's own position,
		// whether or not anything was hit.
		if (data.Owner == "ItemPanel" && (data.ItemType == Char_ItemType.Atomic || data.ItemType == Char_ItemType.Wind))
		{
			GameObject objSpawn = PoolManager.Pools["WarPooling"].Spawn(data.EffectHit, transform.position, data.EffectHit.transform.rotation).GetComponent<ParticleSystem>().gameObject;
			
			ParticleSystem effectC = objSpawn.GetComponent<ParticleSystem>();
			effectC.Play();
			
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(HitItemFx);
		}
		
		// Non-animated items are destroyed after dealing damage; animated ones wait for their clip
		// to finish.
		if (!CanAnimate)
		{
			DestroyWeapon();
		}
	}
}
