/// <summary>
/// Stores a defender's id, kept by the CurrentData base, and its level, both fixed in the
/// constructor because the level has no setter.
/// </summary>
[System.Serializable]
public class CurrentDataDefender : CurrentData
{
	private int currentLevel;
	
	public CurrentDataDefender(string heroId, int currentLevel) : base (heroId)
	{
		this.currentLevel = currentLevel;
	}
	
	public int CurrentLevel {
		get {
			return currentLevel;
		}
	}
	
	public override string ToString ()
	{
		return string.Format ("[CurrentDataDefender: heroId={0}, currentLevel={1}]", Id, currentLevel);
	}
}
