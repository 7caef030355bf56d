using UnityEngine;

/// <summary>
/// A war object that attacks; found by name with GetInterface("IAttackable").
/// </summary>
public interface IAttackable
{
	float RangeAttack { get; }

	void Attack(Transform target);
}
