/// <summary>
/// A war object that takes damage; found by name with GetInterface("IDamagable").
/// </summary>
public interface IDamagable
{
	int CurrentHP { get; }

	bool DamageTaken(AbstractItems objectAttack);

	void Kill();
}
