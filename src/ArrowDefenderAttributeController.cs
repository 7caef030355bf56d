/*
 * Attribute component for a unit that can both attack and be damaged, reading every stat from
 * ObjectParameter. A hit knocks the unit back and lowers its HP, and the health bar shows this as
 * a scaled sprite shading from green to red.
 */
using UnityEngine;
using PathologicalGames;

[ExecuteInEditMode()]
public class ArrowDefenderAttributeController : AbstractAttributes, IAttackable, IDamagable
{	
	public ArrowDefenderAttributeController() 
	{
	}
	
	public float AttackSpeed
	{
		get
		{
			return ObjectParameter.AttackSpeed;
		}
	}
	
	public float RangeAttack
	{
		get
		{
			return ObjectParameter.RangeAttack;
		}
	}
	
	public int AttackPoint
	{
		get
		{
			return ObjectParameter.AttackPoint;
		}
	}
	
	/// <summary>
	/// The base attack only freezes the animation by setting its speed to 0; subclasses can
	/// override it.
	/// </summary>
	public virtual void Attack(Transform transform)
	{
		Anim.Speed = 0;
	}
	
	public int CurrentHP
	{
		get
		{
			return ObjectParameter.CurrentHP;
		}
		
		set
		{
			ObjectParameter.CurrentHP = value;
		}
	}
	
	public int HealthPoint
	{
		get
		{
			return ObjectParameter.HealthPoint;
		}
	}
	
	public float Armor
	{
		get
		{
			return ObjectParameter.Armor;
		}
	}
	
	public virtual bool DamageTaken(AbstractItems objectAttack)
	{
		if (this.CurrentHP <= 0)
		{
			return false;
		}
		
		// The knockback points away from the attacker, is lifted by 5 units upward, and is scaled
		// by the item's HurtForce.
		Vector3 tempVector = this.transform.position - objectAttack.transform.position + Vector3.up * 5;
		
		StartCoroutine(SpriteControllerParent.AddForce((Vector2)tempVector * objectAttack.Data.HurtForce, null));
		
		// Raw attack points come off HP with no armor reduction, clamped between 0 and
		// HealthPoint.
		this.CurrentHP = Mathf.Clamp(this.CurrentHP - objectAttack.AttackPoint, 0, this.HealthPoint);
		this.UpdateHealthBar();
		
		return true;
	}
	
	/// <summary>
	/// Fades the sprite over 1 second, then destroys the parent object rather than only this one.
	/// </summary>
	public virtual void Kill()
	{	
		StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(Anim.transform.GetComponent<tk2dSprite>(), 1f, true, Color.white, delegate() {
			Destroy(this.transform.parent.gameObject);
		}));
	}
	
	public void UpdateHealthBar()
	{
		// Example: 30 of 120 HP gives 0.25, so the bar is a quarter wide and tinted mostly red.
		float targetValue = (float)CurrentHP / (float)HealthPoint;
		HealthBar.GetComponent<tk2dSprite>().color = Color.Lerp(Color.green, Color.red, 1 - targetValue);
		HealthBar.transform.localScale = new Vector3(targetValue, 1, 1);
	}
}
