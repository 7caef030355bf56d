/// <summary>
/// Pairs a general id, exposed through the base Id, with a read-only level set once in the
/// constructor; ToString prints both.
/// </summary>
[System.Serializable]
public class CurrentDataGeneral : CurrentData
{
	private int currentLevel;
	
	public CurrentDataGeneral(string generalId, int currentLevel) : base (generalId)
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
		return string.Format ("[CurrentDataGeneral: generalId={0}, currentLevel={1}]", Id, currentLevel);
	}
}
