/*
 * Gives a character's collider root access to its BodyCheck and EnemyAndGroundCheck children,
 * their box colliders and positions, and the parent SpriteController. Each lookup is cached on
 * first use, and children are found by their exact names.
 */
using UnityEngine;

public class CollidersController : MonoBehaviour
{
	private SpriteController spriteController;
	private BodyCheckController bodyCheck;
	private EnemyAndGroundCheckController groundCheck;
	
	private Vector3 colliderGroundReference;
	
	private BoxCollider2D boxBodyCheck2d;
	/// <summary>
	/// Holds the BoxCollider2D found on the BodyCheck child.
	/// </summary>
	private BoxCollider2D circleBodyCheck2d;
	
	public CollidersController()
	{
		
	}
	
	public BodyCheckController BodyCheckChild
	{
		get
		{
			if (bodyCheck == null)
			{
				bodyCheck = transform.FindChild("BodyCheck").GetComponent<BodyCheckController>();
			}
			
			return bodyCheck;
		}
	}
	
	public EnemyAndGroundCheckController EnemyAndGroundCheckChild
	{
		get
		{
			if (groundCheck == null)
			{
				groundCheck = transform.FindChild("EnemyAndGroundCheck").GetComponent<EnemyAndGroundCheckController>();
			}
			
			return groundCheck;
		}
	}
	
	public SpriteController SpriteControllerParent
	{
		get
		{
			if (spriteController == null)
			{
				spriteController = transform.parent.GetComponent<SpriteController>();
			}
			
			return spriteController;
		}
	}
	
	public float RangeAttack
	{
		get
		{
			// Checks the attributes' runtime type for the IAttackable interface by name; a
			// non-attacker reports a range of 0.
			if (SpriteControllerParent.AttributesChild.GetType().GetInterface("IAttackable") != null)
			{
				return ((IAttackable)SpriteControllerParent.AttributesChild).RangeAttack;	
			}
			
			return 0;
		}
	}
	
	public BoxCollider2D BlockCollider
	{
		get
		{
			if (boxBodyCheck2d == null)
			{
				boxBodyCheck2d = EnemyAndGroundCheckChild.GetComponent<BoxCollider2D>();
			}
			
			return boxBodyCheck2d;
		}
	}
	
	public BoxCollider2D BodyCollider
	{
		get
		{
			if (circleBodyCheck2d == null)
			{
				circleBodyCheck2d = BodyCheckChild.GetComponent<BoxCollider2D>();
			}
			
			return circleBodyCheck2d;
		}
	}
	
	public Vector3 BlockColliderPosition
	{
		get
		{
			if (boxBodyCheck2d == null)
			{
				boxBodyCheck2d = EnemyAndGroundCheckChild.GetComponent<BoxCollider2D>();
			}
			
			// Only the collider's y offset is added; the x is the child's world x.
			// BodyColliderPosition below follows the same rule.
			return new Vector3(boxBodyCheck2d.transform.position.x, boxBodyCheck2d.transform.position.y + boxBodyCheck2d.offset.y, boxBodyCheck2d.transform.position.z);
		}
	}
	
	public Vector2 BodyColliderPosition
	{
		get
		{
			if (circleBodyCheck2d == null)
			{
				circleBodyCheck2d = BodyCheckChild.GetComponent<BoxCollider2D>();
			}
			
			return new Vector2(circleBodyCheck2d.transform.position.x, circleBodyCheck2d.transform.position.y + circleBodyCheck2d.offset.y);
		}
	}
	
	public GeneralAnimatorModel AnimatorModel
	{
		get
		{
			// Read through the parent SpriteController's attributes on every call, with no
			// caching.
			return SpriteControllerParent.AttributesChild.Anim;
		}
	}
}
