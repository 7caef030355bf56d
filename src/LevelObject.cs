/*
 * Holds the stats of one level of a unit in a serializable form. Several setters cap their input
 * at an upper bound, and instances order by level from highest to lowest.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelObject : IComparable<LevelObject>
{
	private float armor;

	private int coinNeeded;

	private int evolveRef;

	private int pointMax;

	private float hurtForce;

	private int level = 1;

	private int healthPoint = 1;

	private int attackPoint = 1;

	private float rangeAttack = 2f;

	private float attackSpeed = 3f;

	private float moveSpeedPoint = 1f;

	/// <summary>
	/// Sets level to 0 in place of the field's default of 1. The other stats keep their initial
	/// values of health 1, attack 1, range 2, attack speed 3 and move speed 1.
	/// </summary>
	public LevelObject ()
	{
		this.level = 0;
	}

	public LevelObject (int level)
	{
		this.level = level;
	}

	public float HurtForce {
		get {
			return hurtForce;
		}
		set {
			hurtForce = value;
		}
	}

	public int Level {
		get {
			return this.level;
		}
		set {
			this.level = value;
		}
	}

	public float RangeAttack {
		get {
			return this.rangeAttack;
		}
		set {
			// Only an upper cap: 25 is stored as 20, while negative values pass through unchanged.
			this.rangeAttack = Mathf.Min (value, 20f);
		}
	}

	public float AttackSpeed {
		get {
			return this.attackSpeed;
		}
		set {
			this.attackSpeed = Mathf.Min (value, 10f);
		}
	}

	public int HealthPoint {
		get {
			return this.healthPoint;
		}
		set {
			this.healthPoint = value;
		}
	}

	public float Armor {
		get {
			return this.armor;
		}
		set {
			this.armor = Mathf.Min (value, 10f);
		}
	}

	public int AttackPoint {
		get {
			return this.attackPoint;
		}
		set {
			this.attackPoint = Mathf.Min (value, 999);
		}
	}

	public float MoveSpeedPoint {
		get {
			return this.moveSpeedPoint;
		}
		set {
			this.moveSpeedPoint = Mathf.Min (value, 10f);
		}
	}

	public int CoinNeeded {
		get {
			return coinNeeded;
		}
		set {
			coinNeeded = value;
		}
	}

	public int PointMax {
		get {
			return pointMax;
		}
		set {
			pointMax = value;
		}
	}

	public int EvolveReference {
		get {
			return evolveRef;
		}
		set {
			evolveRef = value;
		}
	}

	/// <summary>
	/// Compares other against this, reversing the natural order, so sorting levels 2 and 5 puts 5
	/// first. A null other throws NullReferenceException.
	/// </summary>
	public int CompareTo (LevelObject other)
	{
		return other.Level.CompareTo (Level);
	}

	public override string ToString ()
	{
		return string.Format ("[LevelObject: level={0}, healthPoint={1}, armor={2}, attackPoint={3}, rangeAttack={4}, attackSpeed={5}, moveSpeedPoint={6}, coinNeeded={7}, evolveRef={8}, pointMax={9}, hurtForce={10}]", level, healthPoint, armor, attackPoint, rangeAttack, attackSpeed, moveSpeedPoint, coinNeeded, evolveRef, pointMax, hurtForce);
	}
}
