/*
 * Base component for a unit's attributes. It finds and caches the pieces it works with on first
 * access: the SpriteController on the parent transform, the colliders and skill reached through
 * that controller, and the animator, sprite, health and level UI found by child name under this
 * transform. The unit's data sits in the NaitoObject assigned to ObjectParameter. Attack type,
 * hero type and direction fall back to defaults while it is unset, but the object type, level,
 * coin and level-data members read through to it and need it assigned first. ExecuteInEditMode
 * lets these lookups run in the editor as well.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public abstract class AbstractAttributes : MonoBehaviour {

	protected tk2dSprite avatarSprite;

	protected GeneralAnimatorModel anim;

	protected Transform healthPanel;

	protected Transform healthBar;

	protected NaitoObject objectParameter;

	protected SpriteController spriteController;

	protected CollidersController colliderController;

	protected SkillController skill;

	protected tk2dTextMesh levelText;

	protected tk2dSprite levelPanel;

	/// <summary>
	/// Resolved from the parent transform, not this one. ColliderController and Skill both go
	/// through it, so the parent must carry a SpriteController.
	/// </summary>
	public SpriteController SpriteControllerParent {
		get {
			if (spriteController == null) {
				spriteController = base.transform.parent.GetComponent<SpriteController> ();
			}
			return spriteController;
		}
	}

	public CollidersController ColliderController {
		get {
			if (colliderController == null) {
				colliderController = SpriteControllerParent.CollidersChild;
			}
			return colliderController;
		}
	}

	public SkillController Skill {
		get {
			if (skill == null) {
				skill = SpriteControllerParent.Skill;
			}
			return skill;
		}
	}

	/// <summary>
	/// Tries a CreatureAnimatorModel on the child named Creature, then a BuildingAnimatorModel on
	/// the same child, so one attributes type serves both kinds of unit.
	/// </summary>
	public GeneralAnimatorModel Anim {
		get {
			if (anim == null) {
				anim = base.transform.FindChild ("Creature").GetComponent<CreatureAnimatorModel> ();
			}
			if (anim == null) {
				anim = base.transform.FindChild ("Creature").GetComponent<BuildingAnimatorModel> ();
			}
			return anim;
		}
	}

	/// <summary>
	/// HealthBar, LevelPanel and LevelText are all looked up below this panel, so an override here
	/// moves all three.
	/// </summary>
	public virtual Transform HealthPanel {
		get {
			if (healthPanel == null) {
				healthPanel = base.transform.FindChild ("Life").transform;
			}
			return healthPanel;
		}
	}

	public virtual Transform HealthBar {
		get {
			if (healthBar == null) {
				healthBar = HealthPanel.FindChild ("HealthBar");
			}
			return healthBar;
		}
	}

	public virtual tk2dSprite LevelPanel {
		get {
			if (levelPanel == null) {
				levelPanel = HealthPanel.FindChild ("LevelBG").GetComponent<tk2dSprite> ();
			}
			return levelPanel;
		}
	}

	public virtual tk2dTextMesh LevelText {
		get {
			if (levelText == null) {
				levelText = HealthPanel.FindChild ("LevelBG").FindChild ("LevelText").GetComponent<tk2dTextMesh> ();
			}
			return levelText;
		}
	}

	public tk2dSprite AvatarSprite {
		get {
			if (avatarSprite == null) {
				avatarSprite = base.transform.FindChild ("Creature").GetComponent<tk2dSprite> ();
			}
			return avatarSprite;
		}
	}

	public NaitoObject ObjectParameter {
		get {
			return this.objectParameter;
		}
		set {
			objectParameter = value;
		}
	}

	/// <summary>
	/// With no ObjectParameter yet, this reports Melee; HeroType and Direction likewise default to
	/// Player and RIGHT.
	/// </summary>
	public Char_AttackType CharacterAttackType {
		get {
			if (objectParameter == null)
				return Char_AttackType.Melee;
			return objectParameter.CharacterAttackType;
		}
	}

	public Char_PlayerType HeroType {
		get {
			if (objectParameter == null)
				return Char_PlayerType.Player;
			return objectParameter.Type;
		}
	}

	public Directions Direction {
		get {
			if (objectParameter == null)
				return Directions.RIGHT;
			return objectParameter.Direction;
		}
	}

	public Char_ObjectCharacterType ObjectType {
		get {
			return objectParameter.ObjectType;
		}
		set {
			objectParameter.ObjectType = value;
		}
	}

	public int Level {
		get {
			return objectParameter.Level;
		}
		set {
			objectParameter.Level = value;
		}
	}

	public int TotalCoin {
		get {
			return objectParameter.TotalCoin;
		}
	}

	public void setLevelData (int level,LevelObject objectLvl) {
		objectParameter.setLevelData (level,objectLvl);
	}

	public LevelObject getLevelData (int level) {
		return objectParameter.getLevelData (level);
	}
}
