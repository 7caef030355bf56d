/// <summary>
/// Currency of a price or a transaction; stored by name, None when empty. Money is a real-money
/// price.
/// </summary>
public enum Currency
{
	None,
	Coins,
	Gems,
	Money
}
