/*
 * Finds opposing units within attack range of this unit's body with a 2D circle overlap and keeps
 * one locked target. It also keeps a list of every target found when the unit deals area damage.
 * The lock is refreshed on demand through CheckEnemy or refreshEnemy. It is also cleared when a
 * "RemoveSprite" notification from NotificationCenter names the locked body, so removed units are
 * not targeted.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyAndGroundCheckController : MonoBehaviour
{
    #region Atributes

    /// <summary>
    /// Layers passed to the overlap query; only colliders on these layers are considered as
    /// targets.
    /// </summary>
    public LayerMask whatIsEnemy;

    private CollidersController colliderController;
    private bool hasEnemy;
    private BodyCheckController lockedEnemy;
    /// <summary>
    /// Filled only for units whose ObjectParameter has AreaEffect set, and rebuilt on every scan.
    /// </summary>
    private List<BodyCheckController> lockedEnemies;
    
    private Vector3 gapPosition;
    #endregion
    #region Awake Methods Implementation

    /// <summary>
    /// Registration is by GameObject and name. NotificationCenter later delivers the notification
    /// via SendMessage to the method named RemoveSprite on this object.
    /// </summary>
    private void Awake()
    {
        gapPosition = new Vector3(0f,-0.5f,0f);

        lockedEnemies = new List<BodyCheckController>();

        NotificationCenter.DefaultCenter().AddObserver(gameObject, "RemoveSprite");
    }
    #endregion

    #region Notification Methods Implementation

    /// <summary>
    /// The notification data must be a BodyCheckController, or the cast throws.
    /// </summary>
    private void RemoveSprite(Notification data){

        BodyCheckController sprite = (BodyCheckController)data.data;

        if (lockedEnemies != null && lockedEnemies.Count > 0)
        {
            lockedEnemies.Remove(sprite);
        }

        if (lockedEnemy != null && lockedEnemy == sprite)
        {
            lockedEnemy = null;
            hasEnemy = false;
        }
    }

    #endregion

    #region Getters and Setters

    public CollidersController ColliderControllerParent
    {
        get
        {
            if (colliderController == null)
                colliderController = transform.parent.GetComponent<CollidersController>();

            return colliderController;
        }
    }

    public BodyCheckController LockedEnemy
    {
        get { return lockedEnemy; }
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the internal list.
    /// </summary>
    public BodyCheckController[] LockedEnemies
    {
        get { return lockedEnemies.ToArray(); }
    }

    /// <summary>
    /// Sits half a unit below the block collider; a block collider at (2, 1, 0) gives (2, 0.5, 0).
    /// </summary>
    public Vector3 GroundCheckPosition
    {
        get
        {
            return (ColliderControllerParent.BlockColliderPosition + gapPosition);
        }
    }

    #endregion

    #region Methods Implementation

    /// <summary>
    /// Only scans when the attributes implement IAttackable and the unit is not dead. A unit that
    /// is only IMovable, or that is dead, gets back the previous hasEnemy without a new scan.
    /// </summary>
    public bool CheckEnemy()
    {
        if ((ColliderControllerParent.SpriteControllerParent.AttributesChild.GetType().GetInterface("IAttackable") != null ||
            ColliderControllerParent.SpriteControllerParent.AttributesChild.GetType().GetInterface("IMovable") != null))
        {
            if (!ColliderControllerParent.SpriteControllerParent.AttributesChild.Anim.Dead)
                if (ColliderControllerParent.SpriteControllerParent.AttributesChild.GetType().GetInterface("IAttackable") != null)
                {
                    CheckEnemyInRange();
                }
        }

        return hasEnemy;
    }

    /// <summary>
    /// Clears the current lock and scans again at once. The attack animation uses it after finding
    /// its target dead.
    /// </summary>
    public void refreshEnemy(){

        hasEnemy = false;

        lockedEnemy = null;

        CheckEnemyInRange();
    }

	/// <summary>
	/// State is reset before looping, so an empty overlap leaves no target and hasEnemy false.
	/// </summary>
	private void CheckEnemyInRange ()
	{
        Collider2D[] enemies = Physics2D.OverlapCircleAll (ColliderControllerParent.BodyColliderPosition,
                                                           ColliderControllerParent.RangeAttack,
                                                           whatIsEnemy);

		hasEnemy = false;
		lockedEnemy = null;
		lockedEnemies.Clear();

		foreach (Collider2D centerEnemy in enemies) {

			// Only colliders tagged "Body" count; a candidate must have a different HeroType from
			// this unit and must not be dead.
			if (centerEnemy.gameObject.tag == "Body") {

				BodyCheckController lockedEnemyCheck = centerEnemy.gameObject.GetComponent<BodyCheckController> ();

				Char_PlayerType targetHeroType = lockedEnemyCheck.ColliderControllerParent.SpriteControllerParent.AttributesChild.HeroType;
				Char_PlayerType HeroType = ColliderControllerParent.SpriteControllerParent.AttributesChild.HeroType;


				if (HeroType != targetHeroType && !lockedEnemyCheck.ColliderControllerParent.SpriteControllerParent.AttributesChild.ObjectParameter.Dead) {

				    hasEnemy = true;

                    if (ColliderControllerParent.SpriteControllerParent.AttributesChild.ObjectParameter.AreaEffect)
					{
						lockedEnemies.Add(lockedEnemyCheck);
					}

				    if (lockedEnemy == null)
				    {
				        lockedEnemy = lockedEnemyCheck;
				    }
				    else
				    {

				        // Among valid targets the lock goes to the largest x when facing RIGHT and
				        // the smallest x otherwise. Facing right with targets at x 3 and 5, the
				        // lock ends on 5; facing left it ends on 3.
				        if (ColliderControllerParent.SpriteControllerParent.AttributesChild.Direction == Directions.RIGHT)
				        {
				            if (lockedEnemyCheck.transform.position.x > lockedEnemy.transform.position.x)
				                lockedEnemy = lockedEnemyCheck;
				        }
				        else
				        {
				            if (lockedEnemyCheck.transform.position.x < lockedEnemy.transform.position.x)
				                lockedEnemy = lockedEnemyCheck;
				        }
				    }
				}
			}

		}
	}
    #endregion
}
